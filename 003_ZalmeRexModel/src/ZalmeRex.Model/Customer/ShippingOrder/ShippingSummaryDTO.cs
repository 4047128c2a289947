/*
 * Flattens a shipment summary into strings. For both the collection and delivery sides it holds
 * company name, contact, three address lines, country, state, city, postal code, phone and email.
 * It then holds goods description, reference, enhanced cover, custom value, collection option,
 * ready and close times and pickup location. Every value is text, including amounts and times, so
 * any formatting has to happen before the values are stored.
 */
namespace ZalmeRex.Model.Customer.ShippingOrder
{
    public class ShippingSummaryDTO
    {
        public string CollectionCompanyName { get; set; }
        public string CollectionContactName { get; set; }
        public string CollectionAddress1 { get; set; }
        public string CollectionAddress2 { get; set; }
        public string CollectionAddress3 { get; set; }
        public string CollectionCountry { get; set; }
        /// <summary>
        /// Each side holds the state twice, as StateText and State, and each is set separately;
        /// nothing here derives one from the other.
        /// </summary>
        public string CollectionStateText { get; set; }
        public string CollectionState { get; set; }
        public string CollectionCity { get; set; }
        public string CollectionPostalCode { get; set; }
        public string CollectionPhone { get; set; }
        public string CollectionEmail { get; set; }
        public string DeliveryCompanyName { get; set; }
        public string DeliveryContactName { get; set; }
        public string DeliveryAddress1 { get; set; }
        public string DeliveryAddress2 { get; set; }
        public string DeliveryAddress3 { get; set; }
        public string DeliveryCountry { get; set; }
        public string DeliveryStateText { get; set; }
        public string DeliveryState { get; set; }
        public string DeliveryCity { get; set; }
        public string DeliveryPostalCode { get; set; }
        public string DeliveryPhone { get; set; }
        public string DeliveryEmail { get; set; }
        public string GoodsDescription { get; set; }
        public string CustomerReference { get; set; }
        public string EnhancedCover { get; set; }
        public string CustomValue { get; set; }
        public string CollectionOption { get; set; }
        public string ReadyTime { get; set; }
        public string CloseTime { get; set; }
        public string PickupLocation { get; set; }
    }
}
