/*
 * A key and value option whose ToString returns only Key, so anything that formats it shows the
 * key text, or null when Key is unset.
 */
namespace ZalmeRex.Model.Customer.Shared
{
    public class EnhanceCoverDTO
    {
        public string Key { get; set; }
        public int Value { get; set; }
        public override string ToString()
        {
            return Key;
        }
    }
}
