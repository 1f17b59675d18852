/*
 * Debt module. Load puts the receivables reports and the debt registration loader in the bottom
 * section, one offset listing through BangKeBottom, and the payables reports in the right section,
 * then titles both sections. GetHideItem builds the keys to hide from four flags:
 * ThamSoHeThong.IsQLGiaCong, PosThietLap.QLTuoiNo, PosThietLap.QLCongNoTheoDHB and
 * PosThietLap.IsQLDuAn. Each flag adds its keys only when it is false.
 */
using TalriRo;
using EvteRo;
using EvteRo.CongNo;
using EvteRo.MuaHang;
using EvteRo.Pos_BaoCao;
using EvteRo.PosBanHang;
using System.Collections.Generic;
using PrineVo;
using PrineVo.Menus;

namespace EvteRo.Modules
{
    internal class ModuleCongNo : ModuleItem
    {
        internal ModuleCongNo() : base(ModuleType.CongNo) { }
        public override void Load()
        {
            // The bottom chain is titled Công nợ phải thu and the right chain Công nợ phải trả.
            // The bottom title call also passes true, while the right title call passes no extra
            // argument.
            BottomItem(typeof(DmDkCongNoLoader)) // lblS245_DkCongNoKH
                .BottomItem(typeof(BcCongNoPhaiThuKhLoader)) // lblS213_BCCongNoPhaiThuKhacHang
                .BottomItem(typeof(BcCongNoThuTheoTyLeNoLoader)) // lblS244_BCCongNoThuTheoTyLeNo
                .BottomItem(typeof(BcCongNoXauLoader)) // lblS247_BCCongNoXau
                .BottomItem(typeof(BcCongNoPhaiThuChiTietLoader)) // 8 lblS240_BCCongNoPhaiThuChiTietKH
                .BottomItem(typeof(BcCongNoPhaiThuNhomKhLoader)) // lblS217_BCCongNoPhaiThuTheoNhomKH
                .BottomItem(typeof(BcCongNoPhaiThuTheoChungTuLoader)) // lblS199_BCCongNoThuTheoNganh
                .BottomItem(typeof(BcCongNoPhaiThuChiTietHHLoader)) // lblS226_CongNoPhaiThuChiTietHH
                .BottomItem(typeof(BcTuoiNoKhLoader)) // lblS225_BCTuoiNoTheoKH
                .BottomItem(typeof(BcTuoiNoHoaDonBanLoader)) /*lblS202_BCTuoiNoTheoHDBan*/
                .BottomItem(typeof(BcCongNoPhaiThuDenHanLoader))  /*lblS246_BCCongNoPhaiThuDenHan*/
                .BottomItem(typeof(BcPhaiThuChiTietHoaDonBanLoader)) /*lblS200_BCCNPhaiThuChiTietHD*/
                .BottomItem(typeof(BcCongNoPhaiThuChoDALoader)) /*BcCongNoPhaiThuChoDA*/
                .BottomItem(typeof(BcCongNoPhaiThuCTDALoader)) /* BcCongNoPhaiThuCTDA*/
                .BottomItem(typeof(BcCongNoPhaiThuTheoChungTuHDLoader)) /* BcCongNoPhaiThuCTDA*/
                .BottomItem(typeof(S10F_BC_THHopDongDaTT)) /* S10F_BC_THHopDongDaTT*/
                .BangKeBottom(typeof(BkBuTruCongNoLoader)) // lblS238_BkBuTruCongNo
                .RightItem(typeof(BcCongNoPhaiTraNccLoader)) // lblS216_BCCongNoPhaiTraKhKhac
                .RightItem(typeof(BcCongNoPhaiTraChiTietLoader)) // lblS233_BCCongNoPhaiTraChiTietNCC
                .RightItem(typeof(BcPhaiTraChungTuLoader)) // 14 lblS232_RPCongNoPhaiTraTongHop
                .RightItem(typeof(BcCongNoPhaiTraChiTietHHLoader)) // lblS235_CongNoPhaiTraChiTietHH
                .RightItem(typeof(BcTuoiNoNccLoader)) // lblS324_BcTuoiNoNCC
                .RightItem(typeof(BcTuoiNoHoaDonMuaLoader)) // lblS325_BcTuoiNoHD
                .RightItem(typeof(BcPhaiTraDenHanLoader)) //lblS231_BCCongNoPhaiTraDenHan
                .RightItem(typeof(BcCongNoPhaiTraCongTrinhLoader)) //12 lblS243_RPCongNoPhaiTraTongHopCongTrinh
                .RightItem(typeof(BcCongNoTongHopChiTietHHLoader)) //14 lblS234_BcCongNoTongHopChiTietHH
                .WithBottomTitle(@"Công nợ phải thu", true)
                .WithRightTitle("Công nợ phải trả");
        }

        /// <summary>
        /// Starts from an empty list, so with all four flags on it is returned empty.
        /// </summary>
        public override List<string> GetHideItem()
        {
            var @default = Lists.New();
            if (!ThamSoHeThong.IsQLGiaCong)
            {
                Lists.Adds(@default, "lbl3_CongNoPhaiThuPQT",
                    "lbl3_S10F_BC_THHopDongDaTT");
            }
            // With QLTuoiNo off, six aging and bad-debt entries are hidden, and their keys mix lbl
            // labels with S10F form names.
            if (!PosThietLap.QLTuoiNo)
            {
                Lists.Adds(@default, "lblS225_BCTuoiNoTheoKH",
                    "lblS225_RPTuoiNoTheoHDB",
                    "lblS323_BCTuoiNoTheoHDM",
                    "lblS322_BCTuoiNoTheoNCC",
                    "S10F_BC_CongNoXau",
                    "S10F_BC_CongNoPhaiThu_TyLeNo");
            }
            if (!PosThietLap.QLCongNoTheoDHB)
            {
                Lists.Adds(@default,
                       "lblS226_CongNoPhaiThuChiTietHH_DHB");
            }
            // IsQLDuAn off adds lbl3_S10F_BC_THHopDongDaTT again, a key already added when
            // IsQLGiaCong is off. Nothing in this method removes duplicates, so with both flags
            // off the key is listed twice.
            if (!PosThietLap.IsQLDuAn)
            {
                Lists.Adds(@default,
                    "S10F_BCCN_PhaiTra_CongTrinh",
                    "lbl3_S10F_BC_THHopDongDaTT",
                    "lbl3_CongNoPhaiThuCTDA",
                    "lbl3_CongNoPhaiThuTHDA"
                );
            }
            return @default;
        }


    }
}
