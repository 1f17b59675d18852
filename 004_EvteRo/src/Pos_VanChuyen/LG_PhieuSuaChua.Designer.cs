namespace EvteRo.Pos_VanChuyen
{
    partial class LG_PhieuSuaChua
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LG_PhieuSuaChua));
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtChiPhi = new PrineVo.SydaraNumber();
            this.txtTienThue = new PrineVo.SydaraNumber();
            this.txtTienHang = new PrineVo.SydaraNumber();
            this.txtDonDatHang = new PrineVo.TextEditor();
            this.txtGhiChu = new PrineVo.TextEditor();
            this.cboMaKho = new PrineVo.SydaraComboBox();
            this.cboMaKH = new PrineVo.SydaraComboBox();
            this.txtDienThoai = new PrineVo.TextEditor();
            this.txtDiaChi = new PrineVo.TextEditor();
            this.txtSoHoaDon = new PrineVo.TextEditor();
            this.dtpNgayHoaDon = new PrineVo.DateEditor();
            this.txtSoSeri = new PrineVo.TextEditor();
            this.cboThueSuat = new PrineVo.SydaraComboBox();
            this.txtID2 = new PrineVo.TextEditor();
            this.dtpNgayLap = new PrineVo.DateEditor();
            this.txtMaCNBP = new PrineVo.TextEditor();
            this.cboMaNVLap = new PrineVo.SydaraComboBox();
            this.txtLoaiCT = new PrineVo.TextEditor();
            this.chkKhoaSo = new PrineVo.AdaCheckBox();
            this.cboTrangThaiCT = new PrineVo.SydaraComboBox();
            this.dtpNgayHT = new PrineVo.DateEditor();
            this.gpLeft = new System.Windows.Forms.GroupBox();
            this.cboBuyer = new PrineVo.SydaraComboBox();
            this.cboMaxe = new PrineVo.SydaraComboBox();
            this.cboMaBG = new PrineVo.SydaraComboBox();
            this.gbRight = new System.Windows.Forms.GroupBox();
            this.txtTienCKMaster = new PrineVo.SydaraNumber();
            this.txtCK = new PrineVo.SydaraNumber();
            this.txtID2Ref = new PrineVo.TextEditor();
            this.txtID1Ref = new PrineVo.TextEditor();
            this.txtTienCK = new PrineVo.SydaraNumber();
            this.cboMaKHTT = new PrineVo.SydaraComboBox();
            this.dtpNgayTT = new PrineVo.DateEditor();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.gpLeft.SuspendLayout();
            this.gbRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTienCK);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Controls.Add(this.txtChiPhi);
            this.pnlBottom.Controls.Add(this.txtTienThue);
            this.pnlBottom.Controls.Add(this.txtTienHang);
            this.pnlBottom.Location = new System.Drawing.Point(2, 635);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienHang, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienThue, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtChiPhi, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienCK, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(5, 175);
            this.tabFormInfo.SelectedIndex = 1;
            this.tabFormInfo.Size = new System.Drawing.Size(1236, 457);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Location = new System.Drawing.Point(4, 38);
            this.tabPageInfo.Size = new System.Drawing.Size(1228, 415);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Controls.Add(this.cboMaBG);
            this.tabPageMore.Controls.Add(this.cboMaKho);
            this.tabPageMore.Controls.Add(this.dtpNgayTT);
            this.tabPageMore.Controls.Add(this.cboMaKHTT);
            this.tabPageMore.Controls.Add(this.txtID1Ref);
            this.tabPageMore.Controls.Add(this.txtID2Ref);
            this.tabPageMore.Controls.Add(this.txtSoHoaDon);
            this.tabPageMore.Controls.Add(this.dtpNgayHoaDon);
            this.tabPageMore.Controls.Add(this.txtDonDatHang);
            this.tabPageMore.Controls.Add(this.txtSoSeri);
            this.tabPageMore.Controls.Add(this.dtpNgayHT);
            this.tabPageMore.Controls.Add(this.cboTrangThaiCT);
            this.tabPageMore.Controls.Add(this.txtLoaiCT);
            this.tabPageMore.Controls.Add(this.cboMaNVLap);
            this.tabPageMore.Controls.Add(this.txtMaCNBP);
            this.tabPageMore.Controls.Add(this.chkKhoaSo);
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1228, 415);
            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang,MaKho";
            this.g.Location = new System.Drawing.Point(-4, 3);
            this.g.Size = new System.Drawing.Size(1229, 414);
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 90;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.Label = "Tổng tiền trả";
            this.txtTongTien.Location = new System.Drawing.Point(997, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Size = new System.Drawing.Size(226, 24);
            this.txtTongTien.TabIndex = 10;
            // 
            // txtChiPhi
            // 
            this.txtChiPhi.aaForeColor = System.Drawing.Color.Black;
            this.txtChiPhi.aaLabelWidth = 70;
            this.txtChiPhi.AllowEdit = true;
            this.txtChiPhi.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtChiPhi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtChiPhi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtChiPhi.BackColor = System.Drawing.Color.Transparent;
            this.txtChiPhi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtChiPhi.Label = "Chi phí";
            this.txtChiPhi.Location = new System.Drawing.Point(810, 5);
            this.txtChiPhi.Name = "txtChiPhi";
            this.txtChiPhi.AllowEdit = true;
            this.txtChiPhi.Size = new System.Drawing.Size(186, 24);
            this.txtChiPhi.TabIndex = 9;
            this.txtChiPhi.Visible = false;
            // 
            // txtTienThue
            // 
            this.txtTienThue.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienThue.aaLabelWidth = 80;
            this.txtTienThue.AllowEdit = false;
            this.txtTienThue.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienThue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienThue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienThue.BackColor = System.Drawing.Color.Transparent;
            this.txtTienThue.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienThue.Label = "Tiền thuế";
            this.txtTienThue.Location = new System.Drawing.Point(593, 5);
            this.txtTienThue.Name = "txtTienThue";
            this.txtTienThue.Size = new System.Drawing.Size(217, 24);
            this.txtTienThue.TabIndex = 8;
            // 
            // txtTienHang
            // 
            this.txtTienHang.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienHang.aaLabelWidth = 80;
            this.txtTienHang.AllowEdit = false;
            this.txtTienHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienHang.BackColor = System.Drawing.Color.Transparent;
            this.txtTienHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienHang.Label = "Tiền hàng";
            this.txtTienHang.Location = new System.Drawing.Point(170, 6);
            this.txtTienHang.Name = "txtTienHang";
            this.txtTienHang.AllowEdit = false;
            this.txtTienHang.Size = new System.Drawing.Size(238, 24);
            this.txtTienHang.TabIndex = 7;
            // 
            // txtDonDatHang
            // 
            this.txtDonDatHang.aaForeColor = System.Drawing.Color.Black;
            this.txtDonDatHang.aaLabelWidth = 120;
            this.txtDonDatHang.AllowEdit = true;
            this.txtDonDatHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDonDatHang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDonDatHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDonDatHang.BackColor = System.Drawing.Color.Transparent;
            this.txtDonDatHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDonDatHang.Label = "HD đặt hàng";
            this.txtDonDatHang.Location = new System.Drawing.Point(1, 138);
            this.txtDonDatHang.Name = "txtDonDatHang";
            this.txtDonDatHang.AllowEdit = true;
            this.txtDonDatHang.Size = new System.Drawing.Size(519, 25);
            this.txtDonDatHang.TabIndex = 179;
            this.txtDonDatHang.Tag = "";
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaForeColor = System.Drawing.Color.Black;
            this.txtGhiChu.aaLabelWidth = 120;
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.Transparent;
            this.txtGhiChu.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGhiChu.Label = "Diễn giải";
            this.txtGhiChu.Location = new System.Drawing.Point(4, 88);
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.Size = new System.Drawing.Size(898, 25);
            this.txtGhiChu.TabIndex = 149;
            this.txtGhiChu.aaKeyDown += new PrineVo.aaKeyDownHandler(this.txtGhiChu_aaKeyDown);
            // 
            // cboMaKho
            // 
            this.cboMaKho.aaAllowNull = false;
            this.cboMaKho.aaCodeWidth = 180;
            this.cboMaKho.aaLabel = "Kho hàng";
            this.cboMaKho.aaLabelWidth = 120;
            this.cboMaKho.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaKho.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKho.BackColor = System.Drawing.Color.Transparent;
            this.cboMaKho.DisableEdit = false;
            this.cboMaKho.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKho.Label = "Kho hàng";
            this.cboMaKho.Location = new System.Drawing.Point(1, 174);
            this.cboMaKho.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKho.Name = "cboMaKho";
            this.cboMaKho.Size = new System.Drawing.Size(519, 25);
            this.cboMaKho.TabIndex = 152;
            this.cboMaKho.aaItemChanged += new System.EventHandler(this.cboMaKho_aaItemChanged);
            // 
            // cboMaKH
            // 
            this.cboMaKH.aaAllowNull = false;
            this.cboMaKH.aaCodeWidth = 180;
            this.cboMaKH.aaLabel = "ĐV/ Sữa chửa";
            this.cboMaKH.aaLabelWidth = 120;
            this.cboMaKH.aaVisibleAddNew = true;
            this.cboMaKH.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKH.BackColor = System.Drawing.Color.Transparent;
            this.cboMaKH.DisableEdit = false;
            this.cboMaKH.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKH.Label = "ĐV/ Sữa chửa";
            this.cboMaKH.Location = new System.Drawing.Point(3, 11);
            this.cboMaKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKH.Name = "cboMaKH";
            this.cboMaKH.Size = new System.Drawing.Size(898, 25);
            this.cboMaKH.TabIndex = 147;
            this.cboMaKH.aaItemChanged += new System.EventHandler(this.cboMaKH_aaItemSelected);
            // 
            // txtDienThoai
            // 
            this.txtDienThoai.aaForeColor = System.Drawing.Color.Black;
            this.txtDienThoai.AllowEdit = true;
            this.txtDienThoai.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDienThoai.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDienThoai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDienThoai.BackColor = System.Drawing.Color.Transparent;
            this.txtDienThoai.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDienThoai.Label = "Điện thoại";
            this.txtDienThoai.Location = new System.Drawing.Point(541, 63);
            this.txtDienThoai.Name = "txtDienThoai";
            this.txtDienThoai.AllowEdit = true;
            this.txtDienThoai.Size = new System.Drawing.Size(361, 25);
            this.txtDienThoai.TabIndex = 151;
            // 
            // txtDiaChi
            // 
            this.txtDiaChi.aaForeColor = System.Drawing.Color.Black;
            this.txtDiaChi.aaLabelWidth = 120;
            this.txtDiaChi.AllowEdit = true;
            this.txtDiaChi.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDiaChi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDiaChi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiaChi.BackColor = System.Drawing.Color.Transparent;
            this.txtDiaChi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiaChi.Label = "Địa chỉ";
            this.txtDiaChi.Location = new System.Drawing.Point(4, 37);
            this.txtDiaChi.Name = "txtDiaChi";
            this.txtDiaChi.AllowEdit = true;
            this.txtDiaChi.Size = new System.Drawing.Size(531, 25);
            this.txtDiaChi.TabIndex = 150;
            // 
            // txtSoHoaDon
            // 
            this.txtSoHoaDon.aaForeColor = System.Drawing.Color.Black;
            this.txtSoHoaDon.aaLabelWidth = 120;
            this.txtSoHoaDon.AllowEdit = true;
            this.txtSoHoaDon.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSoHoaDon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSoHoaDon.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoHoaDon.BackColor = System.Drawing.Color.Transparent;
            this.txtSoHoaDon.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoHoaDon.Label = "Số hoá đơn";
            this.txtSoHoaDon.Location = new System.Drawing.Point(1, 9);
            this.txtSoHoaDon.Name = "txtSoHoaDon";
            this.txtSoHoaDon.AllowEdit = true;
            this.txtSoHoaDon.Size = new System.Drawing.Size(519, 25);
            this.txtSoHoaDon.TabIndex = 154;
            // 
            // dtpNgayHoaDon
            // 
            this.dtpNgayHoaDon.aaLabelWidth = 120;
            this.dtpNgayHoaDon.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHoaDon.BackColor = System.Drawing.Color.Transparent;
            this.dtpNgayHoaDon.Label = "Ngày hoá đơn";
            this.dtpNgayHoaDon.Location = new System.Drawing.Point(1, 86);
            this.dtpNgayHoaDon.Name = "dtpNgayHoaDon";
            this.dtpNgayHoaDon.AllowEdit = true;
            this.dtpNgayHoaDon.Size = new System.Drawing.Size(270, 24);
            this.dtpNgayHoaDon.TabIndex = 155;
            this.dtpNgayHoaDon.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // txtSoSeri
            // 
            this.txtSoSeri.aaForeColor = System.Drawing.Color.Black;
            this.txtSoSeri.aaLabelWidth = 120;
            this.txtSoSeri.AllowEdit = true;
            this.txtSoSeri.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSoSeri.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSoSeri.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoSeri.BackColor = System.Drawing.Color.Transparent;
            this.txtSoSeri.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoSeri.Label = "Số seri";
            this.txtSoSeri.Location = new System.Drawing.Point(1, 34);
            this.txtSoSeri.Name = "txtSoSeri";
            this.txtSoSeri.AllowEdit = true;
            this.txtSoSeri.Size = new System.Drawing.Size(519, 25);
            this.txtSoSeri.TabIndex = 156;
            // 
            // cboThueSuat
            // 
            this.cboThueSuat.aaCodeWidth = 55;
            this.cboThueSuat.aaLabel = "Thuế suất";
            this.cboThueSuat.aaLabelWidth = 100;
            this.cboThueSuat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboThueSuat.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboThueSuat.DisableEdit = false;
            this.cboThueSuat.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboThueSuat.Label = "Thuế suất";
            this.cboThueSuat.Location = new System.Drawing.Point(4, 59);
            this.cboThueSuat.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboThueSuat.Name = "cboThueSuat";
            this.cboThueSuat.Size = new System.Drawing.Size(306, 26);
            this.cboThueSuat.TabIndex = 157;
            this.cboThueSuat.aaItemChanged += new System.EventHandler(this.cboThueSuat_aaItemSelected);
            // 
            // txtID2
            // 
            this.txtID2.aaForeColor = System.Drawing.Color.Black;
            this.txtID2.AllowEdit = true;
            this.txtID2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtID2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2.BackColor = System.Drawing.Color.Transparent;
            this.txtID2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID2.Label = "Mã phiếu";
            this.txtID2.Location = new System.Drawing.Point(5, 10);
            this.txtID2.Name = "txtID2";
            this.txtID2.AllowEdit = true;
            this.txtID2.Size = new System.Drawing.Size(305, 25);
            this.txtID2.TabIndex = 158;
            // 
            // dtpNgayLap
            // 
            this.dtpNgayLap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayLap.BackColor = System.Drawing.Color.Transparent;
            this.dtpNgayLap.Label = "Ngày lập";
            this.dtpNgayLap.Location = new System.Drawing.Point(5, 34);
            this.dtpNgayLap.Name = "dtpNgayLap";
            this.dtpNgayLap.AllowEdit = true;
            this.dtpNgayLap.Size = new System.Drawing.Size(305, 25);
            this.dtpNgayLap.TabIndex = 159;
            this.dtpNgayLap.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // txtMaCNBP
            // 
            this.txtMaCNBP.aaForeColor = System.Drawing.Color.Gray;
            this.txtMaCNBP.AllowEdit = false;
            this.txtMaCNBP.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaCNBP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMaCNBP.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaCNBP.BackColor = System.Drawing.Color.Transparent;
            this.txtMaCNBP.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaCNBP.Label = "CNBP";
            this.txtMaCNBP.Location = new System.Drawing.Point(913, 87);
            this.txtMaCNBP.Name = "txtMaCNBP";
            this.txtMaCNBP.AllowEdit = true;
            this.txtMaCNBP.Size = new System.Drawing.Size(306, 25);
            this.txtMaCNBP.TabIndex = 191;
            // 
            // cboMaNVLap
            // 
            this.cboMaNVLap.aaCodeWidth = 180;
            this.cboMaNVLap.aaLabel = "NVLP";
            this.cboMaNVLap.aaLabelWidth = 120;
            this.cboMaNVLap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaNVLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVLap.BackColor = System.Drawing.Color.Transparent;
            this.cboMaNVLap.DisableEdit = false;
            this.cboMaNVLap.Enabled = false;
            this.cboMaNVLap.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaNVLap.Label = "NVLP";
            this.cboMaNVLap.Location = new System.Drawing.Point(0, 112);
            this.cboMaNVLap.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNVLap.Name = "cboMaNVLap";
            this.cboMaNVLap.Size = new System.Drawing.Size(520, 25);
            this.cboMaNVLap.TabIndex = 190;
            // 
            // txtLoaiCT
            // 
            this.txtLoaiCT.aaForeColor = System.Drawing.Color.Gray;
            this.txtLoaiCT.AllowEdit = false;
            this.txtLoaiCT.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtLoaiCT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLoaiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtLoaiCT.BackColor = System.Drawing.Color.Transparent;
            this.txtLoaiCT.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLoaiCT.Label = "Loại CT";
            this.txtLoaiCT.Location = new System.Drawing.Point(913, 35);
            this.txtLoaiCT.Name = "txtLoaiCT";
            this.txtLoaiCT.AllowEdit = true;
            this.txtLoaiCT.Size = new System.Drawing.Size(306, 25);
            this.txtLoaiCT.TabIndex = 184;
            // 
            // chkKhoaSo
            // 
            this.chkKhoaSo.aaLabel = "Khóa sổ chứng từ";
            this.chkKhoaSo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkKhoaSo.AutoSize = true;
            this.chkKhoaSo.BackColor = System.Drawing.Color.Transparent;
            this.chkKhoaSo.Enabled = false;
            this.chkKhoaSo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkKhoaSo.Label = "Khóa sổ chứng từ";
            this.chkKhoaSo.Location = new System.Drawing.Point(1038, 174);
            this.chkKhoaSo.Margin = new System.Windows.Forms.Padding(4);
            this.chkKhoaSo.Name = "chkKhoaSo";
            this.chkKhoaSo.Size = new System.Drawing.Size(161, 24);
            this.chkKhoaSo.TabIndex = 182;
            this.chkKhoaSo.Text = "Khóa sổ chứng từ";
            this.chkKhoaSo.UseCustomBackColor = false;
            this.chkKhoaSo.UseCustomForeColor = false;
            this.chkKhoaSo.UseSelectable = false;
            this.chkKhoaSo.UseStyleColors = false;
            this.chkKhoaSo.UseVisualStyleBackColor = false;
            // 
            // cboTrangThaiCT
            // 
            this.cboTrangThaiCT.aaCodeWidth = 100;
            this.cboTrangThaiCT.aaLabel = "Trạng thái";
            this.cboTrangThaiCT.aaLabelWidth = 100;
            this.cboTrangThaiCT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboTrangThaiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboTrangThaiCT.BackColor = System.Drawing.Color.Transparent;
            this.cboTrangThaiCT.DisableEdit = false;
            this.cboTrangThaiCT.Enabled = false;
            this.cboTrangThaiCT.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboTrangThaiCT.Label = "Trạng thái";
            this.cboTrangThaiCT.Location = new System.Drawing.Point(912, 61);
            this.cboTrangThaiCT.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboTrangThaiCT.Name = "cboTrangThaiCT";
            this.cboTrangThaiCT.Size = new System.Drawing.Size(307, 24);
            this.cboTrangThaiCT.TabIndex = 181;
            this.cboTrangThaiCT.TabStop = false;
            this.cboTrangThaiCT.Tag = "N";
            // 
            // dtpNgayHT
            // 
            this.dtpNgayHT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayHT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHT.BackColor = System.Drawing.Color.Transparent;
            this.dtpNgayHT.Label = "Ngày HT";
            this.dtpNgayHT.Location = new System.Drawing.Point(913, 9);
            this.dtpNgayHT.Name = "dtpNgayHT";
            this.dtpNgayHT.AllowEdit = true;
            this.dtpNgayHT.Size = new System.Drawing.Size(306, 24);
            this.dtpNgayHT.TabIndex = 180;
            this.dtpNgayHT.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // gpLeft
            // 
            this.gpLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gpLeft.Controls.Add(this.cboBuyer);
            this.gpLeft.Controls.Add(this.cboMaKH);
            this.gpLeft.Controls.Add(this.txtDiaChi);
            this.gpLeft.Controls.Add(this.txtGhiChu);
            this.gpLeft.Controls.Add(this.cboMaxe);
            this.gpLeft.Controls.Add(this.txtDienThoai);
            this.gpLeft.Location = new System.Drawing.Point(5, 54);
            this.gpLeft.Name = "gpLeft";
            this.gpLeft.Size = new System.Drawing.Size(908, 115);
            this.gpLeft.TabIndex = 321;
            this.gpLeft.TabStop = false;
            // 
            // cboBuyer
            // 
            this.cboBuyer.aaLabel = "Tài xế";
            this.cboBuyer.aaLabelWidth = 100;
            this.cboBuyer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboBuyer.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboBuyer.DisableEdit = false;
            this.cboBuyer.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboBuyer.Label = "Tài xế";
            this.cboBuyer.Location = new System.Drawing.Point(540, 37);
            this.cboBuyer.Margin = new System.Windows.Forms.Padding(0);
            this.cboBuyer.Name = "cboBuyer";
            this.cboBuyer.Size = new System.Drawing.Size(361, 25);
            this.cboBuyer.TabIndex = 153;
            // 
            // cboMaxe
            // 
            this.cboMaxe.aaAllowNull = false;
            this.cboMaxe.aaCodeWidth = 180;
            this.cboMaxe.aaLabel = "Số xe";
            this.cboMaxe.aaLabelWidth = 120;
            this.cboMaxe.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaxe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaxe.BackColor = System.Drawing.Color.Transparent;
            this.cboMaxe.DisableEdit = false;
            this.cboMaxe.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaxe.Label = "Số xe";
            this.cboMaxe.Location = new System.Drawing.Point(3, 62);
            this.cboMaxe.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaxe.Name = "cboMaxe";
            this.cboMaxe.Size = new System.Drawing.Size(532, 25);
            this.cboMaxe.TabIndex = 152;
            // 
            // cboMaBG
            // 
            this.cboMaBG.aaLabel = "Bảng giá";
            this.cboMaBG.aaLabelWidth = 120;
            this.cboMaBG.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaBG.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaBG.DisableEdit = false;
            this.cboMaBG.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaBG.Label = "Bảng giá";
            this.cboMaBG.Location = new System.Drawing.Point(1, 204);
            this.cboMaBG.Margin = new System.Windows.Forms.Padding(0);
            this.cboMaBG.Name = "cboMaBG";
            this.cboMaBG.Size = new System.Drawing.Size(519, 25);
            this.cboMaBG.TabIndex = 153;
            // 
            // gbRight
            // 
            this.gbRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gbRight.Controls.Add(this.txtTienCKMaster);
            this.gbRight.Controls.Add(this.txtCK);
            this.gbRight.Controls.Add(this.txtID2);
            this.gbRight.Controls.Add(this.dtpNgayLap);
            this.gbRight.Controls.Add(this.cboThueSuat);
            this.gbRight.Location = new System.Drawing.Point(917, 54);
            this.gbRight.Name = "gbRight";
            this.gbRight.Size = new System.Drawing.Size(316, 114);
            this.gbRight.TabIndex = 322;
            this.gbRight.TabStop = false;
            // 
            // txtTienCKMaster
            // 
            this.txtTienCKMaster.aaForeColor = System.Drawing.Color.Black;
            this.txtTienCKMaster.aaLabelWidth = 0;
            this.txtTienCKMaster.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCKMaster.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienCKMaster.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCKMaster.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCKMaster.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCKMaster.Label = "Tiền CK";
            this.txtTienCKMaster.Location = new System.Drawing.Point(159, 85);
            this.txtTienCKMaster.Name = "txtTienCKMaster";
            this.txtTienCKMaster.AllowEdit = false;
            this.txtTienCKMaster.Size = new System.Drawing.Size(151, 26);
            this.txtTienCKMaster.TabIndex = 209;
            this.txtTienCKMaster.Tag = "";
            this.txtTienCKMaster.Validated += TxtTienCKMaster_Validated;
            // 
            // txtCK
            // 
            this.txtCK.aaForeColor = System.Drawing.Color.Black;
            this.txtCK.aaLabelWidth = 105;
            this.txtCK.AllowEdit = true;
            this.txtCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtCK.BackColor = System.Drawing.Color.Transparent;
            this.txtCK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCK.Label = "% Chiết khấu";
            this.txtCK.Location = new System.Drawing.Point(0, 85);
            this.txtCK.Name = "txtCK";
            this.txtCK.AllowEdit = true;
            this.txtCK.Size = new System.Drawing.Size(159, 26);
            this.txtCK.TabIndex = 160;
            this.txtCK.Validated += new System.EventHandler(this.txtCK_Validated);
            // 
            // txtID2Ref
            // 
            this.txtID2Ref.aaForeColor = System.Drawing.Color.Gray;
            this.txtID2Ref.AllowEdit = false;
            this.txtID2Ref.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2Ref.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtID2Ref.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2Ref.BackColor = System.Drawing.Color.Transparent;
            this.txtID2Ref.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID2Ref.Label = "Đơn hàng";
            this.txtID2Ref.Location = new System.Drawing.Point(913, 137);
            this.txtID2Ref.Name = "txtID2Ref";
            this.txtID2Ref.AllowEdit = true;
            this.txtID2Ref.Size = new System.Drawing.Size(307, 25);
            this.txtID2Ref.TabIndex = 192;
            // 
            // txtID1Ref
            // 
            this.txtID1Ref.aaForeColor = System.Drawing.Color.Gray;
            this.txtID1Ref.AllowEdit = false;
            this.txtID1Ref.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID1Ref.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtID1Ref.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID1Ref.BackColor = System.Drawing.Color.Transparent;
            this.txtID1Ref.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID1Ref.Label = "Ref đơn hàng";
            this.txtID1Ref.Location = new System.Drawing.Point(913, 112);
            this.txtID1Ref.Name = "txtID1Ref";
            this.txtID1Ref.AllowEdit = true;
            this.txtID1Ref.Size = new System.Drawing.Size(307, 25);
            this.txtID1Ref.TabIndex = 193;
            // 
            // txtTienCK
            // 
            this.txtTienCK.aaForeColor = System.Drawing.Color.Black;
            this.txtTienCK.aaLabelWidth = 55;
            this.txtTienCK.AllowEdit = false;
            this.txtTienCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCK.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCK.Label = "Tiền CK";
            this.txtTienCK.Location = new System.Drawing.Point(414, 4);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.AllowEdit = false;
            this.txtTienCK.Size = new System.Drawing.Size(173, 26);
            this.txtTienCK.TabIndex = 34;
            this.txtTienCK.Tag = "";
            // 
            // cboMaKHTT
            // 
            this.cboMaKHTT.aaAllowNull = false;
            this.cboMaKHTT.aaCodeWidth = 180;
            this.cboMaKHTT.aaLabel = "Điều khoản TT";
            this.cboMaKHTT.aaLabelWidth = 120;
            this.cboMaKHTT.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaKHTT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKHTT.BackColor = System.Drawing.Color.Transparent;
            this.cboMaKHTT.DisableEdit = false;
            this.cboMaKHTT.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKHTT.Label = "Điều khoản TT";
            this.cboMaKHTT.Location = new System.Drawing.Point(0, 59);
            this.cboMaKHTT.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKHTT.Name = "cboMaKHTT";
            this.cboMaKHTT.Size = new System.Drawing.Size(520, 25);
            this.cboMaKHTT.TabIndex = 209;
            this.cboMaKHTT.aaItemChanged += new System.EventHandler(this.cboMaKHTT_aaItemChanged);
            // 
            // dtpNgayTT
            // 
            this.dtpNgayTT.aaLabelWidth = 120;
            this.dtpNgayTT.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayTT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayTT.BackColor = System.Drawing.Color.Transparent;
            this.dtpNgayTT.Label = "Ngày thanh toán";
            this.dtpNgayTT.Location = new System.Drawing.Point(277, 86);
            this.dtpNgayTT.Name = "dtpNgayTT";
            this.dtpNgayTT.AllowEdit = true;
            this.dtpNgayTT.Size = new System.Drawing.Size(243, 24);
            this.dtpNgayTT.TabIndex = 210;
            this.dtpNgayTT.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // LG_PhieuSuaChua
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 672);
            this.Controls.Add(this.gbRight);
            this.Controls.Add(this.gpLeft);
            this.Name = "LG_PhieuSuaChua";
            this.Text = "PHIẾU SỮA CHỮA";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LG_PhieuSuaChua_FormClosing);
            this.Load += new System.EventHandler(this.LG_PhieuSuaChua_Load);
            this.Controls.SetChildIndex(this.gpLeft, 0);
            this.Controls.SetChildIndex(this.gbRight, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            this.tabPageMore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.gpLeft.ResumeLayout(false);
            this.gbRight.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private PrineVo.SydaraNumber txtTongTien;
        private PrineVo.SydaraNumber txtChiPhi;
        private PrineVo.SydaraNumber txtTienThue;
        private PrineVo.SydaraNumber txtTienHang;
        private PrineVo.TextEditor txtDonDatHang;
        private PrineVo.TextEditor txtGhiChu;
        private PrineVo.SydaraComboBox cboMaKho;
        private PrineVo.SydaraComboBox cboMaKH;
        private PrineVo.TextEditor txtDienThoai;
        private PrineVo.TextEditor txtDiaChi;
        private PrineVo.TextEditor txtSoHoaDon;
        private PrineVo.DateEditor dtpNgayHoaDon;
        private PrineVo.TextEditor txtSoSeri;
        private PrineVo.SydaraComboBox cboThueSuat;
        public PrineVo.TextEditor txtID2;
        public PrineVo.DateEditor dtpNgayLap;
        public PrineVo.TextEditor txtMaCNBP;
        public PrineVo.SydaraComboBox cboMaNVLap;
        public PrineVo.TextEditor txtLoaiCT;
        public PrineVo.AdaCheckBox chkKhoaSo;
        public PrineVo.SydaraComboBox cboTrangThaiCT;
        public PrineVo.DateEditor dtpNgayHT;
        private System.Windows.Forms.GroupBox gpLeft;
        private System.Windows.Forms.GroupBox gbRight;
        public PrineVo.TextEditor txtID2Ref;
        public PrineVo.TextEditor txtID1Ref;
        private PrineVo.SydaraNumber txtCK;
        private PrineVo.SydaraNumber txtTienCK;
        private PrineVo.SydaraNumber txtTienCKMaster;
        private PrineVo.SydaraComboBox cboMaKHTT;
        private PrineVo.DateEditor dtpNgayTT;
        private PrineVo.SydaraComboBox cboMaBG;
        private PrineVo.SydaraComboBox cboMaxe;
        private PrineVo.SydaraComboBox cboBuyer;
    }
}
