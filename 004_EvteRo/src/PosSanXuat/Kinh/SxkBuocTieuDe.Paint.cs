/*
 * Measures and, when asked, draws the selected step's header: a "BƯỚC i / n" counter, the wrapped
 * step name, an optional purpose paragraph, then a "Làm ở" row and a "Xong khi" row inside a green
 * rounded box. Ve runs in two modes sharing one sequence of y steps. With ve false it only
 * measures and returns the total height, which TinhChieuCao assigns to Height. With ve true
 * OnPaint draws at those same positions, so the measured height matches what is painted. Every
 * pixel constant goes through S to follow device DPI.
 */
using PrineVo;
using System.Drawing;
using System.Windows.Forms;

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>
    /// Phần VẼ của tiêu đề bước: số bước, tên bước, mục đích và các dòng nhãn
    /// "Làm ở" / "Xong khi" (khung xanh). Toàn bộ px nhân 96 −> DPI thiết bị.
    /// </summary>
    public partial class SxkBuocTieuDe
    {
        private static readonly Font SoFont = new Font("Segoe UI", 8.25f, FontStyle.Bold);
        private static readonly Font TenFont = new Font("Segoe UI", 15, FontStyle.Bold);
        private static readonly Font ChuFont = new Font("Segoe UI", 9.75f);
        private static readonly Font NhanFont = new Font("Segoe UI", 9f, FontStyle.Bold);
        private static readonly Color XongChu = Color.FromArgb(21, 128, 61);
        private static readonly Color XongNen = Color.FromArgb(240, 253, 244);
        private static readonly Color XongVien = Color.FromArgb(187, 247, 208);

        /// <summary>Tính chiều cao cần có rồi nếu đủ chỗ thì vẽ.</summary>
        private int Ve(Graphics g, bool ve)
        {
            // With no step set nothing is drawn and a fixed 40 px (scaled) height is returned.
            if (buoc == null) return S(40);
            // Text wraps to the control width, but never narrower than 100 scaled px.
            int rong = System.Math.Max(S(100), Width);
            int y = 0;
            string nhanSo = "BƯỚC " + soBuoc + " / " + tongBuoc;
            var sizeNhanSo = TextRenderer.MeasureText(g, nhanSo, SoFont, Size.Empty, TextFormatFlags.NoPadding);
            if (ve) TextRenderer.DrawText(g, nhanSo, SoFont, new Point(0, y),
                                          SydaraTheme.ReadableOnWhite(buoc.Mau), TextFormatFlags.NoPadding);
            y += sizeNhanSo.Height + S(4);

            // An int.MaxValue height lets the name wrap onto as many lines as it needs, and the
            // measured height is reused as the draw rectangle's height.
            var sizeTen = TextRenderer.MeasureText(g, buoc.Ten, TenFont, new Size(rong, int.MaxValue),
                                                   TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak | TextFormatFlags.NoPadding);
            if (ve) TextRenderer.DrawText(g, buoc.Ten, TenFont, new Rectangle(0, y, rong, sizeTen.Height),
                                          SydaraTheme.Text,
                                          TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak | TextFormatFlags.NoPadding);
            y += sizeTen.Height + S(6);

            // An empty purpose skips both its text and its 10 px gap.
            if (!string.IsNullOrEmpty(buoc.MucDich))
            {
                var sizeMuc = TextRenderer.MeasureText(g, buoc.MucDich, ChuFont, new Size(rong, int.MaxValue),
                                                       TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak | TextFormatFlags.NoPadding);
                if (ve) TextRenderer.DrawText(g, buoc.MucDich, ChuFont, new Rectangle(0, y, rong, sizeMuc.Height),
                                              SydaraTheme.TextSecondary,
                                              TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak | TextFormatFlags.NoPadding);
                y += sizeMuc.Height + S(10);
            }

            // Color.Empty as the background marks this row as unboxed. The next row gets a 6 px
            // gap and green box colours, and each call returns the y where the next row starts.
            y = DongNhan(g, ve, "Làm ở", buoc.NoiLam, y, rong, SydaraTheme.Text, Color.Empty, Color.Empty);
            y = DongNhan(g, ve, "Xong khi", buoc.XongKhi, y + S(6), rong, XongChu, XongNen, XongVien);
            return y + S(12);
        }

        /// <summary>Vẽ một dòng nhãn (+ khung tùy chọn). Trả về y kết thúc.</summary>
        private int DongNhan(Graphics g, bool ve, string nhan, string noiDung, int y, int w,
                             Color mauChu, Color nen, Color vien)
        {
            // Empty content adds no height, so the row disappears entirely.
            if (string.IsNullOrEmpty(noiDung)) return y;
            bool coKhung = !nen.IsEmpty;
            // Inner padding is 10 scaled px on each side inside the box, and 0 without one.
            int dem = coKhung ? S(10) : 0;
            string nhanDay = nhan + ": ";
            int rongNhan = TextRenderer.MeasureText(g, nhanDay, NhanFont, Size.Empty, TextFormatFlags.NoPadding).Width;
            // The content column is what remains after both paddings and the label, with a floor
            // of 40 scaled px. At 96 DPI, w 784 and a 60 px label give 784 − 20 − 60 = 704.
            int rongNoiDung = System.Math.Max(S(40), w - dem * 2 - rongNhan);
            var size = TextRenderer.MeasureText(g, noiDung, ChuFont, new Size(rongNoiDung, int.MaxValue),
                                                TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak | TextFormatFlags.NoPadding);
            // At 96 DPI, a 17 px text inside a box gives 17 + 20 − 4 = 33 px of height.
            int cao = size.Height + dem * 2 - (coKhung ? S(4) : 0);

            if (ve)
            {
                if (coKhung)
                {
                    // Using w − 1 keeps the right edge of the border inside the control.
                    using (var path = SydaraTheme.RoundedRect(new Rectangle(0, y, w - 1, cao), S(6)))
                    using (var nenBr = new SolidBrush(nen))
                    using (var vienPen = new Pen(vien))
                    {
                        g.FillPath(nenBr, path);
                        g.DrawPath(vienPen, path);
                    }
                }
                // Inside a box the text starts dem − 2 below the top, which is 8 px at 96 DPI.
                int yChu = y + (coKhung ? dem - S(2) : 0);
                TextRenderer.DrawText(g, nhanDay, NhanFont, new Point(dem, yChu), mauChu, TextFormatFlags.NoPadding);
                TextRenderer.DrawText(g, noiDung, ChuFont, new Rectangle(dem + rongNhan, yChu, rongNoiDung, size.Height),
                                      mauChu,
                                      TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak | TextFormatFlags.NoPadding);
            }
            return y + cao;
        }
    }
}
