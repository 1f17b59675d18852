/*
 * Three explicit codes 0 to 2; BinhThuong is the default value.
 */
namespace EvteRo.PosSanXuat.Kinh
{
    public enum SxkHanGiao
    {
        BinhThuong = 0,

        SapDen = 1,

        QuaHan = 2
    }
}
