namespace EvteRo.Pos_DanhMuc
{
    /// <summary>
    /// TangTien is 0 and therefore the default adjustment.
    /// </summary>
    public enum BangGiaKieuDieuChinh
    {
        TangTien,
        GiamTien,
        TangPhanTram,
        GiamPhanTram,
        DatGia
    }

    public enum ImportType
    {
        HangHoa,
        KhachHang,
        BangGia,
        NhanVien,
        NhaCungCap
    }

    /// <summary>
    /// 0 and 1 are the same kind and 2 and 3 a different kind. Even values are in use and odd
    /// values are not.
    /// </summary>
    public enum LoaiTrungMa
    {
        /// <summary>Trùng mã với hàng/TP đang dùng</summary>
        CungLoaiDangDung = 0,

        /// <summary>Trùng mã với hàng/TP không sử dụng</summary>
        CungLoaiNgungSuDung = 1,

        /// <summary>Trùng mã với hàng/TP loại khác đang dùng</summary>
        KhacLoaiDangDung = 2,

        /// <summary>Trùng mã với hàng/TP loại khác không sử dụng</summary>
        KhacLoaiNgungSuDung = 3
    }
}
