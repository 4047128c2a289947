/*
 * One stored chat draft per ticket: a SQLite row keyed by TicketNumber, holding the text, chat id
 * and type.
 */
using SQLite;

namespace ZalmeRex.DataLayer
{
    public class DraftMessage
    {
        public DraftMessage()
        {
        }

        [PrimaryKey]
        public long TicketNumber { get; set; }
        public string DraftMessageText { get; set; }
        public long ChatId { get; set; }
        public int DraftMessageType { get; set; }
    }
}
