/*
 * Holds service type text and its description, label-delivery text and its description, and three
 * flags that pair with the service type, the description and the label delivery.
 */
namespace ZalmeRex.Model.Customer.Shared
{
    public class CachedServiceTypeDTO
    {
        public bool IsVisibleServiceType { get; set; }
        public bool IsVisibleServiceTypeDesc { get; set; }
        public bool IsVisibleLabelDelivery { get; set; }
        public string ServiceType { get; set; }
        public string ServiceTypeDesc { get; set; }
        public string LabelDelivery { get; set; }
        public string LabelDeliveryDesc { get; set; }
    }
}
