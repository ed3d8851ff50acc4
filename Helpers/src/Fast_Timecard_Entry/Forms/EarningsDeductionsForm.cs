/*
 * The caller sets Config and EarnDeds before showing the dialog, and loading ticks each code
 * already in Config.EarningCodes. OK rebuilds that list from the ticked rows, writes the settings
 * file and only then makes the copy the live AppConfig.Config. Errors are reported: a load failure
 * closes the dialog, and a save failure leaves it open.
 */
using Fast_Timecard_Entry.Configuration;
using Helpers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Fast_Timecard_Entry.Forms
{
    /// <summary>
    /// Chooses the earnings/deductions that get a column in the entry grid.
    /// </summary>
    public class EarningsDeductionsForm : Form
    {
        #region Internal Variables

        private Label           label1;
        private CheckedListBox  clbEarnDeds;
        private Button          cmdOK;
        private Button          cmdCancel;

        #endregion

        #region Properties

        /// <summary>
        /// A copy of the configuration; it becomes AppConfig.Config only on OK.
        /// </summary>
        public AppConfig Config { get; set; }
        public List<global::Model.EarnDedModel> EarnDeds { get; set; }

        #endregion

        public EarningsDeductionsForm()
        {
            InitializeComponent();
        }

        private void EarningsDeductionsForm_Load(object sender, EventArgs e)
        {
            try
            {
                // The list follows EarnDeds, so an item's index is its code's index there.
                foreach (var earnded in EarnDeds)
                    clbEarnDeds.Items.Add(earnded.Code + " - " + earnded.Description, Config.EarningCodes.Any(ec => ec.Code == earnded.Code));
            }
            catch (Exception ex)
            {
                General.ReportErrors(ex);
                Close();
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Keeps items by position: with EarnDeds A, B, C and items 0 and 2 ticked, the
                // list becomes A, C.
                Config.EarningCodes = EarnDeds.Where((earnded, i) => clbEarnDeds.GetItemChecked(i)).ToList();
                Config.Save();
                // Publishing after Save means a failed save leaves the live configuration as it
                // was, though this copy's list has already changed.
                AppConfig.Config = Config;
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
            label1      = new Label();
            clbEarnDeds = new CheckedListBox();
            cmdOK       = new Button();
            cmdCancel   = new Button();
            SuspendLayout();
            //
            // label1
            //
            label1.AutoSize                 = true;
            label1.Location                 = new Point(12, 9);
            label1.Name                     = "label1";
            label1.Text                     = "Codes that get a column in the entry grid:";
            //
            // clbEarnDeds
            //
            clbEarnDeds.Anchor              = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            clbEarnDeds.CheckOnClick        = true;
            clbEarnDeds.IntegralHeight      = false;
            clbEarnDeds.Location            = new Point(12, 29);
            clbEarnDeds.Name                = "clbEarnDeds";
            clbEarnDeds.Size                = new Size(336, 220);
            clbEarnDeds.TabIndex            = 0;
            //
            // cmdOK
            //
            cmdOK.Anchor                    = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdOK.Location                  = new Point(192, 259);
            cmdOK.Name                      = "cmdOK";
            cmdOK.Size                      = new Size(75, 23);
            cmdOK.TabIndex                  = 1;
            cmdOK.Text                      = "OK";
            cmdOK.Click                    += new EventHandler(cmdOK_Click);
            //
            // cmdCancel
            //
            cmdCancel.Anchor                = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdCancel.DialogResult          = DialogResult.Cancel;
            cmdCancel.Location              = new Point(273, 259);
            cmdCancel.Name                  = "cmdCancel";
            cmdCancel.Size                  = new Size(75, 23);
            cmdCancel.TabIndex              = 2;
            cmdCancel.Text                  = "Cancel";
            //
            // EarningsDeductionsForm
            //
            AcceptButton        = cmdOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode       = AutoScaleMode.Font;
            CancelButton        = cmdCancel;
            ClientSize          = new Size(360, 294);
            Controls.Add(label1);
            Controls.Add(clbEarnDeds);
            Controls.Add(cmdOK);
            Controls.Add(cmdCancel);
            MaximizeBox         = false;
            MinimizeBox         = false;
            Name                = "EarningsDeductionsForm";
            ShowInTaskbar       = false;
            StartPosition       = FormStartPosition.CenterParent;
            Text                = "Earnings/Deductions";
            Load               += new EventHandler(EarningsDeductionsForm_Load);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
