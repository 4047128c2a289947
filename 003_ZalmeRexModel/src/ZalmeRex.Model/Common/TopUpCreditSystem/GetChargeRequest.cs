using System;

namespace DortaRen.TopUpCreditSystem
{
   public class GetChargeRequest
    {
        public string ReturnCode { get; set; }
        /// <summary>
        /// Stripe email
        /// </summary>
        public string StripeEmail { get; set; }
        /// <summary>
        /// Stripe token
        /// </summary>
        public string StripeToken { get; set; }
        /// <summary>
        /// Total amount top up
        /// </summary>
        public decimal Amount { get; set; }
        /// <summary>
        /// Stripe token data (email etc)
        /// </summary>
        public Object TokenData { get; set; }
    }
}
