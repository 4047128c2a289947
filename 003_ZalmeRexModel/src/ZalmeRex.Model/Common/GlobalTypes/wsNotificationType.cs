/*
 * Notification outcomes with implicit values: FAILED 0, SUCCESS 1 and WARNING 2.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public enum wsNotificationType
    {
        FAILED,
        SUCCESS,
        WARNING
    }
}
