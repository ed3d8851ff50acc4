namespace Main
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSettingsSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSettingsTemplates = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSettingsLicense = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.cmdClose = new System.Windows.Forms.Button();
            this.cmdLoad = new System.Windows.Forms.Button();
            this.cmdSave = new System.Windows.Forms.Button();
            this.dgv = new System.Windows.Forms.DataGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtEmployeeFrom = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtEmployeeTo = new System.Windows.Forms.TextBox();
            this.txtTimecardFrom = new System.Windows.Forms.TextBox();
            this.txtTimecardTo = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmdDistribute = new System.Windows.Forms.Button();
            this.cmdNewTimecard = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripLicensedTo = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripExpirationDate = new System.Windows.Forms.ToolStripStatusLabel();
            this.GenerateFromTemplatesButton = new System.Windows.Forms.Button();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.settingsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(974, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFileExit});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // mnuFileExit
            // 
            this.mnuFileExit.Name = "mnuFileExit";
            this.mnuFileExit.Size = new System.Drawing.Size(92, 22);
            this.mnuFileExit.Text = "E&xit";
            this.mnuFileExit.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSettingsSettings,
            this.mnuSettingsTemplates,
            this.toolStripMenuItem1,
            this.mnuSettingsLicense});
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.settingsToolStripMenuItem.Text = "&Settings";
            // 
            // mnuSettingsSettings
            // 
            this.mnuSettingsSettings.Name = "mnuSettingsSettings";
            this.mnuSettingsSettings.Size = new System.Drawing.Size(193, 22);
            this.mnuSettingsSettings.Text = "&Earnings/Deductions...";
            this.mnuSettingsSettings.Click += new System.EventHandler(this.mnuSettingsSettings_Click);
            // 
            // mnuSettingsTemplates
            // 
            this.mnuSettingsTemplates.Name = "mnuSettingsTemplates";
            this.mnuSettingsTemplates.Size = new System.Drawing.Size(193, 22);
            this.mnuSettingsTemplates.Text = "Timecard &Templates...";
            this.mnuSettingsTemplates.Click += new System.EventHandler(this.mnuSettingsTemplates_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(190, 6);
            // 
            // mnuSettingsLicense
            // 
            this.mnuSettingsLicense.Name = "mnuSettingsLicense";
            this.mnuSettingsLicense.Size = new System.Drawing.Size(193, 22);
            this.mnuSettingsLicense.Text = "&License...";
            this.mnuSettingsLicense.Click += new System.EventHandler(this.mnuSettingsLicense_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHelpAbout});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // mnuHelpAbout
            // 
            this.mnuHelpAbout.Name = "mnuHelpAbout";
            this.mnuHelpAbout.Size = new System.Drawing.Size(107, 22);
            this.mnuHelpAbout.Text = "&About";
            this.mnuHelpAbout.Click += new System.EventHandler(this.mnuHelpAbout_Click);
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClose.Location = new System.Drawing.Point(887, 385);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(75, 23);
            this.cmdClose.TabIndex = 40;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // cmdLoad
            // 
            this.cmdLoad.Location = new System.Drawing.Point(466, 58);
            this.cmdLoad.Name = "cmdLoad";
            this.cmdLoad.Size = new System.Drawing.Size(75, 23);
            this.cmdLoad.TabIndex = 4;
            this.cmdLoad.Text = "Load";
            this.cmdLoad.UseVisualStyleBackColor = true;
            this.cmdLoad.Click += new System.EventHandler(this.cmdLoad_Click);
            // 
            // cmdSave
            // 
            this.cmdSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdSave.Location = new System.Drawing.Point(12, 385);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Size = new System.Drawing.Size(75, 23);
            this.cmdSave.TabIndex = 7;
            this.cmdSave.Text = "Save";
            this.cmdSave.UseVisualStyleBackColor = true;
            this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
            // 
            // dgv
            // 
            this.dgv.AllowUserToAddRows = false;
            this.dgv.AllowUserToDeleteRows = false;
            this.dgv.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv.Location = new System.Drawing.Point(12, 118);
            this.dgv.Name = "dgv";
            this.dgv.Size = new System.Drawing.Size(950, 261);
            this.dgv.TabIndex = 6;
            this.dgv.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_CellValueChanged);
            this.dgv.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgv_DataError);
            this.dgv.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_RowEnter);
            this.dgv.RowLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_RowLeave);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 102);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(203, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Employee Variable Earnings / Deductions";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 37);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "From Employee No";
            // 
            // txtEmployeeFrom
            // 
            this.txtEmployeeFrom.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtEmployeeFrom.Location = new System.Drawing.Point(114, 34);
            this.txtEmployeeFrom.MaxLength = 12;
            this.txtEmployeeFrom.Name = "txtEmployeeFrom";
            this.txtEmployeeFrom.Size = new System.Drawing.Size(132, 20);
            this.txtEmployeeFrom.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 63);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(94, 13);
            this.label3.TabIndex = 14;
            this.label3.Text = "From Timecard No";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(252, 37);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(16, 13);
            this.label4.TabIndex = 15;
            this.label4.Text = "to";
            // 
            // txtEmployeeTo
            // 
            this.txtEmployeeTo.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtEmployeeTo.Location = new System.Drawing.Point(274, 34);
            this.txtEmployeeTo.MaxLength = 12;
            this.txtEmployeeTo.Name = "txtEmployeeTo";
            this.txtEmployeeTo.Size = new System.Drawing.Size(132, 20);
            this.txtEmployeeTo.TabIndex = 1;
            this.txtEmployeeTo.Text = "ZZZZZZZZZZZZ";
            // 
            // txtTimecardFrom
            // 
            this.txtTimecardFrom.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtTimecardFrom.Location = new System.Drawing.Point(114, 60);
            this.txtTimecardFrom.MaxLength = 6;
            this.txtTimecardFrom.Name = "txtTimecardFrom";
            this.txtTimecardFrom.Size = new System.Drawing.Size(75, 20);
            this.txtTimecardFrom.TabIndex = 2;
            // 
            // txtTimecardTo
            // 
            this.txtTimecardTo.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtTimecardTo.Location = new System.Drawing.Point(274, 60);
            this.txtTimecardTo.MaxLength = 6;
            this.txtTimecardTo.Name = "txtTimecardTo";
            this.txtTimecardTo.Size = new System.Drawing.Size(75, 20);
            this.txtTimecardTo.TabIndex = 3;
            this.txtTimecardTo.Text = "ZZZZZZ";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(252, 63);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(16, 13);
            this.label5.TabIndex = 19;
            this.label5.Text = "to";
            // 
            // cmdDistribute
            // 
            this.cmdDistribute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdDistribute.Location = new System.Drawing.Point(784, 58);
            this.cmdDistribute.Name = "cmdDistribute";
            this.cmdDistribute.Size = new System.Drawing.Size(178, 23);
            this.cmdDistribute.TabIndex = 5;
            this.cmdDistribute.Text = "Auto Distribute Amount...";
            this.cmdDistribute.UseVisualStyleBackColor = true;
            this.cmdDistribute.Click += new System.EventHandler(this.cmdDistribute_Click);
            // 
            // cmdNewTimecard
            // 
            this.cmdNewTimecard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdNewTimecard.Location = new System.Drawing.Point(93, 385);
            this.cmdNewTimecard.Name = "cmdNewTimecard";
            this.cmdNewTimecard.Size = new System.Drawing.Size(122, 23);
            this.cmdNewTimecard.TabIndex = 20;
            this.cmdNewTimecard.Text = "New Timecard...";
            this.cmdNewTimecard.UseVisualStyleBackColor = true;
            this.cmdNewTimecard.Click += new System.EventHandler(this.cmdNewTimecard_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripLicensedTo,
            this.toolStripStatusLabel2,
            this.toolStripExpirationDate});
            this.statusStrip1.Location = new System.Drawing.Point(0, 411);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.statusStrip1.Size = new System.Drawing.Size(974, 24);
            this.statusStrip1.TabIndex = 21;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(72, 19);
            this.toolStripStatusLabel1.Text = "Licensed To:";
            // 
            // toolStripLicensedTo
            // 
            this.toolStripLicensedTo.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.toolStripLicensedTo.Name = "toolStripLicensedTo";
            this.toolStripLicensedTo.Size = new System.Drawing.Size(58, 19);
            this.toolStripLicensedTo.Text = "Unknown";
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(93, 19);
            this.toolStripStatusLabel2.Text = "Expiration Date:";
            // 
            // toolStripExpirationDate
            // 
            this.toolStripExpirationDate.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedOuter;
            this.toolStripExpirationDate.Name = "toolStripExpirationDate";
            this.toolStripExpirationDate.Size = new System.Drawing.Size(58, 19);
            this.toolStripExpirationDate.Text = "Unknown";
            // 
            // GenerateFromTemplatesButton
            // 
            this.GenerateFromTemplatesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.GenerateFromTemplatesButton.Location = new System.Drawing.Point(221, 385);
            this.GenerateFromTemplatesButton.Name = "GenerateFromTemplatesButton";
            this.GenerateFromTemplatesButton.Size = new System.Drawing.Size(185, 23);
            this.GenerateFromTemplatesButton.TabIndex = 30;
            this.GenerateFromTemplatesButton.Text = "Generate from Templates...";
            this.GenerateFromTemplatesButton.UseVisualStyleBackColor = true;
            this.GenerateFromTemplatesButton.Click += new System.EventHandler(this.GenerateFromTemplatesButton_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(974, 435);
            this.Controls.Add(this.GenerateFromTemplatesButton);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.cmdNewTimecard);
            this.Controls.Add(this.cmdDistribute);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtTimecardTo);
            this.Controls.Add(this.txtTimecardFrom);
            this.Controls.Add(this.txtEmployeeTo);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtEmployeeFrom);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dgv);
            this.Controls.Add(this.cmdSave);
            this.Controls.Add(this.cmdLoad);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Fast Timecard Entry";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuFileExit;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuSettingsSettings;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpAbout;
        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.Button cmdLoad;
        private System.Windows.Forms.Button cmdSave;
        private System.Windows.Forms.DataGridView dgv;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtEmployeeFrom;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtEmployeeTo;
        private System.Windows.Forms.TextBox txtTimecardFrom;
        private System.Windows.Forms.TextBox txtTimecardTo;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button cmdDistribute;
        private System.Windows.Forms.Button cmdNewTimecard;
        private System.Windows.Forms.ToolStripMenuItem mnuSettingsLicense;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripLicensedTo;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripStatusLabel toolStripExpirationDate;
        private System.Windows.Forms.ToolStripMenuItem mnuSettingsTemplates;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.Button GenerateFromTemplatesButton;
    }
}
