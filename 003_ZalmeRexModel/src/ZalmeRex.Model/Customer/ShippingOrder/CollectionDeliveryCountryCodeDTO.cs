/*
 * Pairs a collection country code with a delivery country code, both as strings.
 */
namespace ZalmeRex.Model.Customer.ShippingOrder
{
    public class CollectionDeliveryCountryCodeDTO
    {
        #region Public Properties
        public string CollectionCountryCode { get; set; }
        public string DeliveryCountryCode { get; set; }
        #endregion Public Properties
    }
}
