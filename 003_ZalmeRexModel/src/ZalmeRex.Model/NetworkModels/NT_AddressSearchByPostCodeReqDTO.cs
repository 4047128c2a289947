/*
 * Asks for addresses matching a post code in a country, paged by SkipCount and PageSize, with a
 * flag for shipping screen use.
 */
namespace ZalmeRex.Model.NetworkModels
{
    public class AddressSearchByPostCodeReqDTO
    {
        public string CountryCode { get; set; }

        public string PostCode { get; set; }

        public bool IsShippingScreen { get; set; }

        public int SkipCount { get; set; }

        public int PageSize { get; set; }
    }
}
