namespace DortaRen.TopUpCreditSystem
{
   public class GetChargeResponse
    {
        /// <summary>
        /// Error message, in case of exceeding allowed limit of credit then return a error message
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Url of the redirect page
        /// </summary>
        public string RedirectPageUrl { get; set; }
        /// <summary>
        /// Stripe Information, payment informatoin for history record
        /// </summary>
        public string PaymentInformation { get; set; }
        /// <summary>
        /// Stripe return code(Unique code), user handle this variable
        /// </summary>
        public string ReturnCode { get; set; }
    }
}
