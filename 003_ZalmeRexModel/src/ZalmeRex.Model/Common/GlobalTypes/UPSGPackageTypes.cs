namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// UPSG Package Types
    /// </summary>
    public struct UPSGPackageTypes
    {
        /// <summary>
        /// The same "02" as UPSPackageTypes.My_Packaging.
        /// </summary>
        public const string My_Packaging = "02";
    }
}
