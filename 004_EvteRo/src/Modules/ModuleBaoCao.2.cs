/*
 * Fills the management-reports module. Load chains BottomItem and BangKeBottom registrations for
 * cost, cash-flow, stock, purchase-plan and summary reports, then sets the bottom section title to
 * "Báo cáo quản trị". No setting affects which entries are registered.
 */
using TalriRo;
using EvteRo.BaoCao;
using EvteRo.Pos_BaoCao;
using EvteRo.PosBanHang;
using EvteRo.PosKho;
using EvteRo.PosMuaHang;
using EvteRo.MuaHang;
using EvteRo.PosThuChi;
using PrineVo.Menus;

namespace EvteRo.Modules
{
    class ModuleBaoCao : ModuleItem
    {
        internal ModuleBaoCao() : base(ModuleType.BaoCao) { }

        public override void Load()
        {
            // WithBottomTitle comes last in the chain. Two BangKeBottom entries sit among the
            // BottomItem calls, so the entries are not grouped strictly by call type.
            BottomItem(typeof(S10F_BC_THChiPhiCuaDNTT))
                .BottomItem(typeof(BcChiPhiTheoBpLoader))
                .BottomItem(typeof(RP10_PhanTichChiPhiPhanBoHoaDon)) // báo cáo phân bổ chị phí cho hóa đơn ...
                .BangKeBottom(typeof(BcKHKDLoader))
                .BangKeBottom(typeof(BcPhanTichDoiTuongLoader))
                .BottomItem(typeof(BcChungTuTheoMaPhiLoader))
                .BottomItem(typeof(BcDongTienLoader))
                .BottomItem(typeof(BcSinNhatLoader))
                .BottomItem(typeof(BcNhapHangTheoThangLoader))
                .BottomItem(typeof(BcTonTheoThangLoader))
                .BottomItem(typeof(BcDonHangBanTheoThangLoader))
                .BottomItem(typeof(BcKeHoachMuaHangLoader)) /*lblS211_BCKHOACHMUAHANG*/
                .BottomItem(typeof(FrmBCTongHop)) /*lblS222_BCTongHop*/
                .BottomItem(typeof(FrmBCDSTH)) /*lblS223_BCDSTongHop*/
                .WithBottomTitle(@"Báo cáo quản trị");
        }

    }
}
