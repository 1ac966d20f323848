/*
 * Wraps the SQLite database as a singleton that start-up creates from the configured database
 * name, with the file placed as name.db3 in the user's documents folder. Every operation opens a
 * new connection on that path, runs one call and disposes it, so no connection is held between
 * calls. Instance stays null until Initialize runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HatfShared;
using SQLite;

namespace HatfMobile
{
    public class SQLiteBase
    {
        private static SQLiteBase _instance;
        private string _dbPath;

        SQLiteBase(string dbPath)
        {
            _dbPath = dbPath;
        }

        public static SQLiteBase Instance => _instance;

        public static void Initialize(string dbName)
        {
            // For a name of app the path is app.db3 in the MyDocuments folder; calling Initialize
            // again replaces the instance.
            _instance = new SQLiteBase(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), dbName + ".db3"));
        }

        public string DB_PATH
        {
            get
            {
                if (string.IsNullOrEmpty(_dbPath))
                {
                    throw new Exception("Db path not set");
                }
                return _dbPath;
            }
        }

        T ExecuteOnConnection<T>(Func<SQLiteConnection, T> action)
        {
            // The true flag makes sqlite-net store DateTime values as ticks; the using block
            // disposes the connection even if the action throws.
            using (var con = new SQLiteConnection(DB_PATH, true))
            {
                return action(con);
            }
        }

        public CreateTableResult CreateTable(Type type, CreateFlags flags = CreateFlags.None)
        {
            return this.ExecuteOnConnection(con =>
            {
                return con.CreateTable(type, flags);
            });
        }

        public CreateTableResult CreateTable<T>(CreateFlags flags = CreateFlags.None)
        {
            return CreateTable(typeof(T), flags);
        }

        public List<T> Query<T>(string query) where T : SQLiteTableBase, new()
        {
            return this.ExecuteOnConnection(con =>
            {
                return con.Query<T>(query);
            });
        }

        public List<T> GetAll<T>() where T : SQLiteTableBase, new()
        {
            return this.ExecuteOnConnection(con =>
            {
                return con.Table<T>().ToList();
            });
        }

        public int Execute(string query)
        {
            return this.ExecuteOnConnection(con =>
            {
                return con.Execute(query);
            });
        }

        public int DeleteAll<T>()
        {
            return this.ExecuteOnConnection(con =>
            {
                return con.DeleteAll<T>();
            });
        }

        /// <summary>
        /// Returns true when at least one row was inserted, since sqlite-net returns the affected
        /// row count.
        /// </summary>
        public bool Insert(object obj)
        {
            return this.ExecuteOnConnection(con =>
            {
                return con.Insert(obj) > 0;
            });
        }

        public bool InsertAll<T>(List<T> obj)
        {
            return this.ExecuteOnConnection(con =>
            {
                return con.InsertAll(obj) > 0;
            });
        }
    }
}
