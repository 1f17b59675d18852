/*
 * Supplies a dashboard grid of open CRM tasks. CreateDefinition describes the tabs, columns and
 * access rules, and the grid's loader calls LoadDataAsync with the selected tab index.
 * LoadDataAsync first checks that the task table exists, then runs one query whose WHERE clause
 * gets an extra condition chosen by the tab. Opening any row opens the task menu, not that row's
 * task.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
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
    [HomeWidget("widget_crm_task", "Nhiệm vụ & Công việc CRM", "Danh sách công việc CRM theo nhân viên, lịch hẹn và deadline", IconChar.CalendarCheck, WidgetCategory.Operations, 1)]
    public class PosCrmTaskWidget : BaseWidget
    {
        public const string WIDGET_ID = "widget_crm_task";
        public const string ID = WIDGET_ID;

        /// <summary>
        /// Returns 1 when the table dbo.CRM_CongViec exists and 0 when it does not.
        /// </summary>
        public const string Sql_CoBangCongViec = "SELECT CASE WHEN OBJECT_ID(N'dbo.CRM_CongViec', N'U') IS NULL THEN 0 ELSE 1 END";

        public static async Task<DataTable> LoadDataAsync(int tab, CancellationToken token)
        {
            // Checking for the table first means a database without it gets an empty grid instead
            // of a query error.
            if (Convert.ToInt32(await Db.QueryScalarAsync(token, Sql_CoBangCongViec).ConfigureAwait(false)) == 0)
            {
                return new DataTable();
            }

            // An empty id turns off the tab 0 condition below, so that tab then lists every open
            // task.
            string currentUser = CurrentUser.EmpID ?? CurrentUser.User ?? "";
            string filter = "";
            // Tab 0 matches tasks where the id is the responsible employee or appears as a
            // substring of the support field. Tab 1 keeps tasks past their expected finish. Tab 2
            // and any other value add no condition.
            if (tab == 0 && !string.IsNullOrEmpty(currentUser))
            {
                filter = "AND (MaNVPhuTrach = @MaNV OR MaNVHoTro LIKE '%' + @MaNV + '%')";
            }
            else if (tab == 1)
            {
                filter = "AND NgayDuKienHT < GETDATE()";
            }

            // Takes the ten open tasks with the earliest deadline; rows with a null status count
            // as open. The color CASE tests the deadline first, so an overdue task in status 'Loi'
            // shows the error text but the red overdue color.
            string sql = $@"
SELECT TOP 10 
    RowID, 
    TenCongViec, 
    ISNULL(TenNVPhuTrach, MaNVPhuTrach) AS NguoiPhuTrach,
    ISNULL(Loai, N'Công việc') AS Loai, 
    NgayBatDau, 
    NgayDuKienHT, 
    ISNULL(GhiChu, '') AS GhiChu,
    CASE 
        WHEN TrangThai = 'hoanthanh' THEN N'Hoàn thành'
        WHEN TrangThai = 'Loi' THEN N'Sự cố/Lỗi'
        WHEN NgayDuKienHT < GETDATE() THEN N'Quá hạn'
        ELSE N'Đang làm'
    END AS TenTrangThai,
    CASE 
        WHEN NgayDuKienHT < GETDATE() THEN '#ef4444' 
        WHEN TrangThai = 'hoanthanh' THEN '#10b981'
        ELSE '#3b82f6' 
    END AS TrangThaiColor
FROM dbo.CRM_CongViec WITH (NOLOCK)
WHERE ISNULL(TrangThai, '') <> 'hoanthanh' {filter}
ORDER BY NgayDuKienHT ASC, RowID DESC";

            // @MaNV is sent on every call, even for tabs whose condition does not use it.
            var dt = await Db.QueryTableAsync(token, sql,
                "@MaNV", SqlDbType.NVarChar, currentUser).ConfigureAwait(false);
            // Callers always get a table, never null.
            return dt ?? new DataTable();
        }

        public override WidgetDefinition CreateDefinition()
        {
            // The widget exists only when PosThietLap.QuanLyCRM is on, and users see it only with
            // access to the lblS12_Task menu. The tab index arrives as parameter 0 and goes to
            // LoadDataAsync.
            return new WidgetDefinition
            {
                Id = WIDGET_ID,
                IsAvailable = () => PosThietLap.QuanLyCRM,
                Category = WidgetCategory.Operations,
                Kind = WidgetKind.DataGrid,
                Title = "Nhiệm vụ & Công việc CRM",
                Icon = IconChar.CalendarCheck,
                ViewAllMenu = "lblS12_Task",
                CanView = PrineVo.Home.Services.WidgetAccess.Menu("lblS12_Task"),
                ViewAllText = "Xem tất cả",
                Tabs = new List<WidgetTabConfig>
                {
                    new WidgetTabConfig("Việc của tôi", 0, "lblS12_Task"),
                    new WidgetTabConfig("Quá hạn", 1, "lblS12_Task"),
                    new WidgetTabConfig("Tất cả", 2, "lblS12_Task")
                },

                LoadTableAsync = q => LoadDataAsync(q.ParameterAsInt(0), q.Token),

                Columns = new List<WidgetColumnConfig>
                {
                    new WidgetColumnConfig { DataPropertyName = "RowID", Visible = false },
                    new WidgetColumnConfig("TenCongViec", "Tên công việc", 150, fill: true),
                    new WidgetColumnConfig("Loai", "Loại việc", 85),
                    new WidgetColumnConfig("NguoiPhuTrach", "Phụ trách", 95),
                    new WidgetColumnConfig("NgayDuKienHT", "Hạn chót", 85, format: "dd/MM HH:mm"),
                    WidgetColumnConfig.StatusPill("TenTrangThai", "Trạng thái", 90, "TrangThaiColor")
                },

                OnRowOpen = (row, sender) =>
                {
                    // Falls back to a second menu key when the first is not registered. The
                    // clicked row is not used.
                    var menu = ModuleRegistry.GetMenu("lblS12_Task") ?? ModuleRegistry.GetMenu("S12_TaskCongViec");
                    if (menu != null && !menu.IsEmpty)
                    {
                        menu.OpenMenu(sender);
                    }
                }
            };
        }
    }
}
