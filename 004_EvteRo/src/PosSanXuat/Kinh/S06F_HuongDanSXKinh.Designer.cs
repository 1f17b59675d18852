using PrineVo.Controls;
using FontAwesome.Sharp;
using System.Drawing;
using System.Windows.Forms;

namespace EvteRo.PosSanXuat.Kinh
{
    partial class S06F_HuongDanSXKinh
    {
        private System.ComponentModel.IContainer components = null;

        private Panel pnlHeader;
        private SydaraLabel lblSubTitle;
        private SydaraLabel lblTitle;
        private Panel pnlTrai;
        private SxkBuocStepper stepper;
        private Panel pnlPhai;
        private Panel pnlNoiDung;
        private SydaraHuongDanView vwThaoTac;
        private SxkBuocTieuDe tieuDe;
        private Panel pnlNav;
        private CustomFlowLayoutPanel flpNavPhai;
        private NormalButton btnSau;
        private NormalButton btnMo;
        private NormalButton btnTruoc;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlHeader = new Panel();
            this.lblSubTitle = new SydaraLabel();
            this.lblTitle = new SydaraLabel();
            this.pnlTrai = new Panel();
            this.stepper = new SxkBuocStepper();
            this.pnlPhai = new Panel();
            this.pnlNoiDung = new Panel();
            this.vwThaoTac = new SydaraHuongDanView();
            this.tieuDe = new SxkBuocTieuDe();
            this.pnlNav = new Panel();
            this.flpNavPhai = new CustomFlowLayoutPanel();
            this.btnSau = new NormalButton();
            this.btnMo = new NormalButton();
            this.btnTruoc = new NormalButton();
            this.pnlHeader.SuspendLayout();
            this.pnlTrai.SuspendLayout();
            this.pnlPhai.SuspendLayout();
            this.pnlNoiDung.SuspendLayout();
            this.pnlNav.SuspendLayout();
            this.flpNavPhai.SuspendLayout();
            this.SuspendLayout();
            //
            // pnlHeader
            //
            this.pnlHeader.BackColor = Color.White;
            this.pnlHeader.Controls.Add(this.lblSubTitle);
            this.pnlHeader.Controls.Add(this.lblTitle);
            this.pnlHeader.Dock = DockStyle.Top;
            this.pnlHeader.Location = new Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Padding = new Padding(16, 8, 16, 6);
            this.pnlHeader.Size = new Size(1180, 66);
            this.pnlHeader.TabIndex = 0;
            //
            // lblSubTitle
            //
            this.lblSubTitle.BackColor = Color.Transparent;
            this.lblSubTitle.Dock = DockStyle.Top;
            this.lblSubTitle.Font = new Font("Segoe UI", 9f);
            this.lblSubTitle.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblSubTitle.IconChar = IconChar.None;
            this.lblSubTitle.IconSize = 26;
            this.lblSubTitle.Location = new Point(16, 40);
            this.lblSubTitle.Name = "lblSubTitle";
            this.lblSubTitle.Size = new Size(1148, 20);
            this.lblSubTitle.TabIndex = 1;
            this.lblSubTitle.Text = "Làm lần lượt từ bước 1 đến bước 8. Bấm một bước để xem cách làm, bấm \"Mở\" để vào đúng màn hình và làm ngay.";
            //
            // lblTitle
            //
            this.lblTitle.BackColor = Color.Transparent;
            this.lblTitle.Dock = DockStyle.Top;
            this.lblTitle.Font = new Font("Segoe UI", 14f, FontStyle.Bold);
            this.lblTitle.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblTitle.IconChar = IconChar.BookOpen;
            this.lblTitle.IconSize = 26;
            this.lblTitle.Location = new Point(16, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(1148, 32);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Hướng dẫn sản xuất kính — 8 bước";
            //
            // pnlTrai
            //
            this.pnlTrai.BackColor = Color.White;
            this.pnlTrai.Controls.Add(this.stepper);
            this.pnlTrai.Dock = DockStyle.Left;
            this.pnlTrai.Location = new Point(0, 66);
            this.pnlTrai.Name = "pnlTrai";
            this.pnlTrai.Padding = new Padding(8, 8, 8, 8);
            this.pnlTrai.Size = new Size(340, 654);
            this.pnlTrai.TabIndex = 1;
            //
            // stepper
            //
            this.stepper.Dock = DockStyle.Fill;
            this.stepper.Location = new Point(8, 8);
            this.stepper.Name = "stepper";
            this.stepper.Size = new Size(324, 638);
            this.stepper.TabIndex = 0;
            //
            // pnlPhai
            //
            this.pnlPhai.BackColor = Color.FromArgb(245, 248, 253);
            this.pnlPhai.Controls.Add(this.pnlNoiDung);
            this.pnlPhai.Controls.Add(this.pnlNav);
            this.pnlPhai.Dock = DockStyle.Fill;
            this.pnlPhai.Location = new Point(340, 66);
            this.pnlPhai.Name = "pnlPhai";
            this.pnlPhai.Padding = new Padding(28, 18, 28, 10);
            this.pnlPhai.Size = new Size(840, 654);
            this.pnlPhai.TabIndex = 2;
            //
            // pnlNoiDung
            //
            this.pnlNoiDung.AutoScroll = true;
            this.pnlNoiDung.Controls.Add(this.vwThaoTac);
            this.pnlNoiDung.Controls.Add(this.tieuDe);
            this.pnlNoiDung.Dock = DockStyle.Fill;
            this.pnlNoiDung.Location = new Point(28, 18);
            this.pnlNoiDung.Name = "pnlNoiDung";
            this.pnlNoiDung.Size = new Size(784, 574);
            this.pnlNoiDung.TabIndex = 0;
            //
            // vwThaoTac
            //
            this.vwThaoTac.BackColor = Color.FromArgb(245, 248, 253);
            this.vwThaoTac.Dock = DockStyle.Top;
            this.vwThaoTac.Font = new Font("Segoe UI", 9.75f);
            this.vwThaoTac.Location = new Point(0, 180);
            this.vwThaoTac.Name = "vwThaoTac";
            this.vwThaoTac.Size = new Size(784, 300);
            this.vwThaoTac.TabIndex = 1;
            //
            // tieuDe
            //
            this.tieuDe.Dock = DockStyle.Top;
            this.tieuDe.Location = new Point(0, 0);
            this.tieuDe.Name = "tieuDe";
            this.tieuDe.Size = new Size(784, 180);
            this.tieuDe.TabIndex = 0;
            //
            // pnlNav
            //
            this.pnlNav.Controls.Add(this.flpNavPhai);
            this.pnlNav.Controls.Add(this.btnTruoc);
            this.pnlNav.Dock = DockStyle.Bottom;
            this.pnlNav.Location = new Point(28, 592);
            this.pnlNav.Name = "pnlNav";
            this.pnlNav.Padding = new Padding(0, 12, 0, 6);
            this.pnlNav.Size = new Size(784, 52);
            this.pnlNav.TabIndex = 1;
            //
            // flpNavPhai
            //
            this.flpNavPhai.Controls.Add(this.btnSau);
            this.flpNavPhai.Controls.Add(this.btnMo);
            this.flpNavPhai.Dock = DockStyle.Right;
            this.flpNavPhai.FlowDirection = FlowDirection.RightToLeft;
            this.flpNavPhai.Location = new Point(384, 12);
            this.flpNavPhai.Name = "flpNavPhai";
            this.flpNavPhai.Size = new Size(400, 34);
            this.flpNavPhai.TabIndex = 1;
            this.flpNavPhai.WrapContents = false;
            //
            // btnSau
            //
            this.btnSau.BackColor = Color.White;
            this.btnSau.BorderRadius = 6;
            this.btnSau.Cursor = Cursors.Hand;
            this.btnSau.FlatAppearance.BorderSize = 0;
            this.btnSau.FlatStyle = FlatStyle.Flat;
            this.btnSau.Font = new Font("Segoe UI", 9.75f);
            this.btnSau.IconChar = IconChar.ArrowRight;
            this.btnSau.IconFont = IconFont.Auto;
            this.btnSau.IconSize = 15;
            this.btnSau.Kind = ButtonKind.Default;
            this.btnSau.Location = new Point(266, 0);
            this.btnSau.Margin = new Padding(0);
            this.btnSau.Name = "btnSau";
            this.btnSau.Padding = new Padding(10, 0, 8, 0);
            this.btnSau.Size = new Size(134, 34);
            this.btnSau.TabIndex = 0;
            this.btnSau.Text = "Bước tiếp";
            this.btnSau.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.btnSau.UseVisualStyleBackColor = false;
            this.btnSau.Variant = ButtonVariant.Outline;
            this.btnSau.Click += new System.EventHandler(this.btnSau_Click);
            //
            // btnMo
            //
            this.btnMo.BackColor = Color.White;
            this.btnMo.BorderRadius = 6;
            this.btnMo.Cursor = Cursors.Hand;
            this.btnMo.FlatAppearance.BorderSize = 0;
            this.btnMo.FlatStyle = FlatStyle.Flat;
            this.btnMo.Font = new Font("Segoe UI", 9.75f);
            this.btnMo.IconChar = IconChar.ArrowUpRightFromSquare;
            this.btnMo.IconFont = IconFont.Auto;
            this.btnMo.IconSize = 15;
            this.btnMo.Kind = ButtonKind.Default;
            this.btnMo.Location = new Point(46, 0);
            this.btnMo.Margin = new Padding(0, 0, 10, 0);
            this.btnMo.Name = "btnMo";
            this.btnMo.Padding = new Padding(8, 0, 10, 0);
            this.btnMo.Size = new Size(210, 34);
            this.btnMo.TabIndex = 1;
            this.btnMo.Text = "Mở màn hình";
            this.btnMo.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnMo.UseVisualStyleBackColor = false;
            this.btnMo.Variant = ButtonVariant.Primary;
            this.btnMo.Click += new System.EventHandler(this.btnMo_Click);
            //
            // btnTruoc
            //
            this.btnTruoc.BackColor = Color.White;
            this.btnTruoc.BorderRadius = 6;
            this.btnTruoc.Cursor = Cursors.Hand;
            this.btnTruoc.Dock = DockStyle.Left;
            this.btnTruoc.FlatAppearance.BorderSize = 0;
            this.btnTruoc.FlatStyle = FlatStyle.Flat;
            this.btnTruoc.Font = new Font("Segoe UI", 9.75f);
            this.btnTruoc.IconChar = IconChar.ArrowLeft;
            this.btnTruoc.IconFont = IconFont.Auto;
            this.btnTruoc.IconSize = 15;
            this.btnTruoc.Kind = ButtonKind.Default;
            this.btnTruoc.Location = new Point(0, 12);
            this.btnTruoc.Name = "btnTruoc";
            this.btnTruoc.Padding = new Padding(8, 0, 10, 0);
            this.btnTruoc.Size = new Size(134, 34);
            this.btnTruoc.TabIndex = 0;
            this.btnTruoc.Text = "Bước trước";
            this.btnTruoc.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnTruoc.UseVisualStyleBackColor = false;
            this.btnTruoc.Variant = ButtonVariant.Outline;
            this.btnTruoc.Click += new System.EventHandler(this.btnTruoc_Click);
            //
            // S06F_HuongDanSXKinh
            //
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(245, 248, 253);
            this.ClientSize = new Size(1180, 720);
            this.Controls.Add(this.pnlPhai);
            this.Controls.Add(this.pnlTrai);
            this.Controls.Add(this.pnlHeader);
            this.Font = new Font("Segoe UI", 9f);
            this.Name = "S06F_HuongDanSXKinh";
            this.Text = "Hướng dẫn sản xuất kính";
            this.pnlHeader.ResumeLayout(false);
            this.pnlTrai.ResumeLayout(false);
            this.pnlPhai.ResumeLayout(false);
            this.pnlNoiDung.ResumeLayout(false);
            this.pnlNav.ResumeLayout(false);
            this.flpNavPhai.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
