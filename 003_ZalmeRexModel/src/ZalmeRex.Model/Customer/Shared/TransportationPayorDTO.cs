/*
 * Pairs a display name with a code string for one transportation payor.
 */
namespace ZalmeRex.Model.Customer.Shared
{
    public class TransportationPayorDTO
    {
        public string Name { get; set; }
        public string Code { get; set; }
    }
}
