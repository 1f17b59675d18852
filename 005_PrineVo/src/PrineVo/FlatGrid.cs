/*
 * Extends DataGridView with column-layout handling, theme and style selection, and font sizing.
 * The last visible column, by display order, is stretched to fill the client width. Widths the
 * user sets are kept as the base width in originalColWidths, and the column that was stretched
 * before gets that width back when another column becomes last. A left press in the header band
 * snapshots every column's width and display index so that CompleteUserColumnResize can later
 * detect a user resize or reorder and save it to GridDefDb off the UI thread, one save at a time.
 * Style mode, theme color and font properties each reapply styles as soon as they are set.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Data.SqlTypes;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using PrineVo.Controls.Grid;
using PrineVo.Custom.SydaraDropdown;
using PrineVo.GridDatePicker;
using PrineVo.Home.Services;
using C1.Win.C1FlexGrid;
using Dapper;
using FontAwesome.Sharp;
using Newtonsoft.Json;
using NLog;

namespace PrineVo
{
    [System.ComponentModel.Designer(typeof(ControlDesigner))]
    public partial class FlatGrid : DataGridView, ISupportInitialize, IGridData
    {
        /// <summary>
        /// Explicitly assigned binder. The RowBinder setter stores it here and calls ResolveColumns
        /// on it.
        /// </summary>
        IHangHoaRowBinder rowBinder;

        // Construction-time fallback binder. Never takes precedence over an
        // explicitly assigned RowBinder.
        IHangHoaRowBinder fallbackRowBinder;
        /// <summary>
        /// Column that AdjustLastColumnWidth last widened. When another column becomes last, this
        /// one gets its original width back.
        /// </summary>
        DataGridViewColumn stretchedLastCol;
        /// <summary>
        /// Widths by column name, case-insensitive, captured at a left press in the header band and
        /// null otherwise. While it is non-null, OnColumnWidthChanged records which column the user
        /// resized.
        /// </summary>
        Dictionary<string, int> userResizeStartWidths;
        /// <summary>
        /// Display indexes captured at the same press, compared later to detect a drag-reorder.
        /// </summary>
        Dictionary<string, int> userDragStartIndexes;
        /// <summary>
        /// Name of the column under the pointer at the header press, or null when the press hit no
        /// column.
        /// </summary>
        string userDraggedColumnName;
        /// <summary>
        /// Set by OnColumnWidthChanged during a header press, and read and cleared by
        /// CompleteUserColumnResize.
        /// </summary>
        string userResizedColumnName;
        /// <summary>
        /// True while an ApplyColumnOrderChange pass is queued, so a burst of display-index changes
        /// is handled in one pass.
        /// </summary>
        bool columnOrderChangePending;

        DataTable groupedSourceTable;
        bool isBuildingGroupRows;

        /// <summary>
        /// Null means ThemeColor falls back to HomeTheme.PrimaryColor.
        /// </summary>
        private Color? themeColor;
        public const float DefaultGridFontSize = 11f;
        /// <summary>
        /// Per-grid style mode. Null means StyleMode follows the process-wide UserStyleMode.
        /// </summary>
        private FlatGridStyleMode? styleMode;
        /// <summary>
        /// Process-wide cache shared by every grid, filled on first read of UserStyleMode.
        /// </summary>
        static FlatGridStyleMode? userStyleMode;
        public static event EventHandler UserStyleModeChanged;

        private Control attachedEditingControl;
        /// <summary>
        /// Standard Win32 edit-control message and margin-flag values.
        /// </summary>
        private const int EM_SETMARGINS = 211;
        private const int EM_GETMARGINS = 212;
        private const int EC_LEFTMARGIN = 1;
        private const int EC_RIGHTMARGIN = 2;
        private bool swallowCharForComboHook;
        private bool skipCellEndEditForComboHook;
        private DataView attachedDataView;
        /// <summary>
        /// Delay in milliseconds applied to quick-filter input through quickFilterTimer.
        /// </summary>
        private const int QuickFilterDebounceMilliseconds = 300;
        private Panel quickFilterPanel;
        private ContextMenuStrip quickFilterContextMenu;
        private IconMenuItem quickFilterHideMenuItem;
        private System.Windows.Forms.Timer quickFilterTimer;
        private Padding quickFilterHeaderPadding;
        private int quickFilterBaseHeaderHeight;
        private bool quickFilterRowEnabled;
        private bool quickFilterRowVisible;
        private bool updatingQuickFilterEditors;
        private bool quickFilterEventsAttached;
        private bool quickFilterHeaderMouseDown;
        private bool quickFilterDragSuspended;
        private bool quickFilterLayoutPending;
        private Point quickFilterMouseDownPoint;
        private FlatRowFilter quickFilterNode;
        private DataTable quickFilterAppliedTable;
        private DataTable quickFilterBoundTable;
        private Font quickFilterFont;
        private PopupEditor quickFilterDatePopup;
        private FlatGridDatePopup quickFilterDatePopupContent;
        private TextBox quickFilterDateEditor;

        public ContextMenuStrip ctmToolBox;
        public ToolStripSeparator tlsSepClipboard;
        public ToolStripSeparator tlsSepColumn;
        public ToolStripSeparator tlsSepFind;
        public ToolStripSeparator tlsSepTree;
        public ToolStripSeparator tlsSepSetting;
        public ToolStripSeparator tlsSepExcel;
        public ToolStripSeparator tlsSepGridOptions;
        public IconMenuItem tlsGridOptions;
        public IconMenuItem tlsColumns;
        public IconMenuItem tlsEditColumn;
        public IconMenuItem tlsAddRow;
        public IconMenuItem tlsCopyRow;
        public IconMenuItem tlsCopyMultiRows;
        public IconMenuItem lblCopyMultiRowsNumRows;
        public ToolStripTextBox txtCopyMultiRowsNumRow;
        public IconMenuItem tlsDeleteRow;
        public IconMenuItem tlsAnCot;
        public IconMenuItem tlsFreezeCol;
        public IconMenuItem tlsUnfreezeCol;
        public IconMenuItem tlsSetSumCol;
        public IconMenuItem tlsAdvancedFilter;
        public IconMenuItem tlsFilterHelp;
        public IconMenuItem tlsCollapseSingle;
        public IconMenuItem tlsCollapseAll;
        public IconMenuItem tlsGroupColumns;
        public IconMenuItem tlsClearGroups;
        public IconMenuItem tlsSaveGridSetting;
        public IconMenuItem tlsShowGridSetting;
        public IconMenuItem tlsRowHeight;
        public IconMenuItem tlsQuickFilterRow;
        public ToolStripMenuItem tlsRowHeightCompact;
        public ToolStripMenuItem tlsRowHeightNormal;
        public ToolStripMenuItem tlsRowHeightTall;
        public ToolStripSeparator tlsSepRowHeight;
        public ToolStripMenuItem lblRowHeightCustom;
        public ToolStripTextBox txtRowHeightCustom;
        public IconMenuItem tlsCoppyDataCell;
        public IconMenuItem tlsPasteDataFromExcel;
        public IconMenuItem tlsExportExcel;
        public IconMenuItem tlsEditExcel;

        private DataTable serverSummary;
        private List<string> serverSummaryColumns;
        private string treeColumnName;
        private const int NarrowHiddenColumnWidth = 3;
        private const int DateGlyphWidth = 22;
        private PopupEditor datePopup;
        private FlatGridDatePopup datePopupContent;
        private Bitmap dateGlyph;
        private TextBox numberMaskEditor;
        private int numberMaskMinDecimals;
        private bool numberMaskNumpadDecimal;
        private bool pendingNumpadDecimal;
        private IFlatVirtualSource virtualSource;
        private bool virtualSavedAllowAdd;
        private int virtualTotalsVersion;
        private DataGridViewColumn virtualSortColumn;
        private bool virtualSortDescending;
        private Label comboKeyDownIndicatorOverlay;
        private ToolTip comboKeyDownIndicatorToolTip;
        private Font comboKeyHintFont;
        private bool keepRowStyle;
        private bool keepRowStyleOnSelect;
        internal const string CheckColumnMarker = "FlatGridCheckColumn";
        private const int CheckColumnWidth = 34;
        private string checkColumnName;
        private DataTable checkEventsTable;
        private int checkBulkUpdate;
        /// <summary>
        /// Standard Win32 message value for turning window redraw on and off.
        /// </summary>
        private const int WM_SETREDRAW = 11;
        private int redrawSuspendCount;
        private FlatColCollection colsCompat;
        private FlatGridOptionsProxy optionsCompat;
        private FlatGridComboEditor activeComboEditor;
        private bool comboInitScheduled;
        private bool comboClickOnCurrentCell;
        private bool hadFocusAtMouseDown;
        private Point checkToggledAtMouseDown = new Point(-1, -1);
        /// <summary>
        /// Standard Win32 message value for a left mouse button press.
        /// </summary>
        private const int WM_LBUTTONDOWN = 513;
        private bool inCellMouseClick;
        private bool committingComboOnCellChange;
        private bool contextMenuSpacingApplied;
        private FlatGridTreeConfig treeConfig;
        private const int MaxEvalDepth = 4;
        private int evalDepth;
        internal const string NoMatchFilterValue = "\u0001NoMatch";
        private FlatGridFooter footerPanel;
        private DataTable moneyRoundTable;
        private C1FlexGrid internalFlexGrid;
        private List<DataRow> groupAllRows;
        private int groupRebuildSuspendCount;
        private bool groupRebuildPending;
        private object[] groupRowItems;
        private List<FlatGroupRowInfo> groupRoots;
        private Dictionary<object, Dictionary<string, object>> groupCellOverrides;
        private const int GroupSpliceRowLimit = 300;
        public const int MinRowHeight = 20;
        public const int MaxRowHeight = 80;
        private int rowHeightOverride;
        private Panel findBarPanel;
        private TextBox txtFind;
        private Label lblFindCount;
        private Button btnFindPrev;
        private Button btnFindNext;
        private Button btnFindClose;
        private HashSet<string> searchColumns;
        public const string FindFilterHelpText = "TÌM KIẾM - LỌC DÒNG (gõ vào ô Tìm kiếm phía trên lưới)\n  Sydara        giữ các dòng có \"Sydara\" trong một cột chữ (mã, tên, ghi chú...).\n  Sydara*test   dấu * (hoặc %) tách thành nhiều từ: giữ dòng có \"Sydara\" HOẶC có \"test\".\n                 Không phải \"Sydara rồi tới test\": mỗi từ được tìm riêng.\n  Không phân biệt hoa thường; CÓ phân biệt dấu (\"hoa\" không ra \"Hòa\").\n  Chữ khớp được tô màu trên lưới. Xóa ô tìm để hiện lại tất cả.\n\nTÌM TRÊN LƯỚI (Ctrl+F)\n  Nhảy tới ô có chứa chữ cần tìm, không lọc dòng.\n  Không phân biệt hoa thường và không phân biệt dấu (\"hoa\" ra \"Hòa\").\n  Tìm trên chữ đang hiển thị của các cột đang hiện (số đã định dạng, ngày dd/MM/yyyy).\n  Enter / F3: kết quả sau; Shift+Enter / Shift+F3: kết quả trước; Esc: đóng.\n\nLỌC THEO CỘT (biểu tượng lọc ở tiêu đề cột)\n  Chọn / bỏ chọn giá trị; (Trống) là ô rỗng. Lọc nhiều cột: dòng phải thỏa tất cả.\n\nBỘ LỌC NÂNG CAO (Ctrl+Shift+F)\n  Chứa, Không chứa, Bằng, Khác, Bắt đầu với, Kết thúc với, >, >=, <, <=, Trong khoảng,\n  Trống, Không trống; ghép nhiều điều kiện bằng VÀ / HOẶC.\n  Số gõ theo định dạng số đang dùng (en-US 1,234.5 / vi-VN 1.234,5); ngày gõ dd/MM/yyyy.\n  \"Trong khoảng\" lấy cả hai đầu; với ngày là trọn ngày cuối.\n\nCác bộ lọc trên cộng dồn với nhau (dòng phải thỏa tất cả).";
        private ToolTip findToolTip;
        private Panel helpPanel;

        public event FlatDeleteRowEventHandler DeleteRow;
        public event FlatDeleteRowEventHandler DeletedRow;
        public Action DeleteRowAction { get; set; }
        public event EventHandler FormatApplied;

        /// <summary>
        /// Kiểu màu lưới: <see cref="FlatGridStyleMode.AdaGrid"/> hoặc <see cref="FlatGridStyleMode.Theme"/>.
        /// Không gán thì theo thiết lập người dùng.
        /// </summary>
        [Category("Sydara")]
        [Description("Kiểu màu lưới: AdaGrid = nền, đường kẻ, viền ô, màu chọn giống AdaGrid; Theme = pha theo ThemeColor. Không gán thì theo thiết lập người dùng (mặc định AdaGrid)")]
        public FlatGridStyleMode StyleMode
        {
            // An explicit value wins. Otherwise the user-wide setting applies.
            get => styleMode ?? UserStyleMode;
            set
            {
                // The comparison is on the nullable field, so assigning a value equal to the
                // inherited user mode still stores it and pins this grid to that mode.
                if (styleMode == value)
                {
                    return;
                }

                styleMode = value;
                ApplyThemeStyles();
            }
        }

        /// <summary>
        /// Designer convention: only an explicitly set mode is serialized, and Reset puts the grid
        /// back to following UserStyleMode.
        /// </summary>
        private bool ShouldSerializeStyleMode() => styleMode.HasValue;

        private void ResetStyleMode()
        {
            styleMode = null;
            ApplyThemeStyles();
        }

        private bool IsAdaGridStyle
            => StyleMode == FlatGridStyleMode.AdaGrid;

        public static FlatGridStyleMode UserStyleMode
        {
            get
            {
                // Lazy, one-time load. Once the cache is filled, the getter never rereads
                // UserSetting.
                if (userStyleMode == null)
                {
                    var mode = FlatGridStyleMode.AdaGrid;
                    // Any exception while reading or parsing the setting is swallowed, and the
                    // mode stays AdaGrid.
                    try
                    {
                        if (Enum.TryParse(UserSetting.Instance.GridStyleMode, out FlatGridStyleMode parsed))
                        {
                            mode = parsed;
                        }
                    }
                    catch (Exception)
                    {
                    }

                    userStyleMode = mode;
                }

                return userStyleMode.Value;
            }
        }

        [DllImport("user32.dll")]
        static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Same user32 SendMessage entry point, bound under a second managed name.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        static extern IntPtr SendRedrawMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Returns the assigned binder, or a fallback created once through
        /// <see cref="DefaultRowBinderFactory"/> when none has been assigned.
        /// </summary>
        IHangHoaRowBinder EnsureRowBinder()
        {
            // An assigned binder always takes precedence over the fallback.
            if (this.RowBinder != null)
            {
                return this.RowBinder;
            }

            // The factory runs at most once per grid if it returns a binder. If it returns null,
            // it is asked again on the next call.
            if (fallbackRowBinder == null && DefaultRowBinderFactory != null)
            {
                fallbackRowBinder = DefaultRowBinderFactory(this);
            }

            return fallbackRowBinder;
        }

        /// <summary>
        /// Static hook shared by all grids. It receives the grid and a control.
        /// </summary>
        public static Action<FlatGrid, Control> OnGridComboSelectNext { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IHangHoaRowBinder RowBinder
        {
            get => rowBinder;
            set
            {
                // Null clears the explicit binder, and ResolveColumns is called only for a
                // non-null one. Any fallback binder already created is then used again by
                // EnsureRowBinder.
                rowBinder = value;
                rowBinder?.ResolveColumns();
            }
        }

        /// <summary>
        /// Factory used by <see cref="EnsureRowBinder"/> when no <see cref="RowBinder"/> has been assigned.
        /// Null leaves the fallback path dormant.
        /// </summary>
        public static Func<FlatGrid, IHangHoaRowBinder> DefaultRowBinderFactory { get; set; }

        [DefaultValue(true)]
        public bool ShowFilterIconOnHoverOnly
        {
            get => showFilterIconOnHoverOnly;
            set
            {
                // Repaints only on an actual change, and only once a window handle exists.
                if (showFilterIconOnHoverOnly != value)
                {
                    showFilterIconOnHoverOnly = value;
                    if (IsHandleCreated)
                    {
                        Invalidate();
                    }
                }
            }
        }

        public string aaColNotNull { get; set; }
        public string EditorText { get; set; }

        public string ColColor { get; set; }

        public string GridViewName { get; set; }

        /// <summary>
        /// After clearing, AdjustLastColumnWidth has no stored base widths and falls back to
        /// minimum or default widths.
        /// </summary>
        public void ResetLayoutMetadata()
        {
            colViewMap.Clear();
            originalColWidths.Clear();
        }

        [DefaultValue(true)]
        [Category("Sydara"), Description("Tự động kéo dãn cột hiển thị cuối cùng để lấp đầy khoảng trống của lưới")]
        public bool ExtendLastCol
        {
            get => extendLastCol;
            set
            {
                if (extendLastCol != value)
                {
                    extendLastCol = value;
                    AdjustLastColumnWidth();
                }
            }
        }

        /// <summary>
        /// Quan trọng: Lưu kích thước gốc của cột vào dictionary. Phải được gọi khi tải giao diện hoặc khi tạo cột.
        /// </summary>
        public void SetOriginalColumnWidth(string colName, int width)
        {
            // Empty names and non-positive widths are ignored, so a zero-width column cannot
            // overwrite a known base width.
            if (!string.IsNullOrEmpty(colName) && width > 0)
            {
                originalColWidths[colName] = width;
            }
        }

        public void AdjustLastColumnWidth()
        {
            // Setting a column's Width raises OnColumnWidthChanged, which calls back here. The
            // isAdjustingLastColWidth flag stops that recursion.
            if (!ExtendLastCol || isAdjustingLastColWidth || Columns.Count == 0) return;
            // A grid that is not sized yet has no meaningful width to fill.
            if (this.Width <= 0 || this.Height <= 0 || this.ClientSize.Width <= 0) return;

            try
            {
                isAdjustingLastColWidth = true;

                // Tìm cột hiển thị cuối cùng (dẫn theo DisplayIndex cao nhất thay vì mảng Columns)
                DataGridViewColumn visibleLastCol = null;
                int maxDisplayIndex = -1;
                int totalFixedWidth = 0;

                // Finds the visible column with the highest DisplayIndex and sums the widths of
                // all other visible columns. Example: A(display 0, 100), B(display 2, 80),
                // C(display 1, 50) in collection order gives last = B and fixed = 100 + 50 = 150.
                foreach (DataGridViewColumn col in Columns)
                {
                    if (!col.Visible) continue;

                    if (col.DisplayIndex > maxDisplayIndex)
                    {
                        if (visibleLastCol != null)
                        {
                            totalFixedWidth += visibleLastCol.Width;
                        }
                        maxDisplayIndex = col.DisplayIndex;
                        visibleLastCol = col;
                    }
                    else
                    {
                        totalFixedWidth += col.Width;
                    }
                }

                // No visible columns means there is nothing to stretch. The finally block still
                // clears the flag.
                if (visibleLastCol == null) return;

                // Khôi phục chiều rộng hiển thị gốc của cột trước đó (nếu cột cuối hiện tại thay đổi)
                if (stretchedLastCol != null &&
                    !ReferenceEquals(stretchedLastCol, visibleLastCol) &&
                    ReferenceEquals(stretchedLastCol.DataGridView, this))
                {
                    // Restores the previously stretched column only if it still belongs to this
                    // grid and has a known base width. Its stretched width is already in the sum,
                    // so the sum is corrected by the difference. Example: stretched 300 and
                    // original 120 lowers fixed width by 180.
                    if (originalColWidths.TryGetValue(stretchedLastCol.Name, out int origW) && origW > 0 && stretchedLastCol.Width != origW)
                    {
                        if (stretchedLastCol.Visible)
                        {
                            totalFixedWidth += (origW - stretchedLastCol.Width);
                        }
                        stretchedLastCol.Width = origW;
                    }
                }

                // Remembered so that the next call can restore this column if the last column
                // changes.
                stretchedLastCol = visibleLastCol;

                // Chiều rộng khả dụng của ClientSize
                int availableGridWidth = this.ClientSize.Width;

                // Trừ chiều rộng đầu dòng nếu có hiển thị
                if (this.RowHeadersVisible)
                {
                    availableGridWidth -= this.RowHeadersWidth;
                }

                // Nhận biết nếu thanh cuộn dọc đang hiện
                bool verticalScrollBarVisible = Controls.OfType<VScrollBar>().FirstOrDefault()?.Visible ?? false;
                if (!verticalScrollBarVisible)
                {
                    int totalRowsHeight = (Rows.Count + (AllowUserToAddRows ? 1 : 0)) * RowTemplate.Height;
                    int headerHeight = ColumnHeadersVisible ? ColumnHeadersHeight : 0;
                    if (totalRowsHeight > (this.ClientSize.Height - headerHeight))
                    {
                        verticalScrollBarVisible = true;
                    }
                }

                if (verticalScrollBarVisible)
                {
                    availableGridWidth -= SystemInformation.VerticalScrollBarWidth;
                }

                // Đệm nhỏ nới lỏng để tránh thanh cuộn ngang tự sinh do sự thay đổi nhỏ nội suy viền
                const int edgePadding = 2;
                // Two pixels are held back from the available width.
                availableGridWidth -= edgePadding;

                int remainingWidth = availableGridWidth - totalFixedWidth;

                int finalColWidth;

                // Lấy lại chiều rộng gốc ưu tiên: Dictionary -> Thuộc tính cột -> Lớn nhất giữa MinimumWidth và chiều rộng mặc định.
                if (originalColWidths.TryGetValue(visibleLastCol.Name, out int baseW) && baseW > 0)
                {
                    finalColWidth = baseW;
                }
                else if (colViewMap.TryGetValue(visibleLastCol.Name, out ColView cv) && cv.ColSize > 0)
                {
                    finalColWidth = cv.ColSize;
                }
                else
                {
                    finalColWidth = Math.Max(visibleLastCol.MinimumWidth > 0 ? visibleLastCol.MinimumWidth : 40,
                                             GetDefaultColumnWidth(visibleLastCol.Name, visibleLastCol.ValueType, visibleLastCol.HeaderText));
                }

                // Nếu vùng còn trống bên phải lớn hơn nền tảng cơ sở, nới lỏng cột cuối cùng đến tràn vùng.
                int newWidth = Math.Max(finalColWidth, remainingWidth);

                // CHỈ cập nhật nếu khác biệt thực sự để chặn vòng lặp liên hồi
                if (visibleLastCol.Width != newWidth)
                {
                    visibleLastCol.Width = newWidth;
                }
            }
            finally
            {
                isAdjustingLastColWidth = false;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Kích thước toàn khung lưới đổi => tự động đẩy rộng giãn cột cuối
            AdjustLastColumnWidth();
            // The find bar and help panel are repositioned against the new size after the columns
            // are refit.
            PositionFindBar();
            PositionHelpPanel();
        }

        protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnWidthChanged(e);

            // Cập nhật dictionary khi người dùng TỰ kéo cột, nếu đang auto đổi size thì bỏ qua
            if (!isAdjustingLastColWidth && e.Column != null)
            {
                originalColWidths[e.Column.Name] = e.Column.Width;
                // A resize is attributed to the user only while a header-press snapshot exists.
                if (userResizeStartWidths != null)
                {
                    userResizedColumnName = e.Column.Name;
                }

                // Đồng bộ ColView.ColSize nếu có thay đổi
                if (colViewMap.TryGetValue(e.Column.Name, out ColView cv))
                {
                    cv.ColSize = e.Column.Width;
                }

                // Tái thiết lập kích cỡ cột cuối để đảm bảo fill
                AdjustLastColumnWidth();
            }

            // The footer repaints on every width change, including the automatic stretch.
            Footer?.Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Cleared on every press so that an earlier resize is never reported twice.
            userResizedColumnName = null;
            // The header band is Y from 0 to ColumnHeadersHeight. A press there snapshots every
            // column so that a later comparison can detect a resize or a drag.
            if (e.Button == MouseButtons.Left && e.Y >= 0 && e.Y <= this.ColumnHeadersHeight)
            {
                userResizeStartWidths = Columns.Cast<DataGridViewColumn>()
                    .ToDictionary(col => col.Name, col => col.Width, StringComparer.OrdinalIgnoreCase);
                userDragStartIndexes = Columns.Cast<DataGridViewColumn>()
                    .ToDictionary(col => col.Name, col => col.DisplayIndex, StringComparer.OrdinalIgnoreCase);

                HitTestInfo hit = this.HitTest(e.X, e.Y);
                userDraggedColumnName = hit.ColumnIndex >= 0 && hit.ColumnIndex < Columns.Count
                    ? Columns[hit.ColumnIndex].Name
                    : null;
            }
            else
            {
                // A press outside the header disarms detection, and CompleteUserColumnResize then
                // returns early.
                userResizeStartWidths = null;
                userDragStartIndexes = null;
                userDraggedColumnName = null;
            }
        }

        /// <summary>
        /// Depends on the snapshot taken in OnMouseDown. The state is copied to locals and cleared
        /// first, so a new press during the awaits cannot mix with this save.
        /// </summary>
        async void CompleteUserColumnResize(MouseEventArgs e)
        {
            var startWidths = userResizeStartWidths;
            var startIndexes = userDragStartIndexes;
            var draggedColumnName = userDraggedColumnName;
            var resizedColumnName = userResizedColumnName;
            userResizeStartWidths = null;
            userDragStartIndexes = null;
            userDraggedColumnName = null;
            userResizedColumnName = null;

            // Saving requires a left button, a header-press snapshot and AllowGridSetting.
            if (e.Button != MouseButtons.Left || startWidths == null || startIndexes == null || !AllowGridSetting)
            {
                return;
            }

            // Sized only by the user (program-driven fits do not qualify). Saved
            // off the UI thread.
            DataGridViewColumn resizedColumn = null;
            int resizedWidth = 0;
            if (!string.IsNullOrEmpty(resizedColumnName) && Columns.Contains(resizedColumnName))
            {
                var candidate = Columns[resizedColumnName];
                // Compares the stored base width, not the current one. Example: the user drags the
                // last column from 150 to 200, and the grid stretches it to 400. The saved width
                // is still 200.
                resizedWidth = originalColWidths.TryGetValue(candidate.Name, out var ownWidth) && ownWidth > 0
                    ? ownWidth : candidate.Width;
                if (startWidths.TryGetValue(candidate.Name, out var oldWidth) && oldWidth != resizedWidth)
                {
                    resizedColumn = candidate;
                }
            }

            // Reorder is saved before the width when both happened.
            DataGridViewColumn movedColumn = null;
            if (!string.IsNullOrEmpty(draggedColumnName) && Columns.Contains(draggedColumnName))
            {
                var candidate = Columns[draggedColumnName];
                // A column counts as moved only if its own display index differs from the
                // snapshot.
                if (startIndexes.TryGetValue(candidate.Name, out var oldIndex) && oldIndex != candidate.DisplayIndex)
                {
                    movedColumn = candidate;
                }
            }

            if (resizedColumn == null && movedColumn == null)
            {
                return;
            }

            string gridViewName = ReduceGridName(GridViewName);
            // With no usable grid name there is no key to save under.
            if (string.IsNullOrEmpty(gridViewName))
            {
                return;
            }

            try
            {
                // One-based display indexes are captured on the UI thread before any await.
                var displayIndexes = movedColumn != null ? ColumnDisplayIndexesForSave() : null;
                var changedColumnName = resizedColumn?.Name;
                var changedWidth = resizedWidth;
                // The awaitable lock serializes saves, so back-to-back drags write in the order
                // they happened.
                await layoutSaveLock.WaitAsync();
                try
                {
                    if (displayIndexes != null)
                    {
                        // A reorder is written before a width change when both happened.
                        await Task.Run(() => GridDefDb.UpdateDisplayIndexes(gridViewName, displayIndexes));
                    }
                    if (changedColumnName != null)
                    {
                        await Task.Run(() => GridDefDb.UpdateColSize(gridViewName, changedColumnName, changedWidth));
                    }
                }
                finally
                {
                    layoutSaveLock.Release();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so no exception escapes this async void
                // method.
                log.Error("Unable to save column layout for grid [{0}]: {1}", gridViewName, ex);
            }
        }

        Dictionary<string, int> ColumnDisplayIndexesForSave()
        {
            var result = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (DataGridViewColumn col in Columns)
            {
                // Stored one-based: DisplayIndex 0 is saved as 1.
                result[col.Name] = col.DisplayIndex + 1;
            }
            return result;
        }

        protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
        {
            base.OnColumnAdded(e);
            if (e.Column != null)
            {
                // Apply grid's HeaderSelectionBackColorTheme to the header cell so selection
                // matches the header background with primary text.
                if (e.Column.HeaderCell != null && e.Column.HeaderCell.Style != null)
                {
                    // Header cells get the theme's header selection background with a fixed dark
                    // text color.
                    e.Column.HeaderCell.Style.SelectionBackColor = HeaderSelectionBackColorTheme;
                    e.Column.HeaderCell.Style.SelectionForeColor = Color.FromArgb(15, 23, 42);
                }

                // Only the first seen width becomes the base width, so a width given earlier
                // through SetOriginalColumnWidth is kept.
                if (!originalColWidths.ContainsKey(e.Column.Name) && e.Column.Width > 0)
                {
                    originalColWidths[e.Column.Name] = e.Column.Width;
                }
            }

            AdjustLastColumnWidth();
        }

        protected override void OnColumnRemoved(DataGridViewColumnEventArgs e)
        {
            base.OnColumnRemoved(e);
            AdjustLastColumnWidth();
        }

        protected override void OnColumnStateChanged(DataGridViewColumnStateChangedEventArgs e)
        {
            base.OnColumnStateChanged(e);
            // A change in visibility or display state can change which column is last, so the
            // stretch is recomputed.
            if ((e.StateChanged & DataGridViewElementStates.Visible) != 0 || (e.StateChanged & DataGridViewElementStates.Displayed) != 0)
            {
                AdjustLastColumnWidth();
            }
        }

        protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnDisplayIndexChanged(e);
            // Several index changes from one reorder set the flag once. A single
            // ApplyColumnOrderChange then runs on the next message-loop turn, or at once if there
            // is no handle yet.
            if (!columnOrderChangePending)
            {
                columnOrderChangePending = true;

                // Coalesce a burst of display-index changes into one pass,
                // scheduled on the next UI message loop.
                if (IsHandleCreated)
                {
                    BeginInvoke((Action)ApplyColumnOrderChange);
                }
                else
                {
                    ApplyColumnOrderChange();
                }
            }
        }

        void ApplyColumnOrderChange()
        {
            // Cleared first so that changes made during or after this pass schedule a new pass.
            columnOrderChangePending = false;

            // The queued call can arrive after the grid has been disposed.
            if (IsDisposed)
            {
                return;
            }

            // Copies the current display order into the ColView entries.
            foreach (DataGridViewColumn col in Columns)
            {
                if (colViewMap.TryGetValue(col.Name, out var ccv))
                {
                    ccv.DisplayIndex = col.DisplayIndex;
                }
            }

            AdjustLastColumnWidth();
            EndQuickFilterColumnDrag();
            Footer?.Invalidate();
        }

        /// <summary>
        /// Scale factor relative to 96 DPI. For example, 144 DPI gives 1.5.
        /// </summary>
        float Dpi => this.GetDeviceDpi() / 96f;

        /// <summary>
        /// Cơ sở màu sắc chủ đạo cho toàn bộ lưới Sydara (ThemeColor). Viền focus,
        /// highlight ô chọn, accent STT sẽ được pha theo màu này.
        /// </summary>
        [Category("Sydara")]
        [Description("Màu sắc chủ đạo của lưới (ThemeColor), dùng cho viền focus, highlight chọn, accent STT, v.v.")]
        public Color ThemeColor
        {
            get => themeColor ?? HomeTheme.PrimaryColor;
            set
            {
                // The setter always reapplies styles and combo editor themes, even when the value
                // is unchanged. The cached date glyph bitmap is disposed and cleared.
                themeColor = value;
                ApplyThemeStyles();
                NotifyComboEditorsThemeChanged();
                dateGlyph?.Dispose();
                dateGlyph = null;
                Footer?.Invalidate();
            }
        }

        /// <summary>
        /// Màu nền chia cách dòng so le. Để rỗng thì mặc định dùng nền AdaGrid trắng
        /// hoặc pha nhẹ ThemeColor.
        /// </summary>
        [Category("Sydara")]
        [Description("Màu nền dòng so le (dòng lẻ). Để Empty sẽ tự động tính theo màu nền nhẹ Slate-50 hoặc pha nhẹ ThemeColor")]
        public Color AlternateRowBackColor
        {
            get
            {
                // An explicit color wins. Otherwise AdaGrid uses white and Theme blends 3.5
                // percent of ThemeColor into white.
                if (!alternateRowBackColor.IsEmpty) return alternateRowBackColor;
                if (IsAdaGridStyle) return Color.White;
                return HomeTheme.BlendWithWhite(ThemeColor, 0.035);
            }
            set
            {
                alternateRowBackColor = value;
                ApplyThemeStyles();
            }
        }

        [DefaultValue(DefaultGridFontSize)]
        [Category("Sydara")]
        [Description("Cỡ chữ hiển thị của các ô dữ liệu trên lưới")]
        public float GridFontSize
        {
            get => gridFontSize;
            set
            {
                // Clamped to 7.5–24. For example, 30 becomes 24 and 5 becomes 7.5.
                gridFontSize = Math.Max(7.5f, Math.Min(24f, value));
                ApplyFontStyles();
            }
        }

        [DefaultValue("Segoe UI")]
        [Category("Sydara")]
        [Description("Phông chữ hiển thị trên lưới")]
        public string GridFontFamily
        {
            get => gridFontFamily;
            set
            {
                // Empty or null names are ignored and the current family is kept.
                if (!string.IsNullOrEmpty(value))
                {
                    gridFontFamily = value;
                    ApplyFontStyles();
                }
            }
        }

        /// <summary>
        /// Sets both values before applying once. Unlike GridFontSize, the size here is only
        /// checked for being positive, not clamped.
        /// </summary>
        public void SetGridFont(string familyName, float size)
        {
            if (!string.IsNullOrEmpty(familyName))
            {
                gridFontFamily = familyName;
            }
            if (size > 0)
            {
                gridFontSize = size;
            }
            ApplyFontStyles();
        }

        /// <summary>
        /// Áp dụng font chữ tức thì lên mọi style (lưới + cột + header + dòng).
        /// </summary>
        public void ApplyFontStyles()
        {
            float dpi = Dpi;
            var rowFont = new Font(gridFontFamily, gridFontSize, FontStyle.Regular);
            // The header is bold and 1.5 points smaller, at least 8.5. At size 11 it is 9.5.
            var headerFont = new Font(gridFontFamily, Math.Max(8.5f, gridFontSize - 1.5f), FontStyle.Bold);

            this.Font = rowFont;
            if (RowsDefaultCellStyle != null) RowsDefaultCellStyle.Font = rowFont;
            if (AlternatingRowsDefaultCellStyle != null) AlternatingRowsDefaultCellStyle.Font = rowFont;
            if (ColumnHeadersDefaultCellStyle != null) ColumnHeadersDefaultCellStyle.Font = headerFont;
            if (RowHeadersDefaultCellStyle != null)
            {
                // Row headers are 2 points smaller, at least 8.
                RowHeadersDefaultCellStyle.Font = new Font(gridFontFamily, Math.Max(8f, gridFontSize - 2f), FontStyle.Regular);
            }

            // Quick-filter header height follows the font-based row height plus 4, scaled by DPI,
            // with a minimum of 30.
            ApplyQuickFilterHeaderLayout(Math.Max(30, (int)((BaseRowHeight() + 4) * dpi)), false);

            // Đồng bộ lại chiều cao dòng
            ApplyRowHeight();
            AdjustRowHeadersWidth();
        }

        /// <summary>
        /// Tự động co dải cột đầu dòng để vừa với số chữ số của số dòng.
        /// </summary>
        public void AdjustRowHeadersWidth()
        {
            if (!RowHeadersVisible) return;

            // Width grows with the digit count of RowCount, counting at least 2 digits. Example at
            // 96 DPI: 1234 rows is 4 digits, 16 + 4 × 8.5 = 50. Five rows gives 16 + 2 × 8.5 = 33,
            // raised to the minimum of 36.
            int rowCount = Math.Max(1, RowCount);
            int digits = rowCount.ToString().Length;
            // (16px padding ngang + 8.5px mỗi chữ số)
            int requiredWidth = (int)((16 + Math.Max(2, digits) * 8.5f) * Dpi);
            int finalWidth = Math.Max(Math.Max(36, (int)(36 * Dpi)), requiredWidth);

            // Assigned only on a change to avoid extra layout passes.
            if (RowHeadersWidth != finalWidth) RowHeadersWidth = finalWidth;
        }

        void NotifyComboEditorsThemeChanged()
        {
            foreach (var item in comboEditors.Values)
            {
                // Entries with no editor are skipped.
                item?.Editor?.ApplyThemeColor();
            }
        }
    }
}
