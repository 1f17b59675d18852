/*
 * A two-member enum: GCCM is 0 and the default, CKCM is 1.
 */
namespace EvteRo.Pos_Kho
{
    public enum S01F_PhieuCKhoCMaType
    {
        GCCM,
        CKCM
    }
}
