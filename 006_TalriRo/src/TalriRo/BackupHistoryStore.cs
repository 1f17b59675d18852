using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using PrineVo;
using RalnoDex.AutoBackup;
using LiteDB;
using NLog;

namespace TalriRo
{
    /// <summary>
    /// Lưu lịch sử sao lưu vào cơ sở dữ liệu cục bộ (LocalDbs).
    /// </summary>
    internal static class BackupHistoryStore
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        private const string DatabaseName = "BackupHistory";
        private const string CollectionName = "history";
        private const int MaxItems = 500;

        /// <summary>Tiến trình bị kill (tắt máy, out of memory) khiến kết quả "Đang chạy" kẹt mãi trong lịch sử.</summary>
        private static readonly TimeSpan StaleRunning = TimeSpan.FromHours(3);

        private static ILiteCollection<BackupHistoryItem> Collection()
        {
            var col = LocalDbs.GetDatabase(DatabaseName).GetCollection<BackupHistoryItem>(CollectionName, BsonAutoId.ObjectId);
            col.EnsureIndex(x => x.StartTime);
            return col;
        }

        public static void Save(BackupHistoryItem item)
        {
            if (item == null)
            {
                return;
            }
            try
            {
                var col = Collection();
                col.Upsert(item);
                Trim(col);
            }
            catch (Exception e)
            {
                log.Warn("Save backup history failed: {0}", e.Message);
            }
        }

        /// <summary>Chỉ giữ MaxItems bản ghi mới nhất, xoá các bản ghi sớm nhất.</summary>
        private static void Trim(ILiteCollection<BackupHistoryItem> col)
        {
            var total = col.Count();
            if (total <= MaxItems)
            {
                return;
            }
            // Example: 503 records gives Limit(3), so the three with the earliest StartTime are
            // deleted. The Ids are collected in full before any Delete runs.
            var older = col.Query().OrderBy(x => x.StartTime).Limit(total - MaxItems).ToList().Select(x => x.Id).ToList();
            foreach (var id in older)
            {
                col.Delete(id);
            }
        }

        /// <summary>
        /// Danh sách lịch sử mới nhất trước. Bản ghi "Đang chạy" quá lâu = tiến trình đã bị gián đoạn
        /// (tắt máy), sửa thành Lỗi ngay khi đọc, tránh lịch sử hiển thị "Đang chạy" mãi không bao giờ kết thúc.
        /// Bản ghi đã sửa được ghi lại ngay bằng Upsert.
        /// </summary>
        public static List<BackupHistoryItem> GetLatest(int limit = MaxItems)
        {
            try
            {
                var col = Collection();
                // Only the returned rows are checked and repaired. With limit 50, a stale Running
                // record older than the newest 50 stays as it is.
                var items = col.Query().OrderByDescending(x => x.StartTime).Limit(limit).ToList();
                foreach (var item in items.Where(IsStaleRunning).ToList())
                {
                    item.Status = BackupStatus.Interrupted;
                    item.EndTime = item.EndTime ?? DateTime.Now;
                    item.Message = "Tiến trình sao lưu bị gián đoạn (tắt máy hoặc bị dừng giữa chừng).";
                    col.Upsert(item);
                }
                return items;
            }
            catch (Exception e)
            {
                log.Warn("Load backup history failed: {0}", e.Message);
                return new List<BackupHistoryItem>();
            }
        }

        /// <summary>Chỉ báo gián đoạn khi CHẮC là đã chết: máy khác, hoặc đúng máy này mà process đó không còn nữa.</summary>
        private static bool IsStaleRunning(BackupHistoryItem item)
        {
            // A run younger than 3 hours is never marked, even if its process is already gone.
            if (item.Status != BackupStatus.Running || DateTime.Now - item.StartTime < StaleRunning)
            {
                return false;
            }
            // The process of another machine cannot be looked up, so age alone decides there.
            if (!string.Equals(item.MachineName, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            try
            {
                using (var process = Process.GetProcessById(item.ProcessId))
                {
                    return process.HasExited;
                }
            }
            catch (ArgumentException)
            {
                // GetProcessById throws ArgumentException when no process has that id, which means
                // the run's process has ended.
                return true;
            }
            catch
            {
                // Any other failure counts as still running, so an unsure case is never marked
                // interrupted.
                return false;
            }
        }

        /// <summary>Đếm số lần lỗi liên tiếp tính từ kết quả mới nhất (danh sách theo OrderByDescending, mới trước).</summary>
        public static int GetConsecutiveFailures(IEnumerable<BackupHistoryItem> latestFirst)
        {
            var count = 0;
            foreach (var item in latestFirst)
            {
                // Counting stops at the first Success. Statuses other than Error and Interrupted,
                // such as Running, are skipped without ending the streak. Example: Error, Running,
                // Interrupted, Success, Error gives 2.
                if (item.Status == BackupStatus.Success)
                {
                    break;
                }
                if (item.Status == BackupStatus.Error || item.Status == BackupStatus.Interrupted)
                {
                    count++;
                }
            }
            return count;
        }
    }
}
