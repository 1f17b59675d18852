/*
 * Sets up the menu for the ModuleType.Kho module as a ModuleItem subclass. Load passes form,
 * loader and report types to one fluent chain of slot calls. It fills the top and BangKe top slots
 * first, then BangKe bottom and bottom, and finally the right slot. GetHideItem returns string
 * keys gathered from independent PosThietLap flag checks. Every addition there is conditional, so
 * with all checked settings enabled the list stays exactly as New() returns it. There is no
 * Enabled override here, so ModuleItem decides whether the module is enabled.
 */
using PrineVo.Menus;
using EvteRo.Pos_BaoCao;
using EvteRo.Pos_Kho;
using EvteRo.PosKho;
using System.Collections.Generic;
using static PrineVo.Lists;

namespace EvteRo.Modules
{
   internal class ModuleKho : ModuleItem
   {
      internal ModuleKho() : base(PrineVo.ModuleType.Kho) { }
      public override void Load()
      {
         TopItem(typeof(S01F_PhieuDeNghiNK))
            .TopItem(typeof(S01F_PhieuDeNghiXK))
            .TopItem(typeof(PhieuNhapKhoLoader))
            .TopItem(typeof(S01F_PhieuXuatKho))
            .TopItem(typeof(S01F_PhieuKiemKe))
            .TopItem(typeof(S01F_PhieuChuyenKho))
            .TopItem(typeof(PhieuCKhoCMaLoader))
            .TopItem(typeof(TinhGiaVon))
            .TopItem(typeof(NhapKhoTPLoader))
            .TopItem(typeof(S06F_KBDinhLuong))
            .TopItem(typeof(S01F_SoDo_VTKho))
            .TopItem(typeof(S01F_SoDo_Kho))
            .TopItem(typeof(DmDkTonKhoLoader))

            .BangKeTop(typeof(BkTinhDinhLuongLoader))
            .BangKeTop(typeof(BkDeNghiNkLoader))
            .BangKeTop(typeof(BkDeNghiXkLoader))
            .BangKeBottom(typeof(BkPhieuNhapKhoLoader))
            .BangKeBottom(typeof(BkPhieuNkThanhPhamLoader))
            .BangKeBottom(typeof(BkPhieuXkLoader))
            .BangKeBottom(typeof(BkPhieuCkLoader))
            .BangKeBottom(typeof(BkPhieuCkCmLoader))
            .BangKeBottom(typeof(BkPhieuNhapKhoCtLoader))
            .BangKeBottom(typeof(BkPhieuNkThanhPhamCtLoader))
            .BangKeBottom(typeof(BkPhieuXkCtLoader))
            .BangKeBottom(typeof(BkPhieuCkCtLoader))
            .BottomItem(typeof(S01F_BK_KiemKe))

            .RightItem(typeof(BcNhapXuatTonLoader))
            .RightItem(typeof(BcTonKhoLoader))
            .RightItem(typeof(BcTheKhoLoader))
            .RightItem(typeof(S07R_TongHopNhapXuat))
            .RightItem(typeof(BcTonPivotLoader))
            .RightItem(typeof(BcTonDuKienLoader))
            .RightItem(typeof(BcThoiGianTonLoader))
            .RightItem(typeof(BcTonKhoDaChieuLoader))
            .RightItem(typeof(BcTheKhoNhieuDvtLoader))
            .RightItem(typeof(BcNxtNhomHangLoader))
            .RightItem(typeof(BcTonLotDateLoader))
            .RightItem(typeof(BcChiTietNhapLotDateLoader))
            .RightItem(typeof(BcChiTietXuatLotDateLoader))
            .RightItem(typeof(S10F_BC_NTP_XNVL))
            .RightItem(typeof(BcTonNhieuDvtLoader))
            .RightItem(typeof(BcTonViTriKhoLoader))
            .RightItem(typeof(BcTonKhoCwLoader))
            .RightItem(typeof(BcTonMinMaxLoader))
            .RightItem(typeof(BcTonKhaDungLoader));
      }

      public override List<string> GetHideItem()
      {
         // Each if below is tested on its own, so several flags being off adds all of their keys
         // together. For example, with IsQLLotDate and QLViTriKho both false, 3 + 2 = 5 keys are
         // added.
         var lst = New();

         // Phiếu kho
         if (!PosThietLap.IV_DeNghiNX) lst.Adds("lbl01BK_DeNghiNK", "lbl01BK_DeNghiXK", "lblS01_DeNghiXK", "lblS01_DeNghiNK");
         if (!PosThietLap.IsQLLotDate) lst.Adds("lblS413_BCTonKhoTheoLotDate", "lblS421_BCNHTheoLotDate", "lblS422_BCXHTheoLotDate");
         // Not every key has the lbl prefix: the two added here match the S01F_SoDo_VTKho and
         // S01F_SoDo_Kho type names registered in Load.
         if (!PosThietLap.QLViTriKho) lst.Adds("S01F_SoDo_VTKho", "S01F_SoDo_Kho");
         if (!PosThietLap.IV_ChuyenKhoChuyenMa) lst.Adds("lblS4041_CKCM", "lblS4041_BKPhieuCKhoCMa");

         // IsQLSanXuat being false adds the largest group, eight keys in a single call.
         if (!PosThietLap.IsQLSanXuat)
            lst.Adds("lblS404_2KBDinhLuong", "lblS407_1BKKhaiBaoDL", "lblS401_PhieuNhapTP", "lblS404_BKPhieuNhapTP", "lblS419_BCNTP_XNVL", "lblS407_TinhXuatNVL", "lblS404_BKCTPhieuNhapTP", "lblS06_TinhDinhMuc");

         if (!PosThietLap.DMQuanLyMultiDVT) lst.Adds("lblS415_BCTonKhoMultilDVT");
         if (!PosThietLap.IsQLCatchWeight) lst.Adds("lblS416_BCTonKholDVTCW");

         return lst;
      }
   }
}
