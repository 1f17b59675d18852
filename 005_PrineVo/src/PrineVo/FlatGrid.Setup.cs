using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using TalriRo.Expressions;
using PrineVo.Controls.Grid;
using PrineVo.GridDatePicker;
using NLog;
using System.Windows.Forms.Design;
using PrineVo.Properties;

namespace PrineVo
{
    /// <summary>
    /// FlatGrid — DataGridView kiểu flat, cô lập theo Form.
    /// Design: Trắng, viền nhạt, chữ đen.
    /// Mọi cấu hình đều có thể set từ Designer hoặc code.
    /// </summary>
    public partial class FlatGrid : DataGridView, ISupportInitialize, IGridData
    {
        protected readonly Logger log = LogManager.GetLogger("FlatGrid");

        // ════════════════════════════════════════════════════
        // STYLE MODE — chế độ viền/lưới
        // ════════════════════════════════════════════════════

        /// <summary>
        /// Set chế độ hiển thị cho TẤT CẢ FlatGrid noselect khác .NET default (chạy toàn cục).
        /// Usage: FlatGrid.SetUserStyleMode(FlatGridStyleMode.AdaGrid);
        /// </summary>
        public static void SetUserStyleMode(FlatGridStyleMode mode)
        {
            // The mode is saved to the user settings even when it is unchanged. Only an actual
            // change raises UserStyleModeChanged.
            UserSetting.SetGridStyleMode(mode.ToString());
            if (userStyleMode == mode)
                return;

            userStyleMode = mode;
            // The event is static, so the sender is null and every subscribed grid is notified.
            UserStyleModeChanged?.Invoke(null, EventArgs.Empty);
        }
        private void FlatGrid_UserStyleModeChanged(object sender, EventArgs e)
        {
            // BeginInvoke needs a window handle, so grids without one are skipped.
            if (IsDisposed || !IsHandleCreated || styleMode != null ) // Đã được set riêng cho từng grid instance, bỏ qua global 
                return;

            // The restyle is queued onto the grid's own UI thread, whichever thread changed the
            // mode.
            BeginInvoke((MethodInvoker)(() =>
            {
                // The grid can be disposed between queueing and running, so this is checked again.
                if (IsDisposed) return;
                ApplyThemeStyles();
                Invalidate();
            }));
        }

        // ─── Design Tokens (Colors are now Theme-Aware) ────────────────────────
        /// <summary>Màu nền hàng bình thường (theme-aware)</summary>
        public Color RowBackColor => IsAdaGridStyle ? AdaNormalBackColor : Color.White;

        /// <summary>Màu viền ô (theme-aware)</summary>
        public Color GridLineColor => IsAdaGridStyle ? Color.FromArgb(173, 216, 230) : PrineVo.Home.Services.HomeTheme.BlendWithWhite(ThemeColor, 0.18);

        /// <summary>Màu header (theme-aware)</summary>
        public Color HeaderBackColor => IsAdaGridStyle ? AdaFixedBackColor : PrineVo.Home.Services.HomeTheme.BlendWithWhite(ThemeColor, 0.04);

        /// <summary>Màu Row Header (theme-aware)</summary>
        public Color RowHeaderBackColor => IsAdaGridStyle ? AdaFixedBackColor : Color.FromArgb(248, 250, 252);

        /// <summary>Màu nền ô khi được chọn — flat, không gradient (theme-aware)</summary>
        public Color SelectionBackColorTheme => IsAdaGridStyle ? AdaHighlightBackColor : PrineVo.Home.Services.HomeTheme.BlendWithWhite(ThemeColor, 0.24);

        /// <summary>Màu nền cell hiện tại khi grid blur</summary>
        public Color FocusCellBackColorTheme => IsAdaGridStyle ? AdaHighlightBackColor : PrineVo.Home.Services.HomeTheme.BlendWithWhite(ThemeColor, 0.4);

        /// <summary>Màu viền hàng được chọn (theme-aware)</summary>
        public Color SelectedRowBorderColor => IsAdaGridStyle ? Color.Empty : PrineVo.Home.Services.HomeTheme.BlendWithWhite(ThemeColor, 0.6);

