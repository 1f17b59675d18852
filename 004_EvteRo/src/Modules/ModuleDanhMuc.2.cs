/*
 * Sets up the menu for the ModuleType.DanhMuc module as a ModuleItem subclass. Load passes form
 * and loader types to one fluent chain. Each call names a slot (top, bottom, right, or the BangKe
 * top and bottom slots) and returns an object that accepts the next call. The chain ends by
 * setting titles for the right and bottom slots. GetHideItem separately builds a list of string
 * keys from flags read from PosThietLap, PrineVo.CurrentUser and PrineVo.ThamSoHeThong.
 */
using PrineVo.Menus;
using EvteRo.DanhMuc;
using EvteRo.Pos_DanhMuc;
using System.Collections.Generic;
using static PrineVo.Lists;

namespace EvteRo.Modules
{
   internal class ModuleDanhMuc : ModuleItem
   {
      internal ModuleDanhMuc() : base(PrineVo.ModuleType.DanhMuc) { }

      public override void Load()
      {
         // Slot calls can be interleaved rather than grouped by slot: the BkLoaiTienTeLoader
         // BangKeBottom call sits among RightItem calls. The two title calls come last, after
         // every item has been registered.
         TopItem(typeof(S00F_HangHoa))

             .TopItem(typeof(FormKhachHangLoader))
             .TopItem(typeof(FormNccLoader))
             .TopItem(typeof(S00F_NhanVien))
             .TopItem(typeof(DmKhoLoader))
             .TopItem(typeof(DmPhiLoader))
             .TopItem(typeof(DmChungARLoader))
             .TopItem(typeof(DmChungIVLoader))
             .TopItem(typeof(DmLoaiXeLoader))
             .TopItem(typeof(DmHangXeLoader))
             .BangKeBottom(typeof(BkHangHoaLoader))
             .BangKeBottom(typeof(BkKhachHangLoader))
             .BangKeBottom(typeof(BkNccLoader))
             .BangKeBottom(typeof(BkNhanVienLoader))
             .BottomItem(typeof(DmNhomHangLoader))
             .BottomItem(typeof(DmNhomKhLoader))
             .BottomItem(typeof(DmBoPhanLoader))
             .RightItem(typeof(DmDVTLoader))
             .RightItem(typeof(DmPalletLoader))
             .RightItem(typeof(AllDmChungLoader))
             .RightItem(typeof(S00F_ViTriKho))
             .RightItem(typeof(DmThueSuatLoader))
             .RightItem(typeof(DmNganHangLoader))
             .RightItem(typeof(DmLoaiGcLoader))
             .RightItem(typeof(S00F_DieuKhoanTT))
             .RightItem(typeof(DmNghiepVuLoader))
             .RightItem(typeof(S02F_TaoBarCode))
             .RightItem(typeof(SYSF_ApprovalPolicies))
             .RightItem(typeof(DmCongTrinhLoader))
             .BangKeBottom(typeof(BkLoaiTienTeLoader))
             .RightItem(typeof(DmTyGiaLoader))
             .RightItem(typeof(DmMoHinhTonKhoAnToanLoader))
             .RightItem(typeof(DmHopDongLoader))
             .RightItem(typeof(DmKhaiBaoDuyetLoader))
             // Bang ke khac
             .BangKeBottom(typeof(BkApprovalPoliciesLoader))

             .WithRightTitle("Danh mục khác")
             .WithBottomTitle("Bảng kê", false);
      }

      public override List<string> GetHideItem()
      {
         // Two keys are added on every call whatever the settings: lblS009_TyGia here and
         // lbl_ApprovalRules at the end. Each check in between adds keys only when its flag is
         // false.
         var list = New();
         list.Add("lblS009_TyGia");

         if (!PosThietLap.QLViTriKho) list.Adds("lblS009_DMViTriKho");
         if (!PosThietLap.DMInBarCode) list.Adds("lblS011_2InBarCode", "lblS011_2InBarCode");
         if (!PosThietLap.YTPTBanHang) list.Adds("lblS009_DMSaleChung");
         if (!PosThietLap.QuanLySuaChua) list.Adds("S00F_DMLoaiXe", "S00F_DMHangXe");
         if (!PosThietLap.IsQLDuAn) list.Adds("S00F_DMCongTrinh");
         if (!PosThietLap.QLDaTienTe) list.Adds("lblS00T_LoaiTienTe");
         // This is the only check that depends on the signed-in user, so two users with identical
         // settings can get different lists.
         if (!PrineVo.CurrentUser.IsSuper) list.Adds("lblS00F_NghiepVu");
         if (!PrineVo.ThamSoHeThong.QLXetDuyet) list.Adds("lblsys_ApproverGroups", "lblsys_Approvers", "lblsys_ApprovalPolicies");
         list.Adds("lbl_ApprovalRules");

         return list;
      }
   }
}
