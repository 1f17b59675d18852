/*
 * Lists up to ten promotions that are in effect today, with the soonest-ending first.
 * LoadDataAsync runs one query that keeps rows that are not cancelled, not ended and have a date
 * range covering today, and it computes the remaining-time text in SQL. CreateDefinition binds
 * that loader to the columns, and a row click opens a promotion menu rather than the clicked
 * record.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading.Tasks;
using PrineVo;
using PrineVo.Home.Models;
using PrineVo.Home.Services;
using PrineVo.Menus;
using FontAwesome.Sharp;
using System.Windows.Forms;

namespace EvteRo.PosHome.Widgets
{
    [HomeWidget(ID, "Chương trình khuyến mãi", "Danh sách các chương trình khuyến mãi đang có hiệu lực", IconChar.Gift, WidgetCategory.Sales, 1)]
    public class PosKhuyenMaiWidget : BaseWidget
    {
        public const string WIDGET_ID = "widget_khuyen_mai";
        public const string ID = WIDGET_ID;

        public static async Task<DataTable> LoadDataAsync(System.Threading.CancellationToken token)
        {
            // Dates are compared as DATE, so a promotion ending today stays listed for the whole
            // day, and a NULL NgayBatDau counts as already started. ConLai uses whole-day
            // DATEDIFF: an end date of today gives 'Hôm nay', and three days ahead gives '3 ngày
            // nữa'. TenTrangThai and TrangThaiColor are the same constants on every row.
            string sql = @"
SELECT TOP 10 
    ID1, 
    ID2, 
    TenKM_V, 
    ISNULL(ApDungKM, N'Toàn hệ thống') AS ApDungKM, 
    NgayBatDau, 
    NgayKetThuc,
    CASE 
WHEN DATEDIFF(d, GETDATE(), NgayKetThuc) < 0 THEN N'Đã hết hạn'
WHEN DATEDIFF(d, GETDATE(), NgayKetThuc) = 0 THEN N'Hôm nay'
ELSE CAST(DATEDIFF(d, GETDATE(), NgayKetThuc) AS nvarchar(10)) + N' ngày nữa'
    END AS ConLai,
    N'Đang chạy' AS TenTrangThai,
    '#10b981' AS TrangThaiColor
FROM dbo.S07T_KhuyenMai WITH (NOLOCK)
WHERE ISNULL(Huy, 0) = 0 
  AND ISNULL(KetThuc, 0) = 0
  AND CAST(GETDATE() AS DATE) <= CAST(NgayKetThuc AS DATE)
  AND (NgayBatDau IS NULL OR CAST(NgayBatDau AS DATE) <= CAST(GETDATE() AS DATE))
ORDER BY NgayKetThuc ASC, ID1 DESC";

            var dt = await Db.QueryTableAsync(token, sql).ConfigureAwait(false);
            // A null result becomes an empty table, so the grid always receives one.
            if (dt != null) return dt;
            
            return new DataTable();
        }

        public override WidgetDefinition CreateDefinition()
        {
            // IsAvailable ties the widget to the lblCN3KhuyenMai module. CanView uses the
            // lblS607_DSKhuyenMai menu, which is also the first choice when a row is opened.
            return new WidgetDefinition
            {
                Id = "widget_khuyen_mai",
                IsAvailable = WidgetAccess.Module(ModuleType.lblCN3KhuyenMai),
                Category = WidgetCategory.Sales,
                Kind = WidgetKind.Table,
                Title = "Chương trình khuyến mãi",
                Icon = IconChar.Gift,
                ViewAllMenu = "lblS607_DSKhuyenMai",
                CanView = WidgetAccess.Menu("lblS607_DSKhuyenMai"),
                ViewAllText = "Xem tất cả",
                LoadTableAsync = q => LoadDataAsync(q.Token),
                Columns = new List<WidgetColumnConfig>
                {
                    new WidgetColumnConfig { DataPropertyName = "ID1", Visible = false },
                    new WidgetColumnConfig("ID2", "Mã KM", width: 120),
                    new WidgetColumnConfig("TenKM_V", "Tên chương trình", width: 150, fill: true),
                    new WidgetColumnConfig("ApDungKM", "Áp dụng", width: 95),
                    new WidgetColumnConfig("NgayKetThuc", "Hạn chót", width: 80, format: "dd/MM/yyyy"),
                    new WidgetColumnConfig("ConLai", "Thời hạn", 90, false, null, DataGridViewContentAlignment.MiddleCenter, Color.FromArgb(16, 185, 129))
                },
                OnRowOpen = (row, sender) =>
                {
                    // The clicked row is ignored. lblS604_KMTheoHD is used only when GetMenu
                    // returns null for lblS607_DSKhuyenMai.
                    MenuInfo menu = ModuleRegistry.GetMenu("lblS607_DSKhuyenMai") ?? ModuleRegistry.GetMenu("lblS604_KMTheoHD");
                    if (menu != null && !menu.IsEmpty) menu.OpenMenu(sender);
                }
            };
        }
    }
}
