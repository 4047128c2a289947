/*
 * String labels for time frame choices. Comparisons must match this text exactly as written,
 * spelling included.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// Time frame
    /// </summary>
    public struct TimeFrame
    {
        public const string Immediatley = "Immediatley";
        public const string Within_90_days = "Within 90 days";
        public const string months_3_to_6 = "3 to 6 months";
    }
}
