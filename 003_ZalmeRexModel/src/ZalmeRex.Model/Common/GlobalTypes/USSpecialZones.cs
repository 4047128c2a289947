/*
 * String values that equal the USASpecialZone member names, so ToString maps between the two.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public struct USSpecialZones
    {
        public const string USNJ = "USNJ";
        public const string USNY = "USNY";

    }
}
