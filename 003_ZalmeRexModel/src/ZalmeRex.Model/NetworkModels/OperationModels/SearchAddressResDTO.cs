/*
 * Returns one page of recipient address search hits together with the total match count. Each hit
 * carries country and state ids with their resolved names and a country code.
 */
using ZalmeRex.Model.Customer.Recipient;
using System.Collections.Generic;

namespace ZalmeRex.Model.NetworkModels
{
    public class SearchAddressResDTO
    {
        public IList<GetRecipientResult> recipientsList { get; set; }
        public int totalCount { get; set; }
    }
    public class GetRecipientResult
    {
        public int id { get; set; }
        public string reference { get; set; }
        public string name { get; set; }
        public string company { get; set; }
        public string address1 { get; set; }
        public int country_id { get; set; }
        /// <summary>
        /// state_id is nullable, so addresses without a state can still be listed.
        /// </summary>
        public int? state_id { get; set; }
        public string city { get; set; }
        public string postalcode { get; set; }
        public bool residential { get; set; }
        public string countryName { get; set; }
        public string stateName { get; set; }
        public string CountryCode { get; set; }
        /// <summary>
        /// A nullable per-row total, separate from the list-level totalCount.
        /// </summary>
        public int? TotalCount { get; set; }

        /// <summary>
        /// Empty constructor, so every field keeps its default value.
        /// </summary>
        public GetRecipientResult()
        {

        }

    }
}
