using System.Drawing;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Controls;
using FontAwesome.Sharp;

namespace EvteRo.CongNo.CongNoKhachHangOverview
{
    partial class FrmCongNoKhachHangOverview
    {
        private CongNoHeaderControl header;
        private CongNoMetricsControl metrics;
        private FlatTabStrip tabStrip;
        private TabControl tabControl;
        private TabPage tabTimeline;
        private CongNoTimelineControl timelineControl;
        private TabPage tabHoaDon;
        private FlatGrid gridHoaDon;
        private TabPage tabPhieuThu;
        private FlatGrid gridPhieuThu;
        private TabPage tabPhieuChi;
        private FlatGrid gridPhieuChi;
        private System.ComponentModel.IContainer components = null;
        private Timer reloadTimer;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            components = new System.ComponentModel.Container();
            header = new CongNoHeaderControl();
            metrics = new CongNoMetricsControl();
            tabStrip = new FlatTabStrip();
            tabControl = new TabControl();
            tabTimeline = new TabPage();
            timelineControl = new CongNoTimelineControl();
            tabHoaDon = new TabPage();
            gridHoaDon = new FlatGrid();
            tabPhieuThu = new TabPage();
            gridPhieuThu = new FlatGrid();
            tabPhieuChi = new TabPage();
            gridPhieuChi = new FlatGrid();
            reloadTimer = new Timer(components);
            tabControl.SuspendLayout();
            tabTimeline.SuspendLayout();
            tabHoaDon.SuspendLayout();
            tabPhieuThu.SuspendLayout();
            tabPhieuChi.SuspendLayout();
            SuspendLayout();
            // header
            header.BackColor = Color.White;
            header.Dock = DockStyle.Top;
            header.Font = new Font("Segoe UI", 9F);
            header.Location = new Point(0, 0);
            header.Name = "header";
            header.Padding = new Padding(16, 12, 16, 8);
            header.Size = new Size(1280, 104);
            header.TabIndex = 0;
            // metrics
            metrics.BackColor = Color.White;
            metrics.Dock = DockStyle.Top;
            metrics.Location = new Point(0, 104);
            metrics.Name = "metrics";
            metrics.Padding = new Padding(12, 0, 12, 10);
            metrics.Size = new Size(1280, 98);
            metrics.TabIndex = 1;
            // tabStrip
            tabStrip.BackColor = Color.White;
            tabStrip.Dock = DockStyle.Top;
            tabStrip.Location = new Point(0, 202);
            tabStrip.Name = "tabStrip";
            tabStrip.Size = new Size(1280, 40);
            tabStrip.TabIndex = 2;
            // tabControl
            tabControl.Controls.Add(tabTimeline);
            tabControl.Controls.Add(tabHoaDon);
            tabControl.Controls.Add(tabPhieuThu);
            tabControl.Controls.Add(tabPhieuChi);
            tabControl.Dock = DockStyle.Fill;
            tabControl.Location = new Point(0, 242);
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            tabControl.Size = new Size(1280, 558);
            tabControl.TabIndex = 3;
            // tabTimeline
            tabTimeline.BackColor = Color.FromArgb(248, 250, 252);
            tabTimeline.Controls.Add(timelineControl);
            tabTimeline.Location = new Point(4, 26);
            tabTimeline.Name = "tabTimeline";
            tabTimeline.Size = new Size(1272, 528);
            tabTimeline.TabIndex = 0;
            tabTimeline.Text = "Dòng thời gian";
            // timelineControl
            timelineControl.Dock = DockStyle.Fill;
            timelineControl.Location = new Point(0, 0);
            timelineControl.Name = "timelineControl";
            timelineControl.Size = new Size(1272, 528);
            timelineControl.TabIndex = 0;
            // tabHoaDon
            tabHoaDon.BackColor = Color.White;
            tabHoaDon.Controls.Add(gridHoaDon);
            tabHoaDon.Location = new Point(4, 26);
            tabHoaDon.Name = "tabHoaDon";
            tabHoaDon.Padding = new Padding(8);
            tabHoaDon.Size = new Size(1272, 528);
            tabHoaDon.TabIndex = 1;
            tabHoaDon.Text = "Hóa đơn";
            // gridHoaDon
            gridHoaDon.Dock = DockStyle.Fill;
            gridHoaDon.Location = new Point(8, 8);
            gridHoaDon.Name = "gridHoaDon";
            gridHoaDon.Size = new Size(1256, 512);
            gridHoaDon.TabIndex = 0;
            // tabPhieuThu
            tabPhieuThu.BackColor = Color.White;
            tabPhieuThu.Controls.Add(gridPhieuThu);
            tabPhieuThu.Location = new Point(4, 26);
            tabPhieuThu.Name = "tabPhieuThu";
            tabPhieuThu.Padding = new Padding(8);
            tabPhieuThu.Size = new Size(1272, 528);
            tabPhieuThu.TabIndex = 2;
            tabPhieuThu.Text = "Phiếu thu";
            // gridPhieuThu
            gridPhieuThu.Dock = DockStyle.Fill;
            gridPhieuThu.Location = new Point(8, 8);
            gridPhieuThu.Name = "gridPhieuThu";
            gridPhieuThu.Size = new Size(1256, 512);
            gridPhieuThu.TabIndex = 0;
            // tabPhieuChi
            tabPhieuChi.BackColor = Color.White;
            tabPhieuChi.Controls.Add(gridPhieuChi);
            tabPhieuChi.Location = new Point(4, 26);
            tabPhieuChi.Name = "tabPhieuChi";
            tabPhieuChi.Padding = new Padding(8);
            tabPhieuChi.Size = new Size(1272, 528);
            tabPhieuChi.TabIndex = 3;
            tabPhieuChi.Text = "Phiếu chi";
            // gridPhieuChi
            gridPhieuChi.Dock = DockStyle.Fill;
            gridPhieuChi.Location = new Point(8, 8);
            gridPhieuChi.Name = "gridPhieuChi";
            gridPhieuChi.Size = new Size(1256, 512);
            gridPhieuChi.TabIndex = 0;
            // reloadTimer
            reloadTimer.Interval = 400;
            // Form
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(248, 250, 252);
            ClientSize = new Size(1280, 800);
            Controls.Add(tabControl);
            Controls.Add(tabStrip);
            Controls.Add(metrics);
            Controls.Add(header);
            Font = new Font("Segoe UI", 9.5F);
            Name = "FrmCongNoKhachHangOverview";
            Text = "Tổng quan công nợ";
            tabControl.ResumeLayout(false);
            tabTimeline.ResumeLayout(false);
            tabHoaDon.ResumeLayout(false);
            tabPhieuThu.ResumeLayout(false);
            tabPhieuChi.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
