/*
 * Supplies a dashboard grid of VIP cards with two views: the ten active cards whose birthdays come
 * soonest, and the ten with the most points. LoadDataAsync inserts the WHERE and ORDER BY text for
 * the chosen tab, and CreateDefinition connects the tabs, columns and access checks to it. Opening
 * a row opens the card-list menu.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using PrineVo;
using PrineVo.Home.Models;
using PrineVo.Home.Services;
using PrineVo.Menus;
using FontAwesome.Sharp;

namespace EvteRo.PosHome.Widgets
{
    [HomeWidget("widget_the_vip", "Khách hàng VIP & Sinh nhật", "Khách hàng VIP sắp đến sinh nhật và top điểm tích lũy", IconChar.IdCard, WidgetCategory.CommerceStats, 1)]
    public class PosTheVipWidget : BaseWidget
    {
        public const string WIDGET_ID = "widget_the_vip";
        public const string ID = WIDGET_ID;

        public static async Task<DataTable> LoadDataAsync(int tab, CancellationToken token)
        {
            string orderAndFilter;
            // Tab 0 is birthdays; any other value uses the points view. A null SuDung counts as
            // active in both views.
            if (tab == 0) // Sinh nhật
            {
                // The sort key is the number of days until this year's birthday, wrapped into 0 to
                // 364. If today is the 10th, a birthday on the 12th gives (2+365)%365 = 2, and one
                // on the 5th gives (-5+365)%365 = 360. A 29 February birthday is mapped to the
                // 28th so DATEFROMPARTS gets a valid date in non-leap years.
                orderAndFilter = @"
WHERE ISNULL(v.SuDung, 1) = 1 AND v.SinhNhat IS NOT NULL
ORDER BY (DATEDIFF(day, GETDATE(), DATEFROMPARTS(YEAR(GETDATE()), MONTH(v.SinhNhat), CASE WHEN MONTH(v.SinhNhat)=2 AND DAY(v.SinhNhat)=29 THEN 28 ELSE DAY(v.SinhNhat) END)) + 365) % 365 ASC";
            }
            else // Top điểm VIP
            {
                orderAndFilter = @"
WHERE ISNULL(v.SuDung, 1) = 1
ORDER BY ISNULL(v.DiemTichLuy, 0) DESC";
            }

            // Style 103 renders dd/mm/yyyy, and varchar(5) keeps only the first five characters,
            // so NgaySinhStr holds day and month only, or is empty when there is no birthday.
            string sql = $@"
SELECT TOP 10
    v.MaThe,
    ISNULL(v.TenKH, v.TenThe_V) AS TenKH,
    ISNULL(v.DienThoai, '') AS DienThoai,
    ISNULL(v.LoaiThe, N'VIP') AS LoaiThe,
    ISNULL(v.DiemTichLuy, 0) AS DiemTichLuy,
    v.SinhNhat,
    CASE WHEN v.SinhNhat IS NOT NULL THEN CONVERT(varchar(5), v.SinhNhat, 103) ELSE '' END AS NgaySinhStr
FROM dbo.S07T_TheVip v WITH (NOLOCK)
{orderAndFilter}";

            // The query text is built only from constants, so no parameters are passed.
            var dt = await Db.QueryTableAsync(token, sql).ConfigureAwait(false);
            return dt ?? new DataTable();
        }

        public override WidgetDefinition CreateDefinition()
        {
            // The widget exists only when the lblCNCustom module is present, and users see it only
            // with access to the lblS606_DSTheVip menu.
            return new WidgetDefinition
            {
                Id = WIDGET_ID,
                IsAvailable = PrineVo.Home.Services.WidgetAccess.Module(ModuleType.lblCNCustom),
                Category = WidgetCategory.CommerceStats,
                Kind = WidgetKind.DataGrid,
                Title = "Khách hàng VIP & Sinh nhật",
                Icon = IconChar.IdCard,
                ViewAllMenu = "lblS606_DSTheVip",
                CanView = PrineVo.Home.Services.WidgetAccess.Menu("lblS606_DSTheVip"),
                ViewAllText = "Xem tất cả",
                Tabs = new List<WidgetTabConfig>
                {
                    new WidgetTabConfig("Sinh nhật sắp tới", 0, "lblS606_DSTheVip"),
                    new WidgetTabConfig("Top điểm VIP", 1, "lblS606_DSTheVip")
                },

                LoadTableAsync = q => LoadDataAsync(q.ParameterAsInt(0), q.Token),

                Columns = new List<WidgetColumnConfig>
                {
                    new WidgetColumnConfig("MaThe", "Mã thẻ", 90),
                    new WidgetColumnConfig("TenKH", "Khách hàng", 130, fill: true),
                    new WidgetColumnConfig("DienThoai", "Điện thoại", 95),
                    new WidgetColumnConfig("LoaiThe", "Hạng thẻ", 80, align: DataGridViewContentAlignment.MiddleCenter),
                    new WidgetColumnConfig("DiemTichLuy", "Điểm", 80, format: "N0", align: DataGridViewContentAlignment.MiddleRight),
                    new WidgetColumnConfig("NgaySinhStr", "Ngày sinh", 80, align: DataGridViewContentAlignment.MiddleCenter, textColor: Color.FromArgb(236, 72, 153))
                },

                OnRowOpen = (row, sender) =>
                {
                    // Falls back to a second menu key when the first is not registered. The
                    // clicked row is not used.
                    var menu = ModuleRegistry.GetMenu("lblS606_DSTheVip") ?? ModuleRegistry.GetMenu("lblS601_TheVIP");
                    if (menu != null && !menu.IsEmpty)
                    {
                        menu.OpenMenu(sender);
                    }
                }
            };
        }
    }
}
