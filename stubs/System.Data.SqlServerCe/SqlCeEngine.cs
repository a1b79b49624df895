/*
 * Stand-in for SQL Server Compact's System.Data.SqlServerCe.SqlCeEngine. Only CreateDatabase is
 * called: LINQ to SQL's DataContext.CreateDatabase finds this type by name beside the connection
 * type and calls it before it creates the tables. The new database is an empty SQLite file.
 */
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeEngine : IDisposable
    {
        private readonly string connectionString;

        public SqlCeEngine(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public void CreateDatabase()
        {
            string path = SqlCeConnection.FilePathOf(connectionString);
            if (path.Length == 0)
                throw new ArgumentException("The connection string names no Data Source.");
            if (File.Exists(path))
                throw new IOException("The database file already exists. [ Data Source = " + path + " ]");
            SqliteConnection.CreateFile(path);
        }

        public void Dispose() { }
    }
}
