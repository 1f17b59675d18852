/*
 * Shows one export task as a card with its title, template name and start time, a progress bar, a
 * status line with a percentage, and, once the export completes, buttons to open the output file
 * or its folder. The constructor lays out the child controls at fixed pixel positions, draws the
 * task once through RefreshTask, and then subscribes to the task's Changed event. Changes raised
 * on other threads are marshalled to the UI thread with BeginInvoke. RefreshTask maps the task
 * status to an icon, colours, action-panel visibility and card height, then asks the hosting
 * FloatingExportProgressForm to resize. Dismiss and successful file-open clicks go to the owner as
 * events, and Dispose removes the Changed subscription.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PrineVo.Controls;
using static PrineVo.Views;

namespace PrineVo.ImportExport
{
    public class ExportTaskCard : Panel
    {
        private readonly FontAwesome.Sharp.IconPictureBox iconStatus;
        private readonly Label lblTitle;
        private readonly FontAwesome.Sharp.IconButton btnDismiss;
        private readonly Label lblSub;
        private readonly Panel pnlProgressTrack;
        private readonly Panel pnlProgressBar;
        private readonly Label lblStatus;
        private readonly Label lblPercent;
        private readonly Panel pnlActions;
        private readonly Button btnOpenFile;
        private readonly Button btnOpenFolder;
        /// <summary>
        /// Kept in a field so Dispose can unsubscribe this exact delegate from Task.Changed; a new
        /// lambda there would not match and would remove nothing.
        /// </summary>
        private readonly EventHandler _taskChangedHandler;

        /// <summary>
        /// The task is fixed for the card's lifetime; FloatingExportProgressForm keys its cards by
        /// Task.Id.
        /// </summary>
        public ExportTaskItem Task { get; }
        public event EventHandler DismissRequested;
        public event EventHandler FileOpened;

        public ExportTaskCard(ExportTaskItem task)
        {
            this.Task = task;

            // Basic properties
            this.Width = 348;
            // Starting height only: RefreshTask, called at the end of the constructor, replaces it
            // with 78 or 104 for each handled status.
            this.Height = 88;
            this.BackColor = Color.White;
            this.Margin = new Padding(0, 0, 0, 6);
            this.Padding = new Padding(8, 6, 8, 6);

            // Status icon
            iconStatus = new FontAwesome.Sharp.IconPictureBox
            {
                Size = new Size(20, 20),
                Location = new Point(8, 8),
                BackColor = Color.Transparent,
                IconSize = 20,
            };

            // Title
            lblTitle = new Label
            {
                Text = task.Title,
                Font = new Font("Segoe UI", 9.25f, FontStyle.Bold),
                ForeColor = Color.FromArgb(30, 41, 59),
                Location = new Point(32, 7),
                Size = new Size(280, 18),
                AutoEllipsis = true
            };

            // Dismiss button
            btnDismiss = new FontAwesome.Sharp.IconButton
            {
                IconChar = FontAwesome.Sharp.IconChar.Close,
                IconSize = 13,
                IconColor = Color.FromArgb(156, 163, 175),
                Size = new Size(20, 20),
                Location = new Point(320, 6),
                FlatStyle = FlatStyle.Flat,
                FlatAppearance = { BorderSize = 0, MouseOverBackColor = Color.FromArgb(243, 244, 246) },
                Cursor = Cursors.Hand
            };
            // The card does not remove itself; the owner handles DismissRequested, and
            // FloatingExportProgressForm does so by calling RemoveTask with force.
            btnDismiss.Click += (s, e) => DismissRequested?.Invoke(this, EventArgs.Empty);

            // Subheader (template name & start time)
            var subText = !string.IsNullOrEmpty(task.TemplateName)
                ? $"{task.TemplateName} • {task.StartTime:HH:mm:ss}"
                : $"{task.StartTime:HH:mm:ss}";
            lblSub = new Label
            {
                Text = subText,
                Font = new Font("Segoe UI", 8.0f, FontStyle.Regular),
                ForeColor = Color.FromArgb(100, 116, 139),
                Location = new Point(32, 25),
                Size = new Size(280, 15),
                AutoEllipsis = true
            };

            // Progress bar (Gray track, teal progress bar)
            pnlProgressTrack = new Panel
            {
                Location = new Point(10, 44),
                Size = new Size(328, 6),
                BackColor = Color.FromArgb(226, 232, 240)
            };
            pnlProgressBar = new Panel
            {
                Location = new Point(0, 0),
                Size = new Size(0, 6),
                BackColor = Color.FromArgb(0, 174, 219)
            };
            // The bar is a child of the track, so its Location (0,0) is the track's left edge, and
            // its width alone shows progress.
            pnlProgressTrack.Controls.Add(pnlProgressBar);

            // Status text
            lblStatus = new Label
            {
                Text = task.StatusText,
                Font = new Font("Segoe UI", 8.25f, FontStyle.Regular),
                ForeColor = Color.FromArgb(71, 85, 105),
                Location = new Point(8, 54),
                Size = new Size(280, 16),
                AutoEllipsis = true
            };

            // Percent text
            lblPercent = new Label
            {
                Text = "0%",
                Font = new Font("Segoe UI", 8.25f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 118, 110),
                Location = new Point(295, 54),
                Size = new Size(45, 16),
                TextAlign = ContentAlignment.TopRight
            };

            // Actions panel (bottom) - hidden initially
            pnlActions = new Panel
            {
                Location = new Point(8, 72),
                Size = new Size(330, 26),
                Visible = false
            };

            // Open file button
            btnOpenFile = new Button
            {
                Text = "Mở file",
                Font = new Font("Segoe UI", 8.25f, FontStyle.Bold),
                ForeColor = Color.White,
                BackColor = Color.FromArgb(16, 124, 65), // Excel Green
                FlatStyle = FlatStyle.Flat,
                FlatAppearance = { BorderSize = 0 },
                Size = new Size(72, 24),
                Location = new Point(180, 1),
                Cursor = Cursors.Hand
            };
            // The open buttons only work once a file exists; pnlActions, which holds them, is
            // shown only for the Completed status.
            btnOpenFile.Click += BtnOpenFile_Click;

            // Open folder button
            btnOpenFolder = new Button
            {
                Text = "Thư mục",
                Font = new Font("Segoe UI", 8.25f, FontStyle.Regular),
                ForeColor = Color.FromArgb(51, 65, 85),
                BackColor = Color.FromArgb(241, 245, 249),
                FlatStyle = FlatStyle.Flat,
                FlatAppearance = { BorderSize = 1, BorderColor = Color.FromArgb(203, 213, 225) },
                Size = new Size(72, 24),
                Location = new Point(256, 1),
                Cursor = Cursors.Hand
            };
            btnOpenFolder.Click += BtnOpenFolder_Click;

            pnlActions.Controls.Add(btnOpenFile);
            pnlActions.Controls.Add(btnOpenFolder);

            // Add controls to card
            this.Controls.Add(iconStatus);
            this.Controls.Add(lblTitle);
            this.Controls.Add(btnDismiss);
            this.Controls.Add(lblSub);
            this.Controls.Add(pnlProgressTrack);
            this.Controls.Add(lblStatus);
            this.Controls.Add(lblPercent);
            this.Controls.Add(pnlActions);

            // Draws the card once before it subscribes to Changed. The card has no parent yet, so
            // the form-resize step at the end of RefreshTask is skipped here.
            RefreshTask();

            // Handle events
            _taskChangedHandler = (s, e) => 
            {
                // Changed can fire from the export thread after the card is disposed; acting on a
                // disposed control would throw.
                if (this.IsDisposed || this.Disposing) return;
                if (this.InvokeRequired)
                {
                    // BeginInvoke throws when the control has no window handle, for example when
                    // disposal races with the check above. The exception is swallowed so the
                    // thread raising Changed is not interrupted.
                    try
                    {
                        // Queues the refresh without blocking the thread that raised Changed.
                        this.BeginInvoke(new Action(RefreshTask));
                    }
                    catch { }
                }
                else
                {
                    RefreshTask();
                }
            };
            task.Changed += _taskChangedHandler;
        }

        /// <summary>
        /// Safe to call repeatedly, because every property it touches is reassigned from the task's
        /// current state. FloatingExportProgressForm also calls it directly when the same task is
        /// added again.
        /// </summary>
        public void RefreshTask()
        {
            if (this.IsDisposed || this.Disposing) return;

            lblStatus.Text = Task.StatusText;
            lblPercent.Text = $"{Task.ProgressPercent}%";

            int maxBarWidth = pnlProgressTrack.Width;
            // Maps the percentage onto the track width. With the 328-pixel track, 45% gives 328 ×
            // 0.45 = 147.6, truncated to 147.
            int barWidth = (int)(maxBarWidth * (Task.ProgressPercent / 100.0));
            // Clamps the result to 0..track width, so 120% draws 328 and -5% draws 0 instead of an
            // overflowing or negative width.
            pnlProgressBar.Width = Math.Max(0, Math.Min(maxBarWidth, barWidth));

            // Update visual states
            switch (Task.Status)
            {
                case ExportTaskStatus.Queued:
                case ExportTaskStatus.LoadingData:
                    iconStatus.IconChar = FontAwesome.Sharp.IconChar.Download;
                    iconStatus.IconColor = Color.FromArgb(2, 132, 199); // Blue
                    pnlProgressBar.BackColor = Color.FromArgb(2, 132, 199);
                    pnlActions.Visible = false;
                    // 78 px ends just below the status row (54 + 16 = 70) and hides the action
                    // panel area.
                    this.Height = 78;
                    break;

                case ExportTaskStatus.WritingExcel:
                    iconStatus.IconChar = FontAwesome.Sharp.IconChar.File;
                    iconStatus.IconColor = Color.FromArgb(16, 124, 65); // Excel Green
                    pnlProgressBar.BackColor = Color.FromArgb(16, 124, 65);
                    pnlActions.Visible = false;
                    this.Height = 78;
                    break;

                case ExportTaskStatus.Completed:
                    iconStatus.IconChar = FontAwesome.Sharp.IconChar.Check;
                    iconStatus.IconColor = Color.FromArgb(22, 163, 74); // Green
                    pnlProgressBar.BackColor = Color.FromArgb(22, 163, 74);
                    // Forces a full bar and "100%" whatever ProgressPercent last reported, so a
                    // completed task never shows a partial bar.
                    pnlProgressBar.Width = maxBarWidth;
                    lblPercent.Text = "100%";
                    pnlActions.Visible = true;
                    // 104 px makes room for the action panel, which spans 72 to 98.
                    this.Height = 104;
                    break;

                case ExportTaskStatus.Failed:
                case ExportTaskStatus.Cancelled:
                    iconStatus.IconChar = FontAwesome.Sharp.IconChar.Exclamation;
                    iconStatus.IconColor = Color.FromArgb(220, 38, 38); // Red
                    pnlProgressBar.BackColor = Color.FromArgb(220, 38, 38);
                    lblPercent.ForeColor = Color.FromArgb(220, 38, 38);
                    pnlActions.Visible = false;
                    this.Height = 78;
                    break;
            }

            // Ask parent form to redistribute layout sizes
            if (this.Parent is FlowLayoutPanel flp && flp.FindForm() is FloatingExportProgressForm form)
            {
                form.AdjustFormHeightAndPosition();
            }
        }

        private void BtnOpenFile_Click(object sender, EventArgs e)
        {
            // Checks that the file still exists, since it may have been moved after the export
            // finished; a missing file shows an info message.
            if (!string.IsNullOrEmpty(Task.FilePath) && System.IO.File.Exists(Task.FilePath))
            {
                try
                {
                    // Passes the path straight to Process.Start to open it. FileOpened is raised
                    // only if that call does not throw, and FloatingExportProgressForm hides
                    // itself in response.
                    System.Diagnostics.Process.Start(Task.FilePath);
                    FileOpened?.Invoke(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    Msg.Warning($"Không thể mở file: {ex.Message}", null);
                }
            }
            else
            {
                Msg.Info("File không tồn tại hoặc đã bị di chuyển.", "Thông báo");
            }
        }

        private void BtnOpenFolder_Click(object sender, EventArgs e)
        {
            // Unlike opening the file, a missing file here shows no message; the click simply does
            // nothing.
            if (!string.IsNullOrEmpty(Task.FilePath) && System.IO.File.Exists(Task.FilePath))
            {
                try
                {
                    // The /select switch opens the containing folder with the file highlighted.
                    // The path is quoted so that spaces in it survive argument parsing.
                    System.Diagnostics.Process.Start("explorer.exe", "/select,\"" + Task.FilePath + "\"");
                }
                catch (Exception ex)
                {
                    Msg.Warning($"Không thể mở thư mục: {ex.Message}", null);
                }
            }
        }

        /// <summary>
        /// Unsubscribing stops the long-lived task from keeping this card reachable and from
        /// calling into it after disposal. FloatingExportProgressForm.RemoveTask relies on this
        /// when it disposes a card.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Task != null && _taskChangedHandler != null)
                {
                    Task.Changed -= _taskChangedHandler;
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var pen = new Pen(Color.FromArgb(226, 232, 240), 1))
            {
                // Width-1 and Height-1 keep the right and bottom edges of the 1-pixel border
                // inside the client area.
                e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
            }
        }
    }
}
