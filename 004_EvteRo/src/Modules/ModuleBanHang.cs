/*
 * Defines the sales module for ModuleType.lblCN5BanHang. Load registers sales forms and loaders
 * into the top group, then bang-ke and bottom lists, then a long run of right-side reports, all in
 * one fluent chain. GetHideItem then reads PosThietLap switches and, for each switch that is off,
 * adds the keys of the entries tied to that feature. Load fixes which entries exist and
 * GetHideItem narrows what is shown, so a new entry that depends on a feature needs a key in both
 * places.
 */
using TalriRo;
using PrineVo;
using PrineVo.Menus;
using EvteRo.BanHang;
using EvteRo.BaoCao;
using EvteRo.DanhMuc;
using EvteRo.EInvoice.Forms;
using EvteRo.MuaHang;
using EvteRo.PosAll.AutoFill;
using EvteRo.PosBanHang;
using EvteRo.PosBanHang.InTem;
using EvteRo.PosKho;
using EvteRo.Pos_DanhMuc;
using System.Collections.Generic;

namespace EvteRo.Modules
{
    class ModuleBanHang : ModuleItem
    {
        /// <summary>
        /// The only state is the ModuleType passed to ModuleItem; the constructor does nothing
        /// else.
        /// </summary>
        internal ModuleBanHang()
            : base(ModuleType.lblCN5BanHang)
        {
        }

        public override void Load()
        {
            // The items are chained in the order written. BottomItem and BangKeBottom calls are
            // mixed in the chain, for example DsBangGiaLeLoader and the two top-customer and
            // top-product reports.
            this.TopItem<S04F_HoaDonBanSiAuto>()
                 .TopItem<HoaDonBanLeLoader>()
                 .TopItem<S04F_HoaDonSuaChua>()
                 .TopItem<S04F_HoaDonDichVu>()
                 .TopItem<HoaDonBanSiLoader>()
                 .TopItem<S04F_DonDatHangBan>()
                 .TopItem<S04F_PhieuTraHangKH>()
                 .TopItem<BangGiaSiLoader>()
                 .TopItem<BangGiaLeLoader>()
                 .TopItem<S00F_ImportBangGia>()
                 .TopItem<S04F_HoaDonDienTu>()
                 .TopItem<S04F_InTemNhomKinh>()
                 .TopItem<ExportGiaCongBanHangLoader>()
                 .BangKeBottom<BkHoaDonLeLoader>()
                 .BangKeBottom<BkHoaDonSiLoader>()
                 .BangKeBottom<BkHoaDonDvLoader>()
                 .BangKeBottom<BkHoaDonSuaChuaLoader>()
                 .BangKeBottom<BkDonHangBanLoader>()
                 .BangKeBottom<BkTraHangKhLoader>()
                 .BangKeBottom<BkGiaSiLoader>()
                 .BottomItem<DsBangGiaLeLoader>()
                 .BangKeBottom<BkHoaDonLeCtLoader>()
                 .BangKeBottom<BkHoaDonSiCtLoader>()
                 .BangKeBottom<BkDonHangBanCtLoader>()
                 .BangKeBottom<BkTraHangKhCtLoader>()
                 .RightItem<BcThongKeCvHDBHLoader>()
                 .RightItem<BcCTietCvHDBHLoader>()
                 .RightItem<BcLoiNhuanLoader>()
                 .BottomItem<BcTopKhachHangLoader>()
                 .BottomItem<BcTopSanPhamLoader>()
                 .RightItem<BcChiTietHangBanGiaVonLoader>()
                 .RightItem<BcChiTietHangBanKoGiaVonLoader>()
                 .RightItem<BcChiTietHangBanTheoNhomLoader>()
                 .RightItem<BcChiTietLaiLoLoader>()
                 .RightItem<BcBanHangNhomKhLoader>()
                 .RightItem<S04R_DoanhSo_Nhom>()
                 .RightItem<BcNhatKybanHangLoader>()
                 .RightItem<BcDsNvKdLoader>()
                 .RightItem<BcTinhHinhDonHangBanLoader>()
                 .RightItem<BcTongHopXuatTraKhLoader>()
                 .RightItem<BcTongHopDThuNgayLoader>()
                 .RightItem<BcChiTietDThuNgayLoader>()
                 .RightItem<BcDoanhThuNhomNgayLoader>()
                 .RightItem<BcDoanhThuNhomThangLoader>()
                 .RightItem<BcDoanhThuNhomNamLoader>()
                 .RightItem<BcTongHopDsKhLoader>()
                 .RightItem<BcChiTietBanTheoHoaDonLoader>()
                 .RightItem<BcDsNvLapLoader>()
                 .RightItem<BcHoaHongTheoNVKDLoader>()
                 .RightItem<BcNhatKyGiaoHangLoader>()
                 .RightItem<BcTongHopHoaDonLoader>()
                 .RightItem<BcHangKoBanDuocLoader>()
                 .RightItem<BcDThuTonLoader>();
        }
        /// <summary>
        /// Starts from an empty list, with no base call. A key is added only when its controlling
        /// PosThietLap flag is false, so with every flag on the result is empty.
        /// </summary>
        public override List<string> GetHideItem()
        {
            List<string> lst = Lists.New();
            if (!PosThietLap.HoaDonDichVu)
                Lists.Adds(lst, "S04F_HoaDonDichVu", "S04F_BK_HoaDonDichVu");
            if (!PosThietLap.TichHopSanTMDT)
                Lists.Adds(lst, "lblS209_OmniConfig", "lblS209_OmniOrders");
            if (!PosThietLap.BHBaoCaoHoaHongNVKD)
                lst.Add("lblS232_BCHHNVKD");
            if (!PosThietLap.QuanLySuaChua)
                Lists.Adds(lst, "lblS203_HoaDonBan", "S04F_BK_HoaDonSuaChua");
            if (!PosThietLap.QuanLyBanLe)
                Lists.Adds(lst, "lblS203_HoaDonBanLe", "lblS208_BKHoaDonLe", "lblS208_BKHoaDonLeCT", "lblS205_1BangGiaLe", "lblS209_DSBangGiaLe");
            if (!PosThietLap.IsQLDonHang)
                Lists.Adds(lst, "lblS201_DonDatHangBan", "lblS205_BKDonDatHang", "lblS205_BKDonDatHangCT", "lblS215_BCTinhHinhTHDDH");
            if (!PosThietLap.HoaDonBanHangAuto)
                lst.Add("lblS203_HoaDonBanAuto");
            if (!PosThietLap.IsQLM2)
                lst.Add(nameof(S04F_InTemNhomKinh));
            if (!PosThietLap.ExportDataCNC)
                lst.Add("S04F_ExportGiaCong");
            if (!PosThietLap.QuanLyCRM)
            {
                lst.Add("S04R_ThongKeCV_HDBH");
                lst.Add("S04R_ChiTietCV_HDBH");
            }

            return lst;
        }
    }
}
