using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Menus;
using static PrineVo.Views;
using NLog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>
    /// s06f_HuongDanSXKinh — HƯỚNG DẪN 8 BƯỚC làm 1 yêu cầu từ TIẾP NHẬN tới XONG VIỆC.
    ///
    /// Bên trái: danh sách các bước. Bên phải: TIÊU ĐỀ (bước i / n, tên, mục
    /// đích, khung "Xong khi" xanh) + THÂN BÀI thao tác + NAV "Bước trước/tiếp"
    /// + nút "Mở màn hình" mở menu / công đoạn của bước.
    ///
    /// Các bước lấy từ <see cref="HuongDanTongQuanSXKinh"/>; số liệu hôm nay nạp qua
    /// <see cref="TongQuanSXKinhRepository"/> để gắn nhãn cho các bước.
    /// </summary>
    [MenuForm("S06F_HuongDanSXKinh", "S06F_HuongDanSXKinh", "Hướng dẫn tổng quan")]
    public partial class S06F_HuongDanSXKinh : Form, IFormAddTap
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        private bool coNhan;

        public S06F_HuongDanSXKinh()
        {
            InitializeComponent();
            if (DesignMode) return;

            stepper.SelectedIndexChanged += (s, e) => HienBuoc();
            tieuDe.MouseWheel += (s, e) => CuonNoiDung(e.Delta);
            vwThaoTac.MouseWheel += (s, e) => CuonNoiDung(e.Delta);

            stepper.SetBuocs(HuongDanTongQuanSXKinh.CacBuoc());

            // Today's figures load only when labels were not passed in.
            Shown += async (s, e) =>
            {
                if (coNhan) return;          // nhãn đã được truyền sẵn khi mở form
                try
                {
                    var homNay = DateTime.Today;
                    var data = await new TongQuanSXKinhRepository()
                        .FetchAsync(homNay, homNay, System.Threading.CancellationToken.None);
                    // Checked again after the await, since the form may have been closed
                    // meanwhile.
                    if (IsDisposed || coNhan) return;
                    stepper.SetNhan(HuongDanTongQuanSXKinh.NhanDangCho(data));
                }
                catch (Exception ex)
                {
                    // On failure the steps just show no labels.
                    log.Warn("Không nạp được số liệu cho hướng dẫn sản xuất kính: {0}", ex.Message);
                }
            };
        }

        /// <summary>
        /// Mở với bộ nhãn cho sẵn và chọn sẵn bước có mã <paramref name="buocDau"/>.
        /// </summary>
        public S06F_HuongDanSXKinh(IDictionary<string, string> nhan, string buocDau = null) : this()
        {
            // A null dictionary leaves coNhan false, so Shown still loads today's figures.
            coNhan = nhan != null;
            stepper.SetNhan(nhan);
            // The step code is matched case-insensitively. An unknown code leaves the default
            // selection.
            if (!string.IsNullOrEmpty(buocDau))
                for (int i = 0; i < stepper.Buocs.Count; i++)
                    if (string.Equals(stepper.Buocs[i].Ma, buocDau, StringComparison.OrdinalIgnoreCase))
                    { stepper.SelectedIndex = i; break; }
        }

        // =====================================================================
        // CHỌN BƯỚC → nạp TIÊU ĐỀ + THÂN BÀI + nút mở
        // =====================================================================
        private void HienBuoc()
        {
            var buoc = stepper.SelectedBuoc;
            if (buoc == null) return;

            // SelectedIndex is 0-based, so the header shows so + 1.
            int so = stepper.SelectedIndex;
            int tong = stepper.Buocs.Count;

            tieuDe.SetBuoc(buoc, so + 1, tong);
            vwThaoTac.SetNoiDung(buoc.ThaoTac);

            btnMo.Text = string.IsNullOrEmpty(buoc.NutMo) ? "Mở màn hình" : buoc.NutMo;
            btnMo.Visible = !string.IsNullOrEmpty(buoc.Menu) || !string.IsNullOrEmpty(buoc.MaCongDoan);
            btnTruoc.Enabled = so > 0;
            // On the last step, "next" wraps back to step 1 (see btnSau_Click).
            btnSau.Text = so >= tong - 1 ? "Về bước 1" : "Bước tiếp";

            // Đổi bước thì cuộn thân bài về đầu.
            pnlNoiDung.AutoScrollPosition = Point.Empty;
        }

        // =====================================================================
        // CUỘN — bánh xe chuột trên tiêu đề / thân bài cuộn pnlNoiDung.
        // =====================================================================
        private void CuonNoiDung(int delta)
        {
            int buoc = SystemInformation.MouseWheelScrollLines * Font.Height;
            // AutoScrollPosition.Y reads as negative, so it is negated. One notch gives delta 120.
            // For example, with 3 lines × 15 px, one notch up moves 45 px.
            int viTri = -pnlNoiDung.AutoScrollPosition.Y - (delta * buoc) / 120;
            // Clamps the position to 0..max so scrolling never overshoots the content.
            int max = System.Math.Max(0, pnlNoiDung.DisplayRectangle.Height - pnlNoiDung.ClientSize.Height);
            viTri = System.Math.Max(0, System.Math.Min(max, viTri));
            pnlNoiDung.AutoScrollPosition = new Point(0, viTri);
        }

        private void btnTruoc_Click(object sender, EventArgs e)
        {
            // HienBuoc disables this button on step 1.
            stepper.SelectedIndex = stepper.SelectedIndex - 1;
        }

        private void btnSau_Click(object sender, EventArgs e)
        {
            stepper.SelectedIndex = stepper.SelectedIndex >= stepper.Buocs.Count - 1
                ? 0 : stepper.SelectedIndex + 1;
        }

        private void btnMo_Click(object sender, EventArgs e)
        {
            var buoc = stepper.SelectedBuoc;
            if (buoc == null) return;

            // Bước có công đoạn đi qua màn xác nhận công đoạn; bước còn lại mở đúng menu.
            string menu = string.IsNullOrEmpty(buoc.MaCongDoan) ? buoc.Menu : "S06F_XacNhanCongDoanKinh";
            var info = ModuleRegistry.GetMenu(menu);
            // A missing menu, an empty menu and denied access all show the same warning.
            if (info == null || info.IsEmpty || !ModuleRegistry.CanAccess(menu))
            {
                Msg.Warning($"Bạn chưa được phân quyền mở \"{buoc.NoiLam}\".", null);
                return;
            }

            if (string.IsNullOrEmpty(buoc.MaCongDoan))
                info.OpenMenu(this);
            else
                TalriRo.MainUI.Show(new S06F_XacNhanCongDoanKinh(buoc.MaCongDoan), true);
        }
    }
}
