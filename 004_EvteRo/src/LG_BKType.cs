/*
 * Defines three named kinds numbered explicitly from one, so no member equals zero.
 */
namespace EvteRo
{
    public enum LG_BKType
    {
        DonHangVC = 1,
        LenhDieuXe = 2,
        QuyetToanVC = 3
    }


}
