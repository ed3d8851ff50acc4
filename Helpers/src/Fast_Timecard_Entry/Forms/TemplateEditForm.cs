/*
 * Binds each header field of Template to its control on open and copies the template's lines into
 * an unbound grid whose code column offers the codes of General.earndeds. OK commits the grid
 * edit, rebuilds Template.Details from the rows and closes with DialogResult.OK. A load failure is
 * reported and closes the form.
 */
using Fast_Timecard_Entry.Model;
using Helpers;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Fast_Timecard_Entry.Forms
{
    /// <summary>
    /// Edits one template in place; callers pass a copy and keep it only on OK.
    /// </summary>
    public class TemplateEditForm : Form
    {
        #region Internal Variables

        private Button cmdOK;
        private Button cmdCancel;
        private TextBox txtCode;
        private TextBox txtDescription;
        private ComboBox cboSelectionType;
        private TextBox txtEmployeeFrom;
        private TextBox txtEmployeeTo;
        private ComboBox cboSelectionList;
        private TextBox txtTimecardNo;
        private TextBox txtTimecardDescription;
        private DataGridView dgv;
        private DataGridViewComboBoxColumn colCode;
        private DataGridViewTextBoxColumn colValue;

        #endregion

        #region Properties

        public AutoGenerationTemplate Template { get; set; }

        #endregion

        #region Main Form Method

        public TemplateEditForm()
        {
            InitializeComponent();
        }

        private void TemplateEditForm_Load(object sender, EventArgs e)
        {
            try
            {
                txtCode.Bind(Template, "Code");
                txtDescription.Bind(Template, "Description");
                cboSelectionType.InitFromEnumAndBind(typeof(EmployeeSelectionTypeEnum), Template, "EmployeeSelectionType");
                txtEmployeeFrom.Bind(Template, "EmployeeCodeFrom");
                txtEmployeeTo.Bind(Template, "EmployeeCodeTo");
                cboSelectionList.DataSource = General.EmployeeSelections;
                cboSelectionList.DisplayMember = "Code";
                // Unselected first, so that choosing the first list changes the text.
                cboSelectionList.SelectedIndex = -1;
                cboSelectionList.Bind(Template, "EmployeeSelectionListCode");
                txtTimecardNo.Bind(Template, "TimecardNo");
                txtTimecardDescription.Bind(Template, "TimecardDescription");
                // The lines are not bound: Mono's grid fails on rows the user adds to a bound list.
                colCode.Items.AddRange(General.earndeds.Select(ed => (object)ed.Code).ToArray());
                // Each line becomes one row, code then value, in the order Details holds them.
                foreach (var detail in Template.Details)
                    dgv.Rows.Add(detail.Code, detail.Value);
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
            dgv.EndEdit();
            // Cells[0] is the code column and Cells[1] the value. Rows with no code are dropped,
            // as is the grid's new row, and a value never entered is null and becomes 0 through
            // Convert.ToDecimal.
            Template.Details = dgv.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow && r.Cells[0].Value != null)
                .Select(r => new AutoGenerationEarnDed { Code = (string)r.Cells[0].Value, Value = Convert.ToDecimal(r.Cells[1].Value) }).ToList();
            // Cancel never reaches the assignment above, so the template keeps its earlier lines.
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion

        #region Designer

        /// <summary>
        /// Places a label 3 pixels below the given top so its text lines up with the field at that
        /// height. It returns the label so the caller can shift it, as with the To label.
        /// </summary>
        private Label AddLabel(string text, int y)
        {
            Label label = new Label { AutoSize = true, Location = new Point(12, y + 3), Text = text };
            Controls.Add(label);
            return label;
        }

        private void InitializeComponent()
        {
            cmdOK                   = new Button();
            cmdCancel               = new Button();
            txtCode                 = new TextBox();
            txtDescription          = new TextBox();
            cboSelectionType        = new ComboBox();
            txtEmployeeFrom         = new TextBox();
            txtEmployeeTo           = new TextBox();
            cboSelectionList        = new ComboBox();
            txtTimecardNo           = new TextBox();
            txtTimecardDescription  = new TextBox();
            dgv                     = new DataGridView();
            colCode                 = new DataGridViewComboBoxColumn();
            colValue                = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)dgv).BeginInit();
            SuspendLayout();
            //
            // fields
            //
            txtCode.Name                        = "txtCode";
            txtCode.Location                    = new Point(136, 12);
            txtCode.Size                        = new Size(100, 20);
            txtDescription.Name                 = "txtDescription";
            txtDescription.Location             = new Point(136, 38);
            txtDescription.Size                 = new Size(312, 20);
            cboSelectionType.DropDownStyle      = ComboBoxStyle.DropDownList;
            cboSelectionType.Name               = "cboSelectionType";
            cboSelectionType.Location           = new Point(136, 64);
            cboSelectionType.Size               = new Size(150, 21);
            txtEmployeeFrom.Name                = "txtEmployeeFrom";
            txtEmployeeFrom.Location            = new Point(136, 91);
            txtEmployeeFrom.Size                = new Size(100, 20);
            txtEmployeeTo.Name                  = "txtEmployeeTo";
            txtEmployeeTo.Location              = new Point(276, 91);
            txtEmployeeTo.Size                  = new Size(100, 20);
            cboSelectionList.Name               = "cboSelectionList";
            cboSelectionList.Location           = new Point(136, 117);
            cboSelectionList.Size               = new Size(150, 21);
            txtTimecardNo.Name                  = "txtTimecardNo";
            txtTimecardNo.Location              = new Point(136, 144);
            txtTimecardNo.Size                  = new Size(100, 20);
            txtTimecardDescription.Name         = "txtTimecardDescription";
            txtTimecardDescription.Location     = new Point(136, 170);
            txtTimecardDescription.Size         = new Size(312, 20);
            //
            // dgv
            //
            colCode.HeaderText                  = "Earning/Deduction";
            colCode.Width                       = 150;
            colValue.ValueType                  = typeof(decimal);
            colValue.HeaderText                 = "Value";
            colValue.Width                      = 100;
            colValue.DefaultCellStyle           = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleRight, Format = "#,##0.00" };
            dgv.Columns.AddRange(new DataGridViewColumn[] { colCode, colValue });
            dgv.Anchor                          = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgv.Name                            = "dgv";
            dgv.Location                        = new Point(12, 198);
            dgv.Size                            = new Size(436, 150);
            //
            // cmdOK
            //
            cmdOK.Anchor                        = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdOK.Name                          = "cmdOK";
            cmdOK.Location                      = new Point(292, 358);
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
            cmdCancel.Location                  = new Point(373, 358);
            cmdCancel.Size                      = new Size(75, 23);
            cmdCancel.Text                      = "Cancel";
            cmdCancel.UseVisualStyleBackColor   = true;
            //
            // TemplateEditForm
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode       = AutoScaleMode.Font;
            ClientSize          = new Size(460, 393);
            AddLabel("Code", 12);
            AddLabel("Description", 38);
            AddLabel("Employee Selection", 64);
            AddLabel("Employee From", 91);
            AddLabel("To", 91).Left = 248;
            AddLabel("Selection List", 117);
            AddLabel("Timecard No", 144);
            AddLabel("Timecard Description", 170);
            Controls.AddRange(new Control[] { txtCode, txtDescription, cboSelectionType, txtEmployeeFrom, txtEmployeeTo,
                cboSelectionList, txtTimecardNo, txtTimecardDescription, dgv, cmdOK, cmdCancel });
            CancelButton        = cmdCancel;
            MinimizeBox         = false;
            MaximizeBox         = false;
            Name                = "TemplateEditForm";
            ShowInTaskbar       = false;
            StartPosition       = FormStartPosition.CenterParent;
            Text                = "Timecard Template";
            Load               += new EventHandler(TemplateEditForm_Load);
            ((ISupportInitialize)dgv).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
