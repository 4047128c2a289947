using Newtonsoft.Json;

namespace ZalmeRex.Model.NetworkModels
{
    public class AddEditRecipientResDTO
    {
        /// <summary>
        /// This property will have status of API (STATUS_SUCCESS / STATUS_FAILED)
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public int Status { get; set; }

        /// <summary>
        /// Gets or sets message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets recipientid
        /// </summary>
        [JsonProperty(PropertyName = "recipientId")]
        public int RecipientId { get; set; }
    }
}
