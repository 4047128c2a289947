/*
 * Contact time labels; the Evening value is upper case, unlike the other two.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public struct BestTimeToContact
    {
        public const string AnyTime = "Any time";
        public const string Day = "Day";
        public const string Evening = "EVENING";
    }

}
