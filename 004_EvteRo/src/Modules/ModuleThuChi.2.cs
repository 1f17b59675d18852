/*
 * Sets up the ModuleType.ThuChi menu as a ModuleItem subclass with no Enabled or GetHideItem
 * override, so both come from the base class. Load registers eight top types, then BangKe bottom
 * and bottom items, then seven right report types.
 */
using PrineVo.Menus;
using EvteRo.Pos_BaoCao;
using EvteRo.Pos_ThuChi;
using EvteRo.PosThuChi;

namespace EvteRo.Modules
{
   internal class ModuleThuChi : ModuleItem
   {

      internal ModuleThuChi() : base(PrineVo.ModuleType.ThuChi) { }
      public override void Load()
      {
         // The BkChiPhiTraTruocLoader BangKeBottom call comes after the BottomItem calls, so slot
         // calls here are not grouped. The chain's closing semicolon stands on its own line after
         // the last RightItem.
         TopItem(typeof(PhieuThuTienLoader))
            .TopItem(typeof(S05F_TamUng))
            .TopItem(typeof(PhieuThuTien_TCNLoader))
            .TopItem(typeof(PhieuThuTien_TTHLoader))
            .TopItem(typeof(PhieuChiTien_CTKLoader))
            .TopItem(typeof(PhieuChiTien_CTHLoader))
            .TopItem(typeof(PhieuChiTien_CCNLoader))
            .TopItem(typeof(S05F_QuanLyNganQuy))
             .BangKeBottom(typeof(BkThuTienLoader))
            .BangKeBottom(typeof(BkChiTienLoader))
            .BangKeBottom(typeof(BkNganQuyLoader))
            .BangKeBottom(typeof(BkCTuTienLoader))
            .BottomItem(typeof(DmDkTienLoader))
            .BottomItem(typeof(S05F_KhauHaoTaiSan))
            .BangKeBottom(typeof(BkChiPhiTraTruocLoader))
            .RightItem(typeof(BcSoQuyTienMatLoader))
            .RightItem(typeof(BcSoQuyNganHangLoader))
            .RightItem(typeof(BcChiPhiCuaDNLoader))
            .RightItem(typeof(BcChiTietChiPhiCuaDNLoader))
            .RightItem(typeof(BcDongTienLoader))
            .RightItem(typeof(BcTongQuyLoader))
            .RightItem(typeof(S10F_BC_THChiPhiCuaDNTT))
            ;
      }
   }
}
