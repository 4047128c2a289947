/*
 * Send-to-third-party codes mirror the return-to-sender set shifted by 50, so 402 there matches
 * 452 here.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// UK Mail SendToThirdParty Service Types
    /// </summary>
    public struct UKMailSendToThirdPartyServiceTypes
    {
        public const string UKMail_Next_Working_Day = "451";
        public const string UKMail_Next_Working_Day_AM = "452";
        public const string UKMail_Next_Working_Day_1030 = "459";
        public const string UKMail_Next_Working_Day_0900 = "453";
        public const string UKMail_Saturday = "454";
    }
}
