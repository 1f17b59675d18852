namespace EvteRo.Pos_DanhMuc
{
    /// <summary>
    /// Stored values run from 0 to 4; the number in each summary is one higher than the value.
    /// </summary>
    public enum ImportType
    {
        /// <summary>
        /// 1- Hang Hoa
        /// </summary>
        HangHoa = 0,
        /// <summary>
        /// 2- Khach Hang
        /// </summary>
        KhachHang = 1,
        /// <summary>
        /// 3- Bang Gia
        /// </summary>
        BangGia = 2,
        /// <summary>
        /// 4- Nhan Vien
        /// </summary>
        NhanVien = 3,
        /// <summary>
        /// 5- Nha Cung Cap
        /// </summary>
        NhaCungCap = 4,
    }
}
