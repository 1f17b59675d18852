/*
 * Runs Excel exports on background tasks and tracks each one as an ExportTaskItem in one shared
 * floating progress form. Each public StartExport overload creates the task and adds it to the
 * form first, then runs ExecuteExportAsync or ExecuteStreamingExportAsync without awaiting it.
 * Data comes from one of three sources: a loader function, a ready DataTable, or a stored
 * procedure streamed straight to the file. On success each path does the same steps in order:
 * record the file in LastExportedFile and LastExportFolder, optionally open the file, run the
 * caller's callback, mark the task complete, then schedule its removal. Those two Last* properties
 * are written from background threads and read by the folder helpers and the context menu.
 */
using ValvaTix;
using FontAwesome.Sharp;
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PrineVo.ImportExport
{
    /// <summary>
    /// Quản lý các tác vụ xuất Excel có thể chạy song song.
    /// Mỗi task có tiến trình riêng, form tải riêng và có thể tự đóng sau khi hoàn thành.
    /// </summary>
    public class ExportTaskManager
    {
        /// <summary>
        /// Every warning and error from the export paths goes to this logger, including full
        /// exception details that users never see.
        /// </summary>
        private static readonly Logger log = LogManager.GetLogger("Export");
        /// <summary>
        /// Failed tasks show only this text; the real exception is written to the log alongside the
        /// task id and template path.
        /// </summary>
        private const string GenericExportErrorMessage = "Không thể xuất file Excel. Vui lòng thử lại hoặc liên hệ bộ phận hỗ trợ.";
        private readonly object _lock = new object();

        /// <summary>
        /// One progress form is shared by all tasks; EnsureFloatingForm replaces it when it has
        /// been closed and disposed.
        /// </summary>
        private FloatingExportProgressForm _floatingForm;

        /// <summary>
        /// Lazy creates the manager on first access to Instance, and its default mode is
        /// thread-safe, so concurrent first callers still get one shared instance.
        /// </summary>
        private static readonly Lazy<ExportTaskManager> _instance = new Lazy<ExportTaskManager>(() => new ExportTaskManager());
        public static ExportTaskManager Instance => _instance.Value;

        /// <summary>
        /// Thư mục xuất gần đây nhất, dùng cho nút Mở thư mục.
        /// </summary>
        public string LastExportFolder { get; set; }

        /// <summary>
        /// File xuất gần đây nhất, dùng để mở Explorer và highlight file.
        /// </summary>
        public string LastExportedFile { get; set; }

        /// <summary>
        /// Thời gian tự động xóa tiến trình khỏi UI xuất mặc định (60 giây).
        /// Có thể ghi đè bằng autoRemoveDelay khi bắt đầu export cụ thể.
        /// </summary>
        public TimeSpan AutoRemoveDelay { get; set; } = TimeSpan.FromSeconds(60);

        /// <summary>
        /// Cho phép tự xóa tiến trình thất bại khỏi UI xuất. Mặc định giữ lại để người dùng bấm Thử lại.
        /// </summary>
        public bool AutoRemoveFailedTasks { get; set; } = false;

        /// <summary>
        /// The constructor is private, so Instance is the only way to reach the manager and its
        /// shared form and Last* state.
        /// </summary>
        private ExportTaskManager() { }

        /// <summary>
        /// Keep one form alive for the manager, and let the form be shown, hidden, or minimized.
        /// </summary>
        private FloatingExportProgressForm EnsureFloatingForm()
        {
            // A disposed form is replaced rather than reused, so a user closing the window never
            // stops later exports from showing. This is not locked, so callers reach it on the UI
            // thread.
            if (_floatingForm == null || _floatingForm.IsDisposed)
                _floatingForm = new FloatingExportProgressForm();

            return _floatingForm;
        }

        /// <summary>
        /// Returns the form's ShowTasks result; false means there were no tasks to list, which the
        /// context menu turns into an information message.
        /// </summary>
        public bool ShowProgress()
        {
            return EnsureFloatingForm().ShowTasks();
        }

        /// <summary>
        /// Each call builds a new two-item menu; AttachExportContextMenu builds one per attached
        /// item and reuses it.
        /// </summary>
        public ContextMenuStrip CreateExportContextMenu()
        {
            var menu = new ContextMenuStrip();

            var showProgress = new IconMenuItem
            {
                Text = "Hiển thị tiến trình xuất",
                IconChar = IconChar.ListCheck,
                IconColor = Color.FromArgb(16, 124, 65),
                IconSize = 18
            };
            showProgress.Click += (s, e) =>
            {
                // ShowProgress returning false means no task exists, so the user gets a message
                // instead of an empty window.
                if (!ShowProgress())
                    Views.Msg.Info("Không có tiến trình xuất Excel nào để hiển thị.", "Xuất Excel");
            };

            var openFolder = new IconMenuItem
            {
                Text = "Mở thư mục file xuất",
                IconChar = IconChar.FolderOpen,
                IconColor = Color.FromArgb(0, 122, 204),
                IconSize = 18
            };
            // Called with no argument, so OpenExportFolder falls back through the last export
            // locations.
            openFolder.Click += (s, e) => OpenExportFolder();

            menu.Items.Add(showProgress);
            menu.Items.Add(openFolder);

            return menu;
        }

        /// <summary>
        /// A null item is ignored; otherwise a right-click on the item opens the export menu.
        /// </summary>
        public void AttachExportContextMenu(ToolStripItem item)
        {
            if (item == null) return;

            var menu = CreateExportContextMenu();
            item.MouseDown += (s, e) =>
            {
                if (e.Button == MouseButtons.Right)
                {
                    // GetCurrentParent is null when the item is not hosted on any strip, and then
                    // nothing is shown.
                    var parent = item.GetCurrentParent();
                    if (parent != null)
                    {
                        // Item bounds are relative to the parent strip, so the bottom-left corner
                        // is converted to screen coordinates to drop the menu just below the item.
                        var pt = parent.PointToScreen(new Point(item.Bounds.Left, item.Bounds.Bottom));
                        menu.Show(pt);
                    }
                }
            };
        }

        /// <summary>
        /// Picks the target in this order: the argument, LastExportFolder, the folder of
        /// LastExportedFile when that file still exists, and finally ExportUtils.FullDataFolder.
        /// For example, with no argument and a LastExportFolder that was deleted, the check at the
        /// next step falls back to FullDataFolder.
        /// </summary>
        public void OpenExportFolder(string folder = null)
        {
            try
            {
                var target = folder;
                if (string.IsNullOrWhiteSpace(target))
                    target = LastExportFolder;

                // Used only when both the argument and LastExportFolder are blank.
                if (string.IsNullOrWhiteSpace(target) && !string.IsNullOrWhiteSpace(LastExportedFile) && File.Exists(LastExportedFile))
                    target = Path.GetDirectoryName(LastExportedFile);

                // A target that is blank or no longer exists falls back to the default data
                // folder.
                if (string.IsNullOrWhiteSpace(target) || !Directory.Exists(target))
                    target = ExportUtils.FullDataFolder;

                // When the last exported file sits in the chosen folder, Explorer opens with
                // /select so that file is highlighted; the folder comparison ignores case, as
                // Windows paths do.
                if (!string.IsNullOrWhiteSpace(LastExportedFile) && File.Exists(LastExportedFile)
                    && string.Equals(Path.GetDirectoryName(LastExportedFile), target, StringComparison.OrdinalIgnoreCase))
                    Process.Start("explorer.exe", "/select,\"" + LastExportedFile + "\"");
                else if (Directory.Exists(target))
                    Process.Start("explorer.exe", "\"" + target + "\"");
            }
            catch (Exception ex)
            {
                // Errors while launching Explorer are only logged, never shown or rethrown.
                log.Warn("Không thể mở thư mục xuất: " + ex.Message);
            }
        }

        /// <summary>
        /// Starts the picker in the saved item-export folder, or in LastExportFolder when the saved
        /// one is blank or missing. Only a non-blank choice is saved back to the setting, and the
        /// picker's result is returned as is.
        /// </summary>
        public string PickItemExportFolder(IWin32Window owner, string title)
        {
            var initial = UserSetting.Instance.ExportItemFolder;
            if (string.IsNullOrWhiteSpace(initial) || !Directory.Exists(initial))
                initial = LastExportFolder;

            var selected = FolderPicker.Pick(owner, title, initial);
            if (!string.IsNullOrWhiteSpace(selected))
                UserSetting.SetExportItemFolder(selected);

            return selected;
        }

        /// <summary>
        /// Opens the folder once, after every listed task has reached Completed, Failed or
        /// Cancelled and at least one of them completed. It works through each task's Changed
        /// event, and a null or empty list does nothing.
        /// </summary>
        public void OpenFolderWhenAllDone(IList<ExportTaskItem> tasks, string folder)
        {
            if (tasks == null || tasks.Count == 0) return;
            int opened = 0;
            // The handler is declared before it is assigned so the lambda can refer to itself when
            // it unsubscribes.
            EventHandler check = null;
            check = (s, e) =>
            {
                // Any task still in another state means the batch is not done, and the handler
                // waits for the next Changed event.
                foreach (var t in tasks)
                    if (t.Status != ExportTaskStatus.Completed
                        && t.Status != ExportTaskStatus.Failed
                        && t.Status != ExportTaskStatus.Cancelled)
                        return; // chưa xong
                // Nhiều task + cùng thời điểm export có thể cùng bắn Changed khi toàn bộ đã xong
                // → tránh mở Explorer nhiều lần.
                if (Interlocked.Exchange(ref opened, 1) != 0) return;
                // Only the caller that won the Interlocked flag gets here; it detaches the handler
                // from every task so later changes no longer run it.
                foreach (var t in tasks) t.Changed -= check;
                // When all tasks failed or were cancelled, the handlers are still detached but no
                // folder is opened.
                bool anySuccess = false;
                foreach (var t in tasks)
                    if (t.Status == ExportTaskStatus.Completed) { anySuccess = true; break; }
                if (anySuccess)
                {
                    // After opening the folder the progress form is asked to hide if no work
                    // remains.
                    OpenFolder(folder);
                    HideIfIdle();
                }
            };
            // Subscribing before the direct call below means a task that finishes in between still
            // raises Changed, and the direct call covers tasks that had already finished.
            foreach (var t in tasks) t.Changed += check;
            // Đã xong từ trước (hot path) → kiểm tra ngay.
            check(null, EventArgs.Empty);
        }

        /// <summary>
        /// Does nothing when the folder is blank or missing, and only logs any launch error.
        /// </summary>
        private static void OpenFolder(string folder)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(folder) && Directory.Exists(folder))
                    Process.Start("explorer.exe", "\"" + folder + "\"");
            }
            catch (Exception ex)
            {
                log.Warn("Không thể mở thư mục xuất {0}: {1}", folder, ex.Message);
            }
        }

        /// <summary>
        /// Forwards to the form's own HideIfIdle on its UI thread, using BeginInvoke when called
        /// from a background export task.
        /// </summary>
        private void HideIfIdle()
        {
            var form = _floatingForm;
            // BeginInvoke and InvokeRequired need a window handle, so a form that was never shown,
            // or has been disposed, is skipped.
            if (form == null || form.IsDisposed || !form.IsHandleCreated) return;
            if (form.InvokeRequired)
                form.BeginInvoke(new Action(() => form.HideIfIdle()));
            else
                form.HideIfIdle();
        }

        /// <summary>
        /// Returns true only when the file exists and Process.Start succeeded; callers use this to
        /// decide whether to hide the progress form.
        /// </summary>
        private bool TryOpenExportedFile(string filePath, bool autoOpenFile)
        {
            if (!autoOpenFile || string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                return false;

            try
            {
                Process.Start(filePath);
                return true;
            }
            catch (Exception ex)
            {
                // A failed launch is logged and reported as false, so the export still counts as
                // successful.
                log.Warn("Không thể tự động mở file {0}: {1}", filePath, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Bắt đầu xuất Excel chạy nền. Form có thể tiếp tục dùng.
        /// </summary>
        /// <param name="formTitle">Tiêu đề form gọi export (hiển thị trong tiến trình)</param>
        /// <param name="templateDisplayName">Tên mẫu báo cáo hiển thị</param>
        /// <param name="templateFilePath">Đường dẫn đầy đủ file mẫu Excel</param>
        /// <param name="loadDataFunc">Hàm tải dữ liệu bất đồng bộ, nhận CancellationToken để hỗ trợ hủy</param>
        /// <param name="dtMaster">Thông tin tiêu đề</param>
        /// <param name="tuNgay">Từ ngày</param>
        /// <param name="denNgay">Đến ngày</param>
        /// <param name="hasNgayThangNam">Mẫu có ô Ngày/Tháng/Năm</param>
        /// <param name="autoOpenFile">Tự mở file sau khi xuất xong</param>
        /// <param name="autoRemoveDelay">Thời gian tự xóa tiến trình (null = dùng AutoRemoveDelay mặc định)</param>
        /// <param name="onCompleted">Callback khi xuất thành công (tên file, DataTable)</param>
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
            TimeSpan? autoRemoveDelay = null,
            Action<string, DataTable> onCompleted = null)
        {
            // A per-call delay overrides the manager default; the task keeps it so later
            // scheduling can use it.
            var delay = autoRemoveDelay ?? AutoRemoveDelay;
            var task = new ExportTaskItem(formTitle, templateDisplayName)
            {
                AutoRemoveDelay = delay
            };

            // The task is added to the form before the background work starts, so progress updates
            // have a row to land on.
            ShowTaskOnFloatingForm(task);

            // The background run is not awaited and the method returns at once. ExecuteExportAsync
            // catches its own exceptions and turns them into task states.
            _ = Task.Run(async () =>
            {
                // The static-table argument is null here, so the loader supplies the data.
                await ExecuteExportAsync(task, templateFilePath, loadDataFunc, null, dtMaster, tuNgay, denNgay, hasNgayThangNam, autoOpenFile, delay, onCompleted);
            });

            return task;
        }

        /// <summary>
        /// Bắt đầu xuất Excel chạy nền với dữ liệu được truyền vào sẵn.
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
            TimeSpan? autoRemoveDelay = null,
            Action<string, DataTable> onCompleted = null,
            string targetFolder = null,
            string targetFileName = null)
        {
            // Same setup as the loader overload, but the table is already in memory and a target
            // folder and file name can be given.
            var delay = autoRemoveDelay ?? AutoRemoveDelay;
            var task = new ExportTaskItem(formTitle, templateDisplayName)
            {
                AutoRemoveDelay = delay
            };

            ShowTaskOnFloatingForm(task);

            _ = Task.Run(async () =>
            {
                // The loader is null, so ExecuteExportAsync uses dtItems directly and never enters
                // the LoadingData state.
                await ExecuteExportAsync(task, templateFilePath, null, dtItems, dtMaster, tuNgay, denNgay, hasNgayThangNam, autoOpenFile, delay, onCompleted, targetFolder, targetFileName);
            });

            return task;
        }


        /// <summary>
        /// Bắt đầu xuất streaming trực tiếp từ SQL DataReader ra Excel (tiết kiệm RAM).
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
            TimeSpan? autoRemoveDelay = null,
            Action<string, DataTable> onCompleted = null)
        {
            // totalRows drives the progress scale: zero ends the task as having no data, and a
            // negative value means the count is unknown.
            TimeSpan delay = autoRemoveDelay ?? AutoRemoveDelay;
            var task = new ExportTaskItem(formTitle, templateDisplayName)
            {
                AutoRemoveDelay = delay
            };

            ShowTaskOnFloatingForm(task);

            _ = Task.Run(async () =>
            {
                // Rows are read by the streaming exporter from the stored procedure, so no full
                // DataTable is built in memory.
                await ExecuteStreamingExportAsync(task, templateFilePath, storeName, procParameters, totalRows, dtMaster, tuNgay, denNgay, hasNgayThangNam, autoOpenFile, delay, onCompleted);
            });

            return task;
        }

        /// <summary>
        /// Xóa task khỏi tiến trình (gọi từ UI khi nút X được bấm hoặc tự động sau delay).
        /// </summary>
        public void RemoveTask(string taskId, bool force = true)
        {
            try
            {
                // Kiểm tra nếu đang chạy trên background thread, trì hoãn gọi UI thread an toàn
                if (System.Windows.Forms.Application.OpenForms.Count > 0)
                {
                    // The first open form is used only to reach the UI thread. From a background
                    // thread the removal is posted there and this call returns before it runs, and
                    // the form is checked again inside because it may be disposed by then.
                    var firstForm = System.Windows.Forms.Application.OpenForms[0];
                    if (firstForm != null && firstForm.InvokeRequired)
                    {
                        firstForm.BeginInvoke(new Action(() =>
                        {
                            if (_floatingForm != null && !_floatingForm.IsDisposed)
                                _floatingForm.RemoveTask(taskId, force);
                        }));
                        return;
                    }
                }

                // Runs directly when already on the UI thread or when no forms are open.
                if (_floatingForm != null && !_floatingForm.IsDisposed)
                    _floatingForm.RemoveTask(taskId, force);
            }
            catch (Exception ex)
            {
                // Errors are logged only, so a removal timer never throws.
                log.Error("RemoveTask error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Hẹn tự xóa một task sau khoảng thời gian cấu hình, bắt đầu tính khi gọi hàm này.
        /// </summary>
        public void ScheduleAutoRemove(ExportTaskItem task, TimeSpan? customDelay = null)
        {
            // A null task is ignored.
            if (task == null) return;

            // Delay precedence is the explicit argument, then the task's own delay, then the
            // manager default; for example, no argument and a task delay of 30 seconds waits 30
            // seconds.
            TimeSpan delay = customDelay ?? task.AutoRemoveDelay ?? AutoRemoveDelay;
            // A zero, negative or infinite delay turns auto-removal off, so the task stays until
            // removed another way.
            if (delay <= TimeSpan.Zero || delay == System.Threading.Timeout.InfiniteTimeSpan)
                return;

            // The timer starts when this is called, not when the task was created, and runs
            // without being awaited.
            Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(delay);
                    // Automatic removal passes force false, while the default used by other
                    // callers is true.
                    RemoveTask(task.Id, force: false);
                }
                catch (Exception ex)
                {
                    log.Error("ScheduleAutoRemove error: {0}", ex.Message);
                }
            });
        }

        private void ShowTaskOnFloatingForm(ExportTaskItem task)
        {
            try
            {
                // Luôn cập nhật Form trên main thread (UI thread)
                if (System.Windows.Forms.Application.OpenForms.Count > 0)
                {
                    // Same marshalling as RemoveTask: from a background thread, the form is
                    // created and updated inside a UI-thread callback, so the form belongs to that
                    // thread.
                    var firstForm = System.Windows.Forms.Application.OpenForms[0];
                    if (firstForm != null && firstForm.InvokeRequired)
                    {
                        firstForm.BeginInvoke(new Action(() =>
                        {
                            var form = EnsureFloatingForm();
                            form.AddOrUpdateTask(task);
                        }));
                        return;
                    }
                }

                // Nếu đang ở UI thread hoặc chưa có form nào được mở
                var formInstance = EnsureFloatingForm();
                // Reached on the UI thread, or before any form is open, where the form is created
                // on the current thread.
                formInstance.AddOrUpdateTask(task);
            }
            catch (Exception ex)
            {
                // Display errors are logged and do not stop the export.
                log.Error("ShowTaskOnFloatingForm error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Loads data if a loader is given, treats an empty result as done, then writes the file.
        /// Tables over 50,000 rows use the streaming writer and smaller ones use XlsxExporter.
        /// Cancellation and failures become task states instead of exceptions.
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
            TimeSpan? autoRemoveDelay,
            Action<string, DataTable> onCompleted,
            string targetFolder = null,
            string targetFileName = null)
        {
            try
            {
                // 1. Tải dữ liệu nếu cần
                DataTable table = dtStaticItems;
                // The loader receives the task's cancellation token; progress is shown as
                // indeterminate at 10% because the load reports no steps.
                if (loadDataFunc != null)
                {
                    task.SetStatus(ExportTaskStatus.LoadingData, "Đang tải dữ liệu...", 10, indeterminate: true);
                    table = await loadDataFunc(task.Cts.Token);
                }

                // A null or empty table counts as Completed with a no-data message, not as a
                // failure. No file is written and onCompleted is not called, but removal is still
                // scheduled.
                if (table == null || table.Rows.Count == 0)
                {
                    task.SetStatus(ExportTaskStatus.Completed, "Không có dữ liệu để xuất", 100, indeterminate: false);
                    ScheduleAutoRemove(task, autoRemoveDelay);
                    return;
                }

                // Kiểm tra hủy
                if (task.Cts.IsCancellationRequested)
                {
                    // Cancelled tasks return without scheduling removal, unlike completed ones.
                    task.SetStatus(ExportTaskStatus.Cancelled, "Đã hủy", 0, indeterminate: false);
                    return;
                }

                // 2. Ghi Excel
                task.SetStatus(ExportTaskStatus.WritingExcel, "Đang chuẩn bị mẫu Excel...", 25, indeterminate: false);

                // A missing template throws, and the general catch below turns it into a Failed
                // task that shows the generic message.
                if (!File.Exists(templateFilePath))
                {
                    throw new FileNotFoundException("Mẫu Excel không tồn tại: " + templateFilePath);
                }

                int totalRows = table.Rows.Count;
                // Above 50,000 rows the in-memory table is fed through CreateDataReader to the
                // streaming writer instead of the template exporter.
                if (totalRows > 50000)
                {
                    task.SetStatus(ExportTaskStatus.WritingExcel, string.Format("Đang truyền phát {0:N0} dòng...", totalRows), 20, indeterminate: false);

                    string generatedFile;
                    using (var reader = table.CreateDataReader())
                    {
                        generatedFile = await XlsxStreamingExporter.ExportFromReaderAsync(
                            templateFilePath,
                            reader,
                            totalRows,
                            dtMaster,
                            tuNgay,
                            denNgay,
                            hasNgayThangNam,
                            (current, total) =>
                            {
                                // Maps rows to the 20–95% range; for example, 25,000 of 100,000
                                // gives 20 + (int)18.75 = 38. Math.Max avoids dividing by zero
                                // when total is 0.
                                int percent = 20 + (int)((75.0 * current) / Math.Max(1, total));
                                task.UpdateProgress(percent, string.Format("Đang xuất dòng {0:N0}/{1:N0} ({2}%)...", current, total, percent));
                            },
                            task.Cts.Token,
                            autoOpenFile: false,
                            itemRowDelThreshold: 1000000,
                            targetFolder: targetFolder,
                            targetFileName: targetFileName);
                    }

                    // These shared properties are set from the background thread and later read by
                    // OpenExportFolder.
                    LastExportedFile = generatedFile;
                    LastExportFolder = Path.GetDirectoryName(generatedFile);

                    // The file is opened, then the callback runs, then the task is marked
                    // complete; the callback runs before Completed is set.
                    var streamingFileOpened = TryOpenExportedFile(generatedFile, autoOpenFile);
                    InvokeCompleted(onCompleted, generatedFile, table);
                    task.SetCompleted(generatedFile, "Xuất thành công!");
                    // The progress form is asked to hide only when the file was actually opened.
                    if (streamingFileOpened) HideIfIdle();
                    log.Info("[Export] Hoàn tất xuất file streaming từ bảng dữ liệu {0} ({1} dòng)", generatedFile, totalRows);
                    ScheduleAutoRemove(task, autoRemoveDelay);
                    return;
                }

                // The using block disposes the exporter after saving or when an exception leaves
                // the block.
                using (XlsxExporter exporter = new XlsxExporter(templateFilePath, 1, targetFolder, targetFileName))
                {
                    // A missing start date defaults to one month before now, and a missing end
                    // date to one day after now.
                    exporter.Export(new ExportRequest
                    {
                        dTuNgay = tuNgay ?? DateTime.Now.AddMonths(-1),
                        dDenNgay = denNgay ?? DateTime.Now.AddDays(1),
                        HasNgayThangNam = hasNgayThangNam
                    });

                    if (dtMaster != null)
                    {
                        // Header information is written only when a master table was given.
                        exporter.ExportInfo(dtMaster);
                    }

                    totalRows = table.Rows.Count;
                    task.SetStatus(ExportTaskStatus.WritingExcel, string.Format("Đang xuất {0:N0} dòng...", totalRows), 30, indeterminate: false);

                    // Xuất dữ liệu
                    exporter.ExportItems(table, (current, total) =>
                    {
                        // Maps rows to 30–90%; for example, 500 of 1,000 gives 30 + 30 = 60, and
                        // the save step then jumps to 95.
                        int percent = 30 + (int)((60.0 * current) / Math.Max(1, total));
                        task.UpdateProgress(percent, string.Format("Đang xuất dòng {0:N0}/{1:N0} ({2}%)...", current, total, percent));
                    });

                    task.SetStatus(ExportTaskStatus.WritingExcel, "Đang lưu file Excel...", 95, indeterminate: false);
                    // The exporter's own auto-open is off, because opening is handled by
                    // TryOpenExportedFile after the Last* properties are set.
                    exporter.Save(XlsxPageSize.A4, autoOpenFile: false);

                    LastExportedFile = exporter.ExcelFileName;
                    // Prefers the requested target folder when it exists; otherwise it uses the
                    // folder of the written file.
                    LastExportFolder = !string.IsNullOrWhiteSpace(targetFolder) && Directory.Exists(targetFolder)
                        ? targetFolder
                        : Path.GetDirectoryName(exporter.ExcelFileName);

                    var fileOpened = TryOpenExportedFile(exporter.ExcelFileName, autoOpenFile);
                    InvokeCompleted(onCompleted, exporter.ExcelFileName, table);
                    task.SetCompleted(exporter.ExcelFileName, "Xuất thành công!");
                    if (fileOpened) HideIfIdle();
                    log.Info("[Export] Hoàn tất xuất file {0} ({1} dòng)", exporter.ExcelFileName, totalRows);
                    ScheduleAutoRemove(task, autoRemoveDelay);
                }
            }
            catch (OperationCanceledException)
            {
                // Raised by the loader or exporter through the task token; the task becomes
                // Cancelled and no removal is scheduled.
                task.SetStatus(ExportTaskStatus.Cancelled, "Đã hủy", 0, indeterminate: false);
            }
            catch (Exception ex)
            {
                // The full exception goes to the log, while the task shows only the generic
                // message.
                log.Error("[Export] Lỗi khi xuất Excel. TaskId: {0}, Template: {1}, Exception: {2}", task?.Id, templateFilePath, ex);
                task.SetFailed(GenericExportErrorMessage);

                // Failed tasks are auto-removed only when this flag is on, using the same delay as
                // successful ones.
                if (AutoRemoveFailedTasks)
                {
                    ScheduleAutoRemove(task, autoRemoveDelay);
                }
            }
        }

        /// <summary>
        /// Callback exceptions are logged and swallowed, so a failing callback never turns a
        /// written file into a failed export.
        /// </summary>
        private static void InvokeCompleted(Action<string, DataTable> onCompleted, string fileName, DataTable table)
        {
            if (onCompleted == null)
                return;

            try
            {
                onCompleted(fileName, table);
            }
            catch (Exception ex)
            {
                log.Error<Exception>("[Export] Không thể lưu lịch sử xuất theo dòng hàng: {0}", ex);
            }
        }

        /// <summary>
        /// Streams rows from a stored procedure through XlsxStreamingExporter. When a callback
        /// exists, it also collects a small per-row table that replaces the full data passed to
        /// onCompleted.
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
            TimeSpan delay,
            Action<string, DataTable> onCompleted)
        {
            try
            {
                // The tracking table is built only when someone will receive it; otherwise
                // AddTrackedItem gets null and does nothing for each row.
                var trackedItems = onCompleted == null ? null : CreateTrackedItemsTable();

                // Only exactly zero ends early; a negative count means unknown and the export goes
                // ahead.
                if (totalRows == 0)
                {
                    task.SetStatus(ExportTaskStatus.Completed, "Không có dữ liệu để xuất", 100, indeterminate: false);
                    ScheduleAutoRemove(task, delay);
                    return;
                }

                if (task.Cts.IsCancellationRequested)
                {
                    task.SetStatus(ExportTaskStatus.Cancelled, "Đã hủy", 0, indeterminate: false);
                    return;
                }

                // As in the table path, a missing template throws and the task ends as Failed.
                task.SetStatus(ExportTaskStatus.WritingExcel, "Đang chuẩn bị mẫu Excel...", 15, indeterminate: false);

                if (!File.Exists(templateFilePath))
                {
                    throw new FileNotFoundException("Mẫu Excel không tồn tại: " + templateFilePath);
                }

                // The status text omits the row count when the count is unknown.
                task.SetStatus(ExportTaskStatus.WritingExcel, totalRows < 0 ? "Đang truyền phát dữ liệu..." : string.Format("Đang truyền phát {0:N0} dòng...", totalRows), 20, indeterminate: false);

                string exportedFile = await XlsxStreamingExporter.ExportAsync(
                    templateFilePath,
                    storeName,
                    procParameters,
                    totalRows,
                    dtMaster,
                    tuNgay,
                    denNgay,
                    hasNgayThangNam,
                    (current, total) =>
                    {
                        // Tính toán phần trăm
                        int percent = totalRows < 0 ? 20 : (20 + (int)((75.0 * current) / Math.Max(1, total)));
                        // Caps progress at 95% even if current goes past total; for example, 1,200
                        // of 1,000 would give 20 + 90 = 110, which becomes 95. With an unknown
                        // count the bar stays at 20 and only the row number changes.
                        if (percent > 95) percent = 95;
                        task.UpdateProgress(percent, totalRows < 0 ? string.Format("Đang xuất dòng {0:N0}...", current) : string.Format("Đang xuất dòng {0:N0}/{1:N0} ({2}%)...", current, total, percent));
                    },
                    task.Cts.Token,
                    autoOpenFile: false,
                    itemRowDelThreshold: 1000000,
                    itemRowCallback: record => AddTrackedItem(trackedItems, record));

                // Ghi nhận kết quả
                LastExportedFile = exportedFile;
                // Unlike the table path, the folder always comes from the written file's path.
                LastExportFolder = Path.GetDirectoryName(exportedFile);

                bool fileOpened = TryOpenExportedFile(exportedFile, autoOpenFile);
                // The callback receives the tracking table, not the source rows; when no callback
                // exists the table is null and InvokeCompleted returns at once.
                InvokeCompleted(onCompleted, exportedFile, trackedItems);
                task.SetCompleted(exportedFile, "Xuất thành công!");
                if (fileOpened) HideIfIdle();
                log.Info("[Export] Hoàn tất xuất streaming file {0} ({1} dòng dự kiến)", exportedFile, totalRows);
                ScheduleAutoRemove(task, delay);
            }
            catch (OperationCanceledException)
            {
                task.SetStatus(ExportTaskStatus.Cancelled, "Đã hủy", 0, indeterminate: false);
            }
            catch (Exception ex)
            {
                log.Error("[Export] Lỗi khi xuất streaming Excel. TaskId: {0}, Template: {1}, Store: {2}, Exception: {3}", task?.Id, templateFilePath, storeName, ex);
                task.SetFailed(GenericExportErrorMessage);

                if (AutoRemoveFailedTasks)
                {
                    ScheduleAutoRemove(task, delay);
                }
            }
        }

        /// <summary>
        /// Holds one row per exported item: a long ID, a string ID1 and a string MaHang.
        /// </summary>
        private static DataTable CreateTrackedItemsTable()
        {
            var table = new DataTable();
            table.Columns.Add("ID", typeof(long));
            table.Columns.Add("ID1", typeof(string));
            table.Columns.Add("MaHang", typeof(string));
            return table;
        }

        private static void AddTrackedItem(DataTable table, IDataRecord record)
        {
            // Returns at once when there is no tracking table, which happens when no onCompleted
            // callback was supplied.
            if (table == null || record == null) return;

            int idOrdinal = GetOrdinal(record, "ID");
            int id1Ordinal = GetOrdinal(record, "ID1");
            // Rows without an ID or ID1 column, or with a null in either, are skipped; MaHang is
            // optional and stored as DBNull when absent.
            if (idOrdinal < 0 || id1Ordinal < 0 || record.IsDBNull(idOrdinal) || record.IsDBNull(id1Ordinal))
                return;

            table.Rows.Add(
                Convert.ToInt64(record.GetValue(idOrdinal)),
                Convert.ToString(record.GetValue(id1Ordinal)),
                GetValue(record, "MaHang"));
        }

        /// <summary>
        /// A case-insensitive linear search over the record's fields that returns -1 when the name
        /// is absent; it runs several times for each streamed row.
        /// </summary>
        private static int GetOrdinal(IDataRecord record, string name)
        {
            for (int i = 0; i < record.FieldCount; i++)
            {
                if (string.Equals(record.GetName(i), name, StringComparison.OrdinalIgnoreCase))
                    return i;
            }

            return -1;
        }

        private static object GetValue(IDataRecord record, string name)
        {
            int ordinal = GetOrdinal(record, name);
            // A missing column and a null value both give DBNull.Value, which the DataTable
            // accepts for the MaHang column.
            return ordinal >= 0 && !record.IsDBNull(ordinal) ? record.GetValue(ordinal) : DBNull.Value;
        }
    }
}
