namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// UK Mail Account Suffix
    /// </summary>
    public struct UKMailAccountSuffix
    {
        /// <summary>
        /// Appended to UKMailServiceTypes codes to form Box Rate variants: "220" + "BR" gives
        /// "220BR".
        /// </summary>
        public const string UKMailBoxRateAccountSuffix = "BR";

    }
}
