/*
 * Defines the module for ModuleType.lblCNCustom. It holds work-assignment and CRM screens, then a
 * human-resources block of forms, lists, tax reports and right-side catalogs. Load registers
 * everything on every run, and GetHideItem hides the whole human-resources block through the
 * MenuNhanSu key array when PosThietLap.HRM is off. Whether the module is enabled depends only on
 * AppTypes.IsPos.
 */
using TalriRo;
using PrineVo;
using PrineVo.Menus;
using EvteRo.Crm;
using EvteRo.Crm.NhanSu;
using EvteRo.Crm.QuanLyFile;
using EvteRo.DanhMuc;
using System.Collections.Generic;

namespace EvteRo.Modules
{
    class ModuleCustom : ModuleItem
    {
        internal ModuleCustom()
            : base(ModuleType.lblCNCustom)
        {
        }
        /// <summary>
        /// The getter ignores the base value and always returns AppTypes.IsPos. An assignment
        /// reaches base.Enabled but does not change what this property reads back.
        /// </summary>
        public override bool Enabled { get => AppTypes.IsPos;
            set => base.Enabled = value; }
        /// <summary>
        /// Each registration is a separate statement on this object rather than one chain. The
        /// order is CRM and task items first, then the HR top, bottom and right entries.
        /// </summary>
        public override void Load()
        {
            this.TopItem<S12F_PhanCongViec>();
            this.TopItem<S12F_Task>();
            this.TopItem<S00F_HeSodoanhThu>();
            this.TopItem<S12_TaskCongViec>();
            this.TopItem<S12F_QuanLyFile>();
            this.BangKeBottom<CRM_ListPhanBoCongViec>();
            this.BottomItem<CRM_CongViecTheoDonHang>();
            this.BottomItem<CRM_TongHopTheoNV>();

            this.TopItem<S13F_TongQuanNhanSu>();
            this.TopItem<S13F_TongQuanNhanVien>();
            this.TopItem<S13F_HoSoNhanSu>();
            this.TopItem<S13F_HopDongLD>();
            this.TopItem<S13F_QuyetDinh>();
            this.TopItem<S13F_ZenvitiaCong>();
            this.TopItem<S13F_DonNghi>();
            this.TopItem<S13F_TonPhep>();
            this.TopItem<S13F_TinhLuong>();
            this.TopItem<S13F_ChiTra>();
            this.TopItem<S13F_ToKhaiTNCN>();
            this.TopItem<S13F_QuyetToanTNCN>();
            this.TopItem<S13F_NguoiPhuThuoc>();

            this.BangKeBottom<NS_ListHoSoNhanSu>();
            this.BangKeBottom<NS_ListHopDong>();
            this.BangKeBottom<NS_ListQuyetDinh>();
            this.BangKeBottom<NS_ListDonNghi>();
            this.BangKeBottom<NS_ListChiTra>();
            this.BottomItem<NS_ThueTNCN_CaNhan>();
            this.BottomItem<NS_ThueTNCN_TongHop>();

            this.RightItem<DmKyHieuCongLoader>();
            this.RightItem<DmNgayLeLoader>();
            this.RightItem<DmKhoanLuongLoader>();
            this.RightItem<DmLoaiHopDongLoader>();
            this.RightItem<DmLoaiQuyetDinhLoader>();
            this.RightItem<DmBieuThueTNCNLoader>();
            this.RightItem<S13F_ThamSoNhanSu>();

        }
        /// <summary>
        /// Holds 27 keys that match the HR entries in Load. nameof keys follow renames of their
        /// types. The literal keys, such as "S13F_KyHieuCong", do not match the names of the
        /// Dm...Loader types registered on the right, so they must be kept in step by hand.
        /// </summary>
        internal static readonly string[] MenuNhanSu = new string[]
        {
            nameof(S13F_TongQuanNhanSu),
            nameof(S13F_TongQuanNhanVien),
            nameof(S13F_HoSoNhanSu),
            nameof(S13F_HopDongLD),
            nameof(S13F_QuyetDinh),
            nameof(S13F_ZenvitiaCong),
            nameof(S13F_DonNghi),
            nameof(S13F_TonPhep),
            nameof(S13F_TinhLuong),
            nameof(S13F_ChiTra),
            nameof(S13F_ToKhaiTNCN),
            nameof(S13F_QuyetToanTNCN),
            nameof(S13F_NguoiPhuThuoc),
            nameof(NS_ListHoSoNhanSu),
            nameof(NS_ListHopDong),
            nameof(NS_ListQuyetDinh),
            nameof(NS_ListDonNghi),
            nameof(NS_ListChiTra),
            nameof(NS_ThueTNCN_CaNhan),
            nameof(NS_ThueTNCN_TongHop),

            "S13F_KyHieuCong",
            nameof(S13F_NgayLe),
            "S13F_KhoanLuong",
            "S13F_LoaiHopDong",
            "S13F_LoaiQuyetDinh",
            "S13F_BieuThueTNCN",
            nameof(S13F_ThamSoNhanSu),

        };
        /// <summary>
        /// Unlike the other modules, this one starts from base.GetHideItem() and appends to it, so
        /// any keys the base returns are kept.
        /// </summary>
        public override List<string> GetHideItem()
        {
            List<string> lst = base.GetHideItem();
            // All 27 HR keys are hidden together. None of them are hidden one at a time.
            if (!PosThietLap.HRM)
                lst.AddRange(MenuNhanSu);
            return lst;
        }

    }
}
