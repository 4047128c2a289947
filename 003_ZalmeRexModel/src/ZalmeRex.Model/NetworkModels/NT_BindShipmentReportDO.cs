using Newtonsoft.Json;
using System.Collections.Generic;
using ZalmeRex.Model.Common;

namespace ZalmeRex.Model.NetworkModels
{
    public class BindShipmentReportResDTO
    {
        /// <summary>
        /// This is for invoice
        /// </summary>
        [JsonProperty(PropertyName = "invoice")]
        public List<InvoiceTrackingDetails> InvoiceTrackingDetails { get; set; }

        /// <summary>
        /// This is for TicketTrue
        /// </summary>
        [JsonProperty(PropertyName = "isTicketTrue")]
        public bool IsTicketTrue { get; set; }
    }
}
