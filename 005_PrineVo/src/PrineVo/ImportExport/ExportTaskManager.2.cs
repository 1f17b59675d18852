/*
 * Runs Excel exports in the background and shows each one as a task on a single floating progress
 * window. A StartExport or StartStreamingExport call builds an ExportTaskItem, posts it to the
 * window, starts the work on the thread pool and returns the item at once. ExecuteExportAsync
 * works from an in-memory or lazily loaded DataTable. It streams above 50,000 rows and uses the
 * template exporter otherwise. ExecuteStreamingExportAsync streams rows from a stored procedure.
 * Both paths move the task to a completed, cancelled or failed state, can open the finished file,
 * and schedule removal from the window; window calls are marshalled onto the UI thread.
 */
using SYDARA.Components;
using ValvaTix;
using NLog;
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Transitions;

namespace PrineVo.ImportExport
{
    public class ExportTaskManager
    {
        /// <summary>
        /// Gets warnings when an exported file cannot be opened, errors with the full exception
        /// when an export fails, and info lines when a file is finished.
        /// </summary>
        private static readonly Logger log = LogManager.GetLogger("Export");
        /// <summary>
        /// Shown to the user on any failed task instead of the exception text; the exception
        /// details go only to the log.
        /// </summary>
        private const string GenericExportErrorMessage = "Không thể xuất file Excel. Vui lòng thử lại hoặc liên hệ bộ phận hỗ trợ.";

        /// <summary>
        /// Lazy&lt;T&gt; in its default thread-safe mode creates the manager once, on first access
        /// to Instance, even if several threads ask at the same time; the private constructor stops
        /// any other instance being made.
        /// </summary>
        private static readonly Lazy<ExportTaskManager> _instance =
                new Lazy<ExportTaskManager>(() => new ExportTaskManager());
        public static ExportTaskManager Instance => _instance.Value;

        private readonly object _lock = new object();

        /// <summary>
        /// The one window shared by every task. It stays null until the first task is shown, and
        /// EnsureFloatingForm replaces it once it has been disposed.
        /// </summary>
        private FloatingExportProgressForm _floatingForm;

        /// <summary>
        /// Thời gian (mặc định) trước khi tự động remove task đã hoàn thành.
        /// Nếu task.AutoRemoveDelay không được set, dùng giá trị này.
        /// </summary>
        public TimeSpan AutoRemoveDelay { get; set; } = TimeSpan.FromSeconds(60);

        /// <summary>
        /// Cho phép cấu hình: xuất thất bại có tự remove theo lịch hay giữ lại để thử lại.
        /// </summary>
        public bool AutoRemoveFailedTasks { get; set; } = false;

        private ExportTaskManager()
        {
        }

        /// <summary>
        /// Creates the window on first use or replaces a disposed one. The callers in this class
        /// post this call to the UI thread when they have a form to marshal through, because a form
        /// belongs to the thread that creates it.
        /// </summary>
        private FloatingExportProgressForm EnsureFloatingForm()
        {
            if (_floatingForm == null || _floatingForm.IsDisposed)
            {
                _floatingForm = new FloatingExportProgressForm();
            }
            return _floatingForm;
        }

        /// <summary>
        /// Returns false without creating a window when none exists yet or the current one is
        /// disposed; otherwise returns the window's own ShowTasks result.
        /// </summary>
        public bool ShowProgress()
        {
            return _floatingForm != null && !_floatingForm.IsDisposed && _floatingForm.ShowTasks();
        }

        /// <summary>
        /// Called from the background export thread, so it hops to the window's thread with
        /// BeginInvoke. It returns early when the handle is not yet created, because BeginInvoke
        /// needs a handle.
        /// </summary>
        private void HideIfIdle()
        {
            var form = _floatingForm;
            if (form == null || form.IsDisposed || !form.IsHandleCreated) return;

            if (form.InvokeRequired)
            {
                form.BeginInvoke((Action)form.HideIfIdle);
            }
            else
            {
                form.HideIfIdle();
            }
        }

