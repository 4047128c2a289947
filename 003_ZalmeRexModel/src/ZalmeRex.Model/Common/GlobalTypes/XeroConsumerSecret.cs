/*
 * Consumer secrets under the same country members as XeroConsumerKey. A country's key and secret
 * must be changed together to remain a working pair.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// Xero Consumer Secret
    /// </summary>
    public struct XeroConsumerSecret
    {

        public const string GB = "YOUR_XERO_CONSUMER_SECRET_GB";
        public const string AU = "YOUR_XERO_CONSUMER_SECRET_AU";
        public const string NL = "YOUR_XERO_CONSUMER_SECRET_NL";
        public const string BE = "YOUR_XERO_CONSUMER_SECRET_BE";
        public const string US = "YOUR_XERO_CONSUMER_SECRET_US";
        public const string SG = "";
    }
}
