namespace ZalmeRex.Droid.Source.Views.Adapters
{
    /// <summary>
    /// Receivers (address book recipients) as rows. ContactRVAdapter, the address book list that grew out of it,
    /// imports it statically and uses none of its members; no screen shows it, so it holds none
    /// </summary>
    public class ReceiverItemRVAdapter
    {
    }
}
