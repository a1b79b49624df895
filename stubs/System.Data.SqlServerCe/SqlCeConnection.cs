/*
 * Stand-in for SQL Server Compact's System.Data.SqlServerCe.SqlCeConnection (SQL Server Compact
 * cannot be had on Linux/Mono). The .sdf file is an SQLite database opened through Mono.Data.Sqlite.
 * The connection string is either a bare file path or "Data Source=…;…" ("datasource" is taken too);
 * every other key (Initial Catalog, User ID, Password, File Mode, Max Database Size, …) means
 * nothing to SQLite and is ignored. As with SQL Server Compact, opening a file that does not exist
 * fails instead of creating it (SqlCeEngine.CreateDatabase creates it), and foreign keys are enforced.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        private string connectionString = string.Empty;
        private SqliteConnection inner;

        public SqlCeConnection() { }

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>The SQLite connection that does the work; null until Open.</summary>
        internal SqliteConnection Inner { get { return inner; } }

        /// <summary>The transaction begun on this connection and not yet finished, if any.</summary>
        internal SqlCeTransaction CurrentTransaction { get; set; }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                if (State != ConnectionState.Closed)
                    throw new InvalidOperationException("The connection string cannot be changed while the connection is open.");
                connectionString = value ?? string.Empty;
            }
        }

        /// <summary>Path of the database file named by the connection string.</summary>
        internal static string FilePathOf(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
                return string.Empty;
            if (connectionString.IndexOf('=') < 0)
                return connectionString.Trim().TrimEnd(';');
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            object value;
            if (builder.TryGetValue("Data Source", out value) || builder.TryGetValue("DataSource", out value))
                return Convert.ToString(value).Trim().TrimEnd(';');
            return string.Empty;
        }

        public override string DataSource { get { return FilePathOf(connectionString); } }

        public override string Database { get { return DataSource; } }

        public override string ServerVersion { get { return "3.5 (SQLite " + SqliteConnection.SQLiteVersion + ")"; } }

        public override ConnectionState State
        {
            get { return inner == null ? ConnectionState.Closed : inner.State; }
        }

        public override void Open()
        {
            if (inner != null)
                throw new InvalidOperationException("The connection is already open.");
            string path = DataSource;
            if (path.Length == 0)
                throw new ArgumentException("The connection string names no Data Source.");
            if (!File.Exists(path))
                throw new FileNotFoundException("The database file cannot be found. Check the path to the database. [ Data Source = " + path + " ]", path);
            var builder = new DbConnectionStringBuilder();
            builder["Data Source"] = path;
            var connection = new SqliteConnection(builder.ConnectionString);
            connection.Open();
            using (var pragma = connection.CreateCommand())
            {
                pragma.CommandText = "PRAGMA foreign_keys = ON";
                pragma.ExecuteNonQuery();
            }
            inner = connection;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
        }

        public override void Close()
        {
            if (inner == null)
                return;
            if (CurrentTransaction != null)
                CurrentTransaction.Dispose();
            inner.Dispose();
            inner = null;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("SQL Server Compact has one database per file.");
        }

        public new SqlCeTransaction BeginTransaction()
        {
            return (SqlCeTransaction)BeginDbTransaction(IsolationLevel.Unspecified);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (inner == null)
                throw new InvalidOperationException("BeginTransaction requires an open connection.");
            if (CurrentTransaction != null)
                throw new InvalidOperationException("A transaction is already in progress on this connection.");
            // SQLite transactions are serializable, which covers any level asked for.
            CurrentTransaction = new SqlCeTransaction(this, inner.BeginTransaction(), isolationLevel);
            return CurrentTransaction;
        }

        public new SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(null, this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        protected override DbProviderFactory DbProviderFactory { get { return SqlCeProviderFactory.Instance; } }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }
    }
}
