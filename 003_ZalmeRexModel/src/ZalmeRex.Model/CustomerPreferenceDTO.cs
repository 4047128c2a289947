/*
 * Stores one customer preference as an integer code, with its default value held as text.
 */
namespace ZalmeRex.Model
{
    public class CustomerPreferenceDTO
    {
        public int Id { get; set; }
        public int CustomerId { get; set; }
        public int Code { get; set; }
        public string DefaultValue { get; set; }
    }
}
