namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// UPS charge category code
    /// </summary>
    public struct UPSChargeCategoryCode
    {
        /// <summary>
        /// RTN also exists in UPSChargeDescriptionCode, so check which field a code came from.
        /// </summary>
        public const string RTN = "RTN"; //Return Services
        public const string SHP = "SHP"; //Shipping
        public const string MIS = "MIS"; //Miscellaneous
        public const string ADJ = "ADJ"; //Adjustment
    }
}
