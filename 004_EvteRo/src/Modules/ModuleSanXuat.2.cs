/*
 * Sets up the ModuleType.SanXuat menu, enabled only when AppTypes.IsPos and
 * ThamSoHeThong.IsQLSanXuat are both true. Load opens the chain with a BangKeTop call instead of
 * TopItem, which shows that any slot method can start it. There is no GetHideItem override here,
 * so ModuleItem supplies the hidden keys.
 */
using TalriRo;
using PrineVo;
using PrineVo.Menus;
using EvteRo.BanHang;
using EvteRo.PosSanXuat;
using static PrineVo.Lists;

namespace EvteRo.Modules
{
   internal class ModuleSanXuat : ModuleItem
   {
      internal ModuleSanXuat() : base(ModuleType.SanXuat) { }
      public override bool Enabled => AppTypes.IsPos && ThamSoHeThong.IsQLSanXuat;
      public override void Load()
      {
         BangKeTop(typeof(BkTinhMrpLoader))
            .TopItem(typeof(S06F_DinhMuc))
            .TopItem(typeof(S06F_QuyTrinhSX))
            .TopItem(typeof(S06F_DeNghiSX))
            .TopItem(typeof(S06F_LenhLapRapTD))
            .TopItem(typeof(DmCongDoanSXLoader))
            .TopItem(typeof(DmXuongSXLoader))
            .TopItem(typeof(DmChuyenSXLoader))
            .TopItem(typeof(DmTPCongDoanCuoiLoader))
            .TopItem(typeof(S06F_LenhSanXuat))
            .BangKeBottom(typeof(BkLenhSxLoader))
            .BangKeBottom(typeof(BkDeNghiSxLoader))
            .BangKeBottom(typeof(BkDinhMucSXLoader))
            .BangKeBottom(typeof(BkQuyTrinhSxLoader))
            .BangKeBottom(typeof(BkLenhLapRapTdLoader))
            .RightItem(typeof(BcChiTietLSXLoader));

      }

   }
}
