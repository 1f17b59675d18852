namespace EvteRo.Crm
{
    partial class S12_TaskCongViec
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            this.cboTrangThai = new PrineVo.SydaraComboBox();
            this.cboLoaiCV = new PrineVo.SydaraComboBox();
            this.txtNoiDiemLap1 = new PrineVo.SydaraNumber();
            this.cboMaNVPhuTrach = new PrineVo.SydaraComboBox();
            this.txtGhiChu = new PrineVo.SydaraTextBox();
            this.cboID2 = new PrineVo.SydaraComboBox();
            this.dtpNgayThucHien = new PrineVo.DateEditor();
            this.txtTongLuotLap1 = new PrineVo.SydaraNumber();
            this.txtHeSoDoanhThu1 = new PrineVo.SydaraNumber();
            this.txtTongTien1 = new PrineVo.SydaraNumber();
            this.txtTongLuotDo1 = new PrineVo.SydaraNumber();
            this.txtNoiDiemDo1 = new PrineVo.SydaraNumber();
            this.btnTimDonHang = new FontAwesome.Sharp.NormalButton();
            this.lblTenKH = new System.Windows.Forms.Label();
            this.dtpNgayChungTu1 = new PrineVo.DateEditor();
            this.cboHeSoVatVa_old = new PrineVo.SydaraComboBox();
            this.cboCaLV = new PrineVo.SydaraComboBox();
            this.txtHeSoVatVa = new PrineVo.SydaraNumber();
            this.SuspendLayout();
            // 
            // btnESC
            // 
            this.btnESC.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnESC.FlatAppearance.BorderSize = 0;
            this.btnESC.Location = new System.Drawing.Point(813, 11);
            // 
            // btnF4
            // 
            this.btnF4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnF4.FlatAppearance.BorderSize = 0;
            this.btnF4.Location = new System.Drawing.Point(742, 11);
            this.btnF4.UseVisualStyleBackColor = false;
            // 
            // btnF5
            // 
            this.btnF5.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnF5.FlatAppearance.BorderSize = 0;
            this.btnF5.Location = new System.Drawing.Point(660, 11);
            this.btnF5.UseVisualStyleBackColor = false;
            // 
            // btnF2
            // 
            this.btnF2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnF2.FlatAppearance.BorderSize = 0;
            this.btnF2.Location = new System.Drawing.Point(587, 11);
            this.btnF2.UseVisualStyleBackColor = false;
            // 
            // btnF3
            // 
            this.btnF3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnF3.FlatAppearance.BorderSize = 0;
            this.btnF3.Location = new System.Drawing.Point(503, 11);
            // 
            // btnRefresh
            // 
            this.btnRefresh.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.Location = new System.Drawing.Point(401, 11);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(890, 1);
            // 
            // cboTrangThai
            // 
            this.cboTrangThai.aaLabel = "Trạng thái";
            this.cboTrangThai.aaLabelWidth = 102;
            this.cboTrangThai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboTrangThai.BackColor = System.Drawing.Color.White;
            this.cboTrangThai.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cboTrangThai.Label = "Trạng thái";
            this.cboTrangThai.LabelHorizontal = true;
            this.cboTrangThai.Location = new System.Drawing.Point(453, 121);
            this.cboTrangThai.Margin = new System.Windows.Forms.Padding(7, 6, 9, 6);
            this.cboTrangThai.Name = "cboTrangThai";
            this.cboTrangThai.Size = new System.Drawing.Size(428, 56);
            this.cboTrangThai.TabIndex = 4;
            this.cboTrangThai.Tag = "4";
            // 
            // cboLoaiCV
            // 
            this.cboLoaiCV.aaLabel = "Công việc";
            this.cboLoaiCV.aaLabelWidth = 101;
            this.cboLoaiCV.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboLoaiCV.BackColor = System.Drawing.Color.White;
            this.cboLoaiCV.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cboLoaiCV.Label = "Công việc";
            this.cboLoaiCV.LabelHorizontal = true;
            this.cboLoaiCV.Location = new System.Drawing.Point(453, 56);
            this.cboLoaiCV.Margin = new System.Windows.Forms.Padding(7, 6, 9, 6);
            this.cboLoaiCV.Name = "cboLoaiCV";
            this.cboLoaiCV.Size = new System.Drawing.Size(428, 56);
            this.cboLoaiCV.TabIndex = 2;
            this.cboLoaiCV.Tag = "2";
            // 
            // txtNoiDiemLap1
            // 
            this.txtNoiDiemLap1.aaForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.txtNoiDiemLap1.aaLabelWidth = 182;
            this.txtNoiDiemLap1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNoiDiemLap1.AllowEdit = false;
            this.txtNoiDiemLap1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNoiDiemLap1.BackColor = System.Drawing.Color.White;
            this.txtNoiDiemLap1.Enabled = false;
            this.txtNoiDiemLap1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtNoiDiemLap1.Label = "Nồi điểm lắp";
            this.txtNoiDiemLap1.LabelHeight = 27;
            this.txtNoiDiemLap1.LabelHorizontal = true;
            this.txtNoiDiemLap1.Location = new System.Drawing.Point(9, 353);
            this.txtNoiDiemLap1.Margin = new System.Windows.Forms.Padding(4);
            this.txtNoiDiemLap1.Name = "txtNoiDiemLap1";
            this.txtNoiDiemLap1.Size = new System.Drawing.Size(182, 60);
            this.txtNoiDiemLap1.TabIndex = 1512;
            // 
            // cboMaNVPhuTrach
            // 
            this.cboMaNVPhuTrach.aaLabel = "NV phụ trách";
            this.cboMaNVPhuTrach.aaLabelWidth = 130;
            this.cboMaNVPhuTrach.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVPhuTrach.BackColor = System.Drawing.Color.White;
            this.cboMaNVPhuTrach.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cboMaNVPhuTrach.Label = "NV phụ trách";
            this.cboMaNVPhuTrach.LabelHeight = 27;
            this.cboMaNVPhuTrach.LabelHorizontal = true;
            this.cboMaNVPhuTrach.Location = new System.Drawing.Point(11, 121);
            this.cboMaNVPhuTrach.Margin = new System.Windows.Forms.Padding(7, 6, 9, 6);
            this.cboMaNVPhuTrach.Name = "cboMaNVPhuTrach";
            this.cboMaNVPhuTrach.Size = new System.Drawing.Size(428, 56);
            this.cboMaNVPhuTrach.TabIndex = 3;
            this.cboMaNVPhuTrach.Tag = "3";
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.txtGhiChu.aaMultiline = true;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.White;
            this.txtGhiChu.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtGhiChu.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtGhiChu.ForeColor = System.Drawing.Color.Black;
            this.txtGhiChu.Label = "Mô tả";
            this.txtGhiChu.LabelHeight = 27;
            this.txtGhiChu.LabelHorizontal = true;
            this.txtGhiChu.Location = new System.Drawing.Point(9, 513);
            this.txtGhiChu.Margin = new System.Windows.Forms.Padding(4);
            this.txtGhiChu.MaxLength = 0;
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.PasswordChar = '\0';
            this.txtGhiChu.Size = new System.Drawing.Size(891, 114);
            this.txtGhiChu.TabIndex = 1513;
            this.txtGhiChu.Tag = "6";
            // 
            // cboID2
            // 
            this.cboID2.aaLabel = "Đơn hàng";
            this.cboID2.aaLabelWidth = 101;
            this.cboID2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboID2.BackColor = System.Drawing.Color.White;
            this.cboID2.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cboID2.Label = "Đơn hàng";
            this.cboID2.LabelHorizontal = true;
            this.cboID2.Location = new System.Drawing.Point(9, 56);
            this.cboID2.Margin = new System.Windows.Forms.Padding(7, 6, 9, 6);
            this.cboID2.Name = "cboID2";
            this.cboID2.Size = new System.Drawing.Size(428, 56);
            this.cboID2.TabIndex = 1;
            this.cboID2.Tag = "1";
            this.cboID2.aaItemChanged += new System.EventHandler(this.cboID2_aaItemChanged);
            // 
            // dtpNgayThucHien
            // 
            this.dtpNgayThucHien.aaLabelWidth = 146;
            this.dtpNgayThucHien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayThucHien.BackColor = System.Drawing.Color.White;
            this.dtpNgayThucHien.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.dtpNgayThucHien.ForeColor = System.Drawing.Color.Black;
            this.dtpNgayThucHien.Label = "Ngày thực hiện";
            this.dtpNgayThucHien.LabelHeight = 27;
            this.dtpNgayThucHien.LabelHorizontal = true;
            this.dtpNgayThucHien.Location = new System.Drawing.Point(9, 276);
            this.dtpNgayThucHien.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayThucHien.Name = "dtpNgayThucHien";
            this.dtpNgayThucHien.Size = new System.Drawing.Size(429, 59);
            this.dtpNgayThucHien.SkipInitValue = false;
            this.dtpNgayThucHien.TabIndex = 7;
            this.dtpNgayThucHien.Tag = "7";
            this.dtpNgayThucHien.UseCustomBackColor = false;
            // 
            // txtTongLuotLap1
            // 
            this.txtTongLuotLap1.aaForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.txtTongLuotLap1.aaLabelWidth = 218;
            this.txtTongLuotLap1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongLuotLap1.AllowEdit = false;
            this.txtTongLuotLap1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongLuotLap1.BackColor = System.Drawing.Color.White;
            this.txtTongLuotLap1.Enabled = false;
            this.txtTongLuotLap1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtTongLuotLap1.Label = "Tổng lượt lắp";
            this.txtTongLuotLap1.LabelHeight = 27;
            this.txtTongLuotLap1.LabelHorizontal = true;
            this.txtTongLuotLap1.Location = new System.Drawing.Point(219, 353);
            this.txtTongLuotLap1.Margin = new System.Windows.Forms.Padding(4);
            this.txtTongLuotLap1.Name = "txtTongLuotLap1";
            this.txtTongLuotLap1.Size = new System.Drawing.Size(218, 60);
            this.txtTongLuotLap1.TabIndex = 1516;
            // 
            // txtHeSoDoanhThu1
            // 
            this.txtHeSoDoanhThu1.aaForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.txtHeSoDoanhThu1.aaLabelWidth = 218;
            this.txtHeSoDoanhThu1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtHeSoDoanhThu1.AllowEdit = false;
            this.txtHeSoDoanhThu1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtHeSoDoanhThu1.BackColor = System.Drawing.Color.White;
            this.txtHeSoDoanhThu1.Enabled = false;
            this.txtHeSoDoanhThu1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtHeSoDoanhThu1.Label = "Hệ số doanh thu";
            this.txtHeSoDoanhThu1.LabelHeight = 27;
            this.txtHeSoDoanhThu1.LabelHorizontal = true;
            this.txtHeSoDoanhThu1.Location = new System.Drawing.Point(668, 275);
            this.txtHeSoDoanhThu1.Margin = new System.Windows.Forms.Padding(4);
            this.txtHeSoDoanhThu1.Name = "txtHeSoDoanhThu1";
            this.txtHeSoDoanhThu1.Size = new System.Drawing.Size(218, 60);
            this.txtHeSoDoanhThu1.TabIndex = 1518;
            // 
            // txtTongTien1
            // 
            this.txtTongTien1.aaForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.txtTongTien1.aaLabelWidth = 182;
            this.txtTongTien1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien1.AllowEdit = false;
            this.txtTongTien1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien1.BackColor = System.Drawing.Color.White;
            this.txtTongTien1.Enabled = false;
            this.txtTongTien1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtTongTien1.Label = "Tổng tiền";
            this.txtTongTien1.LabelHeight = 27;
            this.txtTongTien1.LabelHorizontal = true;
            this.txtTongTien1.Location = new System.Drawing.Point(458, 275);
            this.txtTongTien1.Margin = new System.Windows.Forms.Padding(4);
            this.txtTongTien1.Name = "txtTongTien1";
            this.txtTongTien1.Size = new System.Drawing.Size(182, 60);
            this.txtTongTien1.TabIndex = 1517;
            // 
            // txtTongLuotDo1
            // 
            this.txtTongLuotDo1.aaForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.txtTongLuotDo1.aaLabelWidth = 182;
            this.txtTongLuotDo1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongLuotDo1.AllowEdit = false;
            this.txtTongLuotDo1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongLuotDo1.BackColor = System.Drawing.Color.White;
            this.txtTongLuotDo1.Enabled = false;
            this.txtTongLuotDo1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtTongLuotDo1.Label = "Tổng lượt đo";
            this.txtTongLuotDo1.LabelHeight = 27;
            this.txtTongLuotDo1.LabelHorizontal = true;
            this.txtTongLuotDo1.Location = new System.Drawing.Point(219, 427);
            this.txtTongLuotDo1.Margin = new System.Windows.Forms.Padding(4);
            this.txtTongLuotDo1.Name = "txtTongLuotDo1";
            this.txtTongLuotDo1.Size = new System.Drawing.Size(218, 60);
            this.txtTongLuotDo1.TabIndex = 1520;
            // 
            // txtNoiDiemDo1
            // 
            this.txtNoiDiemDo1.aaForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.txtNoiDiemDo1.aaLabelWidth = 182;
            this.txtNoiDiemDo1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNoiDiemDo1.AllowEdit = false;
            this.txtNoiDiemDo1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNoiDiemDo1.BackColor = System.Drawing.Color.White;
            this.txtNoiDiemDo1.Enabled = false;
            this.txtNoiDiemDo1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtNoiDiemDo1.Label = "Nồi điểm đo";
            this.txtNoiDiemDo1.LabelHeight = 27;
            this.txtNoiDiemDo1.LabelHorizontal = true;
            this.txtNoiDiemDo1.Location = new System.Drawing.Point(9, 427);
            this.txtNoiDiemDo1.Margin = new System.Windows.Forms.Padding(4);
            this.txtNoiDiemDo1.Name = "txtNoiDiemDo1";
            this.txtNoiDiemDo1.Size = new System.Drawing.Size(182, 60);
            this.txtNoiDiemDo1.TabIndex = 1519;
            // 
            // btnTimDonHang
            // 
            this.btnTimDonHang.BackColor = System.Drawing.Color.White;
            this.btnTimDonHang.BorderRadius = 5;
            this.btnTimDonHang.BorderSize = 1;
            this.btnTimDonHang.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnTimDonHang.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTimDonHang.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnTimDonHang.ForeColor = System.Drawing.Color.Gray;
            this.btnTimDonHang.IconChar = FontAwesome.Sharp.IconChar.Search;
            this.btnTimDonHang.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnTimDonHang.IconSize = 22;
            this.btnTimDonHang.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTimDonHang.Kind = FontAwesome.Sharp.ButtonKind.Search;
            this.btnTimDonHang.Location = new System.Drawing.Point(289, 48);
            this.btnTimDonHang.Name = "btnTimDonHang";
            this.btnTimDonHang.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnTimDonHang.Size = new System.Drawing.Size(147, 29);
            this.btnTimDonHang.TabIndex = 1527;
            this.btnTimDonHang.Text = "Tìm đơn hàng";
            this.btnTimDonHang.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnTimDonHang.UseVisualStyleBackColor = false;
            this.btnTimDonHang.Click += new System.EventHandler(this.btnTimDonHang_Click);
            // 
            // lblTenKH
            // 
            this.lblTenKH.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.lblTenKH.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.lblTenKH.Location = new System.Drawing.Point(454, 427);
            this.lblTenKH.Name = "lblTenKH";
            this.lblTenKH.Size = new System.Drawing.Size(446, 113);
            this.lblTenKH.TabIndex = 1528;
            this.lblTenKH.Text = "Tên khách hàng : ";
            // 
            // dtpNgayChungTu1
            // 
            this.dtpNgayChungTu1.aaLabelWidth = 146;
            this.dtpNgayChungTu1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayChungTu1.BackColor = System.Drawing.Color.White;
            this.dtpNgayChungTu1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.dtpNgayChungTu1.ForeColor = System.Drawing.Color.Black;
            this.dtpNgayChungTu1.Label = "Ngày chứng từ";
            this.dtpNgayChungTu1.LabelHeight = 27;
            this.dtpNgayChungTu1.LabelHorizontal = true;
            this.dtpNgayChungTu1.Location = new System.Drawing.Point(446, 354);
            this.dtpNgayChungTu1.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayChungTu1.Name = "dtpNgayChungTu1";
            this.dtpNgayChungTu1.Size = new System.Drawing.Size(194, 59);
            this.dtpNgayChungTu1.SkipInitValue = false;
            this.dtpNgayChungTu1.TabIndex = 1529;
            this.dtpNgayChungTu1.UseCustomBackColor = false;
            // 
            // cboHeSoVatVa_old
            // 
            this.cboHeSoVatVa_old.aaLabel = "Hệ số vất vả";
            this.cboHeSoVatVa_old.aaLabelWidth = 119;
            this.cboHeSoVatVa_old.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboHeSoVatVa_old.BackColor = System.Drawing.Color.White;
            this.cboHeSoVatVa_old.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cboHeSoVatVa_old.Label = "Hệ số vất vả";
            this.cboHeSoVatVa_old.LabelHeight = 27;
            this.cboHeSoVatVa_old.LabelHorizontal = true;
            this.cboHeSoVatVa_old.Location = new System.Drawing.Point(467, 461);
            this.cboHeSoVatVa_old.Margin = new System.Windows.Forms.Padding(7, 6, 9, 6);
            this.cboHeSoVatVa_old.Name = "cboHeSoVatVa_old";
            this.cboHeSoVatVa_old.Size = new System.Drawing.Size(428, 56);
            this.cboHeSoVatVa_old.TabIndex = 6;
            this.cboHeSoVatVa_old.Tag = "5";
            this.cboHeSoVatVa_old.Visible = false;
            // 
            // cboCaLV
            // 
            this.cboCaLV.aaLabel = "Ca làm việc";
            this.cboCaLV.aaLabelWidth = 119;
            this.cboCaLV.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboCaLV.BackColor = System.Drawing.Color.White;
            this.cboCaLV.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cboCaLV.Label = "Ca làm việc";
            this.cboCaLV.LabelHeight = 27;
            this.cboCaLV.LabelHorizontal = true;
            this.cboCaLV.Location = new System.Drawing.Point(11, 202);
            this.cboCaLV.Margin = new System.Windows.Forms.Padding(7, 6, 9, 6);
            this.cboCaLV.Name = "cboCaLV";
            this.cboCaLV.Size = new System.Drawing.Size(428, 56);
            this.cboCaLV.TabIndex = 5;
            this.cboCaLV.Tag = "5";
            // 
            // txtHeSoVatVa
            // 
            this.txtHeSoVatVa.aaForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.txtHeSoVatVa.aaLabelWidth = 182;
            this.txtHeSoVatVa.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtHeSoVatVa.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtHeSoVatVa.BackColor = System.Drawing.Color.White;
            this.txtHeSoVatVa.Enabled = false;
            this.txtHeSoVatVa.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtHeSoVatVa.Label = "Hệ số vất vả";
            this.txtHeSoVatVa.LabelHeight = 27;
            this.txtHeSoVatVa.LabelHorizontal = true;
            this.txtHeSoVatVa.Location = new System.Drawing.Point(458, 202);
            this.txtHeSoVatVa.Margin = new System.Windows.Forms.Padding(4);
            this.txtHeSoVatVa.Name = "txtHeSoVatVa";
            this.txtHeSoVatVa.Size = new System.Drawing.Size(218, 60);
            this.txtHeSoVatVa.TabIndex = 1518;
            // 
            // S12_TaskCongViec
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(904, 631);
            this.Controls.Add(this.cboCaLV);
            this.Controls.Add(this.cboHeSoVatVa_old);
            this.Controls.Add(this.dtpNgayChungTu1);
            this.Controls.Add(this.lblTenKH);
            this.Controls.Add(this.btnTimDonHang);
            this.Controls.Add(this.txtTongLuotDo1);
            this.Controls.Add(this.txtNoiDiemDo1);
            this.Controls.Add(this.txtHeSoVatVa);
            this.Controls.Add(this.txtHeSoDoanhThu1);
            this.Controls.Add(this.txtTongTien1);
            this.Controls.Add(this.txtTongLuotLap1);
            this.Controls.Add(this.dtpNgayThucHien);
            this.Controls.Add(this.cboID2);
            this.Controls.Add(this.txtGhiChu);
            this.Controls.Add(this.txtNoiDiemLap1);
            this.Controls.Add(this.cboMaNVPhuTrach);
            this.Controls.Add(this.cboTrangThai);
            this.Controls.Add(this.cboLoaiCV);
            this.Name = "S12_TaskCongViec";
            this.Text = "S12_TaskCongViec";
            this.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.btnF4, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.btnF2, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.cboLoaiCV, 0);
            this.Controls.SetChildIndex(this.cboTrangThai, 0);
            this.Controls.SetChildIndex(this.cboMaNVPhuTrach, 0);
            this.Controls.SetChildIndex(this.txtNoiDiemLap1, 0);
            this.Controls.SetChildIndex(this.txtGhiChu, 0);
            this.Controls.SetChildIndex(this.cboID2, 0);
            this.Controls.SetChildIndex(this.dtpNgayThucHien, 0);
            this.Controls.SetChildIndex(this.txtTongLuotLap1, 0);
            this.Controls.SetChildIndex(this.txtTongTien1, 0);
            this.Controls.SetChildIndex(this.txtHeSoDoanhThu1, 0);
            this.Controls.SetChildIndex(this.txtHeSoVatVa, 0);
            this.Controls.SetChildIndex(this.txtNoiDiemDo1, 0);
            this.Controls.SetChildIndex(this.txtTongLuotDo1, 0);
            this.Controls.SetChildIndex(this.btnTimDonHang, 0);
            this.Controls.SetChildIndex(this.lblTenKH, 0);
            this.Controls.SetChildIndex(this.dtpNgayChungTu1, 0);
            this.Controls.SetChildIndex(this.cboHeSoVatVa_old, 0);
            this.Controls.SetChildIndex(this.cboCaLV, 0);
            this.ResumeLayout(false);

        }

        private PrineVo.SydaraComboBox cboTrangThai;
        private PrineVo.SydaraComboBox cboLoaiCV;
        private PrineVo.SydaraNumber txtNoiDiemLap1;
        private PrineVo.SydaraComboBox cboMaNVPhuTrach;
        private PrineVo.SydaraTextBox txtGhiChu;
        private PrineVo.SydaraComboBox cboID2;
        private PrineVo.DateEditor dtpNgayThucHien;
        private PrineVo.SydaraNumber txtTongLuotLap1;
        private PrineVo.SydaraNumber txtHeSoDoanhThu1;
        private PrineVo.SydaraNumber txtTongTien1;
        private PrineVo.SydaraNumber txtTongLuotDo1;
        private PrineVo.SydaraNumber txtNoiDiemDo1;
        private FontAwesome.Sharp.NormalButton btnTimDonHang;
        private System.Windows.Forms.Label lblTenKH;
        private PrineVo.DateEditor dtpNgayChungTu1;
        private PrineVo.SydaraComboBox cboHeSoVatVa_old;
        private PrineVo.SydaraComboBox cboCaLV;
        private PrineVo.SydaraNumber txtHeSoVatVa;
    }
}
