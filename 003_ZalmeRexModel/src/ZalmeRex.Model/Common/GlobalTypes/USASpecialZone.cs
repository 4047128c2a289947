/*
 * Enum form of the USNJ and USNY zones that USSpecialZones holds as strings.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public enum USASpecialZone
    {
        USNJ = 0,
        USNY = 1
    }
}
