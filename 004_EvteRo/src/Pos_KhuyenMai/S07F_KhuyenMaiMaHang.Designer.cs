namespace EvteRo.Pos_KhuyenMai
{
    partial class S07F_KhuyenMaiMaHang
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox grpLeft;
        private PrineVo.SydaraComboBox cboApDungKM;
        private PrineVo.SydaraComboBox cboNhomHang;
        private PrineVo.TextEditor txtGhiChu;
        private PrineVo.TextEditor txtTenKM_V;
        private System.Windows.Forms.GroupBox grpRight;
        private PrineVo.DateEditor dtpNgayBatDau;
        private PrineVo.SydaraNumber txtTienCK;
        private PrineVo.DateEditor dtpNgayKetThuc;
        private PrineVo.SydaraNumber txtCK;
        private PrineVo.AdaCheckBox chkKetThuc;
        private PrineVo.TextEditor txtID2;
        public PrineVo.SydaraComboBox cboMaNVLap;
        public FontAwesome.Sharp.IconButton btnChonNhanh;
        private PrineVo.TextEditor txtID1;
        private PrineVo.AdaCheckBox chkUpdateCK;
        private PrineVo.AdaCheckBox chkUpdateGia;
        private PrineVo.SydaraNumber txtGiaTriPhanDoan;
        private PrineVo.SydaraNumber txtSoLanPhanDoan;
        private PrineVo.AdaCheckBox chkApDungPhanDoan;
        private PrineVo.SydaraComboBox cboMaBG;
        private PrineVo.SydaraComboBox cboColApDungGT;
        private PrineVo.SydaraComboBox cbo;
        public PrineVo.SydaraSearch txtTimKiem;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;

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
            this.grpLeft = new System.Windows.Forms.GroupBox();
            this.cboMaBG = new PrineVo.SydaraComboBox();
            this.btnChonNhanh = new FontAwesome.Sharp.IconButton();
            this.cboApDungKM = new PrineVo.SydaraComboBox();
            this.cboNhomHang = new PrineVo.SydaraComboBox();
            this.chkUpdateCK = new PrineVo.AdaCheckBox();
            this.txtSoLanPhanDoan = new PrineVo.SydaraNumber();
            this.txtTienCK = new PrineVo.SydaraNumber();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.txtTimKiem = new PrineVo.SydaraSearch();
            this.cboColApDungGT = new PrineVo.SydaraComboBox();
            this.chkApDungPhanDoan = new PrineVo.AdaCheckBox();
            this.chkUpdateGia = new PrineVo.AdaCheckBox();
            this.txtGiaTriPhanDoan = new PrineVo.SydaraNumber();
            this.txtCK = new PrineVo.SydaraNumber();
            this.txtGhiChu = new PrineVo.TextEditor();
            this.txtTenKM_V = new PrineVo.TextEditor();
            this.grpRight = new System.Windows.Forms.GroupBox();
            this.dtpNgayBatDau = new PrineVo.DateEditor();
            this.dtpNgayKetThuc = new PrineVo.DateEditor();
            this.chkKetThuc = new PrineVo.AdaCheckBox();
            this.txtID2 = new PrineVo.TextEditor();
            this.cboMaNVLap = new PrineVo.SydaraComboBox();
            this.txtID1 = new PrineVo.TextEditor();
            this.cbo = new PrineVo.SydaraComboBox();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.grpLeft.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.grpRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(10, 460);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 241);
            this.tabFormInfo.Size = new System.Drawing.Size(1236, 224);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.cbo);
            this.tabPageInfo.Size = new System.Drawing.Size(1228, 180);
            this.tabPageInfo.Controls.SetChildIndex(this.gFooter, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.cbo, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Controls.Add(this.txtID1);
            this.tabPageMore.Controls.Add(this.cboMaNVLap);
            this.tabPageMore.Size = new System.Drawing.Size(1228, 180);
            this.tabPageMore.Controls.SetChildIndex(this.cboMaNVLap, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtID1, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang";
            this.g.Location = new System.Drawing.Point(0, 3);
            this.g.RowTemplate.Height = 32;
            this.g.Size = new System.Drawing.Size(1226, 120);
            // 
            // gFooter
            // 
            this.gFooter.Location = new System.Drawing.Point(0, 123);
            this.gFooter.Size = new System.Drawing.Size(1226, 28);
            // 
            // pnTop
            // 
            this.pnTop.Location = new System.Drawing.Point(180, 1);
            this.pnTop.Size = new System.Drawing.Size(1056, 48);
            // 
            // pnMore
            // 
            this.pnMore.Location = new System.Drawing.Point(251, 239);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1340, 1);
            // 
            // grpLeft
            // 
            this.grpLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpLeft.Controls.Add(this.cboMaBG);
            this.grpLeft.Controls.Add(this.btnChonNhanh);
            this.grpLeft.Controls.Add(this.cboApDungKM);
            this.grpLeft.Controls.Add(this.cboNhomHang);
            this.grpLeft.Controls.Add(this.chkUpdateCK);
            this.grpLeft.Controls.Add(this.txtSoLanPhanDoan);
            this.grpLeft.Controls.Add(this.txtTienCK);
            this.grpLeft.Controls.Add(this.flowLayoutPanel1);
            this.grpLeft.Controls.Add(this.chkApDungPhanDoan);
            this.grpLeft.Controls.Add(this.chkUpdateGia);
            this.grpLeft.Controls.Add(this.txtGiaTriPhanDoan);
            this.grpLeft.Controls.Add(this.txtCK);
            this.grpLeft.Location = new System.Drawing.Point(2, 56);
            this.grpLeft.Name = "grpLeft";
            this.grpLeft.Size = new System.Drawing.Size(793, 187);
            this.grpLeft.TabIndex = 1518;
            this.grpLeft.TabStop = false;
            // 
            // cboMaBG
            // 
            this.cboMaBG.aaCodeWidth = 150;
            this.cboMaBG.aaLabel = "Lấy giá theo";
            this.cboMaBG.aaLabelWidth = 150;
            this.cboMaBG.aaParaNameFilter = null;
            this.cboMaBG.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaBG.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaBG.BackColor = System.Drawing.Color.White;
            this.cboMaBG.FetchOnCascade = true;
            this.cboMaBG.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaBG.Label = "Lấy giá theo";
            this.cboMaBG.Location = new System.Drawing.Point(6, 65);
            this.cboMaBG.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaBG.Name = "cboMaBG";
            this.cboMaBG.Size = new System.Drawing.Size(592, 25);
            this.cboMaBG.TabIndex = 1513;
            // 
            // btnChonNhanh
            // 
            this.btnChonNhanh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChonNhanh.AutoSize = true;
            this.btnChonNhanh.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnChonNhanh.IconColor = System.Drawing.Color.Black;
            this.btnChonNhanh.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnChonNhanh.IconSize = 22;
            this.btnChonNhanh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnChonNhanh.Location = new System.Drawing.Point(621, 92);
            this.btnChonNhanh.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.btnChonNhanh.Name = "btnChonNhanh";
            this.btnChonNhanh.Size = new System.Drawing.Size(98, 30);
            this.btnChonNhanh.TabIndex = 1512;
            this.btnChonNhanh.Tag = "L";
            this.btnChonNhanh.Text = "Chọn nhanh";
            this.btnChonNhanh.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnChonNhanh.Click += new System.EventHandler(this.btnChonNhanh_Click);
            // 
            // cboApDungKM
            // 
            this.cboApDungKM.aaCodeWidth = 150;
            this.cboApDungKM.aaLabel = "Đối tượng áp dụng";
            this.cboApDungKM.aaLabelWidth = 150;
            this.cboApDungKM.aaParaNameFilter = null;
            this.cboApDungKM.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboApDungKM.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboApDungKM.BackColor = System.Drawing.Color.White;
            this.cboApDungKM.FetchOnCascade = true;
            this.cboApDungKM.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboApDungKM.Label = "Đối tượng áp dụng";
            this.cboApDungKM.Location = new System.Drawing.Point(6, 12);
            this.cboApDungKM.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboApDungKM.Name = "cboApDungKM";
            this.cboApDungKM.Size = new System.Drawing.Size(592, 25);
            this.cboApDungKM.TabIndex = 167;
            this.cboApDungKM.Tag = "";
            // 
            // cboNhomHang
            // 
            this.cboNhomHang.aaCodeWidth = 150;
            this.cboNhomHang.aaLabel = "Nhóm hàng";
            this.cboNhomHang.aaLabelWidth = 150;
            this.cboNhomHang.aaParaNameFilter = null;
            this.cboNhomHang.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboNhomHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboNhomHang.BackColor = System.Drawing.Color.White;
            this.cboNhomHang.FetchOnCascade = true;
            this.cboNhomHang.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboNhomHang.Label = "Nhóm hàng";
            this.cboNhomHang.Location = new System.Drawing.Point(6, 38);
            this.cboNhomHang.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboNhomHang.Name = "cboNhomHang";
            this.cboNhomHang.Size = new System.Drawing.Size(592, 25);
            this.cboNhomHang.TabIndex = 167;
            this.cboNhomHang.Tag = "N";
            // 
            // chkUpdateCK
            // 
            this.chkUpdateCK.aaLabel = "Áp dụng cho chiết khấu";
            this.chkUpdateCK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkUpdateCK.AutoSize = true;
            this.chkUpdateCK.BackColor = System.Drawing.Color.White;
            this.chkUpdateCK.Checked = true;
            this.chkUpdateCK.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUpdateCK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkUpdateCK.Label = "Áp dụng cho chiết khấu";
            this.chkUpdateCK.Location = new System.Drawing.Point(622, 41);
            this.chkUpdateCK.Margin = new System.Windows.Forms.Padding(4);
            this.chkUpdateCK.Name = "chkUpdateCK";
            this.chkUpdateCK.Size = new System.Drawing.Size(164, 20);
            this.chkUpdateCK.TabIndex = 2;
            this.chkUpdateCK.Text = "Áp dụng cho chiết khấu";
            this.chkUpdateCK.UseCustomBackColor = false;
            this.chkUpdateCK.UseCustomForeColor = false;
            this.chkUpdateCK.UseSelectable = false;
            this.chkUpdateCK.UseStyleColors = false;
            this.chkUpdateCK.UseVisualStyleBackColor = false;
            this.chkUpdateCK.CheckedChanged += new System.EventHandler(this.chkUpdateCK_CheckedChanged);
            // 
            // txtSoLanPhanDoan
            // 
            this.txtSoLanPhanDoan.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSoLanPhanDoan.aaLabelWidth = 131;
            this.txtSoLanPhanDoan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSoLanPhanDoan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSoLanPhanDoan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoLanPhanDoan.BackColor = System.Drawing.Color.White;
            this.txtSoLanPhanDoan.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoLanPhanDoan.Label = "Số lần phân đoạn";
            this.txtSoLanPhanDoan.Location = new System.Drawing.Point(311, 121);
            this.txtSoLanPhanDoan.Name = "txtSoLanPhanDoan";
            this.txtSoLanPhanDoan.Size = new System.Drawing.Size(287, 26);
            this.txtSoLanPhanDoan.TabIndex = 170;
            this.txtSoLanPhanDoan.Tag = "N";
            // 
            // txtTienCK
            // 
            this.txtTienCK.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTienCK.aaLabelWidth = 120;
            this.txtTienCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCK.BackColor = System.Drawing.Color.White;
            this.txtTienCK.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCK.Label = "Tiền CK";
            this.txtTienCK.Location = new System.Drawing.Point(311, 94);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.Size = new System.Drawing.Size(287, 26);
            this.txtTienCK.TabIndex = 170;
            this.txtTienCK.Tag = "N";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.txtTimKiem);
            this.flowLayoutPanel1.Controls.Add(this.cboColApDungGT);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(6, 150);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(806, 31);
            this.flowLayoutPanel1.TabIndex = 1524;
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.AllowEdit = true;
            // 
            // txtTimKiem.CustomButton
            // 
            this.txtTimKiem.CustomButton.Image = null;
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(197, 2);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.CustomButton.Visible = false;
            this.txtTimKiem.FlatGrid = this.g;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new System.Drawing.Point(3, 3);
            this.txtTimKiem.MaximumSize = new System.Drawing.Size(300, 26);
            this.txtTimKiem.MaxLength = 32767;
            this.txtTimKiem.MinimumSize = new System.Drawing.Size(150, 26);
            this.txtTimKiem.Name = "txtTimKiem";
            this.txtTimKiem.OnRemoteSearch = null;
            this.txtTimKiem.PasswordChar = '\0';
            this.txtTimKiem.PromptText = "Tìm kiếm";
            this.txtTimKiem.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTimKiem.SelectedText = "";
            this.txtTimKiem.SelectionLength = 0;
            this.txtTimKiem.SelectionStart = 0;
            this.txtTimKiem.ShortcutsEnabled = true;
            this.txtTimKiem.ShowButton = true;
            this.txtTimKiem.Size = new System.Drawing.Size(221, 26);
            this.txtTimKiem.TabIndex = 1514;
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // cboColApDungGT
            // 
            this.cboColApDungGT.aaCodeWidth = 90;
            this.cboColApDungGT.aaLabel = "Col áp dụng sét giá trị phân đoạn";
            this.cboColApDungGT.aaLabelWidth = 250;
            this.cboColApDungGT.aaParaNameFilter = null;
            this.cboColApDungGT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboColApDungGT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboColApDungGT.BackColor = System.Drawing.Color.White;
            this.cboColApDungGT.FetchOnCascade = true;
            this.cboColApDungGT.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboColApDungGT.Label = "Col áp dụng sét giá trị phân đoạn";
            this.cboColApDungGT.Location = new System.Drawing.Point(232, 5);
            this.cboColApDungGT.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboColApDungGT.Name = "cboColApDungGT";
            this.cboColApDungGT.Size = new System.Drawing.Size(486, 25);
            this.cboColApDungGT.TabIndex = 1513;
            this.cboColApDungGT.aaItemChanged += new System.EventHandler(this.cboColApDungGT_aaItemChanged);
            // 
            // chkApDungPhanDoan
            // 
            this.chkApDungPhanDoan.aaLabel = "Áp dụng phân đoạn";
            this.chkApDungPhanDoan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkApDungPhanDoan.AutoSize = true;
            this.chkApDungPhanDoan.BackColor = System.Drawing.Color.White;
            this.chkApDungPhanDoan.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkApDungPhanDoan.Label = "Áp dụng phân đoạn";
            this.chkApDungPhanDoan.Location = new System.Drawing.Point(622, 67);
            this.chkApDungPhanDoan.Margin = new System.Windows.Forms.Padding(4);
            this.chkApDungPhanDoan.Name = "chkApDungPhanDoan";
            this.chkApDungPhanDoan.Size = new System.Drawing.Size(143, 20);
            this.chkApDungPhanDoan.TabIndex = 2;
            this.chkApDungPhanDoan.Text = "Áp dụng phân đoạn";
            this.chkApDungPhanDoan.UseCustomBackColor = false;
            this.chkApDungPhanDoan.UseCustomForeColor = false;
            this.chkApDungPhanDoan.UseSelectable = false;
            this.chkApDungPhanDoan.UseStyleColors = false;
            this.chkApDungPhanDoan.UseVisualStyleBackColor = false;
            this.chkApDungPhanDoan.CheckedChanged += new System.EventHandler(this.chkApDungPhanDoan_CheckedChanged);
            // 
            // chkUpdateGia
            // 
            this.chkUpdateGia.aaLabel = "Áp dụng cho giá bán";
            this.chkUpdateGia.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkUpdateGia.AutoSize = true;
            this.chkUpdateGia.BackColor = System.Drawing.Color.White;
            this.chkUpdateGia.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkUpdateGia.Label = "Áp dụng cho giá bán";
            this.chkUpdateGia.Location = new System.Drawing.Point(622, 12);
            this.chkUpdateGia.Margin = new System.Windows.Forms.Padding(4);
            this.chkUpdateGia.Name = "chkUpdateGia";
            this.chkUpdateGia.Size = new System.Drawing.Size(149, 20);
            this.chkUpdateGia.TabIndex = 2;
            this.chkUpdateGia.Text = "Áp dụng cho giá bán";
            this.chkUpdateGia.UseCustomBackColor = false;
            this.chkUpdateGia.UseCustomForeColor = false;
            this.chkUpdateGia.UseSelectable = false;
            this.chkUpdateGia.UseStyleColors = false;
            this.chkUpdateGia.UseVisualStyleBackColor = false;
            this.chkUpdateGia.CheckedChanged += new System.EventHandler(this.chkUpdateGia_CheckedChanged);
            // 
            // txtGiaTriPhanDoan
            // 
            this.txtGiaTriPhanDoan.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtGiaTriPhanDoan.aaLabelWidth = 150;
            this.txtGiaTriPhanDoan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtGiaTriPhanDoan.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtGiaTriPhanDoan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGiaTriPhanDoan.BackColor = System.Drawing.Color.White;
            this.txtGiaTriPhanDoan.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGiaTriPhanDoan.Label = "Giá trị phân đoạn";
            this.txtGiaTriPhanDoan.Location = new System.Drawing.Point(6, 121);
            this.txtGiaTriPhanDoan.Name = "txtGiaTriPhanDoan";
            this.txtGiaTriPhanDoan.Size = new System.Drawing.Size(299, 26);
            this.txtGiaTriPhanDoan.TabIndex = 169;
            this.txtGiaTriPhanDoan.Tag = "N";
            // 
            // txtCK
            // 
            this.txtCK.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtCK.aaLabelWidth = 150;
            this.txtCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtCK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtCK.BackColor = System.Drawing.Color.White;
            this.txtCK.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCK.Label = "Tỷ lệ %CK";
            this.txtCK.Location = new System.Drawing.Point(6, 94);
            this.txtCK.Name = "txtCK";
            this.txtCK.Size = new System.Drawing.Size(299, 26);
            this.txtCK.TabIndex = 169;
            this.txtCK.Tag = "N";
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtGhiChu.aaLabelWidth = 150;
            this.txtGhiChu.aaMultiline = false;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.White;
            this.txtGhiChu.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtGhiChu.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGhiChu.Label = "Diễn giải";
            this.txtGhiChu.Location = new System.Drawing.Point(11, 62);
            this.txtGhiChu.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtGhiChu.MaxLength = 0;
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtGhiChu.PasswordChar = '\0';
            this.txtGhiChu.Size = new System.Drawing.Size(411, 26);
            this.txtGhiChu.TabIndex = 1;
            // 
            // txtTenKM_V
            // 
            this.txtTenKM_V.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTenKM_V.aaLabelWidth = 150;
            this.txtTenKM_V.aaMultiline = false;
            this.txtTenKM_V.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenKM_V.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTenKM_V.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenKM_V.BackColor = System.Drawing.Color.White;
            this.txtTenKM_V.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtTenKM_V.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenKM_V.Label = "Tên K.Mãi";
            this.txtTenKM_V.Location = new System.Drawing.Point(11, 37);
            this.txtTenKM_V.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtTenKM_V.MaxLength = 0;
            this.txtTenKM_V.Name = "txtTenKM_V";
            this.txtTenKM_V.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtTenKM_V.PasswordChar = '\0';
            this.txtTenKM_V.Size = new System.Drawing.Size(411, 26);
            this.txtTenKM_V.TabIndex = 1;
            // 
            // grpRight
            // 
            this.grpRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpRight.Controls.Add(this.dtpNgayBatDau);
            this.grpRight.Controls.Add(this.dtpNgayKetThuc);
            this.grpRight.Controls.Add(this.chkKetThuc);
            this.grpRight.Controls.Add(this.txtGhiChu);
            this.grpRight.Controls.Add(this.txtID2);
            this.grpRight.Controls.Add(this.txtTenKM_V);
            this.grpRight.Location = new System.Drawing.Point(801, 56);
            this.grpRight.Name = "grpRight";
            this.grpRight.Size = new System.Drawing.Size(429, 150);
            this.grpRight.TabIndex = 1519;
            this.grpRight.TabStop = false;
            // 
            // dtpNgayBatDau
            // 
            this.dtpNgayBatDau.aaLabelWidth = 150;
            this.dtpNgayBatDau.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayBatDau.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayBatDau.BackColor = System.Drawing.Color.White;
            this.dtpNgayBatDau.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayBatDau.Label = "Ngày bắt đầu";
            this.dtpNgayBatDau.Location = new System.Drawing.Point(11, 87);
            this.dtpNgayBatDau.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayBatDau.Name = "dtpNgayBatDau";
            this.dtpNgayBatDau.Size = new System.Drawing.Size(411, 27);
            this.dtpNgayBatDau.SkipInitValue = false;
            this.dtpNgayBatDau.TabIndex = 2;
            this.dtpNgayBatDau.UseCustomBackColor = false;
            // 
            // dtpNgayKetThuc
            // 
            this.dtpNgayKetThuc.aaLabelWidth = 150;
            this.dtpNgayKetThuc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayKetThuc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayKetThuc.BackColor = System.Drawing.Color.White;
            this.dtpNgayKetThuc.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayKetThuc.Label = "Ngày kết thúc";
            this.dtpNgayKetThuc.Location = new System.Drawing.Point(11, 112);
            this.dtpNgayKetThuc.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayKetThuc.Name = "dtpNgayKetThuc";
            this.dtpNgayKetThuc.Size = new System.Drawing.Size(331, 27);
            this.dtpNgayKetThuc.SkipInitValue = false;
            this.dtpNgayKetThuc.TabIndex = 3;
            this.dtpNgayKetThuc.UseCustomBackColor = false;
            // 
            // chkKetThuc
            // 
            this.chkKetThuc.aaLabel = "Kết thúc";
            this.chkKetThuc.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.chkKetThuc.AutoSize = true;
            this.chkKetThuc.BackColor = System.Drawing.Color.White;
            this.chkKetThuc.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkKetThuc.Label = "Kết thúc";
            this.chkKetThuc.Location = new System.Drawing.Point(350, 116);
            this.chkKetThuc.Margin = new System.Windows.Forms.Padding(4);
            this.chkKetThuc.Name = "chkKetThuc";
            this.chkKetThuc.Size = new System.Drawing.Size(72, 20);
            this.chkKetThuc.TabIndex = 2;
            this.chkKetThuc.Text = "Kết thúc";
            this.chkKetThuc.UseCustomBackColor = false;
            this.chkKetThuc.UseCustomForeColor = false;
            this.chkKetThuc.UseSelectable = false;
            this.chkKetThuc.UseStyleColors = false;
            this.chkKetThuc.UseVisualStyleBackColor = false;
            // 
            // txtID2
            // 
            this.txtID2.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtID2.aaLabelWidth = 150;
            this.txtID2.aaMultiline = false;
            this.txtID2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtID2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2.BackColor = System.Drawing.Color.White;
            this.txtID2.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtID2.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID2.Label = "Mã K.Mãi";
            this.txtID2.Location = new System.Drawing.Point(11, 12);
            this.txtID2.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtID2.MaxLength = 0;
            this.txtID2.Name = "txtID2";
            this.txtID2.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtID2.PasswordChar = '\0';
            this.txtID2.Size = new System.Drawing.Size(411, 26);
            this.txtID2.TabIndex = 0;
            // 
            // cboMaNVLap
            // 
            this.cboMaNVLap.aaCodeWidth = 120;
            this.cboMaNVLap.aaLabel = "NV lập phiếu";
            this.cboMaNVLap.aaLabelWidth = 150;
            this.cboMaNVLap.aaParaNameFilter = null;
            this.cboMaNVLap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaNVLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVLap.BackColor = System.Drawing.Color.Transparent;
            this.cboMaNVLap.Enabled = false;
            this.cboMaNVLap.FetchOnCascade = true;
            this.cboMaNVLap.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaNVLap.Label = "NV lập phiếu";
            this.cboMaNVLap.Location = new System.Drawing.Point(720, 20);
            this.cboMaNVLap.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNVLap.Name = "cboMaNVLap";
            this.cboMaNVLap.Size = new System.Drawing.Size(497, 25);
            this.cboMaNVLap.TabIndex = 190;
            // 
            // txtID1
            // 
            this.txtID1.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtID1.aaLabelWidth = 150;
            this.txtID1.aaMultiline = false;
            this.txtID1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID1.BackColor = System.Drawing.Color.White;
            this.txtID1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtID1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID1.Label = "Mã phiếu(ẩn)";
            this.txtID1.Location = new System.Drawing.Point(720, 53);
            this.txtID1.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtID1.MaxLength = 0;
            this.txtID1.Name = "txtID1";
            this.txtID1.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtID1.PasswordChar = '\0';
            this.txtID1.Size = new System.Drawing.Size(497, 26);
            this.txtID1.TabIndex = 191;
            this.txtID1.TabStop = false;
            this.txtID1.Tag = "l";
            this.txtID1.Visible = false;
            // 
            // cbo
            // 
            this.cbo.aaCodeWidth = 160;
            this.cbo.aaLabel = "Label1";
            this.cbo.aaLabelWidth = 0;
            this.cbo.aaParaNameFilter = null;
            this.cbo.aaVisibleAddNew = true;
            this.cbo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cbo.BackColor = System.Drawing.Color.White;
            this.cbo.FetchOnCascade = true;
            this.cbo.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbo.HideLabel = true;
            this.cbo.Location = new System.Drawing.Point(417, 93);
            this.cbo.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cbo.Name = "cbo";
            this.cbo.Size = new System.Drawing.Size(395, 25);
            this.cbo.TabIndex = 317;
            this.cbo.Visible = false;
            // 
            // S07F_KhuyenMaiMaHang
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 505);
            this.Controls.Add(this.grpLeft);
            this.Controls.Add(this.grpRight);
            this.Name = "S07F_KhuyenMaiMaHang";
            this.Text = "S07F_KhuyenMaiMaHang";
            this.Controls.SetChildIndex(this.flpTopLeft, 0);
            this.Controls.SetChildIndex(this.flpTopRight, 0);
            this.Controls.SetChildIndex(this.pnTop, 0);
            this.Controls.SetChildIndex(this.pnMore, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.grpRight, 0);
            this.Controls.SetChildIndex(this.grpLeft, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.grpLeft.ResumeLayout(false);
            this.grpLeft.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.grpRight.ResumeLayout(false);
            this.grpRight.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