        /// <summary>Màu chữ khi chọn (theme-aware)</summary>
        public Color SelectionForeColorTheme => IsAdaGridStyle ? SystemColors.WindowText : Color.FromArgb(15, 23, 42);

        /// <summary>Màu viền/hover của cell được focus ở trạng thái blur (nhạt hơn ThemeColor)</summary>
        public Color FocusBorderColorTheme => IsAdaGridStyle ? SystemColors.ControlDark : ThemeColor;

        /// <summary>Màu "dấu hiệu" chỉ ô/cột/dòng đang được chọn (4px bars, header/row header highlight, notch marker).</summary>
        public Color SelectionAccentColor => IsAdaGridStyle ? AdaHighlightBorderColor : ThemeColor;

        /// <summary>Màu nền vùng cell-range (theme-aware)</summary>
        public Color CellRangeBackColor => IsAdaGridStyle ? AdaHighlightBackColor : PrineVo.Home.Services.HomeTheme.BlendWithWhite(ThemeColor, 0.08);

        /// <summary>
        /// Màu nền ô đang edit hiện tại (DefaultEditorBackColor).
        /// </summary>
        public Color EditorBackColor => DefaultEditorBackColor;

        /// <summary>
        /// Màu nền header đang được sort hoặc rê theo theme hiện tại.
        /// HomeAdaGrid vẫn giữ xanh nhạt; các theme khác trộn với ThemeColor để tránh bị nổi bật sai cảm quan.
        /// </summary>
        public Color HeaderSelectionBackColorTheme => IsAdaGridStyle
            ? Color.FromArgb(220, 234, 250)
            : PrineVo.Home.Services.HomeTheme.BlendWithWhite(ThemeColor, 0.16);

        /// <summary>
        /// Màu hover của header — mạnh hơn nền thường một bậc, chỉ dùng cho cell dưới chuột.
        /// </summary>
        public Color HeaderHoverBackColorTheme => IsAdaGridStyle
            ? Color.FromArgb(230, 241, 253)
            : PrineVo.Home.Services.HomeTheme.BlendWithWhite(ThemeColor, 0.09);

        /// <summary>
        /// Màu nền cho subtotal/grand-total row theo cấp nhóm.
        /// Cấp càng sâu càng đậm (theme-aware).
        /// </summary>
        public Color GroupTotalBackColor(int level)
        {
            return SydaraTheme.GroupTotalBack(ThemeColor, level);
        }

        /// <summary>
        /// Áp dụng lại màu style cho các thành phần con của grid (Rows, Headers, Columns)
        /// dựa trên ThemeColor và IsAdaGridStyle hiện tại.
        /// </summary>
        public void ApplyThemeStyles()
        {
            // The selection colors are read once and reused for every style below.
            var selBackInfo = SelectionBackColorTheme;
            var selForeInfo = SelectionForeColorTheme;
            GridColor = GridLineColor;

            if (RowsDefaultCellStyle != null)
            {
                RowsDefaultCellStyle.BackColor = RowBackColor;
                RowsDefaultCellStyle.ForeColor = CellForeColor;
                RowsDefaultCellStyle.SelectionBackColor = selBackInfo;
                RowsDefaultCellStyle.SelectionForeColor = selForeInfo;
            }

            if (AlternatingRowsDefaultCellStyle != null)
            {
                AlternatingRowsDefaultCellStyle.BackColor = AlternateRowBackColor;
                AlternatingRowsDefaultCellStyle.ForeColor = CellForeColor;
                AlternatingRowsDefaultCellStyle.SelectionBackColor = selBackInfo;
                AlternatingRowsDefaultCellStyle.SelectionForeColor = selForeInfo;
            }

            // Only the selection colors of DefaultCellStyle are themed; its BackColor and
            // ForeColor are left as they are.
            if (DefaultCellStyle != null)
            {
                DefaultCellStyle.SelectionBackColor = selBackInfo;
                DefaultCellStyle.SelectionForeColor = selForeInfo;
            }

            if (ColumnHeadersDefaultCellStyle != null)
            {
                ColumnHeadersDefaultCellStyle.BackColor = HeaderBackColor;
                ColumnHeadersDefaultCellStyle.ForeColor = Color.FromArgb(30, 41, 59);
                ColumnHeadersDefaultCellStyle.SelectionBackColor = HeaderSelectionBackColorTheme;
                ColumnHeadersDefaultCellStyle.SelectionForeColor = Color.FromArgb(15, 23, 42);
            }

            if (RowHeadersDefaultCellStyle != null)
            {
                RowHeadersDefaultCellStyle.BackColor = RowHeaderBackColor;
            }

            // Columns can carry their own selection colors. These are overwritten so no column
            // keeps a color from the previous theme.
            foreach (DataGridViewColumn col in Columns)
            {
                if (col.DefaultCellStyle != null)
                {
                    col.DefaultCellStyle.SelectionBackColor = selBackInfo;
                    col.DefaultCellStyle.SelectionForeColor = selForeInfo;
                }
            }

            // Before the handle exists nothing has been painted, so there is nothing to
            // invalidate.
            if (IsHandleCreated)
                Invalidate();
        }

