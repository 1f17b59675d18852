namespace EvteRo.Pos_GiaCong
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;

	partial class S08F_PhieuQuyetToanLe
	{

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private PrineVo.SydaraTextBox txtID2;
		private PrineVo.DateEditor dtpNgayLap;
		private PrineVo.DateEditor dtpNgayHT;
		private PrineVo.SydaraComboBox cboMaNVLap;
		private PrineVo.SydaraComboBox cboMaNVKD;
		private PrineVo.SydaraTextBox txtDienThoai;
		private PrineVo.SydaraTextBox txtSoHoaDon;
		private PrineVo.SydaraTextBox txtSoSeri;
		private PrineVo.SydaraTextBox txtGhiChu;
		private PrineVo.DateEditor dtpNgayHoaDon;
		private PrineVo.SydaraNumber txtTienThue;
		private PrineVo.SydaraNumber txtCK;
		private PrineVo.SydaraNumber txtTienCK;
		private PrineVo.SydaraNumber txtChiPhi;
		private PrineVo.SydaraTextBox txtTenKH;
		private PrineVo.SydaraComboBox cboMaBG;
		private PrineVo.SydaraComboBox cboMaKH;
		private PrineVo.SydaraComboBox cboMaKho;
		private PrineVo.SydaraComboBox cboThueSuat;
		#region Context Menu


		private System.Windows.Forms.ContextMenuStrip ctmMenuBottom;
		private FontAwesome.Sharp.IconMenuItem tlsTaoPTTienMat;
		private FontAwesome.Sharp.IconMenuItem tlsTaoPTNganHang;
		#endregion

		private GroupBox grpLeft;
		private GroupBox grpRight;
		private PrineVo.SydaraComboBox cboNVGiaoHang;
		private GroupBox grpExtra;
		private PrineVo.SydaraComboBox cboHangMuc;
		private PrineVo.DateEditor dtpNgayTT;
		private PrineVo.DateEditor dtpNgayPhatHanh;
		private PrineVo.DateEditor dtpNgayGiaoHang;
		private PrineVo.SydaraNumber txtDebtLimitDay;

		private PrineVo.SydaraNumber txtTongTienPhaiTra;
		private PrineVo.SydaraNumber txtTongTien;
		private PrineVo.SydaraNumber txtTienKhachDua;
		private PrineVo.SydaraNumber txtTienHang;
		private PrineVo.SydaraNumber txtNoCu;
		public PrineVo.SydaraTextBox txtMaCNBP;
		public PrineVo.SydaraComboBox cboTrangThaiCT;
		private PrineVo.AdaCheckBox chkKhoaSo;
		private PrineVo.SydaraTextBox txtNguoiLienHe;
		public PrineVo.SydaraTextBox txtID2Ref;
		public PrineVo.SydaraTextBox txtID1Ref;
		#region Grid Action

		private System.Windows.Forms.ContextMenuStrip ctmGridAction;
		private FontAwesome.Sharp.IconMenuItem tlsCtmGridAddRow;
		#endregion

		private MetroFramework.Controls.MetroGroupBox grpExtraGiaoHang;
		private MetroFramework.Controls.MetroGroupBox grpExtraThanhToan;
		private MetroFramework.Controls.MetroGroupBox grpExtraHoaDon;
		private MetroFramework.Controls.MetroGroupBox grpExtraKhachHang;
		private PrineVo.SydaraTextBox txtDcGiaoHang;
		private PrineVo.SydaraTextBox txtDiaChi;

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Designer support
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ctmMenuBottom = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tlsTaoPTTienMat = new FontAwesome.Sharp.IconMenuItem();
			this.tlsTaoPTNganHang = new FontAwesome.Sharp.IconMenuItem();
			this.txtChiPhi = new PrineVo.SydaraNumber();
			this.txtTienCK = new PrineVo.SydaraNumber();
			this.txtCK = new PrineVo.SydaraNumber();
			this.txtTienThue = new PrineVo.SydaraNumber();
			this.txtSoHoaDon = new PrineVo.SydaraTextBox();
			this.txtID2 = new PrineVo.SydaraTextBox();
			this.dtpNgayHoaDon = new PrineVo.DateEditor();
			this.txtGhiChu = new PrineVo.SydaraTextBox();
			this.txtSoSeri = new PrineVo.SydaraTextBox();
			this.txtDienThoai = new PrineVo.SydaraTextBox();
			this.cboMaNVKD = new PrineVo.SydaraComboBox();
			this.dtpNgayHT = new PrineVo.DateEditor();
			this.cboMaNVLap = new PrineVo.SydaraComboBox();
			this.dtpNgayLap = new PrineVo.DateEditor();
			this.cboMaBG = new PrineVo.SydaraComboBox();
			this.cboMaKho = new PrineVo.SydaraComboBox();
			this.txtTenKH = new PrineVo.SydaraTextBox();
			this.cboMaKH = new PrineVo.SydaraComboBox();
			this.cboThueSuat = new PrineVo.SydaraComboBox();
			this.grpLeft = new System.Windows.Forms.GroupBox();
			this.txtDcGiaoHang = new PrineVo.SydaraTextBox();
			this.cboNVGiaoHang = new PrineVo.SydaraComboBox();
			this.grpRight = new System.Windows.Forms.GroupBox();
			this.cboHangMuc = new PrineVo.SydaraComboBox();
			this.grpExtra = new System.Windows.Forms.GroupBox();
			this.grpExtraKhachHang = new MetroFramework.Controls.MetroGroupBox();
			this.txtDiaChi = new PrineVo.SydaraTextBox();
			this.txtNguoiLienHe = new PrineVo.SydaraTextBox();
			this.grpExtraHoaDon = new MetroFramework.Controls.MetroGroupBox();
			this.grpExtraThanhToan = new MetroFramework.Controls.MetroGroupBox();
			this.dtpNgayPhatHanh = new PrineVo.DateEditor();
			this.dtpNgayTT = new PrineVo.DateEditor();
			this.txtDebtLimitDay = new PrineVo.SydaraNumber();
			this.grpExtraGiaoHang = new MetroFramework.Controls.MetroGroupBox();
			this.dtpNgayGiaoHang = new PrineVo.DateEditor();
			this.txtID2Ref = new PrineVo.SydaraTextBox();
			this.chkKhoaSo = new PrineVo.AdaCheckBox();
			this.cboTrangThaiCT = new PrineVo.SydaraComboBox();
			this.txtMaCNBP = new PrineVo.SydaraTextBox();
			this.txtTongTienPhaiTra = new PrineVo.SydaraNumber();
			this.txtTongTien = new PrineVo.SydaraNumber();
			this.txtTienKhachDua = new PrineVo.SydaraNumber();
			this.txtTienHang = new PrineVo.SydaraNumber();
			this.txtNoCu = new PrineVo.SydaraNumber();
			this.txtID1Ref = new PrineVo.SydaraTextBox();

			this.ctmGridAction = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tlsCtmGridAddRow = new FontAwesome.Sharp.IconMenuItem();

			this.pnlBottom.SuspendLayout();
			this.tabFormInfo.SuspendLayout();
			this.tabPageInfo.SuspendLayout();
			this.tabPageMore.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
			this.ctmMenuBottom.SuspendLayout();
			this.grpLeft.SuspendLayout();
			this.grpRight.SuspendLayout();
			this.grpExtra.SuspendLayout();
			this.grpExtraKhachHang.SuspendLayout();
			this.grpExtraHoaDon.SuspendLayout();
			this.grpExtraThanhToan.SuspendLayout();
			this.grpExtraGiaoHang.SuspendLayout();
			this.ctmGridAction.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add(this.txtTongTienPhaiTra);
			this.pnlBottom.Controls.Add(this.txtTongTien);
			this.pnlBottom.Controls.Add(this.txtTienKhachDua);
			this.pnlBottom.Controls.Add(this.txtTienHang);
			this.pnlBottom.Controls.Add(this.txtNoCu);
			this.pnlBottom.Location = new System.Drawing.Point(2, 637);
			// 
			// tabFormInfo
			// 
			this.tabFormInfo.Location = new System.Drawing.Point(2, 162);
			this.tabFormInfo.Size = new System.Drawing.Size(1236, 466);
			// 
			// tabPageInfo
			// 
			this.tabPageInfo.Location = new System.Drawing.Point(4, 38);
			this.tabPageInfo.Size = new System.Drawing.Size(1228, 424);
			// 
			// tabPageMore
			// 
			this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
			this.tabPageMore.Controls.Add(this.grpExtra);
			this.tabPageMore.Location = new System.Drawing.Point(4, 38);
			this.tabPageMore.Size = new System.Drawing.Size(1228, 424);
			// 
			// g
			// 
			this.g.Rows.Count = 51;
			this.g.Rows.DefaultSize = 20;
			this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
			this.g.Size = new System.Drawing.Size(1233, 427);
			this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
			this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
			this.g.MouseClick += new System.Windows.Forms.MouseEventHandler(this.G_MouseClick);
			// 
			// ctmMenuBottom
			// 
			this.ctmMenuBottom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsTaoPTTienMat,
            this.tlsTaoPTNganHang});
			this.ctmMenuBottom.Name = "ctmMenuBottom";
			this.ctmMenuBottom.Size = new System.Drawing.Size(209, 48);
			// 
			// tlsTaoPTTienMat
			// 
			this.tlsTaoPTTienMat.Name = "tlsTaoPTTienMat";
			this.tlsTaoPTTienMat.IconChar = FontAwesome.Sharp.IconChar.MoneyBill;
			this.tlsTaoPTTienMat.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
			this.tlsTaoPTTienMat.Size = new System.Drawing.Size(208, 22);
			this.tlsTaoPTTienMat.Text = "Tạo phiếu thu tiền mặt";
			this.tlsTaoPTTienMat.Click += new System.EventHandler(this.tlsTaoPTTienMat_Click);
			// 
			// tlsTaoPTNganHang
			// 
			this.tlsTaoPTNganHang.Name = "tlsTaoPTNganHang";
			this.tlsTaoPTNganHang.IconChar = FontAwesome.Sharp.IconChar.CreditCard;
			this.tlsTaoPTNganHang.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
			this.tlsTaoPTNganHang.Size = new System.Drawing.Size(208, 22);
			this.tlsTaoPTNganHang.Text = "Tạo phiếu thu ngân hàng";
			this.tlsTaoPTNganHang.Click += new System.EventHandler(this.tlsTaoPTNganHang_Click);
			// 
			// txtChiPhi
			// 
			this.txtChiPhi.aaForeColor = System.Drawing.Color.Black;
			this.txtChiPhi.aaLabelWidth = 80;
			this.txtChiPhi.AllowEdit = true;
			this.txtChiPhi.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtChiPhi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtChiPhi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtChiPhi.BackColor = System.Drawing.Color.White;
			this.txtChiPhi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtChiPhi.Label = "Chi phí";
			this.txtChiPhi.Location = new System.Drawing.Point(444, 41);
			this.txtChiPhi.Name = "txtChiPhi";
			this.txtChiPhi.NumValue = ((double)(0));
			this.txtChiPhi.AllowEdit = true;
			this.txtChiPhi.Size = new System.Drawing.Size(301, 25);
			this.txtChiPhi.TabIndex = 7;
			this.txtChiPhi.Visible = false;
			this.txtChiPhi.Validated += new System.EventHandler(this.txtChiPhi_Validated);
			// 
			// txtTienCK
			// 
			this.txtTienCK.aaForeColor = System.Drawing.Color.Black;
			this.txtTienCK.aaLabelWidth = 0;
			this.txtTienCK.AllowEdit = true;
			this.txtTienCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtTienCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtTienCK.BackColor = System.Drawing.Color.White;
			this.txtTienCK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtTienCK.Label = "";
			this.txtTienCK.Location = new System.Drawing.Point(159, 60);
			this.txtTienCK.Name = "txtTienCK";
			this.txtTienCK.NumValue = ((double)(0));
			this.txtTienCK.AllowEdit = false;
			this.txtTienCK.Size = new System.Drawing.Size(240, 25);
			this.txtTienCK.TabIndex = 24;
			this.txtTienCK.Leave += new System.EventHandler(this.txtTienCK_Leave);
			this.txtTienCK.Validated += new System.EventHandler(this.txtTienCK_Validated);
			// 
			// txtCK
			// 
			this.txtCK.aaForeColor = System.Drawing.Color.Black;
			this.txtCK.aaLabelWidth = 75;
			this.txtCK.AllowEdit = true;
			this.txtCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtCK.BackColor = System.Drawing.Color.White;
			this.txtCK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtCK.Label = "C.Khấu";
			this.txtCK.Location = new System.Drawing.Point(6, 61);
			this.txtCK.Name = "txtCK";
			this.txtCK.NumValue = ((double)(0));
			this.txtCK.AllowEdit = true;
			this.txtCK.Size = new System.Drawing.Size(154, 24);
			this.txtCK.TabIndex = 22;
			this.txtCK.Validated += new System.EventHandler(this.txtCK_Validated);
			// 
			// txtTienThue
			// 
			this.txtTienThue.aaForeColor = System.Drawing.Color.Gray;
			this.txtTienThue.aaLabelWidth = 0;
			this.txtTienThue.AllowEdit = false;
			this.txtTienThue.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtTienThue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtTienThue.BackColor = System.Drawing.Color.White;
			this.txtTienThue.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtTienThue.Label = "";
			this.txtTienThue.Location = new System.Drawing.Point(159, 85);
			this.txtTienThue.Name = "txtTienThue";
			this.txtTienThue.NumValue = ((double)(0));
			this.txtTienThue.AllowEdit = true;
			this.txtTienThue.Size = new System.Drawing.Size(240, 25);
			this.txtTienThue.TabIndex = 4;
			this.txtTienThue.Validated += new System.EventHandler(this.txtTienThue_Validated);
			// 
			// txtSoHoaDon
			// 
			this.txtSoHoaDon.aaForeColor = System.Drawing.Color.Black;
			this.txtSoHoaDon.aaLabelWidth = 70;
			this.txtSoHoaDon.AllowEdit = true;
			this.txtSoHoaDon.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtSoHoaDon.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtSoHoaDon.BackColor = System.Drawing.Color.White;
			this.txtSoHoaDon.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtSoHoaDon.Label = "Số H.Đơn";
			this.txtSoHoaDon.Location = new System.Drawing.Point(6, 42);
			this.txtSoHoaDon.Name = "txtSoHoaDon";
			this.txtSoHoaDon.AllowEdit = true;
			this.txtSoHoaDon.Size = new System.Drawing.Size(213, 24);
			this.txtSoHoaDon.TabIndex = 15;
			// 
			// txtID2
			// 
			this.txtID2.aaAllowNull = false;
			this.txtID2.aaForeColor = System.Drawing.Color.Black;
			this.txtID2.aaLabelWidth = 75;
			this.txtID2.AllowEdit = true;
			this.txtID2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtID2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtID2.BackColor = System.Drawing.Color.White;
			this.txtID2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtID2.Label = "Mã phiếu";
			this.txtID2.Location = new System.Drawing.Point(6, 12);
			this.txtID2.Name = "txtID2";
			this.txtID2.AllowEdit = true;
			this.txtID2.Size = new System.Drawing.Size(238, 24);
			this.txtID2.TabIndex = 12;
			// 
			// dtpNgayHoaDon
			// 
			this.dtpNgayHoaDon.aaLabelWidth = 70;
			this.dtpNgayHoaDon.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.dtpNgayHoaDon.BackColor = System.Drawing.Color.White;
			this.dtpNgayHoaDon.Label = "Ngày HĐ";
			this.dtpNgayHoaDon.Location = new System.Drawing.Point(6, 66);
			this.dtpNgayHoaDon.Name = "dtpNgayHoaDon";
			this.dtpNgayHoaDon.AllowEdit = true;
			this.dtpNgayHoaDon.Size = new System.Drawing.Size(212, 24);
			this.dtpNgayHoaDon.TabIndex = 16;
			this.dtpNgayHoaDon.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
			// 
			// txtGhiChu
			// 
			this.txtGhiChu.aaForeColor = System.Drawing.Color.Black;
			this.txtGhiChu.aaLabelWidth = 120;
			this.txtGhiChu.AllowEdit = true;
			this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtGhiChu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtGhiChu.BackColor = System.Drawing.Color.White;
			this.txtGhiChu.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtGhiChu.Label = "Diễn giải";
			this.txtGhiChu.Location = new System.Drawing.Point(7, 60);
			this.txtGhiChu.Name = "txtGhiChu";
			this.txtGhiChu.AllowEdit = true;
			this.txtGhiChu.Size = new System.Drawing.Size(813, 25);
			this.txtGhiChu.TabIndex = 18;
			this.txtGhiChu.aaKeyDown += new PrineVo.aaKeyDownHandler(this.txtGhiChu_aaKeyDown);
			// 
			// txtSoSeri
			// 
			this.txtSoSeri.aaForeColor = System.Drawing.Color.Black;
			this.txtSoSeri.aaLabelWidth = 70;
			this.txtSoSeri.AllowEdit = true;
			this.txtSoSeri.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtSoSeri.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtSoSeri.BackColor = System.Drawing.Color.White;
			this.txtSoSeri.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtSoSeri.Label = "Số seri";
			this.txtSoSeri.Location = new System.Drawing.Point(6, 17);
			this.txtSoSeri.Name = "txtSoSeri";
			this.txtSoSeri.AllowEdit = true;
			this.txtSoSeri.Size = new System.Drawing.Size(213, 24);
			this.txtSoSeri.TabIndex = 13;
			// 
			// txtDienThoai
			// 
			this.txtDienThoai.aaForeColor = System.Drawing.Color.Black;
			this.txtDienThoai.aaLabelWidth = 80;
			this.txtDienThoai.AllowEdit = true;
			this.txtDienThoai.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtDienThoai.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDienThoai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtDienThoai.BackColor = System.Drawing.Color.White;
			this.txtDienThoai.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtDienThoai.Label = "Điện thoại";
			this.txtDienThoai.Location = new System.Drawing.Point(456, 16);
			this.txtDienThoai.Name = "txtDienThoai";
			this.txtDienThoai.AllowEdit = true;
			this.txtDienThoai.Size = new System.Drawing.Size(289, 24);
			this.txtDienThoai.TabIndex = 4;
			// 
			// cboMaNVKD
			// 
			this.cboMaNVKD.aaCodeWidth = 180;
			this.cboMaNVKD.aaLabelWidth = 120;
			this.cboMaNVKD.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.cboMaNVKD.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cboMaNVKD.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cboMaNVKD.Label = "NV KD";
			this.cboMaNVKD.Location = new System.Drawing.Point(7, 209);
			this.cboMaNVKD.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
			this.cboMaNVKD.Name = "cboMaNVKD";
			this.cboMaNVKD.Size = new System.Drawing.Size(742, 24);
			this.cboMaNVKD.TabIndex = 9;
			// 
			// dtpNgayHT
			// 
			this.dtpNgayHT.aaLabelWidth = 90;
			this.dtpNgayHT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.dtpNgayHT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.dtpNgayHT.BackColor = System.Drawing.Color.White;
			this.dtpNgayHT.Label = "Ngày HT";
			this.dtpNgayHT.Location = new System.Drawing.Point(793, 11);
			this.dtpNgayHT.Name = "dtpNgayHT";
			this.dtpNgayHT.AllowEdit = true;
			this.dtpNgayHT.Size = new System.Drawing.Size(204, 23);
			this.dtpNgayHT.TabIndex = 2;
			this.dtpNgayHT.Value = new System.DateTime(((long)(0)));
			// 
			// cboMaNVLap
			// 
			this.cboMaNVLap.aaCodeWidth = 90;
			this.cboMaNVLap.aaMaxDropDownItems = 6;
			this.cboMaNVLap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cboMaNVLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cboMaNVLap.Enabled = false;
			this.cboMaNVLap.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cboMaNVLap.Label = "NV lập phiếu";
			this.cboMaNVLap.Location = new System.Drawing.Point(792, 59);
			this.cboMaNVLap.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
			this.cboMaNVLap.Name = "cboMaNVLap";
			this.cboMaNVLap.AllowEdit = false;
			this.cboMaNVLap.Size = new System.Drawing.Size(417, 24);
			this.cboMaNVLap.TabIndex = 0;
			// 
			// dtpNgayLap
			// 
			this.dtpNgayLap.aaLabelWidth = 65;
			this.dtpNgayLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.dtpNgayLap.BackColor = System.Drawing.Color.White;
			this.dtpNgayLap.Label = "Ngày lập";
			this.dtpNgayLap.Location = new System.Drawing.Point(239, 12);
			this.dtpNgayLap.Name = "dtpNgayLap";
			this.dtpNgayLap.AllowEdit = true;
			this.dtpNgayLap.Size = new System.Drawing.Size(160, 24);
			this.dtpNgayLap.TabIndex = 17;
			this.dtpNgayLap.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
			this.dtpNgayLap.ValueChanged += new System.EventHandler(this.dtpNgayLap_aaDateChanged);
			this.dtpNgayLap.Validated += new System.EventHandler(this.dtpNgayLap_Validated);
			// 
			// cboMaBG
			// 
			this.cboMaBG.aaCodeWidth = 80;
			this.cboMaBG.aaLabelWidth = 75;
			this.cboMaBG.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cboMaBG.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cboMaBG.Label = "Bảng giá";
			this.cboMaBG.Location = new System.Drawing.Point(5, 36);
			this.cboMaBG.Margin = new System.Windows.Forms.Padding(0);
			this.cboMaBG.Name = "cboMaBG";
			this.cboMaBG.Size = new System.Drawing.Size(394, 25);
			this.cboMaBG.TabIndex = 10;
			// 
			// cboMaKho
			// 
			this.cboMaKho.aaCodeWidth = 180;
			this.cboMaKho.aaLabelWidth = 120;
			this.cboMaKho.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cboMaKho.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cboMaKho.Label = "Kho hàng";
			this.cboMaKho.Location = new System.Drawing.Point(6, 85);
			this.cboMaKho.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
			this.cboMaKho.Name = "cboMaKho";
			this.cboMaKho.Size = new System.Drawing.Size(814, 25);
			this.cboMaKho.TabIndex = 11;
			this.cboMaKho.aaItemChanged += new System.EventHandler(this.cboMaKho_aaItemChanged);
			// 
			// txtTenKH
			// 
			this.txtTenKH.aaForeColor = System.Drawing.Color.Black;
			this.txtTenKH.aaLabelWidth = 120;
			this.txtTenKH.AllowEdit = true;
			this.txtTenKH.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtTenKH.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtTenKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtTenKH.BackColor = System.Drawing.Color.White;
			this.txtTenKH.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtTenKH.Label = "Tên KH";
			this.txtTenKH.Location = new System.Drawing.Point(3, 40);
			this.txtTenKH.Name = "txtTenKH";
			this.txtTenKH.AllowEdit = true;
			this.txtTenKH.Size = new System.Drawing.Size(742, 24);
			this.txtTenKH.TabIndex = 5;
			// 
			// cboMaKH
			// 
			this.cboMaKH.aaCodeWidth = 180;
			this.cboMaKH.aaLabelWidth = 120;
			this.cboMaKH.aaMaxDropDownItems = 6;
			this.cboMaKH.aaVisibleAddNew = true;
			this.cboMaKH.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.cboMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cboMaKH.BackColor = System.Drawing.Color.White;
			this.cboMaKH.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cboMaKH.Label = "Khách hàng";
			this.cboMaKH.Location = new System.Drawing.Point(6, 12);
			this.cboMaKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
			this.cboMaKH.Name = "cboMaKH";
			this.cboMaKH.Size = new System.Drawing.Size(814, 24);
			this.cboMaKH.TabIndex = 0;
			this.cboMaKH.aaItemChanged += new System.EventHandler(this.cboMaKH_aaItemChanged);
			// 
			// cboThueSuat
			// 
			this.cboThueSuat.aaCodeWidth = 80;
			this.cboThueSuat.aaLabelWidth = 75;
			this.cboThueSuat.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cboThueSuat.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cboThueSuat.Label = "Thuế suất";
			this.cboThueSuat.Location = new System.Drawing.Point(5, 85);
			this.cboThueSuat.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
			this.cboThueSuat.Name = "cboThueSuat";
			this.cboThueSuat.Size = new System.Drawing.Size(155, 25);
			this.cboThueSuat.TabIndex = 20;
			this.cboThueSuat.aaItemChanged += new System.EventHandler(this.cboThueSuat_aaItemChanged);
			// 
			// grpLeft
			// 
			this.grpLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right))));
			this.grpLeft.Controls.Add(this.txtDcGiaoHang);
			this.grpLeft.Controls.Add(this.cboMaKH);
			this.grpLeft.Controls.Add(this.txtGhiChu);
			this.grpLeft.Controls.Add(this.cboMaKho);
			this.grpLeft.Location = new System.Drawing.Point(3, 48);
			this.grpLeft.Margin = new System.Windows.Forms.Padding(1);
			this.grpLeft.Name = "grpLeft";
			this.grpLeft.Size = new System.Drawing.Size(826, 112);
			this.grpLeft.TabIndex = 316;
			this.grpLeft.TabStop = false;
			// 
			// txtDcGiaoHang
			// 
			this.txtDcGiaoHang.aaForeColor = System.Drawing.Color.Black;
			this.txtDcGiaoHang.aaLabelWidth = 120;
			this.txtDcGiaoHang.AllowEdit = true;
			this.txtDcGiaoHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtDcGiaoHang.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtDcGiaoHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtDcGiaoHang.BackColor = System.Drawing.Color.White;
			this.txtDcGiaoHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtDcGiaoHang.Label = "ĐC G/Hàng";
			this.txtDcGiaoHang.Location = new System.Drawing.Point(7, 36);
			this.txtDcGiaoHang.Name = "txtDcGiaoHang";
			this.txtDcGiaoHang.AllowEdit = true;
			this.txtDcGiaoHang.Size = new System.Drawing.Size(813, 24);
			this.txtDcGiaoHang.TabIndex = 22;
			// 
			// cboNVGiaoHang
			// 
			this.cboNVGiaoHang.aaCodeWidth = 180;
			this.cboNVGiaoHang.aaLabelWidth = 120;
			this.cboNVGiaoHang.aaMaxDropDownItems = 6;
			this.cboNVGiaoHang.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.cboNVGiaoHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cboNVGiaoHang.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cboNVGiaoHang.Label = "NV giao hàng";
			this.cboNVGiaoHang.Location = new System.Drawing.Point(2, 15);
			this.cboNVGiaoHang.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
			this.cboNVGiaoHang.Name = "cboNVGiaoHang";
			this.cboNVGiaoHang.Size = new System.Drawing.Size(743, 27);
			this.cboNVGiaoHang.TabIndex = 20;
			// 
			// grpRight
			// 
			this.grpRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.grpRight.Controls.Add(this.txtTienCK);
			this.grpRight.Controls.Add(this.txtCK);
			this.grpRight.Controls.Add(this.cboMaBG);
			this.grpRight.Controls.Add(this.txtID2);
			this.grpRight.Controls.Add(this.dtpNgayLap);
			this.grpRight.Controls.Add(this.cboThueSuat);
			this.grpRight.Controls.Add(this.txtTienThue);
			this.grpRight.Location = new System.Drawing.Point(831, 48);
			this.grpRight.Margin = new System.Windows.Forms.Padding(1);
			this.grpRight.Name = "grpRight";
			this.grpRight.Size = new System.Drawing.Size(403, 111);
			this.grpRight.TabIndex = 20;
			this.grpRight.TabStop = false;
			// 
			// cboHangMuc
			// 
			this.cboHangMuc.aaCodeWidth = 140;
			this.cboHangMuc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cboHangMuc.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cboHangMuc.Label = "Label1";
			this.cboHangMuc.Location = new System.Drawing.Point(428, 154);
			this.cboHangMuc.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
			this.cboHangMuc.Name = "cboHangMuc";
			this.cboHangMuc.aaLabelWidth = 0;
			this.cboHangMuc.Size = new System.Drawing.Size(395, 25);
			this.cboHangMuc.TabIndex = 1514;
			this.cboHangMuc.Visible = false;
			// 
			// grpExtra
			// 
			this.grpExtra.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.grpExtra.BackColor = System.Drawing.Color.White;
			this.grpExtra.Controls.Add(this.grpExtraKhachHang);
			this.grpExtra.Controls.Add(this.grpExtraHoaDon);
			this.grpExtra.Controls.Add(this.grpExtraThanhToan);
			this.grpExtra.Controls.Add(this.grpExtraGiaoHang);
			this.grpExtra.Controls.Add(this.txtID2Ref);
			this.grpExtra.Controls.Add(this.chkKhoaSo);
			this.grpExtra.Controls.Add(this.cboTrangThaiCT);
			this.grpExtra.Controls.Add(this.txtMaCNBP);
			this.grpExtra.Controls.Add(this.dtpNgayHT);
			this.grpExtra.Controls.Add(this.cboMaNVLap);
			this.grpExtra.Controls.Add(this.cboMaNVKD);
			this.grpExtra.Location = new System.Drawing.Point(2, 5);
			this.grpExtra.Name = "grpExtra";
			this.grpExtra.Size = new System.Drawing.Size(1222, 395);
			this.grpExtra.TabIndex = 2;
			this.grpExtra.TabStop = false;
			// 
			// grpExtraKhachHang
			// 
			this.grpExtraKhachHang.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.grpExtraKhachHang.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
			this.grpExtraKhachHang.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.FixedSingle;
			this.grpExtraKhachHang.Controls.Add(this.txtDiaChi);
			this.grpExtraKhachHang.Controls.Add(this.txtDienThoai);
			this.grpExtraKhachHang.Controls.Add(this.txtTenKH);
			this.grpExtraKhachHang.Controls.Add(this.txtNguoiLienHe);
			this.grpExtraKhachHang.DrawBottomLine = false;
			this.grpExtraKhachHang.DrawShadows = false;
			this.grpExtraKhachHang.Font = new System.Drawing.Font("Segoe UI Light", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.grpExtraKhachHang.FontSize = MetroFramework.MetroLabelSize.Medium;
			this.grpExtraKhachHang.FontWeight = MetroFramework.MetroLabelWeight.Light;
			this.grpExtraKhachHang.ForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
			this.grpExtraKhachHang.Location = new System.Drawing.Point(4, 13);
			this.grpExtraKhachHang.Margin = new System.Windows.Forms.Padding(0);
			this.grpExtraKhachHang.Name = "grpExtraKhachHang";
			this.grpExtraKhachHang.Padding = new System.Windows.Forms.Padding(0);
			this.grpExtraKhachHang.PaintDefault = false;
			this.grpExtraKhachHang.Size = new System.Drawing.Size(748, 92);
			this.grpExtraKhachHang.Style = MetroFramework.MetroColorStyle.Blue;
			this.grpExtraKhachHang.StyleManager = null;
			this.grpExtraKhachHang.TabIndex = 218;
			this.grpExtraKhachHang.TabStop = false;
			this.grpExtraKhachHang.Text = "Khách hàng";
			this.grpExtraKhachHang.Theme = MetroFramework.MetroThemeStyle.Light;
			this.grpExtraKhachHang.UseStyleColors = true;
			// 
			// txtDiaChi
			// 
			this.txtDiaChi.aaForeColor = System.Drawing.Color.Black;
			this.txtDiaChi.aaLabelWidth = 120;
			this.txtDiaChi.AllowEdit = true;
			this.txtDiaChi.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtDiaChi.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtDiaChi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtDiaChi.BackColor = System.Drawing.Color.White;
			this.txtDiaChi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtDiaChi.Label = "Địa chỉ";
			this.txtDiaChi.Location = new System.Drawing.Point(3, 65);
			this.txtDiaChi.Name = "txtDiaChi";
			this.txtDiaChi.AllowEdit = true;
			this.txtDiaChi.Size = new System.Drawing.Size(742, 24);
			this.txtDiaChi.TabIndex = 213;
			// 
			// txtNguoiLienHe
			// 
			this.txtNguoiLienHe.aaForeColor = System.Drawing.Color.Black;
			this.txtNguoiLienHe.aaLabelWidth = 120;
			this.txtNguoiLienHe.AllowEdit = true;
			this.txtNguoiLienHe.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtNguoiLienHe.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtNguoiLienHe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtNguoiLienHe.BackColor = System.Drawing.Color.White;
			this.txtNguoiLienHe.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtNguoiLienHe.Label = "Người liên hệ";
			this.txtNguoiLienHe.Location = new System.Drawing.Point(3, 15);
			this.txtNguoiLienHe.Name = "txtNguoiLienHe";
			this.txtNguoiLienHe.AllowEdit = true;
			this.txtNguoiLienHe.Size = new System.Drawing.Size(451, 25);
			this.txtNguoiLienHe.TabIndex = 212;
			// 
			// grpExtraHoaDon
			// 
			this.grpExtraHoaDon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.grpExtraHoaDon.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
			this.grpExtraHoaDon.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.FixedSingle;
			this.grpExtraHoaDon.Controls.Add(this.txtSoHoaDon);
			this.grpExtraHoaDon.Controls.Add(this.dtpNgayHoaDon);
			this.grpExtraHoaDon.Controls.Add(this.txtSoSeri);
			this.grpExtraHoaDon.DrawBottomLine = false;
			this.grpExtraHoaDon.DrawShadows = false;
			this.grpExtraHoaDon.Font = new System.Drawing.Font("Segoe UI Light", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.grpExtraHoaDon.FontSize = MetroFramework.MetroLabelSize.Medium;
			this.grpExtraHoaDon.FontWeight = MetroFramework.MetroLabelWeight.Light;
			this.grpExtraHoaDon.ForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
			this.grpExtraHoaDon.Location = new System.Drawing.Point(991, 112);
			this.grpExtraHoaDon.Name = "grpExtraHoaDon";
			this.grpExtraHoaDon.PaintDefault = false;
			this.grpExtraHoaDon.Size = new System.Drawing.Size(224, 95);
			this.grpExtraHoaDon.Style = MetroFramework.MetroColorStyle.Blue;
			this.grpExtraHoaDon.StyleManager = null;
			this.grpExtraHoaDon.TabIndex = 217;
			this.grpExtraHoaDon.TabStop = false;
			this.grpExtraHoaDon.Tag = "N";
			this.grpExtraHoaDon.Text = "Hóa đơn";
			this.grpExtraHoaDon.Theme = MetroFramework.MetroThemeStyle.Light;
			this.grpExtraHoaDon.UseStyleColors = true;
			// 
			// grpExtraThanhToan
			// 
			this.grpExtraThanhToan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.grpExtraThanhToan.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
			this.grpExtraThanhToan.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.FixedSingle;
			this.grpExtraThanhToan.Controls.Add(this.dtpNgayPhatHanh);
			this.grpExtraThanhToan.Controls.Add(this.dtpNgayTT);
			this.grpExtraThanhToan.Controls.Add(this.txtDebtLimitDay);
			this.grpExtraThanhToan.DrawBottomLine = false;
			this.grpExtraThanhToan.DrawShadows = false;
			this.grpExtraThanhToan.Font = new System.Drawing.Font("Segoe UI Light", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.grpExtraThanhToan.FontSize = MetroFramework.MetroLabelSize.Medium;
			this.grpExtraThanhToan.FontWeight = MetroFramework.MetroLabelWeight.Light;
			this.grpExtraThanhToan.ForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
			this.grpExtraThanhToan.Location = new System.Drawing.Point(757, 112);
			this.grpExtraThanhToan.Name = "grpExtraThanhToan";
			this.grpExtraThanhToan.PaintDefault = false;
			this.grpExtraThanhToan.Size = new System.Drawing.Size(230, 95);
			this.grpExtraThanhToan.Style = MetroFramework.MetroColorStyle.Blue;
			this.grpExtraThanhToan.StyleManager = null;
			this.grpExtraThanhToan.TabIndex = 216;
			this.grpExtraThanhToan.TabStop = false;
			this.grpExtraThanhToan.Tag = "N";
			this.grpExtraThanhToan.Text = "Thanh toán";
			this.grpExtraThanhToan.Theme = MetroFramework.MetroThemeStyle.Light;
			this.grpExtraThanhToan.UseStyleColors = true;
			// 
			// dtpNgayPhatHanh
			// 
			this.dtpNgayPhatHanh.aaLabelWidth = 120;
			this.dtpNgayPhatHanh.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.dtpNgayPhatHanh.BackColor = System.Drawing.Color.White;
			this.dtpNgayPhatHanh.Label = "Ngày phát hành";
			this.dtpNgayPhatHanh.Location = new System.Drawing.Point(6, 17);
			this.dtpNgayPhatHanh.Name = "dtpNgayPhatHanh";
			this.dtpNgayPhatHanh.AllowEdit = true;
			this.dtpNgayPhatHanh.Size = new System.Drawing.Size(221, 24);
			this.dtpNgayPhatHanh.TabIndex = 22;
			this.dtpNgayPhatHanh.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
			this.dtpNgayPhatHanh.ValueChanged += new System.EventHandler(this.dtpNgayPhatHanh_aaDateSelected);
			this.dtpNgayPhatHanh.Validated += new System.EventHandler(this.dtpNgayPhatHanh_Validated);
			// 
			// dtpNgayTT
			// 
			this.dtpNgayTT.aaLabelWidth = 120;
			this.dtpNgayTT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.dtpNgayTT.BackColor = System.Drawing.Color.White;
			this.dtpNgayTT.Label = "Ngày thanh toán";
			this.dtpNgayTT.Location = new System.Drawing.Point(6, 42);
			this.dtpNgayTT.Name = "dtpNgayTT";
			this.dtpNgayTT.AllowEdit = true;
			this.dtpNgayTT.Size = new System.Drawing.Size(221, 24);
			this.dtpNgayTT.TabIndex = 23;
			this.dtpNgayTT.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
			// 
			// txtDebtLimitDay
			// 
			this.txtDebtLimitDay.aaForeColor = System.Drawing.Color.Gray;
			this.txtDebtLimitDay.aaLabelWidth = 120;
			this.txtDebtLimitDay.AllowEdit = false;
			this.txtDebtLimitDay.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtDebtLimitDay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtDebtLimitDay.BackColor = System.Drawing.Color.White;
			this.txtDebtLimitDay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtDebtLimitDay.Label = "Hạn mức TT";
			this.txtDebtLimitDay.Location = new System.Drawing.Point(6, 66);
			this.txtDebtLimitDay.Name = "txtDebtLimitDay";
			this.txtDebtLimitDay.NumValue = ((double)(0));
			this.txtDebtLimitDay.AllowEdit = true;
			this.txtDebtLimitDay.Size = new System.Drawing.Size(221, 23);
			this.txtDebtLimitDay.TabIndex = 24;
			// 
			// grpExtraGiaoHang
			// 
			this.grpExtraGiaoHang.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right))));
			this.grpExtraGiaoHang.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
			this.grpExtraGiaoHang.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.FixedSingle;
			this.grpExtraGiaoHang.Controls.Add(this.dtpNgayGiaoHang);
			this.grpExtraGiaoHang.Controls.Add(this.cboNVGiaoHang);
			this.grpExtraGiaoHang.Controls.Add(this.txtChiPhi);
			this.grpExtraGiaoHang.DrawBottomLine = false;
			this.grpExtraGiaoHang.DrawShadows = false;
			this.grpExtraGiaoHang.Font = new System.Drawing.Font("Segoe UI Light", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.grpExtraGiaoHang.FontSize = MetroFramework.MetroLabelSize.Medium;
			this.grpExtraGiaoHang.FontWeight = MetroFramework.MetroLabelWeight.Light;
			this.grpExtraGiaoHang.ForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
			this.grpExtraGiaoHang.Location = new System.Drawing.Point(4, 112);
			this.grpExtraGiaoHang.Margin = new System.Windows.Forms.Padding(0);
			this.grpExtraGiaoHang.Name = "grpExtraGiaoHang";
			this.grpExtraGiaoHang.Padding = new System.Windows.Forms.Padding(0);
			this.grpExtraGiaoHang.PaintDefault = false;
			this.grpExtraGiaoHang.Size = new System.Drawing.Size(748, 96);
			this.grpExtraGiaoHang.Style = MetroFramework.MetroColorStyle.Blue;
			this.grpExtraGiaoHang.StyleManager = null;
			this.grpExtraGiaoHang.TabIndex = 215;
			this.grpExtraGiaoHang.TabStop = false;
			this.grpExtraGiaoHang.Text = "Giao hàng";
			this.grpExtraGiaoHang.Theme = MetroFramework.MetroThemeStyle.Light;
			this.grpExtraGiaoHang.UseStyleColors = true;
			// 
			// dtpNgayGiaoHang
			// 
			this.dtpNgayGiaoHang.aaLabelWidth = 120;
			this.dtpNgayGiaoHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.dtpNgayGiaoHang.BackColor = System.Drawing.Color.White;
			this.dtpNgayGiaoHang.Label = "Ngày giao hàng";
			this.dtpNgayGiaoHang.Location = new System.Drawing.Point(3, 41);
			this.dtpNgayGiaoHang.Name = "dtpNgayGiaoHang";
			this.dtpNgayGiaoHang.AllowEdit = true;
			this.dtpNgayGiaoHang.Size = new System.Drawing.Size(248, 25);
			this.dtpNgayGiaoHang.TabIndex = 24;
			this.dtpNgayGiaoHang.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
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
			this.txtID2Ref.Label = "Số REF";
			this.txtID2Ref.Location = new System.Drawing.Point(783, 83);
			this.txtID2Ref.Name = "txtID2Ref";
			this.txtID2Ref.AllowEdit = true;
			this.txtID2Ref.Size = new System.Drawing.Size(426, 25);
			this.txtID2Ref.TabIndex = 213;
			// 
			// chkKhoaSo
			// 
			this.chkKhoaSo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chkKhoaSo.AutoSize = true;
			this.chkKhoaSo.BackColor = System.Drawing.Color.Transparent;
			this.chkKhoaSo.Enabled = false;
			this.chkKhoaSo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkKhoaSo.Location = new System.Drawing.Point(1069, 36);
			this.chkKhoaSo.Margin = new System.Windows.Forms.Padding(4);
			this.chkKhoaSo.Name = "chkKhoaSo";
			this.chkKhoaSo.Size = new System.Drawing.Size(128, 20);
			this.chkKhoaSo.TabIndex = 210;
			this.chkKhoaSo.Text = "Khóa sổ chứng từ";
			this.chkKhoaSo.UseCustomBackColor = false;
			this.chkKhoaSo.UseCustomForeColor = false;
			this.chkKhoaSo.UseSelectable = false;
			this.chkKhoaSo.UseStyleColors = false;
			this.chkKhoaSo.UseVisualStyleBackColor = false;
			// 
			// cboTrangThaiCT
			// 
			this.cboTrangThaiCT.aaCodeWidth = 150;
			this.cboTrangThaiCT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cboTrangThaiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cboTrangThaiCT.BackColor = System.Drawing.Color.Transparent;
			this.cboTrangThaiCT.Enabled = false;
			this.cboTrangThaiCT.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cboTrangThaiCT.Label = "Trạng thái";
			this.cboTrangThaiCT.Location = new System.Drawing.Point(792, 34);
			this.cboTrangThaiCT.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
			this.cboTrangThaiCT.Name = "cboTrangThaiCT";
			this.cboTrangThaiCT.Size = new System.Drawing.Size(205, 25);
			this.cboTrangThaiCT.TabIndex = 206;
			this.cboTrangThaiCT.TabStop = false;
			this.cboTrangThaiCT.Tag = "N";
			// 
			// txtMaCNBP
			// 
			this.txtMaCNBP.aaForeColor = System.Drawing.Color.Gray;
			this.txtMaCNBP.aaLabelWidth = 60;
			this.txtMaCNBP.AllowEdit = false;
			this.txtMaCNBP.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtMaCNBP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtMaCNBP.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtMaCNBP.BackColor = System.Drawing.Color.Transparent;
			this.txtMaCNBP.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtMaCNBP.Label = "CNBP";
			this.txtMaCNBP.Location = new System.Drawing.Point(1007, 11);
			this.txtMaCNBP.Name = "txtMaCNBP";
			this.txtMaCNBP.Size = new System.Drawing.Size(203, 24);
			this.txtMaCNBP.TabIndex = 209;
			// 
			// txtTongTienPhaiTra
			// 
			this.txtTongTienPhaiTra.aaForeColor = System.Drawing.Color.Gray;
			this.txtTongTienPhaiTra.aaLabelWidth = 90;
			this.txtTongTienPhaiTra.AllowEdit = false;
			this.txtTongTienPhaiTra.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtTongTienPhaiTra.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.txtTongTienPhaiTra.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtTongTienPhaiTra.BackColor = System.Drawing.Color.Transparent;
			this.txtTongTienPhaiTra.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtTongTienPhaiTra.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
			this.txtTongTienPhaiTra.Label = "Tổng phải trả";
			this.txtTongTienPhaiTra.Location = new System.Drawing.Point(695, 6);
			this.txtTongTienPhaiTra.Name = "txtTongTienPhaiTra";
			this.txtTongTienPhaiTra.NumValue = ((double)(0));
			this.txtTongTienPhaiTra.Size = new System.Drawing.Size(205, 24);
			this.txtTongTienPhaiTra.TabIndex = 246;
			this.txtTongTienPhaiTra.Tag = "N";
			// 
			// txtTongTien
			// 
			this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
			this.txtTongTien.aaLabelWidth = 87;
			this.txtTongTien.AllowEdit = false;
			this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
			this.txtTongTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtTongTien.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
			this.txtTongTien.Label = "Tiền hóa đơn";
			this.txtTongTien.Location = new System.Drawing.Point(466, 6);
			this.txtTongTien.Name = "txtTongTien";
			this.txtTongTien.NumValue = ((double)(0));
			this.txtTongTien.Size = new System.Drawing.Size(200, 24);
			this.txtTongTien.TabIndex = 244;
			// 
			// txtTienKhachDua
			// 
			this.txtTienKhachDua.aaForeColor = System.Drawing.Color.Black;
			this.txtTienKhachDua.aaLabelWidth = 55;
			this.txtTienKhachDua.AllowEdit = true;
			this.txtTienKhachDua.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtTienKhachDua.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.txtTienKhachDua.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtTienKhachDua.BackColor = System.Drawing.Color.Transparent;
			this.txtTienKhachDua.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtTienKhachDua.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
			this.txtTienKhachDua.Label = "Đặt cọc";
			this.txtTienKhachDua.Location = new System.Drawing.Point(929, 6);
			this.txtTienKhachDua.Name = "txtTienKhachDua";
			this.txtTienKhachDua.NumValue = ((double)(0));
			this.txtTienKhachDua.Size = new System.Drawing.Size(171, 24);
			this.txtTienKhachDua.TabIndex = 242;
			this.txtTienKhachDua.Visible = false;
			// 
			// txtTienHang
			// 
			this.txtTienHang.aaForeColor = System.Drawing.Color.Gray;
			this.txtTienHang.aaLabelWidth = 70;
			this.txtTienHang.AllowEdit = false;
			this.txtTienHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.txtTienHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtTienHang.BackColor = System.Drawing.Color.Transparent;
			this.txtTienHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtTienHang.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
			this.txtTienHang.Label = "Tiền hàng";
			this.txtTienHang.Location = new System.Drawing.Point(258, 5);
			this.txtTienHang.Name = "txtTienHang";
			this.txtTienHang.NumValue = ((double)(0));
			this.txtTienHang.Size = new System.Drawing.Size(179, 24);
			this.txtTienHang.TabIndex = 243;
			// 
			// txtNoCu
			// 
			this.txtNoCu.aaForeColor = System.Drawing.Color.Gray;
			this.txtNoCu.aaLabelWidth = 50;
			this.txtNoCu.AllowEdit = false;
			this.txtNoCu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtNoCu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.txtNoCu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtNoCu.BackColor = System.Drawing.Color.Transparent;
			this.txtNoCu.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtNoCu.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
			this.txtNoCu.Label = "Nợ cũ";
			this.txtNoCu.Location = new System.Drawing.Point(66, 5);
			this.txtNoCu.Name = "txtNoCu";
			this.txtNoCu.NumValue = ((double)(0));
			this.txtNoCu.Size = new System.Drawing.Size(163, 24);
			this.txtNoCu.TabIndex = 245;
			this.txtNoCu.Tag = "S";

			// 
			// txtID1Ref
			// 
			this.txtID1Ref.aaForeColor = System.Drawing.Color.Gray;
			this.txtID1Ref.AllowEdit = false;
			this.txtID1Ref.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtID1Ref.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtID1Ref.BackColor = System.Drawing.Color.Transparent;
			this.txtID1Ref.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtID1Ref.Label = "Mã REF";
			this.txtID1Ref.Location = new System.Drawing.Point(658, 125);
			this.txtID1Ref.Name = "txtID1Ref";
			this.txtID1Ref.Size = new System.Drawing.Size(376, 24);
			this.txtID1Ref.TabIndex = 214;
			this.txtID1Ref.Visible = false;

			#region ctmGridAction

			// 
			// ctmExport
			// 
			this.ctmGridAction.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsCtmGridAddRow});
			this.ctmGridAction.Name = "ctmExport";
			this.ctmGridAction.Size = new System.Drawing.Size(153, 42);
			// 
			// tlsCtmGridAddRow
			// 
			this.tlsCtmGridAddRow.IconChar = FontAwesome.Sharp.IconChar.Plus;
			this.tlsCtmGridAddRow.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
			this.tlsCtmGridAddRow.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tlsCtmGridAddRow.Name = "tlsCtmGridAddRow";
			this.tlsCtmGridAddRow.Size = new System.Drawing.Size(152, 38);
			this.tlsCtmGridAddRow.Text = "Thêm dòng";
			this.tlsCtmGridAddRow.Click += new System.EventHandler(this.TlsCtmGridAddRow_Click);
			#endregion Grid Action

			// 
			// S08F_PhieuQuyetToanLe
			// 
			this.ClientSize = new System.Drawing.Size(1240, 672);
			this.Controls.Add(this.grpLeft);
			this.Controls.Add(this.grpRight);
			this.Controls.Add(this.txtID1Ref);
			this.Name = "S08F_PhieuQuyetToanLe";
			this.Text = "PHIẾU QUYẾT TOÁN LẺ";

			this.Controls.SetChildIndex(this.txtID1Ref, 0);
			this.Controls.SetChildIndex(this.grpRight, 0);
			this.Controls.SetChildIndex(this.grpLeft, 0);
			this.Controls.SetChildIndex(this.pnlBottom, 0);
			this.Controls.SetChildIndex(this.tabFormInfo, 0);
			this.pnlBottom.ResumeLayout(false);
			this.tabFormInfo.ResumeLayout(false);
			this.tabPageInfo.ResumeLayout(false);
			this.tabPageMore.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
			this.ctmMenuBottom.ResumeLayout(false);
			this.grpLeft.ResumeLayout(false);
			this.grpRight.ResumeLayout(false);
			this.grpExtra.ResumeLayout(false);
			this.grpExtra.PerformLayout();
			this.grpExtraKhachHang.ResumeLayout(false);
			this.grpExtraHoaDon.ResumeLayout(false);
			this.grpExtraThanhToan.ResumeLayout(false);
			this.grpExtraGiaoHang.ResumeLayout(false);
			this.ctmGridAction.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
