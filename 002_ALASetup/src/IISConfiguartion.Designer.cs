namespace ALASetup {
    partial class IISConfiguartion {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pnlContainer = new System.Windows.Forms.Panel();
            this.pnlUserControl = new System.Windows.Forms.Panel();
            this.pnlIISOption = new System.Windows.Forms.Panel();
            this.rdBtnWebSite = new System.Windows.Forms.RadioButton();
            this.rdBtnVirtualDirectory = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbEnableSSL = new System.Windows.Forms.CheckBox();
            this.btnSelectSSLCertificate = new System.Windows.Forms.Button();
            this.lbSSLPort = new System.Windows.Forms.Label();
            this.tbSSLPort = new System.Windows.Forms.TextBox();
            this.pnlSSLOnly = new System.Windows.Forms.Panel();
            this.webSiteInfoFetch1 = new ALASetup.WebSiteInfoFetch();
            this.virtualDirInfoFetch1 = new ALASetup.VirtualDirInfoFetch();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnlContainer.SuspendLayout();
            this.pnlUserControl.SuspendLayout();
            this.pnlIISOption.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.pnlSSLOnly.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 552F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.pnlContainer, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.pnlIISOption, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 225F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(569, 250);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // pnlContainer
            // 
            this.pnlContainer.Controls.Add(this.pnlSSLOnly);
            this.pnlContainer.Controls.Add(this.pnlUserControl);
            this.pnlContainer.Location = new System.Drawing.Point(11, 28);
            this.pnlContainer.Name = "pnlContainer";
            this.pnlContainer.Size = new System.Drawing.Size(546, 219);
            this.pnlContainer.TabIndex = 1;
            // 
            // pnlUserControl
            // 
            this.pnlUserControl.Controls.Add(this.webSiteInfoFetch1);
            this.pnlUserControl.Controls.Add(this.virtualDirInfoFetch1);
            this.pnlUserControl.Location = new System.Drawing.Point(3, 3);
            this.pnlUserControl.Name = "pnlUserControl";
            this.pnlUserControl.Size = new System.Drawing.Size(531, 140);
            this.pnlUserControl.TabIndex = 0;
            // 
            // pnlIISOption
            // 
            this.pnlIISOption.Controls.Add(this.rdBtnWebSite);
            this.pnlIISOption.Controls.Add(this.rdBtnVirtualDirectory);
            this.pnlIISOption.Location = new System.Drawing.Point(11, 3);
            this.pnlIISOption.Name = "pnlIISOption";
            this.pnlIISOption.Size = new System.Drawing.Size(546, 19);
            this.pnlIISOption.TabIndex = 0;
            // 
            // rdBtnWebSite
            // 
            this.rdBtnWebSite.AutoSize = true;
            this.rdBtnWebSite.Location = new System.Drawing.Point(306, -1);
            this.rdBtnWebSite.Name = "rdBtnWebSite";
            this.rdBtnWebSite.Size = new System.Drawing.Size(69, 17);
            this.rdBtnWebSite.TabIndex = 1;
            this.rdBtnWebSite.TabStop = true;
            this.rdBtnWebSite.Text = "";
            this.rdBtnWebSite.UseVisualStyleBackColor = true;
            this.rdBtnWebSite.CheckedChanged += new System.EventHandler(this.rdBtnWebSite_CheckedChanged);
            // 
            // rdBtnVirtualDirectory
            // 
            this.rdBtnVirtualDirectory.AutoSize = true;
            this.rdBtnVirtualDirectory.Location = new System.Drawing.Point(112, -1);
            this.rdBtnVirtualDirectory.Name = "rdBtnVirtualDirectory";
            this.rdBtnVirtualDirectory.Size = new System.Drawing.Size(99, 17);
            this.rdBtnVirtualDirectory.TabIndex = 0;
            this.rdBtnVirtualDirectory.TabStop = true;
            this.rdBtnVirtualDirectory.Text = "";
            this.rdBtnVirtualDirectory.UseVisualStyleBackColor = true;
            this.rdBtnVirtualDirectory.CheckedChanged += new System.EventHandler(this.rdBtnVirtualDirectory_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbSSLPort);
            this.groupBox1.Controls.Add(this.lbSSLPort);
            this.groupBox1.Controls.Add(this.btnSelectSSLCertificate);
            this.groupBox1.Controls.Add(this.cbEnableSSL);
            this.groupBox1.Location = new System.Drawing.Point(83, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(341, 54);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "";
            // 
            // cbEnableSSL
            // 
            this.cbEnableSSL.AutoSize = true;
            this.cbEnableSSL.Location = new System.Drawing.Point(0, 0);
            this.cbEnableSSL.Name = "cbEnableSSL";
            this.cbEnableSSL.Size = new System.Drawing.Size(82, 17);
            this.cbEnableSSL.TabIndex = 0;
            this.cbEnableSSL.Text = "";
            this.cbEnableSSL.UseVisualStyleBackColor = true;
            this.cbEnableSSL.CheckedChanged += new System.EventHandler(this.cbEnableSSL_CheckedChanged);
            // 
            // btnSelectSSLCertificate
            // 
            this.btnSelectSSLCertificate.Location = new System.Drawing.Point(171, 20);
            this.btnSelectSSLCertificate.Name = "btnSelectSSLCertificate";
            this.btnSelectSSLCertificate.Size = new System.Drawing.Size(139, 23);
            this.btnSelectSSLCertificate.TabIndex = 3;
            this.btnSelectSSLCertificate.Text = "";
            this.btnSelectSSLCertificate.UseVisualStyleBackColor = true;
            this.btnSelectSSLCertificate.Click += new System.EventHandler(this.btnSelectSSLCertificate_Click);
            // 
            // lbSSLPort
            // 
            this.lbSSLPort.AutoSize = true;
            this.lbSSLPort.Location = new System.Drawing.Point(36, 25);
            this.lbSSLPort.Name = "lbSSLPort";
            this.lbSSLPort.Size = new System.Drawing.Size(52, 13);
            this.lbSSLPort.TabIndex = 1;
            this.lbSSLPort.Text = "";
            // 
            // tbSSLPort
            // 
            this.tbSSLPort.Location = new System.Drawing.Point(99, 22);
            this.tbSSLPort.Name = "tbSSLPort";
            this.tbSSLPort.Size = new System.Drawing.Size(46, 20);
            this.tbSSLPort.TabIndex = 2;
            this.tbSSLPort.Text = "";
            // 
            // pnlSSLOnly
            // 
            this.pnlSSLOnly.Controls.Add(this.groupBox1);
            this.pnlSSLOnly.Location = new System.Drawing.Point(3, 146);
            this.pnlSSLOnly.Name = "pnlSSLOnly";
            this.pnlSSLOnly.Size = new System.Drawing.Size(531, 70);
            this.pnlSSLOnly.TabIndex = 1;
            // 
            // webSiteInfoFetch1
            // 
            this.webSiteInfoFetch1.Location = new System.Drawing.Point(48, -3);
            this.webSiteInfoFetch1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.webSiteInfoFetch1.Name = "webSiteInfoFetch1";
            this.webSiteInfoFetch1.Size = new System.Drawing.Size(434, 143);
            this.webSiteInfoFetch1.TabIndex = 1;
            // 
            // virtualDirInfoFetch1
            // 
            this.virtualDirInfoFetch1.Location = new System.Drawing.Point(48, 3);
            this.virtualDirInfoFetch1.Name = "virtualDirInfoFetch1";
            this.virtualDirInfoFetch1.Size = new System.Drawing.Size(437, 137);
            this.virtualDirInfoFetch1.TabIndex = 0;
            // 
            // IISConfiguartion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "IISConfiguartion";
            this.Size = new System.Drawing.Size(572, 253);
            this.Load += new System.EventHandler(this.IISConfiguartion_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.pnlContainer.ResumeLayout(false);
            this.pnlUserControl.ResumeLayout(false);
            this.pnlIISOption.ResumeLayout(false);
            this.pnlIISOption.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.pnlSSLOnly.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel pnlContainer;
        private System.Windows.Forms.RadioButton rdBtnWebSite;
        private System.Windows.Forms.RadioButton rdBtnVirtualDirectory;
        private System.Windows.Forms.Panel pnlIISOption;
        private WebSiteInfoFetch webSiteInfoFetch1;
        private VirtualDirInfoFetch virtualDirInfoFetch1;
        private System.Windows.Forms.Panel pnlSSLOnly;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbSSLPort;
        private System.Windows.Forms.Label lbSSLPort;
        private System.Windows.Forms.Button btnSelectSSLCertificate;
        private System.Windows.Forms.CheckBox cbEnableSSL;
        private System.Windows.Forms.Panel pnlUserControl;
    }
}
