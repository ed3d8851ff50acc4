using System;
using System.IO;
using Helpers;

namespace Helpers.Tests
{
    /// <summary>
    /// Signs on, as the program does, to a fresh copy of the sample company in a data folder of
    /// its own (ACCPAC_DATA), so that no test sees another's changes.
    /// </summary>
    static class TestCompany
    {
        public static string DataFolder { get; private set; }

        public static Accpac.Controller Open(string companyId = "SAMPLE")
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "fte-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataFolder);
            Environment.SetEnvironmentVariable("ACCPAC_DATA", DataFolder);
            Progress.Unattended = true;

            var accpac = new Accpac.Controller();
            accpac.OpenSessionWithLogin("ADMIN", "ADMIN", companyId, DateTime.Today);
            General.Accpac = accpac;
            using (var payroll = new Accpac.Payroll.Controller(accpac))
                General.PayrollInfo = payroll.GetPayrollInfoAsync().Result;
            using (var processing = new Processing(accpac))
                General.earndeds = processing.LoadEarnDeds().Result;
            return accpac;
        }
    }
}
