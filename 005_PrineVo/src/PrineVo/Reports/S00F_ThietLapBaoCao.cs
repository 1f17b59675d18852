/*
 * Modal dialog where the user picks how the report viewer is laid out and two viewing options,
 * then saves them through PrinterSetting. The layout choice is made on two custom-painted cards.
 * Each card's Paint handler reads the pending _selectedLayout field, and its Click handler writes
 * that field and repaints every card. The public properties keep the values passed to the
 * constructor until Apply copies the pending choices into them, saves them, and closes with
 * DialogResult.OK. Closing any other way leaves those properties unchanged.
 */
using FontAwesome.Sharp;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Reports
{
    public class S00F_ThietLapBaoCao : Form
    {
        /// <summary>
        /// Pending layout mode shown on the cards. It reaches SelectedLayoutMode only when Apply
        /// runs, so a caller reading the property after a cancel gets the mode it passed in.
        /// </summary>
        private ReportLayoutMode _selectedLayout;

        // ───── Modern controls ─────
        private Label lblLayout;
        private FlowLayoutPanel flowLayouts;
        private Label lblOptions;
        private AdaCheckBox chkCloseAfterPrint;
        private AdaCheckBox chkFitWidth;
        private Panel pnlButtons;
        private NormalButton btnApDung;
        private SecondaryButton btnDong;

        private System.ComponentModel.IContainer components = null;

        public ReportLayoutMode SelectedLayoutMode { get; private set; }
        public bool CloseAfterPrint { get; private set; }
        /// <summary>
        /// -1 means fit to page width. Any other value, including the 0 from the parameterless
        /// constructor, is kept as it was unless the fit-width box changes it in Apply.
        /// </summary>
        public int PreviewZoom { get; private set; }

        /// <summary>Ctor mặc định: LeftRight, không đóng sau khi in, zoom 0.</summary>
        public S00F_ThietLapBaoCao() : this(ReportLayoutMode.LeftRight, false, 0) { }

        public S00F_ThietLapBaoCao(ReportLayoutMode currentMode, bool closeAfterPrint, int previewZoom)
        {
            // Must run first, because the checkbox and panel fields are null until
            // InitializeComponent creates them.
            InitializeComponent();

            _selectedLayout = currentMode;
            SelectedLayoutMode = currentMode;
            chkCloseAfterPrint.Checked = closeAfterPrint;
            PreviewZoom = previewZoom;
            // Only the value -1 ticks the box. For example, 0 or 125 both leave it unticked.
            chkFitWidth.Checked = previewZoom == -1;

            // Layout cards.
            flowLayouts.Controls.Add(LayoutCard(
                ReportLayoutMode.LeftRight,
                "Cột bên trái (Sidebar)",
                "Thanh điều khiển bên trái, xem in bên phải. Phù hợp màn hình rộng."));
            // Cards appear in the order they are added, LeftRight then TopBottom. WrapContents is
            // false, so they stay on one row.
            flowLayouts.Controls.Add(LayoutCard(
                ReportLayoutMode.TopBottom,
                "Băng ngang trên (Top bar)",
                "Thanh điều khiển bên trên, xem in bên dưới. Tối đa chiều ngang trang in."));

            btnApDung.Click += (s, e) => Apply();
            btnDong.Click += (s, e) => Close();

            // KeyPreview is set to true in InitializeComponent, so Escape reaches the form even
            // when a child control has focus.
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape) Close();
            };

            // Invalidates the registered cards so they paint with the incoming mode marked as
            // selected.
            RefreshSelection();
        }

        private void Apply()
        {
            SelectedLayoutMode  = _selectedLayout;
            CloseAfterPrint     = chkCloseAfterPrint.Checked;
            // Zoom mapping: ticked saves -1. Unticked with a previous -1 falls back to 100.
            // Unticked with any other previous value, such as 125, keeps that value.
            if (chkFitWidth.Checked)
                PreviewZoom = -1;
            else if (PreviewZoom == -1)
                PreviewZoom = 100;

            PrinterSetting.SaveLayoutMode((int)SelectedLayoutMode);
            // The saved printer is loaded only to reuse its SoLanIn value, so SaveOptions writes
            // the existing value together with the new close-after-print flag.
            var printer = PrinterSetting.LoadPrinter();
            PrinterSetting.SaveOptions(printer.SoLanIn, CloseAfterPrint);
            PrinterSetting.SavePreviewZoom(PreviewZoom);

            // Only Apply sets OK. The close button and Escape close the dialog without setting a
            // result here.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Registry of every card created by LayoutCard, which RefreshSelection walks to trigger
        /// repaints.
        /// </summary>
        private readonly System.Collections.Generic.List<Control> _layoutCards =
            new System.Collections.Generic.List<Control>();

        /// <summary>
        /// Visual layout-mode card: mini schematic of the viewer shell
        /// (sidebar on left or band on top) + page-preview host. Clicking
        /// selects the mode; the selected card gets a primary-blue border
        /// and a check badge. Shape cues (not just color) keep the two options
        /// distinguishable for colorblind users.
        /// </summary>
        private Control LayoutCard(ReportLayoutMode mode, string title, string sub)
        {
            var card = new Panel
            {
                Size   = new Size(292, 92),
                Margin = new Padding(4),
                Cursor = Cursors.Hand,
                BackColor = Color.White,
                Tag    = mode
            };
            card.Paint += (s, e) =>
            {
                var g = e.Graphics;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                // Selection is worked out again on every paint from the shared field, so a click
                // only has to invalidate the cards.
                bool sel = _selectedLayout == mode;
                var accent = SydaraTheme.Primary;
                var border = Color.FromArgb(226, 232, 240);
                var text   = Color.FromArgb(31, 41, 55);
                var mute   = Color.FromArgb(107, 114, 128);

                // ── Schematic geometry (mini viewer) ──
                int mx = 12, my = 14, mw = 78, mh = 62; // mini area

                using (var pnBorder = new Pen(sel ? accent : border, 1.5f))
                using (var fnSoftA = new SolidBrush(SydaraTheme.BlendWithWhite(accent, 0.15)))
                using (var fnGray  = new SolidBrush(Color.FromArgb(203, 213, 225)))
                using (var fnPage  = new SolidBrush(Color.White))
                {
                    // Outer frame
                    g.FillRectangle(fnPage, mx, my, mw, mh);
                    g.DrawRectangle(pnBorder, mx, my, mw, mh);

                    if (mode == ReportLayoutMode.LeftRight)
                    {
                        // Sidebar (left 24px) soft-tinted + shapes
                        int side = 24;
                        g.FillRectangle(fnSoftA, mx, my, side, mh);
                        g.DrawLine(pnBorder, mx + side, my, mx + side, my + mh);
                        // 3 ghost control rows
                        for (int i = 0; i < 3; i++)
                            g.FillRectangle(fnGray, mx + 4, my + 10 + i * 14, side - 8, 4);
                        // Page preview (right)
                        int px = mx + side + 8, py = my + 7, pw = 32, ph = 46;
                        g.FillRectangle(fnPage, px, py, pw, ph);
                        using (var pnP = new Pen(Color.FromArgb(148, 163, 184), 1))
                            g.DrawRectangle(pnP, px, py, pw, ph);
                        for (int i = 0; i < 4; i++)
                            g.FillRectangle(fnGray, px + 4, py + 8 + i * 8, pw - 8, 3);
                    }
                    else // TopBottom
                    {
                        // Top bar (16px tall) soft-tinted + 3 ghost chips
                        int top = 16;
                        g.FillRectangle(fnSoftA, mx, my, mw, top);
                        g.DrawLine(pnBorder, mx, my + top, mx + mw, my + top);
                        for (int i = 0; i < 3; i++)
                            g.FillRectangle(fnGray, mx + 6 + i * 16, my + 4, 11, 8);
                        // Page preview (bottom)
                        int px = mx + (mw - 40) / 2, py = my + top + 6, pw = 40, ph = 34;
                        g.FillRectangle(fnPage, px, py, pw, ph);
                        using (var pnP = new Pen(Color.FromArgb(148, 163, 184), 1))
                            g.DrawRectangle(pnP, px, py, pw, ph);
                        for (int i = 0; i < 3; i++)
                            g.FillRectangle(fnGray, px + 5, py + 7 + i * 7, pw - 10, 3);
                    }
                }

                // ── Text ──
                using (var f1 = new Font("Segoe UI", 10f, FontStyle.Bold))
                using (var f2 = new Font("Segoe UI", 8.5f))
                {
                    TextRenderer.DrawText(g, title, f1,
                        new Point(mx + mw + 8, my), text);
                    // Text width is 292 - (12 + 78 + 38) = 164. That ends at x 262, just left of
                    // the badge at x 264.
                    TextRenderer.DrawText(g, sub, f2,
                        new Rectangle(mx + mw + 8, my + 22, card.Width - (mx + mw + 38), 48),
                        mute, TextFormatFlags.WordBreak);
                }

                // ── Selection indicator: border highlight + check badge ──
                using (var pn = new Pen(sel ? accent : border, sel ? 2.5f : 1f))
                    g.DrawRectangle(pn, 1, 1, card.Width - 3, card.Height - 3);

                var icon = sel ? FontAwesome.Sharp.IconChar.CircleCheck : FontAwesome.Sharp.IconChar.Circle;
                using (var ic = FontAwesome.Sharp.FormsIconHelper.ToBitmap(
                    icon,
                    FontAwesome.Sharp.IconFont.Auto,
                    20,
                    sel ? accent : Color.FromArgb(209, 213, 219)))
                {
                    // Badge position: x = 292 - 28 = 264, y = (92 - 20) / 2 = 36, which centres
                    // the 20-pixel icon vertically.
                    g.DrawImage(ic, card.Width - 28, (card.Height - 20) / 2);
                }

            };
            // Stores this card's mode, then repaints all cards so the old selection loses its
            // highlight and the new one gains it.
            card.Click += (s, e) => { _selectedLayout = mode; RefreshSelection(); };
            _layoutCards.Add(card);
            return card;
        }

        private void RefreshSelection()
        {
            foreach (Control c in _layoutCards) c.Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            // components is null in this class, so only the base dispose does real work here.
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Controls are added in reverse of their top-to-bottom order. Docking lays out the
        /// last-added control first, so pnlButtons takes the bottom, lblLayout takes the top, and
        /// the remaining controls stack beneath it.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblLayout = new Label();
            this.flowLayouts = new FlowLayoutPanel();
            this.lblOptions = new Label();
            this.chkCloseAfterPrint = new AdaCheckBox();
            this.chkFitWidth = new AdaCheckBox();
            this.pnlButtons = new Panel();
            this.btnApDung = new NormalButton();
            this.btnDong = new SecondaryButton();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            //
            // lblLayout
            //
            this.lblLayout.Dock = DockStyle.Top;
            this.lblLayout.Font = new Font("Segoe UI", 11f, FontStyle.Bold);
            this.lblLayout.ForeColor = Color.FromArgb(31, 41, 55);
            this.lblLayout.Location = new Point(16, 12);
            this.lblLayout.Name = "lblLayout";
            this.lblLayout.Size = new Size(568, 30);
            this.lblLayout.TabIndex = 0;
            this.lblLayout.Text = "Bố cục hiển thị";
            //
            // flowLayouts
            //
            this.flowLayouts.AutoSize = true;
            this.flowLayouts.Dock = DockStyle.Top;
            this.flowLayouts.Location = new Point(16, 42);
            this.flowLayouts.Name = "flowLayouts";
            this.flowLayouts.Size = new Size(568, 10);
            this.flowLayouts.TabIndex = 1;
            this.flowLayouts.WrapContents = false;
            //
            // lblOptions
            //
            this.lblOptions.Dock = DockStyle.Top;
            this.lblOptions.Font = new Font("Segoe UI", 11f, FontStyle.Bold);
            this.lblOptions.ForeColor = Color.FromArgb(31, 41, 55);
            this.lblOptions.Location = new Point(16, 52);
            this.lblOptions.Name = "lblOptions";
            this.lblOptions.Padding = new Padding(0, 10, 0, 0);
            this.lblOptions.Size = new Size(568, 34);
            this.lblOptions.TabIndex = 2;
            this.lblOptions.Text = "Tùy chọn khác";
            //
            // chkCloseAfterPrint
            //
            this.chkCloseAfterPrint.BackColor = Color.White;
            this.chkCloseAfterPrint.Dock = DockStyle.Top;
            this.chkCloseAfterPrint.Font = new Font("Segoe UI", 9.5f);
            this.chkCloseAfterPrint.ForeColor = Color.FromArgb(31, 41, 55);
            this.chkCloseAfterPrint.Location = new Point(16, 86);
            this.chkCloseAfterPrint.Name = "chkCloseAfterPrint";
            this.chkCloseAfterPrint.Padding = new Padding(4, 0, 0, 0);
            this.chkCloseAfterPrint.Size = new Size(568, 28);
            this.chkCloseAfterPrint.TabIndex = 3;
            this.chkCloseAfterPrint.Text = "Đóng cửa sổ xem in sau khi in ra máy";
            this.chkCloseAfterPrint.UseVisualStyleBackColor = false;
            //
            // chkFitWidth
            //
            this.chkFitWidth.BackColor = Color.White;
            this.chkFitWidth.Dock = DockStyle.Top;
            this.chkFitWidth.Font = new Font("Segoe UI", 9.5f);
            this.chkFitWidth.ForeColor = Color.FromArgb(31, 41, 55);
            this.chkFitWidth.Location = new Point(16, 114);
            this.chkFitWidth.Name = "chkFitWidth";
            this.chkFitWidth.Padding = new Padding(4, 0, 0, 0);
            this.chkFitWidth.Size = new Size(568, 28);
            this.chkFitWidth.TabIndex = 4;
            this.chkFitWidth.Text = "Tự động vừa chiều rộng trang khi xem in (thay vì 100%)";
            this.chkFitWidth.UseVisualStyleBackColor = false;
            //
            // pnlButtons
            //
            this.pnlButtons.Controls.Add(this.btnApDung);
            this.pnlButtons.Controls.Add(this.btnDong);
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Location = new Point(16, 242);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new Size(568, 48);
            this.pnlButtons.TabIndex = 5;
            //
            // btnApDung
            //
            this.btnApDung.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnApDung.Kind = ButtonKind.BtnF4;
            this.btnApDung.Location = new Point(324, 6);
            this.btnApDung.Name = "btnApDung";
            this.btnApDung.Size = new Size(120, 36);
            this.btnApDung.TabIndex = 0;
            this.btnApDung.Text = "Áp dụng";
            //
            // btnDong
            //
            this.btnDong.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnDong.Kind = ButtonKind.BtnEsc;
            this.btnDong.Location = new Point(454, 6);
            this.btnDong.Name = "btnDong";
            this.btnDong.Size = new Size(110, 36);
            this.btnDong.TabIndex = 1;
            this.btnDong.Text = "Đóng";
            //
            // S00F_ThietLapBaoCao
            //
            this.AutoScaleDimensions = new SizeF(7f, 15f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(630, 320);
            this.Controls.Add(this.chkFitWidth);
            this.Controls.Add(this.chkCloseAfterPrint);
            this.Controls.Add(this.lblOptions);
            this.Controls.Add(this.flowLayouts);
            this.Controls.Add(this.lblLayout);
            this.Controls.Add(this.pnlButtons);
            this.Font = new Font("Segoe UI", 9f);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "S00F_ThietLapBaoCao";
            this.Padding = new Padding(16, 12, 16, 12);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Thiết lập xem báo cáo";
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
