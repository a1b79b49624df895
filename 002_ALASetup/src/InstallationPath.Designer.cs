namespace ALASetup
{
    partial class InstallationPath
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.tbInstallationPath = new System.Windows.Forms.TextBox();
            this.lbInstallationPath = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnBrowse);
            this.groupBox1.Controls.Add(this.tbInstallationPath);
            this.groupBox1.Controls.Add(this.lbInstallationPath);
            this.groupBox1.Location = new System.Drawing.Point(12, 40);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(466, 90);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Installation folder";
            // 
            // lbInstallationPath
            // 
            this.lbInstallationPath.AutoSize = true;
            this.lbInstallationPath.Location = new System.Drawing.Point(15, 25);
            this.lbInstallationPath.Name = "lbInstallationPath";
            this.lbInstallationPath.Size = new System.Drawing.Size(260, 13);
            this.lbInstallationPath.TabIndex = 0;
            this.lbInstallationPath.Text = "Install ElreVan Account Lockout Tool in this folder :";
            // 
            // tbInstallationPath
            // 
            this.tbInstallationPath.Location = new System.Drawing.Point(18, 48);
            this.tbInstallationPath.Name = "tbInstallationPath";
            this.tbInstallationPath.Size = new System.Drawing.Size(330, 20);
            this.tbInstallationPath.TabIndex = 1;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Image = global::ALASetup.Properties.Resources.browse;
            this.btnBrowse.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnBrowse.Location = new System.Drawing.Point(360, 46);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(90, 23);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // InstallationPath
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "InstallationPath";
            this.Size = new System.Drawing.Size(491, 244);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lbInstallationPath;
        private System.Windows.Forms.TextBox tbInstallationPath;
        private System.Windows.Forms.Button btnBrowse;
    }
}
