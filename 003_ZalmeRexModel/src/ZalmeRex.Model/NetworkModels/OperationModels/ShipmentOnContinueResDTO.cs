/*
 * Returns what the continue step of shipping passes back. This includes a redirect page code;
 * customer, collection and recipient details; shipping, quote and additional shipment details; and
 * import trackings. It also includes the shipping order, export filing history and a message.
 */
using ZalmeRex.Model.Customer.ShippingOrder;
using ZalmeRex.Model.Common.CustomerDetail;
using ZalmeRex.Model.Common.ShippingDetail;
using ZalmeRex.Model.Common.QuoteDetail;
using ZalmeRex.Model.Common.AddlShipmentDetail;
using ZalmeRex.Model.Common.ImportTrackings;
using ZalmeRex.Model.EEIFilling;
using System;

namespace ZalmeRex.Model.NetworkModels
{
    /// <summary>
    /// Web API response
    /// </summary>
    public class ShipmentOnContinueResDTO
    {
        public string ResponseRedirectPageCode { get; set; }
        /// <summary>
        /// customerDetail, importCollectionDetail and recipientDetail all share the CustomerDetail
        /// type.
        /// </summary>
        public CustomerDetail customerDetail { get; set; }
        public CustomerDetail importCollectionDetail { get; set; }
        public ShippingDetail shippingDetail { get; set; }
        public QuoteDetail quoteDetail { get; set; }
        public AddlShipmentDetail addlShipmentDetail { get; set; }
        public bool fillShippingOrderCustomValue { get; set; }
        public ImportTrackings objimportTrackings { get; set; }
        public ShippingOrderDTO shippingOrder { get; set; }
        /// <summary>
        /// shippingQuoteDTO is a public field, not a property, so anything that reads only
        /// properties skips it.
        /// </summary>
        public ShippingQuoteDTO shippingQuoteDTO;
        public CustomerDetail recipientDetail { get; set; }
        public bool isCommercialInvoiceNotRequired { get; set; }
        public EEIfilingHistoryDTO eeiFilingHistory { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Nullable here, unlike the plain bool on the import wrapper, so null means the flag was
        /// not stated.
        /// </summary>
        public Nullable<bool> isValidateAddressAndService { get; set; }
    }
    
}
