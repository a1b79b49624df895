/*
 * Stand-in for SQL Server Compact's System.Data.SqlServerCe.SqlCeCommand. Each run hands the text,
 * turned from T-SQL into SQLite's (TSqlToSqlite.cs), and the parameters to an SQLite command on the
 * connection's SQLite connection, inside the connection's open transaction if there is one.
 * What SQL Server Compact's engine does and SQLite does not is done here:
 *   - DateTime values are stored as sortable text (TSqlToSqlite.DateTimeFormat), and a string given
 *     for a DateTime column in "INSERT INTO t [(cols)] VALUES (@a, …)" is read as a date first, as
 *     SQL Server Compact converts it (invariant culture, e.g. "01/31/2024 13:05:00").
 *   - "ALTER TABLE t ADD [CONSTRAINT n] FOREIGN KEY …" remakes t with that constraint.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : DbCommand
    {
        private static readonly Regex InsertValues = new Regex(
            @"^\s*INSERT\s+INTO\s+(\[[^\]]+\]|\w+)\s*(?:\(([^)]*)\))?\s*VALUES\s*\(([^)]*)\)\s*;?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        private readonly SqlCeParameterCollection parameters = new SqlCeParameterCollection();
        private SqlCeConnection connection;

        public SqlCeCommand() { }

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            this.connection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new SqlCeParameterCollection Parameters { get { return parameters; } }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }

        public new SqlCeConnection Connection
        {
            get { return connection; }
            set { connection = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (SqlCeConnection)value; }
        }

        // Commands always run in the connection's open transaction, as SQLite has one per connection.
        protected override DbTransaction DbTransaction { get; set; }

        protected override DbParameter CreateDbParameter() { return new SqlCeParameter(); }

        public override void Prepare() { }

        public override void Cancel() { }

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand command = ToSqlite())
                return command.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            using (SqliteCommand command = ToSqlite())
                return command.ExecuteScalar();
        }

        public new SqlCeDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public new SqlCeDataReader ExecuteReader(CommandBehavior behavior)
        {
            SqliteCommand command = ToSqlite();
            try
            {
                return new SqlCeDataReader(command.ExecuteReader(behavior), command);
            }
            catch
            {
                command.Dispose();
                throw;
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        private SqliteCommand ToSqlite()
        {
            if (connection == null || connection.Inner == null)
                throw new InvalidOperationException("The command needs an open connection.");
            // TableDirect is refused here as well, though SQL Server Compact accepts it and opens
            // the named table directly; there only StoredProcedure is unsupported.
            if (CommandType != CommandType.Text)
                throw new NotSupportedException("SQL Server Compact runs only command text.");
            SqliteConnection sqlite = connection.Inner;
            SqliteCommand command = sqlite.CreateCommand();
            if (connection.CurrentTransaction != null)
                command.Transaction = connection.CurrentTransaction.Inner;

            string[] foreignKey = TSqlToSqlite.ForeignKeyToAdd(CommandText);
            if (foreignKey != null)
            {
                command.CommandText = "SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @table";
                command.Parameters.Add(new SqliteParameter("@table", foreignKey[0]));
                string createSql = command.ExecuteScalar() as string;
                command.Parameters.Clear();
                if (createSql == null)
                {
                    command.Dispose();
                    throw new InvalidOperationException("The specified table does not exist. [ " + foreignKey[0] + " ]");
                }
                command.CommandText = TSqlToSqlite.RebuildSql(foreignKey[0], createSql, foreignKey[1]);
                return command;
            }

            command.CommandText = TSqlToSqlite.Translate(CommandText);
            Dictionary<string, string> columnTypes = InsertedColumnTypes(sqlite);
            foreach (SqlCeParameter p in parameters)
            {
                object value = p.Value ?? DBNull.Value;
                string columnType;
                if (value is string && columnTypes != null && columnTypes.TryGetValue(p.ParameterName, out columnType)
                    && columnType.IndexOf("DATETIME", StringComparison.OrdinalIgnoreCase) >= 0)
                    value = DateTime.Parse((string)value, CultureInfo.InvariantCulture);
                if (value is DateTime)
                    value = ((DateTime)value).ToString(TSqlToSqlite.DateTimeFormat, CultureInfo.InvariantCulture);
                else if (value is bool)
                    value = (bool)value ? 1L : 0L;
                command.Parameters.Add(new SqliteParameter(p.ParameterName, value));
            }
            return command;
        }

        /// <summary>
        /// For "INSERT INTO t [(c1, …)] VALUES (@a, …)": the declared type of the column each
        /// parameter goes into, by parameter name; otherwise null.
        /// </summary>
        private Dictionary<string, string> InsertedColumnTypes(SqliteConnection sqlite)
        {
            Match m = InsertValues.Match(CommandText ?? string.Empty);
            // Only a plain single-row INSERT … VALUES gets this lookup. A string parameter meant
            // for a DATETIME column in an UPDATE, a WHERE clause or a value list with nested
            // parentheses is not matched and is stored or compared as the text given. SQL Server
            // Compact would convert it to a date.
            if (!m.Success || parameters.Count == 0)
                return null;
            var declared = new List<KeyValuePair<string, string>>();
            using (SqliteCommand info = sqlite.CreateCommand())
            {
                info.CommandText = "PRAGMA table_info(" + m.Groups[1].Value + ")";
                using (SqliteDataReader reader = info.ExecuteReader())
                    while (reader.Read())
                        declared.Add(new KeyValuePair<string, string>(reader.GetString(1), reader.GetString(2)));
            }
            string[] values = m.Groups[3].Value.Split(',');
            string[] columns = m.Groups[2].Success ? m.Groups[2].Value.Split(',') : null;
            var types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < values.Length; i++)
            {
                string value = values[i].Trim();
                if (!value.StartsWith("@"))
                    continue;
                string type = null;
                if (columns == null)
                    type = i < declared.Count ? declared[i].Value : null;
                else if (i < columns.Length)
                {
                    string column = columns[i].Trim().Trim('[', ']');
                    type = declared.Find(d => string.Equals(d.Key, column, StringComparison.OrdinalIgnoreCase)).Value;
                }
                if (type != null)
                    types[value] = type;
            }
            return types;
        }
    }
}
