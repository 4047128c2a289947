/*
 * Defines the input and output of booking a shipment. DoShipmentInputModel bundles the quote,
 * shipping, billing and additional details with payment, cart and tracking data.
 * DoShipmentOutputModel returns the completed shipment info, the billing detail and tracking ids
 * keyed by string.
 */
using System.Collections.Generic;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Common.AddlShipmentDetail;
using ZalmeRex.Model.Common.BillingDetail;
using ZalmeRex.Model.Common.QuoteDetail;
using ZalmeRex.Model.Common.ShippingDetail;
using ZalmeRex.Model.Customer.Cart;
using ZalmeRex.Model.Customer.ShippingOrder;

namespace ZalmeRex.Model.NetworkModels
{
    public class DoShipmentInputModel
    {
        /// <summary>
        /// Creating the four detail objects up front lets callers set their fields without null
        /// checks. The other reference properties, such as TrackingIds, BookingCarts and
        /// RecipientModel, start null.
        /// </summary>
        public DoShipmentInputModel()
        {
            AddlShipmentDetail = new AddlShipmentDetail();
            QuoteDetail = new QuoteDetail();
            ShippingDetail = new ShippingDetail();
            BillingDetail = new BillingDetail();
        }

        public string CollectionNotificationMessage { get; set; }
        public string PaymentTransactionId { get; set; }
        public GlobalTypes.ShippingCompletedShipmentType Type { get; set; }
        public int BatchShipmentIndex { get; set; }
        public string PaymentMethodUsed { get; set; }
        public Dictionary<string, int> TrackingIds { get; set; }
        public int? SelectedShipmentMode { get; set; }
        public IList<BookingCartDTO> BookingCarts { get; set; }

        public AddlShipmentDetail AddlShipmentDetail { get; set; }
        /// <summary>
        /// Lowercase addlShipmentDetail is an untyped object kept apart from AddlShipmentDetail.
        /// Setting one does not change the other.
        /// </summary>
        public object addlShipmentDetail { get; set; }
        public int TrackingHistoryId { get; set; }
        public QuoteDetail QuoteDetail { get; set; }
        public RecipientModel RecipientModel { get; set; }
        public ShippingDetail ShippingDetail { get; set; }
        public BillingDetail BillingDetail { get; set; }
    }



    public class DoShipmentOutputModel
    {
        public ShippingCompletedDTO ShipmentInfo { get; set; }
        public BillingDetail BillingDetail { get; set; }
        public Dictionary<string, int> TrackingIds { get; set; }
    }
}
