/*
 * Abstract base for chat list entries: each subclass reports a numeric type code, and any entry
 * may hold a downloaded file path.
 */
namespace ZalmeRex.Model.Utility
{
    public abstract class ChatItem
    {
        public const int TYPE_GROUP = 0;
        public const int TYPE_RECEIVER = 1;
        public const int TYPE_SENDER = 2;
        /// <summary>
        /// These aliases reuse the TYPE_ codes above, so either name gives the same value.
        /// </summary>
        public const int SepratorItemType = TYPE_GROUP;
        public const int ReceiverItemType = TYPE_RECEIVER;
        public const int SenderItemType = TYPE_SENDER;

        public abstract int GetChatItemType();

        public static class ItemType
        {
            public const int GroupItemView = TYPE_GROUP;
            public const int SenderItemView = TYPE_SENDER;
        }

        public string DownloadedFilePath { get; set; }

        public bool ShowProgress { get; set; } = false;
    }
}
