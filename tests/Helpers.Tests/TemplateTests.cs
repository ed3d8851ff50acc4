/*
 * Drives the program's template screens through MainFormDriver, then checks the templates file
 * they write and the timecards generated from it. The first test adds a template in the editor,
 * checks that a cancelled edit leaves the stored copy unchanged, and then deletes it. It reloads
 * AutoGenerationTemplates from disk after each step. The second test writes templates directly
 * with AutoGenerationTemplates.Save, runs the generate dialog and reads the saved timecards back
 * through a timecard controller. Dispose removes the sample company's templates file, so each test
 * starts with no templates.
 */
using Fast_Timecard_Entry.Configuration;
using Fast_Timecard_Entry.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Helpers.Tests
{
    /// <summary>
    /// Timecard templates: kept per company beside the program, and generating timecards from them.
    /// </summary>
    public class TemplateTests : IDisposable
    {
        static T Find<T>(Form dialog, string name) where T : Control => MainFormDriver.Find<T>(dialog, name);

        public void Dispose()
        {
            // The file sits in the folder of the assembly that defines AutoGenerationTemplates and
            // carries the company ID in its name; File.Delete does nothing if the file is already
            // gone.
            File.Delete(Path.Combine(Path.GetDirectoryName(typeof(AutoGenerationTemplates).Assembly.Location), "SAMPLE - AutoGenerationTemplates.xml"));
        }

        [Fact]
        public void TemplatesAreAddedEditedOnACopyAndDeleted()
        {
            using (var d = MainFormDriver.Start())
            {
                // Emptying the lists first lets the wait in the callback tell, by a nonzero count,
                // when the opening dialog has loaded them; it gives up after 3000 message-loop
                // passes.
                General.EmployeeSelections = new List<EmployeeSelectionModel>();
                d.Click("mnuSettingsTemplates_Click", f =>
                {
                    // The list loads the company's selection lists as it opens.
                    for (int i = 0; i < 3000 && General.EmployeeSelections.Count == 0; i++) Application.DoEvents();
                    MainFormDriver.PressAndAnswer(f, "cmdAdd", e =>
                    {
                        Find<TextBox>(e, "txtCode").Text = "OFF";
                        Find<TextBox>(e, "txtDescription").Text = "Office";
                        var type = Find<ComboBox>(e, "cboSelectionType");
                        // The type combo must offer exactly these two choices in this order, so
                        // index 1 below selects Selection List.
                        Assert.Equal(new[] { "Range", "Selection List" }, type.Items.Cast<NameAndValue>().Select(n => n.Name));
                        type.SelectedIndex = 1;
                        var lists = Find<ComboBox>(e, "cboSelectionList");
                        // The codes are sorted before comparing, so only the set of list codes
                        // counts.
                        Assert.Equal(new[] { "EMPTY", "OFFICE" }, lists.Items.Cast<EmployeeSelectionModel>().Select(s => s.Code).OrderBy(c => c));
                        lists.SelectedIndex = lists.FindStringExact("OFFICE");
                        Find<TextBox>(e, "txtTimecardNo").Text = "GEN";
                        var lines = Find<DataGridView>(e, "dgv");
                        // Cells are filled through the editing control, as a user would fill them;
                        // the first item of the code column is REG, as the check after Load shows.
                        lines.CurrentCell = lines.Rows[0].Cells[0];
                        lines.BeginEdit(true);
                        ((ComboBox)lines.EditingControl).SelectedIndex = 0;
                        lines.EndEdit();
                        lines.CurrentCell = lines.Rows[0].Cells[1];
                        lines.BeginEdit(true);
                        lines.EditingControl.Text = "8";
                        lines.EndEdit();
                        MainFormDriver.Press(e, "cmdOK");
                    });
                    MainFormDriver.PressAndAnswer(f, "cmdEdit", e =>
                    {
                        var description = Find<TextBox>(e, "txtDescription");
                        Assert.Equal("Office", description.Text);
                        description.Text = "Changed";
                        // Cancel must discard the change, so the reloaded template still reads
                        // Office.
                        MainFormDriver.Press(e, "cmdCancel");
                    });
                    MainFormDriver.Press(f, "cmdClose");
                });

                // Reloading from disk shows that the dialog saved the template to the file.
                AutoGenerationTemplates.Load();
                var t = AutoGenerationTemplates.Templates.Single();
                Assert.Equal(new object[] { "OFF", "Office", EmployeeSelectionTypeEnum.SelectionList, "OFFICE", "GEN", "REG", 8m },
                    new object[] { t.Code, t.Description, t.EmployeeSelectionType, t.EmployeeSelectionListCode, t.TimecardNo, t.Details.Single().Code, t.Details.Single().Value });

                d.Click("mnuSettingsTemplates_Click", f =>
                {
                    // Deletes the only template; the reload after closing must find none.
                    MainFormDriver.Press(f, "cmdDelete");
                    MainFormDriver.Press(f, "cmdClose");
                });
                AutoGenerationTemplates.Load();
                Assert.Empty(AutoGenerationTemplates.Templates);
            }
        }

        /// <summary>
        /// Sets the date, ticks the first cell of each row whose bound template code is in codes,
        /// clears it on the others, and confirms.
        /// </summary>
        static void Generate(Form f, DateTime date, params string[] codes)
        {
            Find<DateTimePicker>(f, "dtpTimecardDate").Value = date;
            foreach (DataGridViewRow row in Find<DataGridView>(f, "dgv").Rows)
                row.Cells[0].Value = codes.Contains(((AutoGenerationTemplate)row.DataBoundItem).Code);
            MainFormDriver.Press(f, "cmdOK");
        }

        /// <summary>
        /// Builds a template over employees E001 to E003 for card PERIOD; a null list gives a Range
        /// selection with an empty list code. codesAndValues alternates codes and decimals, so
        /// ("OT", 1.5m, "BONUS", 50m) gives two details.
        /// </summary>
        static AutoGenerationTemplate Template(string code, string list, params object[] codesAndValues) => new AutoGenerationTemplate
        {
            Code = code,
            EmployeeSelectionType = list == null ? EmployeeSelectionTypeEnum.Range : EmployeeSelectionTypeEnum.SelectionList,
            EmployeeSelectionListCode = list ?? "",
            EmployeeCodeFrom = "E001",
            EmployeeCodeTo = "E003",
            TimecardNo = "PERIOD",
            Details = Enumerable.Range(0, codesAndValues.Length / 2).Select(i => new AutoGenerationEarnDed { Code = (string)codesAndValues[2 * i], Value = (decimal)codesAndValues[2 * i + 1] }).ToList()
        };

        [Fact]
        public void GenerateAddsTemplateValuesToTheTimecardsAndSavesThem()
        {
            using (var d = MainFormDriver.Start())
            using (var tc = new Accpac.Payroll.Timecard.Controller(General.Accpac, General.PayrollInfo.PayrollType))
            {
                AutoGenerationTemplates.Templates = new List<AutoGenerationTemplate>
                {
                    Template("A", null, "OT", 1.5m, "BONUS", 50m),
                    Template("B", "OFFICE", "REG", 8m),
                    Template("C", "NONE", "REG", 1m),
                };
                AutoGenerationTemplates.Save();
                var date = new DateTime(2026, 12, 31);

                // E001's PERIOD card of that date is read from the company; the others are made.
                d.Click("GenerateFromTemplatesButton_Click", f => Generate(f, date, "A", "B"));

                tc.OpenViews();
                // Flattens a card's lines, sorted by code, into code, hours and amount triples;
                // the result is null when that employee has no card for that date.
                Func<string, DateTime, object[]> amounts = (employee, day) => tc.LoadOneTimecard(employee, "PERIOD", false, day)?.Details
                    .OrderBy(l => l.EarnDed).SelectMany(l => new object[] { l.EarnDed, l.Hours, l.RateAmtPct }).ToArray();
                // OT and REG values go into Hours and BONUS into RateAmtPct; E001's 6.5 OT hours
                // are A's 1.5 added to the stored card.
                Assert.Equal(new object[] { "BONUS", 0m, 50m, "OT", 6.5m, 0m, "REG", 8m, 0m }, amounts("E001", date));
                Assert.Equal(new object[] { "BONUS", 0m, 50m, "REG", 8m, 0m }, amounts("E002", date));
                Assert.Equal(new object[] { "OT", 1.5m, 0m }, amounts("E003", date));

                // A missing selection list stops the run before anything is saved.
                d.Click("GenerateFromTemplatesButton_Click", f => Generate(f, date.AddDays(7), "A", "C"));
                Assert.Contains("Employee selection list with code 'NONE does not exist.", d.Log);
                // E001 has no card for that week, so A's values were not saved either.
                Assert.Null(amounts("E001", date.AddDays(7)));
            }
        }
    }
}
