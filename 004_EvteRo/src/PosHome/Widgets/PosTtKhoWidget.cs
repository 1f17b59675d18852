/*
 * Builds a summary widget with four stock-warning counts. Three queries share the TonHang CTE,
 * which adds each MaHang's opening quantity from S00T_DKTonKho to its net movement, SLNhap minus
 * SLXuat, from S10T_SoHangHoa. They count only goods with SuDung = 1 and TinhTonKho = 1. The
 * fourth query counts open stocktake vouchers. Every entry opens lblS408_BCTonKho except the
 * stocktake entry, which opens S01F_PhieuKiemKe.
 */
using System.Collections.Generic;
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
    /// Widget "Tình trạng kho hàng" - Tổng quan tồn kho và cảnh báo.
    /// </summary>
    [HomeWidget("widget_tinh_trang_kho", "Tình trạng kho hàng", "Cảnh báo sản phẩm sắp hết hàng, hết hàng, tồn cao", IconChar.Boxes, WidgetCategory.KhoHang)]
    public class PosTtKhoWidget : BaseWidget {
        public const string WIDGET_ID = "widget_tinh_trang_kho";
        public const string ID = "widget_tinh_trang_kho";

        /// <summary>
        /// Low stock needs SLTonToiThieu &gt; 0 and a balance above 0 up to the minimum. For
        /// example, a minimum of 10 with opening 5, in 8 and out 6 gives 7, which is counted. A
        /// balance of 0 is left to the out-of-stock query, so the two counts never overlap. The
        /// INNER JOIN drops goods that have no stock rows at all.
        /// </summary>
        public const string Sql_SanPhamSapHetHang = @";WITH TonHang AS (
    SELECT MaHang, SUM(SLTon) AS TonHienTai
    FROM (
        SELECT MaHang, ISNULL(SoLuong, 0) AS SLTon FROM dbo.S00T_DKTonKho WITH (NOLOCK)
        UNION ALL
        SELECT MaHang, ISNULL(SLNhap, 0) - ISNULL(SLXuat, 0) AS SLTon FROM dbo.S10T_SoHangHoa WITH (NOLOCK)
    ) t
    GROUP BY MaHang
)
SELECT COUNT(1) 
FROM dbo.S00T_HangHoa hh WITH (NOLOCK)
INNER JOIN TonHang t ON hh.MaHang = t.MaHang
WHERE ISNULL(hh.SuDung, 0) = 1 
  AND ISNULL(hh.TinhTonKho, 0) = 1 
  AND ISNULL(hh.SLTonToiThieu, 0) > 0 
  AND t.TonHienTai <= hh.SLTonToiThieu 
  AND t.TonHienTai > 0";

        /// <summary>
        /// The LEFT JOIN with ISNULL treats goods with no opening or movement rows as 0, so they
        /// count here. Negative balances count here as well.
        /// </summary>
        public const string Sql_SanPhamHetHang = @";WITH TonHang AS (
    SELECT MaHang, SUM(SLTon) AS TonHienTai
    FROM (
        SELECT MaHang, ISNULL(SoLuong, 0) AS SLTon FROM dbo.S00T_DKTonKho WITH (NOLOCK)
        UNION ALL
        SELECT MaHang, ISNULL(SLNhap, 0) - ISNULL(SLXuat, 0) AS SLTon FROM dbo.S10T_SoHangHoa WITH (NOLOCK)
    ) t
    GROUP BY MaHang
)
SELECT COUNT(1) 
FROM dbo.S00T_HangHoa hh WITH (NOLOCK)
LEFT JOIN TonHang t ON hh.MaHang = t.MaHang
WHERE ISNULL(hh.SuDung, 0) = 1 
  AND ISNULL(hh.TinhTonKho, 0) = 1 
  AND ISNULL(t.TonHienTai, 0) <= 0";

        /// <summary>
        /// Goods without a maximum (SLTonToiDa 0 or NULL) never count. A balance equal to the
        /// maximum does count.
        /// </summary>
        public const string Sql_SanPhamTonCao = @";WITH TonHang AS (
    SELECT MaHang, SUM(SLTon) AS TonHienTai
    FROM (
        SELECT MaHang, ISNULL(SoLuong, 0) AS SLTon FROM dbo.S00T_DKTonKho WITH (NOLOCK)
        UNION ALL
        SELECT MaHang, ISNULL(SLNhap, 0) - ISNULL(SLXuat, 0) AS SLTon FROM dbo.S10T_SoHangHoa WITH (NOLOCK)
    ) t
    GROUP BY MaHang
)
SELECT COUNT(1) 
FROM dbo.S00T_HangHoa hh WITH (NOLOCK)
INNER JOIN TonHang t ON hh.MaHang = t.MaHang
WHERE ISNULL(hh.SuDung, 0) = 1 
  AND ISNULL(hh.TinhTonKho, 0) = 1 
  AND ISNULL(hh.SLTonToiDa, 0) > 0 
  AND t.TonHienTai >= hh.SLTonToiDa";

        /// <summary>
        /// A stocktake voucher is waiting when it is not cancelled and TrangThaiCT is '0', 'CD',
        /// empty or NULL.
        /// </summary>
        public const string Sql_PhieuChoKiemKe = "SELECT COUNT(1) FROM dbo.S01T_PhieuKiemKe_INFO WITH (NOLOCK) WHERE ISNULL(Huy, 0) = 0 AND (TrangThaiCT = '0' OR ISNULL(TrangThaiCT, '') = '' OR TrangThaiCT = 'CD')";

        public override WidgetDefinition CreateDefinition() {
            // Access is gated once at widget level, through the stock module and the stock-report
            // menu. The entries set no IsAvailable of their own.
            return new WidgetDefinition {
                Id = WIDGET_ID,
                IsAvailable = WidgetAccess.Module(ModuleType.lblCN7Kho),
                Category = WidgetCategory.KhoHang,
                Kind = WidgetKind.Summary,
                Title = "Tình trạng kho",
                Icon = IconChar.Boxes,
                ViewAllMenu = "lblS408_BCTonKho", // primary = Báo cáo tồn kho
                CanView = WidgetAccess.Menu("lblS408_BCTonKho"),
                ViewAllText = "Xem chi tiết",
                LoadItemsAsync = q => WidgetSummaryLoader.LoadAsync(new List<WidgetSummaryItemConfig> {
                    new WidgetSummaryItemConfig("Sản phẩm sắp hết hàng (< 2 tồn kho tối thiểu)", Sql_SanPhamSapHetHang, Color.FromArgb(245, 158, 11), "lblS408_BCTonKho", "{0:N0}"),
                    new WidgetSummaryItemConfig("Sản phẩm hết hàng", Sql_SanPhamHetHang, Color.FromArgb(239, 68, 68), "lblS408_BCTonKho", "{0:N0}"),
                    new WidgetSummaryItemConfig("Sản phẩm tồn kho cao", Sql_SanPhamTonCao, Color.FromArgb(16, 185, 129), "lblS408_BCTonKho", "{0:N0}"),
                    new WidgetSummaryItemConfig("Phiếu chờ kiểm kê", Sql_PhieuChoKiemKe, Color.FromArgb(59, 130, 246), "S01F_PhieuKiemKe", "{0:N0}")
                }, q)
            };
        }
    }
}
