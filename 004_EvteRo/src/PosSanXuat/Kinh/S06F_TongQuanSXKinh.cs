/*
 * Shows a production dashboard for glass work. On load, on a period change, on the refresh button
 * and every 60 seconds, LoadData asks TongQuanSXKinhRepository for one TongQuanSXKinhData snapshot
 * of the chosen period. Bind then spreads that snapshot's tables over the metric cards, the five
 * stage tiles, the order list, the breakage and stock lists, the daily output chart and the
 * confirmation log. Each load carries a version number and its own cancellation token, so only the
 * newest reply is bound. Shared string keys link cards, list items and the order filter to
 * navigation methods, which check access through ModuleRegistry before opening another form or
 * menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Menus;
using static PrineVo.Views;
using FontAwesome.Sharp;

namespace EvteRo.PosSanXuat.Kinh
{
    [MenuForm(nameof(S06F_TongQuanSXKinh), nameof(S06F_TongQuanSXKinh), "Tổng quan sản xuất kính")]
    public class S06F_TongQuanSXKinh : Form, IFormAddTap
    {
        /// <summary>
        /// One repository instance serves every load; each FetchAsync call receives the token of
        /// that load.
        /// </summary>
        private readonly TongQuanSXKinhRepository repository = new TongQuanSXKinhRepository();
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Token source of the load now running. LoadData cancels and replaces it on each new load,
        /// and the Disposed handler cancels it when the form closes.
        /// </summary>
        private CancellationTokenSource loadCts;
        /// <summary>
        /// Increased by every LoadData call. A finished load whose captured number no longer
        /// matches is stale, and its result, its error and its cleanup are all ignored.
        /// </summary>
        private int loadVersion;
        /// <summary>
        /// True while a load is in flight, so the timer tick does not stack background refreshes.
        /// Only the newest load clears it.
        /// </summary>
        private bool dangTai;
        /// <summary>
        /// Last bound snapshot, kept so the guide button can build its content from current data.
        /// It stays null until the first successful bind.
        /// </summary>
        private TongQuanSXKinhData duLieu;
        /// <summary>
        /// Order table from the last bind, kept so HienLenh can refilter it locally when the order
        /// filter changes, without fetching again.
        /// </summary>
        private DataTable lenhTable;

        /// <summary>
        /// Period keys for segKy, read back by DocKy and BindMetrics.
        /// </summary>
        private const string KyHomNay = "homnay";
        private const string Ky7Ngay = "7ngay";
        private const string KyThang = "thang";

        /// <summary>
        /// Keys shared by metric cards, list items and the order filter. KeySapGiao and KeyQuaHan
        /// are both card keys and segLocLenh keys, so a card click can pass its key straight to
        /// LocLenh.
        /// </summary>
        private const string KeyLenh = "lenh";
        private const string KeyDongKien = "dongkien";
        private const string KeySapGiao = "sapgiao";
        private const string KeyQuaHan = "quahan";
        private const string KeyVo = "vo";
        private const string KeyLamLai = "lamlai";
        private const string KeyPhieuCat = "phieucat";
        private const string KeyInTem = "intem";
        private const string KeyAll = "all";

        /// <summary>
        /// Colours for the up and down arrows on the packing delta and for warning values.
        /// </summary>
        private static readonly Color MauXanhLa = Color.FromArgb(22, 163, 74);
        private static readonly Color MauCanhBao = Color.FromArgb(194, 65, 12);

        /// <summary>
        /// Builds a new array on each access, in the same left-to-right order as the tiles in
        /// flpCongDoan. LayoutRows, BindCongDoan and the code-to-name and code-to-colour lookups
        /// all use this order.
        /// </summary>
        private SxkCongDoanTile[] Tiles => new[] { tileCat, tileMai, tileKhoan, tileToi, tileDongKien };

        /// <summary>
        /// InitializeComponent must run before SetupControls, because SetupControls wires events on
        /// the controls it creates.
        /// </summary>
        public S06F_TongQuanSXKinh()
        {
            InitializeComponent();
            SetupControls();
            // On disposal the timer stops and any pending fetch is cancelled. The awaiting
            // LoadData then ends in its OperationCanceledException catch, and its IsDisposed
            // checks stop it from touching the controls.
            Disposed += (s, e) =>
            {
                timerLamMoi.Stop();
                loadCts?.Cancel();
                loadCts?.Dispose();
                loadCts = null;
            };
        }

        #region ===[ SỰ KIỆN ]===

        /// <summary>
        /// Does nothing in the designer. The resize handler is attached before the first LayoutRows
        /// so later size changes keep the rows fitted, and the timer starts only after the first
        /// visible load is requested.
        /// </summary>
        private void S06F_TongQuanSXKinh_Load(object sender, EventArgs e)
        {
            if (DesignMode) { return; }
            flpMain.ClientSizeChanged += (s, ev) => LayoutRows();
            LayoutRows();
            LoadData(false);
            timerLamMoi.Start();
        }

        /// <summary>
        /// Registers filter items, metric cards and click routing once. Card keys, tile MaCD values
        /// and list item keys decide which form or menu each click opens.
        /// </summary>
        private void SetupControls()
        {
            segKy.SetItems(new[]
            {
                new KeyValuePair<string, string>(KyHomNay, "Hôm nay"),
                new KeyValuePair<string, string>(Ky7Ngay, "7 ngày"),
                new KeyValuePair<string, string>(KyThang, "Tháng này"),
            });
            // Changing the period triggers a full, visible reload.
            segKy.SelectedKeyChanged += (s, e) => LoadData(false);

            metrics.AddCard(KeyLenh, "Lệnh đang sản xuất");
            metrics.AddCard(KeyDongKien, "Đóng kiện hôm nay");
            metrics.AddCard(KeySapGiao, "Giao trong 2 ngày");
            metrics.AddCard(KeyQuaHan, "Quá hạn giao");
            metrics.AddCard(KeyVo, "Tấm vỡ tháng này");
            metrics.AddCard(KeyLamLai, "Chờ làm lại do vỡ");
            //// Chỉ số là con số trung tính; sắc đỏ/xanh/cam giữ làm biên báo
            //// trên icon vị trí (OverviewMetricCard.Neutral).
            foreach (OverviewMetricCard card in metrics.Cards) { card.Neutral = true; }
            metrics.GetCard(KeyLenh).ValueColor = OverviewColors.Primary(600);
            metrics.CardClicked += MoTheChiSo;

            foreach (SxkCongDoanTile tile in Tiles)
            {
                // Each tile opens the stage confirmation form preset to its own stage code.
                tile.Click += (s, e) => MoXacNhan(tile.MaCD);
            }

            lstVo.EmptyText = "Không có tấm vỡ trong tháng";
            lstVo.ItemClicked += key => MoMenu("SXK_ListPhieuVo");

            lstPhoi.EmptyText = "Chưa có dữ liệu";
            // Only the draft cutting-slip item has a key here. The efficiency and leftover-glass
            // items are built with null keys, so clicking them does nothing.
            lstPhoi.ItemClicked += key =>
            {
                if (key == KeyPhieuCat) { MoMenu("SXK_ListPhieuCat"); }
            };

            lstNhatKy.EmptyText = "Chưa có lượt xác nhận nào";
            // Items in the log carry their stage code as key and open the confirmation form for
            // that stage. The unprinted-label item carries KeyInTem only when there is something
            // to print; otherwise its key is null and the empty check ignores it.
            lstNhatKy.ItemClicked += key =>
            {
                if (key == KeyInTem) { MoMenu("S06F_InTemTamKinh"); }
                else if (!string.IsNullOrEmpty(key)) { MoXacNhan(key); }
            };

            // Only "all" exists until the first BindLenh replaces these items with counted ones.
            segLocLenh.SetItems(new[]
            {
                new KeyValuePair<string, string>(KeyAll, "Tất cả")
            });
            segLocLenh.SelectedKeyChanged += (s, e) => HienLenh();
            lstLenh.ItemActivated += MoLenh;
        }

        /// <summary>
        /// Scroller là FlowLayoutPanel nên control auto-size riêng sẽ giãn theo
        /// preferred size và để lại khoảng trống cạnh scrollbar; hàng có nhiều ô
        /// nằm ngang thì chia lại chiều rộng thủ công mỗi khi panel thay đổi.
        /// </summary>
        private void LayoutRows()
        {
            // Usable width is never below 760, so very narrow windows scroll instead of squeezing
            // the cards.
            int w = flpMain.ClientSize.Width - flpMain.Padding.Horizontal;
            if (w < 760) { w = 760; }
            metrics.Width = w;
            secCongDoan.Width = w - secCongDoan.Margin.Horizontal;
            flpRow3.Width = w;
            flpRow4.Width = w;
            //// Lệnh rộng nhất, vỡ hẹp hơn, phôi trung bình, nhật ký hẹp nhất.
            ChiaCot(flpRow3, new[] { 64, 36 });
            ChiaCot(flpRow4, new[] { 42, 27, 31 });

            // Splits the inner width of the tile row evenly, giving rounding leftovers to the
            // later tiles. With inner 1212 and five tiles the slots are 242, 242, 242, 243 and
            // 243, and each tile gets its slot minus its 10-pixel margin, but never less than 120.
            int inner = flpCongDoan.ClientSize.Width - flpCongDoan.Padding.Horizontal;
            SxkCongDoanTile[] tiles = Tiles;
            for (int i = 0; i < tiles.Length; i++)
            {
                int slot = inner / (tiles.Length - i);
                inner -= slot;
                tiles[i].Width = Math.Max(120, slot - tiles[i].Margin.Horizontal);
            }
        }

        /// <summary>Chia chiều rộng hàng theo tỉ lệ, ô cuối nhận phần dư.</summary>
        private static void ChiaCot(Control row, int[] tyLe)
        {
            int total = tyLe.Sum();
            int inner = row.Width;
            for (int i = 0; i < row.Controls.Count && i < tyLe.Length; i++)
            {
                Control c = row.Controls[i];
                int slot = i == tyLe.Length - 1 ? inner : row.Width * tyLe[i] / total;
                inner -= slot;
                c.Width = Math.Max(120, slot - c.Margin.Horizontal);
                c.Height = row.Height - c.Margin.Vertical;
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            LoadData(false);
        }

        /// <summary>
        /// The background refresh is skipped while a load is still running or the form is hidden or
        /// disposed.
        /// </summary>
        private void timerLamMoi_Tick(object sender, EventArgs e)
        {
            if (!dangTai && Visible && !IsDisposed) { LoadData(true); }
        }

        private void btnHuongDan_Click(object sender, EventArgs e)
        {
            // The guide form is built from the current snapshot through NhanHuongDan, which may
            // still be null before the first load finishes.
            MainUI.Show(new S06F_HuongDanSXKinh(NhanHuongDan(), null), false);
        }

        private Dictionary<string, string> NhanHuongDan()
        {
            return HuongDanTongQuanSXKinh.NhanDangCho(duLieu);
        }

        private void btnXacNhan_Click(object sender, EventArgs e)
        {
            // Null opens the confirmation form without a preset stage.
            MoXacNhan(null);
        }

        private void btnLenhMoi_Click(object sender, EventArgs e)
        {
            // The new-order form opens only after the permission check passes. An empty id is
            // passed to it.
            if (!CoQuyen(nameof(S06F_LenhSXKinh))) { return; }
            MainUI.Show(new S06F_LenhSXKinh(""), true);
        }

        #endregion

        #region ===[ LOAD & BIND ]===

        /// <summary>Kỳ theo mốc: hôm nay / 7 ngày gần nhất / tháng dương lịch.</summary>
        private void DocKy(out DateTime tu, out DateTime den, out string tenKy)
        {
            den = DateTime.Today;
            switch (segKy.SelectedKey)
            {
                case Ky7Ngay:
                    tu = den.AddDays(-6);
                    tenKy = "7 ngày";
                    break;
                case KyThang:
                    tu = new DateTime(den.Year, den.Month, 1);
                    tenKy = "tháng này";
                    break;
                default:
                    tu = den;
                    tenKy = "hôm nay";
                    break;
            }
        }

        /// <summary>
        /// Async void event-style loader. lamMoiNgam marks a timer refresh: it skips the wait
        /// cursor and the "…" placeholders and shows no error box, but it still logs the error.
        /// </summary>
        private async void LoadData(bool lamMoiNgam)
        {
            DocKy(out DateTime tu, out DateTime den, out string tenKy);

            // Version and token are taken before the await, so a later call can both cancel this
            // request and make its result stale.
            int version = ++loadVersion;
            loadCts?.Cancel();
            loadCts?.Dispose();
            loadCts = new CancellationTokenSource();
            CancellationToken token = loadCts.Token;
            dangTai = true;
            btnRefresh.Enabled = false;
            if (!lamMoiNgam)
            {
                Cursor = Cursors.WaitCursor;
                foreach (OverviewMetricCard card in metrics.Cards) { card.SetValue("…", ""); }
            }
            try
            {
                // ConfigureAwait(true) resumes on the UI thread, which Bind and the finally block
                // need because they touch controls.
                TongQuanSXKinhData data = await repository.FetchAsync(tu, den, token).ConfigureAwait(true);
                if (version != loadVersion || IsDisposed) { return; }
                Bind(data, tu, den, tenKy);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // A failed stale load stays silent, because a newer load already owns the screen.
                if (version != loadVersion || IsDisposed) { return; }
                log.Error("Lỗi tải tổng quan sản xuất kính: {0}", ex);
                if (!lamMoiNgam) { Msg.Error("Không tải được tổng quan sản xuất kính: " + ex.Message); }
            }
            finally
            {
                // Only the newest live load restores the button, cursor and busy flag. An older
                // load finishing late must not re-enable refresh while the newer one is still
                // running.
                if (version == loadVersion && !IsDisposed)
                {
                    dangTai = false;
                    btnRefresh.Enabled = true;
                    Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// ChiSo is expected to hold one summary row, and cs is null when it is empty. That row
        /// feeds several sections besides the metric cards. The subtitle shows one date when start
        /// equals end, and otherwise a "dd/MM – dd/MM/yyyy" range.
        /// </summary>
        private void Bind(TongQuanSXKinhData data, DateTime tu, DateTime den, string tenKy)
        {
            duLieu = data;
            DataRow cs = data.ChiSo.Rows.Count > 0 ? data.ChiSo.Rows[0] : null;
            string khoangKy = tu == den
                ? den.ToString("dd/MM/yyyy")
                : tu.ToString("dd/MM") + " – " + den.ToString("dd/MM/yyyy");
            lblSubTitle.Text = "Kỳ " + khoangKy + " · cập nhật lúc " + DateTime.Now.ToString("HH:mm")
                               + " · tự làm mới mỗi 60 giây";
            BindMetrics(cs, tenKy);
            BindCongDoan(data.CongDoan, tenKy);
            BindLenh(data.LenhChuY);
            BindVo(data.VoCongDoan, data.NguyenNhan, cs);
            BindSanLuong(data.SanLuong, den);
            BindPhoi(data.KinhDu, cs);
            BindNhatKy(data.NhatKy, cs);
        }

        /// <summary>
        /// So shows whole numbers with group separators and M2 shows one decimal, both in the
        /// current culture, for example 1234.56 gives "1,235" and "1,234.6" under an English
        /// culture.
        /// </summary>
        private static string So(double v) => v.ToString("N0");
        private static string M2(double v) => v.ToString("#,##0.0");

        /// <summary>
        /// Fills the six cards from the summary row. Counts are cast from double to int, and
        /// warning or danger colours are set only when the related count is above zero, otherwise
        /// the colour is reset to Color.Empty.
        /// </summary>
        private void BindMetrics(DataRow cs, string tenKy)
        {
            int soLenh = (int)OverviewRow.Num(cs, "SoLenhDangSX");
            metrics.SetValue(KeyLenh, So(soLenh),
                M2(OverviewRow.Num(cs, "M2TrongXuong")) + " m² · "
                + So(OverviewRow.Num(cs, "SoTamTrongXuong")) + " tấm trong xưởng");

            OverviewMetricCard cardKien = metrics.GetCard(KeyDongKien);
            cardKien.Title = "Đóng kiện " + tenKy;
            double m2Kien = OverviewRow.Num(cs, "M2DongKienKy");
            double m2Truoc = OverviewRow.Num(cs, "M2DongKienTruoc");
            cardKien.DeltaText = string.Empty;
            // The delta is shown only when the previous period had output. For 120 m² now against
            // 100 m² before, pct is 20 and the card shows "▲ 20%" in green; against 150 m² it
            // shows "▼ 20%" in the warning colour.
            if (m2Truoc > 0d)
            {
                double pct = (m2Kien - m2Truoc) * 100d / m2Truoc;
                cardKien.DeltaText = (pct >= 0d ? "▲ " : "▼ ") + Math.Abs(pct).ToString("N0") + "%";
                cardKien.DeltaColor = pct >= 0d ? MauXanhLa : MauCanhBao;
            }
            // The comparison label says "yesterday" for the today period and "previous period" for
            // the others.
            string moc = segKy.SelectedKey == KyHomNay ? "hôm qua" : "kỳ trước";
            cardKien.SetValue(So(OverviewRow.Num(cs, "DongKienKy")) + " tấm",
                M2(m2Kien) + " m² · " + moc + " " + M2(m2Truoc) + " m²");

            int sapGiao = (int)OverviewRow.Num(cs, "SoLenhSapGiao");
            int sapTre = (int)OverviewRow.Num(cs, "SoLenhSapGiaoZenvitia");
            OverviewMetricCard cardSap = metrics.GetCard(KeySapGiao);
            cardSap.ValueColor = sapTre > 0 ? OverviewColors.WarningText : Color.Empty;
            cardSap.SetValue(So(sapGiao), sapGiao == 0
                ? "không có lệnh sắp đến hạn"
                : sapTre > 0 ? So(sapTre) + " lệnh tiến độ dưới 60%" : "tiến độ đều trên 60%");

            int quaHan = (int)OverviewRow.Num(cs, "SoLenhQuaHan");
            OverviewMetricCard cardTre = metrics.GetCard(KeyQuaHan);
            cardTre.ValueColor = quaHan > 0 ? OverviewColors.DangerText : Color.Empty;
            cardTre.SetValue(So(quaHan), quaHan > 0
                ? So(OverviewRow.Num(cs, "TamQuaHan")) + " tấm chưa đóng kiện"
                : "không có lệnh trễ hạn");

            int thangVo = (int)OverviewRow.Num(cs, "ThangVo");
            double tamVo = OverviewRow.Num(cs, "TamVoThang");
            double m2Vo = OverviewRow.Num(cs, "M2VoThang");
            double m2DongThang = OverviewRow.Num(cs, "M2DongKienThang");
            OverviewMetricCard cardVo = metrics.GetCard(KeyVo);
            // If the row has no month number, the current calendar month is used for the title.
            cardVo.Title = "Tấm vỡ tháng " + (thangVo > 0 ? thangVo : DateTime.Today.Month);
            cardVo.SetValue(So(tamVo), tamVo > 0d
                ? M2(m2Vo) + " m² · " + TyLeVo(m2Vo, m2DongThang) + " sản lượng"
                : "không có tấm vỡ");

            int lamLai = (int)OverviewRow.Num(cs, "TamLamLai");
            int chua = (int)OverviewRow.Num(cs, "TamChuaCatLai");
            OverviewMetricCard cardLamLai = metrics.GetCard(KeyLamLai);
            cardLamLai.ValueColor = chua > 0 ? OverviewColors.WarningText : Color.Empty;
            cardLamLai.SetValue(So(lamLai), lamLai > 0
                ? So(chua) + " tấm chưa cắt lại"
                : "không có tấm làm lại");
        }

        /// <summary>
        /// The share is taken against broken plus packed area, not packed area alone: 5 m² broken
        /// and 95 m² packed gives "5.0%". The result is "—" when both are zero.
        /// </summary>
        private static string TyLeVo(double m2Vo, double m2Dong)
        {
            double tong = m2Vo + m2Dong;
            return tong > 0d ? (m2Vo * 100d / tong).ToString("N1") + "%" : "—";
        }

        /// <summary>
        /// The stage table is keyed by MaCD without regard to case. ToDictionary throws if two rows
        /// share a code. A tile whose code has no row receives a null row.
        /// </summary>
        private void BindCongDoan(DataTable table, string tenKy)
        {
            Dictionary<string, DataRow> map = table.Rows.Cast<DataRow>()
                .ToDictionary(r => OverviewRow.Text(r, "MaCD"), StringComparer.OrdinalIgnoreCase);
            // Picks the non-packing stage with the largest waiting count, and only if that count
            // is at least 5. For ties, the row that comes first in the table wins, because
            // OrderByDescending keeps the original order of equal items.
            string tonNhieu = map.Values
                .Where(r => !string.Equals(OverviewRow.Text(r, "MaCD"), "DONGKIEN", StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(r => OverviewRow.Num(r, "Cho"))
                .Where(r => OverviewRow.Num(r, "Cho") >= 5)
                .Select(r => OverviewRow.Text(r, "MaCD"))
                .FirstOrDefault();
            string kyLabel = "Xong " + tenKy;
            secCongDoan.Hint = "xám nhạt: chờ · xám đậm: đang làm · xanh: xong " + tenKy;
            foreach (SxkCongDoanTile tile in Tiles)
            {
                map.TryGetValue(tile.MaCD, out DataRow r);
                bool nhieu = string.Equals(tile.MaCD, tonNhieu, StringComparison.OrdinalIgnoreCase);
                string ghiChu;
                // A highlighted tile's note replaces its usual work and done area text. The
                // drilling tile always shows its fixed note instead of the areas.
                if (nhieu) { ghiChu = "Tồn chờ nhiều nhất xưởng"; }
                else if (tile.MaCD == "KHOAN")
                {
                    ghiChu = "Chỉ tính tấm cần khoan";
                }
                else
                {
                    ghiChu = "Đang làm " + M2(OverviewRow.Num(r, "DangM2")) + " m² · xong "
                             + M2(OverviewRow.Num(r, "XongKyM2")) + " m²";
                }
                tile.SetValues(
                    (int)OverviewRow.Num(r, "Cho"), M2(OverviewRow.Num(r, "ChoM2")),
                    (int)OverviewRow.Num(r, "Dang"),
                    (int)OverviewRow.Num(r, "XongKy"),
                    kyLabel, ghiChu, nhieu);
            }
        }

        /// <summary>
        /// When the month has no broken sheets, both lists are cleared and the per-stage and cause
        /// tables are not read at all.
        /// </summary>
        private void BindVo(DataTable congDoan, DataTable nguyenNhan, DataRow cs)
        {
            double tam = OverviewRow.Num(cs, "TamVoThang");
            double m2 = OverviewRow.Num(cs, "M2VoThang");
            int thang = (int)OverviewRow.Num(cs, "ThangVo");
            secVo.Title = "Kính vỡ tháng " + (thang > 0 ? thang : DateTime.Today.Month);
            secVo.Hint = tam > 0d
                ? So(tam) + " tấm · " + M2(m2) + " m² · "
                  + TyLeVo(m2, OverviewRow.Num(cs, "M2DongKienThang")) + " sản lượng"
                : string.Empty;

            if (tam <= 0d)
            {
                lstVo.SetGroups(new OverviewGroup[0]);
                lstVo.SetItems(new OverviewItem[0]);
                return;
            }
            // The per-stage table is keyed by CongDoanVo without regard to case. The order of xep
            // fixes the display order and reuses each tile's colour, so the stages match the tile
            // row above.
            Dictionary<string, DataRow> map = congDoan.Rows.Cast<DataRow>()
                .ToDictionary(r => OverviewRow.Text(r, "CongDoanVo"), StringComparer.OrdinalIgnoreCase);
            List<OverviewItem> items = new List<OverviewItem>();
            (string Ma, string Ten, Color Mau)[] xep =
            {
                ("CAT", "Cắt", tileCat.Mau),
                ("MAI", "Mài", tileMai.Mau),
                ("KHOAN", "Khoan", tileKhoan.Mau),
                ("TOI", "Tôi (lò)", tileToi.Mau),
                ("DONGKIEN", "Đóng kiện / vận chuyển", OverviewColors.Slate500),
                ("CONGTRINH", "Tại công trình", OverviewColors.Slate400),
            };
            foreach ((string Ma, string Ten, Color Mau) o in xep)
            {
                map.TryGetValue(o.Ma, out DataRow r);
                double n = OverviewRow.Num(r, "SoTam");
                //// Dải vỡ tại công trình thường trống; bỏ dòng đó cho khỏi mất trật tự.
                if (n <= 0d && o.Ma == "CONGTRINH") { continue; }
                // Stages with zero sheets stay listed but in grey, so the sequence keeps its
                // shape. Only the on-site line is dropped when it is empty.
                items.Add(new OverviewItem(KeyVo, o.Ten, n, So(n) + " tấm", o.Mau)
                {
                    Group = "Theo công đoạn phát hiện",
                    Note = M2(OverviewRow.Num(r, "M2")) + " m²",
                    ValueColor = n > 0d ? Color.Empty : OverviewColors.Slate400
                });
            }
            //// "Vỡ sau lò tôi" là công đoạn phát hiện (trùng dòng TOI bên trên),
            //// kéo lên đây còn vì nó kèm theo toàn bộ công sức cắt, mài, khoan mất.
            map.TryGetValue("TOI", out DataRow row);
            double voLo = OverviewRow.Num(row, "SoTam");
            // Cause rows are marked ExcludeFromStack, so their counts do not add to the stage
            // total again.
            foreach (DataRow r in nguyenNhan.Rows)
            {
                double n = OverviewRow.Num(r, "SoTam");
                items.Add(new OverviewItem(KeyVo, OverviewRow.Text(r, "TenNN"), n, So(n) + " tấm",
                    OverviewColors.Slate400)
                {
                    Group = "Nguyên nhân hay gặp",
                    ExcludeFromStack = true
                });
            }
            if (voLo > 0d)
            {
                items.Add(new OverviewItem(KeyVo, "Vỡ sau lò tôi mất trọn công cắt, mài, khoan", voLo,
                    So(voLo) + " tấm", OverviewColors.Warning(1))
                {
                    Group = "Nguyên nhân hay gặp",
                    Icon = IconChar.TriangleExclamation,
                    ValueColor = MauCanhBao,
                    ExcludeFromStack = true
                });
            }
            lstVo.SetGroups(new[]
            {
                new OverviewGroup("Theo công đoạn phát hiện", ""),
                new OverviewGroup("Nguyên nhân hay gặp", "")
            });
            lstVo.SetItems(items);
        }

        /// <summary>
        /// Adds one column per table row in the order returned. The average counts only days with
        /// output: 100, 0 and 50 m² give a total of 150 over 2 days, shown as 75.0 m² per day.
        /// </summary>
        private void BindSanLuong(DataTable table, DateTime den)
        {
            List<SxkCotNgay> cot = new List<SxkCotNgay>();
            double tong = 0d;
            int soNgayCo = 0;
            foreach (DataRow r in table.Rows)
            {
                DateTime ngay = Convert.ToDateTime(r["Ngay"]);
                double m2 = OverviewRow.Num(r, "M2");
                double n = OverviewRow.Num(r, "SoTam");
                if (m2 > 0d) { tong += m2; soNgayCo++; }
                bool hienTai = ngay.Date == den.Date;
                // Sundays are labelled "CN" except when that Sunday is the end date, which keeps
                // its date label and is marked as the current column.
                string nhan = ngay.DayOfWeek == DayOfWeek.Sunday && !hienTai
                    ? "CN"
                    : ngay.ToString("dd/MM");
                cot.Add(new SxkCotNgay(nhan, m2, m2 > 0d ? M2(m2) : string.Empty,
                    ngay.ToString("dd/MM/yyyy") + "\nĐóng kiện: " + So(n) + " tấm · " + M2(m2) + " m²",
                    hienTai));
            }
            chartSanLuong.SetCots(cot);
            secSanLuong.Hint = soNgayCo > 0
                ? "m² đóng kiện · TB " + M2(tong / soNgayCo) + " m²/ngày có sản lượng"
                : "m² đóng kiện mỗi ngày";
        }

        private void BindPhoi(DataTable kinhDu, DataRow cs)
        {
            int phieuCat = (int)OverviewRow.Num(cs, "PhieuCatNhap");
            int thang = (int)OverviewRow.Num(cs, "ThangVo");
            List<OverviewItem> items = new List<OverviewItem>
            {
                new OverviewItem(KeyPhieuCat, "Phiếu cắt nháp chờ ghi kho", phieuCat, So(phieuCat),
                    OverviewColors.Warning(1))
                {
                    Icon = IconChar.Scissors,
                    ValueColor = phieuCat > 0 ? MauCanhBao : OverviewColors.Slate400
                }
            };
            // The efficiency value is read only when the column exists and the summary row is
            // present, and "—" is shown for DBNull. The gauge item has value 0 and a null key, so
            // it adds no bar and cannot be clicked.
            object heso = cs != null && cs.Table.Columns.Contains("HieuSuatCat") ? cs["HieuSuatCat"] : DBNull.Value;
            double m2Nguon = OverviewRow.Num(cs, "M2NguonCatThang");
            items.Add(new OverviewItem(null, "Hiệu suất cắt tháng " + (thang > 0 ? thang : DateTime.Today.Month),
                0d, heso == DBNull.Value ? "—" : Convert.ToDouble(heso).ToString("N1") + "%",
                OverviewColors.Primary(400))
            {
                Icon = IconChar.Gauge,
                Note = m2Nguon > 0d ? M2(m2Nguon) + " m² phôi" : string.Empty
            });
            foreach (DataRow r in kinhDu.Rows)
            {
                double m2 = OverviewRow.Num(r, "M2");
                items.Add(new OverviewItem(null, OverviewRow.Text(r, "TenHang"), m2, M2(m2) + " m²",
                    OverviewColors.Primary(300))
                {
                    Group = "Kính dư trong kho",
                    Note = So(OverviewRow.Num(r, "SoMau")) + " mẩu"
                });
            }
            // The leftover-stock group header shows totals from the summary row, not a sum of the
            // listed items.
            lstPhoi.SetGroups(new[] { new OverviewGroup("Kính dư trong kho",
                So(OverviewRow.Num(cs, "KinhDuSoMau")) + " mẩu · "
                + M2(OverviewRow.Num(cs, "KinhDuM2")) + " m²") });
            lstPhoi.SetItems(items);
        }

        private void BindNhatKy(DataTable table, DataRow cs)
        {
            // The print row is clickable only when there are sheets waiting for a label.
            int choIn = (int)OverviewRow.Num(cs, "TamChuaInTem");
            List<OverviewItem> items = new List<OverviewItem>
            {
                new OverviewItem(choIn > 0 ? KeyInTem : null, "Tấm chưa in tem", choIn, So(choIn),
                    OverviewColors.Slate500)
                {
                    Icon = IconChar.Print,
                    Note = choIn > 0 ? "bấm để in" : string.Empty,
                    ValueColor = choIn > 0 ? Color.Empty : OverviewColors.Slate400
                }
            };
            foreach (DataRow r in table.Rows)
            {
                string ma = OverviewRow.Text(r, "MaCD");
                int tt = (int)OverviewRow.Num(r, "TrangThaiMoi");
                DateTime thoiGian = Convert.ToDateTime(r["ThoiGian"]);
                // Status 2 is shown as a completed confirmation with a check icon and no suffix.
                // Status 1 is shown as "in progress", and any other value as a withdrawn
                // confirmation, both with the dot icon.
                string hanhDong = tt == 2 ? string.Empty
                    : tt == 1 ? " đang làm"
                    : " bỏ xác nhận";
                string nguoi = OverviewRow.Text(r, "NguoiDung");
                items.Add(new OverviewItem(ma,
                    TenCongDoan(ma) + " · " + So(OverviewRow.Num(r, "SoTam")) + " tấm" + hanhDong,
                    0d, thoiGian.Date == DateTime.Today ? thoiGian.ToString("HH:mm") : thoiGian.ToString("dd/MM HH:mm"), MauCongDoan(ma))
                {
                    Group = "Lượt xác nhận",
                    Icon = tt == 2 ? IconChar.CircleCheck : IconChar.CircleDot,
                    Note = OverviewRow.Text(r, "SoLenh") + (nguoi.Length > 0 ? " · " + nguoi : string.Empty),
                    ValueColor = OverviewColors.Slate500
                });
            }
            lstNhatKy.SetGroups(new[] { new OverviewGroup("Lượt xác nhận", "") });
            lstNhatKy.SetItems(items);
        }

        /// <summary>
        /// Maps a stage code to the tile's display name, ignoring case. An unknown code is returned
        /// unchanged, and MauCongDoan falls back to Slate400 for it.
        /// </summary>
        private string TenCongDoan(string ma)
        {
            SxkCongDoanTile tile = Tiles.FirstOrDefault(t =>
                string.Equals(t.MaCD, ma, StringComparison.OrdinalIgnoreCase));
            return tile != null ? tile.TenCongDoan : ma;
        }

        private Color MauCongDoan(string ma)
        {
            SxkCongDoanTile tile = Tiles.FirstOrDefault(t =>
                string.Equals(t.MaCD, ma, StringComparison.OrdinalIgnoreCase));
            return tile != null ? tile.Mau : OverviewColors.Slate400;
        }

        /// <summary>
        /// Lệnh cần chú ý, gộp quá hạn và sắp hạn 2 ngày.
        /// </summary>
        private void BindLenh(DataTable table)
        {
            lenhTable = table;
            string key = segLocLenh.SelectedKey;
            int quaHan = table.Rows.Cast<DataRow>().Count(r => OverviewRow.Num(r, "SoNgayCon") < 0d);
            segLocLenh.SetItems(new[]
            {
                new KeyValuePair<string, string>(KeyAll, "Tất cả " + table.Rows.Count),
                new KeyValuePair<string, string>(KeyQuaHan, "Quá hạn " + quaHan),
                new KeyValuePair<string, string>(KeySapGiao, "Sắp giao " + (table.Rows.Count - quaHan)),
            });
            if (!string.IsNullOrEmpty(key) && key != KeyAll) { segLocLenh.SelectedKey = key; }
            HienLenh();
        }

        private void HienLenh()
        {
            // Before the first bind there is no table, so the list is cleared.
            if (lenhTable == null) { lstLenh.SetItems(null); return; }
            string key = segLocLenh.SelectedKey;
            List<DataRow> rows = lenhTable.Rows.Cast<DataRow>()
                .Where(r => key == KeyQuaHan ? OverviewRow.Num(r, "SoNgayCon") < 0d
                          : key == KeySapGiao ? OverviewRow.Num(r, "SoNgayCon") >= 0d
                          : true)
                .ToList();
            lstLenh.SetItems(rows.Select(TaoDongLenh));

            // Remaining sheets are SoTam minus TamXong summed over the filtered rows, for example
            // 40−25 plus 10−0 gives 25.
            double soTamConLai = rows.Sum(r => OverviewRow.Num(r, "SoTam") - OverviewRow.Num(r, "TamXong"));
            secLenh.Hint = rows.Count == 0
                ? "quá hạn hoặc giao trong 2 ngày"
                : So(rows.Count) + " lệnh · " + So(soTamConLai) + " tấm chưa đóng kiện · nhấp đúp để mở lệnh";
        }

        /// <summary>
        /// Converts one order row into a list item. -3 days left reads "Quá 3 ngày", 0 reads "Giao
        /// hôm nay" and 2 reads "Còn 2 ngày". NgayGiao is optional: it is blank when the column is
        /// missing or the value is DBNull.
        /// </summary>
        private SxkLenhChuYItem TaoDongLenh(DataRow r)
        {
            int ngayCon = (int)OverviewRow.Num(r, "SoNgayCon");
            string maKet = OverviewRow.Text(r, "CongDoanKet");
            object ngayGiao = r.Table.Columns.Contains("NgayGiao") ? r["NgayGiao"] : DBNull.Value;
            return new SxkLenhChuYItem
            {
                Id = (long)OverviewRow.Num(r, "ID"),
                SoLenh = OverviewRow.Text(r, "SoLenh"),
                SoHD = OverviewRow.Text(r, "SoHD"),
                KhachHang = OverviewRow.Text(r, "TenKH"),
                CongTrinh = OverviewRow.Text(r, "CongTrinh"),
                NgayGiao = ngayGiao == DBNull.Value ? string.Empty : Convert.ToDateTime(ngayGiao).ToString("dd/MM"),
                NhanHan = ngayCon < 0 ? "Quá " + (-ngayCon) + " ngày"
                    : ngayCon == 0 ? "Giao hôm nay" : "Còn " + ngayCon + " ngày",
                MucHan = ngayCon < 0 ? SxkHanGiao.QuaHan : SxkHanGiao.SapDen,
                SoTam = (int)OverviewRow.Num(r, "SoTam"),
                M2Text = M2(OverviewRow.Num(r, "M2")),
                TyLe = OverviewRow.Num(r, "TyLe"),
                KetText = string.IsNullOrEmpty(maKet) ? string.Empty
                    : TenCongDoan(maKet) + " · " + So(OverviewRow.Num(r, "SoTamKet")) + " tấm",
                KetColor = MauCongDoan(maKet),
                SoTamVo = (int)OverviewRow.Num(r, "SoTamVo")
            };
        }

        /// <summary>Bấm chỉ số trên thẻ tổng quan thì lọc nhanh lưới lệnh.</summary>
        private void LocLenh(string key)
        {
            // The key must be one of the segLocLenh keys (overdue or due soon), as MoTheChiSo
            // passes it. The order row is scrolled into view so the filtered list is visible.
            segLocLenh.SelectedKey = key;
            flpMain.ScrollControlIntoView(flpRow3);
        }

        private void btnBangKeLenh_Click(object sender, EventArgs e)
        {
            MoMenu("SXK_ListLenhSX");
        }

        private void MoLenh(SxkLenhChuYItem item)
        {
            // Rows with no positive id cannot be opened. The permission check runs last, so its
            // warning appears only for a real order.
            if (item == null || item.Id <= 0 || !CoQuyen(nameof(S06F_LenhSXKinh))) { return; }
            MainUI.Show(new S06F_LenhSXKinh(item.Id.ToString()), true);
        }

        #endregion

        #region ===[ ĐIỀU HƯỚNG ]===

        /// <summary>
        /// Routes a card click: orders and breakage open list menus, packing opens the packing
        /// stage, due-soon and overdue filter the order list in place, and re-cut opens the cutting
        /// stage. Unknown keys do nothing.
        /// </summary>
        private void MoTheChiSo(string key)
        {
            switch (key)
            {
                case KeyLenh:
                    MoMenu("SXK_ListLenhSX");
                    break;
                case KeyDongKien:
                    MoXacNhan("DONGKIEN");
                    break;
                case KeySapGiao:
                case KeyQuaHan:
                    LocLenh(key);
                    break;
                case KeyVo:
                    MoMenu("SXK_ListPhieuVo");
                    break;
                case KeyLamLai:
                    MoXacNhan("CAT");
                    break;
            }
        }

        private void MoXacNhan(string maCD)
        {
            if (!CoQuyen(nameof(S06F_XacNhanCongDoanKinh))) { return; }
            MainUI.Show(new S06F_XacNhanCongDoanKinh(maCD), true);
        }

        /// <summary>
        /// Shows a warning and returns false when the current user may not open the named form.
        /// </summary>
        private bool CoQuyen(string menu)
        {
            if (ModuleRegistry.CanAccess(menu)) { return true; }
            Msg.Warning("Bạn chưa được phân quyền mở chức năng này.");
            return false;
        }

        /// <summary>
        /// Besides access, this requires the menu to be registered and not empty before it is
        /// opened from this form.
        /// </summary>
        private void MoMenu(string menu)
        {
            PrineVo.Menus.MenuInfo info = ModuleRegistry.GetMenu(menu);
            if (info == null || info.IsEmpty || !ModuleRegistry.CanAccess(menu))
            {
                Msg.Warning("Bạn chưa được phân quyền mở chức năng này.");
                return;
            }
            info.OpenMenu(this);
        }

        #endregion

        #region ===[ DESIGNER ]===

        /// <summary>
        /// Container for the non-visual components. The refresh timer is created inside it, so
        /// disposing the form disposes the timer as well.
        /// </summary>
        private IContainer components = null;
        private Panel pnlHeader;
        private SydaraLabel lblSubTitle;
        private SydaraLabel lblTitle;
        private CustomFlowLayoutPanel flpActions;
        private OverviewSegmentedFilter segKy;
        private NormalButton btnHuongDan;
        private NormalButton btnRefresh;
        private NormalButton btnXacNhan;
        private NormalButton btnLenhMoi;
        private CustomFlowLayoutPanel flpMain;
        private OverviewMetricsPanel metrics;
        private OverviewSection secCongDoan;
        private CustomFlowLayoutPanel flpCongDoan;
        private SxkCongDoanTile tileCat;
        private SxkCongDoanTile tileMai;
        private SxkCongDoanTile tileKhoan;
        private SxkCongDoanTile tileToi;
        private SxkCongDoanTile tileDongKien;
        private CustomFlowLayoutPanel flpRow3;
        private OverviewSection secLenh;
        private SxkLenhChuYList lstLenh;
        private Panel pnlLenhTool;
        private OverviewSegmentedFilter segLocLenh;
        private NormalButton btnBangKeLenh;
        private OverviewSection secVo;
        private OverviewBreakdownList lstVo;
        private CustomFlowLayoutPanel flpRow4;
        private OverviewSection secSanLuong;
        private SxkCotNgayChart chartSanLuong;
        private OverviewSection secPhoi;
        private OverviewBreakdownList lstPhoi;
        private OverviewSection secNhatKy;
        private OverviewBreakdownList lstNhatKy;
        /// <summary>
        /// Fires every 60000 ms, which matches the "every 60 seconds" note in the subtitle.
        /// </summary>
        private System.Windows.Forms.Timer timerLamMoi;

        /// <summary>
        /// Releases the component container before the base disposal. The Disposed event handler
        /// from the constructor also stops the timer and cancels any pending load.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree: a top header with title, subtitle and action strip, and a
        /// top-down scrolling panel holding the metrics, the stage tiles, row 3 (orders and
        /// breakage) and row 4 (output, stock, log). Layout is suspended while properties are set.
        /// Sizes here are only starting values, because LayoutRows resizes the rows at load time.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            pnlHeader = new Panel();
            lblSubTitle = new SydaraLabel();
            lblTitle = new SydaraLabel();
            flpActions = new CustomFlowLayoutPanel();
            segKy = new OverviewSegmentedFilter();
            btnHuongDan = new NormalButton();
            btnRefresh = new NormalButton();
            btnXacNhan = new NormalButton();
            btnLenhMoi = new NormalButton();
            flpMain = new CustomFlowLayoutPanel();
            metrics = new OverviewMetricsPanel();
            secCongDoan = new OverviewSection();
            flpCongDoan = new CustomFlowLayoutPanel();
            tileCat = new SxkCongDoanTile();
            tileMai = new SxkCongDoanTile();
            tileKhoan = new SxkCongDoanTile();
            tileToi = new SxkCongDoanTile();
            tileDongKien = new SxkCongDoanTile();
            flpRow3 = new CustomFlowLayoutPanel();
            secLenh = new OverviewSection();
            lstLenh = new SxkLenhChuYList();
            pnlLenhTool = new Panel();
            segLocLenh = new OverviewSegmentedFilter();
            btnBangKeLenh = new NormalButton();
            secVo = new OverviewSection();
            lstVo = new OverviewBreakdownList();
            flpRow4 = new CustomFlowLayoutPanel();
            secSanLuong = new OverviewSection();
            chartSanLuong = new SxkCotNgayChart();
            secPhoi = new OverviewSection();
            lstPhoi = new OverviewBreakdownList();
            secNhatKy = new OverviewSection();
            lstNhatKy = new OverviewBreakdownList();
            timerLamMoi = new System.Windows.Forms.Timer(components);
            pnlHeader.SuspendLayout();
            flpActions.SuspendLayout();
            flpMain.SuspendLayout();
            secCongDoan.SuspendLayout();
            flpCongDoan.SuspendLayout();
            flpRow3.SuspendLayout();
            secLenh.SuspendLayout();
            pnlLenhTool.SuspendLayout();
            secVo.SuspendLayout();
            flpRow4.SuspendLayout();
            secSanLuong.SuspendLayout();
            secPhoi.SuspendLayout();
            secNhatKy.SuspendLayout();
            SuspendLayout();
            // 
            // pnlHeader
            // 
            pnlHeader.BackColor = Color.White;
            pnlHeader.Controls.Add(lblSubTitle);
            pnlHeader.Controls.Add(lblTitle);
            pnlHeader.Controls.Add(flpActions);
            pnlHeader.Dock = DockStyle.Top;
            pnlHeader.Location = new Point(0, 0);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Padding = new Padding(12, 6, 12, 6);
            pnlHeader.Size = new Size(1280, 64);
            pnlHeader.TabIndex = 0;
            // 
            // lblSubTitle
            // 
            lblSubTitle.BackColor = Color.Transparent;
            lblSubTitle.Dock = DockStyle.Top;
            lblSubTitle.Font = new Font("Segoe UI", 9F);
            lblSubTitle.ForeColor = Color.FromArgb(100, 116, 139);
            lblSubTitle.IconChar = IconChar.None;
            lblSubTitle.IconSize = 26;
            lblSubTitle.Location = new Point(12, 38);
            lblSubTitle.Name = "lblSubTitle";
            lblSubTitle.Size = new Size(616, 20);
            lblSubTitle.TabIndex = 1;
            lblSubTitle.Text = "Đang tải…";
            // 
            // lblTitle
            // 
            lblTitle.BackColor = Color.Transparent;
            lblTitle.Dock = DockStyle.Top;
            lblTitle.Font = new Font("Segoe UI", 14F, FontStyle.Bold);
            lblTitle.ForeColor = Color.FromArgb(15, 23, 42);
            lblTitle.IconChar = IconChar.Industry;
            lblTitle.IconSize = 26;
            lblTitle.Location = new Point(12, 6);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(616, 32);
            lblTitle.TabIndex = 0;
            lblTitle.Text = "Tổng quan sản xuất kính";
            // 
            // flpActions
            // 
            flpActions.BackColor = Color.White;
            flpActions.Controls.Add(btnHuongDan);
            flpActions.Controls.Add(segKy);
            flpActions.Controls.Add(btnRefresh);
            flpActions.Controls.Add(btnXacNhan);
            flpActions.Controls.Add(btnLenhMoi);
            flpActions.Dock = DockStyle.Right;
            flpActions.Location = new Point(448, 6);
            flpActions.Name = "flpActions";
            flpActions.Size = new Size(820, 52);
            flpActions.TabIndex = 2;
            flpActions.WrapContents = false;
            // 
            // btnHuongDan
            // 
            btnHuongDan.BackColor = Color.White;
            btnHuongDan.BorderRadius = 6;
            btnHuongDan.Cursor = Cursors.Hand;
            btnHuongDan.FlatAppearance.BorderSize = 0;
            btnHuongDan.FlatStyle = FlatStyle.Flat;
            btnHuongDan.Font = new Font("Segoe UI", 9.75F);
            btnHuongDan.IconChar = IconChar.BookOpen;
            btnHuongDan.IconFont = IconFont.Auto;
            btnHuongDan.IconSize = 15;
            btnHuongDan.Kind = ButtonKind.Normal;
            btnHuongDan.Location = new Point(0, 14);
            btnHuongDan.Margin = new Padding(0, 14, 10, 0);
            btnHuongDan.Name = "btnHuongDan";
            btnHuongDan.Padding = new Padding(8, 0, 10, 0);
            btnHuongDan.Size = new Size(170, 30);
            btnHuongDan.TabIndex = 4;
            btnHuongDan.Text = "Hướng dẫn tổng quan";
            btnHuongDan.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnHuongDan.UseVisualStyleBackColor = false;
            btnHuongDan.Variant = ButtonVariant.Outline;
            btnHuongDan.Click += btnHuongDan_Click;
            // 
            // segKy
            // 
            segKy.Location = new Point(0, 14);
            segKy.Margin = new Padding(0, 14, 10, 0);
            segKy.Name = "segKy";
            segKy.Size = new Size(240, 30);
            segKy.TabIndex = 0;
            // 
            // btnRefresh
            // 
            btnRefresh.BackColor = Color.White;
            btnRefresh.BorderRadius = 6;
            btnRefresh.Cursor = Cursors.Hand;
            btnRefresh.FlatAppearance.BorderSize = 0;
            btnRefresh.FlatStyle = FlatStyle.Flat;
            btnRefresh.Font = new Font("Segoe UI", 9.75F);
            btnRefresh.IconChar = IconChar.Rotate;
            btnRefresh.IconFont = IconFont.Auto;
            btnRefresh.IconSize = 15;
            btnRefresh.Kind = ButtonKind.Normal;
            btnRefresh.Location = new Point(250, 14);
            btnRefresh.Margin = new Padding(0, 14, 6, 0);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Padding = new Padding(8, 0, 10, 0);
            btnRefresh.Size = new Size(92, 30);
            btnRefresh.TabIndex = 1;
            btnRefresh.Text = "Làm mới";
            btnRefresh.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnRefresh.UseVisualStyleBackColor = false;
            btnRefresh.Variant = ButtonVariant.Outline;
            btnRefresh.Click += btnRefresh_Click;
            // 
            // btnXacNhan
            // 
            btnXacNhan.BackColor = Color.White;
            btnXacNhan.BorderRadius = 6;
            btnXacNhan.Cursor = Cursors.Hand;
            btnXacNhan.FlatAppearance.BorderSize = 0;
            btnXacNhan.FlatStyle = FlatStyle.Flat;
            btnXacNhan.Font = new Font("Segoe UI", 9.75F);
            btnXacNhan.IconChar = IconChar.Barcode;
            btnXacNhan.IconFont = IconFont.Auto;
            btnXacNhan.IconSize = 15;
            btnXacNhan.Kind = ButtonKind.Normal;
            btnXacNhan.Location = new Point(348, 14);
            btnXacNhan.Margin = new Padding(0, 14, 6, 0);
            btnXacNhan.Name = "btnXacNhan";
            btnXacNhan.Padding = new Padding(8, 0, 10, 0);
            btnXacNhan.Size = new Size(158, 30);
            btnXacNhan.TabIndex = 2;
            btnXacNhan.Text = "Xác nhận công đoạn";
            btnXacNhan.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnXacNhan.UseVisualStyleBackColor = false;
            btnXacNhan.Variant = ButtonVariant.Outline;
            btnXacNhan.Click += btnXacNhan_Click;
            // 
            // btnLenhMoi
            // 
            btnLenhMoi.BackColor = Color.White;
            btnLenhMoi.BorderRadius = 6;
            btnLenhMoi.Cursor = Cursors.Hand;
            btnLenhMoi.FlatAppearance.BorderSize = 0;
            btnLenhMoi.FlatStyle = FlatStyle.Flat;
            btnLenhMoi.Font = new Font("Segoe UI", 9.75F);
            btnLenhMoi.IconChar = IconChar.Plus;
            btnLenhMoi.IconFont = IconFont.Auto;
            btnLenhMoi.IconSize = 15;
            btnLenhMoi.Kind = ButtonKind.Normal;
            btnLenhMoi.Location = new Point(512, 14);
            btnLenhMoi.Margin = new Padding(0, 14, 0, 0);
            btnLenhMoi.Name = "btnLenhMoi";
            btnLenhMoi.Padding = new Padding(8, 0, 10, 0);
            btnLenhMoi.Size = new Size(118, 30);
            btnLenhMoi.TabIndex = 3;
            btnLenhMoi.Text = "Lệnh SX mới";
            btnLenhMoi.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnLenhMoi.UseVisualStyleBackColor = false;
            btnLenhMoi.Variant = ButtonVariant.Primary;
            btnLenhMoi.Click += btnLenhMoi_Click;
            // 
            // flpMain
            // 
            flpMain.AutoScroll = true;
            flpMain.BackColor = Color.FromArgb(245, 248, 253);
            flpMain.Controls.Add(metrics);
            flpMain.Controls.Add(secCongDoan);
            flpMain.Controls.Add(flpRow3);
            flpMain.Controls.Add(flpRow4);
            flpMain.Dock = DockStyle.Fill;
            flpMain.FlowDirection = FlowDirection.TopDown;
            flpMain.Location = new Point(0, 64);
            flpMain.Name = "flpMain";
            flpMain.Padding = new Padding(8, 10, 8, 12);
            flpMain.Size = new Size(1280, 736);
            flpMain.TabIndex = 1;
            flpMain.WrapContents = false;
            // 
            // metrics
            // 
            metrics.BackColor = Color.FromArgb(245, 248, 253);
            metrics.Location = new Point(8, 10);
            metrics.Margin = new Padding(0, 0, 0, 8);
            metrics.Name = "metrics";
            metrics.Size = new Size(1240, 96);
            metrics.TabIndex = 0;
            // 
            // secCongDoan
            // 
            secCongDoan.Controls.Add(flpCongDoan);
            secCongDoan.Hint = "xám nhạt: chờ · xám đậm: đang làm · xanh: xong trong kỳ";
            secCongDoan.Location = new Point(12, 118);
            secCongDoan.Margin = new Padding(4, 4, 4, 8);
            secCongDoan.Name = "secCongDoan";
            secCongDoan.Padding = new Padding(1, 38, 1, 6);
            secCongDoan.Size = new Size(1232, 206);
            secCongDoan.TabIndex = 1;
            secCongDoan.Title = "Dòng chảy công đoạn";
            // 
            // flpCongDoan
            // 
            flpCongDoan.BackColor = Color.White;
            flpCongDoan.Controls.Add(tileCat);
            flpCongDoan.Controls.Add(tileMai);
            flpCongDoan.Controls.Add(tileKhoan);
            flpCongDoan.Controls.Add(tileToi);
            flpCongDoan.Controls.Add(tileDongKien);
            flpCongDoan.Dock = DockStyle.Fill;
            flpCongDoan.Location = new Point(1, 38);
            flpCongDoan.Name = "flpCongDoan";
            flpCongDoan.Padding = new Padding(9, 0, 9, 0);
            flpCongDoan.Size = new Size(1230, 162);
            flpCongDoan.TabIndex = 0;
            flpCongDoan.WrapContents = false;
            // 
            // tileCat
            // 
            tileCat.MaCD = "CAT";
            tileCat.Margin = new Padding(5, 0, 5, 0);
            tileCat.Mau = Color.FromArgb(14, 165, 233);
            tileCat.Name = "tileCat";
            tileCat.Size = new Size(232, 150);
            tileCat.Step = 1;
            tileCat.TabIndex = 0;
            tileCat.TenCongDoan = "Cắt";
            // 
            // tileMai
            // 
            tileMai.MaCD = "MAI";
            tileMai.Margin = new Padding(5, 0, 5, 0);
            tileMai.Mau = Color.FromArgb(124, 58, 237);
            tileMai.Name = "tileMai";
            tileMai.Size = new Size(232, 150);
            tileMai.Step = 2;
            tileMai.TabIndex = 1;
            tileMai.TenCongDoan = "Mài";
            // 
            // tileKhoan
            // 
            tileKhoan.MaCD = "KHOAN";
            tileKhoan.Margin = new Padding(5, 0, 5, 0);
            tileKhoan.Mau = Color.FromArgb(13, 148, 136);
            tileKhoan.Name = "tileKhoan";
            tileKhoan.Size = new Size(232, 150);
            tileKhoan.Step = 3;
            tileKhoan.TabIndex = 2;
            tileKhoan.TenCongDoan = "Khoan";
            // 
            // tileToi
            // 
            tileToi.MaCD = "TOI";
            tileToi.Margin = new Padding(5, 0, 5, 0);
            tileToi.Mau = Color.FromArgb(217, 119, 6);
            tileToi.Name = "tileToi";
            tileToi.Size = new Size(232, 150);
            tileToi.Step = 4;
            tileToi.TabIndex = 3;
            tileToi.TenCongDoan = "Tôi";
            // 
            // tileDongKien
            // 
            tileDongKien.MaCD = "DONGKIEN";
            tileDongKien.Margin = new Padding(5, 0, 5, 0);
            tileDongKien.Mau = Color.FromArgb(22, 163, 74);
            tileDongKien.Name = "tileDongKien";
            tileDongKien.Size = new Size(232, 150);
            tileDongKien.Step = 5;
            tileDongKien.TabIndex = 4;
            tileDongKien.TenCongDoan = "Đóng kiện";
            // 
            // flpRow3
            // 
            flpRow3.BackColor = Color.FromArgb(245, 248, 253);
            flpRow3.Controls.Add(secLenh);
            flpRow3.Controls.Add(secVo);
            flpRow3.Location = new Point(8, 332);
            flpRow3.Margin = new Padding(0);
            flpRow3.Name = "flpRow3";
            flpRow3.Size = new Size(1240, 400);
            flpRow3.TabIndex = 2;
            flpRow3.WrapContents = false;
            // 
            // secLenh
            // 
            secLenh.Controls.Add(lstLenh);
            secLenh.Controls.Add(pnlLenhTool);
            secLenh.Hint = "quá hạn hoặc giao trong 2 ngày, sắp theo hạn giao";
            secLenh.Location = new Point(4, 4);
            secLenh.Margin = new Padding(4, 4, 4, 8);
            secLenh.Name = "secLenh";
            secLenh.Padding = new Padding(1, 38, 1, 6);
            secLenh.Size = new Size(786, 388);
            secLenh.TabIndex = 0;
            secLenh.Title = "Lệnh cần chú ý";
            // 
            // lstLenh
            // 
            lstLenh.Dock = DockStyle.Fill;
            lstLenh.Location = new Point(1, 78);
            lstLenh.Name = "lstLenh";
            lstLenh.Size = new Size(784, 304);
            lstLenh.TabIndex = 1;
            // 
            // pnlLenhTool
            // 
            pnlLenhTool.BackColor = Color.White;
            pnlLenhTool.Controls.Add(segLocLenh);
            pnlLenhTool.Controls.Add(btnBangKeLenh);
            pnlLenhTool.Dock = DockStyle.Top;
            pnlLenhTool.Location = new Point(1, 38);
            pnlLenhTool.Name = "pnlLenhTool";
            pnlLenhTool.Padding = new Padding(14, 0, 14, 8);
            pnlLenhTool.Size = new Size(784, 40);
            pnlLenhTool.TabIndex = 0;
            // 
            // segLocLenh
            // 
            segLocLenh.Dock = DockStyle.Left;
            segLocLenh.Location = new Point(14, 0);
            segLocLenh.Name = "segLocLenh";
            segLocLenh.Size = new Size(260, 32);
            segLocLenh.TabIndex = 0;
            // 
            // btnBangKeLenh
            // 
            btnBangKeLenh.BackColor = Color.White;
            btnBangKeLenh.BorderRadius = 6;
            btnBangKeLenh.Cursor = Cursors.Hand;
            btnBangKeLenh.Dock = DockStyle.Right;
            btnBangKeLenh.FlatAppearance.BorderSize = 0;
            btnBangKeLenh.FlatStyle = FlatStyle.Flat;
            btnBangKeLenh.Font = new Font("Segoe UI", 9F);
            btnBangKeLenh.IconChar = IconChar.ListUl;
            btnBangKeLenh.IconFont = IconFont.Auto;
            btnBangKeLenh.IconSize = 14;
            btnBangKeLenh.Kind = ButtonKind.Normal;
            btnBangKeLenh.Location = new Point(618, 0);
            btnBangKeLenh.Name = "btnBangKeLenh";
            btnBangKeLenh.Padding = new Padding(8, 0, 10, 0);
            btnBangKeLenh.Size = new Size(152, 32);
            btnBangKeLenh.TabIndex = 1;
            btnBangKeLenh.Text = "Mở bảng kê lệnh SX";
            btnBangKeLenh.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnBangKeLenh.UseVisualStyleBackColor = false;
            btnBangKeLenh.Variant = ButtonVariant.Outline;
            btnBangKeLenh.Click += btnBangKeLenh_Click;
            // 
            // secVo
            // 
            secVo.Controls.Add(lstVo);
            secVo.Location = new Point(798, 4);
            secVo.Margin = new Padding(4, 4, 4, 8);
            secVo.Name = "secVo";
            secVo.Padding = new Padding(1, 38, 1, 6);
            secVo.Size = new Size(438, 388);
            secVo.TabIndex = 1;
            secVo.Title = "Kính vỡ trong tháng";
            // 
            // lstVo
            // 
            lstVo.Dock = DockStyle.Fill;
            lstVo.Name = "lstVo";
            lstVo.Padding = new Padding(14, 0, 14, 4);
            lstVo.TabIndex = 0;
            // 
            // flpRow4
            // 
            flpRow4.BackColor = Color.FromArgb(245, 248, 253);
            flpRow4.Controls.Add(secSanLuong);
            flpRow4.Controls.Add(secPhoi);
            flpRow4.Controls.Add(secNhatKy);
            flpRow4.Location = new Point(8, 732);
            flpRow4.Margin = new Padding(0);
            flpRow4.Name = "flpRow4";
            flpRow4.Size = new Size(1240, 330);
            flpRow4.TabIndex = 3;
            flpRow4.WrapContents = false;
            // 
            // secSanLuong
            // 
            secSanLuong.Controls.Add(chartSanLuong);
            secSanLuong.Hint = "m² đóng kiện mỗi ngày";
            secSanLuong.Margin = new Padding(4, 4, 4, 8);
            secSanLuong.Name = "secSanLuong";
            secSanLuong.Padding = new Padding(1, 38, 1, 6);
            secSanLuong.Size = new Size(562, 318);
            secSanLuong.TabIndex = 0;
            secSanLuong.Title = "Sản lượng 14 ngày";
            // 
            // chartSanLuong
            // 
            chartSanLuong.BackColor = Color.White;
            chartSanLuong.Dock = DockStyle.Fill;
            chartSanLuong.Name = "chartSanLuong";
            chartSanLuong.Padding = new Padding(14, 4, 14, 8);
            chartSanLuong.TabIndex = 0;
            // 
            // secPhoi
            // 
            secPhoi.Controls.Add(lstPhoi);
            secPhoi.Margin = new Padding(4, 4, 4, 8);
            secPhoi.Name = "secPhoi";
            secPhoi.Padding = new Padding(1, 38, 1, 6);
            secPhoi.Size = new Size(322, 318);
            secPhoi.TabIndex = 1;
            secPhoi.Title = "Phôi, phiếu cắt & kính dư";
            // 
            // lstPhoi
            // 
            lstPhoi.Dock = DockStyle.Fill;
            lstPhoi.Name = "lstPhoi";
            lstPhoi.Padding = new Padding(14, 0, 14, 4);
            lstPhoi.ShowBars = false;
            lstPhoi.TabIndex = 0;
            // 
            // secNhatKy
            // 
            secNhatKy.Controls.Add(lstNhatKy);
            secNhatKy.Hint = "nhật ký công đoạn";
            secNhatKy.Margin = new Padding(4, 4, 4, 8);
            secNhatKy.Name = "secNhatKy";
            secNhatKy.Padding = new Padding(1, 38, 1, 6);
            secNhatKy.Size = new Size(324, 318);
            secNhatKy.TabIndex = 2;
            secNhatKy.Title = "Xác nhận gần đây";
            // 
            // lstNhatKy
            // 
            lstNhatKy.Dock = DockStyle.Fill;
            lstNhatKy.Name = "lstNhatKy";
            lstNhatKy.Padding = new Padding(14, 0, 14, 4);
            lstNhatKy.ShowBars = false;
            lstNhatKy.TabIndex = 0;
            // 
            // timerLamMoi
            // 
            timerLamMoi.Interval = 60000;
            timerLamMoi.Tick += timerLamMoi_Tick;
            // 
            // S06F_TongQuanSXKinh
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.FromArgb(245, 248, 253);
            ClientSize = new Size(1280, 800);
            Controls.Add(flpMain);
            Controls.Add(pnlHeader);
            Font = new Font("Segoe UI", 9F);
            Name = "S06F_TongQuanSXKinh";
            Text = "Tổng quan sản xuất kính";
            Load += S06F_TongQuanSXKinh_Load;
            pnlHeader.ResumeLayout(false);
            flpActions.ResumeLayout(false);
            flpMain.ResumeLayout(false);
            secCongDoan.ResumeLayout(false);
            flpCongDoan.ResumeLayout(false);
            flpRow3.ResumeLayout(false);
            secLenh.ResumeLayout(false);
            pnlLenhTool.ResumeLayout(false);
            secVo.ResumeLayout(false);
            flpRow4.ResumeLayout(false);
            secSanLuong.ResumeLayout(false);
            secPhoi.ResumeLayout(false);
            secNhatKy.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
