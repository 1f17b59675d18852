using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using NLog;
using System.Windows.Forms;
using PrineVo.ImportExport;
using FontAwesome.Sharp;
using static PrineVo.Views;

namespace PrineVo.Controls
{
    /// <summary>
    /// Trang danh sách một bảng danh mục: toolbar (tìm + lọc trạng thái + thao tác + xuất Excel),
    /// dải tóm tắt và lưới.
    /// </summary>
    public class OverviewGridPanel : UserControl
    {
        public event EventHandler DataBound;

        /// <summary>Phát khi lưới vừa được dựng lại với bộ lọc trạng thái mới.</summary>
        public event EventHandler QuickFilterChanged;

        /// <summary>
        /// Height given to the summary panel when at least one stat exists; otherwise the panel is
        /// set to 0 and hidden.
        /// </summary>
        private const int SummaryHeight = 64;

        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        private System.Windows.Forms.Panel pnlBar;
        private SydaraSearch search;
        private FlowLayoutPanel flpRight;
        private Label lblFilter;
        private OverviewSegmentedFilter segFilter;
        private FlatButton btnExport;
        private Label lblCaption;
        private System.Windows.Forms.Panel pnlSummary;
        private OverviewSummaryStrip summary;
        private FlatGrid grid;
        private IContainer components = null;

        /// <summary>
        /// The unfiltered table passed to Bind. It may be null, and then the grid is unbound.
        /// </summary>
        DataTable sourceTable;
        /// <summary>
        /// Either the same instance as sourceTable (no active filter) or a schema clone holding
        /// copied rows. Edits made to a clone never reach sourceTable.
        /// </summary>
        DataTable viewTable;
        readonly List<OverviewQuickFilter> quickFilters = new List<OverviewQuickFilter>();

        public OverviewGridPanel()
        {
            InitializeComponent();
            // The search box filters this grid directly; Rebind reapplies its text after every
            // rebind.
            search.FlatGrid = grid;
            grid.AllowUserToAddRows = false;
            btnExport.IconColor = SydaraTheme.Primary;
            // The grid is rebuilt before QuickFilterChanged is raised, so handlers already see the
            // new ViewTable.
            segFilter.SelectedKeyChanged += delegate
            {
                Rebind();
                QuickFilterChanged?.Invoke(this, EventArgs.Empty);
            };
            btnExport.Click += delegate { ExportExcel(); };
            // No filters are registered yet, so the label and segment strip start hidden.
            UpdateFilterVisibility();
        }

        /// <summary>Lưới dữ liệu.</summary>
        [Browsable(false)]
        public FlatGrid Grid { get { return grid; } }

        /// <summary>Ô tìm kiếm thả sẵn.</summary>
        [Browsable(false)]
        public SydaraSearch SearchBox { get { return search; } }

        /// <summary>Cụm tóm tắt bên dưới thanh công cụ.</summary>
        [Browsable(false)]
        public OverviewSummaryStrip Summary { get { return summary; } }

        /// <summary>Tiêu đề thanh công cụ, hiển thị bên trái ô tìm kiếm (để trống thì ẩn).</summary>
        [Category("Sydara"), DefaultValue("")]
        public string Caption
        {
            get { return lblCaption.Text; }
            set
            {
                lblCaption.Text = value ?? string.Empty;
                // Null and empty both hide the caption, so it takes no room on the left.
                lblCaption.Visible = !string.IsNullOrEmpty(value);
            }
        }

        /// <summary>Chữ gợi ý (placeholder) của ô tìm kiếm.</summary>
        [Category("Sydara"), DefaultValue("Tìm kiếm")]
        public string SearchPrompt
        {
            get { return search.WaterMark; }
            // Both properties are written so the hint shows whichever of them the box uses; the
            // getter reads only WaterMark.
            set { search.WaterMark = value; search.PromptText = value; }
        }

        /// <summary>Hiện/ẩn ô tìm kiếm (mặc định hiện).</summary>
        [Category("Sydara"), DefaultValue(true)]
        public bool ShowSearch
        {
            get { return search.Visible; }
            set { search.Visible = value; }
        }

