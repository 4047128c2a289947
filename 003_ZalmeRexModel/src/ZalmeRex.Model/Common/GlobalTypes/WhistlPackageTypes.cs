namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// Whistl Package Types
    /// </summary>
    public struct WhistlPackageTypes
    {
        /// <summary>
        /// Values equal UKMailPackageTypes Packet and Large_Letter; "LargeLetter" has no space.
        /// </summary>
        public const string Packet = "Packet";
        public const string Large_Letter = "LargeLetter";
    }
}
