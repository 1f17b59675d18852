using System;
using System.Threading;
using System.Windows.Forms;
using NLog;

namespace TalriRo
{
    /// <summary>
    /// Last-chance handler for errors no screen caught. Init hooks the UI-thread and app-domain
    /// events once; each error goes to the callback (which logs it) and is shown to the user with
    /// the program title, over FrmMain when that is set.
    /// </summary>
    public static class HandleException
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        private static string title = "";
        private static Action<string, Exception> onError;
        private static bool hooked;

        /// <summary>Owner of the error box; set once the main window exists.</summary>
        public static Form FrmMain { get; set; }

        public static void Init(string appTitle, Action<string, Exception> callback)
        {
            title = appTitle ?? "";
            onError = callback;
            if (hooked) return;
            hooked = true;
            try
            {
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            }
            catch (InvalidOperationException)
            {
                // A window already exists: the mode can no longer change, the events still work.
            }
            Application.ThreadException += (s, e) => Handle(e.Exception, true);
            AppDomain.CurrentDomain.UnhandledException += (s, e) => Handle(e.ExceptionObject as Exception, false);
        }

        private static void Handle(Exception ex, bool canShow)
        {
            if (ex == null) return;
            var msg = ex.GetBaseException().Message;
            try
            {
                if (onError != null) onError(msg, ex);
                else log.Error(ex, msg);
            }
            catch (Exception inner)
            {
                log.Error(inner, "HandleException callback");
            }
            if (!canShow) return;
            try
            {
                var owner = FrmMain;
                if (owner != null && !owner.IsDisposed && owner.InvokeRequired)
                {
                    owner.BeginInvoke(new MethodInvoker(() => Show(owner, msg)));
                }
                else
                {
                    Show(owner != null && !owner.IsDisposed ? owner : null, msg);
                }
            }
            catch (Exception showError)
            {
                log.Error(showError, "HandleException show");
            }
        }

        private static void Show(Form owner, string msg)
        {
            if (owner != null)
                MessageBox.Show(owner, msg, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
                MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
