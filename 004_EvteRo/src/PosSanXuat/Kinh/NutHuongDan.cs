using System.Linq;
using System.Windows.Forms;
using PrineVo.Controls;

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>Nút hướng dẫn dùng chung cho các màn Sản xuất kính (Phiếu cắt, Phiếu vỡ, Lệnh SX).</summary>
    internal static class NutHuongDan
    {
        /// <summary>Khoảng cách (pixel) giữa nút và cụm đầu đề.</summary>
        private const int KhoangCach = 8;

        /// <summary>Đặt nút vào ngay trước (bên trái) control đầu đề nằm trái nhất.</summary>
        public static void DatTruoc(Form form, Control nut, params Control[] header)
        {
            // Without a form or button there is nothing to place.
            if (form == null || nut == null) return;

            // Before the form is shown, every child reports Visible as false, so visibility is
            // only filtered once the form is visible. Otherwise a layout pass before Show would
            // find no header.
            var dauHeader = header.Where(n => n != null && (n.Visible || !form.Visible)).OrderBy(n => n.Left).FirstOrDefault();
            if (dauHeader == null) return;

            // Example: leftmost header at Left 300 and an 80-pixel button give x = 300 − 8 − 80 =
            // 212. y centres the button on the header's height.
            int x = dauHeader.Left - KhoangCach - nut.Width;
            int y = dauHeader.Top + (dauHeader.Height - nut.Height) / 2;
            // Setting Location only when it changes avoids a needless move and relayout on
            // repeated calls.
            if (nut.Left != x || nut.Top != y) nut.Location = new System.Drawing.Point(x, y);
        }
    }
}
