/*
 * Dialog for editing a LicenseConfig. The caller sets License before showing the form, and on Load
 * each box is bound two-way to one of its properties. OK makes the edited object the static
 * LicenseConfig.License, saves it and closes with DialogResult.OK; Cancel closes with
 * DialogResult.Cancel. Errors go to General.ReportErrors, and a failure while binding also closes
 * the form.
 */
using ActivationCodeLibrary;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Helpers
{
    public class LicenseForm : Form
    {
    #region Internal Variables

#pragma warning disable 0649
      private Button    OKButton;
      private Button    CancelButton;
      private TextBox   txtVersion;
      private Label     label1;
      private TextBox   txtLicensedTo;
      private Label     label2;
      private Label     label3;
      private TextBox   txtSerialNo;
      private Label     label4;
      private DateTimePicker dtpExpirationDate;
      private Label     label5;
      private TextBox   txtActivationCode;
    #pragma warning restore 0649

      private IContainer components = null;

    #endregion

    #region Properties

    /// <summary>
    /// Must be set before the form loads. The bindings write straight into this object, so edits
    /// remain in it even when the dialog is cancelled.
    /// </summary>
    public LicenseConfig License { get; set; }

    #endregion

    #region Main Form Method

    public LicenseForm()
    {
      InitializeComponent();
    }

    private void frmSettings_Load(object sender, EventArgs e)
    {
        try
        {
            // Version is bound like the other boxes, so the user can edit it too.
            txtVersion.DataBindings.Add("Text", License, "Version", false, DataSourceUpdateMode.OnPropertyChanged);
            txtLicensedTo.DataBindings.Add("Text", License, "LicensedTo", false, DataSourceUpdateMode.OnPropertyChanged);
            txtSerialNo.DataBindings.Add("Text", License, "SerialNo", false, DataSourceUpdateMode.OnPropertyChanged);
            dtpExpirationDate.DataBindings.Add("Value", License, "ExpirationDate", false, DataSourceUpdateMode.OnPropertyChanged);
            txtActivationCode.DataBindings.Add("Text", License, "ActivationCode", false, DataSourceUpdateMode.OnPropertyChanged);
        }
        catch (Exception ex)
        {
            General.ReportErrors(ex);
            Close();
        }
    }

    #endregion

    #region Button methods

    private void OKButton_Click(object sender, EventArgs e)
    {
        try
        {
            // The static instance is replaced before Save, so Save runs on the edited object.
            LicenseConfig.License       = License;
            LicenseConfig.License.Save();
            DialogResult                = DialogResult.OK;

            Close();
        }
        catch (Exception ex)
        {
            // On failure the form stays open and DialogResult is left unset, so the user can
            // correct the values and retry.
            General.ReportErrors(ex);
        }
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
      // The designer also gives this button DialogResult.Cancel, so the dialog result would be
      // Cancel even without this line.
      DialogResult = DialogResult.Cancel;

      Close();
    }

    #endregion

    #region Designer

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds and places the controls. AcceptButton makes Enter trigger OK, and Load is wired to
    /// the binding setup.
    /// </summary>
    private void InitializeComponent()
    {
        OKButton            = new Button();
        CancelButton        = new Button();
        txtVersion          = new TextBox();
        label1              = new Label();
        txtLicensedTo       = new TextBox();
        label2              = new Label();
        label3              = new Label();
        txtSerialNo         = new TextBox();
        label4              = new Label();
        dtpExpirationDate   = new DateTimePicker();
        label5              = new Label();
        txtActivationCode   = new TextBox();
        SuspendLayout();
        //
        // OKButton
        //
        OKButton.Anchor                     = AnchorStyles.Bottom | AnchorStyles.Right;
        OKButton.Location                   = new Point(423, 158);
        OKButton.Name                       = "OKButton";
        OKButton.Size                       = new Size(75, 23);
        OKButton.TabIndex                   = 5;
        OKButton.Text                       = "OK";
        OKButton.UseVisualStyleBackColor    = true;
        OKButton.Click                     += new EventHandler(OKButton_Click);
        //
        // CancelButton
        //
        CancelButton.Anchor                 = AnchorStyles.Bottom | AnchorStyles.Right;
        CancelButton.DialogResult           = DialogResult.Cancel;
        CancelButton.Location               = new Point(504, 158);
        CancelButton.Name                   = "CancelButton";
        CancelButton.Size                   = new Size(75, 23);
        CancelButton.TabIndex               = 6;
        CancelButton.Text                   = "Cancel";
        CancelButton.UseVisualStyleBackColor = true;
        CancelButton.Click                 += new EventHandler(CancelButton_Click);
        //
        // txtVersion
        //
        txtVersion.Location                 = new Point(136, 12);
        txtVersion.Name                     = "txtVersion";
        txtVersion.Size                     = new Size(100, 20);
        txtVersion.TabIndex                 = 7;
        //
        // label1
        //
        label1.AutoSize                     = true;
        label1.Location                     = new Point(12, 15);
        label1.Name                         = "label1";
        label1.Size                         = new Size(42, 13);
        label1.TabIndex                     = 8;
        label1.Text                         = "Version";
        //
        // txtLicensedTo
        //
        txtLicensedTo.Location              = new Point(136, 38);
        txtLicensedTo.Name                  = "txtLicensedTo";
        txtLicensedTo.Size                  = new Size(443, 20);
        txtLicensedTo.TabIndex              = 9;
        //
        // label2
        //
        label2.AutoSize                     = true;
        label2.Location                     = new Point(12, 41);
        label2.Name                         = "label2";
        label2.Size                         = new Size(66, 13);
        label2.TabIndex                     = 10;
        label2.Text                         = "Licensed To";
        //
        // label3
        //
        label3.AutoSize                     = true;
        label3.Location                     = new Point(12, 67);
        label3.Name                         = "label3";
        label3.Size                         = new Size(50, 13);
        label3.TabIndex                     = 12;
        label3.Text                         = "Serial No";
        //
        // txtSerialNo
        //
        txtSerialNo.Location                = new Point(136, 64);
        txtSerialNo.Name                    = "txtSerialNo";
        txtSerialNo.Size                    = new Size(443, 20);
        txtSerialNo.TabIndex                = 11;
        //
        // label4
        //
        label4.AutoSize                     = true;
        label4.Location                     = new Point(12, 93);
        label4.Name                         = "label4";
        label4.Size                         = new Size(79, 13);
        label4.TabIndex                     = 14;
        label4.Text                         = "Expiration Date";
        //
        // dtpExpirationDate
        //
        dtpExpirationDate.Format            = DateTimePickerFormat.Short;
        dtpExpirationDate.Location          = new Point(136, 90);
        dtpExpirationDate.Name              = "dtpExpirationDate";
        dtpExpirationDate.Size              = new Size(143, 20);
        dtpExpirationDate.TabIndex          = 15;
        //
        // label5
        //
        label5.AutoSize                     = true;
        label5.Location                     = new Point(12, 119);
        label5.Name                         = "label5";
        label5.Size                         = new Size(82, 13);
        label5.TabIndex                     = 17;
        label5.Text                         = "Activation Code";
        //
        // txtActivationCode
        //
        txtActivationCode.Location          = new Point(136, 116);
        txtActivationCode.Name              = "txtActivationCode";
        txtActivationCode.Size              = new Size(443, 20);
        txtActivationCode.TabIndex          = 16;
        //
        // LicenseForm
        //
        AcceptButton        = OKButton;
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode       = AutoScaleMode.Font;
        ClientSize          = new Size(591, 193);
        Controls.Add(label5);
        Controls.Add(txtActivationCode);
        Controls.Add(dtpExpirationDate);
        Controls.Add(label4);
        Controls.Add(label3);
        Controls.Add(txtSerialNo);
        Controls.Add(label2);
        Controls.Add(txtLicensedTo);
        Controls.Add(label1);
        Controls.Add(txtVersion);
        Controls.Add(CancelButton);
        Controls.Add(OKButton);
        FormBorderStyle     = FormBorderStyle.FixedDialog;
        MaximizeBox         = false;
        MinimizeBox         = false;
        Name                = "LicenseForm";
        ShowInTaskbar       = false;
        StartPosition       = FormStartPosition.CenterParent;
        Text                = "License";
        Load               += new EventHandler(frmSettings_Load);
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    }
}
