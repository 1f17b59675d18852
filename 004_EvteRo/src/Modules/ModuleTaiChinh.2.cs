/*
 * Sets up the ModuleType.TaiChinh menu, enabled only when AppTypes.IsPos and
 * ThamSoHeThong.QLTaiChinh both hold; its right slot registers BcMuaHangTheoThangLoader, which
 * ModuleMuaHang also registers.
 */
using TalriRo;
using PrineVo;
using PrineVo.Menus;
using EvteRo.MuaHang;
using EvteRo.TaiChinh;

namespace EvteRo.Modules;

internal class ModuleTaiChinh : ModuleItem
{
   internal ModuleTaiChinh() : base(ModuleType.TaiChinh) { }
   public override bool Enabled => AppTypes.IsPos && ThamSoHeThong.QLTaiChinh;
   public override void Load()
   {
      TopItem(typeof(DmTaiKhoanLoader))
         .TopItem(typeof(DmChungGLLoader))
         .BangKeBottom(typeof(BkTaiKhoanLoader))
         .BangKeBottom(typeof(BkKyTaiChinhLoader))
         .RightItem(typeof(BcMuaHangTheoThangLoader));
   }
}
