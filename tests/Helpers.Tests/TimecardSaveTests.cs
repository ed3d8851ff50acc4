/*
 * Saves timecards through the payroll timecard controller on a fresh copy of the sample company
 * from TestCompany.Open and reads them back. One test checks that a new card is inserted; the
 * other checks that a second save of a loaded card updates its lines.
 */
using System;
using System.Linq;
using Model;
using Xunit;

namespace Helpers.Tests
{
    public class TimecardSaveTests
    {
        [Fact]
        public void NewTimecardIsInsertedWithHoursAndAmounts()
        {
            using (var accpac = TestCompany.Open())
            using (var tc = new Accpac.Payroll.Timecard.Controller(accpac, General.PayrollInfo.PayrollType))
            {
                tc.OpenViews();
                var date = new DateTime(2027, 1, 15);
                // With card number NEW and ReuseTimecard false, UpsertTimecard inserts a new card,
                // as the active card read back shows.
                var timecard = new TimecardHeader { EmployeeNo = "E003", TimecardNo = "NEW", ReuseTimecard = false, PeriodEndDate = date };
                timecard.SetEarnDedAmount("REG", 8m);
                timecard.SetEarnDedAmount("BONUS", 50m);
                tc.UpsertTimecard(timecard);

                var saved = tc.LoadOneTimecard("E003", "NEW", false, date);
                Assert.True(saved.Active);
                Assert.Equal(8m, saved.Details.Single(d => d.EarnDed == "REG").Hours);
                Assert.Equal(50m, saved.Details.Single(d => d.EarnDed == "BONUS").RateAmtPct);
                // Lines are numbered from 1 in the order their amounts were set.
                Assert.Equal(new[] { 1, 2 }, saved.Details.Select(d => d.LineNum));
            }
        }

        [Fact]
        public void SavingTwiceUpdatesTheLinesInsteadOfAddingThem()
        {
            using (var accpac = TestCompany.Open())
            using (var tc = new Accpac.Payroll.Timecard.Controller(accpac, General.PayrollInfo.PayrollType))
            {
                tc.OpenViews();
                var timecard = tc.LoadOneTimecard("E001", "WEEKLY", true, DateTime.Today);
                timecard.SetEarnDedAmount("REG", 38m);
                timecard.SetEarnDedAmount("OT", 2m);
                tc.UpsertTimecard(timecard);
                timecard.SetEarnDedAmount("OT", 3m);
                tc.UpsertTimecard(timecard);

                var saved = tc.LoadOneTimecard("E001", "WEEKLY", true, DateTime.Today);
                Assert.Equal(new[] { "REG", "BONUS", "OT" }, saved.Details.Select(d => d.EarnDed));
                Assert.Equal(38m, saved.Details[0].Hours);
                Assert.Equal(100m, saved.Details[1].RateAmtPct);
                Assert.Equal(3m, saved.Details[2].Hours);
                Assert.Equal(3, saved.Details[2].LineNum);
            }
        }
    }
}
