// Table- and column-name constants of the POS tables (S00T_*) and of the goods import sheet
// (Ma_HangHoa*), used by the DanhMuc loaders and Sydara.PosDanhMuc import templates. Each value is
// the literal table or column name, so `nameof(S00T_HangHoa.MaHang)` and `S00T_HangHoa.MaHang`
// give the same text.
namespace TalriRo
{
    /// <summary>
    /// Supplies string constants for table and column names, so loaders and import templates refer
    /// to a table or column through a member instead of retyping the text. Each class covers one
    /// table or import sheet. A class with a Table member also names its table; the others give
    /// only column names. Each column value matches its member name, and each Table value matches
    /// its class name, so renaming either side alone breaks that match. Because the members are
    /// const, their text is copied into calling assemblies at build time, so a changed value
    /// reaches callers only after they are rebuilt.
    /// </summary>
    public static class Ma_HangHoa
    {
        public const string GiaBan = "GiaBan";
        public const string GiaLe = "GiaLe";
        public const string GiaMua = "GiaMua";
        /// <summary>
        /// HSQDCW and MaDVTCW are read from the goods sheet next to the price columns; the same
        /// MaDVTCW text also appears in three other classes here.
        /// </summary>
        public const string HSQDCW = "HSQDCW";
        public const string MaDVTCW = "MaDVTCW";
        public const string MaHang = "MaHang";
        public const string MaHang2 = "MaHang2";
        public const string TenNhomHang = "TenNhomHang";
    }

    /// <summary>
    /// Holds only MaDVTCW, with the same text as Ma_HangHoa.MaDVTCW and S00T_DonViTinh.MaDVTCW;
    /// each is a separate constant, so changing one leaves the others as they are.
    /// </summary>
    public static class Ma_HangHoa_DVT
    {
        public const string MaDVTCW = "MaDVTCW";
    }

    public static class S00T_ChiNhanh
    {
        /// <summary>
        /// Classes with a Table member can name both the table and its columns; classes without
        /// one, such as S00T_HangHoa, give columns only.
        /// </summary>
        public const string Table = "S00T_ChiNhanh";
        public const string BranchID = "BranchID";
    }

    public static class S00T_DMChung
    {
        public const string Ma = "Ma";
        public const string PhanLoai = "PhanLoai";
    }

    public static class S00T_DonViTinh
    {
        public const string DVT = "DVT";
        public const string MaDVT = "MaDVT";
        public const string MaDVTCW = "MaDVTCW";
        public const string TenDVT = "TenDVT";
    }

    /// <summary>
    /// Has no Table member, unlike the S00T_HangHoa_* classes below.
    /// </summary>
    public static class S00T_HangHoa
    {
        public const string CachTinhGiaVon = "CachTinhGiaVon";
        public const string ChieuDai = "ChieuDai";
        public const string ChieuRong = "ChieuRong";
        public const string DVT = "DVT";
        public const string Label = "Label";
        public const string MaBo = "MaBo";
        public const string MaHang = "MaHang";
        public const string MaHang2 = "MaHang2";
        public const string MoTa = "MoTa";
        public const string Model = "Model";
        public const string NamSX = "NamSX";
        public const string NgayTao = "NgayTao";
        public const string NhomHang = "NhomHang";
        public const string Origin = "Origin";
        public const string QuiCach = "QuiCach";
        public const string SLTonToiDa = "SLTonToiDa";
        public const string SLTonToiThieu = "SLTonToiThieu";
        public const string SuDung = "SuDung";
        public const string TenHang_V = "TenHang_V";
        public const string TinhTonKho = "TinhTonKho";
    }

    public static class S00T_HangHoa_DVT
    {
        /// <summary>
        /// MaHang and MaDVT here have the same text as S00T_HangHoa.MaHang and
        /// S00T_DonViTinh.MaDVT, so code that matches columns by name across these tables finds the
        /// same text through either constant.
        /// </summary>
        public const string Table = "S00T_HangHoa_DVT";
        public const string Ban = "Ban";
        public const string CoBan = "CoBan";
        public const string HeSoQD = "HeSoQD";
        public const string ID = "ID";
        public const string MaDVT = "MaDVT";
        public const string MaHang = "MaHang";
        public const string Mua = "Mua";
    }

    public static class S00T_HangHoa_Detail
    {
        public const string Table = "S00T_HangHoa_Detail";
        public const string MaBienThe = "MaBienThe";
    }

    public static class S00T_HangHoa_DongGoi
    {
        public const string Table = "S00T_HangHoa_DongGoi";
        public const string MaHang = "MaHang";
    }

    public static class S00T_HangHoa_MaBo
    {
        public const string Table = "S00T_HangHoa_MaBo";
        public const string MaHang = "MaHang";
    }

    public static class S00T_HinhThucTT
    {
        public const string Table = "S00T_HinhThucTT";
        public const string Loai = "Loai";
        public const string Ma = "Ma";
    }

    public static class S00T_KhaiBaoDuyet
    {
        public const string LoaiCT = "LoaiCT";
    }

    /// <summary>
    /// Names only the table; no column of S00T_MauSac has a constant here.
    /// </summary>
    public static class S00T_MauSac
    {
        public const string Table = "S00T_MauSac";
    }

    public static class S00T_NghiepVu
    {
        public const string Table = "S00T_NghiepVu";
        public const string MaCNBP = "MaCNBP";
        public const string TableInfo = "TableInfo";
        public const string TableItem = "TableItem";
        public const string UserTao = "UserTao";
    }

    public static class S00T_NhomHang
    {
        public const string MaNhom = "MaNhom";
        public const string TenNhom_V = "TenNhom_V";
    }

    public static class S00T_SalesSegments
    {
        public const string Table = "S00T_SalesSegments";
        public const string Loai = "Loai";
        public const string Ma = "Ma";
    }

    public static class S00T_Size
    {
        public const string Table = "S00T_Size";
        public const string MaSize = "MaSize";
    }

    public static class S00T_ThueSuat
    {
        public const string Table = "S00T_ThueSuat";
        public const string MaThue = "MaThue";
    }

    /// <summary>
    /// The shared value lists (one ListType per list).
    /// </summary>
    public static class sys_List
    {
        /// <summary>
        /// The Table value is the class name, sys_List; the five column constants below have the
        /// same text as their member names.
        /// </summary>
        public const string Table = "sys_List";
        public const string RowID = "RowID";
        public const string ListType = "ListType";
        public const string ListCode = "ListCode";
        public const string ListName = "ListName";
        public const string ListName2 = "ListName2";
    }
}
