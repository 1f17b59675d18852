/*
 * A WinForms drop zone that lets the user pick one Excel file, either through an open-file dialog
 * (by clicking the control, its icon or labels, or the link) or by dragging files onto it. Both
 * routes end in SelectFile, which checks the extension and MaxFileSizeBytes, stores the path
 * through SelectedFile, lays out the contents again and raises FileSelected. SelectedFile's setter
 * swaps the prompt text for the file name and hides the link. LayoutContent then centres the icon
 * and text block from measured text widths. It runs on layout, font, visibility and selection
 * changes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace PrineVo
{
    public class SydaraFileUpload : UserControl
    {
        private readonly PictureBox icon;
        private readonly Label prompt;
        private readonly LinkLabel chooseFile;
        private readonly Label support;
        private string selectedFile;
        /// <summary>
        /// Set while LayoutContent runs. Moving and resizing the children can raise OnLayout, which
        /// calls LayoutContent again, so the nested call returns at once.
        /// </summary>
        private bool arrangingContent;
        /// <summary>
        /// False until every child exists. Setting Height or Padding in the constructor can raise
        /// layout before the child fields are assigned, and LayoutContent returns early in that
        /// window.
        /// </summary>
        private bool constructed;

        public event EventHandler FileSelected;

        [System.ComponentModel.DefaultValue("Excel files (*.xlsx;*.xls)|*.xlsx;*.xls")]
        public string Filter { get; set; } = "Excel files (*.xlsx;*.xls)|*.xlsx;*.xls";

        /// <summary>
        /// 10 * 1024 * 1024 = 10485760 bytes, matching the DefaultValue attribute so the designer
        /// treats the initial value as the default.
        /// </summary>
        [System.ComponentModel.DefaultValue(10485760L)]
        public long MaxFileSizeBytes { get; set; } = 10 * 1024 * 1024;

        [System.ComponentModel.Browsable(false)]
        public string SelectedFile
        {
            get => selectedFile;
            // Private, so only SelectFile changes it. It updates the text and link visibility but
            // not positions, so LayoutContent has to run afterwards.
            private set
            {
                selectedFile = value;
                var hasFile = !string.IsNullOrEmpty(value);
                prompt.Text = hasFile ? System.IO.Path.GetFileName(value) : "Kéo thả file vào đây hoặc";
                chooseFile.Visible = !hasFile;
            }
        }

        public SydaraFileUpload()
        {
            DoubleBuffered = true;
            AllowDrop = true;
            BackColor = System.Drawing.Color.FromArgb(250, 251, 253);
            MinimumSize = new System.Drawing.Size(360, 86);
            Height = 96;
            Padding = new Padding(16);

            icon = new PictureBox
            {
                Size = new System.Drawing.Size(48, 48),
                SizeMode = PictureBoxSizeMode.CenterImage,
                Image = IconChar.CloudArrowUp
                    .ToBitmap(System.Drawing.Color.FromArgb(24, 119, 242), 42)
            };
            prompt = new Label
            {
                AutoSize = false,
                AutoEllipsis = true,
                Font = new System.Drawing.Font("Segoe UI", 10F),
                ForeColor = System.Drawing.Color.FromArgb(55, 65, 81),
                Text = "Kéo thả file vào đây hoặc"
            };
            chooseFile = new LinkLabel
            {
                AutoSize = true,
                Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Underline),
                LinkColor = System.Drawing.Color.FromArgb(24, 119, 242),
                Text = "chọn file"
            };
            support = new Label
            {
                AutoSize = false,
                Font = new System.Drawing.Font("Segoe UI", 9F),
                ForeColor = System.Drawing.Color.FromArgb(148, 163, 184),
                TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                Text = "Hỗ trợ: xls, xlsx (Tối đa 10MB/file)"
            };

            Controls.Add(icon);
            Controls.Add(prompt);
            Controls.Add(chooseFile);
            Controls.Add(support);

            chooseFile.LinkClicked += (s, e) => Browse();
            Click += (s, e) => Browse();
            icon.Click += (s, e) => Browse();
            prompt.Click += (s, e) => Browse();
            support.Click += (s, e) => Browse();
            // Registered after the children are added, so drags over any child reach the same
            // handlers.
            RegisterDropEvents(this);
            constructed = true;
            // Performs the first real layout, since any pass raised earlier in the constructor
            // returned before constructed was set.
            LayoutContent();
        }

        private void LayoutContent()
        {
            if (!constructed || arrangingContent || ClientSize.Width <= 0
                || icon == null || prompt == null || chooseFile == null || support == null)
                return;

            arrangingContent = true;

            // Width left for text after padding, icon and the 20-pixel gap, never below 180. For
            // example, a width of 400 with 16 padding per side and a 48-pixel icon gives 400 - 32
            // - 48 - 20 = 300.
            var availableWidth = Math.Max(180, ClientSize.Width - Padding.Horizontal - icon.Width - 20);
            var desiredPromptWidth = System.Windows.Forms.TextRenderer
                .MeasureText(prompt.Text, prompt.Font).Width;
            var linkWidth = chooseFile.Visible ? chooseFile.PreferredWidth + 8 : 0;
            // The prompt keeps its measured width unless that leaves no room for the link, and it
            // never goes below 80; AutoEllipsis trims what does not fit. Continuing the example,
            // with text 170 wide and a link of 60 + 8: min(170, max(80, 300 - 68)) = 170.
            var promptWidth = Math.Min(desiredPromptWidth, Math.Max(80, availableWidth - linkWidth));
            var promptLineWidth = promptWidth + linkWidth;
            var supportWidth = System.Windows.Forms.TextRenderer
                .MeasureText(support.Text, support.Font).Width;
            // The text block is as wide as the wider of the prompt line and the support text,
            // capped at the available width. With a support width of 230: min(300, max(238, 230))
            // = 238.
            var contentWidth = Math.Min(availableWidth, Math.Max(promptLineWidth, supportWidth));
            var groupWidth = icon.Width + 20 + contentWidth;
            // Centres icon plus text horizontally and the icon vertically, without going inside
            // the padding. For example, (400 - (48 + 20 + 238)) / 2 = 47, which is above 16, so
            // left = 47.
            var left = Math.Max(Padding.Left, (ClientSize.Width - groupWidth) / 2);
            var top = Math.Max(Padding.Top, (ClientSize.Height - icon.Height) / 2);

            SuspendLayout();
            icon.Location = new System.Drawing.Point(left, top);
            // With the link showing, the prompt is right-aligned so its text ends next to the
            // link. Once a file is chosen, the file name spans the whole text block and is centred
            // like the support line.
            prompt.Size = new System.Drawing.Size(chooseFile.Visible ? promptWidth : contentWidth, 22);
            prompt.TextAlign = chooseFile.Visible
                ? System.Drawing.ContentAlignment.MiddleRight
                : System.Drawing.ContentAlignment.MiddleCenter;
            prompt.Location = new System.Drawing.Point(icon.Right + 20, top + 2);
            if (chooseFile.Visible)
                chooseFile.Location = new System.Drawing.Point(prompt.Left + promptWidth + 8, top + 2);
            support.Size = new System.Drawing.Size(contentWidth, 20);
            support.Location = new System.Drawing.Point(icon.Right + 20, top + 27);
            // ResumeLayout(false) keeps the new positions without forcing an immediate layout pass
            // back into LayoutContent.
            ResumeLayout(false);
            arrangingContent = false;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            LayoutContent();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            LayoutContent();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                // With a handle, BeginInvoke defers the layout until the visibility change has
                // finished. Without a handle BeginInvoke cannot be used, so the layout runs
                // directly.
                if (IsHandleCreated)
                    BeginInvoke(new Action(LayoutContent));
                else
                    LayoutContent();
            }
        }

        private void Browse()
        {
            using (var dlg = new OpenFileDialog
            {
                Filter = Filter,
                FilterIndex = 1
            })
            {
                // The dialog is owned by the containing form. A file chosen here goes through the
                // same checks as a dropped one.
                if (dlg.ShowDialog(FindForm()) == DialogResult.OK)
                    SelectFile(dlg.FileName);
            }
        }

        private void RegisterDropEvents(Control control)
        {
            control.AllowDrop = true;
            control.DragEnter += OnDragEnter;
            control.DragLeave += OnDragLeave;
            control.DragDrop += OnDragDrop;
            // Recurses through all descendants, because a drop over a child control is delivered
            // to that child rather than to this control. Only children present at the time of the
            // call are covered.
            foreach (Control child in control.Controls)
                RegisterDropEvents(child);
        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {
            // Only file-drop data gets the Copy effect and the highlight colour; other data keeps
            // the default effect, so the drop is refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
                BackColor = System.Drawing.Color.FromArgb(239, 246, 255);
                Invalidate();
            }
        }

        private void OnDragLeave(object sender, EventArgs e)
        {
            BackColor = System.Drawing.Color.FromArgb(250, 251, 253);
            Invalidate();
        }

        private void OnDragDrop(object sender, DragEventArgs e)
        {
            BackColor = System.Drawing.Color.FromArgb(250, 251, 253);
            // When several files are dropped, only the first is taken.
            var files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (files != null && files.Length > 0)
                SelectFile(files[0]);
        }

        private void SelectFile(string file)
        {
            var ext = System.IO.Path.GetExtension(file);
            if (!ext.Equals(".xls", StringComparison.OrdinalIgnoreCase)
                && !ext.Equals(".xlsx", StringComparison.OrdinalIgnoreCase))
            {
                MessageBox.Show(FindForm(), "Chỉ hỗ trợ file Excel (.xls, .xlsx).", "Chọn file",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // A file of exactly MaxFileSizeBytes passes; only larger files are refused.
            if (new FileInfo(file).Length > MaxFileSizeBytes)
            {
                MessageBox.Show(FindForm(), "Kích thước file vượt quá giới hạn 10MB.", "Chọn file",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The path is stored and the layout redone before FileSelected fires, so handlers
            // already see the new SelectedFile.
            SelectedFile = file;
            LayoutContent();
            FileSelected?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(203, 213, 225), 1))
            {
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                var rect = ClientRectangle;
                // DrawRectangle covers width + 1 by height + 1 pixels, so shrinking by one keeps
                // the right and bottom dashes inside the client area.
                rect.Width -= 1;
                rect.Height -= 1;
                e.Graphics.DrawRectangle(pen, rect);
            }
        }
    }
}
