/*
 * Pairs a text key with an integer value for one pickup location.
 */
namespace ZalmeRex.Model.Customer.Shared
{
    public class PickupLocationDTO
    {
        public string Key { get; set; }
        public int Value { get; set; }
    }
}
