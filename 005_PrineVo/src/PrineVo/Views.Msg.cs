/*
 * User-facing messages and logging, nested in Views and using the logger declared in Views.cs.
 * Most helpers funnel into Verbose. Verbose translates the text through I18n and picks a title.
 * For questions it then shows a modal FlatMessageBox that returns Yes or No; for every other type
 * it shows a toast Notification and returns OK. Error helpers also log, and GetProcErrMessage
 * extracts the reason from a SqlException's first line. Ask builds a modal box directly, with
 * relabelled buttons, and the Log* methods write to the log without showing anything.
 */
using TalriRo;
using PrineVo.Controls;
using PrineVo.Controls.ToastNotification;
using PrineVo.Custom.SydaraDropdown;
using PrineVo.Exceptions;
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Windows.Forms;

namespace PrineVo
{
    public static partial class Views
    {

        public static class Msg
        {
            private static Form frmMain;
            /// <summary>Owner of the message boxes and dialogs; MainUI's main form until the host sets one.</summary>
            public static Form FrmMain
            {
                get { return frmMain ?? MainUI.FrmMain; }
                set { frmMain = value; }
            }

            /// <summary>
            /// Always a success toast at the bottom right. Show is marshalled through the main form
            /// whenever that form exists, and DoEvents pumps the message queue before returning.
            /// </summary>
            public static void Notify(string message, string caption)
            {
                var notification = new Notification(new AlertOption
                {
                    Title = caption,
                    Message = message,
                    AlertType = AlertType.Success,
                    PopupPosition = NotificationPosition.BottomRight,
                    Duration = 5
                });
                if (MainUI.FrmMain != null)
                {
                    MainUI.FrmMain.Invoke(new MethodInvoker(() => {
                        notification.Show();
                    }));
                }
                else
                {
                    notification.Show();
                }
                Application.DoEvents();
            }
            public static DialogResult Verbose(string rawMessage, string rawTitle, AlertType type)
            {
                string message = rawMessage;
                try
                {
                    // If translation throws, the raw text is shown.
                    message = I18n.Translate(rawMessage, rawMessage);
                }
                catch
                {

                }

                // Title fallback: caption, then AppFullTitle, then I18n's MsgTitle; a failure
                // reading the last one leaves the title empty.
                string title = rawTitle;
                if (string.IsNullOrEmpty(title))
                {
                    title = AppTypes.AppFullTitle;
                }

                if (string.IsNullOrEmpty(title))
                {
                    try
                    {
                        title = I18n.Msg.MsgTitle;
                    }
                    catch
                    {

                    }
                }

                try
                {
                    {
                        // Only questions get a modal box. Here type is Question, so the buttons
                        // are YesNo and the icon is Exclamation.
                        if (AlertType.Question == type)
                        {
                            MessageBoxButtons buttons = AlertType.Question == type ? MessageBoxButtons.YesNo : MessageBoxButtons.OK;
                            MessageBoxIcon icon = MessageBoxIcon.Exclamation;
                            if (AlertType.Error == type)
                            {
                                icon = MessageBoxIcon.Error;
                            }
                            else if (AlertType.Question == type)
                            {
                                icon = MessageBoxIcon.Exclamation;
                            }

                            // With no main form, or with it minimized, the box is shown without an
                            // owner.
                            if (MainUI.FrmMain == null || MainUI.FrmMain.WindowState == FormWindowState.Minimized)// show default if parent is null
                            {
                                return new FlatMessageBox(message, title, buttons, icon, MessageBoxDefaultButton.Button1).ShowDialog(); ;
                            }
                            return new FlatMessageBox(message, title, buttons, icon, MessageBoxDefaultButton.Button1)
                            {
                                Owner = MainUI.FrmMain
                            }.ShowDialog();
                            
                        }
                        else
                        {
                            // Every other type gets a toast and returns OK without waiting for the
                            // user.
                            var notification = new Notification(new AlertOption
                            {
                                Title = title,
                                Message = message,
                                AlertType = type
                            });
                            // Marshalled only when the caller is off the main form's thread.
                            if (MainUI.FrmMain != null && MainUI.FrmMain.InvokeRequired)
                            {
                                MainUI.FrmMain.Invoke(new MethodInvoker(() => {
                                    notification.Show();
                                }));
                            }
                            else
                            {
                                notification.Show();
                            }
                        }
                    }
                   

                    return DialogResult.OK;
                }
                catch (Exception err)
                {
                    // Any failure is logged and Abort returned, which a caller testing for Yes
                    // reads as a no.
                    log.Error("Error while not toast: {0}", err.Message);
                    return DialogResult.Abort;
                }

            }

