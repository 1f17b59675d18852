/*
 * Defines the debt module for ModuleType.lblCN9CongNo. Load puts one overview form with its own
 * top title first, then receivable reports in the bottom group and payable reports in the right
 * group, and titles both sides. GetHideItem removes entries tied to contract processing, debt
 * ageing, debt by sales order and project management whenever the matching setting is off.
 */
using TalriRo;
using PrineVo;
using PrineVo.Menus;
using EvteRo.BaoCao;
using EvteRo.CongNo;
using EvteRo.CongNo.CongNoTongQuan;
using EvteRo.DanhMuc;
using EvteRo.MuaHang;
using EvteRo.PosBanHang;
using EvteRo.PosKho;
using System.Collections.Generic;

namespace EvteRo.Modules
{
    class ModuleCongNo : ModuleItem
    {
        internal ModuleCongNo()
            : base(ModuleType.lblCN9CongNo)
        {
        }
        public override void Load()
        {
            // WithTopTitle directly follows the only top item. WithBottomTitle and WithRightTitle
            // close the chain once both lists are complete.
            this.TopItem<S10F_TongQuanCongNo>().WithTopTitle("Tổng quan")
                .BottomItem<DmDkCongNoLoader>()
                .BottomItem<BcCongNoPhaiThuKhLoader>()
                .BottomItem<BcCongNoThuTheoTyLeNoLoader>()
                .BottomItem<BcCongNoXauLoader>()
                .BottomItem<BcCongNoPhaiThuChiTietLoader>()
                .BottomItem<BcCongNoPhaiThuNhomKhLoader>()
                .BottomItem<BcCongNoPhaiThuTheoChungTuLoader>()
                .BottomItem<BcCongNoPhaiThuChiTietHHLoader>()
                .BottomItem<BcTuoiNoKhLoader>()
                .BottomItem<BcTuoiNoHoaDonBanLoader>()
                .BottomItem<BcCongNoPhaiThuDenHanLoader>()
                .BottomItem<BcPhaiThuChiTietHoaDonBanLoader>()
                .BottomItem<BcCongNoPhaiThuChoDALoader>()
                .BottomItem<BcCongNoPhaiThuCTDALoader>()
                .BottomItem<BcCongNoPhaiThuTheoChungTuHDLoader>()
                .BottomItem<BcTHHopDongDaTTLoader>()
                .BangKeBottom<BkBuTruCongNoLoader>()
                .RightItem<BcCongNoPhaiTraNccLoader>()
                .RightItem<BcCongNoPhaiTraChiTietLoader>()
                .RightItem<BcPhaiTraChungTuLoader>()
                .RightItem<BcCongNoPhaiTraChiTietHHLoader>()
                .RightItem<BcTuoiNoNccLoader>()
                .RightItem<BcTuoiNoHoaDonMuaLoader>()
                .RightItem<BcPhaiTraDenHanLoader>()
                .RightItem<BcCongNoPhaiTraCongTrinhLoader>()
                .RightItem<BcCongNoTongHopChiTietHHLoader>()
                .WithBottomTitle("Công nợ phải thu", true)
                .WithRightTitle("Công nợ phải trả");

        }
        /// <summary>
        /// Returns a new list built from flags only. It is empty when all four settings are on.
        /// </summary>
        public override List<string> GetHideItem()
        {
            List<string> lst = Lists.New();
            // This check reads ThamSoHeThong rather than PosThietLap, unlike the other checks in
            // this method.
            if (!ThamSoHeThong.IsQLGiaCong)
                Lists.Adds(lst, "lbl3_CongNoPhaiThuPQT", "lbl3_S10F_BC_THHopDongDaTT");
            // The ageing switch covers both sides: two receivable ageing keys, two payable ageing
            // keys, and the bad-debt and debt-ratio reports.
            if (!PosThietLap.QLTuoiNo)
                Lists.Adds(lst, "lblS225_BCTuoiNoTheoKH", "lblS225_RPTuoiNoTheoHDB",
                    "lblS323_BCTuoiNoTheoHDM", "lblS322_BCTuoiNoTheoNCC",
                    "S10F_BC_CongNoXau", "S10F_BC_CongNoPhaiThu_TyLeNo");
            if (!PosThietLap.QLCongNoTheoDHB)
                Lists.Adds(lst, "lblS226_CongNoPhaiThuChiTietHH_DHB");
            // "lbl3_S10F_BC_THHopDongDaTT" is also added when IsQLGiaCong is off, so that report
            // is hidden if either setting is off.
            if (!PosThietLap.IsQLDuAn)
                Lists.Adds(lst, "S10F_BCCN_PhaiTra_CongTrinh", "lbl3_S10F_BC_THHopDongDaTT", "lbl3_CongNoPhaiThuCTDA", "lbl3_CongNoPhaiThuTHDA");
            return lst;
        }
    }
}
