/*
 * The caller supplies employees and the in-memory timecards, and the employee drop-down lists them
 * in the same order. OK checks that a timecard number was typed, copies the choices into the
 * read-only properties, and adds a new active TimecardHeader only when no timecard with the same
 * key exists. The dialog closes with DialogResult.OK in both cases, so callers tell the outcomes
 * apart by NeedToRefreshGrid. Errors are reported and leave the dialog open.
 */
using Helpers;
using Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Fast_Timecard_Entry.Forms
{
    /// <summary>
    /// Adds a timecard for one of the employees to the timecards in memory.
    /// </summary>
    public class NewTimecardForm : Form
    {
        #region Internal Variables

        private Label           label1;
        private ComboBox        cboEmployee;
        private Label           label2;
        private TextBox         txtTimecardNo;
        private CheckBox        chkReusable;
        private Label           label3;
        private DateTimePicker  dtpPeriodEnd;
        private Button          cmdOK;
        private Button          cmdCancel;

        #endregion

        #region Properties

        public List<EmployeeModel> employees { get; set; }
        public TimecardHeaders timecards { get; set; }

        public string EmployeeNo { get; private set; }
        public string TimecardNo { get; private set; }
        public bool Reusable { get; private set; }
        public DateTime PeriodEnd { get; private set; }
        /// <summary>
        /// Set when a timecard was added; false when one with the same key was already there.
        /// </summary>
        public bool NeedToRefreshGrid { get; private set; }

        #endregion

        public NewTimecardForm()
        {
            InitializeComponent();
        }

        private void NewTimecardForm_Load(object sender, EventArgs e)
        {
            // The list follows employees, so an item's index is the employee's index there.
            foreach (var employee in employees)
                cboEmployee.Items.Add(employee.Code + " - " + employee.FullName);
            if (cboEmployee.Items.Count > 0) cboEmployee.SelectedIndex = 0;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                // The box upper-cases input and holds at most six characters, so only emptiness is
                // checked here; a number made of spaces passes.
                if (string.IsNullOrEmpty(txtTimecardNo.Text))
                {
                    Progress.UIMessage("Please enter a timecard number.", MessageBoxButtons.OK, MessageBoxIcon.Warning, trace_type: TraceEventType.Information);
                    return;
                }

                // With no employees the index is -1, so this line throws and the catch reports it.
                EmployeeNo = employees[cboEmployee.SelectedIndex].Code;
                TimecardNo = txtTimecardNo.Text;
                Reusable = chkReusable.Checked;
                PeriodEnd = dtpPeriodEnd.Value.Date;

                // Reusable timecards have no period end, so their key is the other three fields.
                if (!timecards.Any(tc => tc.EmployeeNo == EmployeeNo && tc.TimecardNo == TimecardNo && tc.ReuseTimecard == Reusable && (Reusable || tc.PeriodEndDate == PeriodEnd)))
                {
                    timecards.Add(new TimecardHeader
                    {
                        EmployeeNo = EmployeeNo,
                        TimecardNo = TimecardNo,
                        ReuseTimecard = Reusable,
                        PeriodEndDate = Reusable ? (DateTime?)null : PeriodEnd,
                        Active = true
                    });
                    NeedToRefreshGrid = true;
                }

                DialogResult = DialogResult.OK;

                Close();
            }
            catch (Exception ex)
            {
                General.ReportErrors(ex);
            }
        }

        #region Designer

        private void InitializeComponent()
        {
            label1          = new Label();
            cboEmployee     = new ComboBox();
            label2          = new Label();
            txtTimecardNo   = new TextBox();
            chkReusable     = new CheckBox();
            label3          = new Label();
            dtpPeriodEnd    = new DateTimePicker();
            cmdOK           = new Button();
            cmdCancel       = new Button();
            SuspendLayout();
            //
            // label1
            //
            label1.AutoSize                 = true;
            label1.Location                 = new Point(12, 15);
            label1.Name                     = "label1";
            label1.Text                     = "Employee";
            //
            // cboEmployee
            //
            cboEmployee.DropDownStyle       = ComboBoxStyle.DropDownList;
            cboEmployee.Location            = new Point(110, 12);
            cboEmployee.Name                = "cboEmployee";
            cboEmployee.Size                = new Size(250, 21);
            cboEmployee.TabIndex            = 0;
            //
            // label2
            //
            label2.AutoSize                 = true;
            label2.Location                 = new Point(12, 42);
            label2.Name                     = "label2";
            label2.Text                     = "Timecard No";
            //
            // txtTimecardNo
            //
            txtTimecardNo.CharacterCasing   = CharacterCasing.Upper;
            txtTimecardNo.Location          = new Point(110, 39);
            txtTimecardNo.MaxLength         = 6;
            txtTimecardNo.Name              = "txtTimecardNo";
            txtTimecardNo.Size              = new Size(100, 20);
            txtTimecardNo.TabIndex          = 1;
            //
            // chkReusable
            //
            chkReusable.AutoSize            = true;
            chkReusable.Location            = new Point(110, 65);
            chkReusable.Name                = "chkReusable";
            chkReusable.TabIndex            = 2;
            chkReusable.Text                = "Reusable";
            //
            // label3
            //
            label3.AutoSize                 = true;
            label3.Location                 = new Point(12, 94);
            label3.Name                     = "label3";
            label3.Text                     = "Period End";
            //
            // dtpPeriodEnd
            //
            dtpPeriodEnd.Format             = DateTimePickerFormat.Short;
            dtpPeriodEnd.Location           = new Point(110, 91);
            dtpPeriodEnd.Name               = "dtpPeriodEnd";
            dtpPeriodEnd.Size               = new Size(120, 20);
            dtpPeriodEnd.TabIndex           = 3;
            //
            // cmdOK
            //
            cmdOK.Location                  = new Point(204, 125);
            cmdOK.Name                      = "cmdOK";
            cmdOK.Size                      = new Size(75, 23);
            cmdOK.TabIndex                  = 4;
            cmdOK.Text                      = "OK";
            cmdOK.Click                    += new EventHandler(cmdOK_Click);
            //
            // cmdCancel
            //
            cmdCancel.DialogResult          = DialogResult.Cancel;
            cmdCancel.Location              = new Point(285, 125);
            cmdCancel.Name                  = "cmdCancel";
            cmdCancel.Size                  = new Size(75, 23);
            cmdCancel.TabIndex              = 5;
            cmdCancel.Text                  = "Cancel";
            //
            // NewTimecardForm
            //
            AcceptButton        = cmdOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode       = AutoScaleMode.Font;
            CancelButton        = cmdCancel;
            ClientSize          = new Size(372, 160);
            Controls.Add(label1);
            Controls.Add(cboEmployee);
            Controls.Add(label2);
            Controls.Add(txtTimecardNo);
            Controls.Add(chkReusable);
            Controls.Add(label3);
            Controls.Add(dtpPeriodEnd);
            Controls.Add(cmdOK);
            Controls.Add(cmdCancel);
            FormBorderStyle     = FormBorderStyle.FixedDialog;
            MaximizeBox         = false;
            MinimizeBox         = false;
            Name                = "NewTimecardForm";
            ShowInTaskbar       = false;
            StartPosition       = FormStartPosition.CenterParent;
            Text                = "New Timecard";
            Load               += new EventHandler(NewTimecardForm_Load);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
