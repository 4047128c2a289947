namespace DortaRen.TopUpCreditSystem.Response
{
    /// <summary>
    /// Token that Stripe gives for a card, sent to the server to charge it
    /// </summary>
    public class StripeTokenResponse
    {
        public string id { get; set; }

        [Newtonsoft.Json.JsonProperty("object")]
        public string objectType { get; set; }

        public Card card { get; set; }
        public string client_ip { get; set; }
        public long created { get; set; }
        public bool livemode { get; set; }
        public string type { get; set; }
        public bool used { get; set; }
    }
}
