/*
 * Returns the results of a login: an auth token, a base URL, customer detail, profile picture and
 * signature URLs, and flags for ticketing access and for whether the password must or should be
 * changed.
 */
using Newtonsoft.Json;
using ZalmeRex.Model.Common.CustomerDetail;

namespace ZalmeRex.Model.NetworkModels
{
    public class LoginResDTO
    {
        public string AuthToken { get; set; }
        public string BaseUrl { get; set; }
        public CustomerDetail CustomerDetail { get; set; }
        public string ProfilePicURL { get; set; }
        public string SignatureUrl { get; set; }
        public bool IsTicketingAllowed { get; set; }
        public bool isForcefullyUpdatePassword { get; set; }
        public bool isPasswordChangeRequired { get; set; }
    }
}
