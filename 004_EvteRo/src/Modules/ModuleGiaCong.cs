/*
 * Registers a module that is enabled only when both AppTypes.IsPos and ThamSoHeThong.IsQLGiaCong
 * are true. Its Load method chains form types onto the top list and listing loader types onto the
 * bottom list.
 */
using TalriRo;
using EvteRo.Modules;
using PrineVo;
using PrineVo.Menus;
using EvteRo.Pos_GiaCong;
using EvteRo.PosGiaCong;

namespace EvteRo.Modules
{
    class ModuleGiaCong : ModuleItem
    {
        /// <summary>
        /// Passes ModuleType.lblCN10GiaCong to the base constructor. The constructor is internal,
        /// so only code in this assembly can create the module.
        /// </summary>
        internal ModuleGiaCong() : base(ModuleType.lblCN10GiaCong) { }

        public override bool Enabled
        {
            get
            {
                // Both flags must hold; if either one is false, the module reports itself
                // disabled.
                return AppTypes.IsPos && ThamSoHeThong.IsQLGiaCong;
            }
        }

        public override void Load()
        {
            // Each call returns the object that the next call is made on, so the types are passed
            // in the written order: nine TopItem calls, then fifteen BangKeBottom calls.
            TopItem(typeof(S08F_LenhGiaCong))
                .TopItem(typeof(S09F_PhieuBaoGia))
                .TopItem(typeof(S09F_PhieuHopDong))
                .TopItem(typeof(S08F_PNKCongTrinh))
                .TopItem(typeof(S08F_PXKTuLGC))
                .TopItem(typeof(S08F_PhieuQuyetToan))
                .TopItem(typeof(S08F_PhieuQuyetToanLe))
                .TopItem(typeof(FormPhieuCKhoGiaCongLoader))
               .TopItem(typeof(S08F_DMCongTrinh))
            .BangKeBottom(typeof(BkLenhGcLoader))
            .BangKeBottom(typeof(BkBaoGiaLoader))
            .BangKeBottom(typeof(BkHopDongLoader))
            .BangKeBottom(typeof(BkPnkCongTrinhLoader))
            .BangKeBottom(typeof(BkPXKCongTrinhLoader))
            .BangKeBottom(typeof(BkPqtLoader))
            .BangKeBottom(typeof(BkPqtLeLoader))
            .BangKeBottom(typeof(BkCKhoGiaCongLoader))
            .BangKeBottom(typeof(BkHopDongCtLoader))
            .BangKeBottom(typeof(BkLenhGcCtLoader))
            .BangKeBottom(typeof(BkBaoGiaCtLoader))
            .BangKeBottom(typeof(BkPqtCtLoader))
            .BangKeBottom(typeof(BkPnkCongTrinhCtLoader))
            .BangKeBottom(typeof(BkPXKCongTrinhCtLoader))
            .BangKeBottom(typeof(BkPqtLeCtLoader));
        }

    }
}
