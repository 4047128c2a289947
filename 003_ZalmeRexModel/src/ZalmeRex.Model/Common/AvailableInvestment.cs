/*
 * Investment band labels as display text with a pound sign and commas, so they sort and compare as
 * strings, not as amounts.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public struct AvailableInvestment
    {
        public const string GBP25000 = "£25,000";
        public const string GBP50000 = "£50,000";
        public const string GBP100000 = "£100,000";
        public const string GBP250000 = "£250,000";
        public const string GBP500000 = "£500,000";
        public const string GBP1000000 = "£1,000,000";
        public const string GBPOver1000000 = "over £1,000,000";
    }

}
