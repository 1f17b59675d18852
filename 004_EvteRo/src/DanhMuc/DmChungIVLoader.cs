/*
 * Registers the inventory catalog lists. Only the unit list is added unconditionally; the others
 * depend on PosThietLap flags checked each time WithItems runs.
 */
using PrineVo;
using EvteRo.DanhMuc.Templates;
using EvteRo.DanhMuc.UserControls;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS009_DMIVChung", "SydaraDMChung_IV")]
    public class DmChungIVLoader : DmChungLoader
    {
        protected override void WithItems()
        {
            // HideControl(false) is called only on this entry.
            Of("S00T_HangHoa_DVT", "S00T_HangHoa_DVT", "Hàng hóa - ĐVT").WithColID("ID").WithColNotNull("MaHang").HideControl(false);
            if (PosThietLap.DMQuanLyMaBo)
            {
                Of("S00T_HangHoa_MaBo", "S00T_HangHoa_MaBo", "Hàng hóa - Mã bộ").WithColID("MaHang").WithColNotNull("MaHang");
            }

            if (PosThietLap.IsQLVoBia)
            {
                Of("S00T_HangHoa_DongGoi", "S00T_HangHoa_DongGoi", "Mã hàng - Mã vỏ ").WithColID("MaHang").WithColNotNull("MaHang").WithComboEditor("MaHang", nameof(LookupHangHoaCoMaVo))
                    .WithComboEditor("MaVo", nameof(LookupHangHoaLoaiVo)).WithBeforeSelect(() =>
                    {
                        // Inserts one S00T_HangHoa_DongGoi row per item with CheckMaVo = 1,
                        // pairing it with a single LoaiHH '4' item picked by TOP(1) at quantity 1.
                        // NOT EXISTS skips MaHang/MaVo pairs already stored, so repeated runs add
                        // no duplicates.
                        Db.ExecNonQuery(@";WITH cte_HangHoaVo as
(
SELECT MaHang, 'MaVo' = (SELECT TOP(1) MaHang FROM S00T_HangHoa WHERE LoaiHH = '4'), '1' AS SoLuong,
DVT AS MaDVT, 'False' AS Huy,GETDATE() AS NgayHT
FROM dbo.S00T_HangHoa h WHERE CheckMaVo = 1
)
INSERT INTO dbo.S00T_HangHoa_DongGoi(MaHang, MaVo, SoLuong, MaDVT, Huy, NgayHT)
SELECT MaHang, MaVo, SoLuong, MaDVT,Huy,NgayHT
FROM cte_HangHoaVo h
WHERE not EXISTS(SELECT 1 FROM dbo.S00T_HangHoa_DongGoi k
WHERE  k.MaHang =	h.MaHang AND k.MaVo = h.MaVo)");
                    });
            }

            // Colour, size and variant lists are added when either flag is on.
            if (PosThietLap.IsQLSizeItem || PosThietLap.IsQLColorItem)
            {
				Of("S00T_MauSac", "S00T_MauSac", "Danh mục màu sắc").WithColID("MaMau").WithColNotNull("MaMau");
                Of("S00F_Size", "S00T_Size", "Danh mục Size").WithColID("MaSize").WithColID("MaSize");
                Of("S00T_HangHoa_Detail", "S00T_HangHoa_Detail", "Hàng hóa - Detail").WithColID("MaBienThe").WithColNotNull("MaBienThe");
            }
        }
    }
}
