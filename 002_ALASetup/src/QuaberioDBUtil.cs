/*
 * Builds the analyzer database and writes its first rows. For SQL Express it drops any earlier
 * database and same-named login, creates the schema through the LINQ to SQL context, grants the
 * configured SQL login its rights, then checks that the login can connect. For the compact edition
 * it recreates a .sdf file in the service folder and records the server type.
 * UpdateInitialDetailsInDB runs after creation and writes the domain scopes and this machine's
 * host details into the store that the server type selects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using GalneTro;
using ElreVan.Utilities;
using System.Data.Linq;
using System.IO;

namespace ALASetup
{
    public class QuaberioDBUtil
    {
        public static void CreateQuaberioDB(SQLServerType dbSqlServerType, string windowsServiceFilePath)
        {
            Tracer.LogEntrace(dbSqlServerType, windowsServiceFilePath);

            if (dbSqlServerType.Equals(SQLServerType.SqlExpress))
            {
                DeleteQUABERIODataBase();
                SqlConnection objSqlConnection = new SqlConnection(SQLDBConnection.GetDBConnectionStringWithoutAuth());
                QuaberioDBDataContext objQuaberioDBDataContext = new QuaberioDBDataContext(objSqlConnection);
                objQuaberioDBDataContext.CreateDatabase();
                objSqlConnection.Open();
                string userName = EscapeSqlIdentifier(SQLDBConnection.SqlAuthUserName);
                // Creates a database user for the login, makes it db_owner with this database as
                // its default, and grants delete on two tables. It then switches to master for the
                // server-level grants. The name is escaped so that a ] in it stays inside the
                // brackets.
                string command = "use [ElreVanALAAnalyzerDB];CREATE USER [" + userName + "] FOR LOGIN [" + userName + "];"
                                + "ALTER ROLE [db_owner] ADD MEMBER [" + userName + "];"
                                + "ALTER LOGIN [" + userName + "] with default_database=[ElreVanALAAnalyzerDB];"
                                + "Grant delete on [Win32_Computer] to [" + userName + "];"
                                + "Grant delete on [Win32_Service] to [" + userName + "];"
                                + "USE[master] Grant View server state to [" + userName + "];"
                                + "Grant alter trace to [" + userName + "];Grant CONTROL SERVER TO [" + userName + "];";

                SqlCommand objSqlCommand = new SqlCommand(command, objSqlConnection);
                objSqlCommand.ExecuteNonQuery();

                objSqlConnection.Close();
                // Reopening with the authenticated string tests the new login at once, so a failed
                // sign-in throws here.
                objSqlConnection.ConnectionString = SQLDBConnection.GetDBConnectionStringWithAuth();
                objSqlConnection.Open();
                objSqlConnection.Close();
            }
            else
            {
                // For a service folder C:\Svc this gives C:\Svc followed by the database name plus
                // .sdf; any existing file is deleted first, so a reinstall starts empty.
                string databasepath = Path.Combine(windowsServiceFilePath, SQLDBConnection.ElreVanALADBName + ".sdf");
                QuaberioDBDataContext objQuaberioDBDataContext = new QuaberioDBDataContext(databasepath);
                
                if (objQuaberioDBDataContext.DatabaseExists())
                    objQuaberioDBDataContext.DeleteDatabase();
                objQuaberioDBDataContext.CreateDatabase();

                // Records the compact edition type and the current UTC time, with empty strings in
                // the other two fields.
                SQLDBConnection.StoreSqlServerinfo(string.Empty, SQLServerType.SqlCompactEdition.ToString(), string.Empty, DateTime.Now.ToUniversalTime().ToString());
            }

            Tracer.LogExit();
        }

        public static void DeleteQUABERIODataBase()
        {
            Tracer.LogEntrace();

            SqlConnection objSqlConnection = new SqlConnection(SQLDBConnection.GetServerConnectionStringWithoutAuth());
            string dbNameLiteral = EscapeSqlLiteral(SQLDBConnection.ElreVanALADBName);
            string dbNameIdentifier = EscapeSqlIdentifier(SQLDBConnection.ElreVanALADBName);
            // Drops a login named after the database and then the database itself, each only if it
            // exists, so a first install runs without error. The name is escaped as a literal for
            // the lookups and as an identifier for the DROP statements.
            string command = "IF EXISTS(select * from[master].sys.server_principals where name = '" + dbNameLiteral + "')"
                            + "BEGIN    DROP LOGIN [" + dbNameIdentifier + "];  END;"
                            + "IF EXISTS(select * from[master].sys.databases where name = '" + dbNameLiteral + "')"
                            + "BEGIN    DROP DATABASE [" + dbNameIdentifier + "];    END;";
            try
            {
                objSqlConnection.Open();
                SqlCommand objSqlCommand = new SqlCommand(command, objSqlConnection);
                objSqlCommand.ExecuteNonQuery();
                objSqlConnection.Close();
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so the caller is not told.
                Tracer.LogException(ex);
                objSqlConnection.Close();
            }

            Tracer.LogExit();
        }

        public static void UpdateInitialDetailsInDB(SQLServerType dbSqlServerType, string windowsServiceFilePath, List<ScopeDetails> lstScopeDetails)
        {
            // lstScopeDetails must not be null, because its Count is read here, outside the try.
            Tracer.LogEntrace(dbSqlServerType, windowsServiceFilePath, lstScopeDetails.Count);

           string databasepath = Path.Combine(windowsServiceFilePath, SQLDBConnection.ElreVanALADBName + ".sdf");
            try
            {
                foreach (ScopeDetails objScopeDetails in lstScopeDetails)
                {
                    if (dbSqlServerType.Equals(SQLServerType.SqlExpress))
                        ScopeConfiguration.AddNewScopeToDB(objScopeDetails);
                    else if (dbSqlServerType.Equals(SQLServerType.SqlCompactEdition))
                        ScopeConfiguration.AddNewScopeToDB(objScopeDetails, databasepath);

                    Tracer.Log(objScopeDetails.DomainName + " added.");
                }

                Tracer.Log("Hostdetails..");
                HostDetail objHostDetail = EnvironmentInfo.GetInstalledMachineHostDetail();
                if (dbSqlServerType.Equals(SQLServerType.SqlExpress))
                    HostUtilities.UpdateComputerDetailsInDB(objHostDetail, objHostDetail.domainName);
                else if (dbSqlServerType.Equals(SQLServerType.SqlCompactEdition))
                    HostUtilities.UpdateComputerDetailsInDB(objHostDetail, objHostDetail.domainName, databasepath);
            }
            catch (Exception ex)
            {
                // The first failure skips the remaining scopes and the host update, and it is
                // logged rather than rethrown.
                Tracer.LogException(ex);
            }

            Tracer.LogExit();
        }

        private static string EscapeSqlIdentifier(string value)
        {
            // Doubling ] keeps a value inside the brackets, so a]b becomes a]]b; null is returned
            // unchanged.
            return value == null ? value : value.Replace("]", "]]");
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Doubling quotes keeps a value inside a string literal, so it's becomes it''s; null
            // is returned unchanged.
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
