/*
 * Describes one address found by post code: an id, two address texts (one for display), a first
 * line, a city and a state code.
 */
namespace ZalmeRex.Model.NetworkModels
{
    public class AddressByPostCodeDTO
    {
        public string Id { get; set; }
        public string AddressValue { get; set; }
        public string AddressValueForShow { get; set; }
        public string Address1 { get; set; }
        public string City { get; set; }
        public string StateCode { get; set; }
    }
}
