namespace EvteRo.Pos_KhuyenMai
{
    partial class S07F_TheVip
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region "Windows Form Designer generated code"

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.chkSuDung = new PrineVo.AdaCheckBox();
            this.txtGhiChu = new PrineVo.SydaraTextBox();
            this.txtHeSoQuyDoiDiem = new PrineVo.SydaraNumber();
            this.txtMucChietKhau = new PrineVo.SydaraNumber();
            this.dtpNgayHetHan = new PrineVo.DateEditor();
            this.dtpNgayPhatHanh = new PrineVo.DateEditor();
            this.txtDienThoai = new PrineVo.SydaraTextBox();
            this.txtDiaChi = new PrineVo.SydaraTextBox();
            this.txtTenKH = new PrineVo.SydaraTextBox();
            this.txtTenThe_V = new PrineVo.SydaraTextBox();
            this.txtMaThe2 = new PrineVo.SydaraTextBox();
            this.txtMaThe = new PrineVo.SydaraTextBox();
            this.dtpSinhNhat = new PrineVo.DateEditor();
            this.GroupBox1 = new System.Windows.Forms.GroupBox();
            this.cboLoaiThe = new PrineVo.SydaraComboBox();
            this.Label3 = new System.Windows.Forms.Label();
            this.txtSoDiemMacDinh = new PrineVo.SydaraNumber();
            this.txtDiemTichLuy = new PrineVo.SydaraNumber();
            this.Label8 = new System.Windows.Forms.Label();
            this.txtHeSoQuyDoiDiem_SoDiem = new PrineVo.SydaraNumber();
            this.Label5 = new System.Windows.Forms.Label();
            this.Label4 = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            this.Label1 = new System.Windows.Forms.Label();
            this.dtpNgayTao = new PrineVo.DateEditor();
            this.GroupBox2 = new System.Windows.Forms.GroupBox();
            this.cboField5 = new PrineVo.SydaraComboBox();
            this.lblTenFrm = new System.Windows.Forms.Label();
            this.txtDiemQuyDoiMD = new PrineVo.SydaraNumber();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txtHeSoQuyDoiTien = new PrineVo.SydaraNumber();
            this.label6 = new System.Windows.Forms.Label();
            this.GroupBox1.SuspendLayout();
            this.GroupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnESC
            // 
            this.btnESC.Location = new System.Drawing.Point(988, 7);
            this.btnESC.Size = new System.Drawing.Size(88, 34);
            // 
            // btnF4
            // 
            this.btnF4.Location = new System.Drawing.Point(798, 7);
            this.btnF4.Size = new System.Drawing.Size(88, 34);
            // 
            // btnF5
            // 
            this.btnF5.Location = new System.Drawing.Point(699, 7);
            this.btnF5.Size = new System.Drawing.Size(88, 34);
            // 
            // btnF2
            // 
            this.btnF2.Location = new System.Drawing.Point(597, 7);
            this.btnF2.Size = new System.Drawing.Size(88, 34);
            // 
            // btnF3
            // 
            this.btnF3.Location = new System.Drawing.Point(500, 7);
            this.btnF3.Size = new System.Drawing.Size(88, 34);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(894, 7);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1081, 1);
            // 
            // chkSuDung
            // 
            this.chkSuDung.aaLabel = "Sử dụng";
            this.chkSuDung.AutoSize = true;
            this.chkSuDung.BackColor = System.Drawing.Color.White;
            this.chkSuDung.Checked = true;
            this.chkSuDung.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSuDung.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkSuDung.Label = "Sử dụng";
            this.chkSuDung.Location = new System.Drawing.Point(296, 84);
            this.chkSuDung.Margin = new System.Windows.Forms.Padding(4);
            this.chkSuDung.Name = "chkSuDung";
            this.chkSuDung.Size = new System.Drawing.Size(75, 20);
            this.chkSuDung.TabIndex = 2;
            this.chkSuDung.Text = "Sử dụng";
            this.chkSuDung.UseCustomBackColor = false;
            this.chkSuDung.UseCustomForeColor = false;
            this.chkSuDung.UseSelectable = false;
            this.chkSuDung.UseStyleColors = false;
            this.chkSuDung.UseVisualStyleBackColor = false;
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtGhiChu.aaMultiline = true;
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.White;
            this.txtGhiChu.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGhiChu.Label = "Ghi chú";
            this.txtGhiChu.Location = new System.Drawing.Point(6, 149);
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.Size = new System.Drawing.Size(529, 69);
            this.txtGhiChu.TabIndex = 4;
            // 
            // txtHeSoQuyDoiDiem
            // 
            this.txtHeSoQuyDoiDiem.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtHeSoQuyDoiDiem.aaLabelWidth = 120;
            this.txtHeSoQuyDoiDiem.AllowEdit = true;
            this.txtHeSoQuyDoiDiem.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtHeSoQuyDoiDiem.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtHeSoQuyDoiDiem.BackColor = System.Drawing.Color.White;
            this.txtHeSoQuyDoiDiem.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHeSoQuyDoiDiem.Label = "Hệ số quy đổi điểm";
            this.txtHeSoQuyDoiDiem.Location = new System.Drawing.Point(6, 169);
            this.txtHeSoQuyDoiDiem.Name = "txtHeSoQuyDoiDiem";
            this.txtHeSoQuyDoiDiem.Size = new System.Drawing.Size(273, 24);
            this.txtHeSoQuyDoiDiem.TabIndex = 7;
            // 
            // txtMucChietKhau
            // 
            this.txtMucChietKhau.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMucChietKhau.AllowEdit = false;
            this.txtMucChietKhau.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtMucChietKhau.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMucChietKhau.BackColor = System.Drawing.Color.White;
            this.txtMucChietKhau.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMucChietKhau.Label = "Mức chiết khấu";
            this.txtMucChietKhau.Location = new System.Drawing.Point(282, 223);
            this.txtMucChietKhau.Name = "txtMucChietKhau";
            this.txtMucChietKhau.Size = new System.Drawing.Size(201, 24);
            this.txtMucChietKhau.TabIndex = 10;
            // 
            // dtpNgayHetHan
            // 
            this.dtpNgayHetHan.aaLabelWidth = 120;
            this.dtpNgayHetHan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHetHan.BackColor = System.Drawing.Color.White;
            this.dtpNgayHetHan.Label = "Ngày hết hạn";
            this.dtpNgayHetHan.Location = new System.Drawing.Point(269, 139);
            this.dtpNgayHetHan.Name = "dtpNgayHetHan";
            this.dtpNgayHetHan.AllowEdit = true;
            this.dtpNgayHetHan.Size = new System.Drawing.Size(233, 24);
            this.dtpNgayHetHan.TabIndex = 6;
            this.dtpNgayHetHan.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // dtpNgayPhatHanh
            // 
            this.dtpNgayPhatHanh.aaLabelWidth = 120;
            this.dtpNgayPhatHanh.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayPhatHanh.BackColor = System.Drawing.Color.White;
            this.dtpNgayPhatHanh.Label = "Ngày phát hành";
            this.dtpNgayPhatHanh.Location = new System.Drawing.Point(6, 140);
            this.dtpNgayPhatHanh.Name = "dtpNgayPhatHanh";
            this.dtpNgayPhatHanh.AllowEdit = true;
            this.dtpNgayPhatHanh.Size = new System.Drawing.Size(233, 24);
            this.dtpNgayPhatHanh.TabIndex = 5;
            this.dtpNgayPhatHanh.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // txtDienThoai
            // 
            this.txtDienThoai.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDienThoai.AllowEdit = true;
            this.txtDienThoai.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDienThoai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDienThoai.BackColor = System.Drawing.Color.White;
            this.txtDienThoai.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDienThoai.Label = "Điện thoại";
            this.txtDienThoai.Location = new System.Drawing.Point(6, 124);
            this.txtDienThoai.Name = "txtDienThoai";
            this.txtDienThoai.Size = new System.Drawing.Size(330, 25);
            this.txtDienThoai.TabIndex = 2;
            // 
            // txtDiaChi
            // 
            this.txtDiaChi.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDiaChi.aaMultiline = true;
            this.txtDiaChi.AllowEdit = true;
            this.txtDiaChi.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDiaChi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiaChi.BackColor = System.Drawing.Color.White;
            this.txtDiaChi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiaChi.Label = "Địa chỉ";
            this.txtDiaChi.Location = new System.Drawing.Point(6, 73);
            this.txtDiaChi.Name = "txtDiaChi";
            this.txtDiaChi.Size = new System.Drawing.Size(529, 50);
            this.txtDiaChi.TabIndex = 1;
            // 
            // txtTenKH
            // 
            this.txtTenKH.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTenKH.AllowEdit = true;
            this.txtTenKH.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenKH.BackColor = System.Drawing.Color.White;
            this.txtTenKH.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenKH.Label = "Tên KH";
            this.txtTenKH.Location = new System.Drawing.Point(6, 48);
            this.txtTenKH.Name = "txtTenKH";
            this.txtTenKH.Size = new System.Drawing.Size(529, 25);
            this.txtTenKH.TabIndex = 0;
            // 
            // txtTenThe_V
            // 
            this.txtTenThe_V.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTenThe_V.aaLabelWidth = 120;
            this.txtTenThe_V.AllowEdit = true;
            this.txtTenThe_V.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenThe_V.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenThe_V.BackColor = System.Drawing.Color.White;
            this.txtTenThe_V.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenThe_V.Label = "Tên thẻ(Việt)";
            this.txtTenThe_V.Location = new System.Drawing.Point(6, 111);
            this.txtTenThe_V.Name = "txtTenThe_V";
            this.txtTenThe_V.Size = new System.Drawing.Size(477, 25);
            this.txtTenThe_V.TabIndex = 3;
            // 
            // txtMaThe2
            // 
            this.txtMaThe2.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMaThe2.aaLabelWidth = 120;
            this.txtMaThe2.AllowEdit = true;
            this.txtMaThe2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaThe2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaThe2.BackColor = System.Drawing.Color.White;
            this.txtMaThe2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaThe2.Label = "Mã phụ";
            this.txtMaThe2.Location = new System.Drawing.Point(6, 84);
            this.txtMaThe2.Name = "txtMaThe2";
            this.txtMaThe2.Size = new System.Drawing.Size(273, 25);
            this.txtMaThe2.TabIndex = 1;
            // 
            // txtMaThe
            // 
            this.txtMaThe.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMaThe.aaLabelWidth = 120;
            this.txtMaThe.AllowEdit = true;
            this.txtMaThe.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaThe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaThe.BackColor = System.Drawing.Color.White;
            this.txtMaThe.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaThe.Label = "Mã thẻ";
            this.txtMaThe.Location = new System.Drawing.Point(6, 56);
            this.txtMaThe.Name = "txtMaThe";
            this.txtMaThe.Size = new System.Drawing.Size(273, 25);
            this.txtMaThe.TabIndex = 0;
            // 
            // dtpSinhNhat
            // 
            this.dtpSinhNhat.aaLabelWidth = 80;
            this.dtpSinhNhat.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpSinhNhat.BackColor = System.Drawing.Color.White;
            this.dtpSinhNhat.Label = "Sinh nhật";
            this.dtpSinhNhat.Location = new System.Drawing.Point(342, 124);
            this.dtpSinhNhat.Name = "dtpSinhNhat";
            this.dtpSinhNhat.AllowEdit = true;
            this.dtpSinhNhat.Size = new System.Drawing.Size(193, 24);
            this.dtpSinhNhat.TabIndex = 3;
            this.dtpSinhNhat.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // GroupBox1
            // 
            this.GroupBox1.Controls.Add(this.cboLoaiThe);
            this.GroupBox1.Controls.Add(this.Label3);
            this.GroupBox1.Controls.Add(this.dtpNgayHetHan);
            this.GroupBox1.Controls.Add(this.txtSoDiemMacDinh);
            this.GroupBox1.Controls.Add(this.txtHeSoQuyDoiDiem);
            this.GroupBox1.Controls.Add(this.txtDiemTichLuy);
            this.GroupBox1.Controls.Add(this.Label8);
            this.GroupBox1.Controls.Add(this.txtHeSoQuyDoiDiem_SoDiem);
            this.GroupBox1.Controls.Add(this.Label5);
            this.GroupBox1.Controls.Add(this.Label4);
            this.GroupBox1.Controls.Add(this.Label2);
            this.GroupBox1.Controls.Add(this.txtMucChietKhau);
            this.GroupBox1.Controls.Add(this.txtMaThe);
            this.GroupBox1.Controls.Add(this.txtMaThe2);
            this.GroupBox1.Controls.Add(this.chkSuDung);
            this.GroupBox1.Controls.Add(this.txtTenThe_V);
            this.GroupBox1.Controls.Add(this.dtpNgayPhatHanh);
            this.GroupBox1.Controls.Add(this.Label1);
            this.GroupBox1.Location = new System.Drawing.Point(3, 52);
            this.GroupBox1.Name = "GroupBox1";
            this.GroupBox1.Size = new System.Drawing.Size(509, 253);
            this.GroupBox1.TabIndex = 0;
            this.GroupBox1.TabStop = false;
            this.GroupBox1.Text = "Thông tin phát hành thẻ";
            // 
            // cboLoaiThe
            // 
            this.cboLoaiThe.aaCodeWidth = 100;
            this.cboLoaiThe.aaLabel = "Loại thẻ vip";
            this.cboLoaiThe.aaLabelWidth = 120;
            this.cboLoaiThe.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cboLoaiThe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboLoaiThe.DisableEdit = false;
            this.cboLoaiThe.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboLoaiThe.Label = "Loại thẻ vip";
            this.cboLoaiThe.Location = new System.Drawing.Point(5, 22);
            this.cboLoaiThe.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboLoaiThe.Name = "cboLoaiThe";
            this.cboLoaiThe.Size = new System.Drawing.Size(478, 25);
            this.cboLoaiThe.TabIndex = 170;
            this.cboLoaiThe.Tag = "";
            this.cboLoaiThe.aaItemChanged += new System.EventHandler(this.cboLoaiThe_aaItemChanged);
            // 
            // Label3
            // 
            this.Label3.AutoSize = true;
            this.Label3.ForeColor = System.Drawing.Color.Red;
            this.Label3.Location = new System.Drawing.Point(285, 173);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(145, 16);
            this.Label3.TabIndex = 37;
            this.Label3.Tag = "S";
            this.Label3.Text = "(VND -> quy ra  1 điểm)";
            // 
            // txtSoDiemMacDinh
            // 
            this.txtSoDiemMacDinh.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSoDiemMacDinh.aaLabelWidth = 120;
            this.txtSoDiemMacDinh.AllowEdit = true;
            this.txtSoDiemMacDinh.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSoDiemMacDinh.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoDiemMacDinh.BackColor = System.Drawing.Color.White;
            this.txtSoDiemMacDinh.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoDiemMacDinh.Label = "Điểm mặc định";
            this.txtSoDiemMacDinh.Location = new System.Drawing.Point(6, 196);
            this.txtSoDiemMacDinh.Name = "txtSoDiemMacDinh";
            this.txtSoDiemMacDinh.Size = new System.Drawing.Size(273, 24);
            this.txtSoDiemMacDinh.TabIndex = 8;
            this.txtSoDiemMacDinh.Validated += new System.EventHandler(this.txtSoDiemMacDinh_Validated);
            // 
            // txtDiemTichLuy
            // 
            this.txtDiemTichLuy.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDiemTichLuy.aaLabelWidth = 120;
            this.txtDiemTichLuy.AllowEdit = false;
            this.txtDiemTichLuy.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtDiemTichLuy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiemTichLuy.BackColor = System.Drawing.Color.White;
            this.txtDiemTichLuy.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiemTichLuy.Label = "Điểm đã tích lũy";
            this.txtDiemTichLuy.Location = new System.Drawing.Point(6, 223);
            this.txtDiemTichLuy.Name = "txtDiemTichLuy";
            this.txtDiemTichLuy.Size = new System.Drawing.Size(273, 24);
            this.txtDiemTichLuy.TabIndex = 9;
            // 
            // Label8
            // 
            this.Label8.AutoSize = true;
            this.Label8.Location = new System.Drawing.Point(466, 60);
            this.Label8.Name = "Label8";
            this.Label8.Size = new System.Drawing.Size(37, 16);
            this.Label8.TabIndex = 34;
            this.Label8.Tag = "S";
            this.Label8.Text = "Điểm";
            this.Label8.Visible = false;
            // 
            // txtHeSoQuyDoiDiem_SoDiem
            // 
            this.txtHeSoQuyDoiDiem_SoDiem.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtHeSoQuyDoiDiem_SoDiem.aaLabelWidth = 0;
            this.txtHeSoQuyDoiDiem_SoDiem.AllowEdit = true;
            this.txtHeSoQuyDoiDiem_SoDiem.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtHeSoQuyDoiDiem_SoDiem.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtHeSoQuyDoiDiem_SoDiem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(247)))));
            this.txtHeSoQuyDoiDiem_SoDiem.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHeSoQuyDoiDiem_SoDiem.Label = "Mức chiết khấu";
            this.txtHeSoQuyDoiDiem_SoDiem.Location = new System.Drawing.Point(393, 55);
            this.txtHeSoQuyDoiDiem_SoDiem.Name = "txtHeSoQuyDoiDiem_SoDiem";
            this.txtHeSoQuyDoiDiem_SoDiem.Size = new System.Drawing.Size(67, 24);
            this.txtHeSoQuyDoiDiem_SoDiem.TabIndex = 9;
            this.txtHeSoQuyDoiDiem_SoDiem.Visible = false;
            // 
            // Label5
            // 
            this.Label5.AutoSize = true;
            this.Label5.Location = new System.Drawing.Point(377, 59);
            this.Label5.Name = "Label5";
            this.Label5.Size = new System.Drawing.Size(15, 16);
            this.Label5.TabIndex = 30;
            this.Label5.Tag = "S";
            this.Label5.Text = "~";
            this.Label5.Visible = false;
            // 
            // Label4
            // 
            this.Label4.AutoSize = true;
            this.Label4.ForeColor = System.Drawing.Color.Red;
            this.Label4.Location = new System.Drawing.Point(243, 147);
            this.Label4.Name = "Label4";
            this.Label4.Size = new System.Drawing.Size(12, 16);
            this.Label4.TabIndex = 29;
            this.Label4.Tag = "s,l";
            this.Label4.Text = "*";
            // 
            // Label2
            // 
            this.Label2.AutoSize = true;
            this.Label2.ForeColor = System.Drawing.Color.Red;
            this.Label2.Location = new System.Drawing.Point(281, 63);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(12, 16);
            this.Label2.TabIndex = 26;
            this.Label2.Tag = "s,l";
            this.Label2.Text = "*";
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.ForeColor = System.Drawing.Color.Red;
            this.Label1.Location = new System.Drawing.Point(489, 116);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(12, 16);
            this.Label1.TabIndex = 27;
            this.Label1.Tag = "s,l";
            this.Label1.Text = "*";
            // 
            // dtpNgayTao
            // 
            this.dtpNgayTao.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayTao.BackColor = System.Drawing.Color.White;
            this.dtpNgayTao.Label = "Ngày tạo";
            this.dtpNgayTao.Location = new System.Drawing.Point(298, 223);
            this.dtpNgayTao.Name = "dtpNgayTao";
            this.dtpNgayTao.AllowEdit = true;
            this.dtpNgayTao.Size = new System.Drawing.Size(237, 24);
            this.dtpNgayTao.TabIndex = 30;
            this.dtpNgayTao.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.dtpNgayTao.Visible = false;
            // 
            // GroupBox2
            // 
            this.GroupBox2.Controls.Add(this.cboField5);
            this.GroupBox2.Controls.Add(this.txtGhiChu);
            this.GroupBox2.Controls.Add(this.txtTenKH);
            this.GroupBox2.Controls.Add(this.txtDiaChi);
            this.GroupBox2.Controls.Add(this.dtpSinhNhat);
            this.GroupBox2.Controls.Add(this.txtDienThoai);
            this.GroupBox2.Controls.Add(this.dtpNgayTao);
            this.GroupBox2.Location = new System.Drawing.Point(519, 53);
            this.GroupBox2.Name = "GroupBox2";
            this.GroupBox2.Size = new System.Drawing.Size(541, 252);
            this.GroupBox2.TabIndex = 1;
            this.GroupBox2.TabStop = false;
            this.GroupBox2.Text = "Thông tin Khách hàng";
            // 
            // cboField5
            // 
            this.cboField5.aaCodeWidth = 150;
            this.cboField5.aaLabel = "Khách hàng";
            this.cboField5.aaLabelWidth = 100;
            this.cboField5.aaMaxDropDownItems = 6;
            this.cboField5.aaVisibleAddNew = true;
            this.cboField5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cboField5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboField5.BackColor = System.Drawing.Color.Transparent;
            this.cboField5.DisableEdit = false;
            this.cboField5.Font = new System.Drawing.Font("Segoe UI Light", 8.25F);
            this.cboField5.Label = "Khách hàng";
            this.cboField5.Location = new System.Drawing.Point(5, 20);
            this.cboField5.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboField5.Name = "cboMaKH";
            this.cboField5.Size = new System.Drawing.Size(531, 25);
            this.cboField5.TabIndex = 31;
            this.cboField5.aaItemChanged += new System.EventHandler(this.cboField5_aaItemChanged);
            // 
            // lblTenFrm
            // 
            this.lblTenFrm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTenFrm.BackColor = System.Drawing.Color.Transparent;
            this.lblTenFrm.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblTenFrm.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.lblTenFrm.Location = new System.Drawing.Point(446, 0);
            this.lblTenFrm.Name = "lblTenFrm";
            this.lblTenFrm.Size = new System.Drawing.Size(98, 35);
            this.lblTenFrm.TabIndex = 233;
            this.lblTenFrm.Text = "Thẻ víp";
            this.lblTenFrm.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDiemQuyDoiMD
            // 
            this.txtDiemQuyDoiMD.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDiemQuyDoiMD.aaLabelWidth = 120;
            this.txtDiemQuyDoiMD.AllowEdit = true;
            this.txtDiemQuyDoiMD.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtDiemQuyDoiMD.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiemQuyDoiMD.BackColor = System.Drawing.Color.White;
            this.txtDiemQuyDoiMD.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiemQuyDoiMD.Label = "Điểm QĐ mặc định";
            this.txtDiemQuyDoiMD.Location = new System.Drawing.Point(6, 24);
            this.txtDiemQuyDoiMD.Name = "txtDiemQuyDoiMD";
            this.txtDiemQuyDoiMD.Size = new System.Drawing.Size(262, 24);
            this.txtDiemQuyDoiMD.TabIndex = 10;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ForeColor = System.Drawing.Color.Red;
            this.label7.Location = new System.Drawing.Point(281, 29);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(426, 16);
            this.label7.TabIndex = 27;
            this.label7.Tag = "s,l";
            this.label7.Text = "Điểm quy đổi mặc định: là điểm mặc định lúc đổi điểm trên frm đổi  điểm";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtHeSoQuyDoiTien);
            this.groupBox3.Controls.Add(this.txtDiemQuyDoiMD);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Location = new System.Drawing.Point(3, 311);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(1057, 129);
            this.groupBox3.TabIndex = 101;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Quy đổi từ điểm tích lũy ra tiền mặt";
            // 
            // txtHeSoQuyDoiTien
            // 
            this.txtHeSoQuyDoiTien.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtHeSoQuyDoiTien.aaLabelWidth = 120;
            this.txtHeSoQuyDoiTien.AllowEdit = true;
            this.txtHeSoQuyDoiTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtHeSoQuyDoiTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtHeSoQuyDoiTien.BackColor = System.Drawing.Color.White;
            this.txtHeSoQuyDoiTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHeSoQuyDoiTien.Label = "Hệ sô QĐ Tiền";
            this.txtHeSoQuyDoiTien.Location = new System.Drawing.Point(6, 54);
            this.txtHeSoQuyDoiTien.Name = "txtHeSoQuyDoiTien";
            this.txtHeSoQuyDoiTien.Size = new System.Drawing.Size(262, 24);
            this.txtHeSoQuyDoiTien.TabIndex = 10;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ForeColor = System.Drawing.Color.Red;
            this.label6.Location = new System.Drawing.Point(281, 58);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(732, 32);
            this.label6.TabIndex = 27;
            this.label6.Tag = "s,l";
            this.label6.Text = "1 điểm -> quy ra tiền VND , Hệ số quy đổi thành tiền : là hệ số quy đổi từ điểm tích lũy thành tiền cho khách khi có nhu cầu. \r\nTiền quy đổi = Điểm tích lũy * Hệ số QĐ Tiền";
            // 
            // S07F_TheVip
            // 
            this.ClientSize = new System.Drawing.Size(1078, 443);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.GroupBox2);
            this.Controls.Add(this.GroupBox1);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.MaximizeBox = false;
            this.Name = "S07F_TheVip";
            this.Text = "THÔNG TIN THẺ VIP";
            this.Load += new System.EventHandler(this.S07F_TheVip_Load);
            this.Controls.SetChildIndex(this.GroupBox1, 0);
            this.Controls.SetChildIndex(this.GroupBox2, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.groupBox3, 0);
            this.Controls.SetChildIndex(this.btnF4, 0);
            this.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.btnF2, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.GroupBox1.ResumeLayout(false);
            this.GroupBox1.PerformLayout();
            this.GroupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblTenFrm;
        private PrineVo.AdaCheckBox chkSuDung;
        private PrineVo.SydaraTextBox txtGhiChu;
        private PrineVo.SydaraNumber txtHeSoQuyDoiDiem;
        private PrineVo.SydaraNumber txtMucChietKhau;
        private PrineVo.DateEditor dtpNgayHetHan;
        private PrineVo.DateEditor dtpNgayPhatHanh;
        private PrineVo.SydaraTextBox txtDienThoai;
        private PrineVo.SydaraTextBox txtDiaChi;
        private PrineVo.SydaraTextBox txtTenKH;
        private PrineVo.SydaraTextBox txtTenThe_V;
        private PrineVo.SydaraTextBox txtMaThe2;
        private PrineVo.SydaraTextBox txtMaThe;
        private PrineVo.DateEditor dtpSinhNhat;
        private System.Windows.Forms.GroupBox GroupBox1;
        private System.Windows.Forms.GroupBox GroupBox2;
        private PrineVo.DateEditor dtpNgayTao;
        private System.Windows.Forms.Label Label1;
        private System.Windows.Forms.Label Label2;
        private System.Windows.Forms.Label Label4;
        private System.Windows.Forms.Label Label5;
        private PrineVo.SydaraNumber txtHeSoQuyDoiDiem_SoDiem;
        private System.Windows.Forms.Label Label8;
        private PrineVo.SydaraNumber txtSoDiemMacDinh;
        private PrineVo.SydaraNumber txtDiemTichLuy;
        private System.Windows.Forms.Label Label3;
        private PrineVo.SydaraComboBox cboLoaiThe;
        private PrineVo.SydaraNumber txtDiemQuyDoiMD;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox groupBox3;
        private PrineVo.SydaraNumber txtHeSoQuyDoiTien;
        private System.Windows.Forms.Label label6;
        private PrineVo.SydaraComboBox cboField5;
    }
}
