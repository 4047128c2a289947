using System.Linq;

namespace DortaRen.TopUpCreditSystem
{
   public class TopUpCreditSystemResponse
    {
        /// <summary>
        /// Proceeding payment
        /// </summary>
        public int CustomerId { get; set; }
        /// <summary>
        /// variable saving currency units to handle the Stripe
        /// </summary>
        public string CurrencyUnits { get; set; }
        /// <summary>
        /// Stripe return code
        /// </summary>
        public string ReturnCode { get; set; }
        /// <summary>
        /// error message in case of exceeding the allowed limit of the Stripe
        /// Recall the Stripe checkout from the WebView
        /// </summary>
        public string ErrorMessage { get; set; }
        /// <summary>
        /// allow exact amount variable in order to know the amount is already fixed by user or not
        /// if  "TRUE" then amount is passed in webview request url else it is not passed. it is already Opne integer amount
        /// </summary>
        public bool AllowExactAmount { get; set; }

        /// <summary>
        /// total amount
        /// </summary>
        public decimal ExactAmount { get; set; }

    }
}
