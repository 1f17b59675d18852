/*
 * Provides a WinForms control for attaching files to a record named by ID1 and Kind. Files come
 * from an open-file dialog or from drag and drop, are checked for extension and size, passed to
 * AttachmentFactory.Add, and listed as rows under a four-column header. The attachments list is
 * the only in-memory state, and every method that changes it ends by calling RenderRows, which
 * rebuilds the row controls. ID1 must be set, through LoadData or directly, before files can be
 * added. Positions are computed in code by UpdateSectionLayout on construction, on resize and when
 * the title is toggled, and subscribers learn of changes through AttachmentAdded and
 * AttachmentDeleted.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace PrineVo.Controls.Attachment
{
    /// <summary>
    /// Makes AttachmentAdded the event the WinForms designer wires up when the control is
    /// double-clicked.
    /// </summary>
    [DefaultEvent("AttachmentAdded")]
    public class UploadFile : UserControl
    {
        /// <summary>
        /// 10 MiB, which is 10,485,760 bytes. AddFiles rejects only files strictly larger than
        /// MaximumFileSize, so a file of exactly this size is accepted.
        /// </summary>
        private const long DefaultMaximumFileSize = 10L * 1024L * 1024L;
        /// <summary>
        /// Also used as the minimum height of the list panel in UpdateSectionLayout and as the
        /// height of each row's delete button.
        /// </summary>
        private const int TitleHeight = 40;
        /// <summary>
        /// With the title shown, the list starts at 40 + 88 + 8 = 136 pixels from the top. With it
        /// hidden, the list starts at 96.
        /// </summary>
        private const int DropZoneHeight = 88;
        private const int HeaderHeight = 34;
        private const int SectionGap = 8;

        private readonly Label lblTitle;
        private readonly IconButton btnChooseFile;
        private readonly System.Windows.Forms.Panel pnlDropZone;
        private readonly IconPictureBox picUpload;
        private readonly Label lblDropText;
        private readonly LinkLabel lnkChooseFile;
        private readonly Label lblSupport;
        private readonly System.Windows.Forms.Panel pnlList;
        private readonly TableLayoutPanel tblHeader;
        private readonly System.Windows.Forms.Panel pnlRows;
        private readonly Label lblEmptyIcon;
        private readonly Label lblEmptyText;
        private readonly Color borderColor = Color.FromArgb(218, 223, 232);
        private readonly Color headerColor = Color.FromArgb(77, 88, 108);
        private readonly Color mutedColor = Color.FromArgb(143, 153, 171);
        private readonly Color primaryColor = Color.FromArgb(20, 123, 242);
        /// <summary>
        /// Backing store for the rows. Its order is the order in which RenderRows stacks them.
        /// </summary>
        private readonly System.Collections.Generic.List<AttachmentInfo> attachments =
            new System.Collections.Generic.List<AttachmentInfo>();

        /// <summary>
        /// Limit in bytes, compared with FileInfo.Length in AddFiles.
        /// </summary>
        [Category("Attachment")]
        [DefaultValue(DefaultMaximumFileSize)]
        public long MaximumFileSize { get; set; } = DefaultMaximumFileSize;

        /// <summary>
        /// Parsed by GetAllowedExtensions. Commas, semicolons and spaces all separate entries, and
        /// leading dots and case are ignored, so ".PNG; jpg" allows png and jpg.
        /// </summary>
        [Category("Attachment")]
        [DefaultValue("png,jpg,pdf,docx,xlsx")]
        public string AllowedExtensions { get; set; } = "png,jpg,pdf,docx,xlsx";

        /// <summary>
        /// Child controls get provisional positions from the initial 900x280 size.
        /// UpdateSectionLayout, called at the end, replaces them with bounds based on the real
        /// client size.
        /// </summary>
        public UploadFile()
        {
            Font = new Font("Segoe UI", 9F);
            BackColor = Color.White;
            MinimumSize = new Size(520, 190);
            Size = new Size(900, 280);
            // Drops are accepted on the control itself as well as on the drop zone, and both
            // routes reach UploadFile_DragDrop.
            AllowDrop = true;

            lblTitle = CreateLabel("Tệp đính kèm", 10F, FontStyle.Bold, Color.FromArgb(42, 51, 68));
            lblTitle.Location = new Point(0, 5);
            lblTitle.AutoSize = true;

            btnChooseFile = new IconButton
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                BackColor = Color.White,
                Cursor = Cursors.Hand,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9F, FontStyle.Regular),
                ForeColor = Color.FromArgb(60, 71, 91),
                IconChar = IconChar.Paperclip,
                IconColor = Color.FromArgb(70, 84, 105),
                IconFont = IconFont.Auto,
                IconSize = 16,
                ImageAlign = ContentAlignment.MiddleLeft,
                Location = new Point(Width - 126, 0),
                Padding = new Padding(8, 0, 5, 0),
                Size = new Size(126, 38),
                Text = "  Chọn file",
                TextAlign = ContentAlignment.MiddleRight,
                UseVisualStyleBackColor = false
            };
            btnChooseFile.FlatAppearance.BorderColor = borderColor;
            // The header button, the drop zone and every child inside the drop zone lead to the
            // same dialog. A click on a child control is not delivered to its parent panel, so
            // each child is wired separately.
            btnChooseFile.Click += ChooseFile_Click;

            pnlDropZone = new System.Windows.Forms.Panel
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                AllowDrop = true,
                BackColor = Color.FromArgb(251, 252, 254),
                Cursor = Cursors.Hand,
                Location = new Point(0, TitleHeight),
                Size = new Size(Width, DropZoneHeight)
            };
            pnlDropZone.Paint += DropZone_Paint;
            pnlDropZone.Click += ChooseFile_Click;
            // The drop zone has its own drag handlers because the panel, not the parent control,
            // receives drag events over its area.
            pnlDropZone.DragEnter += UploadFile_DragEnter;
            pnlDropZone.DragDrop += UploadFile_DragDrop;

            picUpload = new IconPictureBox
            {
                BackColor = Color.Transparent,
                ForeColor = primaryColor,
                IconChar = IconChar.CloudArrowUp,
                IconColor = primaryColor,
                IconFont = IconFont.Auto,
                IconSize = 38,
                Location = new Point((Width / 2) - 205, 22),
                Size = new Size(44, 44),
                TabStop = false
            };
            picUpload.Click += ChooseFile_Click;

            lblDropText = CreateLabel("Kéo thả file vào đây hoặc", 9F, FontStyle.Regular,
                Color.FromArgb(42, 51, 68));
            lblDropText.AutoSize = true;
            lblDropText.Location = new Point((Width / 2) - 145, 20);
            lblDropText.Click += ChooseFile_Click;

            lnkChooseFile = new LinkLabel
            {
                ActiveLinkColor = primaryColor,
                AutoSize = true,
                BackColor = Color.Transparent,
                Font = new Font("Segoe UI", 9F),
                LinkColor = primaryColor,
                Location = new Point(lblDropText.Right + 4, 20),
                Text = "chọn file",
                VisitedLinkColor = primaryColor
            };
            // LinkClicked has a different event-args type, so it calls ChooseFiles directly
            // instead of going through ChooseFile_Click.
            lnkChooseFile.LinkClicked += (sender, e) => ChooseFiles();

            lblSupport = CreateLabel("Hỗ trợ: png, jpg, pdf, docx, xlsx (Tối đa 10MB/file)",
                8F, FontStyle.Regular, mutedColor);
            lblSupport.AutoSize = true;
            lblSupport.Location = new Point((Width / 2) - 145, 49);
            lblSupport.Click += ChooseFile_Click;

            pnlDropZone.Controls.Add(picUpload);
            pnlDropZone.Controls.Add(lblDropText);
            pnlDropZone.Controls.Add(lnkChooseFile);
            pnlDropZone.Controls.Add(lblSupport);

            pnlList = new System.Windows.Forms.Panel
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                BackColor = Color.White,
                Location = new Point(0, TitleHeight + DropZoneHeight + SectionGap),
                Size = new Size(Width, Height - TitleHeight - DropZoneHeight - SectionGap)
            };
            pnlList.Paint += ListPanel_Paint;

            tblHeader = new TableLayoutPanel
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                BackColor = Color.FromArgb(249, 250, 252),
                ColumnCount = 4,
                Location = new Point(1, 1),
                RowCount = 1,
                Size = new Size(pnlList.Width - 2, HeaderHeight)
            };
            // These percentages (35/20/28/17, totalling 100) are repeated in CreateFileRow so that
            // header and row columns line up. Change both places together.
            tblHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
            tblHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            tblHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 28F));
            tblHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 17F));
            AddHeader("Tên file", 0);
            AddHeader("Dung lượng", 1);
            AddHeader("Ngày tải lên", 2);
            AddHeader("Thao tác", 3);

            pnlRows = new System.Windows.Forms.Panel
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                AutoScroll = true,
                BackColor = Color.White,
                Location = new Point(1, HeaderHeight + 1),
                Size = new Size(pnlList.Width - 2, pnlList.Height - HeaderHeight - 2)
            };

            // The empty-state labels live inside pnlRows. RenderRows clears that panel and adds
            // them back each time.
            lblEmptyIcon = CreateLabel("▰", 27F, FontStyle.Regular, Color.FromArgb(202, 209, 220));
            lblEmptyIcon.Anchor = AnchorStyles.None;
            lblEmptyIcon.TextAlign = ContentAlignment.MiddleCenter;
            lblEmptyIcon.Size = new Size(60, 48);

            lblEmptyText = CreateLabel("Chưa có file đính kèm", 10F, FontStyle.Regular,
                Color.FromArgb(155, 165, 184));
            lblEmptyText.Anchor = AnchorStyles.None;
            lblEmptyText.AutoSize = true;

            pnlRows.Controls.Add(lblEmptyIcon);
            pnlRows.Controls.Add(lblEmptyText);
            pnlList.Controls.Add(tblHeader);
            pnlList.Controls.Add(pnlRows);

            Controls.Add(lblTitle);
            Controls.Add(btnChooseFile);
            Controls.Add(pnlDropZone);
            Controls.Add(pnlList);

            DragEnter += UploadFile_DragEnter;
            DragDrop += UploadFile_DragDrop;
            Resize += UploadFile_Resize;
            // Applies the real layout once all children exist. The showTitle field initializer has
            // already run, so the title offset is correct here.
            UpdateSectionLayout();
        }

        /// <summary>
        /// Raised once per file stored successfully by AddFiles. Rows loaded by LoadData do not
        /// raise it.
        /// </summary>
        public event EventHandler<AttachmentEventArgs> AttachmentAdded;
        public event EventHandler<AttachmentEventArgs> AttachmentDeleted;

        /// <summary>
        /// While this is null or empty, AddFiles refuses the whole batch and LoadData skips the
        /// fetch.
        /// </summary>
        [Category("Attachment")]
        [DefaultValue("")]
        public string ID1 { get; set; }

        /// <summary>
        /// Passed to AttachmentFactory as its enum name via ToString.
        /// </summary>
        [Category("Attachment")]
        [DefaultValue(AttachmentKind.All)]
        public AttachmentKind Kind { get; set; }

        /// <summary>
        /// Hiding the title removes both the title label and the choose-file button and moves the
        /// drop zone up by TitleHeight. The equality check skips the relayout when nothing changes.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(true)]
        public bool ShowTitle
        {
            get
            {
                return showTitle;
            }
            set
            {
                if (showTitle == value) return;
                showTitle = value;
                lblTitle.Visible = value;
                btnChooseFile.Visible = value;
                UpdateSectionLayout();
            }
        }
        private bool showTitle = true;

        [Browsable(false)]
        public System.Collections.Generic.IList<AttachmentInfo> Attachments
        {
            // A read-only wrapper over the live list, so callers see later changes but cannot add
            // or remove items. Changes go through LoadData, Clear or the UI.
            get { return attachments.AsReadOnly(); }
        }

        /// <summary>
        /// Replaces the current list with the rows AttachmentFactory.Fetch returns for id1 and
        /// kind, building one AttachmentInfo per DataRow. An empty id1 leaves the list empty
        /// without fetching, and the rows are redrawn in both cases.
        /// </summary>
        public void LoadData(string id1, AttachmentKind kind = AttachmentKind.All)
        {
            ID1 = id1;
            Kind = kind;
            attachments.Clear();

            if (!string.IsNullOrEmpty(ID1))
            {
                var table = AttachmentFactory.Fetch(ID1, Kind.ToString());
                foreach (DataRow row in table.Rows)
                {
                    attachments.Add(AttachmentInfo.Build(row));
                }
            }

            RenderRows();
        }

        /// <summary>
        /// Empties only the in-memory list and the display. ID1 and Kind stay as they are, and
        /// AttachmentFactory is not called.
        /// </summary>
        public void Clear()
        {
            attachments.Clear();
            RenderRows();
        }

        private static Label CreateLabel(string text, float size, FontStyle style, Color color)
        {
            return new Label
            {
                BackColor = Color.Transparent,
                Font = new Font("Segoe UI", size, style),
                ForeColor = color,
                Text = text
            };
        }

        /// <summary>
        /// Places a bold, left-padded label in the given column of the single header row.
        /// </summary>
        private void AddHeader(string text, int column)
        {
            var label = CreateLabel(text, 9F, FontStyle.Bold, headerColor);
            label.Dock = DockStyle.Fill;
            label.Padding = new Padding(16, 0, 0, 0);
            label.TextAlign = ContentAlignment.MiddleLeft;
            tblHeader.Controls.Add(label, column, 0);
        }

        private void ChooseFile_Click(object sender, EventArgs e)
        {
            ChooseFiles();
        }

        private void ChooseFiles()
        {
            // The using block disposes the dialog after it closes, whether or not files were
            // chosen.
            using (var dialog = new OpenFileDialog())
            {
                dialog.Filter = BuildFileFilter();
                dialog.Multiselect = true;
                // Passing this as the owner keeps the dialog modal to the form that contains the
                // control.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    AddFiles(dialog.FileNames);
                }
            }
        }

        /// <summary>
        /// With the default extensions the pattern is "*.png;*.jpg;*.pdf;*.docx;*.xlsx", used as
        /// both the display text and the filter. The extra all-files entry lets users pick any
        /// file, and AddFiles then rejects unsupported ones one by one.
        /// </summary>
        private string BuildFileFilter()
        {
            var extensions = string.Join(";", GetAllowedExtensions().Select(x => "*." + x));
            return "Tệp được hỗ trợ (" + extensions + ")|" + extensions + "|Tất cả tệp (*.*)|*.*";
        }

        /// <summary>
        /// Re-parsed on each call, so a change to AllowedExtensions takes effect at the next check.
        /// Entries are trimmed, stripped of a leading dot and lower-cased.
        /// </summary>
        private System.Collections.Generic.IEnumerable<string> GetAllowedExtensions()
        {
            return (AllowedExtensions ?? string.Empty)
                .Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Trim().TrimStart('.').ToLowerInvariant());
        }

        /// <summary>
        /// Each file is checked for extension, then for existence and size, then stored. A failure
        /// skips only that file, and the rows are redrawn once after the whole batch.
        /// </summary>
        private void AddFiles(System.Collections.Generic.IEnumerable<string> fileNames)
        {
            if (string.IsNullOrEmpty(ID1))
            {
                Views.Msg.Warning("Vui lòng lưu dữ liệu trước khi đính kèm file.", null);
                return;
            }

            foreach (var fileName in fileNames)
            {
                var file = new FileInfo(fileName);
                // "Report.PDF" becomes "pdf". A file with no extension gives an empty string,
                // which never matches because empty entries are removed when parsing.
                var extension = file.Extension.TrimStart('.').ToLowerInvariant();
                if (!GetAllowedExtensions().Contains(extension))
                {
                    Views.Msg.Warning("Định dạng file không được hỗ trợ: " + file.Name, null);
                    continue;
                }

                // A missing file is reported with the same size message as an oversized one.
                if (!file.Exists || file.Length > MaximumFileSize)
                {
                    Views.Msg.Warning("File vượt quá dung lượng tối đa 10MB: " + file.Name, null);
                    continue;
                }

                // The catch covers the store call, the list insert and the AttachmentAdded
                // handlers, so an exception thrown by a subscriber is also reported as an upload
                // failure.
                try
                {
                    var attachment = AttachmentFactory.Add(file.FullName, ID1, Kind.ToString());
                    attachments.Add(attachment);
                    OnAttachmentAdded(attachment);
                }
                catch (Exception ex)
                {
                    Views.Msg.Warning("Không thể tải file " + file.Name + ": " + ex.Message, null);
                }
            }

            RenderRows();
        }

        /// <summary>
        /// SuspendLayout and ResumeLayout batch the control changes. Rows are stacked every 46
        /// pixels, so the third attachment sits at top 92.
        /// </summary>
        private void RenderRows()
        {
            pnlRows.SuspendLayout();
            pnlRows.Controls.Clear();

            var top = 0;
            foreach (var attachment in attachments)
            {
                pnlRows.Controls.Add(CreateFileRow(attachment, top));
                top += 46;
            }

            // The placeholders are added back because Controls.Clear removed them. They show only
            // when the list is empty, and PositionEmptyState centres them in the current panel
            // size.
            pnlRows.Controls.Add(lblEmptyIcon);
            pnlRows.Controls.Add(lblEmptyText);
            lblEmptyIcon.Visible = attachments.Count == 0;
            lblEmptyText.Visible = attachments.Count == 0;
            PositionEmptyState();
            pnlRows.ResumeLayout();
        }

        /// <summary>
        /// Builds one row whose Tag holds its attachment and whose width is at least 100. The link
        /// and delete lambdas capture this row's attachment, so each acts only on its own item.
        /// </summary>
        private Control CreateFileRow(AttachmentInfo attachment, int top)
        {
            var row = new TableLayoutPanel
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                BackColor = Color.White,
                ColumnCount = 4,
                Location = new Point(0, top),
                RowCount = 1,
                Size = new Size(Math.Max(100, pnlRows.ClientSize.Width), 46),
                Tag = attachment
            };
            row.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
            row.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            row.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 28F));
            row.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 17F));
            row.Paint += (sender, e) =>
            {
                // Draws a one-pixel separator along the bottom edge of the row.
                e.Graphics.DrawLine(new Pen(Color.FromArgb(235, 238, 243)), 0, row.Height - 1,
                    row.Width, row.Height - 1);
            };

            var link = new LinkLabel
            {
                AutoEllipsis = true,
                Dock = DockStyle.Fill,
                LinkColor = Color.FromArgb(49, 66, 91),
                Padding = new Padding(16, 0, 4, 0),
                Text = attachment.FileName,
                TextAlign = ContentAlignment.MiddleLeft,
                VisitedLinkColor = Color.FromArgb(49, 66, 91)
            };
            link.LinkClicked += (sender, e) => OpenAttachment(attachment);
            row.Controls.Add(link, 0, 0);

            // attachment.Status is what is shown in the size column, formatted by FormatFileSize.
            row.Controls.Add(CreateCell(FormatFileSize(attachment.Status)), 1, 0);
            // DateTime.MinValue is treated as "no date" and shown as a blank cell.
            row.Controls.Add(CreateCell(attachment.CreatedDate == DateTime.MinValue
                    ? ""
                    : attachment.CreatedDate.ToString("dd/MM/yyyy HH:mm")), 2, 0);

            var delete = new IconButton
            {
                BackColor = Color.White,
                Cursor = Cursors.Hand,
                Dock = DockStyle.Left,
                FlatStyle = FlatStyle.Flat,
                IconChar = IconChar.TrashAlt,
                IconColor = Color.FromArgb(220, 74, 74),
                IconFont = IconFont.Auto,
                IconSize = 17,
                Size = new Size(42, TitleHeight),
                UseVisualStyleBackColor = false
            };
            delete.FlatAppearance.BorderSize = 0;
            delete.Click += (sender, e) => DeleteAttachment(attachment);
            row.Controls.Add(delete, 3, 0);

            return row;
        }

        private Label CreateCell(string text)
        {
            var label = CreateLabel(text, 9F, FontStyle.Regular, Color.FromArgb(92, 102, 120));
            label.Dock = DockStyle.Fill;
            label.Padding = new Padding(16, 0, 0, 0);
            label.TextAlign = ContentAlignment.MiddleLeft;
            return label;
        }

        /// <summary>
        /// Passes the path built by AttachmentFactory.BuildAbsolutePath to Process.Start. Any
        /// exception is turned into a warning naming the file.
        /// </summary>
        private void OpenAttachment(AttachmentInfo attachment)
        {
            try
            {
                System.Diagnostics.Process.Start(AttachmentFactory.BuildAbsolutePath(attachment));
            }
            catch (Exception ex)
            {
                Views.Msg.Warning("Không tìm thấy tập tin " + attachment.FileName + ": " + ex.Message, null);
            }
        }

        /// <summary>
        /// Continues only on a Yes answer. If either factory call throws, the exception propagates
        /// before the list changes and before AttachmentDeleted is raised.
        /// </summary>
        private void DeleteAttachment(AttachmentInfo attachment)
        {
            if (Views.Msg.Question("Xác nhận xóa tập tin " + attachment.FileName, "")
                != DialogResult.Yes)
            {
                return;
            }

            AttachmentFactory.Delete(attachment.ID);
            AttachmentFactory.RemoteDelete(attachment);
            attachments.Remove(attachment);
            RenderRows();
            OnAttachmentDeleted(attachment);
        }

        /// <summary>
        /// 500 gives "500 B", 1536 gives "1.5 KB" and 5,242,880 gives "5 MB". Zero or negative
        /// values give an empty string.
        /// </summary>
        private static string FormatFileSize(int bytes)
        {
            if (bytes <= 0) return "";
            if (bytes >= 1024 * 1024) return (bytes / 1024d / 1024d).ToString("0.##") + " MB";
            if (bytes >= 1024) return (bytes / 1024d).ToString("0.##") + " KB";
            return bytes + " B";
        }

        /// <summary>
        /// Shows the copy cursor only when the dragged data contains file paths, so the drop
        /// handler receives file lists.
        /// </summary>
        private void UploadFile_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop)
                ? DragDropEffects.Copy
                : DragDropEffects.None;
        }

        private void UploadFile_DragDrop(object sender, DragEventArgs e)
        {
            // The as cast with a null check ignores drops that carry no string array.
            var files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (files != null)
            {
                AddFiles(files);
            }
        }

        /// <summary>
        /// The rectangle is one pixel smaller than the panel so the right and bottom dashes stay
        /// inside the painted area.
        /// </summary>
        private void DropZone_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (var pen = new Pen(Color.FromArgb(202, 210, 223)))
            {
                pen.DashStyle = DashStyle.Dash;
                e.Graphics.DrawRoundedRectangle(pen,
                    new Rectangle(0, 0, pnlDropZone.Width - 1, pnlDropZone.Height - 1), 8);
            }
        }

        /// <summary>
        /// Draws the rounded outer border and a divider one pixel below the header, at y = 35.
        /// </summary>
        private void ListPanel_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (var pen = new Pen(borderColor))
            {
                e.Graphics.DrawRoundedRectangle(pen,
                    new Rectangle(0, 0, pnlList.Width - 1, pnlList.Height - 1), 7);
                e.Graphics.DrawLine(pen, 1, HeaderHeight + 1, pnlList.Width - 2, HeaderHeight + 1);
            }
        }

        private void UploadFile_Resize(object sender, EventArgs e)
        {
            UpdateSectionLayout();
        }

        /// <summary>
        /// Recomputes all section bounds from the client size. At 900x280 with the title shown, the
        /// drop zone spans y 40 to 128 and the list starts at 136 with height 144. The Math.Max
        /// floors keep every size positive when the control is squeezed.
        /// </summary>
        private void UpdateSectionLayout()
        {
            var titleOffset = ShowTitle ? TitleHeight : 0;
            pnlDropZone.SetBounds(0, titleOffset, ClientSize.Width, DropZoneHeight);

            var listTop = titleOffset + DropZoneHeight + SectionGap;
            pnlList.SetBounds(0, listTop, ClientSize.Width, Math.Max(TitleHeight, ClientSize.Height - listTop));
            tblHeader.SetBounds(1, 1, Math.Max(10, pnlList.ClientSize.Width - 2), HeaderHeight);
            pnlRows.SetBounds(1, HeaderHeight + 1, Math.Max(10, pnlList.ClientSize.Width - 2),
                Math.Max(5, pnlList.ClientSize.Height - HeaderHeight - 2));
            PositionDropContent();
            PositionEmptyState();
            pnlDropZone.Invalidate();
            pnlList.Invalidate();
        }

        private void PositionDropContent()
        {
            // The drop content starts 190 pixels left of centre but never nearer the edge than 20.
            // At width 900 the icon is at 260 and the text at 320, and at width 520 the icon is at
            // 70.
            var centerLeft = Math.Max(20, (pnlDropZone.ClientSize.Width / 2) - 190);
            picUpload.Left = centerLeft;
            picUpload.Top = 22;
            lblDropText.Left = centerLeft + 60;
            lblDropText.Top = 18;
            // Follows the text label's right edge, so the link stays next to it after the text
            // block moves.
            lnkChooseFile.Left = lblDropText.Right + 4;
            lnkChooseFile.Top = 18;
            lblSupport.Left = centerLeft + 60;
            lblSupport.Top = 47;
        }

        /// <summary>
        /// Centres the icon horizontally and treats icon plus text as an 80-pixel block for
        /// vertical centring, with a minimum top of 6. At a rows height of 108 the icon's top is
        /// 14, and the text starts 3 pixels above the icon's bottom.
        /// </summary>
        private void PositionEmptyState()
        {
            lblEmptyIcon.Left = Math.Max(0, (pnlRows.ClientSize.Width - lblEmptyIcon.Width) / 2);
            lblEmptyIcon.Top = Math.Max(6, (pnlRows.ClientSize.Height - 80) / 2);
            lblEmptyText.Left = Math.Max(0, (pnlRows.ClientSize.Width - lblEmptyText.Width) / 2);
            lblEmptyText.Top = lblEmptyIcon.Bottom - 3;
        }

        /// <summary>
        /// Copying the event to a local before the null check means a subscriber removed between
        /// the check and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnAttachmentAdded(AttachmentInfo attachment)
        {
            var handler = AttachmentAdded;
            if (handler != null) handler(this, new AttachmentEventArgs(attachment));
        }

        protected virtual void OnAttachmentDeleted(AttachmentInfo attachment)
        {
            var handler = AttachmentDeleted;
            if (handler != null) handler(this, new AttachmentEventArgs(attachment));
        }
    }

    /// <summary>
    /// Carries the attachment that was added or deleted. The private setter keeps it fixed after
    /// construction.
    /// </summary>
    public class AttachmentEventArgs : EventArgs
    {
        public AttachmentEventArgs(AttachmentInfo attachment)
        {
            Attachment = attachment;
        }

        public AttachmentInfo Attachment { get; private set; }
    }

    /// <summary>
    /// Traces four quarter arcs clockwise from the top-left corner. CloseFigure joins them with
    /// straight edges. The radius should be at most half the shorter side, and a radius of 8 gives
    /// 16-pixel corner squares.
    /// </summary>
    internal static class UploadFileGraphicsExtensions
    {
        public static void DrawRoundedRectangle(this Graphics graphics, Pen pen, Rectangle bounds, int radius)
        {
            var diameter = radius * 2;
            using (var path = new GraphicsPath())
            {
                path.AddArc(bounds.Left, bounds.Top, diameter, diameter, 180, 90);
                path.AddArc(bounds.Right - diameter, bounds.Top, diameter, diameter, 270, 90);
                path.AddArc(bounds.Right - diameter, bounds.Bottom - diameter, diameter, diameter, 0, 90);
                path.AddArc(bounds.Left, bounds.Bottom - diameter, diameter, diameter, 90, 90);
                path.CloseFigure();
                graphics.DrawPath(pen, path);
            }
        }
    }
}