        /// <summary>
        /// Opens the file only when the caller asked for it and the file exists. Any exception from
        /// Process.Start is logged as a warning and turned into false, so a file that cannot be
        /// opened never makes a finished export fail.
        /// </summary>
        private bool TryOpenExportedFile(string filePath, bool autoOpenFile)
        {
            if (!autoOpenFile || string.IsNullOrEmpty(filePath) || !File.Exists(filePath)) return false;

            try
            {
                Process.Start(filePath);
                return true;
            }
            catch (Exception ex)
            {
                log.Warn("Không thể tự động mở file {0}: {1}", filePath, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Overload that loads its data lazily. loadDataFunc receives the task's cancellation
        /// token, so cancelling the task can stop the load. The caller gets the task item back
        /// before any loading or writing happens.
        /// </summary>
        public ExportTaskItem StartExport(
            string formTitle,
            string templateDisplayName,
            string templateFilePath,
            Func<CancellationToken, Task<DataTable>> loadDataFunc,
            DataTable dtMaster = null,
            DateTime? tuNgay = null,
            DateTime? denNgay = null,
            bool hasNgayThangNam = true,
            bool autoOpenFile = true,
            TimeSpan? autoRemoveDelay = null)
        {
            // A per-call delay overrides the manager default; passing null gives 60 seconds unless
            // AutoRemoveDelay was changed. Storing the delay on the task lets ScheduleAutoRemove
            // find it later without a custom delay.
            var delay = autoRemoveDelay ?? AutoRemoveDelay;
            var task = new ExportTaskItem(formTitle, templateDisplayName)
            {
                AutoRemoveDelay = delay
            };

            // The task is added before the work starts, so it is visible even when the export
            // fails at once.
            ShowTaskOnFloatingForm(task);

            // The returned Task is not awaited. ExecuteExportAsync records failures on the task
            // item instead of throwing them to the caller.
            Task.Run(async () =>
            {
                await ExecuteExportAsync(task, templateFilePath, loadDataFunc, null, dtMaster, tuNgay, denNgay, hasNgayThangNam, autoOpenFile, delay);
            });

            return task;
        }

        /// <summary>
        /// Overload for data already in memory; it passes a null loader, so the loading step is
        /// skipped.
        /// </summary>
        public ExportTaskItem StartExport(
            string formTitle,
            string templateDisplayName,
            string templateFilePath,
            DataTable dtItems,
            DataTable dtMaster = null,
            DateTime? tuNgay = null,
            DateTime? denNgay = null,
            bool hasNgayThangNam = true,
            bool autoOpenFile = true,
            TimeSpan? autoRemoveDelay = null)
        {
            var delay = autoRemoveDelay ?? AutoRemoveDelay;
            var task = new ExportTaskItem(formTitle, templateDisplayName)
            {
                AutoRemoveDelay = delay
            };

            ShowTaskOnFloatingForm(task);

            Task.Run(async () =>
            {
                await ExecuteExportAsync(task, templateFilePath, null, dtItems, dtMaster, tuNgay, denNgay, hasNgayThangNam, autoOpenFile, delay);
            });

            return task;
        }

        /// <summary>
        /// Rows come from the stored procedure storeName with procParameters. totalRows only drives
        /// progress and the empty check: zero means nothing to export, and a negative value means
        /// the count is unknown.
        /// </summary>
        public ExportTaskItem StartStreamingExport(
            string formTitle,
            string templateDisplayName,
            string templateFilePath,
            string storeName,
            object[] procParameters,
            int totalRows,
            DataTable dtMaster = null,
            DateTime? tuNgay = null,
            DateTime? denNgay = null,
            bool hasNgayThangNam = true,
            bool autoOpenFile = true,
            TimeSpan? autoRemoveDelay = null)
        {
            var delay = autoRemoveDelay ?? AutoRemoveDelay;
            var task = new ExportTaskItem(formTitle, templateDisplayName)
            {
                AutoRemoveDelay = delay
            };

            ShowTaskOnFloatingForm(task);

            Task.Run(async () =>
            {
                await ExecuteStreamingExportAsync(task, templateFilePath, storeName, procParameters, totalRows, dtMaster, tuNgay, denNgay, hasNgayThangNam, autoOpenFile, delay);
            });

            return task;
        }

        /// <summary>
        /// Can be called from any thread. When the first open form needs Invoke, the removal is
        /// posted to the UI thread and this method returns before it runs; otherwise it runs
        /// inline. force goes to the window unchanged: it defaults to true here, while scheduled
        /// removal passes false.
        /// </summary>
        public void RemoveTask(string taskId, bool force = true)
        {
            try
            {
                if (System.Windows.Forms.Application.OpenForms.Count > 0)
                {
                    var form = System.Windows.Forms.Application.OpenForms[0];
                    if (form != null && form.InvokeRequired)
                    {
                        form.BeginInvoke((Action)(() =>
                        {
                            if (_floatingForm != null && !_floatingForm.IsDisposed)
                            {
                                _floatingForm.RemoveTask(taskId, force);
                            }
                        }));
                        return;
                    }
                }

                if (_floatingForm != null && !_floatingForm.IsDisposed)
                {
                    _floatingForm.RemoveTask(taskId, force);
                }
            }
            catch (Exception ex)
            {
                log.Error("RemoveTask error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// The delay is taken from customDelay first, then the task's own AutoRemoveDelay, then the
        /// manager default. For example, null and null give the default of 60 seconds.
        /// </summary>
        public void ScheduleAutoRemove(ExportTaskItem task, TimeSpan? customDelay = null)
        {
            if (task == null) return;

            var delay = customDelay ?? task.AutoRemoveDelay ?? AutoRemoveDelay;

            // Zero, negative or infinite delays keep the task in the window; no timer is started.
            if (delay <= TimeSpan.Zero || delay == Timeout.InfiniteTimeSpan)
            {
                return;
            }

            // Waits on the thread pool so the caller is not blocked. The later RemoveTask call
            // does its own marshalling to the UI thread.
            Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(delay);
                    RemoveTask(task.Id, force: false);
                }
                catch (Exception ex)
                {
                    log.Error("ScheduleAutoRemove error: {0}", ex.Message);
                }
            });
        }

        /// <summary>
        /// Uses the same marshalling as RemoveTask. The window is created inside the posted action,
        /// so it ends up owned by the UI thread.
        /// </summary>
        private void ShowTaskOnFloatingForm(ExportTaskItem task)
        {
            try
            {
                if (System.Windows.Forms.Application.OpenForms.Count > 0)
                {
                    var form = System.Windows.Forms.Application.OpenForms[0];
                    if (form != null && form.InvokeRequired)
                    {
                        form.BeginInvoke((Action)(() =>
                        {
                            var floatForm = EnsureFloatingForm();
                            floatForm.AddOrUpdateTask(task);
                        }));
                        return;
                    }
                }

                var floatForm2 = EnsureFloatingForm();
                floatForm2.AddOrUpdateTask(task);
            }
            catch (Exception ex)
            {
                log.Error("ShowTaskOnFloatingForm error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Shared worker for both StartExport overloads; those callers pass either a loader or a
        /// static table, never both.
        /// </summary>
        private async Task ExecuteExportAsync(
            ExportTaskItem task,
            string templateFilePath,
            Func<CancellationToken, Task<DataTable>> loadDataFunc,
            DataTable dtStaticItems,
            DataTable dtMaster,
            DateTime? tuNgay,
            DateTime? denNgay,
            bool hasNgayThangNam,
            bool autoOpenFile,
            TimeSpan? autoRemoveDelay)
        {
            try
            {
                DataTable dataTable = dtStaticItems;

                if (loadDataFunc != null)
                {
                    // The bar shows 10% while the loader runs. If the loader throws
                    // OperationCanceledException, the task ends as Cancelled in the catch below.
                    task.SetStatus(ExportTaskStatus.LoadingData, "Đang tải dữ liệu...", 10, showProgressBar: true);
                    dataTable = await loadDataFunc(task.Cts.Token);
                }

                // A null or empty table counts as a completed export, not a failure, and is still
                // scheduled for removal.
                if (dataTable == null || dataTable.Rows.Count == 0)
                {
                    task.SetStatus(ExportTaskStatus.Completed, "Không có dữ liệu để xuất", 100, showProgressBar: false);
                    ScheduleAutoRemove(task, autoRemoveDelay);
                    return;
                }

                // Catches a cancel requested while the data loaded. Cancelled tasks are never
                // scheduled for auto-removal, so they stay in the window.
                if (task.Cts.IsCancellationRequested)
                {
                    task.SetStatus(ExportTaskStatus.Cancelled, "Đã hủy", 0, showProgressBar: false);
                    return;
                }

                task.SetStatus(ExportTaskStatus.WritingExcel, "Đang chuẩn bị mẫu Excel...", 25, showProgressBar: false);

                // Throwing sends a missing template through the generic failure path, with the
                // template path written to the log.
                if (!File.Exists(templateFilePath))
                {
                    throw new FileNotFoundException($"Mẫu Excel không tồn tại: {templateFilePath}");
                }

                // The threshold is strict: 50,001 rows and more are streamed through a data
                // reader, while exactly 50,000 rows use the template exporter below.
                int totalRows = dataTable.Rows.Count;

                // Dùng Streaming exporter như luồng kéo DataTable để tránh OOM khi xuất dataset import lớn.
                if (totalRows > 50000)
                {
                    // Progress drops from 25 to 20 here because the streaming range starts at 20.
                    task.SetStatus(ExportTaskStatus.WritingExcel, $"Đang truyền phát {totalRows:N0} dòng...", 20, showProgressBar: false);

                    string generatedFile;
                    // The using block disposes the reader once the streaming export returns, which
                    // matches passing closeReader: false.
                    using (var reader = dataTable.CreateDataReader())
                    {
                        generatedFile = await XlsxStreamingExporter.ExportFromReaderAsync(
                            templateFilePath: templateFilePath,
                            dataReader: reader,
                            totalRows: totalRows,
                            dtMaster: dtMaster,
                            tuNgay: tuNgay,
                            denNgay: denNgay,
                            hasNgayThangNam: hasNgayThangNam,
                            onProgress: (current, total) =>
                            {
                                // Maps rows onto 20–95%, for example 30,000 of 60,000 gives 20 +
                                // 37 (37.5 truncated) = 57. Math.Max stops a division by zero when
                                // total is 0.
                                int progress = 20 + (int)((75.0 * current) / Math.Max(1, total));
                                task.UpdateProgress(progress, $"Đang xuất dòng {current:N0}/{total:N0} ({progress}%)...");
                            },
                            cancellationToken: task.Cts.Token,
                            closeReader: false);
                    }

                    // The file is opened before the task is marked complete. HideIfIdle runs only
                    // after a successful open and after SetCompleted, so the task is already
                    // complete when the window checks whether it is idle.
                    bool fileOpened = TryOpenExportedFile(generatedFile, autoOpenFile);
                    task.SetCompleted(filePath: generatedFile, message: "Xuất thành công!");
                    if (fileOpened) HideIfIdle();
                    log.Info("[Export] Hoàn tất xuất file streaming từ bảng dữ liệu {0} ({1} dòng)", generatedFile, totalRows);
                    ScheduleAutoRemove(task, autoRemoveDelay);
                    return;
                }

                // Luồng tĩnh cứ DataTable nhỏ vẫn dùng XlsxExporter truyền thống để giữ được các tính năng format tiêu chuẩn
                using (var exporter = new XlsxExporter(templateFilePath, 1))
                {
                    // Without caller dates, the range runs from one month before now to one day
                    // after now.
                    exporter.Export(new ExportRequest
                    {
                        dTuNgay = tuNgay ?? DateTime.Now.AddMonths(-1),
                        dDenNgay = denNgay ?? DateTime.Now.AddDays(1),
                        HasNgayThangNam = hasNgayThangNam
                    });

                    if (dtMaster != null)
                    {
                        exporter.ExportInfo(dtMaster);
                    }

                    totalRows = dataTable.Rows.Count;
                    task.SetStatus(ExportTaskStatus.WritingExcel, $"Đang xuất {totalRows:N0} dòng...", 30, showProgressBar: false);

                    exporter.ExportItems(dataTable, (current, total) =>
                    {
                        // Maps rows onto 30–90%, for example 500 of 1,000 gives 30 + 30 = 60; the
                        // save step then jumps to 95.
                        int progress = 30 + (int)((60.0 * current) / Math.Max(1, total));
                        task.UpdateProgress(progress, $"Đang xuất dòng {current:N0}/{total:N0} ({progress}%)...");
                    });

                    task.SetStatus(ExportTaskStatus.WritingExcel, "Đang lưu file Excel...", 95, showProgressBar: false);
                    exporter.Save();

                    // ExcelFileName is read after Save, and the same path is opened, stored on the
                    // task and logged.
                    bool fileOpened = TryOpenExportedFile(exporter.ExcelFileName, autoOpenFile);
                    task.SetCompleted(filePath: exporter.ExcelFileName, message: "Xuất thành công!");
                    if (fileOpened) HideIfIdle();
                    log.Info("[Export] Hoàn tất xuất file {0} ({1} dòng)", exporter.ExcelFileName, totalRows);
                    ScheduleAutoRemove(task, autoRemoveDelay);
                }
            }
            catch (OperationCanceledException)
            {
                // This covers cancellation from the loader or the writers; as with the early
                // cancel check, the task is not scheduled for removal.
                task.SetStatus(ExportTaskStatus.Cancelled, "Đã hủy", 0, showProgressBar: false);
            }
            catch (Exception ex)
            {
                // The full exception goes to the log, and the user sees only the generic message.
                log.Error("[Export] Lỗi khi xuất Excel. TaskId: {0}, Template: {1}, Exception: {2}", task?.Id, templateFilePath, ex);
                task.SetFailed(GenericExportErrorMessage);
                // By default failed tasks are not auto-removed and stay in the window.
                if (AutoRemoveFailedTasks)
                {
                    ScheduleAutoRemove(task, autoRemoveDelay);
                }
            }
        }

        /// <summary>
        /// The stored-procedure worker. delay arrives already resolved to a non-null value by
        /// StartStreamingExport.
        /// </summary>
        private async Task ExecuteStreamingExportAsync(
            ExportTaskItem task,
            string templateFilePath,
            string storeName,
            object[] procParameters,
            int totalRows,
            DataTable dtMaster,
            DateTime? tuNgay,
            DateTime? denNgay,
            bool hasNgayThangNam,
            bool autoOpenFile,
            TimeSpan delay)
        {
            try
            {
                // Only zero counts as empty here; a negative count goes ahead as an unknown row
                // total.
                if (totalRows == 0)
                {
                    task.SetStatus(ExportTaskStatus.Completed, "Không có dữ liệu để xuất", 100, showProgressBar: false);
                    ScheduleAutoRemove(task, delay);
                    return;
                }

                if (task.Cts.IsCancellationRequested)
                {
                    task.SetStatus(ExportTaskStatus.Cancelled, "Đã hủy", 0, showProgressBar: false);
                    return;
                }

                task.SetStatus(ExportTaskStatus.WritingExcel, "Đang chuẩn bị mẫu Excel...", 15, showProgressBar: false);

                if (!File.Exists(templateFilePath))
                {
                    throw new FileNotFoundException($"Mẫu Excel không tồn tại: {templateFilePath}");
                }

                // The message shows the row count only when it is known.
                task.SetStatus(ExportTaskStatus.WritingExcel, totalRows < 0 ? "Đang truyền phát dữ liệu..." : $"Đang truyền phát {totalRows:N0} dòng...", 20, showProgressBar: false);

                string exportedFile = await XlsxStreamingExporter.ExportAsync(
                    templateFilePath: templateFilePath,
                    storeName: storeName,
                    procParameters: procParameters,
                    totalRows: totalRows,
                    dtMaster: dtMaster,
                    tuNgay: tuNgay,
                    denNgay: denNgay,
                    hasNgayThangNam: hasNgayThangNam,
                    onProgress: (current, total) =>
                    {
                        // With an unknown count the bar stays at 20 and the message shows only the
                        // current row. With a known count it follows 20 + 75·current/total, for
                        // example 500 of 1,000 gives 57.
                        int progress = totalRows < 0 ? 20 : 20 + (int)((75.0 * current) / Math.Max(1, total));
                        if (progress > 95) progress = 95; // Đề phòng vượt 100
                        task.UpdateProgress(progress, totalRows < 0 ? $"Đang xuất dòng {current:N0}..." : $"Đang xuất dòng {current:N0}/{total:N0} ({progress}%)...");
                    },
                    cancellationToken: task.Cts.Token);

                bool fileOpened = TryOpenExportedFile(exportedFile, autoOpenFile);
                task.SetCompleted(filePath: exportedFile, message: "Xuất thành công!");
                if (fileOpened) HideIfIdle();
                log.Info("[Export] Hoàn tất xuất streaming file {0} ({1} dòng dự kiến)", exportedFile, totalRows);

                // Removal is scheduled only after a successful finish; failures are scheduled only
                // when AutoRemoveFailedTasks is set.
                ScheduleAutoRemove(task, delay);
            }
            catch (OperationCanceledException)
            {
                task.SetStatus(ExportTaskStatus.Cancelled, "Đã hủy", 0, showProgressBar: false);
            }
            catch (Exception ex)
            {
                // Logs the stored procedure name along with the task id and template, so failing
                // streaming exports can be traced to their data source.
                log.Error("[Export] Lỗi khi xuất streaming Excel. TaskId: {0}, Template: {1}, Store: {2}, Exception: {3}", task?.Id, templateFilePath, storeName, ex);
                task.SetFailed(GenericExportErrorMessage);
                if (AutoRemoveFailedTasks)
                {
                    ScheduleAutoRemove(task, delay);
                }
            }
        }
    }
}