        /// <summary>Hiện/ẩn nút "Xuất Excel" (mặc định hiện).</summary>
        [Category("Sydara"), DefaultValue(true)]
        public bool ShowExport
        {
            get { return btnExport.Visible; }
            set { btnExport.Visible = value; }
        }

        /// <summary>Hiện/ẩn toàn bộ thanh công cụ phía trên (tìm kiếm + thao tác).</summary>
        [Category("Sydara"), DefaultValue(true)]
        public bool ShowToolbar
        {
            get { return pnlBar.Visible; }
            set { pnlBar.Visible = value; }
        }

        /// <summary>Các cột số cần dòng tổng ở cuối lưới.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string[] SubTotalCols { get; set; }

        /// <summary>Hàm tính các chỉ số tóm tắt từ bảng sau khi lọc.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Func<DataTable, IEnumerable<OverviewStat>> SummaryBuilder { get; set; }

        /// <summary>Bảng dữ liệu gốc vừa nạp, chưa lọc trạng thái.</summary>
        [Browsable(false)]
        public DataTable SourceTable { get { return sourceTable; } }

        /// <summary>Bảng dữ liệu sau khi áp lọc trạng thái, khớp với những gì lưới đang hiển thị.</summary>
        [Browsable(false)]
        public DataTable ViewTable { get { return viewTable; } }

        /// <summary>Khóa của tùy chọn lọc động đang chọn; ghi để đặt trước khi nạp dữ liệu.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string QuickFilterKey
        {
            get { return segFilter.SelectedKey; }
            // If no registered filter has this key, BuildView shows the source unfiltered.
            set { segFilter.SelectedKey = value; }
        }

        /// <summary>Đặt lại danh sách tùy chọn lọc động và bộ lọc đang áp dụng. Không tự nạp lại lưới
        /// khi chưa có dữ liệu; khi đã có dữ liệu thì dựng lại ngay.</summary>
        /// <param name="label">Nhãn đứng trước dải tùy chọn.</param>
        /// <param name="filters">Danh sách tùy chọn, theo đúng thứ tự hiển thị.</param>
        public void SetQuickFilters(string label, params OverviewQuickFilter[] filters)
        {
            quickFilters.Clear();
            // A null array clears all options, and null entries are dropped.
            if (filters != null) quickFilters.AddRange(filters.Where(delegate(OverviewQuickFilter f) { return f != null; }));
            lblFilter.Text = label ?? string.Empty;
            segFilter.SetItems(quickFilters.Select(delegate(OverviewQuickFilter f)
            {
                // Keys are not checked for duplicates; BuildView applies the first option whose
                // key matches.
                return new KeyValuePair<string, string>(f.Key, f.Text);
            }));
            UpdateFilterVisibility();
            // Before the first Bind there is nothing to rebuild; the new options take effect on
            // Bind.
            if (sourceTable != null) Rebind();
        }

        // Nhãn + dải tùy chọn chỉ có ý nghĩa khi có từ hai tùy chọn; một tùy chọn thì chỉ là nút lệnh vô dụng.
        private void UpdateFilterVisibility()
        {
            segFilter.Visible = quickFilters.Count > 1;
            lblFilter.Visible = quickFilters.Count > 1 && lblFilter.Text.Length > 0;
        }

        /// <summary>Nạp bảng dữ liệu gốc và dựng lại lưới.</summary>
        /// <param name="table">Bảng dữ liệu gốc.</param>
        public void Bind(DataTable table)
        {
            sourceTable = table;
            Rebind();
        }

        /// <summary>Dựng lại lưới từ bảng gốc theo bộ lọc đang chọn.</summary>
        public void Rebind()
        {
            // Order matters: the view is built first, the summary is computed from it, then the
            // grid is bound to it.
            viewTable = BuildView(sourceTable);
            UpdateSummary();
            grid.Redraw = false;
            try
            {
                // Clearing first makes the grid rebind even when viewTable is the same instance as
                // last time, which is what happens with no active filter.
                grid.DataSource = null;
                grid.DataSource = viewTable;
                // Subtotal names missing from the current columns are skipped rather than passed
                // on.
                if (viewTable != null && SubTotalCols != null && SubTotalCols.Length > 0)
                    grid.WithSubTotalCols(SubTotalCols.Where(delegate(string c)
                    {
                        return viewTable.Columns.Contains(c);
                    }).ToArray());
                // Raised after binding and subtotals but before the search text is reapplied,
                // still with redraw off.
                if (DataBound != null) DataBound(this, EventArgs.Empty);
                // A new data source drops the grid's search state, so the current text is applied
                // again.
                if (viewTable != null && !string.IsNullOrWhiteSpace(search.Text)) grid.ApplySearch(search.Text);
            }
            finally { grid.Redraw = true; }
            Invalidate(true);
        }

