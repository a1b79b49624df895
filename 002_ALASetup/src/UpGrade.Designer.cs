using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ElreVan.Utilities;
using ElreVan.ElreVanSystem.Configuration;

namespace ALASetup
{
    public class UpGrade : UserControl
    {
        private IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private FlowLayoutPanel flowLayoutPanel1;
        private RadioButton rdBtnUpgrade;
        private RadioButton rdBtnRepair;
        private RadioButton rdBtnDownGrade;
        private RadioButton rdBtnUnInstall;
        private Label label1;
        
        public UpGrade()
        {
            Tracer.LogEntrace();
            InitializeComponent();
            Tracer.LogExit();
        }

        private void UpGrade_Load(object sender, EventArgs e)
        {
        }

        public void VersionUpGrade()
        {
            Tracer.LogEntrace();
            rdBtnUpgrade.Visible = true;
            rdBtnUpgrade.Checked = true;

            rdBtnRepair.Visible = false;
            rdBtnDownGrade.Visible = false;
            Tracer.LogExit();
        }


        public void VersionDownGrade()
        {
            Tracer.LogEntrace();
            rdBtnDownGrade.Visible = true;
            rdBtnDownGrade.Checked = true;

            rdBtnRepair.Visible = false;
            rdBtnUpgrade.Visible = false;
            Tracer.LogExit();
        }
        
        public void SameVersion()
        {
            Tracer.LogEntrace();
            rdBtnRepair.Visible = true;
            rdBtnRepair.Checked = true;

            rdBtnUpgrade.Visible = false;
            rdBtnDownGrade.Visible = false;
            Tracer.LogExit();
        }

        public bool UnInstallChecked()
        {
            Tracer.LogEntrace();
            bool isChecked = false;
            if (rdBtnUnInstall.Checked)
                isChecked = true;
            else
                isChecked = false;
            Tracer.LogExit(isChecked);
            return isChecked;
        }

        #region Component Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.rdBtnUpgrade = new System.Windows.Forms.RadioButton();
            this.rdBtnRepair = new System.Windows.Forms.RadioButton();
            this.rdBtnDownGrade = new System.Windows.Forms.RadioButton();
            this.rdBtnUnInstall = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 427F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 239F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(427, 255);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.Controls.Add(this.flowLayoutPanel1);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 11);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(421, 233);
            this.panel1.TabIndex = 1;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.rdBtnUpgrade);
            this.flowLayoutPanel1.Controls.Add(this.rdBtnRepair);
            this.flowLayoutPanel1.Controls.Add(this.rdBtnDownGrade);
            this.flowLayoutPanel1.Controls.Add(this.rdBtnUnInstall);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(59, 64);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(287, 110);
            this.flowLayoutPanel1.TabIndex = 1;
            // 
            // rdBtnUpgrade
            // 
            this.rdBtnUpgrade.AutoSize = true;
            this.rdBtnUpgrade.Location = new System.Drawing.Point(3, 3);
            this.rdBtnUpgrade.Name = "rdBtnUpgrade";
            this.rdBtnUpgrade.Size = new System.Drawing.Size(173, 17);
            this.rdBtnUpgrade.TabIndex = 0;
            this.rdBtnUpgrade.TabStop = true;
            this.rdBtnUpgrade.Text = "Upgrade to the latest version";
            this.rdBtnUpgrade.UseVisualStyleBackColor = true;
            // 
            // rdBtnRepair
            // 
            this.rdBtnRepair.AutoSize = true;
            this.rdBtnRepair.Location = new System.Drawing.Point(3, 26);
            this.rdBtnRepair.Name = "rdBtnRepair";
            this.rdBtnRepair.Size = new System.Drawing.Size(163, 17);
            this.rdBtnRepair.TabIndex = 1;
            this.rdBtnRepair.TabStop = true;
            this.rdBtnRepair.Text = "Repair the existing version";
            this.rdBtnRepair.UseVisualStyleBackColor = true;
            // 
            // rdBtnDownGrade
            // 
            this.rdBtnDownGrade.AutoSize = true;
            this.rdBtnDownGrade.Location = new System.Drawing.Point(3, 49);
            this.rdBtnDownGrade.Name = "rdBtnDownGrade";
            this.rdBtnDownGrade.Size = new System.Drawing.Size(187, 17);
            this.rdBtnDownGrade.TabIndex = 2;
            this.rdBtnDownGrade.TabStop = true;
            this.rdBtnDownGrade.Text = "DownGrade to the earlier version";
            this.rdBtnDownGrade.UseVisualStyleBackColor = true;
            // 
            // rdBtnUnInstall
            // 
            this.rdBtnUnInstall.AutoSize = true;
            this.rdBtnUnInstall.Location = new System.Drawing.Point(3, 72);
            this.rdBtnUnInstall.Name = "rdBtnUnInstall";
            this.rdBtnUnInstall.Size = new System.Drawing.Size(211, 17);
            this.rdBtnUnInstall.TabIndex = 3;
            this.rdBtnUnInstall.TabStop = true;
            this.rdBtnUnInstall.Text = "UnInstall the existing Alert Service";
            this.rdBtnUnInstall.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(385, 26);
            this.label1.TabIndex = 0;
            this.label1.Text = "Alert Analyzer is already installed in the system. \r\nSelect the required operatio" +
                "n from the below options. ";
            // 
            // UpGrade
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "UpGrade";
            this.Size = new System.Drawing.Size(433, 264);
            this.Load += new System.EventHandler(this.UpGrade_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
