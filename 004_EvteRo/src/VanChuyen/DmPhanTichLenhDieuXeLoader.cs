/*
 * Shows per-driver counts of dispatch orders from LG_LenhDieuXe_INFO in a single grid, using the
 * query below.
 */
using PrineVo;

namespace EvteRo.VanChuyen
{
    public class DmPhanTichLenhDieuXeLoader : DmSingleLoader
    {
        protected override ActionDMItem Item
            => Single("LG_PhanTich_LDX", "LG_PhanTich_LDX", "Phân tích lệnh điều xe").HideControl(false)
            .WithGrid("LG_PhanTich_LDX.g")
            .WithSQL(sql);

        /// <summary>
        /// Counts are grouped by TaiXe. Status "0" (with null treated as "0") counts as
        /// SoChuyenChuaNhan, "5" counts as SoChuyenHoanThanh, and any other status counts as
        /// SoChuyenDangNhanLenh. A driver whose orders have statuses 0, 3 and 5 gets a total of 3
        /// and 1 in each of the three columns. The driver's name comes from S00T_KhachHang,
        /// matching TaiXe against MaKH.
        /// </summary>
        string sql =
@";WITH cte_TongSoChuyen
as(
SELECT TaiXe, COUNT(ID1) AS TongSoChuyen
FROM dbo.LG_LenhDieuXe_INFO
GROUP BY TaiXe)
,cte_SoChuyenChuaNhan
AS (
SELECT TaiXe, 'SoChuyenChuaNhan' = COUNT(CASE WHEN ISNULL(TrangThaiCT,0) = '0' then ID1 END)
			, 'SoChuyenDangNhanLenh' = COUNT(CASE WHEN ISNULL(TrangThaiCT,0) NOT IN  ('5','0') then ID1 END)
			, 'SoChuyenHoanThanh' = COUNT(CASE WHEN ISNULL(TrangThaiCT,0) = '5' then ID1 END)
FROM dbo.LG_LenhDieuXe_INFO
GROUP BY TaiXe)
SELECT a.*,c.TenKH_V AS TenTX,b.SoChuyenChuaNhan,b.SoChuyenDangNhanLenh,b.SoChuyenHoanThanh FROM cte_TongSoChuyen a LEFT JOIN cte_SoChuyenChuaNhan b ON a.TaiXe = b.TaiXe LEFT JOIN dbo.S00T_KhachHang c ON a.TaiXe = c.MaKH

";


    }
}
