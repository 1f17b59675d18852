/*
 * Two-member enum with implicit values: GCCM is 0 and CKCM is 1.
 */
namespace EvteRo.Pos_Kho
{
    public enum S01F_PhieuCKhoCMaType { GCCM, CKCM }
}
