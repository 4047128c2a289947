// Stand-in for Xamarin.Essentials.AppInfo: the application's name as the phone reports it.
namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string Name => "ZalmeRex";
    }
}
