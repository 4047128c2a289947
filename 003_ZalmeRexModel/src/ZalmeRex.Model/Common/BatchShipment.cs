/*
 * Two marketplace enums that number differently, one from 1 and one from 0, so casting between
 * them shifts the values.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public enum BatchShipmentCategory
    {
        ebay = 1,
        amazon = 2
    }
    public enum BatchFileType
    {
        Ebay = 0,
        Amazon = 1,
        Custom = 2
    }

}
