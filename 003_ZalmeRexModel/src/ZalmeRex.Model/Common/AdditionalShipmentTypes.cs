/*
 * Extra shipment flags stored as the string codes "1" and "2".
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public struct AdditionalShipmentTypes
    {
        public const string Dangerous_Goods = "1";
        public const string NonStackable = "2";
    }
}
