/*
 * Holds voucher type codes as static readonly strings that callers compare with a voucher's loai
 * or LoaiCT, as PosForm does with HoaDonSi and HDDichVu. As readonly fields rather than constants,
 * they cannot be used as switch case labels or attribute arguments, and callers read them at run
 * time.
 */
namespace EvteRo
{
    public static class VCTypes
    {
        #region ***** KhoForm *****

        public static readonly string KhauHaoTS = "KHTS";
        public static readonly string NhapThanhPham = "NTP";
        public static readonly string PhieuNhapKho = "PNK";
        public static readonly string PhieuDeNghiNK = "DNNK";
        public static readonly string PhieuXuatKho = "PXK";
        public static readonly string PhieuXuatNVL = "XNVL";
        public static readonly string PhieuDeNghiXK = "DNXK";
        public static readonly string PhieuChuyenKho = "PCK";

        #endregion ***** KhoForm *****

        /// <summary>
        /// HDBH is also the default loai in PosForm.BanHang_HDBanSi, where it opens the wholesale
        /// form. HDBLe matches no branch there and falls through to the retail form.
        /// </summary>
        public static readonly string HoaDonSi = "HDBH";
        public static readonly string HDDichVu = "HDDV";
        public static readonly string YCMuaHang = "YCMH";
        public static readonly string HoaDonMua = "HDMH";
        public static readonly string HoaDonLe = "HDBLe";
        public static readonly string DonHangBan = "DHB";
        public static readonly string DonHangMua = "DHM";
        public static readonly string KHTraHang = "KHTraHang";
        public static readonly string TraHangNCC = "TraHangNCC";

        /// <summary>
        /// PosForm compares payment and receipt types such as CCN and TCN as string literals, not
        /// through these fields, so changing a value here does not change that routing.
        /// </summary>
        public static readonly string ChiCongNo = "CCN";
        public static readonly string ChiTienKhac = "CTK";
        public static readonly string ChiTienHang = "CTH";
        public static readonly string ChiKhachHang = "CKH";

        public static readonly string ThuCongNo = "TCN";
        public static readonly string ThuTienKhac = "TTK";
        public static readonly string ThuKhachHang = "TKH";
        public static readonly string ThuTienHang = "TTH";

        public static readonly string LenhSanXuat = "LSX";
        public static readonly string LenhDieuXe = "LDX";

        public static readonly string DonHangVC = "DHVC";
        public static readonly string QuyetToanVC = "QTVC";

        public static readonly string KeHoachSanXuat = "KHSX";
        public static readonly string DeNghiSX = "DNSX";

        public static readonly string LenhLapRap = "LLP";
        public static readonly string LenhThaoDo = "LTD";

        // Gia công / hợp đồng / kiểm kê: the codes their screens write into LoaiCT.
        public static readonly string NhapGiaCong = "NGC";
        public static readonly string XuatGiaCong = "XGC";
        public static readonly string PhieuQuyetToan = "PQT";
        public static readonly string PhieuQuyetToanLe = "PQTL";
        public static readonly string PhieuHopDong = "PHD";
        public static readonly string PhieuBaoGia = "PBG";
        public static readonly string LenhGiaCong = "LGC";
        /// <summary>
        /// Same code as the LoaiCT filter written into KiemKeKhoEntity's header query.
        /// </summary>
        public static readonly string PhieuKiemKe = "PKK";

    }
}
