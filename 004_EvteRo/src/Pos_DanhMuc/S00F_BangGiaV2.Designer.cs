// The designer part of S00F_BangGiaV2 (price list form, version 2): the six code files declare
// the controls (S00F_BangGiaV2.cs) and call InitializeComponent.
// Every declared control is created here and placed in the frame the code
// expects (rounded cards pnlNhom / pnlGrid / pnlDieuChinh, the header whose height the code sets
// to 334 or 364, the adjustment panel with one pnlKieu* shown per kind, the toolbar whose action
// buttons BoTriToolbar keeps at the right edge). Events the code wires itself are not wired here.
namespace EvteRo.Pos_DanhMuc
{
    partial class S00F_BangGiaV2
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.sidebarBangGia = new EvteRo.Pos_DanhMuc.BangGiaSidebar();
            this.pnlGapSidebar = new System.Windows.Forms.Panel();
            this.pnlNhom = new System.Windows.Forms.Panel();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.txtMaBG = new PrineVo.TextEditor();
            this.txtTenBG_V = new PrineVo.TextEditor();
            this.txtMoTa = new PrineVo.TextEditor();
            this.dtpTuNgay = new PrineVo.DateEditor();
            this.dtpDenNgay = new PrineVo.DateEditor();
            this.chkSuDung = new PrineVo.AdaCheckBox();
            this.chkMaBGMacDinh = new PrineVo.AdaCheckBox();
            this.cboMaBGOld = new PrineVo.SydaraComboBox();
            this.lblNhom = new PrineVo.Controls.SydaraLabel();
            this.lblTongMa = new PrineVo.Controls.FlatLabel();
            this.lblGoiYNhom = new PrineVo.Controls.FlatLabel();
            this.btnXemNhom = new FontAwesome.Sharp.NormalButton();
            this.trvNhom = new System.Windows.Forms.TreeView();
            this.pnlGapNhom = new System.Windows.Forms.Panel();
            this.pnlGrid = new System.Windows.Forms.Panel();
            this.pnlDieuChinhGiaNav = new System.Windows.Forms.Panel();
            this.lblTenBangGia = new PrineVo.Controls.SydaraLabel();
            this.lblLoaiBG = new PrineVo.Controls.FlatLabel();
            this.btnMoDieuChinhGia = new FontAwesome.Sharp.NormalButton();
            this.pnlToolbar = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.btnDeleteRow = new FontAwesome.Sharp.NormalButton();
            this.btnLayDSHH = new FontAwesome.Sharp.NormalButton();
            this.btnThemMa = new FontAwesome.Sharp.NormalButton();
            this.btnF8 = new FontAwesome.Sharp.NormalButton();
            this.btnImport = new FontAwesome.Sharp.NormalButton();
            this.chkDaDoiGia = new MetroFramework.Controls.Toggle();
            this.txtTimKiem = new PrineVo.SydaraSearch();
            this.g = new PrineVo.FlatGrid();
            this.pnlStatus = new System.Windows.Forms.Panel();
            this.lblThongKe = new PrineVo.Controls.FlatLabel();
            this.lblInfo = new PrineVo.Controls.FlatLabel();
            this.pnlGapDC = new System.Windows.Forms.Panel();
            this.btnMoRong = new FontAwesome.Sharp.NormalButton();
            this.pnlDieuChinh = new System.Windows.Forms.Panel();
            this.pnlDCHeader = new System.Windows.Forms.Panel();
            this.lblDCTitle = new PrineVo.Controls.SydaraLabel();
            this.btnThuGon = new FontAwesome.Sharp.NormalButton();
            this.btnMoDieuChinh = new FontAwesome.Sharp.NormalButton();
            this.btnHoanTacTatCa = new FontAwesome.Sharp.NormalButton();
            this.pnlDCBody = new System.Windows.Forms.Panel();
            this.lblDCPhamVi = new PrineVo.Controls.FlatLabel();
            this.radPVChon = new PrineVo.Controls.FlatRadioButton();
            this.radPVLoc = new PrineVo.Controls.FlatRadioButton();
            this.radPVTatCa = new PrineVo.Controls.FlatRadioButton();
            this.lblDemChon = new PrineVo.Controls.FlatLabel();
            this.lblDemLoc = new PrineVo.Controls.FlatLabel();
            this.lblDemTatCa = new PrineVo.Controls.FlatLabel();
            this.chkChiCoBan = new PrineVo.AdaCheckBox();
            this.lblChiCoBan = new PrineVo.Controls.FlatLabel();
            this.lblDCKieu = new PrineVo.Controls.FlatLabel();
            this.pnlDCKieu = new System.Windows.Forms.Panel();
            this.btnKieuPT = new FontAwesome.Sharp.NormalButton();
            this.btnKieuTien = new FontAwesome.Sharp.NormalButton();
            this.btnKieuBG = new FontAwesome.Sharp.NormalButton();
            this.btnKieuGN = new FontAwesome.Sharp.NormalButton();
            this.radKieuPT = new PrineVo.Controls.FlatRadioButton();
            this.radKieuTien = new PrineVo.Controls.FlatRadioButton();
            this.radKieuBG = new PrineVo.Controls.FlatRadioButton();
            this.radKieuGN = new PrineVo.Controls.FlatRadioButton();
            this.pnlKieuPT = new System.Windows.Forms.Panel();
            this.btnTangPT = new FontAwesome.Sharp.NormalButton();
            this.btnGiamPT = new FontAwesome.Sharp.NormalButton();
            this.radTangPT = new PrineVo.Controls.FlatRadioButton();
            this.radGiamPT = new PrineVo.Controls.FlatRadioButton();
            this.txtGiaTri = new PrineVo.SydaraNumber();
            this.lblDonViPT = new PrineVo.Controls.FlatLabel();
            this.lblCauPT = new PrineVo.Controls.FlatLabel();
            this.pnlKieuTien = new System.Windows.Forms.Panel();
            this.btnTangTien = new FontAwesome.Sharp.NormalButton();
            this.btnGiamTien = new FontAwesome.Sharp.NormalButton();
            this.btnDatGia = new FontAwesome.Sharp.NormalButton();
            this.radTangTien = new PrineVo.Controls.FlatRadioButton();
            this.radGiamTien = new PrineVo.Controls.FlatRadioButton();
            this.radDatGia = new PrineVo.Controls.FlatRadioButton();
            this.txtSoTien = new PrineVo.SydaraNumber();
            this.lblDonViTien = new PrineVo.Controls.FlatLabel();
            this.lblCauTien = new PrineVo.Controls.FlatLabel();
            this.pnlKieuBG = new System.Windows.Forms.Panel();
            this.cboBGNguon = new PrineVo.SydaraComboBox();
            this.pnlKieuGN = new System.Windows.Forms.Panel();
            this.lblGiaGanNhat = new PrineVo.Controls.FlatLabel();
            this.pbGiaGanNhat = new PrineVo.RJControls.FlatProgressBar();
            this.lblLamTron = new PrineVo.Controls.FlatLabel();
            this.cboLamTron = new PrineVo.SydaraComboBox();
            this.pnlDCLamTron = new System.Windows.Forms.Panel();
            this.radLamTron0 = new PrineVo.Controls.FlatRadioButton();
            this.radLamTron100 = new PrineVo.Controls.FlatRadioButton();
            this.radLamTron500 = new PrineVo.Controls.FlatRadioButton();
            this.radLamTron1000 = new PrineVo.Controls.FlatRadioButton();
            this.lblXemTruocTitle = new PrineVo.Controls.FlatLabel();
            this.lblXemTruoc = new PrineVo.Controls.FlatLabel();
            this.btnHoanTac = new FontAwesome.Sharp.NormalButton();
            this.btnApDung = new FontAwesome.Sharp.NormalButton();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.pnlMain.SuspendLayout();
            this.pnlNhom.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.pnlGrid.SuspendLayout();
            this.pnlDieuChinhGiaNav.SuspendLayout();
            this.pnlToolbar.SuspendLayout();
            this.pnlStatus.SuspendLayout();
            this.pnlDieuChinh.SuspendLayout();
            this.pnlDCHeader.SuspendLayout();
            this.pnlDCBody.SuspendLayout();
            this.pnlDCKieu.SuspendLayout();
            this.pnlKieuPT.SuspendLayout();
            this.pnlKieuTien.SuspendLayout();
            this.pnlKieuBG.SuspendLayout();
            this.pnlKieuGN.SuspendLayout();
            this.pnlDCLamTron.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain: sidebar | header + groups | grid | price adjustment
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(243, 244, 246);
            this.pnlMain.Controls.Add(this.pnlGrid);
            this.pnlMain.Controls.Add(this.btnMoRong);
            this.pnlMain.Controls.Add(this.pnlDieuChinh);
            this.pnlMain.Controls.Add(this.pnlGapDC);
            this.pnlMain.Controls.Add(this.pnlGapNhom);
            this.pnlMain.Controls.Add(this.pnlNhom);
            this.pnlMain.Controls.Add(this.pnlGapSidebar);
            this.pnlMain.Controls.Add(this.sidebarBangGia);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 50);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Padding = new System.Windows.Forms.Padding(8);
            this.pnlMain.Size = new System.Drawing.Size(1280, 710);
            this.pnlMain.TabIndex = 0;
            // 
            // sidebarBangGia
            // 
            this.sidebarBangGia.Dock = System.Windows.Forms.DockStyle.Left;
            this.sidebarBangGia.Name = "sidebarBangGia";
            this.sidebarBangGia.Size = new System.Drawing.Size(230, 694);
            this.sidebarBangGia.TabIndex = 0;
            // 
            // pnlGapSidebar
            // 
            this.pnlGapSidebar.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlGapSidebar.Name = "pnlGapSidebar";
            this.pnlGapSidebar.Size = new System.Drawing.Size(8, 694);
            this.pnlGapSidebar.TabIndex = 1;
            // 
            // pnlNhom: the list's header fields, then its item groups
            // 
            this.pnlNhom.BackColor = System.Drawing.Color.White;
            this.pnlNhom.Controls.Add(this.trvNhom);
            this.pnlNhom.Controls.Add(this.btnXemNhom);
            this.pnlNhom.Controls.Add(this.lblGoiYNhom);
            this.pnlNhom.Controls.Add(this.lblNhom);
            this.pnlNhom.Controls.Add(this.lblTongMa);
            this.pnlNhom.Controls.Add(this.pnlHeader);
            this.pnlNhom.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlNhom.Name = "pnlNhom";
            this.pnlNhom.Padding = new System.Windows.Forms.Padding(8);
            this.pnlNhom.Size = new System.Drawing.Size(300, 694);
            this.pnlNhom.TabIndex = 2;
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = System.Drawing.Color.White;
            this.pnlHeader.Controls.Add(this.txtMaBG);
            this.pnlHeader.Controls.Add(this.txtTenBG_V);
            this.pnlHeader.Controls.Add(this.txtMoTa);
            this.pnlHeader.Controls.Add(this.dtpTuNgay);
            this.pnlHeader.Controls.Add(this.dtpDenNgay);
            this.pnlHeader.Controls.Add(this.chkSuDung);
            this.pnlHeader.Controls.Add(this.chkMaBGMacDinh);
            this.pnlHeader.Controls.Add(this.cboMaBGOld);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(284, 334);
            this.pnlHeader.TabIndex = 0;
            // 
            // txtMaBG
            // 
            this.txtMaBG.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtMaBG.BackColor = System.Drawing.Color.White;
            this.txtMaBG.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtMaBG.Label = "Mã bảng giá";
            this.txtMaBG.Location = new System.Drawing.Point(4, 4);
            this.txtMaBG.Name = "txtMaBG";
            this.txtMaBG.Size = new System.Drawing.Size(276, 50);
            this.txtMaBG.TabIndex = 0;
            // 
            // txtTenBG_V
            // 
            this.txtTenBG_V.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtTenBG_V.BackColor = System.Drawing.Color.White;
            this.txtTenBG_V.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtTenBG_V.Label = "Tên bảng giá";
            this.txtTenBG_V.Location = new System.Drawing.Point(4, 58);
            this.txtTenBG_V.Name = "txtTenBG_V";
            this.txtTenBG_V.Size = new System.Drawing.Size(276, 50);
            this.txtTenBG_V.TabIndex = 1;
            // 
            // txtMoTa
            // 
            this.txtMoTa.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtMoTa.BackColor = System.Drawing.Color.White;
            this.txtMoTa.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtMoTa.Label = "Mô tả";
            this.txtMoTa.Location = new System.Drawing.Point(4, 112);
            this.txtMoTa.Name = "txtMoTa";
            this.txtMoTa.Size = new System.Drawing.Size(276, 50);
            this.txtMoTa.TabIndex = 2;
            // 
            // dtpTuNgay
            // 
            this.dtpTuNgay.BackColor = System.Drawing.Color.White;
            this.dtpTuNgay.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.dtpTuNgay.Label = "Hiệu lực từ ngày";
            this.dtpTuNgay.Location = new System.Drawing.Point(4, 166);
            this.dtpTuNgay.Name = "dtpTuNgay";
            this.dtpTuNgay.Size = new System.Drawing.Size(136, 50);
            this.dtpTuNgay.TabIndex = 3;
            // 
            // dtpDenNgay
            // 
            this.dtpDenNgay.BackColor = System.Drawing.Color.White;
            this.dtpDenNgay.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.dtpDenNgay.Label = "Đến ngày";
            this.dtpDenNgay.Location = new System.Drawing.Point(144, 166);
            this.dtpDenNgay.Name = "dtpDenNgay";
            this.dtpDenNgay.Size = new System.Drawing.Size(136, 50);
            this.dtpDenNgay.TabIndex = 4;
            // 
            // chkSuDung
            // 
            this.chkSuDung.BackColor = System.Drawing.Color.White;
            this.chkSuDung.Checked = true;
            this.chkSuDung.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.chkSuDung.Label = "Còn hiệu lực";
            this.chkSuDung.Location = new System.Drawing.Point(8, 228);
            this.chkSuDung.Name = "chkSuDung";
            this.chkSuDung.Size = new System.Drawing.Size(268, 26);
            this.chkSuDung.TabIndex = 5;
            // 
            // chkMaBGMacDinh
            // 
            this.chkMaBGMacDinh.BackColor = System.Drawing.Color.White;
            this.chkMaBGMacDinh.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.chkMaBGMacDinh.Label = "Bảng giá mặc định";
            this.chkMaBGMacDinh.Location = new System.Drawing.Point(8, 260);
            this.chkMaBGMacDinh.Name = "chkMaBGMacDinh";
            this.chkMaBGMacDinh.Size = new System.Drawing.Size(268, 26);
            this.chkMaBGMacDinh.TabIndex = 6;
            // 
            // cboMaBGOld: shown in add mode only, when the header grows to 364
            // 
            this.cboMaBGOld.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboMaBGOld.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.cboMaBGOld.aaLabel = "Chép từ bảng giá (Ctrl+N)";
            this.cboMaBGOld.Location = new System.Drawing.Point(4, 296);
            this.cboMaBGOld.Name = "cboMaBGOld";
            this.cboMaBGOld.Size = new System.Drawing.Size(276, 60);
            this.cboMaBGOld.TabIndex = 7;
            this.cboMaBGOld.Visible = false;
            // 
            // lblNhom (the code moves lblTongMa into it)
            // 
            this.lblNhom.BackColor = System.Drawing.Color.White;
            this.lblNhom.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblNhom.IconChar = FontAwesome.Sharp.IconChar.LayerGroup;
            this.lblNhom.Name = "lblNhom";
            this.lblNhom.Size = new System.Drawing.Size(284, 32);
            this.lblNhom.TabIndex = 1;
            this.lblNhom.Text = "Nhóm hàng";
            // 
            // lblTongMa
            // 
            this.lblTongMa.AutoSize = true;
            this.lblTongMa.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblTongMa.ForeColor = System.Drawing.Color.FromArgb(107, 114, 128);
            this.lblTongMa.Location = new System.Drawing.Point(200, 346);
            this.lblTongMa.Name = "lblTongMa";
            this.lblTongMa.Text = "0 mã";
            // 
            // lblGoiYNhom
            // 
            this.lblGoiYNhom.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblGoiYNhom.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblGoiYNhom.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblGoiYNhom.ForeColor = System.Drawing.Color.FromArgb(107, 114, 128);
            this.lblGoiYNhom.Name = "lblGoiYNhom";
            this.lblGoiYNhom.Size = new System.Drawing.Size(284, 44);
            this.lblGoiYNhom.TabIndex = 2;
            this.lblGoiYNhom.Text = "Xem nhóm hàng để lọc bảng giá theo nhóm.";
            this.lblGoiYNhom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnXemNhom
            // 
            this.btnXemNhom.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnXemNhom.IconChar = FontAwesome.Sharp.IconChar.FolderTree;
            this.btnXemNhom.Name = "btnXemNhom";
            this.btnXemNhom.Size = new System.Drawing.Size(284, 34);
            this.btnXemNhom.TabIndex = 3;
            this.btnXemNhom.Text = "Xem nhóm hàng";
            // 
            // trvNhom (the code draws its nodes and shows it on request)
            // 
            this.trvNhom.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.trvNhom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvNhom.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.trvNhom.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.trvNhom.HideSelection = false;
            this.trvNhom.ItemHeight = 26;
            this.trvNhom.Name = "trvNhom";
            this.trvNhom.ShowLines = false;
            this.trvNhom.TabIndex = 4;
            // 
            // pnlGapNhom
            // 
            this.pnlGapNhom.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlGapNhom.Name = "pnlGapNhom";
            this.pnlGapNhom.Size = new System.Drawing.Size(8, 694);
            this.pnlGapNhom.TabIndex = 3;
            // 
            // pnlGrid: title bar, toolbar, grid, status line
            // 
            this.pnlGrid.BackColor = System.Drawing.Color.White;
            this.pnlGrid.Controls.Add(this.g);
            this.pnlGrid.Controls.Add(this.pnlStatus);
            this.pnlGrid.Controls.Add(this.pnlToolbar);
            this.pnlGrid.Controls.Add(this.pnlDieuChinhGiaNav);
            this.pnlGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGrid.Name = "pnlGrid";
            this.pnlGrid.Padding = new System.Windows.Forms.Padding(8);
            this.pnlGrid.TabIndex = 4;
            // 
            // pnlDieuChinhGiaNav
            // 
            this.pnlDieuChinhGiaNav.Controls.Add(this.lblTenBangGia);
            this.pnlDieuChinhGiaNav.Controls.Add(this.lblLoaiBG);
            this.pnlDieuChinhGiaNav.Controls.Add(this.btnMoDieuChinhGia);
            this.pnlDieuChinhGiaNav.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDieuChinhGiaNav.Name = "pnlDieuChinhGiaNav";
            this.pnlDieuChinhGiaNav.Size = new System.Drawing.Size(380, 44);
            this.pnlDieuChinhGiaNav.TabIndex = 0;
            // 
            // lblTenBangGia
            // 
            this.lblTenBangGia.BackColor = System.Drawing.Color.White;
            this.lblTenBangGia.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.lblTenBangGia.IconChar = FontAwesome.Sharp.IconChar.Tags;
            this.lblTenBangGia.Location = new System.Drawing.Point(0, 8);
            this.lblTenBangGia.Name = "lblTenBangGia";
            this.lblTenBangGia.Size = new System.Drawing.Size(300, 28);
            this.lblTenBangGia.TabIndex = 0;
            this.lblTenBangGia.Text = "Bảng giá";
            // 
            // lblLoaiBG (a pill painted by lblLoaiBG_Paint; its width follows its text)
            // 
            this.lblLoaiBG.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblLoaiBG.Location = new System.Drawing.Point(306, 12);
            this.lblLoaiBG.Name = "lblLoaiBG";
            this.lblLoaiBG.Size = new System.Drawing.Size(60, 20);
            this.lblLoaiBG.Text = "Giá lẻ";
            // 
            // btnMoDieuChinhGia
            // 
            this.btnMoDieuChinhGia.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnMoDieuChinhGia.IconChar = FontAwesome.Sharp.IconChar.Percent;
            this.btnMoDieuChinhGia.Location = new System.Drawing.Point(180, 5);
            this.btnMoDieuChinhGia.Name = "btnMoDieuChinhGia";
            this.btnMoDieuChinhGia.Size = new System.Drawing.Size(200, 34);
            this.btnMoDieuChinhGia.TabIndex = 1;
            this.btnMoDieuChinhGia.Text = "Điều chỉnh giá đồng loạt";
            // 
            // pnlToolbar: right to left, so the action buttons sit at the right edge with 8 px gaps
            // as BoTriToolbar places them
            // 
            this.pnlToolbar.Controls.Add(this.btnDeleteRow);
            this.pnlToolbar.Controls.Add(this.btnLayDSHH);
            this.pnlToolbar.Controls.Add(this.btnThemMa);
            this.pnlToolbar.Controls.Add(this.btnF8);
            this.pnlToolbar.Controls.Add(this.btnImport);
            this.pnlToolbar.Controls.Add(this.chkDaDoiGia);
            this.pnlToolbar.Controls.Add(this.txtTimKiem);
            this.pnlToolbar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlToolbar.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.pnlToolbar.Name = "pnlToolbar";
            this.pnlToolbar.Size = new System.Drawing.Size(380, 44);
            this.pnlToolbar.TabIndex = 1;
            this.pnlToolbar.WrapContents = false;
            // 
            // btnDeleteRow
            // 
            this.btnDeleteRow.IconChar = FontAwesome.Sharp.IconChar.TrashAlt;
            this.btnDeleteRow.Kind = FontAwesome.Sharp.ButtonKind.Delete;
            this.btnDeleteRow.Margin = new System.Windows.Forms.Padding(0, 4, 8, 4);
            this.btnDeleteRow.Name = "btnDeleteRow";
            this.btnDeleteRow.Size = new System.Drawing.Size(100, 34);
            this.btnDeleteRow.TabIndex = 6;
            this.btnDeleteRow.Text = "Xóa dòng";
            // 
            // btnLayDSHH
            // 
            this.btnLayDSHH.IconChar = FontAwesome.Sharp.IconChar.ListUl;
            this.btnLayDSHH.Margin = new System.Windows.Forms.Padding(0, 4, 8, 4);
            this.btnLayDSHH.Name = "btnLayDSHH";
            this.btnLayDSHH.Size = new System.Drawing.Size(150, 34);
            this.btnLayDSHH.TabIndex = 5;
            this.btnLayDSHH.Text = "Lấy DS hàng hóa";
            // 
            // btnThemMa
            // 
            this.btnThemMa.IconChar = FontAwesome.Sharp.IconChar.Plus;
            this.btnThemMa.Margin = new System.Windows.Forms.Padding(0, 4, 8, 4);
            this.btnThemMa.Name = "btnThemMa";
            this.btnThemMa.Size = new System.Drawing.Size(100, 34);
            this.btnThemMa.TabIndex = 4;
            this.btnThemMa.Text = "Thêm mã";
            // 
            // btnF8
            // 
            this.btnF8.IconChar = FontAwesome.Sharp.IconChar.FileExcel;
            this.btnF8.Margin = new System.Windows.Forms.Padding(0, 4, 8, 4);
            this.btnF8.Name = "btnF8";
            this.btnF8.Size = new System.Drawing.Size(100, 34);
            this.btnF8.TabIndex = 3;
            this.btnF8.Text = "Xuất (F8)";
            // 
            // btnImport
            // 
            this.btnImport.IconChar = FontAwesome.Sharp.IconChar.FileImport;
            this.btnImport.Margin = new System.Windows.Forms.Padding(0, 4, 8, 4);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(100, 34);
            this.btnImport.TabIndex = 2;
            this.btnImport.Text = "Nhập Excel";
            // 
            // chkDaDoiGia: filters the grid to the rows whose price changed
            // 
            this.chkDaDoiGia.AutoSize = true;
            this.chkDaDoiGia.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.chkDaDoiGia.Margin = new System.Windows.Forms.Padding(0, 10, 12, 4);
            this.chkDaDoiGia.Name = "chkDaDoiGia";
            this.chkDaDoiGia.TabIndex = 1;
            this.chkDaDoiGia.Text = "Chỉ dòng đã đổi giá";
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.FlatGrid = this.g;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Margin = new System.Windows.Forms.Padding(0, 6, 12, 4);
            this.txtTimKiem.Name = "txtTimKiem";
            this.txtTimKiem.Size = new System.Drawing.Size(240, 28);
            this.txtTimKiem.TabIndex = 0;
            this.txtTimKiem.Tag = "N";
            // 
            // g
            // 
            this.g.AllowAddNew = true;
            this.g.AllowDelete = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.Dock = System.Windows.Forms.DockStyle.Fill;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.Name = "g";
            this.g.TabIndex = 2;
            this.g.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.g_CellContentClick_1);
            // 
            // pnlStatus
            // 
            this.pnlStatus.BackColor = System.Drawing.Color.FromArgb(249, 250, 251);
            this.pnlStatus.Controls.Add(this.lblThongKe);
            this.pnlStatus.Controls.Add(this.lblInfo);
            this.pnlStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.Padding = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.pnlStatus.Size = new System.Drawing.Size(380, 30);
            this.pnlStatus.TabIndex = 3;
            // 
            // lblThongKe
            // 
            this.lblThongKe.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblThongKe.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblThongKe.ForeColor = System.Drawing.Color.FromArgb(75, 85, 99);
            this.lblThongKe.Name = "lblThongKe";
            this.lblThongKe.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInfo
            // 
            this.lblInfo.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblInfo.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblInfo.ForeColor = System.Drawing.Color.Blue;
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(260, 30);
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnlGapDC
            // 
            this.pnlGapDC.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlGapDC.Name = "pnlGapDC";
            this.pnlGapDC.Size = new System.Drawing.Size(8, 694);
            this.pnlGapDC.TabIndex = 5;
            // 
            // btnMoRong: the folded panel's vertical tab, painted by btnMoRong_Paint
            // 
            this.btnMoRong.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnMoRong.Name = "btnMoRong";
            this.btnMoRong.Size = new System.Drawing.Size(30, 694);
            this.btnMoRong.TabIndex = 6;
            this.btnMoRong.Visible = false;
            // 
            // pnlDieuChinh: price adjustment of many rows at once
            // 
            this.pnlDieuChinh.BackColor = System.Drawing.Color.White;
            this.pnlDieuChinh.Controls.Add(this.pnlDCBody);
            this.pnlDieuChinh.Controls.Add(this.btnMoDieuChinh);
            this.pnlDieuChinh.Controls.Add(this.btnHoanTacTatCa);
            this.pnlDieuChinh.Controls.Add(this.pnlDCHeader);
            this.pnlDieuChinh.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlDieuChinh.Name = "pnlDieuChinh";
            this.pnlDieuChinh.Padding = new System.Windows.Forms.Padding(8);
            this.pnlDieuChinh.Size = new System.Drawing.Size(340, 694);
            this.pnlDieuChinh.TabIndex = 7;
            // 
            // pnlDCHeader
            // 
            this.pnlDCHeader.Controls.Add(this.lblDCTitle);
            this.pnlDCHeader.Controls.Add(this.btnThuGon);
            this.pnlDCHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDCHeader.Name = "pnlDCHeader";
            this.pnlDCHeader.Size = new System.Drawing.Size(324, 40);
            this.pnlDCHeader.TabIndex = 0;
            // 
            // lblDCTitle
            // 
            this.lblDCTitle.BackColor = System.Drawing.Color.White;
            this.lblDCTitle.IconChar = FontAwesome.Sharp.IconChar.Percent;
            this.lblDCTitle.Location = new System.Drawing.Point(0, 8);
            this.lblDCTitle.Name = "lblDCTitle";
            this.lblDCTitle.Size = new System.Drawing.Size(270, 26);
            this.lblDCTitle.TabIndex = 0;
            this.lblDCTitle.Text = "Điều chỉnh giá đồng loạt";
            // 
            // btnThuGon
            // 
            this.btnThuGon.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnThuGon.IconChar = FontAwesome.Sharp.IconChar.ChevronRight;
            this.btnThuGon.Location = new System.Drawing.Point(290, 4);
            this.btnThuGon.Name = "btnThuGon";
            this.btnThuGon.Size = new System.Drawing.Size(32, 32);
            this.btnThuGon.TabIndex = 1;
            // 
            // btnMoDieuChinh: shown while the adjustment is locked
            // 
            this.btnMoDieuChinh.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnMoDieuChinh.IconChar = FontAwesome.Sharp.IconChar.LockOpen;
            this.btnMoDieuChinh.Name = "btnMoDieuChinh";
            this.btnMoDieuChinh.Size = new System.Drawing.Size(324, 36);
            this.btnMoDieuChinh.TabIndex = 1;
            this.btnMoDieuChinh.Text = "Bấm để mở điều chỉnh giá";
            // 
            // btnHoanTacTatCa: usable whenever the grid is, outside the locked body
            // 
            this.btnHoanTacTatCa.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnHoanTacTatCa.IconChar = FontAwesome.Sharp.IconChar.RotateLeft;
            this.btnHoanTacTatCa.Name = "btnHoanTacTatCa";
            this.btnHoanTacTatCa.Size = new System.Drawing.Size(324, 36);
            this.btnHoanTacTatCa.TabIndex = 3;
            this.btnHoanTacTatCa.Text = "Hoàn tác tất cả";
            // 
            // pnlDCBody
            // 
            this.pnlDCBody.AutoScroll = true;
            this.pnlDCBody.Controls.Add(this.lblDCPhamVi);
            this.pnlDCBody.Controls.Add(this.radPVChon);
            this.pnlDCBody.Controls.Add(this.lblDemChon);
            this.pnlDCBody.Controls.Add(this.radPVLoc);
            this.pnlDCBody.Controls.Add(this.lblDemLoc);
            this.pnlDCBody.Controls.Add(this.radPVTatCa);
            this.pnlDCBody.Controls.Add(this.lblDemTatCa);
            this.pnlDCBody.Controls.Add(this.chkChiCoBan);
            this.pnlDCBody.Controls.Add(this.lblChiCoBan);
            this.pnlDCBody.Controls.Add(this.lblDCKieu);
            this.pnlDCBody.Controls.Add(this.pnlDCKieu);
            this.pnlDCBody.Controls.Add(this.pnlKieuPT);
            this.pnlDCBody.Controls.Add(this.pnlKieuTien);
            this.pnlDCBody.Controls.Add(this.pnlKieuBG);
            this.pnlDCBody.Controls.Add(this.pnlKieuGN);
            this.pnlDCBody.Controls.Add(this.lblLamTron);
            this.pnlDCBody.Controls.Add(this.cboLamTron);
            this.pnlDCBody.Controls.Add(this.pnlDCLamTron);
            this.pnlDCBody.Controls.Add(this.lblXemTruocTitle);
            this.pnlDCBody.Controls.Add(this.lblXemTruoc);
            this.pnlDCBody.Controls.Add(this.btnHoanTac);
            this.pnlDCBody.Controls.Add(this.btnApDung);
            this.pnlDCBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDCBody.Enabled = false;
            this.pnlDCBody.Name = "pnlDCBody";
            this.pnlDCBody.TabIndex = 2;
            // 
            // lblDCPhamVi
            // 
            this.lblDCPhamVi.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.lblDCPhamVi.Location = new System.Drawing.Point(8, 8);
            this.lblDCPhamVi.Name = "lblDCPhamVi";
            this.lblDCPhamVi.Size = new System.Drawing.Size(300, 20);
            this.lblDCPhamVi.Text = "Áp dụng cho";
            // 
            // radPVChon
            // 
            this.radPVChon.Location = new System.Drawing.Point(12, 32);
            this.radPVChon.Name = "radPVChon";
            this.radPVChon.Size = new System.Drawing.Size(220, 24);
            this.radPVChon.TabIndex = 0;
            this.radPVChon.Text = "Các dòng đã tick";
            // 
            // lblDemChon
            // 
            this.lblDemChon.ForeColor = System.Drawing.Color.FromArgb(107, 114, 128);
            this.lblDemChon.Location = new System.Drawing.Point(236, 32);
            this.lblDemChon.Name = "lblDemChon";
            this.lblDemChon.Size = new System.Drawing.Size(70, 24);
            this.lblDemChon.Text = "0";
            this.lblDemChon.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // radPVLoc
            // 
            this.radPVLoc.Checked = true;
            this.radPVLoc.Location = new System.Drawing.Point(12, 58);
            this.radPVLoc.Name = "radPVLoc";
            this.radPVLoc.Size = new System.Drawing.Size(220, 24);
            this.radPVLoc.TabIndex = 1;
            this.radPVLoc.TabStop = true;
            this.radPVLoc.Text = "Các dòng đang hiện trên lưới";
            // 
            // lblDemLoc
            // 
            this.lblDemLoc.ForeColor = System.Drawing.Color.FromArgb(107, 114, 128);
            this.lblDemLoc.Location = new System.Drawing.Point(236, 58);
            this.lblDemLoc.Name = "lblDemLoc";
            this.lblDemLoc.Size = new System.Drawing.Size(70, 24);
            this.lblDemLoc.Text = "0";
            this.lblDemLoc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // radPVTatCa
            // 
            this.radPVTatCa.Location = new System.Drawing.Point(12, 84);
            this.radPVTatCa.Name = "radPVTatCa";
            this.radPVTatCa.Size = new System.Drawing.Size(220, 24);
            this.radPVTatCa.TabIndex = 2;
            this.radPVTatCa.Text = "Toàn bộ bảng giá";
            // 
            // lblDemTatCa
            // 
            this.lblDemTatCa.ForeColor = System.Drawing.Color.FromArgb(107, 114, 128);
            this.lblDemTatCa.Location = new System.Drawing.Point(236, 84);
            this.lblDemTatCa.Name = "lblDemTatCa";
            this.lblDemTatCa.Size = new System.Drawing.Size(70, 24);
            this.lblDemTatCa.Text = "0";
            this.lblDemTatCa.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkChiCoBan (a dashed line is drawn 3 px above it)
            // 
            this.chkChiCoBan.Location = new System.Drawing.Point(12, 120);
            this.chkChiCoBan.Name = "chkChiCoBan";
            this.chkChiCoBan.Size = new System.Drawing.Size(20, 24);
            this.chkChiCoBan.TabIndex = 3;
            // 
            // lblChiCoBan
            // 
            this.lblChiCoBan.Location = new System.Drawing.Point(34, 120);
            this.lblChiCoBan.Name = "lblChiCoBan";
            this.lblChiCoBan.Size = new System.Drawing.Size(272, 24);
            this.lblChiCoBan.Text = "Chỉ điều chỉnh ĐVT cơ bản";
            this.lblChiCoBan.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDCKieu
            // 
            this.lblDCKieu.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.lblDCKieu.Location = new System.Drawing.Point(8, 154);
            this.lblDCKieu.Name = "lblDCKieu";
            this.lblDCKieu.Size = new System.Drawing.Size(300, 20);
            this.lblDCKieu.Text = "Kiểu điều chỉnh";
            // 
            // pnlDCKieu: one button per kind; each checks its radio (the radios stay hidden)
            // 
            this.pnlDCKieu.Controls.Add(this.btnKieuPT);
            this.pnlDCKieu.Controls.Add(this.btnKieuTien);
            this.pnlDCKieu.Controls.Add(this.btnKieuBG);
            this.pnlDCKieu.Controls.Add(this.btnKieuGN);
            this.pnlDCKieu.Controls.Add(this.radKieuPT);
            this.pnlDCKieu.Controls.Add(this.radKieuTien);
            this.pnlDCKieu.Controls.Add(this.radKieuBG);
            this.pnlDCKieu.Controls.Add(this.radKieuGN);
            this.pnlDCKieu.Location = new System.Drawing.Point(8, 178);
            this.pnlDCKieu.Name = "pnlDCKieu";
            this.pnlDCKieu.Size = new System.Drawing.Size(300, 72);
            this.pnlDCKieu.TabIndex = 4;
            // 
            // btnKieuPT
            // 
            this.btnKieuPT.Location = new System.Drawing.Point(0, 0);
            this.btnKieuPT.Name = "btnKieuPT";
            this.btnKieuPT.Size = new System.Drawing.Size(146, 32);
            this.btnKieuPT.TabIndex = 0;
            this.btnKieuPT.Text = "Theo %";
            // 
            // btnKieuTien
            // 
            this.btnKieuTien.Location = new System.Drawing.Point(152, 0);
            this.btnKieuTien.Name = "btnKieuTien";
            this.btnKieuTien.Size = new System.Drawing.Size(146, 32);
            this.btnKieuTien.TabIndex = 1;
            this.btnKieuTien.Text = "Theo số tiền";
            // 
            // btnKieuBG
            // 
            this.btnKieuBG.Location = new System.Drawing.Point(0, 38);
            this.btnKieuBG.Name = "btnKieuBG";
            this.btnKieuBG.Size = new System.Drawing.Size(146, 32);
            this.btnKieuBG.TabIndex = 2;
            this.btnKieuBG.Text = "Theo bảng giá khác";
            // 
            // btnKieuGN
            // 
            this.btnKieuGN.Location = new System.Drawing.Point(152, 38);
            this.btnKieuGN.Name = "btnKieuGN";
            this.btnKieuGN.Size = new System.Drawing.Size(146, 32);
            this.btnKieuGN.TabIndex = 3;
            this.btnKieuGN.Text = "Giá gần nhất";
            // 
            // radKieuPT
            // 
            this.radKieuPT.Checked = true;
            this.radKieuPT.Name = "radKieuPT";
            this.radKieuPT.TabStop = true;
            this.radKieuPT.Visible = false;
            // 
            // radKieuTien
            // 
            this.radKieuTien.Name = "radKieuTien";
            this.radKieuTien.Visible = false;
            // 
            // radKieuBG
            // 
            this.radKieuBG.Name = "radKieuBG";
            this.radKieuBG.Visible = false;
            // 
            // radKieuGN
            // 
            this.radKieuGN.Name = "radKieuGN";
            this.radKieuGN.Visible = false;
            // 
            // pnlKieuPT: increase / decrease by a percentage
            // 
            this.pnlKieuPT.Controls.Add(this.btnTangPT);
            this.pnlKieuPT.Controls.Add(this.btnGiamPT);
            this.pnlKieuPT.Controls.Add(this.radTangPT);
            this.pnlKieuPT.Controls.Add(this.radGiamPT);
            this.pnlKieuPT.Controls.Add(this.txtGiaTri);
            this.pnlKieuPT.Controls.Add(this.lblDonViPT);
            this.pnlKieuPT.Controls.Add(this.lblCauPT);
            this.pnlKieuPT.Location = new System.Drawing.Point(8, 258);
            this.pnlKieuPT.Name = "pnlKieuPT";
            this.pnlKieuPT.Size = new System.Drawing.Size(300, 120);
            this.pnlKieuPT.TabIndex = 5;
            // 
            // btnTangPT
            // 
            this.btnTangPT.IconChar = FontAwesome.Sharp.IconChar.ArrowUp;
            this.btnTangPT.Location = new System.Drawing.Point(8, 8);
            this.btnTangPT.Name = "btnTangPT";
            this.btnTangPT.Size = new System.Drawing.Size(138, 30);
            this.btnTangPT.TabIndex = 0;
            this.btnTangPT.Text = "Tăng";
            // 
            // btnGiamPT
            // 
            this.btnGiamPT.IconChar = FontAwesome.Sharp.IconChar.ArrowDown;
            this.btnGiamPT.Location = new System.Drawing.Point(154, 8);
            this.btnGiamPT.Name = "btnGiamPT";
            this.btnGiamPT.Size = new System.Drawing.Size(138, 30);
            this.btnGiamPT.TabIndex = 1;
            this.btnGiamPT.Text = "Giảm";
            // 
            // radTangPT
            // 
            this.radTangPT.Checked = true;
            this.radTangPT.Name = "radTangPT";
            this.radTangPT.TabStop = true;
            this.radTangPT.Visible = false;
            // 
            // radGiamPT
            // 
            this.radGiamPT.Name = "radGiamPT";
            this.radGiamPT.Visible = false;
            // 
            // txtGiaTri (the % label is moved into it by the code)
            // 
            this.txtGiaTri.Location = new System.Drawing.Point(8, 46);
            this.txtGiaTri.Name = "txtGiaTri";
            this.txtGiaTri.Size = new System.Drawing.Size(284, 32);
            this.txtGiaTri.TabIndex = 2;
            // 
            // lblDonViPT
            // 
            this.lblDonViPT.AutoSize = true;
            this.lblDonViPT.ForeColor = System.Drawing.Color.FromArgb(107, 114, 128);
            this.lblDonViPT.Location = new System.Drawing.Point(270, 52);
            this.lblDonViPT.Name = "lblDonViPT";
            this.lblDonViPT.Text = "%";
            // 
            // lblCauPT
            // 
            this.lblCauPT.Location = new System.Drawing.Point(8, 82);
            this.lblCauPT.Name = "lblCauPT";
            this.lblCauPT.Size = new System.Drawing.Size(284, 34);
            // 
            // pnlKieuTien: increase / decrease by an amount, or set one price
            // 
            this.pnlKieuTien.Controls.Add(this.btnTangTien);
            this.pnlKieuTien.Controls.Add(this.btnGiamTien);
            this.pnlKieuTien.Controls.Add(this.btnDatGia);
            this.pnlKieuTien.Controls.Add(this.radTangTien);
            this.pnlKieuTien.Controls.Add(this.radGiamTien);
            this.pnlKieuTien.Controls.Add(this.radDatGia);
            this.pnlKieuTien.Controls.Add(this.txtSoTien);
            this.pnlKieuTien.Controls.Add(this.lblDonViTien);
            this.pnlKieuTien.Controls.Add(this.lblCauTien);
            this.pnlKieuTien.Location = new System.Drawing.Point(8, 258);
            this.pnlKieuTien.Name = "pnlKieuTien";
            this.pnlKieuTien.Size = new System.Drawing.Size(300, 120);
            this.pnlKieuTien.TabIndex = 6;
            this.pnlKieuTien.Visible = false;
            // 
            // btnTangTien
            // 
            this.btnTangTien.IconChar = FontAwesome.Sharp.IconChar.ArrowUp;
            this.btnTangTien.Location = new System.Drawing.Point(8, 8);
            this.btnTangTien.Name = "btnTangTien";
            this.btnTangTien.Size = new System.Drawing.Size(90, 30);
            this.btnTangTien.TabIndex = 0;
            this.btnTangTien.Text = "Tăng";
            // 
            // btnGiamTien
            // 
            this.btnGiamTien.IconChar = FontAwesome.Sharp.IconChar.ArrowDown;
            this.btnGiamTien.Location = new System.Drawing.Point(105, 8);
            this.btnGiamTien.Name = "btnGiamTien";
            this.btnGiamTien.Size = new System.Drawing.Size(90, 30);
            this.btnGiamTien.TabIndex = 1;
            this.btnGiamTien.Text = "Giảm";
            // 
            // btnDatGia
            // 
            this.btnDatGia.IconChar = FontAwesome.Sharp.IconChar.Equals;
            this.btnDatGia.Location = new System.Drawing.Point(202, 8);
            this.btnDatGia.Name = "btnDatGia";
            this.btnDatGia.Size = new System.Drawing.Size(90, 30);
            this.btnDatGia.TabIndex = 2;
            this.btnDatGia.Text = "Đặt giá";
            // 
            // radTangTien
            // 
            this.radTangTien.Checked = true;
            this.radTangTien.Name = "radTangTien";
            this.radTangTien.TabStop = true;
            this.radTangTien.Visible = false;
            // 
            // radGiamTien
            // 
            this.radGiamTien.Name = "radGiamTien";
            this.radGiamTien.Visible = false;
            // 
            // radDatGia
            // 
            this.radDatGia.Name = "radDatGia";
            this.radDatGia.Visible = false;
            // 
            // txtSoTien (the currency label is moved into it by the code)
            // 
            this.txtSoTien.Location = new System.Drawing.Point(8, 46);
            this.txtSoTien.Name = "txtSoTien";
            this.txtSoTien.Size = new System.Drawing.Size(284, 32);
            this.txtSoTien.TabIndex = 3;
            // 
            // lblDonViTien
            // 
            this.lblDonViTien.AutoSize = true;
            this.lblDonViTien.ForeColor = System.Drawing.Color.FromArgb(107, 114, 128);
            this.lblDonViTien.Location = new System.Drawing.Point(256, 52);
            this.lblDonViTien.Name = "lblDonViTien";
            this.lblDonViTien.Text = "VNĐ";
            // 
            // lblCauTien
            // 
            this.lblCauTien.Location = new System.Drawing.Point(8, 82);
            this.lblCauTien.Name = "lblCauTien";
            this.lblCauTien.Size = new System.Drawing.Size(284, 34);
            // 
            // pnlKieuBG: prices taken from another price list
            // 
            this.pnlKieuBG.Controls.Add(this.cboBGNguon);
            this.pnlKieuBG.Location = new System.Drawing.Point(8, 258);
            this.pnlKieuBG.Name = "pnlKieuBG";
            this.pnlKieuBG.Size = new System.Drawing.Size(300, 120);
            this.pnlKieuBG.TabIndex = 7;
            this.pnlKieuBG.Visible = false;
            // 
            // cboBGNguon
            // 
            this.cboBGNguon.aaLabel = "Bảng giá nguồn";
            this.cboBGNguon.Location = new System.Drawing.Point(8, 8);
            this.cboBGNguon.Name = "cboBGNguon";
            this.cboBGNguon.Size = new System.Drawing.Size(284, 60);
            this.cboBGNguon.TabIndex = 0;
            // 
            // pnlKieuGN: the latest price found in the documents
            // 
            this.pnlKieuGN.Controls.Add(this.lblGiaGanNhat);
            this.pnlKieuGN.Controls.Add(this.pbGiaGanNhat);
            this.pnlKieuGN.Location = new System.Drawing.Point(8, 258);
            this.pnlKieuGN.Name = "pnlKieuGN";
            this.pnlKieuGN.Size = new System.Drawing.Size(300, 120);
            this.pnlKieuGN.TabIndex = 8;
            this.pnlKieuGN.Visible = false;
            // 
            // lblGiaGanNhat
            // 
            this.lblGiaGanNhat.Location = new System.Drawing.Point(8, 8);
            this.lblGiaGanNhat.Name = "lblGiaGanNhat";
            this.lblGiaGanNhat.Size = new System.Drawing.Size(284, 60);
            this.lblGiaGanNhat.Text = "Lấy giá của chứng từ gần nhất cho từng mã hàng + ĐVT.";
            // 
            // pbGiaGanNhat
            // 
            this.pbGiaGanNhat.Location = new System.Drawing.Point(8, 74);
            this.pbGiaGanNhat.Name = "pbGiaGanNhat";
            this.pbGiaGanNhat.Size = new System.Drawing.Size(284, 10);
            this.pbGiaGanNhat.Visible = false;
            // 
            // lblLamTron
            // 
            this.lblLamTron.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.lblLamTron.Location = new System.Drawing.Point(8, 388);
            this.lblLamTron.Name = "lblLamTron";
            this.lblLamTron.Size = new System.Drawing.Size(90, 30);
            this.lblLamTron.Text = "Làm tròn";
            this.lblLamTron.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboLamTron (its pick checks one of the rounding radios)
            // 
            this.cboLamTron.Location = new System.Drawing.Point(100, 388);
            this.cboLamTron.Name = "cboLamTron";
            this.cboLamTron.Size = new System.Drawing.Size(208, 30);
            this.cboLamTron.TabIndex = 9;
            // 
            // pnlDCLamTron: the rounding levels, kept in step with cboLamTron
            // 
            this.pnlDCLamTron.Controls.Add(this.radLamTron0);
            this.pnlDCLamTron.Controls.Add(this.radLamTron100);
            this.pnlDCLamTron.Controls.Add(this.radLamTron500);
            this.pnlDCLamTron.Controls.Add(this.radLamTron1000);
            this.pnlDCLamTron.Location = new System.Drawing.Point(8, 418);
            this.pnlDCLamTron.Name = "pnlDCLamTron";
            this.pnlDCLamTron.Size = new System.Drawing.Size(300, 1);
            this.pnlDCLamTron.TabIndex = 10;
            this.pnlDCLamTron.Visible = false;
            // 
            // radLamTron0
            // 
            this.radLamTron0.Checked = true;
            this.radLamTron0.Name = "radLamTron0";
            this.radLamTron0.TabStop = true;
            this.radLamTron0.Text = "Không làm tròn";
            // 
            // radLamTron100
            // 
            this.radLamTron100.Name = "radLamTron100";
            this.radLamTron100.Text = "100";
            // 
            // radLamTron500
            // 
            this.radLamTron500.Name = "radLamTron500";
            this.radLamTron500.Text = "500";
            // 
            // radLamTron1000
            // 
            this.radLamTron1000.Name = "radLamTron1000";
            this.radLamTron1000.Text = "1.000";
            // 
            // lblXemTruocTitle
            // 
            this.lblXemTruocTitle.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.lblXemTruocTitle.Location = new System.Drawing.Point(8, 428);
            this.lblXemTruocTitle.Name = "lblXemTruocTitle";
            this.lblXemTruocTitle.Size = new System.Drawing.Size(300, 20);
            this.lblXemTruocTitle.Text = "Xem trước";
            // 
            // lblXemTruoc
            // 
            this.lblXemTruoc.BackColor = System.Drawing.Color.FromArgb(239, 246, 255);
            this.lblXemTruoc.ForeColor = System.Drawing.Color.FromArgb(30, 58, 138);
            this.lblXemTruoc.Location = new System.Drawing.Point(8, 452);
            this.lblXemTruoc.Name = "lblXemTruoc";
            this.lblXemTruoc.Padding = new System.Windows.Forms.Padding(6);
            this.lblXemTruoc.Size = new System.Drawing.Size(300, 96);
            // 
            // btnHoanTac
            // 
            this.btnHoanTac.IconChar = FontAwesome.Sharp.IconChar.ArrowRotateLeft;
            this.btnHoanTac.Location = new System.Drawing.Point(8, 558);
            this.btnHoanTac.Name = "btnHoanTac";
            this.btnHoanTac.Size = new System.Drawing.Size(120, 36);
            this.btnHoanTac.TabIndex = 11;
            this.btnHoanTac.Text = "Hoàn tác";
            // 
            // btnApDung
            // 
            this.btnApDung.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnApDung.Location = new System.Drawing.Point(136, 558);
            this.btnApDung.Name = "btnApDung";
            this.btnApDung.Size = new System.Drawing.Size(172, 36);
            this.btnApDung.TabIndex = 12;
            this.btnApDung.Text = "Áp dụng (Ctrl+D)";
            this.btnApDung.Variant = FontAwesome.Sharp.ButtonVariant.Primary;
            // 
            // S00F_BangGiaV2
            // 
            this.ClientSize = new System.Drawing.Size(1280, 760);
            this.Controls.Add(this.pnlMain);
            this.Name = "S00F_BangGiaV2";
            this.Text = "Bảng giá";
            this.Load += new System.EventHandler(this.S00F_BangGiaV2_Load);
            this.btnF2.Click += new System.EventHandler(this.btnF2_Click_1);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlDCLamTron.ResumeLayout(false);
            this.pnlKieuGN.ResumeLayout(false);
            this.pnlKieuBG.ResumeLayout(false);
            this.pnlKieuTien.ResumeLayout(false);
            this.pnlKieuTien.PerformLayout();
            this.pnlKieuPT.ResumeLayout(false);
            this.pnlKieuPT.PerformLayout();
            this.pnlDCKieu.ResumeLayout(false);
            this.pnlDCBody.ResumeLayout(false);
            this.pnlDCHeader.ResumeLayout(false);
            this.pnlDieuChinh.ResumeLayout(false);
            this.pnlStatus.ResumeLayout(false);
            this.pnlToolbar.ResumeLayout(false);
            this.pnlToolbar.PerformLayout();
            this.pnlDieuChinhGiaNav.ResumeLayout(false);
            this.pnlGrid.ResumeLayout(false);
            this.pnlHeader.ResumeLayout(false);
            this.pnlNhom.ResumeLayout(false);
            this.pnlNhom.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
