/*
 * Builds the sales module's menu. Load registers sales voucher forms, price-list loaders, listing
 * loaders and report loaders in one chain of placement calls. GetHideItem separately returns the
 * keys of entries to hide, based on the PosThietLap flags current at each call. Load registers
 * every entry unconditionally, so hiding is decided only by GetHideItem. The returned keys are
 * plain strings that mix menu labels such as lblS203_HoaDonBanLe with form names such as
 * S04F_HoaDonDichVu.
 */
using PrineVo.Menus;
using EvteRo.BanHang;
using EvteRo.PosAll.AutoFill;
using EvteRo.Pos_BaoCao;
using EvteRo.PosBanHang;
using EvteRo.PosDanhMuc;
using System.Collections.Generic;
using TalriRo;
using PrineVo;
using PrineVo.UForms;
using EvteRo.Pos_KhachTra;
using EvteRo.DanhMuc;
using EvteRo.Crm;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_DanhMuc;

namespace EvteRo.Modules
{
    class ModuleBanHang : ModuleItem
    {
        /// <summary>
        /// Binds this module to ModuleType.BanHang through the base constructor, which is internal,
        /// so instances are created only inside this assembly.
        /// </summary>
        internal ModuleBanHang() : base(ModuleType.BanHang) { }

        public override void Load()
        {
            // Each placement call returns the object the next call is made on, so the whole menu
            // is a single expression. Voucher forms and price lists go through TopItem, listings
            // through BangKeBottom and most reports through RightItem. DsBangGiaLeLoader,
            // BcTopKhachHangLoader and BcTopSanPhamLoader are placed with BottomItem even though
            // they sit among the other calls.
            TopItem(typeof(S04F_HoaDonBanSiAuto))
                    .TopItem(typeof(S04F_HoaDonBanLe))
                    .TopItem(typeof(S04F_HoaDonSuaChua))
                    .TopItem(typeof(S04F_HoaDonDichVu))
                    .TopItem(typeof(S04F_HoaDonBanSi))
                    .TopItem(typeof(S04F_DonDatHangBan))
                    .TopItem(typeof(S04F_PhieuTraHangKH))
                    .TopItem(typeof(BangGiaSiLoader))
                    .TopItem(typeof(BangGiaLeLoader))
                    .TopItem(typeof(S00F_ImportBangGia))

                    .BangKeBottom(typeof(BkHoaDonLeLoader)) // lblS208_BKHoaDonLe
                    .BangKeBottom(typeof(BkHoaDonSiLoader)) //lblS213_BKHoaDonSi
                    .BangKeBottom(typeof(BkHoaDonDvLoader)) //lblS213_BKHoaDonDv
                    .BangKeBottom(typeof(BkHoaDonSuaChuaLoader)) //lblS213_BKHoaDonSC
                    .BangKeBottom(typeof(BkDonHangBanLoader))
                    .BangKeBottom(typeof(BkTraHangKhLoader))
                    .BangKeBottom(typeof(BkGiaSiLoader))
                    .BottomItem(typeof(DsBangGiaLeLoader)) //lblS215_DSBangGiaLe

                    .BangKeBottom(typeof(BkHoaDonLeCtLoader)) // lblS208_BKHoaDonLeCT
                    .BangKeBottom(typeof(BkHoaDonSiCtLoader)) // lblS208_BKHoaDonSiCT
                    .BangKeBottom(typeof(BkDonHangBanCtLoader))
                    .BangKeBottom(typeof(BkTraHangKhCtLoader))


                    .RightItem(typeof(BcThongKeCvHDBHLoader))
                    .RightItem(typeof(BcCTietCvHDBHLoader))
                    .RightItem(typeof(BcLoiNhuanLoader))
                    .BottomItem(typeof(BcTopKhachHangLoader))
                    .BottomItem(typeof(BcTopSanPhamLoader))
                    .RightItem(typeof(BcChiTietHangBanGiaVonLoader))
                    .RightItem(typeof(BcChiTietHangBanKoGiaVonLoader))
                    .RightItem(typeof(BcChiTietHangBanTheoNhomLoader))
                    .RightItem(typeof(BcChiTietLaiLoLoader))
                    .RightItem(typeof(BcBanHangNhomKhLoader))
                    .RightItem(typeof(S04R_DoanhSo_Nhom))
                    .RightItem(typeof(BcNhatKybanHangLoader))//lblS213_SoChiTietHangBan
                    .RightItem(typeof(BcDsNvKdLoader))
                    .RightItem(typeof(BcTinhHinhDonHangBanLoader))
                    .RightItem(typeof(BcTongHopXuatTraKhLoader))
                    .RightItem(typeof(BcTongHopDThuNgayLoader)) // dự thu, báo cáo dự thu ngày
                    .RightItem(typeof(BcChiTietDThuNgayLoader)) // dự thu, báo cáo chi Tiết dự thu ngày 
                    .RightItem(typeof(BcDoanhThuNhomNgayLoader)) /*lblS224_BCDoanhThuNhomTheoNgay*/
                    .RightItem(typeof(BcDoanhThuNhomThangLoader))/*lblS225_BCDoanhThuNhomTheoThang*/
                    .RightItem(typeof(BcDoanhThuNhomNamLoader))/*lblS226_BCDoanhThuNhomTheoNam*/
                    .RightItem(typeof(BcTongHopDsKhLoader)) // Tổng hợp bán hàng theo loại khách hàng
                    .RightItem(typeof(BcChiTietBanTheoHoaDonLoader)) //lblS228_BCChiTietHangBanTheoHoaDon
                    .RightItem(typeof(BcDsNvLapLoader)) // Tổng hợp bán hàng theo Nhân viên lập
                    .RightItem(typeof(S10F_BC_HoaHongTheoNVKD)) // Báo cáo hoa hồng theo NVKD
                    .RightItem(typeof(BcNhatKyGiaoHangLoader)) // Báo cáo nhật ký giao hàng
                    .RightItem(typeof(BcTongHopHoaDonLoader)) // Báo cáo tổng hợp doanh số theo thứ
                    .RightItem(typeof(BcHangKoBanDuocLoader))
                    .RightItem(typeof(BcDThuTonLoader)); //Báo cáo SL dự thu, đặt hàng tồn
        }


