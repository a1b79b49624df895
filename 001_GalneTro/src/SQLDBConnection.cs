/*
 * Supplies the application's database connection settings by reading the server name, SQL login,
 * encrypted password and encrypted install time from one HKLM registry key, and writes them back
 * through StoreSqlServerinfo. The server name, user name and password are read lazily and cached
 * in static fields once a non-empty value is found, while the install time is read again on every
 * access. Connection strings use either SQL authentication or Windows integrated security, and any
 * password is masked by HidePassword before it is traced. When no server name is stored,
 * GetDBConnection and GetDBConnectionObject fall back to a local SQL Server Compact file next to
 * the executable.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;

using ElreVan.Utilities;

namespace GalneTro
{
    /// <summary>
    /// This class creates SQL Server connection string
    /// </summary>
    public class SQLDBConnection
    {
        #region Local SQL Server Registry Setting

        /// <summary>
        /// Caches for the registry values. Empty means not yet read or the read failed, so the
        /// matching property tries the registry again on its next access.
        /// </summary>
        private static string serverName = string.Empty;
        private static string sqlauthUserName = string.Empty;
        private static string sqlAuthpassword = string.Empty;
        /// <summary>
        /// Last successfully parsed install time. It stays at the DateTime default until a read
        /// succeeds, and it keeps its old value if a later read fails.
        /// </summary>
        private static DateTime installedTime;


        /// <summary>
        /// This property returns database server name with instance and takes the value from registry.
        /// </summary>
        public static string ServerNameWithInstance
        {
            get
            {
                // A non-empty cached value is returned without touching the registry.
                if (string.IsNullOrEmpty(serverName))
                {
                    try
                    {
                        // OpenSubKey returns null when the key does not exist, which leaves the
                        // name empty. The path names the Wow6432Node branch explicitly.
                        RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\ElreVan Technologies\ElreVanDB");
                        if (regKey != null)
                        {
                            // A missing value makes GetValue return null, so ToString throws. The
                            // exception is logged below and the empty name is returned.
                            serverName = regKey.GetValue("SQLServerNameWithInstance").ToString();
                            regKey.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        Tracer.LogException(ex);
                    }
                }
                return serverName;
            }
        }

        /// <summary>
        /// This property returns database server sql authentication username and takes the value from registry.
        /// </summary>
        public static string SqlAuthUserName
        {
            // Uses the same lazy read-and-cache pattern as ServerNameWithInstance, reading
            // SQLAuthUserName from the same key.
            get
            {
                if (String.IsNullOrEmpty(sqlauthUserName))
                {
                    try
                    {
                        RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\ElreVan Technologies\ElreVanDB");
                        if (regKey != null)
                        {
                            sqlauthUserName = regKey.GetValue("SQLAuthUserName").ToString();
                            regKey.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        Tracer.LogException(ex);
                    }
                }
                return sqlauthUserName;
            }
        }

        /// <summary>
        /// This property returns database sql authentication password and takes the value from registry and decript it.
        /// </summary>
        private static string SqlAuthPassword
        {
            get
            {
                // A cached non-empty password skips the registry read and the decryption.
                if (String.IsNullOrEmpty(sqlAuthpassword))
                {
                    try
                    {
                        RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\ElreVan Technologies\ElreVanDB");
                        if (regKey != null)
                        {
                            string encrypt_pwd = regKey.GetValue("SQLAuthUserPassword").ToString();
                            EncryptDecrypt enc = new EncryptDecrypt();
                            // The stored value is ciphertext written by StoreSqlServerinfo and is
                            // decrypted with the same EncryptDecryptKey. A missing value or a
                            // decryption failure is logged, and the password stays empty.
                            sqlAuthpassword = enc.Decrypt(encrypt_pwd, EncryptDecrypt.EncryptDecryptKey);
                            regKey.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        Tracer.LogException(ex);
                    }
                }
                return sqlAuthpassword;
            }
        }

        public static DateTime InstalledTime
        {
            // This property is not cached: every call reopens the key, decrypts the value and
            // parses it again.
            get
            {
                try
                {
                    RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\ElreVan Technologies\ElreVanDB");
                    if (regKey != null)
                    {
                        string encrypt_installedTime = regKey.GetValue("InstalledTime").ToString();
                        EncryptDecrypt enc = new EncryptDecrypt();
                        string instTime = enc.Decrypt(encrypt_installedTime, EncryptDecrypt.EncryptDecryptKey);
                        // DateTime.Parse uses the current culture, so the stored text must be in a
                        // form that culture accepts. A parse failure is logged and the previous
                        // value is returned.
                        installedTime = DateTime.Parse(instTime);
                        regKey.Close();
                    }
                }
                catch (Exception ex)
                {
                    Tracer.LogException(ex);
                }
                return installedTime;
            }
        }

        #endregion

        #region Database detail

        /// <summary>
        /// This property returns database name.
        /// </summary>
        public static string ElreVanALADBName
        {
            // Serves both as the SQL Server catalog name and as the base name of the local .sdf
            // file.
            get { return @"ElreVanALAD"; }
        }

        #endregion
        #region Public Methods

        public static string GetServerConnectionStringWithAuth()
        {
            Tracer.LogEntrace();
            string serverConnectionString = string.Empty;
            // Builds a server-level string with no Initial Catalog, logging in with the registry
            // user and the decrypted password. If those are empty, the keywords are still written
            // with empty values.
            serverConnectionString = "Data Source=" + ServerNameWithInstance + ";Integrated Security=False" + ";User ID=" + SqlAuthUserName + ";Password=" + SqlAuthPassword;
            // The returned string keeps the real password; only the traced copy is masked.
            Tracer.LogExit(HidePassword(serverConnectionString));
            return serverConnectionString;
        }

        public static string GetServerConnectionStringWithoutAuth()
        {
            Tracer.LogEntrace();
            string serverConnectionString = string.Empty;
            // SSPI logs in as the Windows identity of the running process, so there is no password
            // to mask in the trace.
            serverConnectionString = "Data Source=" + ServerNameWithInstance + ";Integrated Security=SSPI";
            Tracer.LogExit(serverConnectionString);
            return serverConnectionString;
        }

        public static string GetDBConnectionStringWithAuth()
        {
            Tracer.LogEntrace();
            string dbConnectionString = string.Empty;
            // Same as the server-level string plus Initial Catalog ElreVanALAD. GetDBConnection
            // and GetDBConnectionObject use this string whenever a server name is stored.
            dbConnectionString = string.Format("Data Source={0};Initial Catalog={1};Integrated Security=False;User ID={2};Password={3}", ServerNameWithInstance, ElreVanALADBName, SqlAuthUserName, SqlAuthPassword);
            Tracer.LogExit(HidePassword(dbConnectionString));
            return dbConnectionString;
        }

        public static string GetDBConnectionStringWithoutAuth()
        {
            Tracer.LogEntrace();
            string dbConnectionString = string.Empty;
            dbConnectionString = "Data Source=" + ServerNameWithInstance + ";Initial Catalog=" + ElreVanALADBName + ";Integrated Security=SSPI";
            Tracer.LogExit(dbConnectionString);
            return dbConnectionString;
        }

        /// <summary>
        /// This method stores database server name with instance SQL Authentication username and database sql authentication password in registry.
        /// </summary>
        /// <param name="servernameWithInstance"></param>
        /// <param name="sqlAuthUser"></param>
        /// <param name="sqlAuthUserPassword"></param>
        public static void StoreSqlServerinfo(string servernameWithInstance, string sqlAuthUser, string sqlAuthUserPassword, string installedTime)
        {
            // Only the server and user are traced; the password argument is kept out of the log.
            Tracer.LogEntrace(servernameWithInstance, sqlAuthUser);
            EncryptDecrypt enc = new EncryptDecrypt();
            // The password and install time are encrypted with the same key the read properties
            // decrypt with. The server and user are stored as plain text.
            string encrypt_pwd = enc.Encrypt(sqlAuthUserPassword, EncryptDecrypt.EncryptDecryptKey);
            string encrypt_installedTime = enc.Encrypt(installedTime, EncryptDecrypt.EncryptDecryptKey);
            // CreateSubKey opens the key if it exists or creates it, so repeated calls overwrite
            // the four values. Nothing here catches exceptions, so a registry write failure
            // reaches the caller.
            RegistryKey regKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Wow6432Node\ElreVan Technologies\ElreVanDB");
            regKey.SetValue("SQLServerNameWithInstance", servernameWithInstance);
            regKey.SetValue("SQLAuthUserName", sqlAuthUser);
            regKey.SetValue("SQLAuthUserPassword", encrypt_pwd);
            regKey.SetValue("InstalledTime", encrypt_installedTime);
            // The cached static fields are not updated, so in a process that already read them,
            // the name, user and password properties keep returning the earlier values.
            regKey.Close();
            Tracer.LogExit();
        }

        #endregion

        #region Get Connection

        public static string GetDBConnection()
        {
            string connectionString = string.Empty;                        
            // An empty server name, whether never stored or unreadable, selects the local compact
            // file. For example, an ExecutingPath of C:\App gives C:\App\ElreVanALAD.sdf,
            // returned as a bare path rather than a Data Source= string.
            if (string.IsNullOrEmpty(ServerNameWithInstance))
                connectionString = Path.Combine(Constants.ExecutingPath, ElreVanALADBName) + @".sdf";            
            else
                connectionString = GetDBConnectionStringWithAuth();
            Tracer.Log(HidePassword(connectionString));
            return connectionString;
        }

        public static object GetDBConnectionObject()
        {
            // The caller gets either a SqlCeConnection or a SqlConnection typed as object, not yet
            // opened, and must check its type before using it.
            object connectionObject = null;
            string connectionString = string.Empty;
            if (string.IsNullOrEmpty(ServerNameWithInstance))
            {
                string dbFilePath = Path.Combine(Constants.ExecutingPath, ElreVanALADBName) + @".sdf";
              
                // SQL Server Compact takes no Initial Catalog or User ID (unknown keys fail); the
                // password is the file's, empty as setup stores it for the compact edition.
                connectionString = @"Data Source=" + dbFilePath + ";Password=" + SqlAuthPassword;                
                connectionObject = new SqlCeConnection(connectionString);
            }
            else
            {
                connectionString = GetDBConnectionStringWithAuth();
                connectionObject = new SqlConnection(connectionString);
            }
            Tracer.Log(HidePassword(connectionString));
            return connectionObject;
		}

        private static string HidePassword(string connectionString)
        {
            // The match is case-insensitive, so password= is masked too. For example, Data
            // Source=s;User ID=u;Password=abc;X=1 becomes Data Source=s;User
            // ID=u;Password=****;X=1.
            return Regex.Replace(connectionString, @"Password=[^;]*", "Password=****", RegexOptions.IgnoreCase);
        }

        #endregion
    }
}
