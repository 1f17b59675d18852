/*
 * Three explicit codes 1 to 3; the default value 0 names no member.
 */
namespace EvteRo.VanChuyen
{
    public enum LG_BKType
    {
        DonHangVC = 1,

        LenhDieuXe = 2,

        QuyetToanVC = 3
    }
}
