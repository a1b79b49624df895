// Temporary surface until the SQLite-backed stand-in lands.
using System.Data;
using System.Data.Common;
namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : DbConnection
    {
        public SqlCeConnection(string s) { ConnectionString = s; }
        public override string ConnectionString { get; set; }
        public override string Database => "";
        public override string DataSource => "";
        public override string ServerVersion => "";
        public override ConnectionState State => ConnectionState.Closed;
        public override void ChangeDatabase(string databaseName) { }
        public override void Close() { }
        public override void Open() { throw new NotImplementedException(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => throw new NotImplementedException();
        protected override DbCommand CreateDbCommand() => throw new NotImplementedException();
    }
    public class SqlCeCommand
    {
        public SqlCeCommand(string s, SqlCeConnection c) { }
        public System.Data.SqlClient.SqlParameterCollection Parameters => null;
        public int ExecuteNonQuery() => 0;
        public SqlCeDataReader ExecuteReader() => null;
    }
    public abstract class SqlCeDataReader : DbDataReader { }
}
