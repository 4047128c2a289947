namespace ZalmeRex.Droid.Source.Views.Adapters
{
    /// <summary>
    /// The packages of a shipment as rows. ContactRVAdapter imports it statically and uses none of its members;
    /// no screen shows it, so it holds none
    /// </summary>
    public class PackageItemRVAdapter
    {
    }
}
