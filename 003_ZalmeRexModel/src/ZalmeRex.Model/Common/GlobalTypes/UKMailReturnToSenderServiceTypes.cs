/*
 * Return-to-sender booking codes in the 400 range. The final digit picks the service: 1 next day,
 * 2 AM, 9 10:30, 3 09:00 and 4 Saturday.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// UK Mail ReturnToSender Service Types
    /// </summary>
    public struct UKMailReturnToSenderServiceTypes
    {
        public const string UKMail_Next_Working_Day = "401";
        public const string UKMail_Next_Working_Day_AM = "402";
        public const string UKMail_Next_Working_Day_1030 = "409";
        public const string UKMail_Next_Working_Day_0900 = "403";
        public const string UKMail_Saturday = "404";
    }
}
