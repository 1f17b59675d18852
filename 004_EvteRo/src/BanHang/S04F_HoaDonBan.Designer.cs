using PrineVo;

namespace EvteRo.BanHang
{
    public partial class S04F_HoaDonBan
    {
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S04F_HoaDonBan));
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lnkLuuThongTin = new System.Windows.Forms.LinkLabel();
            this.btnF9 = new System.Windows.Forms.Button();
            this.btnMoRong = new System.Windows.Forms.Button();
            this.btnF4 = new System.Windows.Forms.Button();
            this.btnInCheBien = new System.Windows.Forms.Button();
            this.LinkLabel5 = new System.Windows.Forms.LinkLabel();
            this.lnkThucHienChuyenBan = new System.Windows.Forms.LinkLabel();
            this.btnF8 = new System.Windows.Forms.Button();
            this.LnkRefresh = new System.Windows.Forms.LinkLabel();
            this.btnGomNhom = new System.Windows.Forms.Button();
            this.btnHienThiMon = new System.Windows.Forms.Button();
            this.LnkSuaPhieuTT = new System.Windows.Forms.LinkLabel();
            this.LnkTachBill = new System.Windows.Forms.Button();
            this.btnKMai = new System.Windows.Forms.Button();
            this.btnTheVip = new System.Windows.Forms.Button();
            this.txtChonBan = new PrineVo.AdaAutoCompleteTextBox();
            this.txtDishID = new PrineVo.AdaAutoCompleteTextBox();
            this.txtQty = new PrineVo.SydaraNumber();
            this.gTable = new PrineVo.AdaGrid();
            this.gDish = new PrineVo.AdaGrid();
            this.gItem = new PrineVo.AdaGrid();
            this.btnKetCa = new System.Windows.Forms.Button();
            this.LnkSuaPhieuTraMon = new System.Windows.Forms.LinkLabel();
            this.LnkSuaPhieuCheBien = new System.Windows.Forms.LinkLabel();
            this.LnkCauHinhReport = new System.Windows.Forms.LinkLabel();
            this.lnkItemAddPlus = new System.Windows.Forms.LinkLabel();
            this.btnESC = new System.Windows.Forms.Button();
            this.pnlMoRong = new System.Windows.Forms.Panel();
            this.txtDienThoaiKH = new PrineVo.SydaraTextBox();
            this.txtSoLanInCheBien = new PrineVo.SydaraNumber();
            this.LnkTraMonInCheBien = new System.Windows.Forms.LinkLabel();
            this.txtID1 = new PrineVo.SydaraTextBox();
            this.cboMaKH = new PrineVo.SydaraComboBox();
            this.dtpNgayHT = new PrineVo.DateEditor();
            this.dtpNgayLap = new PrineVo.DateEditor();
            this.txtSoKhachHang = new PrineVo.SydaraNumber();
            this.cboNVChonMon = new PrineVo.SydaraComboBox();
            this.cboLoaiThanhToan = new PrineVo.SydaraComboBox();
            this.txtID2 = new PrineVo.SydaraTextBox();
            this.chkSTTien = new System.Windows.Forms.CheckBox();
            this.Label3 = new System.Windows.Forms.Label();
            this.LinkLabel2 = new System.Windows.Forms.LinkLabel();
            this.txtGhiChu = new PrineVo.SydaraTextBox();
            this.txtTamUng = new PrineVo.SydaraNumber();
            this.txtPhiPhucVu = new PrineVo.SydaraNumber();
            this.cboMaNVLap = new PrineVo.SydaraComboBox();
            this.LnkSuaCKSauKhiInHD = new System.Windows.Forms.LinkLabel();
            this.cboNVPVu = new PrineVo.SydaraComboBox();
            this.txtTienPhiPhucVu = new PrineVo.SydaraNumber();
            this.chkSTTienPVu = new System.Windows.Forms.CheckBox();
            this.txtTrangThai = new PrineVo.SydaraNumber();
            this.pnlLayoutTongCong = new System.Windows.Forms.Panel();
            this.Label36 = new System.Windows.Forms.Label();
            this.txtTienTraLai = new PrineVo.SydaraNumber();
            this.Label35 = new System.Windows.Forms.Label();
            this.txtField4 = new PrineVo.SydaraNumber();
            this.Label5 = new System.Windows.Forms.Label();
            this.Label4 = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            this.Label1 = new System.Windows.Forms.Label();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTienHang = new PrineVo.SydaraNumber();
            this.cboThueSuat = new PrineVo.SydaraComboBox();
            this.txtCK = new PrineVo.SydaraNumber();
            this.txtTienCK = new PrineVo.SydaraNumber();
            this.txtTienThue = new PrineVo.SydaraNumber();
            this.Label38 = new System.Windows.Forms.Label();
            this.Label39 = new System.Windows.Forms.Label();
            this.Label40 = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.pnlSoLuongTra = new System.Windows.Forms.Panel();
            this.LinkLabel7 = new System.Windows.Forms.LinkLabel();
            this.btnTraMon = new System.Windows.Forms.Button();
            this.txtSoLuongTra = new PrineVo.SydaraNumber();
            this.btnChoTraMon = new System.Windows.Forms.Button();
            this.grpLayoutGoiMonNhanh = new System.Windows.Forms.GroupBox();
            this.lblCurrentBanKhuVuc = new System.Windows.Forms.Label();
            this.lblTable = new System.Windows.Forms.Label();
            this.Label22 = new System.Windows.Forms.Label();
            this.lblTableSelect = new System.Windows.Forms.Label();
            this.Label24 = new System.Windows.Forms.Label();
            this.Label26 = new System.Windows.Forms.Label();
            this.lblTablePrintBill = new System.Windows.Forms.Label();
            this.lblTablePrintCB = new System.Windows.Forms.Label();
            this.Label29 = new System.Windows.Forms.Label();
            this.pnlLayoutBottom = new System.Windows.Forms.Panel();
            this.Label47 = new System.Windows.Forms.Label();
            this.lblGia = new System.Windows.Forms.Label();
            this.pnlLayoutInfoHD = new System.Windows.Forms.Panel();
            this.Label11 = new System.Windows.Forms.Label();
            this.LnkChoInLaiPhieu = new System.Windows.Forms.LinkLabel();
            this.txtMaBan = new PrineVo.SydaraTextBox();
            this.lblGioVao = new System.Windows.Forms.Label();
            this.txtAreaName = new PrineVo.SydaraTextBox();
            this.pnlGopBan = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.Label30 = new System.Windows.Forms.Label();
            this.cboKhuVucChuyen = new PrineVo.SydaraComboBox();
            this.lblBanChon = new System.Windows.Forms.Label();
            this.lblKhuVucChon = new System.Windows.Forms.Label();
            this.Label31 = new System.Windows.Forms.Label();
            this.Label32 = new System.Windows.Forms.Label();
            this.cboBanChuyen = new PrineVo.SydaraComboBox();
            this.rabGopBan = new System.Windows.Forms.RadioButton();
            this.radChuyenBan = new System.Windows.Forms.RadioButton();
            this.txtMaKV = new PrineVo.SydaraTextBox();
            this.ctmSettingActions = new PrineVo.FlatSettingMenuStrip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gDish)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gItem)).BeginInit();
            this.pnlMoRong.SuspendLayout();
            this.pnlLayoutTongCong.SuspendLayout();
            this.pnlSoLuongTra.SuspendLayout();
            this.grpLayoutGoiMonNhanh.SuspendLayout();
            this.pnlLayoutBottom.SuspendLayout();
            this.pnlLayoutInfoHD.SuspendLayout();
            this.pnlGopBan.SuspendLayout();
            this.SuspendLayout();
            // 
            // lnkLuuThongTin
            // 
            this.lnkLuuThongTin.AutoSize = true;
            this.lnkLuuThongTin.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkLuuThongTin.Location = new System.Drawing.Point(329, 328);
            this.lnkLuuThongTin.Name = "lnkLuuThongTin";
            this.lnkLuuThongTin.Size = new System.Drawing.Size(92, 16);
            this.lnkLuuThongTin.TabIndex = 80;
            this.lnkLuuThongTin.TabStop = true;
            this.lnkLuuThongTin.Tag = "S";
            this.lnkLuuThongTin.Text = "Lưu thông tin";
            this.ToolTip1.SetToolTip(this.lnkLuuThongTin, "Ctrl + S");
            this.lnkLuuThongTin.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkLuuThongTin_LinkClicked);
            // 
            // btnF9
            // 
            this.btnF9.BackColor = System.Drawing.Color.Transparent;
            this.btnF9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF9.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF9.Location = new System.Drawing.Point(9, 59);
            this.btnF9.Margin = new System.Windows.Forms.Padding(4);
            this.btnF9.Name = "btnF9";
            this.btnF9.Size = new System.Drawing.Size(117, 38);
            this.btnF9.TabIndex = 213;
            this.btnF9.Text = "In bill (hóa đơn)";
            this.btnF9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip1.SetToolTip(this.btnF9, "F9");
            this.btnF9.UseVisualStyleBackColor = false;
            this.btnF9.Click += new System.EventHandler(this.btnF9_Click);
            // 
            // btnMoRong
            // 
            this.btnMoRong.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMoRong.BackColor = System.Drawing.Color.White;
            this.btnMoRong.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMoRong.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMoRong.Location = new System.Drawing.Point(827, 601);
            this.btnMoRong.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnMoRong.Name = "btnMoRong";
            this.btnMoRong.Size = new System.Drawing.Size(79, 30);
            this.btnMoRong.TabIndex = 216;
            this.btnMoRong.Tag = "S";
            this.btnMoRong.Text = "Mở rộng";
            this.btnMoRong.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip1.SetToolTip(this.btnMoRong, "F2");
            this.btnMoRong.UseVisualStyleBackColor = false;
            this.btnMoRong.Click += new System.EventHandler(this.btnMoRong_Click);
            // 
            // btnF4
            // 
            this.btnF4.BackColor = System.Drawing.Color.Transparent;
            this.btnF4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF4.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF4.Location = new System.Drawing.Point(9, 107);
            this.btnF4.Margin = new System.Windows.Forms.Padding(4);
            this.btnF4.Name = "btnF4";
            this.btnF4.Size = new System.Drawing.Size(116, 38);
            this.btnF4.TabIndex = 212;
            this.btnF4.Text = "Lưu hóa đơn";
            this.btnF4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip1.SetToolTip(this.btnF4, "F4");
            this.btnF4.UseVisualStyleBackColor = false;
            this.btnF4.Click += new System.EventHandler(this.btnF4_Click);
            // 
            // btnInCheBien
            // 
            this.btnInCheBien.BackColor = System.Drawing.Color.Transparent;
            this.btnInCheBien.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnInCheBien.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnInCheBien.Location = new System.Drawing.Point(9, 12);
            this.btnInCheBien.Margin = new System.Windows.Forms.Padding(4);
            this.btnInCheBien.Name = "btnInCheBien";
            this.btnInCheBien.Size = new System.Drawing.Size(116, 38);
            this.btnInCheBien.TabIndex = 211;
            this.btnInCheBien.Text = "In order (c.biến)";
            this.btnInCheBien.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip1.SetToolTip(this.btnInCheBien, "F3");
            this.btnInCheBien.UseVisualStyleBackColor = false;
            this.btnInCheBien.Click += new System.EventHandler(this.btnInCheBien_Click);
            // 
            // LinkLabel5
            // 
            this.LinkLabel5.AutoSize = true;
            this.LinkLabel5.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LinkLabel5.LinkColor = System.Drawing.Color.Red;
            this.LinkLabel5.Location = new System.Drawing.Point(294, 5);
            this.LinkLabel5.Name = "LinkLabel5";
            this.LinkLabel5.Size = new System.Drawing.Size(16, 16);
            this.LinkLabel5.TabIndex = 86;
            this.LinkLabel5.TabStop = true;
            this.LinkLabel5.Tag = "S,L";
            this.LinkLabel5.Text = "X";
            this.ToolTip1.SetToolTip(this.LinkLabel5, "Ctrl + F");
            this.LinkLabel5.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabel5_LinkClicked);
            // 
            // lnkThucHienChuyenBan
            // 
            this.lnkThucHienChuyenBan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkThucHienChuyenBan.AutoSize = true;
            this.lnkThucHienChuyenBan.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkThucHienChuyenBan.Location = new System.Drawing.Point(229, 138);
            this.lnkThucHienChuyenBan.Name = "lnkThucHienChuyenBan";
            this.lnkThucHienChuyenBan.Size = new System.Drawing.Size(71, 16);
            this.lnkThucHienChuyenBan.TabIndex = 85;
            this.lnkThucHienChuyenBan.TabStop = true;
            this.lnkThucHienChuyenBan.Tag = "S";
            this.lnkThucHienChuyenBan.Text = "Thực hiên";
            this.ToolTip1.SetToolTip(this.lnkThucHienChuyenBan, "Ctrl + E");
            this.lnkThucHienChuyenBan.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkThucHienChuyenBan_LinkClicked);
            // 
            // btnF8
            // 
            this.btnF8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF8.BackColor = System.Drawing.Color.White;
            this.btnF8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF8.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF8.Location = new System.Drawing.Point(1094, 601);
            this.btnF8.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnF8.Name = "btnF8";
            this.btnF8.Size = new System.Drawing.Size(68, 30);
            this.btnF8.TabIndex = 246;
            this.btnF8.Text = "Export";
            this.btnF8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip1.SetToolTip(this.btnF8, "F8");
            this.btnF8.UseVisualStyleBackColor = false;
            this.btnF8.Click += new System.EventHandler(this.btnF8_Click);
            // 
            // LnkRefresh
            // 
            this.LnkRefresh.ActiveLinkColor = System.Drawing.Color.Blue;
            this.LnkRefresh.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.LnkRefresh.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.LnkRefresh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LnkRefresh.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.LnkRefresh.Location = new System.Drawing.Point(10, 69);
            this.LnkRefresh.Name = "LnkRefresh";
            this.LnkRefresh.Size = new System.Drawing.Size(72, 17);
            this.LnkRefresh.TabIndex = 260;
            this.LnkRefresh.TabStop = true;
            this.LnkRefresh.Tag = "S";
            this.LnkRefresh.Text = "Refresh";
            this.LnkRefresh.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.ToolTip1.SetToolTip(this.LnkRefresh, "F5");
            this.LnkRefresh.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LnkRefresh_LinkClicked);
            // 
            // btnGomNhom
            // 
            this.btnGomNhom.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnGomNhom.Location = new System.Drawing.Point(534, 88);
            this.btnGomNhom.Name = "btnGomNhom";
            this.btnGomNhom.Size = new System.Drawing.Size(21, 22);
            this.btnGomNhom.TabIndex = 294;
            this.btnGomNhom.Tag = "L,S";
            this.ToolTip1.SetToolTip(this.btnGomNhom, "Gom nhóm");
            this.btnGomNhom.UseVisualStyleBackColor = true;
            this.btnGomNhom.Click += new System.EventHandler(this.btnGomNhom_Click);
            // 
            // btnHienThiMon
            // 
            this.btnHienThiMon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnHienThiMon.Location = new System.Drawing.Point(555, 88);
            this.btnHienThiMon.Name = "btnHienThiMon";
            this.btnHienThiMon.Size = new System.Drawing.Size(21, 22);
            this.btnHienThiMon.TabIndex = 295;
            this.btnHienThiMon.Tag = "L,S";
            this.ToolTip1.SetToolTip(this.btnHienThiMon, "Hiển thị tất cả món");
            this.btnHienThiMon.UseVisualStyleBackColor = true;
            this.btnHienThiMon.Click += new System.EventHandler(this.btnHienThiMon_Click);
            // 
            // LnkSuaPhieuTT
            // 
            this.LnkSuaPhieuTT.AutoSize = true;
            this.LnkSuaPhieuTT.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LnkSuaPhieuTT.Location = new System.Drawing.Point(185, 332);
            this.LnkSuaPhieuTT.Name = "LnkSuaPhieuTT";
            this.LnkSuaPhieuTT.Size = new System.Drawing.Size(119, 16);
            this.LnkSuaPhieuTT.TabIndex = 94;
            this.LnkSuaPhieuTT.TabStop = true;
            this.LnkSuaPhieuTT.Tag = "";
            this.LnkSuaPhieuTT.Text = "Sửa phiếu T.Toán";
            this.ToolTip1.SetToolTip(this.LnkSuaPhieuTT, "Ctrl + S");
            this.LnkSuaPhieuTT.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LnkSuaPhieuTT_LinkClicked);
            // 
            // LnkTachBill
            // 
            this.LnkTachBill.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LnkTachBill.AutoSize = true;
            this.LnkTachBill.BackColor = System.Drawing.Color.Transparent;
            this.LnkTachBill.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LnkTachBill.ForeColor = System.Drawing.Color.Red;
            this.LnkTachBill.Location = new System.Drawing.Point(513, 43);
            this.LnkTachBill.Name = "LnkTachBill";
            this.LnkTachBill.Size = new System.Drawing.Size(86, 29);
            this.LnkTachBill.TabIndex = 362;
            this.LnkTachBill.Tag = "S";
            this.LnkTachBill.Text = "Tách Bill";
            this.ToolTip1.SetToolTip(this.LnkTachBill, "Ctrl + T");
            this.LnkTachBill.UseVisualStyleBackColor = false;
            this.LnkTachBill.Click += new System.EventHandler(this.LnkTachBill_LinkClicked);
            // 
            // btnKMai
            // 
            this.btnKMai.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnKMai.BackColor = System.Drawing.Color.White;
            this.btnKMai.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnKMai.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnKMai.Location = new System.Drawing.Point(996, 601);
            this.btnKMai.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnKMai.Name = "btnKMai";
            this.btnKMai.Size = new System.Drawing.Size(92, 30);
            this.btnKMai.TabIndex = 384;
            this.btnKMai.Text = "C.Trình K.Mãi";
            this.btnKMai.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip1.SetToolTip(this.btnKMai, "F7");
            this.btnKMai.UseVisualStyleBackColor = false;
            this.btnKMai.Click += new System.EventHandler(this.btnKMai_Click);
            // 
            // btnTheVip
            // 
            this.btnTheVip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTheVip.BackColor = System.Drawing.Color.White;
            this.btnTheVip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTheVip.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTheVip.Location = new System.Drawing.Point(912, 601);
            this.btnTheVip.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnTheVip.Name = "btnTheVip";
            this.btnTheVip.Size = new System.Drawing.Size(78, 30);
            this.btnTheVip.TabIndex = 407;
            this.btnTheVip.Text = "Thẻ Vip";
            this.btnTheVip.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip1.SetToolTip(this.btnTheVip, "F6");
            this.btnTheVip.UseVisualStyleBackColor = false;
            this.btnTheVip.Click += new System.EventHandler(this.btnTheVip_Click);
            // 
            // txtChonBan
            // 
            this.txtChonBan.aaAcceptNextControl = false;
            this.txtChonBan.aaAutoFilter = true;
            this.txtChonBan.aaColWidth = 120;
            this.txtChonBan.aaDisplayValue = "Code-Name";
            this.txtChonBan.aaFont = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtChonBan.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtChonBan.aaLabelWidth = 40;
            this.txtChonBan.aaListColWidth = new System.Collections.Generic.List<string>() { "150,120,80,80" };
            this.txtChonBan.aaNameWidth = 350;
            this.txtChonBan.aaParaNameFilter = null;
            this.txtChonBan.aaText = "";
            this.txtChonBan.aaTopSelect = 10;
            this.txtChonBan.aaValueCode = "";
            this.txtChonBan.aaValueName = "";
            this.txtChonBan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtChonBan.BackColor = System.Drawing.Color.Transparent;
            this.txtChonBan.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtChonBan.Label = "Bàn";
            this.txtChonBan.Location = new System.Drawing.Point(6, 19);
            this.txtChonBan.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtChonBan.Name = "txtChonBan";
            this.txtChonBan.Size = new System.Drawing.Size(296, 27);
            this.txtChonBan.TabIndex = 2;
            this.txtChonBan.Tag = "N";
            this.ToolTip1.SetToolTip(this.txtChonBan, "Nhập mã hoặc tên thực đơn(món) để chọn");
            this.txtChonBan.aaKeyDown += new PrineVo.AdaAutoCompleteTextBox.aaKeyDownHandler(this.txtChonBan_aaKeyDown);
            this.txtChonBan.aaKeyUp += new PrineVo.AdaAutoCompleteTextBox.aaKeyUpHandler(this.txtChonBan_aaKeyUp);
            // 
            // txtDishID
            // 
            this.txtDishID.aaAutoFilter = true;
            this.txtDishID.aaColWidth = 120;
            this.txtDishID.aaDisplayValue = "Code-Name";
            this.txtDishID.aaFont = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDishID.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDishID.aaLabelWidth = 40;
            this.txtDishID.aaListColWidth = new System.Collections.Generic.List<string>() { "250,80,80,80" };
            this.txtDishID.aaNameWidth = 350;
            this.txtDishID.aaParaNameFilter = null;
            this.txtDishID.aaText = "";
            this.txtDishID.aaTopSelect = 10;
            this.txtDishID.aaValueCode = "";
            this.txtDishID.aaValueName = "";
            this.txtDishID.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDishID.BackColor = System.Drawing.Color.Transparent;
            this.txtDishID.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDishID.Label = "Món";
            this.txtDishID.Location = new System.Drawing.Point(6, 50);
            this.txtDishID.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtDishID.Name = "txtDishID";
            this.txtDishID.Size = new System.Drawing.Size(222, 27);
            this.txtDishID.TabIndex = 0;
            this.txtDishID.Tag = "N";
            this.ToolTip1.SetToolTip(this.txtDishID, "Nhập mã hoặc tên thực đơn(món) để chọn");
            // 
            // txtQty
            // 
            this.txtQty.aaAcceptNextControl = false;
            this.txtQty.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtQty.aaLabelWidth = 30;
            this.txtQty.AllowEdit = true;
            this.txtQty.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtQty.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtQty.BackColor = System.Drawing.Color.Transparent;
            this.txtQty.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtQty.Label = "SL";
            this.txtQty.Location = new System.Drawing.Point(230, 50);
            this.txtQty.Name = "txtQty";
            this.txtQty.Size = new System.Drawing.Size(72, 26);
            this.txtQty.TabIndex = 1;
            this.txtQty.Tag = "N";
            this.ToolTip1.SetToolTip(this.txtQty, "Nhập số lượng -> Enter để chọn món");
            this.txtQty.aaKeyUp += new PrineVo.aaKeyUpHandler(this.txtQty_aaKeyUp);
            this.txtQty.aaKeyDown += new PrineVo.aaKeyDownHandler(this.txtQty_aaKeyDown);
            // 
            // gTable
            // 
            this.gTable.aaColNotNull = "";
            this.gTable.AllowEditing = false;
            this.gTable.AllowFiltering = true;
            this.gTable.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gTable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.gTable.AutoClipboard = true;
            this.gTable.BackColor = System.Drawing.Color.White;
            this.gTable.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gTable.ColumnInfo = "10,1,0,0,0,100,Columns:0{Width:20;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}" +
    "\t";
            this.gTable.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.gTable.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gTable.EditorText = "";
            this.gTable.ExtendLastCol = true;
            this.gTable.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.gTable.ForeColor = System.Drawing.Color.Black;
            this.gTable.HideGroupedColumns = true;
            this.gTable.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gTable.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gTable.Location = new System.Drawing.Point(4, 115);
            this.gTable.MinimumSize = new System.Drawing.Size(200, 400);
            this.gTable.Name = "gTable";
            this.gTable.NewRowWatermark = "";
            this.gTable.Rows.Count = 1;
            this.gTable.Rows.Fixed = 0;
            this.gTable.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.gTable.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll | C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn)));
            this.gTable.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Column;
            this.gTable.ShowCellLabels = true;
            this.gTable.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Hidden;
            this.gTable.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.EnableSort;
            this.gTable.Size = new System.Drawing.Size(259, 487);
            this.gTable.StyleInfo = resources.GetString("gTable.StyleInfo");
            this.gTable.TabIndex = 172;
            this.ToolTip1.SetToolTip(this.gTable, "Nhấp chuột vào bàn để chọn");
            this.gTable.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.gTable_AfterDataRefresh);
            this.gTable.Click += new System.EventHandler(this.gTable_Click);
            this.gTable.MouseClick += new System.Windows.Forms.MouseEventHandler(this.gTable_MouseClick);
            this.gTable.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gTable_MouseDown);
            // 
            // gDish
            // 
            this.gDish.aaColNotNull = "";
            this.gDish.AllowEditing = false;
            this.gDish.AllowFiltering = true;
            this.gDish.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gDish.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.gDish.AutoClipboard = true;
            this.gDish.BackColor = System.Drawing.Color.White;
            this.gDish.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gDish.ColumnInfo = "10,1,0,0,0,105,Columns:0{Width:30;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}" +
    "\t";
            this.gDish.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.gDish.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gDish.EditorText = "";
            this.gDish.ExtendLastCol = true;
            this.gDish.Font = new System.Drawing.Font("Arial", 9F);
            this.gDish.ForeColor = System.Drawing.Color.Black;
            this.gDish.HideGroupedColumns = true;
            this.gDish.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gDish.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gDish.Location = new System.Drawing.Point(263, 115);
            this.gDish.MinimumSize = new System.Drawing.Size(200, 400);
            this.gDish.Name = "gDish";
            this.gDish.NewRowWatermark = "";
            this.gDish.Rows.Fixed = 0;
            this.gDish.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll | C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn)));
            this.gDish.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gDish.ShowCellLabels = true;
            this.gDish.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Hidden;
            this.gDish.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.EnableSort;
            this.gDish.Size = new System.Drawing.Size(316, 468);
            this.gDish.StyleInfo = resources.GetString("gDish.StyleInfo");
            this.gDish.TabIndex = 174;
            this.ToolTip1.SetToolTip(this.gDish, "Nhấp đôi chuột vào thực đơn(menu) để chọn");
            this.gDish.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.gDish_AfterDataRefresh);
            this.gDish.Click += new System.EventHandler(this.gDish_Click);
            this.gDish.MouseClick += new System.Windows.Forms.MouseEventHandler(this.gDish_MouseClick);
            this.gDish.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.gDish_MouseDoubleClick);
            this.gDish.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gDish_MouseDown);
            // 
            // gItem
            // 
            this.gItem.aaColNotNull = "";
            this.gItem.AllowFiltering = true;
            this.gItem.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.gItem.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gItem.AutoClipboard = true;
            this.gItem.BackColor = System.Drawing.Color.Transparent;
            this.gItem.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gItem.ColumnInfo = "10,1,0,0,0,110,Columns:0{Width:30;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}" +
    "\t";
            this.gItem.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.gItem.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gItem.EditorText = "";
            this.gItem.ExtendLastCol = true;
            this.gItem.Font = new System.Drawing.Font("Arial", 9.75F);
            this.gItem.ForeColor = System.Drawing.Color.Black;
            this.gItem.HideGroupedColumns = true;
            this.gItem.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gItem.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gItem.Location = new System.Drawing.Point(578, 92);
            this.gItem.MinimumSize = new System.Drawing.Size(400, 200);
            this.gItem.Name = "gItem";
            this.gItem.NewRowWatermark = "";
            this.gItem.Rows.Count = 2;
            this.gItem.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll | C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn)));
            this.gItem.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.gItem.ShowCellLabels = true;
            this.gItem.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Hidden;
            this.gItem.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.EnableSort;
            this.gItem.Size = new System.Drawing.Size(664, 308);
            this.gItem.StyleInfo = resources.GetString("gItem.StyleInfo");
            this.gItem.TabIndex = 177;
            this.ToolTip1.SetToolTip(this.gItem, "Nhấp đôi chuột phải vào thực đơn(menu) đã chọn để trả lại món");
            this.gItem.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gItem_StartEdit);
            this.gItem.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gItem_AfterEdit);
            this.gItem.MouseClick += new System.Windows.Forms.MouseEventHandler(this.gItem_MouseClick);
            this.gItem.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.gItem_MouseDoubleClick);
            this.gItem.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gItem_MouseDown);
            // 
            // btnKetCa
            // 
            this.btnKetCa.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnKetCa.BackColor = System.Drawing.Color.White;
            this.btnKetCa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnKetCa.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnKetCa.Location = new System.Drawing.Point(754, 601);
            this.btnKetCa.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnKetCa.Name = "btnKetCa";
            this.btnKetCa.Size = new System.Drawing.Size(69, 30);
            this.btnKetCa.TabIndex = 446;
            this.btnKetCa.Tag = "S";
            this.btnKetCa.Text = "Kết ca";
            this.btnKetCa.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip1.SetToolTip(this.btnKetCa, "F2");
            this.btnKetCa.UseVisualStyleBackColor = false;
            this.btnKetCa.Click += new System.EventHandler(this.btnKetCa_Click);
            // 
            // LnkSuaPhieuTraMon
            // 
            this.LnkSuaPhieuTraMon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LnkSuaPhieuTraMon.AutoSize = true;
            this.LnkSuaPhieuTraMon.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LnkSuaPhieuTraMon.Location = new System.Drawing.Point(12, 333);
            this.LnkSuaPhieuTraMon.Name = "LnkSuaPhieuTraMon";
            this.LnkSuaPhieuTraMon.Size = new System.Drawing.Size(126, 16);
            this.LnkSuaPhieuTraMon.TabIndex = 84;
            this.LnkSuaPhieuTraMon.TabStop = true;
            this.LnkSuaPhieuTraMon.Tag = "S,L";
            this.LnkSuaPhieuTraMon.Text = "Sửa phiếu trả món";
            this.ToolTip1.SetToolTip(this.LnkSuaPhieuTraMon, "Ctrl + E");
            this.LnkSuaPhieuTraMon.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LnkSuaPhieuTraMon_LinkClicked);
            // 
            // LnkSuaPhieuCheBien
            // 
            this.LnkSuaPhieuCheBien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LnkSuaPhieuCheBien.AutoSize = true;
            this.LnkSuaPhieuCheBien.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LnkSuaPhieuCheBien.Location = new System.Drawing.Point(9, 308);
            this.LnkSuaPhieuCheBien.Name = "LnkSuaPhieuCheBien";
            this.LnkSuaPhieuCheBien.Size = new System.Drawing.Size(132, 16);
            this.LnkSuaPhieuCheBien.TabIndex = 85;
            this.LnkSuaPhieuCheBien.TabStop = true;
            this.LnkSuaPhieuCheBien.Tag = "S,L";
            this.LnkSuaPhieuCheBien.Text = "Sửa phiếu chế biến";
            this.ToolTip1.SetToolTip(this.LnkSuaPhieuCheBien, "Ctrl + E");
            this.LnkSuaPhieuCheBien.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LnkSuaPhieuCheBien_LinkClicked);
            // 
            // LnkCauHinhReport
            // 
            this.LnkCauHinhReport.AutoSize = true;
            this.LnkCauHinhReport.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LnkCauHinhReport.Location = new System.Drawing.Point(185, 308);
            this.LnkCauHinhReport.Name = "LnkCauHinhReport";
            this.LnkCauHinhReport.Size = new System.Drawing.Size(112, 16);
            this.LnkCauHinhReport.TabIndex = 387;
            this.LnkCauHinhReport.TabStop = true;
            this.LnkCauHinhReport.Tag = "";
            this.LnkCauHinhReport.Text = "Cấu hình mẫu in";
            this.ToolTip1.SetToolTip(this.LnkCauHinhReport, "Ctrl + S");
            // 
            // lnkItemAddPlus
            // 
            this.lnkItemAddPlus.AutoSize = true;
            this.lnkItemAddPlus.BackColor = System.Drawing.Color.Transparent;
            this.lnkItemAddPlus.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkItemAddPlus.ForeColor = System.Drawing.Color.Red;
            this.lnkItemAddPlus.Location = new System.Drawing.Point(400, 91);
            this.lnkItemAddPlus.Name = "lnkItemAddPlus";
            this.lnkItemAddPlus.Size = new System.Drawing.Size(126, 16);
            this.lnkItemAddPlus.TabIndex = 500;
            this.lnkItemAddPlus.TabStop = true;
            this.lnkItemAddPlus.Text = "Chọn món bổ sung";
            this.ToolTip1.SetToolTip(this.lnkItemAddPlus, "Ctrl + M");
            this.lnkItemAddPlus.Visible = false;
            // 
            // btnESC
            // 
            this.btnESC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnESC.BackColor = System.Drawing.Color.White;
            this.btnESC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnESC.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnESC.Location = new System.Drawing.Point(1167, 601);
            this.btnESC.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnESC.Name = "btnESC";
            this.btnESC.Size = new System.Drawing.Size(68, 30);
            this.btnESC.TabIndex = 503;
            this.btnESC.Text = "Đóng";
            this.ToolTip1.SetToolTip(this.btnESC, "F8");
            this.btnESC.UseVisualStyleBackColor = false;
            this.btnESC.Click += new System.EventHandler(this.BtnESC_Click);
            // 
            // pnlMoRong
            // 
            this.pnlMoRong.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMoRong.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(247)))));
            this.pnlMoRong.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlMoRong.Controls.Add(this.LnkCauHinhReport);
            this.pnlMoRong.Controls.Add(this.txtDienThoaiKH);
            this.pnlMoRong.Controls.Add(this.txtSoLanInCheBien);
            this.pnlMoRong.Controls.Add(this.LnkSuaPhieuTraMon);
            this.pnlMoRong.Controls.Add(this.LnkSuaPhieuCheBien);
            this.pnlMoRong.Controls.Add(this.LnkTraMonInCheBien);
            this.pnlMoRong.Controls.Add(this.txtID1);
            this.pnlMoRong.Controls.Add(this.cboMaKH);
            this.pnlMoRong.Controls.Add(this.dtpNgayHT);
            this.pnlMoRong.Controls.Add(this.LnkSuaPhieuTT);
            this.pnlMoRong.Controls.Add(this.dtpNgayLap);
            this.pnlMoRong.Controls.Add(this.txtSoKhachHang);
            this.pnlMoRong.Controls.Add(this.cboNVChonMon);
            this.pnlMoRong.Controls.Add(this.cboLoaiThanhToan);
            this.pnlMoRong.Controls.Add(this.txtID2);
            this.pnlMoRong.Controls.Add(this.chkSTTien);
            this.pnlMoRong.Controls.Add(this.Label3);
            this.pnlMoRong.Controls.Add(this.LinkLabel2);
            this.pnlMoRong.Controls.Add(this.lnkLuuThongTin);
            this.pnlMoRong.Controls.Add(this.txtGhiChu);
            this.pnlMoRong.Controls.Add(this.txtTamUng);
            this.pnlMoRong.Controls.Add(this.txtPhiPhucVu);
            this.pnlMoRong.Controls.Add(this.cboMaNVLap);
            this.pnlMoRong.Controls.Add(this.LnkSuaCKSauKhiInHD);
            this.pnlMoRong.Controls.Add(this.cboNVPVu);
            this.pnlMoRong.Controls.Add(this.txtTienPhiPhucVu);
            this.pnlMoRong.Controls.Add(this.chkSTTienPVu);
            this.pnlMoRong.Location = new System.Drawing.Point(719, 45);
            this.pnlMoRong.Name = "pnlMoRong";
            this.pnlMoRong.Size = new System.Drawing.Size(442, 353);
            this.pnlMoRong.TabIndex = 0;
            this.pnlMoRong.Tag = "S,L";
            // 
            // txtDienThoaiKH
            // 
            this.txtDienThoaiKH.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDienThoaiKH.AllowEdit = false;
            this.txtDienThoaiKH.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDienThoaiKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDienThoaiKH.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(247)))));
            this.txtDienThoaiKH.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDienThoaiKH.Label = "Điện thoại";
            this.txtDienThoaiKH.Location = new System.Drawing.Point(1, 132);
            this.txtDienThoaiKH.Name = "txtDienThoaiKH";
            this.txtDienThoaiKH.Size = new System.Drawing.Size(429, 27);
            this.txtDienThoaiKH.TabIndex = 386;
            // 
            // txtSoLanInCheBien
            // 
            this.txtSoLanInCheBien.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSoLanInCheBien.AllowEdit = true;
            this.txtSoLanInCheBien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSoLanInCheBien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoLanInCheBien.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(247)))));
            this.txtSoLanInCheBien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoLanInCheBien.Label = "S.lần in c.biến";
            this.txtSoLanInCheBien.Location = new System.Drawing.Point(140, 6);
            this.txtSoLanInCheBien.Name = "txtSoLanInCheBien";
            this.txtSoLanInCheBien.Size = new System.Drawing.Size(128, 26);
            this.txtSoLanInCheBien.TabIndex = 385;
            this.txtSoLanInCheBien.Tag = "";
            this.txtSoLanInCheBien.Visible = false;
            // 
            // LnkTraMonInCheBien
            // 
            this.LnkTraMonInCheBien.AutoSize = true;
            this.LnkTraMonInCheBien.Location = new System.Drawing.Point(244, 2);
            this.LnkTraMonInCheBien.Name = "LnkTraMonInCheBien";
            this.LnkTraMonInCheBien.Size = new System.Drawing.Size(168, 17);
            this.LnkTraMonInCheBien.TabIndex = 384;
            this.LnkTraMonInCheBien.TabStop = true;
            this.LnkTraMonInCheBien.Text = "Cho trả món khi in chế biến";
            this.LnkTraMonInCheBien.Visible = false;
            // 
            // txtID1
            // 
            this.txtID1.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtID1.AllowEdit = false;
            this.txtID1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtID1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(247)))));
            this.txtID1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID1.Label = "Mã phiếu";
            this.txtID1.Location = new System.Drawing.Point(1, 34);
            this.txtID1.Name = "txtID1";
            this.txtID1.Size = new System.Drawing.Size(429, 26);
            this.txtID1.TabIndex = 0;
            // 
            // cboMaKH
            // 
            this.cboMaKH.aaCodeWidth = 100;
            this.cboMaKH.aaLabel = "Khách hàng";
            this.cboMaKH.aaLabelWidth = 100;
            this.cboMaKH.aaVisibleAddNew = true;
            this.cboMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKH.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKH.Label = "Khách hàng";
            this.cboMaKH.Location = new System.Drawing.Point(0, 107);
            this.cboMaKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKH.Name = "cboMaKH";
            this.cboMaKH.Size = new System.Drawing.Size(430, 26);
            this.cboMaKH.TabIndex = 4;
            this.cboMaKH.aaClickAddNew += new System.EventHandler(this.cboMaKH_aaClickAddNew);
            // 
            // dtpNgayHT
            // 
            this.dtpNgayHT.aaLabelWidth = 80;
            this.dtpNgayHT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHT.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(247)))));
            this.dtpNgayHT.AllowEdit = true;
            this.dtpNgayHT.Label = "Ngày HT";
            this.dtpNgayHT.Location = new System.Drawing.Point(248, 83);
            this.dtpNgayHT.Name = "dtpNgayHT";
            this.dtpNgayHT.Size = new System.Drawing.Size(182, 26);
            this.dtpNgayHT.TabIndex = 95;
            this.dtpNgayHT.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // dtpNgayLap
            // 
            this.dtpNgayLap.aaLabelWidth = 80;
            this.dtpNgayLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayLap.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(247)))));
            this.dtpNgayLap.AllowEdit = false;
            this.dtpNgayLap.Label = "Ngày lập";
            this.dtpNgayLap.Location = new System.Drawing.Point(248, 58);
            this.dtpNgayLap.Name = "dtpNgayLap";
            this.dtpNgayLap.Size = new System.Drawing.Size(182, 26);
            this.dtpNgayLap.TabIndex = 1;
            this.dtpNgayLap.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // txtSoKhachHang
            // 
            this.txtSoKhachHang.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSoKhachHang.AllowEdit = true;
            this.txtSoKhachHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSoKhachHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoKhachHang.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(247)))));
            this.txtSoKhachHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoKhachHang.Label = "SL K.Hàng";
            this.txtSoKhachHang.Location = new System.Drawing.Point(1, 83);
            this.txtSoKhachHang.Name = "txtSoKhachHang";
            this.txtSoKhachHang.Size = new System.Drawing.Size(246, 26);
            this.txtSoKhachHang.TabIndex = 3;
            // 
            // cboNVChonMon
            // 
            this.cboNVChonMon.aaCodeWidth = 100;
            this.cboNVChonMon.aaLabel = "NV chọn món";
            this.cboNVChonMon.aaLabelWidth = 100;
            this.cboNVChonMon.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboNVChonMon.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboNVChonMon.Label = "NV chọn món";
            this.cboNVChonMon.Location = new System.Drawing.Point(0, 206);
            this.cboNVChonMon.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboNVChonMon.Name = "cboNVChonMon";
            this.cboNVChonMon.Size = new System.Drawing.Size(430, 25);
            this.cboNVChonMon.TabIndex = 7;
            this.cboNVChonMon.Tag = "";
            // 
            // cboLoaiThanhToan
            // 
            this.cboLoaiThanhToan.aaCodeWidth = 100;
            this.cboLoaiThanhToan.aaLabel = "Loại thanh toán";
            this.cboLoaiThanhToan.aaLabelWidth = 100;
            this.cboLoaiThanhToan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboLoaiThanhToan.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboLoaiThanhToan.Label = "Loại thanh toán";
            this.cboLoaiThanhToan.Location = new System.Drawing.Point(0, 255);
            this.cboLoaiThanhToan.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboLoaiThanhToan.Name = "cboLoaiThanhToan";
            this.cboLoaiThanhToan.Size = new System.Drawing.Size(430, 25);
            this.cboLoaiThanhToan.TabIndex = 10;
            this.cboLoaiThanhToan.Tag = "";
            // 
            // txtID2
            // 
            this.txtID2.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtID2.AllowEdit = false;
            this.txtID2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtID2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(247)))));
            this.txtID2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID2.Label = "Mã hóa đơn";
            this.txtID2.Location = new System.Drawing.Point(1, 58);
            this.txtID2.Name = "txtID2";
            this.txtID2.Size = new System.Drawing.Size(246, 26);
            this.txtID2.TabIndex = 2;
            // 
            // chkSTTien
            // 
            this.chkSTTien.AutoSize = true;
            this.chkSTTien.Location = new System.Drawing.Point(12, 307);
            this.chkSTTien.Name = "chkSTTien";
            this.chkSTTien.Size = new System.Drawing.Size(90, 21);
            this.chkSTTien.TabIndex = 89;
            this.chkSTTien.Text = "Sửa tiên ck";
            this.chkSTTien.UseVisualStyleBackColor = true;
            this.chkSTTien.Visible = false;
            // 
            // Label3
            // 
            this.Label3.AutoSize = true;
            this.Label3.BackColor = System.Drawing.Color.Transparent;
            this.Label3.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.Label3.Location = new System.Drawing.Point(6, 6);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(146, 16);
            this.Label3.TabIndex = 84;
            this.Label3.Tag = "S";
            this.Label3.Text = "THÔNG TIN MỞ RỘNG";
            // 
            // LinkLabel2
            // 
            this.LinkLabel2.AutoSize = true;
            this.LinkLabel2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LinkLabel2.LinkColor = System.Drawing.Color.Red;
            this.LinkLabel2.Location = new System.Drawing.Point(412, 5);
            this.LinkLabel2.Name = "LinkLabel2";
            this.LinkLabel2.Size = new System.Drawing.Size(16, 16);
            this.LinkLabel2.TabIndex = 83;
            this.LinkLabel2.TabStop = true;
            this.LinkLabel2.Tag = "S,L";
            this.LinkLabel2.Text = "X";
            this.LinkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabel2_LinkClicked);
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(247)))));
            this.txtGhiChu.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGhiChu.Label = "Ghi chú";
            this.txtGhiChu.Location = new System.Drawing.Point(1, 279);
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.Size = new System.Drawing.Size(429, 27);
            this.txtGhiChu.TabIndex = 11;
            // 
            // txtTamUng
            // 
            this.txtTamUng.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTamUng.AllowEdit = true;
            this.txtTamUng.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTamUng.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTamUng.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(247)))));
            this.txtTamUng.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTamUng.FormatType = PrineVo.AdaTxtFormat.MoneyVnd;
            this.txtTamUng.Label = "Tạm ứng";
            this.txtTamUng.Location = new System.Drawing.Point(285, 306);
            this.txtTamUng.Name = "txtTamUng";
            this.txtTamUng.Size = new System.Drawing.Size(152, 26);
            this.txtTamUng.TabIndex = 9;
            this.txtTamUng.Visible = false;
            // 
            // txtPhiPhucVu
            // 
            this.txtPhiPhucVu.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtPhiPhucVu.AllowEdit = true;
            this.txtPhiPhucVu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtPhiPhucVu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtPhiPhucVu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(247)))));
            this.txtPhiPhucVu.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPhiPhucVu.Label = "Phí phục vụ";
            this.txtPhiPhucVu.Location = new System.Drawing.Point(1, 231);
            this.txtPhiPhucVu.Name = "txtPhiPhucVu";
            this.txtPhiPhucVu.Size = new System.Drawing.Size(175, 26);
            this.txtPhiPhucVu.TabIndex = 4;
            this.txtPhiPhucVu.Validated += new System.EventHandler(this.txtPhiPhucVu_Leave);
            // 
            // cboMaNVLap
            // 
            this.cboMaNVLap.aaCodeWidth = 100;
            this.cboMaNVLap.aaLabel = "NV lập phiếu";
            this.cboMaNVLap.aaLabelWidth = 100;
            this.cboMaNVLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVLap.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaNVLap.Label = "NV lập phiếu";
            this.cboMaNVLap.Location = new System.Drawing.Point(0, 182);
            this.cboMaNVLap.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNVLap.Name = "cboMaNVLap";
            this.cboMaNVLap.Size = new System.Drawing.Size(430, 25);
            this.cboMaNVLap.TabIndex = 6;
            this.cboMaNVLap.Tag = "";
            // 
            // LnkSuaCKSauKhiInHD
            // 
            this.LnkSuaCKSauKhiInHD.AutoSize = true;
            this.LnkSuaCKSauKhiInHD.Location = new System.Drawing.Point(263, 18);
            this.LnkSuaCKSauKhiInHD.Name = "LnkSuaCKSauKhiInHD";
            this.LnkSuaCKSauKhiInHD.Size = new System.Drawing.Size(149, 17);
            this.LnkSuaCKSauKhiInHD.TabIndex = 383;
            this.LnkSuaCKSauKhiInHD.TabStop = true;
            this.LnkSuaCKSauKhiInHD.Text = "Cho sửa ck sau khi in hd";
            this.LnkSuaCKSauKhiInHD.Visible = false;
            // 
            // cboNVPVu
            // 
            this.cboNVPVu.aaCodeWidth = 100;
            this.cboNVPVu.aaLabel = "NV phục vụ";
            this.cboNVPVu.aaLabelWidth = 100;
            this.cboNVPVu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboNVPVu.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboNVPVu.Label = "NV phục vụ";
            this.cboNVPVu.Location = new System.Drawing.Point(0, 157);
            this.cboNVPVu.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboNVPVu.Name = "cboNVPVu";
            this.cboNVPVu.Size = new System.Drawing.Size(430, 25);
            this.cboNVPVu.TabIndex = 5;
            // 
            // txtTienPhiPhucVu
            // 
            this.txtTienPhiPhucVu.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTienPhiPhucVu.aaLabelWidth = 30;
            this.txtTienPhiPhucVu.AllowEdit = true;
            this.txtTienPhiPhucVu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienPhiPhucVu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienPhiPhucVu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(247)))));
            this.txtTienPhiPhucVu.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienPhiPhucVu.FormatType = PrineVo.AdaTxtFormat.MoneyVnd;
            this.txtTienPhiPhucVu.Label = "%";
            this.txtTienPhiPhucVu.Location = new System.Drawing.Point(180, 229);
            this.txtTienPhiPhucVu.Name = "txtTienPhiPhucVu";
            this.txtTienPhiPhucVu.Size = new System.Drawing.Size(250, 26);
            this.txtTienPhiPhucVu.TabIndex = 8;
            this.txtTienPhiPhucVu.Validated += new System.EventHandler(this.txtTienPhiPhucVu_Leave);
            // 
            // chkSTTienPVu
            // 
            this.chkSTTienPVu.AutoSize = true;
            this.chkSTTienPVu.Location = new System.Drawing.Point(8, 290);
            this.chkSTTienPVu.Name = "chkSTTienPVu";
            this.chkSTTienPVu.Size = new System.Drawing.Size(93, 21);
            this.chkSTTienPVu.TabIndex = 90;
            this.chkSTTienPVu.Text = "Sửa tiên PV";
            this.chkSTTienPVu.UseVisualStyleBackColor = true;
            this.chkSTTienPVu.Visible = false;
            // 
            // txtTrangThai
            // 
            this.txtTrangThai.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTrangThai.AllowEdit = true;
            this.txtTrangThai.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTrangThai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTrangThai.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(247)))));
            this.txtTrangThai.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTrangThai.Label = "Label";
            this.txtTrangThai.Location = new System.Drawing.Point(7, 120);
            this.txtTrangThai.Name = "txtTrangThai";
            this.txtTrangThai.Size = new System.Drawing.Size(120, 25);
            this.txtTrangThai.TabIndex = 93;
            this.txtTrangThai.Visible = false;
            // 
            // pnlLayoutTongCong
            // 
            this.pnlLayoutTongCong.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlLayoutTongCong.AutoScroll = true;
            this.pnlLayoutTongCong.BackColor = System.Drawing.Color.Transparent;
            this.pnlLayoutTongCong.Controls.Add(this.Label36);
            this.pnlLayoutTongCong.Controls.Add(this.txtTienTraLai);
            this.pnlLayoutTongCong.Controls.Add(this.Label35);
            this.pnlLayoutTongCong.Controls.Add(this.txtField4);
            this.pnlLayoutTongCong.Controls.Add(this.Label5);
            this.pnlLayoutTongCong.Controls.Add(this.Label4);
            this.pnlLayoutTongCong.Controls.Add(this.Label2);
            this.pnlLayoutTongCong.Controls.Add(this.Label1);
            this.pnlLayoutTongCong.Controls.Add(this.txtTongTien);
            this.pnlLayoutTongCong.Controls.Add(this.txtTienHang);
            this.pnlLayoutTongCong.Controls.Add(this.cboThueSuat);
            this.pnlLayoutTongCong.Controls.Add(this.txtCK);
            this.pnlLayoutTongCong.Controls.Add(this.txtTienCK);
            this.pnlLayoutTongCong.Controls.Add(this.txtTienThue);
            this.pnlLayoutTongCong.Controls.Add(this.btnInCheBien);
            this.pnlLayoutTongCong.Controls.Add(this.Label38);
            this.pnlLayoutTongCong.Controls.Add(this.btnF9);
            this.pnlLayoutTongCong.Controls.Add(this.Label39);
            this.pnlLayoutTongCong.Controls.Add(this.btnF4);
            this.pnlLayoutTongCong.Controls.Add(this.txtTrangThai);
            this.pnlLayoutTongCong.Controls.Add(this.Label40);
            this.pnlLayoutTongCong.Location = new System.Drawing.Point(578, 403);
            this.pnlLayoutTongCong.MinimumSize = new System.Drawing.Size(500, 194);
            this.pnlLayoutTongCong.Name = "pnlLayoutTongCong";
            this.pnlLayoutTongCong.Size = new System.Drawing.Size(660, 194);
            this.pnlLayoutTongCong.TabIndex = 0;
            this.pnlLayoutTongCong.Tag = "S,L";
            // 
            // Label36
            // 
            this.Label36.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Label36.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.Label36.ForeColor = System.Drawing.Color.Red;
            this.Label36.Location = new System.Drawing.Point(157, 155);
            this.Label36.Name = "Label36";
            this.Label36.Size = new System.Drawing.Size(113, 35);
            this.Label36.TabIndex = 25;
            this.Label36.Tag = "S";
            this.Label36.Text = "Tiền trả lại";
            this.Label36.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtTienTraLai
            // 
            this.txtTienTraLai.aaForeColor = System.Drawing.Color.Red;
            this.txtTienTraLai.aaLabelWidth = 0;
            this.txtTienTraLai.AllowEdit = false;
            this.txtTienTraLai.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienTraLai.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienTraLai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienTraLai.BackColor = System.Drawing.Color.Transparent;
            this.txtTienTraLai.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienTraLai.ForeColor = System.Drawing.Color.Black;
            this.txtTienTraLai.Label = "Tổng cộng";
            this.txtTienTraLai.Location = new System.Drawing.Point(269, 155);
            this.txtTienTraLai.Name = "txtTienTraLai";
            this.txtTienTraLai.Size = new System.Drawing.Size(386, 36);
            this.txtTienTraLai.TabIndex = 7;
            this.txtTienTraLai.Tag = "N";
            // 
            // Label35
            // 
            this.Label35.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Label35.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.Label35.ForeColor = System.Drawing.Color.Navy;
            this.Label35.Location = new System.Drawing.Point(157, 123);
            this.Label35.Name = "Label35";
            this.Label35.Size = new System.Drawing.Size(113, 33);
            this.Label35.TabIndex = 23;
            this.Label35.Tag = "S";
            this.Label35.Text = "Khách đưa";
            this.Label35.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtField4
            // 
            this.txtField4.aaForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.txtField4.aaLabelWidth = 0;
            this.txtField4.AllowEdit = true;
            this.txtField4.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtField4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtField4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField4.BackColor = System.Drawing.Color.Transparent;
            this.txtField4.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField4.ForeColor = System.Drawing.Color.Black;
            this.txtField4.Label = "Tổng tiền";
            this.txtField4.Location = new System.Drawing.Point(269, 123);
            this.txtField4.Name = "txtField4";
            this.txtField4.Size = new System.Drawing.Size(386, 33);
            this.txtField4.TabIndex = 6;
            this.txtField4.Tag = "";
            this.txtField4.Validated += new System.EventHandler(this.txtTienKhachDua_aaTextChanged);
            // 
            // Label5
            // 
            this.Label5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Label5.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.Label5.ForeColor = System.Drawing.Color.Red;
            this.Label5.Location = new System.Drawing.Point(157, 89);
            this.Label5.Name = "Label5";
            this.Label5.Size = new System.Drawing.Size(113, 35);
            this.Label5.TabIndex = 21;
            this.Label5.Tag = "S";
            this.Label5.Text = "Tổng cộng";
            this.Label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label4
            // 
            this.Label4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Label4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.Label4.ForeColor = System.Drawing.Color.Navy;
            this.Label4.Location = new System.Drawing.Point(157, 61);
            this.Label4.Name = "Label4";
            this.Label4.Size = new System.Drawing.Size(113, 30);
            this.Label4.TabIndex = 20;
            this.Label4.Tag = "S";
            this.Label4.Text = "Thuế suất";
            this.Label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label2
            // 
            this.Label2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Label2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.Label2.ForeColor = System.Drawing.Color.Navy;
            this.Label2.Location = new System.Drawing.Point(157, 32);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(113, 30);
            this.Label2.TabIndex = 19;
            this.Label2.Tag = "S";
            this.Label2.Text = "Chiết khấu";
            this.Label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label1
            // 
            this.Label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.Label1.ForeColor = System.Drawing.Color.Navy;
            this.Label1.Location = new System.Drawing.Point(157, 3);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(113, 30);
            this.Label1.TabIndex = 18;
            this.Label1.Tag = "S";
            this.Label1.Text = "Tổng tiền";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Red;
            this.txtTongTien.aaLabelWidth = 0;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.ForeColor = System.Drawing.Color.Black;
            this.txtTongTien.Label = "Tổng cộng";
            this.txtTongTien.Location = new System.Drawing.Point(269, 89);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(386, 35);
            this.txtTongTien.TabIndex = 5;
            // 
            // txtTienHang
            // 
            this.txtTienHang.aaForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.txtTienHang.aaLabelWidth = 0;
            this.txtTienHang.AllowEdit = false;
            this.txtTienHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienHang.BackColor = System.Drawing.Color.Transparent;
            this.txtTienHang.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienHang.ForeColor = System.Drawing.Color.Black;
            this.txtTienHang.Label = "Tổng tiền";
            this.txtTienHang.Location = new System.Drawing.Point(269, 3);
            this.txtTienHang.Name = "txtTienHang";
            this.txtTienHang.Size = new System.Drawing.Size(386, 30);
            this.txtTienHang.TabIndex = 0;
            // 
            // cboThueSuat
            // 
            this.cboThueSuat.aaCodeWidth = 75;
            this.cboThueSuat.aaLabel = "VAT";
            this.cboThueSuat.aaMaxDropDownItems = 4;
            this.cboThueSuat.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboThueSuat.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboThueSuat.ForeColor = System.Drawing.Color.Black;
            this.cboThueSuat.Label = "VAT";
            this.cboThueSuat.Location = new System.Drawing.Point(245, 62);
            this.cboThueSuat.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboThueSuat.Name = "cboThueSuat";
            this.cboThueSuat.aaLabelWidth = 0;
            this.cboThueSuat.Size = new System.Drawing.Size(97, 28);
            this.cboThueSuat.TabIndex = 3;
            this.cboThueSuat.Tag = "";
            this.cboThueSuat.aaItemChanged += new System.EventHandler(this.cboThueSuat_aaItemChanged);
            // 
            // txtCK
            // 
            this.txtCK.aaForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.txtCK.aaLabelWidth = 0;
            this.txtCK.AllowEdit = true;
            this.txtCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtCK.BackColor = System.Drawing.Color.Transparent;
            this.txtCK.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCK.ForeColor = System.Drawing.Color.Black;
            this.txtCK.Label = "Chiết khấu";
            this.txtCK.Location = new System.Drawing.Point(245, 32);
            this.txtCK.Name = "txtCK";
            this.txtCK.Size = new System.Drawing.Size(97, 30);
            this.txtCK.TabIndex = 1;
            this.txtCK.Validated += new System.EventHandler(this.txtCK_Leave);
            // 
            // txtTienCK
            // 
            this.txtTienCK.aaForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.txtTienCK.aaLabelWidth = 30;
            this.txtTienCK.AllowEdit = true;
            this.txtTienCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCK.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCK.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCK.ForeColor = System.Drawing.Color.Navy;
            this.txtTienCK.Label = "%";
            this.txtTienCK.Location = new System.Drawing.Point(345, 32);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.Size = new System.Drawing.Size(310, 30);
            this.txtTienCK.TabIndex = 2;
            this.txtTienCK.Validated += new System.EventHandler(this.txtTienCK_Leave);
            // 
            // txtTienThue
            // 
            this.txtTienThue.aaForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.txtTienThue.aaLabelWidth = 30;
            this.txtTienThue.AllowEdit = false;
            this.txtTienThue.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienThue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienThue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienThue.BackColor = System.Drawing.Color.Transparent;
            this.txtTienThue.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienThue.ForeColor = System.Drawing.Color.Navy;
            this.txtTienThue.Label = "%";
            this.txtTienThue.Location = new System.Drawing.Point(345, 61);
            this.txtTienThue.Name = "txtTienThue";
            this.txtTienThue.Size = new System.Drawing.Size(310, 30);
            this.txtTienThue.TabIndex = 4;
            // 
            // Label38
            // 
            this.Label38.AutoSize = true;
            this.Label38.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.Label38.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.Label38.Location = new System.Drawing.Point(127, 23);
            this.Label38.Name = "Label38";
            this.Label38.Size = new System.Drawing.Size(24, 16);
            this.Label38.TabIndex = 296;
            this.Label38.Tag = "l,s";
            this.Label38.Text = "F3";
            // 
            // Label39
            // 
            this.Label39.AutoSize = true;
            this.Label39.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.Label39.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.Label39.Location = new System.Drawing.Point(127, 70);
            this.Label39.Name = "Label39";
            this.Label39.Size = new System.Drawing.Size(24, 16);
            this.Label39.TabIndex = 297;
            this.Label39.Tag = "l,s";
            this.Label39.Text = "F9";
            // 
            // Label40
            // 
            this.Label40.AutoSize = true;
            this.Label40.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.Label40.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.Label40.Location = new System.Drawing.Point(127, 117);
            this.Label40.Name = "Label40";
            this.Label40.Size = new System.Drawing.Size(24, 16);
            this.Label40.TabIndex = 298;
            this.Label40.Tag = "l,s";
            this.Label40.Text = "F4";
            // 
            // lblUser
            // 
            this.lblUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblUser.BackColor = System.Drawing.Color.Transparent;
            this.lblUser.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUser.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.lblUser.Location = new System.Drawing.Point(252, 583);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(312, 20);
            this.lblUser.TabIndex = 36;
            this.lblUser.Tag = "S,L";
            this.lblUser.Text = "admin";
            // 
            // pnlSoLuongTra
            // 
            this.pnlSoLuongTra.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlSoLuongTra.Controls.Add(this.LinkLabel7);
            this.pnlSoLuongTra.Controls.Add(this.btnTraMon);
            this.pnlSoLuongTra.Controls.Add(this.txtSoLuongTra);
            this.pnlSoLuongTra.Location = new System.Drawing.Point(32, 291);
            this.pnlSoLuongTra.Name = "pnlSoLuongTra";
            this.pnlSoLuongTra.Size = new System.Drawing.Size(259, 57);
            this.pnlSoLuongTra.TabIndex = 350;
            this.pnlSoLuongTra.Tag = "S,L";
            // 
            // LinkLabel7
            // 
            this.LinkLabel7.AutoSize = true;
            this.LinkLabel7.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LinkLabel7.Location = new System.Drawing.Point(214, 2);
            this.LinkLabel7.Name = "LinkLabel7";
            this.LinkLabel7.Size = new System.Drawing.Size(40, 16);
            this.LinkLabel7.TabIndex = 81;
            this.LinkLabel7.TabStop = true;
            this.LinkLabel7.Tag = "N,L";
            this.LinkLabel7.Text = "Đóng";
            // 
            // btnTraMon
            // 
            this.btnTraMon.Location = new System.Drawing.Point(193, 26);
            this.btnTraMon.Name = "btnTraMon";
            this.btnTraMon.Size = new System.Drawing.Size(63, 27);
            this.btnTraMon.TabIndex = 4;
            this.btnTraMon.Tag = "S";
            this.btnTraMon.Text = "Trả món";
            this.btnTraMon.UseVisualStyleBackColor = true;
            // 
            // txtSoLuongTra
            // 
            this.txtSoLuongTra.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSoLuongTra.AllowEdit = true;
            this.txtSoLuongTra.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSoLuongTra.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoLuongTra.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(247)))));
            this.txtSoLuongTra.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoLuongTra.Label = "Số lượng trả";
            this.txtSoLuongTra.Location = new System.Drawing.Point(3, 26);
            this.txtSoLuongTra.Name = "txtSoLuongTra";
            this.txtSoLuongTra.Size = new System.Drawing.Size(184, 26);
            this.txtSoLuongTra.TabIndex = 3;
            this.txtSoLuongTra.Tag = "N";
            // 
            // btnChoTraMon
            // 
            this.btnChoTraMon.Location = new System.Drawing.Point(686, 239);
            this.btnChoTraMon.Name = "btnChoTraMon";
            this.btnChoTraMon.Size = new System.Drawing.Size(177, 24);
            this.btnChoTraMon.TabIndex = 180;
            this.btnChoTraMon.Text = "Cho trả món khi in hóa đơn";
            this.btnChoTraMon.UseVisualStyleBackColor = true;
            // 
            // grpLayoutGoiMonNhanh
            // 
            this.grpLayoutGoiMonNhanh.BackColor = System.Drawing.Color.Transparent;
            this.grpLayoutGoiMonNhanh.Controls.Add(this.txtChonBan);
            this.grpLayoutGoiMonNhanh.Controls.Add(this.txtDishID);
            this.grpLayoutGoiMonNhanh.Controls.Add(this.txtQty);
            this.grpLayoutGoiMonNhanh.Location = new System.Drawing.Point(263, 0);
            this.grpLayoutGoiMonNhanh.MinimumSize = new System.Drawing.Size(300, 82);
            this.grpLayoutGoiMonNhanh.Name = "grpLayoutGoiMonNhanh";
            this.grpLayoutGoiMonNhanh.Size = new System.Drawing.Size(313, 82);
            this.grpLayoutGoiMonNhanh.TabIndex = 182;
            this.grpLayoutGoiMonNhanh.TabStop = false;
            this.grpLayoutGoiMonNhanh.Text = "Chọn món nhanh";
            // 
            // lblCurrentBanKhuVuc
            // 
            this.lblCurrentBanKhuVuc.BackColor = System.Drawing.Color.Transparent;
            this.lblCurrentBanKhuVuc.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCurrentBanKhuVuc.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.lblCurrentBanKhuVuc.Location = new System.Drawing.Point(3, 43);
            this.lblCurrentBanKhuVuc.Name = "lblCurrentBanKhuVuc";
            this.lblCurrentBanKhuVuc.Size = new System.Drawing.Size(206, 23);
            this.lblCurrentBanKhuVuc.TabIndex = 191;
            this.lblCurrentBanKhuVuc.Tag = "S";
            this.lblCurrentBanKhuVuc.Text = "BÀN - KHU VỰC";
            this.lblCurrentBanKhuVuc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTable
            // 
            this.lblTable.BackColor = System.Drawing.Color.White;
            this.lblTable.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTable.Location = new System.Drawing.Point(4, 13);
            this.lblTable.Name = "lblTable";
            this.lblTable.Size = new System.Drawing.Size(20, 21);
            this.lblTable.TabIndex = 203;
            this.lblTable.Tag = "S";
            // 
            // Label22
            // 
            this.Label22.AutoSize = true;
            this.Label22.BackColor = System.Drawing.Color.Transparent;
            this.Label22.Location = new System.Drawing.Point(29, 14);
            this.Label22.Name = "Label22";
            this.Label22.Size = new System.Drawing.Size(65, 17);
            this.Label22.TabIndex = 204;
            this.Label22.Tag = "S";
            this.Label22.Text = "Bàn trống";
            // 
            // lblTableSelect
            // 
            this.lblTableSelect.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lblTableSelect.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTableSelect.ForeColor = System.Drawing.Color.Goldenrod;
            this.lblTableSelect.Location = new System.Drawing.Point(4, 33);
            this.lblTableSelect.Name = "lblTableSelect";
            this.lblTableSelect.Size = new System.Drawing.Size(20, 21);
            this.lblTableSelect.TabIndex = 198;
            this.lblTableSelect.Tag = "S";
            // 
            // Label24
            // 
            this.Label24.AutoSize = true;
            this.Label24.BackColor = System.Drawing.Color.Transparent;
            this.Label24.Location = new System.Drawing.Point(29, 34);
            this.Label24.Name = "Label24";
            this.Label24.Size = new System.Drawing.Size(86, 17);
            this.Label24.TabIndex = 201;
            this.Label24.Tag = "S";
            this.Label24.Text = "Đã chọn món";
            // 
            // Label26
            // 
            this.Label26.AutoSize = true;
            this.Label26.BackColor = System.Drawing.Color.Transparent;
            this.Label26.Location = new System.Drawing.Point(154, 34);
            this.Label26.Name = "Label26";
            this.Label26.Size = new System.Drawing.Size(91, 17);
            this.Label26.TabIndex = 202;
            this.Label26.Tag = "S";
            this.Label26.Text = "Đã in hoá đơn";
            // 
            // lblTablePrintBill
            // 
            this.lblTablePrintBill.BackColor = System.Drawing.Color.Blue;
            this.lblTablePrintBill.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTablePrintBill.Location = new System.Drawing.Point(130, 33);
            this.lblTablePrintBill.Name = "lblTablePrintBill";
            this.lblTablePrintBill.Size = new System.Drawing.Size(20, 21);
            this.lblTablePrintBill.TabIndex = 200;
            this.lblTablePrintBill.Tag = "S";
            // 
            // lblTablePrintCB
            // 
            this.lblTablePrintCB.BackColor = System.Drawing.Color.Red;
            this.lblTablePrintCB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTablePrintCB.Location = new System.Drawing.Point(130, 13);
            this.lblTablePrintCB.Name = "lblTablePrintCB";
            this.lblTablePrintCB.Size = new System.Drawing.Size(20, 21);
            this.lblTablePrintCB.TabIndex = 199;
            this.lblTablePrintCB.Tag = "S";
            // 
            // Label29
            // 
            this.Label29.AutoSize = true;
            this.Label29.BackColor = System.Drawing.Color.Transparent;
            this.Label29.Location = new System.Drawing.Point(157, 14);
            this.Label29.Name = "Label29";
            this.Label29.Size = new System.Drawing.Size(91, 17);
            this.Label29.TabIndex = 205;
            this.Label29.Tag = "S";
            this.Label29.Text = "Đã in chế biến";
            // 
            // pnlLayoutBottom
            // 
            this.pnlLayoutBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlLayoutBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(247)))));
            this.pnlLayoutBottom.Controls.Add(this.Label47);
            this.pnlLayoutBottom.Controls.Add(this.lblGia);
            this.pnlLayoutBottom.Location = new System.Drawing.Point(0, 606);
            this.pnlLayoutBottom.Name = "pnlLayoutBottom";
            this.pnlLayoutBottom.Size = new System.Drawing.Size(748, 26);
            this.pnlLayoutBottom.TabIndex = 208;
            this.pnlLayoutBottom.Tag = "S,L";
            // 
            // Label47
            // 
            this.Label47.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Label47.AutoSize = true;
            this.Label47.BackColor = System.Drawing.Color.Transparent;
            this.Label47.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.Label47.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.Label47.Location = new System.Drawing.Point(11, 6);
            this.Label47.Name = "Label47";
            this.Label47.Size = new System.Drawing.Size(179, 16);
            this.Label47.TabIndex = 218;
            this.Label47.Text = "Nhấn F12 để chọn bàn mới.";
            // 
            // lblGia
            // 
            this.lblGia.AutoSize = true;
            this.lblGia.BackColor = System.Drawing.Color.Transparent;
            this.lblGia.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGia.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.lblGia.Location = new System.Drawing.Point(197, 4);
            this.lblGia.Name = "lblGia";
            this.lblGia.Size = new System.Drawing.Size(56, 16);
            this.lblGia.TabIndex = 217;
            this.lblGia.Tag = "S,L";
            this.lblGia.Text = "Đơn giá";
            // 
            // pnlLayoutInfoHD
            // 
            this.pnlLayoutInfoHD.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlLayoutInfoHD.BackColor = System.Drawing.Color.Transparent;
            this.pnlLayoutInfoHD.Controls.Add(this.Label11);
            this.pnlLayoutInfoHD.Controls.Add(this.LnkChoInLaiPhieu);
            this.pnlLayoutInfoHD.Controls.Add(this.txtMaBan);
            this.pnlLayoutInfoHD.Controls.Add(this.lblGioVao);
            this.pnlLayoutInfoHD.Controls.Add(this.lblCurrentBanKhuVuc);
            this.pnlLayoutInfoHD.Controls.Add(this.LnkTachBill);
            this.pnlLayoutInfoHD.Controls.Add(this.txtAreaName);
            this.pnlLayoutInfoHD.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.pnlLayoutInfoHD.Location = new System.Drawing.Point(578, -1);
            this.pnlLayoutInfoHD.MinimumSize = new System.Drawing.Size(300, 93);
            this.pnlLayoutInfoHD.Name = "pnlLayoutInfoHD";
            this.pnlLayoutInfoHD.Size = new System.Drawing.Size(662, 93);
            this.pnlLayoutInfoHD.TabIndex = 216;
            this.pnlLayoutInfoHD.Tag = "S,L";
            // 
            // Label11
            // 
            this.Label11.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Label11.BackColor = System.Drawing.Color.Transparent;
            this.Label11.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label11.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.Label11.Location = new System.Drawing.Point(8, 6);
            this.Label11.Name = "Label11";
            this.Label11.Size = new System.Drawing.Size(648, 23);
            this.Label11.TabIndex = 218;
            this.Label11.Tag = "S";
            this.Label11.Text = "THÔNG TIN HOÁ ĐƠN";
            this.Label11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LnkChoInLaiPhieu
            // 
            this.LnkChoInLaiPhieu.AutoSize = true;
            this.LnkChoInLaiPhieu.Location = new System.Drawing.Point(378, 43);
            this.LnkChoInLaiPhieu.Name = "LnkChoInLaiPhieu";
            this.LnkChoInLaiPhieu.Size = new System.Drawing.Size(115, 17);
            this.LnkChoInLaiPhieu.TabIndex = 317;
            this.LnkChoInLaiPhieu.TabStop = true;
            this.LnkChoInLaiPhieu.Tag = "";
            this.LnkChoInLaiPhieu.Text = "Cho in lại hóa đơn";
            this.LnkChoInLaiPhieu.Visible = false;
            // 
            // txtMaBan
            // 
            this.txtMaBan.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMaBan.aaLabelWidth = 35;
            this.txtMaBan.AllowEdit = false;
            this.txtMaBan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaBan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaBan.BackColor = System.Drawing.Color.Transparent;
            this.txtMaBan.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaBan.ForeColor = System.Drawing.Color.Black;
            this.txtMaBan.Label = "Bàn";
            this.txtMaBan.Location = new System.Drawing.Point(569, 6);
            this.txtMaBan.Name = "txtMaBan";
            this.txtMaBan.Size = new System.Drawing.Size(79, 25);
            this.txtMaBan.TabIndex = 186;
            this.txtMaBan.Visible = false;
            // 
            // lblGioVao
            // 
            this.lblGioVao.AutoSize = true;
            this.lblGioVao.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblGioVao.ForeColor = System.Drawing.Color.Red;
            this.lblGioVao.Location = new System.Drawing.Point(4, 73);
            this.lblGioVao.Name = "lblGioVao";
            this.lblGioVao.Size = new System.Drawing.Size(60, 16);
            this.lblGioVao.TabIndex = 485;
            this.lblGioVao.Tag = "L,S";
            this.lblGioVao.Text = "Giờ vào:";
            // 
            // txtAreaName
            // 
            this.txtAreaName.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtAreaName.aaLabelWidth = 0;
            this.txtAreaName.AllowEdit = false;
            this.txtAreaName.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtAreaName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtAreaName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(247)))));
            this.txtAreaName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAreaName.Label = "Khu vực";
            this.txtAreaName.Location = new System.Drawing.Point(113, 6);
            this.txtAreaName.Name = "txtAreaName";
            this.txtAreaName.Size = new System.Drawing.Size(69, 25);
            this.txtAreaName.TabIndex = 188;
            this.txtAreaName.Tag = "N";
            this.txtAreaName.Visible = false;
            // 
            // pnlGopBan
            // 
            this.pnlGopBan.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(247)))));
            this.pnlGopBan.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlGopBan.Controls.Add(this.LinkLabel5);
            this.pnlGopBan.Controls.Add(this.label8);
            this.pnlGopBan.Controls.Add(this.Label30);
            this.pnlGopBan.Controls.Add(this.cboKhuVucChuyen);
            this.pnlGopBan.Controls.Add(this.lblBanChon);
            this.pnlGopBan.Controls.Add(this.lblKhuVucChon);
            this.pnlGopBan.Controls.Add(this.Label31);
            this.pnlGopBan.Controls.Add(this.Label32);
            this.pnlGopBan.Controls.Add(this.lnkThucHienChuyenBan);
            this.pnlGopBan.Controls.Add(this.cboBanChuyen);
            this.pnlGopBan.Controls.Add(this.rabGopBan);
            this.pnlGopBan.Controls.Add(this.radChuyenBan);
            this.pnlGopBan.Location = new System.Drawing.Point(24, 129);
            this.pnlGopBan.Name = "pnlGopBan";
            this.pnlGopBan.Size = new System.Drawing.Size(315, 161);
            this.pnlGopBan.TabIndex = 232;
            this.pnlGopBan.Tag = "S,L";
            this.pnlGopBan.Visible = false;
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.LightBlue;
            this.label8.Location = new System.Drawing.Point(0, 26);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(314, 1);
            this.label8.TabIndex = 93;
            // 
            // Label30
            // 
            this.Label30.AutoSize = true;
            this.Label30.Location = new System.Drawing.Point(159, 34);
            this.Label30.Name = "Label30";
            this.Label30.Size = new System.Drawing.Size(13, 17);
            this.Label30.TabIndex = 92;
            this.Label30.Tag = "S";
            this.Label30.Text = "-";
            // 
            // cboKhuVucChuyen
            // 
            this.cboKhuVucChuyen.aaCodeWidth = 100;
            this.cboKhuVucChuyen.aaLabel = "Khu vực";
            this.cboKhuVucChuyen.aaLabelWidth = 70;
            this.cboKhuVucChuyen.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboKhuVucChuyen.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboKhuVucChuyen.ForeColor = System.Drawing.Color.Black;
            this.cboKhuVucChuyen.Label = "Khu vực";
            this.cboKhuVucChuyen.Location = new System.Drawing.Point(4, 84);
            this.cboKhuVucChuyen.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboKhuVucChuyen.Name = "cboKhuVucChuyen";
            this.cboKhuVucChuyen.Size = new System.Drawing.Size(300, 26);
            this.cboKhuVucChuyen.TabIndex = 16;
            this.cboKhuVucChuyen.Tag = "N";
            this.cboKhuVucChuyen.aaItemChanged += new System.EventHandler(this.cboKhuVucChuyen_aaItemSelected);
            // 
            // lblBanChon
            // 
            this.lblBanChon.AutoSize = true;
            this.lblBanChon.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblBanChon.Location = new System.Drawing.Point(78, 34);
            this.lblBanChon.Name = "lblBanChon";
            this.lblBanChon.Size = new System.Drawing.Size(81, 16);
            this.lblBanChon.TabIndex = 91;
            this.lblBanChon.Tag = "S";
            this.lblBanChon.Text = "lblBanChon";
            // 
            // lblKhuVucChon
            // 
            this.lblKhuVucChon.AutoSize = true;
            this.lblKhuVucChon.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblKhuVucChon.Location = new System.Drawing.Point(177, 34);
            this.lblKhuVucChon.Name = "lblKhuVucChon";
            this.lblKhuVucChon.Size = new System.Drawing.Size(105, 16);
            this.lblKhuVucChon.TabIndex = 90;
            this.lblKhuVucChon.Tag = "S,L";
            this.lblKhuVucChon.Text = "lblKhuVucChon";
            // 
            // Label31
            // 
            this.Label31.AutoSize = true;
            this.Label31.Location = new System.Drawing.Point(5, 34);
            this.Label31.Name = "Label31";
            this.Label31.Size = new System.Drawing.Size(64, 17);
            this.Label31.TabIndex = 89;
            this.Label31.Tag = "S";
            this.Label31.Text = "Bàn chọn:";
            // 
            // Label32
            // 
            this.Label32.BackColor = System.Drawing.Color.White;
            this.Label32.Dock = System.Windows.Forms.DockStyle.Top;
            this.Label32.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label32.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.Label32.Location = new System.Drawing.Point(0, 0);
            this.Label32.Name = "Label32";
            this.Label32.Size = new System.Drawing.Size(313, 29);
            this.Label32.TabIndex = 87;
            this.Label32.Tag = "S";
            this.Label32.Text = "CHUYỂN BÀN - GỘP BÀN";
            this.Label32.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboBanChuyen
            // 
            this.cboBanChuyen.aaCodeWidth = 100;
            this.cboBanChuyen.aaLabel = "Bàn";
            this.cboBanChuyen.aaLabelWidth = 35;
            this.cboBanChuyen.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboBanChuyen.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboBanChuyen.ForeColor = System.Drawing.Color.Black;
            this.cboBanChuyen.Label = "Bàn";
            this.cboBanChuyen.Location = new System.Drawing.Point(39, 109);
            this.cboBanChuyen.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboBanChuyen.Name = "cboBanChuyen";
            this.cboBanChuyen.Size = new System.Drawing.Size(265, 25);
            this.cboBanChuyen.TabIndex = 17;
            this.cboBanChuyen.Tag = "N";
            // 
            // rabGopBan
            // 
            this.rabGopBan.AutoSize = true;
            this.rabGopBan.Location = new System.Drawing.Point(175, 56);
            this.rabGopBan.Name = "rabGopBan";
            this.rabGopBan.Size = new System.Drawing.Size(103, 21);
            this.rabGopBan.TabIndex = 1;
            this.rabGopBan.Tag = "S";
            this.rabGopBan.Text = "Gộp bàn đến";
            this.rabGopBan.UseVisualStyleBackColor = true;
            this.rabGopBan.Click += new System.EventHandler(this.radChuyenBan_Click);
            // 
            // radChuyenBan
            // 
            this.radChuyenBan.AutoSize = true;
            this.radChuyenBan.Checked = true;
            this.radChuyenBan.Location = new System.Drawing.Point(34, 56);
            this.radChuyenBan.Name = "radChuyenBan";
            this.radChuyenBan.Size = new System.Drawing.Size(120, 21);
            this.radChuyenBan.TabIndex = 0;
            this.radChuyenBan.TabStop = true;
            this.radChuyenBan.Tag = "S";
            this.radChuyenBan.Text = "Chuyển bàn đến";
            this.radChuyenBan.UseVisualStyleBackColor = true;
            this.radChuyenBan.Click += new System.EventHandler(this.radChuyenBan_Click);
            // 
            // txtMaKV
            // 
            this.txtMaKV.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMaKV.aaLabelWidth = 70;
            this.txtMaKV.AllowEdit = false;
            this.txtMaKV.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaKV.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaKV.BackColor = System.Drawing.Color.Transparent;
            this.txtMaKV.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaKV.ForeColor = System.Drawing.Color.Black;
            this.txtMaKV.Label = "Khu vực";
            this.txtMaKV.Location = new System.Drawing.Point(649, 252);
            this.txtMaKV.Name = "txtMaKV";
            this.txtMaKV.Size = new System.Drawing.Size(70, 32);
            this.txtMaKV.TabIndex = 175;
            this.txtMaKV.Visible = false;
            // 
            // ctmSettingActions
            // 
            this.ctmSettingActions.BackColor = System.Drawing.Color.White;
            this.ctmSettingActions.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ctmSettingActions.HasTlsGenExcel = false;
            this.ctmSettingActions.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctmSettingActions.Name = "ctmSettingActions";
            this.ctmSettingActions.OnAudit = null;
            this.ctmSettingActions.Size = new System.Drawing.Size(197, 292);
            // 
            // S04F_HoaDonBan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1244, 634);
            this.ContextMenuStrip = this.ctmSettingActions;
            this.Controls.Add(this.gTable);
            this.Controls.Add(this.btnESC);
            this.Controls.Add(this.pnlLayoutInfoHD);
            this.Controls.Add(this.gDish);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.lnkItemAddPlus);
            this.Controls.Add(this.btnKetCa);
            this.Controls.Add(this.btnTheVip);
            this.Controls.Add(this.btnKMai);
            this.Controls.Add(this.btnHienThiMon);
            this.Controls.Add(this.btnGomNhom);
            this.Controls.Add(this.LnkRefresh);
            this.Controls.Add(this.btnF8);
            this.Controls.Add(this.btnMoRong);
            this.Controls.Add(this.pnlLayoutBottom);
            this.Controls.Add(this.Label29);
            this.Controls.Add(this.lblTable);
            this.Controls.Add(this.Label22);
            this.Controls.Add(this.lblTableSelect);
            this.Controls.Add(this.Label24);
            this.Controls.Add(this.Label26);
            this.Controls.Add(this.lblTablePrintBill);
            this.Controls.Add(this.lblTablePrintCB);
            this.Controls.Add(this.grpLayoutGoiMonNhanh);
            this.Controls.Add(this.pnlLayoutTongCong);
            this.Controls.Add(this.gItem);
            this.Controls.Add(this.btnChoTraMon);
            this.Controls.Add(this.txtMaKV);
            this.Controls.Add(this.pnlMoRong);
            this.Controls.Add(this.pnlGopBan);
            this.Controls.Add(this.pnlSoLuongTra);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "S04F_HoaDonBan";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MÀN HÌNH BÁN HÀNG";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.S04F_HoaDonBan02_FormClosing);
            this.Load += new System.EventHandler(this.S04F_HoaDonBan02_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.S04F_HoaDonBan02_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.gTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gDish)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gItem)).EndInit();
            this.pnlMoRong.ResumeLayout(false);
            this.pnlMoRong.PerformLayout();
            this.pnlLayoutTongCong.ResumeLayout(false);
            this.pnlLayoutTongCong.PerformLayout();
            this.pnlSoLuongTra.ResumeLayout(false);
            this.pnlSoLuongTra.PerformLayout();
            this.grpLayoutGoiMonNhanh.ResumeLayout(false);
            this.pnlLayoutBottom.ResumeLayout(false);
            this.pnlLayoutBottom.PerformLayout();
            this.pnlLayoutInfoHD.ResumeLayout(false);
            this.pnlLayoutInfoHD.PerformLayout();
            this.pnlGopBan.ResumeLayout(false);
            this.pnlGopBan.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
