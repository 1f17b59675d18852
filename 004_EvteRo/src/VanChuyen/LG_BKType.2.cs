/*
 * Three integer-coded kinds numbered from one, so zero matches no member.
 */
namespace EvteRo.VanChuyen
{
    public enum LG_BKType : int { DonHangVC = 1, LenhDieuXe = 2, QuyetToanVC = 3 }
}
