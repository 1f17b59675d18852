/*
 * Registers this module's listings, forms and reports in one Load chain using five placement
 * calls: BangKeTop, TopItem, BottomItem, BangKeBottom and RightItem. Enabled requires a POS build
 * and ThamSoHeThong.IsQLVanChuyen. There is no GetHideItem override, so whatever ModuleItem
 * returns applies unchanged.
 */
using TalriRo;
using PrineVo.Menus;
using EvteRo.VanChuyen;

namespace EvteRo.Modules
{
    class ModuleVanTai : ModuleItem
    {
        public override bool Enabled
        {
            get
            {
                // Both conditions must hold: IsPos false disables the module even when
                // IsQLVanChuyen is true.
                return AppTypes.IsPos && PrineVo.ThamSoHeThong.IsQLVanChuyen;
            }
        }

        internal ModuleVanTai() : base(PrineVo.ModuleType.lblCN11VanTai)
        {
        }

        public override void Load()
        {
            #region BKInTop
            // Three BangKeTop listings come first, and the four LG_ forms use the Pos_VanChuyen
            // qualifier. The BcLGRP_ report loaders are split between BottomItem, which takes
            // three of them, and RightItem, which takes the remaining thirteen.
            this
            .BangKeTop(typeof(BkTuyenGhLoader))
            .BangKeTop(typeof(BkDinhMucDauXeLoader))
            .BangKeTop(typeof(BkDmBangGiaVcLoader))

            .TopItem(typeof(Pos_VanChuyen.LG_DonHangVC))
            .TopItem(typeof(Pos_VanChuyen.LG_LenhDieuXe))
            .TopItem(typeof(Pos_VanChuyen.LG_PhieuSuaChua))
            .TopItem(typeof(Pos_VanChuyen.LG_QuyetToanVC))
            .TopItem(typeof(DmChungLGLoader))

            .BottomItem(typeof(BcLGRP_TinhTrangDauXeLoader))

            .BangKeBottom(typeof(BkDonHangVcLoader))
            .BangKeBottom(typeof(BkLenDieuXeLoader))
            .BangKeBottom(typeof(BkQuyetToanVcLoader))
            .BangKeBottom(typeof(BkPhieuSuaChuaVcLoader))
            .BangKeBottom(typeof(BkKhauHaoDauXeLoader))
            .BangKeBottom(typeof(BkLuongVcLoader))

            .BottomItem(typeof(BcLGRP_BKCTChiPhiLoader))
            .BottomItem(typeof(BcLGRP_BKVCXeNgoaiLoader))

            .RightItem(typeof(BcLGRP_CPTheoXeLoader))
            .RightItem(typeof(BcLGRP_CPTheoLDXLoader))
            .RightItem(typeof(BcLGRP_CPTheoMaPhiLoader))
            .RightItem(typeof(BcLGRP_SDNhienLieuTheoLDXLoader))
            .RightItem(typeof(BcLGRP_DoanhThuChiPhi_TheoXeLoader))
            .RightItem(typeof(BcLGRP_DoanhThuChiPhi_TheoTaiXeLoader))
            .RightItem(typeof(BcLGRP_DoanhThuChiPhi_TheoLenhDXLoader))
            .RightItem(typeof(BcLGRP_CongNo_TongHopLoader))
            .RightItem(typeof(BcLGRP_CongNo_ChiTietLoader))
            .RightItem(typeof(BcLGRP_TinhHinhDonHangLoader))
            .RightItem(typeof(BcLGRP_ThongKeGiayToHHLoader))

            .RightItem(typeof(BcLGRP_PhanTichTheoXeLoader))
            .RightItem(typeof(BcLGRP_KhauHaoDauXeLoader));
            #endregion
        }
    }
}
