using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using AccpacCOMAPI;
using AccpacSessionManager;
using Helpers;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace Accpac
{
    public class Controller : IDisposable
    {
        private static string AccpacVersion = "62A";
        protected AccpacSession _session = null;
        protected AccpacDBLink _dblink = null;

        public Controller()
        {
            OpenViews = new List<AccpacView>();
        }

        protected List<AccpacView> OpenViews;

        /// <summary>
        /// Reference to the current Accpac session object
        /// </summary>
        public AccpacSession Session
        {
            get { return _session; }
        }

        /// <summary>
        /// Reference to the current database link object
        /// </summary>
        public AccpacDBLink DBLink
        {
            get
            {
                if (_dblink == null)
                {
                    // The company link is opened read-write on first use. It is cleared when the
                    // session closes, so a new session gets its own link.
                    _dblink =
                        Session.GetDBLink(tagDBLinkTypeEnum.DBLINK_COMPANY,
                                          tagDBLinkFlagsEnum.DBLINK_FLG_READWRITE);
                }
                return _dblink;
            }
        }

        public void Dispose()
        {
            // All views are closed first, then the transaction is rolled back, then the session is
            // closed. Anything not committed before Dispose is rolled back; a session that never
            // opened has no transaction to roll back.
            while (OpenViews.Count > 0)
            {
                AccpacView v = this.OpenViews.First();
                CloseView(v);
            }
            if (Session != null && Session.IsOpened) TransactionRollback();
            AccpacSessionClose();
        }

        #region Session Related

        /// <summary>
        /// Open the Accpac session for a specific object handle
        /// </summary>
        /// <param name="ObjectHandle"></param>
        public void OpenSessionSpecific(string ObjectHandle)
        {
            _session = new AccpacSession();
            // The ObjectHandle comes from the calling Accpac screen, so this reuses that screen's
            // sign-on instead of logging in again.
            _session.Init(ObjectHandle, "ZZ", "ZZ1000", AccpacVersion);
        }
        public void OpenSessionWithLogin(string User, string Password, string CompanyID, DateTime SessionDate)
        {
            _session = new AccpacSession();
            _session.Init("", "ZZ", "ZZ1000", AccpacVersion);
            
            // User, password and company are sent in upper case, so they match whatever their
            // casing was at input.
            _session.Open(User.ToUpper(), Password.ToUpper(), CompanyID.ToUpper(), SessionDate, 0, "");
        }
        public void OpenSessionWithManager()
        {
            int lError = 0;
            AccpacSessionMgr mgr = new AccpacSessionMgr();
            mgr.AppID = "ZZ";
            mgr.ProgramName = "ZZ1000";
            mgr.AppVersion = AccpacVersion;
            // Any error code put in lError is not checked. If creation fails, _session can be left
            // null.
            mgr.CreateSession("", ref lError, out _session);
        }
        public void AccpacSessionClose()
        {
            if (Session != null && Session.IsOpened)
            {
                _session.Close();
                _session = null;
                _dblink = null;
            }
        }

        #endregion

        #region Views Related

        /// <summary>
        /// Open an accpac view using the Accpac Session Object
        /// </summary>
        /// <param name="ViewID"></param>
        /// <returns></returns>
        public AccpacView OpenView(string ViewID)
        {
            object strErrMess;
            // The error text from OpenView2 is thrown away, and the view is tracked so Dispose can
            // close it.
            AccpacView view = DBLink.OpenView2(ViewID, out strErrMess);
            OpenViews.Add(view);
            return view;
        }
        public AccpacView OpenQueryView(string sql)
        {
            // CS0120 runs the SQL as a browse.
            AccpacView view = OpenView("CS0120");
            view.Browse(sql, true);
            view.InternalSet(256);
            return view;
        }
        /// <summary>
        /// Close an Accpac View
        /// </summary>
        /// <param name="view"></param>
        public void CloseView(AccpacView view)
        {
            if (view != null)
            {
                view.Close();
                // Untracked views are also closed, but only tracked ones are removed from the
                // list.
                if (OpenViews.Contains(view)) OpenViews.Remove(view);
            }
        }
        #endregion

        #region Transaction Related

        /// <summary>
        /// Begin a new accpac transaction
        /// 1. Important #1
        /// If you call this and your dont call any of the other transaction routines,
        /// Accpac will report to you an error: The session object still has a Tran in progress.
        /// 
        /// 2. Important #2
        /// You can also run into this error if you open your own session, instead of using
        /// the one accpac provides you in its generic calling code. In this case, you
        /// will get an Error: A Tran is already in progress.
        /// 
        /// It seems that Accpac already sets up a transaction for you, so be sure to call
        /// commit at the end. Then you don't have to call any other transaction methods.
        /// </summary>
        public void TransactionBegin()
        {
            int lError;
            // The error code returned in lError is ignored here and in the commit and rollback
            // calls.
            DBLink.TransactionBegin(out lError);
        }
        public void TransactionCommit()
        {
            int lError;
            DBLink.TransactionCommit(out lError);
        }
        public void TransactionRollback()
        {
            int lError;
            DBLink.TransactionRollback(out lError);
        }

        #endregion

        #region Data Conversion

        /// <summary>
        /// Convert a .NET date into a Accpac Date string
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public string DateToAccpacDate(DateTime? dt)
        {
            // A missing date becomes "0", and AccpacDateToDate turns "0" back into null, so the
            // round trip keeps null.
            if (dt != null)
                return dt.Value.ToString("yyyyMMdd");
            return "0";
        }

        /// <summary>
        /// Convert an Accpac date string into a .NET DateTime
        /// </summary>
        /// <param name="strDate"></param>
        /// <returns></returns>
        public DateTime? AccpacDateToDate(string strDate)
        {
            DateTime? returnValue = null;
            int y;
            int m;
            int d;
            if (string.IsNullOrEmpty(strDate))
                return returnValue;
            if (strDate == "0")
                return returnValue;
            // Only the yyyyMMdd form is accepted. "20240131" gives year 2024, month 1, day 31. A
            // month or day out of range throws from the DateTime constructor.
            if (strDate.Length != 8) throw new Exception("strDate must be 8 characters long");
            string strYear = strDate.Left(4);
            string strMonth = strDate.Substring(4, 2);
            string strDay = strDate.Substring(6, 2);
            if (!Int32.TryParse(strYear, out y) || !Int32.TryParse(strMonth, out m) || !Int32.TryParse(strDay, out d))
                throw new Exception(String.Format("Cannot convert value '{0}' to Accpac Date", strDate));
            return new DateTime(y, m, d);
        }

        #endregion

        #region Error Handling

        /// <summary>
        /// This will report the exception error.
        /// If an Accpac session is active, then the error message
        /// will be added to the Accpac Session Object, which will eventually
        /// pop up a message box that displays the Accpac errors. If no session is
        /// active, then it will just display a standard message box with the exception info.
        /// 
        /// It will also write all messages to the log file.
        /// </summary>
        /// <param name="ex"></param>
        public void ReportErrors(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(GetErrorMessages(ex, false));
            if (!Progress.Unattended)
            {
                // The session dialog is used only when it already holds errors. Otherwise a plain
                // message box is shown, built from the exception text and any session messages.
                if (this.Session != null && this.Session.IsOpened && this.Session.Errors.Count > 0)
                {
                    object missing = Type.Missing;
                    Session.Errors.Put(ex.Message, tagErrorPriority.ERRPRI_MESSAGE, ref missing, "", "", "", -1);
                    ErrorsShow();
                }
                else
                {
                    MessageBox.Show(sb.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            // The stack trace goes only to the log, not to the dialog.
            sb.AppendLine("Call Stack Follows:");
            sb.AppendLine(ex.ToString());
            Progress.LogMessage(sb.ToString(), TraceEventType.Error);
        }
        /// <summary>
        /// Show the error
        /// </summary>
        public void ErrorsShow()
        {
            if (Session != null && Session.IsOpened && Session.Errors.Count > 0)
            {
                var view = new AccpacReportViewer.AccpacErrorReport();
                view.ShowError(Session);
                // Clearing the errors after they are shown stops the same messages from appearing
                // again in the next report.
                Session.Errors.Clear();
            }
        }
        /// <summary>
        /// Clear the errors
        /// </summary>
        public void ErrorsClear()
        {
            if (Session != null)
                Session.Errors.Clear();
        }
        /// <summary>
        /// Returns all the messages of an exception and all inner exceptions,
        /// as well as Accpac session messages (if available)
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public string GetErrorMessages(Exception ex, bool GetDebugDetails = true)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(ex.Message);
            var msgs = GetListOfAccpacMessages();
            if (msgs.Count > 0)
                sb.AppendLine(string.Join(Environment.NewLine, msgs.ToArray()));
            if (GetDebugDetails)
                sb.AppendLine(ex.ToString());
            return sb.ToString();
        }
        /// <summary>
        /// Return all the messages from the current accpac session
        /// </summary>
        /// <returns></returns>
        public List<string> GetListOfAccpacMessages()
        {
            List<string> returnValue = new List<string>();
            if (_session != null && _session.IsOpened)
            {
                for (int n = 0; n < _session.Errors.Count; n++)
                {
                    returnValue.Add(_session.Errors.Item(n));
                }
            }
            return returnValue;
        }
        #endregion

        #region Optional Fields
        /// <summary>
        /// Retrieve the value of one optional field value.
        /// 
        /// You can try this using the view: 
        /// ST0117 - Optional Field
        /// </summary>
        /// <param name="view"></param>
        /// <param name="FieldName"></param>
        /// <returns></returns>
        public object GetOneOptionalFieldValue(AccpacView view, string FieldName)
        {
            // The field name is put inside double quotes in the filter without escaping, so a name
            // that contains a quote changes the filter. Only the first match is read.
            view.Browse("OPTFIELD = \"" + FieldName + "\"", true);
            if (view.Fetch())
            {
                // VALINDEX holds the index of the field that carries the value, and that field's
                // value is returned.
                return view.Fields.FieldByID[view.Fields.Item("VALINDEX").Value].Value;
            }
            return null;
        }

        #endregion

    }
}
