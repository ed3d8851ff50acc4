using Fast_Timecard_Entry.Configuration;
using Main;
using Model;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Helpers.Tests
{
    /// <summary>
    /// Runs MainForm on a fresh sample company behind the licence check. Start caches as
    /// frmMain_Load does, with every earning/deduction given a column (as if the settings file
    /// named them all); Click calls a private handler as a click does and pumps messages until it
    /// has finished, async handlers included. A modal dialog that the handler opens (message boxes
    /// too, when Progress.Unattended is off) goes to answerDialog, which must close it, e.g. with
    /// Press(dialog, "cmdOK"). Dispose deletes the settings and log files written beside the
    /// program.
    /// <code>
    /// using (var d = MainFormDriver.Start())
    /// {
    ///     d.Click("cmdLoad_Click");
    ///     d.Click("cmdDistribute_Click", f => { ...; MainFormDriver.Press(f, "cmdOK"); });
    ///     Assert.Equal(5, d.Grid.Rows.Count);
    /// }
    /// </code>
    /// </summary>
    sealed class MainFormDriver : IDisposable
    {
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
        readonly SynchronizationContext previous = SynchronizationContext.Current;
        readonly UiContext context;

        public MainForm Form { get; } = new MainForm();
        public DataGridView Grid => (DataGridView)typeof(MainForm).GetField("dgv", Private).GetValue(Form);
        public TimecardHeaders Timecards => (TimecardHeaders)typeof(MainForm).GetProperty("Timecards", Private).GetValue(Form);
        /// <summary>
        /// What the program logged during the test.
        /// </summary>
        public string Log
        {
            get
            {
                if (!File.Exists(LogFileName)) return "";
                using (var stream = new FileStream(LogFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    return new StreamReader(stream).ReadToEnd();
            }
        }

        public static MainFormDriver Start()
        {
            DeleteWrittenFiles();
            TestCompany.Open();
            // Controls would otherwise put the toolkit's context in place of the driver's, and
            // that one runs continuations on the thread that first made it, maybe another test's.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            var d = new MainFormDriver();
            SynchronizationContext.SetSynchronizationContext(d.context);

            AppConfig.Config = AppConfig.LoadAppConfig();
            AppConfig.Config.EarningCodes = General.earndeds.ToList();
            using (var processing = new Processing(General.Accpac))
                typeof(MainForm).GetProperty("Employees", Private).SetValue(d.Form, d.Wait(processing.LoadActiveEmployeesAsync(General.earndeds)));
            d.Call("InitGrid");
            return d;
        }

        MainFormDriver()
        {
            // Load would sign on anew and stop at the licence check.
            Form.Load -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), Form, "frmMain_Load");
            Form.Show();
            context = new UiContext(Form);
        }

        public void Click(string handler, Action<Form> answerDialog = null)
        {
            Answer(f => f.Modal && f.Visible, answerDialog, timer =>
            {
                Call(handler, Form, EventArgs.Empty);
                Pump(() => context.Pending == 0 && !timer.Enabled, handler);
            });
        }

        /// <summary>
        /// Presses a button of an open dialog and answers the dialog that it opens.
        /// </summary>
        public static void PressAndAnswer(Form dialog, string button, Action<Form> answer)
        {
            Answer(f => f != dialog && f.Modal && f.Visible, answer, timer =>
            {
                Press(dialog, button);
                if (timer.Enabled) throw new InvalidOperationException(button + " opened no dialog.");
            });
        }

        /// <summary>
        /// While run goes on, a timer hands the first open form that isDialog picks to answer,
        /// which must close it; a failure closes it and is rethrown.
        /// </summary>
        static void Answer(Func<Form, bool> isDialog, Action<Form> answer, Action<System.Windows.Forms.Timer> run)
        {
            ExceptionDispatchInfo failure = null;
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(isDialog);
                    if (dialog == null) return;
                    timer.Stop();
                    try
                    {
                        answer(dialog);
                        if (dialog.DialogResult == DialogResult.None) throw new InvalidOperationException(dialog.Text + " was left open.");
                    }
                    catch (Exception ex)
                    {
                        failure = ExceptionDispatchInfo.Capture(ex);
                        dialog.DialogResult = DialogResult.Abort;
                    }
                };
                timer.Enabled = answer != null;
                run(timer);
            }
            failure?.Throw();
        }

        /// <summary>
        /// Types text into a grid cell and leaves it, as the user does.
        /// </summary>
        public void Type(int row, string column, string text)
        {
            Grid.CurrentCell = Grid.Rows[row].Cells[column];
            Grid.BeginEdit(true);
            Grid.EditingControl.Text = text;
            Grid.EndEdit();
        }

        public static T Find<T>(Form dialog, string name) where T : Control => (T)dialog.Controls.Find(name, true).Single();
        public static void Press(Form dialog, string button) => Find<Button>(dialog, button).PerformClick();

        public void Dispose()
        {
            Progress.Unattended = true;
            Form.Dispose();
            General.Accpac.Dispose();
            SynchronizationContext.SetSynchronizationContext(previous);
            WindowsFormsSynchronizationContext.AutoInstall = true;
            DeleteWrittenFiles();
        }

        object Call(string method, params object[] args)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            return typeof(MainForm).GetMethod(method, Private).Invoke(Form, args);
        }

        T Wait<T>(Task<T> task)
        {
            Pump(() => task.IsCompleted, "a load");
            return task.Result;
        }

        void Pump(Func<bool> done, string what)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed.TotalSeconds > 30) throw new TimeoutException(what + " did not finish.");
                Application.DoEvents();
                Thread.Sleep(1);
            }
        }

        static TraceListener Listener => (TraceListener)typeof(Progress).GetField("log", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        static string LogFileName => (string)Listener.GetType().GetProperty("FullLogFileName").GetValue(Listener);

        static void DeleteWrittenFiles()
        {
            // Closed, the log opens a new file with its next line.
            Listener.Close();
            File.Delete(LogFileName);
            File.Delete(Path.Combine(Path.GetDirectoryName(typeof(AppConfig).Assembly.Location), "AppConfig.xml"));
        }

        /// <summary>
        /// Runs the continuations of the handlers' awaits on the form's thread, in whichever
        /// message loop runs there (a dialog's too), and counts the async void handlers still
        /// running.
        /// </summary>
        sealed class UiContext : SynchronizationContext
        {
            readonly Control control;
            public int Pending;

            public UiContext(Control control) { this.control = control; }

            public override void Post(SendOrPostCallback d, object state) => control.BeginInvoke(d, new object[] { state });
            public override void OperationStarted() => Interlocked.Increment(ref Pending);
            public override void OperationCompleted() => Interlocked.Decrement(ref Pending);
            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