        // ════════════════════════════════════════════════════
        // PUBLIC EVENTS
        // ════════════════════════════════════════════════════
        public event EventHandler AfterCopyRows = delegate { };
        public event EventHandler AfterCopyDataExcel = delegate { };

        public event EventHandler<FlatInitComboEditorEventArgs> InitFlatComboEditor = delegate { };
        /// <summary>
        /// When true, column filter icon/popup is hidden completely.
        /// Use this for forms where filter is removed from UI by design.
        /// </summary>
        [DefaultValue(false)]
        public bool HideFilter { get; set; } = false;

        // ════════════════════════════════════════════════════
        // PUBLIC PROPERTIES
        // ════════════════════════════════════════════════════
        public int RowNumberOffset { get; set; } = 0;

        /// <summary>
        /// Tên cột ID hàng mặc định nội bộ (IsRowCount).
        /// Design: có thể đổi tên dữ liệu của cột ID hiển thị từ designer.
        /// </summary>
        public string ColID { get; set; } = "ID1";
        /// <summary>
        /// Tên cột ID ưu tiên lựa chọn (IsRowCount2).
        /// Design: có thể đổi tên dữ liệu của cột ID hiển thị từ designer.
        /// </summary>
        public string ColID2 { get; set; } = "ID2";
        private bool showFilterIconOnHoverOnly = true;
        private int hoveredHeaderColIndex = -1;
        private int activeFilterPopupColIndex = -1;

        /// <summary>
        /// Nhấn Enter trên ô chưa sửa sẽ mở editor luôn (combo, ô nhập), giống AdaGrid gốc.
        /// Tắt nếu muốn Enter chỉ chuyển ô kế tiếp (ví dụ form chứng từ).
        /// </summary>
        [DefaultValue(true)]
        [Category("Sydara")]
        [Description("Nhấn Enter trên ô chưa sửa thì mở sửa ô luôn (combo / ô nhập) giống AdaGrid; tắt thì Enter chỉ chuyển sang ô kế tiếp")]
        public bool EnterStartsEdit { get; set; } = true;

        /// <summary>
        /// Nhấn Enter trên ô checkbox sẽ đảo giá trị rồi sang ô kế tiếp (bảng kê cột Chon),
        /// giống AdaGrid gốc. Tắt khi check bật bảng kê-con / form chứng từ (Enter chỉ thuần chuyển ô).
        /// </summary>
        [DefaultValue(true)]
        [Category("Sydara")]
        [Description("Nhấn Enter trên ô checkbox thì đảo giá trị rồi sang ô kế tiếp (bảng kê, cột Chon); tắt thì Enter chỉ chuyển ô như AdaGrid (form chứng từ)")]
        public bool EnterTogglesCheckBox { get; set; } = true;

        // ════════════════════════════════════════════════════
        // PRIVATE FIELDS
        // ════════════════════════════════════════════════════
        private bool extendLastCol = true;
        private bool isAdjustingLastColWidth = false;
        private readonly Dictionary<string, int> originalColWidths
            = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        // Khóa để tránh save layout đồng thời
        private readonly SemaphoreSlim layoutSaveLock = new SemaphoreSlim(1, 1);

        private Color alternateRowBackColor = Color.Empty;

