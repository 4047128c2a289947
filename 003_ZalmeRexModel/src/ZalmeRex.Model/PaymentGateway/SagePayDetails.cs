/*
 * Carries one payment's amount, transaction ids, URLs and invoice link for a gateway call, with
 * the payment and shipment modes left nullable.
 */
using ZalmeRex.Model.Common.GlobalTypes;

namespace DortaRen.PaymentGateway
{
    public class SagePayDetails
    {
        public decimal Amount { get; set; } = 0;
        public string ReturnCode { get; set; }
        public string CallbackURL { get; set; }
        public string RedirectPageName { get; set; }
        public string PaymentGatewayTransactionId { get; set; }
        public string TransactionId { get; set; }
        public string RequestUrl { get; set; }
        public string ReturnUrl { get; set; }
        public string InvoiceNumber { get; set; }
        public bool IsInvoicePayment { get; set; } = false;
        /// <summary>
        /// Fully qualified because, inside namespace DortaRen.PaymentGateway, the bare name would
        /// resolve to that namespace rather than to the imported type.
        /// </summary>
        public ZalmeRex.Model.Common.GlobalTypes.PaymentGateway PaymentGateway { get; set; }
        public PaymentMode? PaymentMode { get; set; }
        public ShipmentMode? ShipmentMode { get; set; }
    }
}
