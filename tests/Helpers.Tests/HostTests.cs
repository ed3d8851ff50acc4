/*
 * Exercises the Accpac host layer against the sample company: signing on by each route, reading
 * the payroll type, loading pay codes, employees, selections and timecards, reading optional
 * fields and dates, and transaction commit and rollback. Most tests take their signed-on
 * controller from TestCompany.Open. The first two open it and dispose it at once, then sign on by
 * themselves. Timecards builds a timecard controller over a given session, and using blocks
 * dispose every controller a test creates.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Accpac.Payroll;
using Model;
using Mono.Data.Sqlite;
using Xunit;

namespace Helpers.Tests
{
    public class HostTests
    {
        /// <summary>
        /// Creates a US payroll timecard controller on the given session and opens its views, so
        /// callers can load and upsert straight away.
        /// </summary>
        static Accpac.Payroll.Timecard.Controller Timecards(Accpac.Controller accpac)
        {
            var tc = new Accpac.Payroll.Timecard.Controller(accpac, PayrollTypeEnum.US);
            tc.OpenViews();
            return tc;
        }

        [Fact]
        public async Task SignsOnEachWayOrReportsAnUnknownCompany()
        {
            // The test company is opened and disposed only for its setup. Each controller below
            // then signs on by itself.
            using (TestCompany.Open()) { }
            // Each of the three sign-on routes must reach company SAMPLE and read a US payroll.
            // Each route gets its own fresh controllers.
            foreach (Action<Accpac.Controller> signOn in new Action<Accpac.Controller>[] {
                c => c.OpenSessionWithLogin("admin", "admin", "sample", DateTime.Today),
                c => c.OpenSessionSpecific("SAMPLE"),
                c => c.OpenSessionWithManager() })
                using (var accpac = new Accpac.Controller())
                using (var payroll = new Accpac.Payroll.Controller(accpac))
                {
                    signOn(accpac);
                    Assert.Equal("SAMPLE", accpac.Session.CompanyID);
                    Assert.Equal(PayrollTypeEnum.US, (await payroll.GetPayrollInfoAsync()).PayrollType);
                }

            // An unknown company makes sign-on throw and leaves its message as the first session
            // error.
            var unknown = new Accpac.Controller();
            Assert.ThrowsAny<Exception>(() => unknown.OpenSessionWithLogin("ADMIN", "ADMIN", "NOPE", DateTime.Today));
            Assert.Equal("Company NOPE does not exist.", unknown.Session.Errors.Item(0));
        }

        [Fact]
        public async Task PayrollIsCanadaForACompanyWithCanadianPayroll()
        {
            using (TestCompany.Open()) { }
            // CANADA is a file copy of SAMPLE with every CSAPP selector set to CP. Signing on to
            // it then reports Canadian payroll.
            string canada = Path.Combine(TestCompany.DataFolder, "CANADA.db");
            File.Copy(Path.Combine(TestCompany.DataFolder, "SAMPLE.db"), canada);
            using (var db = new SqliteConnection("Data Source=" + canada))
            using (var cmd = db.CreateCommand())
            {
                db.Open();
                cmd.CommandText = "update CSAPP set SELECTOR = @selector";
                cmd.Parameters.AddWithValue("@selector", "CP");
                cmd.ExecuteNonQuery();
            }
            using (var accpac = new Accpac.Controller())
            using (var payroll = new Accpac.Payroll.Controller(accpac))
            {
                accpac.OpenSessionWithLogin("ADMIN", "ADMIN", "CANADA", DateTime.Today);
                var info = await payroll.GetPayrollInfoAsync();
                Assert.Equal(PayrollTypeEnum.Canada, info.PayrollType);
                Assert.Equal("62A", info.Version);
            }
        }

        [Fact]
        public async Task ProcessingLoadsPayCodesActiveEmployeesAndSelections()
        {
            using (var accpac = TestCompany.Open())
            using (var processing = new Processing(accpac))
            {
                // Pay codes are compared as sorted "code description hourly" strings, so their
                // load order does not matter. BONUS is the only code that is not hourly.
                Assert.Equal(new[] { "BONUS Bonus False", "OT Overtime Hours True", "REG Regular Hours True" },
                    General.earndeds.Select(e => $"{e.Code} {e.Description} {e.IsHourly}").OrderBy(s => s));

                // Each employee carries only the pay codes assigned to them: Brown has no OT and
                // Clark has no BONUS.
                var employees = await processing.LoadActiveEmployeesAsync(General.earndeds);
                Assert.Equal(new[] { "E001 Adams, Anna: BONUS OT REG", "E002 Brown, Ben: BONUS REG", "E003 Clark, Cleo: OT REG" },
                    employees.Select(e => $"{e.Code} {e.FullName}: " + string.Join(" ", e.Pay.Select(p => p.Code).OrderBy(c => c))).OrderBy(s => s));

                // Selections are sorted by code so that EMPTY is index 0 and OFFICE is index 1 for
                // the checks below.
                var selections = (await processing.LoadEmployeeSelectionsAsync()).OrderBy(s => s.Code).ToList();
                Assert.Equal(new[] { "EMPTY Empty list", "OFFICE Office staff" }, selections.Select(s => s.Code + " " + s.Description));
                // The empty list's single left-join row adds no member.
                Assert.Empty(selections[0].EmployeeCodes);
                Assert.Equal(new[] { "E001", "E002" }, selections[1].EmployeeCodes.OrderBy(c => c));
            }
        }

        [Fact]
        public void TimecardsLoadInARangeAndByKeyWithTheirLinesButNeverInactive()
        {
            using (var accpac = TestCompany.Open())
            using (var tc = Timecards(accpac))
            {
                // The first pair is the employee range and the second the timecard range. Empty to
                // all Z returns every loaded card, and narrowing the employees to E002..E003
                // leaves only E002.
                var all = tc.LoadTimecards("", "ZZZZZZZZZZZZ", "", "ZZZZZZ");
                // Each card flattens to employee, number, reuse flag, period end and lines as
                // code:hours/rate. A reusable card has no period end, so that part is blank and
                // leaves a double space.
                Assert.Equal(new[] { "E001 PERIOD False 20261231 OT:5/0", "E001 WEEKLY True  REG:40/0 BONUS:0/100", "E002 WEEKLY True  REG:35/0" },
                    all.Select(t => $"{t.EmployeeNo} {t.TimecardNo} {t.ReuseTimecard} {t.PeriodEndDate:yyyyMMdd} "
                        + string.Join(" ", t.Details.Select(d => $"{d.EarnDed}:{d.Hours:0}/{d.RateAmtPct:0}"))));
                // Every loaded card is active, and no line carries a date.
                Assert.True(all.All(t => t.Active == true && t.Details.All(d => d.Date == null)));
                Assert.Equal(new[] { "E002" }, tc.LoadTimecards("E002", "E003", "", "ZZZZZZ").Select(t => t.EmployeeNo));

                // The reusable WEEKLY card is found with today's date. The non-reusable PERIOD
                // card is found only by its own period end: 31 December matches and 30 December
                // returns null.
                Assert.Equal(2, tc.LoadOneTimecard("E001", "WEEKLY", true, DateTime.Today).Details.Count);
                Assert.Equal("OT", tc.LoadOneTimecard("E001", "PERIOD", false, new DateTime(2026, 12, 31)).Details.Single().EarnDed);
                Assert.Null(tc.LoadOneTimecard("E001", "PERIOD", false, new DateTime(2026, 12, 30)));
                // E003 gets null, in line with inactive cards never loading.
                Assert.Null(tc.LoadOneTimecard("E003", "WEEKLY", true, DateTime.Today));
            }
        }

        [Fact]
        public void ControllerReadsOptionalFieldsDatesAndSessionMessages()
        {
            using (var accpac = TestCompany.Open())
            {
                // UP0127 is opened only as a view to read optional fields from. PROJECT has a
                // value, and an unknown field gives null.
                var view = accpac.OpenView("UP0127");
                Assert.Equal("ALPHA", accpac.GetOneOptionalFieldValue(view, "PROJECT"));
                Assert.Null(accpac.GetOneOptionalFieldValue(view, "MISSING"));

                // Dates convert from eight-digit yyyyMMdd text, and a null date round-trips to
                // null. Seven digits or letters throw.
                Assert.Equal(new DateTime(2024, 1, 31), accpac.AccpacDateToDate("20240131"));
                Assert.Null(accpac.AccpacDateToDate(accpac.DateToAccpacDate(null)));
                Assert.Throws<Exception>(() => accpac.AccpacDateToDate("2024131"));
                Assert.Throws<Exception>(() => accpac.AccpacDateToDate("2024AB31"));

                // Opening a view that does not exist throws. The messages gathered for that
                // failure come back one per line, with the same text twice.
                var ex = Assert.ThrowsAny<Exception>(() => accpac.OpenView("UP9999"));
                Assert.Equal(new[] { "View UP9999 does not exist.", "View UP9999 does not exist." },
                    accpac.GetErrorMessages(ex, false).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        [Fact]
        public void CommittedWorkStaysAndWorkNotCommittedIsRolledBack()
        {
            using (var accpac = TestCompany.Open())
            using (var tc = Timecards(accpac))
            {
                // KEPT is written and committed. DROPPED is written in a second transaction that
                // is never committed, yet the same session can see it before disposal.
                accpac.TransactionBegin();
                tc.UpsertTimecard(new TimecardHeader { EmployeeNo = "E002", TimecardNo = "KEPT", ReuseTimecard = true });
                accpac.TransactionCommit();
                accpac.TransactionBegin();
                tc.UpsertTimecard(new TimecardHeader { EmployeeNo = "E002", TimecardNo = "DROPPED", ReuseTimecard = true });
                Assert.NotNull(tc.LoadOneTimecard("E002", "DROPPED", true, DateTime.Today));
            }
            // A new sign-on sees only the committed card, so disposing the first controller rolled
            // the open transaction back.
            using (var accpac = new Accpac.Controller())
            {
                accpac.OpenSessionWithLogin("ADMIN", "ADMIN", "SAMPLE", DateTime.Today);
                using (var tc = Timecards(accpac))
                {
                    Assert.NotNull(tc.LoadOneTimecard("E002", "KEPT", true, DateTime.Today));
                    Assert.Null(tc.LoadOneTimecard("E002", "DROPPED", true, DateTime.Today));
                }
            }
            // A controller whose session never opened has nothing to roll back.
            new Accpac.Controller().Dispose();
        }
    }
}
