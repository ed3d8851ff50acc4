/*
 * Loads the auto-generation templates on open and binds the grid to them, with a tick column for
 * each template's Selected flag and read-only code and description columns. OK commits the grid
 * edit and closes with DialogResult.OK, after which the caller reads TimecardDate and the flags. A
 * load failure is reported and closes the dialog.
 */
using Fast_Timecard_Entry.Configuration;
using Helpers;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Fast_Timecard_Entry.Forms
{
    /// <summary>
    /// Asks for the period end and ticks the company's templates; the ticks stay in
    /// AutoGenerationTemplates.Templates for the caller.
    /// </summary>
    public class GenerateTimecardsForm : Form
    {
        #region Internal Variables

        private Button cmdOK;
        private Button cmdCancel;
        private DateTimePicker dtpTimecardDate;
        private Label label1;
        private DataGridView dgv;

        #endregion

        #region Properties

        public DateTime TimecardDate
        {
            // Only the date part is returned, so any time of day the picker holds is dropped.
            get { return dtpTimecardDate.Value.Date; }
        }

        #endregion

        #region Main Form Method

        public GenerateTimecardsForm()
        {
            InitializeComponent();
        }

        private void GenerateTimecardsForm_Load(object sender, EventArgs e)
        {
            try
            {
                AutoGenerationTemplates.Load();
                dgv.Bind(AutoGenerationTemplates.Templates);
            }
            catch (Exception ex)
            {
                General.ReportErrors(ex);
                Close();
            }
        }

        #endregion

        #region Button methods

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Commits a tick still being edited so it reaches its template before the caller reads
            // it.
            dgv.EndEdit();
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion

        #region Designer

        private void InitializeComponent()
        {
            cmdOK           = new Button();
            cmdCancel       = new Button();
            dtpTimecardDate = new DateTimePicker();
            label1          = new Label();
            dgv             = new DataGridView();
            ((ISupportInitialize)dgv).BeginInit();
            SuspendLayout();
            //
            // label1
            //
            label1.AutoSize                     = true;
            label1.Location                     = new Point(12, 15);
            label1.Text                         = "Timecard Date";
            //
            // dtpTimecardDate
            //
            dtpTimecardDate.Format              = DateTimePickerFormat.Short;
            dtpTimecardDate.Name                = "dtpTimecardDate";
            dtpTimecardDate.Location            = new Point(136, 12);
            dtpTimecardDate.Size                = new Size(143, 20);
            //
            // dgv
            //
            dgv.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "Selected", HeaderText = "", Width = 30 });
            dgv.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Code", HeaderText = "Code", Width = 100, ReadOnly = true });
            dgv.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Description", HeaderText = "Description", Width = 250, ReadOnly = true });
            dgv.AllowUserToAddRows              = false;
            dgv.AllowUserToDeleteRows           = false;
            dgv.Anchor                          = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgv.Name                            = "dgv";
            dgv.Location                        = new Point(12, 40);
            dgv.Size                            = new Size(426, 200);
            //
            // cmdOK
            //
            cmdOK.Anchor                        = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdOK.Name                          = "cmdOK";
            cmdOK.Location                      = new Point(282, 250);
            cmdOK.Size                          = new Size(75, 23);
            cmdOK.Text                          = "OK";
            cmdOK.UseVisualStyleBackColor       = true;
            cmdOK.Click                        += new EventHandler(cmdOK_Click);
            //
            // cmdCancel
            //
            cmdCancel.Anchor                    = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdCancel.DialogResult              = DialogResult.Cancel;
            cmdCancel.Name                      = "cmdCancel";
            cmdCancel.Location                  = new Point(363, 250);
            cmdCancel.Size                      = new Size(75, 23);
            cmdCancel.Text                      = "Cancel";
            cmdCancel.UseVisualStyleBackColor   = true;
            //
            // GenerateTimecardsForm
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode       = AutoScaleMode.Font;
            ClientSize          = new Size(450, 285);
            Controls.AddRange(new Control[] { label1, dtpTimecardDate, dgv, cmdOK, cmdCancel });
            CancelButton        = cmdCancel;
            MinimizeBox         = false;
            MaximizeBox         = false;
            Name                = "GenerateTimecardsForm";
            ShowInTaskbar       = false;
            StartPosition       = FormStartPosition.CenterParent;
            Text                = "Generate from Templates";
            Load               += new EventHandler(GenerateTimecardsForm_Load);
            ((ISupportInitialize)dgv).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
