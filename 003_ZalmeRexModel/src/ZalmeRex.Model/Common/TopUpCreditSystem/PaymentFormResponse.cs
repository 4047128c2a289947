namespace DortaRen.TopUpCreditSystem
{
   public class PaymentFormResponse
    {
        /// <summary>
        /// amount shipemnt
        /// </summary>
        public decimal Amount { get; set; }
        /// <summary>
        /// Stripe return code (unique code)
        /// </summary>
        public string ReturnCode { get; set; }
        /// <summary>
        /// Stripe public key
        /// </summary>
        public string StripePublishKey { get; set; }
        /// <summary>
        /// Callback url (to handle the error message)
        /// </summary>
        public string CallbackURL { get; set; }
    }
}
