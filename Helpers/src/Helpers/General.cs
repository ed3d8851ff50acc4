/*
 * Static shared state and small utilities: the Accpac controller and payroll info, which are
 * assigned outside this class, plus earnings/deductions and employee selection lists. ReportErrors
 * sends an exception to the Accpac controller when one is set. Otherwise it shows the message to
 * the user and logs the full exception text. The string helpers join a collection with a delimiter
 * and build random strings, and PayrollViewPrefix picks a two-letter prefix from the payroll type.
 */
using Accpac;
using Accpac.Payroll;
using Fast_Timecard_Entry.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

namespace Helpers
{
    internal class General
    {
        public static Accpac.Controller Accpac { get; set; } = null;
        public static PayrollInfo PayrollInfo;
        //---------------------------------------------------------------
        public static void ReportErrors(Exception ex)
        {
            StringBuilder strMessage = new StringBuilder();
            strMessage.AppendLine(ex.Message);

            if (General.Accpac == null)
            {
                // Without a controller, the user sees only the message, while the log entry
                // written below also carries the call stack.
                Progress.UIMessage(strMessage.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, false, TraceEventType.Information);

                strMessage.AppendLine("Call Stack Follows:");
                strMessage.AppendLine(ex.ToString());
                Progress.LogMessage(strMessage.ToString(), TraceEventType.Error);
            }
            else
                Accpac.ReportErrors(ex);
        }

        //---------------------------------------------------------------
        public static string CollectionToString(IEnumerable<string> col, string Delimiter, string Prefix = "", string Suffix = "")
        {
            // Starting from null marks the first item, so no delimiter is placed before it. An
            // empty collection returns null rather than "". Example: {"a","b"} with "," and
            // prefix/suffix "[" "]" gives "[a],[b]".
            string output = null;
            foreach (string s in col)
            {
                if (output != null)
                    output += Delimiter;

                output += Prefix + s + Suffix;
            }

            return output;
        }

        //---------------------------------------------------------------
        public static string RandomString(string AllowedCharacters, int Length)
        {
            if (string.IsNullOrEmpty(AllowedCharacters))
                throw new Exception("AllowedCharacters parameter cannot be an empty string");

            Random rnd = new Random();
            string ret = "";
            for (int i = 0; i < Length; i++)
            {
                // The upper bound of Next is exclusive, so idx falls in 0..Length-1. A Length of
                // zero or less returns "".
                int idx = rnd.Next(0, AllowedCharacters.Length);
                ret += AllowedCharacters.Substring(idx, 1);
            }

            return ret;
        }

        //---------------------------------------------------------------
        public static List<Model.EarnDedModel> earndeds { get; set; }
        public static string PayrollViewPrefix
        {
            get
            {
                if (PayrollInfo == null) return "";
                // Returns "UP" for the US payroll type and "CP" for any other type. With no
                // payroll info it returns an empty prefix.
                return PayrollInfo.PayrollType == PayrollTypeEnum.US ? "UP" : "CP";
            }
        }

        public static List<EmployeeSelectionModel> EmployeeSelections { get; set; } = new List<EmployeeSelectionModel>();
    }
}
