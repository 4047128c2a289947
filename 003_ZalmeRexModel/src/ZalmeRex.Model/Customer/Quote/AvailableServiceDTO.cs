/*
 * Pairs a service name with flags for document, non-document and clickable, with no behaviour.
 */
namespace ZalmeRex.Model.Customer.Quote
{
    public class AvailableServiceDTO
    {
        public string Service { get; set; }
        public bool IsDocument { get; set; }
        public bool IsNonDocument { get; set; }
        public bool IsClickable { get; set; }
    }
}
