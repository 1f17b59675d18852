/*
 * A Windows Forms card that displays one SoDoKhoViTriItem. Two labels show its Id and percentage,
 * and OnPaint draws a rounded border, the Ton quantity and a progress bar sized and coloured from
 * PhanTramSuDung. Bind supplies the item and repaints. Clicking the card or either label raises
 * CardSelected, but only once an item is bound. The card never changes Selected itself; the owner
 * sets it, and that changes the border pen and the Id label colour.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace EvteRo.Pos_Kho
{
    [ToolboxItem(false)]
    public class S01F_ViTriKho_Card : UserControl
    {
        private static readonly Color BorderColor = Color.FromArgb(226, 232, 240);
        private static readonly Color SelectedBorderColor = Color.FromArgb(26, 92, 246);
        private static readonly Color EmptyColor = Color.FromArgb(203, 219, 235);
        private static readonly Color MediumColor = Color.FromArgb(245, 166, 35);
        private static readonly Color HighColor = Color.FromArgb(48, 174, 164);
        private static readonly Color FullColor = Color.FromArgb(0, 80, 132);

        private SoDoKhoViTriItem item;
        private bool selected;
        private Label lblMaViTri;
        private Label lblPhanTram;
        private IContainer components = null;

        public event EventHandler CardSelected;

        public SoDoKhoViTriItem Item
        {
            get { return item; }
        }

        public bool Selected
        {
            get { return selected; }
            set
            {
                // Returning on an unchanged value avoids a needless repaint.
                if (selected == value)
                    return;

                selected = value;
                // The orange is the designer's initial ForeColor, so deselecting restores the
                // original look.
                lblMaViTri.ForeColor = selected ? SelectedBorderColor : Color.FromArgb(230, 126, 0);
                Invalidate();
            }
        }

        public S01F_ViTriKho_Card()
        {
            InitializeComponent();
            // UserPaint lets OnPaint draw the border and bar, double buffering keeps repaints from
            // flickering, and ResizeRedraw repaints on every size change.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // The labels cover much of the surface and would swallow clicks, so they share the
            // card's handler.
            Click += SelectCard;
            lblMaViTri.Click += SelectCard;
            lblPhanTram.Click += SelectCard;
        }

        public void Bind(SoDoKhoViTriItem value)
        {
            item = value;
            // Bind(null) clears the Id and shows 0%, but SelectCard then ignores clicks.
            lblMaViTri.Text = value == null ? string.Empty : value.Id;
            // The "0" format drops decimals, e.g. 62.4 shows as "62%".
            lblPhanTram.Text = value == null ? "0%" : string.Format("{0:0}%", value.PhanTramSuDung);
            AccessibleName = value == null
                ? "Vị trí kho"
                : string.Format("Vị trí {0}, tồn {1:#,##0}, sử dụng {2:0}%", value.Id, value.Ton, value.PhanTramSuDung);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // Shrinking by one pixel keeps the pen's right and bottom strokes inside the client
            // area.
            var rect = new Rectangle(0, 0, Width - 1, Height - 1);
            using (var path = CreateRoundedRectangle(rect, 7))
            using (var pen = new Pen(selected ? SelectedBorderColor : BorderColor, selected ? 2f : 1f))
            {
                e.Graphics.DrawPath(pen, path);
            }

            // The bar starts 14 px in, 17 px above the bottom and is 8 px tall. Its width leaves
            // 62 px for the percentage label and is at least 20, e.g. 144 - 62 = 82 at the default
            // width.
            var progressRect = new Rectangle(14, Height - 17, Math.Max(20, Width - 62), 8);
            var quantityText = item == null ? "0" : string.Format("{0:#,##0}", item.Ton);
            // The quantity text sits in a 16 px band ending 2 px above the bar.
            var valueRect = new Rectangle(progressRect.X, progressRect.Y - 18, progressRect.Width, 16);
            // Half a point smaller than the control font, never below 1.
            using (var valueFont = new Font(Font.FontFamily, Math.Max(1f, Font.Size - 0.5f), Font.Style))
            {

                TextRenderer.DrawText(
                    e.Graphics,
                    quantityText,
                    valueFont,
                    valueRect,
                    Color.FromArgb(51, 65, 85),
                    TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            }
            using (var track = CreateRoundedRectangle(progressRect, 4))
            using (var trackBrush = new SolidBrush(Color.FromArgb(244, 247, 250)))
            {
                e.Graphics.FillPath(trackBrush, track);
            }

            var percent = item == null ? 0 : item.PhanTramSuDung;
            // Clamped and rounded, e.g. width 82 at 60% gives 82 * 60 / 100 = 49.2, so 49 px. Any
            // value rounding to 0 draws no fill.
            var filledWidth = Convert.ToInt32(Math.Round(progressRect.Width * Math.Min(100, Math.Max(0, percent)) / 100));
            if (filledWidth > 0)
            {
                // Tiny fills are widened to 4 px so the rounded ends still show. The next check
                // keeps that widening inside the track.
                var filledRect = new Rectangle(progressRect.X, progressRect.Y, Math.Max(4, filledWidth), progressRect.Height);
                if (filledRect.Right > progressRect.Right)
                    filledRect.Width = progressRect.Right - filledRect.X;

                using (var filled = CreateRoundedRectangle(filledRect, 4))
                using (var filledBrush = new SolidBrush(GetStatusColor(percent)))
                {
                    e.Graphics.FillPath(filledBrush, filled);
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Keeps the auto-sized percentage label 10 px from the right edge.
            lblPhanTram.Left = Width - lblPhanTram.Width - 10;
            Invalidate();
        }

        private void SelectCard(object sender, EventArgs e)
        {
            // An unbound card never raises CardSelected.
            if (item == null)
                return;

            if (CardSelected != null)
                CardSelected(this, EventArgs.Empty);
        }

        /// <summary>
        /// The thresholds run 100 full, 71 high, 31 medium and below that empty. For example, 70.9
        /// is medium and 71 is high.
        /// </summary>
        private static Color GetStatusColor(double percent)
        {
            if (percent >= 100)
                return FullColor;

            if (percent >= 71)
                return HighColor;

            if (percent >= 31)
                return MediumColor;

            return EmptyColor;
        }

        private static GraphicsPath CreateRoundedRectangle(Rectangle rectangle, int radius)
        {
            var path = new GraphicsPath();
            // Capping the diameter at the shorter side stops the corner arcs overlapping. A zero
            // or negative size falls back to a plain rectangle.
            var diameter = Math.Min(radius * 2, Math.Min(rectangle.Width, rectangle.Height));
            if (diameter <= 0)
            {
                path.AddRectangle(rectangle);
                return path;
            }

            var arc = new Rectangle(rectangle.Location, new Size(diameter, diameter));
            // The arcs go clockwise from the top-left corner, and CloseFigure joins them with
            // straight edges.
            path.AddArc(arc, 180, 90);
            arc.X = rectangle.Right - diameter;
            path.AddArc(arc, 270, 90);
            arc.Y = rectangle.Bottom - diameter;
            path.AddArc(arc, 0, 90);
            arc.X = rectangle.Left;
            path.AddArc(arc, 90, 90);
            path.CloseFigure();
            return path;
        }




        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblMaViTri = new System.Windows.Forms.Label();
            this.lblPhanTram = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblMaViTri
            // 
            this.lblMaViTri.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMaViTri.BackColor = System.Drawing.Color.Transparent;
            this.lblMaViTri.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblMaViTri.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMaViTri.ForeColor = System.Drawing.Color.FromArgb(230, 126, 0);
            this.lblMaViTri.Location = new System.Drawing.Point(7, 7);
            this.lblMaViTri.Name = "lblMaViTri";
            this.lblMaViTri.Size = new System.Drawing.Size(130, 20);
            this.lblMaViTri.TabIndex = 0;
            this.lblMaViTri.Text = "A1-1";
            this.lblMaViTri.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblPhanTram
            // 
            this.lblPhanTram.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPhanTram.AutoSize = true;
            this.lblPhanTram.BackColor = System.Drawing.Color.Transparent;
            this.lblPhanTram.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPhanTram.Font = new System.Drawing.Font("Segoe UI", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPhanTram.ForeColor = System.Drawing.Color.FromArgb(51, 65, 85);
            this.lblPhanTram.Location = new System.Drawing.Point(104, 34);
            this.lblPhanTram.Name = "lblPhanTram";
            this.lblPhanTram.Size = new System.Drawing.Size(32, 20);
            this.lblPhanTram.TabIndex = 1;
            this.lblPhanTram.Text = "60%";
            this.lblPhanTram.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // S01F_ViTriKho_Card
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblPhanTram);
            this.Controls.Add(this.lblMaViTri);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Margin = new System.Windows.Forms.Padding(5);
            this.MinimumSize = new System.Drawing.Size(120, 58);
            this.Name = "S01F_ViTriKho_Card";
            this.Size = new System.Drawing.Size(144, 58);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
