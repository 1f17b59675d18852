/*
 * Buffers report audit records and writes them to SQL Server from a single background thread.
 * Enqueue normalizes each item and stores it in a LiteDB pending collection, which acts as a
 * write-ahead cache. If LiteDB can't be opened or written, the item goes to an in-memory queue
 * instead. The worker takes due items in batches of up to 50, memory first and then LiteDB, writes
 * them through one SQL callback, and deletes them from the cache once the write succeeds.
 * Transient connection errors push the whole batch back 30 seconds. Other errors split the batch
 * until single failing items are found; these get exponential backoff and, after 20 failures, move
 * to a failed collection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.IO;
using System.Linq;
using System.Threading;
using WelteRex;
using LiteDB;
using NLog;

namespace PrineVo.Reports
{
    public static class ReportAuditQueueProcessor
    {
        private static readonly Logger log = LogManager.GetLogger("ReportAuditQueue");

        /// <summary>
        /// Holds items that could not be put in LiteDB, including deferred or retried items whose
        /// LiteDB update failed; each carries its own NextAttemptTime.
        /// </summary>
        private static readonly ConcurrentQueue<ReportAuditQueueItem> memoryQueue = new ConcurrentQueue<ReportAuditQueueItem>();
        /// <summary>
        /// Wakes the worker early when work arrives. Being auto-reset, one Set releases one wait,
        /// and without a signal the worker still polls every second.
        /// </summary>
        private static readonly AutoResetEvent queueSignal = new AutoResetEvent(false);
        private static readonly Thread workerThread;
        private static readonly CancellationTokenSource cts = new CancellationTokenSource();

        private const string COLLECTION_NAME = "pending_report_audit";
        private const string FAILED_COLLECTION_NAME = "failed_report_audit";
        /// <summary>
        /// Failure limits: 20 non-transient failures per item before it is parked, a fixed 30
        /// second delay for transient errors, and at most 50 items per SQL pass.
        /// </summary>
        private const int MAX_RETRY = 20;
        private const int TRANSIENT_RETRY_SECONDS = 30;
        private const int BATCH_SIZE = 50;
        /// <summary>
        /// Serializes every LiteDB collection access between threads calling Enqueue and the worker
        /// thread.
        /// </summary>
        private static readonly object dbLock = new object();
        /// <summary>
        /// Each chunk binds 2 parameters per row plus 4 shared ones, so 500 rows use 1004
        /// parameters, below SQL Server's 2100-parameter limit.
        /// </summary>
        private const int ExportItemChunkSize = 500;
        /// <summary>
        /// Returns null instead of throwing, so every caller can fall back to the memory queue or
        /// skip the LiteDB step.
        /// </summary>
        private static LiteDatabase GetLocalDb()
        {
            try
            {
                return LocalDbs.GetDatabase("ReportAuditQueue");
            }
            catch (Exception e)
            {
                log.Warn("Khong the mo LiteDB ReportAuditQueue: {0}", e.Message);
                return null;
            }
        }

        /// <summary>
        /// Runs on first use of the class, so the first Enqueue call also starts the worker thread.
        /// </summary>
        static ReportAuditQueueProcessor()
        {
            LogPendingCount();
            workerThread = new Thread(ProcessQueue)
            {
                IsBackground = true,
                Name = "ReportAudit_BackgroundWorker"
            };
            workerThread.Start();

            // On process exit, Shutdown cancels the loop so the worker can move leftover memory
            // items into LiteDB.
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Shutdown();
        }

        /// <summary>
        /// Only logs how many items are already in the pending collection; it does not load them,
        /// because LoadNextBatch reads them from LiteDB directly.
        /// </summary>
        private static void LogPendingCount()
        {
            try
            {
                LiteDatabase db = GetLocalDb();
                if (db == null) return;

                lock (dbLock)
                {
                    var col = db.GetCollection<ReportAuditQueueItem>(COLLECTION_NAME);
                    int count = col.Count();
                    if (count > 0)
                    {
                        log.Info("Phat hien {0} ban ghi report audit ton dong trong LiteDB cache.", count);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Loi khi doc ReportAuditQueue tu LiteDB: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Returns false only for a null item or once shutdown has begun. Otherwise it returns
        /// true, whether the item landed in LiteDB or only in memory.
        /// </summary>
        public static bool Enqueue(ReportAuditQueueItem item)
        {
            if (item == null || cts.Token.IsCancellationRequested)
            {
                return false;
            }

            Normalize(item);

            try
            {
                LiteDatabase db = GetLocalDb();
                if (db != null)
                {
                    lock (dbLock)
                    {
                        var col = db.GetCollection<ReportAuditQueueItem>(COLLECTION_NAME);
                        // Upsert is keyed on Id, so enqueuing the same Id twice replaces the
                        // stored item instead of adding a second one.
                        col.Upsert(item);
                    }
                    queueSignal.Set();
                    return true;
                }
            }
            catch (Exception ex)
            {
                log.Warn("LiteDB write-ahead cache that bai, fallback sang memory queue: {0}", ex.Message);
            }

            memoryQueue.Enqueue(item);
            queueSignal.Set();
            return true;
        }

        /// <summary>
        /// Fills a missing Id with a 32-character hex GUID and a missing NgayGio with local time.
        /// It keeps only the file name of ReportFile, so "C:\r\a.rpt" becomes "a.rpt". It drops
        /// null export items and keeps the first item for each duplicate ID.
        /// </summary>
        private static void Normalize(ReportAuditQueueItem item)
        {
            if (string.IsNullOrEmpty(item.Id))
            {
                item.Id = Guid.NewGuid().ToString("N");
            }

            if (item.NgayGio == default(DateTime))
            {
                item.NgayGio = DateTime.Now;
            }

            if (!string.IsNullOrEmpty(item.ReportFile))
            {
                item.ReportFile = Path.GetFileName(item.ReportFile);
            }

            if (item.Items != null && item.Items.Count > 0)
            {
                item.Items = item.Items
                    .Where(x => x != null)
                    .GroupBy(x => x.ID)
                    .Select(g => g.First())
                    .ToList();
            }
        }

        /// <summary>
        /// Loops until cancellation. Each pass either waits for work or flushes one batch, and any
        /// unexpected error is logged so the thread never dies.
        /// </summary>
        private static void ProcessQueue()
        {
            while (!cts.Token.IsCancellationRequested)
            {
                List<ReportAuditQueueItem> batch;
                try
                {
                    batch = LoadNextBatch();
                    if (batch.Count == 0)
                    {
                        // The one-second timeout lets deferred items become due even when no new
                        // Enqueue signals the worker.
                        queueSignal.WaitOne(1000);
                        continue;
                    }

                    FlushWithIsolation(batch);
                }
                catch (Exception ex)
                {
                    log.Error("Loi vong lap Report Audit Worker: {0}", ex.Message);
                    // The longer pause after an unexpected error keeps a persistent failure, such
                    // as a broken LiteDB file, from spinning the loop.
                    queueSignal.WaitOne(2000);
                }
            }

            // Reached only after cancellation, so items still in memory are kept in LiteDB for the
            // next process start.
            FlushMemoryQueueOnShutdown();
        }


        private static void FlushMemoryQueueOnShutdown()
        {
            try
            {
                if (memoryQueue.IsEmpty)
                    return;

                LiteDatabase db = GetLocalDb();
                if (db == null)
                    return;

                lock (dbLock)
                {
                    var col = db.GetCollection<ReportAuditQueueItem>(COLLECTION_NAME);
                    ReportAuditQueueItem item;
                    while (memoryQueue.TryDequeue(out item))
                    {
                        col.Upsert(item);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Loi khi flush memory queue xuong LiteDB luc dong ung dung: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Takes due items from memory first, then fills the rest of the batch from LiteDB. LiteDB
        /// items are only read here; they stay in the collection until DeleteFromCache,
        /// MarkForRetry or MoveToFailed handles them.
        /// </summary>
        private static List<ReportAuditQueueItem> LoadNextBatch()
        {
            var batch = new List<ReportAuditQueueItem>(BATCH_SIZE);
            // Compared with NextAttemptTime values that DeferBatch and MarkForRetry set from
            // UtcNow.
            DateTime now = DateTime.UtcNow;

            // The count is taken once, so items put back because they are not due are each seen at
            // most once per call. For example, with 3 items of which one is due later, that one
            // returns to the tail and the loop stops after 3 tries.
            int MemCount = memoryQueue.Count;
            for (int i = 0; i < MemCount && batch.Count < BATCH_SIZE; i++)
            {
                if (!memoryQueue.TryDequeue(out ReportAuditQueueItem item))
                    break;

                if (item.NextAttemptTime <= now)
                {
                    batch.Add(item);
                }
                else
                {
                    memoryQueue.Enqueue(item);
                }
            }

            if (batch.Count >= BATCH_SIZE)
            {
                return batch;
            }

            try
            {
                LiteDatabase db = GetLocalDb();
                if (db == null)
                {
                    return batch;
                }

                lock (dbLock)
                {
                    var col = db.GetCollection<ReportAuditQueueItem>(COLLECTION_NAME);
                    col.EnsureIndex(x => x.NextAttemptTime);
                    // The limit fills only the remaining slots. For example, 10 due items from
                    // memory allow up to 40 from LiteDB.
                    var dbItems = col.Find(x => x.NextAttemptTime <= now, limit: BATCH_SIZE - batch.Count);
                    batch.AddRange(dbItems);
                }
            }
            catch (Exception ex)
            {
                log.Error("Khong the nap ReportAuditQueue tu LiteDB: {0}", ex.Message);
            }

            return batch;
        }

        /// <summary>
        /// Writes a list in one SQL call and isolates failures by halving it. For example, 50 items
        /// with one bad row split into 25/25, then 12/13, and so on, until the bad item fails alone
        /// and only that item is marked for retry. Since each call writes its own sub-list, good
        /// halves are written. A transient error at any level defers that whole sub-list instead of
        /// splitting it.
        /// </summary>
        private static void FlushWithIsolation(List<ReportAuditQueueItem> items)
        {
            if (items == null || items.Count == 0)
            {
                return;
            }

            try
            {
                FlushSql(items);
                // Deletion happens only after FlushSql returns. If the delete fails, the items
                // stay pending and are loaded and written again on a later pass.
                DeleteFromCache(items);
            }
            catch (Exception ex)
            {
                if (IsTransientError(ex))
                {
                    DeferBatch(items, ex);
                    return;
                }

                if (items.Count > 1)
                {
                    int mid = items.Count / 2;
                    FlushWithIsolation(items.Take(mid).ToList());
                    FlushWithIsolation(items.Skip(mid).ToList());
                }
                else
                {
                    MarkForRetry(items[0], ex);
                }
            }
        }


        /// <summary>
        /// Walks the exception and all its inner exceptions. An error counts as transient if any
        /// level is a TimeoutException or Win32Exception, or a SqlException whose errors include
        /// one of the listed numbers.
        /// </summary>
        private static bool IsTransientError(Exception exception)
        {
            for (Exception current = exception; current != null; current = current.InnerException)
            {
                if (current is TimeoutException || current is Win32Exception)
                {
                    return true;
                }

                SqlException sqlException = current as SqlException;
                if (sqlException == null)
                {
                    continue;
                }

                foreach (SqlError error in sqlException.Errors)
                {
                    switch (error.Number)
                    {
                        // SQL Server transient errors.
                        case -2:
                        case -1:
                        case 2:
                        case 53:
                        case 64:
                        case 233:
                        case 1205:
                        case 4060:
                        case 10053:
                        case 10054:
                        case 10060:
                        case 40613:
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Pushes every item's NextAttemptTime 30 seconds ahead without increasing RetryCount, so
        /// connection outages never move items to the failed collection.
        /// </summary>
        private static void DeferBatch(List<ReportAuditQueueItem> items, Exception exception)
        {
            // BAN-CON: chi day lui NextAttemptTime, KHONG Thread.Sleep trong worker.
            DateTime next = DateTime.UtcNow.AddSeconds(TRANSIENT_RETRY_SECONDS);
            log.Warn("Khong ghi duoc {0} report audit do loi ket noi, se thu lai sau {1} giay: {2}",
                     items.Count, TRANSIENT_RETRY_SECONDS, exception.Message);

            bool localSaved = false;
            try
            {
                LiteDatabase db = GetLocalDb();
                if (db != null)
                {
                    lock (dbLock)
                    {
                        var col = db.GetCollection<ReportAuditQueueItem>(COLLECTION_NAME);
                        foreach (ReportAuditQueueItem item in items)
                        {
                            item.NextAttemptTime = next;
                            col.Upsert(item);
                        }
                    }
                    localSaved = true;
                }
            }
            catch (Exception ex)
            {
                log.Error("Khong the cap nhat lich thu lai report audit: {0}", ex.Message);
            }

            // If LiteDB could not be updated, the items go back to memory with the new time, so
            // LoadNextBatch skips them until it is reached.
            if (!localSaved)
            {
                foreach (ReportAuditQueueItem item in items)
                {
                    item.NextAttemptTime = next;
                    memoryQueue.Enqueue(item);
                }
            }
        }

        /// <summary>
        /// For each chunk, issues one INSERT...SELECT over a VALUES table. LanIn for each row is
        /// the highest existing LanIn for the same ID1 and ID, plus one. For example, existing rows
        /// with 1 and 2 give 3, and no row gives isnull(null, 0)+1 = 1. The updlock/holdlock hints
        /// lock those rows for the rest of the transaction, so two writers can't compute the same
        /// number.
        /// </summary>
        private static void InsertExportItems(DbExecutor db, ReportAuditQueueItem item)
        {
            // With 1200 export items, the chunks hold 500, 500 and 200 rows.
            for (int start = 0; start < item.Items.Count; start += ExportItemChunkSize)
            {
                List<ReportAuditExportItem> chunk = item.Items
                    .Skip(start)
                    .Take(ExportItemChunkSize)
                    .ToList();

                StringBuilder values = new StringBuilder();
                List<object> parameters = new List<object>
                {
                    "@ID1", SqlDbType.NVarChar, item.ID1,
                    "@User", SqlDbType.NVarChar, item.UserID ?? string.Empty,
                    "@Emp", SqlDbType.NVarChar, (object)item.EmpID ?? DBNull.Value,
                    "@NgayGio", SqlDbType.DateTime, item.NgayGio
                };

                for (int itemIndex = 0; itemIndex < chunk.Count; itemIndex++)
                {
                    if (itemIndex > 0)
                    {
                        values.Append(',');
                    }

                    // Placeholder numbers restart at 0 in each chunk because a new parameter list
                    // is built per chunk.
                    values.AppendFormat("(@vID{0},@vMa{0})", itemIndex);
                    parameters.AddRange(new object[]
                    {
                        "@vID" + itemIndex, SqlDbType.BigInt, chunk[itemIndex].ID,
                        "@vMa" + itemIndex, SqlDbType.NVarChar, (object)chunk[itemIndex].ID2 ?? DBNull.Value
                    });
                }

                db.ExecNonQuery(@"insert into dbo.sys_ReportAuditItem(ID1, ID, ID2, UserID, EmpID, NgayGio, LanIn)
select @ID1, v.ID, v.ID2, @User, @Emp, @NgayGio, isnull(m.LanIn, 0) + 1
from (values " + values + @") v(ID, ID2)
outer apply (select max(a.LanIn) as LanIn from dbo.sys_ReportAuditItem a with(updlock, holdlock)
             where a.ID1 = @ID1 and a.ID = v.ID) m",
                                  parameters.ToArray());
            }
        }

        /// <summary>
        /// Writes every item in the list through the single callback given to Db.ExecTran;
        /// FlushWithIsolation then deletes or retries the items based on whether this call throws.
        /// </summary>
        private static void FlushSql(List<ReportAuditQueueItem> items)
        {
            Db.ExecTran(db =>
            {
                foreach (ReportAuditQueueItem item in items)
                {
                    // Items with export rows are written only to sys_ReportAuditItem, with LanIn
                    // computed in SQL; the summary insert below is skipped for them.
                    if (item.Items != null && item.Items.Count > 0)
                    {
                        InsertExportItems(db, item);
                        continue;
                    }

                    // Writes one summary row using LanIn as the item carries it. A ReportID that
                    // is missing or not positive is stored as NULL, as are null strings.
                    db.ExecNonQuery(
                        @"insert into sys_ReportAudit
(ID1,ID2,LoaiCT,ReportID,ReportFile,OutputMode,UserID,EmpID,NgayGio,LanIn)
values(@ID1,@ID2,@LoaiCT,@ReportID,@ReportFile,@Mode,@User,@Emp,@NgayGio,@LanIn)",
                        "@ID1", SqlDbType.NVarChar, item.ID1,
                        "@ID2", SqlDbType.NVarChar, (object)item.ID2 ?? DBNull.Value,
                        "@LoaiCT", SqlDbType.NVarChar, (object)item.LoaiCT ?? DBNull.Value,
                        "@ReportID", SqlDbType.BigInt,
                            (item.ReportID.HasValue && item.ReportID.Value > 0)
                                ? (object)item.ReportID.Value
                                : DBNull.Value,
                        "@ReportFile", SqlDbType.NVarChar, (object)item.ReportFile ?? DBNull.Value,
                        "@Mode", SqlDbType.TinyInt, item.OutputMode,
                        "@User", SqlDbType.NVarChar, (object)item.UserID ?? DBNull.Value,
                        "@Emp", SqlDbType.NVarChar, (object)item.EmpID ?? DBNull.Value,
                        "@NgayGio", SqlDbType.DateTime, item.NgayGio,
                        "@LanIn", SqlDbType.Int, item.LanIn);
                }
            },
            null,
            null);
        }

        /// <summary>
        /// Removes written items from the pending collection by Id. Items that were only in the
        /// memory queue have no stored copy to remove.
        /// </summary>
        private static void DeleteFromCache(List<ReportAuditQueueItem> items)
        {
            try
            {
                LiteDatabase db = GetLocalDb();
                if (db == null)
                {
                    return;
                }

                lock (dbLock)
                {
                    var col = db.GetCollection<ReportAuditQueueItem>(COLLECTION_NAME);
                    foreach (ReportAuditQueueItem item in items)
                    {
                        col.Delete(item.Id);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Warn("Report audit da ghi SQL nhung chua xoa duoc LiteDB: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Backoff is 2^RetryCount seconds, capped at 60: retry 1 waits 2s, 3 waits 8s, 5 waits
        /// 32s, and 6 or more wait min(60, 64) = 60s. On the 20th failure the item is parked
        /// instead.
        /// </summary>
        private static void MarkForRetry(ReportAuditQueueItem item, Exception exception)
        {
            item.RetryCount++;

            if (item.RetryCount >= MAX_RETRY)
            {
                MoveToFailed(item, exception);
                return;
            }

            int delaySeconds = (int)Math.Min(60, Math.Pow(2, Math.Min(item.RetryCount, 6)));
            item.NextAttemptTime = DateTime.UtcNow.AddSeconds(delaySeconds);

            log.Error("Report audit {0} (ID1={1}) that bai lan {2}, se thu lai sau {3:0} giay: {4}",
                      item.Id, item.ID1, item.RetryCount, delaySeconds, exception.Message);

            try
            {
                LiteDatabase db = GetLocalDb();
                if (db != null)
                {
                    lock (dbLock)
                    {
                        var col = db.GetCollection<ReportAuditQueueItem>(COLLECTION_NAME);
                        col.Upsert(item);
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                log.Error("Khong the cap nhat retry cho report audit {0}: {1}", item.Id, ex.Message);
            }

            // Reached when LiteDB is unavailable or the upsert failed, so the retry schedule is
            // kept in memory.
            memoryQueue.Enqueue(item);
        }

        /// <summary>
        /// Removes the item from pending and stores it in the failed collection under one lock, so
        /// the worker stops loading it. If LiteDB can't be opened, the item is only logged.
        /// </summary>
        private static void MoveToFailed(ReportAuditQueueItem item, Exception exception)
        {
            log.Error("Report audit {0} (ID1={1}) da vuot qua {2} lan thu lai. Chuyen sang {3}: {4}",
                      item.Id, item.ID1, MAX_RETRY, FAILED_COLLECTION_NAME, exception.Message);

            try
            {
                LiteDatabase db = GetLocalDb();
                if (db != null)
                {
                    lock (dbLock)
                    {
                        var pending = db.GetCollection<ReportAuditQueueItem>(COLLECTION_NAME);
                        pending.Delete(item.Id);

                        var failed = db.GetCollection<ReportAuditQueueItem>(FAILED_COLLECTION_NAME);
                        failed.Upsert(item);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Khong the chuyen report audit sang failed collection: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Set wakes a worker blocked in WaitOne so it sees the cancellation at once. Join then
        /// gives it up to 3 seconds to finish its loop and flush memory items.
        /// </summary>
        private static void Shutdown()
        {
            try
            {
                cts.Cancel();
                queueSignal.Set();
                if (workerThread != null && workerThread.IsAlive)
                {
                    workerThread.Join(3000);
                }
            }
            catch (Exception ex)
            {
                log.Warn("Loi khi dung ReportAudit worker: {0}", ex.Message);
            }
        }
    }
}
