using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Model.Customer.ShippingOrder
{
    /// <summary>
    /// This class holds the Shipping details that are displayed in the Quick Ship page.
    /// It is a data holder class for Quick shipment details.
    /// </summary>
    public class QuickShipDTO
    {
        /// <summary>
        /// Gets or sets Package shipment detail
        /// </summary>
        public PackageShipmentDetailDTO PackageShipmentDetail { get; set; }
        
        /// <summary>
        /// Only the delivery side is carried as an address. There is no constructor, so this and
        /// the other two members stay null until assigned.
        /// </summary>
        public ShippingAddressDTO DeliveryAddress { get; set; }
        
        /// <summary> 
        /// Gets or sets Billing details in a shipment
        /// It also have Collection &amp; Notification details in case of collection request
        /// Collection &amp; Notification details will not be applicable to Quick Ship
        /// </summary>
        public BillingDetailDTO BillingDetails { get; set; }
    }
}
