/*
 * Pound limits kept as strings: 10 kg is about 22.05 lb and 25 kg about 55.12 lb.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public struct UPSUSAMaximumPackageWeight
    {
        //In Lb
        public const string Box_10Kg_MaxWeight = "22.05";
        public const string Box_25Kg_MaxWeight = "55.12";
    }
}
