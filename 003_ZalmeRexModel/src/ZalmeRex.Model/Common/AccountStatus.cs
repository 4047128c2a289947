/*
 * Account states as enum values, with no value 1 defined, and activity codes as the numeric
 * strings "1" to "5", compared as text.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public enum AccountStatus
    {
        Good = 0,
        dormant = 2,
        Stop = 3,
        Legal = 4
    }
    public struct ActivityCodes
    {
        public const string Ceased = "1";
        public const string Extend = "2";
        public const string Lost = "3";
        public const string ReOpen = "4";
        public const string UnLock = "5";
    }
}
