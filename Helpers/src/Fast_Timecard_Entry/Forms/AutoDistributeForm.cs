/*
 * Lists in a drop-down only the codes of General.earndeds that also appear in
 * AppConfig.Config.EarningCodes, so the configuration must be loaded before the dialog opens. OK
 * copies the chosen code and amount into EarnDed and Amount for the caller, who should read them
 * only after DialogResult.OK. On Cancel they stay null and zero.
 */
using Fast_Timecard_Entry.Configuration;
using Helpers;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Fast_Timecard_Entry.Forms
{
    /// <summary>
    /// Asks for the amount to spread over the timecards and the code that receives it.
    /// </summary>
    public class AutoDistributeForm : Form
    {
        #region Internal Variables

        private Label           label1;
        private ComboBox        cboEarnDed;
        private Label           label2;
        private NumericUpDown   numAmount;
        private Button          cmdOK;
        private Button          cmdCancel;

        #endregion

        #region Properties

        public string EarnDed { get; private set; }
        /// <summary>
        /// Hours for hourly codes, an amount otherwise.
        /// </summary>
        public decimal Amount { get; private set; }

        #endregion

        public AutoDistributeForm()
        {
            InitializeComponent();
        }

        private void AutoDistributeForm_Load(object sender, EventArgs e)
        {
            // Only the codes that have a grid column can be chosen.
            foreach (var earnded in General.earndeds.Where(ed => AppConfig.Config.EarningCodes.Any(ec => ec.Code == ed.Code)))
                cboEarnDed.Items.Add(earnded.Code);
            // With no matching codes nothing is selected, and OK then sets EarnDed to null.
            if (cboEarnDed.Items.Count > 0) cboEarnDed.SelectedIndex = 0;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            EarnDed = (string)cboEarnDed.SelectedItem;
            // The spinner allows 0 to 999999999 with two decimals.
            Amount = numAmount.Value;
            DialogResult = DialogResult.OK;

            Close();
        }

        #region Designer

        private void InitializeComponent()
        {
            label1      = new Label();
            cboEarnDed  = new ComboBox();
            label2      = new Label();
            numAmount   = new NumericUpDown();
            cmdOK       = new Button();
            cmdCancel   = new Button();
            ((System.ComponentModel.ISupportInitialize)numAmount).BeginInit();
            SuspendLayout();
            //
            // label1
            //
            label1.AutoSize                 = true;
            label1.Location                 = new Point(12, 15);
            label1.Name                     = "label1";
            label1.Text                     = "Earning/Deduction";
            //
            // cboEarnDed
            //
            cboEarnDed.DropDownStyle        = ComboBoxStyle.DropDownList;
            cboEarnDed.Location             = new Point(130, 12);
            cboEarnDed.Name                 = "cboEarnDed";
            cboEarnDed.Size                 = new Size(120, 21);
            cboEarnDed.TabIndex             = 0;
            //
            // label2
            //
            label2.AutoSize                 = true;
            label2.Location                 = new Point(12, 42);
            label2.Name                     = "label2";
            label2.Text                     = "Amount / Hours";
            //
            // numAmount
            //
            numAmount.DecimalPlaces         = 2;
            numAmount.Location              = new Point(130, 39);
            numAmount.Maximum               = 999999999;
            numAmount.Name                  = "numAmount";
            numAmount.Size                  = new Size(120, 20);
            numAmount.TabIndex              = 1;
            //
            // cmdOK
            //
            cmdOK.Location                  = new Point(94, 75);
            cmdOK.Name                      = "cmdOK";
            cmdOK.Size                      = new Size(75, 23);
            cmdOK.TabIndex                  = 2;
            cmdOK.Text                      = "OK";
            cmdOK.Click                    += new EventHandler(cmdOK_Click);
            //
            // cmdCancel
            //
            cmdCancel.DialogResult          = DialogResult.Cancel;
            cmdCancel.Location              = new Point(175, 75);
            cmdCancel.Name                  = "cmdCancel";
            cmdCancel.Size                  = new Size(75, 23);
            cmdCancel.TabIndex              = 3;
            cmdCancel.Text                  = "Cancel";
            //
            // AutoDistributeForm
            //
            AcceptButton        = cmdOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode       = AutoScaleMode.Font;
            CancelButton        = cmdCancel;
            ClientSize          = new Size(262, 110);
            Controls.Add(label1);
            Controls.Add(cboEarnDed);
            Controls.Add(label2);
            Controls.Add(numAmount);
            Controls.Add(cmdOK);
            Controls.Add(cmdCancel);
            FormBorderStyle     = FormBorderStyle.FixedDialog;
            MaximizeBox         = false;
            MinimizeBox         = false;
            Name                = "AutoDistributeForm";
            ShowInTaskbar       = false;
            StartPosition       = FormStartPosition.CenterParent;
            Text                = "Auto Distribute Amount";
            Load               += new EventHandler(AutoDistributeForm_Load);
            ((System.ComponentModel.ISupportInitialize)numAmount).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
