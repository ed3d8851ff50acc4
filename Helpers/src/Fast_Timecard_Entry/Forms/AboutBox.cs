/*
 * Fills the title and version labels from the running assembly's metadata after the designer
 * layout. OK is both the accept and the cancel button, so Enter and Escape each close it with
 * DialogResult.OK.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Fast_Timecard_Entry.Forms
{
    /// <summary>
    /// Shows the program's title and version, as its assembly states them.
    /// </summary>
    public class AboutBox : Form
    {
        #region Internal Variables

        private Label   lblTitle;
        private Label   lblVersion;
        private Button  cmdOK;

        #endregion

        public AboutBox()
        {
            InitializeComponent();

            var assembly = Assembly.GetExecutingAssembly();
            lblTitle.Text = assembly.GetCustomAttribute<AssemblyTitleAttribute>().Title;
            lblVersion.Text = "Version " + assembly.GetName().Version;
            // The caption reuses the label's text, so it must come after the title is set.
            Text = "About " + lblTitle.Text;
        }

        #region Designer

        private void InitializeComponent()
        {
            lblTitle    = new Label();
            lblVersion  = new Label();
            cmdOK       = new Button();
            SuspendLayout();
            //
            // lblTitle
            //
            lblTitle.Font                   = new Font(Font.FontFamily, 12F, FontStyle.Bold);
            lblTitle.Location               = new Point(12, 15);
            lblTitle.Name                   = "lblTitle";
            lblTitle.Size                   = new Size(276, 24);
            //
            // lblVersion
            //
            lblVersion.Location             = new Point(12, 48);
            lblVersion.Name                 = "lblVersion";
            lblVersion.Size                 = new Size(276, 20);
            //
            // cmdOK
            //
            cmdOK.DialogResult              = DialogResult.OK;
            cmdOK.Location                  = new Point(213, 80);
            cmdOK.Name                      = "cmdOK";
            cmdOK.Size                      = new Size(75, 23);
            cmdOK.TabIndex                  = 0;
            cmdOK.Text                      = "OK";
            //
            // AboutBox
            //
            AcceptButton        = cmdOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode       = AutoScaleMode.Font;
            CancelButton        = cmdOK;
            ClientSize          = new Size(300, 115);
            Controls.Add(lblTitle);
            Controls.Add(lblVersion);
            Controls.Add(cmdOK);
            FormBorderStyle     = FormBorderStyle.FixedDialog;
            MaximizeBox         = false;
            MinimizeBox         = false;
            Name                = "AboutBox";
            ShowInTaskbar       = false;
            StartPosition       = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }

        #endregion
    }
}
