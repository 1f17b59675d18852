/*
 * Runs a retail-sale discount dialog that lets the cashier set one order-level discount, as a
 * percent or a fixed amount, and edit per-line discounts, while previewing the new totals. The
 * second constructor takes the sale grid and a BanLeV2Totals, pre-fills the existing order
 * discount and copies each eligible line into a local table. Quick buttons, the percent box, the
 * amount box and tab switches all go through SetPending, which stores the choice and refreshes the
 * highlight and the preview. OnOk checks the combined discount against the goods total, then
 * exposes OrderDiscount and only the changed LineDiscounts for the caller to apply.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;

using FontAwesome.Sharp;

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace EvteRo.BanHang.BanLeV2
{
    internal class S04F_GiamGia : BanLeDialog
    {
        /// <summary>
        /// Preset reasons; each is both Code and Name in the combo source, so SelectedValue is the
        /// reason text itself.
        /// </summary>
        private static readonly string[] LyDoMacDinh = { "Khách hàng thân thiết", "Khách VIP", "Hàng lỗi / trầy xước", "Xả hàng", "Quản lý duyệt", "Khác" };
        private readonly BanLeV2Totals totals;
        private readonly double currentOrder;
        /// <summary>
        /// Promotion and VIP discount amounts that a new order discount replaces in the preview.
        /// </summary>
        private readonly double currentReplaced;
        /// <summary>
        /// Holds the eight preset buttons but not btnKhac, which has no Tag and only switches tabs.
        /// </summary>
        private readonly Button[] quickButtons;
        private readonly DataTable lines = new DataTable();
        /// <summary>
        /// Line discount as first loaded, keyed by row index in the source grid, so edits can be
        /// measured as differences.
        /// </summary>
        private readonly Dictionary<int, double> originalLines = new Dictionary<int, double>();
        /// <summary>
        /// Null means no order discount is chosen; true means pendingValue is a percent, false
        /// means an amount.
        /// </summary>
        private bool? pendingPercent;
        private double pendingValue;

        private System.Windows.Forms.Panel pnlLeft;
        private System.Windows.Forms.TabControl tabs;
        private System.Windows.Forms.TabPage pageNhanh;
        private System.Windows.Forms.TableLayoutPanel tlpQuick;
        private FontAwesome.Sharp.NormalButton btnQ5;
        private FontAwesome.Sharp.NormalButton btnQ10;
        private FontAwesome.Sharp.NormalButton btnQ15;
        private FontAwesome.Sharp.NormalButton btnQ20;
        private FontAwesome.Sharp.NormalButton btnQ50K;
        private FontAwesome.Sharp.NormalButton btnQ100K;
        private FontAwesome.Sharp.NormalButton btnQ200K;
        private FontAwesome.Sharp.NormalButton btnQ500K;
        private FontAwesome.Sharp.NormalButton btnKhac;
        private System.Windows.Forms.TabPage pagePhanTram;
        private System.Windows.Forms.FlowLayoutPanel flpPhanTram;
        private System.Windows.Forms.Label lblPhanTram;
        private PrineVo.SydaraNumber numPhanTram;
        private System.Windows.Forms.TabPage pageSoTien;
        private System.Windows.Forms.FlowLayoutPanel flpSoTien;
        private System.Windows.Forms.Label lblSoTien;
        private PrineVo.SydaraNumber txtSoTien;
        private System.Windows.Forms.TabPage pageSanPham;
        private PrineVo.FlatGrid gridLines;
        private PrineVo.Controls.FlatTabStrip tabStrip;
        private System.Windows.Forms.Panel pnlRight;
        private PrineVo.TextEditor txtGhiChu;
        private System.Windows.Forms.Label lblGhiChu;
        private PrineVo.SydaraComboBox cboLyDo;
        private System.Windows.Forms.Label lblLyDo;
        private System.Windows.Forms.TableLayoutPanel tlpSummary;
        private System.Windows.Forms.Label lblTamTinhCaption;
        private System.Windows.Forms.Label lblTamTinh;
        private System.Windows.Forms.Label lblHienTaiCaption;
        private System.Windows.Forms.Label lblHienTai;
        private System.Windows.Forms.Label lblMoiCaption;
        private System.Windows.Forms.Label lblMoi;
        private System.Windows.Forms.Label lblTongCaption;
        private System.Windows.Forms.Label lblTong;

        /// <summary>
        /// Set by OnOk; null when the pending order discount works out to zero.
        /// </summary>
        public GiamGiaDon OrderDiscount { get; private set; }
        /// <summary>
        /// Keyed by source-grid row index and holds only lines whose discount changed by more than
        /// 0.001.
        /// </summary>
        public Dictionary<int, double> LineDiscounts { get; } = new Dictionary<int, double>();
        public string LyDo { get => (cboLyDo.SelectedValue ?? string.Empty).Trim(); }
        public string GhiChu { get => txtGhiChu.Text.Trim(); }

        public S04F_GiamGia()
        {
            InitializeComponent();
            tabStrip.Bind(tabs);
            quickButtons = new[] { btnQ5, btnQ10, btnQ15, btnQ20, btnQ50K, btnQ100K, btnQ200K, btnQ500K };
            var data = new DataTable();
            data.Columns.Add("Code");
            data.Columns.Add("Name");
            foreach (var i in LyDoMacDinh) data.Rows.Add(i, i);
            cboLyDo.DataSource = data;
            lines.Columns.Add("Row", typeof(int));
            lines.Columns.Add("MaBienThe");
            lines.Columns.Add("TenHang");
            lines.Columns.Add("TienHang", typeof(double));
            lines.Columns.Add("TienCK", typeof(double));
            BanLeGrid.Style(gridLines);
            BanLeGrid.AutoFit(gridLines);
        }

        public S04F_GiamGia(FlatGrid g, BanLeV2Totals totals) : this()
        {
            this.totals = totals;
            currentOrder = totals.SoTien(GiamGiaNguon.GiamGiaDon);
            // Promotion and VIP amounts are summed because the preview treats them as one block
            // that a new order discount replaces.
            currentReplaced = totals.SoTien(GiamGiaNguon.KhuyenMai) + totals.SoTien(GiamGiaNguon.UuDaiVip);
            var old = totals.Get(GiamGiaNguon.GiamGiaDon);
            if (old != null)
            {
                pendingPercent = old.LaPhanTram;
                pendingValue = old.GiaTri;
                // The percent box is capped at 100 for display, while pendingValue keeps the
                // stored value.
                if (old.LaPhanTram) numPhanTram.NumValue = Math.Min(100, old.GiaTri); else txtSoTien.NumValue = old.GiaTri;
            }
            for (var r = 0; r < g.Rows.Count; r++)
            {
                // Rows with no bound data row are skipped.
                if (g.GetDataRow(r) == null) continue;
                var ma = CoreCols.GetString(Cols.MaBienThe, g, r);
                // Lines without a variant code and promotional lines are left out, so they can't
                // be edited and never count in LineDelta.
                if (string.IsNullOrEmpty(ma) || CoreCols.GetBool("KhuyenMai", g, r)) continue;
                var old2 = CoreCols.GetDouble("TienCK", g, r);
                originalLines[r] = old2;
                lines.Rows.Add(r, ma, CoreCols.GetString("TenHang", g, r), CoreCols.GetDouble("TienHang", g, r), old2);
            }
            BanLeGrid.Bind(gridLines, lines,
                BanLeGrid.Col("MaBienThe", "Mã hàng", 100, align: TextAlignEnum.LeftCenter),
                BanLeGrid.Col("TenHang", "Tên hàng", 110, align: TextAlignEnum.LeftCenter, editable: false),
                BanLeGrid.Col("TienHang", "Tiền hàng", 90, "#,##0", TextAlignEnum.RightCenter),
                BanLeGrid.Col("TienCK", "Giảm (đ)", 90, "#,##0", TextAlignEnum.RightCenter, editable: true));
            // Tints the one editable column.
            gridLines.Cols["TienCK"].StyleNew.BackColor = BanLeTheme.PrimarySoft;
            // Runs after the pre-fill so an existing 10% order discount lights up the 10% button.
            HighlightQuick(); UpdatePreview();
        }

        private void btnQuick_Click(object sender, EventArgs e)
        {
            var button = (Button)sender;
            var raw = Convert.ToString(button.Tag);
            var percent = raw.EndsWith("%");
            // Tag "5%" gives percent 5; Tag "50000" gives amount 50000, parsed with invariant
            // culture.
            SetPending(percent, double.Parse(raw.TrimEnd('%'), CultureInfo.InvariantCulture));
        }

        private void btnKhac_Click(object sender, EventArgs e) => tabs.SelectedTab = pagePhanTram;
        /// <summary>
        /// The tab guard lets only the visible page drive the pending choice.
        /// </summary>
        private void numPhanTram_ValueChanged(object sender, EventArgs e) { if (tabs.SelectedTab == pagePhanTram) SetPending(true, PhanTram); }
        private void txtSoTien_TextChanged(object sender, EventArgs e) { if (tabs.SelectedTab == pageSoTien) SetPending(false, Math.Max(0, txtSoTien.NumValue)); }
        private double PhanTram => Math.Max(0, Math.Min(100, numPhanTram.NumValue));

        private void tabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching to the percent or amount page adopts that page's current value; the quick
            // and per-product pages leave the pending choice unchanged.
            if (tabs.SelectedTab == pagePhanTram) SetPending(true, PhanTram);
            else if (tabs.SelectedTab == pageSoTien) SetPending(false, Math.Max(0, txtSoTien.NumValue));
            UpdatePreview();
        }

        private void gridLines_ValidateEdit(object sender, FlatValidateEditEventArgs e)
        {
            if (gridLines.Cols[e.Col].Name != "TienCK") return;
            var row = BanLeGrid.RowAt(gridLines, e.Row);
            // Rejects an edit that would push a line's discount above that line's goods amount.
            if (row != null && ParseMoney(gridLines.EditorText) > CoreCols.GetDouble("TienHang", row))
            {
                Msg.Warning("Tiền giảm không được lớn hơn tiền hàng.");
                e.Cancel = true;
            }
        }

        private void gridLines_AfterEdit(object sender, FlatEditEventArgs e) => UpdatePreview();
        private static double ParseMoney(object value)
        {
            // Keeps only digits, so "50.000đ" becomes 50000 and empty text becomes 0.
            var s = new string((Convert.ToString(value) ?? string.Empty).Where(char.IsDigit).ToArray());
            return s.Length == 0 ? 0 : double.Parse(s);
        }

        private void SetPending(bool percent, double value) { pendingPercent = percent; pendingValue = value; HighlightQuick(); UpdatePreview(); }

        private void HighlightQuick()
        {
            foreach (var x in quickButtons)
            {
                var raw = Convert.ToString(x.Tag);
                // A button is highlighted only when its kind (percent or amount) and value match
                // the pending choice within 0.001.
                var select = pendingPercent.HasValue && raw.EndsWith("%") == pendingPercent.Value && Math.Abs(double.Parse(raw.TrimEnd('%'), CultureInfo.InvariantCulture) - pendingValue) < 0.001;
                x.BackColor = select ? BanLeTheme.PrimarySoft : BanLeTheme.Surface;
                x.ForeColor = select ? BanLeTheme.Primary : BanLeTheme.Text;
                x.FlatAppearance.BorderColor = select ? BanLeTheme.Primary : BanLeTheme.Border;
            }
        }

        private double PendingAmount()
        {
            // No totals, no choice, or a value of zero or less all give no order discount.
            if (totals == null || !pendingPercent.HasValue || pendingValue <= 0) return 0;
            if (!pendingPercent.Value) return pendingValue;
            // Under ApTheoTyLeCKMaster the percent applies after line discounts: goods 1,000,000,
            // line discounts 100,000 and 10% give 90,000, versus 100,000 otherwise.
            var baseTotal = PosThietLap.ApTheoTyLeCKMaster ? Math.Max(0, totals.TienHang - totals.TienCKLine) : totals.TienHang;
            return baseTotal * pendingValue / 100;
        }

        private double LineDelta()
        {
            double total = 0;
            foreach (DataRow x in lines.Rows)
            {
                var row = CoreCols.GetInt("Row", x);
                double old;
                // A new line discount of 50,000 over an original 20,000 adds 30,000; lines without
                // an original count from 0.
                total += CoreCols.GetDouble("TienCK", x) - (originalLines.TryGetValue(row, out old) ? old : 0);
            }
            return total;
        }

        private void UpdatePreview()
        {
            if (totals == null) return;
            var order = PendingAmount();
            var delta = LineDelta();
            lblTamTinh.Text = BanLeTheme.Money(totals.TienHang);
            lblHienTai.Text = "- " + BanLeTheme.Money(currentOrder + currentReplaced + totals.TienCKLine);
            lblMoiCaption.Text = pendingPercent == true && pendingValue > 0 ? $"Giảm giá mới ({pendingValue:0.##}%)" : "Giảm giá mới";
            // The existing order discount is always added back to the total; promotion and VIP
            // amounts are added back only when a new order discount replaces them.
            var preserved = currentOrder + (order > 0 ? currentReplaced : 0);
            lblMoi.Text = "- " + BanLeTheme.Money(order + (order > 0 ? 0 : currentReplaced) + totals.TienCKLine + delta);
            // Example: total 800,000, current order 50,000, promotion/VIP 30,000, new order
            // 100,000, no line change gives 800,000 + 80,000 − 100,000 = 780,000.
            lblTong.Text = BanLeTheme.Money(totals.TongTien + preserved - order - delta);
        }

        protected override bool OnOk()
        {
            // Commits any open grid edit first, so LineDelta and the line loop see the typed
            // value.
            gridLines.FinishEditing(true);
            var order = PendingAmount();
            // The order discount must fit within goods minus existing and newly edited line
            // discounts: goods 500,000, line discounts 100,000 and delta 50,000 allow at most
            // 350,000.
            if (order > totals.TienHang - totals.TienCKLine - LineDelta())
            {
                Msg.Warning("Tiền giảm không được lớn hơn tiền hàng.");
                return false;
            }
            foreach (DataRow x in lines.Rows)
            {
                var row = CoreCols.GetInt("Row", x);
                var discount = CoreCols.GetDouble("TienCK", x);
                double old;
                if (!originalLines.TryGetValue(row, out old) || Math.Abs(old - discount) > .001)
                    LineDiscounts[row] = discount;
            }
            // Stores the raw percent or amount rather than the computed money, so the caller
            // recomputes it.
            OrderDiscount = order > 0 ? new GiamGiaDon { Nguon = GiamGiaNguon.GiamGiaDon, LaPhanTram = pendingPercent == true, GiaTri = pendingValue } : null;
            return true;
        }

        /// <summary>
        /// Builds the quick, percent, amount and per-product tab pages on the left and the reason,
        /// notes and summary panel on the right, and wires the events; each quick button's Tag must
        /// be a number, optionally ending in %, because btnQuick_Click and HighlightQuick parse it.
        /// </summary>
        private void InitializeComponent()
        {
            pnlLeft = new System.Windows.Forms.Panel();
            tabs = new System.Windows.Forms.TabControl();
            pageNhanh = new System.Windows.Forms.TabPage();
            tlpQuick = new System.Windows.Forms.TableLayoutPanel();
            btnQ5 = new FontAwesome.Sharp.NormalButton();
            btnQ10 = new FontAwesome.Sharp.NormalButton();
            btnQ15 = new FontAwesome.Sharp.NormalButton();
            btnQ20 = new FontAwesome.Sharp.NormalButton();
            btnQ50K = new FontAwesome.Sharp.NormalButton();
            btnQ100K = new FontAwesome.Sharp.NormalButton();
            btnQ200K = new FontAwesome.Sharp.NormalButton();
            btnQ500K = new FontAwesome.Sharp.NormalButton();
            btnKhac = new FontAwesome.Sharp.NormalButton();
            pagePhanTram = new System.Windows.Forms.TabPage();
            flpPhanTram = new System.Windows.Forms.FlowLayoutPanel();
            lblPhanTram = new System.Windows.Forms.Label();
            numPhanTram = new PrineVo.SydaraNumber();
            pageSoTien = new System.Windows.Forms.TabPage();
            flpSoTien = new System.Windows.Forms.FlowLayoutPanel();
            lblSoTien = new System.Windows.Forms.Label();
            txtSoTien = new PrineVo.SydaraNumber();
            pageSanPham = new System.Windows.Forms.TabPage();
            gridLines = new PrineVo.FlatGrid();
            tabStrip = new PrineVo.Controls.FlatTabStrip();
            pnlRight = new System.Windows.Forms.Panel();
            txtGhiChu = new PrineVo.TextEditor();
            lblGhiChu = new System.Windows.Forms.Label();
            cboLyDo = new PrineVo.SydaraComboBox();
            lblLyDo = new System.Windows.Forms.Label();
            tlpSummary = new System.Windows.Forms.TableLayoutPanel();
            lblTamTinhCaption = new System.Windows.Forms.Label();
            lblTamTinh = new System.Windows.Forms.Label();
            lblHienTaiCaption = new System.Windows.Forms.Label();
            lblHienTai = new System.Windows.Forms.Label();
            lblMoiCaption = new System.Windows.Forms.Label();
            lblMoi = new System.Windows.Forms.Label();
            lblTongCaption = new System.Windows.Forms.Label();
            lblTong = new System.Windows.Forms.Label();
            Body.SuspendLayout();
            pnlLeft.SuspendLayout();
            tabs.SuspendLayout();
            pageNhanh.SuspendLayout();
            tlpQuick.SuspendLayout();
            pagePhanTram.SuspendLayout();
            flpPhanTram.SuspendLayout();
            pageSoTien.SuspendLayout();
            flpSoTien.SuspendLayout();
            pageSanPham.SuspendLayout();
            pnlRight.SuspendLayout();
            tlpSummary.SuspendLayout();
            SuspendLayout();
            //
            // Body
            //
            Body.Controls.Add(pnlLeft);
            Body.Controls.Add(pnlRight);
            //
            // pnlLeft
            //
            pnlLeft.Controls.Add(tabs);
            pnlLeft.Controls.Add(tabStrip);
            pnlLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlLeft.Name = "pnlLeft";
            pnlLeft.TabIndex = 0;
            //
            // tabs
            //
            tabs.Controls.Add(pageNhanh);
            tabs.Controls.Add(pagePhanTram);
            tabs.Controls.Add(pageSoTien);
            tabs.Controls.Add(pageSanPham);
            tabs.Dock = System.Windows.Forms.DockStyle.Fill;
            tabs.Name = "tabs";
            tabs.SelectedIndex = 0;
            tabs.TabIndex = 1;
            tabs.SelectedIndexChanged += tabs_SelectedIndexChanged;
            //
            // pageNhanh
            //
            pageNhanh.BackColor = System.Drawing.Color.White;
            pageNhanh.Controls.Add(tlpQuick);
            pageNhanh.Name = "pageNhanh";
            pageNhanh.Padding = new System.Windows.Forms.Padding(0, 12, 12, 0);
            pageNhanh.Text = "Giảm giá nhanh";
            //
            // tlpQuick
            //
            tlpQuick.ColumnCount = 3;
            tlpQuick.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            tlpQuick.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            tlpQuick.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            tlpQuick.Controls.Add(btnQ5, 0, 0);
            tlpQuick.Controls.Add(btnQ10, 1, 0);
            tlpQuick.Controls.Add(btnQ15, 2, 0);
            tlpQuick.Controls.Add(btnQ20, 0, 1);
            tlpQuick.Controls.Add(btnQ50K, 1, 1);
            tlpQuick.Controls.Add(btnQ100K, 2, 1);
            tlpQuick.Controls.Add(btnQ200K, 0, 2);
            tlpQuick.Controls.Add(btnQ500K, 1, 2);
            tlpQuick.Controls.Add(btnKhac, 2, 2);
            tlpQuick.Dock = System.Windows.Forms.DockStyle.Top;
            tlpQuick.Name = "tlpQuick";
            tlpQuick.RowCount = 3;
            tlpQuick.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            tlpQuick.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            tlpQuick.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            tlpQuick.Size = new System.Drawing.Size(480, 220);
            tlpQuick.TabIndex = 0;
            //
            // btnQ5
            //
            btnQ5.Cursor = System.Windows.Forms.Cursors.Hand;
            btnQ5.Dock = System.Windows.Forms.DockStyle.Fill;
            btnQ5.Margin = new System.Windows.Forms.Padding(0, 0, 10, 10);
            btnQ5.Name = "btnQ5";
            btnQ5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnQ5.Tag = "5%";
            btnQ5.Text = "5%";
            btnQ5.Click += btnQuick_Click;
            //
            // btnQ10
            //
            btnQ10.Cursor = System.Windows.Forms.Cursors.Hand;
            btnQ10.Dock = System.Windows.Forms.DockStyle.Fill;
            btnQ10.Margin = new System.Windows.Forms.Padding(0, 0, 10, 10);
            btnQ10.Name = "btnQ10";
            btnQ10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnQ10.Tag = "10%";
            btnQ10.Text = "10%";
            btnQ10.Click += btnQuick_Click;
            //
            // btnQ15
            //
            btnQ15.Cursor = System.Windows.Forms.Cursors.Hand;
            btnQ15.Dock = System.Windows.Forms.DockStyle.Fill;
            btnQ15.Margin = new System.Windows.Forms.Padding(0, 0, 10, 10);
            btnQ15.Name = "btnQ15";
            btnQ15.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnQ15.Tag = "15%";
            btnQ15.Text = "15%";
            btnQ15.Click += btnQuick_Click;
            //
            // btnQ20
            //
            btnQ20.Cursor = System.Windows.Forms.Cursors.Hand;
            btnQ20.Dock = System.Windows.Forms.DockStyle.Fill;
            btnQ20.Margin = new System.Windows.Forms.Padding(0, 0, 10, 10);
            btnQ20.Name = "btnQ20";
            btnQ20.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnQ20.Tag = "20%";
            btnQ20.Text = "20%";
            btnQ20.Click += btnQuick_Click;
            //
            // btnQ50K
            //
            btnQ50K.Cursor = System.Windows.Forms.Cursors.Hand;
            btnQ50K.Dock = System.Windows.Forms.DockStyle.Fill;
            btnQ50K.Margin = new System.Windows.Forms.Padding(0, 0, 10, 10);
            btnQ50K.Name = "btnQ50K";
            btnQ50K.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnQ50K.Tag = "50000";
            btnQ50K.Text = "50.000đ";
            btnQ50K.Click += btnQuick_Click;
            //
            // btnQ100K
            //
            btnQ100K.Cursor = System.Windows.Forms.Cursors.Hand;
            btnQ100K.Dock = System.Windows.Forms.DockStyle.Fill;
            btnQ100K.Margin = new System.Windows.Forms.Padding(0, 0, 10, 10);
            btnQ100K.Name = "btnQ100K";
            btnQ100K.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnQ100K.Tag = "100000";
            btnQ100K.Text = "100.000đ";
            btnQ100K.Click += btnQuick_Click;
            //
            // btnQ200K
            //
            btnQ200K.Cursor = System.Windows.Forms.Cursors.Hand;
            btnQ200K.Dock = System.Windows.Forms.DockStyle.Fill;
            btnQ200K.Margin = new System.Windows.Forms.Padding(0, 0, 10, 10);
            btnQ200K.Name = "btnQ200K";
            btnQ200K.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnQ200K.Tag = "200000";
            btnQ200K.Text = "200.000đ";
            btnQ200K.Click += btnQuick_Click;
            //
            // btnQ500K
            //
            btnQ500K.Cursor = System.Windows.Forms.Cursors.Hand;
            btnQ500K.Dock = System.Windows.Forms.DockStyle.Fill;
            btnQ500K.Margin = new System.Windows.Forms.Padding(0, 0, 10, 10);
            btnQ500K.Name = "btnQ500K";
            btnQ500K.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnQ500K.Tag = "500000";
            btnQ500K.Text = "500.000đ";
            btnQ500K.Click += btnQuick_Click;
            //
            // btnKhac
            //
            btnKhac.Cursor = System.Windows.Forms.Cursors.Hand;
            btnKhac.Dock = System.Windows.Forms.DockStyle.Fill;
            btnKhac.Margin = new System.Windows.Forms.Padding(0, 0, 10, 10);
            btnKhac.Name = "btnKhac";
            btnKhac.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnKhac.Text = "Khác";
            btnKhac.Click += btnKhac_Click;
            //
            // pagePhanTram
            //
            pagePhanTram.BackColor = System.Drawing.Color.White;
            pagePhanTram.Controls.Add(flpPhanTram);
            pagePhanTram.Name = "pagePhanTram";
            pagePhanTram.Padding = new System.Windows.Forms.Padding(0, 16, 12, 0);
            pagePhanTram.Text = "Theo phần trăm";
            //
            // flpPhanTram
            //
            flpPhanTram.Controls.Add(lblPhanTram);
            flpPhanTram.Controls.Add(numPhanTram);
            flpPhanTram.Dock = System.Windows.Forms.DockStyle.Top;
            flpPhanTram.Name = "flpPhanTram";
            flpPhanTram.Size = new System.Drawing.Size(480, 48);
            flpPhanTram.WrapContents = false;
            //
            // lblPhanTram
            //
            lblPhanTram.Name = "lblPhanTram";
            lblPhanTram.Size = new System.Drawing.Size(170, 34);
            lblPhanTram.Text = "Phần trăm giảm (%)";
            lblPhanTram.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // numPhanTram
            //
            numPhanTram.aaLabelWidth = 0;
            numPhanTram.CustomFormat = "#,##0.##";
            numPhanTram.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            numPhanTram.FormatType = PrineVo.AdaTxtFormat.Number;
            numPhanTram.Label = "";
            numPhanTram.Name = "numPhanTram";
            numPhanTram.Size = new System.Drawing.Size(140, 33);
            numPhanTram.TabIndex = 0;
            numPhanTram.aaTextChanged += numPhanTram_ValueChanged;
            //
            // pageSoTien
            //
            pageSoTien.BackColor = System.Drawing.Color.White;
            pageSoTien.Controls.Add(flpSoTien);
            pageSoTien.Name = "pageSoTien";
            pageSoTien.Padding = new System.Windows.Forms.Padding(0, 16, 12, 0);
            pageSoTien.Text = "Theo số tiền";
            //
            // flpSoTien
            //
            flpSoTien.Controls.Add(lblSoTien);
            flpSoTien.Controls.Add(txtSoTien);
            flpSoTien.Dock = System.Windows.Forms.DockStyle.Top;
            flpSoTien.Name = "flpSoTien";
            flpSoTien.Size = new System.Drawing.Size(480, 48);
            flpSoTien.WrapContents = false;
            //
            // lblSoTien
            //
            lblSoTien.Name = "lblSoTien";
            lblSoTien.Size = new System.Drawing.Size(170, 34);
            lblSoTien.Text = "Số tiền giảm";
            lblSoTien.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // txtSoTien
            //
            txtSoTien.aaLabelWidth = 0;
            txtSoTien.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            txtSoTien.FormatType = PrineVo.AdaTxtFormat.Currency;
            txtSoTien.Label = "";
            txtSoTien.Name = "txtSoTien";
            txtSoTien.Size = new System.Drawing.Size(200, 33);
            txtSoTien.TabIndex = 0;
            txtSoTien.aaTextChanged += txtSoTien_TextChanged;
            //
            // pageSanPham
            //
            pageSanPham.BackColor = System.Drawing.Color.White;
            pageSanPham.Controls.Add(gridLines);
            pageSanPham.Name = "pageSanPham";
            pageSanPham.Padding = new System.Windows.Forms.Padding(0, 12, 12, 0);
            pageSanPham.Text = "Từng sản phẩm";
            //
            // gridLines
            //
            gridLines.Dock = System.Windows.Forms.DockStyle.Fill;
            gridLines.Name = "gridLines";
            gridLines.TabIndex = 0;
            gridLines.ValidateEdit += gridLines_ValidateEdit;
            gridLines.AfterEdit += gridLines_AfterEdit;
            //
            // tabStrip
            //
            tabStrip.Dock = System.Windows.Forms.DockStyle.Top;
            tabStrip.Name = "tabStrip";
            tabStrip.TabIndex = 0;
            //
            // pnlRight
            //
            pnlRight.Controls.Add(txtGhiChu);
            pnlRight.Controls.Add(lblGhiChu);
            pnlRight.Controls.Add(cboLyDo);
            pnlRight.Controls.Add(lblLyDo);
            pnlRight.Controls.Add(tlpSummary);
            pnlRight.Dock = System.Windows.Forms.DockStyle.Right;
            pnlRight.Name = "pnlRight";
            pnlRight.Padding = new System.Windows.Forms.Padding(16, 10, 0, 0);
            pnlRight.Size = new System.Drawing.Size(336, 400);
            pnlRight.TabIndex = 1;
            //
            // txtGhiChu
            //
            txtGhiChu.aaMultiline = true;
            txtGhiChu.aaLabelWidth = 0;
            txtGhiChu.Dock = System.Windows.Forms.DockStyle.Fill;
            txtGhiChu.Label = "";
            txtGhiChu.Name = "txtGhiChu";
            txtGhiChu.TabIndex = 3;
            //
            // lblGhiChu
            //
            lblGhiChu.Dock = System.Windows.Forms.DockStyle.Top;
            lblGhiChu.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(71)))), ((int)(((byte)(85)))), ((int)(((byte)(105)))));
            lblGhiChu.Name = "lblGhiChu";
            lblGhiChu.Size = new System.Drawing.Size(320, 30);
            lblGhiChu.Text = "Ghi chú";
            lblGhiChu.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // cboLyDo
            //
            cboLyDo.aaLabel = "";
            cboLyDo.aaLabelWidth = 0;
            cboLyDo.Dock = System.Windows.Forms.DockStyle.Top;
            cboLyDo.Name = "cboLyDo";
            cboLyDo.ShowName = false;
            cboLyDo.Size = new System.Drawing.Size(320, 33);
            cboLyDo.TabIndex = 2;
            //
            // lblLyDo
            //
            lblLyDo.Dock = System.Windows.Forms.DockStyle.Top;
            lblLyDo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(71)))), ((int)(((byte)(85)))), ((int)(((byte)(105)))));
            lblLyDo.Name = "lblLyDo";
            lblLyDo.Size = new System.Drawing.Size(320, 30);
            lblLyDo.Text = "Lý do giảm giá";
            lblLyDo.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // tlpSummary
            //
            tlpSummary.ColumnCount = 2;
            tlpSummary.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55F));
            tlpSummary.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
            tlpSummary.Controls.Add(lblTamTinhCaption, 0, 0);
            tlpSummary.Controls.Add(lblTamTinh, 1, 0);
            tlpSummary.Controls.Add(lblHienTaiCaption, 0, 1);
            tlpSummary.Controls.Add(lblHienTai, 1, 1);
            tlpSummary.Controls.Add(lblMoiCaption, 0, 2);
            tlpSummary.Controls.Add(lblMoi, 1, 2);
            tlpSummary.Controls.Add(lblTongCaption, 0, 3);
            tlpSummary.Controls.Add(lblTong, 1, 3);
            tlpSummary.Dock = System.Windows.Forms.DockStyle.Top;
            tlpSummary.Name = "tlpSummary";
            tlpSummary.RowCount = 4;
            tlpSummary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tlpSummary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tlpSummary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tlpSummary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tlpSummary.Size = new System.Drawing.Size(320, 140);
            tlpSummary.TabIndex = 0;
            //
            // lblTamTinhCaption
            //
            lblTamTinhCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            lblTamTinhCaption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(71)))), ((int)(((byte)(85)))), ((int)(((byte)(105)))));
            lblTamTinhCaption.Name = "lblTamTinhCaption";
            lblTamTinhCaption.Text = "Tạm tính";
            lblTamTinhCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // lblTamTinh
            //
            lblTamTinh.Dock = System.Windows.Forms.DockStyle.Fill;
            lblTamTinh.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            lblTamTinh.Name = "lblTamTinh";
            lblTamTinh.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // lblHienTaiCaption
            //
            lblHienTaiCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            lblHienTaiCaption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(71)))), ((int)(((byte)(85)))), ((int)(((byte)(105)))));
            lblHienTaiCaption.Name = "lblHienTaiCaption";
            lblHienTaiCaption.Text = "Giảm giá hiện tại";
            lblHienTaiCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // lblHienTai
            //
            lblHienTai.Dock = System.Windows.Forms.DockStyle.Fill;
            lblHienTai.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            lblHienTai.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            lblHienTai.Name = "lblHienTai";
            lblHienTai.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // lblMoiCaption
            //
            lblMoiCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            lblMoiCaption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(71)))), ((int)(((byte)(85)))), ((int)(((byte)(105)))));
            lblMoiCaption.Name = "lblMoiCaption";
            lblMoiCaption.Text = "Giảm giá mới";
            lblMoiCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // lblMoi
            //
            lblMoi.Dock = System.Windows.Forms.DockStyle.Fill;
            lblMoi.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            lblMoi.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            lblMoi.Name = "lblMoi";
            lblMoi.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // lblTongCaption
            //
            lblTongCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            lblTongCaption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(71)))), ((int)(((byte)(85)))), ((int)(((byte)(105)))));
            lblTongCaption.Name = "lblTongCaption";
            lblTongCaption.Text = "Tổng sau giảm";
            lblTongCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // lblTong
            //
            lblTong.Dock = System.Windows.Forms.DockStyle.Fill;
            lblTong.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            lblTong.Name = "lblTong";
            lblTong.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // S04F_GiamGia
            //
            ClientSize = new System.Drawing.Size(860, 520);
            Name = "S04F_GiamGia";
            Title = "Giảm giá đơn hàng";
            Body.ResumeLayout(false);
            pnlLeft.ResumeLayout(false);
            tabs.ResumeLayout(false);
            pageNhanh.ResumeLayout(false);
            tlpQuick.ResumeLayout(false);
            pagePhanTram.ResumeLayout(false);
            flpPhanTram.ResumeLayout(false);
            pageSoTien.ResumeLayout(false);
            flpSoTien.ResumeLayout(false);
            flpSoTien.PerformLayout();
            pageSanPham.ResumeLayout(false);
            pnlRight.ResumeLayout(false);
            pnlRight.PerformLayout();
            tlpSummary.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
