/*
 * Holds the data for one print request and its outcome. PrintJob carries the report file, data
 * sources, printer settings, audit identifiers and a completion callback. PrintJobResult reports
 * success as the absence of an Error, while keeping a separate audit error.
 */
using TalriRo.Utility;
using TalriRo.XmlModel;
using PrineVo.Helpers;
using FastReport;
using FastReport.Data;
using FastReport.Export.Pdf;
using FastReport.Utils;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Drawing.Printing;

namespace PrineVo.Reports
{
    internal sealed class PrintJob : IDisposable
    {
        public DataSet? Sources { get; set; }
        public string? ReportFile { get; set; }
        public string? PrinterName { get; set; }
        public string? PageNumbers { get; set; }
        public int PaperSize { get; set; }
        public int Copies { get; set; }
        public string? VoucherID { get; set; }
        public long ReportID { get; set; }
        public string? UserID { get; set; }
        public string? EmployeeID { get; set; }
        public bool LoadCompany { get; set; }
        public string? CompanyTableName { get; set; }
        public Action<PrintJobResult>? Completed { get; set; }

        public Guid JobID { get; set; }
        public DateTime EnqueuedAtUtc { get; set; }
        internal string? SubmissionKey { get; set; }

        /// <summary>
        /// Disposes the DataSet and clears the callback, so a disposed job holds no data and
        /// Completed cannot be invoked on it again.
        /// </summary>
        public void Dispose()
        {
            Sources?.Dispose();
            Sources = null;
            Completed = null;
        }
    }

    internal sealed class PrintJobResult
    {
        public Exception? Error { get; private set; }
        public Exception? AuditError { get; private set; }
        /// <summary>
        /// Only Error decides Success. A result with just an AuditError still counts as a success.
        /// </summary>
        public bool Success => Error == null;

        public static PrintJobResult Done() => new PrintJobResult();

        public static PrintJobResult Failed(Exception error)
            => new PrintJobResult { Error = error };

        public void SetAuditError(Exception error)
        {
            AuditError = error;
        }
    }
}
