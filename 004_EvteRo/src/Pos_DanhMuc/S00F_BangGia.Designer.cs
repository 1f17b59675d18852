namespace EvteRo.Pos_DanhMuc
{
    partial class S00F_BangGia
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S00F_BangGia));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.txtTImKiem = new PrineVo.SydaraSearch();
            this.g = new PrineVo.FlatGrid();
            this.lnkLayDSHH = new FontAwesome.Sharp.NormalButton();
            this.tabMain = new PrineVo.Controls.FlatTabControl();
            this.pageBangGia = new MetroFramework.Controls.MetroTabPage();
            this.lblTenBangGia = new System.Windows.Forms.Label();
            this.dtpDenNgay = new PrineVo.DateEditor();
            this.dtpTuNgay = new PrineVo.DateEditor();
            this.chkMaBGMacDinh = new System.Windows.Forms.CheckBox();
            this.chkSuDung = new System.Windows.Forms.CheckBox();
            this.txtMoTa = new PrineVo.TextEditor();
            this.txtTenBG_V = new PrineVo.TextEditor();
            this.txtMaBG = new PrineVo.TextEditor();
            this.pageMoRong = new MetroFramework.Controls.MetroTabPage();
            this.grpBangGiaList = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cboMaBGOld = new PrineVo.SydaraComboBox();
            this.btnTaoMoi = new FontAwesome.Sharp.NormalButton();
            this.grpDieuChinhGia = new System.Windows.Forms.GroupBox();
            this.btnDieuChinh = new FontAwesome.Sharp.NormalButton();
            this.txtGiaTri = new PrineVo.SydaraNumber();
            this.radGiamPT = new System.Windows.Forms.RadioButton();
            this.radTangPT = new System.Windows.Forms.RadioButton();
            this.radGiamTien = new System.Windows.Forms.RadioButton();
            this.radTangTien = new System.Windows.Forms.RadioButton();
            this.btnImport = new FontAwesome.Sharp.NormalButton();
            this.btnF8 = new FontAwesome.Sharp.NormalButton();
            this.cboDVT = new System.Windows.Forms.ComboBox();
            this.btnDeleteRow = new FontAwesome.Sharp.NormalButton();
            this.chkLayGiaGN = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.tabMain.SuspendLayout();
            this.pageBangGia.SuspendLayout();
            this.pageMoRong.SuspendLayout();
            this.grpBangGiaList.SuspendLayout();
            this.grpDieuChinhGia.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnESC
            // 
            this.btnESC.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnESC.FlatAppearance.BorderSize = 0;
            this.btnESC.Location = new System.Drawing.Point(1200, 6);
            // 
            // btnF4
            // 
            this.btnF4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF4.FlatAppearance.BorderSize = 0;
            this.btnF4.Location = new System.Drawing.Point(1103, 6);
            this.btnF4.UseVisualStyleBackColor = false;
            // 
            // btnF5
            // 
            this.btnF5.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF5.FlatAppearance.BorderSize = 0;
            this.btnF5.Location = new System.Drawing.Point(1006, 6);
            this.btnF5.UseVisualStyleBackColor = false;
            // 
            // btnF2
            // 
            this.btnF2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF2.FlatAppearance.BorderSize = 0;
            this.btnF2.Location = new System.Drawing.Point(909, 6);
            this.btnF2.UseVisualStyleBackColor = false;
            // 
            // btnF3
            // 
            this.btnF3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF3.FlatAppearance.BorderSize = 0;
            this.btnF3.Location = new System.Drawing.Point(801, 6);
            // 
            // btnRefresh
            // 
            this.btnRefresh.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.Location = new System.Drawing.Point(681, 6);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1280, 1);
            // 
            // txtTImKiem
            // 
            this.txtTImKiem.AllowEdit = true;
            this.txtTImKiem.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtTImKiem.CustomButton.Image = (System.Drawing.Image)resources.GetObject("resource.Image");
            this.txtTImKiem.CustomButton.Location = new System.Drawing.Point(300, 1);
            this.txtTImKiem.CustomButton.Name = "";
            this.txtTImKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTImKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTImKiem.CustomButton.TabIndex = 1;
            this.txtTImKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTImKiem.CustomButton.UseSelectable = true;
            this.txtTImKiem.CustomButton.Visible = false;
            this.txtTImKiem.FlatGrid = this.g;
            this.txtTImKiem.Label = "Tìm kiếm";
            this.txtTImKiem.Lines = new string[0];
            this.txtTImKiem.Location = new System.Drawing.Point(8, 13);
            this.txtTImKiem.MaxLength = 32767;
            this.txtTImKiem.Name = "txtTImKiem";
            this.txtTImKiem.OnRemoteSearch = null;
            this.txtTImKiem.PasswordChar = '\0';
            this.txtTImKiem.PromptText = "Tìm kiếm";
            this.txtTImKiem.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTImKiem.SelectedText = "";
            this.txtTImKiem.SelectionLength = 0;
            this.txtTImKiem.SelectionStart = 0;
            this.txtTImKiem.ShortcutsEnabled = true;
            this.txtTImKiem.ShowButton = true;
            this.txtTImKiem.Size = new System.Drawing.Size(322, 23);
            this.txtTImKiem.TabIndex = 55;
            this.txtTImKiem.Tag = "N";
            this.txtTImKiem.UseSelectable = true;
            this.txtTImKiem.WaterMark = "Tìm kiếm";
            this.txtTImKiem.WaterMarkColor = System.Drawing.Color.FromArgb(109, 109, 109);
            this.txtTImKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowMerging = PrineVo.FlatMergeMode.None;
            this.g.AllowUserToOrderColumns = true;
            this.g.AllowUserToResizeRows = false;
            this.g.AlternateRowBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            this.g.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.g.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.g.AutoGenerateColumns = false;
            this.g.BackgroundColor = System.Drawing.Color.White;
            this.g.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.g.Col = -1;
            this.g.ColColor = null;
            this.g.ColID = "ID1";
            this.g.ColID2 = "ID2";
            this.g.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(240, 247, 255);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 10F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(220, 234, 250);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.g.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.g.ColumnHeadersHeight = 32;
            this.g.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.g.CustomBadgeEvaluator = null;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Arial", 10F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.g.DefaultCellStyle = dataGridViewCellStyle3;
            this.g.DeleteRowAction = null;
            this.g.EditorText = null;
            this.g.EnableHeadersVisualStyles = false;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.Footer = null;
            this.g.GridColor = System.Drawing.Color.FromArgb(173, 216, 230);
            this.g.GridViewName = null;
            this.g.HideGroupedColumns = true;
            this.g.Location = new System.Drawing.Point(297, 91);
            this.g.Name = "g";
            this.g.QuickFilterRowVisible = false;
            this.g.Row = -1;
            this.g.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(240, 247, 255);
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Arial", 10F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.g.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.g.RowHeadersWidth = 36;
            this.g.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.g.RowNumberOffset = 0;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(248, 251, 255);
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            this.g.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.g.ShowCellErrors = false;
            this.g.ShowGroupSubtotalRow = false;
            this.g.ShowTreeLines = true;
            this.g.Size = new System.Drawing.Size(974, 628);
            this.g.SubtotalPosition = PrineVo.FlatSubtotalPosition.AboveData;
            this.g.TabIndex = 57;
            this.g.ThemeColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.g.TreeColumn = null;
            this.g.TreeIndent = 20;
            this.g.TreeLineColor = System.Drawing.Color.FromArgb(203, 213, 225);
            // 
            // lnkLayDSHH
            // 
            this.lnkLayDSHH.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lnkLayDSHH.BackColor = System.Drawing.Color.White;
            this.lnkLayDSHH.BorderColor = System.Drawing.Color.DarkGray;
            this.lnkLayDSHH.BorderRadius = 5;
            this.lnkLayDSHH.BorderSize = 1;
            this.lnkLayDSHH.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.lnkLayDSHH.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lnkLayDSHH.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lnkLayDSHH.ForeColor = System.Drawing.Color.Gray;
            this.lnkLayDSHH.IconChar = FontAwesome.Sharp.IconChar.Download;
            this.lnkLayDSHH.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.lnkLayDSHH.IconSize = 22;
            this.lnkLayDSHH.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkLayDSHH.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.lnkLayDSHH.Location = new System.Drawing.Point(473, 8);
            this.lnkLayDSHH.Name = "lnkLayDSHH";
            this.lnkLayDSHH.Padding = new System.Windows.Forms.Padding(1);
            this.lnkLayDSHH.Size = new System.Drawing.Size(263, 30);
            this.lnkLayDSHH.TabIndex = 56;
            this.lnkLayDSHH.Text = "Lấy danh sách hàng hoá xuống dưới";
            this.lnkLayDSHH.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lnkLayDSHH.UseThemeColor = true;
            this.lnkLayDSHH.UseVisualStyleBackColor = false;
            this.lnkLayDSHH.Click += new System.EventHandler(this.lnkLayDSHH_Click);
            // 
            // tabMain
            // 
            this.tabMain.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.tabMain.BorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.tabMain.Controls.Add(this.pageBangGia);
            this.tabMain.Controls.Add(this.pageMoRong);
            this.tabMain.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabMain.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.tabMain.HoverBackColor = System.Drawing.Color.FromArgb(248, 250, 252);
            this.tabMain.ItemSize = new System.Drawing.Size(0, 36);
            this.tabMain.Location = new System.Drawing.Point(2, 53);
            this.tabMain.Name = "tabMain";
            this.tabMain.Padding = new System.Drawing.Point(18, 6);
            this.tabMain.SelectedColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(289, 642);
            this.tabMain.TabIndex = 58;
            this.tabMain.TextColor = System.Drawing.Color.FromArgb(71, 85, 105);
            // 
            // pageBangGia
            // 
            this.pageBangGia.Controls.Add(this.lblTenBangGia);
            this.pageBangGia.Controls.Add(this.dtpDenNgay);
            this.pageBangGia.Controls.Add(this.dtpTuNgay);
            this.pageBangGia.Controls.Add(this.chkMaBGMacDinh);
            this.pageBangGia.Controls.Add(this.chkSuDung);
            this.pageBangGia.Controls.Add(this.txtMoTa);
            this.pageBangGia.Controls.Add(this.txtTenBG_V);
            this.pageBangGia.Controls.Add(this.txtMaBG);
            this.pageBangGia.HorizontalScrollbarBarColor = true;
            this.pageBangGia.HorizontalScrollbarHighlightOnWheel = false;
            this.pageBangGia.HorizontalScrollbarSize = 10;
            this.pageBangGia.Location = new System.Drawing.Point(4, 40);
            this.pageBangGia.Name = "pageBangGia";
            this.pageBangGia.Size = new System.Drawing.Size(281, 598);
            this.pageBangGia.TabIndex = 0;
            this.pageBangGia.Text = "Bảng giá";
            this.pageBangGia.VerticalScrollbarBarColor = true;
            this.pageBangGia.VerticalScrollbarHighlightOnWheel = false;
            this.pageBangGia.VerticalScrollbarSize = 10;
            // 
            // lblTenBangGia
            // 
            this.lblTenBangGia.AutoSize = true;
            this.lblTenBangGia.BackColor = System.Drawing.Color.Transparent;
            this.lblTenBangGia.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.lblTenBangGia.ForeColor = System.Drawing.Color.FromArgb(192, 64, 0);
            this.lblTenBangGia.Location = new System.Drawing.Point(5, 5);
            this.lblTenBangGia.Name = "lblTenBangGia";
            this.lblTenBangGia.Size = new System.Drawing.Size(137, 24);
            this.lblTenBangGia.TabIndex = 50;
            this.lblTenBangGia.Text = "Loại bảng giá";
            // 
            // dtpDenNgay
            // 
            this.dtpDenNgay.aaLabelWidth = 120;
            this.dtpDenNgay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpDenNgay.BackColor = System.Drawing.Color.White;
            this.dtpDenNgay.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.dtpDenNgay.Label = "Đến ngày";
            this.dtpDenNgay.Location = new System.Drawing.Point(3, 320);
            this.dtpDenNgay.Margin = new System.Windows.Forms.Padding(4);
            this.dtpDenNgay.Name = "dtpDenNgay";
            this.dtpDenNgay.Size = new System.Drawing.Size(264, 27);
            this.dtpDenNgay.SkipInitValue = false;
            this.dtpDenNgay.TabIndex = 48;
            this.dtpDenNgay.UseCustomBackColor = false;
            // 
            // dtpTuNgay
            // 
            this.dtpTuNgay.aaLabelWidth = 155;
            this.dtpTuNgay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpTuNgay.BackColor = System.Drawing.Color.White;
            this.dtpTuNgay.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.dtpTuNgay.Label = "Hiệu lực từ ngày";
            this.dtpTuNgay.Location = new System.Drawing.Point(3, 283);
            this.dtpTuNgay.Margin = new System.Windows.Forms.Padding(4);
            this.dtpTuNgay.Name = "dtpTuNgay";
            this.dtpTuNgay.Size = new System.Drawing.Size(264, 27);
            this.dtpTuNgay.SkipInitValue = false;
            this.dtpTuNgay.TabIndex = 47;
            this.dtpTuNgay.UseCustomBackColor = false;
            // 
            // chkMaBGMacDinh
            // 
            this.chkMaBGMacDinh.AutoSize = true;
            this.chkMaBGMacDinh.BackColor = System.Drawing.Color.Transparent;
            this.chkMaBGMacDinh.Location = new System.Drawing.Point(13, 257);
            this.chkMaBGMacDinh.Name = "chkMaBGMacDinh";
            this.chkMaBGMacDinh.Size = new System.Drawing.Size(135, 21);
            this.chkMaBGMacDinh.TabIndex = 45;
            this.chkMaBGMacDinh.Text = "Bảng giá mặc định";
            this.chkMaBGMacDinh.UseVisualStyleBackColor = false;
            this.chkMaBGMacDinh.CheckedChanged += new System.EventHandler(this.chkMaBGMacDinh_CheckedChanged);
            // 
            // chkSuDung
            // 
            this.chkSuDung.AutoSize = true;
            this.chkSuDung.BackColor = System.Drawing.Color.Transparent;
            this.chkSuDung.Checked = true;
            this.chkSuDung.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSuDung.Location = new System.Drawing.Point(15, 231);
            this.chkSuDung.Name = "chkSuDung";
            this.chkSuDung.Size = new System.Drawing.Size(99, 21);
            this.chkSuDung.TabIndex = 9;
            this.chkSuDung.Text = "Còn hiệu lực";
            this.chkSuDung.UseVisualStyleBackColor = false;
            // 
            // txtMoTa
            // 
            this.txtMoTa.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMoTa.aaLabelWidth = 67;
            this.txtMoTa.aaMultiline = false;
            this.txtMoTa.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMoTa.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMoTa.BackColor = System.Drawing.Color.White;
            this.txtMoTa.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMoTa.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtMoTa.Label = "Mô tả";
            this.txtMoTa.LabelHorizontal = true;
            this.txtMoTa.Location = new System.Drawing.Point(4, 145);
            this.txtMoTa.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtMoTa.MaxLength = 0;
            this.txtMoTa.Name = "txtMoTa";
            this.txtMoTa.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtMoTa.PasswordChar = '\0';
            this.txtMoTa.Size = new System.Drawing.Size(272, 77);
            this.txtMoTa.TabIndex = 8;
            // 
            // txtTenBG_V
            // 
            this.txtTenBG_V.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTenBG_V.aaLabelWidth = 126;
            this.txtTenBG_V.aaMultiline = false;
            this.txtTenBG_V.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenBG_V.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenBG_V.BackColor = System.Drawing.Color.White;
            this.txtTenBG_V.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtTenBG_V.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtTenBG_V.Label = "Tên bảng giá";
            this.txtTenBG_V.LabelHorizontal = true;
            this.txtTenBG_V.Location = new System.Drawing.Point(4, 89);
            this.txtTenBG_V.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtTenBG_V.MaxLength = 0;
            this.txtTenBG_V.Name = "txtTenBG_V";
            this.txtTenBG_V.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtTenBG_V.PasswordChar = '\0';
            this.txtTenBG_V.Size = new System.Drawing.Size(272, 50);
            this.txtTenBG_V.TabIndex = 7;
            // 
            // txtMaBG
            // 
            this.txtMaBG.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMaBG.aaLabelWidth = 124;
            this.txtMaBG.aaMultiline = false;
            this.txtMaBG.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaBG.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaBG.BackColor = System.Drawing.Color.White;
            this.txtMaBG.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMaBG.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtMaBG.Label = "Mã bảng giá";
            this.txtMaBG.LabelHorizontal = true;
            this.txtMaBG.Location = new System.Drawing.Point(4, 36);
            this.txtMaBG.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtMaBG.MaxLength = 0;
            this.txtMaBG.Name = "txtMaBG";
            this.txtMaBG.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtMaBG.PasswordChar = '\0';
            this.txtMaBG.Size = new System.Drawing.Size(272, 49);
            this.txtMaBG.TabIndex = 6;
            // 
            // pageMoRong
            // 
            this.pageMoRong.Controls.Add(this.grpBangGiaList);
            this.pageMoRong.Controls.Add(this.grpDieuChinhGia);
            this.pageMoRong.HorizontalScrollbarBarColor = true;
            this.pageMoRong.HorizontalScrollbarHighlightOnWheel = false;
            this.pageMoRong.HorizontalScrollbarSize = 10;
            this.pageMoRong.Location = new System.Drawing.Point(4, 40);
            this.pageMoRong.Name = "pageMoRong";
            this.pageMoRong.Size = new System.Drawing.Size(281, 598);
            this.pageMoRong.TabIndex = 1;
            this.pageMoRong.Text = "Mở rộng";
            this.pageMoRong.VerticalScrollbarBarColor = true;
            this.pageMoRong.VerticalScrollbarHighlightOnWheel = false;
            this.pageMoRong.VerticalScrollbarSize = 10;
            // 
            // grpBangGiaList
            // 
            this.grpBangGiaList.BackColor = System.Drawing.Color.Transparent;
            this.grpBangGiaList.Controls.Add(this.label4);
            this.grpBangGiaList.Controls.Add(this.cboMaBGOld);
            this.grpBangGiaList.Controls.Add(this.btnTaoMoi);
            this.grpBangGiaList.Location = new System.Drawing.Point(2, 156);
            this.grpBangGiaList.Name = "grpBangGiaList";
            this.grpBangGiaList.Size = new System.Drawing.Size(266, 138);
            this.grpBangGiaList.TabIndex = 3;
            this.grpBangGiaList.TabStop = false;
            this.grpBangGiaList.Tag = "N";
            this.grpBangGiaList.Text = "Tạo bảng giá từ bảng giá có sẵn trong chương trình";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.label4.Location = new System.Drawing.Point(3, 40);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(99, 19);
            this.label4.TabIndex = 57;
            this.label4.Text = "Chọn bảng giá";
            // 
            // cboMaBGOld
            // 
            this.cboMaBGOld.aaCodeWidth = 100;
            this.cboMaBGOld.aaLabel = "Chọn bảng giá";
            this.cboMaBGOld.aaLabelWidth = 142;
            this.cboMaBGOld.aaParaNameFilter = null;
            this.cboMaBGOld.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaBGOld.BackColor = System.Drawing.Color.White;
            this.cboMaBGOld.FetchOnCascade = true;
            this.cboMaBGOld.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cboMaBGOld.Label = "Chọn bảng giá";
            this.cboMaBGOld.Location = new System.Drawing.Point(3, 64);
            this.cboMaBGOld.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaBGOld.Name = "cboMaBGOld";
            this.cboMaBGOld.Size = new System.Drawing.Size(245, 25);
            this.cboMaBGOld.TabIndex = 0;
            this.cboMaBGOld.Tag = "N";
            // 
            // btnTaoMoi
            // 
            this.btnTaoMoi.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnTaoMoi.BackColor = System.Drawing.Color.White;
            this.btnTaoMoi.BorderColor = System.Drawing.Color.DodgerBlue;
            this.btnTaoMoi.BorderRadius = 5;
            this.btnTaoMoi.BorderSize = 1;
            this.btnTaoMoi.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnTaoMoi.FlatAppearance.BorderSize = 0;
            this.btnTaoMoi.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DodgerBlue;
            this.btnTaoMoi.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTaoMoi.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnTaoMoi.ForeColor = System.Drawing.Color.Gray;
            this.btnTaoMoi.IconChar = FontAwesome.Sharp.IconChar.Plus;
            this.btnTaoMoi.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnTaoMoi.IconSize = 22;
            this.btnTaoMoi.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTaoMoi.Kind = FontAwesome.Sharp.ButtonKind.Add;
            this.btnTaoMoi.Location = new System.Drawing.Point(146, 97);
            this.btnTaoMoi.Name = "btnTaoMoi";
            this.btnTaoMoi.Padding = new System.Windows.Forms.Padding(1);
            this.btnTaoMoi.Size = new System.Drawing.Size(102, 31);
            this.btnTaoMoi.TabIndex = 56;
            this.btnTaoMoi.Text = "Tạo mới";
            this.btnTaoMoi.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnTaoMoi.UseThemeColor = true;
            this.btnTaoMoi.UseVisualStyleBackColor = false;
            this.btnTaoMoi.Click += new System.EventHandler(this.btnTaoMoi_Click);
            // 
            // grpDieuChinhGia
            // 
            this.grpDieuChinhGia.BackColor = System.Drawing.Color.Transparent;
            this.grpDieuChinhGia.Controls.Add(this.btnDieuChinh);
            this.grpDieuChinhGia.Controls.Add(this.txtGiaTri);
            this.grpDieuChinhGia.Controls.Add(this.radGiamPT);
            this.grpDieuChinhGia.Controls.Add(this.radTangPT);
            this.grpDieuChinhGia.Controls.Add(this.radGiamTien);
            this.grpDieuChinhGia.Controls.Add(this.radTangTien);
            this.grpDieuChinhGia.Location = new System.Drawing.Point(3, 3);
            this.grpDieuChinhGia.Name = "grpDieuChinhGia";
            this.grpDieuChinhGia.Size = new System.Drawing.Size(265, 138);
            this.grpDieuChinhGia.TabIndex = 2;
            this.grpDieuChinhGia.TabStop = false;
            this.grpDieuChinhGia.Tag = "N";
            this.grpDieuChinhGia.Text = "Điều chỉnh giá";
            // 
            // btnDieuChinh
            // 
            this.btnDieuChinh.BackColor = System.Drawing.Color.White;
            this.btnDieuChinh.BorderColor = System.Drawing.Color.DarkGray;
            this.btnDieuChinh.BorderRadius = 5;
            this.btnDieuChinh.BorderSize = 1;
            this.btnDieuChinh.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnDieuChinh.FlatAppearance.BorderSize = 0;
            this.btnDieuChinh.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DodgerBlue;
            this.btnDieuChinh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDieuChinh.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnDieuChinh.ForeColor = System.Drawing.Color.Gray;
            this.btnDieuChinh.IconChar = FontAwesome.Sharp.IconChar.UpDown;
            this.btnDieuChinh.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDieuChinh.IconSize = 22;
            this.btnDieuChinh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDieuChinh.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnDieuChinh.Location = new System.Drawing.Point(136, 97);
            this.btnDieuChinh.Name = "btnDieuChinh";
            this.btnDieuChinh.Padding = new System.Windows.Forms.Padding(1);
            this.btnDieuChinh.Size = new System.Drawing.Size(106, 32);
            this.btnDieuChinh.TabIndex = 56;
            this.btnDieuChinh.Text = "Điều chỉnh";
            this.btnDieuChinh.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDieuChinh.UseThemeColor = true;
            this.btnDieuChinh.UseVisualStyleBackColor = false;
            this.btnDieuChinh.Click += new System.EventHandler(this.btnDieuChinh_Click);
            // 
            // txtGiaTri
            // 
            this.txtGiaTri.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtGiaTri.aaLabelWidth = 118;
            this.txtGiaTri.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtGiaTri.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGiaTri.BackColor = System.Drawing.Color.White;
            this.txtGiaTri.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtGiaTri.Label = "Nhập giá trị";
            this.txtGiaTri.Location = new System.Drawing.Point(2, 67);
            this.txtGiaTri.Name = "txtGiaTri";
            this.txtGiaTri.Size = new System.Drawing.Size(240, 26);
            this.txtGiaTri.TabIndex = 4;
            this.txtGiaTri.Tag = "N";
            // 
            // radGiamPT
            // 
            this.radGiamPT.AutoSize = true;
            this.radGiamPT.Location = new System.Drawing.Point(113, 46);
            this.radGiamPT.Name = "radGiamPT";
            this.radGiamPT.Size = new System.Drawing.Size(71, 21);
            this.radGiamPT.TabIndex = 3;
            this.radGiamPT.Tag = "s";
            this.radGiamPT.Text = "Giảm %";
            this.radGiamPT.UseVisualStyleBackColor = true;
            this.radGiamPT.CheckedChanged += new System.EventHandler(this.radGiamPT_Click);
            // 
            // radTangPT
            // 
            this.radTangPT.AutoSize = true;
            this.radTangPT.Location = new System.Drawing.Point(11, 46);
            this.radTangPT.Name = "radTangPT";
            this.radTangPT.Size = new System.Drawing.Size(69, 21);
            this.radTangPT.TabIndex = 2;
            this.radTangPT.Tag = "s";
            this.radTangPT.Text = "Tăng %";
            this.radTangPT.UseVisualStyleBackColor = true;
            // 
            // radGiamTien
            // 
            this.radGiamTien.AutoSize = true;
            this.radGiamTien.Location = new System.Drawing.Point(113, 18);
            this.radGiamTien.Name = "radGiamTien";
            this.radGiamTien.Size = new System.Drawing.Size(81, 21);
            this.radGiamTien.TabIndex = 1;
            this.radGiamTien.Tag = "s";
            this.radGiamTien.Text = "Giảm tiền";
            this.radGiamTien.UseVisualStyleBackColor = true;
            // 
            // radTangTien
            // 
            this.radTangTien.AutoSize = true;
            this.radTangTien.Checked = true;
            this.radTangTien.Location = new System.Drawing.Point(11, 18);
            this.radTangTien.Name = "radTangTien";
            this.radTangTien.Size = new System.Drawing.Size(79, 21);
            this.radTangTien.TabIndex = 0;
            this.radTangTien.TabStop = true;
            this.radTangTien.Tag = "s";
            this.radTangTien.Text = "Tăng tiền";
            this.radTangTien.UseVisualStyleBackColor = true;
            // 
            // btnImport
            // 
            this.btnImport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnImport.BackColor = System.Drawing.Color.White;
            this.btnImport.BorderColor = System.Drawing.Color.DodgerBlue;
            this.btnImport.BorderRadius = 5;
            this.btnImport.BorderSize = 1;
            this.btnImport.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImport.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnImport.ForeColor = System.Drawing.Color.Gray;
            this.btnImport.IconChar = FontAwesome.Sharp.IconChar.Upload;
            this.btnImport.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnImport.IconSize = 22;
            this.btnImport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnImport.Kind = FontAwesome.Sharp.ButtonKind.Import;
            this.btnImport.Location = new System.Drawing.Point(473, 5);
            this.btnImport.Name = "btnImport";
            this.btnImport.Padding = new System.Windows.Forms.Padding(1);
            this.btnImport.Size = new System.Drawing.Size(100, 35);
            this.btnImport.TabIndex = 56;
            this.btnImport.Text = "Import ";
            this.btnImport.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnImport.UseThemeColor = true;
            this.btnImport.UseVisualStyleBackColor = false;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnF8
            // 
            this.btnF8.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnF8.BackColor = System.Drawing.Color.White;
            this.btnF8.BorderColor = System.Drawing.Color.DodgerBlue;
            this.btnF8.BorderRadius = 5;
            this.btnF8.BorderSize = 1;
            this.btnF8.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF8.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnF8.ForeColor = System.Drawing.Color.Gray;
            this.btnF8.IconChar = FontAwesome.Sharp.IconChar.Download;
            this.btnF8.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF8.IconSize = 22;
            this.btnF8.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF8.Kind = FontAwesome.Sharp.ButtonKind.Export;
            this.btnF8.Location = new System.Drawing.Point(579, 5);
            this.btnF8.Name = "btnF8";
            this.btnF8.Padding = new System.Windows.Forms.Padding(1);
            this.btnF8.Size = new System.Drawing.Size(96, 35);
            this.btnF8.TabIndex = 56;
            this.btnF8.Text = "Export";
            this.btnF8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF8.UseThemeColor = true;
            this.btnF8.UseVisualStyleBackColor = false;
            this.btnF8.Click += new System.EventHandler(this.btnF8_Click);
            // 
            // cboDVT
            // 
            this.cboDVT.FormattingEnabled = true;
            this.cboDVT.Location = new System.Drawing.Point(656, 156);
            this.cboDVT.Name = "cboDVT";
            this.cboDVT.Size = new System.Drawing.Size(121, 23);
            this.cboDVT.TabIndex = 73;
            this.cboDVT.Tag = "N";
            this.cboDVT.Visible = false;
            // 
            // btnDeleteRow
            // 
            this.btnDeleteRow.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnDeleteRow.BackColor = System.Drawing.Color.White;
            this.btnDeleteRow.BorderColor = System.Drawing.Color.DarkGray;
            this.btnDeleteRow.BorderRadius = 5;
            this.btnDeleteRow.BorderSize = 1;
            this.btnDeleteRow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnDeleteRow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeleteRow.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnDeleteRow.ForeColor = System.Drawing.Color.Gray;
            this.btnDeleteRow.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnDeleteRow.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDeleteRow.IconSize = 22;
            this.btnDeleteRow.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDeleteRow.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnDeleteRow.Location = new System.Drawing.Point(881, 8);
            this.btnDeleteRow.Name = "btnDeleteRow";
            this.btnDeleteRow.Padding = new System.Windows.Forms.Padding(1);
            this.btnDeleteRow.Size = new System.Drawing.Size(82, 30);
            this.btnDeleteRow.TabIndex = 101;
            this.btnDeleteRow.Text = "Xóa dòng";
            this.btnDeleteRow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDeleteRow.UseThemeColor = true;
            this.btnDeleteRow.UseVisualStyleBackColor = false;
            this.btnDeleteRow.Click += new System.EventHandler(this.btnDeleteRow_Click);
            // 
            // chkLayGiaGN
            // 
            this.chkLayGiaGN.AutoSize = true;
            this.chkLayGiaGN.BackColor = System.Drawing.Color.Transparent;
            this.chkLayGiaGN.Checked = true;
            this.chkLayGiaGN.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLayGiaGN.Location = new System.Drawing.Point(336, 16);
            this.chkLayGiaGN.Name = "chkLayGiaGN";
            this.chkLayGiaGN.Size = new System.Drawing.Size(122, 20);
            this.chkLayGiaGN.TabIndex = 9;
            this.chkLayGiaGN.Text = "Lấy giá gần nhất";
            this.chkLayGiaGN.UseVisualStyleBackColor = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.groupBox1.Controls.Add(this.txtTImKiem);
            this.groupBox1.Controls.Add(this.btnDeleteRow);
            this.groupBox1.Controls.Add(this.chkLayGiaGN);
            this.groupBox1.Controls.Add(this.lnkLayDSHH);
            this.groupBox1.Location = new System.Drawing.Point(297, 46);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(1);
            this.groupBox1.Size = new System.Drawing.Size(974, 43);
            this.groupBox1.TabIndex = 102;
            this.groupBox1.TabStop = false;
            // 
            // S00F_BangGia
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1277, 725);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cboDVT);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.g);
            this.Controls.Add(this.btnF8);
            this.Name = "S00F_BangGia";
            this.Text = "Bảng giá";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.S00F_BangGia_New_FormClosing);
            this.Load += new System.EventHandler(this.S00F_BK_BangGia_New_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.S00F_BangGia_KeyDown);
            this.Controls.SetChildIndex(this.flpTLeft, 0);
            this.Controls.SetChildIndex(this.flpTRight, 0);
            this.Controls.SetChildIndex(this.btnF8, 0);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.btnImport, 0);
            this.Controls.SetChildIndex(this.tabMain, 0);
            this.Controls.SetChildIndex(this.cboDVT, 0);
            this.Controls.SetChildIndex(this.btnF4, 0);
            this.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.btnF2, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.tabMain.ResumeLayout(false);
            this.pageBangGia.ResumeLayout(false);
            this.pageBangGia.PerformLayout();
            this.pageMoRong.ResumeLayout(false);
            this.grpBangGiaList.ResumeLayout(false);
            this.grpBangGiaList.PerformLayout();
            this.grpDieuChinhGia.ResumeLayout(false);
            this.grpDieuChinhGia.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private PrineVo.SydaraSearch txtTImKiem;
        protected FontAwesome.Sharp.NormalButton lnkLayDSHH;
        private PrineVo.FlatGrid g;
        private PrineVo.Controls.FlatTabControl tabMain;
        private MetroFramework.Controls.MetroTabPage pageBangGia;
        private MetroFramework.Controls.MetroTabPage pageMoRong;
        private PrineVo.TextEditor txtMoTa;
        private PrineVo.TextEditor txtTenBG_V;
        private PrineVo.TextEditor txtMaBG;
        private System.Windows.Forms.CheckBox chkSuDung;
        private System.Windows.Forms.CheckBox chkMaBGMacDinh;
        private PrineVo.DateEditor dtpDenNgay;
        private PrineVo.DateEditor dtpTuNgay;
        private System.Windows.Forms.GroupBox grpDieuChinhGia;
        private PrineVo.SydaraNumber txtGiaTri;
        private System.Windows.Forms.RadioButton radGiamPT;
        private System.Windows.Forms.RadioButton radTangPT;
        private System.Windows.Forms.RadioButton radGiamTien;
        private System.Windows.Forms.RadioButton radTangTien;
        private System.Windows.Forms.GroupBox grpBangGiaList;
        protected FontAwesome.Sharp.NormalButton btnF8;
        protected FontAwesome.Sharp.NormalButton btnImport;
        protected FontAwesome.Sharp.NormalButton btnTaoMoi;
        private PrineVo.SydaraComboBox cboMaBGOld;
        protected FontAwesome.Sharp.NormalButton btnDieuChinh;
        private System.Windows.Forms.ComboBox cboDVT;
        private System.Windows.Forms.Label label4;
        protected FontAwesome.Sharp.NormalButton btnDeleteRow;
        private System.Windows.Forms.Label lblTenBangGia;
        private System.Windows.Forms.CheckBox chkLayGiaGN;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblInfo;
    }
}
