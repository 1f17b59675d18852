/*
 * Defines a home list widget that shows the ten customers with the newest sales invoices.
 * LoadDataAsync runs a CTE query that includes the total-amount column only for admins.
 * LoadItemsAsync turns each row into a list item whose click opens that customer, or the partner
 * menu if it cannot. CreateDefinition hooks LoadItemsAsync into the dashboard.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PrineVo.Forms;
using PrineVo.Home;
using PrineVo.Home.Models;
using PrineVo.Home.Services;
using PrineVo;
using FontAwesome.Sharp;

namespace EvteRo.PosHome.Widgets
{
    /// <summary>
    /// Widget Khách hàng gần đây (Tối ưu SQL sử dụng ;WITH CTE).
    /// </summary>
    [HomeWidget(WIDGET_ID, "Khách hàng gần đây", "Top 10 khách hàng có giao dịch gần nhất",
        IconChar.UserGroup, WidgetCategory.KinhDoanh, 1)]
    public class PosKhachHangWidget : BaseWidget
    {
        public const string WIDGET_ID = "widget_khach_hang";
        public const string ID = "widget_khach_hang";

        private const string MenuDoiTac = "lblS002_DoiTac";

        /// <summary>
        /// Nạp dữ liệu khách hàng gần đây bằng CTE.
        /// </summary>
        public static async Task<DataTable> LoadDataAsync(CancellationToken token)
        {
            // Cấu hình cột TongTien có kiểm soát vai trò quản trị ngay từ tầng CTE
            string tongTienAggregate = WidgetAccess.IsAdmin ? "SUM(r.TongTien) AS TongTien," : "";
            // The trailing comma in the aggregate and the leading comma in the select keep the SQL
            // valid when both strings are empty for non-admins.
            string tongTienSelect = WidgetAccess.IsAdmin ? ", c.TongTien" : "";

            // The first CTE keeps the 100 newest non-cancelled invoices that have a customer code,
            // so SoDon and TongTien count only within that window. For example, a customer with 3
            // of those 100 invoices shows 3 orders. TopCust then keeps the 10 customers whose
            // latest invoice is newest.
            string sql = $@"
;WITH RecentInvoices AS (
    SELECT TOP 100 MaKH, NgayLap, TongTien, ID1,MaNVKD
    FROM dbo.S04T_HOADONBAN_INFO a WITH (NOLOCK)
    WHERE ISNULL(a.Huy, 0) = 0 AND a.MaKH IS NOT NULL AND a.MaKH <> '' AND (@MaNVKD = '' or a.MaNVKD = @MaNVKD)
    ORDER BY NgayLap DESC, ID1 DESC
),
TopCust AS (
    SELECT TOP 10 
r.MaKH,
COUNT(r.ID1) AS SoDon,
{tongTienAggregate}
MAX(r.NgayLap) AS MaxNgay
    FROM RecentInvoices r
    GROUP BY r.MaKH
    ORDER BY MaxNgay DESC
)
SELECT 
    c.MaKH,
    ISNULL(k.TenKH_V, c.MaKH) AS TenKH,
    ISNULL(k.DienThoai, '') AS DienThoai,
    c.SoDon{tongTienSelect}
FROM TopCust c
LEFT JOIN dbo.S00T_KhachHang k WITH (NOLOCK) ON c.MaKH = k.MaKH
ORDER BY c.MaxNgay DESC";

            // Scoping uses WidgetAccess.IsAdmin, the same flag that controls TongTien. Admins pass
            // an empty code and see invoices from every salesperson.
            return await Db.QueryTableAsync(token, sql, new object[] { "@MaNVKD", SqlDbType.NVarChar, WidgetAccess.IsAdmin ? "" : CurrentUser.EmpID }).ConfigureAwait(false);
        }

        /// <summary>
        /// Ánh xạ DataTable sang List WidgetListItem.
        /// </summary>
        public static async Task<IList<WidgetListItem>> LoadItemsAsync(CancellationToken token)
        {
            DataTable dt = await LoadDataAsync(token).ConfigureAwait(false);
            List<WidgetListItem> items = new List<WidgetListItem>();

            // TongTien exists only when the query was built for an admin, and its presence decides
            // whether RightSubText is filled.
            bool hasTongTien = dt.Columns.Contains("TongTien");
            // SoDon fills the {0} of this format string.
            string donHangText = I18n.Get("home.widget.khachHang.soDon", "{0} đơn hàng");

            foreach (DataRow dr in dt.Rows)
            {
                // Captured per row so that each item's Click opens its own customer.
                string maKh = Convert.ToString(dr["MaKH"]);
                decimal tongTien = 0;
                // A NULL sum leaves tongTien at 0, which shows as 0 đ.
                if (hasTongTien && dr["TongTien"] != DBNull.Value)
                {
                    tongTien = Convert.ToDecimal(dr["TongTien"]);
                }

                string dienThoai = Convert.ToString(dr["DienThoai"]);

                // An empty phone number shows as ---. The amount uses N0 plus a đ suffix, so
                // 1500000 shows as 1,500,000 đ under a culture that uses comma group separators.
                items.Add(new WidgetListItem
                {
                    Title = Convert.ToString(dr["TenKH"]),
                    TitleBold = true,
                    Subtitle = string.IsNullOrEmpty(dienThoai) ? "---" : dienThoai,
                    Icon = IconChar.User,
                    AccentColor = HomeTheme.PrimaryColor,
                    IconBackColor = Color.FromArgb(239, 246, 255),
                    RightText = string.Format(donHangText, dr["SoDon"]),
                    RightSubText = hasTongTien ? $"{tongTien:N0} đ" : null,
                    RightSubColor = HomeTheme.PrimaryColor,
                    Click = owner => OpenKhachHang(maKh, owner)
                });
            }

            return items;
        }

        private static void OpenKhachHang(string maKh, Control owner)
        {
            // An empty code, or a ShowGlobalEntity call that does not return true, falls back to
            // opening the partner menu.
            if (!string.IsNullOrEmpty(maKh))
            {
                if (ViewProvider.Instance?.ShowGlobalEntity("KhachHang", maKh) == true)
                {
                    return;
                }
            }

            HomeDashboardService.OpenMenu(MenuDoiTac, owner);
        }

        /// <inheritdoc />
        public override WidgetDefinition CreateDefinition()
        {
            return new WidgetDefinition
            {
                Id = WIDGET_ID,
                Category = WidgetCategory.KinhDoanh,
                Kind = WidgetKind.List,
                Title = "Khách hàng gần đây",
                Icon = IconChar.UserGroup,
                ViewAllMenu = MenuDoiTac,
                CanView = WidgetAccess.Menu(MenuDoiTac),
                ViewAllText =  "Xem tất cả",
                LoadItemsAsync = q => LoadItemsAsync(q.Token)
            };
        }
    }
}
