// Stand-in for SQLite.Net-PCL's SQLitePlatformAndroid: the platform object UtilityDroid.ConfigureDatabase creates; it carries nothing.
using SQLite.Net.Interop;

namespace SQLite.Net.Platform.XamarinAndroid
{
    public class SQLitePlatformAndroid : ISQLitePlatform
    {
        public SQLitePlatformAndroid()
        {
        }
    }
}
