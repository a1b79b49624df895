namespace ALASetup
{
    partial class GPOSettings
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
            this.lbInfo = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lbAccountLogonEvents = new System.Windows.Forms.Label();
            this.tbAccountLogonEvents = new System.Windows.Forms.TextBox();
            this.lbLogonEvents = new System.Windows.Forms.Label();
            this.tbLogonEvents = new System.Windows.Forms.TextBox();
            this.lbAccountManagementEvents = new System.Windows.Forms.Label();
            this.tbAccountManagementEvents = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbInfo
            // 
            this.lbInfo.Location = new System.Drawing.Point(12, 10);
            this.lbInfo.Name = "lbInfo";
            this.lbInfo.Size = new System.Drawing.Size(466, 30);
            this.lbInfo.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lbAccountLogonEvents);
            this.groupBox1.Controls.Add(this.tbAccountLogonEvents);
            this.groupBox1.Controls.Add(this.lbLogonEvents);
            this.groupBox1.Controls.Add(this.tbLogonEvents);
            this.groupBox1.Controls.Add(this.lbAccountManagementEvents);
            this.groupBox1.Controls.Add(this.tbAccountManagementEvents);
            this.groupBox1.Location = new System.Drawing.Point(12, 45);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(466, 115);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Audit Policy (Default Domain Policy)";
            // 
            // lbAccountLogonEvents
            // 
            this.lbAccountLogonEvents.AutoSize = true;
            this.lbAccountLogonEvents.Location = new System.Drawing.Point(15, 28);
            this.lbAccountLogonEvents.Name = "lbAccountLogonEvents";
            this.lbAccountLogonEvents.Size = new System.Drawing.Size(160, 13);
            this.lbAccountLogonEvents.TabIndex = 0;
            this.lbAccountLogonEvents.Text = "Audit account logon events :";
            // 
            // tbAccountLogonEvents
            // 
            this.tbAccountLogonEvents.Location = new System.Drawing.Point(220, 25);
            this.tbAccountLogonEvents.Name = "tbAccountLogonEvents";
            this.tbAccountLogonEvents.ReadOnly = true;
            this.tbAccountLogonEvents.Size = new System.Drawing.Size(230, 20);
            this.tbAccountLogonEvents.TabIndex = 1;
            // 
            // lbLogonEvents
            // 
            this.lbLogonEvents.AutoSize = true;
            this.lbLogonEvents.Location = new System.Drawing.Point(15, 56);
            this.lbLogonEvents.Name = "lbLogonEvents";
            this.lbLogonEvents.Size = new System.Drawing.Size(120, 13);
            this.lbLogonEvents.TabIndex = 2;
            this.lbLogonEvents.Text = "Audit logon events :";
            // 
            // tbLogonEvents
            // 
            this.tbLogonEvents.Location = new System.Drawing.Point(220, 53);
            this.tbLogonEvents.Name = "tbLogonEvents";
            this.tbLogonEvents.ReadOnly = true;
            this.tbLogonEvents.Size = new System.Drawing.Size(230, 20);
            this.tbLogonEvents.TabIndex = 3;
            // 
            // lbAccountManagementEvents
            // 
            this.lbAccountManagementEvents.AutoSize = true;
            this.lbAccountManagementEvents.Location = new System.Drawing.Point(15, 84);
            this.lbAccountManagementEvents.Name = "lbAccountManagementEvents";
            this.lbAccountManagementEvents.Size = new System.Drawing.Size(160, 13);
            this.lbAccountManagementEvents.TabIndex = 4;
            this.lbAccountManagementEvents.Text = "Audit account management :";
            // 
            // tbAccountManagementEvents
            // 
            this.tbAccountManagementEvents.Location = new System.Drawing.Point(220, 81);
            this.tbAccountManagementEvents.Name = "tbAccountManagementEvents";
            this.tbAccountManagementEvents.ReadOnly = true;
            this.tbAccountManagementEvents.Size = new System.Drawing.Size(230, 20);
            this.tbAccountManagementEvents.TabIndex = 5;
            // 
            // GPOSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lbInfo);
            this.Name = "GPOSettings";
            this.Size = new System.Drawing.Size(491, 244);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lbInfo;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lbAccountLogonEvents;
        private System.Windows.Forms.TextBox tbAccountLogonEvents;
        private System.Windows.Forms.Label lbLogonEvents;
        private System.Windows.Forms.TextBox tbLogonEvents;
        private System.Windows.Forms.Label lbAccountManagementEvents;
        private System.Windows.Forms.TextBox tbAccountManagementEvents;
    }
}
