/*
 * Presents admin KPI summary lines: user count, active customers, stock-tracked products and this
 * month's sales invoices, plus this month's revenue for admins only. Each line pairs a scalar SQL
 * constant with a color, a target menu and a display format. CreateDefinition's loader rebuilds
 * the list on every load and hands it to WidgetSummaryLoader.LoadAsync.
 */
using System.Collections.Generic;
using System.Drawing;
using PrineVo;
using PrineVo.Home.Models;
using PrineVo.Home.Services;
using FontAwesome.Sharp;

namespace EvteRo.PosHome.Widgets
{
    [HomeWidget(ID,
        title: "Tổng quan hệ thống",
        description: "Các chỉ số KPI người dùng, khách hàng, sản phẩm, doanh thu",
        icon: IconChar.ChartPie,
        category: WidgetCategory.Admin,
        columnSpan: 1)]
    public class PosOverviewWidget : BaseWidget
    {
        public const string WIDGET_ID = "widget_tong_quan_admin";
        public const string ID = WIDGET_ID;

        public const string Sql_AdminTongNguoiDung = @"SELECT COUNT(1) FROM dbo.sys_User WITH (NOLOCK)";
        /// <summary>
        /// A NULL SuDung counts as in use, and only rows with IsKH = 1 are counted.
        /// </summary>
        public const string Sql_AdminTongKhachHang = @"SELECT COUNT(1) FROM dbo.S00T_KhachHang WITH (NOLOCK) WHERE ISNULL(SuDung, 1) = 1 and IsKH = 1";
        /// <summary>
        /// Only products with TinhTonKho = 1 are counted.
        /// </summary>
        public const string Sql_AdminTongSanPham = @"SELECT COUNT(1) FROM dbo.S00T_HangHoa WITH (NOLOCK) WHERE TinhTonKho = 1";
        /// <summary>
        /// The window runs from day 1 of the current month inclusive to day 1 of the next month
        /// exclusive, so invoices at any time on the last day of the month are counted.
        /// </summary>
        public const string Sql_AdminTongDonHangThangNay = @"SELECT COUNT(1) FROM dbo.S04T_HOADONBAN_INFO WITH (NOLOCK) WHERE ISNULL(Huy,0)=0 AND NgayLap >= DATEFROMPARTS(YEAR(GETDATE()), MONTH(GETDATE()), 1) AND NgayLap < DATEADD(MONTH, 1, DATEFROMPARTS(YEAR(GETDATE()), MONTH(GETDATE()), 1))";
        /// <summary>
        /// Uses the same month window and Huy filter as the invoice count. ISNULL returns 0 instead
        /// of NULL for a month with no invoices.
        /// </summary>
        public const string Sql_AdminDoanhThuThangNay = @"SELECT ISNULL(SUM(TongTien), 0) FROM dbo.S04T_HOADONBAN_INFO WITH (NOLOCK) WHERE ISNULL(Huy,0)=0 AND NgayLap >= DATEFROMPARTS(YEAR(GETDATE()), MONTH(GETDATE()), 1) AND NgayLap < DATEADD(MONTH, 1, DATEFROMPARTS(YEAR(GETDATE()), MONTH(GETDATE()), 1))";

        private static List<WidgetSummaryItemConfig> BuildItems()
        {
            var summaryItems = new System.Collections.Generic.List<WidgetSummaryItemConfig>
            {
                new WidgetSummaryItemConfig("Người dùng", Sql_AdminTongNguoiDung, Color.FromArgb(100, 116, 139), "lblS010_1DSNhanVien", "{0:N0}"),
                new WidgetSummaryItemConfig("Tổng khách hàng", Sql_AdminTongKhachHang, Color.FromArgb(59, 130, 246), "lblS002_DoiTac", "{0:N0}"),
                new WidgetSummaryItemConfig("Tổng sản phẩm", Sql_AdminTongSanPham, Color.FromArgb(139, 92, 246), "lblS001_HangHoa", "{0:N0}"),
                new WidgetSummaryItemConfig("Tổng hóa đơn (tháng này)", Sql_AdminTongDonHangThangNay, Color.FromArgb(245, 158, 11), "lblS206_BKHoaDonSi", "{0:N0}")
            };

            // The revenue line is appended last and only for admins, so other users see four lines
            // and admins see five.
            if (WidgetAccess.IsAdmin)
            {
                summaryItems.Add(new WidgetSummaryItemConfig("Doanh thu (tháng này)", Sql_AdminDoanhThuThangNay, Color.FromArgb(5, 150, 105), "lblS206_BKHoaDonSi", "{0:N0} đ"));
            }
            return summaryItems;
        }

        public override WidgetDefinition CreateDefinition()
        {
            return new WidgetDefinition
            {
                Id = "widget_tong_quan_admin",
                Category = WidgetCategory.Admin,
                Kind = WidgetKind.List,
                Title = "Tổng quan hệ thống",
                Icon = IconChar.ChartPie,
                ViewAllMenu = "FrmBCTongHop",
                ViewAllText = "Xem tất cả",
                LoadItemsAsync = q =>
                {
                    // Built per load, so the admin check reflects the user at refresh time.
                    var items = BuildItems();
                    // The loader's task is returned directly, without awaiting it here.
                    return WidgetSummaryLoader.LoadAsync(items, q);
                }
            };
        }
    }
}
