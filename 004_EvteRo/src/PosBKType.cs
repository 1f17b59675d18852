/*
 * Two integer-coded lists of report kinds, detail and master, in which the same name often has
 * different numbers; in the detail list NhapKho and NhapKhoTP both equal 5, so they compare equal.
 */
namespace EvteRo
{
    public enum PosBKDetailType {  NhapKho = 5, NhapKhoTP = 5, XuatKho = 6, ChuyenKho = 7,
        HoaDonBanSi = 4, HoaDonBanLe = 3, HoaDonMua = 8, HoaDonGiaCong = 9, TraHangNCC = 12,
        TraHangKH = 2, DonHangBanNgayLap = 0, DonHangBanNgayGiao = 1, DonHangMuaNgayGiao = 10, 
        DonHangMuaNgayLap = 11    }

    public enum PosBKMasterType { DonHangBan = 2, HoaDonBanSi = 0, HoaDonBanLe = 1,
        TraHangKH = 3,DonHangMua = 4,HoaDonMua = 5, HoaDonGiaCong = 10,
        TraHangNCC = 6, NhapKho = 7,NhapKhoTP = 9, XuatKho = 8, ChuyenKho = 11 }
}
