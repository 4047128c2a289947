namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// Whistl Service Types
    /// </summary>
    public struct WhistlServiceTypes
    {
        /// <summary>
        /// The code and its display name pair by the member name InSight.
        /// </summary>
        public const string InSight = "WH01";
    }
    /// <summary>
    /// Whistl Service Types Names
    /// </summary>
    public struct WhistlServiceTypesNames
    {
        public const string InSight = "InSight";

    }
}
