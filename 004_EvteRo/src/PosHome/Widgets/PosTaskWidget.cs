/*
 * Builds a summary widget that shows counts of pending work. Each entry pairs a label with one of
 * the scalar COUNT queries declared as constants, a colour, a menu key and the "{0:N0}" format,
 * and carries its own IsAvailable check. CreateDefinition wires a LoadItemsAsync delegate that
 * builds the five-entry list and hands it, with the query object, to
 * WidgetSummaryLoader.LoadAsync. The constants hold no shared state, and none of the queries
 * depends on another's result.
 */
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
    /// Widget "Công việc cần xử lý" - Tổng hợp nhanh các việc còn tồn:
    /// - Đơn hàng chờ duyệt / chưa giao: S04T_DonDatHangBan_INFO (Huy = 0)
    /// - Công nợ KH quá hạn: số khách hàng còn nợ trong S10T_CongNoCT_PhaiThu
    /// - Công nợ phải trả NCC: S10T_CongNoCT_PhaiTra.TienConNo > 0
    /// - CRM Task đang xử lý: từ CRM_CongViec (0 nếu chưa có bảng)
    /// </summary>
    [HomeWidget("widget_cong_viec", "Công việc cần xử lý", "Danh sách các việc tồn đọng (đơn chờ duyệt, nợ quá hạn, task CRM)", IconChar.Tasks, WidgetCategory.CongViec)]
    public class PosTaskWidget : BaseWidget {
        /// <summary>
        /// WIDGET_ID and ID hold the same string as the first argument of the HomeWidget attribute.
        /// </summary>
        public const string WIDGET_ID = "widget_cong_viec";
        public const string ID = "widget_cong_viec";

        /// <summary>
        /// ISNULL makes a NULL Huy count as not cancelled, so every order header not flagged 1 is
        /// counted.
        /// </summary>
        public const string Sql_DonHangChoDuyet = "SELECT COUNT(1) FROM dbo.S04T_DonDatHangBan_INFO WITH (NOLOCK) WHERE ISNULL(Huy,0)=0";
        /// <summary>
        /// Uses the same base filter as the previous query plus TrangThaiGH NULL or 'CGH', so this
        /// count can never exceed the previous one.
        /// </summary>
        public const string Sql_DonHangChuaGiao = "SELECT COUNT(1) FROM dbo.S04T_DonDatHangBan_INFO WITH (NOLOCK) WHERE ISNULL(Huy,0)=0 AND (TrangThaiGH is null or TrangThaiGH='CGH')";
        /// <summary>
        /// Counts distinct customers rather than documents: a customer with three open rows dated
        /// before today adds 1. CAST to DATE compares against midnight today, so a row created
        /// earlier today is excluded.
        /// </summary>
        public const string Sql_CongNoQuaHanCount = "SELECT COUNT(DISTINCT MaKH) FROM dbo.S10T_CongNoCT_PhaiThu WITH (NOLOCK) WHERE TienConNo > 0 AND NgayLap < CAST(GETDATE() AS DATE)";
        public const string Sql_CongNoPhaiTraNccCount = "SELECT COUNT(DISTINCT MaKH) FROM dbo.S10T_CongNoCT_PhaiTra WITH (NOLOCK) WHERE TienConNo > 0";
        /// <summary>
        /// The OBJECT_ID test with type 'U' yields 0 when the table is absent instead of failing.
        /// Otherwise a NULL TrangThai becomes '' and is counted as still in progress.
        /// </summary>
        public const string Sql_CrmTaskDangXuLy = "IF OBJECT_ID(N'dbo.CRM_CongViec', N'U') IS NULL SELECT 0 ELSE SELECT COUNT(1) FROM dbo.CRM_CongViec WITH (NOLOCK) WHERE ISNULL(TrangThai,'') NOT IN ('hoanthanh', 'KhongHoanThanh')";

        public override WidgetDefinition CreateDefinition() {
            return new WidgetDefinition {
                Id = WIDGET_ID,
                Category = WidgetCategory.CongViec,
                Kind = WidgetKind.Summary,
                Title = "Công việc cần xử lý",
                Icon = IconChar.Tasks,
                ViewAllMenu = "lblS205_BKDonDatHang",
                ViewAllText = "Xem tất cả",
                LoadItemsAsync = q => {
                    // The list is rebuilt on every call. Its IsAvailable lambdas read module
                    // access and PosThietLap settings only when invoked, not when the definition
                    // is created.
                    List<WidgetSummaryItemConfig> items = new List<WidgetSummaryItemConfig>();
                    // Both order entries need sales-module access and the PosThietLap.IsQLDonHang
                    // setting.
                    items.Add(new WidgetSummaryItemConfig("Đơn hàng chờ duyệt", Sql_DonHangChoDuyet, Color.FromArgb(239, 68, 68), "lblS205_BKDonDatHang", "{0:N0}") {
                        IsAvailable = () => ModuleRegistry.IsModuleAccessible(ModuleType.lblCN5BanHang) && PosThietLap.IsQLDonHang
                    });
                    items.Add(new WidgetSummaryItemConfig("Đơn hàng chưa giao", Sql_DonHangChuaGiao, Color.FromArgb(245, 158, 11), "lblS205_BKDonDatHang", "{0:N0}") {
                        IsAvailable = () => ModuleRegistry.IsModuleAccessible(ModuleType.lblCN5BanHang) && PosThietLap.IsQLDonHang
                    });
                    items.Add(new WidgetSummaryItemConfig("Công nợ khách hàng quá hạn", Sql_CongNoQuaHanCount, Color.FromArgb(239, 68, 68), "lblS220_BCCongNoPhaiThuKH", "{0:N0}") {
                        IsAvailable = WidgetAccess.Module(ModuleType.lblCN9CongNo)
                    });
                    items.Add(new WidgetSummaryItemConfig("Công nợ phải trả Nhà cung cấp", Sql_CongNoPhaiTraNccCount, Color.FromArgb(245, 158, 11), "lblS320_BCCongNoPhaiTraChoNCC", "{0:N0}") {
                        IsAvailable = WidgetAccess.Module(ModuleType.lblCN9CongNo)
                    });
                    // This entry depends only on PosThietLap.QuanLyCRM and checks no module.
                    items.Add(new WidgetSummaryItemConfig("Nhiệm vụ CRM đang thực hiện", Sql_CrmTaskDangXuLy, Color.FromArgb(99, 102, 241), "lblS12_Task", "{0:N0}") {
                        IsAvailable = () => PosThietLap.QuanLyCRM
                    });
                    return WidgetSummaryLoader.LoadAsync(items, q);
                }
            };
        }
    }
}
