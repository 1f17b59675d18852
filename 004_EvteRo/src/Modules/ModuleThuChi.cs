/*
 * Registers this module's forms, listings and reports in a single Load chain, with three forms
 * referenced through the Pos_ThuChi qualifier. There is no Enabled or GetHideItem override, so
 * availability and hiding come entirely from ModuleItem.
 */
using PrineVo;
using PrineVo.Menus;
using EvteRo.PosThuChi;

namespace EvteRo.Modules
{
    class ModuleThuChi : ModuleItem
    {
        internal ModuleThuChi() : base(ModuleType.lblCN4ThuChiTien)
        {
        }

        public override void Load()
        {
            // Near the end, BottomItem and BangKeBottom calls are interleaved: DmDkTienLoader and
            // S05F_KhauHaoTaiSan use BottomItem, while BkChiPhiTraTruocLoader, registered after
            // them, uses BangKeBottom.
            this
                .TopItem(typeof(PhieuThuTienLoader))
                .TopItem(typeof(Pos_ThuChi.S05F_TamUng))
                .TopItem(typeof(PhieuThuTien_TCNLoader))
                .TopItem(typeof(PhieuThuTien_TTHLoader))

                .TopItem(typeof(PhieuChiTien_CTKLoader))
                .TopItem(typeof(PhieuChiTien_CTHLoader))
                .TopItem(typeof(PhieuChiTien_CCNLoader))
                .TopItem(typeof(Pos_ThuChi.S05F_QuanLyNganQuy))

                .BangKeBottom(typeof(BkThuTienLoader))
                .BangKeBottom(typeof(BkChiTienLoader))
                .BangKeBottom(typeof(BkNganQuyLoader))
                .BangKeBottom(typeof(BkCTuTienLoader))

                .BottomItem(typeof(DmDkTienLoader))
                .BottomItem(typeof(Pos_ThuChi.S05F_KhauHaoTaiSan))
                .BangKeBottom(typeof(BkChiPhiTraTruocLoader))
                .RightItem(typeof(BcSoQuyTienMatLoader))
                .RightItem(typeof(BcSoQuyNganHangLoader))
                .RightItem(typeof(BcChiPhiCuaDNLoader))
                .RightItem(typeof(BcChiTietChiPhiCuaDNLoader))
                .RightItem(typeof(BcDongTienLoader))
                .RightItem(typeof(BcTongQuyLoader))
                .RightItem(typeof(BcTHChiPhiCuaDNTTLoader))
                ;
        }
    }
}
