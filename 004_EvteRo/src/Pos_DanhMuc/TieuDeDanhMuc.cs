using System;
using System.Linq;
using System.Windows.Forms;
using MetroFramework;

namespace EvteRo.Pos_DanhMuc
{
    /// <summary>
    /// Header màn hình danh mục chuẩn:
    ///   Hàng tiêu đề: tên màn hình | trạng thái | mã + tên record.
    ///   Hàng nút: các nút thao tác.
    ///
    /// Dùng: gọi <see cref="CanhNhan"/> MỘT LẦN sau InitializeComponent
    /// trong Form_Load, truyền đúng 3 tham số (không null cả 3) và các nút cần né theo thứ tự
    /// trái→phải. Ma trận xử lý tên màn hình dài:
    ///   - Không vừa trạng thái → ẩn cả 2 (chỉ hiện tên — ưu tiên nhận diện màn).
    ///   - Vừa trạng thái nhưng không vừa trạng thái + mã/tên record → ẩn mã/tên record.
    /// </summary>
    internal static class TieuDeDanhMuc
    {
        private const int LeTieuDe = 20;
        private const int KhoangCach = 6;
        private const int KhoangCachNut = 12;
        private const int RongMaTenToiThieu = 60;

        public static void CanhNhan(Form form, Label trangThai, Label maTen, params Control[] nuts)
        {
            if (form == null || trangThai == null || maTen == null)
            {
                return;
            }

            // Trạng thái canh ngay sát sau tên màn. Nếu không vừa (chật): ưu tiên nhận diện
            // màn — ẩn trạng thái cùng mã & tên record.
            var bMM = TextRenderer.MeasureText(form.Text ?? "", MetroFonts.Title).Width;
            // The title is measured in MetroFonts.Title. A 180 px title puts the status at 20 +
            // 180 + 6 = 206 px.
            trangThai.Left = (LeTieuDe + bMM) + KhoangCach;

            // Nút cần né: nút ẩn chỉ bỏ qua khi form đã hiện; trước đó tính theo Left dự kiến.
            var dsNut = nuts.Where(n => n != null && (n.Visible || !form.Visible)).ToList();
            // The limit sits 12 px left of the leftmost counted button, or at the full client
            // width when no button counts.
            int ranh = dsNut.Count > 0
                ? dsNut.Min(n => n.Left) - KhoangCachNut
                : form.ClientSize.Width;

            // Căn giữa trạng thái và mã/tên record theo hàng nút.
            if (dsNut.Count > 0)
            {
                // The vertical centre comes from the first button passed, not the leftmost one.
                var nuaNut = dsNut[0];
                int giua = nuaNut.Top + nuaNut.Height / 2;
                trangThai.Top = giua - trangThai.Height / 2;
                maTen.Top = giua - maTen.Height / 2;
            }

            // Once the status passes the limit, the record label is hidden as well.
            trangThai.Visible = trangThai.Right <= ranh;
            maTen.Left = trangThai.Right + 10;

            int rongMa = ranh - maTen.Left;
            // Space can be zero or negative, so the width floors at 1 while visibility uses the 60
            // px minimum.
            maTen.Width = Math.Max(1, rongMa);
            maTen.Visible = trangThai.Visible && rongMa >= RongMaTenToiThieu;
        }
    }
}
