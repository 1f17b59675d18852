/*
 * Registers the module's account lists, listings and BcMuaHangTheoThangLoader, which ModuleMuaHang
 * also registers. Enabled requires both a POS build and ThamSoHeThong.QLTaiChinh.
 */
using TalriRo;
using PrineVo.Menus;
using EvteRo.MuaHang;
using EvteRo.TaiChinh;

namespace EvteRo.Modules
{
    class ModuleTaiChinh : ModuleItem
    {
        public override bool Enabled
        {
            get
            {
                // Both conditions must hold, so IsPos false disables the module even when
                // QLTaiChinh is set.
                return AppTypes.IsPos && PrineVo.ThamSoHeThong.QLTaiChinh;
            }
        }

        internal ModuleTaiChinh() : base(PrineVo.ModuleType.lblCN13TaiChinh)
        {
        }

        public override void Load()
        {
            this
                .TopItem(typeof(DmTaiKhoanLoader))
                .TopItem(typeof(DmChungGLLoader))

                .BangKeBottom(typeof(BkTaiKhoanLoader))
                .BangKeBottom(typeof(BkKyTaiChinhLoader))

                .RightItem(typeof(BcMuaHangTheoThangLoader))
            ;
        }
    }
}
