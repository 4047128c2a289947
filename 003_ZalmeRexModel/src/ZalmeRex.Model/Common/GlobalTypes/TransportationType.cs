/*
 * Transport modes numbered 1 to 3; zero matches no member.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// TransportationType
    /// </summary>
    public enum TransportationType
    {
        Truck = 1,
        Sea = 2,
        Air = 3
    }
}