        /// <summary>Tính lại dải tóm tắt theo bảng sau lọc. Có ít nhất một chỉ số thì hiện cụm tóm tắt,
        /// ngược lại ẩn để lưới có nhiều chỗ hơn.</summary>
        public void UpdateSummary()
        {
            IEnumerable<OverviewStat> stats = null;
            try
            {
                // A throwing builder must not break the rebind; the error is logged and the strip
                // is cleared.
                if (SummaryBuilder != null && viewTable != null) stats = SummaryBuilder(viewTable);
            }
            catch (Exception ex)
            {
                log.Error("OverviewGridPanel {0}: lỗi tính tóm tắt. {1}", Name, ex);
                stats = null;
            }
            summary.SetStats(stats);
            int height = summary.Stats.Count > 0 ? SummaryHeight : 0;
            // Invalidate only when the height changes, so repeated rebinds with a steady stat
            // count do not force extra repaints.
            if (pnlSummary.Height != height)
            {
                pnlSummary.Height = height;
                Invalidate(true);
            }
        }

        private DataTable BuildView(DataTable source)
        {
            // With no data loaded, the view is null as well.
            if (source == null) return null;
            OverviewQuickFilter filter = quickFilters.FirstOrDefault(delegate(OverviewQuickFilter f)
            {
                // Keys are compared ordinally and case-sensitively.
                return f.Key == segFilter.SelectedKey;
            });
            // With no matching option, or an option without Apply, the source is returned as-is,
            // not copied.
            if (filter == null || filter.Apply == null) return source;
            // Clone copies only the schema. ImportRow copies values and row state in the order
            // Apply yields them. EndLoadData turns constraints back on and can throw if the
            // imported rows break them.
            DataTable result = source.Clone();
            result.BeginLoadData();
            try
            {
                foreach (DataRow row in filter.Apply(source.Rows.Cast<DataRow>())) result.ImportRow(row);
            }
            finally { result.EndLoadData(); }
            return result;
        }

        /// <summary>Thêm nút thao tác vào bên phải thanh công cụ.</summary>
        public FlatButton AddButton(string text, IconChar icon, EventHandler onClick, bool accent = false)
        {
            FlatButton button = CreateBarButton(text, icon, accent);
            if (onClick != null) button.Click += onClick;
            flpRight.Controls.Add(button);
            // Giữ nguyên thứ tự: thao tác trước, rồi xuất Excel ở mút ngoài cùng.
            flpRight.Controls.SetChildIndex(button, flpRight.Controls.GetChildIndex(btnExport));
            return button;
        }

        /// <summary>linkStyle: the button shows as a link (no background or border).</summary>
        public FlatButton AddButton(string text, IconChar icon, EventHandler onClick, bool linkStyle, bool accent = false)
        {
            FlatButton button = AddButton(text, icon, onClick, accent);
            if (linkStyle)
            {
                button.BackColor = Color.Transparent;
                button.BorderSize = 0;
                button.ForeColor = SydaraTheme.Primary;
            }
            return button;
        }

        /// <summary>Thêm nút thao tác mở <paramref name="menu"/> ngay dưới nút.</summary>
        public FlatButton AddMenuButton(string text, IconChar icon, ContextMenuStrip menu)
        {
            FlatButton button = null;
            // The variable is declared first so the handler can refer to the button it belongs to.
            // The menu opens at the button's bottom-left corner.
            button = AddButton(text, icon, delegate { menu.Show(button, new Point(0, button.Height)); });
            return button;
        }

