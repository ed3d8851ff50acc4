/*
 * Shows the saved templates in a read-only grid and lets the user add, edit and delete them
 * through TemplateEditForm. Load reads the stored templates, binds the grid, and then awaits the
 * company's employee selection lists, which it puts into General. Every change is made on the
 * shared AutoGenerationTemplates.Templates list, which is then saved, and the grid is bound to it
 * again. Any exception in a handler goes to General.ReportErrors and does not escape.
 */
using Fast_Timecard_Entry.Configuration;
using Fast_Timecard_Entry.Model;
using Helpers;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Fast_Timecard_Entry.Forms
{
    /// <summary>
    /// Lists the templates of the signed-on company; every change is saved at once.
    /// </summary>
    public class TemplatesList : Form
    {
        #region Internal Variables

        private Button cmdAdd;
        private Button cmdEdit;
        private Button cmdDelete;
        private Button cmdClose;
        private DataGridView dgv;

        #endregion

        #region Main Form Method

        public TemplatesList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The handler is async void so it can await the database call, and the try block also
        /// catches exceptions raised after the await, because the awaited task rethrows them at
        /// that point.
        /// </summary>
        private async void TemplatesList_Load(object sender, EventArgs e)
        {
            try
            {
                AutoGenerationTemplates.Load();
                dgv.Bind(AutoGenerationTemplates.Templates);

                // The editor offers the company's employee selection lists.
                using (var processing = new Processing(General.Accpac))
                {
                    General.EmployeeSelections = await processing.LoadEmployeeSelectionsAsync();
                }
            }
            catch (Exception ex)
            {
                General.ReportErrors(ex);
            }
        }

        /// <summary>
        /// Save sorts into a new list, so the grid is bound again afterwards.
        /// </summary>
        private void SaveTemplates()
        {
            AutoGenerationTemplates.Save();
            dgv.Bind(AutoGenerationTemplates.Templates);
        }

        /// <summary>
        /// This is null when the grid has no current row, for example when the list is empty, and
        /// the Edit and Delete handlers then return without doing anything.
        /// </summary>
        private AutoGenerationTemplate CurrentTemplate
        {
            get { return dgv.CurrentRow?.DataBoundItem as AutoGenerationTemplate; }
        }

        #endregion

        #region Button methods

        private void cmdAdd_Click(object sender, EventArgs e)
        {
            try
            {
                var template = new AutoGenerationTemplate();
                using (var frm = new TemplateEditForm { Template = template })
                {
                    // On Cancel the new template is never added to the list, so a cancelled dialog
                    // leaves nothing behind and nothing is saved.
                    if (frm.ShowDialog(this) != DialogResult.OK) return;
                }
                AutoGenerationTemplates.Templates.Add(template);
                SaveTemplates();
            }
            catch (Exception ex)
            {
                General.ReportErrors(ex);
            }
        }

        /// <summary>
        /// The editor works on a copy, which replaces the template's fields only on OK.
        /// </summary>
        private void cmdEdit_Click(object sender, EventArgs e)
        {
            try
            {
                var template = CurrentTemplate;
                if (template == null) return;
                var copy = template.Clone();
                using (var frm = new TemplateEditForm { Template = copy })
                {
                    if (frm.ShowDialog(this) != DialogResult.OK) return;
                }
                // Copying the fields back keeps the object that is already in the list, so no list
                // slot has to be replaced before saving.
                template.AssignFrom(copy);
                SaveTemplates();
            }
            catch (Exception ex)
            {
                General.ReportErrors(ex);
            }
        }

        private void cmdDelete_Click(object sender, EventArgs e)
        {
            try
            {
                var template = CurrentTemplate;
                if (template == null) return;
                // The template is removed and saved without asking the user to confirm.
                AutoGenerationTemplates.Templates.Remove(template);
                SaveTemplates();
            }
            catch (Exception ex)
            {
                General.ReportErrors(ex);
            }
        }

        #endregion

        #region Designer

        /// <summary>
        /// The columns bind to the Code and Description properties by name. Because the grid is
        /// read-only with single full-row selection, CurrentRow is the one template that Edit and
        /// Delete act on. cmdClose has no Click handler: its Cancel result, together with
        /// CancelButton, closes the form, so Esc closes it too.
        /// </summary>
        private void InitializeComponent()
        {
            cmdAdd          = new Button();
            cmdEdit         = new Button();
            cmdDelete       = new Button();
            cmdClose        = new Button();
            dgv             = new DataGridView();
            ((ISupportInitialize)dgv).BeginInit();
            SuspendLayout();
            //
            // dgv
            //
            dgv.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Code", HeaderText = "Code", Width = 100 });
            dgv.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Description", HeaderText = "Description", Width = 250 });
            dgv.AllowUserToAddRows              = false;
            dgv.AllowUserToDeleteRows           = false;
            dgv.ReadOnly                        = true;
            dgv.MultiSelect                     = false;
            dgv.SelectionMode                   = DataGridViewSelectionMode.FullRowSelect;
            dgv.Anchor                          = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgv.Name                            = "dgv";
            dgv.Location                        = new Point(12, 12);
            dgv.Size                            = new Size(400, 240);
            //
            // cmdAdd
            //
            cmdAdd.Anchor                       = AnchorStyles.Top | AnchorStyles.Right;
            cmdAdd.Name                         = "cmdAdd";
            cmdAdd.Location                     = new Point(422, 12);
            cmdAdd.Size                         = new Size(75, 23);
            cmdAdd.Text                         = "&Add...";
            cmdAdd.UseVisualStyleBackColor      = true;
            cmdAdd.Click                       += new EventHandler(cmdAdd_Click);
            //
            // cmdEdit
            //
            cmdEdit.Anchor                      = AnchorStyles.Top | AnchorStyles.Right;
            cmdEdit.Name                        = "cmdEdit";
            cmdEdit.Location                    = new Point(422, 41);
            cmdEdit.Size                        = new Size(75, 23);
            cmdEdit.Text                        = "&Edit...";
            cmdEdit.UseVisualStyleBackColor     = true;
            cmdEdit.Click                      += new EventHandler(cmdEdit_Click);
            //
            // cmdDelete
            //
            cmdDelete.Anchor                    = AnchorStyles.Top | AnchorStyles.Right;
            cmdDelete.Name                      = "cmdDelete";
            cmdDelete.Location                  = new Point(422, 70);
            cmdDelete.Size                      = new Size(75, 23);
            cmdDelete.Text                      = "&Delete";
            cmdDelete.UseVisualStyleBackColor   = true;
            cmdDelete.Click                    += new EventHandler(cmdDelete_Click);
            //
            // cmdClose
            //
            cmdClose.Anchor                     = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdClose.DialogResult               = DialogResult.Cancel;
            cmdClose.Name                       = "cmdClose";
            cmdClose.Location                   = new Point(422, 229);
            cmdClose.Size                       = new Size(75, 23);
            cmdClose.Text                       = "Close";
            cmdClose.UseVisualStyleBackColor    = true;
            //
            // TemplatesList
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode       = AutoScaleMode.Font;
            ClientSize          = new Size(509, 264);
            Controls.AddRange(new Control[] { dgv, cmdAdd, cmdEdit, cmdDelete, cmdClose });
            CancelButton        = cmdClose;
            MinimizeBox         = false;
            MaximizeBox         = false;
            Name                = "TemplatesList";
            ShowInTaskbar       = false;
            StartPosition       = FormStartPosition.CenterParent;
            Text                = "Timecard Templates";
            Load               += new EventHandler(TemplatesList_Load);
            ((ISupportInitialize)dgv).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
