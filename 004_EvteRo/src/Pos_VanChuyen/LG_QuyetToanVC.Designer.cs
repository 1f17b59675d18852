namespace EvteRo.Pos_VanChuyen {
    partial class LG_QuyetToanVC {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LG_QuyetToanVC));
            this.grpRight = new System.Windows.Forms.GroupBox();
            this.txtID2 = new PrineVo.TextEditor();
            this.dtpNgayLap = new PrineVo.DateEditor();
            this.cboLoaiDHVC = new PrineVo.SydaraComboBox();
            this.txtID2LDX = new PrineVo.TextEditor();
            this.dtpNgayVe = new PrineVo.DateEditor();
            this.dtpNgayDi = new PrineVo.DateEditor();
            this.cboTrangThaiCT = new PrineVo.SydaraComboBox();
            this.cboLoaiXe = new PrineVo.SydaraComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtTongTienXN = new PrineVo.SydaraNumber();
            this.txtTongChiHo = new PrineVo.SydaraNumber();
            this.txtTongThuHo = new PrineVo.SydaraNumber();
            this.txtTongTienTX = new PrineVo.SydaraNumber();
            this.txtTongChiPhi = new PrineVo.SydaraNumber();
            this.txtTongTamUng = new PrineVo.SydaraNumber();
            this.txtTienDauTT = new PrineVo.SydaraNumber();
            this.cboSoMooc = new PrineVo.SydaraComboBox();
            this.cboSoXe = new PrineVo.SydaraComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtTongKM = new PrineVo.SydaraNumber();
            this.chkXeNgoai = new PrineVo.AdaCheckBox();
            this.txtGhiChu = new PrineVo.TextEditor();
            this.cboNhaXe = new PrineVo.SydaraComboBox();
            this.cboTaiXe = new PrineVo.SydaraComboBox();
            this.cboPhuXe = new PrineVo.SydaraComboBox();
            this.dtpNgayHT = new PrineVo.DateEditor();
            this.txtMaCNBP = new PrineVo.TextEditor();
            this.chkKhoaSo = new PrineVo.AdaCheckBox();
            this.txtLoaiCT = new PrineVo.TextEditor();
            this.cboMaNVLap = new PrineVo.SydaraComboBox();
            this.cboMaKho = new PrineVo.SydaraComboBox();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTongCuocVC = new PrineVo.SydaraNumber();
            this.cboMaBG = new PrineVo.SydaraComboBox();
            this.txtTienThue = new PrineVo.SydaraNumber();
            this.txtTienCK = new PrineVo.SydaraNumber();
            this.cbo = new PrineVo.SydaraComboBox();
            this.txtTienDauDM = new PrineVo.SydaraNumber();
            this.tabQuyetToanCP = new MetroFramework.Controls.MetroTabPage();
            this.gCP = new PrineVo.FlatGrid();
            this.txtID1LDX = new PrineVo.TextEditor();
            this.txtID1Ref = new PrineVo.TextEditor();
            this.txtID2Ref = new PrineVo.TextEditor();
            this.txtSoCont = new PrineVo.TextEditor();
            this.txtSoSeal = new PrineVo.TextEditor();
            this.txtSoToKhai = new PrineVo.TextEditor();
            this.txtTongDMDau = new PrineVo.SydaraNumber();
            this.txtTongDauTT = new PrineVo.SydaraNumber();
            this.txtDonGiaDau = new PrineVo.SydaraNumber();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.grpRight.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabQuyetToanCP.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gCP)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            //
            // pnlBottom
            //
            this.pnlBottom.Controls.Add(this.txtTienThue);
            this.pnlBottom.Controls.Add(this.txtTienCK);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Controls.Add(this.txtTongCuocVC);
            this.pnlBottom.Location = new System.Drawing.Point(1, 638);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongCuocVC, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienCK, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienThue, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            //
            // tabFormInfo
            //
            this.tabFormInfo.Controls.Add(this.tabQuyetToanCP);
            this.tabFormInfo.Location = new System.Drawing.Point(2, 224);
            this.tabFormInfo.SelectedIndex = 2;
            this.tabFormInfo.Size = new System.Drawing.Size(1236, 411);
            this.tabFormInfo.SelectedIndexChanged += new System.EventHandler(this.tabFormInfo_SelectedIndexChanged);
            this.tabFormInfo.Controls.SetChildIndex(this.tabQuyetToanCP, 0);
            this.tabFormInfo.Controls.SetChildIndex(this.tabPageMore, 0);
            this.tabFormInfo.Controls.SetChildIndex(this.tabPageInfo, 0);
            //
            // tabPageInfo
            //
            this.tabPageInfo.Controls.Add(this.groupBox3);
            this.tabPageInfo.Controls.Add(this.cbo);
            this.tabPageInfo.Location = new System.Drawing.Point(4, 38);
            this.tabPageInfo.Size = new System.Drawing.Size(1228, 369);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.cbo, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.groupBox3, 0);
            //
            // tabPageMore
            //
            this.tabPageMore.Controls.Add(this.dtpNgayVe);
            this.tabPageMore.Controls.Add(this.cboTrangThaiCT);
            this.tabPageMore.Controls.Add(this.dtpNgayDi);
            this.tabPageMore.Controls.Add(this.cboMaBG);
            this.tabPageMore.Controls.Add(this.cboMaKho);
            this.tabPageMore.Controls.Add(this.cboMaNVLap);
            this.tabPageMore.Controls.Add(this.chkKhoaSo);
            this.tabPageMore.Controls.Add(this.txtLoaiCT);
            this.tabPageMore.Controls.Add(this.txtSoToKhai);
            this.tabPageMore.Controls.Add(this.txtSoSeal);
            this.tabPageMore.Controls.Add(this.txtSoCont);
            this.tabPageMore.Controls.Add(this.txtID2Ref);
            this.tabPageMore.Controls.Add(this.txtID1Ref);
            this.tabPageMore.Controls.Add(this.txtID1LDX);
            this.tabPageMore.Controls.Add(this.txtMaCNBP);
            this.tabPageMore.Controls.Add(this.dtpNgayHT);
            this.tabPageMore.Size = new System.Drawing.Size(1228, 369);
            this.tabPageMore.Controls.SetChildIndex(this.dtpNgayHT, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtMaCNBP, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtID1LDX, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtID1Ref, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtID2Ref, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtSoCont, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtSoSeal, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtSoToKhai, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtLoaiCT, 0);
            this.tabPageMore.Controls.SetChildIndex(this.chkKhoaSo, 0);
            this.tabPageMore.Controls.SetChildIndex(this.cboMaNVLap, 0);
            this.tabPageMore.Controls.SetChildIndex(this.cboMaKho, 0);
            this.tabPageMore.Controls.SetChildIndex(this.cboMaBG, 0);
            this.tabPageMore.Controls.SetChildIndex(this.dtpNgayDi, 0);
            this.tabPageMore.Controls.SetChildIndex(this.cboTrangThaiCT, 0);
            this.tabPageMore.Controls.SetChildIndex(this.dtpNgayVe, 0);
            //
            // g
            //
            this.g.aaColNotNull = "MaTuyenGH,ID1";
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.g.Location = new System.Drawing.Point(-2, 84);
            this.g.Size = new System.Drawing.Size(1230, 282);
            //
            // grpRight
            //
            this.grpRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpRight.Controls.Add(this.txtID2);
            this.grpRight.Controls.Add(this.dtpNgayLap);
            this.grpRight.Controls.Add(this.cboLoaiDHVC);
            this.grpRight.Controls.Add(this.txtID2LDX);
            this.grpRight.Location = new System.Drawing.Point(946, 53);
            this.grpRight.Margin = new System.Windows.Forms.Padding(1);
            this.grpRight.Name = "grpRight";
            this.grpRight.Size = new System.Drawing.Size(288, 167);
            this.grpRight.TabIndex = 1518;
            this.grpRight.TabStop = false;
            //
            // txtID2
            //
            this.txtID2.aaAllowNull = false;
            this.txtID2.aaForeColor = System.Drawing.Color.Black;
            this.txtID2.aaLabelWidth = 120;
            this.txtID2.aaMultiline = false;
            this.txtID2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtID2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2.BackColor = System.Drawing.Color.White;
            this.txtID2.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtID2.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID2.Label = "Số phiếu";
            this.txtID2.Location = new System.Drawing.Point(7, 10);
            this.txtID2.MaxLength = 0;
            this.txtID2.Name = "txtID2";
            this.txtID2.Size = new System.Drawing.Size(275, 25);
            this.txtID2.TabIndex = 12;
            //
            // dtpNgayLap
            //
            this.dtpNgayLap.aaLabelWidth = 120;
            this.dtpNgayLap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayLap.BackColor = System.Drawing.Color.White;
            this.dtpNgayLap.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayLap.Label = "Ngày lập";
            this.dtpNgayLap.Location = new System.Drawing.Point(7, 41);
            this.dtpNgayLap.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayLap.Name = "dtpNgayLap";
            this.dtpNgayLap.Size = new System.Drawing.Size(275, 28);
            this.dtpNgayLap.TabIndex = 17;
            this.dtpNgayLap.UseCustomBackColor = false;
            //
            // cboLoaiDHVC
            //
            this.cboLoaiDHVC.aaCodeWidth = 190;
            this.cboLoaiDHVC.aaLabel = "Loại ĐHVC";
            this.cboLoaiDHVC.aaLabelWidth = 120;
            this.cboLoaiDHVC.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboLoaiDHVC.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboLoaiDHVC.BackColor = System.Drawing.Color.White;
            this.cboLoaiDHVC.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboLoaiDHVC.Label = "Loại ĐHVC";
            this.cboLoaiDHVC.Location = new System.Drawing.Point(7, 73);
            this.cboLoaiDHVC.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboLoaiDHVC.Name = "cboLoaiDHVC";
            this.cboLoaiDHVC.Size = new System.Drawing.Size(275, 25);
            this.cboLoaiDHVC.TabIndex = 25;
            this.cboLoaiDHVC.aaItemChanged += new System.EventHandler(this.cboLoaiDHVC_aaItemChanged);
            //
            // txtID2LDX
            //
            this.txtID2LDX.aaForeColor = System.Drawing.Color.Gray;
            this.txtID2LDX.aaLabelWidth = 120;
            this.txtID2LDX.aaMultiline = false;
            this.txtID2LDX.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2LDX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtID2LDX.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2LDX.BackColor = System.Drawing.Color.Transparent;
            this.txtID2LDX.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtID2LDX.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID2LDX.Label = "Số lệnh ĐX";
            this.txtID2LDX.Location = new System.Drawing.Point(7, 133);
            this.txtID2LDX.MaxLength = 0;
            this.txtID2LDX.Name = "txtID2LDX";
            this.txtID2LDX.Size = new System.Drawing.Size(275, 25);
            this.txtID2LDX.TabIndex = 185;
            //
            // dtpNgayVe
            //
            this.dtpNgayVe.aaLabelWidth = 120;
            this.dtpNgayVe.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayVe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayVe.BackColor = System.Drawing.Color.White;
            this.dtpNgayVe.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayVe.Label = "Ngày về";
            this.dtpNgayVe.Location = new System.Drawing.Point(948, 112);
            this.dtpNgayVe.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayVe.Name = "dtpNgayVe";
            this.dtpNgayVe.Size = new System.Drawing.Size(275, 28);
            this.dtpNgayVe.TabIndex = 20;
            this.dtpNgayVe.UseCustomBackColor = false;
            //
            // dtpNgayDi
            //
            this.dtpNgayDi.aaLabelWidth = 120;
            this.dtpNgayDi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayDi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayDi.BackColor = System.Drawing.Color.White;
            this.dtpNgayDi.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayDi.Label = "Ngày đi";
            this.dtpNgayDi.Location = new System.Drawing.Point(948, 80);
            this.dtpNgayDi.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayDi.Name = "dtpNgayDi";
            this.dtpNgayDi.Size = new System.Drawing.Size(275, 28);
            this.dtpNgayDi.TabIndex = 19;
            this.dtpNgayDi.UseCustomBackColor = false;
            //
            // cboTrangThaiCT
            //
            this.cboTrangThaiCT.aaCodeWidth = 190;
            this.cboTrangThaiCT.aaLabel = "Trạng thái CT";
            this.cboTrangThaiCT.aaLabelWidth = 120;
            this.cboTrangThaiCT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboTrangThaiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboTrangThaiCT.BackColor = System.Drawing.Color.Transparent;
            this.cboTrangThaiCT.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboTrangThaiCT.Label = "Trạng thái CT";
            this.cboTrangThaiCT.Location = new System.Drawing.Point(947, 298);
            this.cboTrangThaiCT.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboTrangThaiCT.Name = "cboTrangThaiCT";
            this.cboTrangThaiCT.Size = new System.Drawing.Size(277, 25);
            this.cboTrangThaiCT.TabIndex = 21;
            //
            // cboLoaiXe
            //
            this.cboLoaiXe.aaCodeWidth = 190;
            this.cboLoaiXe.aaLabel = "Loại P.Tiện";
            this.cboLoaiXe.aaLabelWidth = 120;
            this.cboLoaiXe.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboLoaiXe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboLoaiXe.BackColor = System.Drawing.Color.White;
            this.cboLoaiXe.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboLoaiXe.Label = "Loại P.Tiện";
            this.cboLoaiXe.Location = new System.Drawing.Point(7, 73);
            this.cboLoaiXe.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboLoaiXe.Name = "cboLoaiXe";
            this.cboLoaiXe.Size = new System.Drawing.Size(240, 25);
            this.cboLoaiXe.TabIndex = 11;
            //
            // groupBox1
            //
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.txtTongTienXN);
            this.groupBox1.Controls.Add(this.txtTongChiHo);
            this.groupBox1.Controls.Add(this.txtTongThuHo);
            this.groupBox1.Controls.Add(this.txtTongTienTX);
            this.groupBox1.Controls.Add(this.txtTongChiPhi);
            this.groupBox1.Location = new System.Drawing.Point(654, 53);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(287, 167);
            this.groupBox1.TabIndex = 1519;
            this.groupBox1.TabStop = false;
            //
            // txtTongTienXN
            //
            this.txtTongTienXN.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTienXN.aaLabelWidth = 120;
            this.txtTongTienXN.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTienXN.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTienXN.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTienXN.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTienXN.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTienXN.Label = "Tiền xe ngoài";
            this.txtTongTienXN.Location = new System.Drawing.Point(6, 105);
            this.txtTongTienXN.Name = "txtTongTienXN";
            this.txtTongTienXN.Size = new System.Drawing.Size(276, 25);
            this.txtTongTienXN.TabIndex = 8;
            //
            // txtTongChiHo
            //
            this.txtTongChiHo.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongChiHo.aaLabelWidth = 120;
            this.txtTongChiHo.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongChiHo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongChiHo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongChiHo.BackColor = System.Drawing.Color.Transparent;
            this.txtTongChiHo.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongChiHo.Label = "Chi hộ";
            this.txtTongChiHo.Location = new System.Drawing.Point(6, 40);
            this.txtTongChiHo.Name = "txtTongChiHo";
            this.txtTongChiHo.Size = new System.Drawing.Size(276, 25);
            this.txtTongChiHo.TabIndex = 8;
            //
            // txtTongThuHo
            //
            this.txtTongThuHo.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongThuHo.aaLabelWidth = 120;
            this.txtTongThuHo.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongThuHo.AllowEdit = false;
            this.txtTongThuHo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongThuHo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongThuHo.BackColor = System.Drawing.Color.Transparent;
            this.txtTongThuHo.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongThuHo.FormatType = PrineVo.AdaTxtFormat.Money;
            this.txtTongThuHo.Label = "Thu hộ";
            this.txtTongThuHo.Location = new System.Drawing.Point(6, 11);
            this.txtTongThuHo.Name = "txtTongThuHo";
            this.txtTongThuHo.Size = new System.Drawing.Size(276, 25);
            this.txtTongThuHo.TabIndex = 8;
            //
            // txtTongTienTX
            //
            this.txtTongTienTX.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTienTX.aaLabelWidth = 120;
            this.txtTongTienTX.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTienTX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTienTX.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTienTX.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTienTX.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTienTX.Label = "L.Chuyến TX";
            this.txtTongTienTX.Location = new System.Drawing.Point(6, 74);
            this.txtTongTienTX.Name = "txtTongTienTX";
            this.txtTongTienTX.Size = new System.Drawing.Size(276, 25);
            this.txtTongTienTX.TabIndex = 8;
            //
            // txtTongChiPhi
            //
            this.txtTongChiPhi.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongChiPhi.aaLabelWidth = 120;
            this.txtTongChiPhi.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongChiPhi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongChiPhi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongChiPhi.BackColor = System.Drawing.Color.Transparent;
            this.txtTongChiPhi.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongChiPhi.Label = "Phí khác";
            this.txtTongChiPhi.Location = new System.Drawing.Point(6, 133);
            this.txtTongChiPhi.Name = "txtTongChiPhi";
            this.txtTongChiPhi.Size = new System.Drawing.Size(276, 25);
            this.txtTongChiPhi.TabIndex = 8;
            //
            // txtTongTamUng
            //
            this.txtTongTamUng.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTamUng.aaLabelWidth = 90;
            this.txtTongTamUng.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTamUng.AllowEdit = false;
            this.txtTongTamUng.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTamUng.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTamUng.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTamUng.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTamUng.FormatType = PrineVo.AdaTxtFormat.Money;
            this.txtTongTamUng.Label = "Tạm ứng";
            this.txtTongTamUng.Location = new System.Drawing.Point(444, 11);
            this.txtTongTamUng.Name = "txtTongTamUng";
            this.txtTongTamUng.Size = new System.Drawing.Size(197, 25);
            this.txtTongTamUng.TabIndex = 8;
            //
            // txtTienDauTT
            //
            this.txtTienDauTT.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienDauTT.aaLabelWidth = 120;
            this.txtTienDauTT.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienDauTT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienDauTT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienDauTT.BackColor = System.Drawing.Color.Transparent;
            this.txtTienDauTT.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienDauTT.Label = "Tiền dầu TT";
            this.txtTienDauTT.Location = new System.Drawing.Point(798, 46);
            this.txtTienDauTT.Name = "txtTienDauTT";
            this.txtTienDauTT.Size = new System.Drawing.Size(276, 25);
            this.txtTienDauTT.TabIndex = 8;
            //
            // cboSoMooc
            //
            this.cboSoMooc.aaCodeWidth = 190;
            this.cboSoMooc.aaLabel = "Số Mooc";
            this.cboSoMooc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboSoMooc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboSoMooc.BackColor = System.Drawing.Color.White;
            this.cboSoMooc.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboSoMooc.Label = "Số Mooc";
            this.cboSoMooc.Location = new System.Drawing.Point(442, 73);
            this.cboSoMooc.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboSoMooc.Name = "cboSoMooc";
            this.cboSoMooc.Size = new System.Drawing.Size(195, 25);
            this.cboSoMooc.TabIndex = 26;
            //
            // cboSoXe
            //
            this.cboSoXe.aaCodeWidth = 190;
            this.cboSoXe.aaLabel = "Số xe";
            this.cboSoXe.aaLabelWidth = 80;
            this.cboSoXe.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboSoXe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboSoXe.BackColor = System.Drawing.Color.White;
            this.cboSoXe.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboSoXe.Label = "Số xe";
            this.cboSoXe.Location = new System.Drawing.Point(254, 73);
            this.cboSoXe.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboSoXe.Name = "cboSoXe";
            this.cboSoXe.Size = new System.Drawing.Size(180, 25);
            this.cboSoXe.TabIndex = 22;
            this.cboSoXe.aaItemChanged += new System.EventHandler(this.cboSoXe_aaItemChanged);
            //
            // groupBox2
            //
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.cboSoMooc);
            this.groupBox2.Controls.Add(this.cboSoXe);
            this.groupBox2.Controls.Add(this.txtTongKM);
            this.groupBox2.Controls.Add(this.txtTongTamUng);
            this.groupBox2.Controls.Add(this.cboLoaiXe);
            this.groupBox2.Controls.Add(this.chkXeNgoai);
            this.groupBox2.Controls.Add(this.txtGhiChu);
            this.groupBox2.Controls.Add(this.cboNhaXe);
            this.groupBox2.Controls.Add(this.cboTaiXe);
            this.groupBox2.Controls.Add(this.cboPhuXe);
            this.groupBox2.Location = new System.Drawing.Point(4, 53);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(1);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(646, 167);
            this.groupBox2.TabIndex = 1520;
            this.groupBox2.TabStop = false;
            //
            // txtTongKM
            //
            this.txtTongKM.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongKM.aaLabelWidth = 90;
            this.txtTongKM.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongKM.AllowEdit = false;
            this.txtTongKM.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongKM.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongKM.BackColor = System.Drawing.Color.Transparent;
            this.txtTongKM.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongKM.FormatType = PrineVo.AdaTxtFormat.Money;
            this.txtTongKM.Label = "Tổng KM";
            this.txtTongKM.Location = new System.Drawing.Point(444, 40);
            this.txtTongKM.Name = "txtTongKM";
            this.txtTongKM.Size = new System.Drawing.Size(197, 25);
            this.txtTongKM.TabIndex = 8;
            //
            // chkXeNgoai
            //
            this.chkXeNgoai.aaLabel = "Xe ngoài";
            this.chkXeNgoai.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkXeNgoai.AutoSize = true;
            this.chkXeNgoai.BackColor = System.Drawing.Color.Transparent;
            this.chkXeNgoai.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkXeNgoai.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.chkXeNgoai.Label = "Xe ngoài";
            this.chkXeNgoai.Location = new System.Drawing.Point(559, 108);
            this.chkXeNgoai.Margin = new System.Windows.Forms.Padding(4);
            this.chkXeNgoai.Name = "chkXeNgoai";
            this.chkXeNgoai.Size = new System.Drawing.Size(79, 20);
            this.chkXeNgoai.TabIndex = 26;
            this.chkXeNgoai.Tag = "";
            this.chkXeNgoai.Text = "Xe ngoài";
            this.chkXeNgoai.UseCustomBackColor = true;
            this.chkXeNgoai.UseCustomForeColor = true;
            this.chkXeNgoai.UseSelectable = true;
            this.chkXeNgoai.UseStyleColors = true;
            this.chkXeNgoai.UseVisualStyleBackColor = false;
            this.chkXeNgoai.CheckedChanged += new System.EventHandler(this.chkXeNgoai_CheckedChanged);
            //
            // txtGhiChu
            //
            this.txtGhiChu.aaForeColor = System.Drawing.Color.Black;
            this.txtGhiChu.aaLabelWidth = 120;
            this.txtGhiChu.aaMultiline = false;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.White;
            this.txtGhiChu.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtGhiChu.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGhiChu.Label = "Ghi chú";
            this.txtGhiChu.Location = new System.Drawing.Point(7, 135);
            this.txtGhiChu.MaxLength = 0;
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.Size = new System.Drawing.Size(634, 25);
            this.txtGhiChu.TabIndex = 25;
            this.txtGhiChu.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtGhiChu_KeyDown);
            //
            // cboNhaXe
            //
            this.cboNhaXe.aaCodeWidth = 120;
            this.cboNhaXe.aaLabel = "Nhà xe";
            this.cboNhaXe.aaLabelWidth = 120;
            this.cboNhaXe.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboNhaXe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboNhaXe.BackColor = System.Drawing.Color.White;
            this.cboNhaXe.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboNhaXe.Label = "Nhà xe";
            this.cboNhaXe.Location = new System.Drawing.Point(7, 104);
            this.cboNhaXe.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboNhaXe.Name = "cboNhaXe";
            this.cboNhaXe.Size = new System.Drawing.Size(427, 25);
            this.cboNhaXe.TabIndex = 24;
            //
            // cboTaiXe
            //
            this.cboTaiXe.aaCodeWidth = 120;
            this.cboTaiXe.aaLabel = "Tài xế";
            this.cboTaiXe.aaLabelWidth = 120;
            this.cboTaiXe.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboTaiXe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboTaiXe.BackColor = System.Drawing.Color.White;
            this.cboTaiXe.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboTaiXe.Label = "Tài xế";
            this.cboTaiXe.Location = new System.Drawing.Point(9, 11);
            this.cboTaiXe.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboTaiXe.Name = "cboTaiXe";
            this.cboTaiXe.Size = new System.Drawing.Size(425, 25);
            this.cboTaiXe.TabIndex = 23;
            //
            // cboPhuXe
            //
            this.cboPhuXe.aaCodeWidth = 120;
            this.cboPhuXe.aaLabel = "Phụ xe";
            this.cboPhuXe.aaLabelWidth = 120;
            this.cboPhuXe.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboPhuXe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboPhuXe.BackColor = System.Drawing.Color.White;
            this.cboPhuXe.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboPhuXe.Label = "Phụ xe";
            this.cboPhuXe.Location = new System.Drawing.Point(8, 42);
            this.cboPhuXe.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboPhuXe.Name = "cboPhuXe";
            this.cboPhuXe.Size = new System.Drawing.Size(426, 25);
            this.cboPhuXe.TabIndex = 11;
            //
            // dtpNgayHT
            //
            this.dtpNgayHT.aaLabelWidth = 120;
            this.dtpNgayHT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayHT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHT.BackColor = System.Drawing.Color.White;
            this.dtpNgayHT.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayHT.Label = "Ngày HT";
            this.dtpNgayHT.Location = new System.Drawing.Point(947, 16);
            this.dtpNgayHT.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayHT.Name = "dtpNgayHT";
            this.dtpNgayHT.Size = new System.Drawing.Size(275, 28);
            this.dtpNgayHT.TabIndex = 23;
            this.dtpNgayHT.UseCustomBackColor = false;
            //
            // txtMaCNBP
            //
            this.txtMaCNBP.aaForeColor = System.Drawing.Color.Gray;
            this.txtMaCNBP.aaLabelWidth = 120;
            this.txtMaCNBP.aaMultiline = false;
            this.txtMaCNBP.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaCNBP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMaCNBP.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaCNBP.BackColor = System.Drawing.Color.White;
            this.txtMaCNBP.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMaCNBP.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaCNBP.Label = "MaCNBP";
            this.txtMaCNBP.Location = new System.Drawing.Point(949, 268);
            this.txtMaCNBP.MaxLength = 0;
            this.txtMaCNBP.Name = "txtMaCNBP";
            this.txtMaCNBP.Size = new System.Drawing.Size(275, 25);
            this.txtMaCNBP.TabIndex = 27;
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
            this.chkKhoaSo.Location = new System.Drawing.Point(1097, 241);
            this.chkKhoaSo.Margin = new System.Windows.Forms.Padding(4);
            this.chkKhoaSo.Name = "chkKhoaSo";
            this.chkKhoaSo.Size = new System.Drawing.Size(127, 20);
            this.chkKhoaSo.TabIndex = 184;
            this.chkKhoaSo.Text = "Khóa sổ chứng từ";
            this.chkKhoaSo.UseCustomBackColor = false;
            this.chkKhoaSo.UseCustomForeColor = false;
            this.chkKhoaSo.UseSelectable = false;
            this.chkKhoaSo.UseStyleColors = false;
            this.chkKhoaSo.UseVisualStyleBackColor = false;
            //
            // txtLoaiCT
            //
            this.txtLoaiCT.aaForeColor = System.Drawing.Color.Gray;
            this.txtLoaiCT.aaLabelWidth = 120;
            this.txtLoaiCT.aaMultiline = false;
            this.txtLoaiCT.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtLoaiCT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLoaiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtLoaiCT.BackColor = System.Drawing.Color.Transparent;
            this.txtLoaiCT.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtLoaiCT.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLoaiCT.Label = "Loại CT";
            this.txtLoaiCT.Location = new System.Drawing.Point(948, 48);
            this.txtLoaiCT.MaxLength = 0;
            this.txtLoaiCT.Name = "txtLoaiCT";
            this.txtLoaiCT.Size = new System.Drawing.Size(275, 25);
            this.txtLoaiCT.TabIndex = 185;
            //
            // cboMaNVLap
            //
            this.cboMaNVLap.aaLabel = "NV lập phiếu";
            this.cboMaNVLap.aaMaxDropDownItems = 6;
            this.cboMaNVLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVLap.BackColor = System.Drawing.Color.Transparent;
            this.cboMaNVLap.Enabled = false;
            this.cboMaNVLap.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaNVLap.Label = "NV lập phiếu";
            this.cboMaNVLap.Location = new System.Drawing.Point(0, 14);
            this.cboMaNVLap.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNVLap.Name = "cboMaNVLap";
            this.cboMaNVLap.Size = new System.Drawing.Size(481, 25);
            this.cboMaNVLap.TabIndex = 204;
            //
            // cboMaKho
            //
            this.cboMaKho.aaLabel = "Kho hàng";
            this.cboMaKho.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKho.BackColor = System.Drawing.Color.Transparent;
            this.cboMaKho.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaKho.Label = "Kho hàng";
            this.cboMaKho.Location = new System.Drawing.Point(0, 76);
            this.cboMaKho.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKho.Name = "cboMaKho";
            this.cboMaKho.Size = new System.Drawing.Size(481, 24);
            this.cboMaKho.TabIndex = 207;
            this.cboMaKho.aaItemChanged += new System.EventHandler(this.cboMaKho_aaItemChanged);
            //
            // txtTongTien
            //
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 90;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.Label = "Tổng tiền";
            this.txtTongTien.Location = new System.Drawing.Point(1004, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(227, 25);
            this.txtTongTien.TabIndex = 10;
            //
            // txtTongCuocVC
            //
            this.txtTongCuocVC.aaForeColor = System.Drawing.Color.Black;
            this.txtTongCuocVC.aaLabelWidth = 150;
            this.txtTongCuocVC.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongCuocVC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongCuocVC.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongCuocVC.BackColor = System.Drawing.Color.Transparent;
            this.txtTongCuocVC.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongCuocVC.Label = "Tiền cước vận chuyển";
            this.txtTongCuocVC.Location = new System.Drawing.Point(28, 5);
            this.txtTongCuocVC.Name = "txtTongCuocVC";
            this.txtTongCuocVC.Size = new System.Drawing.Size(345, 25);
            this.txtTongCuocVC.TabIndex = 9;
            //
            // cboMaBG
            //
            this.cboMaBG.aaLabel = "Bảng giá HH";
            this.cboMaBG.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaBG.BackColor = System.Drawing.Color.Transparent;
            this.cboMaBG.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaBG.Label = "Bảng giá HH";
            this.cboMaBG.Location = new System.Drawing.Point(0, 44);
            this.cboMaBG.Margin = new System.Windows.Forms.Padding(0);
            this.cboMaBG.Name = "cboMaBG";
            this.cboMaBG.Size = new System.Drawing.Size(481, 25);
            this.cboMaBG.TabIndex = 212;
            //
            // txtTienThue
            //
            this.txtTienThue.aaForeColor = System.Drawing.Color.Black;
            this.txtTienThue.aaLabelWidth = 65;
            this.txtTienThue.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienThue.AllowEdit = false;
            this.txtTienThue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienThue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienThue.BackColor = System.Drawing.Color.Transparent;
            this.txtTienThue.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienThue.Label = "Tiền VAT";
            this.txtTienThue.Location = new System.Drawing.Point(738, 5);
            this.txtTienThue.Name = "txtTienThue";
            this.txtTienThue.Size = new System.Drawing.Size(196, 26);
            this.txtTienThue.TabIndex = 247;
            this.txtTienThue.Tag = "";
            //
            // txtTienCK
            //
            this.txtTienCK.aaForeColor = System.Drawing.Color.Black;
            this.txtTienCK.aaLabelWidth = 65;
            this.txtTienCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCK.AllowEdit = false;
            this.txtTienCK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCK.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCK.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCK.Label = "Tiền CK";
            this.txtTienCK.Location = new System.Drawing.Point(432, 5);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.Size = new System.Drawing.Size(196, 26);
            this.txtTienCK.TabIndex = 246;
            this.txtTienCK.Tag = "";
            //
            // cbo
            //
            this.cbo.aaCodeWidth = 160;
            this.cbo.aaLabel = "Label1";
            this.cbo.aaLabelWidth = 0;
            this.cbo.aaVisibleAddNew = true;
            this.cbo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cbo.BackColor = System.Drawing.Color.White;
            this.cbo.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbo.Location = new System.Drawing.Point(476, 91);
            this.cbo.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cbo.Name = "cbo";
            this.cbo.Size = new System.Drawing.Size(395, 25);
            this.cbo.TabIndex = 316;
            this.cbo.Visible = false;
            //
            // txtTienDauDM
            //
            this.txtTienDauDM.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienDauDM.aaLabelWidth = 120;
            this.txtTienDauDM.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienDauDM.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienDauDM.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienDauDM.BackColor = System.Drawing.Color.Transparent;
            this.txtTienDauDM.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienDauDM.Label = "Tiền dầu ĐM";
            this.txtTienDauDM.Location = new System.Drawing.Point(797, 15);
            this.txtTienDauDM.Name = "txtTienDauDM";
            this.txtTienDauDM.Size = new System.Drawing.Size(277, 25);
            this.txtTienDauDM.TabIndex = 8;
            this.txtTienDauDM.Validated += new System.EventHandler(this.txtTienDauDM_Validated);
            //
            // tabQuyetToanCP
            //
            this.tabQuyetToanCP.Controls.Add(this.gCP);
            this.tabQuyetToanCP.HorizontalScrollbarBarColor = true;
            this.tabQuyetToanCP.HorizontalScrollbarHighlightOnWheel = false;
            this.tabQuyetToanCP.HorizontalScrollbarSize = 10;
            this.tabQuyetToanCP.Location = new System.Drawing.Point(4, 38);
            this.tabQuyetToanCP.Name = "tabQuyetToanCP";
            this.tabQuyetToanCP.Size = new System.Drawing.Size(1228, 369);
            this.tabQuyetToanCP.TabIndex = 2;
            this.tabQuyetToanCP.Text = "Quyết toán chi phí";
            this.tabQuyetToanCP.VerticalScrollbarBarColor = true;
            this.tabQuyetToanCP.VerticalScrollbarHighlightOnWheel = false;
            this.tabQuyetToanCP.VerticalScrollbarSize = 10;
            //
            // gCP
            //
            this.gCP.aaColNotNull = "MaPhi,ID1,TongTien";
            this.gCP.AllowAddNew = true;
            this.gCP.AllowDelete = true;
            this.gCP.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gCP.ExtendLastCol = true;
            this.gCP.Location = new System.Drawing.Point(0, 3);
            this.gCP.Name = "gCP";
            this.gCP.Size = new System.Drawing.Size(1225, 363);
            this.gCP.TabIndex = 66;
            this.gCP.AfterEdit += new System.EventHandler<PrineVo.FlatEditEventArgs>(this.gCP_AfterEdit);
            this.gCP.AfterAddRow += new System.EventHandler<PrineVo.FlatEditEventArgs>(this.gCP_AfterAddRow);
            //
            // txtID1LDX
            //
            this.txtID1LDX.aaForeColor = System.Drawing.Color.Gray;
            this.txtID1LDX.aaLabelWidth = 120;
            this.txtID1LDX.aaMultiline = false;
            this.txtID1LDX.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID1LDX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtID1LDX.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID1LDX.BackColor = System.Drawing.Color.White;
            this.txtID1LDX.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtID1LDX.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID1LDX.Label = "ID1 LDX";
            this.txtID1LDX.Location = new System.Drawing.Point(651, 16);
            this.txtID1LDX.MaxLength = 0;
            this.txtID1LDX.Name = "txtID1LDX";
            this.txtID1LDX.Size = new System.Drawing.Size(275, 25);
            this.txtID1LDX.TabIndex = 27;
            //
            // txtID1Ref
            //
            this.txtID1Ref.aaForeColor = System.Drawing.Color.Gray;
            this.txtID1Ref.aaLabelWidth = 120;
            this.txtID1Ref.aaMultiline = false;
            this.txtID1Ref.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID1Ref.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtID1Ref.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID1Ref.BackColor = System.Drawing.Color.White;
            this.txtID1Ref.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtID1Ref.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID1Ref.Label = "ID1  Ref";
            this.txtID1Ref.Location = new System.Drawing.Point(651, 48);
            this.txtID1Ref.MaxLength = 0;
            this.txtID1Ref.Name = "txtID1Ref";
            this.txtID1Ref.Size = new System.Drawing.Size(275, 25);
            this.txtID1Ref.TabIndex = 27;
            //
            // txtID2Ref
            //
            this.txtID2Ref.aaForeColor = System.Drawing.Color.Gray;
            this.txtID2Ref.aaLabelWidth = 120;
            this.txtID2Ref.aaMultiline = false;
            this.txtID2Ref.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2Ref.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtID2Ref.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2Ref.BackColor = System.Drawing.Color.White;
            this.txtID2Ref.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtID2Ref.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID2Ref.Label = "ID2  Ref";
            this.txtID2Ref.Location = new System.Drawing.Point(651, 80);
            this.txtID2Ref.MaxLength = 0;
            this.txtID2Ref.Name = "txtID2Ref";
            this.txtID2Ref.Size = new System.Drawing.Size(275, 25);
            this.txtID2Ref.TabIndex = 27;
            //
            // txtSoCont
            //
            this.txtSoCont.aaForeColor = System.Drawing.Color.Gray;
            this.txtSoCont.aaLabelWidth = 120;
            this.txtSoCont.aaMultiline = false;
            this.txtSoCont.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSoCont.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSoCont.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoCont.BackColor = System.Drawing.Color.White;
            this.txtSoCont.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtSoCont.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoCont.Label = "Số Cont";
            this.txtSoCont.Location = new System.Drawing.Point(651, 112);
            this.txtSoCont.MaxLength = 0;
            this.txtSoCont.Name = "txtSoCont";
            this.txtSoCont.Size = new System.Drawing.Size(275, 25);
            this.txtSoCont.TabIndex = 27;
            //
            // txtSoSeal
            //
            this.txtSoSeal.aaForeColor = System.Drawing.Color.Gray;
            this.txtSoSeal.aaLabelWidth = 120;
            this.txtSoSeal.aaMultiline = false;
            this.txtSoSeal.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSoSeal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSoSeal.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoSeal.BackColor = System.Drawing.Color.White;
            this.txtSoSeal.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtSoSeal.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoSeal.Label = "Số Seal";
            this.txtSoSeal.Location = new System.Drawing.Point(651, 144);
            this.txtSoSeal.MaxLength = 0;
            this.txtSoSeal.Name = "txtSoSeal";
            this.txtSoSeal.Size = new System.Drawing.Size(275, 25);
            this.txtSoSeal.TabIndex = 27;
            //
            // txtSoToKhai
            //
            this.txtSoToKhai.aaForeColor = System.Drawing.Color.Gray;
            this.txtSoToKhai.aaLabelWidth = 120;
            this.txtSoToKhai.aaMultiline = false;
            this.txtSoToKhai.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSoToKhai.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSoToKhai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoToKhai.BackColor = System.Drawing.Color.White;
            this.txtSoToKhai.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtSoToKhai.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoToKhai.Label = "Số Tờ Khai";
            this.txtSoToKhai.Location = new System.Drawing.Point(651, 176);
            this.txtSoToKhai.MaxLength = 0;
            this.txtSoToKhai.Name = "txtSoToKhai";
            this.txtSoToKhai.Size = new System.Drawing.Size(275, 25);
            this.txtSoToKhai.TabIndex = 27;
            //
            // txtTongDMDau
            //
            this.txtTongDMDau.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongDMDau.aaLabelWidth = 150;
            this.txtTongDMDau.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongDMDau.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongDMDau.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongDMDau.BackColor = System.Drawing.Color.White;
            this.txtTongDMDau.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongDMDau.FormatType = PrineVo.AdaTxtFormat.Decimal;
            this.txtTongDMDau.Label = "Định mức dầu (Lít)";
            this.txtTongDMDau.Location = new System.Drawing.Point(147, 15);
            this.txtTongDMDau.Name = "txtTongDMDau";
            this.txtTongDMDau.Size = new System.Drawing.Size(294, 25);
            this.txtTongDMDau.TabIndex = 27;
            //
            // txtTongDauTT
            //
            this.txtTongDauTT.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongDauTT.aaLabelWidth = 150;
            this.txtTongDauTT.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongDauTT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongDauTT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongDauTT.BackColor = System.Drawing.Color.White;
            this.txtTongDauTT.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongDauTT.FormatType = PrineVo.AdaTxtFormat.Decimal;
            this.txtTongDauTT.Label = "Dầu đổ TT (Lít)";
            this.txtTongDauTT.Location = new System.Drawing.Point(147, 46);
            this.txtTongDauTT.Name = "txtTongDauTT";
            this.txtTongDauTT.Size = new System.Drawing.Size(294, 25);
            this.txtTongDauTT.TabIndex = 27;
            this.txtTongDauTT.Validated += new System.EventHandler(this.txtTongDauTT_Validated);
            //
            // txtDonGiaDau
            //
            this.txtDonGiaDau.aaForeColor = System.Drawing.Color.Gray;
            this.txtDonGiaDau.aaLabelWidth = 120;
            this.txtDonGiaDau.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtDonGiaDau.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDonGiaDau.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDonGiaDau.BackColor = System.Drawing.Color.Transparent;
            this.txtDonGiaDau.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDonGiaDau.FormatType = PrineVo.AdaTxtFormat.Money;
            this.txtDonGiaDau.Label = "Đơn giá dầu";
            this.txtDonGiaDau.Location = new System.Drawing.Point(465, 30);
            this.txtDonGiaDau.Name = "txtDonGiaDau";
            this.txtDonGiaDau.Size = new System.Drawing.Size(277, 25);
            this.txtDonGiaDau.TabIndex = 28;
            this.txtDonGiaDau.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtDonGiaDau_aaTextChanged);
            //
            // groupBox3
            //
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.txtTongDMDau);
            this.groupBox3.Controls.Add(this.txtTongDauTT);
            this.groupBox3.Controls.Add(this.txtTienDauTT);
            this.groupBox3.Controls.Add(this.txtDonGiaDau);
            this.groupBox3.Controls.Add(this.txtTienDauDM);
            this.groupBox3.Location = new System.Drawing.Point(0, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(1226, 80);
            this.groupBox3.TabIndex = 1518;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Thông tin nhiên liệu";
            //
            // LG_QuyetToanVC
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 673);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.grpRight);
            this.Name = "LG_QuyetToanVC";
            this.Text = "Quyết toán vận chuyển";
            this.Load += new System.EventHandler(this.LG_QuyetToanVC_Load);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.Controls.SetChildIndex(this.grpRight, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            this.tabPageMore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.grpRight.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabQuyetToanCP.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gCP)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox grpRight;
        private PrineVo.SydaraComboBox cboLoaiXe;
        private PrineVo.TextEditor txtID2;
        private PrineVo.DateEditor dtpNgayLap;
        private PrineVo.DateEditor dtpNgayDi;
        private PrineVo.DateEditor dtpNgayVe;
        private System.Windows.Forms.GroupBox groupBox1;
        private PrineVo.SydaraComboBox cboSoXe;
        private System.Windows.Forms.GroupBox groupBox2;
        private PrineVo.TextEditor txtGhiChu;
        private PrineVo.SydaraComboBox cboNhaXe;
        private PrineVo.SydaraComboBox cboTaiXe;
        private PrineVo.SydaraComboBox cboPhuXe;
        private PrineVo.AdaCheckBox chkXeNgoai;
        private PrineVo.SydaraComboBox cboTrangThaiCT;
        private PrineVo.DateEditor dtpNgayHT;
        private PrineVo.TextEditor txtMaCNBP;
        public PrineVo.AdaCheckBox chkKhoaSo;
        public PrineVo.TextEditor txtLoaiCT;
        private PrineVo.SydaraComboBox cboMaNVLap;
        private PrineVo.SydaraComboBox cboMaKho;
        private PrineVo.SydaraNumber txtTongTien;
        private PrineVo.SydaraNumber txtTongChiPhi;
        private PrineVo.SydaraNumber txtTongCuocVC;
        private PrineVo.SydaraComboBox cboSoMooc;
        private PrineVo.SydaraComboBox cboLoaiDHVC;
        private PrineVo.SydaraComboBox cboMaBG;
        private PrineVo.SydaraNumber txtTienThue;
        private PrineVo.SydaraNumber txtTienCK;
        private PrineVo.SydaraComboBox cbo;
        private PrineVo.SydaraNumber txtTongTamUng;
        private PrineVo.SydaraNumber txtTienDauTT;
        private PrineVo.SydaraNumber txtTongTienTX;
        private PrineVo.SydaraNumber txtTongTienXN;
        private PrineVo.SydaraNumber txtTienDauDM;
        private MetroFramework.Controls.MetroTabPage tabQuyetToanCP;
        private PrineVo.FlatGrid gCP;
        public PrineVo.TextEditor txtID2LDX;
        private PrineVo.TextEditor txtID1LDX;
        private PrineVo.TextEditor txtID1Ref;
        private PrineVo.TextEditor txtID2Ref;
        private PrineVo.TextEditor txtSoCont;
        private PrineVo.TextEditor txtSoSeal;
        private PrineVo.TextEditor txtSoToKhai;
        private PrineVo.SydaraNumber txtTongDMDau;
        private PrineVo.SydaraNumber txtTongDauTT;
        private PrineVo.SydaraNumber txtDonGiaDau;
        private PrineVo.SydaraNumber txtTongThuHo;
        private PrineVo.SydaraNumber txtTongChiHo;
        private PrineVo.SydaraNumber txtTongKM;
        private System.Windows.Forms.GroupBox groupBox3;
    }
}
