/*
 * Loads payroll reference data through an Accpac controller: earning/deduction codes, employee
 * selection lists with their members, and active employees with the earning/deduction codes
 * assigned to them. Each loader opens a query view, fetches rows one at a time on thread-pool
 * tasks, folds the rows into model lists and then closes the view. LoadActiveEmployeesAsync needs
 * the list returned by LoadEarnDeds, because it attaches only codes found in that list. Progress
 * messages are routed through one Progress instance created in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using System.Diagnostics;
using System.Text;
using System.Threading.Tasks;
using Fast_Timecard_Entry.Model;

namespace Helpers
{
    public class Processing : IDisposable
    {
        #region Progress
        private IProgress<ProgressUpdateStatusDataModel> progress;
        #endregion

        #region Members

        private Accpac.Controller accpac = null;
        #endregion

        #region Initialization
        public Processing(Accpac.Controller accpac)
        {
            // Progress<T> captures the synchronization context current at construction, so reports
            // made after the awaits below are raised on that context and handled by
            // Progress.UpdateStatusForAsync.
            this.progress = new Progress<ProgressUpdateStatusDataModel>();
            ((Progress<ProgressUpdateStatusDataModel>)progress).ProgressChanged += Progress.UpdateStatusForAsync;
            this.accpac = accpac;
        }

        public async Task<List<Model.EarnDedModel>> LoadEarnDeds()
        {
            List<Model.EarnDedModel> earndeds = new List<Model.EarnDedModel>();
            // Both opening the view and each Fetch run on Task.Run, so the calling thread stays
            // free while the COM query works.
            AccpacCOMAPI.AccpacView view = await Task.Run(() => accpac.OpenQueryView("select EARNDED, LONGDESC, SHORTDESC, ECALCMETH from " + General.PayrollViewPrefix + "DTLM"));
            while (await Task.Run(() => view.Fetch()))
            {
                string code = view.Fields.Item("EARNDED").Value;
                progress.Report(new ProgressUpdateStatusDataModel { Message = "Loading earning/deduction code " + code + "...", WriteToLog = false });
                int employeeCalcMethod = view.Fields.Item("ECALCMETH").Value;
                // An employee calculation method of 4 or 5 marks the code as hourly; any other
                // value leaves IsHourly false.
                earndeds.Add(new Model.EarnDedModel
                {
                    Code = code,
                    Description = view.Fields.Item("LONGDESC").Value,
                    ShortDescription = view.Fields.Item("SHORTDESC").Value,
                    IsHourly = (employeeCalcMethod == 4) || (employeeCalcMethod == 5)
                });
            }
            accpac.CloseView(view);
            return earndeds;
        }

        public async Task<List<EmployeeSelectionModel>> LoadEmployeeSelectionsAsync()
        {
            List<EmployeeSelectionModel> selections = new List<EmployeeSelectionModel>();
            string stmt =
                "select h.EMPLISTID, h.EMPLISTDSC, d.EMPLOYEE from " + General.PayrollViewPrefix + "ESLH h left join " + General.PayrollViewPrefix +
                "ESLD d on h.EMPLISTID = d.EMPLISTID ";
            AccpacCOMAPI.AccpacView view = await Task.Run(() => accpac.OpenQueryView(stmt));
            while (await Task.Run(() => view.Fetch()))
            {
                string selectionCode = view.Fields.Item("EMPLISTID").Value;
                string selectionDescription = view.Fields.Item("EMPLISTDSC").Value;
                string employeeCode = view.Fields.Item("EMPLOYEE").Value;
                // The join yields one row per list member, so the first row of a list creates its
                // model and later rows only add members. Each lookup is a linear search over the
                // lists built so far.
                EmployeeSelectionModel selection = selections.FirstOrDefault (s => s.Code == selectionCode);
                if (selection == null)
                {
                    selection = new EmployeeSelectionModel
                    {
                        Code = selectionCode,
                        Description = selectionDescription
                    };
                    selections.Add(selection);
                }
                // Because of the left join, a list with no members yields one row with a blank
                // employee code, which is not a member.
                if (!string.IsNullOrWhiteSpace(employeeCode))
                    selection.EmployeeCodes.Add(employeeCode);
            }
            accpac.CloseView(view);
            return selections;
        }

        public async Task<List<Model.EmployeeModel>> LoadActiveEmployeesAsync(List<Model.EarnDedModel> earndeds)
        {
            List<Model.EmployeeModel> employees = new List<Model.EmployeeModel>();
            // Only employees with STATUS 1 are read. The left join returns one row per assigned
            // earning/deduction, or one row with no code for an employee who has none.
            AccpacCOMAPI.AccpacView view = await Task.Run(() => accpac.OpenQueryView(
                "select e.EMPLOYEE, e.FULLNAME, p.EARNDED " +
                "from " + General.PayrollViewPrefix + "EMPL e " +
                "left join " + General.PayrollViewPrefix + "EMPD p on e.EMPLOYEE = p.EMPLOYEE " + 
                "where [STATUS] = 1"));
            while (await Task.Run(() => view.Fetch()))
            {
                string EmployeeCode = view.Fields.Item("EMPLOYEE").Value;
                string FullName = view.Fields.Item("FULLNAME").Value;
                string earncode = view.Fields.Item("EARNDED").Value;
                progress.Report(new ProgressUpdateStatusDataModel { Message = "Loading details of employee " + EmployeeCode + "...", WriteToLog = false });
                // Rows are merged per employee code. For example, three rows for the same employee
                // give one model whose Pay is filled from those three rows.
                Model.EmployeeModel employee = employees.Where(e => e.Code == EmployeeCode).FirstOrDefault();
                if (employee == null)
                {
                    employee = new Model.EmployeeModel
                    {
                        Code = EmployeeCode,
                        FullName = FullName
                    };
                    employees.Add(employee);
                }
                // Codes missing from earndeds are dropped, including the empty code from an
                // employee with no assignments, who then keeps an empty Pay list.
                var earnded = earndeds.Where(e => e.Code == earncode).FirstOrDefault();
                if (earnded != null)
                    employee.Pay.Add(earnded);
            }
            accpac.CloseView(view);
            return employees;
        }
        #endregion

        /// <summary>
        /// With no controller, the user is shown only the message as a warning, then the message
        /// plus the full exception text is logged at Error level. Otherwise reporting is left to
        /// the controller.
        /// </summary>
        private void ReportErrors(Exception ex)
        {
            StringBuilder sbErrors = new StringBuilder();
            sbErrors.AppendLine(ex.Message);
            if (accpac == null)
            {
                Progress.UIMessage(sbErrors.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, false, TraceEventType.Information);
                sbErrors.AppendLine("Call Stack Follows:");
                sbErrors.AppendLine(ex.ToString());
                Progress.LogMessage(sbErrors.ToString(), TraceEventType.Error);
            }
            else
            {
                accpac.ReportErrors(ex);
            }
        }

        /// <summary>
        /// Holds no resources of its own, and the controller passed to the constructor is not
        /// disposed here.
        /// </summary>
        public void Dispose()
        {              
        }
    }
}
