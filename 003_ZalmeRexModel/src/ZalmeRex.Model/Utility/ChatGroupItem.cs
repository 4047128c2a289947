/*
 * Chat list group header: it carries a name and reports TYPE_GROUP (0).
 */
namespace ZalmeRex.Model.Utility
{
    public class ChatGroupItem : ChatItem
    {
        public string ItemGroupName { get; set; }

        public override int GetChatItemType()
        {
            return TYPE_GROUP;
        }
    }
}
