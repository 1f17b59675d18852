/*
 * Defines a home-dashboard table widget that lists the ten newest orders. LoadDataAsync picks one
 * of two queries based on PosThietLap.IsQLDonHang and appends a status filter chosen by the tab
 * index. It limits rows to the user's employee id unless the user is in the admin group.
 * CreateDefinition wires three tabs to that loader and declares the grid columns. On row open it
 * tries to show the document through ViewProvider and otherwise opens a listing menu.
 */
using PrineVo;
using PrineVo.Forms;
using PrineVo.Home;
using PrineVo.Home.Models;
using PrineVo.Home.Services;
using PrineVo.Menus;
using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EvteRo.PosHome.Widgets
{
    /// <summary>
    /// Widget Đơn hàng gần đây.
    /// </summary>
    [HomeWidget(WIDGET_ID, "Đơn hàng gần đây", "Top 10 đơn đặt hàng mới nhất kèm trạng thái",
        IconChar.CartShopping, WidgetCategory.KinhDoanh, 1)]
    public class PosDonHangWidget : BaseWidget
    {
        public const string WIDGET_ID = "widget_don_hang";
        public const string ID = "widget_don_hang";

        /// <summary>
        /// Nạp dữ liệu đơn hàng theo tab trạng thái.
        /// </summary>
        public static async Task<DataTable> LoadDataAsync(int tab, CancellationToken token)
        {
            // Tab 0, and any value other than 1 or 2, leaves the filter empty so every status is
            // shown; tabs 1 and 2 add an AND clause after the fixed WHERE conditions.
            string statusFilter = "";
            if (tab == 1) // Chờ xử lý
            {
                // A NULL status counts as pending, so orders that have no status yet appear in
                // this tab.
                statusFilter = "AND (a.TrangThaiCT IN ('BaoGia', 'ChoChot', 'DaDatHang','HangSanSang' ) OR a.TrangThaiCT IS NULL)";
            }
            else if (tab == 2) // Đã giao
            {
                statusFilter = "AND a.TrangThaiCT IN ('DaGiaoHang', 'GiaoHangXong','DangGiaoHang' )";
            }

            string sql = "";
            // Both queries return the same column set, so the grid works with either. LoaiCT is a
            // constant, DHB or HDBH, which OnRowOpen later passes to ShowChungTu.
            if (PosThietLap.IsQLDonHang)
            {
                // TenHD is aliased to TenKH to match the column the grid binds. The status color
                // uses a default when no sys_List entry matches.
                sql = $@"
SELECT TOP 10 
a.ID1, 
a.ID2, 
'DHB' as LoaiCT,
a.NgayLap, 
    a.TenHD as TenKH, 
    a.MaNVKD,k.TenKH_V as TenNVKD,
ISNULL(a.TongTien, 0) AS TongTien,
ISNULL(f.ListName, '') AS TenTrangThai, 
ISNULL(f.MaMau, '#10b981') AS TrangThaiColor
FROM dbo.S04T_DonDatHangBan_Info a WITH (NOLOCK) 
LEFT OUTER JOIN dbo.sys_List f WITH (NOLOCK) ON f.ListType = 'cboTrangThaiCT' AND f.ListCode = a.TrangThaiCT
LEFT OUTER JOIN dbo.S00T_KhachHang k WITH (NOLOCK) on a.MaNVKD = k.MaKH
WHERE ISNULL(a.Huy, 0) = 0 AND (a.SiLe = 0 OR a.SiLe IS NULL) AND (@MaNVKD = '' or a.MaNVKD= @MaNVKD) {statusFilter}
ORDER BY a.NgayLap DESC, a.ID1 DESC";
            }
            else
            {
                sql = $@"
SELECT TOP 10 
a.ID1, 
a.ID2, 
'HDBH' as LoaiCT,
a.NgayLap, 
    a.TenKH , 
    a.MaNVKD,k.TenKH_V as TenNVKD,
ISNULL(a.TongTien, 0) AS TongTien,
ISNULL(f.ListName, '') AS TenTrangThai, 
ISNULL(f.MaMau, '#10b981') AS TrangThaiColor
FROM dbo.S04T_HoaDonBan_Info a WITH (NOLOCK) 
LEFT OUTER JOIN dbo.sys_List f WITH (NOLOCK) ON f.ListType = 'cboTrangThaiCT' AND f.ListCode = a.TrangThaiCT
LEFT OUTER JOIN dbo.S00T_KhachHang k WITH (NOLOCK) on a.MaNVKD = k.MaKH
WHERE ISNULL(a.Huy, 0) = 0 AND (a.SiLe = 0 OR a.SiLe IS NULL) AND (@MaNVKD = '' or a.MaNVKD= @MaNVKD) {statusFilter}
ORDER BY a.NgayLap DESC, a.ID1 DESC";
            }

            // An empty @MaNVKD makes (@MaNVKD = '' or ...) true for every row, so admin-group
            // users see all orders and others see only rows whose MaNVKD equals their EmpID.
            return await Db.QueryTableAsync(token, sql, new object[] { "@MaNVKD", SqlDbType.NVarChar, CurrentUser.IsAdminGroup ? "" : CurrentUser.EmpID }).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public override WidgetDefinition CreateDefinition()
        {
            // The tab values 0, 1 and 2 become the int that LoadTableAsync passes to LoadDataAsync
            // through ParameterAsInt.
            return new WidgetDefinition
            {
                Id = WIDGET_ID,
                IsAvailable = () =>
                {
                    // The widget is offered only when the sales module is accessible and
                    // PosThietLap.IsQLDonHang is set.
                    return ModuleRegistry.IsModuleAccessible(ModuleType.lblCN5BanHang) && PosThietLap.IsQLDonHang;
                },
                Category = WidgetCategory.KinhDoanh,
                Kind = WidgetKind.Table,
                Title = "Đơn hàng của tôi",
                Icon = IconChar.CartShopping,
                ViewAllMenu = "lblS205_BKDonDatHang",   // Menu liệt kê Đơn Đặt Hàng
                CanView = WidgetAccess.Menu("lblS205_BKDonDatHang"),
                ViewAllText =  "Xem tất cả",

                Tabs = new List<WidgetTabConfig>
                {
                    new WidgetTabConfig("Tất cả", 0, "lblS205_BKDonDatHang", null),
                    new WidgetTabConfig("Chờ xử lý", 1, "lblS205_BKDonDatHang", null),
                    new WidgetTabConfig("Đã giao", 2, "lblS205_BKDonDatHang", null)
                },

                LoadTableAsync = q => LoadDataAsync(q.ParameterAsInt(), q.Token),

                Columns = new List<WidgetColumnConfig>
                {
                    new WidgetColumnConfig { DataPropertyName = "ID1", Visible = false },
                    new WidgetColumnConfig("ID2", "Mã đơn", 140, false),
                    new WidgetColumnConfig("TenKH", "Khách hàng", 140),
                    new WidgetColumnConfig("NgayLap", "Ngày", 75, false, "dd/MM"),
                    new WidgetColumnConfig("MaNVKD", "NVKD", 100, false),
                    new WidgetColumnConfig("TongTien", "Tổng tiền", 105, false, "N0", DataGridViewContentAlignment.MiddleRight)
                    {
                        CanView = WidgetAccess.AdminOnly()
                    },
                    WidgetColumnConfig.StatusPill("TenTrangThai", "Trạng thái", 95, "TrangThaiColor")
                },

                OnRowOpen = (row, sender) =>
                {
                    // A null row, a missing or zero ID1, or a ShowChungTu call that does not
                    // return true all fall through to opening the listing menu.
                    if (row != null)
                    {
                        var id1 = row.Table.Columns.Contains("ID1") ? row["ID1"]?.ToString() : null;
                        // Uses DHB when the row has no LoaiCT column.
                        string loaiCt = row.Table.Columns.Contains("LoaiCT") ? row["LoaiCT"]?.ToString() : "DHB";

                        if (!string.IsNullOrEmpty(id1) && id1 != "0")
                        {
                            // HoaDonBanSi is mapped to HDBH before ShowChungTu is called.
                            if (string.Equals(loaiCt, "HoaDonBanSi", StringComparison.OrdinalIgnoreCase))
                            {
                                loaiCt = "HDBH";
                            }

                            // A true result means the document was shown, so nothing more happens.
                            // A null ViewProvider.Instance makes the comparison false.
                            if (ViewProvider.Instance?.ShowChungTu(loaiCt, id1) == true)
                            {
                                return;
                            }
                        }
                    }

                    // Tries the listing menu first and the entry menu second. Nothing opens if
                    // neither is found or the one found is empty.
                    var menu = ModuleRegistry.GetMenu("lblS205_BKDonDatHang") ?? ModuleRegistry.GetMenu("lblS201_DonDatHangBan");
                    if (menu != null && !menu.IsEmpty)
                    {
                        menu.OpenMenu(sender);
                    }
                }
            };
        }
    }
}
