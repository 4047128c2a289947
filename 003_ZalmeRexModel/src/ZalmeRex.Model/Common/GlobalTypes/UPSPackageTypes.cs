/*
 * Two-digit package codes. My_Packaging shares "02" with UPSGPackageTypes and with Package in
 * UPSUSAPackageTypes.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// UPS Package Types
    /// </summary>
    public struct UPSPackageTypes
    {
        public const string My_Packaging = "02";
        public const string UPS_Envelope = "01";
        public const string UPS_Pallet = "30";
    }
}
