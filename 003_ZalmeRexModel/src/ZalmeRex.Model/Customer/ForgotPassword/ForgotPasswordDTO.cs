/*
 * Carries forgot-password fields whose JSON key names are fixed by JsonProperty attributes.
 */
using Newtonsoft.Json;

namespace ZalmeRex.Model.Customer.ForgotPassword
{
    public class ForgotPasswordDTO
    {
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("isVerify")]
        public bool IsVerify { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        /// <summary>
        /// CountryCode maps to the JSON key ddl, so the C# name can change freely but the attribute
        /// value has to match the JSON.
        /// </summary>
        [JsonProperty("ddl")]
        public string CountryCode { get; set; }

        [JsonProperty("username")]
        public string Username { get; set; }
    }
}
