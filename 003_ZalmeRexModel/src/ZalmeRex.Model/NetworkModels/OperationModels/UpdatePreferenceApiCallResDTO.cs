/*
 * Returns the stored path of a logo, serialized as destLogoPath.
 */
using Newtonsoft.Json;

namespace ZalmeRex.Model.NetworkModels
{
    public class UpdatePreferenceApiCallResDTO
    {
        [JsonProperty(PropertyName = "destLogoPath")]
        public string DestLogoPath { get; set; }
    }
}
