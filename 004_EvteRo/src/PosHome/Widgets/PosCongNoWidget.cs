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
using PrineVo.Menus;
using System.Drawing;

namespace EvteRo.PosHome.Widgets {
    /// <summary>
    /// Widget "Công nợ cần xử lý" (có 3 tab Quá hạn/Sắp đến hạn/Phải trả NCC do BaseWidget
    /// vẽ qua nhu cầu Tabs). Dữ liệu theo 2 bảng công nợ (S10T_CongNoCT_PhaiThu, S10T_CongNoCT_PhaiTra):
    /// - Quá hạn / Sắp đến hạn: hóa đơn bán hàng (LoaiCT='HDBH') chưa hết nợ
    ///   (HetNo = 0), lọc theo NgayTT.
    /// - Phải trả NCC: S10T_CongNoCT_PhaiTra có TienConNo > 0.
    /// </summary>
    [HomeWidget("widget_cong_no", "Công nợ cần xử lý", "Các khoản công nợ quá hạn, sắp đến hạn cần thu", IconChar.FileInvoiceDollar, WidgetCategory.CongNo)]
    public class PosCongNoWidget : BaseWidget {
        public const string WIDGET_ID = "widget_cong_no";
        public const string ID = "widget_cong_no";

        /// <summary>Dữ liệu bảng của 1 tab (0 Quá hạn, 1 Sắp đến hạn, 2 Phải trả NCC).
        /// Cột TienConNo chỉ lấy số tiền thật khi người dùng thuộc nhóm admin, còn lại là 0.
        /// </summary>
        public static async Task<DataTable> LoadDataAsync(int type, System.Threading.CancellationToken token) {
            // Non-admins get a literal 0, so the real amount never reaches their client. ORDER BY
            // still sorts on the real TienConNo, so row order is the same for everyone.
            string sqlTien = CurrentUser.IsAdminGroup ? "ISNULL(a.TienConNo, 0)" : "0";
            // Tab 2 reads supplier payables. Any type other than 0 and 2 falls into the "due soon"
            // filter below.
            if (type == 2) {
                // === TAB PHẢI TRẢ NHÀ CUNG CẤP ===
                string sqlPhaiTra = @"
SELECT TOP 10 a.ID1, a.ID2, ISNULL(a.LoaiCT, 'HDMH') AS LoaiCT, a.MaKH, ISNULL(b.TenKH_V, a.MaKH) AS TenKH, ISNULL(a.DienThoai, '') AS DienThoai, " + sqlTien + @" AS TienConNo, 
CAST(ABS(DATEDIFF(d, a.NgayLap, GETDATE())) AS varchar(10)) + N' ngày' AS SoNgayQuaHan
FROM dbo.S10T_CongNoCT_PhaiTra a WITH (NOLOCK)
LEFT OUTER JOIN dbo.S00T_KhachHang b WITH (NOLOCK) ON a.MaKH = b.MaKH
WHERE a.TienConNo > 0
ORDER BY a.TienConNo DESC, a.NgayLap ASC";
                DataTable dtPt = await Db.QueryTableAsync(token, sqlPhaiTra).ConfigureAwait(false);
                if (dtPt != null) { return dtPt; }
                return new DataTable();
            }

            // Tab 0 keeps rows whose NgayTT is before today. For example, NgayTT 7 or 8 days ago
            // is kept and today is not.
            // Tab 1 keeps NgayTT of today or later.
            string filter = type == 0 
                ? "AND DATEDIFF(dd, a.NgayTT, GETDATE()) > 0" 
                : "AND DATEDIFF(dd, NgayTT, GETDATE()) <= 0";

            // SoNgayQuaHan counts days from NgayLap, not NgayTT, and ABS makes a future NgayLap
            // show as positive. A document made 12 days ago shows "12 ngày".
            string sql = @"
SELECT TOP 10 a.ID1, a.ID2, a.LoaiCT, a.MaKH, ISNULL(b.TenKH_V, a.MaKH) AS TenKH,  ISNULL(a.DienThoai, '') AS DienThoai, " + sqlTien + @" AS TienConNo, 
CAST(ABS(DATEDIFF(d, a.NgayLap, GETDATE())) AS varchar(10)) + N' ngày' AS SoNgayQuaHan
FROM dbo.S10T_CongNoCT_PhaiThu a WITH (NOLOCK)
LEFT OUTER JOIN dbo.S00T_KhachHang b WITH (NOLOCK) ON a.MaKH = b.MaKH
WHERE a.LoaiCT = 'HDBH' AND a.HetNo = 0  " + filter + @"
ORDER BY a.TienConNo DESC, a.NgayLap ASC";

            DataTable dt = await Db.QueryTableAsync(token, sql).ConfigureAwait(false);
            if (dt != null) { return dt; }
            return new DataTable();
        }

