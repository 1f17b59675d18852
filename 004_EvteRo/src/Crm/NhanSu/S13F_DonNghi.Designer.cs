using System;
using System.Windows.Forms;

namespace EvteRo.Crm.NhanSu
{
    partial class S13F_DonNghi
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
            this.pnlTrang = new System.Windows.Forms.Panel();
            this.fgrNguoiNghi = new PrineVo.Controls.SydaraFieldGrid();
            this.pnlHeaderNguoiNghi = new System.Windows.Forms.Panel();
            this.picIconNguoiNghi = new FontAwesome.Sharp.IconPictureBox();
            this.lblHeaderNguoiNghi = new System.Windows.Forms.Label();
            this.pnlHeaderDivider = new System.Windows.Forms.Panel();
            this.cboMaNV = new PrineVo.SydaraComboBox();
            this.pnlPhepInfo = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.pnlCardPhepNam = new System.Windows.Forms.Panel();
            this.lblPhepNamTitle = new System.Windows.Forms.Label();
            this.lblPhepNamValue = new System.Windows.Forms.Label();
            this.lblPhepNamDetail = new System.Windows.Forms.Label();
            this.pnlCardTonPhep = new System.Windows.Forms.Panel();
            this.lblTonPhepTitle = new System.Windows.Forms.Label();
            this.lblTonPhepValue = new System.Windows.Forms.Label();
            this.lblTonPhepDetail = new System.Windows.Forms.Label();
            this.pnlCardSauDon = new System.Windows.Forms.Panel();
            this.lblSauDonTitle = new System.Windows.Forms.Label();
            this.lblSauDonValue = new System.Windows.Forms.Label();
            this.lblSauDonDetail = new System.Windows.Forms.Label();
            this.fgrDon = new PrineVo.Controls.SydaraFieldGrid();
            this.cboKyHieu = new PrineVo.SydaraComboBox();
            this.cboBuoi = new PrineVo.SydaraComboBox();
            this.dtpTuNgay = new PrineVo.DateEditor();
            this.dtpDenNgay = new PrineVo.DateEditor();
            this.txtSoNgay = new PrineVo.SydaraNumber();
            this.txtSoDon = new PrineVo.TextEditor();
            this.txtLyDo = new PrineVo.TextEditor();
            this.lblGoiY = new System.Windows.Forms.Label();
            this.fgrDuyet = new PrineVo.Controls.SydaraFieldGrid();
            this.lblTrangThaiDon = new System.Windows.Forms.Label();
            this.lblNguoiDuyet = new System.Windows.Forms.Label();
            this.lblLyDoTuChoiText = new System.Windows.Forms.Label();
            this.btnDuyet = new FontAwesome.Sharp.NormalButton();
            this.btnTuChoi = new FontAwesome.Sharp.NormalButton();
            this.btnHuyDuyet = new FontAwesome.Sharp.NormalButton();
            this.pnlTrang.SuspendLayout();
            this.fgrNguoiNghi.SuspendLayout();
            this.pnlHeaderNguoiNghi.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIconNguoiNghi)).BeginInit();
            this.pnlPhepInfo.SuspendLayout();
            this.pnlCardPhepNam.SuspendLayout();
            this.pnlCardTonPhep.SuspendLayout();
            this.pnlCardSauDon.SuspendLayout();
            this.fgrDon.SuspendLayout();
            this.fgrDuyet.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnESC
            // 
            this.btnESC.AutoSize = true;
            this.btnESC.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnESC.FlatAppearance.BorderSize = 0;
            this.btnESC.Location = new System.Drawing.Point(905, 6);
            // 
            // btnF4
            // 
            this.btnF4.AutoSize = true;
            this.btnF4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF4.FlatAppearance.BorderSize = 0;
            this.btnF4.Location = new System.Drawing.Point(817, 6);
            // 
            // btnF5
            // 
            this.btnF5.AutoSize = true;
            this.btnF5.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF5.FlatAppearance.BorderSize = 0;
            this.btnF5.Location = new System.Drawing.Point(713, 6);
            this.btnF5.Size = new System.Drawing.Size(64, 35);
            this.btnF5.UseVisualStyleBackColor = false;
            // 
            // btnF2
            // 
            this.btnF2.AutoSize = true;
            this.btnF2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF2.FlatAppearance.BorderSize = 0;
            this.btnF2.Location = new System.Drawing.Point(609, 6);
            this.btnF2.Size = new System.Drawing.Size(63, 35);
            this.btnF2.UseVisualStyleBackColor = false;
            // 
            // btnF3
            // 
            this.btnF3.AutoSize = true;
            this.btnF3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF3.FlatAppearance.BorderSize = 0;
            this.btnF3.Location = new System.Drawing.Point(494, 6);
            // 
            // btnRefresh
            // 
            this.btnRefresh.AutoSize = true;
            this.btnRefresh.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.Location = new System.Drawing.Point(394, 6);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1140, 1);
            this.lblLineHeader.Visible = false;
            // 
            // pnlTrang
            // 
            this.pnlTrang.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlTrang.AutoScroll = true;
            this.pnlTrang.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.pnlTrang.Controls.Add(this.fgrNguoiNghi);
            this.pnlTrang.Controls.Add(this.fgrDuyet);
            this.pnlTrang.Controls.Add(this.fgrDon);
            this.pnlTrang.Location = new System.Drawing.Point(0, 48);
            this.pnlTrang.Name = "pnlTrang";
            this.pnlTrang.Size = new System.Drawing.Size(1140, 432);
            this.pnlTrang.TabIndex = 16;
            // 
            // fgrNguoiNghi
            // 
            this.fgrNguoiNghi.BackColor = System.Drawing.Color.Transparent;
            this.fgrNguoiNghi.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrNguoiNghi.CardColor = System.Drawing.Color.White;
            this.fgrNguoiNghi.Columns = 1;
            this.fgrNguoiNghi.Controls.Add(this.pnlHeaderNguoiNghi);
            this.fgrNguoiNghi.Controls.Add(this.cboMaNV);
            this.fgrNguoiNghi.Controls.Add(this.pnlPhepInfo);
            this.fgrNguoiNghi.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrNguoiNghi.Location = new System.Drawing.Point(12, 10);
            this.fgrNguoiNghi.MinColumnWidth = 150;
            this.fgrNguoiNghi.Name = "fgrNguoiNghi";
            this.fgrNguoiNghi.Padding = new System.Windows.Forms.Padding(16, 12, 16, 14);
            this.fgrNguoiNghi.Size = new System.Drawing.Size(480, 205);
            this.fgrNguoiNghi.TabIndex = 0;
            this.fgrNguoiNghi.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrNguoiNghi.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            // 
            // pnlHeaderNguoiNghi
            // 
            this.pnlHeaderNguoiNghi.BackColor = System.Drawing.Color.Transparent;
            this.pnlHeaderNguoiNghi.Controls.Add(this.pnlHeaderDivider);
            this.pnlHeaderNguoiNghi.Controls.Add(this.picIconNguoiNghi);
            this.pnlHeaderNguoiNghi.Controls.Add(this.lblHeaderNguoiNghi);
            this.pnlHeaderNguoiNghi.Location = new System.Drawing.Point(20, 15);
            this.pnlHeaderNguoiNghi.Name = "pnlHeaderNguoiNghi";
            this.pnlHeaderNguoiNghi.Size = new System.Drawing.Size(448, 30);
            this.pnlHeaderNguoiNghi.TabIndex = 0;
            // 
            // picIconNguoiNghi
            // 
            this.picIconNguoiNghi.BackColor = System.Drawing.Color.Transparent;
            this.picIconNguoiNghi.ForeColor = System.Drawing.Color.FromArgb(2, 132, 199);
            this.picIconNguoiNghi.IconChar = FontAwesome.Sharp.IconChar.User;
            this.picIconNguoiNghi.IconColor = System.Drawing.Color.FromArgb(2, 132, 199);
            this.picIconNguoiNghi.IconFont = FontAwesome.Sharp.IconFont.Regular;
            this.picIconNguoiNghi.IconSize = 20;
            this.picIconNguoiNghi.Location = new System.Drawing.Point(0, 3);
            this.picIconNguoiNghi.Name = "picIconNguoiNghi";
            this.picIconNguoiNghi.Size = new System.Drawing.Size(20, 20);
            this.picIconNguoiNghi.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picIconNguoiNghi.TabIndex = 0;
            this.picIconNguoiNghi.TabStop = false;
            // 
            // lblHeaderNguoiNghi
            // 
            this.lblHeaderNguoiNghi.AutoSize = true;
            this.lblHeaderNguoiNghi.BackColor = System.Drawing.Color.Transparent;
            this.lblHeaderNguoiNghi.Font = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            this.lblHeaderNguoiNghi.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.lblHeaderNguoiNghi.Location = new System.Drawing.Point(24, 2);
            this.lblHeaderNguoiNghi.Name = "lblHeaderNguoiNghi";
            this.lblHeaderNguoiNghi.Size = new System.Drawing.Size(106, 25);
            this.lblHeaderNguoiNghi.TabIndex = 1;
            this.lblHeaderNguoiNghi.Text = "Người nghỉ";
            // 
            // pnlHeaderDivider
            // 
            this.pnlHeaderDivider.BackColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.pnlHeaderDivider.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlHeaderDivider.Location = new System.Drawing.Point(0, 29);
            this.pnlHeaderDivider.Name = "pnlHeaderDivider";
            this.pnlHeaderDivider.Size = new System.Drawing.Size(448, 1);
            this.pnlHeaderDivider.TabIndex = 2;
            // 
            // cboMaNV
            // 
            this.cboMaNV.aaCodeWidth = 100;
            this.cboMaNV.aaLabel = "Nhân viên";
            this.cboMaNV.aaLabelWidth = 200;
            this.cboMaNV.aaParaNameFilter = null;
            this.cboMaNV.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNV.BackColor = System.Drawing.Color.White;
            this.cboMaNV.FetchOnCascade = true;
            this.cboMaNV.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaNV.Label = "Nhân viên";
            this.cboMaNV.LabelHorizontal = true;
            this.cboMaNV.Location = new System.Drawing.Point(20, 47);
            this.cboMaNV.Name = "cboMaNV";
            this.cboMaNV.Size = new System.Drawing.Size(448, 49);
            this.cboMaNV.TabIndex = 1;
            // 
            // pnlPhepInfo
            // 
            this.pnlPhepInfo.BackColor = System.Drawing.Color.Transparent;
            this.pnlPhepInfo.Controls.Add(this.pnlCardPhepNam);
            this.pnlPhepInfo.Controls.Add(this.pnlCardTonPhep);
            this.pnlPhepInfo.Controls.Add(this.pnlCardSauDon);
            this.pnlPhepInfo.Location = new System.Drawing.Point(16, 93);
            this.pnlPhepInfo.Name = "pnlPhepInfo";
            this.pnlPhepInfo.Size = new System.Drawing.Size(448, 96);
            this.pnlPhepInfo.WrapContents = false;
            this.pnlPhepInfo.TabIndex = 2;
            // 
            // pnlCardPhepNam
            // 
            this.pnlCardPhepNam.BackColor = System.Drawing.Color.White;
            this.pnlCardPhepNam.Controls.Add(this.lblPhepNamTitle);
            this.pnlCardPhepNam.Controls.Add(this.lblPhepNamValue);
            this.pnlCardPhepNam.Controls.Add(this.lblPhepNamDetail);
            this.pnlCardPhepNam.Location = new System.Drawing.Point(0, 0);
            this.pnlCardPhepNam.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.pnlCardPhepNam.Name = "pnlCardPhepNam";
            this.pnlCardPhepNam.Size = new System.Drawing.Size(144, 96);
            this.pnlCardPhepNam.TabIndex = 0;
            this.pnlCardPhepNam.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlCardPhep_Paint);
            // 
            // lblPhepNamTitle
            // 
            this.lblPhepNamTitle.AutoSize = true;
            this.lblPhepNamTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblPhepNamTitle.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblPhepNamTitle.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.lblPhepNamTitle.Location = new System.Drawing.Point(12, 10);
            this.lblPhepNamTitle.Name = "lblPhepNamTitle";
            this.lblPhepNamTitle.Size = new System.Drawing.Size(111, 20);
            this.lblPhepNamTitle.TabIndex = 0;
            this.lblPhepNamTitle.Text = "Phép năm 2026";
            // 
            // lblPhepNamValue
            // 
            this.lblPhepNamValue.AutoSize = true;
            this.lblPhepNamValue.BackColor = System.Drawing.Color.Transparent;
            this.lblPhepNamValue.Font = new System.Drawing.Font("Segoe UI Semibold", 16F, System.Drawing.FontStyle.Bold);
            this.lblPhepNamValue.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.lblPhepNamValue.Location = new System.Drawing.Point(10, 27);
            this.lblPhepNamValue.Name = "lblPhepNamValue";
            this.lblPhepNamValue.Size = new System.Drawing.Size(39, 37);
            this.lblPhepNamValue.TabIndex = 1;
            this.lblPhepNamValue.Text = "--";
            // 
            // lblPhepNamDetail
            // 
            this.lblPhepNamDetail.AutoEllipsis = true;
            this.lblPhepNamDetail.BackColor = System.Drawing.Color.Transparent;
            this.lblPhepNamDetail.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblPhepNamDetail.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.lblPhepNamDetail.Location = new System.Drawing.Point(12, 63);
            this.lblPhepNamDetail.Name = "lblPhepNamDetail";
            this.lblPhepNamDetail.Size = new System.Drawing.Size(126, 30);
            this.lblPhepNamDetail.TabIndex = 2;
            // 
            // pnlCardTonPhep
            // 
            this.pnlCardTonPhep.BackColor = System.Drawing.Color.White;
            this.pnlCardTonPhep.Controls.Add(this.lblTonPhepTitle);
            this.pnlCardTonPhep.Controls.Add(this.lblTonPhepValue);
            this.pnlCardTonPhep.Controls.Add(this.lblTonPhepDetail);
            this.pnlCardTonPhep.Location = new System.Drawing.Point(152, 0);
            this.pnlCardTonPhep.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.pnlCardTonPhep.Name = "pnlCardTonPhep";
            this.pnlCardTonPhep.Size = new System.Drawing.Size(144, 96);
            this.pnlCardTonPhep.TabIndex = 1;
            this.pnlCardTonPhep.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlCardPhep_Paint);
            // 
            // lblTonPhepTitle
            // 
            this.lblTonPhepTitle.AutoSize = true;
            this.lblTonPhepTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTonPhepTitle.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblTonPhepTitle.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.lblTonPhepTitle.Location = new System.Drawing.Point(12, 10);
            this.lblTonPhepTitle.Name = "lblTonPhepTitle";
            this.lblTonPhepTitle.Size = new System.Drawing.Size(121, 20);
            this.lblTonPhepTitle.TabIndex = 0;
            this.lblTonPhepTitle.Text = "Tồn đến 12/2026";
            // 
            // lblTonPhepValue
            // 
            this.lblTonPhepValue.AutoSize = true;
            this.lblTonPhepValue.BackColor = System.Drawing.Color.Transparent;
            this.lblTonPhepValue.Font = new System.Drawing.Font("Segoe UI Semibold", 16F, System.Drawing.FontStyle.Bold);
            this.lblTonPhepValue.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.lblTonPhepValue.Location = new System.Drawing.Point(10, 27);
            this.lblTonPhepValue.Name = "lblTonPhepValue";
            this.lblTonPhepValue.Size = new System.Drawing.Size(39, 37);
            this.lblTonPhepValue.TabIndex = 1;
            this.lblTonPhepValue.Text = "--";
            // 
            // lblTonPhepDetail
            // 
            this.lblTonPhepDetail.AutoEllipsis = true;
            this.lblTonPhepDetail.BackColor = System.Drawing.Color.Transparent;
            this.lblTonPhepDetail.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblTonPhepDetail.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.lblTonPhepDetail.Location = new System.Drawing.Point(12, 63);
            this.lblTonPhepDetail.Name = "lblTonPhepDetail";
            this.lblTonPhepDetail.Size = new System.Drawing.Size(126, 30);
            this.lblTonPhepDetail.TabIndex = 2;
            // 
            // pnlCardSauDon
            // 
            this.pnlCardSauDon.BackColor = System.Drawing.Color.White;
            this.pnlCardSauDon.Controls.Add(this.lblSauDonTitle);
            this.pnlCardSauDon.Controls.Add(this.lblSauDonValue);
            this.pnlCardSauDon.Controls.Add(this.lblSauDonDetail);
            this.pnlCardSauDon.Location = new System.Drawing.Point(304, 0);
            this.pnlCardSauDon.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.pnlCardSauDon.Name = "pnlCardSauDon";
            this.pnlCardSauDon.Size = new System.Drawing.Size(144, 96);
            this.pnlCardSauDon.TabIndex = 2;
            this.pnlCardSauDon.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlCardPhep_Paint);
            // 
            // lblSauDonTitle
            // 
            this.lblSauDonTitle.AutoSize = true;
            this.lblSauDonTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblSauDonTitle.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblSauDonTitle.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.lblSauDonTitle.Location = new System.Drawing.Point(12, 10);
            this.lblSauDonTitle.Name = "lblSauDonTitle";
            this.lblSauDonTitle.Size = new System.Drawing.Size(90, 20);
            this.lblSauDonTitle.TabIndex = 0;
            this.lblSauDonTitle.Text = "Sau đơn này";
            // 
            // lblSauDonValue
            // 
            this.lblSauDonValue.AutoSize = true;
            this.lblSauDonValue.BackColor = System.Drawing.Color.Transparent;
            this.lblSauDonValue.Font = new System.Drawing.Font("Segoe UI Semibold", 16F, System.Drawing.FontStyle.Bold);
            this.lblSauDonValue.ForeColor = System.Drawing.Color.FromArgb(22, 163, 74);
            this.lblSauDonValue.Location = new System.Drawing.Point(10, 27);
            this.lblSauDonValue.Name = "lblSauDonValue";
            this.lblSauDonValue.Size = new System.Drawing.Size(39, 37);
            this.lblSauDonValue.TabIndex = 1;
            this.lblSauDonValue.Text = "--";
            // 
            // lblSauDonDetail
            // 
            this.lblSauDonDetail.AutoEllipsis = true;
            this.lblSauDonDetail.BackColor = System.Drawing.Color.Transparent;
            this.lblSauDonDetail.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblSauDonDetail.ForeColor = System.Drawing.Color.FromArgb(22, 163, 74);
            this.lblSauDonDetail.Location = new System.Drawing.Point(12, 63);
            this.lblSauDonDetail.Name = "lblSauDonDetail";
            this.lblSauDonDetail.Size = new System.Drawing.Size(126, 30);
            this.lblSauDonDetail.TabIndex = 2;
            // 
            // fgrDon
            // 
            this.fgrDon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fgrDon.BackColor = System.Drawing.Color.Transparent;
            this.fgrDon.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrDon.CardColor = System.Drawing.Color.White;
            this.fgrDon.Controls.Add(this.cboKyHieu);
            this.fgrDon.Controls.Add(this.cboBuoi);
            this.fgrDon.Controls.Add(this.dtpTuNgay);
            this.fgrDon.Controls.Add(this.dtpDenNgay);
            this.fgrDon.Controls.Add(this.txtSoNgay);
            this.fgrDon.Controls.Add(this.txtSoDon);
            this.fgrDon.Controls.Add(this.txtLyDo);
            this.fgrDon.Controls.Add(this.lblGoiY);
            this.fgrDon.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrDon.Location = new System.Drawing.Point(508, 10);
            this.fgrDon.MinColumnWidth = 150;
            this.fgrDon.Name = "fgrDon";
            this.fgrDon.Padding = new System.Windows.Forms.Padding(16, 12, 16, 14);
            this.fgrDon.Size = new System.Drawing.Size(620, 397);
            this.fgrDon.TabIndex = 1;
            this.fgrDon.Title = "Đơn nghỉ";
            this.fgrDon.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrDon.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            // 
            // cboKyHieu
            // 
            this.cboKyHieu.aaCodeWidth = 100;
            this.cboKyHieu.aaLabel = "Loại nghỉ *";
            this.cboKyHieu.aaLabelWidth = 200;
            this.cboKyHieu.aaParaNameFilter = null;
            this.cboKyHieu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboKyHieu.BackColor = System.Drawing.Color.White;
            this.cboKyHieu.FetchOnCascade = true;
            this.cboKyHieu.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboKyHieu.Label = "Loại nghỉ *";
            this.cboKyHieu.LabelHorizontal = true;
            this.cboKyHieu.Location = new System.Drawing.Point(20, 50);
            this.cboKyHieu.Name = "cboKyHieu";
            this.cboKyHieu.Size = new System.Drawing.Size(286, 49);
            this.cboKyHieu.TabIndex = 1;
            // 
            // cboBuoi
            // 
            this.cboBuoi.aaCodeWidth = 100;
            this.cboBuoi.aaLabel = "Buổi";
            this.cboBuoi.aaLabelWidth = 200;
            this.cboBuoi.aaParaNameFilter = null;
            this.cboBuoi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboBuoi.BackColor = System.Drawing.Color.White;
            this.cboBuoi.FetchOnCascade = true;
            this.cboBuoi.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboBuoi.Label = "Buổi";
            this.cboBuoi.LabelHorizontal = true;
            this.cboBuoi.Location = new System.Drawing.Point(318, 50);
            this.cboBuoi.Name = "cboBuoi";
            this.cboBuoi.Size = new System.Drawing.Size(286, 49);
            this.cboBuoi.TabIndex = 2;
            // 
            // dtpTuNgay
            // 
            this.dtpTuNgay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpTuNgay.BackColor = System.Drawing.Color.White;
            this.dtpTuNgay.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpTuNgay.Label = "Từ ngày *";
            this.dtpTuNgay.LabelHorizontal = true;
            this.dtpTuNgay.Location = new System.Drawing.Point(20, 101);
            this.dtpTuNgay.Margin = new System.Windows.Forms.Padding(4);
            this.dtpTuNgay.Name = "dtpTuNgay";
            this.dtpTuNgay.Size = new System.Drawing.Size(286, 53);
            this.dtpTuNgay.SkipInitValue = false;
            this.dtpTuNgay.TabIndex = 3;
            this.dtpTuNgay.UseCustomBackColor = false;
            // 
            // dtpDenNgay
            // 
            this.dtpDenNgay.aaLabelWidth = 111;
            this.dtpDenNgay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpDenNgay.BackColor = System.Drawing.Color.White;
            this.dtpDenNgay.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpDenNgay.Label = "Đến ngày *";
            this.dtpDenNgay.LabelHorizontal = true;
            this.dtpDenNgay.Location = new System.Drawing.Point(318, 101);
            this.dtpDenNgay.Margin = new System.Windows.Forms.Padding(4);
            this.dtpDenNgay.Name = "dtpDenNgay";
            this.dtpDenNgay.Size = new System.Drawing.Size(286, 53);
            this.dtpDenNgay.SkipInitValue = false;
            this.dtpDenNgay.TabIndex = 4;
            this.dtpDenNgay.UseCustomBackColor = false;
            // 
            // txtSoNgay
            // 
            this.txtSoNgay.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSoNgay.aaLabelWidth = 128;
            this.txtSoNgay.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSoNgay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoNgay.BackColor = System.Drawing.Color.White;
            this.txtSoNgay.CustomFormat = "#,##0.#";
            this.txtSoNgay.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoNgay.ForeColor = System.Drawing.Color.Black;
            this.txtSoNgay.FormatType = PrineVo.AdaTxtFormat.SoNguyen;
            this.txtSoNgay.Label = "Số ngày nghỉ";
            this.txtSoNgay.LabelHorizontal = true;
            this.txtSoNgay.Location = new System.Drawing.Point(20, 156);
            this.txtSoNgay.Name = "txtSoNgay";
            this.txtSoNgay.Size = new System.Drawing.Size(286, 50);
            this.txtSoNgay.TabIndex = 5;
            // 
            // txtSoDon
            // 
            this.txtSoDon.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSoDon.aaMultiline = false;
            this.txtSoDon.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSoDon.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoDon.BackColor = System.Drawing.Color.White;
            this.txtSoDon.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtSoDon.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoDon.ForeColor = System.Drawing.Color.Black;
            this.txtSoDon.Label = "Số đơn";
            this.txtSoDon.LabelHorizontal = true;
            this.txtSoDon.Location = new System.Drawing.Point(318, 156);
            this.txtSoDon.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtSoDon.MaxLength = 0;
            this.txtSoDon.Name = "txtSoDon";
            this.txtSoDon.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtSoDon.PasswordChar = '\0';
            this.txtSoDon.Size = new System.Drawing.Size(286, 50);
            this.txtSoDon.TabIndex = 6;
            // 
            // txtLyDo
            // 
            this.txtLyDo.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtLyDo.aaMultiline = true;
            this.txtLyDo.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtLyDo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtLyDo.BackColor = System.Drawing.Color.White;
            this.txtLyDo.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.fgrDon.SetColumnSpan(this.txtLyDo, 2);
            this.txtLyDo.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLyDo.ForeColor = System.Drawing.Color.Black;
            this.txtLyDo.Label = "Lý do";
            this.txtLyDo.LabelHorizontal = true;
            this.txtLyDo.Location = new System.Drawing.Point(20, 208);
            this.txtLyDo.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtLyDo.MaxLength = 0;
            this.txtLyDo.Name = "txtLyDo";
            this.txtLyDo.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtLyDo.PasswordChar = '\0';
            this.txtLyDo.Size = new System.Drawing.Size(588, 140);
            this.txtLyDo.TabIndex = 7;
            // 
            // lblGoiY
            // 
            this.lblGoiY.BackColor = System.Drawing.Color.White;
            this.fgrDon.SetColumnSpan(this.lblGoiY, 2);
            this.lblGoiY.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblGoiY.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblGoiY.Location = new System.Drawing.Point(20, 350);
            this.lblGoiY.Name = "lblGoiY";
            this.lblGoiY.Size = new System.Drawing.Size(588, 38);
            this.lblGoiY.TabIndex = 8;
            this.lblGoiY.Text = "Số ngày tự tính, bỏ qua ngày nghỉ tuần và ngày lễ. Nghỉ nửa ngày tính 0.5: phép g" +
    "hi P2, loại khác ghi X2 vào bảng công khi duyệt.";
            // 
            // fgrDuyet
            // 
            this.fgrDuyet.BackColor = System.Drawing.Color.Transparent;
            this.fgrDuyet.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrDuyet.CardColor = System.Drawing.Color.White;
            this.fgrDuyet.ColumnGap = 10;
            this.fgrDuyet.Columns = 3;
            this.fgrDuyet.Controls.Add(this.lblTrangThaiDon);
            this.fgrDuyet.Controls.Add(this.lblNguoiDuyet);
            this.fgrDuyet.Controls.Add(this.lblLyDoTuChoiText);
            this.fgrDuyet.Controls.Add(this.btnDuyet);
            this.fgrDuyet.Controls.Add(this.btnTuChoi);
            this.fgrDuyet.Controls.Add(this.btnHuyDuyet);
            this.fgrDuyet.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrDuyet.Location = new System.Drawing.Point(12, 223);
            this.fgrDuyet.MinColumnWidth = 100;
            this.fgrDuyet.Name = "fgrDuyet";
            this.fgrDuyet.Padding = new System.Windows.Forms.Padding(16, 12, 16, 14);
            this.fgrDuyet.RowGap = 6;
            this.fgrDuyet.Size = new System.Drawing.Size(480, 176);
            this.fgrDuyet.TabIndex = 2;
            this.fgrDuyet.Title = "Xét duyệt";
            this.fgrDuyet.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrDuyet.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            // 
            // lblTrangThaiDon
            // 
            this.lblTrangThaiDon.AutoEllipsis = true;
            this.lblTrangThaiDon.BackColor = System.Drawing.Color.White;
            this.fgrDuyet.SetColumnSpan(this.lblTrangThaiDon, 3);
            this.lblTrangThaiDon.Font = new System.Drawing.Font("Segoe UI Semibold", 11F, System.Drawing.FontStyle.Bold);
            this.lblTrangThaiDon.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.lblTrangThaiDon.Location = new System.Drawing.Point(20, 50);
            this.lblTrangThaiDon.Name = "lblTrangThaiDon";
            this.lblTrangThaiDon.Size = new System.Drawing.Size(448, 26);
            this.lblTrangThaiDon.TabIndex = 0;
            this.lblTrangThaiDon.Text = "Chờ duyệt";
            this.lblTrangThaiDon.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblNguoiDuyet
            // 
            this.lblNguoiDuyet.AutoEllipsis = true;
            this.lblNguoiDuyet.BackColor = System.Drawing.Color.White;
            this.fgrDuyet.SetColumnSpan(this.lblNguoiDuyet, 3);
            this.lblNguoiDuyet.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblNguoiDuyet.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblNguoiDuyet.Location = new System.Drawing.Point(20, 84);
            this.lblNguoiDuyet.Name = "lblNguoiDuyet";
            this.lblNguoiDuyet.Size = new System.Drawing.Size(448, 22);
            this.lblNguoiDuyet.TabIndex = 1;
            this.lblNguoiDuyet.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLyDoTuChoiText
            // 
            this.lblLyDoTuChoiText.AutoEllipsis = true;
            this.lblLyDoTuChoiText.BackColor = System.Drawing.Color.White;
            this.fgrDuyet.SetColumnSpan(this.lblLyDoTuChoiText, 3);
            this.lblLyDoTuChoiText.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblLyDoTuChoiText.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblLyDoTuChoiText.Location = new System.Drawing.Point(20, 114);
            this.lblLyDoTuChoiText.Name = "lblLyDoTuChoiText";
            this.lblLyDoTuChoiText.Size = new System.Drawing.Size(448, 22);
            this.lblLyDoTuChoiText.TabIndex = 2;
            this.lblLyDoTuChoiText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnDuyet
            // 
            this.btnDuyet.BackColor = System.Drawing.Color.FromArgb(10, 126, 180);
            this.btnDuyet.BorderColor = System.Drawing.Color.FromArgb(10, 126, 180);
            this.btnDuyet.BorderRadius = 6;
            this.btnDuyet.BorderSize = 1;
            this.btnDuyet.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDuyet.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(10, 126, 180);
            this.btnDuyet.FlatAppearance.BorderSize = 0;
            this.btnDuyet.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(8, 107, 153);
            this.btnDuyet.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(8, 107, 153);
            this.btnDuyet.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDuyet.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDuyet.ForeColor = System.Drawing.Color.White;
            this.btnDuyet.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnDuyet.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDuyet.IconSize = 16;
            this.btnDuyet.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnDuyet.Location = new System.Drawing.Point(20, 144);
            this.btnDuyet.Name = "btnDuyet";
            this.btnDuyet.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnDuyet.Size = new System.Drawing.Size(140, 34);
            this.btnDuyet.TabIndex = 3;
            this.btnDuyet.Text = "Duyệt đơn";
            this.btnDuyet.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDuyet.UseVisualStyleBackColor = false;
            this.btnDuyet.Variant = FontAwesome.Sharp.ButtonVariant.Subtle;
            this.btnDuyet.Click += new System.EventHandler(this.btnDuyet_Click);
            // 
            // btnTuChoi
            // 
            this.btnTuChoi.BackColor = System.Drawing.Color.White;
            this.btnTuChoi.BorderColor = System.Drawing.Color.FromArgb(213, 219, 225);
            this.btnTuChoi.BorderRadius = 6;
            this.btnTuChoi.BorderSize = 1;
            this.btnTuChoi.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnTuChoi.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(213, 219, 225);
            this.btnTuChoi.FlatAppearance.BorderSize = 0;
            this.btnTuChoi.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(253, 240, 240);
            this.btnTuChoi.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(253, 240, 240);
            this.btnTuChoi.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTuChoi.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTuChoi.ForeColor = System.Drawing.Color.FromArgb(161, 43, 43);
            this.btnTuChoi.IconChar = FontAwesome.Sharp.IconChar.Xmark;
            this.btnTuChoi.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnTuChoi.IconSize = 16;
            this.btnTuChoi.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnTuChoi.Location = new System.Drawing.Point(169, 144);
            this.btnTuChoi.Name = "btnTuChoi";
            this.btnTuChoi.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnTuChoi.Size = new System.Drawing.Size(140, 34);
            this.btnTuChoi.TabIndex = 4;
            this.btnTuChoi.Text = "Từ chối";
            this.btnTuChoi.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnTuChoi.UseVisualStyleBackColor = false;
            this.btnTuChoi.Variant = FontAwesome.Sharp.ButtonVariant.Danger;
            this.btnTuChoi.Click += new System.EventHandler(this.btnTuChoi_Click);
            // 
            // btnHuyDuyet
            // 
            this.btnHuyDuyet.BackColor = System.Drawing.Color.White;
            this.btnHuyDuyet.BorderColor = System.Drawing.Color.FromArgb(213, 219, 225);
            this.btnHuyDuyet.BorderRadius = 6;
            this.btnHuyDuyet.BorderSize = 1;
            this.btnHuyDuyet.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnHuyDuyet.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(213, 219, 225);
            this.btnHuyDuyet.FlatAppearance.BorderSize = 0;
            this.btnHuyDuyet.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(243, 243, 244);
            this.btnHuyDuyet.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(243, 243, 244);
            this.btnHuyDuyet.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHuyDuyet.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnHuyDuyet.ForeColor = System.Drawing.Color.FromArgb(27, 33, 41);
            this.btnHuyDuyet.IconChar = FontAwesome.Sharp.IconChar.RotateLeft;
            this.btnHuyDuyet.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnHuyDuyet.IconSize = 16;
            this.btnHuyDuyet.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnHuyDuyet.Location = new System.Drawing.Point(318, 144);
            this.btnHuyDuyet.Name = "btnHuyDuyet";
            this.btnHuyDuyet.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnHuyDuyet.Size = new System.Drawing.Size(140, 34);
            this.btnHuyDuyet.TabIndex = 5;
            this.btnHuyDuyet.Text = "Hủy duyệt";
            this.btnHuyDuyet.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnHuyDuyet.UseVisualStyleBackColor = false;
            this.btnHuyDuyet.Variant = FontAwesome.Sharp.ButtonVariant.Outline;
            this.btnHuyDuyet.Click += new System.EventHandler(this.btnHuyDuyet_Click);
            // 
            // S13F_DonNghi
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1140, 480);
            this.Controls.Add(this.pnlTrang);
            this.Name = "S13F_DonNghi";
            this.Text = "Đơn nghỉ";
            this.Controls.SetChildIndex(this.flpTLeft, 0);
            this.Controls.SetChildIndex(this.flpTRight, 0);
            this.Controls.SetChildIndex(this.pnlTrang, 0);
            this.Controls.SetChildIndex(this.btnF4, 0);
            this.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.btnF2, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.pnlTrang.ResumeLayout(false);
            this.fgrNguoiNghi.ResumeLayout(false);
            this.pnlHeaderNguoiNghi.ResumeLayout(false);
            this.pnlHeaderNguoiNghi.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIconNguoiNghi)).EndInit();
            this.pnlPhepInfo.ResumeLayout(false);
            this.pnlCardPhepNam.ResumeLayout(false);
            this.pnlCardPhepNam.PerformLayout();
            this.pnlCardTonPhep.ResumeLayout(false);
            this.pnlCardTonPhep.PerformLayout();
            this.pnlCardSauDon.ResumeLayout(false);
            this.pnlCardSauDon.PerformLayout();
            this.fgrDon.ResumeLayout(false);
            this.fgrDuyet.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Panel pnlTrang;
        private PrineVo.Controls.SydaraFieldGrid fgrNguoiNghi;
        private Panel pnlHeaderNguoiNghi;
        private FontAwesome.Sharp.IconPictureBox picIconNguoiNghi;
        private System.Windows.Forms.Label lblHeaderNguoiNghi;
        private System.Windows.Forms.Panel pnlHeaderDivider;
        private PrineVo.Controls.CustomFlowLayoutPanel pnlPhepInfo;
        private Panel pnlCardPhepNam;
        private System.Windows.Forms.Label lblPhepNamTitle;
        private System.Windows.Forms.Label lblPhepNamValue;
        private System.Windows.Forms.Label lblPhepNamDetail;
        private Panel pnlCardTonPhep;
        private System.Windows.Forms.Label lblTonPhepTitle;
        private System.Windows.Forms.Label lblTonPhepValue;
        private System.Windows.Forms.Label lblTonPhepDetail;
        private Panel pnlCardSauDon;
        private System.Windows.Forms.Label lblSauDonTitle;
        private System.Windows.Forms.Label lblSauDonValue;
        private System.Windows.Forms.Label lblSauDonDetail;
        private PrineVo.Controls.SydaraFieldGrid fgrDon;
        private PrineVo.SydaraComboBox cboMaNV;
        private PrineVo.SydaraComboBox cboKyHieu;
        private PrineVo.SydaraComboBox cboBuoi;
        private PrineVo.DateEditor dtpTuNgay;
        private PrineVo.DateEditor dtpDenNgay;
        private PrineVo.SydaraNumber txtSoNgay;
        private PrineVo.TextEditor txtSoDon;
        private PrineVo.TextEditor txtLyDo;
        private System.Windows.Forms.Label lblGoiY;
        private PrineVo.Controls.SydaraFieldGrid fgrDuyet;
        private System.Windows.Forms.Label lblTrangThaiDon;
        private System.Windows.Forms.Label lblNguoiDuyet;
        private System.Windows.Forms.Label lblLyDoTuChoiText;
        private FontAwesome.Sharp.NormalButton btnDuyet;
        private FontAwesome.Sharp.NormalButton btnTuChoi;
        private FontAwesome.Sharp.NormalButton btnHuyDuyet;
    }
}
