using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace PrineVo.Controls
{
    /// <summary>
    /// "How to" side drawer of a screen: a header with TieuDe, MoTa and a close button above a
    /// scrolling SydaraHuongDanView. It starts hidden; DaoTrangThai opens it along the right edge of
    /// the given area (or closes it), and HienTrong re-fits an open drawer after the area moved.
    /// </summary>
    public class SydaraHuongDanDrawer : UserControl
    {
        private const int DefaultWidth = 420;

        private readonly System.Windows.Forms.Panel header;
        private readonly Label lblTieuDe;
        private readonly Label lblMoTa;
        private readonly Button btnDong;
        private readonly System.Windows.Forms.Panel body;
        private readonly SydaraHuongDanView view;

        public SydaraHuongDanDrawer()
        {
            BackColor = Color.White;
            Padding = new Padding(1, 0, 0, 0);
            Size = new Size(DefaultWidth, 600);

            header = new System.Windows.Forms.Panel { Dock = DockStyle.Top, Height = 78, BackColor = Color.FromArgb(240, 249, 255), Padding = new Padding(14, 10, 8, 8) };
            btnDong = new Button
            {
                Dock = DockStyle.Right,
                Width = 32,
                FlatStyle = FlatStyle.Flat,
                Text = "\u2715",
                Cursor = Cursors.Hand,
                TabStop = false
            };
            btnDong.FlatAppearance.BorderSize = 0;
            btnDong.Click += (s, e) => Dong();
            lblTieuDe = new Label
            {
                Dock = DockStyle.Top,
                Height = 26,
                Font = new Font("Segoe UI Semibold", 11.25f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42),
                AutoEllipsis = true
            };
            lblMoTa = new Label
            {
                Dock = DockStyle.Fill,
                Font = new Font("Segoe UI", 9f),
                ForeColor = Color.FromArgb(71, 85, 105)
            };
            header.Controls.Add(lblMoTa);
            header.Controls.Add(lblTieuDe);
            header.Controls.Add(btnDong);

            body = new System.Windows.Forms.Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.White };
            view = new SydaraHuongDanView { Dock = DockStyle.Top };
            body.Controls.Add(view);

            Controls.Add(body);
            Controls.Add(header);
            Visible = false;
        }

        [DefaultValue("")]
        public string TieuDe { get => lblTieuDe.Text; set => lblTieuDe.Text = value ?? string.Empty; }

        [DefaultValue("")]
        public string MoTa { get => lblMoTa.Text; set => lblMoTa.Text = value ?? string.Empty; }

        public void SetNoiDung(IEnumerable<HuongDanMuc> noiDung)
        {
            view.SetNoiDung(noiDung);
            body.AutoScrollPosition = Point.Empty;
        }

        /// <summary>Opens the drawer in vung, or closes it when it is open.</summary>
        public void DaoTrangThai(Rectangle vung)
        {
            if (Visible) Dong();
            else HienTrong(vung);
        }

        /// <summary>Shows the drawer along the right edge of vung (parent coordinates), full height.</summary>
        public void HienTrong(Rectangle vung)
        {
            int w = Math.Min(Width > 0 ? Width : DefaultWidth, Math.Max(200, vung.Width));
            Bounds = new Rectangle(vung.Right - w, vung.Top, w, Math.Max(50, vung.Height));
            Visible = true;
            BringToFront();
        }

        public void Dong()
        {
            Visible = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var pen = new Pen(Color.FromArgb(226, 232, 240)))
                e.Graphics.DrawLine(pen, 0, 0, 0, Height);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape && Visible)
            {
                Dong();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
