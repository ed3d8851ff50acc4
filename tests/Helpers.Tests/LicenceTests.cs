/*
 * Checks the licence flow around MainForm: the evaluation licence written on first start, saving
 * and reloading a licence file, and the licence dialog. The constructor and Dispose delete
 * License.xml beside the program, so each test starts and ends without one. Field reads MainForm's
 * private controls by name through reflection. AssertWorkDisabled uses it to confirm that an
 * invalid licence leaves the work buttons disabled and both status labels at Unknown.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Main;
using Xunit;

namespace Helpers.Tests
{
    public class LicenceTests : IDisposable
    {
        /// <summary>
        /// The licence file sits in the folder of the assembly that holds LicenseConfig.
        /// </summary>
        static readonly string LicenseFile = Path.Combine(Path.GetDirectoryName(typeof(LicenseConfig).Assembly.Location), "License.xml");

        public LicenceTests() => File.Delete(LicenseFile);
        public void Dispose() => File.Delete(LicenseFile);

        static T Field<T>(MainForm form, string name) => (T)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        static void AssertWorkDisabled(MainForm form)
        {
            foreach (var button in new[] { "cmdLoad", "cmdSave", "cmdNewTimecard", "cmdDistribute" })
                Assert.False(Field<Button>(form, button).Enabled, button);
            Assert.Equal("Unknown", Field<ToolStripStatusLabel>(form, "toolStripLicensedTo").Text);
            Assert.Equal("Unknown", Field<ToolStripStatusLabel>(form, "toolStripExpirationDate").Text);
        }

        [Fact]
        public void FirstStartWritesAnEvaluationLicenceThatLeavesTheWorkDisabled()
        {
            using (var d = MainFormDriver.Start())
            {
                // Load is run by hand because the driver detaches it from the form. With no file
                // present, it writes an evaluation licence that expires 30 days from today and has
                // an activation code that fails.
                d.Click("frmMain_Load");

                Assert.Equal("SAMPLE - Fast Timecard Entry", d.Form.Text);
                Assert.True(LicenseConfig.LicenseFileExists());
                Assert.Equal(DateTime.Today.AddDays(30), LicenseConfig.LoadLicense().ExpirationDate);
                Assert.Equal(30, LicenseConfig.EvaluationDaysLeft());
                Assert.False(LicenseConfig.IsActivationCodeValid());
                Assert.False(LicenseConfig.IsLicenseValid());
                Assert.Contains("Activation Code is invalid", d.Log);
                AssertWorkDisabled(d.Form);
            }
        }

        [Fact]
        public void SavedLicenceKeepsItsValuesAndExpires()
        {
            // A licence that expired yesterday is saved and reloaded. Every field must survive the
            // round trip, and days left comes out negative.
            LicenseConfig.License = new LicenseConfig { Version = "1.0.0.0", LicensedTo = "Company A", SerialNo = "S-1", ExpirationDate = DateTime.Today.AddDays(-1), ActivationCode = "0123ABC" };
            LicenseConfig.License.Save();

            var loaded = LicenseConfig.LoadLicense();
            Assert.Equal(new object[] { "1.0.0.0", "Company A", "S-1", DateTime.Today.AddDays(-1), "0123ABC" },
                new object[] { loaded.Version, loaded.LicensedTo, loaded.SerialNo, loaded.ExpirationDate, loaded.ActivationCode });
            Assert.Equal(-1, LicenseConfig.EvaluationDaysLeft());
            Assert.False(LicenseConfig.IsLicenseValid());
        }

        [Fact]
        public void LicenseDialogSavesWhatIsTypedAndTheWindowRechecksIt()
        {
            using (var d = MainFormDriver.Start())
            {
                // An evaluation licence is set up first so that the dialog has a licence to edit.
                LicenseConfig.InitEvaluationLicense();
                d.Click("mnuSettingsLicense_Click", f =>
                {
                    MainFormDriver.Find<TextBox>(f, "txtLicensedTo").Text = "Typed Company";
                    MainFormDriver.Find<TextBox>(f, "txtActivationCode").Text = "WRONG";
                    MainFormDriver.Press(f, "OKButton");
                });

                // Pressing OK stores the typed values in memory and in the file. The window then
                // rechecks the wrong code, logs the error and keeps the work disabled.
                Assert.Equal("Typed Company", LicenseConfig.License.LicensedTo);
                Assert.Equal("WRONG", LicenseConfig.LoadLicense().ActivationCode);
                Assert.Equal("Typed Company", LicenseConfig.LoadLicense().LicensedTo);
                Assert.Contains("License information is not correct.", d.Log);
                AssertWorkDisabled(d.Form);
            }
        }
    }
}
