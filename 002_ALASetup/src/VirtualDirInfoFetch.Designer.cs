namespace ALASetup
{
    partial class VirtualDirInfoFetch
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
            if (disposing && (components != null)) components.Dispose();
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbSSLPort = new System.Windows.Forms.TextBox();
            this.lbSSlPort = new System.Windows.Forms.Label();
            this.btnSelectSSLCertificate = new System.Windows.Forms.Button();
            this.cbEnableSSL = new System.Windows.Forms.CheckBox();
            this.cmbWebsites = new System.Windows.Forms.ComboBox();
            this.lbAlias = new System.Windows.Forms.Label();
            this.lbWebSites = new System.Windows.Forms.Label();
            this.tbAlias = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 180F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(504, 196);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.cmbWebsites);
            this.panel1.Controls.Add(this.lbAlias);
            this.panel1.Controls.Add(this.lbWebSites);
            this.panel1.Controls.Add(this.tbAlias);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 11);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(498, 174);
            this.panel1.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbSSLPort);
            this.groupBox1.Controls.Add(this.lbSSlPort);
            this.groupBox1.Controls.Add(this.btnSelectSSLCertificate);
            this.groupBox1.Controls.Add(this.cbEnableSSL);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox1.Location = new System.Drawing.Point(0, 114);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(498, 60);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "SSL Setting ";
            // 
            // tbSSLPort
            // 
            this.tbSSLPort.Location = new System.Drawing.Point(73, 23);
            this.tbSSLPort.Name = "tbSSLPort";
            this.tbSSLPort.Size = new System.Drawing.Size(46, 20);
            this.tbSSLPort.TabIndex = 2;
            this.tbSSLPort.Text = "443";
            // 
            // lbSSlPort
            // 
            this.lbSSlPort.AutoSize = true;
            this.lbSSlPort.Location = new System.Drawing.Point(15, 25);
            this.lbSSlPort.Name = "lbSSlPort";
            this.lbSSlPort.Size = new System.Drawing.Size(52, 13);
            this.lbSSlPort.TabIndex = 1;
            this.lbSSlPort.Text = "SSL port :";
            // 
            // btnSelectSSLCertificate
            // 
            this.btnSelectSSLCertificate.Image = global::ALASetup.Properties.Resources.sss_certificate_edit;
            this.btnSelectSSLCertificate.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSelectSSLCertificate.Location = new System.Drawing.Point(125, 21);
            this.btnSelectSSLCertificate.Name = "btnSelectSSLCertificate";
            this.btnSelectSSLCertificate.Size = new System.Drawing.Size(139, 23);
            this.btnSelectSSLCertificate.TabIndex = 3;
            this.btnSelectSSLCertificate.Text = "Select SSL certificate";
            this.btnSelectSSLCertificate.UseVisualStyleBackColor = true;
            this.btnSelectSSLCertificate.Click += new System.EventHandler(this.btnSelectSSLCertificate_Click);
            // 
            // cbEnableSSL
            // 
            this.cbEnableSSL.AutoSize = true;
            this.cbEnableSSL.Location = new System.Drawing.Point(9, 0);
            this.cbEnableSSL.Name = "cbEnableSSL";
            this.cbEnableSSL.Size = new System.Drawing.Size(200, 17);
            this.cbEnableSSL.TabIndex = 0;
            this.cbEnableSSL.Text = "Configure standalone SSL settings";
            this.cbEnableSSL.UseVisualStyleBackColor = true;
            this.cbEnableSSL.CheckedChanged += new System.EventHandler(this.cbEnableSSL_CheckedChanged);
            // 
            // cmbWebsites
            // 
            this.cmbWebsites.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbWebsites.FormattingEnabled = true;
            this.cmbWebsites.Location = new System.Drawing.Point(9, 28);
            this.cmbWebsites.Name = "cmbWebsites";
            this.cmbWebsites.Size = new System.Drawing.Size(489, 21);
            this.cmbWebsites.TabIndex = 1;
            // 
            // lbAlias
            // 
            this.lbAlias.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbAlias.AutoSize = true;
            this.lbAlias.Location = new System.Drawing.Point(6, 62);
            this.lbAlias.Name = "lbAlias";
            this.lbAlias.Size = new System.Drawing.Size(239, 13);
            this.lbAlias.TabIndex = 2;
            this.lbAlias.Text = "Enter a virtual directory name to host this application";
            // 
            // lbWebSites
            // 
            this.lbWebSites.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbWebSites.AutoSize = true;
            this.lbWebSites.Location = new System.Drawing.Point(6, 12);
            this.lbWebSites.Name = "lbWebSites";
            this.lbWebSites.Size = new System.Drawing.Size(57, 13);
            this.lbWebSites.TabIndex = 0;
            this.lbWebSites.Text = "Web Sites: ";
            // 
            // tbAlias
            // 
            this.tbAlias.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbAlias.Location = new System.Drawing.Point(9, 78);
            this.tbAlias.Name = "tbAlias";
            this.tbAlias.Size = new System.Drawing.Size(489, 20);
            this.tbAlias.TabIndex = 3;
            // 
            // VirtualDirInfoFetch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "VirtualDirInfoFetch";
            this.Size = new System.Drawing.Size(504, 196);
            this.Load += new System.EventHandler(this.VirtualDirInfoFetch_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbSSLPort;
        private System.Windows.Forms.Label lbSSlPort;
        private System.Windows.Forms.Button btnSelectSSLCertificate;
        private System.Windows.Forms.CheckBox cbEnableSSL;
        private System.Windows.Forms.ComboBox cmbWebsites;
        private System.Windows.Forms.Label lbAlias;
        private System.Windows.Forms.Label lbWebSites;
        private System.Windows.Forms.TextBox tbAlias;

    }
}
