/*
 * Tells a collection address from a delivery address; collection is 0, the default.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public enum AddressDetailType
    {
        CollectionAddress = 0,
        DeliveryAddress = 1
    }
}