        private static FlatButton CreateBarButton(string text, IconChar icon, bool accent)
        {
            // The icon always uses the primary color; accent changes only the background, text and
            // border.
            Color color = SydaraTheme.Primary;
            FlatButton button = new FlatButton
            {
                AutoSize = false,
                Height = 32,
                Margin = new Padding(8, 0, 0, 0),
                FlatStyle = FlatStyle.Flat,
                BackColor = accent ? SydaraTheme.PrimarySoft : SydaraTheme.Surface,
                ForeColor = accent ? SydaraTheme.ReadableOnWhite(color) : SydaraTheme.TextSecondary,
                BorderColor = accent ? SydaraTheme.PrimaryBorder : SydaraTheme.Border,
                BorderRadius = 4,
                BorderSize = 1,
                Font = new Font("Segoe UI", 9F),
                IconChar = icon,
                IconColor = color,
                IconSize = 15,
                ImageAlign = ContentAlignment.MiddleLeft,
                TextAlign = ContentAlignment.MiddleRight,
                TextImageRelation = TextImageRelation.ImageBeforeText,
                Padding = new Padding(8, 0, 10, 0),
                Text = text,
                Cursor = Cursors.Hand,
                UseVisualStyleBackColor = false
            };
            button.FlatAppearance.BorderSize = 0;
            // Width is text width plus 46 for padding and icon; for example, text measuring 60 px
            // gives a 106 px button.
            button.Width = TextRenderer.MeasureText(text, button.Font).Width + 46;
            return button;
        }

