namespace ALASetup
{
    partial class AddorEditScope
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
            this.lvScopes = new System.Windows.Forms.ListView();
            this.chDomain = new System.Windows.Forms.ColumnHeader();
            this.chDomainController = new System.Windows.Forms.ColumnHeader();
            this.chUserName = new System.Windows.Forms.ColumnHeader();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvScopes
            // 
            this.lvScopes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.chDomain, this.chDomainController, this.chUserName });
            this.lvScopes.FullRowSelect = true;
            this.lvScopes.HideSelection = false;
            this.lvScopes.Location = new System.Drawing.Point(12, 12);
            this.lvScopes.MultiSelect = false;
            this.lvScopes.Name = "lvScopes";
            this.lvScopes.Size = new System.Drawing.Size(370, 210);
            this.lvScopes.TabIndex = 0;
            this.lvScopes.UseCompatibleStateImageBehavior = false;
            this.lvScopes.View = System.Windows.Forms.View.Details;
            // 
            // chDomain
            // 
            this.chDomain.Text = "Domain";
            this.chDomain.Width = 130;
            // 
            // chDomainController
            // 
            this.chDomainController.Text = "Domain controller";
            this.chDomainController.Width = 130;
            // 
            // chUserName
            // 
            this.chUserName.Text = "User";
            this.chUserName.Width = 100;
            // 
            // btnAdd
            // 
            this.btnAdd.Image = global::ALASetup.Properties.Resources.add1;
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAdd.Location = new System.Drawing.Point(392, 12);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(85, 23);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Image = global::ALASetup.Properties.Resources.edit1;
            this.btnEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEdit.Location = new System.Drawing.Point(392, 41);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(85, 23);
            this.btnEdit.TabIndex = 2;
            this.btnEdit.Text = "Edit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Image = global::ALASetup.Properties.Resources.delete;
            this.btnRemove.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRemove.Location = new System.Drawing.Point(392, 70);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(85, 23);
            this.btnRemove.TabIndex = 3;
            this.btnRemove.Text = "Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // AddorEditScope
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvScopes);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnRemove);
            this.Name = "AddorEditScope";
            this.Size = new System.Drawing.Size(491, 244);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListView lvScopes;
        private System.Windows.Forms.ColumnHeader chDomain;
        private System.Windows.Forms.ColumnHeader chDomainController;
        private System.Windows.Forms.ColumnHeader chUserName;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnRemove;
    }
}
