/*
 * Holds the values for a PayPal payment. The lowercase properties carry PayPal's own HTML form
 * variable names, so renaming them changes what a name-based form builder sends. The other
 * properties hold the amount, URLs, invoice details and the gateway, payment and shipment modes.
 */
using System.Text;
using ZalmeRex.Model.Common;

namespace GarroLix.Customer.PaymentGateway
{
    public class PayPalDTO
    {
        public string URL { get; set; }
        /// <summary>
        /// The @ prefix lets a C# keyword be used as a name, so the property itself is called
        /// return.
        /// </summary>
        public string @return { get; set; }
        public string notify_url { get; set; }
        public string cancel_return { get; set; }
        public string currency_code { get; set; }
        public string business { get; set; }
        public string cmd { get; set; }
        public string no_shipping { get; set; }
        public string rm { get; set; }
        public StringBuilder bookingCartItem { get; set; }
        public string custom { get; set; }

        public decimal TransactionAmount { get; set; }
        public string RequestUrl { get; set; }
        public string ReturnUrl { get; set; }
        public string InvoiceNumber { get; set; }
        public bool IsInvoicePayment { get; set; }

        /// <summary>
        /// This is a non-nullable enum, so an unset instance holds the enum's zero value, while the
        /// two modes below are null until set.
        /// </summary>
        public GlobalTypes.PaymentGateway PaymentGateway { get; set; }
        public GlobalTypes.PaymentMode? PaymentMode { get; set; }
        public GlobalTypes.ShipmentMode? ShipmentMode { get; set; }


    }
}
