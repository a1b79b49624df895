/*
 * Stand-in for SQL Server Compact's System.Data.SqlServerCe.SqlCeProviderFactory. A program's
 * config file registers it under the invariant name "System.Data.SqlServerCe.3.5", which LINQ to
 * SQL asks DbProviderFactories for when a DataContext is made from a .sdf path; it only creates
 * connections (see SqlCeConnection.cs).
 */
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeProviderFactory : DbProviderFactory
    {
        public static readonly SqlCeProviderFactory Instance = new SqlCeProviderFactory();

        private SqlCeProviderFactory() { }

        public override DbConnection CreateConnection()
        {
            return new SqlCeConnection();
        }
    }
}
