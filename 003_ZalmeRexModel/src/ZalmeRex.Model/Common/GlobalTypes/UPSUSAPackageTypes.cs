/*
 * Package codes, mostly two digits. The express boxes use the letter-suffixed codes 2a, 2b and 2c,
 * so these codes cannot be held as numbers.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// UPS Package Types
    /// </summary>
    public struct UPSUSAPackageTypes
    {
        public const string UPS_Letter = "01";
        public const string Package = "02";
        public const string Tube = "03";
        public const string Pak = "04";
        public const string Pallet = "30";
        public const string Small_Express_Box = "2a";
        public const string Medium_Express_Box = "2b";
        public const string Large_Express_Box = "2c";
    }


}
