/*
 * Runs queued print jobs, each on its own STA thread. TryEnqueue checks capacity and duplicates
 * and then adds a job. A background dispatcher loop takes the earliest waiting job whose printer
 * is idle, with up to two running at once, and starts a worker that processes the job, completes
 * it and releases its slot. After construction, the shared state (waiting list, busy printers,
 * submission keys, worker count and accepting flag) is touched only under syncRoot. An auto-reset
 * event wakes the dispatcher after each enqueue, finish or stop. On application exit, Stop refuses
 * new work and fails waiting jobs with a cancellation, while running jobs continue.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using PrineVo.Module.Reports;
using FastReport;
using NLog;

namespace PrineVo.Reports
{
    /// <summary>
    /// Singleton application-owned print dispatcher. Every FastReport print call runs on a short-lived STA
    /// worker. Different printers may print concurrently; jobs for the same printer remain FIFO.
    /// </summary>
    internal static class StaPrintQueue
    {
        /// <summary>
        /// Counts waiting plus running jobs: with 2 printing and 18 waiting, the next TryEnqueue
        /// returns QueueFull.
        /// </summary>
        private const int MaxQueuedAndActiveJobs = 20;
        /// <summary>
        /// Because a printer that already has a job running is skipped, this also limits printing
        /// to two distinct printer names at once.
        /// </summary>
        private const int MaxConcurrentPrinters = 2;

        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        private static readonly List<PrintJob> jobs = new List<PrintJob>();
        /// <summary>
        /// Auto-reset, so each Set releases one wait, and a Set made while nobody waits stays
        /// signalled until the next WaitOne; a wake-up between the dispatcher leaving the lock and
        /// waiting is therefore not lost.
        /// </summary>
        private static readonly AutoResetEvent jobAvailable = new AutoResetEvent(false);
        private static readonly object syncRoot = new object();
        /// <summary>
        /// Names are trimmed and compared case-insensitively, so " Office " and "office" count as
        /// one printer.
        /// </summary>
        private static readonly HashSet<string> activePrinters = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Holds the keys of waiting and running jobs; a second job with the same key is refused as
        /// Duplicate until the first finishes or is cancelled.
        /// </summary>
        private static readonly HashSet<string> submissionKeys = new HashSet<string>(StringComparer.Ordinal);
        private static readonly Thread dispatcher;
        private static bool accepting;
        private static int activeWorkers;

        /// <summary>
        /// Runs on first access to the class, starting the dispatcher; being a background thread,
        /// it does not keep the process alive.
        /// </summary>
        static StaPrintQueue()
        {
            accepting = true;
            dispatcher = new Thread(DispatchJobs)
            {
                IsBackground = true,
                Name = "Sydara Print Dispatcher"
            };
            dispatcher.Start();
            // Lets Stop fail the waiting jobs when the WinForms application exits.
            Application.ApplicationExit += delegate { Stop(); };
        }

        /// <summary>Attempts to enqueue one job without blocking the UI thread.</summary>
        public static PrintEnqueueResult TryEnqueue(PrintJob job)
        {
            if (job == null)
                throw new ArgumentNullException("job");

            lock (syncRoot)
            {
                if (!accepting)
                    return PrintEnqueueResult.Stopped;
                // Checked before the duplicate test, so a full queue reports QueueFull even for a
                // duplicate job.
                if (jobs.Count + activeWorkers >= MaxQueuedAndActiveJobs)
                    return PrintEnqueueResult.QueueFull;

                // ID, time and key are assigned even when the job is then refused as Duplicate.
                job.JobID = Guid.NewGuid();
                job.EnqueuedAtUtc = DateTime.UtcNow;
                job.SubmissionKey = CreateSubmissionKey(job);
                if (!submissionKeys.Add(job.SubmissionKey))
                    return PrintEnqueueResult.Duplicate;
                jobs.Add(job);
                log.Info("Print job [{0}] queued for [{1}], report: [{2}], waiting: {3}, active: {4}",
                         job.JobID, job.PrinterName, job.ReportFile, jobs.Count, activeWorkers);
            }
            // The dispatcher is woken only after the lock is released.
            jobAvailable.Set();
            return PrintEnqueueResult.Accepted;
        }

        private static void DispatchJobs()
        {
            // Each pass claims at most one job under the lock and starts it outside the lock, then
            // loops at once to try for another; it blocks on jobAvailable only when nothing can
            // start.
            while (true)
            {
                PrintJob job = null;
                lock (syncRoot)
                {
                    if (activeWorkers < MaxConcurrentPrinters)
                    {
                        // Picks the earliest waiting job for an idle printer, keeping FIFO order
                        // per printer. With P1 busy, waiting [A→P1, B→P1, C→P2] starts C, and A
                        // starts before B once P1 is free.
                        int nextIndex = jobs.FindIndex(
                            candidate => !activePrinters.Contains(NormalizePrinterName(candidate.PrinterName)));
                        if (nextIndex >= 0)
                        {
                            job = jobs[nextIndex];
                            jobs.RemoveAt(nextIndex);
                            // The printer is marked busy and the worker counted in the same lock
                            // as the removal, so a later pass cannot start a second job for that
                            // printer.
                            activePrinters.Add(NormalizePrinterName(job.PrinterName));
                            activeWorkers++;
                        }
                    }
                    // The loop exits only after Stop, with an empty list and no running worker, so
                    // it outlives Stop until every worker has called JobFinished.
                    if (job == null && !accepting && jobs.Count == 0 && activeWorkers == 0)
                        return;
                }

                if (job == null)
                    jobAvailable.WaitOne();
                else
                    StartJob(job);
            }
        }

        private static void StartJob(PrintJob job)
        {
            try
            {
                // The worker calls JobFinished in finally, so the printer slot and key are
                // released even if ProcessJob throws.
                var worker = new Thread(() =>
                {
                    try
                    {
                        ProcessJob(job);
                    }
                    finally
                    {
                        JobFinished(job);
                    }
                })
                {
                    IsBackground = true,
                    Name = "Sydara STA Print " + job.JobID.ToString("N").Substring(0, 8)
                };
                // Apartment state must be set before Start, because it cannot be changed once the
                // thread runs.
                worker.SetApartmentState(ApartmentState.STA);
                worker.Start();
            }
            catch (Exception ex)
            {
                // The thread could not be created or started, so the job is failed and its slot
                // released here, since no worker will do it.
                CompleteJob(job, PrintJobResult.Failed(ex));
                JobFinished(job);
            }
        }

        private static void ProcessJob(PrintJob job)
        {
            // Every path reaches CompleteJob: any exception from source preparation through
            // printing gives Failed, while an audit failure after printing keeps Done and only
            // records AuditError.
            Stopwatch timer = Stopwatch.StartNew();
            PrintJobResult result;
            try
            {
                log.Info("Print job [{0}] started for [{1}], queue wait: {2:F2}s",
                         job.JobID, job.PrinterName, (DateTime.UtcNow - job.EnqueuedAtUtc).TotalSeconds);
                PrepareSources(job);

                using (var report = new Report())
                {
                    log.Debug("Print job [{0}] loading report [{1}]", job.JobID, job.ReportFile);
                    report.Load(job.ReportFile);
                    ReportProcessor.LoadDll(report);
                    report.RegisterData(job.Sources);
                    report.PrintSettings.Printer = job.PrinterName;
                    report.PrintSettings.ShowDialog = false;
                    // A Copies value of 0 or less prints one copy.
                    report.PrintSettings.Copies = Math.Max(1, job.Copies);
                    if (job.PaperSize >= 0)
                        report.PrintSettings.PrintOnSheetRawPaperSize = job.PaperSize;

                    foreach (object item in report.Pages)
                    {
                        var page = item as ReportPage;
                        if (page == null) continue;
                        // A snapshot whose Name matches the page is applied; pages without one get
                        // frmReport.ApplyPageSettings with the job's paper size and orientation.
                        PageSetupSnapshot snapshot = job.PageSetups == null
                            ? null
                            : job.PageSetups.Find(x => x.Name == page.Name);
                        if (snapshot != null)
                            snapshot.ApplyTo(page);
                        else
                            frmReport.ApplyPageSettings(page, job.PaperSize, job.Landscape);
                    }

                    log.Debug("Print job [{0}] preparing report", job.JobID);
                    if (!report.Prepare())
                        throw new InvalidOperationException("Không thể chuẩn bị dữ liệu báo cáo để in.");
                    // The range is checked against the prepared page count before it is applied,
                    // so a bad range fails the job before anything reaches the printer.
                    ValidatePageNumbers(job.PageNumbers, report.PreparedPages.Count);
                    if (!string.IsNullOrWhiteSpace(job.PageNumbers))
                        report.PrintSettings.PageNumbers = job.PageNumbers;
                    log.Info("Print job [{0}] submitting to Windows printer [{1}]", job.JobID, job.PrinterName);
                    report.Print();
                    log.Info("Print job [{0}] submission returned from Windows printer [{1}]", job.JobID, job.PrinterName);
                }

                result = PrintJobResult.Done();
                try
                {
                    // The audit runs only after Print has returned, and records at least one copy.
                    ReportAudits.SaveLanIn(job.VoucherID, job.ReportID, Math.Max(1, job.Copies),
                                           job.UserID, job.EmployeeID, job.VoucherNumber, job.VoucherType,
                                           job.ReportFile);
                }
                catch (Exception ex)
                {
                    result.SetAuditError(ex);
                    log.Error("Save print audit failed [{0}], report ID: {1}, error: {2}",
                              job.VoucherID, job.ReportID, ex);
                }
                log.Info("Print job [{0}] submitted [{1}] to [{2}], copies: {3}, elapsed: {4:F2}s",
                         job.JobID, job.ReportFile, job.PrinterName, job.Copies, timer.Elapsed.TotalSeconds);
            }
            catch (Exception ex)
            {
                result = PrintJobResult.Failed(ex);
                log.Error("Print job [{0}] failed [{1}] to [{2}], elapsed: {3:F2}s, error: {4}",
                          job.JobID, job.ReportFile, job.PrinterName, timer.Elapsed.TotalSeconds, ex);
            }
            finally
            {
                timer.Stop();
            }
            CompleteJob(job, result);
        }

        private static void CompleteJob(PrintJob job, PrintJobResult result)
        {
            // The callback runs on the calling thread: the STA worker, the dispatcher when the
            // worker could not start, or the thread running Stop for cancelled jobs. Callback
            // exceptions are logged, and the job is disposed in every case, so the callback is the
            // last point where Sources can be read.
            Action<PrintJobResult> completed = job.Completed;
            try
            {
                if (completed != null)
                    completed(result);
            }
            catch (Exception ex)
            {
                log.Error("Print completion callback failed: {0}", ex);
            }
            finally
            {
                job.Dispose();
            }
        }

        private static void JobFinished(PrintJob job)
        {
            // Frees the printer, key and worker count together, then wakes the dispatcher, which
            // may now start the next job for that printer.
            lock (syncRoot)
            {
                activePrinters.Remove(NormalizePrinterName(job.PrinterName));
                submissionKeys.Remove(job.SubmissionKey);
                activeWorkers--;
            }
            jobAvailable.Set();
        }

        private static string CreateSubmissionKey(PrintJob job)
        {
            // Joins the trimmed printer name, report file, voucher ID, page numbers, orientation
            // and clamped copies with '|'; paper size, page setups and data are not part of it.
            // For example, " P1 ", "a.frx", "V1", no pages, no orientation and 0 copies give
            // "P1|a.frx|V1|||1". Keys compare ordinally, so printer names that differ only in case
            // give different keys.
            return string.Join("|", new[]
            {
                NormalizePrinterName(job.PrinterName),
                job.ReportFile ?? string.Empty,
                job.VoucherID ?? string.Empty,
                job.PageNumbers ?? string.Empty,
                job.Landscape.HasValue ? job.Landscape.Value.ToString() : string.Empty,
                Math.Max(1, job.Copies).ToString()
            });
        }

        private static string NormalizePrinterName(string printerName)
        {
            return (printerName ?? string.Empty).Trim();
        }

        private static void PrepareSources(PrintJob job)
        {
            // With LoadCompany set, company info is stored twice, under CompanyTableName and under
            // "Company", replacing any tables with those names.
            if (job.LoadCompany)
            {
                DataTable companyInfo = DbFuncs.GetCompanyInfo();
                companyInfo.TableName = job.CompanyTableName;
                ReplaceTable(job.Sources, companyInfo);
                // A separate copy is needed because one DataTable instance cannot be added to a
                // DataSet a second time.
                DataTable alias = companyInfo.Copy();
                alias.TableName = "Company";
                ReplaceTable(job.Sources, alias);
            }
            // For a voucher with a non-empty dtFind table, the first row's LanIn becomes the
            // latest recorded value plus one, or 1 when none is recorded; a latest LanIn of 3
            // gives 4.
            if (!string.IsNullOrEmpty(job.VoucherID) &&
                job.Sources.Tables.Contains("dtFind") &&
                job.Sources.Tables["dtFind"].Rows.Count > 0)
            {
                ReportAuditItem latest = ReportAudits.GetLanInGanNhat(job.VoucherID, job.ReportID);
                job.Sources.Tables["dtFind"].Rows[0]["LanIn"] = latest == null ? 1 : latest.LanIn + 1;
            }
        }

        private static void ReplaceTable(DataSet sources, DataTable table)
        {
            // A table with the same name is removed first, because adding a second table under a
            // name already present throws.
            if (sources.Tables.Contains(table.TableName))
                sources.Tables.Remove(table.TableName);
            sources.Tables.Add(table);
        }

        private static void ValidatePageNumbers(string pageNumbers, int pageCount)
        {
            // Accepts comma-separated pages or from-to ranges, each within 1..pageCount with from
            // no greater than to; anything else throws ArgumentException. With 5 pages, "1,3-5"
            // passes, while "0", "4-2", "6", "1-2-3" and a trailing comma all fail.
            if (string.IsNullOrWhiteSpace(pageNumbers))
                return;
            string[] segments = pageNumbers.Split(',');
            foreach (string raw in segments)
            {
                string[] parts = raw.Trim().Split('-');
                if (parts.Length < 1 || parts.Length > 2)
                    throw new ArgumentException("Trang in không hợp lệ.");
                int from;
                if (!int.TryParse(parts[0].Trim(), out from) || from < 1 || from > pageCount)
                    throw new ArgumentException("Trang in không hợp lệ.");
                int to;
                if (parts.Length == 2 && (!int.TryParse(parts[1].Trim(), out to) || to < from || to > pageCount))
                    throw new ArgumentException("Trang in không hợp lệ.");
            }
        }

        private static void Stop()
        {
            // Runs at most once. Waiting jobs are taken out and their keys released under the
            // lock, then failed with OperationCanceledException outside it, so callbacks never run
            // while the lock is held. Running jobs are not interrupted, and the final Set lets the
            // dispatcher check its exit condition.
            List<PrintJob> pending;
            lock (syncRoot)
            {
                if (!accepting)
                    return;
                accepting = false;
                pending = new List<PrintJob>(jobs);
                jobs.Clear();
                foreach (PrintJob pendingJob in pending)
                    submissionKeys.Remove(pendingJob.SubmissionKey);
            }
            foreach (PrintJob job in pending)
                CompleteJob(job, PrintJobResult.Failed(new OperationCanceledException("Yêu cầu in đã bị hủy vì ứng dụng đang đóng.")));
            jobAvailable.Set();
        }
    }
}
