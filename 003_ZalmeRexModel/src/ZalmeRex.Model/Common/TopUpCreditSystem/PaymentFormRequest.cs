using ZalmeRex.Model.Common.GlobalTypes;


namespace  DortaRen.TopUpCreditSystem
{
    public class PaymentFormRequest
    {   
        /// <summary>
        /// total payabe amoun
        /// </summary>
        public decimal TotalPayableAmont { get; set; }
        /// <summary>
        /// ReturnCode
        /// Unique code for payable amount, uses handle the invoice payment, in this code. we need to divide    /// </summary>
        public string ReturnCode { get; set; }
        /// <summary>
        /// request Url webview request
        /// </summary>
        public string RequestUrl { get; set; }
        /// <summary>
        /// callback url
        /// </summary>
        public string ReturnUrl { get; set; }
        /// <summary>
        /// Pay invoice number, this is used to usre handle the invoice pay amount
        /// </summary>
        public string InvoiceNumber { get; set; }
        /// <summary>
        /// is invoice payment, customer invoice/reseller in voice payment this is used to divide top up 
        /// </summary>
        public bool IsInvoicePayment { get; set; }
        /// <summary>
        /// payment gate way like payapal adn stripe
        /// </summary>
        public GlobalTypes.PaymentGateway PaymentGateway { get; set; }
        /// <summary>
        /// payment mode online cash, wallet
        /// </summary>
        public PaymentMode? PaymentMode { get; set; }
        /// <summary>
        /// shipment mode , this is used if payment have done for shipment other wise it is null
        /// </summary>
        public ShipmentMode? ShipmentMode { get; set; }
    }
}
