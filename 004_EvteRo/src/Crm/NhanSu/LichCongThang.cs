// LichCongThang, the month attendance calendar that
// S13F_TongQuanNhanVien shows. One cell per day (Monday first) with the
// day number and its attendance symbol, tinted by the symbol's colour, the weekly rest day or a
// holiday; a double-click on a day raises NgayDoubleClick.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>
    /// Draws the whole calendar itself with no child controls. OnPaint and OnMouseDoubleClick both
    /// place cells through O, so a click lands on the same cell that was painted.
    /// </summary>
    public class LichCongThang : Control
    {
        /// <summary>
        /// The headers run Monday to Sunday, matching Cot, which puts Monday in column 0.
        /// </summary>
        static readonly string[] TenThu = { "T2", "T3", "T4", "T5", "T6", "T7", "CN" };
        static readonly Color MauNghiTuan = Color.FromArgb(241, 245, 249);
        static readonly Color MauLe = Color.FromArgb(254, 243, 199);
        static readonly Color MauVien = Color.FromArgb(226, 232, 240);
        static readonly Color MauChu = Color.FromArgb(30, 41, 59);
        static readonly Color MauChuPhu = Color.FromArgb(100, 116, 139);

        /// <summary>
        /// Until SetData is called, the control shows the current month with no symbols, no
        /// holidays and Sunday as the rest day.
        /// </summary>
        int nam = DateTime.Today.Year;
        int thang = DateTime.Today.Month;
        Dictionary<int, string> giaTri = new Dictionary<int, string>();
        /// <summary>
        /// Only this initial map and the null fallback in SetData ignore case. A map passed to
        /// SetData keeps whatever comparer the caller gave it.
        /// </summary>
        Dictionary<string, Color> mau = new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Matched by exact DateTime equality against midnight dates built in OnPaint, so a holiday
        /// stored with a time part never tints a cell.
        /// </summary>
        HashSet<DateTime> ngayLe = new HashSet<DateTime>();
        DayOfWeek ngayNghi = DayOfWeek.Sunday;

        /// <summary>Double-click on a day of the shown month.</summary>
        public event Action<DateTime> NgayDoubleClick;

        public LichCongThang()
        {
            // User painting with double buffering draws each frame off screen. ResizeRedraw
            // repaints everything on resize, because every cell's size depends on the control's
            // size.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// values: day → symbol; colours: symbol → cell colour. Null arguments show an empty month.
        /// </summary>
        public void SetData(int nam, int thang, Dictionary<int, string> values, Dictionary<string, Color> colors,
                            HashSet<DateTime> holidays, DayOfWeek weeklyRest)
        {
            this.nam = nam;
            this.thang = thang;
            // The caller's dictionaries are kept by reference, not copied. Later changes to them
            // appear on the next repaint.
            giaTri = values ?? new Dictionary<int, string>();
            mau = colors ?? new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase);
            ngayLe = holidays ?? new HashSet<DateTime>();
            ngayNghi = weeklyRest;
            Invalidate();
        }

        /// <summary>Column of a date with Monday as 0.</summary>
        static int Cot(DateTime d) => ((int)d.DayOfWeek + 6) % 7;

        /// <summary>
        /// Both sizes are clamped to zero, so padding larger than the control gives an empty area
        /// instead of a negative size.
        /// </summary>
        Rectangle Vung => new Rectangle(Padding.Left, Padding.Top, Math.Max(0, Width - Padding.Horizontal), Math.Max(0, Height - Padding.Vertical));

        /// <summary>
        /// Rows needed, rounded up: (blank cells before day 1 + days + 6) / 7. A 31-day month
        /// starting on Saturday gives (5+31+6)/7 = 6 rows; a 28-day February starting on Monday
        /// gives (0+28+6)/7 = 4.
        /// </summary>
        int SoHang => (Cot(new DateTime(nam, thang, 1)) + DateTime.DaysInMonth(nam, thang) + 6) / 7;

        Rectangle O(int hang, int cot, int caoTieuDe)
        {
            var v = Vung;
            // Integer division can leave up to 6 pixels unused at the right. The height division
            // likewise leaves a remainder at the bottom.
            int w = v.Width / 7;
            int h = Math.Max(1, (v.Height - caoTieuDe) / Math.Max(1, SoHang));
            return new Rectangle(v.Left + cot * w, v.Top + caoTieuDe + hang * h, w, h);
        }

        int CaoTieuDe => Font.Height + 8;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            g.Clear(BackColor);
            var v = Vung;
            // Nothing but the background is drawn when the area is narrower than one pixel per
            // column or has no room below the header.
            if (v.Width < 7 || v.Height <= CaoTieuDe) return;
            int w = v.Width / 7;
            using (var chuPhu = new SolidBrush(MauChuPhu))
            using (var chu = new SolidBrush(MauChu))
            using (var vien = new Pen(MauVien))
            using (var dam = new Font(Font, FontStyle.Bold))
            using (var sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                for (int c = 0; c < 7; c++)
                    g.DrawString(TenThu[c], Font, chuPhu, new Rectangle(v.Left + c * w, v.Top, w, CaoTieuDe), sf);

                var dau = new DateTime(nam, thang, 1);
                // The blank cells before day 1. Example: if day 1 is a Wednesday, lech is 2, so
                // day 10 has i = 11 and lands in row 1, column 4 (Friday).
                int lech = Cot(dau);
                int soNgay = DateTime.DaysInMonth(nam, thang);
                for (int ngay = 1; ngay <= soNgay; ngay++)
                {
                    var d = new DateTime(nam, thang, ngay);
                    int i = lech + ngay - 1;
                    var o = O(i / 7, i % 7, CaoTieuDe);
                    // Shrinking by 2 pixels leaves a gap between cells. The hit test in
                    // OnMouseDoubleClick uses the full rectangle, so a click in the gap still
                    // picks the day.
                    o.Inflate(-2, -2);
                    giaTri.TryGetValue(ngay, out var kyHieu);
                    Color nen = BackColor;
                    // A symbol with a colour beats a holiday, and a holiday beats the weekly rest
                    // day. A symbol with no colour entry falls through to the holiday or rest
                    // tint.
                    if (!string.IsNullOrEmpty(kyHieu) && mau.TryGetValue(kyHieu, out var m)) nen = m;
                    else if (ngayLe.Contains(d)) nen = MauLe;
                    else if (d.DayOfWeek == ngayNghi) nen = MauNghiTuan;
                    using (var b = new SolidBrush(nen)) g.FillRectangle(b, o);
                    g.DrawRectangle(vien, o);
                    // The blue 2-pixel border goes over the normal border. The equality works
                    // because d has no time part.
                    if (d == DateTime.Today)
                        using (var p = new Pen(Color.FromArgb(37, 99, 235), 2)) g.DrawRectangle(p, o);
                    // The day number sits top-left in a strip one font-height tall. Any symbol is
                    // centred in bold in the height left below it.
                    var soRect = new Rectangle(o.Left + 4, o.Top + 2, o.Width - 8, Font.Height);
                    g.DrawString(ngay.ToString(), Font, chuPhu, soRect);
                    if (!string.IsNullOrEmpty(kyHieu))
                    {
                        var kyRect = new Rectangle(o.Left, o.Top + Font.Height, o.Width, Math.Max(0, o.Height - Font.Height));
                        g.DrawString(kyHieu, dam, chu, kyRect, sf);
                    }
                }
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // Rebuilds the same offset and cell layout as OnPaint. Header points and trailing
            // blank cells match no day, so no event is raised for them.
            int lech = Cot(new DateTime(nam, thang, 1));
            int soNgay = DateTime.DaysInMonth(nam, thang);
            for (int ngay = 1; ngay <= soNgay; ngay++)
            {
                int i = lech + ngay - 1;
                if (O(i / 7, i % 7, CaoTieuDe).Contains(e.Location))
                {
                    NgayDoubleClick?.Invoke(new DateTime(nam, thang, ngay));
                    return;
                }
            }
        }
    }
}
