/*
 * Defines the management-report module for ModuleType.lblCN8QuanTri. Load fills only bottom-side
 * groups with report loaders and two TalriRo forms, then gives them a bottom title. There is no
 * GetHideItem override, so no setting here hides any of these entries.
 */
using TalriRo;
using PrineVo;
using PrineVo.Menus;
using EvteRo.BaoCao;
using EvteRo.CongNo;
using EvteRo.DanhMuc;
using EvteRo.MuaHang;
using EvteRo.PosBanHang;
using EvteRo.PosKho;
using EvteRo.PosThuChi;

namespace EvteRo.Modules
{
    class ModuleBaoCao : ModuleItem
    {
        internal ModuleBaoCao()
            : base(ModuleType.lblCN8QuanTri)
        {
        }
        public override void Load()
        {
            // WithBottomTitle comes last in the chain, after every bottom item has been added.
            this.BottomItem<BcTHChiPhiCuaDNTTLoader>()
                .BottomItem<BcChiPhiTheoBpLoader>()
                .BottomItem<RP10_PhanTichChiPhiPhanBoHoaDon>()
                .BangKeBottom<BcKHKDLoader>()
                .BangKeBottom<BcPhanTichDoiTuongLoader>()
                .BottomItem<BcChungTuTheoMaPhiLoader>()
                .BottomItem<BcDongTienLoader>()
                .BottomItem<BcSinNhatLoader>()
                .BottomItem<BcNhapHangTheoThangLoader>()
                .BottomItem<BcTonTheoThangLoader>()
                .BottomItem<BcDonHangBanTheoThangLoader>()
                .BottomItem<BcKeHoachMuaHangLoader>()
                .BottomItem<TalriRo.FrmBCTongHop>()
                .BottomItem<TalriRo.FrmBCDSTH>()
                .WithBottomTitle("Báo cáo quản trị", false);
        }
    }
}
