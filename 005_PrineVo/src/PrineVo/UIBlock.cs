/*
 * Shows a busy indicator on a form while work runs. Loading and LoadingAsync disable a given
 * button and show a caller-supplied loading control, then restore both in finally. The BlockAsync
 * overloads pass the work to WaitForm.RunAsync with I18n.Processing as the default message, turn
 * any exception into Msg.Warning, and return default(T); the Block overloads forward to them. The
 * synchronous Block uses WaitForm.Run and, on a cross-thread InvalidOperationException, falls back
 * to ExecuteOnUIThreadWithWaitForm. When the form is null or disposed, each entry point runs the
 * work directly with no indicator.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using PrineVo.Controls.Loading;
using PrineVo.Controls;
using static PrineVo.Views;
using PrineVo.Properties;
using TalriRo;

namespace PrineVo
{
    /// <summary>
    /// Class UIBlock giup dua cac cai xoay xoay vao bat cu form nao, 
    /// co y nghia de uy tin nguoi dung
    /// </summary>
	public static class UIBlock
	{
        /// <summary>
        /// Khoa nut F6 va hien thi control loading trong khi chay action
        /// </summary>
        public static void Loading(Form form, Button btnF6, Control loading, Action action)
        {
            // The button is disabled before the action starts so it cannot be started a second
            // time; finally re-enables it even if the action throws.
            if (btnF6 != null)
            {
                btnF6.Enabled = false;
            }

            if (loading != null)
            {
                loading.Visible = true;
                loading.BringToFront();
                if (form != null)
                {
                    // When a button is given, the loading control is placed at the button's Top;
                    // otherwise it is centred vertically. It is always centred horizontally and
                    // clamped at 0, so a client width of 800 and a control width of 200 give X =
                    // 300.
                    int top = btnF6 != null
                        ? btnF6.Top
                        : Math.Max(0, (form.ClientSize.Height - loading.Height) / 2);
                    loading.Location = new System.Drawing.Point(
                        Math.Max(0, (form.ClientSize.Width - loading.Width) / 2),
                        top
                    );
                }
                // Refresh paints the control now, because the action runs synchronously on this
                // thread and the message loop cannot paint until it returns.
                loading.Refresh();
            }

            try
            {
                // Exceptions from the action are not caught here; they reach the caller after
                // finally has restored the UI.
                action?.Invoke();
            }
            finally
            {
                // The action may close the form, so the controls are only touched if they are
                // still alive.
                if (btnF6 != null && !btnF6.IsDisposed)
                {
                    btnF6.Enabled = true;
                }
                if (loading != null && !loading.IsDisposed)
                {
                    loading.Visible = false;
                }
            }
        }

        /// <summary>
        /// Khoa nut F6 va hien thi control loading trong khi chay tac vu bat dong bo
        /// </summary>
        public static async Task LoadingAsync(Form form, Button btnF6, Control loading, Func<Task> asyncAction)
        {
            if (btnF6 != null)
            {
                btnF6.Enabled = false;
            }

            // Unlike Loading there is no Refresh call, because the control can paint while the
            // awaited task is pending.
            if (loading != null)
            {
                loading.Visible = true;
                loading.BringToFront();
                if (form != null)
                {
                    int top = btnF6 != null
                        ? btnF6.Top
                        : Math.Max(0, (form.ClientSize.Height - loading.Height) / 2);
                    loading.Location = new System.Drawing.Point(
                        Math.Max(0, (form.ClientSize.Width - loading.Width) / 2),
                        top
                    );
                }
            }

            try
            {
                if (asyncAction != null)
                {
                    // A null asyncAction only shows the indicator and hides it again.
                    await asyncAction();
                }
            }
            finally
            {
                if (btnF6 != null && !btnF6.IsDisposed)
                {
                    btnF6.Enabled = true;
                }
                if (loading != null && !loading.IsDisposed)
                {
                    loading.Visible = false;
                }
            }
        }

        public static async Task BlockAsync(this Form form, Func<Task> asyncAction, string message = null)
        {
            // A null action returns at once and never touches the form.
            if (asyncAction == null)
                return;

            // Form chua dispose: chay co WaitForm. Form dispose (thuong la callback tu ngoai sau khi quay lai UI) chay tru tiep.
            if (form == null || form.IsDisposed)
            {
                await asyncAction();
                return;
            }

            message = string.IsNullOrEmpty(message) ? I18n.Processing : message;
            try
            {
                // ConfigureAwait(true) resumes on the UI context, so the caller's code after the
                // await can still use controls.
                await WaitForm.RunAsync(form, asyncAction, message).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                // GetBaseException gets the innermost exception for the message. The error is
                // swallowed, so the caller sees only the warning and never a fault.
                Exception baseEx = ex.GetBaseException() ?? ex;
                Msg.Warning(baseEx.Message, baseEx);
            }
        }

        public static async Task<T> BlockAsync<T>(this Form form, Func<Task<T>> asyncAction, string message = null)
        {
            if (asyncAction == null)
                return default(T);

            if (form == null || form.IsDisposed)
            {
                // On this direct path exceptions are not caught; they propagate to the caller,
                // unlike in the WaitForm path.
                return await asyncAction();
            }

            message = string.IsNullOrEmpty(message) ? I18n.Processing : message;
            try
            {
                return await WaitForm.RunAsync(form, asyncAction, message).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                Exception baseEx = ex.GetBaseException() ?? ex;
                Msg.Warning(baseEx.Message, baseEx);
                // Returning default(T) on failure means a caller cannot tell an error from a real
                // result of 0 or null.
                return default(T);
            }
        }

        public static async Task BlockAsync(this Form form, Func<IProgress<string>, Task> asyncAction, string message = null)
        {
            if (asyncAction == null)
                return;

            if (form == null || form.IsDisposed)
            {
                // With no form, the action gets a new Progress<string> that has no handler, so its
                // reports are dropped.
                await asyncAction(new Progress<string>());
                return;
            }

            message = string.IsNullOrEmpty(message) ? I18n.Processing : message;
            try
            {
                await WaitForm.RunAsync(form, asyncAction, message).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                Exception baseEx = ex.GetBaseException() ?? ex;
                Msg.Warning(baseEx.Message, baseEx);
            }
        }

        public static async Task<T> BlockAsync<T>(this Form form, Func<IProgress<string>, Task<T>> asyncAction, string message = null)
        {
            if (asyncAction == null)
                return default(T);

            if (form == null || form.IsDisposed)
            {
                return await asyncAction(new Progress<string>());
            }

            message = string.IsNullOrEmpty(message) ? I18n.Processing : message;
            try
            {
                return await WaitForm.RunAsync(form, asyncAction, message).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                Exception baseEx = ex.GetBaseException() ?? ex;
                Msg.Warning(baseEx.Message, baseEx);
                return default(T);
            }
        }

        public static async Task BlockAsync(this Form form, Task task, string message = null)
        {
            if (task == null)
                return;

            // The lambda only returns the given task, so the wait form covers the waiting for that
            // task and not its creation. The null check is done here because the lambda itself is
            // never null.
            await BlockAsync(form, () => task, message).ConfigureAwait(true);
        }

        public static async Task<T> BlockAsync<T>(this Form form, Task<T> task, string message = null)
        {
            if (task == null)
                return default(T);

            return await BlockAsync(form, () => task, message).ConfigureAwait(true);
        }

        public static async Task Block(this Form form, Func<Task> asyncAction, string message = null)
        {
            // Each Block overload that takes a delegate returning a Task forwards to the
            // BlockAsync overload with the same signature.
            await BlockAsync(form, asyncAction, message).ConfigureAwait(true);
        }

        public static async Task<T> Block<T>(this Form form, Func<Task<T>> asyncAction, string message = null)
        {
            return await BlockAsync(form, asyncAction, message).ConfigureAwait(true);
        }

        public static async Task Block(this Form form, Func<IProgress<string>, Task> asyncAction, string message = null)
        {
            await BlockAsync(form, asyncAction, message).ConfigureAwait(true);
        }

        public static async Task<T> Block<T>(this Form form, Func<IProgress<string>, Task<T>> asyncAction, string message = null)
        {
            return await BlockAsync(form, asyncAction, message).ConfigureAwait(true);
        }

        public static void Block(this Form form, Action action, string message = null)
        {
            if (action == null)
                return;

            if (form == null || form.IsDisposed)
            {
                action();
                return;
            }

            message = string.IsNullOrEmpty(message) ? I18n.Processing : message;
            try
            {
                // This call returns only after WaitForm.Run finishes, so the calling thread waits
                // for the action.
                WaitForm.Run(form, action, message);
            }
            catch (System.Reflection.TargetInvocationException tie)
            {
                // Xu ly trường hop InvokeRequired tra ve false nhung van bi loi cross-thread
                Exception baseEx = tie.GetBaseException() ?? tie;
                // The cross-thread case is found by searching the message text, so an exception
                // message in another language goes to the warning branch instead.
                if (baseEx is InvalidOperationException && 
                    (baseEx.Message.Contains("cross-thread") || baseEx.Message.Contains("Cross-thread")))
                {
                    // Chay truc tiep tren UI thread neu gap loi cross-thread
                    ExecuteOnUIThreadWithWaitForm(form, action, message);
                }
                else
                {
                    // Any other wrapped exception is shown as a warning and swallowed.
                    Msg.Warning(baseEx.Message, baseEx);
                }
            }
            catch (InvalidOperationException ioe) when (ioe.Message.Contains("cross-thread") || ioe.Message.Contains("Cross-thread"))
            {
                // Xu ly trường hop InvokeRequired tra ve false nhung van bi loi cross-thread
                ExecuteOnUIThreadWithWaitForm(form, action, message);
            }
            catch (Exception ex)
            {
                Exception baseEx = ex.GetBaseException() ?? ex;
                Msg.Warning(baseEx.Message, baseEx);
            }
        }

        private static void ExecuteOnUIThreadWithWaitForm(Form form, Action action, string message)
        {
            // Runs the action on the calling thread behind a modeless WaitForm owned by the form,
            // with the form disabled while it runs.
            if (form == null || form.IsDisposed)
            {
                action?.Invoke();
                return;
            }

            message = string.IsNullOrEmpty(message) ? I18n.Processing : message;
            // The previous Enabled state is saved so that a form that was already disabled stays
            // disabled afterwards.
            bool wasEnabled = form.Enabled;
            WaitForm wf = null;

            try
            {
                wf = new WaitForm(message);
                form.Enabled = false;
                wf.Show(form);
                wf.BringToFront();
                // DoEvents lets the wait form paint before the action blocks the thread.
                Application.DoEvents();
                action?.Invoke();
            }
            catch (Exception ex)
            {
                Exception baseEx = ex.GetBaseException() ?? ex;
                Msg.Warning(baseEx.Message, baseEx);
            }
            finally
            {
                // The nested finally makes sure the form is re-enabled and activated even if
                // closing or disposing the wait form throws.
                try
                {
                    if (wf != null && !wf.IsDisposed)
                    {
                        wf.CloseLoadingForm();
                        wf.Dispose();
                    }
                }
                finally
                {
                    if (!form.IsDisposed)
                    {
                        form.Enabled = wasEnabled;
                        form.Activate();
                    }
                }
            }
        }

        /// <summary>
        /// Block2 returns as soon as the action is started on the thread pool. The caller goes on
        /// running, so the action must not touch controls directly.
        /// </summary>
        public static void Block2(this Form form, Action action)
        {
            if (action == null)
                return;

            if (form == null || form.IsDisposed)
            {
                action();
                return;
            }

            PictureBox loadingIcon = new PictureBox
            {
                Image = Resources.loading_new,
                SizeMode = PictureBoxSizeMode.AutoSize,
                BackColor = System.Drawing.Color.Transparent,
                Tag = "n",
                Size = new System.Drawing.Size(64, 64),
                Visible = true
            };
            loadingIcon.Location = new System.Drawing.Point(
                Math.Max(0, (form.ClientSize.Width - loadingIcon.Width) / 2),
                Math.Max(0, (form.ClientSize.Height - loadingIcon.Height) / 2)
            );
            try
            {
                form.Controls.Add(loadingIcon);
                loadingIcon.BringToFront();
                loadingIcon.Show();
                form.Update();

                // The continuation runs off the UI thread, so removing and disposing the icon is
                // sent to the form with BeginInvoke when InvokeRequired is true.
                Task.Run(action).ContinueWith(t =>
                {
                    // Đảm bảo cleanup được thực hiện ngay cả khi có lỗi
                    if (!form.IsDisposed)
                    {
                        if (form.InvokeRequired)
                        {
                            form.BeginInvoke(new MethodInvoker(() =>
                            {
                                form.Controls.Remove(loadingIcon);
                                loadingIcon.Dispose();
                            }));
                        }
                        else
                        {
                            form.Controls.Remove(loadingIcon);
                            loadingIcon.Dispose();
                        }
                    }

                    // Xử lý exception nếu có
                    if (t.Exception != null)
                    {
                        // Exception đã được xử lý, chỉ cần đảm bảo không làm crash ứng dụng
                        Exception baseEx = t.Exception.GetBaseException() ?? t.Exception;
                        // An error thrown by the action reaches the user only through this
                        // warning, since nothing awaits the task.
                        Msg.Warning(baseEx.Message, baseEx);
                    }
                });
            }
            catch (Exception ex)
            {
                // This catch covers only adding the icon and starting the task; errors thrown by
                // the action are handled in the continuation.
                Exception baseEx = ex.GetBaseException() ?? ex;
                Msg.Warning(baseEx.Message, baseEx);
            }
        }
    }
}
