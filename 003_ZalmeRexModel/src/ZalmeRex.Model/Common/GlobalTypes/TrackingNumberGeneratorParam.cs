/*
 * Names three tracking number generator parameters, numbered 0 to 2.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public enum TrackingNumberGeneratorParam
    {
        PackageCount = 0,
        SLIDNo = 1,
        IsAdhoc = 2
    }
}
