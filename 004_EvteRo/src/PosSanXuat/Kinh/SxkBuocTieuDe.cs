using System;
using System.Drawing;
using System.Windows.Forms;
using PrineVo;

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>
    /// TIÊU ĐỀ BƯỚC ĐANG CHỌN (bên phải trang hướng dẫn): "BƯỚC 3 / 8"
    /// + tên bước đủ chữ + mục đích + 2 dòng "LÀM Ở" / "XONG KHI" (khung xanh).
    ///
    /// Vẽ tay trên OnPaint: chiều cao phụ thuộc nội dung (tên/mục đích dài) nên
    /// control tự đặt Height theo nội dung để pnlNoiDung xếp thân bài ngay bên dưới.
    /// </summary>
    public partial class SxkBuocTieuDe : Control
    {
        private BuocSXKinh buoc;
        private int soBuoc;
        private int tongBuoc;

        public SxkBuocTieuDe()
        {
            // ResizeRedraw repaints after a width change, because the text rewraps.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw
                     | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.FromArgb(245, 248, 253);
        }

        public void SetBuoc(BuocSXKinh value, int so, int tong)
        {
            buoc = value;
            soBuoc = so;
            tongBuoc = tong;
            TinhChieuCao();
            Invalidate();
        }

        private int S(int value)
        {
            // Converts 96-DPI pixels to device pixels. For example, at 144 DPI S(10) = 15.
            return (int)System.Math.Round(value * this.GetDeviceDpi() / 96f);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Setting Height raises SizeChanged again, but the second pass finds Height equal to
            // the needed height and stops.
            TinhChieuCao();
        }

        /// <summary>Cao đúng bằng nội dung — pnlNoiDung (DockStyle.Top) đọc <see cref="Control.Height"/> này.</summary>
        private void TinhChieuCao()
        {
            // Before layout the width is 0, so measuring is skipped.
            if (Width <= 0) return;
            using (var g = CreateGraphics())
            {
                int can = Ve(g, false);
                if (Height != can) Height = can;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            Ve(e.Graphics, true);
        }
    }
}