        public override WidgetDefinition CreateDefinition() {
            return new WidgetDefinition {
                Id = WIDGET_ID,
                IsAvailable = WidgetAccess.Module(ModuleType.lblCN9CongNo),
                Category = WidgetCategory.CongNo,
                Kind = WidgetKind.Table,
                Title = "Công nợ cần xử lý",
                Icon = IconChar.FileInvoiceDollar,
                ViewAllMenu = "lblS220_BCCongNoPhaiThuKH", // Báo cáo công nợ phải thu khách hàng
                ViewAllText = "Xem tất cả",
                Tabs = new List<WidgetTabConfig> {
                    new WidgetTabConfig("Quá hạn", 0, "lblS220_BCCongNoPhaiThuKH", WidgetAccess.Menu("lblS220_BCCongNoPhaiThuKH")),
                    new WidgetTabConfig("Sắp đến hạn", 1, "lblS220_BCCongNoPhaiThuKH", WidgetAccess.Menu("lblS220_BCCongNoPhaiThuKH")),
                    new WidgetTabConfig("Phải trả NCC", 2, "lblS320_BCCongNoPhaiTraChoNCC", WidgetAccess.Menu("lblS320_BCCongNoPhaiTraChoNCC"))
                },
                LoadTableAsync = q => LoadDataAsync(q.ParameterAsInt(0), q.Token),
                Columns = new List<WidgetColumnConfig> {
                    new WidgetColumnConfig { DataPropertyName = "ID1", Visible = false },
                    new WidgetColumnConfig("TenKH", "Đối tác", 140, true), 
                    new WidgetColumnConfig("TienConNo", "Số tiền", 110, false, "N0", DataGridViewContentAlignment.MiddleRight) { CanView = WidgetAccess.AdminOnly() },
                    new WidgetColumnConfig("SoNgayQuaHan", "Thời hạn", 110, false, null, DataGridViewContentAlignment.MiddleCenter, Color.FromArgb(239, 68, 68))
                },
                OnRowOpen = (row, sender) => {
                    // An ID1 of "0" or an empty LoaiCT skips the document view and moves on to the
                    // customer view.
                    if (row != null) {
                        string idTxt = row.Table.Columns.Contains("ID1") ? row["ID1"]?.ToString() : null;
                        string loaiCT = row.Table.Columns.Contains("LoaiCT") ? row["LoaiCT"]?.ToString() : null;
                        
                        if (!string.IsNullOrEmpty(idTxt) && idTxt != "0" && !string.IsNullOrEmpty(loaiCT)) {
                            // "HoaDonBanSi" → "HDBH"
                            if (string.Equals(loaiCT, "HoaDonBanSi", StringComparison.OrdinalIgnoreCase)) { loaiCT = "HDBH"; }
                            if (ViewProvider.Instance?.ShowChungTu(loaiCT, idTxt) == true) { return; }
                        }
                        
                        // Supplier rows also carry their code in MaKH and are opened as
                        // "KhachHang"; both queries join that code to S00T_KhachHang.
                        string khMa2 = row.Table.Columns.Contains("MaKH") ? row["MaKH"]?.ToString() : null;
                        if (!string.IsNullOrEmpty(khMa2)) {
                            if (ViewProvider.Instance?.ShowGlobalEntity("KhachHang", khMa2) == true) { return; }
                        }
                    }

                    // Fallback: mở form module
                    MenuInfo bc = ModuleRegistry.GetMenu("lblS220_BCCongNoPhaiThuKH");
                    // Used for every tab, payables included, when neither view opens.
                    if (bc != null && !bc.IsEmpty) { bc.OpenMenu(sender); }
                }
            };
        }
    }
}