            public static DialogResult Info(string text, string caption = "")
            {
                return Verbose(text, caption, AlertType.Info);
            }

            public static DialogResult Success(string text, string caption = "")
            {
                return Verbose(text, caption, AlertType.Success);
            }

            public static DialogResult Question(string text, string caption = "")
            {
                return Verbose(text, caption, AlertType.Question);
            }

            /// <summary>
            /// With an exception, its message and stack trace are logged, and the toast shows the
            /// text with the exception message on a new line.
            /// </summary>
            public static DialogResult Warning(string text, Exception e = null)
            {
                if (e != null)
                {
                    log.Warn(text + ". {0} {1}",e.Message, e.StackTrace);
                    return Verbose(text + "\r\n" + e.Message, "", AlertType.Warning);
                }
                else
                {
                    return Verbose(text, "", AlertType.Warning);
                }
            }

            public static DialogResult FeatureRequest(string text = "Đang bảo trì", string caption = "")
            {
                return Verbose(text, caption, AlertType.Info);
            }


            /// <summary>
            /// Always logged. With an exception, the text and e.Message are joined with no
            /// separator.
            /// </summary>
            public static DialogResult Error(string text, Exception e = null)
            {
                if (e != null)
                {
                    log.Error(text + ". {0} {1}", e.Message, e.StackTrace);
                    return Verbose(text + e.Message, "", AlertType.Error);
                }
                else
                {
                    log.Error(text);
                    return Verbose(text, "", AlertType.Error);
                }
            }

            public static void UpdateOk()
            {
                Info(I18n.Msg.MsgUpdateOk);
            }

            public static DialogResult SaveOk(string message = null)
            {
                // A null message falls back to the standard update-ok text.
                return Info(message == null ? I18n.Msg.MsgUpdateOk : message, "");
            }

            /// <summary>
            /// With an exception, the toast adds the reason from GetProcErrMessage on a new line
            /// after the update-error text.
            /// </summary>
            public static DialogResult SaveError(Exception ex)
            {
                if (ex == null) return Error(I18n.Msg.MsgUpdateError);
                else
                {
                    log.Error("SaveError {0} {1}", ex.Message, ex.StackTrace);
                    return Error(I18n.Msg.MsgUpdateError + " \r\n" + GetProcErrMessage(ex));
                }
            }


            /// <summary>
            /// For a SqlException, the reason is the text between the first and second colon of the
            /// first non-empty line, trimmed. "Error: Duplicate code\r\nThe statement has been
            /// terminated." gives "Duplicate code". A line with no colon throws inside the try, and
            /// the whole message is returned instead.
            /// </summary>
            public static string GetProcErrMessage(Exception ex)
            {
                if (ex == null) return "";
                if (ex is SqlException)
                {
                    var sqlException = (SqlException)ex;
                    string x = sqlException.Message;
                    // A null or empty SQL message is returned unchanged.
                    if (string.IsNullOrEmpty(x)) return x;
                    try
                    {
                        string[] messages = x.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        string message = messages[0];
                        return message.Split(':')[1].Trim();
                    }
                    catch
                    {
                        return x;
                    }
                    
                }
                else return ex.Message;
            }


            public static void DeleteOk(string message = null)
            {
                // The message is appended right after the delete-ok text; null adds nothing.
                Info(I18n.Msg.MsgDeleteOk + message, "");
            }

            public static void DeleteError(Exception ex)
            {

                if (ex == null) Error(I18n.Msg.MsgDeleteError);
                else
                {
                    log.Error("DeleteError {0} {1}", ex.Message, ex.StackTrace);

                    Error(I18n.Msg.MsgDeleteError + " \r\n" + GetProcErrMessage(ex));
                }
            }

            public static DialogResult QuestionClose()
            {
                return Question(I18n.Msg.MsgClose, I18n.Msg.MsgTitle);
            }

            /// <summary>
            /// With id "X01" the question reads MsgDeleteQuestion + ": X01?"; without an id, only
            /// the bare question is shown.
            /// </summary>
            public static DialogResult ConfirmDelete(string id = null)
            {
                if (string.IsNullOrEmpty(id))
                {
                    return Question(I18n.Msg.MsgDeleteQuestion, I18n.Msg.MsgTitle);
                }
                else return Question(I18n.Msg.MsgDeleteQuestion + ": " + id + "?", I18n.Msg.MsgTitle);
            }


