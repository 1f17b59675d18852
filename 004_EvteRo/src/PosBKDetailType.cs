/*
 * Gives each kind a fixed integer code from 0 to 12, declared out of numeric order.
 */
namespace EvteRo
{
    public enum PosBKDetailType
    {
        HoaDonBanLe = 3,
        HoaDonBanSi = 4,
        NhapKho = 5,
        XuatKho = 6,
        ChuyenKho = 7,
        /// <summary>
        /// Shares the value 5 with NhapKho, so the two compare equal.
        /// </summary>
        NhapKhoTP = 5,
        TraHangKH = 2,
        DonHangBanNgayLap = 0,
        DonHangBanNgayGiao = 1,
        HoaDonMua = 8,
        HoaDonGiaCong = 9,
        TraHangNCC = 12,
        DonHangMuaNgayGiao = 10,
        DonHangMuaNgayLap = 11
    }
}
