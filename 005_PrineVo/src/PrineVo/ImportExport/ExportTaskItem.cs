/*
 * Holds the state of one export shown to the user: its status, status text, progress, start and
 * end time, the result path or error, and a cancellation source. UpdateProgress only moves the bar
 * to a clamped percentage. SetStatus and its SetFailed and SetCompleted wrappers change Status and
 * set EndTime once a terminal status is applied. Every mutator ends by raising Changed, so
 * observers can refresh after each update.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using PrineVo.Reports;
using static PrineVo.Views;

namespace PrineVo.ImportExport
{
    public class ExportTaskItem
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes, fixed when the item is created.
        /// </summary>
        public string Id { get; } = Guid.NewGuid().ToString("N");

        public string Title { get; set; }

        public string TemplateName { get; set; }

        public ExportTaskStatus Status { get; private set; } = ExportTaskStatus.Queued;

        public string StatusText { get; private set; } = "Đang chuẩn bị...";

        public int ProgressPercent { get; private set; } = 0;

        /// <summary>
        /// Starts true, so a new item shows a running bar until the first percentage arrives.
        /// </summary>
        public bool IsIndeterminate { get; private set; } = true;

        public DateTime StartTime { get; } = DateTime.Now;

        public DateTime? EndTime { get; private set; } = null;

        public string FilePath { get; set; }

        public string ErrorMessage { get; private set; }

        public CancellationTokenSource Cts { get; } = new CancellationTokenSource();

        public TimeSpan? AutoRemoveDelay { get; set; }

        public event EventHandler Changed;

        public ExportTaskItem(string title, string templateName)
        {
            // A blank or whitespace title falls back to a default caption, and a null template
            // name becomes an empty string.
            Title = string.IsNullOrWhiteSpace(title) ? "Xuất dữ liệu" : title;
            TemplateName = templateName ?? string.Empty;
        }

        public void UpdateProgress(int percent, string statusText = null)
        {
            // Clamps to 0..100, for example 150 becomes 100 and -5 becomes 0.
            percent = Math.Max(0, Math.Min(100, percent));
            ProgressPercent = percent;
            IsIndeterminate = false;
            if (statusText != null)
            {
                StatusText = statusText;
            }
            NotifyChanged();
        }

        public void SetStatus(ExportTaskStatus status, string statusText, int? percent = null, bool? indeterminate = null)
        {
            Status = status;
            StatusText = statusText;
            if (percent.HasValue)
            {
                ProgressPercent = Math.Max(0, Math.Min(100, percent.Value));
            }
            if (indeterminate.HasValue)
            {
                IsIndeterminate = indeterminate.Value;
            }
            // EndTime is stamped on every terminal call, so a second terminal call overwrites it.
            if (status == ExportTaskStatus.Completed || status == ExportTaskStatus.Failed || status == ExportTaskStatus.Cancelled)
            {
                EndTime = DateTime.Now;
                // Completed always forces 100% and a determinate bar, whatever percent and
                // indeterminate were passed.
                if (status == ExportTaskStatus.Completed)
                {
                    ProgressPercent = 100;
                    IsIndeterminate = false;
                }
            }
            NotifyChanged();
        }

        public void SetFailed(string errorMessage)
        {
            ErrorMessage = errorMessage;
            // No percent is passed, so a failed bar stays frozen at its last percentage.
            SetStatus(ExportTaskStatus.Failed, "Lỗi: " + errorMessage, null, false);
        }

        public void SetCompleted(string filePath, string statusText = "Hoàn thành")
        {
            FilePath = filePath;
            SetStatus(ExportTaskStatus.Completed, statusText, 100, false);
        }

        private void NotifyChanged()
        {
            // Handlers run synchronously on the thread that made the update.
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
