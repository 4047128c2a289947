namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// Collection option chosen for a shipment
    /// </summary>
    public enum CollectionType
    {
        ToBeCollectedToday = 0,
        Put_Together_in_The_Next_Colections = 1,
        Drop_off_or_Collection_Point = 2,
        Warehouse = 3,
        PaymentExchange = 4
    }
}
