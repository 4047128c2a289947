namespace ZalmeRex.DataLayer
{
    /// <summary>
    /// What an unsent message is: a new text, a reply quoting a message, or an edit of a sent one
    /// </summary>
    public enum DraftMessageType
    {
        Default = 0,
        Quote = 1,
        Edit = 2
    }
}
