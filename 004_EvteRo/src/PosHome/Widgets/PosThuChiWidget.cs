/*
 * Builds a table widget of the ten newest non-cancelled receipt or payment vouchers from
 * S05T_ThuChiTien. LoadTableAsync passes the tab parameter to LoadDataAsync, which picks
 * LoadThuAsync for tab 0 and LoadChiAsync for any other value. The two queries differ only in the
 * ThuChi filter and the default LoaiCT. OnRowOpen first tries to open the clicked voucher through
 * ViewProvider and otherwise opens a list menu.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Threading.Tasks;
using FontAwesome.Sharp;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Home.Models;
using PrineVo.Home.Services;
using System.Windows.Forms;
using System.Drawing;
using PrineVo.Menus;

namespace EvteRo.PosHome.Widgets {
    /// <summary>
    /// Widget "Phiếu thu/chi cần xử lý" (có 2 tab Thu/Chi do BaseWidget vẽ qua nhu cầu
    /// Tabs) — liệt kê các phiếu thu/chi mới nhất chưa hủy.
    /// </summary>
    [HomeWidget("widget_phieu_thu_chi", "Phiếu thu/chi", "Các phiếu thu, chi chờ duyệt hoặc chưa hạch toán", IconChar.ExchangeAlt, WidgetCategory.ThuChi)]
    public class PosThuChiWidget : BaseWidget {
        public const string WIDGET_ID = "widget_phieu_thu_chi";
        public const string ID = "widget_phieu_thu_chi";

        /// <summary>
        /// The partner name falls back in order: customer name, then NguoiNop if not empty, then
        /// MaKH. For example, an unknown MaKH with NguoiNop '' shows MaKH. The amount prefers
        /// TongThanhToan over TongTien. The payment method shows the S00T_HinhThucTT name, else the
        /// raw code, else N'Tiền mặt'. ID1 DESC orders vouchers that share the same NgayLap.
        /// </summary>
        public static async Task<DataTable> LoadThuAsync(System.Threading.CancellationToken token) {
            string sql = @"
SELECT TOP 10 
    a.ID1, 
    a.ID2, 
    ISNULL(a.LoaiCT, 'TKH') AS LoaiCT,
    a.ThuChi,
    a.NgayLap, 
    ISNULL(b.TenKH_V, COALESCE(NULLIF(a.NguoiNop, ''), a.MaKH)) AS DoiTac,
    ISNULL(a.TongThanhToan, a.TongTien) AS TongTien,
    ISNULL(a.LyDo, '') AS GhiChu, 
    ISNULL(c.Ten_V, ISNULL(a.HinhThuc, N'Tiền mặt')) AS HinhThuc
FROM dbo.S05T_ThuChiTien a WITH (NOLOCK)
LEFT OUTER JOIN dbo.S00T_KhachHang b WITH (NOLOCK) ON a.MaKH = b.MaKH
LEFT OUTER JOIN dbo.S00T_HinhThucTT c WITH (NOLOCK) ON a.HinhThuc = c.Ma
WHERE ISNULL(a.Huy, 0) = 0 AND a.ThuChi = 'Thu'
ORDER BY a.NgayLap DESC, a.ID1 DESC";
            // A null query result becomes an empty table, so callers never receive null.
            DataTable dt = await Db.QueryTableAsync(token, sql).ConfigureAwait(false);
            if (dt != null) { return dt; }
            return new DataTable();
        }

        /// <summary>
        /// Mirrors LoadThuAsync apart from ThuChi = 'Chi' and the default 'CKH'. Any column change
        /// must be made in both queries, because the shared column list below binds to these names.
        /// </summary>
        public static async Task<DataTable> LoadChiAsync(System.Threading.CancellationToken token) {
            string sql = @"
SELECT TOP 10 
    a.ID1, 
    a.ID2, 
    ISNULL(a.LoaiCT, 'CKH') AS LoaiCT,
    a.ThuChi,
    a.NgayLap, 
    ISNULL(b.TenKH_V, COALESCE(NULLIF(a.NguoiNop, ''), a.MaKH)) AS DoiTac,
    ISNULL(a.TongThanhToan, a.TongTien) AS TongTien,
    ISNULL(a.LyDo, '') AS GhiChu, 
    ISNULL(c.Ten_V, ISNULL(a.HinhThuc, N'Tiền mặt')) AS HinhThuc
FROM dbo.S05T_ThuChiTien a WITH (NOLOCK)
LEFT OUTER JOIN dbo.S00T_KhachHang b WITH (NOLOCK) ON a.MaKH = b.MaKH
LEFT OUTER JOIN dbo.S00T_HinhThucTT c WITH (NOLOCK) ON a.HinhThuc = c.Ma
WHERE ISNULL(a.Huy, 0) = 0 AND a.ThuChi = 'Chi'
ORDER BY a.NgayLap DESC, a.ID1 DESC";
            DataTable dt = await Db.QueryTableAsync(token, sql).ConfigureAwait(false);
            if (dt != null) { return dt; }
            return new DataTable();
        }

        /// <summary>Dữ liệu bảng của 1 tab (0 Phiếu thu, còn lại Phiếu chi).</summary>
        public static Task<DataTable> LoadDataAsync(int tab, System.Threading.CancellationToken token) {
            // Any tab other than 0, including 2 or a negative value, loads payments.
            return tab == 0 ? LoadThuAsync(token) : LoadChiAsync(token);
        }

        public override WidgetDefinition CreateDefinition() {
            // LoaiCT and ThuChi have no column here but stay in each DataRow for OnRowOpen to
            // read. ID1 is kept as a hidden column for the same reason.
            return new WidgetDefinition {
                Id = WIDGET_ID,
                IsAvailable = WidgetAccess.Module(ModuleType.lblCN4ThuChiTien),
                Category = WidgetCategory.ThuChi,
                Kind = WidgetKind.Table,
                Title = "Phiếu thu/chi cần xử lý",
                Icon = IconChar.ExchangeAlt,
                ViewAllMenu = "lblS105_BKPhieuThuTien",
                ViewAllText = "Xem tất cả",
                Tabs = new List<WidgetTabConfig> {
                    new WidgetTabConfig("Phiếu thu", 0, "lblS105_BKPhieuThuTien", WidgetAccess.Menu("lblS105_BKPhieuThuTien")),
                    new WidgetTabConfig("Phiếu chi", 1, "lblS106_BKPhieuChiTien", WidgetAccess.Menu("lblS106_BKPhieuChiTien"))
                },
                LoadTableAsync = q => LoadDataAsync(q.ParameterAsInt(0), q.Token),
                Columns = new List<WidgetColumnConfig> {
                    new WidgetColumnConfig { DataPropertyName = "ID1", Visible = false },
                    new WidgetColumnConfig("ID2", "Mã phiếu", 120, false, null, DataGridViewContentAlignment.MiddleLeft),
                    new WidgetColumnConfig("NgayLap", "Ngày", 75, false, "dd/MM", DataGridViewContentAlignment.MiddleLeft),
                    new WidgetColumnConfig("DoiTac", "Đối tác", 140, true, null, DataGridViewContentAlignment.MiddleLeft),
                    new WidgetColumnConfig("HinhThuc", "Hình thức", 100, false, null, DataGridViewContentAlignment.MiddleLeft),
                    new WidgetColumnConfig("TongTien", "Số tiền", 105, false, "N0", DataGridViewContentAlignment.MiddleRight) { CanView = WidgetAccess.AdminOnly() }
                },
                OnRowOpen = (row, sender) => {
                    // A null row skips straight to the menu fallback.
                    if (row != null) {
                        // The Contains checks guard against a table that lacks the column, such as
                        // the empty table returned when the query gives null.
                        string idTxt = row.Table.Columns.Contains("ID1") ? row["ID1"]?.ToString() : null;
                        string loaiCT = row.Table.Columns.Contains("LoaiCT") ? row["LoaiCT"]?.ToString() : null;
                        // Falls back to an empty string when the column is absent, so the Equals
                        // call below always has a string to work on.
                        string thuChi = row.Table.Columns.Contains("ThuChi") ? row["ThuChi"]?.ToString() : "";

                        // An empty ID or "0" does not identify a voucher, so only the fallback
                        // runs.
                        if (!string.IsNullOrEmpty(idTxt) && idTxt != "0") {
                            // Không có loại chứng từ thì suy ra từ cột ThuChi
                            if (string.IsNullOrEmpty(loaiCT)) {
                                // Any ThuChi other than "Chi", compared case-insensitively and
                                // including empty, maps to "Thu".
                                loaiCT = thuChi.Equals("Chi", StringComparison.OrdinalIgnoreCase) ? "Chi" : "Thu";
                            }
                            // Returns only when ShowChungTu reports true. A null provider or a
                            // false result falls through to the fallback.
                            if (ViewProvider.Instance?.ShowChungTu(loaiCT, idTxt) == true) { return; }
                        }
                    }

                    // Fallback: mở form module
                    MenuInfo bc = ModuleRegistry.GetMenu("lblS105_BKPhieuThuTien") ?? ModuleRegistry.GetMenu("lblS101_PhieuThuTien");
                    // bc is the receipt list menu, or the receipt voucher menu when that lookup
                    // returns null, even for a payment row. Nothing opens when neither is found or
                    // the menu is empty.
                    if (bc != null && !bc.IsEmpty) { bc.OpenMenu(sender); }
                }
            };
        }
    }
}
