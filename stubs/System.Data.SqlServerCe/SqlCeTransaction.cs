/*
 * Stand-in for SQL Server Compact's System.Data.SqlServerCe.SqlCeTransaction: an SQLite transaction
 * on the stand-in connection (see SqlCeConnection.cs).
 */
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeTransaction : DbTransaction
    {
        private SqlCeConnection connection;
        private readonly SqliteTransaction inner;
        private readonly IsolationLevel isolationLevel;

        internal SqlCeTransaction(SqlCeConnection connection, SqliteTransaction inner, IsolationLevel isolationLevel)
        {
            this.connection = connection;
            this.inner = inner;
            // The level is only reported back; SQLite runs every transaction serializably, whereas
            // SQL Server Compact applies the level it is given.
            this.isolationLevel = isolationLevel == IsolationLevel.Unspecified ? IsolationLevel.ReadCommitted : isolationLevel;
        }

        internal SqliteTransaction Inner { get { return inner; } }

        protected override DbConnection DbConnection { get { return connection; } }

        public override IsolationLevel IsolationLevel { get { return isolationLevel; } }

        /// <summary>
        /// There is no Commit(CommitMode) overload here, unlike SQL Server Compact.
        /// </summary>
        public override void Commit()
        {
            Finished().Commit();
        }

        public override void Rollback()
        {
            Finished().Rollback();
        }

        private SqliteTransaction Finished()
        {
            if (connection == null)
                throw new InvalidOperationException("The transaction has already been committed or rolled back.");
            connection.CurrentTransaction = null;
            connection = null;
            return inner;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && connection != null)
                Finished().Dispose();   // an unfinished transaction is rolled back
            base.Dispose(disposing);
        }
    }
}
