// A plain stand-in of the accounting host's COM API (sessions, database links, errors, session
// manager and error report), for running the program here without the host. A company is the
// SQLite database <ACCPAC_DATA>/<COMPANYID>.db, made from <COMPANYID>.sql beside the program on
// the first sign-on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Mono.Data.Sqlite;

namespace AccpacCOMAPI
{
    public class AccpacSession
    {
        internal SqliteConnection Connection;

        public AccpacErrors Errors { get; } = new AccpacErrors();
        public string CompanyID { get; private set; }
        public bool IsOpened => Connection != null;

        /// <summary>
        /// A non-empty object handle names the company to sign on to.
        /// </summary>
        public void Init(string ObjectHandle, string AppID, string ProgramName, string AppVersion)
        {
            if (!string.IsNullOrEmpty(ObjectHandle))
                Open("", "", ObjectHandle, DateTime.Today, 0, "");
        }

        /// <summary>
        /// UserID, Password, SessionDate and Flags are ignored here, so any sign-on to an existing
        /// company succeeds, whereas the host checks the user and password.
        /// </summary>
        public void Open(string UserID, string Password, string CompanyID, DateTime SessionDate, int Flags, string Reserved)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            string db = Path.Combine(Environment.GetEnvironmentVariable("ACCPAC_DATA") ?? folder, CompanyID + ".db");
            string script = Path.Combine(folder, CompanyID + ".sql");
            bool create = !File.Exists(db);
            if (create && !File.Exists(script))
                throw Fail("Company " + CompanyID + " does not exist.");
            Connection = new SqliteConnection("Data Source=" + db);
            Connection.Open();
            if (create)
                using (var transaction = Connection.BeginTransaction())
                {
                    Command(File.ReadAllText(script)).ExecuteNonQuery();
                    transaction.Commit();
                }
            this.CompanyID = CompanyID;
        }

        public void Close()
        {
            Connection.Close();
            Connection = null;
        }

        /// <summary>
        /// Both arguments are ignored, so every link reaches the company's database, whereas the
        /// host opens the system database for a system link.
        /// </summary>
        public AccpacDBLink GetDBLink(tagDBLinkTypeEnum DBLinkType, tagDBLinkFlagsEnum Flags)
        {
            return new AccpacDBLink(this);
        }

        internal SqliteCommand Command(string sql)
        {
            var cmd = Connection.CreateCommand();
            cmd.CommandText = sql;
            return cmd;
        }

        /// <summary>
        /// Puts the message into Errors and returns the exception to throw.
        /// </summary>
        internal Exception Fail(string message)
        {
            object missing = Type.Missing;
            Errors.Put(message, tagErrorPriority.ERRPRI_ERROR, ref missing);
            return new Exception(message);
        }
    }

    public class AccpacDBLink : IAccpacDBLink
    {
        private readonly AccpacSession session;
        private int level;

        internal AccpacDBLink(AccpacSession session)
        {
            this.session = session;
        }

        public AccpacView OpenView2(string ViewID, out object pExtErrInfo)
        {
            pExtErrInfo = null;
            return new AccpacView(session, ViewID);
        }

        public int TransactionBegin(out int pTransLevel)
        {
            session.Command("begin").ExecuteNonQuery();
            pTransLevel = level = 1;
            return 0;
        }

        public int TransactionCommit(out int pTransLevel)
        {
            return End("commit", out pTransLevel);
        }

        public int TransactionRollback(out int pTransLevel)
        {
            return End("rollback", out pTransLevel);
        }

        private int End(string sql, out int pTransLevel)
        {
            if (level > 0)
                session.Command(sql).ExecuteNonQuery();
            pTransLevel = level = 0;
            return 0;
        }
    }

    public class AccpacErrors : IAccpacErrors
    {
        internal readonly List<string> Messages = new List<string>();

        public int Count => Messages.Count;

        public void Clear()
        {
            Messages.Clear();
        }

        public string Item(int Index)
        {
            return Messages[Index];
        }

        public void Put(string Msg, tagErrorPriority Priority, ref object Params, string Source = "", string ErrCode = "", string HelpFile = "", int HelpContextID = -1)
        {
            Messages.Add(Msg);
        }
    }
}

namespace AccpacSessionManager
{
    public class AccpacSessionMgr
    {
        public string AppID { get; set; }
        public string ProgramName { get; set; }
        public string AppVersion { get; set; }

        /// <summary>
        /// Signs on to the company named by ACCPAC_COMPANY (SAMPLE when unset).
        /// </summary>
        public void CreateSession(string ObjectHandle, ref int lError, out AccpacCOMAPI.AccpacSession session)
        {
            session = new AccpacCOMAPI.AccpacSession();
            session.Open("", "", Environment.GetEnvironmentVariable("ACCPAC_COMPANY") ?? "SAMPLE", DateTime.Today, 0, "");
        }
    }
}

namespace AccpacReportViewer
{
    public class AccpacErrorReport
    {
        public void ShowError(AccpacCOMAPI.AccpacSession session)
        {
            MessageBox.Show(string.Join(Environment.NewLine, session.Errors.Messages), session.CompanyID);
        }
    }
}
