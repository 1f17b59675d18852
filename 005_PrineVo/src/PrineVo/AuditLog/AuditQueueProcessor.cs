/*
 * Collects audit records from any thread and inserts them into SQL from one background thread,
 * retrying failures. Enqueue stores each record in the LiteDB collection pending_audit, falls back
 * to an in-memory queue when LiteDB cannot be opened or written, and signals the worker. The
 * worker waits for the schema, takes up to 50 due records (memory first, then LiteDB) and writes
 * them in one SQL call. On success the cache copies are deleted and sync is requested. A transient
 * error postpones the batch; any other error splits it down to the failing record, which backs off
 * and after 20 failures moves to failed_audit.
 */
using WelteRex;
using PrineVo.Notify;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using LiteDB;
using NLog;
using PrineVo.Sync;

namespace PrineVo.AuditLog
{
    /// <summary>
    /// Background worker xu ly audit log theo co che queue va retry.
    ///
    /// Flow:
    ///   Dispatcher -> Enqueue (bo nho + LiteDB cache)
    ///                    |
    ///           Background Thread
    ///                    |
    ///              Batch (50 items)
    ///                    |
    ///           DbExecutor.ExecTran
    ///           IF SUCCESS: Xoa LiteDB, Sync
    ///           IF LOI OPERATIONAL: Tam hoan lai batch 30 giay
    ///           IF LOI DATA/SCHEMA: Tach nho, cho toi da 20 lan, sau do chuyen sang failed_audit
    /// </summary>
    public static class AuditQueueProcessor
    {
        static readonly Logger log = LogManager.GetLogger("AuditQueue");
        /// <summary>
        /// Lives only in process memory, unlike pending_audit: it holds records LiteDB could not
        /// store and records rescheduled while LiteDB was unavailable.
        /// </summary>
        static readonly ConcurrentQueue<AuditQueueItem> memoryQueue = new ConcurrentQueue<AuditQueueItem>();
        /// <summary>
        /// Each Set releases one wait and then resets, so several Enqueue calls made before the
        /// worker waits wake it only once; the timed waits in ProcessQueue also poll for records
        /// that fall due later.
        /// </summary>
        static readonly AutoResetEvent queueSignal = new AutoResetEvent(false);
        static readonly Thread workerThread;
        static readonly CancellationTokenSource cts = new CancellationTokenSource();

        const string COLLECTION_NAME = "pending_audit";
        const string FAILED_COLLECTION_NAME = "failed_audit";
        /// <summary>
        /// MarkForRetry moves a record to failed_audit when its RetryCount reaches this value.
        /// </summary>
        const int MAX_RETRY = 20;
        /// <summary>
        /// Delay applied to a whole batch after a transient error; this delay never raises
        /// RetryCount.
        /// </summary>
        const int TRANSIENT_RETRY_SECONDS = 30;
        /// <summary>
        /// Upper bound on records per SQL call, both in LoadNextBatch and in the shutdown flush.
        /// </summary>
        const int BATCH_SIZE = 50;

        /// <summary>
        /// Guards every use of the LiteDB collections, because Enqueue runs on caller threads while
        /// the worker reads, updates and deletes.
        /// </summary>
        static readonly object dbLock = new object();
        /// <summary>
        /// Read and written only on the worker thread; once true, later loop passes skip
        /// AuditMigrator.
        /// </summary>
        static bool schemaReady;

