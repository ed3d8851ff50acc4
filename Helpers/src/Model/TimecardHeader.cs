/*
 * Models a timecard header that owns its detail lines, plus a list type for many headers.
 * SetEarnDedAmount finds or adds the line for a code and writes the amount to Hours or RateAmtPct
 * by the code's hourly flag. It then marks the header modified, which also marks every detail line
 * present at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Model
{
    public class TimecardHeader
    {
        public string EmployeeNo { get; set; }
        public string TimecardNo { get; set; }
        public bool? ReuseTimecard { get; set; }
        public DateTime? PeriodEndDate { get; set; }
        public string Description { get; set; }
        public int? TimesLate { get; set; }
        public bool? Active { get; set; }
        public bool? PrintSeparateCheck { get; set; }
        public bool? OvertimeOverride { get; set; }
        private bool _Modified = false;
        public bool Modified
        {
            get { return _Modified; }
            // The value is copied to the details present now; lines added later keep their own
            // flag until the next set.
            set { _Modified = value; Details.ForEach(d => d.Modified = value); }
        }
        public TimecardDetails Details { get; set; } = new TimecardDetails();

        /// <param name="Amount">could be time or rate or rate amount or rate percent depending on the pay type</param>
        public void SetEarnDedAmount(string EarnDed, decimal Amount)
        {
            var isHourly = Helpers.General.earndeds.IsHourly(EarnDed);

            // Only the first line with this code is updated; any later lines with the same code
            // are left unchanged.
            var dtl = Details.Where(d => d.EarnDed == EarnDed).FirstOrDefault();
            if (dtl == null)
            {
                dtl = new TimecardDetail { EarnDed = EarnDed };
                Details.Add(dtl);
            }

            if (isHourly)
                dtl.Hours = Amount;
            else
                dtl.RateAmtPct = Amount;

            // Set after the possible Add, so a newly created line is flagged too.
            Modified = true;
        }
    }

    public class TimecardHeaders : List<TimecardHeader>
    {
    }
}
