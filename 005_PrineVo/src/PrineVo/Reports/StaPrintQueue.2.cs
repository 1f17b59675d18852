/*
 * Accepts print jobs from callers into a shared list, and one background dispatcher thread hands
 * each job to its own short-lived STA worker thread. The shared state (jobs, activePrinters,
 * submissionKeys, accepting, activeWorkers) is changed only under syncRoot, and jobAvailable wakes
 * the dispatcher after every enqueue, job finish or stop. A worker prepares data, loads and prints
 * a FastReport report, and records the print count. CompleteJob then runs the job's callback and
 * disposes the job, and JobFinished releases the printer and submission key. Stop runs on
 * application exit: it refuses new jobs and fails every job still waiting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Threading;
using NLog;
using PrineVo.Module.Reports;

namespace PrineVo.Reports
{
    /// <summary>
    /// Runs bounded report-print jobs on independent STA threads and assigns at most one job to each
    /// Windows printer name at a time, even when several local print queues point to the same printer.
    /// </summary>
    internal static class StaPrintQueue
    {
        /// <summary>
        /// Counts waiting plus running jobs; for example, 18 waiting and 2 active already make
        /// TryEnqueue return QueueFull.
        /// </summary>
        private const int MaxQueuedAndActiveJobs = 20;
        /// <summary>
        /// Caps the number of worker threads at once; because each worker reserves a different
        /// printer name, it also caps how many printers print at the same time.
        /// </summary>
        private const int MaxConcurrentPrinters = 2;
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        private static readonly List<PrintJob> jobs = new List<PrintJob>();
        private static readonly AutoResetEvent jobAvailable = new AutoResetEvent(false);
        private static readonly object syncRoot = new object();
        /// <summary>
        /// Printer names are trimmed before use and compared ignoring case, so " HP1" and "hp1"
        /// block each other.
        /// </summary>
        private static readonly HashSet<string> activePrinters = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Keys of waiting and running jobs. The comparison is ordinal, so keys that differ only by
        /// letter case count as different jobs.
        /// </summary>
        private static readonly HashSet<string> submissionKeys = new HashSet<string>(StringComparer.Ordinal);
        private static readonly Thread dispatcher = new Thread(DispatchJobs)
        {
            IsBackground = true,
            Name = "Sydara Print Dispatcher"
        };
        /// <summary>
        /// Stop sets this to false once, and nothing sets it back.
        /// </summary>
        private static bool accepting = true;
        private static int activeWorkers;

        /// <summary>
        /// Runs on first use of the class: it starts the dispatcher and hooks Stop to WinForms
        /// application exit.
        /// </summary>
        static StaPrintQueue()
        {
            dispatcher.Start();
            System.Windows.Forms.Application.ApplicationExit += delegate { Stop(); };
        }

        /// <summary>
        /// Reports the outcome as a result instead of throwing, except for a null job. The checks
        /// run in this order: stopped, full, duplicate. JobID, EnqueuedAtUtc and SubmissionKey are
        /// written before the duplicate check, so a rejected job still has these fields
        /// overwritten.
        /// </summary>
        public static PrintEnqueueResult TryEnqueue(PrintJob job)
        {
            if (job == null) throw new ArgumentNullException("job");
            lock (syncRoot)
            {
                if (!accepting) return PrintEnqueueResult.Stopped;
                if (jobs.Count + activeWorkers >= MaxQueuedAndActiveJobs) return PrintEnqueueResult.QueueFull;
                job.JobID = Guid.NewGuid();
                job.EnqueuedAtUtc = DateTime.UtcNow;
                job.SubmissionKey = CreateSubmissionKey(job);
                // A job counts as a duplicate when its key matches a job that is still waiting or
                // running.
                if (!submissionKeys.Add(job.SubmissionKey)) return PrintEnqueueResult.Duplicate;
                jobs.Add(job);
                log.Info("Print job [{0}] queued for [{1}], report: [{2}], waiting: {3}, active: {4}",
                    job.JobID, job.PrinterName, job.ReportFile, jobs.Count, activeWorkers);
            }
            // This is signalled outside the lock. The AutoResetEvent stays set until the
            // dispatcher next waits, so a wake-up is not lost if the dispatcher is busy.
            jobAvailable.Set();
            return PrintEnqueueResult.Accepted;
        }

        /// <summary>
        /// Each pass takes the first waiting job whose printer is free, and reserves the printer
        /// and a worker count before releasing the lock, so JobFinished always has a reservation to
        /// undo. Order is first-in first-out except that busy printers are skipped: with jobs
        /// A(P1), B(P1), C(P2) and P1 busy, C starts first.
        /// </summary>
        private static void DispatchJobs()
        {
            for (;;)
            {
                PrintJob job = null;
                lock (syncRoot)
                {
                    if (activeWorkers < MaxConcurrentPrinters)
                    {
                        int index = jobs.FindIndex(delegate(PrintJob candidate)
                        {
                            return !activePrinters.Contains(NormalizePrinterName(candidate.PrinterName));
                        });
                        if (index >= 0)
                        {
                            job = jobs[index];
                            jobs.RemoveAt(index);
                            activePrinters.Add(NormalizePrinterName(job.PrinterName));
                            activeWorkers++;
                        }
                    }
                    // The thread exits only after Stop, once no job is waiting and no worker is
                    // running.
                    if (job == null && !accepting && jobs.Count == 0 && activeWorkers == 0) break;
                }
                if (job == null)
                {
                    // Wakes after an enqueue, a finished job or Stop, and then scans again.
                    jobAvailable.WaitOne();
                    continue;
                }
                StartJob(job);
            }
        }

        /// <summary>
        /// Each job gets its own STA thread. If creating or starting the thread throws, the
        /// worker's finally never runs, so the job is failed and its reservation released here.
        /// </summary>
        private static void StartJob(PrintJob job)
        {
            try
            {
                Thread worker = new Thread(delegate()
                {
                    try { ProcessJob(job); }
                    finally { JobFinished(job); }
                })
                {
                    IsBackground = true,
                    Name = "Sydara STA Print " + job.JobID.ToString("N").Substring(0, 8)
                };
                worker.SetApartmentState(ApartmentState.STA);
                worker.Start();
            }
            catch (Exception ex)
            {
                CompleteJob(job, PrintJobResult.Failed(ex));
                JobFinished(job);
            }
        }

        private static void ProcessJob(PrintJob job)
        {
            Stopwatch sw = Stopwatch.StartNew();
            PrintJobResult result;
            try
            {
                log.Info("Print job [{0}] started for [{1}], queue wait: {2:F2}s",
                    job.JobID, job.PrinterName, (DateTime.UtcNow - job.EnqueuedAtUtc).TotalSeconds);
                // This must run before the report is loaded, so the company tables and the LanIn
                // count are already in the data set passed to RegisterData.
                PrepareSources(job);
                using (FastReport.Report report = new FastReport.Report())
                {
                    log.Debug("Print job [{0}] loading report [{1}]", job.JobID, job.ReportFile);
                    report.Load(job.ReportFile);
                    ReportProcessor.LoadDll(report);
                    report.RegisterData(job.Sources);
                    report.PrintSettings.Printer = job.PrinterName;
                    report.PrintSettings.ShowDialog = false;
                    // A Copies value of 0 or less prints one copy.
                    report.PrintSettings.Copies = Math.Max(1, job.Copies);
                    // A negative PaperSize keeps the paper size stored in the report file.
                    if (job.PaperSize >= 0) report.PrintSettings.PrintOnSheetRawPaperSize = job.PaperSize;
                    foreach (object item in report.Pages)
                    {
                        FastReport.ReportPage page = item as FastReport.ReportPage;
                        if (page != null) frmReport.ApplyPageSettings(page, job.PaperSize, job.Landscape);
                    }
                    log.Debug("Print job [{0}] preparing report", job.JobID);
                    if (!report.Prepare()) throw new InvalidOperationException("Không thể chuẩn bị dữ liệu báo cáo để in.");
                    // This needs the prepared page count, so it must follow Prepare. An invalid
                    // range throws, and the job fails before anything is sent to the printer.
                    ValidatePageNumbers(job.PageNumbers, report.PreparedPages.Count);
                    if (!string.IsNullOrWhiteSpace(job.PageNumbers)) report.PrintSettings.PageNumbers = job.PageNumbers;
                    log.Info("Print job [{0}] submitting to Windows printer [{1}]", job.JobID, job.PrinterName);
                    report.Print();
                    log.Info("Print job [{0}] submission returned from Windows printer [{1}]", job.JobID, job.PrinterName);
                }
                // Done is set before the audit write. An audit failure keeps Done and only
                // attaches the error, so a job that already printed is not reported as failed.
                result = PrintJobResult.Done();
                try
                {
                    ReportAuditFactory.SaveLanIn(job.VoucherID, job.ReportID, Math.Max(1, job.Copies), job.UserID, job.EmployeeID);
                }
                catch (Exception auditEx)
                {
                    result.SetAuditError(auditEx);
                    log.Error("Save print audit failed [{0}], report ID: {1}, error: {2}", job.VoucherID, job.ReportID, auditEx);
                }
                log.Info("Print job [{0}] submitted [{1}] to [{2}], copies: {3}, elapsed: {4:F2}s",
                    job.JobID, job.ReportFile, job.PrinterName, job.Copies, sw.Elapsed.TotalSeconds);
            }
            catch (Exception ex)
            {
                result = PrintJobResult.Failed(ex);
                log.Error("Print job [{0}] failed [{1}] to [{2}], elapsed: {3:F2}s, error: {4}",
                    job.JobID, job.ReportFile, job.PrinterName, sw.Elapsed.TotalSeconds, ex);
            }
            finally
            {
                sw.Stop();
            }
            // Called once for each job that reaches this point; JobFinished follows in the
            // worker's finally block.
            CompleteJob(job, result);
        }

        /// <summary>
        /// The callback is copied to a local before the null check. An exception thrown by the
        /// callback is logged and swallowed, and the job is disposed right after the callback in
        /// every case.
        /// </summary>
        private static void CompleteJob(PrintJob job, PrintJobResult result)
        {
            Action<PrintJobResult> completed = job.Completed;
            try
            {
                if (completed != null) completed(result);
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

        /// <summary>
        /// Undoes the reservations made by the dispatcher. It runs once per started job, then wakes
        /// the dispatcher so the freed printer can take the next job.
        /// </summary>
        private static void JobFinished(PrintJob job)
        {
            lock (syncRoot)
            {
                activePrinters.Remove(NormalizePrinterName(job.PrinterName));
                submissionKeys.Remove(job.SubmissionKey);
                activeWorkers--;
            }
            jobAvailable.Set();
        }

        /// <summary>
        /// Example: printer " P1 ", file "a.frx", voucher "V1", no pages, Landscape null and Copies
        /// 0 give "P1|a.frx|V1|||1". Landscape becomes "True" or "False" when set.
        /// </summary>
        private static string CreateSubmissionKey(PrintJob job)
        {
            return string.Join("|",
                NormalizePrinterName(job.PrinterName),
                job.ReportFile ?? string.Empty,
                job.VoucherID ?? string.Empty,
                job.PageNumbers ?? string.Empty,
                job.Landscape.HasValue ? job.Landscape.Value.ToString() : string.Empty,
                Math.Max(1, job.Copies).ToString());
        }

        private static string NormalizePrinterName(string printerName)
        {
            return (printerName ?? string.Empty).Trim();
        }

        private static void PrepareSources(PrintJob job)
        {
            // The company table is added twice, under the job's CompanyTableName and as "Company".
            // If those names match, the copy replaces the first table.
            if (job.LoadCompany)
            {
                DataTable company = DbFuncs.GetCompanyInfo();
                company.TableName = job.CompanyTableName;
                ReplaceTable(job.Sources, company);
                DataTable compatibilityCompany = company.Copy();
                compatibilityCompany.TableName = "Company";
                ReplaceTable(job.Sources, compatibilityCompany);
            }
            // Only the first row of dtFind gets a value: 1 when no audit record exists, otherwise
            // the last count plus one.
            if (!string.IsNullOrEmpty(job.VoucherID) && job.Sources.Tables.Contains("dtFind") && job.Sources.Tables["dtFind"].Rows.Count > 0)
            {
                ReportAudit audit = ReportAuditFactory.GetLanInGanNhat(job.VoucherID, job.ReportID);
                job.Sources.Tables["dtFind"].Rows[0]["LanIn"] = audit == null ? 1 : audit.LanIn + 1;
            }
        }

        private static void ReplaceTable(DataSet sources, DataTable table)
        {
            // The old table is removed first because a DataSet does not accept two tables with the
            // same name.
            if (sources.Tables.Contains(table.TableName)) sources.Tables.Remove(table.TableName);
            sources.Tables.Add(table);
        }

        /// <summary>
        /// Accepts lists such as "1,3-5". With 4 pages, "3-5" throws because 5 is above 4, "5-3"
        /// throws because the end is below the start, and "1," throws because the empty part does
        /// not parse.
        /// </summary>
        private static void ValidatePageNumbers(string pageNumbers, int pageCount)
        {
            if (string.IsNullOrWhiteSpace(pageNumbers)) return;
            string[] parts = pageNumbers.Split(new[] { ',' });
            foreach (string part in parts)
            {
                string[] range = part.Trim().Split(new[] { '-' });
                if (range.Length < 1 || range.Length > 2) throw new ArgumentException("Trang in không hợp lệ.");
                int start;
                if (!int.TryParse(range[0].Trim(), out start) || start < 1 || start > pageCount)
                {
                    throw new ArgumentException("Trang in không hợp lệ.");
                }
                int end;
                if (range.Length == 2 && (!int.TryParse(range[1].Trim(), out end) || end < start || end > pageCount))
                {
                    throw new ArgumentException("Trang in không hợp lệ.");
                }
            }
        }

        /// <summary>
        /// Stop does nothing after its first run. Waiting jobs are taken and their keys removed
        /// under the lock, while their callbacks run outside it. Running jobs are not cancelled;
        /// the dispatcher exits once they finish.
        /// </summary>
        private static void Stop()
        {
            List<PrintJob> queued;
            lock (syncRoot)
            {
                if (!accepting) return;
                accepting = false;
                queued = new List<PrintJob>(jobs);
                jobs.Clear();
                foreach (PrintJob job in queued) submissionKeys.Remove(job.SubmissionKey);
            }
            foreach (PrintJob job in queued)
            {
                CompleteJob(job, PrintJobResult.Failed(new OperationCanceledException("Yêu cầu in đã bị hủy vì ứng dụng đang đóng.")));
            }
            // Wakes the dispatcher so it can check the exit condition again.
            jobAvailable.Set();
        }
    }
}