        /// <summary>
        /// Returns null instead of throwing; every caller reads null as LiteDB being unavailable
        /// and either skips its step or falls back to memoryQueue.
        /// </summary>
        static LiteDatabase GetLocalDb()
        {
            try
            {
                return LocalDbs.GetDatabase("AuditQueue");
            }
            catch (Exception ex)
            {
                log.Warn("Khong the mo LiteDB AuditQueue: {0}", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Runs once, on first use of the class, so the first Enqueue also starts the worker. The
        /// thread is a background thread and does not keep the process alive; ProcessExit calls
        /// Shutdown to give it up to five seconds to finish.
        /// </summary>
        static AuditQueueProcessor()
        {
            LogPendingCount();

            workerThread = new Thread(ProcessQueue)
            {
                IsBackground = true,
                Name = "AuditLog_BackgroundWorker"
            };
            workerThread.Start();

            AppDomain.CurrentDomain.ProcessExit += (s, e) => Shutdown();
        }

        /// <summary>
        /// Only reports records left over from an earlier run; LoadNextBatch picks them up later,
        /// so nothing is queued here.
        /// </summary>
        static void LogPendingCount()
        {
            try
            {
                var db = GetLocalDb();
                if (db == null) return;

                lock (dbLock)
                {
                    var col = db.GetCollection<AuditQueueItem>(COLLECTION_NAME, BsonAutoId.ObjectId);
                    var count = col.Count();
                    if (count > 0)
                    {
                        log.Info("Phat hien {0} ban ghi audit ton dong trong LiteDB cache.", count);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Loi khi doc AuditQueue tu LiteDB: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Returns false only for a null item or after Shutdown; otherwise true, whether the record
        /// reached LiteDB or only memory.
        /// </summary>
        public static bool Enqueue(AuditQueueItem item)
        {
            if (item == null || cts.Token.IsCancellationRequested) return false;
            Normalize(item);

            try
            {
                // When GetLocalDb returns null or the upsert throws, control falls through to the
                // memory queue below.
                var db = GetLocalDb();
                if (db != null)
                {
                    lock (dbLock)
                    {
                        var col = db.GetCollection<AuditQueueItem>(COLLECTION_NAME, BsonAutoId.ObjectId);
                        // Upsert is keyed by Id, so enqueuing the same Id twice replaces the
                        // stored record rather than adding a second one.
                        col.Upsert(item);
                    }
                    queueSignal.Set();
                    return true;
                }
            }
            catch (Exception ex)
            {
                log.Error("Khong the luu audit {0} vao LiteDB: {1}", item.Id, ex.Message);
            }

            memoryQueue.Enqueue(item);
            queueSignal.Set();
            log.Warn("Audit {0} chi dang duoc giu trong bo nho do LiteDB khong san sang.", item.Id);
            return true;
        }

        static void Normalize(AuditQueueItem item)
        {
            // The default Id is a GUID in N format (32 hex digits, no hyphens); it keys the LiteDB
            // record and becomes QueueId in SQL.
            if (string.IsNullOrEmpty(item.Id)) item.Id = Guid.NewGuid().ToString("N");
            if (string.IsNullOrEmpty(item.UserName)) item.UserName = CurrentUser.User;
            if (string.IsNullOrEmpty(item.UserEmpId)) item.UserEmpId = CurrentUser.EmpID;
            // ChangeTime defaults to local time, but NextAttemptTime uses UTC like the comparison
            // in LoadNextBatch, so a new record is due at once.
            if (item.ChangeTime == DateTime.MinValue) item.ChangeTime = DateTime.Now;
            if (item.NextAttemptTime == DateTime.MinValue) item.NextAttemptTime = DateTime.UtcNow;
        }

        static void ProcessQueue()
        {
            while (!cts.Token.IsCancellationRequested)
            {
                try
                {
                    // Nothing is loaded until the schema exists; the check repeats every five
                    // seconds, or sooner when a record is enqueued.
                    if (!EnsureSchema())
                    {
                        queueSignal.WaitOne(5000);
                        continue;
                    }

                    List<AuditQueueItem> batch = LoadNextBatch();
                    if (batch.Count == 0)
                    {
                        // With nothing due, the wait is capped at one second, so records whose
                        // NextAttemptTime passes are found without a new signal.
                        queueSignal.WaitOne(1000);
                        continue;
                    }

                    FlushWithIsolation(batch);
                }
                catch (Exception ex)
                {
                    log.Error("Loi vong lap Audit Worker: {0}", ex.Message);
                    // An unexpected error pauses the loop for two seconds instead of ending the
                    // thread.
                    queueSignal.WaitOne(2000);
                }
            }

            // Runs only after cancellation. Records in LiteDB stay there for the next start, while
            // records held only in memory get one last attempt.
            FlushMemoryQueueOnShutdown();
        }

        static bool EnsureSchema()
        {
            if (schemaReady) return true;
            try
            {
                AuditMigrator.EnsureSchema();
                schemaReady = true;
                return true;
            }
            catch (Exception ex)
            {
                log.Error("Khong the dam bao schema AuditQueue: {0}", ex.Message);
                return false;
            }
        }

        static List<AuditQueueItem> LoadNextBatch()
        {
            var batch = new List<AuditQueueItem>(BATCH_SIZE);
            var now = DateTime.UtcNow;

            // The count is read once, so records pushed back to the tail are not taken again in
            // the same pass. Example: with 3 queued and 1 due, the loop runs three times, adds 1
            // and re-enqueues 2.
            int pending = memoryQueue.Count;
            for (int i = 0; i < pending && batch.Count < BATCH_SIZE; i++)
            {
                if (!memoryQueue.TryDequeue(out AuditQueueItem item)) break;
                if (item.NextAttemptTime <= now) batch.Add(item);
                else memoryQueue.Enqueue(item);
            }

            // Example: 10 due memory records leave room for 40 from LiteDB; a full batch from
            // memory skips LiteDB.
            if (batch.Count < BATCH_SIZE)
            {
                try
                {
                    var db = GetLocalDb();
                    if (db != null)
                    {
                        lock (dbLock)
                        {
                            var col = db.GetCollection<AuditQueueItem>(COLLECTION_NAME, BsonAutoId.ObjectId);
                            col.EnsureIndex(x => x.NextAttemptTime, false);
                            // Only records with NextAttemptTime at or before now are read, so
                            // deferred and backed-off records wait out their delay.
                            batch.AddRange(col.Find(x => x.NextAttemptTime <= now, 0, BATCH_SIZE - batch.Count));
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error("Khong the nap AuditQueue tu LiteDB: {0}", ex.Message);
                }
            }

            return batch;
        }

        /// <summary>
        /// Thu ghi batch, khi loi se tach nho de xac dinh record gay loi va tiep tuc cac record khac.
        /// </summary>
        static void FlushWithIsolation(List<AuditQueueItem> items)
        {
            if (items == null || items.Count == 0) return;

            try
            {
                // The cache delete and sync run only after FlushSql returns. Each AddSync failure
                // is caught, so it cannot push a batch that is already written into the error path
                // below.
                FlushSql(items);
                DeleteFromCache(items);

                foreach (var item in items)
                {
                    try
                    {
                        SyncManager.Processor.AddSync((EntityTableType)item.EntityType);
                    }
                    catch (Exception ex)
                    {
                        log.Warn("Khong the kich hoat sync cho audit {0}: {1}", item.Id, ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // The whole batch is deferred without splitting, so an outage does not use up any
                // record's retries.
                if (IsTransientError(ex))
                {
                    DeferBatch(items, ex);
                    return;
                }

                // Halves the batch until the failing record is alone: 50 becomes 25 and 25, then
                // 12 and 13, and so on. Halves that succeed are written and cleared from the
                // cache, and each failing single record goes to MarkForRetry.
                if (items.Count > 1)
                {
                    int mid = Math.Max(1, items.Count / 2);
                    FlushWithIsolation(items.Take(mid).ToList());
                    FlushWithIsolation(items.Skip(mid).ToList());
                    return;
                }

                MarkForRetry(items[0], ex);
            }
        }

        static bool IsTransientError(Exception exception)
        {
            // Walks the InnerException chain, so a wrapped error still counts. A TimeoutException
            // or Win32Exception at any level is transient, and so is a SqlException holding any of
            // the listed error numbers.
            for (Exception current = exception; current != null; current = current.InnerException)
            {
                if (current is TimeoutException || current is Win32Exception) return true;

                if (current is SqlException sqlException)
                {
                    foreach (SqlError error in sqlException.Errors)
                    {
                        switch (error.Number)
                        {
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
            }
            return false;
        }

        /// <summary>
        /// Loi ket noi/timeout: khong danh dau RetryCount/Failed, tam hoan lai 30 giay.
        /// </summary>
        static void DeferBatch(List<AuditQueueItem> items, Exception exception)
        {
            // One time is computed for the whole batch, so the deferred records fall due together.
            DateTime nextAttemptTime = DateTime.UtcNow.AddSeconds(TRANSIENT_RETRY_SECONDS);
            log.Warn("Khong ghi duoc {0} audit do loi ket noi, se thu lai sau {1} giay: {2}",
                items.Count, TRANSIENT_RETRY_SECONDS, exception.Message);

            // Stays false when LiteDB is null or the update throws; the records are then held in
            // memory instead.
            bool updated = false;
            try
            {
                var db = GetLocalDb();
                if (db != null)
                {
                    lock (dbLock)
                    {
                        var col = db.GetCollection<AuditQueueItem>(COLLECTION_NAME, BsonAutoId.ObjectId);
                        foreach (var item in items)
                        {
                            item.NextAttemptTime = nextAttemptTime;
                            col.Upsert(item);
                        }
                    }
                    updated = true;
                }
            }
            catch (Exception ex)
            {
                log.Error("Khong the cap nhat lich thu lai audit: {0}", ex.Message);
            }

            if (!updated)
            {
                foreach (var item in items)
                {
                    item.NextAttemptTime = nextAttemptTime;
                    memoryQueue.Enqueue(item);
                }
            }
        }

        /// <summary>INSERT audit bang DbExecutor trong mot ExecTran.</summary>
        static void FlushSql(List<AuditQueueItem> items)
        {
            // Every record of the batch goes through one Db.ExecTran call, and an exception for
            // any one of them leaves FlushSql and reaches the error path of FlushWithIsolation.
            Db.ExecTran(db =>
            {
                foreach (var item in items)
                {
                    // Null Changes is sent as an empty string; QueueId carries the queue record's
                    // Id into the SQL row.
                    var row = new AuditRow
                    {
                        UserName = item.UserName,
                        Action = (AuditAction)item.Action,
                        EntityType = (EntityTableType)item.EntityType,
                        Id1 = item.Id1,
                        UserEmpId = item.UserEmpId,
                        ChangeTime = item.ChangeTime,
                        Changes = item.Changes ?? "",
                        QueueId = item.Id
                    };

                    int rows = db.Execute(AuditMigrator.SqlInsert, row);

                    // A notify event is written only when the insert reports exactly one row, the
                    // record does not skip notification, it has NotifyData, and ThamSoHeThong has
                    // notification enabled.
                    if (rows == 1 && !item.SkipNotify && item.NotifyData != null && ThamSoHeThong.NotifyEnabled)
                    {
                        AuditTable audit = new AuditTable
                        {
                            EntityType = (EntityTableType)item.EntityType,
                            ID1 = item.Id1,
                            ID2 = item.Id2,
                            Action = (AuditAction)item.Action,
                            CreatedDate = item.ChangeTime,
                            NotifyData = item.NotifyData,
                            UserName = item.UserName
                        };
                        // Receives the same db handle, so the event is written inside this
                        // ExecTran call.
                        NotifyRunner.InsertEvent(audit, db);
                    }
                }
            }, null, null);
        }

        /// <summary>
        /// Failures are only logged; records left in pending_audit come back in a later batch and
        /// go through FlushSql again.
        /// </summary>
        static void DeleteFromCache(List<AuditQueueItem> items)
        {
            try
            {
                var db = GetLocalDb();
                if (db == null) return;

                lock (dbLock)
                {
                    var col = db.GetCollection<AuditQueueItem>(COLLECTION_NAME, BsonAutoId.ObjectId);
                    foreach (var item in items)
                        col.Delete(item.Id);
                }
            }
            catch (Exception ex)
            {
                log.Warn("Audit da ghi SQL nhung chua xoa duoc LiteDB: {0}", ex.Message);
            }
        }

        static void MarkForRetry(AuditQueueItem item, Exception exception)
        {
            // RetryCount grows only here, for a single record that failed with a non-transient
            // error.
            item.RetryCount++;

            if (item.RetryCount >= MAX_RETRY)
            {
                MoveToFailed(item, exception);
                return;
            }

            // Backoff example: RetryCount 1 gives 2 s, 3 gives 8 s and 5 gives 32 s; from 6 on,
            // 2^6 = 64 is capped at 60 s.
            double delaySeconds = Math.Min(60, Math.Pow(2, Math.Min(item.RetryCount, 6)));
            item.NextAttemptTime = DateTime.UtcNow.AddSeconds(delaySeconds);

            log.Error("Audit {0} (ID1={1}) that bai lan {2}, se thu lai sau {3:0} giay: {4}",
                item.Id, item.Id1, item.RetryCount, delaySeconds, exception.Message);

            try
            {
                var db = GetLocalDb();
                if (db != null)
                {
                    lock (dbLock)
                    {
                        var col = db.GetCollection<AuditQueueItem>(COLLECTION_NAME, BsonAutoId.ObjectId);
                        // Writes the new RetryCount and NextAttemptTime over the stored copy; a
                        // record that was only in memory is added to LiteDB here.
                        col.Upsert(item);
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                log.Error("Khong the cap nhat retry cho audit {0}: {1}", item.Id, ex.Message);
            }

            // Reached when LiteDB is unavailable or the update threw; the record waits in memory
            // with its new time.
            memoryQueue.Enqueue(item);
        }

        /// <summary>
        /// The upsert into failed_audit and the delete from pending_audit run under one lock, so no
        /// other LiteDB access comes between them. When LiteDB cannot be opened, the record is only
        /// logged and is kept in no queue.
        /// </summary>
        static void MoveToFailed(AuditQueueItem item, Exception exception)
        {
            log.Error("Audit {0} (ID1={1}) that bai {2} lan, chuyen sang {3}: {4}",
                item.Id, item.Id1, item.RetryCount, FAILED_COLLECTION_NAME, exception.Message);

            try
            {
                var db = GetLocalDb();
                if (db == null) return;

                lock (dbLock)
                {
                    var failedCol = db.GetCollection<AuditQueueItem>(FAILED_COLLECTION_NAME, BsonAutoId.ObjectId);
                    failedCol.Upsert(item);
                    var sourceCol = db.GetCollection<AuditQueueItem>(COLLECTION_NAME, BsonAutoId.ObjectId);
                    sourceCol.Delete(item.Id);
                }
            }
            catch (Exception ex)
            {
                log.Error("Khong the chuyen audit {0} sang {1}: {2}", item.Id, FAILED_COLLECTION_NAME, ex.Message);
            }
        }

        /// <summary>
        /// Sends every memory record regardless of NextAttemptTime, in chunks of BATCH_SIZE; for
        /// example, 120 records go as 50, 50 and 20.
        /// </summary>
        static void FlushMemoryQueueOnShutdown()
        {
            var items = new List<AuditQueueItem>(BATCH_SIZE);
            while (memoryQueue.TryDequeue(out AuditQueueItem item))
            {
                items.Add(item);
                if (items.Count == BATCH_SIZE)
                {
                    FlushWithIsolation(items);
                    items = new List<AuditQueueItem>(BATCH_SIZE);
                }
            }

            if (items.Count > 0)
                FlushWithIsolation(items);
        }

        /// <summary>
        /// Cancelling first makes later Enqueue calls return false. The Set wakes a worker blocked
        /// on queueSignal, and Join waits at most five seconds for the final flush.
        /// </summary>
        public static void Shutdown()
        {
            try
            {
                cts.Cancel();
                queueSignal.Set();
                workerThread.Join(5000);
            }
            catch (Exception ex)
            {
                log.Warn("Loi khi dung AuditQueue: {0}", ex.Message);
            }
        }
    }
}
