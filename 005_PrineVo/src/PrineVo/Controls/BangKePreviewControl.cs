/*
 * Shows a quick preview of one voucher: a header with number, type, date and status, a block of up
 * to six caption/value rows, a money card, and a tab strip holding the items grid, per-profile
 * extra tabs and a payments grid. A caller first calls BindMaster with the selected master
 * DataRow. BindMaster resolves the PreviewProfile for its LoaiCT, fills the header and info rows,
 * rebuilds the tab set and puts the detail grids into a loading state. The caller then calls
 * LoadDetailsAsync or one of the BindDetails overloads to fill the grids. Detail tables are copied
 * and given a virtual total row before display, and the debt figure is recomputed from the
 * payments once they arrive. The fields currentID1, currentLoaiCT, _currentMasterFields and
 * _extraTabs tie binding to the click handlers, the open/print events and the Excel export, which
 * writes the visible grids into one workbook.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PrineVo.Controls.Loading;
using PrineVo.Forms;
using PrineVo.Forms.Preview;
using PrineVo.Home.Services;
using FontAwesome.Sharp;
using NLog;
using OfficeOpenXml;
using OfficeOpenXml.Style;
namespace PrineVo.Controls
{
    /// <summary>
    /// Xem nhanh chi tiết phiếu: thông tin chung, mặt hàng, thanh toán và các tab theo nhóm phiếu.
    /// Chi tiết được nạp theo LoaiCT + ID1.
    /// </summary>
    public class BangKePreviewControl : UserControl
    {
        /// <summary>
        /// One logger shared by every instance; it records load failures, export errors and
        /// profiles that declare more info fields than there are label rows.
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        // Font đặt tĩnh tránh tạo lại khi hiển thị lại chi tiết phiếu.
        private static readonly Font TotalFont = new Font("Arial", 9.75f, FontStyle.Bold);
        /// <summary>
        /// Value fonts for the info rows are shared statics, so ApplyMasterFieldsToUI can switch a
        /// label between regular, bold and italic on every rebind without creating new Font
        /// objects.
        /// </summary>
        private static readonly Font ValueFontRegular = new Font("Arial", 9.5f, FontStyle.Regular);
        private static readonly Font ValueFontBold = new Font("Arial", 9.5f, FontStyle.Bold);
        private static readonly Font ValueFontItalic = new Font("Arial", 9.5f, FontStyle.Italic);
        /// <summary>
        /// Text passed to ShowLoading on each detail grid while its data is still being fetched.
        /// </summary>
        private const string LoadingMessage = "Đang tải...";

        // Cột kỹ thuật của chứng từ/hàng hóa, ẩn khi dựng lưới tự động.
        private static readonly HashSet<string> TechnicalHiddenColumns =
            new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "ID1", "ID2", "ID", "RowGuid", "Color", "Huy", "SttHang", "MaChiNhanh", "LoaiCT",
                "MaKhoXuat", "MaKhoNhap", "IsKhuyenMai", "TaxCode", "MaLoai", "Type",
                "MaNV", "NgayLap", "DaGhiSo", "HienThi", "Status", "Timestamp", "GiaTruoc", "GiaVon",
                "KhuyenMai", "STTien", "STCK", "Field1", "Field2", "Field3", "Field4", "Field5",
                "MaDVTCW", "SoLuongCW", "HSQDCW", "DoDai", "DoRong", "SoLuongM2", "KhoiLuong",
                "TrongLuong", "CongThuc", "IdLot", "SoLot", "ID1Ref", "ID2Ref", "TenHang2",
                "IDItemReft", "TenQuyCach", "ViTriKho",
                "LoaiGC", "DonGiaGC", "ThanhTienGC", "SoLuongGC",
                "ThanhTienDV", "Num1", "Num2", "Num3", "Num4", "Num5",
                "MaXe", "LineType", "DoDay", "MoHinhGia", "DonGiaDV", "SoLuongDV",
                "DonGiaNet", "ThanhTienCP", "DonGiaCP", "SoLuongCP", "RowOrder", "SeriNo", "MaBarCode"
            };

        /// <summary>
        /// Process-wide switch that is read inside BindMaster. The debt row shows only when this
        /// flag and the profile's ShowDebt are both true, so changing it takes effect on the next
        /// BindMaster call.
        /// </summary>
        public static bool EnableDebtDisplay { get; set; } = false;

        // Màu xuất Excel
        private static readonly System.Drawing.Color ExportHeaderBack = System.Drawing.Color.FromArgb(240, 247, 255);
        /// <summary>
        /// Border colours for exported sheets: WriteGrid uses ExportHeaderBorder around header
        /// cells and ExportCellBorder around every data cell.
        /// </summary>
        private static readonly System.Drawing.Color ExportHeaderBorder = System.Drawing.Color.FromArgb(173, 216, 230);
        private static readonly System.Drawing.Color ExportCellBorder = System.Drawing.Color.FromArgb(224, 224, 224);

        // Tên cấu hình lưới của nhóm phiếu hiện tại; nguồn khai báo là PreviewProfile.GridName.
        private string CurrentGridName => string.IsNullOrEmpty(_currentProfile?.GridName) ? "S04F_HoaDonBanSi.g" : _currentProfile.GridName;
        /// <summary>
        /// Master row passed to the last BindMaster call, or null after the view was cleared.
        /// </summary>
        private DataRow currentRow;
        /// <summary>
        /// LoaiCT resolved by BindMaster. It is passed with OpenVoucherRequested and
        /// PrintVoucherRequested, and PnlIcon_Paint matches it against substrings to pick the
        /// header icon.
        /// </summary>
        private string currentLoaiCT = string.Empty;
        /// <summary>
        /// ID1 of the shown voucher. When it is empty, the open, print and export buttons do
        /// nothing.
        /// </summary>
        private string currentID1 = string.Empty;
        /// <summary>
        /// Partner code read from PreviewFields.PartnerCodeColumns; it is reset by ClearView.
        /// </summary>
        private string currentMaKH = string.Empty;
        /// <summary>
        /// Total payable captured by BindMaster. BindPayments and BindDetails subtract the sum of
        /// the listed payments from it to recompute the outstanding debt.
        /// </summary>
        private decimal _currentTongTien = 0;
        /// <summary>
        /// True when the debt row is visible for the current voucher. The payment binders recompute
        /// the debt only while this is set.
        /// </summary>
        private bool _shouldShowConNo = false;

        /// <summary>
        /// Field info đã giải mã của phiếu đang hiển thị; dùng để render khung thông tin chung
        /// và xuất Excel.
        /// </summary>
        private sealed class MasterFieldInfo
        {
            /// <summary>
            /// Label text for the caption column, copied from the PreviewField definition.
            /// </summary>
            public string Caption { get; set; }
            /// <summary>
            /// Display text. For Link fields it is "code - name", falling back to whichever part is
            /// present; for Date fields it is already formatted as dd/MM/yyyy.
            /// </summary>
            public string Value { get; set; }
            /// <summary>
            /// Kind chooses the value styling in ApplyMasterFieldsToUI: link, note (italic), badge
            /// (coloured bold) or plain.
            /// </summary>
            public PreviewFieldKind Kind { get; set; }
            /// <summary>
            /// Raw colour text read from the profile's ColorColumn, used only for Badge fields.
            /// ParseColor turns it into a Color and falls back to dark text when it is empty or
            /// invalid.
            /// </summary>
            public string ColorValue { get; set; }
            /// <summary>
            /// True only for a Link field that has both a code and an EntityType. Only then does a
            /// click on the value label open the entity.
            /// </summary>
            public bool IsLink { get; set; }
            /// <summary>
            /// Entity type passed to ViewProvider.ShowGlobalEntity together with EntityCode when a
            /// link label is clicked.
            /// </summary>
            public string EntityType { get; set; }
            /// <summary>
            /// Code part of a Link field, kept apart from the combined Value so a click can open
            /// the entity by code alone.
            /// </summary>
            public string EntityCode { get; set; }
        }

        /// <summary>
        /// Profile for the current LoaiCT, set in BindMaster. It supplies the info fields, the
        /// extra tab definitions, payment visibility, ShowDebt and the grid name used for captions.
        /// </summary>
        private PreviewProfile _currentProfile = PreviewProfiles.Default;
        // Panel thông tin chính; lưu chiều cao gốc để khi mở thêm dòng thứ 6
        // không tạo khoảng trống thừa ở nhóm phiếu 5 dòng.
        private int _summaryBaseHeight = -1;
        /// <summary>
        /// Height in pixels of one info row, measured on the first ApplyInfoRowCount call; for
        /// example, a 126-pixel table divided by 5 gives 25. Opening a sixth row grows the summary
        /// panel by this much.
        /// </summary>
        private int _infoRowUnit = 25;
        /// <summary>
        /// Number of info rows currently laid out, 5 or 6. It starts at 5 to match the designer row
        /// styles, so a 5-row profile skips the relayout.
        /// </summary>
        private int _infoRowsShown = 5;

        // Field info của phiếu hiện tại, theo thứ tự các dòng nhãn → giá trị.
        private readonly List<MasterFieldInfo> _currentMasterFields = new List<MasterFieldInfo>();

        // Tab động theo định nghĩa nhóm phiếu; tab Thanh toán giữ lưới cũ.
        private PreviewProfile _extraTabsProfile;
        /// <summary>
        /// Extra tab views in the same order as _extraTabsProfile.Tabs. Loaders pair them by index
        /// with load.Tabs and detail.TabTables, so the order must not change between building and
        /// binding.
        /// </summary>
        private readonly List<ExtraTabView> _extraTabs = new List<ExtraTabView>();

        /// <summary>
        /// Groups one profile tab definition with the TabPage and grid built for it, so handlers
        /// and binders can reach all three together.
        /// </summary>
        private sealed class ExtraTabView
        {
            /// <summary>
            /// Tab definition. It supplies the title, columns, HasTotal, and the
            /// EntityType/EntityColumn pair used by double-click.
            /// </summary>
            public PreviewTab Def { get; set; }
            /// <summary>
            /// Page inserted into tabDetail. ApplyProfileTabs removes and disposes it when the
            /// profile changes.
            /// </summary>
            public TabPage Page { get; set; }
            /// <summary>
            /// Read-only grid built from the tab's column definitions; it is bound to a display
            /// copy of the tab's DataTable.
            /// </summary>
            public DataGridView Grid { get; set; }
        }
        /// <summary>
        /// Raised with (ID1, LoaiCT) by the open button, only while a voucher is bound.
        /// </summary>
        public event Action<string, string> OpenVoucherRequested;
        /// <summary>
        /// Raised with (ID1, LoaiCT) by the print button, under the same rule as opening.
        /// </summary>
        public event Action<string, string> PrintVoucherRequested;
        /// <summary>
        /// Raised by the close button whether or not a voucher is bound.
        /// </summary>
        public event Action CloseRequested;

        /// <summary>
        /// Giải mã field info của nhóm phiếu từ dòng master; field HideWhenEmpty trống bị bỏ qua.
        /// </summary>
        private void BuildMasterFields(DataRow row, PreviewProfile profile)
        {
            // Clearing first keeps fields from the previous voucher out of the labels, the click
            // handlers and the export.
            _currentMasterFields.Clear();
            foreach (PreviewField definition in profile.Fields)
            {
                MasterFieldInfo value = new MasterFieldInfo
                {
                    Caption = definition.Caption,
                    Kind = definition.Kind
                };

                switch (definition.Kind)
                {
                    case PreviewFieldKind.Link:
                        // Link value example: code "KH01" with name "Khách lẻ" gives "KH01 - Khách
                        // lẻ". Only a name gives the name, only a code gives the code, and neither
                        // gives an empty string.
                        string code = GetColValue(row, definition.Columns);
                        string name = GetColValue(row, definition.NameColumns);
                        value.Value = string.IsNullOrEmpty(name) ? code : (string.IsNullOrEmpty(code) ? name : code + " - " + name);
                        // A name without a code, or a definition without EntityType, is shown as
                        // plain bold text rather than as a clickable link.
                        value.IsLink = !string.IsNullOrEmpty(code) && !string.IsNullOrEmpty(definition.EntityType);
                        value.EntityType = definition.EntityType;
                        value.EntityCode = code;
                        break;
                    case PreviewFieldKind.Date:
                        string rawDate = GetColValue(row, definition.Columns);
                        // An empty date stays empty so HideWhenEmpty can drop it. A value that
                        // does not parse is shown as it was stored.
                        value.Value = string.IsNullOrEmpty(rawDate) ? string.Empty : FormatDate(rawDate);
                        break;
                    case PreviewFieldKind.Badge:
                        value.Value = GetColValue(row, definition.Columns);
                        // The badge colour comes from another column of the same row, so each
                        // voucher can colour its badge differently.
                        value.ColorValue = string.IsNullOrEmpty(definition.ColorColumn)
                            ? string.Empty
                            : GetColValue(row, new[] { definition.ColorColumn });
                        break;
                    default:
                        value.Value = GetColValue(row, definition.Columns);
                        break;
                }

                // HideWhenEmpty: dòng trống bị ẩn để nhường khoảng cho các dòng còn lại.
                if (definition.HideWhenEmpty && string.IsNullOrEmpty(value.Value))
                {
                    // A skipped field moves the later fields up one row. The label index in
                    // HandleMasterFieldClick follows this shortened list, not the profile's field
                    // order.
                    continue;
                }

                _currentMasterFields.Add(value);
            }
        }

        /// <summary>
        /// Mở thêm dòng khi phiếu có nhiều hơn 5 field chung. Tỷ lệ dòng chia lại
        /// + panel master cao thêm một dòng nên giá trị không bị ép. Nhóm 5 dòng giữ nguyên.
        /// </summary>
        private void ApplyInfoRowCount(int rows)
        {
            // Measured only once, on the first call, while the table still has its designer layout
            // of five equal rows. Every later height is derived from this base.
            if (_summaryBaseHeight < 0)
            {
                _summaryBaseHeight = pnlMasterSummary.Height;
                _infoRowUnit = Math.Max(1, (int)Math.Round(tblMasterInfo.Height / 5.0));
            }

            // Nothing to do when the requested row count is already laid out; this also covers the
            // first call for a 5-row profile.
            if (rows == _infoRowsShown)
            {
                return;
            }

            tblMasterInfo.SuspendLayout();
            // The designer declares six RowStyles. With rows=6 each gets 100/6 percent; with
            // rows=5 the sixth is set to absolute 0 so it takes no space.
            for (int i = 0; i < tblMasterInfo.RowStyles.Count; i++)
            {
                tblMasterInfo.RowStyles[i] = i < rows
                    ? new RowStyle(SizeType.Percent, 100f / rows)
                    : new RowStyle(SizeType.Absolute, 0f);
            }
            // Example: base 142 and unit 25 give 167 pixels for six rows; going back to five
            // restores 142.
            pnlMasterSummary.Height = _summaryBaseHeight + ((rows - 5) * _infoRowUnit);
            tblMasterInfo.ResumeLayout(true);
            _infoRowsShown = rows;
        }

        /// <summary>
        /// Copies _currentMasterFields into the six fixed caption/value label pairs. Pairs with no
        /// field are hidden, and the row count switches between 5 and 6.
        /// </summary>
        private void ApplyMasterFieldsToUI()
        {
            // Array positions match the indexes used by the label Click handlers in InitEvents, so
            // position i always shows _currentMasterFields[i].
            Label[] caps = { lblCapKH, lblCapNV, lblCapKho, lblCapBG, lblCapNote, lblCapExtra };
            Label[] vals = { lblValKH, lblValNV, lblValKho, lblValBG, lblValNote, lblValExtra };

            // Fields beyond the sixth are logged and not shown, but they stay in the list and are
            // still exported to Excel.
            if (_currentMasterFields.Count > caps.Length)
            {
                log.Warn("Khai báo preview LoaiCT={0} có {1} field info, chỉ hiện {2} field đầu",
                    currentLoaiCT, _currentMasterFields.Count, caps.Length);
            }

            Color primary = HomeTheme.PrimaryColor;
            for (int i = 0; i < caps.Length; i++)
            {
                Label cap = caps[i];
                Label val = vals[i];
                if (i < _currentMasterFields.Count)
                {
                    MasterFieldInfo field = _currentMasterFields[i];
                    cap.Text = field.Caption;
                    // An empty value is shown as an em dash, so the row keeps its caption instead
                    // of looking blank.
                    val.Text = string.IsNullOrEmpty(field.Value) ? "—" : field.Value;
                    cap.Visible = true;
                    val.Visible = true;
                    // Giá trị liên kết: con trỏ Hand, click mở thực thể tương ứng.
                    val.Cursor = field.IsLink ? Cursors.Hand : Cursors.Default;
                    // Each branch sets both ForeColor and Font because the labels are reused, so
                    // no style from the previous voucher is left behind.
                    if (field.IsLink)
                    {
                        val.ForeColor = primary;
                        val.Font = ValueFontBold;
                    }
                    else if (field.Kind == PreviewFieldKind.Note)
                    {
                        val.ForeColor = Color.FromArgb(71, 85, 105);
                        val.Font = ValueFontItalic;
                    }
                    else if (field.Kind == PreviewFieldKind.Badge)
                    {
                        val.ForeColor = ParseColor(field.ColorValue, Color.FromArgb(15, 23, 42));
                        val.Font = ValueFontBold;
                    }
                    else
                    {
                        val.ForeColor = Color.FromArgb(15, 23, 42);
                        val.Font = ValueFontRegular;
                    }
                }
                else
                {
                    cap.Text = string.Empty;
                    val.Text = string.Empty;
                    cap.Visible = false;
                    val.Visible = false;
                }
            }

            // Nhiều hơn 5 field → mở dòng thứ 6.
            ApplyInfoRowCount(_currentMasterFields.Count > 5 ? 6 : 5);
        }

        /// <summary>
        /// Turns an HTML colour text such as "#DC2626" or a known colour name into a Color. Blank,
        /// unknown or unparsable text returns the fallback instead of throwing.
        /// </summary>
        private static Color ParseColor(string value, Color fallback)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return fallback;
            }

            try
            {
                Color color = ColorTranslator.FromHtml(value.Trim());
                return color.IsEmpty ? fallback : color;
            }
            catch
            {
                return fallback;
            }
        }

        /// <summary>
        /// Sets up the designer controls, wires the handlers once, applies the theme and turns on
        /// double buffering for the two fixed grids.
        /// </summary>
        public BangKePreviewControl()
        {
            InitializeComponent();
            // Column generation is turned off so binding a DataTable or DTO list keeps only the
            // columns this control adds.
            gridItems.AutoGenerateColumns = false;
            gridPayments.AutoGenerateColumns = false;
            InitEvents();
            // Áp màu theme hiện tại
            UpdateTheme();
            // Bật double buffering cho lưới để giảm nháy khi bind dữ liệu.
            EnableDoubleBuffering(gridItems);
            EnableDoubleBuffering(gridPayments);
        }

        /// <summary>
        /// Thiết lập các sự kiện click cho các nút, nhãn liên kết và lưới.
        /// </summary>
        private void InitEvents()
        {
            // The button handlers read currentID1 and currentLoaiCT when clicked, so they always
            // act on the most recently bound voucher.
            btnOpenF2.Click += (s, e) => { if (!string.IsNullOrEmpty(currentID1)) OpenVoucherRequested?.Invoke(currentID1, currentLoaiCT); };
            btnPrintF9.Click += (s, e) => { if (!string.IsNullOrEmpty(currentID1)) PrintVoucherRequested?.Invoke(currentID1, currentLoaiCT); };
            btnExportXlsx.Click += BtnExportXlsx_Click;
            btnClose.Click += (s, e) => CloseRequested?.Invoke();

            // Liên kết master: click "Mã - Tên" mở thực thể bằng ViewProvider.ShowGlobalEntity.
            lblValKH.Click += (s, e) => HandleMasterFieldClick(0);
            // Each value label passes its fixed row index; HandleMasterFieldClick checks the index
            // against the current field list.
            lblValNV.Click += (s, e) => HandleMasterFieldClick(1);
            lblValKho.Click += (s, e) => HandleMasterFieldClick(2);
            lblValBG.Click += (s, e) => HandleMasterFieldClick(3);
            lblValNote.Click += (s, e) => HandleMasterFieldClick(4);
            lblValExtra.Click += (s, e) => HandleMasterFieldClick(5);

            // Nháy đúp dòng hàng mở thông tin hàng hóa theo mã đang chọn.
            gridItems.CellDoubleClick += (s, e) =>
            {
                // The header row (-1) and the last row are ignored. In both binding modes the last
                // row is the virtual total, which has no item code.
                if (e.RowIndex < 0 || e.RowIndex >= gridItems.Rows.Count - 1) return;
                if (gridItems.Rows[e.RowIndex].DataBoundItem is DataRowView drv)
                {
                    // Lấy mã hàng từ cột "MaHang" trong DataRow
                    string maHang = string.Empty;
                    if (drv.Row.Table.Columns.Contains("MaHang") && drv.Row["MaHang"] != DBNull.Value)
                    {
                        maHang = drv.Row["MaHang"].ToString().Trim();
                    }
                    if (!string.IsNullOrEmpty(maHang))
                    {
                        ViewProvider.Instance?.ShowGlobalEntity("HangHoa", maHang);
                    }
                }
                else if (gridItems.Rows[e.RowIndex].DataBoundItem is BangKePreviewItemDto item)
                {
                    // Fallback cho POCO (nếu có lưới POCO)
                    if (item.STT > 0 && !string.IsNullOrEmpty(item.MaHang))
                    {
                        ViewProvider.Instance?.ShowGlobalEntity("HangHoa", item.MaHang);
                    }
                }
            };

            // Dòng tổng trong lưới được vẽ đậm nhấn mạnh
            gridItems.CellFormatting += (s, e) =>
            {
                // Guards against format requests for row indexes outside the current rows while
                // the data source is being swapped.
                if (e.RowIndex < 0 || e.RowIndex >= gridItems.Rows.Count) return;

                bool isTotalRow = false;
                if (gridItems.Rows[e.RowIndex].DataBoundItem is DataRowView rv)
                {
                    // With DataTable binding the total is the last row appended by
                    // SetupDynamicItemGrid. The count>1 test keeps a grid with a single row from
                    // treating that row as a total.
                    isTotalRow = (e.RowIndex == gridItems.Rows.Count - 1 && gridItems.Rows.Count > 1);
                }
                else if (gridItems.Rows[e.RowIndex].DataBoundItem is BangKePreviewItemDto item)
                {
                    // With DTO binding, BindDetails marks the virtual total with STT 0.
                    isTotalRow = (item.STT == 0);
                }

                if (isTotalRow)
                {
                    e.CellStyle.Font = TotalFont;
                    e.CellStyle.BackColor = Color.FromArgb(248, 250, 252);
                    e.CellStyle.ForeColor = Color.FromArgb(15, 23, 42);

                    // Xóa sạch các ô không cần thiết ở dòng tổng (STT, DonGia, GiaBan, GiaBanLe, GiaMua, DonGiaVon)
                    if (e.ColumnIndex >= 0 && e.ColumnIndex < gridItems.Columns.Count)
                    {
                        string dataPropertyName = gridItems.Columns[e.ColumnIndex].DataPropertyName;
                        // Per-unit prices and the row number are blanked on the total row. In DTO
                        // mode the total carries whatever default those fields hold, and a summed
                        // price would mean nothing.
                        if (string.Equals(dataPropertyName, "STT", StringComparison.OrdinalIgnoreCase) ||
                            string.Equals(dataPropertyName, "DonGia", StringComparison.OrdinalIgnoreCase) ||
                            string.Equals(dataPropertyName, "GiaBan", StringComparison.OrdinalIgnoreCase) ||
                            string.Equals(dataPropertyName, "GiaBanLe", StringComparison.OrdinalIgnoreCase) ||
                            string.Equals(dataPropertyName, "GiaMua", StringComparison.OrdinalIgnoreCase) ||
                            string.Equals(dataPropertyName, "DonGiaVon", StringComparison.OrdinalIgnoreCase))
                        {
                            e.Value = string.Empty;
                            e.FormattingApplied = true;
                        }
                    }
                }
            };

            // Payments Table
            colPaySoTien.DefaultCellStyle.Format = "#,##0";
            colPaySoTien.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            // Vẽ icon theo loại chứng từ
            pnlIcon.Paint += PnlIcon_Paint;
        }

        private void HandleMasterFieldClick(int index)
        {
            // The index may point past the list when fewer fields were built than there are
            // labels, so it is checked before use.
            if (index >= 0 && index < _currentMasterFields.Count)
            {
                var field = _currentMasterFields[index];
                if (field != null && field.IsLink && !string.IsNullOrEmpty(field.EntityType) && !string.IsNullOrEmpty(field.EntityCode))
                {
                    ViewProvider.Instance?.ShowGlobalEntity(field.EntityType, field.EntityCode);
                }
            }
        }
        /// <summary>
        /// DataGridView.DoubleBuffered is protected, so it is set by reflection. Any failure is
        /// ignored and leaves the grid single-buffered.
        /// </summary>
        private static void EnableDoubleBuffering(DataGridView dgv)
        {
            try
            {
                typeof(DataGridView).InvokeMember("DoubleBuffered",
                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetProperty,
                    null, dgv, new object[] { true });
            }
            catch { }
        }

        /// <summary>
        /// Applies HomeTheme.PrimaryColor and two blends of it to the icon panel, headline labels,
        /// open button and grid selection colours. Callers can run it again after a theme change.
        /// </summary>
        public void UpdateTheme()
        {
            Color primaryColor = HomeTheme.PrimaryColor;
            Color highlight = HomeTheme.BlendWithWhite(primaryColor, 0.12);
            Color softBorder = HomeTheme.BlendWithWhite(primaryColor, 0.4);
            pnlIcon.BackColor = highlight;
            lblVoucherNo.ForeColor = primaryColor;
            lblValTongTT.ForeColor = primaryColor;
            btnOpenF2.ForeColor = primaryColor;
            btnOpenF2.IconColor = primaryColor;
            btnOpenF2.FlatAppearance.BorderColor = softBorder;
            btnOpenF2.BackColor = highlight;

            // Cập nhật màu selection cho grid
            gridItems.DefaultCellStyle.SelectionBackColor = highlight;
            gridPayments.DefaultCellStyle.SelectionBackColor = highlight;
            // Extra tab grids clone gridPayments' cell style when they are created, so existing
            // ones need their own update here. Grids created later pick up the new colour from the
            // clone.
            foreach (var tab in _extraTabs)
            {
                tab.Grid.DefaultCellStyle.SelectionBackColor = highlight;
            }

            // The icon bitmap is drawn in the Paint handler, so the panel must repaint to show the
            // new colour.
            pnlIcon.Invalidate();
        }

        private void PnlIcon_Paint(object sender, PaintEventArgs e)
        {
            // Bật chất lượng cao cho vẽ icon mượt
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // Vẽ icon theo loại chứng từ
            Color iconColor = HomeTheme.PrimaryColor;

            // Tests run in order and the first match wins. For example, a LoaiCT containing both
            // "Thu" and "Xuat" gets the money icon. An empty LoaiCT, as after ClearView, keeps the
            // invoice icon.
            IconChar currentIcon = IconChar.FileInvoiceDollar;
            if (currentLoaiCT.IndexOf("Thu", StringComparison.OrdinalIgnoreCase) >= 0)
                currentIcon = IconChar.MoneyBillWave;
            else if (currentLoaiCT.IndexOf("Chi", StringComparison.OrdinalIgnoreCase) >= 0)
                currentIcon = IconChar.HandHoldingDollar;
            else if (currentLoaiCT.IndexOf("Nhap", StringComparison.OrdinalIgnoreCase) >= 0 ||
                     currentLoaiCT.IndexOf("PNK", StringComparison.OrdinalIgnoreCase) >= 0)
                currentIcon = IconChar.BoxesPacking;
            else if (currentLoaiCT.IndexOf("Xuat", StringComparison.OrdinalIgnoreCase) >= 0 ||
                     currentLoaiCT.IndexOf("PXK", StringComparison.OrdinalIgnoreCase) >= 0)
                currentIcon = IconChar.TruckLoading;

            Bitmap bmp = SydaraIconCache.Get(currentIcon, iconColor, 20);
            if (bmp != null)
            {
                // Centres the 20-pixel bitmap; in the 36×36 designer panel it is drawn at offset
                // 8,8.
                int drawX = (pnlIcon.Width - bmp.Width) / 2;
                int drawY = (pnlIcon.Height - bmp.Height) / 2;
                e.Graphics.DrawImage(bmp, drawX, drawY);
            }
        }

        /// <summary>
        /// Bind thông tin chung của phiếu từ dòng master; row null thì xóa trắng preview.
        /// </summary>
        public void BindMaster(DataRow row, string defaultLoaiCT)
        {
            // Stored before the null check, so a cleared view also forgets the previous row.
            currentRow = row;
            if (row == null)
            {
                ClearView();
                return;
            }

            currentID1 = GetColValue(row, "ID1", "id1");
            // LoaiCT comes from the row itself through PreviewProfiles.ResolveLoaiCT, with
            // defaultLoaiCT handed over for rows that do not carry it. The profile is then looked
            // up by the resolved value.
            currentLoaiCT = PreviewProfiles.ResolveLoaiCT(row, defaultLoaiCT);
            _currentProfile = PreviewProfiles.Get(currentLoaiCT);
            currentMaKH = GetColValue(row, PreviewFields.PartnerCodeColumns);

            // Candidate columns are tried in order. GetColValue stops at the first column that
            // exists and is not DBNull, even if its trimmed text is empty; the voucher number then
            // falls back to ID1.
            string valSoCT = GetColValue(row, "SoChungTu", "soChungTu", "ID2", "SoHoaDon", "SoPhieu");
            string valNgay = GetColValue(row, "NgayLap", "ngayLap", "Ngay");
            string valTrangThai = GetColValue(row, "TenTrangThai", "TrangThaiCT", "TrangThai");

            string typeLabel = !string.IsNullOrEmpty(_currentProfile.TenLoaiCT)
                ? _currentProfile.TenLoaiCT
                : (string.IsNullOrEmpty(currentLoaiCT) ? "Chứng từ" : currentLoaiCT);

            // Each amount takes the first candidate column that converts to decimal, otherwise 0.
            decimal tongTT = GetColDecimal(row, "TongTien", "TongThanhToan", "SoTien");
            decimal daThu = GetColDecimal(row, "DaThu", "DaThanhToan", "TienDaTra");
            decimal conNo = GetColDecimal(row, "ConNo", "TienConNo");
            decimal tienHang = GetColDecimal(row, "TienHang");
            decimal tienCK = GetColDecimal(row, "TienCK", "ChietKhau");

            // Goods amount is derived when the row lacks it; e.g. total 1,000,000 with discount
            // 50,000 gives 1,050,000.
            if (tienHang == 0m && tongTT > 0) tienHang = tongTT + tienCK;

            // Voucher number first, ID1 otherwise, so the headline is not blank while the voucher
            // has an ID.
            lblVoucherNo.Text = string.IsNullOrEmpty(valSoCT) ? currentID1 : valSoCT;
            lblSubInfo.Text = typeLabel + (string.IsNullOrEmpty(valNgay) ? "" : " • " + FormatDate(valNgay));

            // Trạng thái
            if (!string.IsNullOrEmpty(valTrangThai))
            {
                lblStatusBadge.Text = valTrangThai;
                lblStatusBadge.Visible = true;
                // Status success
                bool isSuccess = valTrangThai.IndexOf("Ghi sổ", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                 valTrangThai.IndexOf("Thu đủ", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                 valTrangThai.IndexOf("Đã giao", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                 valTrangThai.IndexOf("Đã đặt", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                 valTrangThai.IndexOf("Hoàn thành", StringComparison.OrdinalIgnoreCase) >= 0;
                lblStatusBadge.BackColor = isSuccess ? Color.FromArgb(220, 252, 231) : Color.FromArgb(254, 243, 199);
                lblStatusBadge.ForeColor = isSuccess ? Color.FromArgb(22, 101, 52) : Color.FromArgb(146, 64, 14);
            }
            else
            {
                lblStatusBadge.Visible = false;
            }

            // Thông tin chứng từ theo nhóm phiếu: field info của nhóm gán vào khung thông tin chung.
            BuildMasterFields(row, _currentProfile);
            ApplyMasterFieldsToUI();

            lblValTienHang.Text = FormatMoney(tienHang);
            // A positive discount is shown with a leading minus, for example 50,000 as "-50,000
            // ₫". Zero or a negative discount shows "0 ₫".
            lblValCK.Text = tienCK > 0 ? "-" + FormatMoney(tienCK) : "0 ₫";

            // Config and Display Công nợ
            _currentTongTien = tongTT;
            // Captured here so BindPayments can later recompute the debt against this total.
            _shouldShowConNo = EnableDebtDisplay && _currentProfile.ShowDebt;

            lblCapConNo.Visible = _shouldShowConNo;
            lblValConNo.Visible = _shouldShowConNo;

            if (_shouldShowConNo)
            {
                // When the row has no debt or paid figures but has a total, the full total is
                // shown as owed; for example, 500,000 total shows 500,000 in red. This is
                // provisional until payments are bound.
                if (conNo == 0 && daThu == 0 && tongTT > 0) conNo = tongTT;
                lblValConNo.Text = FormatMoney(conNo);
                lblValConNo.ForeColor = conNo > 0 ? Color.FromArgb(220, 38, 38) : Color.FromArgb(22, 101, 52);
            }

            lblValTongTT.Text = FormatMoney(tongTT);

            // Dựng tab theo định nghĩa nhóm phiếu, xóa chi tiết cũ và hiện trạng thái đang tải.
            ApplyProfileTabs(_currentProfile);
            gridItems.DataSource = null;
            gridPayments.DataSource = null;
            tabHangHoa.Text = "Mặt hàng";
            tabThanhToan.Text = "Thanh toán";
            // Clears old extra tab data and resets tab titles, removing the counts left from the
            // previous voucher.
            ClearExtraTabs();
            ShowDetailsLoading();
            lblDataSource.Text = "⚡ Đang tải chi tiết...";

            pnlIcon.Invalidate();
        }

        // Nạp mặt hàng, thanh toán và các tab động song song; mỗi phần bind khi sẵn sàng.
        public async Task LoadDetailsAsync(string loaiCT, string id1, CancellationToken cancellationToken)
        {
            // VoucherDetailRegistry.StartLoad returns separate tasks for items, payments and each
            // extra tab. Each part is bound as soon as its own task finishes, so a slow tab does
            // not delay the item grid.
            PreviewLoad load = VoucherDetailRegistry.StartLoad(loaiCT, id1, cancellationToken);

            List<Task> parts = new List<Task>
            {
                BindWhenReadyAsync(load.Items,
                    result => BindItems(result?.Table, result?.FormColumns), gridItems, cancellationToken)
            };
            // A null Payments task means this LoaiCT has no payments part, so the loading
            // indicator is removed straight away.
            if (load.Payments != null)
            {
                parts.Add(BindWhenReadyAsync(load.Payments, BindPayments, gridPayments, cancellationToken));
            }
            else
            {
                gridPayments.HideLoading();
            }

            // Extra tab results are bound only when the load was started for the same profile
            // instance that built _extraTabs. This needs BindMaster for the same voucher to have
            // run first, otherwise the tab results are ignored.
            if (ReferenceEquals(load.Profile, _extraTabsProfile))
            {
                // Pairs tabs by index and stops at the shorter of the two lists.
                for (int i = 0; i < _extraTabs.Count && i < load.Tabs.Count; i++)
                {
                    ExtraTabView view = _extraTabs[i];
                    parts.Add(BindWhenReadyAsync(load.Tabs[i],
                        dt => BindExtraTab(view, dt), view.Grid, cancellationToken));
                }
            }

            // BindWhenReadyAsync catches the load task's failures itself, so this await finishes
            // once every part has bound or been skipped.
            await Task.WhenAll(parts);
            // The source label is not updated for a cancelled load or a disposed control, because
            // a newer voucher may already be on screen.
            if (!cancellationToken.IsCancellationRequested && !IsDisposed)
            {
                lblDataSource.Text = "⚡ " + load.SourceInfo;
            }
        }

        /// <summary>
        /// Awaits one part of the load, then passes the result to bind on the caller's context. A
        /// failed load is logged and bound as null, so the grid shows an empty result. A cancelled
        /// load binds nothing, and the loading state stays until the next BindMaster or ClearView.
        /// </summary>
        private async Task BindWhenReadyAsync<T>(Task<T> task, Action<T> bind, Control grid,
            CancellationToken cancellationToken) where T : class
        {
            T result;
            try
            {
                // ConfigureAwait(true) resumes on the captured context, which for a WinForms
                // caller is the UI thread, so bind can touch controls directly.
                result = await task.ConfigureAwait(true);
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (Exception exception)
            {
                log.Warn("Nạp chi tiết preview thất bại: {0}", exception.Message);
                result = null;
            }

            // Checks again after the await, because the user may have moved to another voucher or
            // closed the host while the load was running.
            if (cancellationToken.IsCancellationRequested || IsDisposed || grid.IsDisposed)
            {
                return;
            }

            bind(result);
        }

        /// <summary>
        /// Puts every detail grid of the current layout into a loading state. The payments grid is
        /// included only while its tab is part of the strip.
        /// </summary>
        private void ShowDetailsLoading()
        {
            gridItems.ShowLoading(LoadingMessage);
            if (tabDetail.TabPages.Contains(tabThanhToan))
            {
                gridPayments.ShowLoading(LoadingMessage);
            }
            foreach (ExtraTabView view in _extraTabs)
            {
                view.Grid.ShowLoading(LoadingMessage);
            }
        }

        /// <summary>
        /// Removes the loading state from every grid, including the payments grid when its tab is
        /// hidden.
        /// </summary>
        private void HideDetailsLoading()
        {
            gridItems.HideLoading();
            gridPayments.HideLoading();
            foreach (ExtraTabView view in _extraTabs)
            {
                view.Grid.HideLoading();
            }
        }

        /// <summary>
        /// Binds the item table. Any rows go through SetupDynamicItemGrid; no rows or a null table
        /// clears the grid's columns too.
        /// </summary>
        private void BindItems(DataTable dtItems, List<ColView> formCols)
        {
            gridItems.HideLoading();
            if (dtItems != null && dtItems.Rows.Count > 0)
            {
                SetupDynamicItemGrid(dtItems, formCols);
                // The count comes from the source rows, so the virtual total row is not counted;
                // for example, 3 items give "Mặt hàng (3)" with 4 grid rows.
                tabHangHoa.Text = string.Format("Mặt hàng ({0})", dtItems.Rows.Count);
            }
            else
            {
                gridItems.DataSource = null;
                gridItems.Columns.Clear();
                tabHangHoa.Text = "Mặt hàng (0)";
            }
        }

        private void BindPayments(List<BangKePreviewPaymentDto> payments)
        {
            gridPayments.HideLoading();
            // Null is treated as an empty list, so the debt is still recomputed below: with no
            // payments, the full total is owed.
            payments = payments ?? new List<BangKePreviewPaymentDto>();
            if (payments.Count > 0)
            {
                gridPayments.DataSource = payments;
                gridPayments.ClearSelection();
                tabThanhToan.Text = string.Format("Thanh toán ({0})", payments.Count);
            }
            else
            {
                gridPayments.DataSource = null;
                tabThanhToan.Text = "Thanh toán (0)";
            }

            if (_shouldShowConNo)
            {
                // Tính lại nợ còn lại từ các lần thanh toán thực tế hiển thị trên bảng
                decimal sumPayment = payments.Count > 0 ? payments.Sum(x => x.SoTien) : 0m;
                decimal conNo = Math.Max(0, _currentTongTien - sumPayment);
                lblValConNo.Text = FormatMoney(conNo);
                lblValConNo.ForeColor = conNo > 0 ? Color.FromArgb(220, 38, 38) : Color.FromArgb(22, 101, 52);
            }
        }

        /// <summary>
        /// Bind kết quả lookup truyền thống (List POCO — giữ cho nhóm phiếu chưa map detail DataTable).
        /// </summary>
        public void BindDetails(List<BangKePreviewItemDto> items, List<BangKePreviewPaymentDto> payments, string sourceInfo)
        {
            // Removes every loading indicator first, including those of extra tabs this overload
            // never binds.
            HideDetailsLoading();
            items = items ?? new List<BangKePreviewItemDto>();
            payments = payments ?? new List<BangKePreviewPaymentDto>();

            if (items.Count > 0)
            {
                // Thêm dòng tổng ảo ở cuối lưới
                var itemsWithTotal = new List<BangKePreviewItemDto>(items);
                // Virtual total row appended to a copy of the list. STT 0 is how the
                // CellFormatting handler recognises it.
                itemsWithTotal.Add(new BangKePreviewItemDto
                {
                    STT = 0,
                    TenHang = "TỔNG CỘNG",
                    SoLuong = items.Sum(x => x.SoLuong),
                    ThanhTien = items.Sum(x => x.ThanhTien)
                });

                // SetupDynamicItemGrid may have replaced the designer columns, so the fixed DTO
                // columns are put back before binding the list.
                gridItems.AutoGenerateColumns = false;
                // The data source is detached before the columns are cleared and re-added, and
                // bound again afterwards.
                gridItems.DataSource = null;
                gridItems.Columns.Clear();
                gridItems.Columns.AddRange(new DataGridViewColumn[] {
                    colItemSTT, colItemMa, colItemTen, colItemDVT, colItemSL, colItemDonGia, colItemThanhTien });
                gridItems.DataSource = itemsWithTotal;
                gridItems.ClearSelection();
                tabHangHoa.Text = string.Format("Mặt hàng ({0})", items.Count);
            }
            else
            {
                gridItems.DataSource = null;
                tabHangHoa.Text = "Mặt hàng (0)";
            }

            if (payments.Count > 0)
            {
                gridPayments.DataSource = payments;
                gridPayments.ClearSelection();
                tabThanhToan.Text = string.Format("Thanh toán ({0})", payments.Count);
            }
            else
            {
                gridPayments.DataSource = null;
                tabThanhToan.Text = "Thanh toán (0)";
            }

            if (_shouldShowConNo)
            {
                decimal sumPayment = payments.Sum(x => x.SoTien);
                decimal conNo = Math.Max(0, _currentTongTien - sumPayment);
                lblValConNo.Text = FormatMoney(conNo);
                lblValConNo.ForeColor = conNo > 0 ? Color.FromArgb(220, 38, 38) : Color.FromArgb(22, 101, 52);
            }

            lblDataSource.Text = string.IsNullOrEmpty(sourceInfo) ? "⚡ Nạp chi tiết tự động" : "⚡ " + sourceInfo;
        }

        /// <summary>
        /// Bind chi tiết đã nạp sẵn: mặt hàng, thanh toán và các tab động của nhóm phiếu.
        /// </summary>
        public void BindDetails(BangKePreviewDetail detail)
        {
            // A null detail leaves the current view, including any loading indicators, unchanged.
            if (detail == null) return;

            BindItems(detail.Items, detail.ItemColumns);
            // Payments are bound when there is no profile to say otherwise, or when the profile
            // defines a payments part.
            if (detail.Profile == null || detail.Profile.Payments != null)
            {
                BindPayments(detail.Payments);
            }
            lblDataSource.Text = string.IsNullOrEmpty(detail.SourceInfo) ? "⚡ Nạp chi tiết tự động" : "⚡ " + detail.SourceInfo;

            // Extra tables belong to the profile that produced them; when it differs from the one
            // that built _extraTabs, the tabs are left as they are.
            if (!ReferenceEquals(detail.Profile, _extraTabsProfile)) return;
            for (int i = 0; i < _extraTabs.Count; i++)
            {
                // Tabs without a matching table are bound with null, which shows them empty with a
                // count of 0.
                DataTable table = i < detail.TabTables.Count ? detail.TabTables[i] : null;
                BindExtraTab(_extraTabs[i], table);
            }
        }

        /// <summary>Dựng/hoán tab theo định nghĩa nhóm phiếu. Thanh toán giữ lưới cũ tabThanhToan.</summary>
        private void ApplyProfileTabs(PreviewProfile profile)
        {
            // Tabs are compared by profile instance, so vouchers of the same profile reuse the
            // existing pages and grids. Disposing a removed page also disposes the grid inside it.
            if (!ReferenceEquals(_extraTabsProfile, profile))
            {
                foreach (var view in _extraTabs)
                {
                    tabDetail.TabPages.Remove(view.Page);
                    view.Page.Dispose();
                }
                _extraTabs.Clear();
                foreach (var tab in profile.Tabs)
                {
                    _extraTabs.Add(CreateExtraTab(tab));
                }
                _extraTabsProfile = profile;
            }

            // Target order is items first, then the profile's extra tabs, then payments when the
            // profile has a payments part.
            var desired = new List<TabPage> { tabHangHoa };
            desired.AddRange(_extraTabs.Select(v => v.Page));
            if (profile.Payments != null)
            {
                desired.Add(tabThanhToan);
            }
            // The tab collection is rebuilt only when its order differs, avoiding a relayout on
            // every voucher. The selected tab is restored when it is still in the strip.
            if (!tabDetail.TabPages.Cast<TabPage>().SequenceEqual(desired))
            {
                var selected = tabDetail.SelectedTab;
                tabDetail.SuspendLayout();
                tabDetail.TabPages.Clear();
                tabDetail.TabPages.AddRange(desired.ToArray());
                if (selected != null && desired.Contains(selected)) tabDetail.SelectedTab = selected;
                tabDetail.ResumeLayout();
            }

            // The "Cho chứng từ" column in the payments grid is shown only for profiles that ask
            // for it.
            colPaySoCTGoc.Visible = profile.ShowPaymentRefColumn;
        }

        /// <summary>
        /// Resets extra tab grids and titles while keeping the pages, so the layout stays stable
        /// between vouchers.
        /// </summary>
        private void ClearExtraTabs()
        {
            foreach (var view in _extraTabs)
            {
                view.Grid.DataSource = null;
                view.Page.Text = view.Def.Title;
            }
        }

        /// <summary>
        /// Builds the page and grid for one profile tab. Its look is copied from gridPayments, its
        /// columns come from the definition, and its handlers are tied to this one view.
        /// </summary>
        private ExtraTabView CreateExtraTab(PreviewTab def)
        {
            var page = new TabPage(def.Title)
            {
                BackColor = Color.White,
                Padding = new Padding(4)
            };

            var grid = new DataGridView
            {
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                AutoGenerateColumns = false,
                BackgroundColor = Color.White,
                BorderStyle = BorderStyle.None,
                CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal,
                ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single,
                // Clone style để header/ô có padding, selection và wrap mode
                // giống đúng bảng thanh toán gốc.
                ColumnHeadersDefaultCellStyle = (DataGridViewCellStyle)gridPayments.ColumnHeadersDefaultCellStyle.Clone(),
                ColumnHeadersHeight = gridPayments.ColumnHeadersHeight,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing,
                DefaultCellStyle = (DataGridViewCellStyle)gridPayments.DefaultCellStyle.Clone(),
                Dock = DockStyle.Fill,
                EnableHeadersVisualStyles = false,
                GridColor = gridPayments.GridColor,
                MultiSelect = false,
                ReadOnly = true,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect
            };
            // Row height also comes from the payments grid so every tab has the same density.
            grid.RowTemplate.Height = gridPayments.RowTemplate.Height;

            foreach (var col in def.Columns)
            {
                grid.Columns.Add(CreateExtraColumn(col));
            }

            var view = new ExtraTabView { Def = def, Page = page, Grid = grid };
            // The handlers capture this view, so total row checks and entity lookups use the tab's
            // own definition and grid.
            grid.CellFormatting += (s, e) =>
            {
                if (IsExtraTotalRow(view, e.RowIndex))
                {
                    e.CellStyle.Font = TotalFont;
                    e.CellStyle.BackColor = Color.FromArgb(248, 250, 252);
                    e.CellStyle.ForeColor = Color.FromArgb(15, 23, 42);
                }
            };
            // Nháy đúp mở thực thể theo cột EntityColumn của tab qua ViewProvider.ShowGlobalEntity.
            grid.CellDoubleClick += (s, e) =>
            {
                // Header clicks, the total row and tabs without an entity target are ignored.
                if (e.RowIndex < 0 || IsExtraTotalRow(view, e.RowIndex)
                    || string.IsNullOrEmpty(def.EntityType)
                    || string.IsNullOrEmpty(def.EntityColumn))
                {
                    return;
                }
                if (grid.Rows[e.RowIndex].DataBoundItem is DataRowView drv
                    && drv.Row.Table.Columns.Contains(def.EntityColumn)
                    && drv.Row[def.EntityColumn] != DBNull.Value)
                {
                    string code = drv.Row[def.EntityColumn].ToString().Trim();
                    if (!string.IsNullOrEmpty(code))
                    {
                        ViewProvider.Instance?.ShowGlobalEntity(def.EntityType, code);
                    }
                }
            };
            EnableDoubleBuffering(grid);
            page.Controls.Add(grid);
            return view;
        }

        /// <summary>
        /// A row is the total only when the tab declares HasTotal, the grid has more than one row,
        /// and the row is the last one. BuildExtraDisplayTable appends that row whenever HasTotal
        /// is set.
        /// </summary>
        private static bool IsExtraTotalRow(ExtraTabView view, int rowIndex)
        {
            return view.Def.HasTotal && rowIndex >= 0
                                     && view.Grid.Rows.Count > 1
                                     && rowIndex == view.Grid.Rows.Count - 1;
        }

        /// <summary>
        /// Maps one PreviewColumn to a read-only text column. Its Kind sets fill behaviour,
        /// alignment and number or date format, and Name gets a colExtra_ prefix.
        /// </summary>
        private static DataGridViewTextBoxColumn CreateExtraColumn(PreviewColumn col)
        {
            var gCol = new DataGridViewTextBoxColumn
            {
                Name = "colExtra_" + col.Name,
                DataPropertyName = col.Name,
                HeaderText = col.Header,
                ReadOnly = true,
                Width = col.Width
            };
            switch (col.Kind)
            {
                case PreviewColumnKind.Fill:
                    gCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    gCol.MinimumWidth = 100;
                    gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                    break;
                case PreviewColumnKind.Center:
                    gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    break;
                case PreviewColumnKind.Date:
                    gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    gCol.DefaultCellStyle.Format = "dd/MM/yyyy";
                    break;
                case PreviewColumnKind.Quantity:
                    gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    gCol.DefaultCellStyle.Format = "#,##0.##";
                    break;
                case PreviewColumnKind.Money:
                    gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    gCol.DefaultCellStyle.Format = "#,##0";
                    break;
                default:
                    gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                    break;
            }
            return gCol;
        }

        /// <summary>
        /// Binds a tab's table (or null) and writes the source row count into the title; the
        /// appended total row is not counted.
        /// </summary>
        private static void BindExtraTab(ExtraTabView view, DataTable dt)
        {
            view.Grid.HideLoading();
            int count = dt?.Rows.Count ?? 0;
            view.Grid.DataSource = count > 0 ? BuildExtraDisplayTable(dt, view.Def) : null;
            view.Grid.ClearSelection();
            view.Page.Text = string.Format("{0} ({1})", view.Def.Title, count);
        }

        /// <summary>
        /// Dòng "TỔNG CỘNG" cho lưới tab động: copy DataTable để thêm dòng ảo mà không động
        /// vào dữ liệu phiếu; nhãn tổng ghi vào cột chuỗi đầu tiên phù hợp.
        /// Không có HasTotal → trả DataTable gốc.
        /// </summary>
        private static DataTable BuildExtraDisplayTable(DataTable source, PreviewTab def)
        {
            // Without HasTotal the source table is bound as it is; no copy is made.
            if (!def.HasTotal)
            {
                return source;
            }

            // The total row is added to a copy with relaxed constraints, so the loaded table is
            // never changed.
            DataTable dt = source.Copy();
            RelaxDisplayConstraints(dt);
            DataRow total = dt.NewRow();
            // The label goes into a string column declared as Fill, or otherwise Text, that exists
            // in the table. When no column qualifies, the total row has no label.
            PreviewColumn labelColumn = def.Columns
                .Where(c => (c.Kind == PreviewColumnKind.Fill || c.Kind == PreviewColumnKind.Text)
                            && dt.Columns.Contains(c.Name)
                            && dt.Columns[c.Name].DataType == typeof(string))
                .OrderBy(c => c.Kind == PreviewColumnKind.Fill ? 0 : 1)
                .FirstOrDefault();
            if (labelColumn != null)
            {
                total[labelColumn.Name] = "TỔNG CỘNG";
            }
            foreach (PreviewColumn summed in def.Columns.Where(c => c.Sum && dt.Columns.Contains(c.Name)))
            {
                decimal sum = 0;
                // Sums are read from the source rows. Null cells and values that do not convert to
                // decimal are skipped.
                foreach (DataRow row in source.Rows)
                {
                    if (row[summed.Name] == DBNull.Value) continue;
                    try { sum += Convert.ToDecimal(row[summed.Name]); } catch { }
                }
                total[summed.Name] = sum;
            }
            dt.Rows.Add(total);
            return dt;
        }

        /// <summary>
        /// Returns the first candidate present in the table, trying candidates in priority order. A
        /// second pass compares names ignoring case and returns the table's own spelling. Null
        /// input or no match returns null.
        /// </summary>
        private static string FindFirstMatchingColumn(DataTable dt, params string[] candidates)
        {
            if (dt == null || candidates == null) return null;
            foreach (string c in candidates)
            {
                if (dt.Columns.Contains(c)) return c;
            }
            foreach (string c in candidates)
            {
                foreach (DataColumn dc in dt.Columns)
                {
                    if (string.Equals(dc.ColumnName, c, StringComparison.OrdinalIgnoreCase)) return dc.ColumnName;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps a form column name to a column of the loaded table. An exact name wins; otherwise
        /// families of equivalent names are tried. For example, a form "DonGia" on a table that has
        /// only "GiaBan" resolves to "GiaBan". Unknown names return null, and the caller then skips
        /// that column.
        /// </summary>
        private static string ResolveDataTableColumn(DataTable dt, string formColName)
        {
            if (dt == null || string.IsNullOrEmpty(formColName)) return null;
            if (dt.Columns.Contains(formColName)) return formColName;

            string upper = formColName.ToUpperInvariant();
            if (upper == "MABIENTHE" || upper == "MAHANG") return FindFirstMatchingColumn(dt, "MaBienThe", "MaHang", "MaBarCode");
            if (upper == "TENHANG" || upper == "TENHANG_V") return FindFirstMatchingColumn(dt, "TenHang", "TenHang_V", "TenHang2");
            if (upper == "MADVT" || upper == "DVT" || upper == "TENDVT") return FindFirstMatchingColumn(dt, "MaDVT", "DVT", "TenDVT");
            if (upper == "DONGIA" || upper == "GIABAN" || upper == "GIAMUA" || upper == "DONGIAVON") return FindFirstMatchingColumn(dt, "GiaBan", "DonGia", "GiaMua", "DonGiaVon", "GiaBanLe");
            if (upper == "SOLUONG" || upper == "SL") return FindFirstMatchingColumn(dt, "SoLuong", "SL", "SoLuongM2");
            if (upper == "GHICHU" || upper == "DIENGIAI") return FindFirstMatchingColumn(dt, "GhiChu", "DienGiai");
            if (upper == "MAKHO" || upper == "TENKHO") return FindFirstMatchingColumn(dt, "TenKho", "MaKho");

            return null;
        }

        /// <summary>
        /// Lấy tên cột từ I18nProvider theo lưới; fallback I18n theo tên cột; cuối cùng dùng tên thân thiện dựng sẵn.
        /// </summary>
        private static string GetColumnTitleWithI18n(string gridName, string colName)
        {
            // Caption lookup tries a grid-specific key first, then a key for the column alone,
            // then the built-in names from GetFriendlyColumnHeader. STT always keeps its own text.
            if (string.Equals(colName, "STT", StringComparison.OrdinalIgnoreCase))
                return "STT";

            try
            {
                // Key example with the default grid name: "S04F_HoaDonBanSi.g.TenHang". A result
                // equal to the key is treated as not found.
                string key = gridName + "." + colName;
                string vi = I18nProvider.Get(key, "");
                if (!string.IsNullOrEmpty(vi) && !vi.Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    return vi;
                }
            }
            catch { }

            // Lookup errors from either provider are swallowed so that a caption problem never
            // stops the grid from being built.
            try
            {
                string en = I18n.Get(colName, "");
                if (!string.IsNullOrEmpty(en) && !en.Equals(colName, StringComparison.OrdinalIgnoreCase))
                {
                    return en;
                }
            }
            catch { }

            return GetFriendlyColumnHeader(colName);
        }

        /// <summary>
        /// Cấu hình độ rộng, canh lề và định dạng cột theo khai báo cột của form.
        /// </summary>
        private static void ConfigureColumnFromForm(DataGridViewTextBoxColumn gCol, ColView c, Type dataType)
        {
            // Branches are tested in order and the first match wins, so a name matching several
            // patterns takes the earlier style. A Format already set from the form is kept; only
            // missing formats get a default.
            string upper = c.ColName.ToUpperInvariant();

            if (upper == "STT")
            {
                // STT width is clamped to 35–50: a form size of 30 gives 35, a size of 0 gives 45.
                gCol.Width = Math.Max(35, Math.Min(50, c.ColSize > 0 ? c.ColSize : 45));
                gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            else if (upper.Contains("TENHANG"))
            {
                gCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                gCol.MinimumWidth = 140;
                gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            }
            else if (upper.Contains("SOLUONG") || upper == "SL")
            {
                // A positive form size is capped, for example 120 becomes 85. No form size gives
                // 70.
                gCol.Width = c.ColSize > 0 ? Math.Min(85, c.ColSize) : 70;
                gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                if (string.IsNullOrEmpty(gCol.DefaultCellStyle.Format))
                {
                    gCol.DefaultCellStyle.Format = "#,##0.##";
                }
            }
            else if (upper.Contains("DONGIA") || upper.Contains("GIABAN") || upper.Contains("GIAMUA") || upper.Contains("GIAVON"))
            {
                gCol.Width = c.ColSize > 0 ? Math.Min(95, c.ColSize) : 85;
                gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                if (string.IsNullOrEmpty(gCol.DefaultCellStyle.Format))
                {
                    gCol.DefaultCellStyle.Format = "#,##0";
                }
            }
            else if (upper.Contains("THANHTIEN") || upper.Contains("TIENHANG") || upper.Contains("TIENCK") || upper.Contains("TIENTHUE") || upper.Contains("TIENVAT") || upper.Contains("TONGTIEN"))
            {
                gCol.Width = c.ColSize > 0 ? Math.Min(110, c.ColSize) : 95;
                gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                if (string.IsNullOrEmpty(gCol.DefaultCellStyle.Format))
                {
                    gCol.DefaultCellStyle.Format = "#,##0";
                }
            }
            else if (upper == "CK" || upper == "CK2" || upper == "TYLEVAT" || upper == "THUESUAT")
            {
                gCol.Width = c.ColSize > 0 ? Math.Min(70, c.ColSize) : 60;
                gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                if (string.IsNullOrEmpty(gCol.DefaultCellStyle.Format))
                {
                    gCol.DefaultCellStyle.Format = "#,##0.#";
                }
            }
            else if (dataType == typeof(DateTime) || upper.Contains("NGAY") || upper.Contains("HANDUNG") || upper.Contains("HANSD"))
            {
                // Date columns take the form width without a cap.
                gCol.Width = c.ColSize > 0 ? c.ColSize : 85;
                gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                if (string.IsNullOrEmpty(gCol.DefaultCellStyle.Format))
                {
                    gCol.DefaultCellStyle.Format = "dd/MM/yyyy";
                }
            }
            else if (upper == "MABIENTHE" || upper == "MAHANG")
            {
                gCol.Width = c.ColSize > 0 ? Math.Min(110, c.ColSize) : 90;
                gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            else if (upper == "MADVT" || upper == "DVT")
            {
                gCol.Width = c.ColSize > 0 ? Math.Min(65, c.ColSize) : 55;
                gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            else if (upper == "GHICHU" || upper == "DIENGIAI")
            {
                gCol.Width = c.ColSize > 0 ? Math.Min(160, c.ColSize) : 120;
                gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            }
            else
            {
                // Any other column is capped at 120, or 85 when the form gives no size.
                gCol.Width = c.ColSize > 0 ? Math.Min(120, c.ColSize) : 85;
                gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            }
        }

        /// <summary>
        /// Dựng lưới mặt hàng: thêm STT, dòng tổng cộng và cột theo khai báo form
        /// (không có khai báo thì dựng cột tự động).
        /// </summary>
        private void SetupDynamicItemGrid(DataTable dtSource, List<ColView> formCols)
        {
            // Builds the item grid from a display copy of the table. Columns come from the form
            // layout when any of them resolve, otherwise from the table with technical columns
            // hidden. A virtual total row is appended.
            if (dtSource == null || dtSource.Rows.Count == 0)
            {
                gridItems.DataSource = null;
                gridItems.Columns.Clear();
                return;
            }

            // The copy keeps the loaded table unchanged. RelaxDisplayConstraints must run before
            // the STT column and total row are added.
            DataTable dt = dtSource.Copy();
            RelaxDisplayConstraints(dt);
            // Thêm cột STT
            if (!dt.Columns.Contains("STT"))
            {
                // Row numbers start at 1 for data rows only; the total row gets no STT value.
                dt.Columns.Add("STT", typeof(int));
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dt.Rows[i]["STT"] = i + 1;
                }
            }

            // Tính tổng từ dữ liệu gốc
            Dictionary<string, decimal> columnSums = new Dictionary<string, decimal>(StringComparer.OrdinalIgnoreCase);
            foreach (DataColumn col in dt.Columns)
            {
                if (IsNumericColumn(col.ColumnName, col.DataType))
                {
                    decimal sum = 0m;
                    // Sums are read from the source rows, so the STT column added to the copy
                    // never takes part. Null cells and unconvertible values are skipped.
                    foreach (DataRow origRow in dtSource.Rows)
                    {
                        if (origRow.Table.Columns.Contains(col.ColumnName) && origRow[col.ColumnName] != DBNull.Value)
                        {
                            try
                            {
                                sum += Convert.ToDecimal(origRow[col.ColumnName]);
                            }
                            catch { }
                        }
                    }
                    columnSums[col.ColumnName] = sum;
                }
            }

            // Thêm 1 dòng Tổng cộng ở cuối
            DataRow totalRow = dt.NewRow();
            // The label goes into the best text column FindFirstTextColumn finds, usually the item
            // name.
            string textCol = FindFirstTextColumn(dt);
            if (!string.IsNullOrEmpty(textCol))
            {
                totalRow[textCol] = "TỔNG CỘNG";
            }

            foreach (var kvp in columnSums)
            {
                if (dt.Columns.Contains(kvp.Key))
                {
                    totalRow[kvp.Key] = kvp.Value;
                }
            }
            dt.Rows.Add(totalRow);

            gridItems.DataSource = null;
            gridItems.Columns.Clear();
            gridItems.AutoGenerateColumns = false;

            string gName = CurrentGridName;

            // Cột theo khai báo form: chỉ lấy cột hiển thị, sắp theo DisplayIndex; tiêu đề từ form hoặc I18n.
            var visibleFormCols = formCols?.Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            HashSet<string> addedCols = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            if (visibleFormCols != null && visibleFormCols.Count > 0)
            {
                foreach (ColView c in visibleFormCols)
                {
                    string resolvedDbCol = ResolveDataTableColumn(dt, c.ColName);
                    // STT is created on the copy and may not resolve through the name families, so
                    // a form STT column is mapped to it directly.
                    if (string.IsNullOrEmpty(resolvedDbCol) && string.Equals(c.ColName, "STT", StringComparison.OrdinalIgnoreCase))
                    {
                        resolvedDbCol = "STT";
                    }

                    if (string.IsNullOrEmpty(resolvedDbCol) || !dt.Columns.Contains(resolvedDbCol)) continue;
                    // Several form names can resolve to the same table column (for example MaHang
                    // and MaBienThe); only the first one is added.
                    if (addedCols.Contains(resolvedDbCol)) continue;

                    addedCols.Add(resolvedDbCol);

                    string headerTitle;
                    // A form title ending in ".g" is not used as a caption; the column is headed
                    // "STT" instead.
                    if (string.Equals(c.ColName, "STT", StringComparison.OrdinalIgnoreCase) || (!string.IsNullOrEmpty(c.Title) && c.Title.EndsWith(".g", StringComparison.OrdinalIgnoreCase)))
                    {
                        headerTitle = "STT";
                    }
                    else
                    {
                        headerTitle = !string.IsNullOrEmpty(c.Title) ? c.Title : GetColumnTitleWithI18n(gName, c.ColName);
                    }

                    var gCol = new DataGridViewTextBoxColumn
                    {
                        Name = "col_" + c.ColName,
                        DataPropertyName = resolvedDbCol,
                        HeaderText = headerTitle,
                        ReadOnly = true
                    };

                    // The form format is set before ConfigureColumnFromForm, which then keeps it
                    // rather than applying its default.
                    if (!string.IsNullOrEmpty(c.Format))
                    {
                        gCol.DefaultCellStyle.Format = c.Format;
                    }

                    ConfigureColumnFromForm(gCol, c, dt.Columns[resolvedDbCol].DataType);
                    gridItems.Columns.Add(gCol);
                }
            }

            // Falls back to one column per table column when no form column resolved, which also
            // covers a null or empty form layout.
            if (gridItems.Columns.Count == 0)
            {
                foreach (DataColumn col in dt.Columns)
                {
                    if (TechnicalHiddenColumns.Contains(col.ColumnName))
                        continue;

                    var gCol = new DataGridViewTextBoxColumn
                    {
                        Name = "col_" + col.ColumnName,
                        DataPropertyName = col.ColumnName,
                        HeaderText = GetColumnTitleWithI18n(gName, col.ColumnName),
                        ReadOnly = true
                    };
                    ConfigureColumnStyle(gCol, col.ColumnName, col.DataType);
                    gridItems.Columns.Add(gCol);
                }
            }

            // The copy with the total row is bound last, after all columns exist.
            gridItems.DataSource = dt;
            gridItems.ClearSelection();
        }

        /// <summary>
        /// Gỡ mọi ràng buộc (PK/UNIQUE/NOT NULL/ReadOnly/MaxLength) trên bản copy dùng để hiển thị,
        /// để có thể thêm dòng TỔNG CỘNG ảo. Cột tính bằng Expression giữ nguyên.
        /// </summary>
        private static void RelaxDisplayConstraints(DataTable dt)
        {
            // Clears the primary key and the remaining constraints on the copy. The total row's
            // empty key and code cells would otherwise break unique or key rules.
            dt.PrimaryKey = null;
            dt.Constraints.Clear();
            foreach (DataColumn col in dt.Columns)
            {
                // Computed (Expression) columns are left as they are; their cell values are
                // calculated by the table.
                if (!string.IsNullOrEmpty(col.Expression)) continue;
                col.AllowDBNull = true;
                col.ReadOnly = false;
                col.Unique = false;
                // MaxLength is lifted so the "TỔNG CỘNG" label fits even in a short text column; a
                // limit of 5, for example, would reject the 9-character label.
                if (col.DataType == typeof(string)) col.MaxLength = -1;
            }
        }

        /// <summary>
        /// Tìm cột tên hàng hóa để ghi nhãn dòng Tổng cộng.
        /// </summary>
        private static string FindFirstTextColumn(DataTable dt)
        {
            // Item name columns come first, then the item code and description. After those, the
            // first non-technical string column is used, and finally the first column of any type.
            string[] textCols = { "TenHang", "TenHang_V", "TenHang2", "MaHang", "DienGiai" };
            foreach (string tc in textCols)
            {
                if (dt.Columns.Contains(tc)) return tc;
            }
            foreach (DataColumn col in dt.Columns)
            {
                if (col.DataType == typeof(string) && !TechnicalHiddenColumns.Contains(col.ColumnName))
                {
                    return col.ColumnName;
                }
            }
            return dt.Columns.Count > 0 ? dt.Columns[0].ColumnName : null;
        }

        /// <summary>
        /// Nhận diện cột số để tính tổng (SUM).
        /// </summary>
        private static bool IsNumericColumn(string colName, Type type)
        {
            // Không tính tổng cho giá đơn giá / giá bán lẻ / giá mua (không cộng dồn có ý nghĩa)
            if (string.Equals(colName, "STT", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(colName, "DonGia", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(colName, "GiaBan", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(colName, "GiaBanLe", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(colName, "GiaMua", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(colName, "DonGiaVon", StringComparison.OrdinalIgnoreCase))
            {
                // Per-unit prices and row numbers are excluded even when they are decimal, so the
                // total row does not show a summed price.
                return false;
            }

            // Quantity and money columns are recognised by name, which also covers integer or
            // string typed columns. After that, any decimal, double or float column is summed.
            string upperName = colName.ToUpperInvariant();
            if (upperName.Contains("SOLUONG") || upperName == "SL" || upperName.Contains("THANHTIEN") ||
                upperName.Contains("TIENCK") || upperName.Contains("CHIETKHAU") || upperName.Contains("TIENTHUE") ||
                upperName.Contains("TONGTIEN") || upperName.Contains("TIENHANG"))
            {
                return true;
            }

            return type == typeof(decimal) || type == typeof(double) || type == typeof(float);
        }

        /// <summary>
        /// Built-in captions used when neither translation source returns a caption; unknown names
        /// are shown as they are.
        /// </summary>
        private static string GetFriendlyColumnHeader(string colName)
        {
            switch (colName.ToUpperInvariant())
            {
                case "STT": return "STT";
                case "MAHANG": return "Mã hàng";
                case "TENHANG": case "TENHANG_V": case "TENHANG2": return "Tên hàng hóa";
                case "MADVT": case "DVT": case "TENDVT": return "ĐVT";
                case "SOLUONG": case "SL": return "Số lượng";
                case "DONGIA": case "GIABAN": case "GIABANLE": case "GIAMUA": case "DONGIAVON": return "Đơn giá";
                case "THANHTIEN": return "Thành tiền";
                case "TIENCK": case "CHIETKHAU": case "CK": return "Tiền CK";
                case "TIENTHUE": case "THUE": case "VAT": return "Tiền thuế";
                case "TONGTIEN": case "TONGTHANHTOAN": return "Tổng tiền";
                case "SOLO": return "Số lô";
                case "HANDUNG": case "HANSD": return "Hạn dùng";
                case "VITRI": return "Vị trí";
                case "TENKHO": case "MAKHO": return "Kho hàng";
                case "GHICHU": case "DIENGIAI": return "Ghi chú";
                default: return colName;
            }
        }

        /// <summary>
        /// Styles columns in the automatic fallback path, where there is no form size: widths are
        /// fixed and formats are always set. Branch order matters as in ConfigureColumnFromForm.
        /// </summary>
        private static void ConfigureColumnStyle(DataGridViewTextBoxColumn gCol, string colName, Type type)
        {
            string upperName = colName.ToUpperInvariant();

            if (upperName == "STT")
            {
                gCol.Width = 40;
                gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            else if (upperName.Contains("SOLUONG") || upperName == "SL")
            {
                gCol.Width = 65;
                gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                gCol.DefaultCellStyle.Format = "#,##0.##";
            }
            else if (upperName.Contains("DONGIA") || upperName.Contains("GIABAN") || upperName.Contains("GIAMUA") || upperName.Contains("GIAVON"))
            {
                gCol.Width = 85;
                gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                gCol.DefaultCellStyle.Format = "#,##0";
            }
            else if (upperName.Contains("THANHTIEN") || upperName.Contains("TIENCK") || upperName.Contains("TIENTHUE") || upperName.Contains("TONGTIEN") || upperName.Contains("TIENHANG"))
            {
                gCol.Width = 95;
                gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                gCol.DefaultCellStyle.Format = "#,##0";
            }
            else if (type == typeof(DateTime) || upperName.Contains("NGAY") || upperName.Contains("HANDUNG") || upperName.Contains("HANSD"))
            {
                gCol.Width = 85;
                gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                gCol.DefaultCellStyle.Format = "dd/MM/yyyy";
            }
            else if (upperName == "MAHANG")
            {
                gCol.Width = 85;
                gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            else if (upperName == "MADVT" || upperName == "DVT")
            {
                gCol.Width = 55;
                gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            else if (upperName == "SOLO")
            {
                gCol.Width = 80;
                gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            else if (upperName.Contains("TENHANG"))
            {
                gCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                gCol.MinimumWidth = 140;
                gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            }
            else
            {
                gCol.Width = 90;
                gCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            }
        }

        /// <summary>
        /// Xóa trắng thông tin preview khi đổi chứng từ hoặc ô select rỗng.
        /// </summary>
        public void ClearView()
        {
            // Resets the IDs and field list, so the buttons, label clicks and export do nothing
            // until the next BindMaster call.
            currentID1 = string.Empty;
            currentLoaiCT = string.Empty;
            currentMaKH = string.Empty;
            _currentMasterFields.Clear();

            lblVoucherNo.Text = "Chưa chọn chứng từ";
            lblSubInfo.Text = "—";
            lblStatusBadge.Visible = false;

            lblValKH.Text = "—";
            lblValNV.Text = "—";
            lblValKho.Text = "—";
            lblValBG.Text = "—";
            lblValNote.Text = "—";
            lblValExtra.Text = "—";

            lblValTienHang.Text = "0 ₫";
            lblValCK.Text = "0 ₫";
            lblValTongTT.Text = "0 ₫";
            lblValConNo.Text = "0 ₫";

            gridItems.DataSource = null;
            gridPayments.DataSource = null;
            tabHangHoa.Text = "Mặt hàng";
            tabThanhToan.Text = "Thanh toán";
            // Existing extra tab pages stay in place with empty grids; only a new profile in
            // BindMaster replaces them.
            ClearExtraTabs();
            HideDetailsLoading();
            lblDataSource.Text = "⚡ Sẵn sàng";
        }

        /// <summary>
        /// Returns the trimmed text of the first candidate column that exists and is not DBNull.
        /// Returns an empty string when the row or table is null or no candidate matches.
        /// </summary>
        private static string GetColValue(DataRow row, params string[] colNames)
        {
            if (row == null || row.Table == null) return string.Empty;
            foreach (var q in colNames)
            {
                if (row.Table.Columns.Contains(q) && row[q] != DBNull.Value)
                {
                    return row[q].ToString().Trim();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Like GetColValue, but a value that does not convert to decimal moves on to the next
        /// candidate instead of stopping the search. The result is 0 when nothing converts.
        /// </summary>
        private static decimal GetColDecimal(DataRow row, params string[] colNames)
        {
            if (row == null || row.Table == null) return 0m;
            foreach (var q in colNames)
            {
                if (row.Table.Columns.Contains(q) && row[q] != DBNull.Value)
                {
                    try
                    {
                        return Convert.ToDecimal(row[q]);
                    }
                    catch { continue; }
                }
            }
            return 0m;
        }

        /// <summary>
        /// Parses with the current culture and shows dd/MM/yyyy. Text that does not parse is
        /// returned unchanged.
        /// </summary>
        private static string FormatDate(string raw)
        {
            if (DateTime.TryParse(raw, out DateTime dt))
            {
                return dt.ToString("dd/MM/yyyy");
            }
            return raw;
        }

        /// <summary>
        /// N0 rounds to whole units with the current culture's group separator, so 1234567.6
        /// becomes "1,234,568 ₫" under a culture that groups with commas.
        /// </summary>
        private static string FormatMoney(decimal val)
        {
            return val.ToString("N0") + " ₫";
        }

        /// <summary>
        /// Asks for a target file and writes the export. Errors are logged and shown in a message
        /// box. On success the shell is asked to open the file; if that fails, a message shows the
        /// saved path instead.
        /// </summary>
        private void BtnExportXlsx_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(currentID1)) return;
            // Grids that are all empty mean there is nothing to export beyond the header, so the
            // user is warned and no dialog appears.
            if (gridItems.Rows.Count == 0 && gridPayments.Rows.Count == 0
                && _extraTabs.All(v => v.Grid.Rows.Count == 0))
            {
                Views.Msg.Warning("Phiếu chưa có chi tiết để xuất.");
                return;
            }

            string folder = null;
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = "Excel Files (*.xlsx)|*.xlsx";
                // Suggested name is the headline with characters that are invalid in file names
                // replaced, then "_ChiTiet_" and a yyyyMMdd_HHmmss timestamp.
                sfd.FileName = SafeFileName(lblVoucherNo.Text) + "_ChiTiet_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".xlsx";
                if (sfd.ShowDialog(FindForm()) != DialogResult.OK) return;
                folder = sfd.FileName;
            }

            try
            {
                ExportVoucherDetail(folder);
            }
            catch (Exception ex)
            {
                log.Error("Xuất chi tiết phiếu {0} lỗi: {1}", currentID1, ex.ToString());
                Views.Msg.Error("Lỗi xuất Excel: " + ex.Message);
                return;
            }

            try
            {
                Process.Start(folder);
            }
            catch (Exception ex)
            {
                log.Warn("Không mở được file {0}: {1}", folder, ex.Message);
                Views.Msg.Info("Xuất file Excel thành công!\n" + folder, "");
            }
        }

        /// <summary>
        /// Xuất Excel: header phiếu trước chi tiết, mỗi tab có dữ liệu là một sheet
        /// với đủ cột hiển thị của lưới + ngày dd/MM/yyyy.
        /// </summary>
        private void ExportVoucherDetail(string filePath)
        {
            // One workbook: the first sheet holds the voucher header block followed by the item
            // grid; each non-empty extra tab and the payments grid get their own sheets.
            // Everything is read from the controls as currently shown.
            using (var pck = new ExcelPackage())
            {
                var ws = pck.Workbook.Worksheets.Add("Chi tiết");
                int row = 1;

                // Header phiếu: chỉ xuất dòng field có dữ liệu + dòng tổng thanh toán.
                ws.Cells[row, 1].Value = lblVoucherNo.Text;
                ws.Cells[row, 1].Style.Font.Bold = true;
                ws.Cells[row, 1].Style.Font.Size = 14;
                row++;
                if (!string.IsNullOrWhiteSpace(lblSubInfo.Text))
                {
                    ws.Cells[row, 1].Value = lblSubInfo.Text;
                    row++;
                }
                // Only fields with a value are written, as caption/value pairs in columns A and B;
                // fields beyond the sixth are included too.
                foreach (MasterFieldInfo field in _currentMasterFields)
                {
                    if (field == null || string.IsNullOrWhiteSpace(field.Value)) continue;
                    ws.Cells[row, 1].Value = field.Caption;
                    ws.Cells[row, 1].Style.Font.Bold = true;
                    ws.Cells[row, 2].Value = field.Value;
                    row++;
                }
                if (!string.IsNullOrWhiteSpace(lblValTongTT.Text))
                {
                    ws.Cells[row, 1].Value = "Tổng thanh toán";
                    ws.Cells[row, 1].Style.Font.Bold = true;
                    ws.Cells[row, 2].Value = lblValTongTT.Text;
                    row++;
                }
                // Leaves one blank row between the header block and the item table.
                row++;

                int lastCol = WriteGrid(ws, gridItems, row, lastRowIsTotal: true);
                if (lastCol > 0)
                {
                    // Auto-fit covers every used row, including the header block, across the item
                    // table's columns, with widths kept between 8 and 60.
                    ws.Cells[1, 1, ws.Dimension.End.Row, lastCol].AutoFitColumns(8, 60);
                }

                // Mỗi tab động → một sheet riêng, tên = tiêu đề tab.
                foreach (var view in _extraTabs)
                {
                    if (view.Grid.Rows.Count == 0) continue;
                    // Sheet names come from tab titles made unique within the workbook, so two
                    // tabs with the same title do not clash.
                    var exWs = pck.Workbook.Worksheets.Add(SafeSheetName(view.Def.Title, pck));
                    int exCol = WriteGrid(exWs, view.Grid, 1, lastRowIsTotal: view.Def.HasTotal);
                    if (exCol > 0)
                    {
                        exWs.Cells[1, 1, exWs.Dimension.End.Row, exCol].AutoFitColumns(8, 60);
                    }
                }

                // Tab thanh toán (lưới cũ) chỉ khi nhóm phiếu còn giữ tabThanhToan.
                if (gridPayments.Rows.Count > 0 && tabDetail.TabPages.Contains(tabThanhToan))
                {
                    // Payments are exported only while their tab is part of the strip, so data
                    // left in a hidden payments grid is skipped.
                    var payWs = pck.Workbook.Worksheets.Add("Thanh toán");
                    int payCol = WriteGrid(payWs, gridPayments, 1, lastRowIsTotal: false);
                    if (payCol > 0)
                    {
                        payWs.Cells[1, 1, payWs.Dimension.End.Row, payCol].AutoFitColumns(8, 60);
                    }
                }

                pck.SaveAs(new FileInfo(filePath));
            }
        }

        /// <summary>
        /// Ghi grid hiển thị (cột Visible theo DisplayIndex) vào sheet: header + dòng dữ liệu,
        /// dòng cuối lastRowIsTotal thì in đậm. Ngày → cột Date thật định dạng dd/MM/yyyy,
        /// số giữ nguyên kiểu và format hiển thị. Trả 0 nếu grid không có cột Visible.
        /// </summary>
        private static int WriteGrid(ExcelWorksheet ws, DataGridView grid, int startRow, bool lastRowIsTotal)
        {
            // Exports what the user sees: visible columns only, in on-screen order rather than in
            // collection order.
            var cols = grid.Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible)
                .OrderBy(c => c.DisplayIndex)
                .ToList();
            if (cols.Count == 0) return 0;

            for (int i = 0; i < cols.Count; i++)
            {
                var head = ws.Cells[startRow, i + 1];
                head.Value = cols[i].HeaderText;
                head.Style.Font.Bold = true;
                head.Style.Fill.PatternType = ExcelFillStyle.Solid;
                head.Style.Fill.BackgroundColor.SetColor(ExportHeaderBack);
                head.Style.Border.BorderAround(ExcelBorderStyle.Thin, ExportHeaderBorder);
            }

            int rowIndex = startRow + 1;
            int rowCount = grid.Rows.Count;
            for (int r = 0; r < rowCount; r++)
            {
                DataGridViewRow gridRow = grid.Rows[r];
                if (gridRow.IsNewRow) continue;
                // The total row is the last grid row, and only when the grid has more than one
                // row; the same rule the grids use to style it.
                bool isTotal = lastRowIsTotal && r == rowCount - 1 && rowCount > 1;

                for (int c = 0; c < cols.Count; c++)
                {
                    var cell = ws.Cells[rowIndex, c + 1];
                    object value = gridRow.Cells[cols[c].Index].Value;
                    if (value != null && value != DBNull.Value)
                    {
                        if (value is double || value is decimal || value is float || value is int || value is long || value is short || value is byte)
                        {
                            // Numeric cells are stored as doubles so Excel treats them as numbers.
                            // The grid's .NET format is translated by ExcelNumberFormat.
                            cell.Value = Convert.ToDouble(value);
                            cell.Style.Numberformat.Format = ExcelNumberFormat(cols[c].DefaultCellStyle.Format);
                        }
                        else if (value is DateTime dt)
                        {
                            cell.Value = dt;
                            cell.Style.Numberformat.Format = "dd/MM/yyyy";
                        }
                        else
                        {
                            // Other values, including text dates, are written as strings.
                            cell.Value = value.ToString();
                        }
                    }
                    if (isTotal)
                    {
                        cell.Style.Font.Bold = true;
                    }
                    cell.Style.Border.BorderAround(ExcelBorderStyle.Thin, ExportCellBorder);
                }
                rowIndex++;
            }

            // The column count is returned so the caller can limit auto-fit to this table's width.
            return cols.Count;
        }

        /// <summary>
        /// Format .NET (N0/N2/#,##0...) → format Excel (#,##0...). Format ngày "dd/MM/yyyy"
        /// đi qua cột Date thật nên không vào đây. Format mã alpha lạ → dùng #,##0.##.
        /// </summary>
        private static string ExcelNumberFormat(string format)
        {
            // Examples: "N0" → "#,##0", "N2" → "#,##0.00", a bare "N" → "#,##0.00", "F0" → "0",
            // "#,##0.##" is returned unchanged, and "C2" or an empty format → "#,##0.##".
            string f = (format ?? string.Empty).Trim();
            if (f.Length == 0) return "#,##0.##";

            char first = char.ToUpperInvariant(f[0]);
            if ((first == 'N' || first == 'F')
                && (f.Length == 1 || f.Substring(1).All(char.IsDigit)))
            {
                // A bare N or F takes two decimals, matching the .NET default for these format
                // letters.
                int decimals = f.Length > 1 ? int.Parse(f.Substring(1)) : 2;
                string pattern = first == 'N' ? "#,##0" : "0";
                return decimals > 0 ? pattern + "." + new string('0', decimals) : pattern;
            }

            return char.IsLetter(f[0]) ? "#,##0.##" : f;
        }

        /// <summary>Tên sheet ≤31 ký tự, không chứa : \ / ? * [ ], tránh trùng tên sheet.</summary>
        private static string SafeSheetName(string title, ExcelPackage pck)
        {
            // Excel limits sheet names to 31 characters and forbids these symbols, so they are
            // replaced with underscores and the name is cut to length.
            string name = string.IsNullOrWhiteSpace(title) ? "Sheet" : title.Trim();
            foreach (char bad in new[] { ':', '\\', '/', '?', '*', '[', ']' })
            {
                name = name.Replace(bad, '_');
            }
            if (name.Length > 31) name = name.Substring(0, 31);
            string candidate = name;
            int n = 2;
            while (pck.Workbook.Worksheets[candidate] != null)
            {
                string suffix = " (" + n++ + ")";
                // Duplicates get " (2)", " (3)" and so on. The base is shortened so the whole name
                // stays within 31 characters; for example, a 31-character title plus " (2)" keeps
                // 27 characters of the title.
                candidate = (name.Length + suffix.Length > 31 ? name.Substring(0, 31 - suffix.Length) : name) + suffix;
            }
            return candidate;
        }

        /// <summary>
        /// Replaces every character the file system rejects with an underscore. A blank headline
        /// gives "Phieu".
        /// </summary>
        private static string SafeFileName(string text)
        {
            string s = string.IsNullOrWhiteSpace(text) ? "Phieu" : text.Trim();
            foreach (char bad in Path.GetInvalidFileNameChars())
            {
                s = s.Replace(bad, '_');
            }
            return s;
        }

        /// <summary>
        /// Disposes designer components; the child controls are disposed through the base
        /// UserControl.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout: header strip, info table with six caption/value rows (the sixth
        /// collapsed), money card, tab strip with the item and payment grids, and footer. The
        /// runtime code relies on the six RowStyles and the column sets made here.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle itemsHeaderStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle itemsCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle paymentsHeaderStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle paymentsCellStyle = new DataGridViewCellStyle();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.pnlIcon = new System.Windows.Forms.Panel();
            this.lblVoucherNo = new Label();
            this.lblStatusBadge = new Label();
            this.lblSubInfo = new Label();
            this.btnOpenF2 = new IconButton();
            this.btnPrintF9 = new IconButton();
            this.btnExportXlsx = new IconButton();
            this.btnClose = new IconButton();
            this.pnlMasterSummary = new System.Windows.Forms.Panel();
            this.tblMasterInfo = new TableLayoutPanel();
            this.lblCapKH = new Label();
            this.lblValKH = new Label();
            this.lblCapNV = new Label();
            this.lblValNV = new Label();
            this.lblCapKho = new Label();
            this.lblValKho = new Label();
            this.lblCapBG = new Label();
            this.lblValBG = new Label();
            this.lblCapNote = new Label();
            this.lblValNote = new Label();
            this.lblCapExtra = new Label();
            this.lblValExtra = new Label();
            this.pnlFinanceCard = new System.Windows.Forms.Panel();
            this.tblFinance = new TableLayoutPanel();
            this.lblCapTienHang = new Label();
            this.lblValTienHang = new Label();
            this.lblCapCK = new Label();
            this.lblValCK = new Label();
            this.lblCapTongTT = new Label();
            this.lblValTongTT = new Label();
            this.lblCapConNo = new Label();
            this.lblValConNo = new Label();
            this.tabDetail = new TabControl();
            this.tabHangHoa = new TabPage();
            this.gridItems = new DataGridView();
            this.colItemSTT = new DataGridViewTextBoxColumn();
            this.colItemMa = new DataGridViewTextBoxColumn();
            this.colItemTen = new DataGridViewTextBoxColumn();
            this.colItemDVT = new DataGridViewTextBoxColumn();
            this.colItemSL = new DataGridViewTextBoxColumn();
            this.colItemDonGia = new DataGridViewTextBoxColumn();
            this.colItemThanhTien = new DataGridViewTextBoxColumn();
            this.tabThanhToan = new TabPage();
            this.gridPayments = new DataGridView();
            this.colPaySTT = new DataGridViewTextBoxColumn();
            this.colPaySoPhieu = new DataGridViewTextBoxColumn();
            this.colPayNgay = new DataGridViewTextBoxColumn();
            this.colPaySoCTGoc = new DataGridViewTextBoxColumn();
            this.colPayHinhThuc = new DataGridViewTextBoxColumn();
            this.colPaySoTien = new DataGridViewTextBoxColumn();
            this.pnlFooter = new System.Windows.Forms.Panel();
            this.lblDataSource = new Label();
            this.lblHint = new Label();
            this.pnlHeader.SuspendLayout();
            this.pnlMasterSummary.SuspendLayout();
            this.tblMasterInfo.SuspendLayout();
            this.pnlFinanceCard.SuspendLayout();
            this.tblFinance.SuspendLayout();
            this.tabDetail.SuspendLayout();
            this.tabHangHoa.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridItems)).BeginInit();
            this.tabThanhToan.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridPayments)).BeginInit();
            this.pnlFooter.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = Color.FromArgb(250, 250, 250);
            this.pnlHeader.Controls.Add(this.pnlIcon);
            this.pnlHeader.Controls.Add(this.lblVoucherNo);
            this.pnlHeader.Controls.Add(this.lblStatusBadge);
            this.pnlHeader.Controls.Add(this.lblSubInfo);
            this.pnlHeader.Controls.Add(this.btnOpenF2);
            this.pnlHeader.Controls.Add(this.btnExportXlsx);
            this.pnlHeader.Controls.Add(this.btnPrintF9);
            this.pnlHeader.Controls.Add(this.btnClose);
            this.pnlHeader.Dock = DockStyle.Top;
            this.pnlHeader.Location = new Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Padding = new Padding(8, 6, 8, 6);
            this.pnlHeader.Size = new Size(480, 52);
            this.pnlHeader.TabIndex = 0;
            // 
            // pnlIcon
            // 
            this.pnlIcon.BackColor = Color.FromArgb(224, 242, 254);
            this.pnlIcon.Location = new Point(10, 8);
            this.pnlIcon.Name = "pnlIcon";
            this.pnlIcon.Size = new Size(36, 36);
            this.pnlIcon.TabIndex = 0;
            // 
            // lblVoucherNo
            // 
            this.lblVoucherNo.AutoSize = true;
            this.lblVoucherNo.Font = new Font("Arial", 11.25f, FontStyle.Bold);
            this.lblVoucherNo.ForeColor = Color.FromArgb(2, 132, 199);
            this.lblVoucherNo.Location = new Point(52, 6);
            this.lblVoucherNo.Name = "lblVoucherNo";
            this.lblVoucherNo.Size = new Size(130, 18);
            this.lblVoucherNo.TabIndex = 1;
            this.lblVoucherNo.Text = "HDBH-2026-0001";
            // 
            // lblStatusBadge
            // 
            this.lblStatusBadge.AutoSize = true;
            this.lblStatusBadge.BackColor = Color.FromArgb(220, 252, 231);
            this.lblStatusBadge.Font = new Font("Arial", 8.25f, FontStyle.Bold);
            this.lblStatusBadge.ForeColor = Color.FromArgb(22, 101, 52);
            this.lblStatusBadge.Location = new Point(190, 8);
            this.lblStatusBadge.Name = "lblStatusBadge";
            this.lblStatusBadge.Padding = new Padding(4, 1, 4, 1);
            this.lblStatusBadge.Size = new Size(59, 16);
            this.lblStatusBadge.TabIndex = 2;
            this.lblStatusBadge.Text = "Đã ghi sổ";
            // 
            // lblSubInfo
            // 
            this.lblSubInfo.AutoSize = true;
            this.lblSubInfo.Font = new Font("Arial", 9f);
            this.lblSubInfo.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblSubInfo.Location = new Point(53, 28);
            this.lblSubInfo.Name = "lblSubInfo";
            this.lblSubInfo.Size = new Size(150, 15);
            this.lblSubInfo.TabIndex = 3;
            this.lblSubInfo.Text = "Hóa đơn bán sỉ • 25/10/2026";
            // 
            // btnOpenF2
            // 
            this.btnOpenF2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOpenF2.BackColor = Color.White;
            this.btnOpenF2.FlatStyle = FlatStyle.Flat;
            this.btnOpenF2.Font = new Font("Arial", 8.5f, FontStyle.Bold);
            this.btnOpenF2.ForeColor = Color.FromArgb(2, 132, 199);
            this.btnOpenF2.IconChar = IconChar.Edit;
            this.btnOpenF2.IconColor = Color.FromArgb(2, 132, 199);
            this.btnOpenF2.IconFont = IconFont.Auto;
            this.btnOpenF2.IconSize = 14;
            this.btnOpenF2.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnOpenF2.Location = new Point(258, 11);
            this.btnOpenF2.Name = "btnOpenF2";
            this.btnOpenF2.Padding = new Padding(2, 0, 0, 0);
            this.btnOpenF2.Size = new Size(84, 28);
            this.btnOpenF2.TabIndex = 4;
            this.btnOpenF2.Text = "Mở (F2)";
            this.btnOpenF2.TextAlign = ContentAlignment.MiddleRight;
            this.btnOpenF2.UseVisualStyleBackColor = false;
            // 
            // btnExportXlsx
            // 
            this.btnExportXlsx.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnExportXlsx.BackColor = Color.White;
            this.btnExportXlsx.FlatStyle = FlatStyle.Flat;
            this.btnExportXlsx.IconChar = IconChar.FileExcel;
            this.btnExportXlsx.IconColor = Color.FromArgb(71, 85, 105);
            this.btnExportXlsx.IconFont = IconFont.Auto;
            this.btnExportXlsx.IconSize = 14;
            this.btnExportXlsx.Location = new Point(350, 11);
            this.btnExportXlsx.Name = "btnExportXlsx";
            this.btnExportXlsx.Size = new Size(32, 28);
            this.btnExportXlsx.TabIndex = 7;
            this.btnExportXlsx.UseVisualStyleBackColor = false;
            // 
            // btnPrintF9
            // 
            this.btnPrintF9.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnPrintF9.BackColor = Color.White;
            this.btnPrintF9.FlatStyle = FlatStyle.Flat;
            this.btnPrintF9.IconChar = IconChar.Print;
            this.btnPrintF9.IconColor = Color.FromArgb(71, 85, 105);
            this.btnPrintF9.IconFont = IconFont.Auto;
            this.btnPrintF9.IconSize = 14;
            this.btnPrintF9.Location = new Point(388, 11);
            this.btnPrintF9.Name = "btnPrintF9";
            this.btnPrintF9.Size = new Size(32, 28);
            this.btnPrintF9.TabIndex = 5;
            this.btnPrintF9.UseVisualStyleBackColor = false;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnClose.BackColor = Color.White;
            this.btnClose.FlatStyle = FlatStyle.Flat;
            this.btnClose.IconChar = IconChar.Close;
            this.btnClose.IconColor = Color.FromArgb(148, 163, 184);
            this.btnClose.IconFont = IconFont.Auto;
            this.btnClose.IconSize = 13;
            this.btnClose.Location = new Point(426, 11);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(28, 28);
            this.btnClose.TabIndex = 6;
            this.btnClose.UseVisualStyleBackColor = false;
            // 
            // pnlMasterSummary
            // 
            this.pnlMasterSummary.BackColor = Color.White;
            this.pnlMasterSummary.Controls.Add(this.pnlFinanceCard);
            this.pnlMasterSummary.Controls.Add(this.tblMasterInfo);
            this.pnlMasterSummary.Dock = DockStyle.Top;
            this.pnlMasterSummary.Location = new Point(0, 52);
            this.pnlMasterSummary.Name = "pnlMasterSummary";
            this.pnlMasterSummary.Padding = new Padding(10, 8, 10, 8);
            this.pnlMasterSummary.Size = new Size(480, 142);
            this.pnlMasterSummary.TabIndex = 1;
            // 
            // tblMasterInfo
            // 
            this.tblMasterInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tblMasterInfo.ColumnCount = 2;
            this.tblMasterInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90f));
            this.tblMasterInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.tblMasterInfo.Controls.Add(this.lblCapKH, 0, 0);
            this.tblMasterInfo.Controls.Add(this.lblValKH, 1, 0);
            this.tblMasterInfo.Controls.Add(this.lblCapNV, 0, 1);
            this.tblMasterInfo.Controls.Add(this.lblValNV, 1, 1);
            this.tblMasterInfo.Controls.Add(this.lblCapKho, 0, 2);
            this.tblMasterInfo.Controls.Add(this.lblValKho, 1, 2);
            this.tblMasterInfo.Controls.Add(this.lblCapBG, 0, 3);
            this.tblMasterInfo.Controls.Add(this.lblValBG, 1, 3);
            this.tblMasterInfo.Controls.Add(this.lblCapNote, 0, 4);
            this.tblMasterInfo.Controls.Add(this.lblValNote, 1, 4);
            this.tblMasterInfo.Controls.Add(this.lblCapExtra, 0, 5);
            this.tblMasterInfo.Controls.Add(this.lblValExtra, 1, 5);
            this.tblMasterInfo.Location = new Point(10, 8);
            this.tblMasterInfo.Margin = new Padding(0);
            this.tblMasterInfo.Name = "tblMasterInfo";
            this.tblMasterInfo.RowCount = 6;
            this.tblMasterInfo.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
            this.tblMasterInfo.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
            this.tblMasterInfo.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
            this.tblMasterInfo.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
            this.tblMasterInfo.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
            this.tblMasterInfo.RowStyles.Add(new RowStyle(SizeType.Absolute, 0f));
            this.tblMasterInfo.Size = new Size(236, 126);
            this.tblMasterInfo.TabIndex = 0;
            // 
            // lblCapKH
            // 
            this.lblCapKH.Dock = DockStyle.Fill;
            this.lblCapKH.Font = new Font("Arial", 9.5f);
            this.lblCapKH.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblCapKH.Location = new Point(0, 0);
            this.lblCapKH.Margin = new Padding(0);
            this.lblCapKH.Name = "lblCapKH";
            this.lblCapKH.Size = new Size(90, 25);
            this.lblCapKH.TabIndex = 0;
            this.lblCapKH.Text = "Khách hàng:";
            this.lblCapKH.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblValKH
            // 
            this.lblValKH.AutoEllipsis = true;
            this.lblValKH.Dock = DockStyle.Fill;
            this.lblValKH.Font = new Font("Arial", 9.5f, FontStyle.Bold);
            this.lblValKH.ForeColor = Color.FromArgb(2, 132, 199);
            this.lblValKH.Location = new Point(90, 0);
            this.lblValKH.Margin = new Padding(0);
            this.lblValKH.Name = "lblValKH";
            this.lblValKH.Size = new Size(146, 25);
            this.lblValKH.TabIndex = 1;
            this.lblValKH.Text = "—";
            this.lblValKH.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblCapNV
            // 
            this.lblCapNV.Dock = DockStyle.Fill;
            this.lblCapNV.Font = new Font("Arial", 9.5f);
            this.lblCapNV.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblCapNV.Location = new Point(0, 25);
            this.lblCapNV.Margin = new Padding(0);
            this.lblCapNV.Name = "lblCapNV";
            this.lblCapNV.Size = new Size(90, 25);
            this.lblCapNV.TabIndex = 2;
            this.lblCapNV.Text = "Nhân viên:";
            this.lblCapNV.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblValNV
            // 
            this.lblValNV.AutoEllipsis = true;
            this.lblValNV.Dock = DockStyle.Fill;
            this.lblValNV.Font = new Font("Arial", 9.5f);
            this.lblValNV.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblValNV.Location = new Point(90, 25);
            this.lblValNV.Margin = new Padding(0);
            this.lblValNV.Name = "lblValNV";
            this.lblValNV.Size = new Size(146, 25);
            this.lblValNV.TabIndex = 3;
            this.lblValNV.Text = "—";
            this.lblValNV.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblCapKho
            // 
            this.lblCapKho.Dock = DockStyle.Fill;
            this.lblCapKho.Font = new Font("Arial", 9.5f);
            this.lblCapKho.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblCapKho.Location = new Point(0, 50);
            this.lblCapKho.Margin = new Padding(0);
            this.lblCapKho.Name = "lblCapKho";
            this.lblCapKho.Size = new Size(90, 25);
            this.lblCapKho.TabIndex = 4;
            this.lblCapKho.Text = "Kho xuất:";
            this.lblCapKho.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblValKho
            // 
            this.lblValKho.AutoEllipsis = true;
            this.lblValKho.Dock = DockStyle.Fill;
            this.lblValKho.Font = new Font("Arial", 9.5f);
            this.lblValKho.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblValKho.Location = new Point(90, 50);
            this.lblValKho.Margin = new Padding(0);
            this.lblValKho.Name = "lblValKho";
            this.lblValKho.Size = new Size(146, 25);
            this.lblValKho.TabIndex = 5;
            this.lblValKho.Text = "—";
            this.lblValKho.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblCapBG
            // 
            this.lblCapBG.Dock = DockStyle.Fill;
            this.lblCapBG.Font = new Font("Arial", 9.5f);
            this.lblCapBG.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblCapBG.Location = new Point(0, 75);
            this.lblCapBG.Margin = new Padding(0);
            this.lblCapBG.Name = "lblCapBG";
            this.lblCapBG.Size = new Size(90, 25);
            this.lblCapBG.TabIndex = 6;
            this.lblCapBG.Text = "Bảng giá:";
            this.lblCapBG.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblValBG
            // 
            this.lblValBG.AutoEllipsis = true;
            this.lblValBG.Dock = DockStyle.Fill;
            this.lblValBG.Font = new Font("Arial", 9.5f);
            this.lblValBG.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblValBG.Location = new Point(90, 75);
            this.lblValBG.Margin = new Padding(0);
            this.lblValBG.Name = "lblValBG";
            this.lblValBG.Size = new Size(146, 25);
            this.lblValBG.TabIndex = 7;
            this.lblValBG.Text = "—";
            this.lblValBG.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblCapNote
            // 
            this.lblCapNote.Dock = DockStyle.Fill;
            this.lblCapNote.Font = new Font("Arial", 9.5f);
            this.lblCapNote.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblCapNote.Location = new Point(0, 100);
            this.lblCapNote.Margin = new Padding(0);
            this.lblCapNote.Name = "lblCapNote";
            this.lblCapNote.Size = new Size(90, 26);
            this.lblCapNote.TabIndex = 8;
            this.lblCapNote.Text = "Ghi chú:";
            this.lblCapNote.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblValNote
            // 
            this.lblValNote.AutoEllipsis = true;
            this.lblValNote.Dock = DockStyle.Fill;
            this.lblValNote.Font = new Font("Arial", 9.5f, FontStyle.Italic);
            this.lblValNote.ForeColor = Color.FromArgb(71, 85, 105);
            this.lblValNote.Location = new Point(90, 100);
            this.lblValNote.Margin = new Padding(0);
            this.lblValNote.Name = "lblValNote";
            this.lblValNote.Size = new Size(146, 26);
            this.lblValNote.TabIndex = 9;
            this.lblValNote.Text = "—";
            this.lblValNote.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblCapExtra
            // 
            this.lblCapExtra.Dock = DockStyle.Fill;
            this.lblCapExtra.Font = new Font("Arial", 9.5f);
            this.lblCapExtra.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblCapExtra.Location = new Point(0, 126);
            this.lblCapExtra.Margin = new Padding(0);
            this.lblCapExtra.Name = "lblCapExtra";
            this.lblCapExtra.Size = new Size(90, 1);
            this.lblCapExtra.TabIndex = 10;
            this.lblCapExtra.TextAlign = ContentAlignment.MiddleLeft;
            this.lblCapExtra.Visible = false;
            // 
            // lblValExtra
            // 
            this.lblValExtra.AutoEllipsis = true;
            this.lblValExtra.Dock = DockStyle.Fill;
            this.lblValExtra.Font = new Font("Arial", 9.5f);
            this.lblValExtra.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblValExtra.Location = new Point(90, 126);
            this.lblValExtra.Margin = new Padding(0);
            this.lblValExtra.Name = "lblValExtra";
            this.lblValExtra.Size = new Size(146, 1);
            this.lblValExtra.TabIndex = 11;
            this.lblValExtra.TextAlign = ContentAlignment.MiddleLeft;
            this.lblValExtra.Visible = false;
            // 
            // pnlFinanceCard
            // 
            this.pnlFinanceCard.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.pnlFinanceCard.BackColor = Color.FromArgb(248, 250, 252);
            this.pnlFinanceCard.Controls.Add(this.tblFinance);
            this.pnlFinanceCard.Location = new Point(252, 8);
            this.pnlFinanceCard.Name = "pnlFinanceCard";
            this.pnlFinanceCard.Padding = new Padding(8, 6, 8, 6);
            this.pnlFinanceCard.Size = new Size(218, 126);
            this.pnlFinanceCard.TabIndex = 1;
            // 
            // tblFinance
            // 
            this.tblFinance.ColumnCount = 2;
            this.tblFinance.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.tblFinance.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.tblFinance.Controls.Add(this.lblCapTienHang, 0, 0);
            this.tblFinance.Controls.Add(this.lblValTienHang, 1, 0);
            this.tblFinance.Controls.Add(this.lblCapCK, 0, 1);
            this.tblFinance.Controls.Add(this.lblValCK, 1, 1);
            this.tblFinance.Controls.Add(this.lblCapTongTT, 0, 2);
            this.tblFinance.Controls.Add(this.lblValTongTT, 1, 2);
            this.tblFinance.Controls.Add(this.lblCapConNo, 0, 3);
            this.tblFinance.Controls.Add(this.lblValConNo, 1, 3);
            this.tblFinance.Dock = DockStyle.Fill;
            this.tblFinance.Location = new Point(8, 6);
            this.tblFinance.Margin = new Padding(0);
            this.tblFinance.Name = "tblFinance";
            this.tblFinance.RowCount = 4;
            this.tblFinance.RowStyles.Add(new RowStyle(SizeType.Percent, 25f));
            this.tblFinance.RowStyles.Add(new RowStyle(SizeType.Percent, 25f));
            this.tblFinance.RowStyles.Add(new RowStyle(SizeType.Percent, 25f));
            this.tblFinance.RowStyles.Add(new RowStyle(SizeType.Percent, 25f));
            this.tblFinance.Size = new Size(190, 102);
            this.tblFinance.TabIndex = 0;
            // 
            // lblCapTienHang
            // 
            this.lblCapTienHang.Dock = DockStyle.Fill;
            this.lblCapTienHang.Font = new Font("Arial", 9f);
            this.lblCapTienHang.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblCapTienHang.Location = new Point(0, 0);
            this.lblCapTienHang.Margin = new Padding(0);
            this.lblCapTienHang.Name = "lblCapTienHang";
            this.lblCapTienHang.Size = new Size(95, 25);
            this.lblCapTienHang.TabIndex = 0;
            this.lblCapTienHang.Text = "Tiền hàng:";
            this.lblCapTienHang.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblValTienHang
            // 
            this.lblValTienHang.Dock = DockStyle.Fill;
            this.lblValTienHang.Font = new Font("Arial", 9.5f, FontStyle.Bold);
            this.lblValTienHang.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblValTienHang.Location = new Point(95, 0);
            this.lblValTienHang.Margin = new Padding(0);
            this.lblValTienHang.Name = "lblValTienHang";
            this.lblValTienHang.Size = new Size(95, 25);
            this.lblValTienHang.TabIndex = 1;
            this.lblValTienHang.Text = "0 ₫";
            this.lblValTienHang.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblCapCK
            // 
            this.lblCapCK.Dock = DockStyle.Fill;
            this.lblCapCK.Font = new Font("Arial", 9f);
            this.lblCapCK.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblCapCK.Location = new Point(0, 25);
            this.lblCapCK.Margin = new Padding(0);
            this.lblCapCK.Name = "lblCapCK";
            this.lblCapCK.Size = new Size(95, 25);
            this.lblCapCK.TabIndex = 2;
            this.lblCapCK.Text = "Chiết khấu:";
            this.lblCapCK.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblValCK
            // 
            this.lblValCK.Dock = DockStyle.Fill;
            this.lblValCK.Font = new Font("Arial", 9.5f);
            this.lblValCK.ForeColor = Color.FromArgb(71, 85, 105);
            this.lblValCK.Location = new Point(95, 25);
            this.lblValCK.Margin = new Padding(0);
            this.lblValCK.Name = "lblValCK";
            this.lblValCK.Size = new Size(95, 25);
            this.lblValCK.TabIndex = 3;
            this.lblValCK.Text = "0 ₫";
            this.lblValCK.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblCapTongTT
            // 
            this.lblCapTongTT.Dock = DockStyle.Fill;
            this.lblCapTongTT.Font = new Font("Arial", 9.5f, FontStyle.Bold);
            this.lblCapTongTT.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblCapTongTT.Location = new Point(0, 50);
            this.lblCapTongTT.Margin = new Padding(0);
            this.lblCapTongTT.Name = "lblCapTongTT";
            this.lblCapTongTT.Size = new Size(95, 25);
            this.lblCapTongTT.TabIndex = 4;
            this.lblCapTongTT.Text = "Tổng TT:";
            this.lblCapTongTT.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblValTongTT
            // 
            this.lblValTongTT.Dock = DockStyle.Fill;
            this.lblValTongTT.Font = new Font("Arial", 10.5f, FontStyle.Bold);
            this.lblValTongTT.ForeColor = Color.FromArgb(2, 132, 199);
            this.lblValTongTT.Location = new Point(95, 50);
            this.lblValTongTT.Margin = new Padding(0);
            this.lblValTongTT.Name = "lblValTongTT";
            this.lblValTongTT.Size = new Size(95, 25);
            this.lblValTongTT.TabIndex = 5;
            this.lblValTongTT.Text = "0 ₫";
            this.lblValTongTT.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblCapConNo
            // 
            this.lblCapConNo.Dock = DockStyle.Fill;
            this.lblCapConNo.Font = new Font("Arial", 9.5f, FontStyle.Bold);
            this.lblCapConNo.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblCapConNo.Location = new Point(0, 75);
            this.lblCapConNo.Margin = new Padding(0);
            this.lblCapConNo.Name = "lblCapConNo";
            this.lblCapConNo.Size = new Size(95, 27);
            this.lblCapConNo.TabIndex = 6;
            this.lblCapConNo.Text = "Còn nợ:";
            this.lblCapConNo.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblValConNo
            // 
            this.lblValConNo.Dock = DockStyle.Fill;
            this.lblValConNo.Font = new Font("Arial", 10f, FontStyle.Bold);
            this.lblValConNo.ForeColor = Color.FromArgb(220, 38, 38);
            this.lblValConNo.Location = new Point(95, 75);
            this.lblValConNo.Margin = new Padding(0);
            this.lblValConNo.Name = "lblValConNo";
            this.lblValConNo.Size = new Size(95, 27);
            this.lblValConNo.TabIndex = 7;
            this.lblValConNo.Text = "0 ₫";
            this.lblValConNo.TextAlign = ContentAlignment.MiddleRight;
            // 
            // tabDetail
            // 
            this.tabDetail.Controls.Add(this.tabHangHoa);
            this.tabDetail.Controls.Add(this.tabThanhToan);
            this.tabDetail.Dock = DockStyle.Fill;
            this.tabDetail.Font = new Font("Arial", 9.75f);
            this.tabDetail.Location = new Point(0, 194);
            this.tabDetail.Name = "tabDetail";
            this.tabDetail.Padding = new Point(12, 4);
            this.tabDetail.SelectedIndex = 0;
            this.tabDetail.Size = new Size(480, 294);
            this.tabDetail.TabIndex = 2;
            // 
            // tabHangHoa
            // 
            this.tabHangHoa.BackColor = Color.White;
            this.tabHangHoa.Controls.Add(this.gridItems);
            this.tabHangHoa.Location = new Point(4, 26);
            this.tabHangHoa.Name = "tabHangHoa";
            this.tabHangHoa.Padding = new Padding(4);
            this.tabHangHoa.Size = new Size(472, 264);
            this.tabHangHoa.TabIndex = 0;
            this.tabHangHoa.Text = "Mặt hàng";
            // 
            // gridItems
            // 
            this.gridItems.AllowUserToAddRows = false;
            this.gridItems.AllowUserToDeleteRows = false;
            this.gridItems.AllowUserToResizeRows = false;
            this.gridItems.BackgroundColor = Color.White;
            this.gridItems.BorderStyle = BorderStyle.None;
            this.gridItems.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            this.gridItems.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            itemsHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            itemsHeaderStyle.BackColor = Color.FromArgb(248, 250, 252);
            itemsHeaderStyle.Font = new Font("Arial", 9.5f, FontStyle.Bold);
            itemsHeaderStyle.ForeColor = Color.FromArgb(71, 85, 105);
            itemsHeaderStyle.Padding = new Padding(2, 0, 2, 0);
            itemsHeaderStyle.SelectionBackColor = Color.FromArgb(248, 250, 252);
            itemsHeaderStyle.SelectionForeColor = Color.FromArgb(71, 85, 105);
            itemsHeaderStyle.WrapMode = DataGridViewTriState.True;
            this.gridItems.ColumnHeadersDefaultCellStyle = itemsHeaderStyle;
            this.gridItems.ColumnHeadersHeight = 28;
            this.gridItems.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.gridItems.Columns.AddRange(new DataGridViewColumn[] {
            this.colItemSTT,
            this.colItemMa,
            this.colItemTen,
            this.colItemDVT,
            this.colItemSL,
            this.colItemDonGia,
            this.colItemThanhTien});
            itemsCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            itemsCellStyle.BackColor = Color.White;
            itemsCellStyle.Font = new Font("Arial", 9.75f);
            itemsCellStyle.ForeColor = Color.FromArgb(15, 23, 42);
            itemsCellStyle.Padding = new Padding(2, 0, 2, 0);
            itemsCellStyle.SelectionBackColor = Color.FromArgb(224, 242, 254);
            itemsCellStyle.SelectionForeColor = Color.FromArgb(15, 23, 42);
            itemsCellStyle.WrapMode = DataGridViewTriState.False;
            this.gridItems.DefaultCellStyle = itemsCellStyle;
            this.gridItems.Dock = DockStyle.Fill;
            this.gridItems.EnableHeadersVisualStyles = false;
            this.gridItems.GridColor = Color.FromArgb(226, 232, 240);
            this.gridItems.Location = new Point(4, 4);
            this.gridItems.MultiSelect = false;
            this.gridItems.Name = "gridItems";
            this.gridItems.ReadOnly = true;
            this.gridItems.RowHeadersVisible = false;
            this.gridItems.RowTemplate.Height = 27;
            this.gridItems.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridItems.Size = new Size(464, 256);
            this.gridItems.TabIndex = 0;
            // 
            // colItemSTT
            // 
            this.colItemSTT.DataPropertyName = "STT";
            this.colItemSTT.HeaderText = "STT";
            this.colItemSTT.Name = "colItemSTT";
            this.colItemSTT.ReadOnly = true;
            this.colItemSTT.Width = 36;
            // 
            // colItemMa
            // 
            this.colItemMa.DataPropertyName = "MaHang";
            this.colItemMa.HeaderText = "Mã hàng";
            this.colItemMa.Name = "colItemMa";
            this.colItemMa.ReadOnly = true;
            this.colItemMa.Width = 85;
            // 
            // colItemTen
            // 
            this.colItemTen.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colItemTen.DataPropertyName = "TenHang";
            this.colItemTen.HeaderText = "Tên hàng hóa";
            this.colItemTen.MinimumWidth = 100;
            this.colItemTen.Name = "colItemTen";
            this.colItemTen.ReadOnly = true;
            // 
            // colItemDVT
            // 
            this.colItemDVT.DataPropertyName = "DVT";
            this.colItemDVT.HeaderText = "ĐVT";
            this.colItemDVT.Name = "colItemDVT";
            this.colItemDVT.ReadOnly = true;
            this.colItemDVT.Width = 48;
            // 
            // colItemSL
            // 
            this.colItemSL.DataPropertyName = "SoLuong";
            this.colItemSL.HeaderText = "SL";
            this.colItemSL.Name = "colItemSL";
            this.colItemSL.ReadOnly = true;
            this.colItemSL.Width = 52;
            // 
            // colItemDonGia
            // 
            this.colItemDonGia.DataPropertyName = "DonGia";
            this.colItemDonGia.HeaderText = "Đơn giá";
            this.colItemDonGia.Name = "colItemDonGia";
            this.colItemDonGia.ReadOnly = true;
            this.colItemDonGia.Width = 78;
            // 
            // colItemThanhTien
            // 
            this.colItemThanhTien.DataPropertyName = "ThanhTien";
            this.colItemThanhTien.HeaderText = "Thành tiền";
            this.colItemThanhTien.Name = "colItemThanhTien";
            this.colItemThanhTien.ReadOnly = true;
            this.colItemThanhTien.Width = 92;
            // 
            // tabThanhToan
            // 
            this.tabThanhToan.BackColor = Color.White;
            this.tabThanhToan.Controls.Add(this.gridPayments);
            this.tabThanhToan.Location = new Point(4, 26);
            this.tabThanhToan.Name = "tabThanhToan";
            this.tabThanhToan.Padding = new Padding(4);
            this.tabThanhToan.Size = new Size(472, 264);
            this.tabThanhToan.TabIndex = 1;
            this.tabThanhToan.Text = "Thanh toán";
            // 
            // gridPayments
            // 
            this.gridPayments.AllowUserToAddRows = false;
            this.gridPayments.AllowUserToDeleteRows = false;
            this.gridPayments.AllowUserToResizeRows = false;
            this.gridPayments.BackgroundColor = Color.White;
            this.gridPayments.BorderStyle = BorderStyle.None;
            this.gridPayments.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            this.gridPayments.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            paymentsHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            paymentsHeaderStyle.BackColor = Color.FromArgb(248, 250, 252);
            paymentsHeaderStyle.Font = new Font("Arial", 9.5f, FontStyle.Bold);
            paymentsHeaderStyle.ForeColor = Color.FromArgb(71, 85, 105);
            paymentsHeaderStyle.Padding = new Padding(2, 0, 2, 0);
            paymentsHeaderStyle.SelectionBackColor = Color.FromArgb(248, 250, 252);
            paymentsHeaderStyle.SelectionForeColor = Color.FromArgb(71, 85, 105);
            paymentsHeaderStyle.WrapMode = DataGridViewTriState.True;
            this.gridPayments.ColumnHeadersDefaultCellStyle = paymentsHeaderStyle;
            this.gridPayments.ColumnHeadersHeight = 28;
            this.gridPayments.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.gridPayments.Columns.AddRange(new DataGridViewColumn[] {
            this.colPaySTT,
            this.colPaySoPhieu,
            this.colPayNgay,
            this.colPaySoCTGoc,
            this.colPayHinhThuc,
            this.colPaySoTien});
            paymentsCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            paymentsCellStyle.BackColor = Color.White;
            paymentsCellStyle.Font = new Font("Arial", 9.75f);
            paymentsCellStyle.ForeColor = Color.FromArgb(15, 23, 42);
            paymentsCellStyle.Padding = new Padding(2, 0, 2, 0);
            paymentsCellStyle.SelectionBackColor = Color.FromArgb(224, 242, 254);
            paymentsCellStyle.SelectionForeColor = Color.FromArgb(15, 23, 42);
            paymentsCellStyle.WrapMode = DataGridViewTriState.False;
            this.gridPayments.DefaultCellStyle = paymentsCellStyle;
            this.gridPayments.Dock = DockStyle.Fill;
            this.gridPayments.EnableHeadersVisualStyles = false;
            this.gridPayments.GridColor = Color.FromArgb(226, 232, 240);
            this.gridPayments.Location = new Point(4, 4);
            this.gridPayments.MultiSelect = false;
            this.gridPayments.Name = "gridPayments";
            this.gridPayments.ReadOnly = true;
            this.gridPayments.RowHeadersVisible = false;
            this.gridPayments.RowTemplate.Height = 27;
            this.gridPayments.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridPayments.Size = new Size(464, 256);
            this.gridPayments.TabIndex = 0;
            // 
            // colPaySTT
            // 
            this.colPaySTT.DataPropertyName = "STT";
            this.colPaySTT.HeaderText = "STT";
            this.colPaySTT.Name = "colPaySTT";
            this.colPaySTT.ReadOnly = true;
            this.colPaySTT.Width = 36;
            // 
            // colPaySoPhieu
            // 
            this.colPaySoPhieu.DataPropertyName = "SoPhieu";
            this.colPaySoPhieu.HeaderText = "Số phiếu";
            this.colPaySoPhieu.Name = "colPaySoPhieu";
            this.colPaySoPhieu.ReadOnly = true;
            this.colPaySoPhieu.Width = 100;
            // 
            // colPayNgay
            // 
            this.colPayNgay.DataPropertyName = "NgayLap";
            this.colPayNgay.HeaderText = "Ngày";
            this.colPayNgay.Name = "colPayNgay";
            this.colPayNgay.ReadOnly = true;
            this.colPayNgay.Width = 85;
            // 
            // colPaySoCTGoc
            // 
            this.colPaySoCTGoc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colPaySoCTGoc.DataPropertyName = "SoCTGoc";
            this.colPaySoCTGoc.HeaderText = "Cho chứng từ";
            this.colPaySoCTGoc.MinimumWidth = 80;
            this.colPaySoCTGoc.Name = "colPaySoCTGoc";
            this.colPaySoCTGoc.ReadOnly = true;
            this.colPaySoCTGoc.Visible = false;
            // 
            // colPayHinhThuc
            // 
            this.colPayHinhThuc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colPayHinhThuc.DataPropertyName = "HinhThuc";
            this.colPayHinhThuc.HeaderText = "Hình thức";
            this.colPayHinhThuc.Name = "colPayHinhThuc";
            this.colPayHinhThuc.ReadOnly = true;
            // 
            // colPaySoTien
            // 
            this.colPaySoTien.DataPropertyName = "SoTien";
            this.colPaySoTien.HeaderText = "Số tiền";
            this.colPaySoTien.Name = "colPaySoTien";
            this.colPaySoTien.ReadOnly = true;
            this.colPaySoTien.Width = 95;
            // 
            // pnlFooter
            // 
            this.pnlFooter.BackColor = Color.FromArgb(248, 250, 252);
            this.pnlFooter.Controls.Add(this.lblDataSource);
            this.pnlFooter.Controls.Add(this.lblHint);
            this.pnlFooter.Dock = DockStyle.Bottom;
            this.pnlFooter.Location = new Point(0, 476);
            this.pnlFooter.Name = "pnlFooter";
            this.pnlFooter.Padding = new Padding(8, 2, 8, 2);
            this.pnlFooter.Size = new Size(480, 24);
            this.pnlFooter.TabIndex = 3;
            // 
            // lblDataSource
            // 
            this.lblDataSource.AutoEllipsis = true;
            this.lblDataSource.Dock = DockStyle.Left;
            this.lblDataSource.Font = new Font("Arial", 8.5f);
            this.lblDataSource.ForeColor = Color.FromArgb(148, 163, 184);
            this.lblDataSource.Location = new Point(8, 2);
            this.lblDataSource.Name = "lblDataSource";
            this.lblDataSource.Size = new Size(260, 20);
            this.lblDataSource.TabIndex = 0;
            this.lblDataSource.Text = "⚡ Nạp chi tiết tự động";
            this.lblDataSource.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblHint
            // 
            this.lblHint.Dock = DockStyle.Right;
            this.lblHint.Font = new Font("Arial", 8.5f);
            this.lblHint.ForeColor = Color.FromArgb(148, 163, 184);
            this.lblHint.Location = new Point(272, 2);
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new Size(200, 20);
            this.lblHint.TabIndex = 1;
            this.lblHint.Text = "Nháy đúp xem thông tin hàng";
            this.lblHint.TextAlign = ContentAlignment.MiddleRight;
            // 
            // BangKePreviewControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Controls.Add(this.tabDetail);
            this.Controls.Add(this.pnlFooter);
            this.Controls.Add(this.pnlMasterSummary);
            this.Controls.Add(this.pnlHeader);
            this.Font = new Font("Arial", 9.75f);
            this.Name = "BangKePreviewControl";
            this.Size = new Size(480, 500);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.pnlMasterSummary.ResumeLayout(false);
            this.tblMasterInfo.ResumeLayout(false);
            this.pnlFinanceCard.ResumeLayout(false);
            this.tblFinance.ResumeLayout(false);
            this.tabDetail.ResumeLayout(false);
            this.tabHangHoa.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridItems)).EndInit();
            this.tabThanhToan.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridPayments)).EndInit();
            this.pnlFooter.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Designer container, disposed in Dispose when present.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlHeader;
        /// <summary>
        /// Icon box in the header; its content is drawn by PnlIcon_Paint, not set as an image.
        /// </summary>
        private System.Windows.Forms.Panel pnlIcon;
        private Label lblVoucherNo;
        /// <summary>
        /// Status badge, hidden when the voucher has no status text; its colours are chosen in
        /// BindMaster.
        /// </summary>
        private Label lblStatusBadge;
        private Label lblSubInfo;
        private IconButton btnOpenF2;
        private IconButton btnPrintF9;
        private IconButton btnExportXlsx;
        private IconButton btnClose;
        private System.Windows.Forms.Panel pnlMasterSummary;
        /// <summary>
        /// Info table whose RowStyles ApplyInfoRowCount rewrites to switch between five and six
        /// rows.
        /// </summary>
        private TableLayoutPanel tblMasterInfo;
        /// <summary>
        /// Caption and value labels from here to lblValExtra form six pairs. ApplyMasterFieldsToUI
        /// and the click handlers address them by position 0–5, whatever their designer captions
        /// say.
        /// </summary>
        private Label lblCapKH;
        private Label lblValKH;
        private Label lblCapNV;
        private Label lblValNV;
        private Label lblCapKho;
        private Label lblValKho;
        private Label lblCapBG;
        private Label lblValBG;
        private Label lblCapNote;
        private Label lblValNote;
        /// <summary>
        /// Sixth pair, hidden in the designer and shown only when a profile yields more than five
        /// info fields.
        /// </summary>
        private Label lblCapExtra;
        private Label lblValExtra;
        private System.Windows.Forms.Panel pnlFinanceCard;
        private TableLayoutPanel tblFinance;
        private Label lblCapTienHang;
        private Label lblValTienHang;
        private Label lblCapCK;
        private Label lblValCK;
        private Label lblCapTongTT;
        private Label lblValTongTT;
        /// <summary>
        /// Debt caption and value, shown only while _shouldShowConNo is true.
        /// </summary>
        private Label lblCapConNo;
        private Label lblValConNo;
        /// <summary>
        /// Tab strip whose pages ApplyProfileTabs reorders and fills with profile tabs.
        /// </summary>
        private TabControl tabDetail;
        private TabPage tabHangHoa;
        /// <summary>
        /// Payments page, kept in the strip only for profiles with a payments part.
        /// </summary>
        private TabPage tabThanhToan;
        /// <summary>
        /// Item grid. Its columns are replaced by SetupDynamicItemGrid or restored by the list
        /// BindDetails.
        /// </summary>
        private DataGridView gridItems;
        /// <summary>
        /// Payment grid, bound to payment DTO lists. Its styles are also the template for extra tab
        /// grids.
        /// </summary>
        private DataGridView gridPayments;
        private System.Windows.Forms.Panel pnlFooter;
        /// <summary>
        /// Footer label showing the load state or the source description of the loaded details.
        /// </summary>
        private Label lblDataSource;
        private Label lblHint;
        /// <summary>
        /// Fixed DTO columns from here to colItemThanhTien; the list BindDetails adds them back
        /// after dynamic columns were used.
        /// </summary>
        private DataGridViewTextBoxColumn colItemSTT;
        private DataGridViewTextBoxColumn colItemMa;
        private DataGridViewTextBoxColumn colItemTen;
        private DataGridViewTextBoxColumn colItemDVT;
        private DataGridViewTextBoxColumn colItemSL;
        private DataGridViewTextBoxColumn colItemDonGia;
        private DataGridViewTextBoxColumn colItemThanhTien;
        private DataGridViewTextBoxColumn colPaySTT;
        private DataGridViewTextBoxColumn colPaySoPhieu;
        private DataGridViewTextBoxColumn colPayNgay;
        /// <summary>
        /// Hidden by default; ApplyProfileTabs shows it when the profile sets ShowPaymentRefColumn.
        /// </summary>
        private DataGridViewTextBoxColumn colPaySoCTGoc;
        private DataGridViewTextBoxColumn colPayHinhThuc;
        /// <summary>
        /// Amount column, formatted "#,##0" and right-aligned in InitEvents.
        /// </summary>
        private DataGridViewTextBoxColumn colPaySoTien;
    }
}
