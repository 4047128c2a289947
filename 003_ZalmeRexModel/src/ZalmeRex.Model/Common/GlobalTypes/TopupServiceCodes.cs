/*
 * Two-digit string codes, numbered 01 to 22, for the payment sources and carriers a top-up belongs
 * to. Because they are strings, leading zeros matter, so "01" and "1" differ. A new code should
 * take the next unused number so that the existing codes keep their meaning.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// Topup Service code
    /// </summary>
    public struct TopupServiceCode
    {
        public const string PAYPAL = "01";
        public const string SAGE = "02";
        public const string WOPT = "03";
        public const string UPS = "04";
        public const string PALLETWAYS = "05";
        public const string DHL = "06";
        public const string FEDEX = "07";
        public const string TNT = "08";
        public const string CITYLINK = "09";
        public const string DPD = "10";
        public const string YODEL = "11";
        public const string PALLEX = "12";
        public const string UPSG = "13";
        public const string INTERLINK = "14";
        public const string DXFREIGHT = "15";
        public const string UPS_FREIGHT = "16";
        public const string UKMAIL = "17";
        public const string COURIERS_PLEASE = "18";
        public const string STARTRACK = "19";
        public const string DHL_PARCEL = "20";
        public const string WHISTL = "21";
	    public const string STRIPE = "22";
    }
}
