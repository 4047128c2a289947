/*
 * Holds a string key and a string value; BookQuoteRequest uses it as its package type.
 */
namespace ZalmeRex.Model.Customer.Shared
{
    public class PackageDTO
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
