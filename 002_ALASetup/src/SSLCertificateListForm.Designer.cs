namespace ALASetup
{
    partial class SSLCertificateListForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lvCertificates = new System.Windows.Forms.ListView();
            this.chIssuedTo = new System.Windows.Forms.ColumnHeader();
            this.chIssuedBy = new System.Windows.Forms.ColumnHeader();
            this.chExpires = new System.Windows.Forms.ColumnHeader();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvCertificates
            // 
            this.lvCertificates.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.chIssuedTo, this.chIssuedBy, this.chExpires });
            this.lvCertificates.FullRowSelect = true;
            this.lvCertificates.HideSelection = false;
            this.lvCertificates.Location = new System.Drawing.Point(12, 12);
            this.lvCertificates.MultiSelect = false;
            this.lvCertificates.Name = "lvCertificates";
            this.lvCertificates.Size = new System.Drawing.Size(460, 200);
            this.lvCertificates.TabIndex = 0;
            this.lvCertificates.UseCompatibleStateImageBehavior = false;
            this.lvCertificates.View = System.Windows.Forms.View.Details;
            // 
            // chIssuedTo
            // 
            this.chIssuedTo.Text = "Issued to";
            this.chIssuedTo.Width = 170;
            // 
            // chIssuedBy
            // 
            this.chIssuedBy.Text = "Issued by";
            this.chIssuedBy.Width = 170;
            // 
            // chExpires
            // 
            this.chExpires.Text = "Expires";
            this.chExpires.Width = 100;
            // 
            // btnOk
            // 
            this.btnOk.Image = global::ALASetup.Properties.Resources.ok;
            this.btnOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOk.Location = new System.Drawing.Point(316, 222);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Image = global::ALASetup.Properties.Resources.Cancel;
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.Location = new System.Drawing.Point(397, 222);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // SSLCertificateListForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(484, 257);
            this.Controls.Add(this.lvCertificates);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SSLCertificateListForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select SSL certificate";
            this.Load += new System.EventHandler(this.SSLCertificateListForm_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListView lvCertificates;
        private System.Windows.Forms.ColumnHeader chIssuedTo;
        private System.Windows.Forms.ColumnHeader chIssuedBy;
        private System.Windows.Forms.ColumnHeader chExpires;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
