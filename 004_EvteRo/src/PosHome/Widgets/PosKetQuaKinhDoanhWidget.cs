/*
 * Shows the business-results report as a dashboard list for the current month, the previous month
 * or the current year. LoadDataAsync turns the tab index into a date range and runs a stored
 * procedure. LoadItemsAsync turns each returned row into a list item whose color comes from
 * MucColor and whose badge shows the amount. Every item opens the same report menu as the view-all
 * link, and only administrators can see the widget.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using PrineVo;
using PrineVo.Home.Models;
using PrineVo.Home.Services;
using FontAwesome.Sharp;

namespace EvteRo.PosHome.Widgets
{
    [HomeWidget("widget_ket_qua_kinh_doanh", "Kết quả kinh doanh", "Kết quả hoạt động kinh doanh", IconChar.ChartLine, WidgetCategory.FinanceReporting, 1)]
    public class PosKetQuaKinhDoanhWidget : BaseWidget
    {
        public const string WIDGET_ID = "widget_ket_qua_kinh_doanh";
        public const string ID = WIDGET_ID;

        private const string MenuKetQuaKD = "lblS702_BKKetQuaKD";

        public static async Task<DataTable> LoadDataAsync(int tabType, CancellationToken token)
        {
            // Ranges are whole days based on DateTime.Today. In January, tab 1 gives 1 December to
            // 31 December of the previous year: AddMonths(-1) rolls back the year, and the end
            // date is the day before the current month starts. Tab 2 always runs to 31 December,
            // including days still ahead.
            var now = DateTime.Today;
            DateTime tuNgay, denNgay;

            switch (tabType)
            {
                case 1: // Tháng trước
                    var prevMonth = now.AddMonths(-1);
                    tuNgay = new DateTime(prevMonth.Year, prevMonth.Month, 1);
                    denNgay = new DateTime(now.Year, now.Month, 1).AddDays(-1);
                    break;
                case 2: // Năm nay
                    tuNgay = new DateTime(now.Year, 1, 1);
                    denNgay = new DateTime(now.Year, 12, 31);
                    break;
                case 0: // Tháng này
                default:
                    tuNgay = new DateTime(now.Year, now.Month, 1);
                    denNgay = new DateTime(now.Year, now.Month, DateTime.DaysInMonth(now.Year, now.Month));
                    break;
            }

            // Calls the stored procedure with the range and a fixed @lang value of "v". A null
            // result becomes an empty table, so LoadItemsAsync can read Columns without a null
            // check.
            var dt = await Db.FetchTableAsync(
                "S10S_BC_KetQuaKinhDoanh_New",
                new object[]
                {
                    "@TuNgay", SqlDbType.DateTime, tuNgay,
                    "@DenNgay", SqlDbType.DateTime, denNgay,
                    "@lang", SqlDbType.VarChar, "v"
                },
                token).ConfigureAwait(false);

            return dt ?? new DataTable();
        }

        public static async Task<IList<WidgetListItem>> LoadItemsAsync(int tabType, CancellationToken token)
        {
            var dt = await LoadDataAsync(tabType, token).ConfigureAwait(false);
            var items = new List<WidgetListItem>();

            // Each column is looked up once per call. A missing ChiTieu column gives blank titles
            // and a missing TongTien column gives a 0 badge, instead of an exception.
            bool hasMuc = dt.Columns.Contains("Muc");
            bool hasChiTieu = dt.Columns.Contains("ChiTieu");
            bool hasTongTien = dt.Columns.Contains("TongTien");

            foreach (DataRow dr in dt.Rows)
            {
                string muc = hasMuc ? Convert.ToString(dr["Muc"]).Trim() : "";
                decimal tien = 0;
                // An amount counts only when the column exists, the value is not DBNull, and its
                // string form parses as a decimal. Otherwise tien stays 0 and the badge reads "0
                // đ".
                bool hasValue = hasTongTien && dr["TongTien"] != DBNull.Value &&
                                decimal.TryParse(Convert.ToString(dr["TongTien"]), out tien);

                Color color = MucColor(muc, hasValue, tien);

                items.Add(new WidgetListItem
                {
                    Title = hasChiTieu ? Convert.ToString(dr["ChiTieu"]).Trim() : "",
                    AccentColor = color,
                    BadgeColor = color,
                    Badge = string.Format("{0:N0} đ", hasValue ? tien : 0m),
                    Click = owner => HomeDashboardService.OpenMenu(MenuKetQuaKD, owner)
                });
            }

            return items;
        }

        /// <summary>
        /// Colors by the trimmed row code: 01 and 06 are blue, 02 to 05 orange, 08 purple, and
        /// anything else slate. Code 11 is green when the amount is missing or at least 0 and red
        /// when it is negative, so 11 with -1500000 turns red.
        /// </summary>
        private static Color MucColor(string muc, bool hasValue, decimal value)
        {
            switch (muc)
            {
                case "01":
                case "06":
                    return Color.FromArgb(59, 130, 246); // xanh lam
                case "02":
                case "03":
                case "04":
                case "05":
                    return Color.FromArgb(245, 158, 11); // cam
                case "08":
                    return Color.FromArgb(139, 92, 246); // tím
                case "11":
                    return !hasValue || value >= 0
                        ? Color.FromArgb(5, 150, 105)    // lãi → xanh lá
                        : Color.FromArgb(220, 38, 38);   // lỗ → đỏ
                default:
                    return Color.FromArgb(100, 116, 139); // slate
            }
        }

        /// <summary>
        /// No IsAvailable check is set, so access depends only on the AdminOnly rule. The List kind
        /// means the dashboard reads LoadItemsAsync rather than a table.
        /// </summary>
        public override WidgetDefinition CreateDefinition()
        {
            return new WidgetDefinition
            {
                Id = WIDGET_ID,
                Category = WidgetCategory.FinanceReporting,
                Kind = WidgetKind.List,
                Title = "Kết quả kinh doanh",
                Icon = IconChar.ChartLine,
                ViewAllMenu = MenuKetQuaKD,
                CanView = PrineVo.Home.Services.WidgetAccess.AdminOnly(),
                ViewAllText = "Xem tất cả",
                Tabs = new List<WidgetTabConfig>
                {
                    new WidgetTabConfig("Tháng này", 0, MenuKetQuaKD),
                    new WidgetTabConfig("Tháng trước", 1, MenuKetQuaKD),
                    new WidgetTabConfig("Năm nay", 2, MenuKetQuaKD)
                },

                LoadItemsAsync = q => LoadItemsAsync(q.ParameterAsInt(0), q.Token)
            };
        }
    }
}
