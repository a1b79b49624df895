namespace ALASetup
{
    partial class IISConfigurationOption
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
            this.rdBtnVirtualDirectory = new System.Windows.Forms.RadioButton();
            this.rdBtnWebSite = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdBtnVirtualDirectory);
            this.groupBox1.Controls.Add(this.rdBtnWebSite);
            this.groupBox1.Location = new System.Drawing.Point(12, 40);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(466, 90);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Host the web application as";
            // 
            // rdBtnVirtualDirectory
            // 
            this.rdBtnVirtualDirectory.AutoSize = true;
            this.rdBtnVirtualDirectory.Checked = true;
            this.rdBtnVirtualDirectory.Location = new System.Drawing.Point(20, 28);
            this.rdBtnVirtualDirectory.Name = "rdBtnVirtualDirectory";
            this.rdBtnVirtualDirectory.Size = new System.Drawing.Size(300, 17);
            this.rdBtnVirtualDirectory.TabIndex = 0;
            this.rdBtnVirtualDirectory.TabStop = true;
            this.rdBtnVirtualDirectory.Text = "A virtual directory under an existing web site";
            this.rdBtnVirtualDirectory.UseVisualStyleBackColor = true;
            // 
            // rdBtnWebSite
            // 
            this.rdBtnWebSite.AutoSize = true;
            this.rdBtnWebSite.Location = new System.Drawing.Point(20, 56);
            this.rdBtnWebSite.Name = "rdBtnWebSite";
            this.rdBtnWebSite.Size = new System.Drawing.Size(300, 17);
            this.rdBtnWebSite.TabIndex = 1;
            this.rdBtnWebSite.Text = "A new web site";
            this.rdBtnWebSite.UseVisualStyleBackColor = true;
            // 
            // IISConfigurationOption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "IISConfigurationOption";
            this.Size = new System.Drawing.Size(491, 244);
            this.Load += new System.EventHandler(this.IISConfigurationOption_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rdBtnVirtualDirectory;
        private System.Windows.Forms.RadioButton rdBtnWebSite;
    }
}
