// Stand-in for Melsatra.Data: the unit of work that collects changed rows and writes them on Commit.
using System;
using System.Collections.Generic;

namespace Melsatra.Data
{
    public interface IUnitOfWork
    {
        /// <summary>Marks a changed row; nothing is written until Commit.</summary>
        void RegisterDirty(object entity);

        void Commit();
    }

    /// <summary>Writes each marked row once, through the connection it is given.</summary>
    public class UnitOfWork : IUnitOfWork
    {
        private readonly Func<SQLite.SQLiteConnection> _connection;
        private readonly List<object> _dirty = new List<object>();
        private readonly object _lock = new object();

        public UnitOfWork(Func<SQLite.SQLiteConnection> connection)
        {
            _connection = connection;
        }

        public void RegisterDirty(object entity)
        {
            lock (_lock)
            {
                if (!_dirty.Contains(entity))
                {
                    _dirty.Add(entity);
                }
            }
        }

        public void Commit()
        {
            lock (_lock)
            {
                var connection = _connection();
                foreach (var entity in _dirty)
                {
                    connection.Update(entity);
                }
                _dirty.Clear();
            }
        }
    }
}
