namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// Where the carrier picks the packages up
    /// </summary>
    public enum PickUpLocationTypes
    {
        FrontDoor = 0,
        BackDoor = 1,
        Reception = 2,
        Warehouse = 3,
        Other = 4
    }
}
