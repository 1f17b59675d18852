/*
 * Builds, updates and broadcasts BackupHistoryItem records, and converts them to and from
 * single-line prefixed JSON. Start creates a Running item and AddPaused an already finished Paused
 * one. Complete then stamps end time, status, message and file details onto an existing item. All
 * three go through Publish, which hands the item to Changed subscribers and logs their exceptions
 * instead of throwing. ToOutputLine and TryParseOutputLine form a round trip, so an item written
 * as a text line can be recovered from that text.
 */
using System;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;
using NLog;

namespace RalnoDex.AutoBackup
{
    public enum BackupStatus { Running, Success, Error, Paused, Failed, Interrupted, TimedOut }

    public static class BackupReport
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public const string TriggerSchedule = "Theo lịch";
        public const string TriggerOnOpen = "Khi mở phần mềm";
        public const string TriggerManual = "Thủ công";

        public const string OutputPrefix = "SYDARA_BACKUP:";

        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            // \uXXXX để dòng log luôn ASCII → không lặp lỗi mã hóa Cp850/UTF-8.
            StringEscapeHandling = StringEscapeHandling.EscapeNonAscii
        };

        /// <summary>
        /// Raised synchronously on the publishing thread, and the same instance may be raised more
        /// than once as it moves from Running to a final status.
        /// </summary>
        public static event Action<BackupHistoryItem> Changed;

        internal static BackupHistoryItem Start(string trigger)
        {
            var item = new BackupHistoryItem
            {
                StartTime = DateTime.Now,
                Status = BackupStatus.Running,
                Trigger = trigger,
                Attempts = 1,
                MachineName = Environment.MachineName,
                ProcessId = Process.GetCurrentProcess().Id
            };
            // Published at once, so listeners see the Running state before Complete is ever
            // called.
            Publish(item);
            return item;
        }

        internal static void AddPaused(string trigger, string message)
        {
            var now = DateTime.Now;
            // Start and end share one timestamp, and Attempts stays 0 because this entry records a
            // skipped run rather than a run in progress.
            Publish(new BackupHistoryItem
            {
                StartTime = now,
                EndTime = now,
                Status = BackupStatus.Paused,
                Trigger = trigger,
                Message = message,
                MachineName = Environment.MachineName,
                ProcessId = Process.GetCurrentProcess().Id
            });
        }

        internal static void Complete(BackupHistoryItem item, BackupStatus status, string message, string fileName = null)
        {
            // A null item makes Complete a no-op, and nothing is published.
            if (item == null) return;
            item.EndTime = DateTime.Now;
            item.Status = status;
            item.Message = message;
            // File details change only when a name is given: a file that does not exist sets
            // FileSize to 0, while an exception from FileInfo, such as one for an invalid path,
            // keeps the earlier FileSize.
            if (!string.IsNullOrEmpty(fileName))
            {
                item.FileName = fileName;
                try
                {
                    var fi = new FileInfo(fileName);
                    item.FileSize = fi.Exists ? fi.Length : 0;
                }
                catch { /* giữ FileSize */ }
            }
            Publish(item);
        }

        public static void Publish(BackupHistoryItem item)
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // subscriber list, even if someone unsubscribes in between.
            var handler = Changed;
            if (handler == null || item == null) return;
            // A throwing subscriber is logged and swallowed, but the multicast invocation stops
            // there, so later subscribers miss this item.
            try
            {
                handler(item);
            }
            catch (Exception ex)
            {
                log.Warn("BackupReport handler error: {0}", ex.Message);
            }
        }

        public static string ToOutputLine(BackupHistoryItem item)
        {
            return OutputPrefix + JsonConvert.SerializeObject(item, JsonSettings);
        }

        /// <summary>
        /// Returns false for null, empty or unprefixed lines, for malformed JSON (which is logged),
        /// and for JSON that yields null. The prefix match is ordinal and case-sensitive.
        /// </summary>
        public static bool TryParseOutputLine(string line, out BackupHistoryItem item)
        {
            item = null;
            if (string.IsNullOrEmpty(line) || !line.StartsWith(OutputPrefix, StringComparison.Ordinal))
                return false;
            try
            {
                item = JsonConvert.DeserializeObject<BackupHistoryItem>(
                    line.Substring(OutputPrefix.Length));
                return item != null;
            }
            catch (Exception ex)
            {
                log.Warn("Parse backup output failed: {0}", ex.Message);
                return false;
            }
        }

        public static string StatusText(BackupStatus status)
        {
            switch (status)
            {
                case BackupStatus.Running: return "Đang chạy";
                case BackupStatus.Success: return "Thành công";
                case BackupStatus.Error: return "Lỗi";
                case BackupStatus.Paused: return "Tạm dừng / Bỏ qua";
                case BackupStatus.Failed: return "Thất bại";
                case BackupStatus.Interrupted: return "Bị gián đoạn";
                case BackupStatus.TimedOut: return "Quá thời gian";
                // Values outside the enum fall back to ToString, which gives their number.
                default: return status.ToString();
            }
        }
    }
}
