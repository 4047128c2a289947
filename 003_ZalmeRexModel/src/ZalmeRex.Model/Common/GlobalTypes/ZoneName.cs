namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// Zone Name
    /// </summary>
    public struct ZoneName
    {
        /// <summary>
        /// The zone is held as text "4", so numeric comparisons need parsing first.
        /// </summary>
        public const string Zone4 = "4";

    }
}