            public static void NotSupport()
            {
                Warning(I18n.Msg.MsgNotSupport);
            }


            public static void AccessDenied()
            {
                Warning(I18n.Msg.MsgAccessDenied);
            }


            public static DialogResult NeedUpgrade()
            {
                // Warnings go to a toast, so this returns OK, or Abort if showing fails, never a
                // user's choice.
                return Warning("Bạn cần nâng cấp phiên bản thương mại để sử dụng chức năng này");
            }

            /// <summary>
            /// Modal box with the given buttons and icon; buttonTexts, when given, relabel the
            /// buttons in order (first text on the first button).
            /// </summary>
            public static DialogResult Ask(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, params string[] buttonTexts)
            {
                string message = text;
                try { message = I18n.Translate(text, text); } catch { }
                // Unlike Verbose, a blank caption falls back only to AppFullTitle, and any
                // MessageBoxButtons value can be shown.
                string title = string.IsNullOrEmpty(caption) ? AppTypes.AppFullTitle : caption;
                var box = new FlatMessageBox(message, title, buttons, icon, MessageBoxDefaultButton.Button1);
                if (buttonTexts != null && buttonTexts.Length > 0)
                {
                    var labelled = new System.Collections.Generic.List<Control>();
                    CollectButtons(box, labelled);
                    // Texts beyond the button count are ignored, and null or empty entries keep
                    // the default label: YesNoCancel with ("Save", null) relabels only the first
                    // button.
                    for (int i = 0; i < labelled.Count && i < buttonTexts.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(buttonTexts[i])) labelled[i].Text = buttonTexts[i];
                    }
                }
                // The box gets an owner only while the main form exists and is not minimized.
                if (MainUI.FrmMain != null && MainUI.FrmMain.WindowState != FormWindowState.Minimized)
                {
                    box.Owner = MainUI.FrmMain;
                }
                return box.ShowDialog();
            }

            // The box fills its button row last to first (a right-to-left flow), so reading the
            // row backwards gives the buttons in the order shown.
            private static void CollectButtons(Control parent, System.Collections.Generic.List<Control> found)
            {
                // Only panels directly on the box are searched, one level deep.
                foreach (Control c in parent.Controls)
                {
                    if (c is FlowLayoutPanel flow)
                    {
                        for (int i = flow.Controls.Count - 1; i >= 0; i--)
                            if (flow.Controls[i] is IButtonControl) found.Add(flow.Controls[i]);
                    }
                }
            }

            /// <summary>
            /// Error raised by an action: logged with its stack trace and shown with the reason
            /// taken from the exception (the procedure's text for SqlException).
            /// </summary>
            public static DialogResult CommonError(Exception ex)
            {
                // A null exception shows nothing and returns None.
                if (ex == null) return DialogResult.None;
                log.Error("CommonError {0} {1}", ex.Message, ex.StackTrace);
                return Verbose(GetProcErrMessage(ex), "", AlertType.Error);
            }

            /// <summary>
            /// Logs the exception with its stack trace through NLog and shows its message as an
            /// error toast.
            /// </summary>
            public static void LogError(Exception ex)
            {
                if (ex == null) return;
                // The exception object is passed to NLog, so its details reach the log as well as
                // the formatted text.
                log.Error(ex, "{0} {1}", ex.Message, ex.StackTrace);
                Verbose(ex.Message, "", AlertType.Error);
            }

            /// <summary>
            /// Writes the text to the log only; nothing is shown.
            /// </summary>
            public static void LogError(string message, params object[] args)
            {
                if (args == null || args.Length == 0) log.Error(message);
                else log.Error(message, args);
            }

            /// <summary>An error worth logging only while debugging: written at Debug level, nothing is shown.</summary>
            public static void LogDebugError(string message, params object[] args)
            {
                if (args == null || args.Length == 0) log.Debug(message);
                else log.Debug(message, args);
            }

            public static void LogInfo(string message, params object[] args)
            {
                if (args == null || args.Length == 0) log.Info(message);
                else log.Info(message, args);
            }

            /// <summary>
            /// Writes a warning to the log only, with the exception's message and stack trace when
            /// given.
            /// </summary>
            public static void LogWarning(string message, Exception ex = null)
            {
                // Without an exception only the message is logged; with one, its message and stack
                // trace are appended.
                if (ex == null) log.Warn(message);
                else log.Warn(ex, message + ". {0} {1}", ex.Message, ex.StackTrace);
            }
        }

    }
}
