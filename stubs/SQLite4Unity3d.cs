// Stand-in for the SQLite4Unity3d plug-in: its connection hands on to sqlite-net-pcl's.
namespace SQLite4Unity3d
{
    public class SQLiteConnection : SQLite.SQLiteConnection
    {
        public SQLiteConnection(string databasePath, SQLite.SQLiteOpenFlags openFlags)
            : base(databasePath, openFlags)
        {
        }
    }
}
