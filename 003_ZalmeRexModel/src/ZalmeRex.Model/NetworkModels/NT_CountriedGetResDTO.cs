using Newtonsoft.Json;
using System.Collections.Generic;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Model.NetworkModels
{
    public class CountriedGetResDTO
    {
        /// <summary>
        /// This is list of collection countries
        /// </summary>
        [JsonProperty(PropertyName = "countries")]
        public List<CountryDTO> Countries { get; set; }
    }
}