        /// <summary>
        /// Collects hide keys flag by flag: each disabled feature appends its related keys and each
        /// enabled one adds nothing, so with every flag on the result is an empty list.
        /// </summary>
        public override List<string> GetHideItem()
        {
            var @default = Lists.New();

            // With service invoices off, both the service invoice form key and its listing key are
            // hidden.
            if (!PosThietLap.HoaDonDichVu)
            {
                Lists.Adds(@default,
                    "S04F_HoaDonDichVu",
                    "S04F_BK_HoaDonDichVu");
            }

            // With e-commerce integration off, both Omni entries are hidden.
            if (!PosThietLap.TichHopSanTMDT)
            {
                Lists.Adds(@default,
                    "lblS209_OmniConfig",
                    "lblS209_OmniOrders");
            }
           
            if (!PosThietLap.BHBaoCaoHoaHongNVKD)
            {
                @default.Add("lblS232_BCHHNVKD");
            }

            // With repair management off, the hidden pair is lblS203_HoaDonBan and the repair
            // invoice listing S04F_BK_HoaDonSuaChua.
            if (!PosThietLap.QuanLySuaChua)
            {
                Lists.Adds(@default,
                          "lblS203_HoaDonBan",
                          "S04F_BK_HoaDonSuaChua");
            }

            // With retail off, five entries are hidden: the retail invoice, its two listings and
            // both retail price-list entries.
            if (!PosThietLap.QuanLyBanLe)
            {
                Lists.Adds(@default,
                    "lblS203_HoaDonBanLe",
                    "lblS208_BKHoaDonLe",
                    "lblS208_BKHoaDonLeCT",
                    "lblS205_1BangGiaLe",
                    "lblS209_DSBangGiaLe");
            }

            // With order management off, the sales order form, its two listings and
            // lblS215_BCTinhHinhTHDDH are hidden; the last of these is the MenuForm label of
            // BcTinhHinhDonHangBanLoader.
            if (!PosThietLap.IsQLDonHang)
            {
                Lists.Adds(@default,
                    "lblS201_DonDatHangBan",
                    "lblS205_BKDonDatHang",
                    "lblS205_BKDonDatHangCT",
                    "lblS215_BCTinhHinhTHDDH"
                    );
            }

            if (!PosThietLap.HoaDonBanHangAuto)
            {
                @default.Add("lblS203_HoaDonBanAuto");
            }

            // QuanLyCRM off hides the two S04R keys for the CV_HDBH statistics and detail reports.
            if (!PosThietLap.QuanLyCRM)
            {
                @default.Add("S04R_ThongKeCV_HDBH");
                @default.Add("S04R_ChiTietCV_HDBH");
            }

            return @default;
        }

    }
}
