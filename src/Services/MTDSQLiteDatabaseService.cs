/*
 * Opens the game's SQLite file in the app's persistent data folder, building the schema and
 * loading the shipped data only when the file did not exist before the open.
 */
using System;
using System.IO;
using System.Linq;
using MTD.Models;
using SQLite4Unity3d;
using UnityEngine;

namespace MTD.Services
{
    /// <summary>
    /// Opens game.db under persistentDataPath. On the first run the file is created: a table for
    /// every DAO's rows, then the shipped config data from StreamingAssets/game.sql.
    /// </summary>
    public class MTDSQLiteDatabaseService
    {
        public const string DatabaseName = "game.db";

        public SQLiteConnection Connection { get; private set; }

        public void Open()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            string path = Path.Combine(Application.persistentDataPath, DatabaseName);
            // Checked before the connection opens, because the Create flag makes the file exist
            // and a later check would never see a first run.
            bool create = !File.Exists(path);

            Connection = new SQLiteConnection(path, SQLite.SQLiteOpenFlags.ReadWrite | SQLite.SQLiteOpenFlags.Create | SQLite.SQLiteOpenFlags.FullMutex);
            if (create)
            {
                // Picks every type whose direct base is a closed BaseDao<T> and creates a table
                // for T; a DAO deriving from BaseDao<T> through another class is not matched.
                foreach (Type dao in typeof(BaseDao<>).Assembly.GetTypes().Where(x => x.BaseType != null && x.BaseType.IsGenericType && x.BaseType.GetGenericTypeDefinition() == typeof(BaseDao<>)))
                {
                    Connection.CreateTable(dao.BaseType.GetGenericArguments()[0]);
                }
                string script = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "game.sql"));
                // sqlite3_exec runs the whole script text, so it may hold many statements.
                SQLitePCL.raw.sqlite3_exec(Connection.Handle, script);
            }
        }

        public void Close()
        {
            // Safe to call twice or before Open, since a null connection is skipped and the field
            // is cleared.
            Connection?.Close();
            Connection = null;
        }
    }
}
