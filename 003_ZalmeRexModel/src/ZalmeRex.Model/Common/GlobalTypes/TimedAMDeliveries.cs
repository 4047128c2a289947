/*
 * Label strings for bands of timed morning delivery counts: none, up to 5, 6-10, 11-20, 21-30 and
 * 31 or more.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// Timed AM deliveries
    /// </summary>
    public struct TimedAMDeliveries
    {
        public const string None = "None";
        public const string Up_To_5 = "Up to 5";
        public const string Six_To_Ten = "6-10";
        public const string Eleven_To_Twenty = "11-20";
        public const string Twentyone_To_Thirty = "21-30";
        public const string More_then_Thirty = "31+";
    }
}
