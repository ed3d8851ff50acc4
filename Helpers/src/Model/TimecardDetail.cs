/*
 * Models one timecard line, plus a list type for many lines. Hours and rate amount or percent are
 * stored apart, and the shared code table decides which one the line's amount means.
 */
using System;
using System.Collections.Generic;

namespace Model
{
    public class TimecardDetail
    {
        public int LineNum { get; set; }
        public string EarnDed { get; set; }
        public DateTime? Date { get; set; }
        public int? StartTime { get; set; }
        public int? StopTime { get; set; }
        public decimal? Hours { get; set; }
        public decimal? RateAmtPct { get; set; }
        public string DistCode { get; set; }
        public string RegularExpenseAccount { get; set; }
        public string OvertimeSchedule { get; set; }
        public string ShiftSchedule { get; set; }
        public int? DaysWorked { get; set; }
        public string WorkClassificationCode { get; set; }

        /// <summary>
        /// The shared table is searched again on every read. A code missing from it counts as
        /// non-hourly, so RateAmtPct is returned.
        /// </summary>
        public decimal? RateAmtPctOrHours => Helpers.General.earndeds.IsHourly(EarnDed) ? Hours : RateAmtPct;
        public bool Modified { get; set; } = false;
    }

    public class TimecardDetails : List<TimecardDetail>
    {
    }

}
