/*
 * Consumer keys grouped by the country members GB, AU, NL, BE, US and SG. XeroConsumerSecret uses
 * the same members, so one country selects a matching pair.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// Xero Consumer Key
    /// </summary>
    public struct XeroConsumerKey
    {

        public const string GB = "YOUR_XERO_CONSUMER_KEY_GB";
        public const string AU = "YOUR_XERO_CONSUMER_KEY_AU";
        public const string NL = "YOUR_XERO_CONSUMER_KEY_NL";
        public const string BE = "YOUR_XERO_CONSUMER_KEY_BE";
        public const string US = "YOUR_XERO_CONSUMER_KEY_US";
        public const string SG = "";
    }
}
