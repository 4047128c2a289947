/*
 * Shape of a card object in JSON read through Newtonsoft.Json. The property names copy the JSON
 * keys, so they bind without attributes except for "object". Fields typed object accept null,
 * strings or nested values without failing.
 */
namespace DortaRen.TopUpCreditSystem.Response
{
    public class Card
    {
        public string id { get; set; }

        /// <summary>
        /// the actual JSON has an element named "object",
        /// so we can't name the C# property just "object" also
        /// </summary>
        [Newtonsoft.Json.JsonProperty("object")]
        public string objectType { get; set; }

        public object address_city { get; set; }
        public object address_country { get; set; }
        public object address_line1 { get; set; }
        public object address_line1_check { get; set; }
        public object address_line2 { get; set; }
        public object address_state { get; set; }
        public object address_zip { get; set; }
        public object address_zip_check { get; set; }
        public string brand { get; set; }
        public string country { get; set; }
        public object cvc_check { get; set; }
        public object dynamic_last4 { get; set; }
        /// <summary>
        /// These ints stay 0 when their key is missing, while a JSON null for them makes
        /// Newtonsoft.Json throw during deserialization.
        /// </summary>
        public int exp_month { get; set; }
        public int exp_year { get; set; }
        public string fingerprint { get; set; }
        public string funding { get; set; }
        public string last4 { get; set; }
        public object name { get; set; }
        public object tokenization_method { get; set; }
    }
}
