/*
 * Lists the shipping carriers as an enum with explicit consecutive values from zero to ten.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public enum Carrier
    {
        /// <summary>
        /// UPS holds zero, so an unassigned Carrier value reads as UPS.
        /// </summary>
        UPS = 0,
        UPSFreight = 1,
        TNT = 2,
        DPD = 3,
        DHLPARCEL = 4,
        COURIERSPLEASE = 5,
        STARTRACK = 6,
        DHL = 7,
        FEDEX = 8,
        Palletways = 9 ,
        YODEL = 10 
    }
}
