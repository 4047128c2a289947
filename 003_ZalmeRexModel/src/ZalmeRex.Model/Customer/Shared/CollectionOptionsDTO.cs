/*
 * Pairs a text key with an integer value for one collection option.
 */
namespace ZalmeRex.Model.Customer.Shared
{
    public class CollectionOptionsDTO
    {
        public string Key { get; set; }
        public int Value { get; set; }
    }
}
