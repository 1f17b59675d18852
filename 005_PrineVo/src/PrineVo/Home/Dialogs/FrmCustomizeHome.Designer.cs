using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Home.Dialogs
{
    partial class FrmCustomizeHome
    {
        private System.ComponentModel.IContainer components = null;
        private TabControl tabControl;
        private TabPage tabBookmarks;
        private TabPage tabWidgets;
        private Panel pnlWidgetToolbar;
        private Label lblWidgetHint;
        private Button btnSelectAllWidgets;
        private Button btnDeselectAllWidgets;
        private FlowLayoutPanel flpWidgets;
        private Button btnRestore;
        private Button btnSave;
        private Button btnCancel;
        private Panel pnlBottom;
        private FlowLayoutPanel pnlButtonsRight;
        private PrineVo.Home.Controls.UcModuleMenuSelector bookmarkSelector;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tabControl = new TabControl();
            this.tabBookmarks = new TabPage();
            this.bookmarkSelector = new PrineVo.Home.Controls.UcModuleMenuSelector();
            this.tabWidgets = new TabPage();
            this.flpWidgets = new FlowLayoutPanel();
            this.pnlWidgetToolbar = new Panel();
            this.btnDeselectAllWidgets = new Button();
            this.btnSelectAllWidgets = new Button();
            this.lblWidgetHint = new Label();
            this.pnlBottom = new Panel();
            this.pnlButtonsRight = new FlowLayoutPanel();
            this.btnSave = new Button();
            this.btnCancel = new Button();
            this.btnRestore = new Button();

            this.tabControl.SuspendLayout();
            this.tabBookmarks.SuspendLayout();
            this.tabWidgets.SuspendLayout();
            this.pnlWidgetToolbar.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.pnlButtonsRight.SuspendLayout();
            this.SuspendLayout();

            // tabControl
            this.tabControl.Controls.Add(this.tabBookmarks);
            this.tabControl.Controls.Add(this.tabWidgets);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Location = new Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.Padding = new Point(16, 8);
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(1064, 627);
            this.tabControl.TabIndex = 0;

            // tabBookmarks
            this.tabBookmarks.BackColor = Color.White;
            this.tabBookmarks.Controls.Add(this.bookmarkSelector);
            this.tabBookmarks.Location = new Point(4, 36);
            this.tabBookmarks.Name = "tabBookmarks";
            this.tabBookmarks.Size = new Size(1056, 587);
            this.tabBookmarks.TabIndex = 0;
            this.tabBookmarks.Text = "1. Thao tác nhanh";

            // bookmarkSelector
            this.bookmarkSelector.BackColor = Color.White;
            this.bookmarkSelector.Dock = DockStyle.Fill;
            this.bookmarkSelector.Font = new Font("Segoe UI", 9.5F);
            this.bookmarkSelector.Location = new Point(0, 0);
            this.bookmarkSelector.Name = "bookmarkSelector";
            this.bookmarkSelector.Size = new Size(1056, 587);
            this.bookmarkSelector.TabIndex = 0;

            // tabWidgets
            this.tabWidgets.BackColor = Color.FromArgb(245, 248, 253);
            this.tabWidgets.Controls.Add(this.flpWidgets);
            this.tabWidgets.Controls.Add(this.pnlWidgetToolbar);
            this.tabWidgets.Location = new Point(4, 36);
            this.tabWidgets.Name = "tabWidgets";
            this.tabWidgets.Size = new Size(1056, 587);
            this.tabWidgets.TabIndex = 1;
            this.tabWidgets.Text = "2. Hiển thị (Widgets)";

            // flpWidgets
            this.flpWidgets.AutoScroll = true;
            this.flpWidgets.BackColor = Color.FromArgb(245, 248, 253);
            this.flpWidgets.Dock = DockStyle.Fill;
            this.flpWidgets.Location = new Point(0, 52);
            this.flpWidgets.Name = "flpWidgets";
            this.flpWidgets.Padding = new Padding(16, 14, 16, 16);
            this.flpWidgets.Size = new Size(1056, 535);
            this.flpWidgets.TabIndex = 0;

            // pnlWidgetToolbar
            this.pnlWidgetToolbar.BackColor = Color.White;
            this.pnlWidgetToolbar.Controls.Add(this.btnDeselectAllWidgets);
            this.pnlWidgetToolbar.Controls.Add(this.btnSelectAllWidgets);
            this.pnlWidgetToolbar.Controls.Add(this.lblWidgetHint);
            this.pnlWidgetToolbar.Dock = DockStyle.Top;
            this.pnlWidgetToolbar.Location = new Point(0, 0);
            this.pnlWidgetToolbar.Name = "pnlWidgetToolbar";
            this.pnlWidgetToolbar.Padding = new Padding(16, 10, 16, 10);
            this.pnlWidgetToolbar.Size = new Size(1056, 52);
            this.pnlWidgetToolbar.TabIndex = 1;

            // btnDeselectAllWidgets
            this.btnDeselectAllWidgets.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            this.btnDeselectAllWidgets.BackColor = Color.White;
            this.btnDeselectAllWidgets.Cursor = Cursors.Hand;
            this.btnDeselectAllWidgets.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            this.btnDeselectAllWidgets.FlatStyle = FlatStyle.Flat;
            this.btnDeselectAllWidgets.Font = new Font("Segoe UI", 9F);
            this.btnDeselectAllWidgets.ForeColor = Color.FromArgb(51, 65, 85);
            this.btnDeselectAllWidgets.Location = new Point(944, 10);
            this.btnDeselectAllWidgets.Name = "btnDeselectAllWidgets";
            this.btnDeselectAllWidgets.Size = new Size(96, 30);
            this.btnDeselectAllWidgets.TabIndex = 0;
            this.btnDeselectAllWidgets.Text = "Bỏ chọn tất cả";
            this.btnDeselectAllWidgets.UseVisualStyleBackColor = false;
            this.btnDeselectAllWidgets.Click += new EventHandler(this.BtnDeselectAllWidgets_Click);

            // btnSelectAllWidgets
            this.btnSelectAllWidgets.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            this.btnSelectAllWidgets.BackColor = Color.White;
            this.btnSelectAllWidgets.Cursor = Cursors.Hand;
            this.btnSelectAllWidgets.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            this.btnSelectAllWidgets.FlatStyle = FlatStyle.Flat;
            this.btnSelectAllWidgets.Font = new Font("Segoe UI", 9F);
            this.btnSelectAllWidgets.ForeColor = Color.FromArgb(51, 65, 85);
            this.btnSelectAllWidgets.Location = new Point(848, 10);
            this.btnSelectAllWidgets.Name = "btnSelectAllWidgets";
            this.btnSelectAllWidgets.Size = new Size(90, 30);
            this.btnSelectAllWidgets.TabIndex = 1;
            this.btnSelectAllWidgets.Text = "Chọn tất cả";
            this.btnSelectAllWidgets.UseVisualStyleBackColor = false;
            this.btnSelectAllWidgets.Click += new EventHandler(this.BtnSelectAllWidgets_Click);

            // lblWidgetHint
            this.lblWidgetHint.AutoSize = true;
            this.lblWidgetHint.Font = new Font("Segoe UI Semibold", 9.5F);
            this.lblWidgetHint.ForeColor = Color.FromArgb(51, 65, 85);
            this.lblWidgetHint.Location = new Point(14, 16);
            this.lblWidgetHint.Name = "lblWidgetHint";
            this.lblWidgetHint.Size = new Size(453, 17);
            this.lblWidgetHint.TabIndex = 2;
            this.lblWidgetHint.Text = "Chọn các mẫu / biểu đồ hiển thị trên Trang chủ (bấm vào thẻ để bật/tắt):";

            // pnlBottom
            this.pnlBottom.BackColor = Color.FromArgb(248, 250, 252);
            this.pnlBottom.Controls.Add(this.pnlButtonsRight);
            this.pnlBottom.Controls.Add(this.btnRestore);
            this.pnlBottom.Dock = DockStyle.Bottom;
            this.pnlBottom.Location = new Point(0, 627);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Padding = new Padding(16, 10, 16, 10);
            this.pnlBottom.Size = new Size(1064, 54);
            this.pnlBottom.TabIndex = 1;

            // pnlButtonsRight
            this.pnlButtonsRight.Controls.Add(this.btnSave);
            this.pnlButtonsRight.Controls.Add(this.btnCancel);
            this.pnlButtonsRight.Dock = DockStyle.Right;
            this.pnlButtonsRight.FlowDirection = FlowDirection.RightToLeft;
            this.pnlButtonsRight.Location = new Point(808, 10);
            this.pnlButtonsRight.Margin = new Padding(0);
            this.pnlButtonsRight.Name = "pnlButtonsRight";
            this.pnlButtonsRight.Size = new Size(240, 34);
            this.pnlButtonsRight.TabIndex = 0;

            // btnSave
            this.btnSave.BackColor = Color.FromArgb(15, 108, 189);
            this.btnSave.Cursor = Cursors.Hand;
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatStyle = FlatStyle.Flat;
            this.btnSave.Font = new Font("Segoe UI", 9.5F, FontStyle.Bold);
            this.btnSave.ForeColor = Color.White;
            this.btnSave.Location = new Point(107, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(130, 34);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Lưu thiết lập";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new EventHandler(this.OnSave);

            // btnCancel
            this.btnCancel.BackColor = Color.White;
            this.btnCancel.Cursor = Cursors.Hand;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new Font("Segoe UI", 9.5F);
            this.btnCancel.ForeColor = Color.FromArgb(71, 85, 105);
            this.btnCancel.Location = new Point(16, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(85, 34);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Hủy bỏ";
            this.btnCancel.UseVisualStyleBackColor = false;

            // btnRestore
            this.btnRestore.BackColor = Color.White;
            this.btnRestore.Cursor = Cursors.Hand;
            this.btnRestore.Dock = DockStyle.Left;
            this.btnRestore.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            this.btnRestore.FlatStyle = FlatStyle.Flat;
            this.btnRestore.Font = new Font("Segoe UI", 9.5F);
            this.btnRestore.ForeColor = Color.FromArgb(71, 85, 105);
            this.btnRestore.Location = new Point(16, 10);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new Size(155, 34);
            this.btnRestore.TabIndex = 1;
            this.btnRestore.Text = "Khôi phục mặc định";
            this.btnRestore.UseVisualStyleBackColor = false;
            this.btnRestore.Click += new EventHandler(this.OnRestoreDefault);

            // FrmCustomizeHome
            this.BackColor = Color.White;
            this.ClientSize = new Size(1064, 681);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.pnlBottom);
            this.Font = new Font("Segoe UI", 9.5F);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(860, 580);
            this.Name = "FrmCustomizeHome";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Tùy biến Trang chủ";

            this.tabControl.ResumeLayout(false);
            this.tabBookmarks.ResumeLayout(false);
            this.tabWidgets.ResumeLayout(false);
            this.pnlWidgetToolbar.ResumeLayout(false);
            this.pnlWidgetToolbar.PerformLayout();
            this.pnlBottom.ResumeLayout(false);
            this.pnlButtonsRight.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
