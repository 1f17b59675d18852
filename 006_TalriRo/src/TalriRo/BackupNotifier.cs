/*
 * Records backup results in the history store and alerts the user about them. Attach wires two
 * events: every report change is saved through BackupHistoryStore.Save, and each finished
 * background backup runs Check. Check reads the 50 newest history items and shows a toast for
 * results that started at or after the trigger time. It then counts consecutive failures and, at
 * most once per session, raises a modal warning. All UI work is posted to the main form with
 * BeginInvoke, and nothing is shown if that form is missing, disposed or has no handle yet.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TalriRo.HeThong;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Controls.ToastNotification;
using RalnoDex.AutoBackup;
using NLog;
using Alert = PrineVo.Controls.FlatMessageBox;

namespace TalriRo
{
    /// <summary>
    /// Lưu kết quả sao lưu vào lịch sử + nhắc khi lỗi.
    /// </summary>
    internal static class BackupNotifier
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Taking the list newest first, Error, Interrupted, Error gives a count of 3 and triggers
        /// the warning, while a Success anywhere in that run stops the count.
        /// </summary>
        private const int WarnConsecutiveFailures = 3;
        private const int MaxMessageLength = 300;

        /// <summary>Một session chỉ cảnh báo thêm đúng 1 lần (tránh rầy mỗi lần đăng nhập).</summary>
        private static int warnedThisSession;

        /// <summary>
        /// 0/1 flag set through Interlocked.Exchange, so concurrent or repeated Attach calls
        /// subscribe only once; a second subscription would save each result twice and show
        /// duplicate toasts.
        /// </summary>
        private static int attached;

        /// <summary>Đăng ký nghe kết quả sao lưu (chỉ một lần).</summary>
        internal static void Attach()
        {
            if (Interlocked.Exchange(ref attached, 1) == 1)
            {
                return;
            }
            BackupReport.Changed += BackupHistoryStore.Save;
            // -manual = chạy tay: nhắc mọi kết quả, không chỉ khi lỗi
            BackupService.BackgroundBackupCompleted += (since, argument) => Check(since, string.Equals(argument, "-manual", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Gọi khi đăng nhập: kiểm tra số lần sao lưu lỗi liên tiếp.
        /// </summary>
        internal static void CheckOnLogin()
        {
            // Clearing the flag lets each new login warn once again, even if the previous session
            // already warned.
            Interlocked.Exchange(ref warnedThisSession, 0);
            Check(null, false);
        }

        /// <param name="since">Mốc kích hoạt: chỉ nhắc kết quả bắt đầu từ mốc này.</param>
        /// <param name="notifyAll">Nhắc mọi kết quả sau mốc; false chỉ nhắc khi LỖI.</param>
        private static void Check(DateTime? since, bool notifyAll)
        {
            try
            {
                // CSDL ở máy khác: không kiểm tra
                if (ToolDatabase.DbManager.IsRemote())
                {
                    return;
                }
                // GetLatest returns items newest first and rewrites long-stale Running items as
                // Interrupted, so those count as failures below; the consecutive count can never
                // exceed 50.
                var latest = BackupHistoryStore.GetLatest(50);
                if (since != null)
                {
                    // On a newest-first list this picks the most recent failure since the trigger
                    // time, and a failure takes priority over any success toast.
                    var failed = latest.FirstOrDefault(x => x.StartTime >= since.Value && IsFailure(x.Status));
                    if (failed != null)
                    {
                        RunOnUi(() => ShowToast(failed));
                    }
                    else if (notifyAll)
                    {
                        // With no failure, the newest result since the trigger is shown; it may
                        // still be Running, which ShowResultToast displays as a warning.
                        var ok = latest.FirstOrDefault(x => x.StartTime >= since.Value);
                        if (ok != null)
                        {
                            RunOnUi(() => ShowResultToast(ok));
                        }
                    }
                }
                var fails = BackupHistoryStore.GetConsecutiveFailures(latest);
                // Because of && short-circuiting, the session flag is only consumed when the
                // threshold is reached. It stays consumed even if RunOnUi drops the call.
                if (fails >= WarnConsecutiveFailures && Interlocked.Exchange(ref warnedThisSession, 1) == 0)
                {
                    // First cannot throw here, because a count of at least 3 means the list holds
                    // a failed item.
                    var last = latest.First(x => IsFailure(x.Status));
                    RunOnUi(() => ShowWarning(fails, last));
                }
            }
            catch (Exception e)
            {
                log.Warn("Check backup history failed: {0}", e.Message);
            }
        }

        private static bool IsFailure(BackupStatus status)
        {
            return status == BackupStatus.Error || status == BackupStatus.Interrupted;
        }

        private static void RunOnUi(Action action)
        {
            var main = MainUI.FrmMain;
            // Calling BeginInvoke on a form without a handle throws, so the notification is
            // dropped instead.
            if (main == null || main.IsDisposed || !main.IsHandleCreated)
            {
                return;
            }
            main.BeginInvoke(new MethodInvoker(() =>
            {
                try
                {
                    // This runs later on the UI thread, outside Check's try block, so it needs its
                    // own catch.
                    action();
                }
                catch (Exception e)
                {
                    log.Warn("Show backup notification failed: {0}", e.Message);
                }
            }));
        }

        private static string Shorten(string message)
        {
            if (string.IsNullOrEmpty(message) || message.Length <= MaxMessageLength)
            {
                return message;
            }
            // A 450-character message becomes its first 300 characters plus "...", 303 characters
            // in all.
            return message.Substring(0, MaxMessageLength) + "...";
        }

        private static void ShowToast(BackupHistoryItem item)
        {
            var notification = new Notification(new AlertOption
            {
                Title = "Sao lưu dữ liệu bị lỗi",
                Message = string.Format("{0:dd/MM/yyyy HH:mm} ({1}): {2}",
                    item.StartTime, item.Trigger, Shorten(item.Message)),
                AlertType = AlertType.Error,
                PopupPosition = NotificationPosition.BottomRight,
                Duration = 10
            });
            notification.Show();
        }

        private static void ShowResultToast(BackupHistoryItem item)
        {
            var ok = item.Status == BackupStatus.Success;
            // Only the file name part of FileName is shown, not the full path.
            var body = ok ? (string.IsNullOrEmpty(item.FileName) ? "Đã sao lưu dữ liệu." : "Đã tạo file " + Path.GetFileName(item.FileName)) : Shorten(item.Message);
            var notification = new Notification(new AlertOption
            {
                Title = ok ? "Sao lưu dữ liệu thành công" : "Sao lưu dữ liệu: " + BackupReport.StatusText(item.Status),
                Message = body,
                AlertType = ok ? AlertType.Success : AlertType.Warning,
                PopupPosition = NotificationPosition.BottomRight,
                Duration = 6
            });
            notification.Show();
        }

        private static void ShowWarning(int count, BackupHistoryItem last)
        {
            var message = string.Format(
                "Sao lưu dữ liệu đã lỗi {0} lần liên tiếp.\r\n" +
                "Lần lỗi gần nhất: {1:dd/MM/yyyy HH:mm} - {2}\r\n\r\n" +
                "Vui lòng kiểm tra đường dẫn sao lưu, dung lượng ổ đĩa và quyền ghi thư mục của SQL Server.\r\n" +
                "Bạn có muốn xem lịch sử sao lưu không?",
                count, last.StartTime, Shorten(last.Message));
            using (var alert = new Alert(message, "Cảnh báo sao lưu dữ liệu",
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1))
            {
                // Answering Yes opens the backup history view.
                if (alert.ShowDialog(MainUI.FrmMain) == DialogResult.Yes)
                {
                    SydaraActivity.ShowBackupHistory();
                }
            }
        }
    }
}
