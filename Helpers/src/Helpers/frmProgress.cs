/*
 * A small fixed dialog with no control box that shows a bold title and a status line, and that
 * refuses to close while KeepOpen is set.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Helpers
{
    /// <summary>
    /// The modeless window that Progress shows while work runs.
    /// </summary>
    public class frmProgress : Form
    {
        #region Internal Variables

        private Label lblTitle;
        private Label lblStatus;

        #endregion

        #region Properties

        public string Title { get { return lblTitle.Text; } set { lblTitle.Text = value; } }
        public string Status { get { return lblStatus.Text; } set { lblStatus.Text = value; } }
        public string WindowCaption { get { return Text; } set { Text = value; } }
        /// <summary>
        /// While set, the user cannot close the window.
        /// </summary>
        public bool KeepOpen { get; set; }

        #endregion

        public frmProgress()
        {
            InitializeComponent();
        }

        private void frmProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Calls to Close() from code also raise FormClosing, so KeepOpen must be cleared
            // before the window can be closed at all.
            e.Cancel = KeepOpen;
        }

        #region Designer

        private void InitializeComponent()
        {
            lblTitle    = new Label();
            lblStatus   = new Label();
            SuspendLayout();
            //
            // lblTitle
            //
            lblTitle.Font       = new Font(Font, FontStyle.Bold);
            lblTitle.Location   = new Point(12, 12);
            lblTitle.Name       = "lblTitle";
            lblTitle.Size       = new Size(376, 20);
            //
            // lblStatus
            //
            lblStatus.Location  = new Point(12, 40);
            lblStatus.Name      = "lblStatus";
            lblStatus.Size      = new Size(376, 40);
            //
            // frmProgress
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode       = AutoScaleMode.Font;
            ClientSize          = new Size(400, 92);
            ControlBox          = false;
            Controls.Add(lblStatus);
            Controls.Add(lblTitle);
            FormBorderStyle     = FormBorderStyle.FixedDialog;
            Name                = "frmProgress";
            ShowInTaskbar       = false;
            StartPosition       = FormStartPosition.CenterParent;
            Text                = "Please wait";
            FormClosing        += new FormClosingEventHandler(frmProgress_FormClosing);
            ResumeLayout(false);
        }

        #endregion
    }
}
