/*
 * Holds everything one print request needs, together with a result type that reports its outcome.
 * A job owns its DataSet: Dispose disposes it and clears the completion callback, leaving Sources
 * and Completed null. PrintJobResult counts as successful exactly when Error is unset; an audit
 * failure is kept separately in AuditError.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace PrineVo.Reports
{
    /// <summary>
    /// Complete request to print one report.
    /// </summary>
    internal sealed class PrintJob : IDisposable
    {
        public DataSet Sources { get; set; }
        public string ReportFile { get; set; }
        public string PrinterName { get; set; }
        public string PageNumbers { get; set; }
        /// <summary>
        /// A negative PaperSize leaves the report's own print-on-sheet paper size unchanged when
        /// the job is printed.
        /// </summary>
        public int PaperSize { get; set; }
        public bool? Landscape { get; set; }
        public List<PageSetupSnapshot> PageSetups { get; set; }
        /// <summary>
        /// Values below 1 are raised to 1 for printing, auditing and the duplicate key.
        /// </summary>
        public int Copies { get; set; }
        public string VoucherID { get; set; }
        public string VoucherNumber { get; set; }
        public string VoucherType { get; set; }
        public long ReportID { get; set; }
        public string UserID { get; set; }
        public string EmployeeID { get; set; }
        public bool LoadCompany { get; set; }
        public string CompanyTableName { get; set; }
        public Action<PrintJobResult> Completed { get; set; }

        /// <summary>
        /// The queue assigns these three when it processes the job in TryEnqueue.
        /// </summary>
        public Guid JobID { get; set; }
        public DateTime EnqueuedAtUtc { get; set; }
        internal string SubmissionKey { get; set; }

        public void Dispose()
        {
            if (Sources != null)
                Sources.Dispose();
            Sources = null;
            Completed = null;
        }
    }

    internal sealed class PrintJobResult
    {
        /// <summary>
        /// Depends on Error alone, so a result with only AuditError set is still successful.
        /// </summary>
        public bool Success
        {
            get { return Error == null; }
        }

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
}
