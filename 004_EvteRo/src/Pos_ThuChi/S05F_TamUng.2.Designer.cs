using System;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using static PrineVo.Views;

namespace EvteRo.Pos_ThuChi;

partial class S05F_TamUng : SydaraFormEdit{
	/// <summary> 
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components = null;

	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing){
		if (disposing && (components != null)){
			components.Dispose();
		}
		base.Dispose(disposing);
	}


	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent(){
		this.components = new System.ComponentModel.Container();
		this.txtID2 = new PrineVo.SydaraTextBox();
		this.dtpNgayHT = new PrineVo.DateEditor();
		this.dtpNgayLap = new PrineVo.DateEditor();
		this.chkKhoaSo = new PrineVo.AdaCheckBox();
		this.cboMaNVLap = new PrineVo.SydaraComboBox();
		this.groupBox1 = new System.Windows.Forms.GroupBox();
		this.txtMaXe = new PrineVo.SydaraTextBox();
		this.txtID2Reft = new PrineVo.SydaraTextBox();
		this.txtID1Ref = new PrineVo.SydaraTextBox();
		this.grbLeft = new System.Windows.Forms.GroupBox();
		this.txtTienNganQuy = new PrineVo.SydaraNumber();
		this.txtTongTien = new PrineVo.SydaraNumber();
		this.cboHinhThuc = new PrineVo.SydaraComboBox();
		this.cboMaNV = new PrineVo.SydaraComboBox();
		this.cboMaKH = new PrineVo.SydaraComboBox();
		this.txtLyDo = new PrineVo.SydaraTextBox();
		this.groupBox1.SuspendLayout();
		this.grbLeft.SuspendLayout();
		this.SuspendLayout();
		// 
		// btnESC
		// 
		this.btnESC.Location = new System.Drawing.Point(1008, 6);
		// 
		// btnF4
		// 
		this.btnF4.Location = new System.Drawing.Point(912, 6);
		// 
		// btnF5
		// 
		this.btnF5.Location = new System.Drawing.Point(816, 6);
		// 
		// btnF2
		// 
		this.btnF2.Location = new System.Drawing.Point(720, 6);
		// 
		// btnF3
		// 
		this.btnF3.Location = new System.Drawing.Point(613, 6);
		// 
		// btnRefresh
		// 
		this.btnRefresh.Location = new System.Drawing.Point(494, 6);
		this.btnRefresh.Visible = false;
		// 
		// lblLineHeader
		// 
		this.lblLineHeader.Size = new System.Drawing.Size(1086, 1);
		// 
		// txtID2
		// 
		this.txtID2.aaAllowNull = false;
		this.txtID2.aaForeColor = System.Drawing.SystemColors.WindowText;
		this.txtID2.aaLabelWidth = 120;
		this.txtID2.AllowEdit = true;
		this.txtID2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
		this.txtID2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right)));
		this.txtID2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.txtID2.BackColor = System.Drawing.Color.White;
		this.txtID2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.txtID2.Label = "Số chứng từ";
		this.txtID2.Location = new System.Drawing.Point(6, 15);
		this.txtID2.Name = "txtID2";
		this.txtID2.AllowEdit = true;
		this.txtID2.Size = new System.Drawing.Size(418, 25);
		this.txtID2.TabIndex = 0;
		// 
		// dtpNgayHT
		// 
		this.dtpNgayHT.aaLabelWidth = 120;
		this.dtpNgayHT.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right)));
		this.dtpNgayHT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.dtpNgayHT.BackColor = System.Drawing.Color.White;
		this.dtpNgayHT.AllowEdit = true;
		this.dtpNgayHT.Label = "Ngày HT";
		this.dtpNgayHT.Location = new System.Drawing.Point(6, 108);
		this.dtpNgayHT.Name = "dtpNgayHT";
		this.dtpNgayHT.AllowEdit = true;
		this.dtpNgayHT.Size = new System.Drawing.Size(418, 24);
		this.dtpNgayHT.TabIndex = 2;
		this.dtpNgayHT.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
		// 
		// dtpNgayLap
		// 
		this.dtpNgayLap.aaLabelWidth = 120;
		this.dtpNgayLap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right)));
		this.dtpNgayLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.dtpNgayLap.BackColor = System.Drawing.Color.White;
		this.dtpNgayLap.Label = "Ngày lập";
		this.dtpNgayLap.Location = new System.Drawing.Point(6, 46);
		this.dtpNgayLap.Name = "dtpNgayLap";
		this.dtpNgayLap.AllowEdit = true;
		this.dtpNgayLap.Size = new System.Drawing.Size(418, 24);
		this.dtpNgayLap.TabIndex = 1;
		this.dtpNgayLap.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
		// 
		// chkKhoaSo
		// 
		this.chkKhoaSo.aaLabel = "Khóa sổ chứng từ";
		this.chkKhoaSo.AutoSize = true;
		this.chkKhoaSo.BackColor = System.Drawing.Color.White;
		this.chkKhoaSo.Enabled = false;
		this.chkKhoaSo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.chkKhoaSo.Label = "Khóa sổ chứng từ";
		this.chkKhoaSo.Location = new System.Drawing.Point(262, 241);
		this.chkKhoaSo.Margin = new System.Windows.Forms.Padding(4);
		this.chkKhoaSo.Name = "chkKhoaSo";
		this.chkKhoaSo.Size = new System.Drawing.Size(161, 24);
		this.chkKhoaSo.TabIndex = 163;
		this.chkKhoaSo.Text = "Khóa sổ chứng từ";
		this.chkKhoaSo.UseCustomBackColor = false;
		this.chkKhoaSo.UseCustomForeColor = false;
		this.chkKhoaSo.UseSelectable = false;
		this.chkKhoaSo.UseStyleColors = false;
		this.chkKhoaSo.UseVisualStyleBackColor = false;
		// 
		// cboMaNVLap
		// 
		this.cboMaNVLap.aaCodeWidth = 120;
		this.cboMaNVLap.aaLabel = "NV lập phiếu";
		this.cboMaNVLap.aaLabelWidth = 120;
		this.cboMaNVLap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right)));
		this.cboMaNVLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.cboMaNVLap.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
		this.cboMaNVLap.Label = "NV lập phiếu";
		this.cboMaNVLap.Location = new System.Drawing.Point(6, 78);
		this.cboMaNVLap.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
		this.cboMaNVLap.Name = "cboMaNVLap";
		this.cboMaNVLap.Size = new System.Drawing.Size(418, 25);
		this.cboMaNVLap.TabIndex = 3;
		// 
		// groupBox1
		// 
		this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.groupBox1.Controls.Add(this.txtMaXe);
		this.groupBox1.Controls.Add(this.txtID2Reft);
		this.groupBox1.Controls.Add(this.txtID1Ref);
		this.groupBox1.Controls.Add(this.txtID2);
		this.groupBox1.Controls.Add(this.dtpNgayLap);
		this.groupBox1.Controls.Add(this.cboMaNVLap);
		this.groupBox1.Controls.Add(this.dtpNgayHT);
		this.groupBox1.Controls.Add(this.chkKhoaSo);
		this.groupBox1.Location = new System.Drawing.Point(631, 53);
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.Size = new System.Drawing.Size(430, 322);
		this.groupBox1.TabIndex = 1509;
		this.groupBox1.TabStop = false;
		// 
		// txtMaXe
		// 
		this.txtMaXe.aaAllowNull = false;
		this.txtMaXe.aaForeColor = System.Drawing.SystemColors.WindowText;
		this.txtMaXe.aaLabelWidth = 120;
		this.txtMaXe.AllowEdit = false;
		this.txtMaXe.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
		this.txtMaXe.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right)));
		this.txtMaXe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.txtMaXe.BackColor = System.Drawing.Color.White;
		this.txtMaXe.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.txtMaXe.Label = "Mã xe";
		this.txtMaXe.Location = new System.Drawing.Point(6, 205);
		this.txtMaXe.Name = "txtMaXe";
		this.txtMaXe.AllowEdit = false;
		this.txtMaXe.Size = new System.Drawing.Size(418, 25);
		this.txtMaXe.TabIndex = 0;
		// 
		// txtID2Reft
		// 
		this.txtID2Reft.aaAllowNull = false;
		this.txtID2Reft.aaForeColor = System.Drawing.SystemColors.WindowText;
		this.txtID2Reft.aaLabelWidth = 120;
		this.txtID2Reft.AllowEdit = false;
		this.txtID2Reft.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
		this.txtID2Reft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right)));
		this.txtID2Reft.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.txtID2Reft.BackColor = System.Drawing.Color.White;
		this.txtID2Reft.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.txtID2Reft.Label = "ID2Reft";
		this.txtID2Reft.Location = new System.Drawing.Point(6, 174);
		this.txtID2Reft.Name = "txtID2Reft";
		this.txtID2Reft.AllowEdit = false;
		this.txtID2Reft.Size = new System.Drawing.Size(418, 25);
		this.txtID2Reft.TabIndex = 0;
		// 
		// txtID1Ref
		// 
		this.txtID1Ref.aaAllowNull = false;
		this.txtID1Ref.aaForeColor = System.Drawing.SystemColors.WindowText;
		this.txtID1Ref.aaLabelWidth = 120;
		this.txtID1Ref.AllowEdit = false;
		this.txtID1Ref.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
		this.txtID1Ref.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right)));
		this.txtID1Ref.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.txtID1Ref.BackColor = System.Drawing.Color.White;
		this.txtID1Ref.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.txtID1Ref.Label = "ID1Reft";
		this.txtID1Ref.Location = new System.Drawing.Point(6, 143);
		this.txtID1Ref.Name = "txtID1Ref";
		this.txtID1Ref.AllowEdit = false;
		this.txtID1Ref.Size = new System.Drawing.Size(418, 25);
		this.txtID1Ref.TabIndex = 0;
		// 
		// grbLeft
		// 
		this.grbLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right)));
		this.grbLeft.Controls.Add(this.txtTienNganQuy);
		this.grbLeft.Controls.Add(this.txtTongTien);
		this.grbLeft.Controls.Add(this.txtLyDo);
		this.grbLeft.Controls.Add(this.cboHinhThuc);
		this.grbLeft.Controls.Add(this.cboMaNV);
		this.grbLeft.Controls.Add(this.cboMaKH);
		this.grbLeft.Location = new System.Drawing.Point(3, 53);
		this.grbLeft.Name = "grbLeft";
		this.grbLeft.Size = new System.Drawing.Size(622, 322);
		this.grbLeft.TabIndex = 1510;
		this.grbLeft.TabStop = false;
		// 
		// txtTienNganQuy
		// 
		this.txtTienNganQuy.aaForeColor = System.Drawing.Color.Black;
		this.txtTienNganQuy.aaLabelWidth = 150;
		this.txtTienNganQuy.AllowEdit = false;
		this.txtTienNganQuy.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		this.txtTienNganQuy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right)));
		this.txtTienNganQuy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.txtTienNganQuy.BackColor = System.Drawing.Color.Transparent;
		this.txtTienNganQuy.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.txtTienNganQuy.FormatType = PrineVo.AdaTxtFormat.SoThapPhan;
		this.txtTienNganQuy.Label = "Tiền quỹ hiện tại";
		this.txtTienNganQuy.Location = new System.Drawing.Point(10, 151);
		this.txtTienNganQuy.Name = "txtTienNganQuy";
		this.txtTienNganQuy.AllowEdit = false;
		this.txtTienNganQuy.Size = new System.Drawing.Size(600, 26);
		this.txtTienNganQuy.TabIndex = 272;
		// 
		// txtTongTien
		// 
		this.txtTongTien.aaForeColor = System.Drawing.Color.Black;
		this.txtTongTien.aaLabelWidth = 150;
		this.txtTongTien.AllowEdit = true;
		this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right)));
		this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
		this.txtTongTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.txtTongTien.FormatType = PrineVo.AdaTxtFormat.SoThapPhan;
		this.txtTongTien.Label = "Tiền chi";
		this.txtTongTien.Location = new System.Drawing.Point(10, 74);
		this.txtTongTien.Name = "txtTongTien";
		this.txtTongTien.AllowEdit = false;
		this.txtTongTien.Size = new System.Drawing.Size(600, 26);
		this.txtTongTien.TabIndex = 3;
		// 
		// cboHinhThuc
		// 
		this.cboHinhThuc.aaCodeWidth = 125;
		this.cboHinhThuc.aaLabel = "Hình thức";
		this.cboHinhThuc.aaLabelWidth = 150;
		this.cboHinhThuc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right)));
		this.cboHinhThuc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.cboHinhThuc.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
		this.cboHinhThuc.Label = "Hình thức";
		this.cboHinhThuc.Location = new System.Drawing.Point(10, 118);
		this.cboHinhThuc.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
		this.cboHinhThuc.Name = "cboHinhThuc";
		this.cboHinhThuc.Size = new System.Drawing.Size(600, 25);
		this.cboHinhThuc.TabIndex = 4;
		this.cboHinhThuc.aaItemChanged += new System.EventHandler(this.cboHinhThuc_aaItemChanged);
		// 
		// cboMaNV
		// 
		this.cboMaNV.aaCodeWidth = 125;
		this.cboMaNV.aaLabel = "NV chi tiền";
		this.cboMaNV.aaLabelWidth = 150;
		this.cboMaNV.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right)));
		this.cboMaNV.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.cboMaNV.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
		this.cboMaNV.Label = "NV chi tiền";
		this.cboMaNV.Location = new System.Drawing.Point(8, 190);
		this.cboMaNV.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
		this.cboMaNV.Name = "cboMaNV";
		this.cboMaNV.Size = new System.Drawing.Size(602, 25);
		this.cboMaNV.TabIndex = 5;
		// 
		// cboMaKH
		// 
		this.cboMaKH.aaCodeWidth = 125;
		this.cboMaKH.aaLabel = "Nhân viên";
		this.cboMaKH.aaLabelWidth = 150;
		this.cboMaKH.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right)));
		this.cboMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.cboMaKH.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
		this.cboMaKH.Label = "Nhân viên";
		this.cboMaKH.Location = new System.Drawing.Point(9, 12);
		this.cboMaKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
		this.cboMaKH.Name = "cboMaKH";
		this.cboMaKH.Size = new System.Drawing.Size(601, 25);
		this.cboMaKH.TabIndex = 1;
		// 
		// txtLyDo
		// 
		this.txtLyDo.aaAllowNull = false;
		this.txtLyDo.aaForeColor = System.Drawing.SystemColors.WindowText;
		this.txtLyDo.aaLabelWidth = 150;
		this.txtLyDo.AllowEdit = true;
		this.txtLyDo.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
		this.txtLyDo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right)));
		this.txtLyDo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.txtLyDo.BackColor = System.Drawing.Color.White;
		this.txtLyDo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.txtLyDo.Label = "Lý do";
		this.txtLyDo.Location = new System.Drawing.Point(9, 46);
		this.txtLyDo.Name = "txtLyDo";
		this.txtLyDo.AllowEdit = true;
		this.txtLyDo.Size = new System.Drawing.Size(601, 25);
		this.txtLyDo.TabIndex = 0;
		// 
		// S05F_TamUng
		// 
		this.ClientSize = new System.Drawing.Size(1083, 391);
		this.Controls.Add(this.grbLeft);
		this.Controls.Add(this.groupBox1);
		this.MaximizeBox = false;
		this.Name = "S05F_TamUng";
		this.Text = "CHI TẠM ỨNG";
		this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.S05F_PhieuThuTien_FormClosing);
		this.Controls.SetChildIndex(this.btnF4, 0);
		this.Controls.SetChildIndex(this.btnESC, 0);
		this.Controls.SetChildIndex(this.btnF3, 0);
		this.Controls.SetChildIndex(this.btnF2, 0);
		this.Controls.SetChildIndex(this.btnF5, 0);
		this.Controls.SetChildIndex(this.btnRefresh, 0);
		this.Controls.SetChildIndex(this.lblLineHeader, 0);
		this.Controls.SetChildIndex(this.groupBox1, 0);
		this.Controls.SetChildIndex(this.grbLeft, 0);
		this.groupBox1.ResumeLayout(false);
		this.groupBox1.PerformLayout();
		this.grbLeft.ResumeLayout(false);
		this.ResumeLayout(false);
	}

	private SydaraTextBox txtID2;
	private DateEditor dtpNgayHT;
	private DateEditor dtpNgayLap;
	private AdaCheckBox chkKhoaSo;
	private SydaraComboBox cboMaNVLap;
	private GroupBox groupBox1;
	private GroupBox grbLeft;
	private SydaraComboBox cboMaNV;
	private SydaraComboBox cboMaKH;
	private SydaraComboBox cboHinhThuc;
	private SydaraNumber txtTongTien;
	private SydaraTextBox txtID1Ref;
	private SydaraTextBox txtID2Reft;
	private SydaraTextBox txtMaXe;
	private SydaraNumber txtTienNganQuy;
	private SydaraTextBox txtLyDo;
}
