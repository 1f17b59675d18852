/*
 * A mutable property bag for one row: all setters are public, strings start empty and KetColor
 * starts as Color.Empty, so an unfilled item carries no null text.
 */
using System.Drawing;

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>Một dòng lệnh cần chú ý.</summary>
    public sealed class SxkLenhChuYItem
    {
        public long Id { get; set; }
        public string SoLenh { get; set; } = string.Empty;
        public string SoHD { get; set; } = string.Empty;
        public string KhachHang { get; set; } = string.Empty;
        public string CongTrinh { get; set; } = string.Empty;
        public string NgayGiao { get; set; } = string.Empty;
        public string NhanHan { get; set; } = string.Empty;
        public SxkHanGiao MucHan { get; set; }
        public int SoTam { get; set; }
        public double TyLe { get; set; }
        public string M2Text { get; set; } = string.Empty;
        public int SoTamVo { get; set; }
        public string KetText { get; set; } = string.Empty;
        public Color KetColor { get; set; } = Color.Empty;
    }
}
