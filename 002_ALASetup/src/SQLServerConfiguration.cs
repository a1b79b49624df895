/*
 * Lets the setup user choose between the compact embedded engine and a local SQL Server instance,
 * and prepares whichever one is chosen. Compact availability is read from registry keys, and its
 * runtime is installed from MSI packages beside the assembly. Server instances are found through
 * the SQL Server WMI provider, and serviceDic maps each listed server name to its Windows service.
 * Creating a login, testing the connection and switching to mixed authentication all use the name
 * in cmbSQLServerList, so the list must be built before any of them runs. The hosting page calls
 * IsValidInputs, which sets sqlServerType, and then GetSQLServerDetails to collect the entered
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using ElreVan.Utilities;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.Management;

namespace ALASetup
{
    /// <summary>
    /// Collect SQL Server Information from user for provisining
    /// </summary>
    public partial class SQLServerConfiguration : UserControl
    {
        /// <summary>
        /// Default login name, written into tbUserName each time UpdateSQLServersList lists at
        /// least one instance.
        /// </summary>
        public const string sql_UserName = "ElreVanAdmin";
        /// <summary>
        /// Written into tbPassword together with sql_UserName: empty, so that the user sets the
        /// login's password and no two installations share one.
        /// </summary>
        public const string sql_Password = "";
        /// <summary>
        /// Cached result of the registry check. UpdateSQLServerAvailability, btnInstall_Click and
        /// IsValidInputs refresh it, so it is only current after one of them has run.
        /// </summary>
        public bool isSQLCompactEditionInstalled = false;
        /// <summary>
        /// IsSqlExpressInstalled sets this at load. UpdateSQLServersList later sets it to false
        /// when WMI returns no engine services and to true once any instance is listed.
        /// </summary>
        public bool isSQLServerInstalled = false;
        /// <summary>
        /// Assigned only inside IsValidInputs; until that runs it holds the enum's default value.
        /// </summary>
        public SQLServerType sqlServerType;
        /// <summary>
        /// Maps lower-cased server names as shown in the list (machine or machine\instance) to
        /// their Windows service names. UpdateSQLServersList rebuilds it, and it is null before
        /// that first runs, so TestConnection may only run once the server option has been
        /// selected.
        /// </summary>
        private Dictionary<string, string> serviceDic;

        /// <summary>
        /// Constructor
        /// </summary>
        public SQLServerConfiguration()
        {
            Tracer.LogEntrace();
            InitializeComponent();
            Tracer.LogExit();
        }

        #region Events

        /// <summary>
        /// Handle the SQLServerConfiguration Load event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SQLServerConfiguration_Load(object sender, EventArgs e)
        {
            Tracer.LogEntrace();
            // The designer leaves both options unchecked, so this raises the compact handler,
            // which clears the server option.
            rbtnUseSQLCompact.Checked = true;
            // The server panel is also disabled directly, so the page starts in compact mode
            // whatever path the handler took.
            pnlSQLServer.Enabled = false;

            // Reads the registry and WMI once at load, so the label and the install button match
            // the current machine.
            UpdateSQLServerAvailability();
            Tracer.LogExit();
        }

        /// <summary>
        /// Handle the SQL Compact Edition option selection change event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtnUseSQLCompact_CheckedChanged(object sender, EventArgs e)
        {
            Tracer.LogEntrace();
            // The two radio buttons sit in separate group boxes, so Windows Forms does not make
            // them exclusive and each handler sets the other button by hand. Setting Checked to
            // its current value raises no event, which stops the two handlers from calling each
            // other forever.
            if (rbtnUseSQLCompact.Checked)
            {
                rbtnUseSQLServer.Checked = false;
                pnlSQLServer.Enabled = false;
            }
            else
            {
                // Reached when the compact option is cleared, including when the server handler
                // clears it. Because the list is rebuilt here as well, a switch to the server
                // option runs UpdateSQLServersList from both handlers.
                rbtnUseSQLServer.Checked = true;
                pnlSQLServer.Enabled = true;

                // placing cursor change before and after this call so if winform hangs then atleast user can have waiting cursor displayed
                this.Cursor = Cursors.WaitCursor;
                UpdateSQLServersList();
                this.Cursor = Cursors.Default;
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Handle the SQL Server Option selection change event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtnUseSQLServer_CheckedChanged(object sender, EventArgs e)
        {
            Tracer.LogEntrace();
            if (rbtnUseSQLServer.Checked)
            {
                rbtnUseSQLCompact.Checked = false;
                pnlSQLServerCompactEdition.Enabled = false;

                // placing cursor change before and after this call so if winform hangs then atleast user can have waiting cursor displayed
                this.Cursor = Cursors.WaitCursor;
                UpdateSQLServersList();
                this.Cursor = Cursors.Default;
            }
            else
            {
                rbtnUseSQLCompact.Checked = true;
                // Pairs with the disabling above; the server panel itself is disabled by the
                // compact handler.
                pnlSQLServerCompactEdition.Enabled = true;
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Install SQL Server Compact Edition if not installed and show appropriate message
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnInstall_Click(object sender, EventArgs e)
        {
            Tracer.LogEntrace();
            string errorMessage = string.Empty;
            // The registry is read again instead of trusting the cached flag, so a runtime
            // installed after the page loaded is detected.
            isSQLCompactEditionInstalled = IsSqlCompactEditionInstalled();
            if (isSQLCompactEditionInstalled)
                System.Windows.Forms.MessageBox.Show("Microsoft SQL Server Compact Edition is already Installed !", "Acccount Lockout Analyzer", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            else
            {
                this.Cursor = Cursors.WaitCursor;
                // Returns the outcome of the last MSI it ran. A thrown exception gives false plus
                // the exception text.
                if (InstallSQLCompactEdition(out errorMessage))
                {
                    // The message below depends on this fresh registry check, not on the
                    // installer's return value. An MSI can end within the timeout and still leave
                    // the keys missing, which produces the 'not available' message.
                    this.UpdateSQLServerAvailability();
                    if (isSQLCompactEditionInstalled)
                        System.Windows.Forms.MessageBox.Show("Microsoft SQL Server Compact Edition installed successfully", "Acccount Lockout Analyzer", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    else
                        System.Windows.Forms.MessageBox.Show("Microsoft SQL Server Compact Edition not available for installation !", "Acccount Lockout Analyzer", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                    System.Windows.Forms.MessageBox.Show(errorMessage, "Acccount Lockout Analyzer", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.Cursor = Cursors.Default;
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Create login button clicked event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            Tracer.LogEntrace();
            // CreateLogin reports success and errors itself through message boxes.
            CreateLogin();
            Tracer.LogExit();
        }

        /// <summary>
        /// Test connection button clicked event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTestConnection_Click(object sender, EventArgs e)
        {
            Tracer.LogEntrace();
            this.Cursor = Cursors.WaitCursor;
            // Only the server name is checked here. The user name and password may be empty,
            // unlike in IsValidInputs.
            if (!string.IsNullOrEmpty(cmbSQLServerList.Text.ToString()))
            {
                string errorMessage;
                // The return value is ignored. errorMessage holds either the exception text or the
                // success text and is shown as it is.
                TestConnection(out errorMessage);
                tbTestConnectionResult.Text = errorMessage;
            }
            else
                tbTestConnectionResult.Text = "Please choose a SQL Server";
            this.Cursor = Cursors.Default;
            Tracer.LogExit();
        }

        /// <summary>
        /// SQL Server autentication help clicked event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lnklblSQLServerAuthenticationHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Tracer.LogEntrace();
            // The file name is appended straight to Common.ExecutingPath, so that path is expected
            // to end with a separator. Process.Start opens the PDF through the shell file
            // association.
            Process.Start(Common.ExecutingPath + "ALASetup-HowToChooseCorrectSqlServer.pdf");
            Tracer.LogExit();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Updates the SQL Server availability label by checking for SQL Server and SQL Server Compact Edition
        /// </summary>
        private void UpdateSQLServerAvailability()
        {
            Tracer.LogEntrace();
            // Only the compact result changes the UI here; the server result is just stored.
            isSQLCompactEditionInstalled = IsSqlCompactEditionInstalled();

            if (!isSQLCompactEditionInstalled)
            {
                // The button is made visible only when the runtime is missing; nothing here hides
                // it again after an install.
                btnInstall.Visible = true;
                lbSQLCompactAvailabilityInfor.Text = "The server does not have Microsoft SQL Server Compact Edition installed. Please click Install button to install now";
            }
            else
                lbSQLCompactAvailabilityInfor.Text = "The server already has Microsoft SQL Server Compact Edition installed.";

            // This looks only for the service named MSSQL$SQLEXPRESS. UpdateSQLServersList later
            // overwrites the flag with the result of its wider engine search.
            isSQLServerInstalled = IsSqlExpressInstalled();
            Tracer.LogExit();
        }

        /// <summary>
        /// Validates SQL Server details entered by user 
        /// Also, this method connect to SQL Server to verify inputs and permissions
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <returns>True if selected SQL Server is valid and has enough permissions</returns>
        public bool IsValidInputs(out string errorMessage)
        {
            Tracer.LogEntrace();
            // Starts as false so every early return reports failure. Each branch logs before it
            // returns.
            bool isValid = false;
            errorMessage = string.Empty;

            // SQL Server Compact Edition selected
            if (rbtnUseSQLCompact.Checked)
            {
                // before assigning Compact edition connection string and connecting, verify SQL Server Compact edition has been installed properly
                isSQLCompactEditionInstalled = IsSqlCompactEditionInstalled();
                if (isSQLCompactEditionInstalled)
                {
                    isValid = true;
                    sqlServerType = SQLServerType.SqlCompactEdition;
                }
                else
                {
                    errorMessage = "Microsoft SQL Server Compact Edition query tool is not installed on this system";
                    Tracer.LogExit(isValid, errorMessage);
                    return isValid;
                }
            }
            // SQL Server Option selected
            else
            {
                // The checks run in order: server, then user name, then password. The first empty
                // field decides the message, and no connection is attempted.
                if (string.IsNullOrEmpty(cmbSQLServerList.Text))
                {
                    errorMessage = "Please select an SQL Server if you want to create an SQL Server database";
                    Tracer.LogExit(isValid, errorMessage);
                    return isValid;
                }
                else if (string.IsNullOrEmpty(tbUserName.Text))
                {
                    errorMessage = "User Name can not be empty";
                    Tracer.LogExit(isValid, errorMessage);
                    return isValid;
                }
                else if (string.IsNullOrEmpty(tbPassword.Text))
                {
                    errorMessage = "Password can not be empty";
                    Tracer.LogExit(isValid, errorMessage);
                    return isValid;
                }
                else
                {
                    // TestConnection may also switch the server to mixed mode, restart its service
                    // and create the administrators login. Validation therefore has side effects
                    // on the server.
                    isValid = TestConnection(out errorMessage);
                    // The type is recorded even when the connection fails, so callers must go by
                    // the returned flag.
                    sqlServerType = SQLServerType.SqlExpress;
                }
            }
            Tracer.LogExit(isValid, errorMessage);
            return isValid;
        }

        /// <summary>
        /// Sets the provisioning informations
        /// </summary>
        public Dictionary<string, string> GetSQLServerDetails()
        {
            Tracer.LogEntrace();
            // A new dictionary is built on every call, with key names taken from AppConfiguration.
            // The values are the raw control texts and are filled in even when the compact option
            // is selected.
            Dictionary<string, string> sqlServerConfigurationDictionary = new Dictionary<string, string>();
            sqlServerConfigurationDictionary[AppConfiguration.sqlServerKey] = cmbSQLServerList.Text;
            sqlServerConfigurationDictionary[AppConfiguration.sqlUserNameKey] = tbUserName.Text;
            sqlServerConfigurationDictionary[AppConfiguration.sqlPasswordKey] = tbPassword.Text;

            Tracer.LogExit();
            return sqlServerConfigurationDictionary;
        }

        /// <summary>
        /// Check if the SQL Server Compact Edition is installed in the system
        /// </summary>
        /// <returns>True if installed</returns>
        public static bool IsSqlCompactEditionInstalled()
        {
            Tracer.LogEntrace();
            bool isInstalled = false;
            RegistryKey rk = null;
            // A 4-byte IntPtr means a 32-bit process; there, the v4.0 key alone counts as
            // installed.
            if (4 == IntPtr.Size)
            {
                //Check the HKEY_LOCAL_MACHINE\Software\Microsoft\Microsoft SQL Server Compact Edition\v4.0
                rk = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Microsoft SQL Server Compact Edition\v4.0");

                if (rk != null)
                {
                    isInstalled = true;
                    rk.Close();
                }
            }
            else
            {
                //Check the following Keys HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server Compact Edition\v4.0\x86 and HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server Compact Edition\v4.0\amd64
                if (IsSQLCEx86Installed() & IsSQLCEx64Installed())
                    isInstalled = true;
            }
            Tracer.LogExit(isInstalled);
            return isInstalled;
        }

        /// <summary>
        /// Check if the SQL Server Compact Edition x86 is installed in the system
        /// </summary>
        /// <returns>True if SQL Server Compact Edition is installed</returns>
        public static bool IsSQLCEx86Installed()
        {
            Tracer.LogEntrace();
            RegistryKey rk = null;
            bool isInstalled = false;
            //Check the HKEY_LOCAL_MACHINE\Software\Microsoft\Microsoft SQL Server Compact Edition\v4.0\x86
            rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server Compact Edition\v4.0\x86");
            if (rk != null)
            {
                isInstalled = true;
                rk.Close();
            }
            Tracer.LogExit(isInstalled);
            return isInstalled;
        }

        /// <summary>
        /// Check if the SQL Server Compact Edition x64 is installed in the system
        /// </summary>
        /// <returns>True if SQL Server Compact Edition is installed</returns>
        public static bool IsSQLCEx64Installed()
        {
            Tracer.LogEntrace();
            RegistryKey rk = null;
            bool isInstalled = false;
            //Check the HKEY_LOCAL_MACHINE\Software\Microsoft\Microsoft SQL Server Compact Edition\v4.0\amd64
            rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server Compact Edition\v4.0\amd64");
            if (rk != null)
            {
                isInstalled = true;
                rk.Close();
            }
            Tracer.LogExit(isInstalled);
            return isInstalled;
        }

        /// <summary>
        /// Installs SQL Server Compact Edition if not installed. Based on the OS (32 / 64 bit), this method would install corresponding edition
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <returns>True if installed successfully</returns>
        public static bool InstallSQLCompactEdition(out string errorMessage)
        {
            Tracer.LogEntrace();
            errorMessage = string.Empty;
            // Stays false when no package needs installing. A true result means at least one MSI
            // ran and ended in time; when two packages run, it reflects only the last one.
            bool isInstalled = false;
            string msiPath = string.Empty;
            try
            {
                if (4 == IntPtr.Size)
                {
                    // The current process is 32-bit, so only the x86 runtime is installed
                    if (!IsSQLCEx86Installed())
                    {
                        // Packages are looked up in x86 and x64 folders beside the running
                        // assembly. A missing file makes Process.Start throw, which ends in the
                        // catch below.
                        msiPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"x86\SSCERuntime_x86-ENU.msi");
                        // 120000 ms gives each package two minutes before InstallMSI kills it.
                        isInstalled = InstallMSI(msiPath, 120000);
                    }
                }
                else
                {
                    // The current process is 64-bit, so check both 32-bit and 64-bit and install if needed
                    if (!IsSQLCEx86Installed())
                    {
                        // A 64-bit process installs the x86 runtime first and then the x64 one,
                        // each only when its own registry key is absent.
                        msiPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"x86\SSCERuntime_x86-ENU.msi");
                        isInstalled = InstallMSI(msiPath, 120000);
                    }

                    if (!IsSQLCEx64Installed())
                    {
                        msiPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"x64\SSCERuntime_x64-ENU.msi");
                        isInstalled = InstallMSI(msiPath, 120000);
                    }
                }
            }
            catch (Exception exception)
            {
                Tracer.LogException(exception);
                // The exception text goes back to btnInstall_Click, which shows it; isInstalled
                // keeps whatever the last completed step set.
                errorMessage = exception.Message;
            }
            Tracer.LogExit(isInstalled, errorMessage);
            return isInstalled;
        }

        /// <summary>
        /// Executes an MSI installer and waits for it to finish within the given timeout
        /// </summary>
        /// <param name="msiPath">MSI Path</param>
        /// <param name="timeoutInMilliseconds">Timeout in milliseconds - Duration we are asking installer process to run</param>
        /// <returns>True if the process executes in given time else false</returns>
        public static bool InstallMSI(string msiPath, int timeoutInMilliseconds)
        {
            Tracer.LogEntrace(msiPath, timeoutInMilliseconds);
            bool isInstalled = false;
            // Starting the .msi path directly relies on the shell file association; /qn asks for a
            // run with no installer UI.
            Process process = Process.Start(msiPath, "/li+ /qn"); // li specifies write result to a log file
            if (process.WaitForExit(timeoutInMilliseconds))
                isInstalled = true;
            else
            {
                // On timeout the installer process is killed so it does not keep running behind
                // setup, and the method returns false.
                process.Kill();
                Tracer.Log("Install MSI Timed Out");
            }
            Tracer.LogExit(isInstalled);
            return isInstalled;
        }

        /// <summary>
        /// Builds a SQL Server list for user to choose.
        /// 
        /// Why We Need This List: Because there can be multiple named instances available for SQL Server like in many enterprises, each team 
        /// will have a named instance of SQL Server for themselves and we need to choose correct SQL Server based on other inputs too like user credentials.
        /// </summary>
        public void UpdateSQLServersList()
        {
            Tracer.LogEntrace();
            // Both the dictionary and the combo are reset, so entries from an earlier call never
            // remain. After a WMI failure the list stays empty or partly filled.
            serviceDic = new Dictionary<string, string>();
            cmbSQLServerList.Items.Clear();

            // Empty when neither known provider namespace is found; the searcher is still built
            // with whatever string comes back.
            string wmiNameSpace = GetCorrectWmiNameSpace();

            //We start out by selecting the service running for each instance of the Database Engine
            string wmiSelectQueryForSqlServerService = string.Format(@"SELECT * FROM SqlService WHERE SQLServiceType = 1");
            try
            {
                ManagementObjectSearcher wmiQueryForSqlEngineService = new ManagementObjectSearcher(wmiNameSpace, wmiSelectQueryForSqlServerService);
                // Get() runs the query here for the count and again for the foreach, so WMI is
                // queried twice. A zero count clears the flag; otherwise it keeps its earlier
                // value until the first item is added.
                if (wmiQueryForSqlEngineService.Get().Count == 0)
                    isSQLServerInstalled = false;

                foreach (ManagementObject wmiServiceRecord in wmiQueryForSqlEngineService.Get())
                {
                    string serviceName = wmiServiceRecord["ServiceName"].ToString();
                    // For 'MSSQL$SQLEXPRESS' this yields 'SQLEXPRESS'; a name equal to
                    // Common.Default comes back unchanged.
                    string instance = GetInstanceNameFromServiceName(serviceName);
                    // The TCP port is fetched only for the log line below and plays no part in the
                    // server name.
                    string port = GetWmiPropertyValueForEngineService(serviceName, wmiNameSpace, "TcpPort");

                    Tracer.Log("AKA: TCPPORT:", serviceName, instance, port);

                    String serverName = string.Empty;
                    // The default instance is addressed by the machine name alone and a named
                    // instance as machine\instance. For example, machine HOST with instance
                    // SQLEXPRESS gives HOST\SQLEXPRESS.
                    if (instance.Equals(Common.Default, StringComparison.InvariantCultureIgnoreCase))
                        serverName = Environment.MachineName;
                    else
                        serverName = Environment.MachineName + @"\" + instance;

                    // default SQL Server will have no instance name and just machine name only
                    serviceDic[serverName.ToLower()] = serviceName;
                    cmbSQLServerList.Items.Add(serverName);
                    // SelectedIndex is reset to 0 on every pass, so after the loop the first
                    // instance found is selected.
                    cmbSQLServerList.SelectedIndex = 0;

                    isSQLServerInstalled = true;
                }

                //If a SQL Server is installed, load the default credentials
                if (isSQLServerInstalled && 0 < cmbSQLServerList.Items.Count)
                {
                    // always populate the default user name; the password box is emptied for the
                    // user to fill
                    tbUserName.Text = SQLServerConfiguration.sql_UserName;
                    tbPassword.Text = SQLServerConfiguration.sql_Password;
                }
            }
            catch (Exception exception)
            {
                // WMI failures are only logged. The combo keeps whatever was added before the
                // exception, and the credential boxes are not touched.
                Tracer.LogException(exception);
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Creates login on SQL Server.
        /// 
        /// WHAT IS THIS: when we install Lockout Analyzer, we ask user to add permission to an application account. If user does specify sa, then we try to
        /// create the user. If that login exists then this option will show appropriate error message. But if login does not exists and we create the login
        /// here, it'll still fail because user did not get a chance to grant permissions on that login. But at least, login would get created and should never 
        /// be an issue later for Lockout Analyzer as Lockout Analyzer should work as long as we do grant golden permissions. We do support users adding 
        /// already available domain users.
        /// </summary>
        private void CreateLogin()
        {
            Tracer.LogEntrace();
            string connectionString = string.Empty;
            // Connects as the Windows identity running setup, which must be allowed to create
            // logins and change server roles on the chosen instance.
            connectionString = @"Data Source=" + cmbSQLServerList.Text + @";Initial Catalog=master;Trusted_Connection=True;";

            SqlConnection con = new SqlConnection(connectionString);
            try
            {
                con.Open();
                string query = string.Empty;

                //create sql server login from domain user if not exist in server
                if (tbUserName.Text.Equals("sa", StringComparison.InvariantCultureIgnoreCase))
                {
                    // The sa password is reset to the value in tbPassword, so later steps and
                    // GetSQLServerDetails carry the password just set.
                    query = @"DECLARE @sql nvarchar(max); SET @sql = N'ALTER LOGIN sa WITH PASSWORD = N''' + REPLACE(@loginPassword, N'''', N'''''') + N''''; EXEC (@sql);";
                }
                else
                    query = @"IF NOT EXISTS(SELECT loginname FROM syslogins WHERE name = @loginName) " + @"BEGIN DECLARE @sql nvarchar(max); SET @sql = N'CREATE LOGIN ' + QUOTENAME(@loginName) + N' WITH PASSWORD = N''' + REPLACE(@loginPassword, N'''', N'''''') + N''''; EXEC (@sql); END";
                // The role grant is appended in both branches and runs in the same batch.
                // @loginName is bound in both cases, so choosing sa grants bulkadmin to sa.
                query += @" exec sp_addsrvrolemember @loginName, 'bulkadmin'";

                // create sql query command
                SqlCommand cmd = new SqlCommand(query, con);
                // Name and password are sent as parameters. Inside the batch, QUOTENAME brackets
                // the name and REPLACE doubles single quotes, so a password O'x becomes N'O''x' in
                // the dynamic CREATE LOGIN text.
                cmd.Parameters.AddWithValue("@loginName", tbUserName.Text);
                cmd.Parameters.AddWithValue("@loginPassword", tbPassword.Text);
                cmd.ExecuteNonQuery();

                // Shown whenever the batch succeeds, including when the login already existed and
                // only the role grant ran.
                System.Windows.Forms.MessageBox.Show("Successfully Created SQL Login '" + tbUserName.Text + @"' !", "Acccount Lockout Analyzer");
                con.Close();

                // Runs after this connection is closed; it opens its own connection and shows
                // nothing on failure.
                SetAdminPermission();
            }
            catch (Exception e)
            {
                // Any failure, including a refused connection, is shown and logged, and
                // SetAdminPermission is then skipped.
                System.Windows.Forms.MessageBox.Show(e.Message, "Acccount Lockout Analyzer");
                Tracer.LogException(e);
            }
            finally
            {
                con.Dispose();
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Tries to connect to a selected SQL Server with the provided username and password
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <returns>True if Test connection succeeds</returns>
        private bool TestConnection(out string errorMessage)
        {
            Tracer.LogEntrace();
            bool isValid = false;
            // Clearing the pools makes Open create a fresh connection instead of reusing one from
            // before a service restart or a change of credentials.
            SqlConnection.ClearAllPools();
            errorMessage = string.Empty;

            //if one of the Sql items is Express we must check to make sure the DualLoginMode is enabled
            string connectionString = string.Empty;
            // Only servers that UpdateSQLServersList found are switched to mixed mode, because
            // SetDualLoginMode needs their service names. A name typed into the combo skips this
            // step.
            if (serviceDic.Keys.Contains(cmbSQLServerList.Text.ToLower())) SetDualLoginMode();
            if (tbUserName.Text.Equals("sa", StringComparison.InvariantCultureIgnoreCase))
            {
                //if using SA use Windows Authentication
                connectionString = @"Data Source=" + cmbSQLServerList.Text + @";Initial Catalog=master;Trusted_Connection=True;";
                // For sa the check uses Windows authentication, and the password box keeps the
                // value entered, which CreateLogin also uses for sa.
            }
            else
            {
                connectionString = @"Data Source=" + cmbSQLServerList.Text + @";Initial Catalog=master; User ID=" + tbUserName.Text + @"; Password=" + tbPassword.Text + @";";
            }

            SqlConnection cn = new SqlConnection(connectionString);
            try
            {
                cn.Open();
                errorMessage = "\r\nConnection Sucessfull !";
                isValid = true;
                cn.Close();
                // After a successful open, the administrators login is ensured; its errors do not
                // change the result.
                SetAdminPermission();
            }
            catch (Exception e)
            {
                // This exception text is what tbTestConnectionResult shows or what IsValidInputs
                // returns.
                errorMessage = e.Message;
                Tracer.LogException(e);
            }
            Tracer.LogExit();
            return isValid;
        }

        /// <summary>
        /// Creates a login for the local administrators group on the selected SQL Server if it does not exist yet
        /// </summary>
        private void SetAdminPermission()
        {
            Tracer.LogEntrace();
            string connectionString = string.Empty;
            // just need to connect to SQL to log in
            connectionString = @"Data Source=" + cmbSQLServerList.Text + @";Initial Catalog=master;Trusted_Connection=True;";

            SqlConnection con = new SqlConnection(connectionString);
            try
            {
                con.Open();
                // IF NOT EXISTS makes the statement repeatable, so calls from both CreateLogin and
                // TestConnection add the login at most once.
                string query = @"IF NOT EXISTS(SELECT loginname FROM syslogins WHERE name = N'BuiltIn\Administrators') BEGIN CREATE LOGIN [BuiltIn\Administrators] FROM WINDOWS; END";
                SqlCommand cmd = new SqlCommand(query, con);
                cmd.ExecuteNonQuery();
                con.Close();
            }
            catch (Exception e)
            {
                // Failures are only logged, so callers carry on as if the step had succeeded.
                Tracer.LogException(e);
            }
            finally
            {
                con.Dispose();
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// If user sa is to be used then our application will throw an error "Login failed for user 'sa'. The user is not associated with a trusted SQL Server connection."
        /// because it uses windows integrated authentication for setting up ElreVanAdmin. So we need to change SQL to use Hybrid and also set password for the account.
        /// So, Set the SQL registry setting DualLoginMode to 2 and Restart SQL
        /// </summary>
        private void SetDualLoginMode()
        {
            Tracer.LogEntrace("DualLoginMode");
            this.Cursor = Cursors.WaitCursor;
            string connectionString = string.Empty;

            // Uses Windows authentication, so it works while the server still accepts only Windows
            // logins.
            connectionString = @"Data Source=" + cmbSQLServerList.Text + @";Initial Catalog=master;Trusted_Connection=True;";

            SqlConnection con = new SqlConnection(connectionString);
            try
            {
                con.Open();
                string query = @"SELECT SERVERPROPERTY('IsIntegratedSecurityOnly')";
                SqlCommand cmd = new SqlCommand(query, con);
                int value = (int)cmd.ExecuteScalar();
                // Any value other than 2 leads to the registry write and a service restart.
                if (value != 2)
                {
                    //Sets dual / mixed mode login
                    query = @"exec xp_instance_regwrite N'HKEY_LOCAL_MACHINE', N'Software\Microsoft\MSSQLServer\MSSQLServer', N'LoginMode', REG_DWORD, 2 ";
                    cmd = new SqlCommand(query, con);
                    cmd.ExecuteNonQuery();

                    // DataSource is the combo text, and lower-casing it matches the keys stored by
                    // UpdateSQLServersList. TestConnection calls this method only when that key
                    // exists.
                    string serviceName = serviceDic[con.DataSource.ToLower()];

                    // net stop runs through cmd with no window, and WaitForExit blocks the UI
                    // thread until it finishes.
                    string arge = @" /c net stop " + serviceName;
                    Process proc = new Process();
                    ProcessStartInfo psi = new ProcessStartInfo(@"cmd");
                    psi.Arguments = arge;
                    psi.RedirectStandardOutput = true;
                    psi.UseShellExecute = false;
                    psi.CreateNoWindow = true;
                    proc.StartInfo = psi;
                    proc.Start();
                    proc.WaitForExit();
                    string output = proc.StandardOutput.ReadToEnd();

                    arge = @" /c net start " + serviceName;
                    // psi is the same object as proc.StartInfo, so changing its Arguments makes
                    // the second Start run net start on the same service.
                    psi.Arguments = arge;
                    proc.Start();
                    proc.WaitForExit();
                    output = proc.StandardOutput.ReadToEnd();
                }
                con.Close();

            }
            catch (Exception e)
            {
                // Errors are shown and logged here; TestConnection still goes on to open its own
                // connection afterwards.
                System.Windows.Forms.MessageBox.Show(e.Message, "Testing Connection");
                Tracer.LogException(e);
            }
            finally
            {
                con.Dispose();
            }
            this.Cursor = Cursors.Default;
            Tracer.LogExit();
        }

        /// <summary>
        /// Check if SQL Server Express is installed
        /// </summary>
        /// <returns>True if SQL Server Express is installed</returns>
        public static bool IsSqlExpressInstalled()
        {
            Tracer.LogEntrace();
            bool isInstalled = false;

            string wmiNameSpace = GetCorrectWmiNameSpace();
            string wmiSelectQueryForSqlExpress = string.Format(@"SELECT * FROM SqlService WHERE ServiceName = 'MSSQL$SQLEXPRESS'");
            try
            {
                ManagementObjectSearcher wmiQueryForSqlServer = new ManagementObjectSearcher(wmiNameSpace, wmiSelectQueryForSqlExpress);
                // A non-zero count means the named service is known to the provider; whether it is
                // running is not checked.
                if (wmiQueryForSqlServer.Get().Count != 0)
                    isInstalled = true;
            }
            catch (Exception exception)
            {
                Tracer.LogException(exception);
            }
            Tracer.LogExit(isInstalled);
            return isInstalled;
        }

        /// <summary>
        /// Get proper WMI namespace depending on the OS
        /// </summary>
        /// <returns></returns>
        public static string GetCorrectWmiNameSpace()
        {
            Tracer.LogEntrace();
            // Base path; a provider sub-namespace is appended below.
            string wmiNameSpace = @"root\Microsoft\SqlServer\";
            List<string> wmiSqlserverNamespace = new List<string>();
            try
            {
                // Listing the __NAMESPACE instances gives the child namespaces under the SQL
                // Server WMI root, and their names are collected for the checks below.
                ManagementClass provider = new ManagementClass(new ManagementScope(wmiNameSpace), new ManagementPath("__NAMESPACE"), null);
                foreach (ManagementObject mo in provider.GetInstances()) wmiSqlserverNamespace.Add(mo["Name"].ToString());
            }
            catch (Exception memx)
            {
                // A missing root namespace, or no WMI at all (Mono throws NotImplementedException),
                // ends here, leaving the list empty so the method returns an empty string.
                Console.WriteLine("[ERROR RETRIEVE WMI PROVIDERS]: " + memx.Message);
                Tracer.LogException(memx);
            }

            if (wmiSqlserverNamespace.Count > 0)
            {
                // ComputerManagement11 is preferred over ComputerManagement10. With both present
                // the result is root\Microsoft\SqlServer\ComputerManagement11; with neither it is
                // an empty string.
                if (wmiSqlserverNamespace.Contains("ComputerManagement11"))
                    wmiNameSpace += @"ComputerManagement11";
                else if (wmiSqlserverNamespace.Contains("ComputerManagement10"))
                    wmiNameSpace += @"ComputerManagement10";
                else
                    wmiNameSpace = string.Empty;
            }
            else
                wmiNameSpace = string.Empty;

            Tracer.LogExit(wmiNameSpace);
            return wmiNameSpace;
        }

        /// <summary>
        ///     Given a service name will return the instance name associated
        ///     with the SQL Server Service
        /// </summary>
        /// <param name="serviceName"></param>
        /// <returns></returns>
        public static string GetInstanceNameFromServiceName(string serviceName)
        {
            Tracer.LogEntrace(serviceName);
            // Null or empty input returns an empty string.
            if (!string.IsNullOrEmpty(serviceName))
            {
                if (string.Equals(serviceName, Common.Default, StringComparison.OrdinalIgnoreCase))
                {
                    Tracer.LogExit(serviceName);
                    return serviceName;
                }
                // The instance is the text after the first '$'. For 'MSSQL$SQLEXPRESS', IndexOf
                // gives 5, so Substring(6, 16 - 5 - 1) returns 'SQLEXPRESS'. With no '$', IndexOf
                // is -1 and the whole name comes back.
                Tracer.LogExit(serviceName.Substring(serviceName.IndexOf('$') + 1, serviceName.Length - serviceName.IndexOf('$') - 1));
                return serviceName.Substring(serviceName.IndexOf('$') + 1, serviceName.Length - serviceName.IndexOf('$') - 1);
            }
            Tracer.LogExit();
            return string.Empty;
        }

        /// <summary>
        /// Given the InstanceName EXPRESS For example called this function using MSSQL10.EXPRESS
        /// An analogy of this function would SELECT * FROM SqlService Express Where SQLServiceType = 1 by using
        /// WMI and Serivce Name MSSQL$EXPRESS.
        /// WMI Is useful because it stores all sorts of values, in this case we choose the TcpPort 
        /// </summary>
        /// <param name="serviceName"></param>
        /// <param name="wmiNamespace"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static string GetWmiPropertyValueForEngineService(string serviceName, string wmiNamespace, string propertyName)
        {
            string value = string.Empty;
            string wmiSelectQueryForSqlEngineService = string.Format(@"SELECT * FROM SqlServerProtocolProperty WHERE SqlProtocol.ProtocolName='Tcp' And PropertyName='{0}' And SqlServiceName='{1}'", propertyName, serviceName);
            ManagementObjectSearcher wmiQueryForSqlEngineService = new ManagementObjectSearcher(wmiNamespace, wmiSelectQueryForSqlEngineService);

            // Now that we found the records from WMI, Just seek out the PropetryValue
            foreach (ManagementObject wmiServiceRecordMatch in wmiQueryForSqlEngineService.Get())
                value = wmiServiceRecordMatch["PropertyStrValue"].ToString();
            return value;
        }

        #endregion
    }
}
