using System;
using System.Data.SqlClient;
using System.Drawing;

using C1.Win.C1FlexGrid;

using TalriRo;
using WelteRex;
using PrineVo;

namespace EvteRo.Pos_GiaCong
{
    partial class S08F_PhieuNhapKhau
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private PrineVo.SydaraTextBox txtID1;                                    // Mã phiếu (ẩn)
        private PrineVo.SydaraNumber txtTongTien;                                // Tổng tiền
        private PrineVo.SydaraTextBox txtID2;                                    // Mã phiếu
        private PrineVo.SydaraTextBox txtGhiChu;
        private PrineVo.SydaraComboBox cboMaKH;
        private DateEditor dtpNgayHT;                                                   // Ngày hiệu lực
        private System.Windows.Forms.GroupBox grpLeft;
        private System.Windows.Forms.GroupBox grpRight;
        private PrineVo.SydaraComboBox cboMaNV;                                  // Người thu mua
        private DateEditor dtpNgayLap;                                                  // Ngày lập
        private PrineVo.SydaraNumber txtTongSL;                                  // Tổng số lượng
        private PrineVo.AdaCheckBox chkKhoaSo;                                    // Khóa sổ
        private PrineVo.SydaraComboBox cboKhoNhap;                               // Kho nhập
        private System.Windows.Forms.ComboBox cboCongThuc;                              // Công thức
        private PrineVo.SydaraTextBox txtLoaiCT;                                 // Loại chứng từ
        public PrineVo.SydaraTextBox txtMaCNBP;                                  // CNBP
        public PrineVo.SydaraComboBox cboTrangThaiCT;                            // Trạng thái
        public PrineVo.SydaraComboBox cboMaNVLap;                                // NVLP
        private PrineVo.Controls.Attachment.AttachmentUploader atuAttachment;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtID1 = new PrineVo.SydaraTextBox();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtID2 = new PrineVo.SydaraTextBox();
            this.txtGhiChu = new PrineVo.SydaraTextBox();
            this.cboMaKH = new PrineVo.SydaraComboBox();
            this.dtpNgayHT = new PrineVo.DateEditor();
            this.cboMaNV = new PrineVo.SydaraComboBox();
            this.dtpNgayLap = new PrineVo.DateEditor();
            this.cboKhoNhap = new PrineVo.SydaraComboBox();
            this.chkKhoaSo = new PrineVo.AdaCheckBox();
            this.txtTongSL = new PrineVo.SydaraNumber();
            this.cboCongThuc = new System.Windows.Forms.ComboBox();
            this.txtLoaiCT = new PrineVo.SydaraTextBox();
            this.grpLeft = new System.Windows.Forms.GroupBox();
            this.grpRight = new System.Windows.Forms.GroupBox();
            this.txtMaCNBP = new PrineVo.SydaraTextBox();
            this.cboTrangThaiCT = new PrineVo.SydaraComboBox();
            this.cboMaNVLap = new PrineVo.SydaraComboBox();
            this.atuAttachment = new PrineVo.Controls.Attachment.AttachmentUploader();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.grpLeft.SuspendLayout();
            this.grpRight.SuspendLayout();
            this.SuspendLayout();
            //
            // pnlBottom
            //
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Controls.Add(this.txtTongSL);
            this.pnlBottom.Location = new System.Drawing.Point(2, 644);
            //
            // tabFormInfo
            //
            this.tabFormInfo.Location = new System.Drawing.Point(2, 168);
            this.tabFormInfo.Size = new System.Drawing.Size(1236, 473);
            //
            // tabPageInfo
            //
            this.tabPageInfo.Location = new System.Drawing.Point(4, 38);
            this.tabPageInfo.Size = new System.Drawing.Size(1228, 431);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            //
            // tabPageMore
            //
            this.tabPageMore.Controls.Add(this.atuAttachment);
            this.tabPageMore.Controls.Add(this.dtpNgayHT);
            this.tabPageMore.Controls.Add(this.cboMaNVLap);
            this.tabPageMore.Controls.Add(this.txtMaCNBP);
            this.tabPageMore.Controls.Add(this.cboTrangThaiCT);
            this.tabPageMore.Controls.Add(this.chkKhoaSo);
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1228, 451);
            //
            // g
            //
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.SelectionMode = SelectionModeEnum.CellRange;
            this.g.Size = new System.Drawing.Size(1233, 434);
            this.g.AfterEdit += new RowColEventHandler(this.g_AfterEdit);
            this.g.ValidateEdit += new ValidateEditEventHandler(this.g_ValidateEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            //
            // txtID1
            //
            this.txtID1.aaForeColor = System.Drawing.Color.Black;
            this.txtID1.aaLabelWidth = 90;
            this.txtID1.AllowEdit = true;
            this.txtID1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID1.BackColor = System.Drawing.Color.White;
            this.txtID1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID1.Label = "Mã phiếu(ẩn)";
            this.txtID1.Location = new System.Drawing.Point(449, 83);
            this.txtID1.Name = "txtID1";
            this.txtID1.AllowEdit = true;
            this.txtID1.Size = new System.Drawing.Size(313, 24);
            this.txtID1.TabIndex = 16;
            this.txtID1.Visible = false;
            //
            // txtTongTien
            //
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 70;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.Label = "Tiền hàng";
            this.txtTongTien.Location = new System.Drawing.Point(978, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.NumValue = 0D;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Size = new System.Drawing.Size(250, 24);
            this.txtTongTien.TabIndex = 8;
            //
            // txtID2
            //
            this.txtID2.aaForeColor = System.Drawing.Color.Black;
            this.txtID2.aaLabelWidth = 120;
            this.txtID2.AllowEdit = true;
            this.txtID2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2.Anchor = ((System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.txtID2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2.BackColor = System.Drawing.Color.White;
            this.txtID2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID2.Label = "Mã phiếu";
            this.txtID2.Location = new System.Drawing.Point(12, 13);
            this.txtID2.Name = "txtID2";
            this.txtID2.AllowEdit = true;
            this.txtID2.Size = new System.Drawing.Size(432, 24);
            this.txtID2.TabIndex = 0;
            //
            // txtGhiChu
            //
            this.txtGhiChu.aaForeColor = System.Drawing.Color.Black;
            this.txtGhiChu.aaLabelWidth = 120;
            this.txtGhiChu.aaMultiline = true;
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.White;
            this.txtGhiChu.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGhiChu.Label = "Diễn giải";
            this.txtGhiChu.Location = new System.Drawing.Point(9, 65);
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.Size = new System.Drawing.Size(759, 47);
            this.txtGhiChu.TabIndex = 1;
            this.txtGhiChu.aaKeyDown += new aaKeyDownHandler(this.txtGhiChu_aaKeyDown);
            //
            // cboMaKH
            //
            this.cboMaKH.aaCodeWidth = 150;
            this.cboMaKH.aaLabelWidth = 120;
            this.cboMaKH.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKH.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKH.Label = "Đối tác";
            this.cboMaKH.Location = new System.Drawing.Point(8, 13);
            this.cboMaKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKH.Name = "cboMaKH";
            this.cboMaKH.Size = new System.Drawing.Size(760, 25);
            this.cboMaKH.TabIndex = 3;
            //
            // dtpNgayHT
            //
            this.dtpNgayHT.aaLabelWidth = 60;
            this.dtpNgayHT.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayHT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHT.BackColor = System.Drawing.Color.White;
            this.dtpNgayHT.Label = "Ngày HT";
            this.dtpNgayHT.Location = new System.Drawing.Point(1059, 40);
            this.dtpNgayHT.Name = "dtpNgayHT";
            this.dtpNgayHT.AllowEdit = true;
            this.dtpNgayHT.Size = new System.Drawing.Size(165, 24);
            this.dtpNgayHT.TabIndex = 2;
            this.dtpNgayHT.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            //
            // cboMaNV
            //
            this.cboMaNV.aaCodeWidth = 100;
            this.cboMaNV.aaLabelWidth = 120;
            this.cboMaNV.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaNV.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNV.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaNV.Label = "Nhân viên";
            this.cboMaNV.Location = new System.Drawing.Point(11, 65);
            this.cboMaNV.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNV.Name = "cboMaNV";
            this.cboMaNV.Size = new System.Drawing.Size(433, 25);
            this.cboMaNV.TabIndex = 0;
            //
            // dtpNgayLap
            //
            this.dtpNgayLap.aaLabelWidth = 120;
            this.dtpNgayLap.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayLap.BackColor = System.Drawing.Color.White;
            this.dtpNgayLap.Label = "Ngày lập";
            this.dtpNgayLap.Location = new System.Drawing.Point(12, 39);
            this.dtpNgayLap.Name = "dtpNgayLap";
            this.dtpNgayLap.AllowEdit = true;
            this.dtpNgayLap.Size = new System.Drawing.Size(432, 24);
            this.dtpNgayLap.TabIndex = 1;
            this.dtpNgayLap.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            //
            // cboKhoNhap
            //
            this.cboKhoNhap.aaCodeWidth = 150;
            this.cboKhoNhap.aaLabelWidth = 120;
            this.cboKhoNhap.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cboKhoNhap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboKhoNhap.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboKhoNhap.Label = "Kho hàng";
            this.cboKhoNhap.Location = new System.Drawing.Point(8, 39);
            this.cboKhoNhap.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboKhoNhap.Name = "cboKhoNhap";
            this.cboKhoNhap.Size = new System.Drawing.Size(760, 25);
            this.cboKhoNhap.TabIndex = 0;
            this.cboKhoNhap.aaItemChanged += new System.EventHandler(this.cboKhoNhap_aaItemChanged);
            //
            // chkKhoaSo
            //
            this.chkKhoaSo.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkKhoaSo.AutoSize = true;
            this.chkKhoaSo.BackColor = System.Drawing.Color.Transparent;
            this.chkKhoaSo.Enabled = false;
            this.chkKhoaSo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkKhoaSo.Location = new System.Drawing.Point(1064, 13);
            this.chkKhoaSo.Margin = new System.Windows.Forms.Padding(4);
            this.chkKhoaSo.Name = "chkKhoaSo";
            this.chkKhoaSo.Size = new System.Drawing.Size(128, 20);
            this.chkKhoaSo.TabIndex = 157;
            this.chkKhoaSo.Text = "Khóa sổ chứng từ";
            this.chkKhoaSo.UseCustomBackColor = false;
            this.chkKhoaSo.UseCustomForeColor = false;
            this.chkKhoaSo.UseSelectable = false;
            this.chkKhoaSo.UseStyleColors = false;
            this.chkKhoaSo.UseVisualStyleBackColor = false;
            //
            // txtTongSL
            //
            this.txtTongSL.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongSL.AllowEdit = false;
            this.txtTongSL.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongSL.Anchor = ((System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.txtTongSL.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongSL.BackColor = System.Drawing.Color.Transparent;
            this.txtTongSL.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongSL.Label = "Tổng số lượng";
            this.txtTongSL.Location = new System.Drawing.Point(740, 5);
            this.txtTongSL.Name = "txtTongSL";
            this.txtTongSL.NumValue = 0D;
            this.txtTongSL.AllowEdit = true;
            this.txtTongSL.Size = new System.Drawing.Size(223, 24);
            this.txtTongSL.TabIndex = 35;
            //
            // cboCongThuc
            //
            this.cboCongThuc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCongThuc.FormattingEnabled = true;
            this.cboCongThuc.Location = new System.Drawing.Point(206, 214);
            this.cboCongThuc.Name = "cboCongThuc";
            this.cboCongThuc.Size = new System.Drawing.Size(103, 21);
            this.cboCongThuc.TabIndex = 176;
            this.cboCongThuc.Tag = "N";
            this.cboCongThuc.Visible = false;
            this.cboCongThuc.SelectedIndexChanged += new System.EventHandler(this.cboCongThuc_SelectedIndexChanged);
            //
            // txtLoaiCT
            //
            this.txtLoaiCT.aaForeColor = System.Drawing.Color.Black;
            this.txtLoaiCT.aaLabelWidth = 70;
            this.txtLoaiCT.AllowEdit = true;
            this.txtLoaiCT.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtLoaiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtLoaiCT.BackColor = System.Drawing.Color.White;
            this.txtLoaiCT.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLoaiCT.Label = "Loại CT";
            this.txtLoaiCT.Location = new System.Drawing.Point(823, 274);
            this.txtLoaiCT.Name = "txtLoaiCT";
            this.txtLoaiCT.AllowEdit = true;
            this.txtLoaiCT.Size = new System.Drawing.Size(199, 24);
            this.txtLoaiCT.TabIndex = 16;
            this.txtLoaiCT.Visible = false;
            // 
            // grpLeft
            // 
            this.grpLeft.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.grpLeft.Controls.Add(this.txtGhiChu);
            this.grpLeft.Controls.Add(this.cboKhoNhap);
            this.grpLeft.Controls.Add(this.cboMaKH);
            this.grpLeft.Controls.Add(this.txtID1);
            this.grpLeft.Location = new System.Drawing.Point(4, 49);
            this.grpLeft.Name = "grpLeft";
            this.grpLeft.Size = new System.Drawing.Size(775, 116);
            this.grpLeft.TabIndex = 313;
            this.grpLeft.TabStop = false;
            // 
            // grpRight
            // 
            this.grpRight.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpRight.Controls.Add(this.cboMaNV);
            this.grpRight.Controls.Add(this.dtpNgayLap);
            this.grpRight.Controls.Add(this.txtID2);
            this.grpRight.Location = new System.Drawing.Point(785, 49);
            this.grpRight.Name = "grpRight";
            this.grpRight.Size = new System.Drawing.Size(448, 116);
            this.grpRight.TabIndex = 314;
            this.grpRight.TabStop = false;
            //
            // txtMaCNBP
            //
            this.txtMaCNBP.aaForeColor = System.Drawing.Color.Gray;
            this.txtMaCNBP.AllowEdit = false;
            this.txtMaCNBP.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaCNBP.Anchor = ((System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.txtMaCNBP.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaCNBP.BackColor = System.Drawing.Color.Transparent;
            this.txtMaCNBP.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaCNBP.Label = "CNBP";
            this.txtMaCNBP.Location = new System.Drawing.Point(793, 38);
            this.txtMaCNBP.Name = "txtMaCNBP";
            this.txtMaCNBP.AllowEdit = true;
            this.txtMaCNBP.Size = new System.Drawing.Size(256, 24);
            this.txtMaCNBP.TabIndex = 207;
            //
            // cboTrangThaiCT
            //
            this.cboTrangThaiCT.aaCodeWidth = 150;
            this.cboTrangThaiCT.aaLabelWidth = 100;
            this.cboTrangThaiCT.Anchor = ((System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.cboTrangThaiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboTrangThaiCT.BackColor = System.Drawing.Color.Transparent;
            this.cboTrangThaiCT.Enabled = false;
            this.cboTrangThaiCT.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboTrangThaiCT.Label = "Trạng thái";
            this.cboTrangThaiCT.Location = new System.Drawing.Point(793, 8);
            this.cboTrangThaiCT.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboTrangThaiCT.Name = "cboTrangThaiCT";
            this.cboTrangThaiCT.Size = new System.Drawing.Size(256, 25);
            this.cboTrangThaiCT.TabIndex = 205;
            this.cboTrangThaiCT.TabStop = false;
            this.cboTrangThaiCT.Tag = "N";
            //
            // cboMaNVLap
            //
            this.cboMaNVLap.aaCodeWidth = 160;
            this.cboMaNVLap.aaLabelWidth = 110;
            this.cboMaNVLap.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaNVLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVLap.BackColor = System.Drawing.Color.Transparent;
            this.cboMaNVLap.Enabled = false;
            this.cboMaNVLap.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaNVLap.Label = "NVLP";
            this.cboMaNVLap.Location = new System.Drawing.Point(9, 8);
            this.cboMaNVLap.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNVLap.Name = "cboMaNVLap";
            this.cboMaNVLap.Size = new System.Drawing.Size(757, 25);
            this.cboMaNVLap.TabIndex = 208;
            //
            // atuAttachment
            //
            this.atuAttachment.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.atuAttachment.BackColor = System.Drawing.Color.White;
            this.atuAttachment.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.atuAttachment.Location = new System.Drawing.Point(798, 70);
            this.atuAttachment.Name = "atuAttachment";
            this.atuAttachment.Size = new System.Drawing.Size(422, 94);
            this.atuAttachment.TabIndex = 322;
            //
            // S08F_PhieuNhapKhau
            //
            this.ClientSize = new System.Drawing.Size(1240, 680);
            this.Controls.Add(this.grpRight);
            this.Controls.Add(this.grpLeft);
            this.Controls.Add(this.cboCongThuc);
            this.Controls.Add(this.txtLoaiCT);
            this.Name = "S08F_PhieuNhapKhau";
            this.Text = "PHIẾU NHẬP KHO";

            this.Controls.SetChildIndex(this.txtLoaiCT, 0);
            this.Controls.SetChildIndex(this.cboCongThuc, 0);
            this.Controls.SetChildIndex(this.grpLeft, 0);
            this.Controls.SetChildIndex(this.grpRight, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            this.tabPageMore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.grpLeft.ResumeLayout(false);
            this.grpRight.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
