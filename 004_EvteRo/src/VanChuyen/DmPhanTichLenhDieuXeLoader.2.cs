using System;
using System.Linq;
using TalriRo;
using PrineVo;
using EvteRo;
using PrineVo.Reports;
using static PrineVo.ActHelpers;
using static PrineVo.UIHelpers;

namespace EvteRo.VanChuyen
{
    public class DmPhanTichLenhDieuXeLoader : DmSingleLoader
    {
        /// <summary>
        /// The second CTE groups by driver and counts each status, so a driver gets one joined row.
        /// For example, 2 open and 3 finished orders give one row with total 5, SoChuyenChuaNhan 2
        /// and SoChuyenHoanThanh 3. A NULL status counts as '0', that is, not yet taken; '5'
        /// counts as finished.
        /// </summary>
        private string sql = ";WITH cte_TongSoChuyen\r\nas(\r\nSELECT TaiXe, COUNT(ID1) AS TongSoChuyen\r\nFROM dbo.LG_LenhDieuXe_INFO\r\nGROUP BY TaiXe)\r\n,cte_SoChuyenChuaNhan\r\nAS (\r\nSELECT TaiXe, 'SoChuyenChuaNhan' = COUNT(CASE WHEN ISNULL(TrangThaiCT,0) = '0' then ID1 END)\r\n\t\t\t, 'SoChuyenDangNhanLenh' = COUNT(CASE WHEN ISNULL(TrangThaiCT,0) NOT IN  ('5','0') then ID1 END)\r\n\t\t\t, 'SoChuyenHoanThanh' = COUNT(CASE WHEN ISNULL(TrangThaiCT,0) = '5' then ID1 END)\r\nFROM dbo.LG_LenhDieuXe_INFO\r\nGROUP BY TaiXe)\r\nSELECT a.*,c.TenKH_V AS TenTX,b.SoChuyenChuaNhan,b.SoChuyenDangNhanLenh,b.SoChuyenHoanThanh FROM cte_TongSoChuyen a LEFT JOIN cte_SoChuyenChuaNhan b ON a.TaiXe = b.TaiXe LEFT JOIN dbo.S00T_KhachHang c ON a.TaiXe = c.MaKH\r\n\r\n";
        protected override ActionDMItem Item 
            => base.Single("LG_PhanTich_LDX", "LG_PhanTich_LDX", "Phân tích lệnh điều xe")
                .HideControl(false)
                .WithGrid("LG_PhanTich_LDX.g")
                .WithSQL(sql);
    }
}
