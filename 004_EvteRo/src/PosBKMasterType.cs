/*
 * Twelve members with distinct codes 0 to 11; HoaDonBanSi, not HoaDonBanLe, is the default zero.
 */
namespace EvteRo
{
    public enum PosBKMasterType
    {
        HoaDonBanLe = 1,
        HoaDonBanSi = 0,
        DonHangBan = 2,
        TraHangKH = 3,
        DonHangMua = 4,
        HoaDonMua = 5,
        TraHangNCC = 6,
        HoaDonGiaCong = 10,
        NhapKho = 7,
        NhapKhoTP = 9,
        XuatKho = 8,
        ChuyenKho = 11
    }
}