        // ════════════════════════════════════════════════════
        // FONT — chỉ FlatGrid lắng nghe sự kiện nội bộ của mình,
        // KHÔNG ảnh hưởng các DataGridView khác trong cùng form.
        // ════════════════════════════════════════════════════
        private float gridFontSize = 11f;
        private string gridFontFamily = "Segoe UI";
        // ════════════════════════════════════════════════════
        // LAST ROW / COLUMN PERSISTENT BACKCOLOR
        // ════════════════════════════════════════════════════
        private int prevCurrentRowIndex = -1;
        private int prevCurrentColIndex = -1;
        private readonly Dictionary<string, TextBox> quickFilterEditors = new Dictionary<string, TextBox>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> quickFilterValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> quickFilterHighlights = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private string quickFilterRowFilter = string.Empty;

        private IContainer components = null;
        private CalcEngine calcEngine = new CalcEngine();
        private Dictionary<string, FlatAggregate> aggCols = new Dictionary<string, FlatAggregate>(StringComparer.OrdinalIgnoreCase);
        private List<string> groupCols = new List<string>();
        private Dictionary<string, GridShowOnGroupOption> showOnGroups = new Dictionary<string, GridShowOnGroupOption>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Vị trí hiển thị tóm tắt nhóm: AboveData (Infragistics default, đặt ngay dưới group header,
        /// hiện SUMMARY NGAY KHI COLLAPSED) hoặc BelowData (đặt dưới hàng dữ liệu cuối
        /// nhóm — behavior DevExpress, summary hiện khi EXPANDED).
        /// </summary>
        public FlatSubtotalPosition SubtotalPosition { get; set; } = FlatSubtotalPosition.AboveData;
        /// <summary>
        /// Bật/tắt hiển thị hàng subtotal khi nhóm. Mặc định tắt như form AdaGrid cũ.
        /// </summary>
        public bool ShowGroupSubtotalRow { get; set; } = false;
        /// <summary>
        /// Ẩn các cột đang dùng để nhóm để tránh hiển thị trùng với group header.
        /// </summary>
        public bool HideGroupedColumns { get; set; } = true;
        private List<string> hiddenGroupCols = new List<string>(); // cột ẩn do group

        /// <summary>
        /// Số px thụt lề trái cho subtotal row và group header text mỗi cấp sâu hơn.
        /// Mặc định 20px.
        /// </summary>
        public int TreeIndent { get; set; } = 20;

        /// <summary>
        /// Bật/tắt vẽ đường kẻ dọc (tree guide lines) xuống từng cấp nhóm —
        /// giống tree-grid nhiều cấp: mỗi cấp có một đường chấm nhỏ thẳng hàng với chevron của nó.
        /// </summary>
        public bool ShowTreeLines { get; set; } = true;

        /// <summary>Màu đường kẻ dọc giữa các cấp nhóm.</summary>
        public Color TreeLineColor { get; set; } = Color.FromArgb(203, 213, 225); // slate-300

        // Custom caption cho subtotal (tên cột → caption hiển thị)
        private readonly Dictionary<string, string> subtotalCaptions
            = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        // Auto-merge nội dung cột theo cột gốc — cột đích tự động hiển thị như cột gốc.
        private readonly Dictionary<string, ColView> colViewMap
            = new Dictionary<string, ColView>(StringComparer.OrdinalIgnoreCase);

        // Cache biểu thức tính cột — mỗi distinct expression chỉ Prepare() (parse) một lần
        // dùng chung cho tất cả row/cột thay vì parse lại mỗi cell.
        private readonly HashMap<ColExpression> expressionCache
            = new HashMap<ColExpression>();

        // Cache hidden-dependency extraction: expression text → dependency set.
        private readonly Dictionary<string, Func<object, string, HashSet<string>>> rowFuncCache
            = new Dictionary<string, Func<object, string, HashSet<string>>>(StringComparer.OrdinalIgnoreCase);
        private int contextMenuColIndex = -1;
        private int contextMenuRowIndex = -1;

        // Hàng đang mở date-picker popup (-1 = không có popup)
        private int datePopupRow = -1;
        private int datePopupCol = -1;

        /// <summary>Tự hiện popup lịch khi tương tác cột kiểu ngày (AdaGrid NVInfo: True)</summary>
        [DefaultValue(true)]
        [Category("Sydara")]
        [Description("Hiện lịch chọn ngày cho cột kiểu ngày (F4 / Alt+Down hoặc click biểu tượng lịch)")]
        public bool ShowDatePickerInCell { get; set; } = true;

        // ── Number editor masks (per column) ───────────────────────────
        private int numberMaskMaxDecimals = -1;
        private bool numberMaskGrouping = true;

        // Cột được sort đang chờ FillPage — subclass gọi ApplySortToQuery trong FillPage
        private readonly List<DataGridViewColumn> virtualProgrammaticSortCols
            = new List<DataGridViewColumn>();

        // ── Totals cache (virtual mode) ──────────────────────────────────
        private readonly Dictionary<string, double> virtualTotals
            = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);

