/*
 * Hosts ExportTaskCard controls in a borderless, topmost window pinned to the bottom-right corner
 * of the primary screen. Cards are kept one per task Id in taskCards and shown in the flpTasks
 * flow panel. AddOrUpdateTask and RemoveTask switch to the UI thread themselves, then create,
 * refresh or remove a card, update the header badge, and recompute the window height. Each resize
 * re-anchors the bottom-right corner, so the window grows upward as cards are added. The header
 * can be dragged, collapsed down to itself, or closed, which only hides the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PrineVo.Controls;
using static PrineVo.Views;

namespace PrineVo.ImportExport
{
    public class FloatingExportProgressForm : Form
    {
        private const int CS_DROPSHADOW = 0x00020000;
        private const int WS_EX_NOACTIVATE = 0x08000000;
        /// <summary>
        /// Besides the drop shadow and the no-activate style, WS_EX_TOOLWINDOW keeps the window out
        /// of the Alt+Tab list.
        /// </summary>
        private const int WS_EX_TOOLWINDOW = 0x00000080;

        // Override CreateParams to add drop shadow and prevent stealing focus
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= CS_DROPSHADOW;
                cp.ExStyle |= WS_EX_NOACTIVATE | WS_EX_TOOLWINDOW;
                return cp;
            }
        }

        /// <summary>
        /// Works with WS_EX_NOACTIVATE so that Show does not take focus from the window the user is
        /// working in.
        /// </summary>
        protected override bool ShowWithoutActivation => true;

        /// <summary>
        /// Maps task Id to its card. It must stay in step with flpTasks.Controls, so adding and
        /// removing always update both.
        /// </summary>
        private readonly Dictionary<string, ExportTaskCard> taskCards = new Dictionary<string, ExportTaskCard>();
        private bool isCollapsed = false;
        private const int MaxFormHeight = 460;
        private const int HeaderHeight = 38;

        public FloatingExportProgressForm()
        {
            InitializeComponent();
            // Create the window handle on the constructing (UI) thread so InvokeRequired is reliable.
            var handle = this.Handle;
            btnToggleCollapse.Click += BtnToggleCollapse_Click;
            btnCloseHeader.Click += (s, e) => this.Hide();
            
            pnlHeader.MouseDown += Form_MouseDown;
            lblHeaderTitle.MouseDown += Form_MouseDown;
        }

        /// <summary>
        /// A task Id already present only refreshes its card, so repeated calls for the same task
        /// never create duplicate cards. A hidden window is shown again, without taking focus.
        /// </summary>
        public void AddOrUpdateTask(ExportTaskItem task)
        {
            if (this.InvokeRequired)
            {
                // Returns right away and reruns the whole method on the UI thread that owns the
                // handle created in the constructor.
                this.BeginInvoke(new Action<ExportTaskItem>(AddOrUpdateTask), new object[] { task });
                return;
            }

            if (!taskCards.TryGetValue(task.Id, out var card))
            {
                card = new ExportTaskCard(task);
                card.DismissRequested += Card_DismissRequested;
                card.FileOpened += Card_FileOpened;

                taskCards[task.Id] = card;
                flpTasks.Controls.Add(card);
                flpTasks.ScrollControlIntoView(card);
            }
            else
            {
                card.RefreshTask();
            }

            UpdateHeaderBadge();
            AdjustFormHeightAndPosition();
            if (!this.Visible)
            {
                this.Show();
            }
            RepositionToBottomRight();
        }

        /// <summary>
        /// Returns false, without showing anything, when there are no cards; otherwise it expands
        /// the list, shows the window and places it.
        /// </summary>
        public bool ShowTasks()
        {
            if (taskCards.Count == 0) return false;
            isCollapsed = false;
            btnToggleCollapse.IconChar = FontAwesome.Sharp.IconChar.ChevronDown;
            flpTasks.Visible = true;
            AdjustFormHeightAndPosition();
            this.Show();
            RepositionToBottomRight();
            return true;
        }

        public void HideIfIdle()
        {
            // All is true for an empty collection, so the window also hides when there are no
            // cards. Failed or Cancelled cards keep it visible.
            if (taskCards.Values.All(c => c.Task.Status == ExportTaskStatus.Completed))
            {
                this.Hide();
            }
        }

        /// <summary>
        /// With force false, a card under the mouse pointer is kept and checked again later, so the
        /// list does not shift under the user's pointer.
        /// </summary>
        public void RemoveTask(string taskId, bool force = true)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<string, bool>(RemoveTask), new object[] { taskId, force });
                return;
            }

            if (!taskCards.TryGetValue(taskId, out var card))
            {
                return;
            }

            // If not forced, check mouse hover to avoid layout shift while hovering
            if (!force && card.Visible && card.IsHandleCreated)
            {
                var mousePos = card.PointToClient(Cursor.Position);
                if (card.ClientRectangle.Contains(mousePos))
                {
                    // Rechecks after 5 seconds and keeps deferring as long as the pointer stays
                    // over the card.
                    PostponeRemoval(taskId);
                    return;
                }
            }

            card.DismissRequested -= Card_DismissRequested;
            card.FileOpened -= Card_FileOpened;

            flpTasks.Controls.Remove(card);
            taskCards.Remove(taskId);
            // Disposing the card also detaches it from its task's Changed event.
            card.Dispose();

            UpdateHeaderBadge();
            AdjustFormHeightAndPosition();

            if (taskCards.Count == 0)
            {
                // Removing the last card hides the window; AddOrUpdateTask shows it again for the
                // next task.
                this.Hide();
            }
        }

        private void PostponeRemoval(string taskId)
        {
            // A WinForms Timer, so Tick runs on the UI thread. Each deferral creates its own
            // one-shot timer, which stops and disposes itself on its first tick.
            var timer = new Timer { Interval = 5000 };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                timer.Dispose();
                if (!this.IsDisposed && !this.Disposing)
                {
                    RemoveTask(taskId, force: false);
                }
            };
            timer.Start();
        }

        private void Card_DismissRequested(object sender, EventArgs e)
        {
            if (sender is ExportTaskCard card)
            {
                RemoveTask(card.Task.Id, force: true);
            }
        }

        private void Card_FileOpened(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void UpdateHeaderBadge()
        {
            int totalCount = taskCards.Count;
            // Only Queued, LoadingData and WritingExcel count as active. With 3 cards, one of them
            // WritingExcel, the badge shows 1 active out of 3; with none active it shows the total
            // alone.
            int activeCount = taskCards.Values.Count(c =>
                c.Task.Status == ExportTaskStatus.Queued ||
                c.Task.Status == ExportTaskStatus.LoadingData ||
                c.Task.Status == ExportTaskStatus.WritingExcel);

            if (activeCount > 0)
            {
                lblHeaderBadge.Text = $"{activeCount} đang chạy ({totalCount} tổng)";
            }
            else
            {
                lblHeaderBadge.Text = $"{totalCount} hoàn tất";
            }
        }

        private void BtnToggleCollapse_Click(object sender, EventArgs e)
        {
            isCollapsed = !isCollapsed;
            btnToggleCollapse.IconChar = isCollapsed ? FontAwesome.Sharp.IconChar.ChevronUp : FontAwesome.Sharp.IconChar.ChevronDown;
            flpTasks.Visible = !isCollapsed;
            AdjustFormHeightAndPosition();
        }

        public void AdjustFormHeightAndPosition()
        {
            if (isCollapsed)
            {
                this.Height = HeaderHeight;
            }
            else
            {
                // The base of 50 is the 38-px header plus flpTasks' 6-px top and bottom padding.
                int contentHeight = 50;
                foreach (Control ctrl in flpTasks.Controls)
                {
                    contentHeight += ctrl.Height + ctrl.Margin.Top + ctrl.Margin.Bottom;
                }

                // Two cards, one running (78 + 6 margin) and one completed (104 + 6), give 50 + 84
                // + 110 = 244. The result is clamped to 98..460, and above 460 flpTasks scrolls.
                this.Height = Math.Min(MaxFormHeight, Math.Max(HeaderHeight + 60, contentHeight));
            }

            RepositionToBottomRight();
        }

        public void RepositionToBottomRight()
        {
            // Uses the primary screen's working area, which excludes the taskbar. A position set
            // by dragging is overwritten the next time this runs.
            var workingArea = Screen.PrimaryScreen.WorkingArea;
            int margin = 16;
            this.Location = new Point(
                workingArea.Right - this.Width - margin,
                workingArea.Bottom - this.Height - margin
            );
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var pen = new Pen(Color.FromArgb(200, 205, 210), 1))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
            }
        }

        private void Form_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                WinApis.ReleaseCapture();
                // Releasing mouse capture and sending WM_NCLBUTTONDOWN with HTCAPTION lets Windows
                // drag this borderless window as if its title bar were grabbed.
                WinApis.SendMessage(this.Handle, WinApis.WM_NCLBUTTONDOWN, WinApis.HTCAPTION, 0);
            }
        }

        // --- UI Controls & Components layout ---
        private Panel pnlHeader;
        private FontAwesome.Sharp.IconPictureBox iconExcel;
        private Label lblHeaderTitle;
        private Label lblHeaderBadge;
        private FontAwesome.Sharp.IconButton btnToggleCollapse;
        private FontAwesome.Sharp.IconButton btnCloseHeader;
        private FlowLayoutPanel flpTasks;
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order of Controls.Add matters: pnlHeader is added last, so it docks to the top first
        /// and flpTasks fills the remaining space below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlHeader = new Panel();
            this.iconExcel = new FontAwesome.Sharp.IconPictureBox();
            this.lblHeaderTitle = new Label();
            this.lblHeaderBadge = new Label();
            this.btnToggleCollapse = new FontAwesome.Sharp.IconButton();
            this.btnCloseHeader = new FontAwesome.Sharp.IconButton();
            this.flpTasks = new FlowLayoutPanel();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iconExcel)).BeginInit();
            this.SuspendLayout();

            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = Color.FromArgb(16, 124, 65); // Excel Green
            this.pnlHeader.Controls.Add(this.iconExcel);
            this.pnlHeader.Controls.Add(this.lblHeaderTitle);
            this.pnlHeader.Controls.Add(this.lblHeaderBadge);
            this.pnlHeader.Controls.Add(this.btnToggleCollapse);
            this.pnlHeader.Controls.Add(this.btnCloseHeader);
            this.pnlHeader.Dock = DockStyle.Top;
            this.pnlHeader.Location = new Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Padding = new Padding(8, 0, 8, 0);
            this.pnlHeader.Size = new Size(380, HeaderHeight);
            this.pnlHeader.TabIndex = 0;

            // 
            // iconExcel
            // 
            this.iconExcel.BackColor = Color.Transparent;
            this.iconExcel.ForeColor = Color.White;
            this.iconExcel.IconChar = FontAwesome.Sharp.IconChar.File;
            this.iconExcel.IconColor = Color.White;
            this.iconExcel.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.iconExcel.IconSize = 20;
            this.iconExcel.Location = new Point(10, 8);
            this.iconExcel.Name = "iconExcel";
            this.iconExcel.Size = new Size(22, 22);
            this.iconExcel.TabIndex = 0;
            this.iconExcel.TabStop = false;

            // 
            // lblHeaderTitle
            // 
            this.lblHeaderTitle.AutoSize = true;
            this.lblHeaderTitle.Font = new Font("Segoe UI", 9.5f, FontStyle.Bold);
            this.lblHeaderTitle.ForeColor = Color.White;
            this.lblHeaderTitle.Location = new Point(36, 9);
            this.lblHeaderTitle.Name = "lblHeaderTitle";
            this.lblHeaderTitle.Size = new Size(135, 17);
            this.lblHeaderTitle.TabIndex = 1;
            this.lblHeaderTitle.Text = "Xuất Excel";

            // 
            // lblHeaderBadge
            // 
            this.lblHeaderBadge.AutoSize = true;
            this.lblHeaderBadge.Font = new Font("Segoe UI", 8.25f, FontStyle.Regular);
            this.lblHeaderBadge.ForeColor = Color.FromArgb(220, 245, 230);
            this.lblHeaderBadge.Location = new Point(185, 11);
            this.lblHeaderBadge.Name = "lblHeaderBadge";
            this.lblHeaderBadge.Size = new Size(43, 13);
            this.lblHeaderBadge.TabIndex = 2;
            this.lblHeaderBadge.Text = "0 tác vụ";

            // 
            // btnToggleCollapse
            // 
            this.btnToggleCollapse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnToggleCollapse.Cursor = Cursors.Hand;
            this.btnToggleCollapse.FlatAppearance.BorderSize = 0;
            this.btnToggleCollapse.FlatAppearance.MouseOverBackColor = Color.FromArgb(24, 145, 78);
            this.btnToggleCollapse.FlatStyle = FlatStyle.Flat;
            this.btnToggleCollapse.IconChar = FontAwesome.Sharp.IconChar.ChevronDown;
            this.btnToggleCollapse.IconColor = Color.White;
            this.btnToggleCollapse.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnToggleCollapse.IconSize = 16;
            this.btnToggleCollapse.Location = new Point(318, 6);
            this.btnToggleCollapse.Name = "btnToggleCollapse";
            this.btnToggleCollapse.Size = new Size(26, 26);
            this.btnToggleCollapse.TabIndex = 3;
            this.btnToggleCollapse.UseVisualStyleBackColor = true;

            // 
            // btnCloseHeader
            // 
            this.btnCloseHeader.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCloseHeader.Cursor = Cursors.Hand;
            this.btnCloseHeader.FlatAppearance.BorderSize = 0;
            this.btnCloseHeader.FlatAppearance.MouseOverBackColor = Color.FromArgb(190, 40, 40);
            this.btnCloseHeader.FlatStyle = FlatStyle.Flat;
            this.btnCloseHeader.IconChar = FontAwesome.Sharp.IconChar.Close;
            this.btnCloseHeader.IconColor = Color.White;
            this.btnCloseHeader.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnCloseHeader.IconSize = 16;
            this.btnCloseHeader.Location = new Point(348, 6);
            this.btnCloseHeader.Name = "btnCloseHeader";
            this.btnCloseHeader.Size = new Size(26, 26);
            this.btnCloseHeader.TabIndex = 4;
            this.btnCloseHeader.UseVisualStyleBackColor = true;

            // 
            // flpTasks
            // 
            this.flpTasks.AutoScroll = true;
            this.flpTasks.BackColor = Color.FromArgb(243, 244, 246);
            this.flpTasks.Dock = DockStyle.Fill;
            this.flpTasks.FlowDirection = FlowDirection.TopDown;
            this.flpTasks.Location = new Point(0, HeaderHeight);
            this.flpTasks.Name = "flpTasks";
            this.flpTasks.Padding = new Padding(6);
            this.flpTasks.Size = new Size(380, 10);
            this.flpTasks.TabIndex = 1;
            this.flpTasks.WrapContents = false;

            // 
            // FloatingExportProgressForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(243, 244, 246);
            this.ClientSize = new Size(380, 48);
            this.Controls.Add(this.flpTasks);
            this.Controls.Add(this.pnlHeader);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FloatingExportProgressForm";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iconExcel)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
