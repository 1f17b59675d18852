/*
 * Shows a filterable activity log of added, updated and deleted records in the master grid `g`,
 * with a side panel that lists the changed fields. It switches to a backup-history view when the
 * backup entry is picked in the type filter. Load fills the two filter combos, applies any preset
 * filter, then calls LoadItemAsync. Date, combo and refresh-button changes also go through
 * LoadItemAsync, which stamps each request with _loadSequence so that only the newest result is
 * bound. Binding selects the first row, and each row change goes through UpdateDetailPanel, which
 * branches on _backupMode to fill the header labels and gChanges. The buttons and double clicks
 * then open the related voucher or catalog screen, open AuditLogForm for the row's ID1, or open
 * the backup folder in Explorer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using C1.Win.C1FlexGrid;
using TalriRo.Properties;
using PrineVo;
using PrineVo.AuditLog;
using PrineVo.Forms;
using PrineVo.Notifications;
using static PrineVo.Views;
using RalnoDex;
using RalnoDex.AutoBackup;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ToolDatabase;
using System.Windows.Forms;

namespace TalriRo.HeThong
{
    /// <summary>
    /// One form serves two views that share the same grids and buttons: entity activity and backup
    /// history. The _backupMode flag decides how every detail, button and double-click handler
    /// reads the selected row.
    /// </summary>
    public class SydaraActivity : MetroFramework.Forms.MetroForm, IFormAddTap
    {
        private MetroFramework.Controls.MetroSetControlBox metroSetControlBox1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// Master grid whose column set depends on the mode: activity columns come from
        /// FetchEntityActivitiesAsync, and backup columns are built by BindBackupGrid. Every
        /// handler reads it by column name through CoreCols.
        /// </summary>
        private PrineVo.FlatGrid g;
        private System.Windows.Forms.Panel pnlDetail;
        private System.Windows.Forms.Panel pnlDetailHeader;
        private System.Windows.Forms.Label lblDetailTitle;
        private System.Windows.Forms.Label lblDetailSub;
        public FontAwesome.Sharp.NormalButton btnXemPhieu;
        public FontAwesome.Sharp.NormalButton btnXemAuditLog;
        /// <summary>
        /// Detail grid that shows Field/NewValue/OldValue rows for an activity row, or
        /// Field/NewValue rows for a backup row. Its data source is replaced on every selection
        /// change.
        /// </summary>
        private PrineVo.FlatGrid gChanges;
        public PrineVo.SydaraSearch txtTimKiem;
        public FontAwesome.Sharp.NormalButton btnF6;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private PrineVo.SydaraDateRangePickerEditor dtpNgay;
        public MetroFramework.Controls.MetroComboBox cboEntityType;
        public MetroFramework.Controls.MetroComboBox cboAction;
        public System.Windows.Forms.PictureBox picLoading;
        private System.ComponentModel.IContainer components = null;

        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// This combo value is not numeric, so GetSelectedEntityTypeAndThuChi would turn it into
        /// "no filter". For that reason LoadItemAsync checks IsBackupFilterSelected before reading
        /// any other filter.
        /// </summary>
        private const string BackupFilterValue = "backup";
        /// <summary>
        /// Set only through the object initializer in ShowBackupHistory. ApplyInitialFilter reads
        /// it once during Load and then clears it.
        /// </summary>
        private string _initialFilter;
        /// <summary>
        /// Written only by SetBackupMode at the start of each load. UpdateDetailPanel, both header
        /// buttons and both double-click handlers read it to choose between activity and backup
        /// behaviour.
        /// </summary>
        private bool _backupMode;
        /// <summary>
        /// True while Load sets combo data sources and selected indexes. This keeps the
        /// SelectedIndexChanged and DateChanged handlers from starting a load for each of those
        /// assignments before the single explicit load at the end of Load.
        /// </summary>
        private bool _isInitializing = false;
        /// <summary>
        /// Incremented by every LoadItemAsync call, and each load keeps its own copy. If load 3 is
        /// still running when load 4 starts, load 3 finds 3 != 4 when it finishes, so it neither
        /// binds its table nor re-enables the refresh button.
        /// </summary>
        private long _loadSequence = 0;

        public SydaraActivity()
        {
            InitializeComponent();
            // Unlike the other grid events, the detail grid's double click is wired here after
            // InitializeComponent. The handler opens the full change history of the selected
            // master row.
            this.gChanges.DoubleClick += gChanges_DoubleClick;
        }

        /// <summary>
        /// Thực thi tải dữ liệu
        /// </summary>
        /// <remarks>
        /// Khi form được tải (load), thực hiện theo thứ tự sau đây - Khởi tạo nguồn dữ liệu và thiết đặt (formater) cho màn hình tìm kiếm
        ///                             - Khởi tạo các cột của lưới dữ liệu
        /// </remarks>
        /// <params>
        /// object sender
        /// EventArgs e
        /// </params>
        /// <returns>
        /// void
        /// </returns>
        private async void SydaraActivity_Load(object sender, EventArgs e)
        {
            _isInitializing = true; // Bắt đầu khởi tạo form
            try
            {
                dtpNgay.SelectionMode = "DHT";

                // Mặc định load và đăng ký sự kiện sau khi khởi tạo control thành công
                dtpNgay.DateChanged += async (s, ev) =>
                {
                    // Date changes made while the form is still initializing are ignored; later
                    // changes reload with the new range.
                    if (!_isInitializing)
                        await LoadItemAsync();
                };
                
                // Order matters: the entity combo needs its data source before ApplyInitialFilter
                // can select a value in it. All three steps run while the flag is set, so none of
                // them triggers a load.
                InitEntityTypeFilter();
                InitActionFilter();
                ApplyInitialFilter();
            }
            finally
            {
                // Cleared in finally so that user changes still trigger loads even if one of the
                // init steps throws.
                _isInitializing = false; // Đã khởi tạo xong
            }
            
            // The first data load runs only after the flag is cleared, so it is the only load
            // started during form startup.
            await LoadItemAsync();
        }


        /// <summary>
        /// Khởi tạo combobox lọc loại chứng từ
        /// </summary>
        private void InitEntityTypeFilter()
        {
            // Value is a string so that one column can hold plain enum numbers, the
            // "type:Thu"/"type:Chi" forms and the backup marker. The empty value on the first row
            // means all types.
            DataTable dt = new DataTable();
            dt.Columns.Add("Value", typeof(string));
            dt.Columns.Add("Name", typeof(string));

            dt.Rows.Add("", "-- Tất cả --");

            var entries = new List<Tuple<string, string>>();
            var displayedTypes = new List<EntityTableType>
            {
                EntityTableType.S00T_DMGiaBan_Info,           // 102
                EntityTableType.S00T_HangHoa,           // 107
                EntityTableType.S00T_KhachHang,           // 108
                EntityTableType.S01T_PhieuNXCKho_INFO,            // 201
                EntityTableType.S03T_DonDatHangMua_INFO,  // 301
                EntityTableType.S03T_HoaDonMua_INFO, // 302
                EntityTableType.S03T_PhieuTraHangNCC_INFO, // 303
                EntityTableType.S04T_DonDatHangBan_Info,  // 401
                EntityTableType.S04T_HOADONBAN_INFO,   // 402
                EntityTableType.S04T_PhieuTraHangKH_INFO,            // 404
                EntityTableType.S05T_ThuChiTien,        // 501
            };

            foreach (var entityTable in displayedTypes)
            {
                // The receipts/payments type is split into three choices: receipts only, payments
                // only, and both. GetSelectedEntityTypeAndThuChi splits the colon form back into
                // the number and the Thu/Chi part.
                if (entityTable == EntityTableType.S05T_ThuChiTien)
                {
                    // Tách riêng Phiếu thu / Phiếu chi như _3.11
                    entries.Add(Tuple.Create("501:Thu", "Phiếu thu"));
                    entries.Add(Tuple.Create("501:Chi", "Phiếu chi"));
                    entries.Add(Tuple.Create("501", "Thu chi (Tất cả)"));
                }
                else
                {
                    string rawName = entityTable.ToString();
                    string transformedName = AuditFormatter.TransformTable(rawName);
                    // Keeps the raw enum name when AuditFormatter returns blank or returns the
                    // name unchanged.
                    string friendlyName = string.IsNullOrWhiteSpace(transformedName) || transformedName == rawName ? rawName : transformedName;
                    // The value is the enum's integer as text, which
                    // GetSelectedEntityTypeAndThuChi turns back into an int with int.TryParse.
                    entries.Add(Tuple.Create(((int)entityTable).ToString(), friendlyName));
                }
            }

            // Entries are sorted by their display text, so the list order does not follow the
            // order of displayedTypes.
            foreach (var item in entries.OrderBy(x => x.Item2))
            {
                dt.Rows.Add(item.Item1, item.Item2);
            }

            // Runs after sorting because AddBackupFilter inserts its row at index 1, right under
            // the "all" row.
            AddBackupFilter(dt);

            cboEntityType.DisplayMember = "Name";
            cboEntityType.ValueMember = "Value";
            cboEntityType.DataSource = dt;
            cboEntityType.DropDownWidth = 350;
            // Index 0 is the "all" row. Load calls this while initialization is flagged, so it
            // does not start a load.
            cboEntityType.SelectedIndex = 0;
        }

        /// <summary>
        /// Khởi tạo combobox lọc hành động Thêm/Sửa/Xóa
        /// </summary>
        private void InitActionFilter()
        {
            // An int value column. The placeholder -1 means no action filter, and
            // GetSelectedAction turns it into null through its >= 0 check.
            DataTable dt = new DataTable();
            dt.Columns.Add("Value", typeof(int));
            dt.Columns.Add("Name", typeof(string));

            dt.Rows.Add(-1, "-- Thao tác --");
            dt.Rows.Add(0, "Thêm");
            dt.Rows.Add(1, "Sửa");
            dt.Rows.Add(2, "Xóa");

            cboAction.DisplayMember = "Name";
            cboAction.ValueMember = "Value";
            cboAction.DataSource = dt;
            cboAction.DropDownWidth = 140;
            cboAction.SelectedIndex = 0;
        }

        /// <summary>
        /// Lấy giá trị EntityType (int) từ combobox lọc đối tượng (có hỗ trợ ánh xạ cho loại thu/chi)
        /// </summary>
        /// <returns>Tuple chứa EntityType và ThuChi (nếu đại diện loại thu chi)</returns>
        private (int? entityType, string thuChi) GetSelectedEntityTypeAndThuChi()
        {
            // An empty selection or a DBNull value means no type filter.
            if (cboEntityType.SelectedValue == null || 
                cboEntityType.SelectedValue == DBNull.Value)
            {
                return (null, null);
            }

            string val = cboEntityType.SelectedValue.ToString();
            // The "all" row (empty value) and a -1 value both mean no filter.
            if (string.IsNullOrWhiteSpace(val) || val == "-1") return (null, null);

            // Nếu là định dạng "EntityType:ThuChi" (ví dụ: "501:Thu" hoặc "501:Chi")
            if (val.Contains(":"))
            {
                // For example, "Chi" after the colon gives the tuple (type number, "Chi"). If the
                // part before the colon is not an int, control falls to the whole-string parse
                // below, which also fails and returns (null, null).
                var parts = val.Split(':');
                if (int.TryParse(parts[0], out int etVal))
                {
                    string thuChi = parts.Length > 1 ? parts[1] : null;
                    return (etVal, thuChi);
                }
            }

            int parsedVal;
            // Plain numeric values are accepted only when non-negative. A non-numeric value such
            // as the backup marker ends in (null, null).
            if (int.TryParse(val, out parsedVal) && parsedVal >= 0)
            {
                return (parsedVal, null);
            }

            return (null, null);
        }

        private int? GetSelectedEntityType()
        {
             // Keeps only the type number and drops the Thu/Chi part.
             return GetSelectedEntityTypeAndThuChi().entityType;
        }

        /// <summary>
        /// Lấy giá trị action (int) từ combobox lọc hành động
        /// </summary>
        private int? GetSelectedAction()
        {
            if (cboAction.SelectedValue == null || 
                cboAction.SelectedValue == DBNull.Value)
            {
                return null;
            }

            int val;
            // -1 ("-- Thao tác --") and any unparsable value become null, so no action filter is
            // sent.
            if (int.TryParse(cboAction.SelectedValue.ToString(), out val) && val >= 0)
            {
                return val;
            }

            return null;
        }

        /// <summary>
        /// Tải dữ liệu từ cơ sở dữ liệu
        /// </summary>
        private async Task LoadItemAsync()
        {
            // Stamps this request before any await, so a newer call started meanwhile makes this
            // one stale.
            long currentSeq = ++_loadSequence;

            // Checked first because the backup marker would otherwise be read as "no type filter"
            // and load the full activity list.
            if (IsBackupFilterSelected())
            {
                await LoadBackupAsync(currentSeq);
                return;
            }

            // Puts the view back into activity mode: cboAction is enabled again and the view
            // button shows its voucher text and icon.
            SetBackupMode(false);
            DateTime start = dtpNgay.Start;
            DateTime end = dtpNgay.End;
            var filter = GetSelectedEntityTypeAndThuChi();
            int? entityType = filter.entityType;
            string thuChi = filter.thuChi;
            int? action = GetSelectedAction();

            // The refresh button stays disabled and the spinner visible until the newest load's
            // finally block runs.
            btnF6.Enabled = false;
            if (picLoading != null) picLoading.Visible = true;

            try
            {
                DataTable eventLogs = await SysNotifyService.FetchEntityActivitiesAsync(
                    start,
                    end,
                    entityType,
                    action,
                    thuChi
                );

                // Binds only if the form is still alive and no newer load has started since this
                // one.
                if (!IsDisposed && IsHandleCreated && currentSeq == _loadSequence)
                    BindGrid(eventLogs);
            }
            catch (Exception ex)
            {
                log.Error("Lỗi tải dữ liệu hoạt động: {0}", ex);
                // Every failure is logged, but a warning is shown only for the newest load.
                if (!IsDisposed && currentSeq == _loadSequence)
                    Msg.Warning(ex.Message, ex);
            }
            finally
            {
                // A stale load leaves the button and spinner alone because the newer load owns
                // them.
                if (!IsDisposed && currentSeq == _loadSequence)
                {
                    btnF6.Enabled = true;
                    if (picLoading != null) picLoading.Visible = false;
                }
            }
        }

        /// <summary>
        /// Gán dữ liệu vào lưới và cấu hình hiển thị cột
        /// </summary>
        private void BindGrid(DataTable eventLogs)
        {
            // Each column is configured only if the query returned it, so a missing column is
            // skipped instead of failing.
            g.DataSource = eventLogs;

            // Cấu hình hiển thị
            if (g.Cols.Contains("ID")) g.Column("ID").Caption("#").Width(60);
            if (g.Cols.Contains("UserName")) g.Column("UserName").Caption("User").Width(90);
            if (g.Cols.Contains("UserEmpName")) g.Column("UserEmpName").Caption("Nhân viên").Width(130);
            if (g.Cols.Contains("ThoiGian")) g.Column("ThoiGian").Caption("Thời gian").Width(110);
            if (g.Cols.Contains("ChangeTime")) g.Column("ChangeTime").Caption("Ngày").Width(100).Format("dd/MM/yyyy");
            if (g.Cols.Contains("Agent")) g.Column("Agent").Caption("Thiết bị").Width(120);
            if (g.Cols.Contains("ActionName")) g.Column("ActionName").Caption("Thao tác").Width(80);
            if (g.Cols.Contains("ID2")) g.Column("ID2").Caption("Số CT / Mã").Width(120);
            if (g.Cols.Contains("MaKH")) g.Column("MaKH").Caption("Mã KH").Width(90);
            if (g.Cols.Contains("TenKH")) g.Column("TenKH").Caption("Tên đối tượng").Width(160);
            if (g.Cols.Contains("TongTien"))
            {
                // The money format and right alignment are set both through the fluent helper and
                // directly on the column.
                g.Column("TongTien").Caption("Tổng tiền").Width(110).Format("#,##0");
                g.Cols["TongTien"].Format = "#,##0";
                g.Cols["TongTien"].TextAlign = TextAlignEnum.RightCenter;
            }
            if (g.Cols.Contains("ThanhTien"))
            {
                g.Column("ThanhTien").Caption("Thành tiền").Width(110).Format("#,##0");
                g.Cols["ThanhTien"].Format = "#,##0";
                g.Cols["ThanhTien"].TextAlign = TextAlignEnum.RightCenter;
            }
            if (g.Cols.Contains("GhiChu")) g.Column("GhiChu").Caption("Ghi chú / Lý do").Width(160);
            if (g.Cols.Contains("Content")) g.Column("Content").Caption("Nội dung").Width(250);

            // Sắp xếp thứ tự cột trực quan
            int colIndex = 0;
            // Present columns are moved to consecutive positions in the listed order, and absent
            // ones take no slot. For example, if UserEmpName is missing, ThoiGian gets the slot
            // UserEmpName would have had.
            if (g.Cols.Contains("ID")) g.Cols["ID"].Move(colIndex++);
            if (g.Cols.Contains("UserName")) g.Cols["UserName"].Move(colIndex++);
            if (g.Cols.Contains("UserEmpName")) g.Cols["UserEmpName"].Move(colIndex++);
            if (g.Cols.Contains("ThoiGian")) g.Cols["ThoiGian"].Move(colIndex++);
            if (g.Cols.Contains("ChangeTime")) g.Cols["ChangeTime"].Move(colIndex++);
            if (g.Cols.Contains("Agent")) g.Cols["Agent"].Move(colIndex++);
            if (g.Cols.Contains("ActionName")) g.Cols["ActionName"].Move(colIndex++);
            if (g.Cols.Contains("ID2")) g.Cols["ID2"].Move(colIndex++);
            if (g.Cols.Contains("MaKH")) g.Cols["MaKH"].Move(colIndex++);
            if (g.Cols.Contains("TenKH")) g.Cols["TenKH"].Move(colIndex++);
            // Only one money column is placed: TongTien wins when both exist, the same choice
            // UpdateDetailPanel makes for the title.
            if (g.Cols.Contains("TongTien")) g.Cols["TongTien"].Move(colIndex++);
            else if (g.Cols.Contains("ThanhTien")) g.Cols["ThanhTien"].Move(colIndex++);
            if (g.Cols.Contains("GhiChu")) g.Cols["GhiChu"].Move(colIndex++);
            if (g.Cols.Contains("Content")) g.Cols["Content"].Move(colIndex++);

            // Ẩn các cột hệ thống phụ
            if (g.Cols.Contains("ID1")) g.Cols["ID1"].Visible = false;
            if (g.Cols.Contains("EventData")) g.Cols["EventData"].Visible = false;
            if (g.Cols.Contains("EntityType")) g.Cols["EntityType"].Visible = false;
            if (g.Cols.Contains("Title")) g.Cols["Title"].Visible = false;
            if (g.Cols.Contains("EntityKey")) g.Cols["EntityKey"].Visible = false;
            if (g.Cols.Contains("LoaiCT")) g.Cols["LoaiCT"].Visible = false;
            if (g.Cols.Contains("Action")) g.Cols["Action"].Visible = false;
            if (g.Cols.Contains("Changes")) g.Cols["Changes"].Visible = false;
            if (g.Cols.Contains("ThuChi")) g.Cols["ThuChi"].Visible = false;
            if (g.Cols.Contains("Huy")) g.Cols["Huy"].Visible = false;

            // Chọn dòng đầu tiên để hiển thị chi tiết
            if (g.Rows.Count > 0)
            {
                // Selects the first row so that the detail panel shows something right after a
                // load.
                g.Row = 0;
            }

            // Called explicitly so that the panel also resets when the table is empty and no
            // row-change event fires.
            this.UpdateDetailPanel();
        }

        /// <summary>
        /// Xử lý khi dòng lưới thay đổi chọn
        /// </summary>
        private void g_RowColChange(object sender, EventArgs e)
        {
            this.UpdateDetailPanel();
        }

        /// <summary>
        /// Cập nhật TieuDe, PhuDe và grid kết quả chi tiết của dòng đang chọn
        /// </summary>
        private void UpdateDetailPanel()
        {
            // In backup mode the grid holds backup columns, so the activity logic below would not
            // find its columns.
            if (_backupMode)
            {
                UpdateBackupDetailPanel();
                return;
            }

            // With no valid selection, the panel returns to its default text, both buttons are
            // disabled and the detail grid is cleared.
            if (g.Row < 0 || g.Row >= g.Rows.Count)
            {
                lblDetailTitle.Text = "Chi tiết thay đổi";
                lblDetailSub.Text = "Chọn một dòng để xem thông tin chi tiết";
                btnXemPhieu.Enabled = false;
                btnXemAuditLog.Enabled = false;
                gChanges.DataSource = null;
                return;
            }

            string id1 = CoreCols.GetString("ID1", g);
            string id2 = CoreCols.GetString("ID2", g);
            int entityType = CoreCols.GetInt("EntityType", g);
            // Action defaults to 0 when the column is absent. Other columns are read without
            // checking that they exist.
            int action = g.Cols.Contains("Action") ? CoreCols.GetInt("Action", g) : 0;
            string actionName = CoreCols.GetString("ActionName", g);
            string userName = CoreCols.GetString("UserEmpName", g);
            // Falls back to the login name when the employee name is blank.
            if (string.IsNullOrWhiteSpace(userName)) userName = CoreCols.GetString("UserName", g);
            string changeTime = CoreCols.GetString("ChangeTime", g);
            string changesJson = g.Cols.Contains("Changes") ? CoreCols.GetString("Changes", g) : string.Empty;

            // The title prefers the document number (ID2) and uses ID1 only when ID2 is blank.
            string displayEntity = !string.IsNullOrWhiteSpace(id2) ? id2 : id1;
            string customerName = g.Cols.Contains("TenKH") ? CoreCols.GetString("TenKH", g) : string.Empty;
            
            // Format số tiền tổng thành mặc định
            string totalAmount = "";
            // TongTien is used first, then ThanhTien. A zero or unparsable amount adds nothing.
            // For example, 1500000 gives " | 1,500,000 đ" under comma grouping.
            string moneyColumn = g.Cols.Contains("TongTien") ? "TongTien" : (g.Cols.Contains("ThanhTien") ? "ThanhTien" : null);
            if (moneyColumn != null && g.GetValue(moneyColumn) != null)
            {
                decimal moneyVal;
                if (decimal.TryParse(g.GetValue(moneyColumn).ToString(), out moneyVal) && moneyVal != 0)
                {
                    totalAmount = string.Format(" | {0:#,##0} đ", moneyVal);
                }
            }

            lblDetailTitle.Text = "Thay đổi: " + displayEntity + (!string.IsNullOrWhiteSpace(customerName) ? " (" + customerName + ")" : "") + totalAmount;

            // Kiểm tra nếu dòng hiện tại bị đánh dấu là đã hủy (Huy = 1) hoặc là hành động xóa (Action = 2)
            int huy = g.Cols.Contains("Huy") ? CoreCols.GetInt("Huy", g) : 0;
            // A row counts as deleted by any of three signs: a Delete action, Huy = 1, or the
            // action name text for deleted.
            if (action == (int)AuditLogAction.Delete || huy == 1 || actionName == "Đã xóa")
            {
                lblDetailSub.Text = actionName + " bởi " + userName + " lúc " + changeTime + " (Đã xóa khỏi hệ thống)";
            }
            else
            {
                lblDetailSub.Text = actionName + " bởi " + userName + " lúc " + changeTime;
            }

            // Nút xem phiếu luôn cho phép click để hiển thị thông báo nếu đã bị xóa khỏi CSDL
            btnXemPhieu.Enabled = !string.IsNullOrWhiteSpace(id1);
            btnXemAuditLog.Enabled = !string.IsNullOrWhiteSpace(id1);

            // Populate lưới chi tiết thông tin thay đổi
            PopulateChangesGrid(changesJson, action, entityType, id1, g.Row);
        }

        /// <summary>
        /// Phân tích Changes JSON và tô màu tiếng Việt cho lưới chi tiết bên dưới
        /// </summary>
        private void PopulateChangesGrid(string changesJson, int action, int entityType, string id1, int currentRow)
        {
            // Tries sources in this order: a delete marker, an empty-JSON notice, typed AuditData
            // with its Info map, a flat JSON object, and finally a generic notice. Each stage that
            // produces rows binds them and returns.
            DataTable dt = new DataTable();
            dt.Columns.Add("Field", typeof(string));
            dt.Columns.Add("NewValue", typeof(string));
            dt.Columns.Add("OldValue", typeof(string));

            // For a delete, the JSON is not read at all; only the status change is shown.
            if (action == (int)AuditLogAction.Delete)
            {
                // Trường hợp xóa: Giá trị mới là tất cả bị trống (xóa)
                DataRow dr = dt.NewRow();
                dr["Field"]    = "Trạng thái";
                dr["NewValue"] = "Đã xóa";
                dr["OldValue"] = "Đang tồn tại";
                dt.Rows.Add(dr);

                BindChangesGrid(dt);
                return;
            }

            if (string.IsNullOrWhiteSpace(changesJson))
            {
                DataRow dr = dt.NewRow();
                dr["Field"]    = "Thông tin";
                dr["NewValue"] = "Không có chi tiết thay đổi";
                dr["OldValue"] = "";
                dt.Rows.Add(dr);
                BindChangesGrid(dt);
                return;
            }

            AuditData data = null;
            try
            {
                // A parse failure is logged and leaves data null, which sends control to the
                // flat-JSON fallback below.
                data = JsonConvert.DeserializeObject<AuditData>(changesJson);
            }
            catch (Exception ex)
            {
                log.Warn("Không thể parse Changes JSON: {0}", ex.Message);
            }

            // This fallback treats the JSON as a flat object: each non-null property becomes one
            // row with a friendly name, its raw value, and no old value.
            if (data == null || data.Info == null || data.Info.Count == 0)
            {
                try
                {
                    // JObject.Parse throws for arrays or invalid text. The empty catch lets that
                    // case reach the generic notice below.
                    JObject jObj = JObject.Parse(changesJson);
                    if (jObj != null)
                    {
                        foreach (var prop in jObj.Properties())
                        {
                            if (prop.Value == null || prop.Value.Type == JTokenType.Null) continue;
                            DataRow dr = dt.NewRow();
                            dr["Field"]    = GetFriendlyFieldName(prop.Name);
                            dr["NewValue"] = prop.Value.ToString();
                            dr["OldValue"] = "";
                            dt.Rows.Add(dr);
                        }
                    }
                }
                catch { }

                if (dt.Rows.Count == 0)
                {
                    DataRow dr = dt.NewRow();
                    dr["Field"]    = "Thông tin";
                    // Used when nothing could be read: Add shows a creation notice, and any other
                    // action shows an update notice.
                    dr["NewValue"] = action == (int)AuditLogAction.Add ? "Tạo mới dữ liệu" : "Cập nhật dữ liệu";
                    dr["OldValue"] = "";
                    dt.Rows.Add(dr);
                }

                BindChangesGrid(dt);
                return;
            }

            // Parse AuditData theo handler
            EntityTableType entityTable = (EntityTableType)entityType;
            // The handler can be null for types without one, and then every Info entry is listed
            // as stored.
            IAuditHandler handler = AuditHandlers.GetHandler(entityTable);
            List<string> watchFields = handler != null ? handler.GetWatchInfoFields() : null;

            // Lấy dữ liệu dòng trước đó để so sánh giá trị cũ
            AuditData previousData = this.FindPreviousAuditData(id1, currentRow);
            Dictionary<string, object> prevInfo = previousData?.Info;

            var currentInfo = data.Info;

            // Watched fields are looked up first by their index as a string, then by name. For
            // example, with fields [NgayLap, TongTien], TongTien is read from key "1" and
            // otherwise from key "TongTien"; the previous data is searched the same way.
            if (watchFields != null && watchFields.Count > 0)
            {
                for (int i = 0; i < watchFields.Count; i++)
                {
                    string fieldName = watchFields[i];
                    string idx = i.ToString();

                    object value = null;
                    if (!currentInfo.TryGetValue(idx, out value))
                    {
                        currentInfo.TryGetValue(fieldName, out value);
                    }

                    object oldValue = null;
                    if (prevInfo != null)
                    {
                        if (!prevInfo.TryGetValue(idx, out oldValue))
                        {
                            prevInfo.TryGetValue(fieldName, out oldValue);
                        }
                    }

                    // A field is listed when it has a new value, or on Update when only an old
                    // value exists. On Add, a missing old value shows "(Tạo mới)".
                    if (value != null || (oldValue != null && action == (int)AuditLogAction.Update))
                    {
                        DataRow dr = dt.NewRow();
                        dr["Field"]    = GetFriendlyFieldName(fieldName);
                        dr["NewValue"] = FormatFieldValue(fieldName, value);
                        dr["OldValue"] = oldValue != null ? FormatFieldValue(fieldName, oldValue) : (action == (int)AuditLogAction.Add ? "(Tạo mới)" : "");
                        dt.Rows.Add(dr);
                    }
                }
            }
            else
            {
                // Without watch fields, every Info key is shown with its raw ToString text and no
                // date or money formatting. The old value comes from the previous data under the
                // same key.
                foreach (var kvp in currentInfo)
                {
                    DataRow dr = dt.NewRow();
                    dr["Field"]    = GetFriendlyFieldName(kvp.Key);
                    dr["NewValue"] = kvp.Value?.ToString() ?? "";

                    object oldVal = null;
                    if (prevInfo != null)
                    {
                        prevInfo.TryGetValue(kvp.Key, out oldVal);
                    }
                    dr["OldValue"] = oldVal?.ToString() ?? "";
                    dt.Rows.Add(dr);
                }
            }

            // Line items are only counted here, not listed one by one.
            if (data.Items != null && data.Items.Count > 0)
            {
                DataRow drItems = dt.NewRow();
                drItems["Field"]    = "Chi tiết mặt hàng";
                drItems["NewValue"] = string.Format("{0} dòng chi tiết được cập nhật", data.Items.Count);
                drItems["OldValue"] = "";
                dt.Rows.Add(drItems);
            }

            if (dt.Rows.Count == 0)
            {
                DataRow dr = dt.NewRow();
                dr["Field"]    = "Thông tin";
                dr["NewValue"] = "Không có trường dữ liệu thay đổi";
                dr["OldValue"] = "";
                dt.Rows.Add(dr);
            }

            // Huy is read from the row passed in, not from the grid's current row. When set on a
            // non-delete change, a status row is placed at the top.
            int huyStatus = (g.Cols.Contains("Huy") && currentRow >= 0 && currentRow < g.Rows.Count) ? CoreCols.GetInt("Huy", g, currentRow) : 0;
            if (huyStatus == 1 && action != (int)AuditLogAction.Delete)
            {
                DataRow drDeleted = dt.NewRow();
                drDeleted["Field"] = "Trạng thái chứng từ";
                drDeleted["NewValue"] = "Đã xóa";
                drDeleted["OldValue"] = "Đang tồn tại";
                dt.Rows.InsertAt(drDeleted, 0);
            }

            BindChangesGrid(dt);
        }

        /// <summary>
        /// Tìm dữ liệu AuditData của dòng trước đó (lần thay đổi trước) trong lưới g
        /// </summary>
        private AuditData FindPreviousAuditData(string id1, int currentRow)
        {
            // Without an ID1 there is no record to match, so there are no old values.
            if (string.IsNullOrWhiteSpace(id1)) return null;

            // Lần thay đổi gần nhất trước đó của cùng ID1 (tức là dòng phía dưới trong lưới D.S vì sắp xếp giảm dần theo thời gian)
            for (int i = currentRow + 1; i < g.Rows.Count; i++)
            {
                // Rows below the current one are scanned for the same ID1, compared
                // case-insensitively. For example, with currentRow 1 and a match at row 3, row 3's
                // Changes JSON is used.
                string rowId1 = CoreCols.GetString("ID1", g, i);
                if (string.Equals(rowId1, id1, StringComparison.OrdinalIgnoreCase))
                {
                    string rowChanges = g.Cols.Contains("Changes") ? CoreCols.GetString("Changes", g, i) : string.Empty;
                    if (!string.IsNullOrWhiteSpace(rowChanges))
                    {
                        try
                        {
                            return JsonConvert.DeserializeObject<AuditData>(rowChanges);
                        }
                        catch { }
                    }
                    // The search stops at the first match even when its JSON is empty or invalid;
                    // the older rows are not tried.
                    break;
                }
            }
            return null;
        }

        /// <summary>
        /// Gán dữ liệu vào gChanges
        /// </summary>
        private void BindChangesGrid(DataTable dt)
        {
            // The column set is fixed by PopulateChangesGrid, and the captions are set after each
            // rebind.
            gChanges.DataSource = dt;
            if (gChanges.Cols.Contains("Field")) gChanges.Column("Field").Caption("Thông tin").Width(140);
            if (gChanges.Cols.Contains("NewValue")) gChanges.Column("NewValue").Caption("Giá trị mới").Width(170);
            if (gChanges.Cols.Contains("OldValue")) gChanges.Column("OldValue").Caption("Giá trị cũ").Width(170);
        }

        /// <summary>
        /// Format số tiền nếu là field số tiền, format ngày tháng nếu là field ngày tháng
        /// </summary>
        private static string FormatFieldValue(string fieldName, object value)
        {
            // Null and DBNull show as empty.
            if (value == null || value == DBNull.Value) return string.Empty;

            // Nếu là DateTime thực sự
            if (value is DateTime)
            {
                DateTime dt = (DateTime)value;
                // A value at exactly midnight shows only the day; any other time of day also shows
                // hours and minutes.
                return dt.TimeOfDay == TimeSpan.Zero ? dt.ToString("dd/MM/yyyy") : dt.ToString("dd/MM/yyyy HH:mm");
            }

            string strVal = value.ToString();

            // Nếu là ngày tháng dưới dạng string (ví dụ từ JSON parse)
            DateTime dtStr;
            // Strings count as dates only if they parse and contain "-" or "/". A plain number
            // such as "1500" therefore never becomes a date. The year must also be above 1900 and
            // below 2100.
            if (DateTime.TryParse(strVal, out dtStr) && (strVal.Contains("-") || strVal.Contains("/")))
            {
                // Chỉ hiển thị định dạng ngày nếu khả thi
                if (dtStr.Year > 1900 && dtStr.Year < 2100)
                {
                    return dtStr.TimeOfDay == TimeSpan.Zero ? dtStr.ToString("dd/MM/yyyy") : dtStr.ToString("dd/MM/yyyy HH:mm");
                }
            }

            // Nếu là tiền tệ
            decimal dec;
            // Numbers are formatted as money only when the field name contains Tien, Tong or Gia,
            // in any case. For example, TongTien "1234567.8" shows as "1,234,568" under comma
            // grouping, and other numeric fields keep their raw text.
            if (decimal.TryParse(strVal, out dec))
            {
                if (fieldName.IndexOf("Tien", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    fieldName.IndexOf("Tong", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    fieldName.IndexOf("Gia", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return dec.ToString("#,##0");
                }
            }

            return strVal;
        }

        /// <summary>
        /// Bắt sự kiện click mở phiếu
        /// </summary>
        private void btnXemPhieu_Click(object sender, EventArgs e)
        {
            // In backup mode this button opens the backup file or folder instead of a voucher.
            if (_backupMode)
            {
                OpenBackupLocation();
                return;
            }

            if (g.Row < 0 || g.Row >= g.Rows.Count)
            {
                Msg.Warning("Vui lòng chọn một dòng để xem phiếu.");
                return;
            }

            string id1 = CoreCols.GetString("ID1", g);
            string id2 = CoreCols.GetString("ID2", g);
            int entityType = CoreCols.GetInt("EntityType", g);
            int action = g.Cols.Contains("Action") ? CoreCols.GetInt("Action", g) : 0;

            // The row values are passed on, and OpenEntityOrVoucher decides between a catalog
            // screen, a voucher screen, the drilldown, or a message.
            this.OpenEntityOrVoucher(id1, id2, entityType, action);
        }

        /// <summary>
        /// Xem lịch sử đầy đủ của đối tượng đang chọn bằng form Nhật ký (_5.6) trên phần chi tiết _5.6
        /// </summary>
        private void btnXemAuditLog_Click(object sender, EventArgs e)
        {
            // There is no change history for backup rows, so the click does nothing in that mode.
            if (_backupMode)
                return;

            if (g.Row < 0 || g.Row >= g.Rows.Count)
            {
                Msg.Warning("Vui lòng chọn một dòng để xem lịch sử.");
                return;
            }

            string id1 = CoreCols.GetString("ID1", g);
            if (string.IsNullOrWhiteSpace(id1))
            {
                return;
            }

            // The history form is keyed by ID1 plus the record type read from the hidden
            // EntityType column.
            EntityTableType entityTable = (EntityTableType)CoreCols.GetInt("EntityType", g);
            AuditLogForm frm = new AuditLogForm(id1, entityTable);
            frm.Owner = this;

            // Kiểm tra xem dòng đang chọn trên gChanges có phải chi tiết hay không
            if (this.gChanges != null && this.gChanges.Row >= 1 && this.gChanges.Row < this.gChanges.Rows.Count)
            {
                // If the selected detail row is the line-items summary ("Chi tiết mặt hàng"), the
                // history form opens on its detail tab. The same check is repeated in both
                // double-click handlers.
                string fieldName = this.gChanges.Cols.Contains("Field") ? CoreCols.GetString("Field", this.gChanges) : "";
                if (!string.IsNullOrEmpty(fieldName) && fieldName.Contains("Chi tiết"))
                {
                    frm.SelectDetailTab();
                }
            }

            MainUI.Show(frm, true);
        }

        /// <summary>
        /// Mở danh mục hoặc chứng từ liên quan dựa trên ID1, EntityType
        /// </summary>
        private void OpenEntityOrVoucher(string id1, string id2, int entityType, int action)
        {
            if (string.IsNullOrWhiteSpace(id1))
            {
                Msg.Warning("Không có mã định danh ID1 của đối tượng.");
                return;
            }

            // Kiểm tra xem chứng từ này đã bị đánh dấu hủy xong (Huy = 1) hoặc đã có bản ghi Xóa (Action = Delete)
            int huy = this.g.Cols.Contains("Huy") ? CoreCols.GetInt("Huy", this.g) : 0;
            // The deleted check matches UpdateDetailPanel, so the user gets the message instead of
            // an attempt to open a missing record.
            string actionName = this.g.Cols.Contains("ActionName") ? CoreCols.GetString("ActionName", this.g) : "";

            if (action == (int)AuditLogAction.Delete || huy == 1 || actionName == "Đã xóa")
            {
                Msg.Warning("Chứng từ/dữ liệu này đã bị xóa khỏi hệ thống. Bạn có thể bấm nút 'Lịch sử' để xem toàn bộ quá trình thay đổi.");
                return;
            }

            try
            {
                // Each step below sets this flag, and a later step runs only while it is still
                // false.
                bool success = false;

                // 1. Danh mục hàng hóa / khách hàng
                if (entityType == (int)EntityTableType.S00T_HangHoa)
                {
                    // A null ViewProvider.Instance counts as a failure, not an error.
                    success = ViewProvider.Instance?.ShowGlobalEntity("HangHoa", id1) ?? false;
                }
                else if (entityType == (int)EntityTableType.S00T_KhachHang)
                {
                    success = ViewProvider.Instance?.ShowGlobalEntity("KhachHang", id1) ?? false;
                }
                else
                {
                    // 2. Các loại chứng từ (phiếu thu/chi, bán hàng, mua hàng, nhập kho, xuất kho)
                    string voucherCode = ResolveVoucherCode(entityType, id1, id2);
                    // A null code (an unmapped type) skips the direct open and goes straight to
                    // the notification drilldown.
                    if (!string.IsNullOrWhiteSpace(voucherCode))
                    {
                        success = ViewProvider.Instance?.ShowChungTu(voucherCode, id1) ?? false;
                    }

                    // Fallback nếu ResolveVoucherCode không ánh xạ được hoặc không mở được
                    if (!success)
                    {
                        // The drilldown uses the same key and document type the notification
                        // service resolves for this type number.
                        string key = SysNotifyService.ResolveEntityKey(entityType);
                        string loai = SysNotifyService.ResolveLoaiCT(entityType, id1, id2, null);
                        SysNotifyItem notifyItem = new SysNotifyItem
                        {
                            Id1 = id1,
                            Id2 = id2,
                            Topic = entityType,
                            EntityKey = key,
                            LoaiCT = loai
                        };
                        
                        success = SysNotifyService.Drilldown(notifyItem);
                    }
                }

                if (!success)
                {
                    // Reached when every route returned false. The message names the type through
                    // AuditFormatter.
                    Msg.Info("Chưa hỗ trợ mở màn hình trực tiếp cho loại chứng từ này (" + AuditFormatter.TransformTable(((EntityTableType)entityType).ToString()) + "). Bạn có thể xem lịch sử thay đổi ở nút 'Lịch sử'.", "");
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any route are logged and shown as a warning; they are not passed
                // up to the caller.
                log.Error("Lỗi khi mở chứng từ: {0}", ex);
                Msg.Warning(ex.Message, ex);
            }
        }

        /// <summary>
        /// Ánh xạ EntityType sang mã chứng từ (VoucherCode) dùng để gọi ViewProvider
        /// </summary>
        private string ResolveVoucherCode(int entityType, string id1, string id2)
        {
            // Prefix checks use the trimmed document number (ID2), then the trimmed ID1, then an
            // empty string.
            string docId = !string.IsNullOrWhiteSpace(id2) ? id2.Trim() : (!string.IsNullOrWhiteSpace(id1) ? id1.Trim() : "");

            switch ((EntityTableType)entityType)
            {
                case EntityTableType.S04T_HOADONBAN_INFO:
                    // For example, "HDBL0001" maps to the retail sale code, and any other sales
                    // invoice maps to "HDBH".
                    if (docId.StartsWith("HDL", StringComparison.OrdinalIgnoreCase) || docId.StartsWith("HDBL", StringComparison.OrdinalIgnoreCase))
                        return "HDBLe";
                    return "HDBH";

                case EntityTableType.S04T_DonDatHangBan_Info:  return "DHB";
                case EntityTableType.S04T_PhieuTraHangKH_INFO:            return "KHTraHang";

                case EntityTableType.S03T_HoaDonMua_INFO: return "HDMH";
                case EntityTableType.S03T_DonDatHangMua_INFO:   return "DHM";
                case EntityTableType.S03T_PhieuTraHangNCC_INFO:  return "TraHangNCC";

                case EntityTableType.S01T_PhieuNXCKho_INFO:
                    // Prefixes are tested in order: PXK or XK gives PXK, PCK or CK gives PCK, and
                    // anything else gives PNK. For example, "CK12" gives PCK.
                    if (docId.StartsWith("PXK", StringComparison.OrdinalIgnoreCase) || docId.StartsWith("XK", StringComparison.OrdinalIgnoreCase))
                        return "PXK";
                    if (docId.StartsWith("PCK", StringComparison.OrdinalIgnoreCase) || docId.StartsWith("CK", StringComparison.OrdinalIgnoreCase))
                        return "PCK";
                    return "PNK"; // Mặc định PNK

                case EntityTableType.S05T_ThuChiTien:
                    // The Thu/Chi part is read from the grid's current row, not from the
                    // parameters, so the method relies on that row being the one passed in.
                    string thuChi = g.Cols.Contains("ThuChi") ? CoreCols.GetString("ThuChi", g) : null;
                    if (string.Equals(thuChi, "Chi", StringComparison.OrdinalIgnoreCase))
                        return "PC";
                    if (string.Equals(thuChi, "Thu", StringComparison.OrdinalIgnoreCase))
                        return "PT";

                    // Nếu ThuChi trống do nguồn dữ liệu lạ, fallback kiểm tra tiền tố chứng từ thực tế
                    if (docId.StartsWith("PC", StringComparison.OrdinalIgnoreCase) || docId.StartsWith("CT", StringComparison.OrdinalIgnoreCase))
                        return "PC";
                    // The "PC" or "CT" prefix test covers rows without a ThuChi value; anything
                    // else is treated as a receipt.
                    return "PT";
            }

            // For the catalog types and any other type, null tells the caller to use the
            // drilldown.
            return null;
        }

        /// <summary>
        /// Chuyển đổi tên field sang tiếng Việt thân thiện thân thiện
        /// </summary>
        private static string GetFriendlyFieldName(string fieldName)
        {
            if (string.IsNullOrWhiteSpace(fieldName)) return string.Empty;
            string dict;
            // The lookup ignores case, so "ngaylap" gives "Ngày lập". Unknown names are returned
            // unchanged.
            if (FieldFriendlyNames.TryGetValue(fieldName, out dict))
            {
                return dict ?? "";
            }
            return fieldName;
        }

        private async void btnF6_Click(object sender, EventArgs e)
        {
            // A manual refresh rereads every filter, including the backup choice.
            await LoadItemAsync();
        }

        /// <summary>
        /// Xử lý khi chọn loại chứng từ trong combobox
        /// </summary>
        private async void cboEntityType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped during Load so that setting DataSource and SelectedIndex does not start
            // extra loads.
            if (_isInitializing) return;
            await LoadItemAsync();
        }

        /// <summary>
        /// Xử lý khi chọn hành động (Thêm/Sửa/Xóa) trong combobox
        /// </summary>
        private async void cboAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isInitializing) return;
            await LoadItemAsync();
        }

        /// <summary>
        /// Bắt sự kiện click chuột lên lưới dữ liệu chứng từ
        /// </summary>
        private void g_MouseClick(object sender, MouseEventArgs e)
        {
            // Cập nhật chi tiết sẽ tự động bắt xử lý qua sự kiện RowColChange của FlatGrid
        }

        /// <summary>
        /// Bắt sự kiện click đúp vào lưới dữ liệu
        /// </summary>
        private void g_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Backup rows have no change history, so double clicks are ignored there.
            if (_backupMode)
                return;

            var hti = g.HitTest(e.Location);


            // Đảm bảo click vào đúng dòng dữ liệu
            if (hti.Type == C1.Win.C1FlexGrid.HitTestTypeEnum.Cell)
            {
                // Only double clicks on a cell open the history; headers and empty grid space are
                // ignored.
                string id1 = CoreCols.GetString("ID1", g);
                if (string.IsNullOrWhiteSpace(id1))
                {
                    return;
                }

                
                EntityTableType entityTable = (EntityTableType)CoreCols.GetInt("EntityType", g);
                AuditLogForm frm = new AuditLogForm(id1, entityTable);
                frm.Owner = this;

                // Kiểm tra xem dòng đang chọn trên gChanges có phải chi tiết hay không
                if (this.gChanges != null && this.gChanges.Row >= 1 && this.gChanges.Row < this.gChanges.Rows.Count)
                {
                    string fieldName = this.gChanges.Cols.Contains("Field") ? CoreCols.GetString("Field", this.gChanges) : "";
                    if (!string.IsNullOrEmpty(fieldName) && fieldName.Contains("Chi tiết"))
                    {
                        frm.SelectDetailTab();
                    }
                }

                MainUI.Show(frm, true);
            }
        }

        /// <summary>
        /// Bắt sự kiện double click lên vùng chi tiết để drill-down thay đổi riêng lẻ
        /// </summary>
        private void gChanges_DoubleClick(object sender, EventArgs e)
        {
            // The same history form as the double click on the master grid, always for the master
            // grid's selected row.
            if (_backupMode || g.Row < 0 || g.Row >= g.Rows.Count)
                return;

            string id1 = CoreCols.GetString("ID1", g);
            if (string.IsNullOrWhiteSpace(id1))
            {
                return;
            }


            EntityTableType entityTable = (EntityTableType)CoreCols.GetInt("EntityType", g);
            AuditLogForm frm = new AuditLogForm(id1, entityTable);
            frm.Owner = this;

            // Kiểm tra xem dòng đang chọn trên gChanges có phải chi tiết hay không
            if (this.gChanges != null && this.gChanges.Row >= 1 && this.gChanges.Row < this.gChanges.Rows.Count)
            {
                string fieldName = this.gChanges.Cols.Contains("Field") ? CoreCols.GetString("Field", this.gChanges) : "";
                if (!string.IsNullOrEmpty(fieldName) && fieldName.Contains("Chi tiết"))
                {
                    frm.SelectDetailTab();
                }
            }

            MainUI.Show(frm, true);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container, then lets the base form dispose its
            // controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the filter bar, the split master/detail layout and the header buttons. It wires
        /// the Load, combo, refresh, grid and button handlers, and binds the search box to `g`, so
        /// typing filters rows already loaded instead of querying again.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SydaraActivity));
            this.metroSetControlBox1 = new MetroFramework.Controls.MetroSetControlBox();
            this.txtTimKiem = new PrineVo.SydaraSearch();
            this.dtpNgay = new PrineVo.SydaraDateRangePickerEditor();
            this.cboEntityType = new MetroFramework.Controls.MetroComboBox();
            this.cboAction = new MetroFramework.Controls.MetroComboBox();
            this.btnF6 = new FontAwesome.Sharp.NormalButton();
            this.picLoading = new System.Windows.Forms.PictureBox();
            this.g = new PrineVo.FlatGrid();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pnlDetail = new System.Windows.Forms.Panel();
            this.pnlDetailHeader = new System.Windows.Forms.Panel();
            this.lblDetailTitle = new System.Windows.Forms.Label();
            this.lblDetailSub = new System.Windows.Forms.Label();
            this.btnXemPhieu = new FontAwesome.Sharp.NormalButton();
            this.btnXemAuditLog = new FontAwesome.Sharp.NormalButton();
            this.gChanges = new PrineVo.FlatGrid();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.pnlDetail.SuspendLayout();
            this.pnlDetailHeader.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLoading)).BeginInit();
            this.SuspendLayout();
            // 
            // metroSetControlBox1
            // 
            this.metroSetControlBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.metroSetControlBox1.CloseHoverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(183)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.metroSetControlBox1.CloseHoverForeColor = System.Drawing.Color.White;
            this.metroSetControlBox1.CloseNormalForeColor = System.Drawing.Color.Gray;
            this.metroSetControlBox1.DisabledForeColor = System.Drawing.Color.DimGray;
            this.metroSetControlBox1.IsDerivedStyle = true;
            this.metroSetControlBox1.Location = new System.Drawing.Point(1208, 11);
            this.metroSetControlBox1.MaximizeBox = true;
            this.metroSetControlBox1.MaximizeHoverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.metroSetControlBox1.MaximizeHoverForeColor = System.Drawing.Color.Gray;
            this.metroSetControlBox1.MaximizeNormalForeColor = System.Drawing.Color.Gray;
            this.metroSetControlBox1.MinimizeBox = true;
            this.metroSetControlBox1.MinimizeHoverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.metroSetControlBox1.MinimizeHoverForeColor = System.Drawing.Color.Gray;
            this.metroSetControlBox1.MinimizeNormalForeColor = System.Drawing.Color.Gray;
            this.metroSetControlBox1.Name = "metroSetControlBox1";
            this.metroSetControlBox1.Size = new System.Drawing.Size(100, 25);
            this.metroSetControlBox1.StyleManager = null;
            this.metroSetControlBox1.TabIndex = 0;
            this.metroSetControlBox1.Text = "metroSetControlBox1";
            this.metroSetControlBox1.Theme = MetroFramework.MetroThemeStyle.Default;
            this.metroSetControlBox1.ThemeAuthor = "Narwin";
            this.metroSetControlBox1.ThemeName = "MetroLite";
            // 
            // txtTimKiem
            // 
            // 
            // 
            // 
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(218, 2);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(25, 25);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.FlatGrid = this.g;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new System.Drawing.Point(3, 6);
            this.txtTimKiem.Margin = new System.Windows.Forms.Padding(3, 6, 8, 3);
            this.txtTimKiem.MaximumSize = new System.Drawing.Size(300, 29);
            this.txtTimKiem.MaxLength = 32767;
            this.txtTimKiem.MinimumSize = new System.Drawing.Size(150, 26);
            this.txtTimKiem.Name = "txtTimKiem";
            this.txtTimKiem.OnRemoteSearch = null;
            this.txtTimKiem.PasswordChar = '\0';
            this.txtTimKiem.PromptText = "Tìm kiếm";
            this.txtTimKiem.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTimKiem.SelectedText = "";
            this.txtTimKiem.SelectionLength = 0;
            this.txtTimKiem.SelectionStart = 0;
            this.txtTimKiem.ShortcutsEnabled = true;
            this.txtTimKiem.ShowButton = true;
            this.txtTimKiem.Size = new System.Drawing.Size(245, 29);
            this.txtTimKiem.TabIndex = 0;
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // dtpNgay
            // 
            this.dtpNgay.aaLabelWidth = 50;
            this.dtpNgay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgay.BackColor = System.Drawing.Color.White;
            this.dtpNgay.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgay.Label = "Ngày";
            this.dtpNgay.Location = new System.Drawing.Point(259, 6);
            this.dtpNgay.Margin = new System.Windows.Forms.Padding(3, 6, 6, 3);
            this.dtpNgay.Name = "dtpNgay";
            this.dtpNgay.SelectionMode = "DHT";
            this.dtpNgay.Size = new System.Drawing.Size(290, 29);
            this.dtpNgay.TabIndex = 1;
            // 
            // cboEntityType
            // 
            this.cboEntityType.FontSize = MetroFramework.MetroComboBoxSize.Small;
            this.cboEntityType.FormattingEnabled = true;
            this.cboEntityType.ItemHeight = 23;
            this.cboEntityType.Location = new System.Drawing.Point(558, 6);
            this.cboEntityType.Margin = new System.Windows.Forms.Padding(3, 6, 6, 3);
            this.cboEntityType.Name = "cboEntityType";
            this.cboEntityType.Size = new System.Drawing.Size(220, 29);
            this.cboEntityType.Style = MetroFramework.MetroColorStyle.Blue;
            this.cboEntityType.TabIndex = 2;
            this.cboEntityType.UseSelectable = true;
            this.cboEntityType.SelectedIndexChanged += new System.EventHandler(this.cboEntityType_SelectedIndexChanged);
            // 
            // cboAction
            // 
            this.cboAction.FontSize = MetroFramework.MetroComboBoxSize.Small;
            this.cboAction.FormattingEnabled = true;
            this.cboAction.ItemHeight = 23;
            this.cboAction.Location = new System.Drawing.Point(787, 6);
            this.cboAction.Margin = new System.Windows.Forms.Padding(3, 6, 6, 3);
            this.cboAction.Name = "cboAction";
            this.cboAction.Size = new System.Drawing.Size(140, 29);
            this.cboAction.Style = MetroFramework.MetroColorStyle.Blue;
            this.cboAction.TabIndex = 3;
            this.cboAction.UseSelectable = true;
            this.cboAction.SelectedIndexChanged += new System.EventHandler(this.cboAction_SelectedIndexChanged);
            // 
            // btnF6
            // 
            this.btnF6.AutoSize = true;
            this.btnF6.BackColor = System.Drawing.Color.White;
            this.btnF6.BorderRadius = 5;
            this.btnF6.BorderSize = 1;
            this.btnF6.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnF6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF6.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF6.ForeColor = System.Drawing.Color.Gray;
            this.btnF6.IconChar = FontAwesome.Sharp.IconChar.Search;
            this.btnF6.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF6.IconSize = 22;
            this.btnF6.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF6.Kind = FontAwesome.Sharp.ButtonKind.Load;
            this.btnF6.Location = new System.Drawing.Point(936, 3);
            this.btnF6.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);
            this.btnF6.Name = "btnF6";
            this.btnF6.Padding = new System.Windows.Forms.Padding(1);
            this.btnF6.Size = new System.Drawing.Size(106, 37);
            this.btnF6.TabIndex = 4;
            this.btnF6.Tag = "L,N";
            this.btnF6.Text = "Lấy dữ liệu";
            this.btnF6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF6.UseVisualStyleBackColor = false;
            this.btnF6.Click += new System.EventHandler(this.btnF6_Click);
            // 
            // picLoading
            // 
            this.picLoading.Image = global::TalriRo.Properties.Resources.loading_new;
            this.picLoading.Location = new System.Drawing.Point(1048, 7);
            this.picLoading.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.picLoading.Name = "picLoading";
            this.picLoading.Size = new System.Drawing.Size(26, 26);
            this.picLoading.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picLoading.TabIndex = 5;
            this.picLoading.TabStop = false;
            this.picLoading.Visible = false;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(1, 93);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.g);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.pnlDetail);
            this.splitContainer1.Size = new System.Drawing.Size(1307, 571);
            this.splitContainer1.SplitterDistance = 780;
            this.splitContainer1.SplitterWidth = 6;
            this.splitContainer1.TabIndex = 1;
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowEditing = false;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.Dock = System.Windows.Forms.DockStyle.Fill;
            this.g.ExtendLastCol = true;
            this.g.Location = new System.Drawing.Point(0, 0);
            this.g.Name = "g";
            this.g.Size = new System.Drawing.Size(780, 571);
            this.g.TabIndex = 0;
            this.g.MouseClick += new System.Windows.Forms.MouseEventHandler(this.g_MouseClick);
            this.g.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.g_MouseDoubleClick);
            this.g.RowColChange += new System.EventHandler(this.g_RowColChange);
            // 
            // pnlDetail
            // 
            this.pnlDetail.BackColor = System.Drawing.Color.White;
            this.pnlDetail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlDetail.Controls.Add(this.gChanges);
            this.pnlDetail.Controls.Add(this.pnlDetailHeader);
            this.pnlDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDetail.Location = new System.Drawing.Point(0, 0);
            this.pnlDetail.Name = "pnlDetail";
            this.pnlDetail.Size = new System.Drawing.Size(521, 571);
            this.pnlDetail.TabIndex = 0;
            // 
            // pnlDetailHeader
            // 
            this.pnlDetailHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(249)))), ((int)(((byte)(250)))));
            this.pnlDetailHeader.Controls.Add(this.lblDetailTitle);
            this.pnlDetailHeader.Controls.Add(this.lblDetailSub);
            this.pnlDetailHeader.Controls.Add(this.btnXemPhieu);
            this.pnlDetailHeader.Controls.Add(this.btnXemAuditLog);
            this.pnlDetailHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDetailHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlDetailHeader.Name = "pnlDetailHeader";
            this.pnlDetailHeader.Size = new System.Drawing.Size(519, 64);
            this.pnlDetailHeader.TabIndex = 0;
            // 
            // lblDetailTitle
            // 
            this.lblDetailTitle.AutoSize = true;
            this.lblDetailTitle.Font = new System.Drawing.Font("Segoe UI", 10.5F, System.Drawing.FontStyle.Bold);
            this.lblDetailTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(37)))), ((int)(((byte)(41)))));
            this.lblDetailTitle.Location = new System.Drawing.Point(10, 10);
            this.lblDetailTitle.Name = "lblDetailTitle";
            this.lblDetailTitle.Size = new System.Drawing.Size(120, 19);
            this.lblDetailTitle.TabIndex = 0;
            this.lblDetailTitle.Text = "Chi tiết thay đổi";
            // 
            // lblDetailSub
            // 
            this.lblDetailSub.AutoSize = true;
            this.lblDetailSub.Font = new System.Drawing.Font("Segoe UI", 8.5F);
            this.lblDetailSub.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(108)))), ((int)(((byte)(117)))), ((int)(((byte)(125)))));
            this.lblDetailSub.Location = new System.Drawing.Point(11, 35);
            this.lblDetailSub.Name = "lblDetailSub";
            this.lblDetailSub.Size = new System.Drawing.Size(209, 15);
            this.lblDetailSub.TabIndex = 1;
            this.lblDetailSub.Text = "Chọn một dòng để xem thông tin chi tiết";
            // 
            // btnXemPhieu
            // 
            this.btnXemPhieu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnXemPhieu.BackColor = System.Drawing.Color.White;
            this.btnXemPhieu.BorderRadius = 4;
            this.btnXemPhieu.BorderSize = 1;
            this.btnXemPhieu.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnXemPhieu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnXemPhieu.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnXemPhieu.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnXemPhieu.IconChar = FontAwesome.Sharp.IconChar.Eye;
            this.btnXemPhieu.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnXemPhieu.IconSize = 18;
            this.btnXemPhieu.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnXemPhieu.Location = new System.Drawing.Point(285, 14);
            this.btnXemPhieu.Name = "btnXemPhieu";
            this.btnXemPhieu.Padding = new System.Windows.Forms.Padding(1);
            this.btnXemPhieu.Size = new System.Drawing.Size(110, 34);
            this.btnXemPhieu.TabIndex = 2;
            this.btnXemPhieu.Text = "Xem phiếu";
            this.btnXemPhieu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnXemPhieu.UseVisualStyleBackColor = false;
            this.btnXemPhieu.Click += new System.EventHandler(this.btnXemPhieu_Click);
            // 
            // btnXemAuditLog
            // 
            this.btnXemAuditLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnXemAuditLog.BackColor = System.Drawing.Color.White;
            this.btnXemAuditLog.BorderRadius = 4;
            this.btnXemAuditLog.BorderSize = 1;
            this.btnXemAuditLog.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(212)))), ((int)(((byte)(218)))));
            this.btnXemAuditLog.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnXemAuditLog.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnXemAuditLog.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(108)))), ((int)(((byte)(117)))), ((int)(((byte)(125)))));
            this.btnXemAuditLog.IconChar = FontAwesome.Sharp.IconChar.History;
            this.btnXemAuditLog.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnXemAuditLog.IconSize = 18;
            this.btnXemAuditLog.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnXemAuditLog.Location = new System.Drawing.Point(401, 14);
            this.btnXemAuditLog.Name = "btnXemAuditLog";
            this.btnXemAuditLog.Padding = new System.Windows.Forms.Padding(1);
            this.btnXemAuditLog.Size = new System.Drawing.Size(108, 34);
            this.btnXemAuditLog.TabIndex = 3;
            this.btnXemAuditLog.Text = "Lịch sử";
            this.btnXemAuditLog.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnXemAuditLog.UseVisualStyleBackColor = false;
            this.btnXemAuditLog.Click += new System.EventHandler(this.btnXemAuditLog_Click);
            // 
            // gChanges
            // 
            this.gChanges.aaColNotNull = "";
            this.gChanges.AllowEditing = false;
            this.gChanges.BackColor = System.Drawing.Color.White;
            this.gChanges.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gChanges.ExtendLastCol = true;
            this.gChanges.Location = new System.Drawing.Point(0, 64);
            this.gChanges.Name = "gChanges";
            this.gChanges.Size = new System.Drawing.Size(519, 505);
            this.gChanges.TabIndex = 1;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.Controls.Add(this.txtTimKiem);
            this.flowLayoutPanel1.Controls.Add(this.dtpNgay);
            this.flowLayoutPanel1.Controls.Add(this.cboEntityType);
            this.flowLayoutPanel1.Controls.Add(this.cboAction);
            this.flowLayoutPanel1.Controls.Add(this.btnF6);
            this.flowLayoutPanel1.Controls.Add(this.picLoading);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(140, 43);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(1060, 42);
            this.flowLayoutPanel1.TabIndex = 2;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // SydaraActivity
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1312, 667);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.metroSetControlBox1);
            this.Name = "SydaraActivity";
            this.Text = "Activity";
            this.Load += new System.EventHandler(this.SydaraActivity_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.pnlDetail.ResumeLayout(false);
            this.pnlDetailHeader.ResumeLayout(false);
            this.pnlDetailHeader.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLoading)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Map tên field chuẩn sang tiếng Việt thân thiện dễ đọc nhất cho mọi phiếu
        /// </summary>
        private static readonly Dictionary<string, string> FieldFriendlyNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            // --- CÁC TRƯỜNG THÔNG TIN PHIẾU CHUẨN ---
            { "ID2", "Số chứng từ / Mã" },
            { "NgayLap", "Ngày lập" },
            { "NgayHT", "Ngày hạch toán" },
            { "NgayGiao", "Ngày giao hàng" },
            { "NgayHoaDon", "Ngày hóa đơn" },
            { "SoHoaDon", "Số hóa đơn" },
            { "SoSeri", "Số seri" },
            { "MaNV", "Mã nhân viên" },
            { "MaNVLap", "Người lập" },
            { "MaNVKD", "Nhân viên kinh doanh" },
            { "MaKH", "Mã khách hàng / NCC" },
            { "TenKH", "Tên khách hàng" },
            { "TenKH_V", "Tên khách hàng" },
            { "DiaChi", "Địa chỉ" },
            { "DienThoai", "Điện thoại" },
            { "GhiChu", "Ghi chú" },
            { "ThueSuat", "Thuế suất (%)" },
            { "TienThue", "Tiền thuế" },
            { "TienHang", "Tiền hàng" },
            { "TongTien", "Tổng tiền" },
            { "TongSL", "Tổng số lượng" },
            { "TienCoc", "Tiền đặt cọc" },
            { "CK", "Chiết khấu (%)" },
            { "TienCK", "Tiền chiết khấu" },
            { "TienCKMaster", "Chiết khấu tổng" },
            { "ChiPhi", "Chi phí" },
            { "KhoNhap", "Kho nhập" },
            { "KhoXuat", "Kho xuất" },
            { "MaKho", "Kho hàng" },
            { "LoaiCT", "Loại chứng từ" },
            { "TrangThaiCT", "Trạng thái CT" },
            { "MaBG", "Bảng giá" },
            { "MaXe", "Số xe" },
            { "MaTien", "Loại tiền" },
            { "TyGia", "Tỷ giá" },
            { "Huy", "Hủy" },

            // --- TRƯỜNG HÀNG HÓA / DANH MỤC ---
            { "MaHang", "Mã hàng" },
            { "MaHang2", "Mã hàng phụ" },
            { "TenHang_V", "Tên hàng hóa" },
            { "DVT", "Đơn vị tính" },
            { "NhomHang", "Nhóm hàng" },
            { "MoTa", "Mô tả" },
            { "SuDung", "Còn sử dụng" },
            { "TinhTonKho", "Tính tồn kho" },
            { "SLTonToiDa", "Tồn tối đa" },
            { "SLTonToiThieu", "Tồn tối thiểu" },
            
            // --- TRƯỜNG PHÊ DUYỆT ---
            { "ApprovedBy", "Người duyệt" },
            { "ApprovedOn", "Ngày duyệt" },
            { "ApprovalStatus", "Trạng thái duyệt" },
            
            // --- TRƯỜNG BỔ SUNG MỞ RỘNG ---
            { "MaCNBP", "Chi nhánh / Bộ phận" },
            { "MaBP", "Mã bộ phận" },
            { "MaDA", "Mã dự án" },
            { "MaHopDong", "Mã hợp đồng" },
            { "NguoiLienHe", "Người liên hệ" },
            { "NVGiaoHang", "Nhân viên giao hàng" }
        };

        /// <summary>
        /// Foreground colors for the backup status cell, applied in ColorBackupStatus.
        /// </summary>
        private static readonly Color BackupErrorColor = Color.FromArgb(210, 50, 45);
        private static readonly Color BackupSuccessColor = Color.FromArgb(46, 125, 50);
        private static readonly Color BackupWarningColor = Color.FromArgb(237, 156, 40);

        public static void ShowBackupHistory()
        {
            // Opens a new form with the backup filter preset; Load selects that entry before its
            // first load.
            MainUI.Show(new SydaraActivity { _initialFilter = BackupFilterValue }, false);
        }

        private static bool CanShowBackupHistory()
        {
            try
            {
                // Backup history is offered only when DbManager reports a non-remote database. Any
                // error while checking also hides it.
                return !DbManager.IsRemote(null);
            }
            catch (Exception ex)
            {
                log.Warn("Check remote db failed: {0}", ex.Message);
                return false;
            }
        }

        private void AddBackupFilter(DataTable dt)
        {
            // When the check fails, the combo has no backup entry, so selecting backup mode is not
            // possible.
            if (!CanShowBackupHistory())
                return;

            DataRow dr = dt.NewRow();
            dr["Value"] = BackupFilterValue;
            dr["Name"] = "Sao lưu dữ liệu";
            // Inserted at index 1, directly under the "all" row, regardless of the sorted order of
            // the rest.
            dt.Rows.InsertAt(dr, 1);
        }

        private void ApplyInitialFilter()
        {
            // Runs during initialization, so selecting the value here starts no load. Clearing the
            // field keeps the preset from being applied again.
            if (string.IsNullOrEmpty(_initialFilter)) return;
            cboEntityType.SelectedValue = _initialFilter;
            _initialFilter = null;
        }

        private bool IsBackupFilterSelected()
        {
            // Compares the selected value's text with the marker ordinally, so case must match
            // exactly.
            return cboEntityType.SelectedValue != null &&
                string.Equals(cboEntityType.SelectedValue.ToString(), BackupFilterValue, StringComparison.Ordinal);
        }

        /// <summary>
        /// The action filter is disabled in backup mode because backup entries have no
        /// add/update/delete action.
        /// </summary>
        private void SetBackupMode(bool backupMode)
        {
            _backupMode = backupMode;
            cboAction.Enabled = !backupMode;
            btnXemPhieu.Text = backupMode ? "Mở thư mục" : "Xem phiếu";
            btnXemPhieu.IconChar = backupMode ? FontAwesome.Sharp.IconChar.FolderOpen : FontAwesome.Sharp.IconChar.Eye;
        }

        private async Task LoadBackupAsync(long currentSeq)
        {
            // Both ends are reduced to whole days and compared with each entry's start day
            // inclusively, so a one-day range keeps every backup started on that day.
            DateTime start = dtpNgay.Start.Date;
            DateTime end = dtpNgay.End.Date;

            SetBackupMode(true);
            btnF6.Enabled = false;
            if (picLoading != null) picLoading.Visible = true;

            try
            {
                // The store read runs on the thread pool. Only the newest 500 entries returned by
                // GetLatest are filtered, so older backups inside the range do not appear.
                var items = await Task.Run(() =>
                {
                    return BackupHistoryStore.GetLatest(500)
                        .Where(x => x.StartTime.Date >= start && x.StartTime.Date <= end)
                        .ToList();
                });

                // The same stale and disposed checks as the activity load, sharing the same
                // sequence counter.
                if (!IsDisposed && IsHandleCreated && currentSeq == _loadSequence)
                    BindBackupGrid(items);
            }
            catch (Exception ex)
            {
                log.Error("Lỗi tải lịch sử sao lưu: {0}", ex);
                if (!IsDisposed && currentSeq == _loadSequence)
                    Msg.Warning(ex.Message, ex);
            }
            finally
            {
                if (!IsDisposed && currentSeq == _loadSequence)
                {
                    btnF6.Enabled = true;
                    if (picLoading != null) picLoading.Visible = false;
                }
            }
        }

        /// <summary>
        /// No end time or a negative span gives an empty string. For example, 90 seconds gives
        /// "01:30" and 3725 seconds gives "1:02:05".
        /// </summary>
        private static string FormatDuration(BackupHistoryItem item)
        {
            if (!item.EndTime.HasValue)
                return string.Empty;

            TimeSpan time = item.EndTime.Value - item.StartTime;
            if (time.TotalSeconds < 0) return string.Empty;
            return time.TotalHours >= 1 ? time.ToString(@"h\:mm\:ss") : time.ToString(@"mm\:ss");
        }

        private static string FormatFileSize(long size)
        {
            // Sizes of zero or less are blank. From 1 GiB the size shows in GB with two decimals;
            // below that, in MB with one decimal. For example, 1572864 bytes gives "1.5 MB".
            if (size <= 0) return string.Empty;
            if (size >= 1024L * 1024 * 1024) return string.Format("{0:#,##0.00} GB", size / 1024D / 1024 / 1024);
            return string.Format("{0:#,##0.0} MB", size / 1024D / 1024);
        }

        private void BindBackupGrid(List<BackupHistoryItem> items)
        {
            var dt = new DataTable();
            // ID1 holds the entry id, so the shared hidden-column logic still finds an ID1 column.
            // The numeric Status and the full FilePath stay hidden but are read for coloring and
            // for opening the location.
            dt.Columns.Add("ID1", typeof(string));
            dt.Columns.Add("Status", typeof(int));
            dt.Columns.Add("BatDau", typeof(DateTime));
            dt.Columns.Add("KetThuc", typeof(DateTime));
            dt.Columns.Add("ThoiLuong", typeof(string));
            dt.Columns.Add("TrangThai", typeof(string));
            dt.Columns.Add("Nguon", typeof(string));
            dt.Columns.Add("SoLanThu", typeof(int));
            dt.Columns.Add("TenFile", typeof(string));
            dt.Columns.Add("DungLuong", typeof(string));
            dt.Columns.Add("ThongBao", typeof(string));
            dt.Columns.Add("MayTinh", typeof(string));
            dt.Columns.Add("FilePath", typeof(string));

            foreach (var item in items)
            {
                var dr = dt.NewRow();
                dr["ID1"] = item.Id;
                dr["Status"] = (int)item.Status;
                dr["BatDau"] = item.StartTime;
                // An entry without an end time stores DBNull, which FormatCellDate later shows as
                // empty.
                dr["KetThuc"] = item.EndTime.HasValue ? (object)item.EndTime.Value : DBNull.Value;
                dr["ThoiLuong"] = FormatDuration(item);
                dr["TrangThai"] = BackupReport.StatusText(item.Status);
                dr["Nguon"] = item.Trigger ?? string.Empty;
                dr["SoLanThu"] = item.Attempts;
                // Only the file name is shown; the full path is kept in FilePath for Explorer.
                dr["TenFile"] = string.IsNullOrEmpty(item.FileName) ? string.Empty : System.IO.Path.GetFileName(item.FileName);
                dr["DungLuong"] = FormatFileSize(item.FileSize);
                dr["ThongBao"] = item.Message ?? string.Empty;
                dr["MayTinh"] = item.MachineName ?? string.Empty;
                dr["FilePath"] = item.FileName ?? string.Empty;
                dt.Rows.Add(dr);
            }

            g.DataSource = dt;
            g.Column("ID1").Visible(false);
            g.Column("BatDau").Caption("Bắt đầu").Width(140).Format("dd/MM/yyyy HH:mm:ss");
            g.Column("KetThuc").Caption("Kết thúc").Width(140).Format("dd/MM/yyyy HH:mm:ss");
            g.Column("ThoiLuong").Caption("Thời lượng").Width(80);
            g.Column("TrangThai").Caption("Trạng thái").Width(120);
            g.Column("Nguon").Caption("Nguồn").Width(120);
            g.Column("SoLanThu").Caption("Số lần thử").Width(80);
            g.Column("TenFile").Caption("File").Width(220);
            g.Column("DungLuong").Caption("Dung lượng").Width(90);
            g.Column("MayTinh").Caption("Máy tính").Width(110);
            g.Column("ThongBao").Caption("Thông báo").Width(300);

            g.Cols["ID1"].Visible = false;
            g.Cols["Status"].Visible = false;
            g.Cols["FilePath"].Visible = false;

            // Runs after binding because the styles are set per cell on the rows just loaded.
            ColorBackupStatus();

            if (g.Rows.Count > 0)
                g.Row = 0;

            // SetBackupMode(true) ran earlier in the load, so this call goes to
            // UpdateBackupDetailPanel.
            this.UpdateDetailPanel();
        }

        private CellStyle GetStatusStyle(string name, Color color)
        {
            // Named styles are reused across loads instead of added again. Color and bold font are
            // reassigned on every call.
            var style = g.Styles.Contains(name) ? g.Styles[name] : g.Styles.Add(name);
            style.ForeColor = color;
            style.Font = new Font(g.Font, FontStyle.Bold);
            return style;
        }

        private void ColorBackupStatus()
        {
            var errorStyle = GetStatusStyle("BackupError", BackupErrorColor);
            var successStyle = GetStatusStyle("BackupSuccess", BackupSuccessColor);
            var warningStyle = GetStatusStyle("BackupWarning", BackupWarningColor);
            // Only the TrangThai cell is colored, using the hidden numeric Status of the same row.
            int statusCol = g.Cols["TrangThai"].Index;

            for (int i = 0; i < g.Rows.Count; i++)
            {
                BackupStatus status = (BackupStatus)CoreCols.GetInt("Status", g, i);
                // Error and TimedOut are shown red, Success green, and any other status orange.
                switch (status)
                {
                    case BackupStatus.Error:
                    case BackupStatus.TimedOut:
                        g.SetCellStyle(i, statusCol, errorStyle);
                        break;
                    case BackupStatus.Success:
                        g.SetCellStyle(i, statusCol, successStyle);
                        break;
                    default:
                        g.SetCellStyle(i, statusCol, warningStyle);
                        break;
                }
            }
        }

        private void UpdateBackupDetailPanel()
        {
            // Change history does not apply to backups, so this button stays disabled in backup
            // mode.
            btnXemAuditLog.Enabled = false;

            if (g.Row < 0 || g.Row >= g.Rows.Count)
            {
                lblDetailTitle.Text = "Chi tiết sao lưu";
                lblDetailSub.Text = "Chọn một dòng để xem thông tin chi tiết";
                btnXemPhieu.Enabled = false;
                gChanges.DataSource = null;
                return;
            }

            string filePath = CoreCols.GetString("FilePath", g);
            lblDetailTitle.Text = "Sao lưu: " + CoreCols.GetString("TrangThai", g);
            lblDetailSub.Text = string.Format("{0} lúc {1}", CoreCols.GetString("Nguon", g), FormatCellDate("BatDau"));
            // The open button is usable if either the row's file path or the configured backup
            // folder is known.
            btnXemPhieu.Enabled = !string.IsNullOrWhiteSpace(filePath) || !string.IsNullOrWhiteSpace(GetBackupFolderSafe());

            DataTable dt = new DataTable();
            dt.Columns.Add("Field", typeof(string));
            dt.Columns.Add("NewValue", typeof(string));
            dt.Rows.Add("Trạng thái", CoreCols.GetString("TrangThai", g));
            dt.Rows.Add("Bắt đầu", FormatCellDate("BatDau"));
            dt.Rows.Add("Kết thúc", FormatCellDate("KetThuc"));
            dt.Rows.Add("Thời lượng", CoreCols.GetString("ThoiLuong", g));
            dt.Rows.Add("Nguồn", CoreCols.GetString("Nguon", g));
            dt.Rows.Add("Số lần thử", CoreCols.GetString("SoLanThu", g));
            dt.Rows.Add("File", filePath);
            dt.Rows.Add("Dung lượng", CoreCols.GetString("DungLuong", g));
            dt.Rows.Add("Máy tính", CoreCols.GetString("MayTinh", g));
            dt.Rows.Add("Thông báo", CoreCols.GetString("ThongBao", g));
            gChanges.DataSource = dt;
            gChanges.Column("Field").Caption("Thông tin").Width(120);
            gChanges.Column("NewValue").Caption("Giá trị").Width(360);
        }

        private string FormatCellDate(string colName)
        {
            // Anything that is not a DateTime, such as DBNull for a missing end time, shows as
            // empty.
            object value = g.GetValue(colName);
            if (value is DateTime)
            {
                DateTime dt = (DateTime)value;
                return dt.ToString("dd/MM/yyyy HH:mm:ss");
            }
            return string.Empty;
        }

        private static string GetBackupFolderSafe()
        {
            try
            {
                string path = new BackupConfig().LoadConfig().Location;
                if (string.IsNullOrWhiteSpace(path))
                    return null;
                // A path starting with "./" is resolved against TypeLoader.AppPath. For example,
                // "./Backup" becomes the Backup folder under the app path. Blank paths and config
                // errors give null.
                if (path.StartsWith("./"))
                    path = System.IO.Path.Combine(TypeLoader.AppPath, path.Replace("./", ""));
                return path;
            }
            catch (Exception ex)
            {
                log.Warn("Load backup config failed: {0}", ex.Message);
                return null;
            }
        }

        private void OpenBackupLocation()
        {
            try
            {
                // Guarded by the row range because the button can be enabled by the configured
                // folder even without a selection.
                string filePath = (g.Row >= 0 && g.Row < g.Rows.Count) ? CoreCols.GetString("FilePath", g) : null;
                if (!string.IsNullOrWhiteSpace(filePath) && System.IO.File.Exists(filePath))
                {
                    // An existing file is shown selected in Explorer.
                    System.Diagnostics.Process.Start("explorer.exe", "/select,\"" + filePath + "\"");
                    return;
                }

                // A missing file falls back to its directory, then to the configured folder. If
                // neither exists, the user gets a warning.
                string folder = !string.IsNullOrWhiteSpace(filePath) ? System.IO.Path.GetDirectoryName(filePath) : GetBackupFolderSafe();
                if (string.IsNullOrWhiteSpace(folder) || !System.IO.Directory.Exists(folder))
                    folder = GetBackupFolderSafe();

                if (string.IsNullOrWhiteSpace(folder) || !System.IO.Directory.Exists(folder))
                {
                    Msg.Warning("Không tìm thấy thư mục sao lưu.");
                    return;
                }

                System.Diagnostics.Process.Start("explorer.exe", "\"" + folder + "\"");
            }
            catch (Exception ex)
            {
                log.Error("Mở thư mục sao lưu lỗi: {0}", ex);
                Msg.Warning(ex.Message, ex);
            }
        }
    }
}
