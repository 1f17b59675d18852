/*
 * Lets the user pick how many rows to show per page. The caller passes the current size and,
 * optionally, the total row count, shows the dialog modally, and reads SelectedPageSize after an
 * OK result. The numeric box, the optional All button and six preset buttons all write to the same
 * NumericUpDown. Every value change or key release re-runs the preset highlight, so the button
 * matching the current value is drawn bold.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace PrineVo.Forms
{
    /// <summary>
    /// Dialog lựa chọn số bản ghi hiển thị trên mỗi trang (Skin mới).
    /// </summary>
    public class CustomPageSizeDialog : Form
    {
        private NumericUpDown numPageSize;
        /// <summary>
        /// Changes only when Apply is clicked, clamped to 1..the larger of 50000 and the total.
        /// Otherwise it keeps the constructor value.
        /// </summary>
        public int SelectedPageSize { get; private set; }
        private readonly int totalRows;

        public CustomPageSizeDialog() : this(200, 0)
        {
        }

        public CustomPageSizeDialog(int currentSize) : this(currentSize, 0)
        {
        }

        public CustomPageSizeDialog(int currentSize, int totalRows)
        {
            // A non-positive current size falls back to 200, so the numeric box always starts
            // inside its 1..maximum range.
            SelectedPageSize = currentSize > 0 ? currentSize : 200;
            this.totalRows = totalRows;
            this.InitializeComponent();
        }

        private readonly List<Button> presetButtons = new List<Button>();

        private void InitializeComponent()
        {
            this.Text = I18n.Paging.Title;
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(390, 275);
            this.BackColor = Color.White;
            this.AutoScaleMode = AutoScaleMode.None;

            // Header
            Panel pnlHeader = new Panel
            {
                Dock = DockStyle.Top,
                Height = 60,
                BackColor = Color.FromArgb(248, 250, 252)
            };

            pnlHeader.Paint += (s, e) =>
            {
                using (Pen borderPen = new Pen(Color.FromArgb(226, 232, 240), 1))
                {
                    e.Graphics.DrawLine(borderPen, 0, pnlHeader.Height - 1, pnlHeader.Width, pnlHeader.Height - 1);
                }
            };

            IconPictureBox iconHeader = new IconPictureBox
            {
                IconChar = IconChar.Sliders,
                IconSize = 24,
                IconColor = Color.FromArgb(15, 108, 189),
                Size = new Size(26, 26),
                Location = new Point(16, 17),
                BackColor = Color.Transparent
            };

            Label lblTitle = new Label
            {
                Text = I18n.Paging.Title,
                Font = new Font("Segoe UI", 10.5F, FontStyle.Bold),
                ForeColor = Color.FromArgb(30, 41, 59),
                Location = new Point(50, 11),
                AutoSize = true,
                BackColor = Color.Transparent
            };

            Label lblSub = new Label
            {
                Text = I18n.Paging.Subtitle,
                Font = new Font("Segoe UI", 8.25F, FontStyle.Regular),
                ForeColor = Color.FromArgb(100, 116, 139),
                Location = new Point(50, 33),
                AutoSize = true,
                BackColor = Color.Transparent
            };

            pnlHeader.Controls.Add(iconHeader);
            pnlHeader.Controls.Add(lblTitle);
            pnlHeader.Controls.Add(lblSub);

            // Footer action buttons
            Panel pnlFooter = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 52,
                BackColor = Color.FromArgb(248, 250, 252)
            };

            pnlFooter.Paint += (s, e) =>
            {
                using (Pen borderPen = new Pen(Color.FromArgb(226, 232, 240), 1))
                {
                    e.Graphics.DrawLine(borderPen, 0, 0, pnlFooter.Width, 0);
                }
            };

            IconButton btnOk = new IconButton
            {
                Text = " " + I18n.Paging.Apply,
                IconChar = IconChar.Check,
                IconSize = 14,
                IconColor = Color.White,
                ForeColor = Color.White,
                BackColor = Color.FromArgb(15, 108, 189),
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 8.5F, FontStyle.Bold),
                Size = new Size(95, 32),
                Location = new Point(this.ClientSize.Width - 16 - 95, 10),
                Cursor = Cursors.Hand,
                DialogResult = DialogResult.OK
            };
            btnOk.FlatAppearance.BorderSize = 0;
            btnOk.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 90, 160);

            IconButton btnCancel = new IconButton
            {
                Text = " " + I18n.Paging.Cancel,
                IconChar = IconChar.Close,
                IconSize = 14,
                IconColor = Color.FromArgb(100, 116, 139),
                ForeColor = Color.FromArgb(71, 85, 105),
                BackColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 8.5F, FontStyle.Regular),
                Size = new Size(95, 32),
                Location = new Point(btnOk.Left - 8 - 95, 10),
                Cursor = Cursors.Hand,
                DialogResult = DialogResult.Cancel
            };
            btnCancel.FlatAppearance.BorderSize = 1;
            btnCancel.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(241, 245, 249);

            btnOk.Click += (s, e) =>
            {
                SelectedPageSize = (int)Math.Max(1, Math.Min(numPageSize.Maximum, numPageSize.Value));
            };

            pnlFooter.Controls.Add(btnOk);
            pnlFooter.Controls.Add(btnCancel);

            // Main Content
            Panel pnlContent = new Panel
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(16, 12, 16, 10),
                BackColor = Color.White
            };

            Label lblPrompt = new Label
            {
                Text = I18n.Paging.Prompt,
                Font = new Font("Segoe UI", 9F, FontStyle.Regular),
                ForeColor = Color.FromArgb(51, 65, 85),
                Location = new Point(16, 12),
                AutoSize = true
            };

            int maxSelectable = Math.Max(50000, this.totalRows);
            numPageSize = new NumericUpDown
            {
                Minimum = 1,
                Maximum = maxSelectable,
                Value = Math.Max(1, Math.Min(maxSelectable, this.SelectedPageSize)),
                Increment = 50,
                ThousandsSeparator = true,
                TextAlign = HorizontalAlignment.Center,
                Font = new Font("Segoe UI", 12F, FontStyle.Bold),
                Location = new Point(16, 33),
                Size = new Size(140, 29)
            };

            // Thêm nút All
            if (this.totalRows > 0)
            {
                Button btnAll = new Button
                {
                    Text = $"{I18n.Paging.All} ({this.totalRows:N0})",
                    Location = new Point(numPageSize.Right + 8, numPageSize.Top),
                    Size = new Size(130, numPageSize.Height),
                    FlatStyle = FlatStyle.Flat,
                    Cursor = Cursors.Hand,
                    Font = new Font("Segoe UI", 8.5F, FontStyle.Regular),
                    BackColor = Color.FromArgb(248, 250, 252),
                    ForeColor = Color.FromArgb(15, 108, 189)
                };
                btnAll.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
                btnAll.Click += (s, e) => {
                    numPageSize.Value = Math.Min(numPageSize.Maximum, this.totalRows);
                };
                pnlContent.Controls.Add(btnAll);
            }

            Label lblPresets = new Label
            {
                Text = I18n.Paging.Presets,
                Font = new Font("Segoe UI", 8.25F, FontStyle.Regular),
                ForeColor = Color.FromArgb(100, 116, 139),
                Location = new Point(16, 72),
                AutoSize = true
            };

            // Preset Buttons (Using FlowLayoutPanel to avoid overlapping and layout issues)
            FlowLayoutPanel presetPanel = new FlowLayoutPanel
            {
                Location = new Point(16, 91),
                Size = new Size(358, 30),
                Margin = new Padding(0),
                Padding = new Padding(0),
                WrapContents = false,
                AutoScroll = false
            };

            int[] quickPresets = new int[] { 100, 200, 500, 1000, 2000, 5000 };
            foreach (int preset in quickPresets)
            {
                Button btnPreset = new Button
                {
                    Text = preset >= 1000 ? (preset / 1000) + "K" : preset.ToString(),
                    Tag = preset,
                    Size = new Size(52, 26),
                    Margin = new Padding(0, 0, 6, 0),
                    FlatStyle = FlatStyle.Flat,
                    Cursor = Cursors.Hand,
                    Font = new Font("Segoe UI", 8F, FontStyle.Regular)
                };
                btnPreset.FlatAppearance.BorderSize = 1;
                int targetPreset = preset;
                btnPreset.Click += (s, e) =>
                {
                    numPageSize.Value = targetPreset;
                };
                presetButtons.Add(btnPreset);
                presetPanel.Controls.Add(btnPreset);
            }

            Label lblHint = new Label
            {
                Text = I18n.Paging.Hint,
                Font = new Font("Segoe UI", 8F, FontStyle.Regular),
                ForeColor = Color.FromArgb(120, 130, 145),
                Location = new Point(16, 127),
                AutoSize = true
            };

            pnlContent.Controls.Add(lblPrompt);
            pnlContent.Controls.Add(numPageSize);
            pnlContent.Controls.Add(lblPresets);
            pnlContent.Controls.Add(presetPanel);
            pnlContent.Controls.Add(lblHint);

            this.Controls.Add(pnlContent);
            this.Controls.Add(pnlFooter);
            this.Controls.Add(pnlHeader);

            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;

            numPageSize.ValueChanged += (s, e) => UpdatePresetButtonHighlight();
            numPageSize.KeyUp += (s, e) => UpdatePresetButtonHighlight();

            UpdatePresetButtonHighlight();

            this.Shown += (s, e) =>
            {
                this.numPageSize.Focus();
                this.numPageSize.Select(0, this.numPageSize.Text.Length);
            };
        }

        private void UpdatePresetButtonHighlight()
        {
            int currentValue = (int)this.numPageSize.Value;
            foreach (Button presetBtn in presetButtons)
            {
                // A button without an int Tag counts as 0, which never matches because the box
                // minimum is 1.
                int presetValue = (presetBtn.Tag is int) ? (int)presetBtn.Tag : 0;
                bool isActive = (presetValue == currentValue);
                if (isActive)
                {
                    presetBtn.BackColor = Color.FromArgb(224, 242, 254);
                    presetBtn.FlatAppearance.BorderColor = Color.FromArgb(14, 165, 233);
                    presetBtn.ForeColor = Color.FromArgb(15, 108, 189);
                    presetBtn.Font = new Font("Segoe UI", 8F, FontStyle.Bold);
                }
                else
                {
                    presetBtn.BackColor = Color.FromArgb(248, 250, 252);
                    presetBtn.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
                    presetBtn.ForeColor = Color.FromArgb(51, 65, 85);
                    presetBtn.Font = new Font("Segoe UI", 8F, FontStyle.Regular);
                }
            }
        }

    }
}
