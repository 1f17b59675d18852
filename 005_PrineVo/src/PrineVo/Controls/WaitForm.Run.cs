using System;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    /// <summary>
    /// Ways of running work behind the wait form: Run (blocking, the work on a worker thread while
    /// the form is shown modally), RunAsync (awaited work, the form shown modeless and the owner
    /// disabled meanwhile) and the message form built by UIBlock. The message is the form's
    /// caption. An exception of the work reaches the caller unchanged.
    /// </summary>
    public partial class WaitForm
    {
        public WaitForm(string message) : this((Form)null)
        {
            Text = message ?? string.Empty;
        }

        /// <summary>
        /// Stops the indicator and closes the form; safe from any thread and more than once.
        /// </summary>
        public void CloseLoadingForm()
        {
            if (IsDisposed) return;
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(CloseLoadingForm));
                return;
            }
            proIndicator.Stop();
            Close();
        }

        public static void Run(Form owner, Action action, string message)
        {
            if (action == null) return;
            Exception error = null;
            using (var wf = new WaitForm(owner) { Text = message ?? string.Empty })
            {
                wf.Shown += (s, e) =>
                    Task.Run(action).ContinueWith(t =>
                    {
                        error = t.Exception?.GetBaseException();
                        wf.CloseLoadingForm();
                    });
                wf.ShowDialog(owner);
            }
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static async Task RunAsync(Form owner, Func<Task> action, string message)
        {
            await RunAsync(owner, async () => { await action().ConfigureAwait(true); return true; }, message).ConfigureAwait(true);
        }

        public static Task<T> RunAsync<T>(Form owner, Func<Task<T>> action, string message)
        {
            if (action == null) return Task.FromResult(default(T));
            return RunAsync(owner, progress => action(), message);
        }

        /// <summary>
        /// As above; the work reports progress text, shown as the form's caption.
        /// </summary>
        public static async Task RunAsync(Form owner, Func<IProgress<string>, Task> action, string message)
        {
            await RunAsync(owner, async progress => { await action(progress).ConfigureAwait(true); return true; }, message).ConfigureAwait(true);
        }

        public static async Task<T> RunAsync<T>(Form owner, Func<IProgress<string>, Task<T>> action, string message)
        {
            if (action == null) return default(T);
            bool wasEnabled = owner != null && owner.Enabled;
            var wf = new WaitForm(owner) { Text = message ?? string.Empty };
            try
            {
                if (owner != null) owner.Enabled = false;
                wf.Show(owner);
                // Progress is made here, on the UI thread, so reports come back to it.
                var progress = new Progress<string>(text => { if (!wf.IsDisposed) wf.Text = text; });
                return await action(progress).ConfigureAwait(true);
            }
            finally
            {
                wf.CloseLoadingForm();
                wf.Dispose();
                if (owner != null && !owner.IsDisposed) owner.Enabled = wasEnabled;
            }
        }
    }
}
