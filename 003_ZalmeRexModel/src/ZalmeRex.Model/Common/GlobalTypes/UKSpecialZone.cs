/*
 * Five special-zone codes, each GB followed by two letters; UKSpecialZones holds the same five
 * values.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public struct UKSpecialZone
    {
        public const string GBIE = "GBIE";
        public const string GBHI = "GBHI";
        public const string GBIM = "GBIM";
        public const string GBCI = "GBCI";
        public const string GBIW = "GBIW";
    }
}
