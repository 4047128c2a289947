// Stand-in for SQLite.Net-PCL's ISQLitePlatform: a marker the app passes to DatabaseHelper.SetDatabaseInfo; sqlite-net-pcl does the database work.
namespace SQLite.Net.Interop
{
    public interface ISQLitePlatform
    {
    }
}
