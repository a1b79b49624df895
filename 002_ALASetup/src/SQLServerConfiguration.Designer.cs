namespace ALASetup
{
    partial class SQLServerConfiguration
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gbContainer = new System.Windows.Forms.GroupBox();
            this.gbSQLServerContainer = new System.Windows.Forms.GroupBox();
            this.pnlSQLServer = new System.Windows.Forms.Panel();
            this.btnTestConnection = new System.Windows.Forms.Button();
            this.tbTestConnectionResult = new System.Windows.Forms.TextBox();
            this.lbServerName = new System.Windows.Forms.Label();
            this.cmbSQLServerList = new System.Windows.Forms.ComboBox();
            this.gbSQLServerAuthenticationContainer = new System.Windows.Forms.GroupBox();
            this.lnklblSQLServerAuthenticationHelp = new System.Windows.Forms.LinkLabel();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.tbUserName = new System.Windows.Forms.TextBox();
            this.btnLogin = new System.Windows.Forms.Button();
            this.lbPassword = new System.Windows.Forms.Label();
            this.lbUserName = new System.Windows.Forms.Label();
            this.rbtnUseSQLServer = new System.Windows.Forms.RadioButton();
            this.gbSQLCompactEditionContainer = new System.Windows.Forms.GroupBox();
            this.pnlSQLServerCompactEdition = new System.Windows.Forms.Panel();
            this.btnInstall = new System.Windows.Forms.Button();
            this.lbSQLCompactAvailabilityInfor = new System.Windows.Forms.Label();
            this.rbtnUseSQLCompact = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.gbContainer.SuspendLayout();
            this.gbSQLServerContainer.SuspendLayout();
            this.pnlSQLServer.SuspendLayout();
            this.gbSQLServerAuthenticationContainer.SuspendLayout();
            this.gbSQLCompactEditionContainer.SuspendLayout();
            this.pnlSQLServerCompactEdition.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.gbContainer, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 300F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(480, 240);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // gbContainer
            // 
            this.gbContainer.Controls.Add(this.gbSQLServerContainer);
            this.gbContainer.Controls.Add(this.gbSQLCompactEditionContainer);
            this.gbContainer.Location = new System.Drawing.Point(3, 3);
            this.gbContainer.Name = "gbContainer";
            this.gbContainer.Size = new System.Drawing.Size(474, 234);
            this.gbContainer.TabIndex = 0;
            this.gbContainer.TabStop = false;
            // 
            // gbSQLServerContainer
            // 
            this.gbSQLServerContainer.Controls.Add(this.pnlSQLServer);
            this.gbSQLServerContainer.Controls.Add(this.rbtnUseSQLServer);
            this.gbSQLServerContainer.Location = new System.Drawing.Point(7, 73);
            this.gbSQLServerContainer.Name = "gbSQLServerContainer";
            this.gbSQLServerContainer.Size = new System.Drawing.Size(462, 156);
            this.gbSQLServerContainer.TabIndex = 1;
            this.gbSQLServerContainer.TabStop = false;
            // 
            // pnlSQLServer
            // 
            this.pnlSQLServer.Controls.Add(this.btnTestConnection);
            this.pnlSQLServer.Controls.Add(this.tbTestConnectionResult);
            this.pnlSQLServer.Controls.Add(this.lbServerName);
            this.pnlSQLServer.Controls.Add(this.cmbSQLServerList);
            this.pnlSQLServer.Controls.Add(this.gbSQLServerAuthenticationContainer);
            this.pnlSQLServer.Location = new System.Drawing.Point(6, 19);
            this.pnlSQLServer.Name = "pnlSQLServer";
            this.pnlSQLServer.Size = new System.Drawing.Size(449, 132);
            this.pnlSQLServer.TabIndex = 3;
            // 
            // btnTestConnection
            // 
            this.btnTestConnection.Location = new System.Drawing.Point(21, 102);
            this.btnTestConnection.Name = "btnTestConnection";
            this.btnTestConnection.Size = new System.Drawing.Size(100, 23);
            this.btnTestConnection.TabIndex = 6;
            this.btnTestConnection.Text = "Test Connection";
            this.btnTestConnection.UseVisualStyleBackColor = true;
            this.btnTestConnection.Click += new System.EventHandler(this.btnTestConnection_Click);
            // 
            // tbTestConnectionResult
            // 
            this.tbTestConnectionResult.Location = new System.Drawing.Point(129, 105);
            this.tbTestConnectionResult.Name = "tbTestConnectionResult";
            this.tbTestConnectionResult.ReadOnly = true;
            this.tbTestConnectionResult.Size = new System.Drawing.Size(308, 20);
            this.tbTestConnectionResult.TabIndex = 5;
            // 
            // lbServerName
            // 
            this.lbServerName.AutoSize = true;
            this.lbServerName.Location = new System.Drawing.Point(19, 6);
            this.lbServerName.Name = "lbServerName";
            this.lbServerName.Size = new System.Drawing.Size(70, 13);
            this.lbServerName.TabIndex = 1;
            this.lbServerName.Text = "Server Name:";
            // 
            // cmbSQLServerList
            // 
            this.cmbSQLServerList.FormattingEnabled = true;
            this.cmbSQLServerList.Location = new System.Drawing.Point(108, 3);
            this.cmbSQLServerList.Name = "cmbSQLServerList";
            this.cmbSQLServerList.Size = new System.Drawing.Size(330, 21);
            this.cmbSQLServerList.TabIndex = 2;
            // 
            // gbSQLServerAuthenticationContainer
            // 
            this.gbSQLServerAuthenticationContainer.Controls.Add(this.lnklblSQLServerAuthenticationHelp);
            this.gbSQLServerAuthenticationContainer.Controls.Add(this.tbPassword);
            this.gbSQLServerAuthenticationContainer.Controls.Add(this.tbUserName);
            this.gbSQLServerAuthenticationContainer.Controls.Add(this.btnLogin);
            this.gbSQLServerAuthenticationContainer.Controls.Add(this.lbPassword);
            this.gbSQLServerAuthenticationContainer.Controls.Add(this.lbUserName);
            this.gbSQLServerAuthenticationContainer.Location = new System.Drawing.Point(21, 30);
            this.gbSQLServerAuthenticationContainer.Name = "gbSQLServerAuthenticationContainer";
            this.gbSQLServerAuthenticationContainer.Size = new System.Drawing.Size(416, 69);
            this.gbSQLServerAuthenticationContainer.TabIndex = 3;
            this.gbSQLServerAuthenticationContainer.TabStop = false;
            this.gbSQLServerAuthenticationContainer.Text = "SQL Server Authentication";
            // 
            // lnklblSQLServerAuthenticationHelp
            // 
            this.lnklblSQLServerAuthenticationHelp.AutoSize = true;
            this.lnklblSQLServerAuthenticationHelp.Location = new System.Drawing.Point(323, 22);
            this.lnklblSQLServerAuthenticationHelp.Name = "lnklblSQLServerAuthenticationHelp";
            this.lnklblSQLServerAuthenticationHelp.Size = new System.Drawing.Size(35, 13);
            this.lnklblSQLServerAuthenticationHelp.TabIndex = 6;
            this.lnklblSQLServerAuthenticationHelp.TabStop = true;
            this.lnklblSQLServerAuthenticationHelp.Text = "Help";
            this.lnklblSQLServerAuthenticationHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnklblSQLServerAuthenticationHelp_LinkClicked);
            // 
            // tbPassword
            // 
            this.tbPassword.Location = new System.Drawing.Point(86, 42);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.PasswordChar = '*';
            this.tbPassword.Size = new System.Drawing.Size(230, 20);
            this.tbPassword.TabIndex = 5;
            this.tbPassword.UseSystemPasswordChar = true;
            // 
            // tbUserName
            // 
            this.tbUserName.Location = new System.Drawing.Point(87, 19);
            this.tbUserName.Name = "tbUserName";
            this.tbUserName.Size = new System.Drawing.Size(230, 20);
            this.tbUserName.TabIndex = 4;
            // 
            // btnLogin
            // 
            this.btnLogin.Location = new System.Drawing.Point(322, 40);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(88, 23);
            this.btnLogin.TabIndex = 3;
            this.btnLogin.Text = "Create Login";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // lbPassword
            // 
            this.lbPassword.AutoSize = true;
            this.lbPassword.Location = new System.Drawing.Point(12, 45);
            this.lbPassword.Name = "lbPassword";
            this.lbPassword.Size = new System.Drawing.Size(56, 13);
            this.lbPassword.TabIndex = 1;
            this.lbPassword.Text = "Password:";
            // 
            // lbUserName
            // 
            this.lbUserName.AutoSize = true;
            this.lbUserName.Location = new System.Drawing.Point(12, 22);
            this.lbUserName.Name = "lbUserName";
            this.lbUserName.Size = new System.Drawing.Size(61, 13);
            this.lbUserName.TabIndex = 0;
            this.lbUserName.Text = "User Name:";
            // 
            // rbtnUseSQLServer
            // 
            this.rbtnUseSQLServer.AutoSize = true;
            this.rbtnUseSQLServer.Location = new System.Drawing.Point(6, 0);
            this.rbtnUseSQLServer.Name = "rbtnUseSQLServer";
            this.rbtnUseSQLServer.Size = new System.Drawing.Size(102, 17);
            this.rbtnUseSQLServer.TabIndex = 0;
            this.rbtnUseSQLServer.TabStop = true;
            this.rbtnUseSQLServer.Text = "Use SQL Server";
            this.rbtnUseSQLServer.UseVisualStyleBackColor = true;
            this.rbtnUseSQLServer.CheckedChanged += new System.EventHandler(this.rbtnUseSQLServer_CheckedChanged);
            // 
            // gbSQLCompactEditionContainer
            // 
            this.gbSQLCompactEditionContainer.Controls.Add(this.pnlSQLServerCompactEdition);
            this.gbSQLCompactEditionContainer.Controls.Add(this.rbtnUseSQLCompact);
            this.gbSQLCompactEditionContainer.Location = new System.Drawing.Point(7, 10);
            this.gbSQLCompactEditionContainer.Name = "gbSQLCompactEditionContainer";
            this.gbSQLCompactEditionContainer.Size = new System.Drawing.Size(462, 57);
            this.gbSQLCompactEditionContainer.TabIndex = 0;
            this.gbSQLCompactEditionContainer.TabStop = false;
            // 
            // pnlSQLServerCompactEdition
            // 
            this.pnlSQLServerCompactEdition.Controls.Add(this.btnInstall);
            this.pnlSQLServerCompactEdition.Controls.Add(this.lbSQLCompactAvailabilityInfor);
            this.pnlSQLServerCompactEdition.Location = new System.Drawing.Point(6, 19);
            this.pnlSQLServerCompactEdition.Name = "pnlSQLServerCompactEdition";
            this.pnlSQLServerCompactEdition.Size = new System.Drawing.Size(449, 33);
            this.pnlSQLServerCompactEdition.TabIndex = 1;
            // 
            // btnInstall
            // 
            this.btnInstall.Location = new System.Drawing.Point(262, 4);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(75, 23);
            this.btnInstall.TabIndex = 2;
            this.btnInstall.Text = "Install";
            this.btnInstall.UseVisualStyleBackColor = true;
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // lbSQLCompactAvailabilityInfor
            // 
            this.lbSQLCompactAvailabilityInfor.AutoSize = true;
            this.lbSQLCompactAvailabilityInfor.Location = new System.Drawing.Point(24, 9);
            this.lbSQLCompactAvailabilityInfor.Name = "lbSQLCompactAvailabilityInfor";
            this.lbSQLCompactAvailabilityInfor.Size = new System.Drawing.Size(172, 13);
            this.lbSQLCompactAvailabilityInfor.TabIndex = 1;
            this.lbSQLCompactAvailabilityInfor.Text = "Checking SQL Server availability...";
            // 
            // rbtnUseSQLCompact
            // 
            this.rbtnUseSQLCompact.AutoSize = true;
            this.rbtnUseSQLCompact.Location = new System.Drawing.Point(6, 0);
            this.rbtnUseSQLCompact.Name = "rbtnUseSQLCompact";
            this.rbtnUseSQLCompact.Size = new System.Drawing.Size(260, 17);
            this.rbtnUseSQLCompact.TabIndex = 0;
            this.rbtnUseSQLCompact.TabStop = true;
            this.rbtnUseSQLCompact.Text = "Use Microsoft SQL Server Compact Edition";
            this.rbtnUseSQLCompact.UseVisualStyleBackColor = true;
            this.rbtnUseSQLCompact.CheckedChanged += new System.EventHandler(this.rbtnUseSQLCompact_CheckedChanged);
            // 
            // SQLServerConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SQLServerConfiguration";
            this.Size = new System.Drawing.Size(488, 243);
            this.Load += new System.EventHandler(this.SQLServerConfiguration_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.gbContainer.ResumeLayout(false);
            this.gbSQLServerContainer.ResumeLayout(false);
            this.gbSQLServerContainer.PerformLayout();
            this.pnlSQLServer.ResumeLayout(false);
            this.pnlSQLServer.PerformLayout();
            this.gbSQLServerAuthenticationContainer.ResumeLayout(false);
            this.gbSQLServerAuthenticationContainer.PerformLayout();
            this.gbSQLCompactEditionContainer.ResumeLayout(false);
            this.gbSQLCompactEditionContainer.PerformLayout();
            this.pnlSQLServerCompactEdition.ResumeLayout(false);
            this.pnlSQLServerCompactEdition.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox gbSQLCompactEditionContainer;
        private System.Windows.Forms.Panel pnlSQLServerCompactEdition;
        private System.Windows.Forms.Button btnInstall;
        private System.Windows.Forms.Label lbSQLCompactAvailabilityInfor;
        private System.Windows.Forms.RadioButton rbtnUseSQLCompact;
        private System.Windows.Forms.GroupBox gbSQLServerContainer;
        private System.Windows.Forms.Panel pnlSQLServer;
        private System.Windows.Forms.Button btnTestConnection;
        private System.Windows.Forms.TextBox tbTestConnectionResult;
        private System.Windows.Forms.Label lbServerName;
        private System.Windows.Forms.ComboBox cmbSQLServerList;
        private System.Windows.Forms.GroupBox gbSQLServerAuthenticationContainer;
        private System.Windows.Forms.LinkLabel lnklblSQLServerAuthenticationHelp;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.TextBox tbUserName;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.Label lbPassword;
        private System.Windows.Forms.Label lbUserName;
        private System.Windows.Forms.RadioButton rbtnUseSQLServer;
        private System.Windows.Forms.GroupBox gbContainer;
    }
}
