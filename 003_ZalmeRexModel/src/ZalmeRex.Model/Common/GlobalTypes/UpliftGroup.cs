/*
 * Uplift group levels; None is 0 and so is the default value.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public enum UpliftGroup
    {
        None = 0,
        PrimaryUpliftGroup = 1,
        SecondaryUpliftGroup = 2,
        SpecialUpliftGroup = 3
    }
}
