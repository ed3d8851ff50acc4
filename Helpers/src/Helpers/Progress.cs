/*
 * Keeps one shared log file writer and one shared progress window for the whole process, both held
 * in static fields. Show records the parent form, disables it and brings up the window.
 * UpdateTitle and UpdateStatus change the window's text, and Hide closes it and gives control back
 * to the parent. Every step can also write a log line through LogMessage, which applies any custom
 * folder or file name again before each write. When Unattended is set, no window or message box is
 * shown, but messages are still logged.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic.Logging;
using System.Diagnostics;
using System.Reflection;

namespace Helpers
{
    public class Progress
    {
        private static FileLogTraceListener log;
        private static frmProgress _frm;
        public static frmProgress frm
        {
            get
            {
                // Created on first use; Hide disposes the form and sets this to null, so the next
                // access after a Hide builds a new window.
                if (_frm == null) _frm = new frmProgress();
                return _frm;
            }
            set
            {
                _frm = value;
            }
        }
        public static Form Parent = null;
        public static bool IsDisplayed = false;
        public static bool Unattended = false;
        /// <summary>
        /// This tells me whether or not you've called SetCustomFolder to set the custom folder location.
        /// </summary>
        private static string _CustomFolder;
        /// <summary>
        /// This tells me whether or not you've called SetCustomFileName to set the custom file name.
        /// </summary>
        private static string _CustomFileName;

        static Progress()
        {
            // The defaults are a daily file named LOG in the executable's folder, with a size cap
            // of 1024^3 = 1,073,741,824 bytes and a flush after each write.
            log = new FileLogTraceListener();
            log.Location = LogFileLocation.ExecutableDirectory;
            log.BaseFileName = "LOG";
            log.LogFileCreationSchedule = LogFileCreationScheduleOption.Daily;
            log.MaxFileSize = (long)Math.Pow(1024, 3);
            log.AutoFlush = true;
        }
        public static bool SetCustomFolder(string Folder)
        {
            // The folder is stored before it is tried, so LogMessage tries it again on every write
            // even if applying it fails here; on failure the listener falls back to the
            // executable's folder and false is returned.
            _CustomFolder = Folder;
            try
            {
                log.Location = LogFileLocation.Custom;
                log.CustomLocation = Folder;
                return true;
            }
            catch (Exception)
            {
                log.Location = LogFileLocation.ExecutableDirectory;
                return false;
            }
        }
        public static void SetCustomFileName(string BaseFileName)
        {
            _CustomFileName = BaseFileName;
            log.BaseFileName = BaseFileName;
        }
        public static void Show(Form Parent, string Title, string Message = "", bool WriteToLog = true, TraceEventType LogType = TraceEventType.Information, string WindowCaption = "", bool DoEvents = true, bool canCancel = false)
        {
            Progress.Parent = Parent;
            // The parent is disabled even when unattended, and a null Parent throws here before
            // anything else happens.
            Parent.Enabled = false;
            if (!Unattended)
            {
                frm.Show(Parent);
                frm.Title = Title;
                frm.Status = Message;
            }
            if (!string.IsNullOrEmpty(WindowCaption))
            {
                frm.WindowCaption = WindowCaption;
            }
            if (WriteToLog) Progress.LogMessage(Message, LogType);
            frm.KeepOpen = true;
            // This marks that Hide must close and dispose the form, and it lets UpdateTitle and
            // UpdateStatus write to the window.
            IsDisplayed = true;
            if (DoEvents) Application.DoEvents();
        }
        public static void Hide()
        {
            if (IsDisplayed)
            {
                frm.KeepOpen = false;
                frm.Close();
                frm.Dispose();
                frm = null;
            }
            // Hide re-enables and activates the parent that Show disabled, then forgets it, so
            // calling Hide twice is harmless.
            if (Parent != null)
            {
                Parent.Enabled = true;
                Parent.Activate();
                Parent = null;
            }
            IsDisplayed = false;
        }
        public static void UpdateTitle(string NewTitle, bool WriteToLog = true, TraceEventType LogType = TraceEventType.Information, bool DoEvents = true)
        {
            if (IsDisplayed)
            {
                frm.Title = NewTitle;
                if (DoEvents) Application.DoEvents();
            }
            if (WriteToLog)
            {
                LogMessage(NewTitle, LogType);
            }
        }
        public static void UpdateStatus(string Message, bool WriteToLog = true, TraceEventType LogType = TraceEventType.Information, bool DoEvents = true)
        {
            if (IsDisplayed)
            {
                frm.Status = Message;
                if (DoEvents) Application.DoEvents();
            }
            if (WriteToLog)
            {
                LogMessage(Message, LogType);
            }
        }
        public static void LogMessage(string Message, TraceEventType LogType = TraceEventType.Information)
        {
            // need to reset these for each write, since the knobs and dials can be changed
            // and then dont work.
            if (!string.IsNullOrEmpty(_CustomFolder)) SetCustomFolder(_CustomFolder);
            if (!string.IsNullOrEmpty(_CustomFileName)) SetCustomFileName(_CustomFileName);
            log.LogFileCreationSchedule = LogFileCreationScheduleOption.Daily;
            log.MaxFileSize = (long)Math.Pow(1024, 3);
            log.AutoFlush = true;
            // Each entry is the local time, ": " and the message, with the event type name (for
            // example "Error") passed as the category.
            log.WriteLine(DateTime.Now.ToString() + ": " + Message, LogType.ToString());
        }
        public static DialogResult UIMessage(string Message, MessageBoxButtons Buttons = MessageBoxButtons.OK, MessageBoxIcon Icon = MessageBoxIcon.Information, bool WriteToLog = true, TraceEventType trace_type = TraceEventType.Information)
        {
            // When unattended, no box is shown and OK is returned, so callers that branch on the
            // result take the OK path.
            DialogResult dr = DialogResult.OK;
            if (!Progress.Unattended)
                dr = MessageBox.Show(Message, Assembly.GetExecutingAssembly().GetName().Name, Buttons, Icon);
            if (WriteToLog) Progress.LogMessage(Message, trace_type);
            return dr;
        }
        public static void UpdateStatusForAsync(object sender, ProgressUpdateStatusDataModel e)
        {
            // The signature fits an event handler, and DoEvents is false, so this call does not
            // pump the message loop.
            UpdateStatus(e.Message, e.WriteToLog, e.LogType, false);
        }

    }
    public class ProgressUpdateStatusDataModel
    {
        public string Message { get; set; }
        public bool WriteToLog { get; set; } = true;
        public TraceEventType LogType { get; set; } = TraceEventType.Information;
    }
}
