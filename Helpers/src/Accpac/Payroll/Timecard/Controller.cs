/*
 * Reads and writes payroll timecards through a set of Accpac views: a header view, its detail
 * lines, optional-field views for both, and job-detail views. OpenViews must run before any load
 * or save, because it opens the views, caches their field collections and composes them with one
 * another; Dispose closes them again. The load methods build a filter string, browse the header
 * view and turn each fetched header, plus the detail lines reached from it, into model objects.
 * UpsertTimecard goes the other way: it reads the header by key to choose between update and
 * insert, then numbers and writes each detail line.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Helpers;
using Accpac.Payroll;
using Accpac;
using AccpacCOMAPI;

namespace Accpac.Payroll.Timecard
{
    /// <summary>
    /// Handles the loading / saving of Timecard records
    /// </summary>
    public class Controller : IDisposable
    {
        #region Private and Public variables
        /// <summary>
        /// Created in the constructor as a Progress&lt;T&gt;, so reports are raised through the
        /// synchronization context that was current at construction and are handled by
        /// Helpers.Progress.UpdateStatusForAsync.
        /// </summary>
        private IProgress<ProgressUpdateStatusDataModel> progress;
        private PayrollTypeEnum payrollType;
        /// <summary>
        /// These stay null until OpenViews runs, and the load and save methods use them without a
        /// check, so calling those methods first throws a NullReferenceException.
        /// </summary>
        private AccpacView viewHeader;
        private AccpacView viewDetails;
        private AccpacView viewHeaderOF;        // Header optional fields
        private AccpacView viewDetailOF;        // Detail optional fields
        private AccpacView viewJobDetails;
        private AccpacView viewJobDetailOF;

        /// <summary>
        /// Field collections of the matching views, taken once in OpenViews and then indexed by
        /// field name in the load and save methods.
        /// </summary>
        private AccpacViewFields fldsHeader;
        private AccpacViewFields fldsDetails;
        private AccpacViewFields fldsHeaderOF;
        private AccpacViewFields fldsDetailOF;
        private AccpacViewFields fldsJobDetails;
        private AccpacViewFields fldsJobDetailOF;

        /* Auto Insert Optional Fields for Header and Detail */
        public bool AutoInsertHeaderOptionalFields { get; set; } = true;
        public bool AutoInsertDetailOptionalFields { get; set; } = true;

        /// <summary>
        /// Supplied by the constructor and used to open and close views and to convert dates to the
        /// Accpac date format.
        /// </summary>
        private Accpac.Controller accpac = null;

        #endregion

        /// <summary>
        /// Intiialise the Timecard class with a reference to the Accpac views
        /// </summary>
        /// <param name="accpac">A reference to the Accpac controller</param>
        /// <param name="PayrollType">Type of payroll Canada or US</param>
        public Controller(Accpac.Controller accpac, PayrollTypeEnum PayrollType)
        {
            // Initialise the progress interface
            progress = new Progress<ProgressUpdateStatusDataModel>();
            ((Progress<ProgressUpdateStatusDataModel>)progress).ProgressChanged += Helpers.Progress.UpdateStatusForAsync;

            this.accpac = accpac;
            this.payrollType = PayrollType;
        }

        /// <summary>
        /// Open AccpacViews for Timecard
        /// </summary>
        public void OpenViews()
        {
            // Open the HEADER/DETAIL VIEWS
            viewHeader = accpac.OpenView(Helpers.General.PayrollViewPrefix + "0031");
            viewDetails = accpac.OpenView(Helpers.General.PayrollViewPrefix + "0032");

            // Open the HEADER/DETAIL OPTIONAL FIELD VIEWS
            viewHeaderOF = accpac.OpenView(Helpers.General.PayrollViewPrefix + "0127");
            viewDetailOF = accpac.OpenView(Helpers.General.PayrollViewPrefix + "0128");

            // Open the JOB DETAIL VIEWS
            viewJobDetails = accpac.OpenView(Helpers.General.PayrollViewPrefix + "0042");
            viewJobDetailOF = accpac.OpenView(Helpers.General.PayrollViewPrefix + "0141");

            fldsHeader = viewHeader.Fields;
            fldsDetails = viewDetails.Fields;
            fldsHeaderOF = viewHeaderOF.Fields;
            fldsDetailOF = viewDetailOF.Fields;
            fldsJobDetails = viewJobDetails.Fields;
            fldsJobDetailOF = viewJobDetailOF.Fields;

            // Compose these views
            viewHeader.Compose(new AccpacView[] { viewDetails,
                    viewHeaderOF });

            // The detail view is composed with its header, its optional fields and its job
            // details, which mirrors the header's composition with the details so the pair is
            // linked both ways.
            viewDetails.Compose(new AccpacView[] { viewHeader,
                    viewDetailOF,
                    viewJobDetails
            });

            // Each optional-field view is composed only with the view it extends.
            viewHeaderOF.Compose(new AccpacView[] { viewHeader });

            viewDetailOF.Compose(new AccpacView[] { viewDetails });

            viewJobDetails.Compose(new AccpacView[] { viewDetails,
                    viewJobDetailOF });

            viewJobDetailOF.Compose(new AccpacView[] { viewJobDetails });
        }

        /// <summary>
        /// Close the Accpac Views for Timecard
        /// </summary>
        public void CloseViews()
        {
            // Closes each view that OpenViews opened; Dispose calls this, so a disposed controller
            // needs OpenViews again before it can be used.
            accpac.CloseView(viewHeader);
            accpac.CloseView(viewDetails);
            accpac.CloseView(viewHeaderOF);
            accpac.CloseView(viewDetailOF);
            accpac.CloseView(viewJobDetails);
            accpac.CloseView(viewJobDetailOF);
        }

        #region Public methods
        /// <summary>
        /// Load a timecard 
        /// </summary>
        /// <param name="EmployeeNo">Employee Number</param>
        /// <param name="TimecardNo">Timecard Number</param>
        /// <param name="Reusable">Is the timecard 'Reusable'?</param>
        /// <param name="PeriodEnd">Period Ending date</param>
        public Model.TimecardHeader LoadOneTimecard(string EmployeeNo, string TimecardNo,
            bool Reusable, DateTime PeriodEnd)
        {
            // Builds an exact-match filter on employee, timecard number and reuse flag, and adds
            // the period end only when Reusable is false; for example, Reusable=false with "E1"
            // and "T1" gives EMPLOYEE = "E1" and TIMECARD = "T1" and REUSECARD = "0" and PEREND =
            // "<date>" and ACTIVE = 1.
            var filters = new List<string>();
            filters.Add($"EMPLOYEE = \"{EmployeeNo}\"");
            filters.Add($"TIMECARD = \"{TimecardNo}\"");
            filters.Add($"REUSECARD = \"{(Reusable ? 1 : 0)}\"");
            // Only search for period end date if this is a 'Reusable' timecard
            if (!Reusable) filters.Add($"PEREND = \"{accpac.DateToAccpacDate(PeriodEnd)}\"");
            filters.Add("ACTIVE = 1");

            string filterstr = Helpers.General.CollectionToString(filters, " and ");

            // Stays null when no active header matches; if the filter matches more than one
            // header, only the first one fetched is returned.
            Model.TimecardHeader retval = null;
            // Reload the position from the database
            viewHeader.Init();
            // Browse sets the filter on the header view; each Fetch then moves to the next
            // matching record and returns false when none remain.
            viewHeader.Browse(filterstr, true);
            if (viewHeader.Fetch())
                retval = TimecardFromDatabase();

            return (retval);
        }

        public Model.TimecardHeaders LoadTimecards(string EmployeeNoFrom, string EmployeeNoTo,
    string TimecardNoFrom, string TimecardNoTo)
        {
            // Returns an empty collection when nothing matches; all four bounds are inclusive, and
            // only active timecards are included.
            Model.TimecardHeaders retval = new Model.TimecardHeaders();

            var filters = new List<string>();
            filters.Add($"EMPLOYEE >= \"{EmployeeNoFrom}\"");
            filters.Add($"EMPLOYEE <= \"{EmployeeNoTo}\"");
            filters.Add($"TIMECARD >= \"{TimecardNoFrom}\"");
            filters.Add($"TIMECARD <= \"{TimecardNoTo}\"");
            filters.Add("ACTIVE = 1");
            string filterstr = Helpers.General.CollectionToString(filters, " and ");

            // Reload the position from the database
            viewHeader.Init();
            viewHeader.Browse(filterstr, true);
            // Each fetched header is converted before the next Fetch, because TimecardFromDatabase
            // reads the current header record and browses its details.
            while (viewHeader.Fetch())
            {
                retval.Add(TimecardFromDatabase());
            }

            return (retval);
        }

        /// <summary>
        /// Extract a single timecard from the database - Called after fetching the view
        /// </summary>
        private Model.TimecardHeader TimecardFromDatabase()
        {
            // Reads whichever header record is current, so the caller must have positioned the
            // header view with a successful Fetch; the detail browse below uses an empty filter
            // and returns the rows that the detail view, composed with the header, exposes.
            Model.TimecardHeader retval;

            retval = new Model.TimecardHeader
            {
                EmployeeNo = fldsHeader["EMPLOYEE"].Value,
                TimecardNo = fldsHeader["TIMECARD"].Value,
                ReuseTimecard = fldsHeader["REUSECARD"].Value,
                PeriodEndDate = fldsHeader["PEREND"].Value,
                Description = fldsHeader["TCARDDESC"].Value,
                TimesLate = fldsHeader["TIMESLATE"].Value,
                Active = fldsHeader["ACTIVE"].Value,
                PrintSeparateCheck = fldsHeader["SEPARATECK"].Value,
                OvertimeOverride = fldsHeader["OTOVERRIDE"].Value
            };

            this.progress.Report(new ProgressUpdateStatusDataModel()
            {
                Message = $"Loading timecard for employee '{retval.EmployeeNo}', Timecard No '{retval.TimecardNo}', Reusable={retval.ReuseTimecard}, Period End={retval.PeriodEndDate}",
                WriteToLog = false
            });

            // Fetch all the timecard detail entries
            viewDetails.Browse("", true);
            // Each fetched detail row becomes one model line and is appended to the header's
            // Details in fetch order.
            while (viewDetails.Fetch())
            {
                Model.TimecardDetail detail = new Model.TimecardDetail
                {
                    LineNum = fldsDetails["LINENUM"].Value,
                    EarnDed = fldsDetails["EARNDED"].Value,
                    Date = fldsDetails["EARDEDDATE"].Value,
                    StartTime = fldsDetails["STARTTIME"].Value,
                    StopTime = fldsDetails["STOPTIME"].Value,
                    Hours = fldsDetails["HOURS"].Value,
                    RateAmtPct = fldsDetails["RATE"].Value,
                    DistCode = fldsDetails["DISTCODE"].Value,
                    RegularExpenseAccount = fldsDetails["EXPACCT"].Value,
                    OvertimeSchedule = fldsDetails["OTSCHED"].Value,
                    ShiftSchedule = fldsDetails["SHIFTSCHED"].Value,
                    DaysWorked = fldsDetails["DAYS"].Value,
                    WorkClassificationCode = fldsDetails["WORKCODE"].Value
                };

                retval.Details.Add(detail);
            }

            return (retval);
        }

        /// <summary>
        /// Save a timecard - The header is found by its key and updated, or inserted when it is not
        /// there; its lines are updated by line number, and new lines get the next free one
        /// </summary>
        public void UpsertTimecard(Model.TimecardHeader timecard)
        {
            this.progress.Report(new ProgressUpdateStatusDataModel()
            {
                Message = $"Saving timecard for employee '{timecard.EmployeeNo}', Timecard No '{timecard.TimecardNo}', Reusable={timecard.ReuseTimecard}, Period End={timecard.PeriodEndDate}",
                WriteToLog = false
            });

            // Init resets the header record, and the four key fields are then set so that Read can
            // look the header up; the result of Read decides between Update and Insert below.
            viewHeader.Init();
            fldsHeader["EMPLOYEE"].Value = timecard.EmployeeNo;
            fldsHeader["TIMECARD"].Value = timecard.TimecardNo;
            // A null ReuseTimecard counts as false and is written as 0, and null
            // PrintSeparateCheck and OvertimeOverride values are handled the same way below.
            fldsHeader["REUSECARD"].Value = timecard.ReuseTimecard == true ? 1 : 0;
            fldsHeader["PEREND"].Value = accpac.DateToAccpacDate(timecard.PeriodEndDate);
            bool headerExists = viewHeader.Read();

            // Null descriptive fields get empty or zero defaults so the view never receives null,
            // while a null Active is written as 1.
            fldsHeader["TCARDDESC"].Value = timecard.Description ?? "";
            fldsHeader["TIMESLATE"].Value = timecard.TimesLate ?? 0;
            // A timecard is active unless the model says otherwise
            fldsHeader["ACTIVE"].Value = (timecard.Active ?? true) ? 1 : 0;
            fldsHeader["SEPARATECK"].Value = timecard.PrintSeparateCheck == true ? 1 : 0;
            fldsHeader["OTOVERRIDE"].Value = timecard.OvertimeOverride == true ? 1 : 0;
            if (headerExists) viewHeader.Update();
            else viewHeader.Insert();

            // Line numbers the header already holds
            var lineNums = new List<int>();
            // Collects the line numbers of the detail rows reached from the header that was just
            // saved, so each model line can be matched by its number.
            viewDetails.Browse("", true);
            while (viewDetails.Fetch())
                lineNums.Add(fldsDetails["LINENUM"].Value);

            foreach (var detail in timecard.Details)
            {
                bool lineExists = lineNums.Contains(detail.LineNum);
                if (!lineExists)
                {
                    detail.LineNum = lineNums.Count == 0 ? 1 : lineNums.Max() + 1;
                    lineNums.Add(detail.LineNum);
                }

                // Existing lines are read by number first so the update applies to the stored row,
                // while new lines are inserted from the Init defaults plus the values set here.
                // Two model lines with the same existing number both update that one row, and the
                // later one is written last.
                viewDetails.Init();
                fldsDetails["LINENUM"].Value = detail.LineNum;
                if (lineExists) viewDetails.Read();

                fldsDetails["EARNDED"].Value = detail.EarnDed ?? "";
                fldsDetails["EARDEDDATE"].Value = accpac.DateToAccpacDate(detail.Date);
                fldsDetails["STARTTIME"].Value = detail.StartTime ?? 0;
                fldsDetails["STOPTIME"].Value = detail.StopTime ?? 0;
                // Numeric nulls become zero and text nulls become empty strings, matching the
                // header defaults.
                fldsDetails["HOURS"].Value = detail.Hours ?? 0m;
                fldsDetails["RATE"].Value = detail.RateAmtPct ?? 0m;
                fldsDetails["DISTCODE"].Value = detail.DistCode ?? "";
                fldsDetails["EXPACCT"].Value = detail.RegularExpenseAccount ?? "";
                fldsDetails["OTSCHED"].Value = detail.OvertimeSchedule ?? "";
                fldsDetails["SHIFTSCHED"].Value = detail.ShiftSchedule ?? "";
                fldsDetails["DAYS"].Value = detail.DaysWorked ?? 0;
                fldsDetails["WORKCODE"].Value = detail.WorkClassificationCode ?? "";
                if (lineExists) viewDetails.Update();
                else viewDetails.Insert();
            }
        }
        #endregion

        /// <summary>
        /// Closes the views through CloseViews; the Accpac controller passed to the constructor is
        /// not disposed here.
        /// </summary>
        public void Dispose()
        {
            this.CloseViews();
        }
    }
}
