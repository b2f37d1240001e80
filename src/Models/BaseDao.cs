using System.Collections.Generic;
using System.Linq;
using Melsatra;
using Melsatra.Data;
using MTD.Services;
using SQLite4Unity3d;

namespace MTD.Models
{
    /// <summary>
    /// Rows of one table. Create writes the row at once, so it gets its id; Save only marks it, and
    /// UserService.CommitUnitOfWork writes the marked rows.
    /// </summary>
    public class BaseDao<T> where T : new()
    {
        protected static SQLiteConnection Connection
        {
            get { return SC.Resolve<MTDSQLiteDatabaseService>().Connection; }
        }

        public static IEnumerable<T> GetAll()
        {
            return Connection.Table<T>().ToList();
        }

        public static void Create(T item)
        {
            Connection.Insert(item);
        }

        public static void Save(T item)
        {
            SC.Resolve<IUnitOfWork>().RegisterDirty(item);
        }
    }
}
