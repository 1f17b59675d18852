/*
 * Keeps local image files for HangHoa codes in step with attachment records while
 * ThamSoHeThong.IsRemoteFile is set. Enqueue adds each distinct code once to a shared queue and
 * starts one low-priority background worker. The worker dequeues up to 20 codes at a time, reads
 * their attachment rows and downloads an image when the local file is missing or older than its
 * record. isRunning, changed only through Interlocked, keeps to a single worker, which exits when
 * the queue empties.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using PrineVo.Controls.Attachment;
using NLog;

namespace PrineVo
{
    public static class HangHoaImageSyncQueue
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        private static readonly ConcurrentQueue<string> queue = new ConcurrentQueue<string>();
        /// <summary>
        /// Holds the codes now waiting in the queue, compared case-insensitively. A code leaves the
        /// set when dequeued, so it can be queued again while its batch runs.
        /// </summary>
        private static readonly ConcurrentDictionary<string, byte> queuedKeys = new ConcurrentDictionary<string, byte>(StringComparer.OrdinalIgnoreCase);
        private static int isRunning = 0;

        /// <summary>
        /// Does nothing when remote files are off or the code is empty; a code already waiting is
        /// not added twice.
        /// </summary>
        public static void Enqueue(string maHang)
        {
            if (!ThamSoHeThong.IsRemoteFile || string.IsNullOrEmpty(maHang)) return;
            if (queuedKeys.TryAdd(maHang, 1))
            {
                queue.Enqueue(maHang);
                EnsureWorkerStarted();
            }
        }

        /// <summary>
        /// Adds every new non-empty code, then starts the worker once if anything was added.
        /// </summary>
        public static void Enqueue(IEnumerable<string> maHangs)
        {
            if (!ThamSoHeThong.IsRemoteFile || maHangs == null) return;
            var addedAny = false;
            foreach (var maHang in maHangs)
            {
                if (string.IsNullOrEmpty(maHang)) continue;
                if (queuedKeys.TryAdd(maHang, 1))
                {
                    queue.Enqueue(maHang);
                    addedAny = true;
                }
            }
            if (addedAny)
                EnsureWorkerStarted();
        }

        private static void EnsureWorkerStarted()
        {
            if (!ThamSoHeThong.IsRemoteFile) return;
            // Only the caller that flips isRunning from 0 to 1 creates the thread, so concurrent
            // Enqueue calls start at most one worker.
            if (Interlocked.CompareExchange(ref isRunning, 1, 0) == 0)
            {
                // A background thread does not keep the process alive, so pending downloads stop
                // when the application exits.
                var workerThread = new Thread(ProcessQueue)
                {
                    IsBackground = true,
                    Priority = ThreadPriority.Lowest,
                    Name = "HangHoaImageSyncQueueWorker"
                };
                workerThread.Start();
            }
        }

        private static void ProcessQueue()
        {
            try
            {
                while (!queue.IsEmpty)
                {
                    // If remote files are switched off mid-run, the queue and key set are emptied
                    // and the worker ends.
                    if (!ThamSoHeThong.IsRemoteFile)
                    {
                        while (queue.TryDequeue(out _)) { }
                        queuedKeys.Clear();
                        break;
                    }

                    var batch = new List<string>();
                    // Batches of at most 20 keep the query's IN list bounded; each key is removed
                    // as its code is dequeued.
                    while (batch.Count < 20 && queue.TryDequeue(out var maHang))
                    {
                        queuedKeys.TryRemove(maHang, out _);
                        if (!string.IsNullOrEmpty(maHang))
                            batch.Add(maHang);
                    }

                    if (batch.Count > 0)
                    {
                        ProcessBatch(batch);
                    }

                    Thread.Sleep(50);
                }
            }
            catch (Exception ex)
            {
                log.Error("HangHoaImageSyncQueue error: {0}", ex.Message, ex);
            }
            finally
            {
                // isRunning is reset before this check. A code enqueued after the loop saw an
                // empty queue, while isRunning was still 1, would otherwise start no worker.
                Interlocked.Exchange(ref isRunning, 0);
                if (!queue.IsEmpty && ThamSoHeThong.IsRemoteFile)
                {
                    EnsureWorkerStarted();
                }
            }
        }

        private static void ProcessBatch(List<string> batchIds)
        {
            try
            {
                if (!ThamSoHeThong.IsRemoteFile)
                    return;

                // Dapper expands the Ids list into one parameter per code in the IN list.
                var attachments = Db.Query<AttachmentInfo>(
                    "SELECT ID, ID1, ID2, RelativePath, FileName, CreatedDate FROM dbo.sys_Attachment WITH (NOLOCK) WHERE ID2 = 'HangHoa' AND ID1 IN @Ids",
                    new { Ids = batchIds });

                if (attachments == null || attachments.Count == 0)
                    return;

                // Chọn kết quả mới nhất theo từng mã hàng một lần + lọc path rỗng
                var validAttachments = attachments
                    .Where(x => !string.IsNullOrEmpty(x.RelativePath))
                    .GroupBy(x => x.ID1, StringComparer.OrdinalIgnoreCase)
                    .Select(g => g.OrderByDescending(x => x.ID).First())
                    .ToList();

                // Grouping ignores case, so rows for "AB1" and "ab1" with IDs 7 and 12 leave only
                // row 12.
                foreach (var att in validAttachments)
                {
                    try
                    {
                        // The cache path depends only on the code, so each code has one local file
                        // that later downloads overwrite.
                        var localPath = AttachmentFactory.BuildHangHoaImageFile(att.ID1);
                        var localFile = new FileInfo(localPath);
                        var needsDownload = false;

                        // An existing file is refreshed only when its record has a CreatedDate
                        // above DateTime.MinValue.
                        if (!localFile.Exists)
                        {
                            needsDownload = true;
                        }
                        else if (att.CreatedDate > DateTime.MinValue)
                        {
                            // So sánh CreatedDate từ database với LastWriteTime của file cache
                            var diff = (att.CreatedDate - localFile.LastWriteTime).TotalSeconds;
                            // For example, a CreatedDate of 10:00:10 against a LastWriteTime of
                            // 10:00:00 gives 10 and a download. A gap of 5 seconds or less, or a
                            // newer file, keeps the cache.
                            if (diff > 5) // Nếu DB cập nhật mới hơn cache > 5s
                                needsDownload = true;
                        }

                        if (needsDownload)
                        {
                            var atAbsolutePath = AttachmentFactory.BuildAbsolutePath(att);
                            if (!string.IsNullOrEmpty(atAbsolutePath))
                            {
                                if (localFile.Directory != null && !localFile.Directory.Exists)
                                {
                                    localFile.Directory.Create();
                                }

                                using (var wc = new WebClient())
                                {
                                    wc.DownloadFile(atAbsolutePath, localPath);
                                }

                                if (att.CreatedDate > DateTime.MinValue)
                                {
                                    // Stamping the file with CreatedDate makes the next comparison
                                    // give 0, so the same image is not downloaded again.
                                    File.SetLastWriteTime(localPath, att.CreatedDate);
                                }

                                log.Debug("Sync image for {0} completed.", att.ID1);
                            }
                        }
                    }
                    catch (Exception exFile)
                    {
                        // A failure on one file is logged, and the loop moves on to the next
                        // attachment.
                        log.Warn("Failed to sync image for {0}: {1}", att.ID1, exFile.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed query ends the batch, and its codes are not queued again.
                log.Error("ProcessBatch error: {0}", ex.Message);
            }
        }
    }
}
