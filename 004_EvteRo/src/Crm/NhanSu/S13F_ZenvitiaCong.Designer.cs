using TalriRo;
using PrineVo;
using PrineVo.Controls;
using FontAwesome.Sharp;
using System.Drawing;
using System.Windows.Forms;

namespace EvteRo.Crm.NhanSu
{
    partial class S13F_ZenvitiaCong
    {
        private System.ComponentModel.IContainer components = null;

        private Panel pnlNen;
        private Panel pnlLoc;
        private CustomFlowLayoutPanel flpLoc;
        private SydaraNumber txtThang;
        private SydaraNumber txtNam;
        private SydaraComboBox cboMaBoPhan;
        private SydaraNumber txtCongChuan;
        private NormalButton btnNap;
        private NormalButton btnFill;
        private NormalButton btnApDon;
        private NormalButton btnChiTiet;
        private NormalButton btnKhoa;
        private NormalButton btnExcel;
        private Label lblTrangThaiKy;
        private CustomFlowLayoutPanel flpThe;
        private OverviewMetricCard cardCongChuan;
        private OverviewMetricCard cardNhanVien;
        private OverviewMetricCard cardCongHuongLuong;
        private OverviewMetricCard cardPhep;
        private OverviewMetricCard cardKhongLuong;
        private Label lblChuThich;
        private FlatGrid gCong;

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
            pnlNen = new Panel();
            pnlLoc = new Panel();
            flpLoc = new CustomFlowLayoutPanel();
            txtThang = new SydaraNumber();
            txtNam = new SydaraNumber();
            cboMaBoPhan = new SydaraComboBox();
            txtCongChuan = new SydaraNumber();
            btnNap = new NormalButton();
            btnFill = new NormalButton();
            btnApDon = new NormalButton();
            btnChiTiet = new NormalButton();
            btnKhoa = new NormalButton();
            btnExcel = new NormalButton();
            lblTrangThaiKy = new Label();
            flpThe = new CustomFlowLayoutPanel();
            cardCongChuan = new OverviewMetricCard();
            cardNhanVien = new OverviewMetricCard();
            cardCongHuongLuong = new OverviewMetricCard();
            cardPhep = new OverviewMetricCard();
            cardKhongLuong = new OverviewMetricCard();
            lblChuThich = new Label();
            gCong = new FlatGrid();
            pnlLoc.SuspendLayout();
            flpLoc.SuspendLayout();
            flpThe.SuspendLayout();
            SuspendLayout();
            // pnlNen
            pnlNen.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlNen.BackColor = Color.FromArgb(245, 248, 253);
            pnlNen.Location = new Point(0, 48);
            pnlNen.Name = "pnlNen";
            pnlNen.Size = new Size(1300, 652);
            pnlNen.TabIndex = 0;
            // pnlLoc
            pnlLoc.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pnlLoc.BackColor = Color.White;
            pnlLoc.Controls.Add(flpLoc);
            pnlLoc.Location = new Point(0, 48);
            pnlLoc.Name = "pnlLoc";
            pnlLoc.Padding = new Padding(10, 4, 10, 4);
            pnlLoc.Size = new Size(1300, 64);
            pnlLoc.TabIndex = 10;
            // flpLoc
            flpLoc.BackColor = Color.White;
            flpLoc.Controls.Add(txtThang);
            flpLoc.Controls.Add(txtNam);
            flpLoc.Controls.Add(cboMaBoPhan);
            flpLoc.Controls.Add(txtCongChuan);
            flpLoc.Controls.Add(btnNap);
            flpLoc.Controls.Add(btnFill);
            flpLoc.Controls.Add(btnApDon);
            flpLoc.Controls.Add(btnChiTiet);
            flpLoc.Controls.Add(btnKhoa);
            flpLoc.Controls.Add(btnExcel);
            flpLoc.Controls.Add(lblTrangThaiKy);
            flpLoc.Dock = DockStyle.Fill;
            flpLoc.Location = new Point(10, 4);
            flpLoc.Name = "flpLoc";
            flpLoc.Size = new Size(1280, 56);
            flpLoc.TabIndex = 0;
            flpLoc.WrapContents = false;
            // txtThang
            txtThang.aaForeColor = SystemColors.WindowText;
            txtThang.aaTextAlign = HorizontalAlignment.Right;
            txtThang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtThang.BackColor = Color.White;
            txtThang.CustomFormat = "0";
            txtThang.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtThang.ForeColor = Color.Black;
            txtThang.FormatType = AdaTxtFormat.Int;
            txtThang.Label = "Tháng";
            txtThang.LabelHorizontal = true;
            txtThang.Location = new Point(0, 3);
            txtThang.Margin = new Padding(0, 3, 8, 0);
            txtThang.Name = "txtThang";
            txtThang.Size = new Size(80, 50);
            txtThang.TabIndex = 0;
            // txtNam
            txtNam.aaForeColor = SystemColors.WindowText;
            txtNam.aaTextAlign = HorizontalAlignment.Right;
            txtNam.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtNam.BackColor = Color.White;
            txtNam.CustomFormat = "0";
            txtNam.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtNam.ForeColor = Color.Black;
            txtNam.FormatType = AdaTxtFormat.Int;
            txtNam.Label = "Năm";
            txtNam.LabelHorizontal = true;
            txtNam.Location = new Point(88, 3);
            txtNam.Margin = new Padding(0, 3, 8, 0);
            txtNam.Name = "txtNam";
            txtNam.Size = new Size(90, 50);
            txtNam.TabIndex = 1;
            // cboMaBoPhan
            cboMaBoPhan.aaCodeWidth = 90;
            cboMaBoPhan.aaLabel = "Bộ phận";
            cboMaBoPhan.aaLabelWidth = 200;
            cboMaBoPhan.aaParaNameFilter = null;
            cboMaBoPhan.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboMaBoPhan.BackColor = Color.White;
            cboMaBoPhan.FetchOnCascade = true;
            cboMaBoPhan.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboMaBoPhan.Label = "Bộ phận";
            cboMaBoPhan.LabelHorizontal = true;
            cboMaBoPhan.Location = new Point(186, 3);
            cboMaBoPhan.Margin = new Padding(0, 3, 8, 0);
            cboMaBoPhan.Name = "cboMaBoPhan";
            cboMaBoPhan.Size = new Size(230, 49);
            cboMaBoPhan.TabIndex = 2;
            // txtCongChuan
            txtCongChuan.aaForeColor = SystemColors.WindowText;
            txtCongChuan.aaTextAlign = HorizontalAlignment.Right;
            txtCongChuan.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtCongChuan.BackColor = Color.White;
            txtCongChuan.CustomFormat = "#,##0.#";
            txtCongChuan.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtCongChuan.ForeColor = Color.Black;
            txtCongChuan.FormatType = AdaTxtFormat.Int;
            txtCongChuan.Label = "Công chuẩn";
            txtCongChuan.LabelHorizontal = true;
            txtCongChuan.Location = new Point(424, 3);
            txtCongChuan.Margin = new Padding(0, 3, 8, 0);
            txtCongChuan.Name = "txtCongChuan";
            txtCongChuan.Size = new Size(130, 50);
            txtCongChuan.TabIndex = 3;
            // btnNap
            btnNap.BackColor = Color.White;
            btnNap.BorderRadius = 6;
            btnNap.Cursor = Cursors.Hand;
            btnNap.FlatAppearance.BorderSize = 0;
            btnNap.FlatStyle = FlatStyle.Flat;
            btnNap.Font = new Font("Segoe UI", 9.75F);
            btnNap.IconChar = IconChar.Rotate;
            btnNap.IconFont = IconFont.Auto;
            btnNap.IconSize = 15;
            btnNap.Kind = ButtonKind.Normal;
            btnNap.Location = new Point(562, 22);
            btnNap.Margin = new Padding(0, 22, 6, 0);
            btnNap.Name = "btnNap";
            btnNap.Padding = new Padding(8, 0, 10, 0);
            btnNap.Size = new Size(78, 30);
            btnNap.TabIndex = 4;
            btnNap.Text = "Nạp";
            btnNap.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnNap.UseVisualStyleBackColor = false;
            btnNap.Variant = ButtonVariant.Subtle;
            btnNap.Click += btnNap_Click;
            // btnFill
            btnFill.BackColor = Color.White;
            btnFill.BorderRadius = 6;
            btnFill.Cursor = Cursors.Hand;
            btnFill.FlatAppearance.BorderSize = 0;
            btnFill.FlatStyle = FlatStyle.Flat;
            btnFill.Font = new Font("Segoe UI", 9.75F);
            btnFill.IconChar = IconChar.ListCheck;
            btnFill.IconFont = IconFont.Auto;
            btnFill.IconSize = 15;
            btnFill.Kind = ButtonKind.Normal;
            btnFill.Location = new Point(646, 22);
            btnFill.Margin = new Padding(0, 22, 6, 0);
            btnFill.Name = "btnFill";
            btnFill.Padding = new Padding(8, 0, 10, 0);
            btnFill.Size = new Size(172, 30);
            btnFill.TabIndex = 5;
            btnFill.Text = "Điền công chuẩn";
            btnFill.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnFill.UseVisualStyleBackColor = false;
            btnFill.Variant = ButtonVariant.WarnSoft;
            btnFill.Click += btnFill_Click;
            // btnApDon
            btnApDon.BackColor = Color.White;
            btnApDon.BorderRadius = 6;
            btnApDon.Cursor = Cursors.Hand;
            btnApDon.FlatAppearance.BorderSize = 0;
            btnApDon.FlatStyle = FlatStyle.Flat;
            btnApDon.Font = new Font("Segoe UI", 9.75F);
            btnApDon.IconChar = IconChar.FileInvoice;
            btnApDon.IconFont = IconFont.Auto;
            btnApDon.IconSize = 15;
            btnApDon.Kind = ButtonKind.Normal;
            btnApDon.Location = new Point(824, 22);
            btnApDon.Margin = new Padding(0, 22, 6, 0);
            btnApDon.Name = "btnApDon";
            btnApDon.Padding = new Padding(8, 0, 10, 0);
            btnApDon.Size = new Size(142, 30);
            btnApDon.TabIndex = 6;
            btnApDon.Text = "Áp đơn nghỉ";
            btnApDon.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnApDon.UseVisualStyleBackColor = false;
            btnApDon.Variant = ButtonVariant.WarnSoft;
            btnApDon.Click += btnApDon_Click;
            // btnChiTiet
            btnChiTiet.BackColor = Color.White;
            btnChiTiet.BorderRadius = 6;
            btnChiTiet.Cursor = Cursors.Hand;
            btnChiTiet.FlatAppearance.BorderSize = 0;
            btnChiTiet.FlatStyle = FlatStyle.Flat;
            btnChiTiet.Font = new Font("Segoe UI", 9.75F);
            btnChiTiet.IconChar = IconChar.ListUl;
            btnChiTiet.IconFont = IconFont.Auto;
            btnChiTiet.IconSize = 15;
            btnChiTiet.Kind = ButtonKind.Normal;
            btnChiTiet.Location = new Point(972, 22);
            btnChiTiet.Margin = new Padding(0, 22, 6, 0);
            btnChiTiet.Name = "btnChiTiet";
            btnChiTiet.Padding = new Padding(8, 0, 10, 0);
            btnChiTiet.Size = new Size(96, 30);
            btnChiTiet.TabIndex = 6;
            btnChiTiet.Text = "Chi tiết";
            btnChiTiet.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnChiTiet.UseVisualStyleBackColor = false;
            btnChiTiet.Variant = ButtonVariant.WarnSoft;
            btnChiTiet.Click += btnChiTiet_Click;
            // btnKhoa
            btnKhoa.BackColor = Color.White;
            btnKhoa.BorderRadius = 6;
            btnKhoa.Cursor = Cursors.Hand;
            btnKhoa.FlatAppearance.BorderSize = 0;
            btnKhoa.FlatStyle = FlatStyle.Flat;
            btnKhoa.Font = new Font("Segoe UI", 9.75F);
            btnKhoa.IconChar = IconChar.Lock;
            btnKhoa.IconFont = IconFont.Auto;
            btnKhoa.IconSize = 15;
            btnKhoa.Kind = ButtonKind.Normal;
            btnKhoa.Location = new Point(972, 22);
            btnKhoa.Margin = new Padding(0, 22, 6, 0);
            btnKhoa.Name = "btnKhoa";
            btnKhoa.Padding = new Padding(8, 0, 10, 0);
            btnKhoa.Size = new Size(116, 30);
            btnKhoa.TabIndex = 7;
            btnKhoa.Text = "Khóa kỳ";
            btnKhoa.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnKhoa.UseVisualStyleBackColor = false;
            btnKhoa.Variant = ButtonVariant.Subtle;
            btnKhoa.Click += btnKhoa_Click;
            // btnExcel
            btnExcel.BackColor = Color.White;
            btnExcel.BorderRadius = 6;
            btnExcel.Cursor = Cursors.Hand;
            btnExcel.FlatAppearance.BorderSize = 0;
            btnExcel.FlatStyle = FlatStyle.Flat;
            btnExcel.Font = new Font("Segoe UI", 9.75F);
            btnExcel.IconChar = IconChar.FileExcel;
            btnExcel.IconFont = IconFont.Auto;
            btnExcel.IconSize = 15;
            btnExcel.Kind = ButtonKind.Normal;
            btnExcel.Location = new Point(1094, 22);
            btnExcel.Margin = new Padding(0, 22, 6, 0);
            btnExcel.Name = "btnExcel";
            btnExcel.Padding = new Padding(8, 0, 10, 0);
            btnExcel.Size = new Size(82, 30);
            btnExcel.TabIndex = 8;
            btnExcel.Text = "Excel";
            btnExcel.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnExcel.UseVisualStyleBackColor = false;
            btnExcel.Variant = ButtonVariant.Mint;
            btnExcel.Click += btnExcel_Click;
            // lblTrangThaiKy
            lblTrangThaiKy.AutoSize = true;
            lblTrangThaiKy.BackColor = Color.FromArgb(220, 252, 231);
            lblTrangThaiKy.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
            lblTrangThaiKy.ForeColor = Color.FromArgb(22, 101, 52);
            lblTrangThaiKy.Location = new Point(1182, 28);
            lblTrangThaiKy.Margin = new Padding(6, 28, 0, 0);
            lblTrangThaiKy.Name = "lblTrangThaiKy";
            lblTrangThaiKy.Padding = new Padding(6, 2, 6, 2);
            lblTrangThaiKy.Size = new Size(70, 19);
            lblTrangThaiKy.TabIndex = 9;
            lblTrangThaiKy.Text = "Đang mở";
            // flpThe
            flpThe.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            flpThe.BackColor = Color.FromArgb(245, 248, 253);
            flpThe.Controls.Add(cardCongChuan);
            flpThe.Controls.Add(cardNhanVien);
            flpThe.Controls.Add(cardCongHuongLuong);
            flpThe.Controls.Add(cardPhep);
            flpThe.Controls.Add(cardKhongLuong);
            flpThe.Location = new Point(10, 118);
            flpThe.Name = "flpThe";
            flpThe.Size = new Size(1280, 92);
            flpThe.TabIndex = 20;
            flpThe.WrapContents = false;
            flpThe.Resize += flpThe_Resize;
            // cardCongChuan
            cardCongChuan.Cursor = Cursors.Default;
            cardCongChuan.Location = new Point(0, 0);
            cardCongChuan.Margin = new Padding(0, 0, 10, 0);
            cardCongChuan.Name = "cardCongChuan";
            cardCongChuan.Neutral = true;
            cardCongChuan.Size = new Size(248, 88);
            cardCongChuan.TabIndex = 0;
            cardCongChuan.Title = "Công chuẩn";
            cardCongChuan.ValueText = "0";
            // cardNhanVien
            cardNhanVien.Cursor = Cursors.Default;
            cardNhanVien.Location = new Point(258, 0);
            cardNhanVien.Margin = new Padding(0, 0, 10, 0);
            cardNhanVien.Name = "cardNhanVien";
            cardNhanVien.Neutral = true;
            cardNhanVien.Size = new Size(248, 88);
            cardNhanVien.TabIndex = 1;
            cardNhanVien.Title = "Nhân viên trong kỳ";
            cardNhanVien.ValueText = "0";
            // cardCongHuongLuong
            cardCongHuongLuong.Cursor = Cursors.Default;
            cardCongHuongLuong.Location = new Point(516, 0);
            cardCongHuongLuong.Margin = new Padding(0, 0, 10, 0);
            cardCongHuongLuong.Name = "cardCongHuongLuong";
            cardCongHuongLuong.Neutral = true;
            cardCongHuongLuong.Size = new Size(248, 88);
            cardCongHuongLuong.TabIndex = 2;
            cardCongHuongLuong.Title = "Công hưởng lương";
            cardCongHuongLuong.ValueText = "0";
            // cardPhep
            cardPhep.Cursor = Cursors.Default;
            cardPhep.Location = new Point(774, 0);
            cardPhep.Margin = new Padding(0, 0, 10, 0);
            cardPhep.Name = "cardPhep";
            cardPhep.Neutral = true;
            cardPhep.Size = new Size(248, 88);
            cardPhep.TabIndex = 3;
            cardPhep.Title = "Phép năm đã dùng";
            cardPhep.ValueText = "0";
            // cardKhongLuong
            cardKhongLuong.Cursor = Cursors.Default;
            cardKhongLuong.Location = new Point(1032, 0);
            cardKhongLuong.Margin = new Padding(0);
            cardKhongLuong.Name = "cardKhongLuong";
            cardKhongLuong.Neutral = true;
            cardKhongLuong.Size = new Size(248, 88);
            cardKhongLuong.TabIndex = 4;
            cardKhongLuong.Title = "Nghỉ không lương";
            cardKhongLuong.ValueText = "0";
            // lblChuThich
            lblChuThich.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblChuThich.AutoEllipsis = true;
            lblChuThich.BackColor = Color.FromArgb(245, 248, 253);
            lblChuThich.Font = new Font("Segoe UI", 9F);
            lblChuThich.ForeColor = Color.FromArgb(91, 101, 115);
            lblChuThich.Location = new Point(10, 672);
            lblChuThich.Name = "lblChuThich";
            lblChuThich.Size = new Size(1280, 22);
            lblChuThich.TabIndex = 22;
            lblChuThich.Text = "Nhiều loại công một ngày: gõ P/KL (chia đều), X:0.75/KL:0.25 hoặc X:6h/KL:2h; F3 / nhấp đúp: chi tiết ngày; Delete: xóa ô. Hồng: nghỉ tuần, vàng: lễ, xám: ngoài thời gian làm.";
            lblChuThich.TextAlign = ContentAlignment.MiddleLeft;
            // gCong
            gCong.AllowAddNew = false;
            gCong.AllowDelete = false;
            gCong.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gCong.Location = new Point(10, 216);
            gCong.Name = "gCong";
            gCong.Size = new Size(1280, 452);
            gCong.TabIndex = 21;
            // S13F_ZenvitiaCong
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(245, 248, 253);
            ClientSize = new Size(1300, 700);
            Controls.Add(pnlLoc);
            Controls.Add(flpThe);
            Controls.Add(gCong);
            Controls.Add(lblChuThich);
            ShowHeaderLine = false;
            Controls.Add(pnlNen);
            Name = "S13F_ZenvitiaCong";
            Text = "Chấm công";
            Controls.SetChildIndex(lblChuThich, 0);
            Controls.SetChildIndex(gCong, 0);
            Controls.SetChildIndex(flpThe, 0);
            Controls.SetChildIndex(pnlLoc, 0);
            flpThe.ResumeLayout(false);
            flpLoc.ResumeLayout(false);
            flpLoc.PerformLayout();
            pnlLoc.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
