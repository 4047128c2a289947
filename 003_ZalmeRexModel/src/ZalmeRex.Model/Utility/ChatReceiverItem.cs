/*
 * Received-message chat entry: it wraps a ticket note and reports TYPE_RECEIVER (1).
 */
using DortaRen.Admin;


namespace ZalmeRex.Model.Utility
{
    public class ChatReceiverItem : ChatItem
    {
        public TicketNotes TicketNote { get; set; }

        public override int GetChatItemType()
        {
            return TYPE_RECEIVER;
        }
    }
}
