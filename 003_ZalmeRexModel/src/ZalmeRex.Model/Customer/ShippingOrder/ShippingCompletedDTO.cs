using System.Collections.Generic;
using ZalmeRex.Model.Common;

namespace ZalmeRex.Model.Customer.ShippingOrder
{
    /// <summary>
    /// Data transfer model for displaying shipping shipping complete result in the Customer booking
    /// </summary>
    public class ShippingCompletedDTO
    {
        /// <summary>
        /// Gets or sets a value indicating whether the shipment is Thermal or not
        /// </summary>
        public bool IsThermal { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Have More bookings pending for Customer Completion.
        /// </summary>
        public bool HaveMore { get; set; }

        /// <summary>
        /// Gets or sets Success Message
        /// </summary>
        public string SuccessMessage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Payment Method is Paypal or not
        /// </summary>
        public bool IsPayPalPaymentMethod { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is Dispatch Number view or not
        /// </summary>
        public bool IsDispatchNumber { get; set; }

        /// <summary>
        /// Gets or sets Shipment Type
        /// </summary>
        public GlobalTypes.ShippingCompletedShipmentType ShipmentType { get; set; }

        /// <summary>
        /// Gets or sets Shipping Item List
        /// </summary>
        public List<ShippingCompletedDetailDTO> ShippingItemList { get; set; }
    }
}
