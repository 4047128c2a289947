/*
 * Three insurance kinds, 0 to 2; enhance and allCargo alias 0 and 2.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public enum InsuranceType
    {
        WorldOptionInsurance = 0,
        TransportInsurance = 1,
        AllRiskCargoInsurance = 2,
        enhance = WorldOptionInsurance,
        allCargo = AllRiskCargoInsurance
    }
}
