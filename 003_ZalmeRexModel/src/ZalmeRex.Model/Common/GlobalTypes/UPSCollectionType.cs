/*
 * Labels that tell a same-day collection from one booked for a later day; they are matched as
 * exact text.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// UPS Collection Type
    /// </summary>
    public struct UPSCollectionType
    {
        public const string SameDayCollection = "Same Day Collection";
        public const string FutureDayCollection = "Future Day Collection";
    }
}
