/*
 * Defines a home table widget that lists the ten newest non-cancelled stock vouchers of one kind.
 * LoadDataAsync maps the tab index to a WHERE condition on LoaiNX or LoaiCT. In SQL it derives the
 * voucher type, warehouse code and name, and a status label and color. It returns an empty table
 * instead of null. CreateDefinition gives each tab its own menu check and, on row open, shows the
 * voucher through ViewProvider or falls back to a listing menu.
 */
using PrineVo;
using PrineVo.Forms;
using PrineVo.Home.Models;
using PrineVo.Home.Services;
using PrineVo.Menus;
using FontAwesome.Sharp;
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace EvteRo.PosHome.Widgets
{
    /// <summary>
    /// Widget Phiếu Nhập Xuất Kho gần đây.
    /// </summary>
    [HomeWidget(WIDGET_ID, "Phiếu kho gần đây", "Top 10 phiếu nhập kho, xuất kho, chuyển kho",
        IconChar.TruckRampBox, WidgetCategory.TonKho, 1)]
    public class PosKhoWidget : BaseWidget
    {
        public const string WIDGET_ID = "widget_phieu_kho";
        public const string ID = "widget_phieu_kho";

        /// <summary>
        /// Nạp dữ liệu phiếu kho theo loại (nhập, xuất, chuyển).
        /// </summary>
        public static async Task<DataTable> LoadDataAsync(int type, CancellationToken token)
        {
            // Any type other than 1 or 2 falls through to the incoming-voucher condition.
            string loaiCondition = "";
            if (type == 1) // Phiếu xuất
            {
                // ISNULL(a.LoaiNX, 1) places rows with a NULL LoaiNX in this tab.
                loaiCondition = "(ISNULL(a.LoaiNX, 1) = 1 OR a.LoaiCT IN ('PXK', 'XTP'))";
            }
            else if (type == 2) // Phiếu chuyển
            {
                // A row can match more than one tab when LoaiNX and LoaiCT disagree. For example,
                // LoaiNX 0 with LoaiCT 'PXK' appears under both incoming and outgoing.
                loaiCondition = "(a.LoaiNX = 2 OR a.LoaiCT IN ('PCK', 'CKCM'))";
            }
            else // Phiếu nhập
            {
                loaiCondition = "(a.LoaiNX = 0 OR a.LoaiCT IN ('PNK', 'NTP'))";
            }

            // An empty or NULL LoaiCT is replaced with a code derived from LoaiNX: 0 gives PNK, 2
            // gives PCK, anything else gives PXK, so OnRowOpen has a type to open. For transfers,
            // MaKho and TenKho join both warehouses with an arrow, such as K01 → K02, and use the
            // code when no name is found. The status CASE tests incoming first, so a row that
            // matches both gets the incoming label and color.
            string sql = $@"
SELECT TOP 10 
    a.ID1, 
    a.ID2, 
    ISNULL(NULLIF(a.LoaiCT, ''), CASE WHEN a.LoaiNX = 0 THEN 'PNK' WHEN a.LoaiNX = 2 THEN 'PCK' ELSE 'PXK' END) AS LoaiCT,
    a.NgayLap, 
    CASE
WHEN a.LoaiNX = 2 OR a.LoaiCT IN ('PCK', 'CKCM') THEN ISNULL(a.KhoXuat, '') + N' → ' + ISNULL(a.KhoNhap, '')
WHEN ISNULL(a.LoaiNX, 1) = 1 OR a.LoaiCT IN ('PXK', 'XTP') THEN a.KhoXuat
ELSE a.KhoNhap
    END AS MaKho,
    CASE
WHEN a.LoaiNX = 2 OR a.LoaiCT IN ('PCK', 'CKCM') THEN ISNULL(kx.TenKho_V, ISNULL(a.KhoXuat, '')) + N' → ' + ISNULL(kn.TenKho_V, ISNULL(a.KhoNhap, ''))
WHEN ISNULL(a.LoaiNX, 1) = 1 OR a.LoaiCT IN ('PXK', 'XTP') THEN ISNULL(kx.TenKho_V, a.KhoXuat)
ELSE ISNULL(kn.TenKho_V, a.KhoNhap)
    END AS TenKho,
    ISNULL(a.TongTien, 0) AS TongTien,
    ISNULL(a.GhiChu, '') AS GhiChu,
    CASE 
WHEN a.LoaiCT IN ('PNK', 'NTP') OR a.LoaiNX = 0 THEN N'Chờ nhập'
WHEN a.LoaiCT IN ('PXK', 'XTP') OR ISNULL(a.LoaiNX, 1) = 1 THEN N'Đang xử lý'
ELSE N'Chờ duyệt'
    END AS TenTrangThai,
    CASE 
WHEN a.LoaiCT IN ('PNK', 'NTP') OR a.LoaiNX = 0 THEN '#d97706'
WHEN a.LoaiCT IN ('PXK', 'XTP') OR ISNULL(a.LoaiNX, 1) = 1 THEN '#2563eb'
ELSE '#d97706'
    END AS TrangThaiColor
FROM dbo.S01T_PhieuNXCKho_INFO a WITH (NOLOCK)
LEFT OUTER JOIN dbo.S00T_DMKho kn WITH (NOLOCK) ON a.KhoNhap = kn.MaKho
LEFT OUTER JOIN dbo.S00T_DMKho kx WITH (NOLOCK) ON a.KhoXuat = kx.MaKho
WHERE ISNULL(a.Huy, 0) = 0 AND {loaiCondition}
ORDER BY a.NgayLap DESC, a.ID1 DESC";

            // No parameters are passed, so unlike the other widgets the list is not limited by
            // user.
            DataTable dt = await Db.QueryTableAsync(token, sql).ConfigureAwait(false);
            // A null result becomes an empty table, so callers get a DataTable on both paths.
            if (dt == null)
            {
                return new DataTable();
            }

            return dt;
        }

        /// <inheritdoc />
        public override WidgetDefinition CreateDefinition()
        {
            // Each tab has its own menu and its own WidgetAccess.Menu check, and its value reaches
            // LoadDataAsync through ParameterAsInt. TongTien and GhiChu are selected but have no
            // grid column.
            return new WidgetDefinition
            {
                Id = WIDGET_ID,
                IsAvailable = WidgetAccess.Module(ModuleType.lblCN7Kho),
                Category = WidgetCategory.TonKho,
                Kind = WidgetKind.Table,
                Title = "Phiếu nhập/xuất",
                Icon = IconChar.TruckRampBox,
                ViewAllMenu = "lblS404_BKPhieuNhapKho",
                ViewAllText =  "Xem tất cả",

                Tabs = new System.Collections.Generic.List<WidgetTabConfig>
                {
                    new WidgetTabConfig("Phiếu nhập", 0, "lblS404_BKPhieuNhapKho", WidgetAccess.Menu("lblS404_BKPhieuNhapKho")),
                    new WidgetTabConfig("Phiếu xuất", 1, "lblS405_BKPhieuXuatKho", WidgetAccess.Menu("lblS405_BKPhieuXuatKho")),
                    new WidgetTabConfig("Chuyển kho", 2, "lblS406_BKPhieuChuyenKho", WidgetAccess.Menu("lblS406_BKPhieuChuyenKho"))
                },

                LoadTableAsync = q => LoadDataAsync(q.ParameterAsInt(), q.Token),

                Columns = new System.Collections.Generic.List<WidgetColumnConfig>
                {
                    new WidgetColumnConfig { DataPropertyName = "ID1", Visible = false },
                    new WidgetColumnConfig("ID2", "Mã phiếu", 120, false),
                    new WidgetColumnConfig("NgayLap", "Ngày", 75, false, "dd/MM"),
                    new WidgetColumnConfig("MaKho", "Mã kho", 100, false),
                    new WidgetColumnConfig("TenKho", "Tên kho", 150),
                    WidgetColumnConfig.StatusPill("TenTrangThai", "Trạng thái", 95, "TrangThaiColor")
                },

                OnRowOpen = (row, sender) =>
                {
                    // A missing or empty LoaiCT also skips ShowChungTu. The fallback opens the
                    // incoming-voucher listing whichever tab is active.
                    if (row != null)
                    {
                        var id1 = row.Table.Columns.Contains("ID1") ? row["ID1"]?.ToString() : null;
                        string loaiCt = row.Table.Columns.Contains("LoaiCT") ? row["LoaiCT"]?.ToString() : "";

                        if (!string.IsNullOrEmpty(id1) && id1 != "0" && !string.IsNullOrEmpty(loaiCt))
                        {
                            // HoaDonBanSi is mapped to HDBH before ShowChungTu is called, as in
                            // the order widget.
                            if (loaiCt.Equals("HoaDonBanSi", StringComparison.OrdinalIgnoreCase))
                            {
                                loaiCt = "HDBH";
                            }

                            if (ViewProvider.Instance?.ShowChungTu(loaiCt, id1) == true)
                            {
                                return;
                            }
                        }
                    }

                    var menu = ModuleRegistry.GetMenu("lblS404_BKPhieuNhapKho");
                    // Nothing opens if the menu is missing or empty.
                    if (menu != null && !menu.IsEmpty)
                    {
                        menu.OpenMenu(sender);
                    }
                }
            };
        }
    }
}
