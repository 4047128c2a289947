/*
 * Returns a page of top-up history rows and their total count; JsonProperty fixes the camel-case
 * JSON names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using ZalmeRex.Model.DBTables;

namespace ZalmeRex.Model.NetworkModels
{
    public class TopHistoryResDTO
    {
        [JsonProperty(PropertyName = "topHistoryData")]
        public List<GetTopUpHistoryResult> TopHistoryData { get; set; }

        [JsonProperty(PropertyName = "totalCount")]
        public int TotalCount { get; set; }
    }
}
