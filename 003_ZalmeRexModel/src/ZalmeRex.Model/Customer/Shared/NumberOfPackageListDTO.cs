/*
 * Wraps a single integer value, one entry in a list of package counts.
 */
namespace ZalmeRex.Model.Customer.Shared
{
    public class NumberOfPackageListDTO
    {
        public int Value { get; set; }
    }
}