        private int virtualTotalsTaskVersion = -1;
        private readonly Dictionary<string, double> progressColumns = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);

        // Hàng giữ lại visual (màu + mô tả) sau ResetCheckedRows.
        // ConditionalWeakTable tự dọn entry khi DataRow GC'ed.
        private ConditionalWeakTable<DataRow, FlatKeptRowStyle> keptRowStyles =
            new ConditionalWeakTable<DataRow, FlatKeptRowStyle>();

        private bool checkHeaderStateDirty = true;
        private CheckState checkHeaderState = CheckState.Unchecked;

        // ════════════════════════════════════════════════════
        // PUBLIC PROPERTIES
        // ════════════════════════════════════════════════════
        /// <summary>
        /// Cho phép user sắp xếp cột bằng cách click header?
        /// Đặt false để tắt (thay cho override bị ẩn protected).
        /// </summary>
        [DefaultValue(true)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowUserSort { get; set; } = true;

        private FlatMergeMode allowMerging = FlatMergeMode.None;
        private readonly HashSet<string> mergeableColumns
            = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        private readonly HashSet<int> mergeableRows = new HashSet<int>();

        // Cell range selection (Excel-like drag select)
        private bool allowCellRangeSelection = true;
        private bool isSelectingCellRange = false;
        private Point rangeAnchorCell = new Point(-1, -1);
        private Point rangeEndCell = new Point(-1, -1);
        private FlatCellRange currentCellRange = FlatCellRange.Empty;

        // Selection mode handling for cell range
        private DataGridViewSelectionMode originalSelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
        private bool isTemporaryCellSelect = false;

        // Row header selection mode
        private bool rowHeaderSelectionActive = false;

        // Combo editor tracking
        private int activeComboRow = -1;
        private int activeComboCol = -1;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectingComboRow { get; internal set; } = -1;
        private readonly Dictionary<string, FlatGridComboItem> comboEditors
            = new Dictionary<string, FlatGridComboItem>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Cho phép user sử dụng SydaraSetting
        /// </summary>
        [DefaultValue(true)]
        public bool AllowGridSetting { get; set; } = true;

        private bool allCollapsed = false;
        private int addingRowIndex = -1;

        private Dictionary<string, List<string>> columnFilters = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        private HashSet<string> filterableColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private string suDungRowFilter = string.Empty;
        private string suDungField = "SuDung";

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FlatFilterCondition> AdvancedFilterConditions { get; set; } = new List<FlatFilterCondition>();

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FlatFilterLogic AdvancedFilterLogic { get; set; } = FlatFilterLogic.And;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string AdvancedRowFilter { get; private set; } = string.Empty;

        [DefaultValue("")]
        public string NewRowWatermark { get; set; } = string.Empty;

        private int fixedCols = 0;
        public HashSet<string> ColsToHide { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        private System.ComponentModel.ListSortDirection groupSortDirection = System.ComponentModel.ListSortDirection.Ascending;

        // ── Grand total ─────────────────────────────────────────────────
        private readonly Dictionary<string, double> groupGrandSums
            = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);

        // ── Search / Find ──────────────────────────────────────────────
        private readonly List<Point> findResults = new List<Point>();
        private int currentFindIndex = -1;
        private string searchRowFilter = string.Empty;
        private string searchFilterText = string.Empty;
        private List<string> searchFilterColumns = new List<string>();
        private List<string> searchTokens = new List<string>();

        [Browsable(false)]
        public string SearchText { get; private set; } = string.Empty;

        // ════════════════════════════════════════════════════
        // CTOR
        // ════════════════════════════════════════════════════
        public FlatGrid()
        {
            InitializeComponent();
            // The row template must be replaced before ApplyBaseTheme runs. ApplyBaseTheme sets
            // RowTemplate.Height, and a height set on the default template would be lost when it
            // is swapped out.
            this.RowTemplate = new FlatGridRow();
            this.InitFlatComboEditor += DoInitFlatComboEditor;
            ApplyBaseTheme();
        }

        /// <summary>
        /// Name precedence is the argument, then GridViewName, then the form name joined to the
        /// grid name. An unnamed grid or one named "flatGrid" becomes "g", so form "frmA" gives
        /// "frmA.g". With no form, only Name is returned.
        /// </summary>
        public string ReduceGridName(string gridViewName = null)
        {
            if (!string.IsNullOrEmpty(gridViewName)) return gridViewName;
            if (!string.IsNullOrEmpty(GridViewName)) return GridViewName;

            var form = FindForm();
            if (form != null)
            {
                var gridPart = string.IsNullOrEmpty(Name) || Name.Equals("flatGrid", StringComparison.OrdinalIgnoreCase)
                    ? "g" : Name;
                return form.Name + "." + gridPart;
            }
            return Name ?? string.Empty;
        }

        /// <summary>
        /// Áp dụng style nền tảng: double buffer, font, header, row style và gắn các event nội bộ.
        /// </summary>
        public void ApplyBaseTheme()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            // DoubleBuffered is protected on Control, so it is set through reflection. If the
            // property is not found, the null-conditional call skips it and the SetStyle flags
            // above still apply.
            var doubleBufferedProp = GetType().GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            doubleBufferedProp?.SetValue(this, true, null);

            float scale = Dpi;
            Font = new Font(gridFontFamily, gridFontSize, FontStyle.Regular);
            BorderStyle = BorderStyle.None;
            BackgroundColor = Color.White;
            GridColor = GridLineColor;
            CellBorderStyle = DataGridViewCellBorderStyle.Single;
            EnableHeadersVisualStyles = false;
            AutoGenerateColumns = false;
            StandardTab = false;
            AllowUserToOrderColumns = true;
            AllowUserToResizeColumns = true;
            RowTemplate.Height = ComputeRowHeight();
            AllowUserToResizeRows = false;

            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            // The header height and row header width scale with Dpi but never drop below 32 px and
            // 36 px. For example, a scale of 1.5 gives a 48 px header.
            ColumnHeadersHeight = Math.Max(32, (int)(32f * scale));
            ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;

            RowHeadersVisible = true;
            RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            RowHeadersWidth = Math.Max(36, (int)(36f * scale));
            AdjustRowHeadersWidth();
            RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;

            // New style objects replace any styles assigned in the designer, so each call resets
            // the header and row look. The header and row-header fonts stay Segoe UI whatever
            // gridFontFamily is.
            ColumnHeadersDefaultCellStyle = new DataGridViewCellStyle
            {
                BackColor = HeaderBackColor,
                ForeColor = Color.FromArgb(30, 41, 59),
                SelectionBackColor = HeaderSelectionBackColorTheme,
                SelectionForeColor = Color.FromArgb(15, 23, 42),
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                Alignment = DataGridViewContentAlignment.MiddleCenter,
                WrapMode = DataGridViewTriState.False
            };

            RowHeadersDefaultCellStyle = new DataGridViewCellStyle
            {
                BackColor = RowHeaderBackColor,
                ForeColor = Color.FromArgb(100, 116, 139),
                Font = new Font("Segoe UI", 9f, FontStyle.Regular),
                Alignment = DataGridViewContentAlignment.MiddleCenter
            };

            var rowStyle = new DataGridViewCellStyle
            {
                BackColor = RowBackColor,
                ForeColor = CellForeColor,
                Font = new Font(gridFontFamily, gridFontSize, FontStyle.Regular),
                SelectionBackColor = SelectionBackColorTheme,
                SelectionForeColor = SelectionForeColorTheme
            };
            RowsDefaultCellStyle = rowStyle;

            // The alternate style is a clone of the row style, so it shares the font and selection
            // colors. Changing its BackColor leaves RowsDefaultCellStyle untouched.
            var altRowStyle = rowStyle.Clone();
            altRowStyle.BackColor = AlternateRowBackColor;
            AlternatingRowsDefaultCellStyle = altRowStyle;

            // Every handler is removed before it is added, so calling ApplyBaseTheme more than
            // once never subscribes twice. Removing a handler that was never attached does
            // nothing.
            RowPostPaint -= FlatGrid_RowPostPaint;
            RowPostPaint += FlatGrid_RowPostPaint;
            CellPainting -= FlatGrid_CellPainting;
            CellPainting += FlatGrid_CellPainting;
            ShowCellErrors = false;
            CellToolTipTextNeeded -= FlatGrid_CellToolTipTextNeeded;
            CellToolTipTextNeeded += FlatGrid_CellToolTipTextNeeded;
            CellMouseClick -= FlatGrid_CellMouseClick;
            CellMouseClick += FlatGrid_CellMouseClick;
            // CellMouseClick has two handlers, and they run in subscription order: the general
            // click handler first, then the date-cell handler.
            CellMouseClick -= FlatGrid_DateCellMouseClick;
            CellMouseClick += FlatGrid_DateCellMouseClick;
            CellMouseEnter -= FlatGrid_CellMouseEnter;
            CellMouseEnter += FlatGrid_CellMouseEnter;
            CellMouseLeave -= FlatGrid_CellMouseLeave;
            CellMouseLeave += FlatGrid_CellMouseLeave;
            MouseLeave -= FlatGrid_MouseLeave;
            MouseLeave += FlatGrid_MouseLeave;
            CellClick -= FlatGrid_CellClick;
            CellClick += FlatGrid_CellClick;
            CellBeginEdit -= FlatGrid_CellBeginEdit;
            CellBeginEdit += FlatGrid_CellBeginEdit;
            CellEndEdit -= FlatGrid_InternalCellEndEdit;
            CellEndEdit += FlatGrid_InternalCellEndEdit;
            UserAddedRow -= FlatGrid_InternalUserAddedRow;
            UserAddedRow += FlatGrid_InternalUserAddedRow;
            Scroll -= FlatGrid_ComboScroll;
            Scroll += FlatGrid_ComboScroll;
            SelectionChanged -= FlatGrid_ComboSelectionChanged;
            SelectionChanged += FlatGrid_ComboSelectionChanged;
            DataError -= FlatGrid_DataError;
            DataError += FlatGrid_DataError;
            EditingControlShowing -= FlatGrid_EditingControlShowing;
            EditingControlShowing += FlatGrid_EditingControlShowing;

            // The quick-filter header layout uses the same scaled header height set above.
            ApplyQuickFilterHeaderLayout(Math.Max(32, (int)(32f * scale)), true);
        }

