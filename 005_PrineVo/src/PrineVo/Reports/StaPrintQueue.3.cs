using PrineVo.Module.Reports;
using FastReport;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace PrineVo.Reports
{
    internal enum PrintEnqueueResult
    {
        Accepted = 0,
        Duplicate = 1,
        QueueFull = 2,
        Stopped = 3
    }

    internal class PrintJobResult
    {
        // Error is null when submission succeeded. Print-history/auditing failures keep Error null and set
        // AuditError instead.
        public Exception Error { get; private set; }
        public Exception AuditError { get; private set; }

        public static PrintJobResult Done()
        {
            return new PrintJobResult();
        }

        public static PrintJobResult Failed(Exception error)
        {
            return new PrintJobResult { Error = error };
        }

        public void SetAuditError(Exception error)
        {
            AuditError = error;
        }
    }

    internal static class StaPrintQueue
    {
        // Maximum number of jobs not yet completed. Jobs already assigned to a printer worker count here
        // until JobFinished.
        private const int MaxQueuedAndActiveJobs = 20;
        // At most two printer workers run at once. The same Windows printer name is always serialized.
        private const int MaxConcurrentPrinters = 2;
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        // Pending jobs only. A job is moved out of this list when the dispatcher starts it, so workers
        // never scan or mutate the queue directly.
        private static readonly List<PrintJob> jobs = new List<PrintJob>();
        private static readonly AutoResetEvent jobAvailable = new AutoResetEvent(false);
        private static readonly object syncRoot = new object();
        // Printer names with an in-flight FastReport.Print call. This enforces per-printer serialization.
        private static readonly HashSet<string> activePrinters = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        // Duplicate protection covers every pending or in-flight job.
        private static readonly HashSet<string> submissionKeys = new HashSet<string>(StringComparer.Ordinal);
        private static readonly Thread dispatcher;
        private static bool accepting = true;
        private static int activeWorkers;

        static StaPrintQueue()
        {
            // One long-lived dispatcher waits for jobs, then starts at most one STA worker per free printer.
            // Same-printer jobs remain pending until that printer is free; different printers can run together.
            dispatcher = new Thread(DispatchJobs)
            {
                IsBackground = true,
                Name = "Sydara Print Dispatcher"
            };
            dispatcher.Start();
            // Cancel the still-pending queue before Application.Run unwinds; the dispatcher is a background
            // thread, so it cannot keep the application alive by itself.
            Application.ApplicationExit += (_, __) => Stop();
        }

        public static PrintEnqueueResult TryEnqueue(PrintJob job)
        {
            if (job == null)
                throw new ArgumentNullException("job");

            lock (syncRoot)
            {
                if (!accepting)
                    return PrintEnqueueResult.Stopped;

                // Pending and running jobs share one cap of 20, so with two workers busy at most
                // 18 more can wait. A rejected job gets no JobID and no key.
                if (jobs.Count + activeWorkers >= MaxQueuedAndActiveJobs)
                    return PrintEnqueueResult.QueueFull;

                // Identity, timestamp and key are set only once the capacity check passes. A
                // rejected duplicate still gets a new JobID, but it never joins the queue.
                job.JobID = Guid.NewGuid();
                job.EnqueuedAtUtc = DateTime.UtcNow;
                job.SubmissionKey = CreateSubmissionKey(job);

                // Duplicate detection happens after the cap check. A duplicate sent while the
                // queue is full comes back as QueueFull, not Duplicate.
                if (!submissionKeys.Add(job.SubmissionKey))
                    return PrintEnqueueResult.Duplicate;

                jobs.Add(job);
                log.Info("Print job [{0}] queued for [{1}], report: [{2}], waiting: {3}, active: {4}",
                    job.JobID, job.PrinterName, job.ReportFile, jobs.Count, activeWorkers);
            }

            // Wake the dispatcher. The job stays pending until it is started for a free printer.
            jobAvailable.Set();
            return PrintEnqueueResult.Accepted;
        }

        private static void DispatchJobs()
        {
            while (true)
            {
                PrintJob next = null;
                lock (syncRoot)
                {
                    // A worker can run only when below the concurrent-worker cap and a pending job targets a
                    // currently free printer. Busy-printer jobs are skipped without losing their queue position.
                    if (activeWorkers < MaxConcurrentPrinters)
                    {
                        // Scanning from the front keeps FIFO order per printer. A job for a busy
                        // printer is skipped, and a later job for a free printer goes ahead of it.
                        int index = jobs.FindIndex(candidate =>
                            !activePrinters.Contains(NormalizePrinterName(candidate.PrinterName)));
                        if (index >= 0)
                        {
                            next = jobs[index];
                            jobs.RemoveAt(index);
                            // Printer slot and worker count are reserved under the lock before the
                            // thread starts. The next loop pass therefore cannot hand the same
                            // printer to a second job.
                            activePrinters.Add(NormalizePrinterName(next.PrinterName));
                            activeWorkers++;
                        }
                    }

                    // The dispatcher exits only after Stop and once every running worker has
                    // called JobFinished. Until then, each JobFinished Set wakes it to re-check.
                    if (next == null && !accepting && jobs.Count == 0 && activeWorkers == 0)
                        return;
                }

                // An AutoResetEvent is enough here. A Set that arrives while the loop is scanning
                // stays signalled, so the next WaitOne returns at once and no wakeup is lost.
                if (next == null)
                    jobAvailable.WaitOne();
                else
                    StartJob(next);
            }
        }

        private static void StartJob(PrintJob job)
        {
            try
            {
                // The whole Load/Prepare/Print/Dispose sequence runs on an explicitly STA thread,
                // not on the WinForms UI thread.
                var thread = new Thread(() =>
                {
                    // JobFinished sits in finally so the printer slot, submission key and worker
                    // count are released even if ProcessJob throws.
                    try { ProcessJob(job); }
                    finally { JobFinished(job); }
                });
                thread.IsBackground = true;
                thread.Name = "Sydara STA Print " + job.JobID.ToString("N").Substring(0, 8);
                // The apartment must be set before Start; it cannot be changed on a running
                // thread.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
            }
            catch (Exception ex)
            {
                // Complete before clearing the printer/worker accounting.
                CompleteJob(job, PrintJobResult.Failed(ex));
                // This path runs when the thread could not be created or started. The slot and
                // count reserved by the dispatcher must still be released, or that printer would
                // stay blocked.
                JobFinished(job);
            }
        }

        private static void ProcessJob(PrintJob job)
        {
            var stopwatch = Stopwatch.StartNew();
            PrintJobResult result;
            try
            {
                log.Info("Print job [{0}] started for [{1}], queue wait: {2:F2}s",
                    job.JobID, job.PrinterName, (DateTime.UtcNow - job.EnqueuedAtUtc).TotalSeconds);
                PrepareSources(job);
                // New Report instance per job.
                using (var report = new Report())
                {
                    log.Debug("Print job [{0}] loading report [{1}]", job.JobID, job.ReportFile);
                    report.Load(job.ReportFile);
                    ReportProcessor.LoadDll(report);
                    report.RegisterData(job.Sources);
                    report.PrintSettings.Printer = job.PrinterName;
                    report.PrintSettings.ShowDialog = false;
                    // Copies below 1 are treated as 1 here, in the submission key and in the audit
                    // record, so 0 and 1 count as the same request.
                    report.PrintSettings.Copies = Math.Max(1, job.Copies);
                    // A negative PaperSize means no override, and the report's own sheet size is
                    // used.
                    if (job.PaperSize >= 0)
                        report.PrintSettings.PrintOnSheetRawPaperSize = job.PaperSize;

                    log.Debug("Print job [{0}] preparing report", job.JobID);
                    if (!report.Prepare())
                        throw new InvalidOperationException("Không thể chuẩn bị dữ liệu báo cáo để in.");

                    // Pages are checked only after Prepare, because the page count is not known
                    // before it. Bad input fails the job before anything reaches the printer.
                    ValidatePageNumbers(job.PageNumbers, report.PreparedPages.Count);
                    if (!string.IsNullOrWhiteSpace(job.PageNumbers))
                        report.PrintSettings.PageNumbers = job.PageNumbers;

                    log.Info("Print job [{0}] submitting to Windows printer [{1}]", job.JobID, job.PrinterName);
                    report.Print();
                    log.Info("Print job [{0}] submission returned from Windows printer [{1}]", job.JobID, job.PrinterName);
                }

                result = PrintJobResult.Done();
                // The audit runs only after Print returned. Its failure is recorded in AuditError
                // and leaves Error null.
                try
                {
                    ReportAuditFactory.SaveLanIn(job.VoucherID, job.ReportID, Math.Max(1, job.Copies), job.UserID, job.EmployeeID);
                }
                catch (Exception auditEx)
                {
                    // An audit failure does not fail the print; only AuditError is set.
                    result.SetAuditError(auditEx);
                    log.Error("Save print audit failed [{0}], report ID: {1}, error: {2}", job.VoucherID, job.ReportID, auditEx);
                }
                log.Info("Print job [{0}] submitted [{1}] to [{2}], copies: {3}, elapsed: {4:F2}s",
                    job.JobID, job.ReportFile, job.PrinterName, job.Copies, stopwatch.Elapsed.TotalSeconds);
            }
            catch (Exception ex)
            {
                // Any failure up to and including Print ends here. No audit is saved, so the print
                // count is not raised for a failed print.
                result = PrintJobResult.Failed(ex);
                log.Error("Print job [{0}] failed [{1}] to [{2}], elapsed: {3:F2}s, error: {4}",
                    job.JobID, job.ReportFile, job.PrinterName, stopwatch.Elapsed.TotalSeconds, ex);
            }
            finally
            {
                stopwatch.Stop();
            }

            CompleteJob(job, result);
        }

        private static void CompleteJob(PrintJob job, PrintJobResult result)
        {
            // A null callback is allowed. An exception from the callback is logged and swallowed
            // so the job is still disposed.
            Action<PrintJobResult> callback = job.Completed;
            try
            {
                if (callback != null)
                    callback(result);
            }
            catch (Exception ex)
            {
                log.Error("Print completion callback failed: {0}", ex);
            }
            finally
            {
                // The job is disposed here and nowhere else in this class. Callbacks must not keep
                // using its Sources afterwards.
                job.Dispose();
            }
        }

        private static void JobFinished(PrintJob job)
        {
            lock (syncRoot)
            {
                // Releases both scheduling and submission-key occupancy. After this, a later matching
                // print request is no longer rejected.
                activePrinters.Remove(NormalizePrinterName(job.PrinterName));
                submissionKeys.Remove(job.SubmissionKey);
                activeWorkers--;
            }
            jobAvailable.Set();
        }

        /// <summary>
        /// Example key: "HP 1|a.frx|PX01|1-3|2". Printer names are trimmed but case still differs
        /// here, while scheduling ignores case, so "hp 1" and "HP 1" are not duplicates yet still
        /// run one at a time.
        /// </summary>
        private static string CreateSubmissionKey(PrintJob job)
        {
            // The queue rejects overlapping submissions for the same printer/report/voucher/pages/copies.
            return string.Join("|",
                NormalizePrinterName(job.PrinterName),
                job.ReportFile ?? string.Empty,
                job.VoucherID ?? string.Empty,
                job.PageNumbers ?? string.Empty,
                Math.Max(1, job.Copies).ToString());
        }

        private static string NormalizePrinterName(string printerName)
        {
            return (printerName ?? string.Empty).Trim();
        }

        private static void PrepareSources(PrintJob job)
        {
            if (job.LoadCompany)
            {
                DataTable company = DbFuncs.GetCompanyInfo();
                // The company table is added under two names: the job's chosen name and a fixed
                // "Company" copy. A DataTable can belong to only one DataSet, hence Copy.
                company.TableName = job.CompanyTableName;
                ReplaceTable(job.Sources, company);
                DataTable companyCopy = company.Copy();
                companyCopy.TableName = "Company";
                ReplaceTable(job.Sources, companyCopy);
            }

            if (!string.IsNullOrEmpty(job.VoucherID) && job.Sources.Tables.Contains("dtFind") &&
                job.Sources.Tables["dtFind"].Rows.Count > 0)
            {
                ReportAudit lastPrint = ReportAuditFactory.GetLanInGanNhat(job.VoucherID, job.ReportID);
                // LanIn shown on the page is the next print number: 1 when there is no history,
                // otherwise the last count plus 1. Example: last LanIn 3 gives 4.
                job.Sources.Tables["dtFind"].Rows[0]["LanIn"] = lastPrint == null ? 1 : lastPrint.LanIn + 1;
            }
        }

        private static void ReplaceTable(DataSet sources, DataTable table)
        {
            if (sources.Tables.Contains(table.TableName))
                sources.Tables.Remove(table.TableName);
            sources.Tables.Add(table);
        }

        private static void ValidatePageNumbers(string pageNumbers, int pageCount)
        {
            if (string.IsNullOrWhiteSpace(pageNumbers))
                return;

            string[] parts = pageNumbers.Split(',');
            foreach (string part in parts)
            {
                string value = part.Trim();
                string[] range = value.Split('-');
                // Split always returns at least one element, so only more than one dash is
                // rejected. "2-" fails because the empty upper part does not parse.
                if (range.Length < 1 || range.Length > 2)
                    throw new ArgumentException("Trang in không hợp lệ.");

                int from;
                // Example with 5 pages: "1,3-5" passes. "0", "6" and "4-2" throw.
                if (!int.TryParse(range[0].Trim(), out from) || from < 1 || from > pageCount)
                    throw new ArgumentException("Trang in không hợp lệ.");

                if (range.Length == 2)
                {
                    int to;
                    if (!int.TryParse(range[1].Trim(), out to) || to < from || to > pageCount)
                        throw new ArgumentException("Trang in không hợp lệ.");
                }
            }
        }

        private static void Stop()
        {
            List<PrintJob> pendingJobs;
            lock (syncRoot)
            {
                // Stop runs at most once. Later calls, including a repeated ApplicationExit,
                // return at once.
                if (!accepting)
                    return;

                accepting = false;
                // Running jobs belong to detached workers and are allowed to finish. Pending jobs
                // have not touched their printers, so they are completed as unsuccessful.
                pendingJobs = new List<PrintJob>(jobs);
                jobs.Clear();
                // Keys are freed under the lock. Callbacks then run outside it, so a callback
                // cannot deadlock against the queue.
                foreach (PrintJob pending in pendingJobs)
                    submissionKeys.Remove(pending.SubmissionKey);
            }

            foreach (PrintJob pending in pendingJobs)
                CompleteJob(pending, PrintJobResult.Failed(
                    new OperationCanceledException("Yêu cầu in đã bị hủy vì ứng dụng đang đóng.")));
            // This wakes the dispatcher so it can see accepting is false and exit once workers
            // finish.
            jobAvailable.Set();
        }
    }
}
