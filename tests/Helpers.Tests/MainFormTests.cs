/*
 * Drives MainForm end to end through MainFormDriver on the sample company: loading timecards into
 * the grid, editing and saving cells, closing with unsaved changes, adding timecards, distributing
 * an amount, choosing earning columns, the About box and the progress window. Codes reads the
 * earning/deduction column names that follow the first five fixed columns, and Row picks one row's
 * cell values by column name. Where a prompt must appear, a test turns Progress.Unattended off,
 * answers the dialog in the handler's callback, then turns it back on.
 */
using Fast_Timecard_Entry.Configuration;
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Helpers.Tests
{
    /// <summary>
    /// The main window's jobs, each run through MainForm's own handlers on the sample company.
    /// </summary>
    public class MainFormTests
    {
        /// <summary>
        /// The grid's first five columns are the card details, so every later column stands for one
        /// earning or deduction code, in grid order.
        /// </summary>
        static string[] Codes(DataGridView grid) => grid.Columns.Cast<DataGridViewColumn>().Skip(5).Select(c => c.Name).ToArray();

        static object[] Row(DataGridView grid, int row, params string[] columns) => columns.Select(c => grid.Rows[row].Cells[c].Value).ToArray();

        [Fact]
        public void LoadFillsTheGridWithSpacerAndTotalsRows()
        {
            using (var d = MainFormDriver.Start())
            {
                // Start gives every code a column, in the order REG, OT, BONUS.
                Assert.Equal(new[] { "REG", "OT", "BONUS" }, Codes(d.Grid));

                d.Click("cmdLoad_Click");

                // Ordered by key: E001 PERIOD, E001 WEEKLY, E002 WEEKLY; then spacer and totals.
                Assert.Equal(5, d.Grid.Rows.Count);
                // The PERIOD card has only an OT line, yet REG and BONUS show 0 because Adams has
                // those codes. A code the employee lacks shows no value instead.
                Assert.Equal(new object[] { "E001", "Adams, Anna", "PERIOD", false, new DateTime(2026, 12, 31), 0m, 5m, 0m }, Row(d.Grid, 0, "EmployeeNo", "FullName", "TimecardNo", "Reusable", "PeriodEnd", "REG", "OT", "BONUS"));
                Assert.Equal(new object[] { "E001", "WEEKLY", true, 40m, 0m, 100m }, Row(d.Grid, 1, "EmployeeNo", "TimecardNo", "Reusable", "REG", "OT", "BONUS"));
                // Brown has no OT: no value and read-only.
                Assert.Equal(new object[] { "E002", 35m, null, 0m }, Row(d.Grid, 2, "EmployeeNo", "REG", "OT", "BONUS"));
                Assert.True(d.Grid.Rows[2].Cells["OT"].ReadOnly);
                // Row 3 is the empty spacer. Row 4 totals each column over the three cards: REG
                // 0+40+35 = 75, OT 5, BONUS 100.
                Assert.Null(d.Grid.Rows[3].Cells["EmployeeNo"].Value);
                Assert.Equal(new object[] { "Totals", 75m, 5m, 100m }, Row(d.Grid, 4, "FullName", "REG", "OT", "BONUS"));
                // A fresh load leaves no card marked modified.
                Assert.DoesNotContain(d.Timecards, t => t.Modified);
            }
        }

        [Fact]
        public void AnEditIsStoredTotalledAndSaved()
        {
            using (var d = MainFormDriver.Start())
            {
                d.Click("cmdLoad_Click");
                // Typing into row 2 updates Brown's card lines at once, and BONUS 12.345 is stored
                // rounded to 12.35. The totals row follows: REG 0+40+20 = 60 and BONUS 100+12.35 =
                // 112.35.
                d.Type(2, "REG", "20");
                d.Type(2, "BONUS", "12.345");
                var brown = d.Timecards[2];
                Assert.Equal(20m, brown.Details.Single(l => l.EarnDed == "REG").Hours);
                Assert.Equal(12.35m, brown.Details.Single(l => l.EarnDed == "BONUS").RateAmtPct);
                Assert.Equal(new object[] { 60m, 112.35m }, Row(d.Grid, 4, "REG", "BONUS"));

                // Invalid text is rejected and logged. After Esc, the card and the total keep 20
                // and 60.
                d.Type(2, "REG", "abc");
                d.Grid.CancelEdit(); // Esc
                Assert.Equal(20m, brown.Details.Single(l => l.EarnDed == "REG").Hours);
                Assert.Equal(60m, d.Grid.Rows[4].Cells["REG"].Value);
                Assert.Contains("abc is not a valid value", d.Log);

                // Asked about the unsaved changes, the user keeps them.
                Progress.Unattended = false;
                // Assert.Same checks that the card object itself survived, not a reloaded copy of
                // it.
                d.Click("cmdLoad_Click", f => f.DialogResult = DialogResult.No);
                Assert.Same(brown, d.Timecards[2]);
                Progress.Unattended = true;

                // Saving clears every modified flag, and a reload reads the saved 20 and 12.35
                // back from the company.
                d.Click("cmdSave_Click");
                Assert.DoesNotContain(d.Timecards, t => t.Modified);
                d.Click("cmdLoad_Click");
                Assert.Equal(new object[] { 20m, 12.35m }, Row(d.Grid, 2, "REG", "BONUS"));
            }
        }

        [Fact]
        public void ClosingAsksWhileChangesAreUnsaved()
        {
            using (var d = MainFormDriver.Start())
            {
                d.Click("cmdLoad_Click");
                // An unsaved edit makes both close paths ask first. No keeps the window open, and
                // Yes lets the menu exit dispose it.
                d.Type(0, "OT", "6");
                Progress.Unattended = false;

                d.Click("cmdClose_Click", f => f.DialogResult = DialogResult.No);
                Assert.True(d.Form.Visible);

                d.Click("exitToolStripMenuItem_Click", f => f.DialogResult = DialogResult.Yes);
                Assert.True(d.Form.IsDisposed);
            }
        }

        [Fact]
        public void NewTimecardIsAddedAndSelected()
        {
            using (var d = MainFormDriver.Start())
            {
                d.Click("cmdLoad_Click");
                // The first press fails validation and logs a message. The second press adds
                // E003's card, with the time of day dropped from the period end.
                d.Click("cmdNewTimecard_Click", f =>
                {
                    // Without a timecard number the dialog stays open.
                    MainFormDriver.Press(f, "cmdOK");
                    Assert.Equal(DialogResult.None, f.DialogResult);

                    var employee = MainFormDriver.Find<ComboBox>(f, "cboEmployee");
                    employee.SelectedIndex = employee.FindString("E003");
                    MainFormDriver.Find<TextBox>(f, "txtTimecardNo").Text = "NEW";
                    MainFormDriver.Find<DateTimePicker>(f, "dtpPeriodEnd").Value = new DateTime(2027, 1, 8, 10, 30, 0);
                    MainFormDriver.Press(f, "cmdOK");
                });
                Assert.Contains("Please enter a timecard number.", d.Log);
                // The new card is active, not reusable and appended last. The grid gains a row and
                // selects it at index 3, ahead of the spacer and the totals.
                var added = d.Timecards.Last();
                Assert.Equal(new object[] { 4, "E003", "NEW", false, new DateTime(2027, 1, 8), true },
                    new object[] { d.Timecards.Count, added.EmployeeNo, added.TimecardNo, added.ReuseTimecard, added.PeriodEndDate, added.Active });
                Assert.Equal(6, d.Grid.Rows.Count);
                Assert.Equal(3, d.Grid.CurrentRow.Index);

                // One that is already there is only selected.
                d.Click("cmdNewTimecard_Click", f =>
                {
                    MainFormDriver.Find<TextBox>(f, "txtTimecardNo").Text = "WEEKLY";
                    MainFormDriver.Find<CheckBox>(f, "chkReusable").Checked = true;
                    MainFormDriver.Press(f, "cmdOK");
                });
                // The card count stays at 4, and the selection moves to row 1, E001's WEEKLY card.
                Assert.Equal(4, d.Timecards.Count);
                Assert.Equal(1, d.Grid.CurrentRow.Index);
            }
        }

        [Fact]
        public void AutoDistributeCarriesTheRounding()
        {
            using (var d = MainFormDriver.Start())
            {
                d.Click("cmdLoad_Click");
                // Each exact share of 100 over three cards is 33.333... Carrying the rounding
                // remainder forward gives 33.33, then 33.34, then 33.33, so the total stays
                // exactly 100.
                d.Click("cmdDistribute_Click", f =>
                {
                    MainFormDriver.Find<ComboBox>(f, "cboEarnDed").SelectedItem = "REG";
                    MainFormDriver.Find<NumericUpDown>(f, "numAmount").Value = 100m;
                    MainFormDriver.Press(f, "cmdOK");
                });

                Assert.Equal(new decimal?[] { 33.33m, 33.34m, 33.33m }, d.Timecards.Select(t => t.Details.Single(l => l.EarnDed == "REG").Hours));
                Assert.Equal(new object[] { 33.33m, 33.34m, 33.33m, 100m }, new[] { 0, 1, 2, 4 }.Select(r => d.Grid.Rows[r].Cells["REG"].Value));
            }
        }

        [Fact]
        public void EarningsDeductionsTicksDecideTheColumns()
        {
            using (var d = MainFormDriver.Start())
            {
                // Asked about the unsaved changes, the user keeps them.
                d.Click("cmdLoad_Click");
                // After No at the prompt, the grid still has its five rows.
                d.Type(2, "REG", "20");
                Progress.Unattended = false;
                d.Click("mnuSettingsSettings_Click", f => f.DialogResult = DialogResult.No);
                Progress.Unattended = true;
                Assert.Equal(5, d.Grid.Rows.Count);

                // All three codes start ticked. Unticking OT and pressing OK removes its column
                // and saves the choice to the settings file.
                d.Click("mnuSettingsSettings_Click", f =>
                {
                    var list = MainFormDriver.Find<CheckedListBox>(f, "clbEarnDeds");
                    Assert.Equal(3, list.CheckedItems.Count);
                    list.SetItemChecked(list.FindString("OT"), false);
                    MainFormDriver.Press(f, "cmdOK");
                });
                Assert.Equal(new[] { "REG", "BONUS" }, Codes(d.Grid));
                Assert.Equal(new[] { "REG", "BONUS" }, AppConfig.LoadAppConfig().EarningCodes.Select(c => c.Code));

                // The dialog reopens with the saved choice ticked. Cancel discards the untick, so
                // neither the columns nor the loaded config change.
                d.Click("mnuSettingsSettings_Click", f =>
                {
                    var list = MainFormDriver.Find<CheckedListBox>(f, "clbEarnDeds");
                    Assert.Equal(new[] { 0, 2 }, list.CheckedIndices.Cast<int>());
                    list.SetItemChecked(0, false);
                    MainFormDriver.Press(f, "cmdCancel");
                });
                Assert.Equal(new[] { "REG", "BONUS" }, Codes(d.Grid));
                Assert.Equal(new[] { "REG", "BONUS" }, AppConfig.Config.EarningCodes.Select(c => c.Code));
            }
        }

        [Fact]
        public void AboutShowsTitleAndVersion()
        {
            using (var d = MainFormDriver.Start())
            {
                // The About box is checked through the joined text of its top-level controls.
                d.Click("mnuHelpAbout_Click", f =>
                {
                    var text = string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text));
                    Assert.Contains("Fast Timecard Entry", text);
                    Assert.Contains("Version 1.0.0", text);
                    MainFormDriver.Press(f, "cmdOK");
                });
            }
        }

        [Fact]
        public void ProgressWindowShowsTheWorkAndLogsIt()
        {
            using (var d = MainFormDriver.Start())
            {
                Progress.Unattended = false;
                // With Unattended off, Show opens the window and disables the main form.
                // UpdateStatus replaces the status text and also logs it.
                Progress.Show(d.Form, "Loading Timecards", "Starting...");
                Progress.UpdateStatus("Loading employee E001...");
                var window = Progress.frm;
                Assert.Equal("Loading Timecards Loading employee E001...", string.Join(" ", window.Controls.Cast<Control>().Select(c => c.Text).Reverse()));
                Assert.False(d.Form.Enabled);

                // The user cannot close it while the work runs.
                window.Close();
                Assert.True(window.Visible);

                // Hide disposes the window and enables the main form again.
                Progress.Hide();
                Assert.True(window.IsDisposed);
                Assert.True(d.Form.Enabled);
                Assert.Contains("Loading employee E001...", d.Log);
            }
        }
    }
}
