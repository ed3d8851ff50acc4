/*
 * Drives a payroll timecard entry screen over an Accpac session: start-up opens the session,
 * checks payroll and the license, and caches earnings/deductions and active employees. InitGrid
 * builds one editable column per configured earning/deduction code, and RefreshGrid fills one row
 * per timecard in Timecards, then a spacer row and a Totals row. Edits flow from
 * dgv_CellValueChanged into the matching TimecardHeader, and the Totals row is recomputed per
 * column. The Modified flags on those timecards make up the dirty state, which Save, Load,
 * settings changes and closing all consult. InitGrid replaces Timecards with an empty collection,
 * so it must run again before any reload.
 */
using Accpac;
using Accpac.Payroll;
using Accpac.Payroll.Timecard;
using Fast_Timecard_Entry.Configuration;
using Fast_Timecard_Entry.Forms;
using Fast_Timecard_Entry.Model;
using Helpers;
using Microsoft.VisualBasic.Logging;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Main
{
    public partial class MainForm : Form
    {
        #region Properties

        /// <summary>
        /// Command-line arguments set from outside the form; when at least one is present, the
        /// first is passed to OpenSessionSpecific instead of opening the session through the
        /// manager.
        /// </summary>
        public string[] args = null;

        /// <summary>
        /// These five names identify the fixed, read-only grid columns; IsFixedColumn tests against
        /// exactly this set, so a new fixed column must be added in both places.
        /// </summary>
        const string COLNAME_EMPLOYEENO = "EmployeeNo";
        const string COLNAME_FULLNAME = "FullName";
        const string COLNAME_TIMECARDNO = "TimecardNo";
        const string COLNAME_REUSABLE = "Reusable";
        const string COLNAME_PERIODEND = "PeriodEnd";

        /// <summary>
        /// Replaced by LoadActiveEmployeesAsync at start-up, on Load and after a license change;
        /// rows whose employee is missing here are left out of the grid.
        /// </summary>
        List<EmployeeModel> Employees { get; set; }
        /// <summary>
        /// In-memory timecards shown in the grid; edits, auto-distribution and template generation
        /// all change these objects, and Save writes them back.
        /// </summary>
        TimecardHeaders Timecards { get; set; }

        /// <summary>
        /// While true, UpdateTotalAmount returns at once, so filling many cells does not recompute
        /// each total per cell.
        /// </summary>
        bool SuspendTotalsUpdates { get; set; } = false;
        /// <summary>
        /// While true, dgv_CellValueChanged ignores changes, so values written by code are not
        /// pushed back into the timecards.
        /// </summary>
        bool SuspendCellValueChangedEvent { get; set; } = false;

        #endregion

        #region Constructors

        public MainForm()
        {
            // Builds the controls and wires the event handlers declared in the designer part of
            // this class.
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Start-up order matters: the session must be open before payroll info is read, and
        /// earnings/deductions must be cached before employees, because the employee load takes
        /// General.earndeds.
        /// </summary>
        private async void frmMain_Load(object sender, EventArgs e)
        {
            // Any failure is reported, and the finally block hides the progress window on every
            // path, including the early returns.
            try
            {
                // Load the application configuration file
                AppConfig.Config = AppConfig.LoadAppConfig();

                // Connect to Accpac
                General.Accpac = new Accpac.Controller();

                // One argument opens the named session directly; with none, the session is opened
                // through the manager.
                if (args != null && args.Count() > 0)
                    General.Accpac.OpenSessionSpecific(args[0]);
                else
                    General.Accpac.OpenSessionWithManager();

                // The company ID is prefixed to the caption, for example "SAMINC - Fast Timecard
                // Entry".
                Text = General.Accpac.Session.CompanyID + " - " + Text;

                // Get the type of payroll (US/CAN)
                using (Accpac.Payroll.Controller payroll = new Accpac.Payroll.Controller(General.Accpac))
                {
                    General.PayrollInfo = await payroll.GetPayrollInfoAsync();
                }

                // A null result means no usable payroll was found; the form closes before any
                // license or grid work.
                if (General.PayrollInfo == null)
                {
                    Progress.UIMessage($"No compatible version of payroll is found in the current Sage 300 company. The application will close.", MessageBoxButtons.OK, MessageBoxIcon.Warning, trace_type: TraceEventType.Information);
                    Close();
                    return;
                }

                // Load license information
                if (LicenseConfig.LicenseFileExists())
                {
                    // A license file on disk is loaded; otherwise an evaluation license is created
                    // and saved at once, so the next start finds a file.
                    LicenseConfig.License = LicenseConfig.LoadLicense();
                }
                else
                {
                    LicenseConfig.InitEvaluationLicense();
                    LicenseConfig.License.Save();
                }

                // With an invalid activation code the buttons are disabled and start-up stops, so
                // the grid gets no columns and no data is cached.
                if (!LicenseConfig.IsActivationCodeValid())
                {
                    Progress.UIMessage("Activation Code is invalid. Please contact your business partner for a new license.", MessageBoxButtons.OK, MessageBoxIcon.Error, trace_type: TraceEventType.Information);
                    EnableFunctionality(LicenseConfig.IsActivationCodeValid());
                    return;
                }

                // Days left decide the path: 0 or less stops start-up with the buttons set by
                // IsLicenseValid; 1 to 29, for example 12, shows "expire in 12 days" and carries
                // on; 30 or more carries on silently.
                int DaysLeft = LicenseConfig.EvaluationDaysLeft();
                if (DaysLeft <= 0)
                {
                    Progress.UIMessage("The license has expired. Please contact your business partner for a new license.", MessageBoxButtons.OK, MessageBoxIcon.Warning, trace_type: TraceEventType.Information);
                    EnableFunctionality(LicenseConfig.IsLicenseValid());
                    return;
                }

                if (DaysLeft < 30)
                {
                    Progress.UIMessage($"Your license will expire in {DaysLeft} days. Please contact your business partner for a new license.", MessageBoxButtons.OK, MessageBoxIcon.Information, trace_type: TraceEventType.Information);
                }

                // The status bar shows the licensee and expiry only once the checks above have
                // passed.
                ShowLicenseInfo();

                Progress.Show(this, "Initializing", "Setting up the entry grid...");

                // The Processing helper is disposed once both caches are filled; InitGrid then
                // reads General.earndeds to build the editable columns.
                using (var processing = new Helpers.Processing(General.Accpac))
                {
                    Progress.UpdateStatus("Caching earnings / deductions...");
                    General.earndeds = await processing.LoadEarnDeds();

                    Progress.UpdateStatus("Caching employee information...");
                    Employees = await processing.LoadActiveEmployeesAsync(General.earndeds);
                }

                InitGrid();
            }
            catch (Exception ex)
            {
                General.ReportErrors(ex);
            }
            finally
            {
                Progress.Hide();
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                General.ReportErrors(ex);
            }
        }

        /// <summary>
        /// Changing settings rebuilds the grid, which drops every loaded timecard, so unsaved
        /// changes are confirmed first.
        /// </summary>
        private async void mnuSettingsSettings_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsDirty)
                {
                    if (Progress.UIMessage("The screen contains unsaved changes. Are you sure you want to change the settings without saving?",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, trace_type: TraceEventType.Information) == DialogResult.No)
                        return;
                }

                EarningsDeductionsForm frm = new EarningsDeductionsForm();
                // The dialog works on a clone of the configuration; whatever it commits, the
                // reload below runs whatever the dialog result.
                frm.Config = AppConfig.Config.Clone(); 
                frm.EarnDeds = General.earndeds;

                frm.ShowDialog(this);
                frm.Dispose();

                // The user may have changed disabled columns.
                // Reload everything
                using (var processing = new Helpers.Processing(General.Accpac))
                {
                    // Earnings/deductions are reloaded and the columns rebuilt, because the set of
                    // configured codes may have changed; Employees is not reloaded here.
                    General.earndeds = await processing.LoadEarnDeds();
                }

                InitGrid();
            }
            catch (Exception ex)
            {
                General.ReportErrors(ex);
            }
            finally
            {
                Progress.Hide();
            }
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                General.ReportErrors(ex);
            }
        }

        /// <summary>
        /// Rebuilds the grid layout from scratch and resets Timecards to an empty collection, so
        /// the grid and the data start empty and consistent.
        /// </summary>
        private void InitGrid()
        {
            // Clear the grid and add the columns

            dgv.Rows.Clear();
            dgv.Columns.Clear();
            Timecards = new TimecardHeaders();

            // The five fixed columns come first, in the same order as the values passed to
            // dgv.Rows.Add in RefreshGrid; reordering one without the other puts values in the
            // wrong cells.
            dgv.Columns.Add(new DataGridViewTextBoxColumn()
            {
                Name = COLNAME_EMPLOYEENO,
                HeaderText = "Employee No",
                Width = 100,
                ReadOnly = true,
                SortMode = DataGridViewColumnSortMode.NotSortable,
            });

            dgv.Columns.Add(new DataGridViewTextBoxColumn()
            {
                Name = COLNAME_FULLNAME,
                HeaderText = "Name",
                Width = 150,
                ReadOnly = true,
                SortMode = DataGridViewColumnSortMode.NotSortable,
            });

            dgv.Columns.Add(new DataGridViewTextBoxColumn()
            {
                Name = COLNAME_TIMECARDNO,
                HeaderText = "Timecard No",
                Width = 100,
                ReadOnly = true,
                SortMode = DataGridViewColumnSortMode.NotSortable,
            });

            dgv.Columns.Add(
                new DataGridViewCheckBoxColumn()
                {
                    Name = COLNAME_REUSABLE,
                    HeaderText = COLNAME_REUSABLE,
                    Width = 100,
                    ReadOnly = true,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                });

            dgv.Columns.Add(
                new DataGridViewTextBoxColumn()
                {
                    Name = COLNAME_PERIODEND,
                    HeaderText = "Period End",
                    Width = 100,
                    ReadOnly = true,
                    DefaultCellStyle = new DataGridViewCellStyle() { Format = "MM/dd/yyyy" },
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                });

            // One style object is shared by every earning/deduction cell and header:
            // right-aligned, two decimals with thousands separators, so 1234.5 shows as 1,234.50.
            DataGridViewCellStyle style = new DataGridViewCellStyle()
            {
                Alignment = DataGridViewContentAlignment.TopRight,
                Format = "#,##0.00",
            };

            // Add columns
            foreach (var earnded in General.earndeds)
            {
                // A column is added only for codes that are both cached from payroll and listed in
                // the configuration, in the order of General.earndeds; UpdateAllTotals applies the
                // same filter, so every total it writes has a column.
                if (AppConfig.Config.EarningCodes.Any(ec => ec.Code == earnded.Code))
                {
                    // The column name is the earning/deduction code itself; later code finds cells
                    // by that name and treats any non-fixed column name as a code.
                    var newColumn = new DataGridViewTextBoxColumn()
                    {
                        Name = earnded.Code,
                        HeaderText = earnded.Code,
                        Width = 100,
                        ReadOnly = false,
                        DefaultCellStyle = style,
                        ValueType = typeof(decimal),
                        SortMode = DataGridViewColumnSortMode.NotSortable
                    };
                    newColumn.HeaderCell.Style = style;

                    dgv.Columns.Add(newColumn);
                }
            }
        }

        /// <summary>
        /// Load timecards from Sage 300 to the screen
        /// </summary>
        private async void cmdLoad_Click(object sender, EventArgs e)
        {
            try
            {
                // Reloading replaces all rows and timecards, so unsaved changes are confirmed
                // first.
                if (IsDirty)
                {
                    if (Progress.UIMessage("The screen contains unsaved changes. Are you sure you want to re-load the data without saving?",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, trace_type: TraceEventType.Information) == DialogResult.No)
                        return;
                }

                dgv.Rows.Clear();

                using (var processing = new Helpers.Processing(General.Accpac))
                using (var tc = new Accpac.Payroll.Timecard.Controller(General.Accpac, General.PayrollInfo.PayrollType))
                {
                    Progress.Show(this, "Loading Timecards");

                    // Employees are reloaded as well, so timecards match the current active
                    // employee list when the grid is filled.
                    Employees = await processing.LoadActiveEmployeesAsync(General.earndeds);

                    Progress.UpdateStatus("Loading active timecards for the employees...");

                    tc.OpenViews();
                    // The range boxes are upper-cased by the controls, and the "To" boxes start
                    // filled with Z's, so an empty "From" with the default "To" covers every code.
                    Timecards = await Task.Run(() => tc.LoadTimecards(txtEmployeeFrom.Text, txtEmployeeTo.Text, txtTimecardFrom.Text, txtTimecardTo.Text));
                }

                // Filling the grid writes cell values with events suspended, and the Modified
                // flags are then cleared so freshly loaded data is not treated as dirty.
                RefreshGrid();
                Timecards.ForEach(m => m.Modified = false);
            }
            catch (Exception ex)
            {
                General.ReportErrors(ex);
            }
            finally
            {
                // Totals updates are switched back on even when loading failed, so later edits
                // still recompute the Totals row.
                SuspendTotalsUpdates = false;
                Progress.Hide();
            }
        }

        /// <summary>
        /// Rows are rebuilt from Timecards with drawing, totals and change events suspended, so
        /// writing hundreds of cells neither repaints nor marks any timecard changed.
        /// </summary>
        private void RefreshGrid()
        {
            try
            {
                dgv.Rows.Clear();
                dgv.SuspendDrawing();
                SuspendTotalsUpdates = true;
                SuspendCellValueChangedEvent = true;

                foreach (var timecard in Timecards)
                {
                    // Timecards whose employee is not in Employees get no row; only the first
                    // match by code is used.
                    var employee = Employees.Where(emp => emp.Code == timecard.EmployeeNo).FirstOrDefault();
                    if (employee == null)
                    {
                        continue;
                    }

                    Progress.UpdateStatus($"Adding employee {employee.Code} to the data entry screen...");

                    dgv.Rows.Add(employee.Code, employee.FullName, timecard.TimecardNo, timecard.ReuseTimecard, timecard.PeriodEndDate);
                    // The row just added is the last one, so its cells can be filled by column
                    // name.
                    var row = dgv.Rows[dgv.Rows.Count - 1];

                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        var columnName = dgv.Columns[cell.ColumnIndex].Name;

                        // Continue if this is not one of the fixed columns
                        if (!IsFixedColumn(columnName))
                        {
                            // Cells for codes the employee does not have are locked and greyed, so
                            // values can only be entered for that employee's own pay items.
                            bool EmployeeHasIt = employee.Pay.Any(p => p.Code == columnName);

                            // Mark column as readonly and shade it in light gray if the employee if this employee does not have this pay
                            cell.ReadOnly = !EmployeeHasIt;
                            cell.Style.BackColor = EmployeeHasIt ? SystemColors.Window : SystemColors.ControlLight;

                            // The detail for this code is shown as hours when the
                            // earning/deduction is hourly and as the rate/amount/percent
                            // otherwise; an unknown code counts as not hourly.
                            var detail = timecard.Details.Where(d => d.EarnDed == columnName).FirstOrDefault();
                            if (detail != null)
                            {
                                var earnded = General.earndeds.Where(e => e.Code == columnName).FirstOrDefault();
                                bool IsHourly = earnded?.IsHourly ?? false;

                                if (IsHourly)
                                    cell.Value = detail.Hours;
                                else
                                    cell.Value = detail.RateAmtPct;
                            }
                            else
                            {
                                // Assume that the value for the column is zero
                                if (EmployeeHasIt) cell.Value = 0m;
                                else cell.Value = null;
                            }
                        }
                    }
                }

                // A blank spacer row, then the Totals row, which must stay last because
                // UpdateTotalAmount writes to the final row; both have no employee number, so
                // edits in them are ignored.
                dgv.Rows.Add(1);

                // Add totals row
                dgv.Rows.Add("", "Totals");

                // Totals are re-enabled before UpdateAllTotals, while cell change events stay
                // suspended, so writing the totals does not feed back into any timecard.
                SuspendTotalsUpdates = false;
                UpdateAllTotals();
            }
            catch (Exception ex)
            {
                // The exception is rethrown with the same message for the caller to report; the
                // finally block still restores drawing and both suspend flags.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                dgv.ResumeDrawing();
                SuspendTotalsUpdates = false;
                SuspendCellValueChangedEvent = false;
            }
        }

        /// <summary>
        /// Recomputes the Totals cell for every column InitGrid created, using the same
        /// configured-and-cached filter.
        /// </summary>
        private void UpdateAllTotals()
        {
            foreach (var ec in AppConfig.Config.EarningCodes)
            {
                if (General.earndeds.Any(ed => ed.Code == ec.Code)) UpdateTotalAmount(ec.Code);
            }
        }

        private void UpdateTotalAmount(string EarnDedCode)
        {
            // Each guard returns without writing: totals suspended, an empty grid, or no employees
            // or timecards loaded.
            if (SuspendTotalsUpdates) return;

            if (dgv.Rows.Count == 0) return;
            if (Employees == null || Employees.Count == 0) return;
            if (Timecards == null || Timecards.Count == 0) return;

            var total = 0m;

            foreach (var timecard in Timecards)
            {
                // Sums the non-null hours-or-amount of every detail with this code across all
                // timecards in Timecards; for example, details of 8.00 and 4.50 on the same code
                // give 12.50.
                total += timecard.Details.Where(detail => detail.EarnDed == EarnDedCode && detail.RateAmtPctOrHours != null).Sum(detail => (decimal)detail.RateAmtPctOrHours);
            }

            dgv.Rows[dgv.Rows.Count - 1].Cells[EarnDedCode].Value = total;
        }

        /// <summary>
        /// Raised by the grid when typed text cannot be converted to the column's decimal type; the
        /// message is shown and the grid keeps the cell in edit.
        /// </summary>
        private void dgv_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            Progress.UIMessage(e.Exception.Message, MessageBoxButtons.OK, MessageBoxIcon.Warning, trace_type: TraceEventType.Information);
        }

        /// <summary>
        /// Pushes an edited amount into its timecard: the row's fixed cells identify the timecard,
        /// the column name gives the earning/deduction code, and the Totals cell for that column is
        /// then recomputed.
        /// </summary>
        private void dgv_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (SuspendCellValueChangedEvent) return;

            try
            {
                var EarnDedCode = dgv.Columns[e.ColumnIndex].Name;

                if (IsFixedColumn(EarnDedCode))
                {
                    return;
                }

                // Employee and timecard numbers come from FormattedValue as strings; the reusable
                // flag and period end are read as their raw nullable values for the match below.
                string EmployeeNo = (string)dgv.Rows[e.RowIndex].Cells[COLNAME_EMPLOYEENO].FormattedValue;
                string TimecardNo = (string)dgv.Rows[e.RowIndex].Cells[COLNAME_TIMECARDNO].FormattedValue;
                bool? ReuseTimecard = (bool?)dgv.Rows[e.RowIndex].Cells[COLNAME_REUSABLE].Value;
                DateTime? PeriodEnd = (DateTime?)dgv.Rows[e.RowIndex].Cells[COLNAME_PERIODEND].Value;

                // The spacer and Totals rows have no employee number, so edits there stop here.
                if (string.IsNullOrEmpty(EmployeeNo))
                {
                    return;
                }

                // The formatted text is parsed again, so a grouped value such as "1,234.50" still
                // parses to 1234.50; text that does not parse, such as an emptied cell, is
                // reported as an error.
                var newValue = dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].FormattedValue.ToString();

                if (!decimal.TryParse(newValue, out decimal value)) throw new Exception("Cannot convert value " + newValue + " to amount.");

                var emp = Employees.Where(emp => emp.Code == EmployeeNo).First();

                // Reusable timecards match on employee, number and flag alone; non-reusable ones
                // must also match the period end date, since one number can recur for several
                // periods.
                var timecard = Timecards.Where(tc => tc.EmployeeNo == EmployeeNo && tc.TimecardNo == TimecardNo && tc.ReuseTimecard == ReuseTimecard && (tc.ReuseTimecard == true || (tc.ReuseTimecard == false && tc.PeriodEndDate == PeriodEnd))).FirstOrDefault();
                // The value is rounded to two places first, so 3.456 is stored as 3.46; with no
                // matching timecard nothing is stored, but the total is still recomputed.
                if (timecard != null) timecard.SetEarnDedAmount(EarnDedCode, Math.Round(value, 2));

                UpdateTotalAmount(EarnDedCode);
            }
            catch (Exception ex)
            {
                General.ReportErrors(ex);
            }
        }

        /// <summary>
        /// True when any loaded timecard is flagged Modified; false when nothing has been loaded.
        /// </summary>
        private bool IsDirty
        {
            get
            {
                if (Timecards == null) return false;
                return Timecards.Any(tc => tc.Modified);
            }
        }

        private async void cmdSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Save needs loaded or created timecards; with none, the user is told to load
                // first.
                if (Timecards == null || Timecards.Count == 0)
                {
                    Progress.UIMessage("There are no timecards to save. Please click the Load button to load timecards first.", MessageBoxButtons.OK, MessageBoxIcon.Warning, trace_type: TraceEventType.Information);
                    return;
                }

                Progress.Show(this, "Saving Timecards");

                using (var tc = new Accpac.Payroll.Timecard.Controller(General.Accpac, General.PayrollInfo.PayrollType))
                {
                    tc.OpenViews();

                    // Only modified timecards are written, one at a time on a worker thread; each
                    // flag is cleared right after its own upsert, so if one fails the loop stops
                    // and the rest stay flagged for the next save.
                    foreach (var timecard in Timecards.Where(tcard => tcard.Modified))
                    {
                        Progress.UpdateStatus($"Saving timecard for employee '{timecard.EmployeeNo}', Timecard No '{timecard.TimecardNo}', Reusable={timecard.ReuseTimecard}, PeriodEnd={timecard.PeriodEndDate}...");
                        await Task.Run(() => tc.UpsertTimecard(timecard));
                        timecard.Modified = false;
                    }
                }
            }
            catch (Exception ex)
            {
                General.ReportErrors(ex);
            }
            finally
            {
                Progress.Hide();
            }
        }

        /// <summary>
        /// Closing with unsaved changes asks first; answering No cancels the close, and if the
        /// prompt itself fails the form still closes.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (IsDirty)
                {
                    if (Progress.UIMessage("You have unsaved changes. Are you sure you want to close without saving?",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, trace_type: TraceEventType.Information) == DialogResult.No)
                    {
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception ex)
            {
                General.ReportErrors(ex);
            }
        }

        /// <summary>
        /// True for the five fixed column names; every other column name is treated as an
        /// earning/deduction code.
        /// </summary>
        private bool IsFixedColumn(string ColumnName)
        {
            return ColumnName == COLNAME_EMPLOYEENO || ColumnName == COLNAME_FULLNAME || ColumnName == COLNAME_PERIODEND || ColumnName == COLNAME_REUSABLE || ColumnName == COLNAME_TIMECARDNO;
        }

        /// <summary>
        /// Writes the row index to the console on leave and enter; with user row-adding turned off,
        /// NewRowIndex is -1.
        /// </summary>
        private void dgv_RowLeave(object sender, DataGridViewCellEventArgs e)
        {
            Console.WriteLine($"Row Leave {e.RowIndex}. New row index is {dgv.NewRowIndex}.");
        }

        private void dgv_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            Console.WriteLine($"Row Enter {e.RowIndex}. New row index is {dgv.NewRowIndex}.");
        }

        /// <summary>
        /// Spreads one amount over every loaded timecard whose employee has the chosen
        /// earning/deduction, rounding each share to cents and carrying the rounding so the shares
        /// add up to the exact amount.
        /// </summary>
        private void cmdDistribute_Click(object sender, EventArgs e)
        {
            AutoDistributeForm distributeForm = null;

            try
            {
                // An empty grid means nothing was loaded or created, so there is nothing to
                // distribute over.
                if (dgv.Rows.Count == 0)
                {
                    Progress.UIMessage($"The time entry screen is empty. Please load or create timecards and try again.", MessageBoxButtons.OK, MessageBoxIcon.Warning, trace_type: TraceEventType.Information);
                    return;
                }

                distributeForm = new AutoDistributeForm();

                if (distributeForm.ShowDialog(this) != DialogResult.OK) return;

                decimal newAmtPctHrs = distributeForm.Amount;
                string EarnDed = distributeForm.EarnDed;

                // Targets are timecards whose employee is loaded and has the chosen code among
                // their pay items; the others are left untouched.
                TimecardHeaders targetTimecards = new TimecardHeaders();
                foreach (var timecard in Timecards)
                {
                    var emp = Employees.Where(emp => emp.Code == timecard.EmployeeNo).FirstOrDefault();
                    if (emp == null) continue;

                    // Continue if the employee does not have the earded to distribute to
                    var pay = emp.Pay.Where(pay => pay.Code == EarnDed).FirstOrDefault();
                    if (pay == null) continue;

                    targetTimecards.Add(timecard);
                }

                int TimecardCount = targetTimecards.Count();

                // Example with 100.00 over 3 timecards: the equal share is 33.3333…; the first
                // gets 33.33 and carries +0.0033, the second gets round(33.3367) = 33.34 and
                // carries -0.0033, and the last gets 100.00 - 66.67 = 33.33.
                decimal equalAmount = newAmtPctHrs / TimecardCount;

                decimal total_distributed = 0m;
                decimal remainder = 0m;

                foreach (var timecard in targetTimecards)
                {
                    decimal amount;

                    // The last target takes whatever is left, so the parts add up to exactly the
                    // entered amount; with a single target it receives the full amount.
                    if (timecard == targetTimecards.Last())
                    {
                        amount = newAmtPctHrs - total_distributed;
                    }
                    else
                    {
                        // Adding the carried remainder before rounding keeps the running error
                        // under half a cent.
                        amount = Math.Round(equalAmount + remainder, 2);
                        total_distributed += amount;
                        remainder = equalAmount + remainder - amount;
                    }

                    timecard.SetEarnDedAmount(EarnDed, amount);
                }

                // The grid is rebuilt from the changed timecards, which also recomputes every
                // total.
                RefreshGrid();
            }
            catch (Exception ex)
            {
                General.ReportErrors(ex);
            }
            finally
            {
                if (distributeForm != null) distributeForm.Dispose();
                distributeForm = null;
            }
        }

        private void cmdNewTimecard_Click(object sender, EventArgs e)
        {
            NewTimecardForm newTimecardForm = new NewTimecardForm();

            try
            {
                // The dialog gets the form's own employee list and timecard collection, not
                // copies, and afterwards reports whether the grid needs rebuilding and which
                // timecard to select.
                newTimecardForm.employees = Employees;
                newTimecardForm.timecards = Timecards;

                // On cancel the return still passes through finally, so the dialog is always
                // disposed.
                if (newTimecardForm.ShowDialog(this) != DialogResult.OK) return;

                if (newTimecardForm.NeedToRefreshGrid) RefreshGrid();

                HighlightTimecard(newTimecardForm.EmployeeNo, newTimecardForm.TimecardNo, newTimecardForm.Reusable, newTimecardForm.PeriodEnd);
            }
            catch (Exception ex)
            {
                General.ReportErrors(ex);
            }
            finally
            {
                newTimecardForm.Dispose();
                newTimecardForm = null;
            }
        }

        /// <summary>
        /// Selects the first grid row matching the employee, timecard number and reusable flag; for
        /// non-reusable timecards the period end must equal PeriodEnd.Date as well, and if no row
        /// matches nothing is selected.
        /// </summary>
        private void HighlightTimecard(string EmployeeNo, string TimecardNo, bool ReuseTimecard, DateTime PeriodEnd)
        {
            // Search the grid for the newly created timecard
            foreach (DataGridViewRow row in dgv.Rows)
            {
                // Employee and timecard numbers are tested first, so the spacer and Totals rows
                // fail before their empty reusable cell is cast to bool.
                if ((string)row.Cells[COLNAME_EMPLOYEENO].Value == EmployeeNo &&
                    (string)row.Cells[COLNAME_TIMECARDNO].Value == TimecardNo &&
                    (bool)row.Cells[COLNAME_REUSABLE].Value == ReuseTimecard

                    )
                {
                    if (ReuseTimecard)
                    {
                        SelectGridRow(row.Index);
                        return;
                    }

                    if ((DateTime)row.Cells[COLNAME_PERIODEND].Value == PeriodEnd.Date)
                    {
                        SelectGridRow(row.Index);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Moving the current cell to column 0 scrolls the row into view, and marking it Selected
        /// highlights the whole row.
        /// </summary>
        private void SelectGridRow(int RowIndex)
        {
            dgv.CurrentCell = dgv.Rows[RowIndex].Cells[0];
            dgv.Rows[RowIndex].Selected = true;
        }

        /// <summary>
        /// The license dialog edits a clone; the validity check afterwards drives the buttons and
        /// the status bar.
        /// </summary>
        private async void mnuSettingsLicense_Click(object sender, EventArgs e)
        {
            try
            {
                LicenseForm frm = new LicenseForm();
                frm.License = LicenseConfig.License.Clone();

                frm.ShowDialog(this);
                frm.Dispose();

                if (!LicenseConfig.IsLicenseValid()) Progress.UIMessage("License information is not correct.", MessageBoxButtons.OK, MessageBoxIcon.Warning, trace_type: TraceEventType.Information);
                EnableFunctionality(LicenseConfig.IsLicenseValid());
                ShowLicenseInfo();

                // With a valid license the caches are reloaded and the grid rebuilt, which also
                // empties Timecards and drops any loaded data.
                if (!LicenseConfig.IsLicenseValid()) return;

                // Reload everything
                using (var processing = new Helpers.Processing(General.Accpac))
                {
                    Progress.Show(this, "Initializing", "Setting up the entry grid...");
                    Progress.UpdateStatus("Caching earnings / deductions...");
                    General.earndeds = await processing.LoadEarnDeds();

                    Progress.UpdateStatus("Caching employee information...");
                    Employees = await processing.LoadActiveEmployeesAsync(General.earndeds);
                }

                InitGrid();
            }
            catch (Exception ex)
            {
                General.ReportErrors(ex);
            }
            finally
            {
                Progress.Hide();
            }
        }

        /// <summary>
        /// The status bar shows "Unknown" for both fields unless the current license is valid.
        /// </summary>
        private void ShowLicenseInfo()
        {
            if (!LicenseConfig.IsLicenseValid())
            {
                toolStripLicensedTo.Text = "Unknown";
                toolStripExpirationDate.Text = "Unknown";
                return;
            }

            toolStripLicensedTo.Text = LicenseConfig.License.LicensedTo;
            toolStripExpirationDate.Text = LicenseConfig.License.ExpirationDate.ToShortDateString();
        }

        /// <summary>
        /// Toggles the four data buttons together; the template generation button and the menus
        /// keep their state.
        /// </summary>
        private void EnableFunctionality(bool Enable)
        {
            cmdLoad.Enabled = Enable;
            cmdSave.Enabled = Enable;
            cmdNewTimecard.Enabled = Enable;
            cmdDistribute.Enabled = Enable;
        }

        private void mnuHelpAbout_Click(object sender, EventArgs e)
        {
            try
            {
                AboutBox frm = new AboutBox();
                frm.ShowDialog(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                General.ReportErrors(ex);
            }
        }

        private void mnuSettingsTemplates_Click(object sender, EventArgs e)
        {
            try
            {
                // The templates list runs as a modal dialog and is disposed when it closes.
                using (var frm = new TemplatesList())
                {
                    frm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                General.ReportErrors(ex);
            }
        }

        /// <summary>
        /// Generates timecards using the list of templates configured by the user
        /// </summary>
        private async void GenerateFromTemplatesButton_Click(object sender, EventArgs e)
        {
            // Adds template amounts into timecards for one period end date, reusing timecards
            // already in memory, then those in the database, and creating new ones only when
            // neither exists; everything in memory is saved at the end.
            try
            {
                DateTime timecardDate;

                using (var frm = new GenerateTimecardsForm())
                {
                    // Only Cancel leaves here; any other result goes on with the chosen date.
                    if (frm.ShowDialog(this) == DialogResult.Cancel) return;
                    timecardDate = frm.TimecardDate;
                }

                // Only templates marked Selected are processed, in their list order.
                List<AutoGenerationTemplate> selectedTemplates = AutoGenerationTemplates.Templates.Where(t => t.Selected).ToList();

                Progress.Show(this, "Generating Timecards", canCancel: true);

                using (Processing processing = new Processing(General.Accpac))
                using (Accpac.Payroll.Timecard.Controller tc = new Accpac.Payroll.Timecard.Controller(General.Accpac, General.PayrollInfo.PayrollType))
                {
                    tc.OpenViews();

                    Progress.UpdateStatus("Loading employee selections from Sage.", true);

                    // Employee selection lists are loaded once and shared by every template that
                    // uses a list instead of a code range.
                    List<EmployeeSelectionModel> employeeSelections = await processing.LoadEmployeeSelectionsAsync();

                    foreach (AutoGenerationTemplate template in selectedTemplates)
                    {
                        List<string> employeeCodes;

                        // Range templates take loaded employees whose trimmed code falls between
                        // the trimmed From and To codes; list templates take the codes stored in
                        // the named selection list, and a missing list stops the whole run.
                        if (template.EmployeeSelectionType == EmployeeSelectionTypeEnum.Range)
                            employeeCodes = Employees.Where(m => m.Code.TrimEnd().Between(template.EmployeeCodeFrom.TrimEnd(), template.EmployeeCodeTo.TrimEnd())).Select(m => m.Code.TrimEnd()).ToList();
                        else
                        {
                            var selection = employeeSelections.Where(s => s.Code.TrimEnd() == template.EmployeeSelectionListCode.TrimEnd()).FirstOrDefault();
                            if (selection == null) throw new InvalidOperationException("Employee selection list with code '" + template.EmployeeSelectionListCode + " does not exist.");
                            employeeCodes = selection.EmployeeCodes;
                        }

                        foreach (var employeeCode in employeeCodes)
                        {
                            Progress.UpdateStatus($"Generating timecard for employee '{employeeCode}' from template '{template.Code.TrimEnd()}'...", true);

                            // Use the existing timecard in memory (if it exists) or load it from the database.
                            var timecard = Timecards.Where(t => t.EmployeeNo.TrimEnd() == employeeCode.TrimEnd() && t.TimecardNo.TrimEnd() == template.TimecardNo.TrimEnd() && t.PeriodEndDate == timecardDate && t.ReuseTimecard == false).FirstOrDefault();
                            // The in-memory lookup needs a non-reusable timecard with the same
                            // trimmed employee and timecard numbers and the exact period end;
                            // failing that, one is loaded from the database and added to
                            // Timecards.
                            if (timecard == null)
                            {
                                timecard = tc.LoadOneTimecard(employeeCode, template.TimecardNo, false, timecardDate);
                                if (timecard != null) Timecards.Add(timecard);
                            }

                            // If the timecard doesn't exist, create a new one
                            if (timecard == null)
                            {
                                // A new timecard is non-reusable for the chosen date and starts
                                // with no details; the template details below fill it.
                                timecard = new TimecardHeader()
                                {
                                    EmployeeNo = employeeCode,
                                    TimecardNo = template.TimecardNo,
                                    PeriodEndDate = timecardDate,
                                    ReuseTimecard = false
                                };

                                Timecards.Add(timecard);
                            }

                            var employee = Employees.Where(m => m.Code.TrimEnd() == employeeCode.TrimEnd()).FirstOrDefault();
                            // Every employee code must be in the loaded Employees; one from a
                            // selection list that is not loaded stops the run.
                            if (employee == null) throw new InvalidOperationException("Cannot find employee with code '" + employeeCode.TrimEnd() + "'");

                            foreach (var templateDetail in template.Details)
                            {
                                // Verify the employee has the pay item.
                                if (employee.Pay.Any(p => p.Code.TrimEnd() == templateDetail.Code.TrimEnd()))
                                {
                                    // Get earnded from Sage to set the value
                                    var earnded = General.earndeds.Where(m => m.Code.TrimEnd() == templateDetail.Code.TrimEnd()).FirstOrDefault();
                                    // A template detail is applied only when the employee has that
                                    // pay item, and the code must also exist among the cached
                                    // earnings/deductions.
                                    if (earnded == null) throw new InvalidOperationException("Cannot find earning/deduction '" + templateDetail.Code.TrimEnd() + " in Sage Payroll.");

                                    // Load timecard detail if it exists.
                                    var timecardDetail = timecard.Details.Where(d => d.EarnDed.TrimEnd() == templateDetail.Code.TrimEnd()).FirstOrDefault();
                                    // A missing detail is created with zero hours and amount, so
                                    // the addition below always starts from a value.
                                    if (timecardDetail == null)
                                    {
                                        timecardDetail = new TimecardDetail()
                                        {
                                            EarnDed = earnded.Code,
                                            Hours = 0.0m,
                                            RateAmtPct = 0.0m
                                        };

                                        timecard.Details.Add(timecardDetail);
                                    }

                                    // Add the detail amount. If the timecard detail already existed, the amount will be addative
                                    if (earnded.IsHourly) timecardDetail.Hours += templateDetail.Value;
                                    else timecardDetail.RateAmtPct += templateDetail.Value;
                                }
                            }
                        }
                    }

                    // Every timecard in memory is saved here, not only the modified or generated
                    // ones, and each Modified flag is cleared after its own upsert.
                    foreach (var timecard in Timecards)
                    {
                        Progress.UpdateStatus($"Saving timecard for employee '{timecard.EmployeeNo}'...", true);
                        tc.UpsertTimecard(timecard);
                        timecard.Modified = false;
                    }
                }

                // An exception in any step above skips the save loop and this message, but
                // timecards already added to memory and amounts already added stay in Timecards.
                Progress.UIMessage("Timecard generation from templates completed successfully.", MessageBoxButtons.OK, MessageBoxIcon.Information, true);
                // The grid is rebuilt so the generated timecards and new totals show.
                RefreshGrid();
            }
            catch (Exception ex)
            {
                General.ReportErrors(ex);
            }
            finally
            {
                Progress.Hide();
            }
        }
        #endregion
    }
}
