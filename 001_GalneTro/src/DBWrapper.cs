using System;

namespace GalneTro
{
    /// <summary>
    /// Opens the product's database for one unit of work. DB returns the same context on every
    /// read, so inserts and SubmitChanges made through it land together; Dispose closes it.
    /// </summary>
    public class DBWrapper : IDisposable
    {
        private readonly QuaberioDBDataContext db;

        /// <summary>The database named in the registry, or the Compact file beside GalneTro.</summary>
        public DBWrapper()
            : this(SQLDBConnection.GetDBConnection())
        {
        }

        /// <summary>A Compact (.sdf) path or a SQL Server connection string.</summary>
        public DBWrapper(string connection)
        {
            db = new QuaberioDBDataContext(connection);
        }

        public QuaberioDBDataContext DB
        {
            get { return db; }
        }

        public void Dispose()
        {
            db.Dispose();
        }
    }
}