        private void DetachEditingControlKeyHook()
        {
            if (attachedEditingControl != null)
            {
                try
                {
                    attachedEditingControl.KeyDown -= AttachedEditingControl_KeyDown;
                }
                catch (Exception ex)
                {
                    log.Debug("FlatGrid: ignored error: {0}", ex);
                }
                // The field is cleared so the next EditingControlShowing does not try to unhook
                // the same control again.
                attachedEditingControl = null;
            }
            // The number mask is detached even when no control was hooked.
            DetachNumberMask();
        }

        private void FlatGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // DataGridView reuses the same editing control across cells. The previous KeyDown hook
            // and number mask are removed first so a reused box never gets a second handler and
            // each key is handled once.
            DetachEditingControlKeyHook();

            // An empty EditorBackColor leaves the cell style's background as it is.
            if (!EditorBackColor.IsEmpty && e.CellStyle != null)
                e.CellStyle.BackColor = EditorBackColor;

            if (e.Control is TextBox numberBox)
                ShowFullNumberInEditor(numberBox);

            if (e.Control is TextBox editBox)
            {
                // The margins and indicator are deferred until the editor has been positioned and
                // its handle exists. If editing ends before the callback runs, the EditingControl
                // check in ApplyEditorTextMargins drops the stale box.
                BeginInvoke((MethodInvoker)(() =>
                {
                    ApplyEditorTextMargins(editBox);
                    ShowComboKeyDownEditorIndicator(editBox);
                }));
            }

