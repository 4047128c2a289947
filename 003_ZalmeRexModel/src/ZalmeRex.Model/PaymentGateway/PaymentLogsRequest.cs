/*
 * Log entry for one payment API call. The constructor takes the outbound details, and Response,
 * IsError and Error are left for callers to set.
 */
using System;

namespace DortaRen.PaymentGateway.Request
{
    public class PaymentLogsRequest
    {
        public string ApiName { get; set; }
        public string RequestFrom { get; set; }
        public string RequestTo { get; set; }
        public string Request { get; set; }
        public string Response { get; set; }
        public bool IsError { get; set; }
        public string Error { get; set; }
        /// <summary>
        /// Property initializers run before the constructor body, so this local time marks when the
        /// entry was created.
        /// </summary>
        public DateTime CreatedDate { get; set; } = DateTime.Now;

        public PaymentLogsRequest(string apiName, string requestFrom, string requestTo, string request)
        {
            ApiName = apiName;
            RequestFrom = requestFrom;
            RequestTo = requestTo;
            Request = request;
        }
    }
}
