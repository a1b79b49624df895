namespace ALASetup
{
    partial class ALASetupForm
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnFinish = new System.Windows.Forms.Button();
            this.btnAgree = new System.Windows.Forms.Button();
            this.btnInstall = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pnlUserControl = new System.Windows.Forms.Panel();
            this.pnlbutton = new System.Windows.Forms.Panel();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.lbDescription = new System.Windows.Forms.Label();
            this.lbHeader = new System.Windows.Forms.Label();
            this.sqlServerConfiguration1 = new ALASetup.SQLServerConfiguration();
            this.gpoSettings1 = new ALASetup.GPOSettings();
            this.addorEditScope1 = new ALASetup.AddorEditScope();
            this.progressBar1 = new ALASetup.ProgressBar();
            this.webSiteInfoFetch1 = new ALASetup.WebSiteInfoFetch();
            this.virtualDirInfoFetch1 = new ALASetup.VirtualDirInfoFetch();
            this.iisConfigurationOption1 = new ALASetup.IISConfigurationOption();
            this.installationPath1 = new ALASetup.InstallationPath();
            this.licenseAgreement1 = new ALASetup.LicenseAgreement();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnlUserControl.SuspendLayout();
            this.pnlbutton.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.flowLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.btnCancel);
            this.flowLayoutPanel1.Controls.Add(this.btnFinish);
            this.flowLayoutPanel1.Controls.Add(this.btnAgree);
            this.flowLayoutPanel1.Controls.Add(this.btnInstall);
            this.flowLayoutPanel1.Controls.Add(this.btnNext);
            this.flowLayoutPanel1.Controls.Add(this.btnBack);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 5);
            this.flowLayoutPanel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.flowLayoutPanel1.Size = new System.Drawing.Size(489, 29);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Image = global::ALASetup.Properties.Resources.Cancel;
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.Location = new System.Drawing.Point(411, 3);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TabIndex = 5;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnFinish
            // 
            this.btnFinish.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnFinish.Location = new System.Drawing.Point(330, 3);
            this.btnFinish.Size = new System.Drawing.Size(75, 23);
            this.btnFinish.Text = "Finish";
            this.btnFinish.TabIndex = 4;
            this.btnFinish.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnFinish.UseVisualStyleBackColor = true;
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // btnAgree
            // 
            this.btnAgree.Image = global::ALASetup.Properties.Resources.contract;
            this.btnAgree.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAgree.Location = new System.Drawing.Point(249, 3);
            this.btnAgree.Size = new System.Drawing.Size(75, 23);
            this.btnAgree.Text = "Agree";
            this.btnAgree.TabIndex = 0;
            this.btnAgree.UseVisualStyleBackColor = true;
            this.btnAgree.Click += new System.EventHandler(this.btnAgree_Click);
            // 
            // btnInstall
            // 
            this.btnInstall.Image = global::ALASetup.Properties.Resources.Install;
            this.btnInstall.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnInstall.Location = new System.Drawing.Point(168, 3);
            this.btnInstall.Size = new System.Drawing.Size(75, 23);
            this.btnInstall.Text = "Install";
            this.btnInstall.TabIndex = 3;
            this.btnInstall.UseVisualStyleBackColor = true;
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // btnNext
            // 
            this.btnNext.Image = global::ALASetup.Properties.Resources.next;
            this.btnNext.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnNext.Location = new System.Drawing.Point(87, 3);
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.Text = "Next";
            this.btnNext.TabIndex = 2;
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnBack
            // 
            this.btnBack.Image = global::ALASetup.Properties.Resources.back;
            this.btnBack.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnBack.Location = new System.Drawing.Point(6, 3);
            this.btnBack.Size = new System.Drawing.Size(75, 23);
            this.btnBack.Text = "Back";
            this.btnBack.TabIndex = 1;
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.pnlUserControl, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.pnlbutton, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.pnlHeader, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.13876F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 70.63367F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.22758F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(501, 362);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // pnlUserControl
            // 
            this.pnlUserControl.Controls.Add(this.sqlServerConfiguration1);
            this.pnlUserControl.Controls.Add(this.gpoSettings1);
            this.pnlUserControl.Controls.Add(this.addorEditScope1);
            this.pnlUserControl.Controls.Add(this.progressBar1);
            this.pnlUserControl.Controls.Add(this.webSiteInfoFetch1);
            this.pnlUserControl.Controls.Add(this.virtualDirInfoFetch1);
            this.pnlUserControl.Controls.Add(this.iisConfigurationOption1);
            this.pnlUserControl.Controls.Add(this.installationPath1);
            this.pnlUserControl.Controls.Add(this.licenseAgreement1);
            this.pnlUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlUserControl.Location = new System.Drawing.Point(5, 67);
            this.pnlUserControl.Size = new System.Drawing.Size(491, 244);
            this.pnlUserControl.TabIndex = 1;
            // 
            // pnlbutton
            // 
            this.pnlbutton.AutoSize = true;
            this.pnlbutton.Controls.Add(this.flowLayoutPanel1);
            this.pnlbutton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlbutton.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 8.25F);
            this.pnlbutton.Location = new System.Drawing.Point(5, 319);
            this.pnlbutton.Size = new System.Drawing.Size(491, 38);
            this.pnlbutton.TabIndex = 0;
            // 
            // pnlHeader
            // 
            this.pnlHeader.AutoSize = true;
            this.pnlHeader.BackColor = System.Drawing.SystemColors.HighlightText;
            this.pnlHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pnlHeader.Controls.Add(this.pictureBox2);
            this.pnlHeader.Controls.Add(this.flowLayoutPanel2);
            this.pnlHeader.Controls.Add(this.lbHeader);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(2, 2);
            this.pnlHeader.Margin = new System.Windows.Forms.Padding(0);
            this.pnlHeader.Size = new System.Drawing.Size(497, 60);
            this.pnlHeader.TabIndex = 0;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackgroundImage = global::ALASetup.Properties.Resources.jijilogo123;
            this.pictureBox2.InitialImage = global::ALASetup.Properties.Resources.jijilogo123;
            this.pictureBox2.Location = new System.Drawing.Point(395, -1);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox2.Size = new System.Drawing.Size(100, 57);
            this.pictureBox2.TabIndex = 8;
            this.pictureBox2.TabStop = false;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.Controls.Add(this.lbDescription);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(30, 25);
            this.flowLayoutPanel2.Size = new System.Drawing.Size(358, 32);
            this.flowLayoutPanel2.TabIndex = 0;
            // 
            // lbDescription
            // 
            this.lbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbDescription.AutoSize = true;
            this.lbDescription.Location = new System.Drawing.Point(3, 0);
            this.lbDescription.Size = new System.Drawing.Size(35, 13);
            this.lbDescription.TabIndex = 0;
            // 
            // lbHeader
            // 
            this.lbHeader.AutoSize = true;
            this.lbHeader.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 8.25F, System.Drawing.FontStyle.Bold);
            this.lbHeader.Location = new System.Drawing.Point(12, 9);
            this.lbHeader.Size = new System.Drawing.Size(41, 13);
            this.lbHeader.TabIndex = 0;
            // 
            // sqlServerConfiguration1
            // 
            this.sqlServerConfiguration1.Location = new System.Drawing.Point(330, 3);
            this.sqlServerConfiguration1.Size = new System.Drawing.Size(151, 132);
            this.sqlServerConfiguration1.TabIndex = 11;
            // 
            // gpoSettings1
            // 
            this.gpoSettings1.AccountLogonEvents = "";
            this.gpoSettings1.AccountmanagementEvents = "";
            this.gpoSettings1.Location = new System.Drawing.Point(12, 184);
            this.gpoSettings1.LogonEvents = "";
            this.gpoSettings1.Size = new System.Drawing.Size(126, 50);
            this.gpoSettings1.TabIndex = 10;
            // 
            // addorEditScope1
            // 
            this.addorEditScope1.Location = new System.Drawing.Point(3, 3);
            this.addorEditScope1.Size = new System.Drawing.Size(300, 152);
            this.addorEditScope1.TabIndex = 9;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(-1, 3);
            this.progressBar1.ProgressText = "";
            this.progressBar1.Size = new System.Drawing.Size(247, 106);
            this.progressBar1.TabIndex = 8;
            // 
            // webSiteInfoFetch1
            // 
            this.webSiteInfoFetch1.Location = new System.Drawing.Point(7, 127);
            this.webSiteInfoFetch1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.webSiteInfoFetch1.Size = new System.Drawing.Size(212, 54);
            this.webSiteInfoFetch1.TabIndex = 7;
            // 
            // virtualDirInfoFetch1
            // 
            this.virtualDirInfoFetch1.Location = new System.Drawing.Point(162, 92);
            this.virtualDirInfoFetch1.Size = new System.Drawing.Size(136, 75);
            this.virtualDirInfoFetch1.TabIndex = 6;
            // 
            // iisConfigurationOption1
            // 
            this.iisConfigurationOption1.Location = new System.Drawing.Point(107, 184);
            this.iisConfigurationOption1.Size = new System.Drawing.Size(231, 53);
            this.iisConfigurationOption1.TabIndex = 5;
            // 
            // installationPath1
            // 
            this.installationPath1.Location = new System.Drawing.Point(34, 3);
            this.installationPath1.Size = new System.Drawing.Size(137, 82);
            this.installationPath1.TabIndex = 2;
            // 
            // licenseAgreement1
            // 
            this.licenseAgreement1.AutoSize = true;
            this.licenseAgreement1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.licenseAgreement1.Location = new System.Drawing.Point(311, 184);
            this.licenseAgreement1.Margin = new System.Windows.Forms.Padding(0);
            this.licenseAgreement1.Size = new System.Drawing.Size(501, 249);
            this.licenseAgreement1.TabIndex = 0;
            // 
            // ALASetupForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(501, 362);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ElreVan Account Lockout Tool Setup";
            this.Load += new System.EventHandler(this.ALASetupForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ALASetupForm_FormClosing);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.pnlUserControl.ResumeLayout(false);
            this.pnlUserControl.PerformLayout();
            this.pnlbutton.ResumeLayout(false);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnFinish;
        private System.Windows.Forms.Button btnAgree;
        private System.Windows.Forms.Button btnInstall;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel pnlUserControl;
        private System.Windows.Forms.Panel pnlbutton;
        private ALASetup.InstallationPath installationPath1;
        private ALASetup.LicenseAgreement licenseAgreement1;
        private ALASetup.IISConfigurationOption iisConfigurationOption1;
        private ALASetup.VirtualDirInfoFetch virtualDirInfoFetch1;
        private ALASetup.WebSiteInfoFetch webSiteInfoFetch1;
        private ALASetup.ProgressBar progressBar1;
        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.Label lbHeader;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label lbDescription;
        private ALASetup.AddorEditScope addorEditScope1;
        private ALASetup.GPOSettings gpoSettings1;
        private ALASetup.SQLServerConfiguration sqlServerConfiguration1;
    }
}
