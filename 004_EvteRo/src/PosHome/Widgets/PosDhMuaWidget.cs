/*
 * Supplies a table widget of the ten newest non-cancelled purchase documents, filtered by a status
 * tab. CreateDefinition declares three tabs whose values 0, 1 and 2 reach LoadDataAsync through
 * q.ParameterAsInt(0). LoadDataAsync queries S03T_DonDatHangMua_INFO, and if that yields no rows
 * it queries S03T_HoaDonMua_INFO instead. Each row carries a literal LoaiCT, 'DHM' or 'HDMH',
 * which OnRowOpen passes to the document viewer, with the lblS301_DonDatHangMua menu as fallback.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading.Tasks;
using PrineVo;
using PrineVo.Home.Models;
using PrineVo.Home.Services;
using PrineVo.Forms;
using PrineVo.Menus;
using FontAwesome.Sharp;
using System.Windows.Forms;

namespace EvteRo.PosHome.Widgets
{
    [HomeWidget(ID, "Đơn mua hàng", "Top 10 đơn đặt hàng mua từ Nhà cung cấp kèm tiến độ", IconChar.TruckRampBox, WidgetCategory.PosModule, 1)]
    public class PosDhMuaWidget : BaseWidget
    {
        public const string WIDGET_ID = "widget_don_hang_mua";
        public const string ID = WIDGET_ID;

        public static async Task<DataTable> LoadDataAsync(int tab, System.Threading.CancellationToken token)
        {
            // Tab 0, and any value other than 1 or 2, leaves the filter empty, so every
            // non-cancelled order is eligible.
            string statusFilter = "";
            if (tab == 1)
            {
                // Tab 1 also accepts a NULL TrangThaiCT, which the IN list alone would never
                // match.
                statusFilter = "AND (a.TrangThaiCT IN ('0', 'CD', 'ChoNhap', 'BaoGia', 'LCT') OR a.TrangThaiCT IS NULL)";
            }
            else if (tab == 2)
            {
                statusFilter = "AND a.TrangThaiCT IN ('1', '2', 'DaNhap', 'HoanThanh', 'DaGiaoHang')";
            }

            // statusFilter is one of the literals above and starts with AND, so it can follow the
            // Huy condition. COALESCE uses the first non-null value of TenKH_V, TenHD and MaKH as
            // the supplier name. Ordering by ID1 after NgayLap breaks ties between documents with
            // the same date.
            string sql = $@"
SELECT TOP 10 
    a.ID1, 
    a.ID2, 
    'DHM' AS LoaiCT,
    a.NgayLap, 
    COALESCE(b.TenKH_V, a.TenHD, a.MaKH) AS TenNCC, 
    ISNULL(a.TongTien, 0) AS TongTien
FROM dbo.S03T_DonDatHangMua_INFO a WITH (NOLOCK)
LEFT OUTER JOIN dbo.S00T_KhachHang b WITH (NOLOCK) ON a.MaKH = b.MaKH
WHERE ISNULL(a.Huy, 0) = 0 {statusFilter}
ORDER BY a.NgayLap DESC, a.ID1 DESC";

            var dt = await Db.QueryTableAsync(token, sql).ConfigureAwait(false);
            // A null table or zero rows triggers the fallback. The fallback query has no status
            // filter, so tab 2 with no matching orders shows the latest purchase invoices of any
            // status.
            if (dt != null && dt.Rows.Count > 0) return dt;

            // Fallback to S03T_HoaDonMua_INFO if no purchase orders found
            string fallbackSql = @"
SELECT TOP 10 
    a.ID1, 
    a.ID2, 
    'HDMH' AS LoaiCT,
    a.NgayLap, 
    COALESCE(b.TenKH_V, a.MaKH) AS TenNCC, 
    ISNULL(a.TongTien, 0) AS TongTien
FROM dbo.S03T_HoaDonMua_INFO a WITH (NOLOCK)
LEFT OUTER JOIN dbo.S00T_KhachHang b WITH (NOLOCK) ON a.MaKH = b.MaKH
WHERE ISNULL(a.Huy, 0) = 0
ORDER BY a.NgayLap DESC, a.ID1 DESC";

            var dtFb = await Db.QueryTableAsync(token, fallbackSql).ConfigureAwait(false);
            // If the fallback also returns null, an empty DataTable is returned so the grid always
            // gets a table.
            if (dtFb != null) return dtFb;

            return new DataTable();
        }

        public override WidgetDefinition CreateDefinition()
        {
            return new WidgetDefinition
            {
                Id = "widget_don_hang_mua",
                IsAvailable = WidgetAccess.Module(ModuleType.lblCN6MuaHang),
                Category = WidgetCategory.PosModule,
                Kind = WidgetKind.Table,
                Title = "Đơn mua hàng gần đây",
                Icon = IconChar.TruckRampBox,
                ViewAllMenu = "lblS301_DonDatHangMua",
                CanView = WidgetAccess.Menu("lblS301_DonDatHangMua"),
                ViewAllText = "Xem tất cả",
                Tabs = new List<WidgetTabConfig>
                {
                    new WidgetTabConfig("Tất cả", 0, "lblS301_DonDatHangMua"),
                    new WidgetTabConfig("Chờ nhập", 1, "lblS301_DonDatHangMua"),
                    new WidgetTabConfig("Đã nhập", 2, "lblS301_DonDatHangMua")
                },
                LoadTableAsync = q => LoadDataAsync(q.ParameterAsInt(0), q.Token),
                Columns = new List<WidgetColumnConfig>
                {
                    new WidgetColumnConfig { DataPropertyName = "ID1", Visible = false },
                    new WidgetColumnConfig("ID2", "Mã đơn", width: 120),
                    new WidgetColumnConfig("TenNCC", "Nhà cung cấp", width: 140, fill: true),
                    new WidgetColumnConfig("NgayLap", "Ngày", width: 75, format: "dd/MM"),
                    new WidgetColumnConfig("TongTien", "Tổng tiền", width: 105, format: "N0", align: DataGridViewContentAlignment.MiddleRight) { CanView = WidgetAccess.AdminOnly() }
                },
                OnRowOpen = (row, sender) =>
                {
                    // Guards against a null row or a table without ID1; in either case id1 stays
                    // null.
                    var id1 = row != null && row.Table.Columns.Contains("ID1") ? row["ID1"]?.ToString() : null;
                    // Both queries supply LoaiCT. 'DHM' is used only when the row is null or lacks
                    // the column.
                    var loaiCT = row != null && row.Table.Columns.Contains("LoaiCT") ? row["LoaiCT"]?.ToString() : "DHM";
                    // An ID1 of "0" is treated like a missing id and skips the document viewer.
                    if (!string.IsNullOrEmpty(id1) && id1 != "0")
                    {
                        // A null ViewProvider instance or a false result falls through to the
                        // order list menu.
                        if (ViewProvider.Instance?.ShowChungTu(loaiCT, id1) == true) return;
                    }
                    MenuInfo menu = ModuleRegistry.GetMenu("lblS301_DonDatHangMua");
                    // Opens only when the registry returns a non-empty menu for
                    // lblS301_DonDatHangMua.
                    if (menu != null && !menu.IsEmpty) menu.OpenMenu(sender);
                }
            };
        }
    }
}
