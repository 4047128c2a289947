/*
 * Dashboard widget kinds numbered 1 to 8. Each name has a div prefix, which ToString keeps.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public enum WidgetType
    {
        divMonthly = 1,
        divWeekly = 2,
        divPieChart = 3,
        divLog = 4,
        divShipmentStatus = 5,
        divShipmentsByServiceType = 6,
        divCustomerActivation = 7,
        divCustomerCreation = 8
    }
}
