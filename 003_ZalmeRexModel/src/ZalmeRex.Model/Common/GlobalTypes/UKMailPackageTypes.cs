namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// UK Mail Package Types
    /// </summary>
    public struct UKMailPackageTypes
    {
        /// <summary>
        /// NonDocument is a numeric code while the others are words. "LargeLetter" has no space.
        /// </summary>
        public const string NonDocument = "02";
        public const string Large_Letter = "LargeLetter";
        public const string Packet = "Packet";
    }
}