        /// <summary>Xuất dữ liệu trên lưới ra Excel.</summary>
        public void ExportExcel()
        {
            try
            {
                // Null before any Bind, or after Bind(null).
                if (grid.DataSource == null)
                {
                    Msg.Info("Chưa có dữ liệu để xuất Excel.");
                    return;
                }
                // Exports what the grid holds, so the active quick filter applies.
                ExportUtils.ExportXlsx(grid);
            }
            catch (Exception ex)
            {
                // Errors are logged and shown to the user, not rethrown to the caller.
                log.Error("OverviewGridPanel {0}: xuất Excel thất bại. {1}", Name, ex);
                Msg.Warning("Lỗi xuất Excel: " + ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Add order sets docking: the Fill control is added first so it takes only the space the
        /// edge-docked siblings leave; the bar is added last so it sits above the summary panel.
        /// </summary>
        private void InitializeComponent()
        {
            pnlBar = new System.Windows.Forms.Panel();
            search = new SydaraSearch();
            flpRight = new FlowLayoutPanel();
            lblFilter = new Label();
            segFilter = new OverviewSegmentedFilter();
            btnExport = new FlatButton();
            lblCaption = new Label();
            pnlSummary = new System.Windows.Forms.Panel();
            summary = new OverviewSummaryStrip();
            grid = new FlatGrid();
            pnlBar.SuspendLayout();
            flpRight.SuspendLayout();
            pnlSummary.SuspendLayout();
            this.SuspendLayout();
            pnlBar.Controls.Add(search);
            pnlBar.Controls.Add(flpRight);
            pnlBar.Controls.Add(lblCaption);
            pnlBar.Dock = DockStyle.Top;
            pnlBar.Location = new Point(0, 0);
            pnlBar.Name = "pnlBar";
            pnlBar.Padding = new Padding(0, 0, 0, 8);
            pnlBar.Size = new Size(900, 40);
            pnlBar.TabIndex = 0;
            search.BorderRadius = 4;
            search.CustomButton.Location = new Point(0, 0);
            search.CustomButton.Name = "";
            search.CustomButton.Size = new Size(30, 30);
            search.CustomButton.TabIndex = 1;
            search.CustomButton.UseSelectable = true;
            search.Dock = DockStyle.Fill;
            search.Lines = new string[0];
            search.Location = new Point(0, 0);
            search.MaxLength = 32767;
            search.Name = "search";
            search.PasswordChar = '\0';
            search.PromptText = "Tìm kiếm";
            search.ScrollBars = ScrollBars.None;
            search.SearchDebounceMilliseconds = 300;
            search.SelectedText = "";
            search.SelectionLength = 0;
            search.SelectionStart = 0;
            search.ShortcutsEnabled = true;
            search.ShowButton = true;
            search.Size = new Size(560, 32);
            search.TabIndex = 0;
            search.UseSelectable = true;
            search.WaterMark = "Tìm kiếm";
            search.WaterMarkColor = Color.FromArgb(148, 163, 184);
            flpRight.AutoSize = true;
            flpRight.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            flpRight.Controls.Add(lblFilter);
            flpRight.Controls.Add(segFilter);
            flpRight.Controls.Add(btnExport);
            flpRight.Dock = DockStyle.Right;
            flpRight.Location = new Point(560, 0);
            flpRight.Margin = new Padding(0);
            flpRight.Name = "flpRight";
            flpRight.Size = new Size(340, 32);
            flpRight.TabIndex = 1;
            flpRight.WrapContents = false;
            lblFilter.AutoSize = true;
            lblFilter.Font = new Font("Segoe UI", 9F);
            lblFilter.ForeColor = Color.FromArgb(71, 85, 105);
            lblFilter.Location = new Point(12, 8);
            lblFilter.Margin = new Padding(12, 8, 0, 0);
            lblFilter.Name = "lblFilter";
            lblFilter.Size = new Size(0, 15);
            lblFilter.TabIndex = 0;
            segFilter.Location = new Point(20, 1);
            segFilter.Margin = new Padding(8, 1, 0, 0);
            segFilter.Name = "segFilter";
            segFilter.Size = new Size(180, 30);
            segFilter.TabIndex = 1;
            btnExport.BackColor = Color.White;
            btnExport.BorderColor = Color.FromArgb(226, 232, 240);
            btnExport.BorderRadius = 4;
            btnExport.BorderSize = 1;
            btnExport.Cursor = Cursors.Hand;
            btnExport.FlatAppearance.BorderSize = 0;
            btnExport.FlatStyle = FlatStyle.Flat;
            btnExport.Font = new Font("Segoe UI", 9F);
            btnExport.ForeColor = Color.FromArgb(71, 85, 105);
            btnExport.IconChar = IconChar.FileExcel;
            btnExport.IconColor = Color.FromArgb(14, 165, 233);
            btnExport.IconSize = 15;
            btnExport.ImageAlign = ContentAlignment.MiddleLeft;
            btnExport.Location = new Point(208, 0);
            btnExport.Margin = new Padding(8, 0, 0, 0);
            btnExport.Name = "btnExport";
            btnExport.Padding = new Padding(8, 0, 10, 0);
            btnExport.Size = new Size(110, 32);
            btnExport.TabIndex = 2;
            btnExport.Text = "Xuất Excel";
            btnExport.TextAlign = ContentAlignment.MiddleRight;
            btnExport.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnExport.UseVisualStyleBackColor = false;
            lblCaption.AutoSize = true;
            lblCaption.Dock = DockStyle.Left;
            lblCaption.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            lblCaption.ForeColor = Color.FromArgb(15, 23, 42);
            lblCaption.Location = new Point(0, 0);
            lblCaption.Name = "lblCaption";
            lblCaption.Padding = new Padding(0, 7, 12, 0);
            lblCaption.Size = new Size(12, 24);
            lblCaption.TabIndex = 2;
            lblCaption.Visible = false;
            pnlSummary.Controls.Add(summary);
            pnlSummary.Dock = DockStyle.Top;
            pnlSummary.Location = new Point(0, 40);
            pnlSummary.Name = "pnlSummary";
            pnlSummary.Padding = new Padding(0, 0, 0, 8);
            pnlSummary.Size = new Size(900, 0);
            pnlSummary.TabIndex = 1;
            summary.Dock = DockStyle.Fill;
            summary.Location = new Point(0, 0);
            summary.Name = "summary";
            summary.Size = new Size(900, 0);
            summary.TabIndex = 0;
            grid.AllowEditing = false;
            grid.Dock = DockStyle.Fill;
            grid.Location = new Point(0, 40);
            grid.Name = "grid";
            grid.Size = new Size(900, 460);
            grid.TabIndex = 2;
            this.BackColor = Color.FromArgb(248, 250, 252);
            this.Controls.Add(grid);
            this.Controls.Add(pnlSummary);
            this.Controls.Add(pnlBar);
            this.Font = new Font("Segoe UI", 9F);
            this.Name = "OverviewGridPanel";
            this.Size = new Size(900, 500);
            pnlBar.ResumeLayout(false);
            pnlBar.PerformLayout();
            flpRight.ResumeLayout(false);
            flpRight.PerformLayout();
            pnlSummary.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
