namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// UPSG Service Types
    /// </summary>
    public struct UPSGServiceTypes
    {
        /// <summary>
        /// These are two-digit text codes; compare the exact string.
        /// </summary>
        public const string FreightConsolidated = "47";
        public const string FreightDirect = "48";
    }
}
