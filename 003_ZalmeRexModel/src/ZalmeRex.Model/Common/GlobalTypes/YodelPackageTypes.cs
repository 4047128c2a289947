namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// YODEL Package Types
    /// </summary>
    public struct YODELPackageTypes
    {
        /// <summary>
        /// Document holds the word "Packet", while NonDocument holds a numeric code.
        /// </summary>
        public const string Document = "Packet"; // IOD
        public const string NonDocument = "02";
    }
}
