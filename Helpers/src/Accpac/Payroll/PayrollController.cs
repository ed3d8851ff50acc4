/*
 * Finds which payroll module is installed and at what version by querying the Accpac view CSAPP,
 * running each blocking view call on the thread pool. The constructor links a Progress instance to
 * a shared status-update handler.
 */
using System;
using System.Threading.Tasks;

namespace Accpac.Payroll
{
    internal class Controller : IDisposable
    {
        private IProgress<Helpers.ProgressUpdateStatusDataModel> progress;
        private Accpac.Controller accpac = null;


        public Controller(Accpac.Controller accpac)
        {
            this.progress = new Progress<Helpers.ProgressUpdateStatusDataModel>();
            ((Progress<Helpers.ProgressUpdateStatusDataModel>)this.progress).ProgressChanged += Helpers.Progress.UpdateStatusForAsync;
            this.accpac = accpac;
        }


        public async Task<PayrollInfo> GetPayrollInfoAsync()
        {
            PayrollInfo pinfo = null;
            // The query matches selector UP or CP. Only the first fetched row is read, so if both
            // rows exist, the result depends on row order.
            var view = await Task.Run(() => this.accpac.OpenQueryView("select SELECTOR, PGMVER from CSAPP where SELECTOR in ('UP', 'CP')"));
            // With no matching row, pinfo stays null and the method returns null.
            if (await Task.Run(() => view.Fetch()))
            {
                // Any selector other than "UP" is treated as Canada.
                pinfo = new PayrollInfo()
                {
                    PayrollType = view.Fields.Item("SELECTOR").Value == "UP" ? PayrollTypeEnum.US : PayrollTypeEnum.Canada,
                    Version = view.Fields.Item("PGMVER").Value
                };
            }
            this.accpac.CloseView(view);
            return pinfo;
        }


        #region IDisposable Members
        public void Dispose()
        {
        }
        #endregion // IDisposable Members
    }


    public class PayrollInfo
    {
        public PayrollTypeEnum PayrollType { get; set; }
        public string Version { get; set; }
    }
}
