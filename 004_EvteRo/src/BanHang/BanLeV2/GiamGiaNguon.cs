/*
 * Declares an internal enum with four members, valued zero to three.
 */
namespace EvteRo.BanHang.BanLeV2
{
    internal enum GiamGiaNguon
    {
        GiamGiaDon = 0,
        KhuyenMai = 1,
        UuDaiVip = 2,
        DoiDiem = 3
    }
}
