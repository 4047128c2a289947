using System.Collections.Generic;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Common.BillingDetail;
using ZalmeRex.Model.Common.QuoteDetail;
using ZalmeRex.Model.Common.ShippingDetail;
using ZalmeRex.Model.Customer.Cart;

namespace ZalmeRex.Model.Customer.ShippingOrder
{
    /// <summary>
    /// Data transfer model holds the Shipment result
    /// </summary>
    public class ShipmentOutputModel
    {
        /// <summary>
        /// Gets or sets Tracking Ids
        /// </summary>
        public Dictionary<string, int> TrackingIds { get; set; }

        /// <summary>
        /// Gets or sets shipping detail
        /// </summary>
        public ShippingDetail ShippingDetail { get; set; }

        /// <summary>
        /// Gets or sets quoted amount
        /// </summary>
        public QuoteDetail QuoteDetail { get; set; }

        /// <summary>
        /// Gets or sets Selected Shipment Mode
        /// </summary>
        public int SelectedShipmentMode { get; set; }

        /// <summary>
        ///  Gets or sets Shipping Summary
        /// </summary>
        public ShippingSummaryDTO ShippingSummary { get; set; }

        /// <summary>
        /// A plain int, as is SelectedShipmentMode above. ShippingCompletedDTO types its
        /// ShipmentType as a GlobalTypes enum instead, so moving a value between the two needs a
        /// cast.
        /// </summary>
        public int ShipmentType { get; set; }

        /// <summary>
        /// Gets or sets recipient detail
        /// </summary>
        public RecipientModel RecipientModel { get; set; }

        /// <summary>
        /// Gets or sets billing detail
        /// </summary>
        public BillingDetail BillingDetail { get; set; }
    }
}
