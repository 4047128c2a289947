/*
 * Returns one recipient's details with the country and state lists used to edit it. The
 * JsonProperty names fix the JSON keys recipientDTO, countries and states.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using ZalmeRex.Model.Customer.Recipient;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Model.NetworkModels
{
    public class RecipientDetailsGetResDTO
    {
        [JsonProperty(PropertyName = "recipientDTO")]
        public RecipientDTO Recipient { get; set; }

        [JsonProperty(PropertyName = "countries")]
        public IList<CountryDTO> Countries { get; set; }

        [JsonProperty(PropertyName = "states")]
        public List<StatesDTO> States { get; set; }
    }
}
