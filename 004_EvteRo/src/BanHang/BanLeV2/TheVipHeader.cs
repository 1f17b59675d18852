
/*
 * Draws a customer card header from a customer DataRow, and keeps held retail orders as JSON files
 * on the local machine. TheVipHeader stores the row given to SetData and repaints. OnPaint reads
 * each column through CoreCols and lays out the avatar, name, phone and card code, then status and
 * tier chips anchored to the right edge. HeldOrder is the record that gets serialized.
 * HeldOrderStore writes, lists and deletes one file per order, named by its Id, in a folder per
 * database.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using FontAwesome.Sharp;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.BanHang.BanLeV2
{
    // Bề mặt hiển thị thẻ VIP (avatar, tên, chip trạng thái + bậc). Vẽ thuần GDI.
    internal class TheVipHeader : Panel
    {
        /// <summary>
        /// Null until SetData is called; while it is null, OnPaint draws only a prompt to pick a
        /// customer.
        /// </summary>
        private DataRow row;  // dòng DataTable của bảng Khách hàng (cột linh hoạt — xem CoreCols)

        public TheVipHeader()
        {
            // Double buffering with AllPaintingInWmPaint avoids flicker, and ResizeRedraw repaints
            // on every resize so the right-anchored chips follow the width.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.BackColor = Color.White;
        }

        public void SetData(DataRow r)
        {
            row = r;
            // Invalidate queues a repaint; passing null puts the control back into the prompt
            // state.
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            // With AllPaintingInWmPaint the background is not erased separately, so the whole
            // surface is cleared here before drawing.
            g.Clear(this.BackColor);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            if (row == null)
            {
                TextRenderer.DrawText(g, "Chọn một khách hàng trong danh sách", BanLeTheme.Regular, new Rectangle(0, 44, this.Width, 30), BanLeTheme.TextMuted);
                return;
            }

            // Avatar: chấm tròn mờ + icon
            var avRect = new Rectangle(0, 44, 46, 46);
            using (var softBrush = new SolidBrush(BanLeTheme.PrimarySoft)) g.FillEllipse(softBrush, avRect);
            // The 24-pixel icon is offset by 11 on both axes, which centres it in the 46-pixel
            // circle ((46 - 24) / 2 = 11).
            g.DrawImage(BanLeIcons.Get(IconChar.User, BanLeTheme.Primary, 24), avRect.X + 11, avRect.Y + 11);

            // Text starts 12 pixels right of the avatar, at x = 58.
            int lx = avRect.Right + 12;
            TextRenderer.DrawText(g, CoreCols.GetString("TenKH", row), BanLeTheme.Title, new Point(lx, 44), BanLeTheme.Text);
            TextRenderer.DrawText(g, CoreCols.GetString("DienThoai", row) + "   ·   " + CoreCols.GetString("MaThe", row), BanLeTheme.Small, new Point(lx, 70), BanLeTheme.TextSecondary);

            // Chip trạng thái (thành viên / ngừng) + chip bậc — neo phải
            bool active = CoreCols.GetDouble("SuDung", row) > 0;
            string stText = active ? "Thành viên" : "Ngừng";
            // The status chip hugs the right edge: with Width 400 and text 70 wide, stX is 316 and
            // the chip runs 84 pixels to the edge.
            int stX = this.Width - TextRenderer.MeasureText(stText, BanLeTheme.Small).Width - 14;
            BanLeTheme.DrawBadge(g, new Rectangle(stX, 52, this.Width - stX, 22), stText, active ? BanLeTheme.Success : BanLeTheme.Danger, BanLeTheme.Small);

            string tier = CoreCols.GetString("LoaiThe", row);
            if (!string.IsNullOrEmpty(tier))
            {
                int tw = TextRenderer.MeasureText(tier, BanLeTheme.Bold).Width + 14;
                // The tier chip sits 6 pixels left of the status chip and is sized from the tier
                // text plus 14; with no LoaiThe value it is not drawn.
                BanLeTheme.DrawBadge(g, new Rectangle(stX - tw - 6, 52, tw, 22), tier.ToUpperInvariant(), BanLeTheme.TierColor(tier), BanLeTheme.Bold);
            }
        }
    }

    // ===== Đơn giữ (hold / parking) =====
    internal class HeldOrder
    {
        /// <summary>
        /// 32 hex digits without dashes; it is also the file name under which HeldOrderStore keeps
        /// the order.
        /// </summary>
        public string Id { get; set; } = Guid.NewGuid().ToString("N");
        /// <summary>
        /// Set at creation; List sorts on it with the newest first.
        /// </summary>
        public DateTime ThoiGian { get; set; } = DateTime.Now;
        public string NguoiGiu { get; set; } = CurrentUser.User;
        public string MaKH { get; set; }
        public string TenKH { get; set; }
        public string DienThoai { get; set; }
        public string DiaChi { get; set; }
        public string MaTheVip { get; set; }
        public string GhiChu { get; set; }
        public string HinhThuc { get; set; }
        public string MaKho { get; set; }
        public double TongTien { get; set; }
        public double SoLuong { get; set; }
        /// <summary>
        /// Line items, serialized by Json.NET together with the rest of the order.
        /// </summary>
        public DataTable Items { get; set; }
        public System.Collections.Generic.List<GiamGiaDon> Nguon { get; set; } // nguồn giảm giá đơn (không khởi tạo mặc định)
    }

    // Lưu trữ: thư mục %LOCALAPPDATA%\Sydara\BanLeHeld\<DB>\, mỗi đơn một file JSON.
    internal static class HeldOrderStore
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        private static string Folder
        {
            get
            {
                // Characters not allowed in file names become underscores, and a null database
                // name falls back to "db".
                string db = string.Join("_", (DbConfig.Database ?? "db").Split(System.IO.Path.GetInvalidFileNameChars()));
                string dir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), $"Sydara{System.IO.Path.DirectorySeparatorChar}BanLeHeld{System.IO.Path.DirectorySeparatorChar}{db}");
                // The path is rebuilt and the directory created on every access, so the folder
                // exists before any read or write.
                System.IO.Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void Save(HeldOrder order)
        {
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(order, Newtonsoft.Json.Formatting.None);
            // Saving an order with an existing Id overwrites its file.
            System.IO.File.WriteAllText(System.IO.Path.Combine(Folder, order.Id + ".json"), json);
        }

        public static System.Collections.Generic.List<HeldOrder> List()
        {
            var list = new System.Collections.Generic.List<HeldOrder>();
            foreach (string f in System.IO.Directory.GetFiles(Folder, "*.json"))
            {
                // A file that cannot be read or parsed is logged and skipped, so one bad file does
                // not stop the listing; a file that parses to null is dropped as well.
                try
                {
                    var o = Newtonsoft.Json.JsonConvert.DeserializeObject<HeldOrder>(System.IO.File.ReadAllText(f));
                    if (o != null) list.Add(o);
                }
                catch (Exception ex) { log.Warn("Đọc đơn giữ {0}: {1}", f, ex.Message); }
            }
            return list.OrderByDescending(o => o.ThoiGian).ToList();
        }

        public static void Delete(string id)
        {
            string path = System.IO.Path.Combine(Folder, id + ".json");
            // An unknown id does nothing.
            if (System.IO.File.Exists(path)) System.IO.File.Delete(path);
        }
    }
}
