/*
 * Extends ChatModel with ticket notification data: a role, the notification state and kind as
 * enums, and the ticket type, status, subtype and customer as ints or text.
 */
using System;

namespace DortaRen.Admin
{
    public class TicketNotes : ChatModel
    {
        public int Role { get; set; }
        public DateTime dateValue { get; set; }
        public NotificationStatus NotificationStatus { get; set; }
        public TicketNotificationType NotificationType { get; set; }
        public string TimeDifference { get; set; }
        public string TicketType { get; set; }
        public int TicketStatus { get; set; }
        public int CustomerId { get; set; }
        public int TicketSubType { get; set; }
    }
}
