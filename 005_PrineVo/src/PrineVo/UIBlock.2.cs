/*
 * Runs an action while a busy indicator is shown on a Windows Forms form. Loading does this
 * synchronously on the caller's thread, disabling a button until the action returns. Block2 and
 * Block show a centred picture or a WaitForm, start a task that passes the action to DoWork, and
 * remove the indicator in a continuation. The continuation runs on the caller's synchronization
 * context and reports any failure as a warning. DoWork marshals the action onto the form's UI
 * thread, so the action itself never runs on the pool thread. BlockAsync awaits an asynchronous
 * action with a WaitForm open and closes it afterwards.
 */
using PrineVo.Controls.Loading;
using PrineVo.Properties;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PrineVo
{
    public static class UIBlock
    {
        public static void Loading(System.Windows.Forms.Form form, Button btnF6, Control loading, System.Action action)
        {
            // The button stays disabled while the action runs; the finally block re-enables it and
            // hides the indicator even when the action throws, and the exception still reaches the
            // caller.
            btnF6.Enabled = false;
            loading.Visible = true;
            loading.BringToFront();
            loading.Location = form.PointToScreen(new Point(form.Width / 2, btnF6.Top));
            // Forces an immediate paint, since the action runs on this same thread and nothing
            // repaints until it returns.
            loading.Refresh();
            try
            {
                action.Invoke();
            }
            finally
            {
                btnF6.Enabled = true;
                loading.Visible = false;
            }
        }
        public static void Block2(this Form form, System.Action action)
        {
            var loadingIcon = new PictureBox
            {
                Image = Resources.loading_new,
                SizeMode = PictureBoxSizeMode.AutoSize,
                BackColor = System.Drawing.Color.Transparent,
                Tag = "n",
                Size = new System.Drawing.Size(64, 64),
                Visible = true,
            };
            // Centred in the client area; with a client width of 800 and an icon 64 wide, x = (800
            // − 64) / 2 = 368.
            loadingIcon.Location = new Point((form.ClientSize.Width - loadingIcon.Width) / 2, (form.ClientSize.Height - loadingIcon.Height) / 2);
            try
            {
                form.Controls.Add(loadingIcon);
                loadingIcon.BringToFront();
                loadingIcon.Show();
                // The pool thread only waits: DoWork invokes the action back on the form's UI
                // thread.
                var task = Task.Factory.StartNew(() =>
                {
                    DoWork(form, action);
                })
                 .ContinueWith(t =>
                 {
                     // The continuation is scheduled on the context captured when Block2 was
                     // called, so the icon is removed on that thread.
                     if (form.InvokeRequired)
                     {
                         form.Invoke(new MethodInvoker(() =>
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
                     // A fault from the action arrives here wrapped in an AggregateException.
                     if (t.Exception != null)
                     {
                         Views.Msg.Warning("", t.Exception);
                     }

                 }, TaskScheduler.FromCurrentSynchronizationContext());

            }
            catch (System.Exception ex)
            {
                // Catches only setup failures, such as a missing synchronization context; the
                // action's failures are reported in the continuation.
                Views.Msg.Warning("", ex);
            }
        }
        /// <summary>
        /// Works like Block2 but shows a separate WaitForm owned by the form instead of an icon
        /// inside it.
        /// </summary>
        public static void Block(this Form form, System.Action action)
        {
            var wait = new WaitForm();
            try
            {
                wait.Show(form);
                wait.BringToFront();
                var task = Task.Run(() =>
                {
                    DoWork(form, action);
                })
                    .ContinueWith(t =>
                    {
                        if (wait.InvokeRequired)
                        {
                            wait.Invoke(new MethodInvoker(() =>
                            {
                                wait.CloseLoadingForm();
                            }));
                        }
                        else
                        {
                            wait.CloseLoadingForm();
                        }

                        if (t.Exception != null)
                        {
                            Views.Msg.Warning("", t.Exception);
                        }

                    }, TaskScheduler.FromCurrentSynchronizationContext());

            }
            catch (System.Exception ex)
            {
                Views.Msg.Warning("", ex);
            }
            finally
            {
            }
        }
        /// <summary>
        /// The action runs on the caller's context; its exceptions are shown as a warning and not
        /// rethrown.
        /// </summary>
        public static async Task BlockAsync(this Form form, Func<Task> action)
        {
            var wait = new WaitForm();
            try
            {
                wait.Show(form);
                wait.BringToFront();
                await action();
            }
            catch (System.Exception ex)
            {
                Views.Msg.Warning("", ex);
            }
            finally
            {
                // Skips closing a wait form that has already been disposed.
                if (!wait.IsDisposed)
                {
                    wait.CloseLoadingForm();
                }
            }
        }
        static void DoWork(Form form, System.Action action)
        {
            // A disposed form means the action is skipped without notice.
            if (form.IsDisposed) return;
            if (form.InvokeRequired)
            {
                // Invoke blocks until the action finishes on the UI thread and rethrows its
                // exception here, which faults the calling task.
                form.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    try
                    {
                        action?.Invoke();
                    }
                    catch (System.Exception ex)
                    {
                        throw ex;
                    }
                }));
            }
            else
            {
                action?.Invoke();
            }
        }
    }
}
