/*
 * Carries one row of a customer's ticket history: ticket fields, the linked shipment's tracking
 * number and id, and the ticket's chat messages in TicketQueries. ShowSenderName and
 * isTicketExists start as false unless a caller sets them.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DortaRen.Admin
{
    public class CustomerTicketHistory
    {
        public long TicketId { get; set; }
        public string Carrier { get; set; }
        public string Subject { get; set; }
        public string LatestMessage { get; set; }
        public string TicketNumber { get; set; }
        public string CreatedByName { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public string TrackingNumber { get; set; }
        public long TrackingId { get; set; }
        public bool IsHidden { get; set; }
        public int NotificationCount { get; set; }
        public int TicketStatus { get; set; }
        /// <summary>
        /// Newtonsoft.Json skips AttributedLastMessage when writing and reading JSON.
        /// </summary>
        [JsonIgnore]
        public object AttributedLastMessage { get; set; }
        public bool ShowSenderName { get; set; } = false;
        public bool isTicketExists { get; set; } = false;
        public List<ChatMessageModel> TicketQueries { get; set; }
    }
}