            if (e.Control != null)
            {
                attachedEditingControl = e.Control;
                attachedEditingControl.KeyDown += AttachedEditingControl_KeyDown;
            }

            // The mask is attached last, after the full-precision text is already in the box.
            if (e.Control is TextBox maskBox)
                AttachNumberMask(maskBox);
        }

        /// <summary>
        /// Hiện đầy đủ chữ số thập phân của ô số khi bắt đầu sửa (không làm tròn theo format hiển thị).
        /// </summary>
        private void ShowFullNumberInEditor(TextBox editBox)
        {
            var cell = CurrentCell;
            if (cell == null || cell.ColumnIndex < 0 || !IsNumericType(Columns[cell.ColumnIndex].ValueType))
                return;

            var format = Columns[cell.ColumnIndex].DefaultCellStyle.Format ?? string.Empty;
            // A "%" format multiplies by 100 for display, so the raw stored fraction (0.25 shown
            // as 25%) would look wrong in the editor. Such columns keep their normal edit text.
            if (format.Contains("%"))
                return;

            object value = cell.Value;
            // Without a number mask, the editor falls back to thousands grouping and no forced
            // decimals.
            if (!TryGetNumberMask(GetColumnDisplayFormat(Columns[cell.ColumnIndex]), Columns[cell.ColumnIndex].ValueType,
                    out int maxDecimals, out bool grouping, out int minDecimals))
            {
                grouping = true;
                minDecimals = 0;
            }

            string prefix = grouping ? "#,##0." : "0.";
            string text;
            // Decimal keeps up to 28 fractional digits and double or float up to 15, about what a
            // double can hold exactly. For example, with minDecimals 2 and grouping on, 1234.5m
            // becomes "1,234.50" in an en-US culture. Integer values return early and keep the
            // editor's own text.
            if (value is decimal decimalValue)
                text = decimalValue.ToString(prefix + DecimalPattern(minDecimals, 28), System.Globalization.CultureInfo.CurrentCulture);
            else if (value is double || value is float)
                text = Convert.ToDouble(value).ToString(prefix + DecimalPattern(minDecimals, 15), System.Globalization.CultureInfo.CurrentCulture);
            else
                return;

            // If the text is already identical, it is left alone and nothing is touched.
            if (text == editBox.Text)
                return;

            // The reformat is not a user edit. Clearing EditingControlValueChanged and passing
            // false to NotifyCurrentCellDirty keeps the cell clean, so leaving the editor without
            // typing commits nothing.
            editBox.Text = text;
            ((IDataGridViewEditingControl)editBox).EditingControlValueChanged = false;
            NotifyCurrentCellDirty(false);
        }

        /// <summary>
        /// minDecimals is clamped to the range [0, total]. The result has that many "0" digits
        /// followed by "#" up to total. For example, (2, 15) gives "00" followed by 13 "#".
        /// </summary>
        private static string DecimalPattern(int minDecimals, int total)
        {
            int required = Math.Max(0, Math.Min(minDecimals, total));
            return new string('0', required) + new string('#', total - required);
        }

        private void ApplyEditorTextMargins(TextBox editBox)
        {
            if (editBox == null || editBox.IsDisposed || !editBox.IsHandleCreated || !ReferenceEquals(EditingControl, editBox))
                return;

            // EM_SETMARGINS takes the left margin in the low word of lParam and the right margin
            // in the high word. For example, left 4 and right 6 are sent as 0x00060004. Negative
            // padding is clamped to 0 first.
            int leftMargin = Math.Max(0, CellTextPadding.Left);
            int rightMargin = Math.Max(0, CellTextPadding.Right);
            // When the cell shows the combo key-down hint, the left margin is widened so typed
            // text does not run under the hint.
            if (CurrentCell != null && ShouldShowComboKeyDownIndicator(CurrentCell.RowIndex, CurrentCell.ColumnIndex))
                leftMargin = Math.Max(leftMargin, ComboKeyHint.TextMargin(this.GetDeviceDpi()));

            // EC_LEFTMARGIN | EC_RIGHTMARGIN
            SendMessage(editBox.Handle, EM_SETMARGINS, (IntPtr)3, (IntPtr)((rightMargin << 16) | leftMargin));
            // The box is redrawn so the new margins show at once.
            editBox.Invalidate();
        }
    }
}
