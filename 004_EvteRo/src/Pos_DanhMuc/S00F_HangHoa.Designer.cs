namespace EvteRo.Pos_DanhMuc
{
    public partial class S00F_HangHoa : PrineVo.SydaraFormEdit, PrineVo.IFormAddTap
    {
         private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle p1a = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle p1b = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle p1c = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle p1d = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle p1e = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle p2a = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle p2b = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle p2c = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle p2d = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle p2e = new System.Windows.Forms.DataGridViewCellStyle();
            this.lblTrangThai = new System.Windows.Forms.Label();
            this.lblMaTen = new System.Windows.Forms.Label();
            this.tabMain = new PrineVo.Controls.FlatTabControl();
            this.pageInfo = new System.Windows.Forms.TabPage();
            this.layNoiDung = new System.Windows.Forms.Panel();
            this.stkTrang = new PrineVo.Controls.SydaraFieldStack();
            this.stkCot1 = new PrineVo.Controls.SydaraFieldStack();
            this.fgrChung = new PrineVo.Controls.SydaraFieldGrid();
            this.txtMaHang = new PrineVo.TextEditor();
            this.txtMaHang2 = new PrineVo.TextEditor();
            this.txtTenHang_V = new PrineVo.TextEditor();
            this.cboNhomHang = new PrineVo.SydaraComboBox();
            this.cboDVT = new PrineVo.SydaraComboBox();
            this.txtMoTa = new PrineVo.TextEditor();
            this.fgrGia = new PrineVo.Controls.SydaraFieldGrid();
            this.txtGiaBanLe = new PrineVo.SydaraNumber();
            this.txtGiaBanSi = new PrineVo.SydaraNumber();
            this.txtGiaMua = new PrineVo.SydaraNumber();
            this.fgrMacDinh = new PrineVo.Controls.SydaraFieldGrid();
            this.cboMaNCC = new PrineVo.SydaraComboBox();
            this.cboWarehouseID = new PrineVo.SydaraComboBox();
            this.cboViTriKho = new PrineVo.SydaraComboBox();
            this.txtText1 = new PrineVo.TextEditor();
            this.stkCot2 = new PrineVo.Controls.SydaraFieldStack();
            this.fgrBoSung = new PrineVo.Controls.SydaraFieldGrid();
            this.txtModel = new PrineVo.TextEditor();
            this.txtMauSac = new PrineVo.TextEditor();
            this.txtLabel = new PrineVo.TextEditor();
            this.txtOrigin = new PrineVo.TextEditor();
            this.txtNamSX = new PrineVo.TextEditor();
            this.txtSoNgayBH = new PrineVo.SydaraNumber();
            this.txtQuiCach = new PrineVo.TextEditor();
            this.cboCongThuc = new PrineVo.SydaraComboBox();
            this.cboMoHinhGiaMua = new PrineVo.SydaraComboBox();
            this.cboMoHinhGiaBan = new PrineVo.SydaraComboBox();
            this.cboMaDVTCW = new PrineVo.SydaraComboBox();
            this.txtHSQDCW = new PrineVo.SydaraNumber();
            this.txtKichThuoc = new PrineVo.SydaraNumber();
            this.txtTrongLuong = new PrineVo.SydaraNumber();
            this.txtChieuDai = new PrineVo.SydaraNumber();
            this.txtChieuRong = new PrineVo.SydaraNumber();
            this.txtChieuDay = new PrineVo.SydaraNumber();
            this.fgrTonKho = new PrineVo.Controls.SydaraFieldGrid();
            this.txtSLTonToiThieu = new PrineVo.SydaraNumber();
            this.txtSLTonToiDa = new PrineVo.SydaraNumber();
            this.cboCachTinhGiaVon = new PrineVo.SydaraComboBox();
            this.layBen = new System.Windows.Forms.Panel();
            this.stkBen = new PrineVo.Controls.SydaraFieldStack();
            this.fgrAnh = new PrineVo.Controls.SydaraFieldGrid();
            this.picItemImage = new System.Windows.Forms.PictureBox();
            this.btnChonAnh = new FontAwesome.Sharp.NormalButton();
            this.fgrThietLap = new PrineVo.Controls.SydaraFieldGrid();
            this.chkSuDung = new MetroFramework.Controls.Toggle();
            this.chkTinhTonKho = new MetroFramework.Controls.Toggle();
            this.chkMaBo = new MetroFramework.Controls.Toggle();
            this.chkIsAutoLot = new MetroFramework.Controls.Toggle();
            this.chkCheckViTriKho = new MetroFramework.Controls.Toggle();
            this.chkCheckMaVo = new MetroFramework.Controls.Toggle();
            this.fgrSanXuat = new PrineVo.Controls.SydaraFieldGrid();
            this.chkPurchase = new MetroFramework.Controls.Toggle();
            this.chkSales = new MetroFramework.Controls.Toggle();
            this.lblLoaiHangHoa = new System.Windows.Forms.Label();
            this.chkIsVatTu = new PrineVo.AdaCheckBox();
            this.chkIsNVL = new PrineVo.AdaCheckBox();
            this.chkIsMaVo = new PrineVo.AdaCheckBox();
            this.chkIsDV = new PrineVo.AdaCheckBox();
            this.chkIsTP = new PrineVo.AdaCheckBox();
            this.fgrTaoBoi = new PrineVo.Controls.SydaraFieldGrid();
            this.lblNguoiTaoText = new System.Windows.Forms.Label();
            this.lblNgayTaoText = new System.Windows.Forms.Label();
            this.txtNguoiTao = new PrineVo.TextEditor();
            this.dtpNgayTao = new PrineVo.DateEditor();
            this.pageDVT = new System.Windows.Forms.TabPage();
            this.layDvt = new System.Windows.Forms.Panel();
            this.pnlDvtKhung = new System.Windows.Forms.Panel();
            this.pnlDvtDanhSach = new System.Windows.Forms.Panel();
            this.flpDvt = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.lblDvtTrong = new System.Windows.Forms.Label();
            this.pnlDvtThem = new System.Windows.Forms.Panel();
            this.btnThemDvt = new FontAwesome.Sharp.NormalButton();
            this.pnlDvtCot = new System.Windows.Forms.Panel();
            this.lblCotDonVi = new System.Windows.Forms.Label();
            this.lblCotHeSo = new System.Windows.Forms.Label();
            this.lblCotTheo = new System.Windows.Forms.Label();
            this.lblCotDung = new System.Windows.Forms.Label();
            this.spcDvt2 = new System.Windows.Forms.Panel();
            this.pnlDvtLuuY = new System.Windows.Forms.Panel();
            this.icoDvtLuuY = new FontAwesome.Sharp.IconPictureBox();
            this.lblDvtLuuY = new System.Windows.Forms.Label();
            this.spcDvt = new System.Windows.Forms.Panel();
            this.fgrDvtCoBan = new PrineVo.Controls.SydaraFieldGrid();
            this.pnlDvtCoBan = new System.Windows.Forms.Panel();
            this.icoDvtCoBan = new FontAwesome.Sharp.IconPictureBox();
            this.lblDvtCoBanNho = new System.Windows.Forms.Label();
            this.lblDvtCoBanTen = new System.Windows.Forms.Label();
            this.lblDvtCoBanPhu = new System.Windows.Forms.Label();
            this.btnDoiDvt = new FontAwesome.Sharp.NormalButton();
            this.lblDvtGhiChu = new System.Windows.Forms.Label();
            this.lblDvtTieuDe = new System.Windows.Forms.Label();
            this.pageMauSize = new System.Windows.Forms.TabPage();
            this.layMauSize = new System.Windows.Forms.Panel();
            this.pnlBienThe = new System.Windows.Forms.Panel();
            this.g = new PrineVo.FlatGrid();
            this.pnMore = new System.Windows.Forms.Panel();
            this.btnDeleteRow = new FontAwesome.Sharp.NormalButton();
            this.btnXoaTatCa = new FontAwesome.Sharp.NormalButton();
            this.lblBienTheGhiChu = new System.Windows.Forms.Label();
            this.lblBienThe = new System.Windows.Forms.Label();
            this.spcMauSize = new System.Windows.Forms.Panel();
            this.layMauSizeTrai = new System.Windows.Forms.Panel();
            this.fgrToHop = new PrineVo.Controls.SydaraFieldGrid();
            this.lblToHopMoTa = new System.Windows.Forms.Label();
            this.pnlMauTieuDe = new System.Windows.Forms.Panel();
            this.lblMauDem = new System.Windows.Forms.Label();
            this.lblMauTieuDe = new System.Windows.Forms.Label();
            this.flpMau = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.pnlSizeTieuDe = new System.Windows.Forms.Panel();
            this.lblSizeDem = new System.Windows.Forms.Label();
            this.lblSizeTieuDe = new System.Windows.Forms.Label();
            this.flpSize = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.lblToHop = new System.Windows.Forms.Label();
            this.btnMauSize = new FontAwesome.Sharp.NormalButton();
            this.lblToHopGhiChu = new System.Windows.Forms.Label();
            this.pageMaBo = new System.Windows.Forms.TabPage();
            this.layMaBo = new System.Windows.Forms.Panel();
            this.pnlMaBoPhai = new System.Windows.Forms.Panel();
            this.flpMaCon = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.lblMaConTrong = new System.Windows.Forms.Label();
            this.pnlMaBoCuoi = new System.Windows.Forms.Panel();
            this.lblTongMaCon = new System.Windows.Forms.Label();
            this.pnlMaConCot = new System.Windows.Forms.Panel();
            this.lblCotMaCon = new System.Windows.Forms.Label();
            this.lblCotTenCon = new System.Windows.Forms.Label();
            this.lblCotDvtCon = new System.Windows.Forms.Label();
            this.lblCotSlCon = new System.Windows.Forms.Label();
            this.pnlMaBoTieuDe = new System.Windows.Forms.Panel();
            this.tglMaBoTab = new MetroFramework.Controls.Toggle();
            this.lblHelpMaBo = new System.Windows.Forms.Label();
            this.lblMaBoTieuDe = new System.Windows.Forms.Label();
            this.spcMaBo = new System.Windows.Forms.Panel();
            this.pnlMaBoTrai = new System.Windows.Forms.Panel();
            this.gTimMaCon = new PrineVo.FlatGrid();
            this.pnlMaBoThem = new System.Windows.Forms.Panel();
            this.lblTimGhiChu = new System.Windows.Forms.Label();
            this.pnlTimMaCon = new System.Windows.Forms.Panel();
            this.cboLocNhom = new PrineVo.SydaraComboBox();
            this.txtTimMaCon = new PrineVo.Controls.ModernSearchBox();
            this.lblTimTieuDe = new System.Windows.Forms.Label();
            this.tabMain.SuspendLayout();
            this.pageInfo.SuspendLayout();
            this.layNoiDung.SuspendLayout();
            this.stkTrang.SuspendLayout();
            this.stkCot1.SuspendLayout();
            this.fgrChung.SuspendLayout();
            this.fgrGia.SuspendLayout();
            this.fgrMacDinh.SuspendLayout();
            this.stkCot2.SuspendLayout();
            this.fgrBoSung.SuspendLayout();
            this.fgrTonKho.SuspendLayout();
            this.layBen.SuspendLayout();
            this.stkBen.SuspendLayout();
            this.fgrAnh.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picItemImage)).BeginInit();
            this.fgrThietLap.SuspendLayout();
            this.fgrSanXuat.SuspendLayout();
            this.fgrTaoBoi.SuspendLayout();
            this.pageDVT.SuspendLayout();
            this.layDvt.SuspendLayout();
            this.pnlDvtKhung.SuspendLayout();
            this.pnlDvtDanhSach.SuspendLayout();
            this.flpDvt.SuspendLayout();
            this.pnlDvtThem.SuspendLayout();
            this.pnlDvtCot.SuspendLayout();
            this.pnlDvtLuuY.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.icoDvtLuuY)).BeginInit();
            this.fgrDvtCoBan.SuspendLayout();
            this.pnlDvtCoBan.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.icoDvtCoBan)).BeginInit();
            this.pageMauSize.SuspendLayout();
            this.layMauSize.SuspendLayout();
            this.pnlBienThe.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.pnMore.SuspendLayout();
            this.layMauSizeTrai.SuspendLayout();
            this.fgrToHop.SuspendLayout();
            this.pnlMauTieuDe.SuspendLayout();
            this.pnlSizeTieuDe.SuspendLayout();
            this.pageMaBo.SuspendLayout();
            this.layMaBo.SuspendLayout();
            this.pnlMaBoPhai.SuspendLayout();
            this.flpMaCon.SuspendLayout();
            this.pnlMaBoCuoi.SuspendLayout();
            this.pnlMaConCot.SuspendLayout();
            this.pnlMaBoTieuDe.SuspendLayout();
            this.pnlMaBoTrai.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gTimMaCon)).BeginInit();
            this.pnlMaBoThem.SuspendLayout();
            this.pnlTimMaCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnESC
            // 
            this.btnESC.AutoSize = true;
            this.btnESC.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnESC.FlatAppearance.BorderSize = 0;
            this.btnESC.Location = new System.Drawing.Point(1341, 6);
            this.btnESC.Size = new System.Drawing.Size(69, 36);
            // 
            // btnF4
            // 
            this.btnF4.AutoSize = true;
            this.btnF4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF4.FlatAppearance.BorderSize = 0;
            this.btnF4.Location = new System.Drawing.Point(1253, 6);
            // 
            // btnF5
            // 
            this.btnF5.AutoSize = true;
            this.btnF5.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF5.FlatAppearance.BorderSize = 0;
            this.btnF5.Location = new System.Drawing.Point(1149, 6);
            // 
            // btnF2
            // 
            this.btnF2.AutoSize = true;
            this.btnF2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF2.FlatAppearance.BorderSize = 0;
            this.btnF2.Location = new System.Drawing.Point(1045, 6);
            // 
            // btnF3
            // 
            this.btnF3.AutoSize = true;
            this.btnF3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF3.FlatAppearance.BorderSize = 0;
            this.btnF3.Location = new System.Drawing.Point(930, 6);
            // 
            // btnRefresh
            // 
            this.btnRefresh.AutoSize = true;
            this.btnRefresh.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.Location = new System.Drawing.Point(830, 6);
            this.btnRefresh.Size = new System.Drawing.Size(80, 36);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1418, 1);
            // 
            // lblTrangThai
            // 
            this.lblTrangThai.AutoSize = true;
            this.lblTrangThai.BackColor = System.Drawing.Color.FromArgb(232, 240, 253);
            this.lblTrangThai.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblTrangThai.ForeColor = System.Drawing.Color.FromArgb(29, 79, 168);
            this.lblTrangThai.Location = new System.Drawing.Point(136, 15);
            this.lblTrangThai.Name = "lblTrangThai";
            this.lblTrangThai.Padding = new System.Windows.Forms.Padding(6, 2, 6, 2);
            this.lblTrangThai.Size = new System.Drawing.Size(74, 19);
            this.lblTrangThai.TabIndex = 101;
            this.lblTrangThai.Text = "Đang xem";
            // 
            // lblMaTen
            // 
            this.lblMaTen.AutoEllipsis = true;
            this.lblMaTen.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.lblMaTen.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblMaTen.Location = new System.Drawing.Point(216, 14);
            this.lblMaTen.Name = "lblMaTen";
            this.lblMaTen.Size = new System.Drawing.Size(600, 22);
            this.lblMaTen.TabIndex = 102;
            this.lblMaTen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabMain
            // 
            this.tabMain.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tabMain.BorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.tabMain.Controls.Add(this.pageInfo);
            this.tabMain.Controls.Add(this.pageDVT);
            this.tabMain.Controls.Add(this.pageMauSize);
            this.tabMain.Controls.Add(this.pageMaBo);
            this.tabMain.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabMain.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.tabMain.HoverBackColor = System.Drawing.Color.FromArgb(248, 250, 252);
            this.tabMain.ItemSize = new System.Drawing.Size(0, 36);
            this.tabMain.Location = new System.Drawing.Point(0, 48);
            this.tabMain.Name = "tabMain";
            this.tabMain.Padding = new System.Drawing.Point(18, 6);
            this.tabMain.SelectedColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(1415, 813);
            this.tabMain.TabIndex = 16;
            this.tabMain.Tag = "n";
            this.tabMain.TextColor = System.Drawing.Color.FromArgb(71, 85, 105);
            // 
            // pageInfo
            // 
            this.pageInfo.BackColor = System.Drawing.Color.FromArgb(244, 246, 249);
            this.pageInfo.Controls.Add(this.layNoiDung);
            this.pageInfo.Controls.Add(this.layBen);
            this.pageInfo.Location = new System.Drawing.Point(4, 40);
            this.pageInfo.Name = "pageInfo";
            this.pageInfo.Size = new System.Drawing.Size(1407, 769);
            this.pageInfo.TabIndex = 0;
            this.pageInfo.Text = "Thông tin chung";
            // 
            // layNoiDung
            // 
            this.layNoiDung.AutoScroll = true;
            this.layNoiDung.BackColor = System.Drawing.Color.FromArgb(244, 246, 249);
            this.layNoiDung.Controls.Add(this.stkTrang);
            this.layNoiDung.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layNoiDung.Location = new System.Drawing.Point(0, 0);
            this.layNoiDung.Name = "layNoiDung";
            this.layNoiDung.Padding = new System.Windows.Forms.Padding(6, 6, 2, 6);
            this.layNoiDung.Size = new System.Drawing.Size(1107, 769);
            this.layNoiDung.TabIndex = 0;
            // 
            // stkTrang
            // 
            this.stkTrang.Columns = 2;
            this.stkTrang.Controls.Add(this.stkCot1);
            this.stkTrang.Controls.Add(this.stkCot2);
            this.stkTrang.Location = new System.Drawing.Point(16, 16);
            this.stkTrang.MinColumnWidth = 380;
            this.stkTrang.Gap = 4;
            this.stkTrang.Name = "stkTrang";
            this.stkTrang.Size = new System.Drawing.Size(1083, 734);
            this.stkTrang.TabIndex = 0;
            // 
            // stkCot1
            // 
            this.stkCot1.Controls.Add(this.fgrChung);
            this.stkCot1.Controls.Add(this.fgrGia);
            this.stkCot1.Controls.Add(this.fgrMacDinh);
            this.stkCot1.Location = new System.Drawing.Point(0, 0);
            this.stkCot1.Gap = 4;
            this.stkCot1.Name = "stkCot1";
            this.stkCot1.Size = new System.Drawing.Size(533, 734);
            this.stkCot1.TabIndex = 0;
            // 
            // fgrChung
            // 
            this.fgrChung.BackColor = System.Drawing.Color.Transparent;
            this.fgrChung.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrChung.CardColor = System.Drawing.Color.White;
            this.fgrChung.Controls.Add(this.txtMaHang);
            this.fgrChung.Controls.Add(this.txtMaHang2);
            this.fgrChung.Controls.Add(this.txtTenHang_V);
            this.fgrChung.Controls.Add(this.cboNhomHang);
            this.fgrChung.Controls.Add(this.cboDVT);
            this.fgrChung.Controls.Add(this.txtMoTa);
            this.fgrChung.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrChung.Location = new System.Drawing.Point(0, 0);
            this.fgrChung.Name = "fgrChung";
            this.fgrChung.Padding = new System.Windows.Forms.Padding(16, 12, 16, 14);
            this.fgrChung.Size = new System.Drawing.Size(533, 300);
            this.fgrChung.TabIndex = 0;
            this.fgrChung.Title = "Thông tin chung";
            this.fgrChung.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrChung.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            // 
            // txtMaHang
            // 
            this.txtMaHang.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMaHang.aaLabelWidth = 112;
            this.txtMaHang.aaMultiline = false;
            this.txtMaHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaHang.BackColor = System.Drawing.Color.White;
            this.txtMaHang.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMaHang.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaHang.ForeColor = System.Drawing.Color.Black;
            this.txtMaHang.Label = "Mã hàng hóa *";
            this.txtMaHang.LabelHorizontal = true;
            this.txtMaHang.Location = new System.Drawing.Point(16, 39);
            this.txtMaHang.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtMaHang.MaxLength = 0;
            this.txtMaHang.Name = "txtMaHang";
            this.txtMaHang.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtMaHang.PasswordChar = '\0';
            this.txtMaHang.Size = new System.Drawing.Size(242, 50);
            this.txtMaHang.TabIndex = 0;
            // 
            // txtMaHang2
            // 
            this.txtMaHang2.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMaHang2.aaMultiline = false;
            this.txtMaHang2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaHang2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaHang2.BackColor = System.Drawing.Color.White;
            this.txtMaHang2.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMaHang2.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaHang2.ForeColor = System.Drawing.Color.Black;
            this.txtMaHang2.Label = "Mã phụ";
            this.txtMaHang2.LabelHorizontal = true;
            this.txtMaHang2.Location = new System.Drawing.Point(274, 39);
            this.txtMaHang2.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtMaHang2.MaxLength = 0;
            this.txtMaHang2.Name = "txtMaHang2";
            this.txtMaHang2.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtMaHang2.PasswordChar = '\0';
            this.txtMaHang2.Size = new System.Drawing.Size(242, 50);
            this.txtMaHang2.TabIndex = 1;
            // 
            // txtTenHang_V
            // 
            this.txtTenHang_V.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTenHang_V.aaMultiline = false;
            this.txtTenHang_V.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenHang_V.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenHang_V.BackColor = System.Drawing.Color.White;
            this.txtTenHang_V.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.fgrChung.SetColumnSpan(this.txtTenHang_V, 2);
            this.txtTenHang_V.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenHang_V.ForeColor = System.Drawing.Color.Black;
            this.txtTenHang_V.Label = "Tên hàng *";
            this.txtTenHang_V.LabelHorizontal = true;
            this.txtTenHang_V.Location = new System.Drawing.Point(16, 95);
            this.txtTenHang_V.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtTenHang_V.MaxLength = 0;
            this.txtTenHang_V.Name = "txtTenHang_V";
            this.txtTenHang_V.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtTenHang_V.PasswordChar = '\0';
            this.txtTenHang_V.Size = new System.Drawing.Size(500, 50);
            this.txtTenHang_V.TabIndex = 2;
            // 
            // cboNhomHang
            // 
            this.cboNhomHang.aaCodeWidth = 130;
            this.cboNhomHang.aaLabel = "Nhóm hàng *";
            this.cboNhomHang.aaLabelWidth = 200;
            this.cboNhomHang.aaParaNameFilter = null;
            this.cboNhomHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboNhomHang.BackColor = System.Drawing.Color.White;
            this.cboNhomHang.FetchOnCascade = true;
            this.cboNhomHang.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboNhomHang.Label = "Nhóm hàng *";
            this.cboNhomHang.LabelHorizontal = true;
            this.cboNhomHang.Location = new System.Drawing.Point(16, 151);
            this.cboNhomHang.Name = "cboNhomHang";
            this.cboNhomHang.Size = new System.Drawing.Size(242, 49);
            this.cboNhomHang.TabIndex = 3;
            // 
            // cboDVT
            // 
            this.cboDVT.aaCodeWidth = 130;
            this.cboDVT.aaLabel = "Đơn vị tính cơ bản *";
            this.cboDVT.aaLabelWidth = 200;
            this.cboDVT.aaParaNameFilter = null;
            this.cboDVT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboDVT.BackColor = System.Drawing.Color.White;
            this.cboDVT.FetchOnCascade = true;
            this.cboDVT.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboDVT.HideLabel = true;
            this.cboDVT.Label = "Đơn vị tính cơ bản *";
            this.cboDVT.LabelHorizontal = true;
            this.cboDVT.Location = new System.Drawing.Point(274, 151);
            this.cboDVT.Name = "cboDVT";
            this.cboDVT.Size = new System.Drawing.Size(242, 49);
            this.cboDVT.TabIndex = 4;
            this.cboDVT.aaItemChanged += new System.EventHandler(this.cboDVT_aaItemChanged);
            // 
            // txtMoTa
            // 
            this.txtMoTa.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMoTa.aaMultiline = true;
            this.txtMoTa.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMoTa.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMoTa.BackColor = System.Drawing.Color.White;
            this.txtMoTa.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.fgrChung.SetColumnSpan(this.txtMoTa, 2);
            this.txtMoTa.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMoTa.ForeColor = System.Drawing.Color.Black;
            this.txtMoTa.Label = "Mô tả";
            this.txtMoTa.LabelHorizontal = true;
            this.txtMoTa.Location = new System.Drawing.Point(16, 206);
            this.txtMoTa.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtMoTa.MaxLength = 0;
            this.txtMoTa.Name = "txtMoTa";
            this.txtMoTa.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtMoTa.PasswordChar = '\0';
            this.txtMoTa.Size = new System.Drawing.Size(500, 80);
            this.txtMoTa.TabIndex = 5;
            // 
            // fgrGia
            // 
            this.fgrGia.BackColor = System.Drawing.Color.Transparent;
            this.fgrGia.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrGia.CardColor = System.Drawing.Color.White;
            this.fgrGia.Controls.Add(this.txtGiaBanLe);
            this.fgrGia.Controls.Add(this.txtGiaBanSi);
            this.fgrGia.Controls.Add(this.txtGiaMua);
            this.fgrGia.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrGia.Location = new System.Drawing.Point(0, 316);
            this.fgrGia.MinColumnWidth = 130;
            this.fgrGia.Name = "fgrGia";
            this.fgrGia.Padding = new System.Windows.Forms.Padding(16, 12, 16, 14);
            this.fgrGia.Size = new System.Drawing.Size(533, 159);
            this.fgrGia.TabIndex = 1;
            this.fgrGia.Title = "Giá";
            this.fgrGia.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrGia.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            // 
            // txtGiaBanLe
            // 
            this.txtGiaBanLe.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtGiaBanLe.aaLabelWidth = 160;
            this.txtGiaBanLe.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtGiaBanLe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGiaBanLe.BackColor = System.Drawing.Color.White;
            this.txtGiaBanLe.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGiaBanLe.ForeColor = System.Drawing.Color.Black;
            this.txtGiaBanLe.FormatType = PrineVo.AdaTxtFormat.Value;
            this.txtGiaBanLe.Label = "Giá bán lẻ";
            this.txtGiaBanLe.LabelHorizontal = true;
            this.txtGiaBanLe.Location = new System.Drawing.Point(16, 39);
            this.txtGiaBanLe.Name = "txtGiaBanLe";
            this.txtGiaBanLe.Size = new System.Drawing.Size(242, 50);
            this.txtGiaBanLe.TabIndex = 6;
            // 
            // txtGiaBanSi
            // 
            this.txtGiaBanSi.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtGiaBanSi.aaLabelWidth = 160;
            this.txtGiaBanSi.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtGiaBanSi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGiaBanSi.BackColor = System.Drawing.Color.White;
            this.txtGiaBanSi.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGiaBanSi.ForeColor = System.Drawing.Color.Black;
            this.txtGiaBanSi.FormatType = PrineVo.AdaTxtFormat.Value;
            this.txtGiaBanSi.Label = "Giá bán sỉ";
            this.txtGiaBanSi.LabelHorizontal = true;
            this.txtGiaBanSi.Location = new System.Drawing.Point(274, 39);
            this.txtGiaBanSi.Name = "txtGiaBanSi";
            this.txtGiaBanSi.Size = new System.Drawing.Size(242, 50);
            this.txtGiaBanSi.TabIndex = 7;
            // 
            // txtGiaMua
            // 
            this.txtGiaMua.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtGiaMua.aaLabelWidth = 160;
            this.txtGiaMua.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtGiaMua.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGiaMua.BackColor = System.Drawing.Color.White;
            this.txtGiaMua.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGiaMua.ForeColor = System.Drawing.Color.Black;
            this.txtGiaMua.FormatType = PrineVo.AdaTxtFormat.Value;
            this.txtGiaMua.Label = "Giá mua";
            this.txtGiaMua.LabelHorizontal = true;
            this.txtGiaMua.Location = new System.Drawing.Point(16, 95);
            this.txtGiaMua.Name = "txtGiaMua";
            this.txtGiaMua.Size = new System.Drawing.Size(242, 50);
            this.txtGiaMua.TabIndex = 8;
            // 
            // fgrMacDinh
            // 
            this.fgrMacDinh.BackColor = System.Drawing.Color.Transparent;
            this.fgrMacDinh.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrMacDinh.CardColor = System.Drawing.Color.White;
            this.fgrMacDinh.Controls.Add(this.cboMaNCC);
            this.fgrMacDinh.Controls.Add(this.cboWarehouseID);
            this.fgrMacDinh.Controls.Add(this.cboViTriKho);
            this.fgrMacDinh.Controls.Add(this.txtText1);
            this.fgrMacDinh.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrMacDinh.Location = new System.Drawing.Point(0, 491);
            this.fgrMacDinh.Name = "fgrMacDinh";
            this.fgrMacDinh.Padding = new System.Windows.Forms.Padding(16, 12, 16, 14);
            this.fgrMacDinh.Size = new System.Drawing.Size(533, 243);
            this.fgrMacDinh.TabIndex = 2;
            this.fgrMacDinh.Title = "Nhập liệu mặc định";
            this.fgrMacDinh.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrMacDinh.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            // 
            // cboMaNCC
            // 
            this.cboMaNCC.aaCodeWidth = 130;
            this.cboMaNCC.aaLabel = "Nhà cung cấp";
            this.cboMaNCC.aaLabelWidth = 200;
            this.cboMaNCC.aaParaNameFilter = null;
            this.cboMaNCC.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNCC.BackColor = System.Drawing.Color.White;
            this.fgrMacDinh.SetColumnSpan(this.cboMaNCC, 2);
            this.cboMaNCC.FetchOnCascade = true;
            this.cboMaNCC.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaNCC.HideLabel = true;
            this.cboMaNCC.Label = "Nhà cung cấp";
            this.cboMaNCC.LabelHorizontal = true;
            this.cboMaNCC.Location = new System.Drawing.Point(16, 39);
            this.cboMaNCC.Name = "cboMaNCC";
            this.cboMaNCC.Size = new System.Drawing.Size(500, 49);
            this.cboMaNCC.TabIndex = 9;
            // 
            // cboWarehouseID
            // 
            this.cboWarehouseID.aaCodeWidth = 130;
            this.cboWarehouseID.aaLabel = "Kho mặc định trên chứng từ";
            this.cboWarehouseID.aaLabelWidth = 220;
            this.cboWarehouseID.aaParaNameFilter = null;
            this.cboWarehouseID.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboWarehouseID.BackColor = System.Drawing.Color.White;
            this.cboWarehouseID.FetchOnCascade = true;
            this.cboWarehouseID.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboWarehouseID.HideLabel = true;
            this.cboWarehouseID.Label = "Kho mặc định trên chứng từ";
            this.cboWarehouseID.LabelHorizontal = true;
            this.cboWarehouseID.Location = new System.Drawing.Point(16, 94);
            this.cboWarehouseID.Name = "cboWarehouseID";
            this.cboWarehouseID.Size = new System.Drawing.Size(242, 49);
            this.cboWarehouseID.TabIndex = 10;
            // 
            // cboViTriKho
            // 
            this.cboViTriKho.aaCodeWidth = 130;
            this.cboViTriKho.aaLabel = "Vị trí kho mặc định";
            this.cboViTriKho.aaLabelWidth = 200;
            this.cboViTriKho.aaParaNameFilter = null;
            this.cboViTriKho.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboViTriKho.BackColor = System.Drawing.Color.White;
            this.cboViTriKho.FetchOnCascade = true;
            this.cboViTriKho.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboViTriKho.HideLabel = true;
            this.cboViTriKho.Label = "Vị trí kho mặc định";
            this.cboViTriKho.LabelHorizontal = true;
            this.cboViTriKho.Location = new System.Drawing.Point(274, 94);
            this.cboViTriKho.Name = "cboViTriKho";
            this.cboViTriKho.Size = new System.Drawing.Size(242, 49);
            this.cboViTriKho.TabIndex = 11;
            // 
            // txtText1
            // 
            this.txtText1.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtText1.aaMultiline = true;
            this.txtText1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtText1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtText1.BackColor = System.Drawing.Color.White;
            this.txtText1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.fgrMacDinh.SetColumnSpan(this.txtText1, 2);
            this.txtText1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtText1.ForeColor = System.Drawing.Color.Black;
            this.txtText1.Label = "Diễn giải";
            this.txtText1.LabelHorizontal = true;
            this.txtText1.Location = new System.Drawing.Point(16, 149);
            this.txtText1.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtText1.MaxLength = 0;
            this.txtText1.Name = "txtText1";
            this.txtText1.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtText1.PasswordChar = '\0';
            this.txtText1.Size = new System.Drawing.Size(500, 80);
            this.txtText1.TabIndex = 12;
            // 
            // stkCot2
            // 
            this.stkCot2.Controls.Add(this.fgrBoSung);
            this.stkCot2.Controls.Add(this.fgrTonKho);
            this.stkCot2.Location = new System.Drawing.Point(549, 0);
            this.stkCot2.Gap = 4;
            this.stkCot2.Name = "stkCot2";
            this.stkCot2.Size = new System.Drawing.Size(533, 699);
            this.stkCot2.TabIndex = 1;
            // 
            // fgrBoSung
            // 
            this.fgrBoSung.BackColor = System.Drawing.Color.Transparent;
            this.fgrBoSung.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrBoSung.CardColor = System.Drawing.Color.White;
            this.fgrBoSung.Controls.Add(this.txtModel);
            this.fgrBoSung.Controls.Add(this.txtMauSac);
            this.fgrBoSung.Controls.Add(this.txtLabel);
            this.fgrBoSung.Controls.Add(this.txtOrigin);
            this.fgrBoSung.Controls.Add(this.txtNamSX);
            this.fgrBoSung.Controls.Add(this.txtSoNgayBH);
            this.fgrBoSung.Controls.Add(this.txtQuiCach);
            this.fgrBoSung.Controls.Add(this.cboCongThuc);
            this.fgrBoSung.Controls.Add(this.cboMoHinhGiaMua);
            this.fgrBoSung.Controls.Add(this.cboMoHinhGiaBan);
            this.fgrBoSung.Controls.Add(this.cboMaDVTCW);
            this.fgrBoSung.Controls.Add(this.txtHSQDCW);
            this.fgrBoSung.Controls.Add(this.txtKichThuoc);
            this.fgrBoSung.Controls.Add(this.txtTrongLuong);
            this.fgrBoSung.Controls.Add(this.txtChieuDai);
            this.fgrBoSung.Controls.Add(this.txtChieuRong);
            this.fgrBoSung.Controls.Add(this.txtChieuDay);
            this.fgrBoSung.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrBoSung.Location = new System.Drawing.Point(0, 0);
            this.fgrBoSung.Name = "fgrBoSung";
            this.fgrBoSung.Padding = new System.Windows.Forms.Padding(16, 12, 16, 14);
            this.fgrBoSung.Size = new System.Drawing.Size(533, 580);
            this.fgrBoSung.TabIndex = 0;
            this.fgrBoSung.Title = "Thông tin bổ sung";
            this.fgrBoSung.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrBoSung.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            // 
            // txtModel
            // 
            this.txtModel.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtModel.aaMultiline = false;
            this.txtModel.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtModel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtModel.BackColor = System.Drawing.Color.White;
            this.txtModel.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtModel.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtModel.ForeColor = System.Drawing.Color.Black;
            this.txtModel.Label = "Kiểu";
            this.txtModel.LabelHorizontal = true;
            this.txtModel.Location = new System.Drawing.Point(16, 39);
            this.txtModel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtModel.MaxLength = 0;
            this.txtModel.Name = "txtModel";
            this.txtModel.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtModel.PasswordChar = '\0';
            this.txtModel.Size = new System.Drawing.Size(242, 50);
            this.txtModel.TabIndex = 20;
            // 
            // txtMauSac
            // 
            this.txtMauSac.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMauSac.aaMultiline = false;
            this.txtMauSac.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMauSac.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMauSac.BackColor = System.Drawing.Color.White;
            this.txtMauSac.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMauSac.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMauSac.ForeColor = System.Drawing.Color.Black;
            this.txtMauSac.Label = "Màu sắc";
            this.txtMauSac.LabelHorizontal = true;
            this.txtMauSac.Location = new System.Drawing.Point(274, 39);
            this.txtMauSac.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtMauSac.MaxLength = 0;
            this.txtMauSac.Name = "txtMauSac";
            this.txtMauSac.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtMauSac.PasswordChar = '\0';
            this.txtMauSac.Size = new System.Drawing.Size(242, 50);
            this.txtMauSac.TabIndex = 21;
            // 
            // txtLabel
            // 
            this.txtLabel.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtLabel.aaLabelWidth = 109;
            this.txtLabel.aaMultiline = false;
            this.txtLabel.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtLabel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtLabel.BackColor = System.Drawing.Color.White;
            this.txtLabel.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtLabel.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLabel.ForeColor = System.Drawing.Color.Black;
            this.txtLabel.Label = "Hãng sản xuất";
            this.txtLabel.LabelHorizontal = true;
            this.txtLabel.Location = new System.Drawing.Point(16, 95);
            this.txtLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtLabel.MaxLength = 0;
            this.txtLabel.Name = "txtLabel";
            this.txtLabel.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtLabel.PasswordChar = '\0';
            this.txtLabel.Size = new System.Drawing.Size(242, 50);
            this.txtLabel.TabIndex = 22;
            // 
            // txtOrigin
            // 
            this.txtOrigin.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtOrigin.aaMultiline = false;
            this.txtOrigin.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtOrigin.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtOrigin.BackColor = System.Drawing.Color.White;
            this.txtOrigin.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtOrigin.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtOrigin.ForeColor = System.Drawing.Color.Black;
            this.txtOrigin.Label = "Xuất xứ";
            this.txtOrigin.LabelHorizontal = true;
            this.txtOrigin.Location = new System.Drawing.Point(274, 95);
            this.txtOrigin.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtOrigin.MaxLength = 0;
            this.txtOrigin.Name = "txtOrigin";
            this.txtOrigin.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtOrigin.PasswordChar = '\0';
            this.txtOrigin.Size = new System.Drawing.Size(242, 50);
            this.txtOrigin.TabIndex = 23;
            // 
            // txtNamSX
            // 
            this.txtNamSX.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtNamSX.aaLabelWidth = 105;
            this.txtNamSX.aaMultiline = false;
            this.txtNamSX.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtNamSX.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNamSX.BackColor = System.Drawing.Color.White;
            this.txtNamSX.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtNamSX.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNamSX.ForeColor = System.Drawing.Color.Black;
            this.txtNamSX.Label = "Năm sản xuất";
            this.txtNamSX.LabelHorizontal = true;
            this.txtNamSX.Location = new System.Drawing.Point(16, 151);
            this.txtNamSX.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtNamSX.MaxLength = 0;
            this.txtNamSX.Name = "txtNamSX";
            this.txtNamSX.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtNamSX.PasswordChar = '\0';
            this.txtNamSX.Size = new System.Drawing.Size(242, 50);
            this.txtNamSX.TabIndex = 24;
            // 
            // txtSoNgayBH
            // 
            this.txtSoNgayBH.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSoNgayBH.aaLabelWidth = 200;
            this.txtSoNgayBH.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSoNgayBH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoNgayBH.BackColor = System.Drawing.Color.White;
            this.txtSoNgayBH.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoNgayBH.ForeColor = System.Drawing.Color.Black;
            this.txtSoNgayBH.FormatType = PrineVo.AdaTxtFormat.Value;
            this.txtSoNgayBH.Label = "Số ngày bảo hành";
            this.txtSoNgayBH.LabelHorizontal = true;
            this.txtSoNgayBH.Location = new System.Drawing.Point(274, 151);
            this.txtSoNgayBH.Name = "txtSoNgayBH";
            this.txtSoNgayBH.Size = new System.Drawing.Size(242, 50);
            this.txtSoNgayBH.TabIndex = 25;
            // 
            // txtQuiCach
            // 
            this.txtQuiCach.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtQuiCach.aaMultiline = false;
            this.txtQuiCach.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtQuiCach.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtQuiCach.BackColor = System.Drawing.Color.White;
            this.fgrBoSung.SetBreakBefore(this.txtQuiCach, true);
            this.txtQuiCach.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtQuiCach.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtQuiCach.ForeColor = System.Drawing.Color.Black;
            this.txtQuiCach.Label = "Quy cách";
            this.txtQuiCach.LabelHorizontal = true;
            this.txtQuiCach.Location = new System.Drawing.Point(16, 222);
            this.txtQuiCach.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtQuiCach.MaxLength = 0;
            this.txtQuiCach.Name = "txtQuiCach";
            this.txtQuiCach.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtQuiCach.PasswordChar = '\0';
            this.txtQuiCach.Size = new System.Drawing.Size(242, 50);
            this.txtQuiCach.TabIndex = 26;
            // 
            // cboCongThuc
            // 
            this.cboCongThuc.aaCodeWidth = 130;
            this.cboCongThuc.aaLabel = "Công thức";
            this.cboCongThuc.aaLabelWidth = 200;
            this.cboCongThuc.aaParaNameFilter = null;
            this.cboCongThuc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboCongThuc.BackColor = System.Drawing.Color.White;
            this.cboCongThuc.FetchOnCascade = true;
            this.cboCongThuc.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboCongThuc.Label = "Công thức";
            this.cboCongThuc.LabelHorizontal = true;
            this.cboCongThuc.Location = new System.Drawing.Point(274, 222);
            this.cboCongThuc.Name = "cboCongThuc";
            this.cboCongThuc.Size = new System.Drawing.Size(242, 49);
            this.cboCongThuc.TabIndex = 27;
            // 
            // cboMoHinhGiaMua
            // 
            this.cboMoHinhGiaMua.aaCodeWidth = 70;
            this.cboMoHinhGiaMua.aaLabel = "Mô hình giá mua";
            this.cboMoHinhGiaMua.aaLabelWidth = 200;
            this.cboMoHinhGiaMua.aaParaNameFilter = null;
            this.cboMoHinhGiaMua.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMoHinhGiaMua.BackColor = System.Drawing.Color.White;
            this.cboMoHinhGiaMua.FetchOnCascade = true;
            this.cboMoHinhGiaMua.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMoHinhGiaMua.HideLabel = true;
            this.cboMoHinhGiaMua.Label = "Mô hình giá mua";
            this.cboMoHinhGiaMua.LabelHorizontal = true;
            this.cboMoHinhGiaMua.Location = new System.Drawing.Point(16, 278);
            this.cboMoHinhGiaMua.Name = "cboMoHinhGiaMua";
            this.cboMoHinhGiaMua.Size = new System.Drawing.Size(242, 49);
            this.cboMoHinhGiaMua.TabIndex = 28;
            // 
            // cboMoHinhGiaBan
            // 
            this.cboMoHinhGiaBan.aaCodeWidth = 70;
            this.cboMoHinhGiaBan.aaLabel = "Mô hình giá bán";
            this.cboMoHinhGiaBan.aaLabelWidth = 200;
            this.cboMoHinhGiaBan.aaParaNameFilter = null;
            this.cboMoHinhGiaBan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMoHinhGiaBan.BackColor = System.Drawing.Color.White;
            this.cboMoHinhGiaBan.FetchOnCascade = true;
            this.cboMoHinhGiaBan.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMoHinhGiaBan.HideLabel = true;
            this.cboMoHinhGiaBan.Label = "Mô hình giá bán";
            this.cboMoHinhGiaBan.LabelHorizontal = true;
            this.cboMoHinhGiaBan.Location = new System.Drawing.Point(274, 278);
            this.cboMoHinhGiaBan.Name = "cboMoHinhGiaBan";
            this.cboMoHinhGiaBan.Size = new System.Drawing.Size(242, 49);
            this.cboMoHinhGiaBan.TabIndex = 29;
            // 
            // cboMaDVTCW
            // 
            this.cboMaDVTCW.aaCodeWidth = 130;
            this.cboMaDVTCW.aaLabel = "Đơn vị tính CW";
            this.cboMaDVTCW.aaLabelWidth = 200;
            this.cboMaDVTCW.aaParaNameFilter = null;
            this.cboMaDVTCW.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaDVTCW.BackColor = System.Drawing.Color.White;
            this.cboMaDVTCW.FetchOnCascade = true;
            this.cboMaDVTCW.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaDVTCW.HideLabel = true;
            this.cboMaDVTCW.Label = "Đơn vị tính CW";
            this.cboMaDVTCW.LabelHorizontal = true;
            this.cboMaDVTCW.Location = new System.Drawing.Point(16, 333);
            this.cboMaDVTCW.Name = "cboMaDVTCW";
            this.cboMaDVTCW.Size = new System.Drawing.Size(242, 49);
            this.cboMaDVTCW.TabIndex = 30;
            // 
            // txtHSQDCW
            // 
            this.txtHSQDCW.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtHSQDCW.aaLabelWidth = 200;
            this.txtHSQDCW.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtHSQDCW.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtHSQDCW.BackColor = System.Drawing.Color.White;
            this.txtHSQDCW.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHSQDCW.ForeColor = System.Drawing.Color.Black;
            this.txtHSQDCW.Label = "Hệ số quy đổi CW";
            this.txtHSQDCW.LabelHorizontal = true;
            this.txtHSQDCW.Location = new System.Drawing.Point(274, 333);
            this.txtHSQDCW.Name = "txtHSQDCW";
            this.txtHSQDCW.Size = new System.Drawing.Size(242, 50);
            this.txtHSQDCW.TabIndex = 31;
            this.txtHSQDCW.Validated += new System.EventHandler(this.txtHSQDCW_Validated);
            // 
            // txtKichThuoc
            // 
            this.txtKichThuoc.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtKichThuoc.aaLabelWidth = 200;
            this.txtKichThuoc.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtKichThuoc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtKichThuoc.BackColor = System.Drawing.Color.White;
            this.fgrBoSung.SetBreakBefore(this.txtKichThuoc, true);
            this.txtKichThuoc.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtKichThuoc.ForeColor = System.Drawing.Color.Black;
            this.txtKichThuoc.Label = "Kích thước";
            this.txtKichThuoc.LabelHorizontal = true;
            this.txtKichThuoc.Location = new System.Drawing.Point(16, 404);
            this.txtKichThuoc.Name = "txtKichThuoc";
            this.txtKichThuoc.Size = new System.Drawing.Size(242, 50);
            this.txtKichThuoc.TabIndex = 32;
            // 
            // txtTrongLuong
            // 
            this.txtTrongLuong.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTrongLuong.aaLabelWidth = 200;
            this.txtTrongLuong.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTrongLuong.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTrongLuong.BackColor = System.Drawing.Color.White;
            this.txtTrongLuong.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTrongLuong.ForeColor = System.Drawing.Color.Black;
            this.txtTrongLuong.Label = "Trọng lượng";
            this.txtTrongLuong.LabelHorizontal = true;
            this.txtTrongLuong.Location = new System.Drawing.Point(274, 404);
            this.txtTrongLuong.Name = "txtTrongLuong";
            this.txtTrongLuong.Size = new System.Drawing.Size(242, 50);
            this.txtTrongLuong.TabIndex = 33;
            // 
            // txtChieuDai
            // 
            this.txtChieuDai.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtChieuDai.aaLabelWidth = 200;
            this.txtChieuDai.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtChieuDai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtChieuDai.BackColor = System.Drawing.Color.White;
            this.txtChieuDai.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtChieuDai.ForeColor = System.Drawing.Color.Black;
            this.txtChieuDai.Label = "Chiều dài";
            this.txtChieuDai.LabelHorizontal = true;
            this.txtChieuDai.Location = new System.Drawing.Point(16, 460);
            this.txtChieuDai.Name = "txtChieuDai";
            this.txtChieuDai.Size = new System.Drawing.Size(242, 50);
            this.txtChieuDai.TabIndex = 34;
            // 
            // txtChieuRong
            // 
            this.txtChieuRong.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtChieuRong.aaLabelWidth = 200;
            this.txtChieuRong.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtChieuRong.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtChieuRong.BackColor = System.Drawing.Color.White;
            this.txtChieuRong.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtChieuRong.ForeColor = System.Drawing.Color.Black;
            this.txtChieuRong.Label = "Chiều rộng";
            this.txtChieuRong.LabelHorizontal = true;
            this.txtChieuRong.Location = new System.Drawing.Point(274, 460);
            this.txtChieuRong.Name = "txtChieuRong";
            this.txtChieuRong.Size = new System.Drawing.Size(242, 50);
            this.txtChieuRong.TabIndex = 35;
            // 
            // txtChieuDay
            // 
            this.txtChieuDay.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtChieuDay.aaLabelWidth = 200;
            this.txtChieuDay.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtChieuDay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtChieuDay.BackColor = System.Drawing.Color.White;
            this.txtChieuDay.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtChieuDay.ForeColor = System.Drawing.Color.Black;
            this.txtChieuDay.Label = "Chiều dày";
            this.txtChieuDay.LabelHorizontal = true;
            this.txtChieuDay.Location = new System.Drawing.Point(16, 516);
            this.txtChieuDay.Name = "txtChieuDay";
            this.txtChieuDay.Size = new System.Drawing.Size(242, 50);
            this.txtChieuDay.TabIndex = 36;
            // 
            // fgrTonKho
            // 
            this.fgrTonKho.BackColor = System.Drawing.Color.Transparent;
            this.fgrTonKho.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrTonKho.CardColor = System.Drawing.Color.White;
            this.fgrTonKho.Columns = 3;
            this.fgrTonKho.Controls.Add(this.txtSLTonToiThieu);
            this.fgrTonKho.Controls.Add(this.txtSLTonToiDa);
            this.fgrTonKho.Controls.Add(this.cboCachTinhGiaVon);
            this.fgrTonKho.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrTonKho.Location = new System.Drawing.Point(0, 596);
            this.fgrTonKho.MinColumnWidth = 130;
            this.fgrTonKho.Name = "fgrTonKho";
            this.fgrTonKho.Padding = new System.Windows.Forms.Padding(16, 12, 16, 14);
            this.fgrTonKho.Size = new System.Drawing.Size(533, 103);
            this.fgrTonKho.TabIndex = 1;
            this.fgrTonKho.Title = "Tồn kho";
            this.fgrTonKho.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrTonKho.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            // 
            // txtSLTonToiThieu
            // 
            this.txtSLTonToiThieu.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSLTonToiThieu.aaLabelWidth = 160;
            this.txtSLTonToiThieu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSLTonToiThieu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSLTonToiThieu.BackColor = System.Drawing.Color.White;
            this.txtSLTonToiThieu.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSLTonToiThieu.ForeColor = System.Drawing.Color.Black;
            this.txtSLTonToiThieu.Label = "SL tồn tối thiểu";
            this.txtSLTonToiThieu.LabelHorizontal = true;
            this.txtSLTonToiThieu.Location = new System.Drawing.Point(16, 39);
            this.txtSLTonToiThieu.Name = "txtSLTonToiThieu";
            this.txtSLTonToiThieu.Size = new System.Drawing.Size(156, 50);
            this.txtSLTonToiThieu.TabIndex = 37;
            // 
            // txtSLTonToiDa
            // 
            this.txtSLTonToiDa.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSLTonToiDa.aaLabelWidth = 160;
            this.txtSLTonToiDa.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSLTonToiDa.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSLTonToiDa.BackColor = System.Drawing.Color.White;
            this.txtSLTonToiDa.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSLTonToiDa.ForeColor = System.Drawing.Color.Black;
            this.txtSLTonToiDa.Label = "SL tồn tối đa";
            this.txtSLTonToiDa.LabelHorizontal = true;
            this.txtSLTonToiDa.Location = new System.Drawing.Point(188, 39);
            this.txtSLTonToiDa.Name = "txtSLTonToiDa";
            this.txtSLTonToiDa.Size = new System.Drawing.Size(156, 50);
            this.txtSLTonToiDa.TabIndex = 38;
            // 
            // cboCachTinhGiaVon
            // 
            this.cboCachTinhGiaVon.aaCodeWidth = 40;
            this.cboCachTinhGiaVon.aaLabel = "PP tính giá vốn";
            this.cboCachTinhGiaVon.aaLabelWidth = 160;
            this.cboCachTinhGiaVon.aaParaNameFilter = null;
            this.cboCachTinhGiaVon.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboCachTinhGiaVon.BackColor = System.Drawing.Color.White;
            this.cboCachTinhGiaVon.FetchOnCascade = true;
            this.cboCachTinhGiaVon.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboCachTinhGiaVon.Label = "PP tính giá vốn";
            this.cboCachTinhGiaVon.LabelHorizontal = true;
            this.cboCachTinhGiaVon.Location = new System.Drawing.Point(360, 39);
            this.cboCachTinhGiaVon.Name = "cboCachTinhGiaVon";
            this.cboCachTinhGiaVon.Size = new System.Drawing.Size(156, 49);
            this.cboCachTinhGiaVon.TabIndex = 39;
            // 
            // layBen
            // 
            this.layBen.AutoScroll = true;
            this.layBen.BackColor = System.Drawing.Color.FromArgb(244, 246, 249);
            this.layBen.Controls.Add(this.stkBen);
            this.layBen.Dock = System.Windows.Forms.DockStyle.Right;
            this.layBen.Location = new System.Drawing.Point(1107, 0);
            this.layBen.Name = "layBen";
            this.layBen.Padding = new System.Windows.Forms.Padding(2, 6, 6, 6);
            this.layBen.Size = new System.Drawing.Size(300, 769);
            this.layBen.TabIndex = 1;
            // 
            // stkBen
            // 
            this.stkBen.Controls.Add(this.fgrAnh);
            this.stkBen.Controls.Add(this.fgrThietLap);
            this.stkBen.Controls.Add(this.fgrSanXuat);
            this.stkBen.Controls.Add(this.fgrTaoBoi);
            this.stkBen.Location = new System.Drawing.Point(8, 16);
            this.stkBen.Gap = 4;
            this.stkBen.Name = "stkBen";
            this.stkBen.Size = new System.Drawing.Size(276, 890);
            this.stkBen.TabIndex = 0;
            // 
            // fgrAnh
            // 
            this.fgrAnh.BackColor = System.Drawing.Color.Transparent;
            this.fgrAnh.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrAnh.CardColor = System.Drawing.Color.White;
            this.fgrAnh.Columns = 1;
            this.fgrAnh.Controls.Add(this.picItemImage);
            this.fgrAnh.Controls.Add(this.btnChonAnh);
            this.fgrAnh.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrAnh.Location = new System.Drawing.Point(0, 0);
            this.fgrAnh.Name = "fgrAnh";
            this.fgrAnh.Padding = new System.Windows.Forms.Padding(14);
            this.fgrAnh.RowGap = 4;
            this.fgrAnh.Size = new System.Drawing.Size(276, 212);
            this.fgrAnh.TabIndex = 0;
            this.fgrAnh.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrAnh.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            // 
            // picItemImage
            // 
            this.picItemImage.BackColor = System.Drawing.Color.FromArgb(247, 249, 251);
            this.picItemImage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picItemImage.Image = global::EvteRo.Properties.Resources.NoImages;
            this.picItemImage.Location = new System.Drawing.Point(14, 14);
            this.picItemImage.Name = "picItemImage";
            this.picItemImage.Size = new System.Drawing.Size(248, 150);
            this.picItemImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picItemImage.TabIndex = 0;
            this.picItemImage.TabStop = false;
            this.picItemImage.Tag = "ImagePath";
            this.picItemImage.Click += new System.EventHandler(this.picItemImage_Click);
            // 
            // btnChonAnh
            // 
            this.btnChonAnh.BackColor = System.Drawing.Color.White;
            this.btnChonAnh.BorderColor = System.Drawing.Color.White;
            this.btnChonAnh.BorderRadius = 6;
            this.btnChonAnh.BorderSize = 0;
            this.btnChonAnh.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnChonAnh.FlatAppearance.BorderSize = 0;
            this.btnChonAnh.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(243, 243, 244);
            this.btnChonAnh.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(243, 243, 244);
            this.btnChonAnh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChonAnh.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnChonAnh.ForeColor = System.Drawing.Color.FromArgb(27, 33, 41);
            this.btnChonAnh.IconChar = FontAwesome.Sharp.IconChar.Image;
            this.btnChonAnh.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnChonAnh.IconSize = 16;
            this.btnChonAnh.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnChonAnh.Location = new System.Drawing.Point(14, 168);
            this.btnChonAnh.Name = "btnChonAnh";
            this.btnChonAnh.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnChonAnh.Size = new System.Drawing.Size(248, 30);
            this.btnChonAnh.TabIndex = 1;
            this.btnChonAnh.Text = "Chọn ảnh…";
            this.btnChonAnh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnChonAnh.UseVisualStyleBackColor = false;
            this.btnChonAnh.Variant = FontAwesome.Sharp.ButtonVariant.Tertiary;
            this.btnChonAnh.Click += new System.EventHandler(this.picItemImage_Click);
            // 
            // fgrThietLap
            // 
            this.fgrThietLap.BackColor = System.Drawing.Color.Transparent;
            this.fgrThietLap.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrThietLap.CardColor = System.Drawing.Color.White;
            this.fgrThietLap.Columns = 1;
            this.fgrThietLap.Controls.Add(this.chkSuDung);
            this.fgrThietLap.Controls.Add(this.chkTinhTonKho);
            this.fgrThietLap.Controls.Add(this.chkMaBo);
            this.fgrThietLap.Controls.Add(this.chkIsAutoLot);
            this.fgrThietLap.Controls.Add(this.chkCheckViTriKho);
            this.fgrThietLap.Controls.Add(this.chkCheckMaVo);
            this.fgrThietLap.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrThietLap.Location = new System.Drawing.Point(0, 228);
            this.fgrThietLap.Name = "fgrThietLap";
            this.fgrThietLap.Padding = new System.Windows.Forms.Padding(16, 12, 16, 14);
            this.fgrThietLap.RowGap = 0;
            this.fgrThietLap.Size = new System.Drawing.Size(276, 245);
            this.fgrThietLap.TabIndex = 1;
            this.fgrThietLap.Title = "Thiết lập";
            this.fgrThietLap.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrThietLap.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            // 
            // chkSuDung
            // 
            this.chkSuDung.BackColor = System.Drawing.Color.White;
            this.chkSuDung.Checked = true;
            this.chkSuDung.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSuDung.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chkSuDung.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.chkSuDung.Location = new System.Drawing.Point(16, 39);
            this.chkSuDung.Name = "chkSuDung";
            this.chkSuDung.OffBackColor = System.Drawing.Color.Gray;
            this.chkSuDung.OffToggleColor = System.Drawing.Color.Gainsboro;
            this.chkSuDung.OnBackColor = System.Drawing.Color.MediumSeaGreen;
            this.chkSuDung.OnToggleColor = System.Drawing.Color.WhiteSmoke;
            this.chkSuDung.Size = new System.Drawing.Size(244, 32);
            this.chkSuDung.TabIndex = 0;
            this.chkSuDung.Text = "Có sử dụng";
            this.chkSuDung.UseVisualStyleBackColor = false;
            // 
            // chkTinhTonKho
            // 
            this.chkTinhTonKho.BackColor = System.Drawing.Color.White;
            this.chkTinhTonKho.Checked = true;
            this.chkTinhTonKho.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTinhTonKho.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chkTinhTonKho.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.chkTinhTonKho.Location = new System.Drawing.Point(16, 71);
            this.chkTinhTonKho.Name = "chkTinhTonKho";
            this.chkTinhTonKho.OffBackColor = System.Drawing.Color.Gray;
            this.chkTinhTonKho.OffToggleColor = System.Drawing.Color.Gainsboro;
            this.chkTinhTonKho.OnBackColor = System.Drawing.Color.MediumSeaGreen;
            this.chkTinhTonKho.OnToggleColor = System.Drawing.Color.WhiteSmoke;
            this.chkTinhTonKho.Size = new System.Drawing.Size(244, 32);
            this.chkTinhTonKho.TabIndex = 1;
            this.chkTinhTonKho.Text = "Theo dõi tồn kho";
            this.chkTinhTonKho.UseVisualStyleBackColor = false;
            // 
            // chkMaBo
            // 
            this.chkMaBo.BackColor = System.Drawing.Color.White;
            this.chkMaBo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chkMaBo.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.chkMaBo.Location = new System.Drawing.Point(16, 103);
            this.chkMaBo.Name = "chkMaBo";
            this.chkMaBo.OffBackColor = System.Drawing.Color.Gray;
            this.chkMaBo.OffToggleColor = System.Drawing.Color.Gainsboro;
            this.chkMaBo.OnBackColor = System.Drawing.Color.MediumSeaGreen;
            this.chkMaBo.OnToggleColor = System.Drawing.Color.WhiteSmoke;
            this.chkMaBo.Size = new System.Drawing.Size(244, 32);
            this.chkMaBo.TabIndex = 2;
            this.chkMaBo.Text = "Là mã bộ";
            this.chkMaBo.UseVisualStyleBackColor = false;
            this.chkMaBo.CheckedChanged += new System.EventHandler(this.chkMaBo_CheckedChanged);
            // 
            // chkIsAutoLot
            // 
            this.chkIsAutoLot.BackColor = System.Drawing.Color.White;
            this.chkIsAutoLot.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chkIsAutoLot.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.chkIsAutoLot.Location = new System.Drawing.Point(16, 135);
            this.chkIsAutoLot.Name = "chkIsAutoLot";
            this.chkIsAutoLot.OffBackColor = System.Drawing.Color.Gray;
            this.chkIsAutoLot.OffToggleColor = System.Drawing.Color.Gainsboro;
            this.chkIsAutoLot.OnBackColor = System.Drawing.Color.MediumSeaGreen;
            this.chkIsAutoLot.OnToggleColor = System.Drawing.Color.WhiteSmoke;
            this.chkIsAutoLot.Size = new System.Drawing.Size(244, 32);
            this.chkIsAutoLot.TabIndex = 3;
            this.chkIsAutoLot.Text = "Số lô tự động";
            this.chkIsAutoLot.UseVisualStyleBackColor = false;
            // 
            // chkCheckViTriKho
            // 
            this.chkCheckViTriKho.BackColor = System.Drawing.Color.White;
            this.chkCheckViTriKho.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chkCheckViTriKho.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.chkCheckViTriKho.Location = new System.Drawing.Point(16, 167);
            this.chkCheckViTriKho.Name = "chkCheckViTriKho";
            this.chkCheckViTriKho.OffBackColor = System.Drawing.Color.Gray;
            this.chkCheckViTriKho.OffToggleColor = System.Drawing.Color.Gainsboro;
            this.chkCheckViTriKho.OnBackColor = System.Drawing.Color.MediumSeaGreen;
            this.chkCheckViTriKho.OnToggleColor = System.Drawing.Color.WhiteSmoke;
            this.chkCheckViTriKho.Size = new System.Drawing.Size(244, 32);
            this.chkCheckViTriKho.TabIndex = 4;
            this.chkCheckViTriKho.Text = "Theo dõi vị trí kho";
            this.chkCheckViTriKho.UseVisualStyleBackColor = false;
            // 
            // chkCheckMaVo
            // 
            this.chkCheckMaVo.BackColor = System.Drawing.Color.White;
            this.chkCheckMaVo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chkCheckMaVo.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.chkCheckMaVo.Location = new System.Drawing.Point(16, 199);
            this.chkCheckMaVo.Name = "chkCheckMaVo";
            this.chkCheckMaVo.OffBackColor = System.Drawing.Color.Gray;
            this.chkCheckMaVo.OffToggleColor = System.Drawing.Color.Gainsboro;
            this.chkCheckMaVo.OnBackColor = System.Drawing.Color.MediumSeaGreen;
            this.chkCheckMaVo.OnToggleColor = System.Drawing.Color.WhiteSmoke;
            this.chkCheckMaVo.Size = new System.Drawing.Size(244, 32);
            this.chkCheckMaVo.TabIndex = 5;
            this.chkCheckMaVo.Text = "Có quản lý vỏ";
            this.chkCheckMaVo.UseVisualStyleBackColor = false;
            this.chkCheckMaVo.CheckedChanged += new System.EventHandler(this.chkCheckMaVo_CheckedChanged);
            // 
            // fgrSanXuat
            // 
            this.fgrSanXuat.BackColor = System.Drawing.Color.Transparent;
            this.fgrSanXuat.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrSanXuat.CardColor = System.Drawing.Color.White;
            this.fgrSanXuat.Columns = 1;
            this.fgrSanXuat.Controls.Add(this.chkPurchase);
            this.fgrSanXuat.Controls.Add(this.chkSales);
            this.fgrSanXuat.Controls.Add(this.lblLoaiHangHoa);
            this.fgrSanXuat.Controls.Add(this.chkIsVatTu);
            this.fgrSanXuat.Controls.Add(this.chkIsNVL);
            this.fgrSanXuat.Controls.Add(this.chkIsMaVo);
            this.fgrSanXuat.Controls.Add(this.chkIsDV);
            this.fgrSanXuat.Controls.Add(this.chkIsTP);
            this.fgrSanXuat.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrSanXuat.Location = new System.Drawing.Point(0, 489);
            this.fgrSanXuat.Name = "fgrSanXuat";
            this.fgrSanXuat.Padding = new System.Windows.Forms.Padding(16, 12, 16, 14);
            this.fgrSanXuat.RowGap = 0;
            this.fgrSanXuat.Size = new System.Drawing.Size(276, 290);
            this.fgrSanXuat.TabIndex = 2;
            this.fgrSanXuat.Title = "Sản xuất";
            this.fgrSanXuat.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrSanXuat.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            // 
            // chkPurchase
            // 
            this.chkPurchase.BackColor = System.Drawing.Color.White;
            this.chkPurchase.Checked = true;
            this.chkPurchase.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPurchase.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chkPurchase.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.chkPurchase.Location = new System.Drawing.Point(16, 39);
            this.chkPurchase.Name = "chkPurchase";
            this.chkPurchase.OffBackColor = System.Drawing.Color.Gray;
            this.chkPurchase.OffToggleColor = System.Drawing.Color.Gainsboro;
            this.chkPurchase.OnBackColor = System.Drawing.Color.MediumSeaGreen;
            this.chkPurchase.OnToggleColor = System.Drawing.Color.WhiteSmoke;
            this.chkPurchase.Size = new System.Drawing.Size(244, 32);
            this.chkPurchase.TabIndex = 0;
            this.chkPurchase.Text = "Mua";
            this.chkPurchase.UseVisualStyleBackColor = false;
            // 
            // chkSales
            // 
            this.chkSales.BackColor = System.Drawing.Color.White;
            this.chkSales.Checked = true;
            this.chkSales.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSales.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chkSales.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.chkSales.Location = new System.Drawing.Point(16, 71);
            this.chkSales.Name = "chkSales";
            this.chkSales.OffBackColor = System.Drawing.Color.Gray;
            this.chkSales.OffToggleColor = System.Drawing.Color.Gainsboro;
            this.chkSales.OnBackColor = System.Drawing.Color.MediumSeaGreen;
            this.chkSales.OnToggleColor = System.Drawing.Color.WhiteSmoke;
            this.chkSales.Size = new System.Drawing.Size(244, 32);
            this.chkSales.TabIndex = 1;
            this.chkSales.Text = "Bán";
            this.chkSales.UseVisualStyleBackColor = false;
            // 
            // lblLoaiHangHoa
            // 
            this.lblLoaiHangHoa.BackColor = System.Drawing.Color.White;
            this.fgrSanXuat.SetBreakBefore(this.lblLoaiHangHoa, true);
            this.lblLoaiHangHoa.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblLoaiHangHoa.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblLoaiHangHoa.Location = new System.Drawing.Point(16, 112);
            this.lblLoaiHangHoa.Name = "lblLoaiHangHoa";
            this.lblLoaiHangHoa.Size = new System.Drawing.Size(244, 24);
            this.lblLoaiHangHoa.TabIndex = 2;
            this.lblLoaiHangHoa.Text = "Loại hàng hóa";
            this.lblLoaiHangHoa.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkIsVatTu
            // 
            this.chkIsVatTu.aaLabel = "Vật tư";
            this.chkIsVatTu.BackColor = System.Drawing.Color.White;
            this.chkIsVatTu.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.chkIsVatTu.Label = "Vật tư";
            this.chkIsVatTu.Location = new System.Drawing.Point(16, 136);
            this.chkIsVatTu.Margin = new System.Windows.Forms.Padding(4);
            this.chkIsVatTu.Name = "chkIsVatTu";
            this.chkIsVatTu.Size = new System.Drawing.Size(244, 28);
            this.chkIsVatTu.TabIndex = 3;
            this.chkIsVatTu.Text = "Vật tư";
            this.chkIsVatTu.UseCustomBackColor = true;
            this.chkIsVatTu.UseCustomForeColor = true;
            this.chkIsVatTu.UseSelectable = true;
            this.chkIsVatTu.UseStyleColors = true;
            this.chkIsVatTu.UseVisualStyleBackColor = false;
            // 
            // chkIsNVL
            // 
            this.chkIsNVL.aaLabel = "Nguyên vật liệu";
            this.chkIsNVL.BackColor = System.Drawing.Color.White;
            this.chkIsNVL.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.chkIsNVL.Label = "Nguyên vật liệu";
            this.chkIsNVL.Location = new System.Drawing.Point(16, 164);
            this.chkIsNVL.Margin = new System.Windows.Forms.Padding(4);
            this.chkIsNVL.Name = "chkIsNVL";
            this.chkIsNVL.Size = new System.Drawing.Size(244, 28);
            this.chkIsNVL.TabIndex = 4;
            this.chkIsNVL.Text = "Nguyên vật liệu";
            this.chkIsNVL.UseCustomBackColor = true;
            this.chkIsNVL.UseCustomForeColor = true;
            this.chkIsNVL.UseSelectable = true;
            this.chkIsNVL.UseStyleColors = true;
            this.chkIsNVL.UseVisualStyleBackColor = false;
            // 
            // chkIsMaVo
            // 
            this.chkIsMaVo.aaLabel = "Là mã vỏ";
            this.chkIsMaVo.BackColor = System.Drawing.Color.White;
            this.chkIsMaVo.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.chkIsMaVo.Label = "Là mã vỏ";
            this.chkIsMaVo.Location = new System.Drawing.Point(16, 192);
            this.chkIsMaVo.Margin = new System.Windows.Forms.Padding(4);
            this.chkIsMaVo.Name = "chkIsMaVo";
            this.chkIsMaVo.Size = new System.Drawing.Size(244, 28);
            this.chkIsMaVo.TabIndex = 5;
            this.chkIsMaVo.Text = "Là mã vỏ";
            this.chkIsMaVo.UseCustomBackColor = true;
            this.chkIsMaVo.UseCustomForeColor = true;
            this.chkIsMaVo.UseSelectable = true;
            this.chkIsMaVo.UseStyleColors = true;
            this.chkIsMaVo.UseVisualStyleBackColor = false;
            // 
            // chkIsDV
            // 
            this.chkIsDV.aaLabel = "Là mặt hàng dịch vụ";
            this.chkIsDV.BackColor = System.Drawing.Color.White;
            this.chkIsDV.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.chkIsDV.Label = "Là mặt hàng dịch vụ";
            this.chkIsDV.Location = new System.Drawing.Point(16, 220);
            this.chkIsDV.Margin = new System.Windows.Forms.Padding(4);
            this.chkIsDV.Name = "chkIsDV";
            this.chkIsDV.Size = new System.Drawing.Size(244, 28);
            this.chkIsDV.TabIndex = 6;
            this.chkIsDV.Text = "Là mặt hàng dịch vụ";
            this.chkIsDV.UseCustomBackColor = true;
            this.chkIsDV.UseCustomForeColor = true;
            this.chkIsDV.UseSelectable = true;
            this.chkIsDV.UseStyleColors = true;
            this.chkIsDV.UseVisualStyleBackColor = false;
            // 
            // chkIsTP
            // 
            this.chkIsTP.aaLabel = "Là thành phẩm";
            this.chkIsTP.BackColor = System.Drawing.Color.White;
            this.chkIsTP.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.chkIsTP.Label = "Là thành phẩm";
            this.chkIsTP.Location = new System.Drawing.Point(16, 248);
            this.chkIsTP.Margin = new System.Windows.Forms.Padding(4);
            this.chkIsTP.Name = "chkIsTP";
            this.chkIsTP.Size = new System.Drawing.Size(244, 28);
            this.chkIsTP.TabIndex = 7;
            this.chkIsTP.Text = "Là thành phẩm";
            this.chkIsTP.UseCustomBackColor = true;
            this.chkIsTP.UseCustomForeColor = true;
            this.chkIsTP.UseSelectable = true;
            this.chkIsTP.UseStyleColors = true;
            this.chkIsTP.UseVisualStyleBackColor = false;
            // 
            // fgrTaoBoi
            // 
            this.fgrTaoBoi.BackColor = System.Drawing.Color.Transparent;
            this.fgrTaoBoi.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrTaoBoi.CardColor = System.Drawing.Color.White;
            this.fgrTaoBoi.Columns = 1;
            this.fgrTaoBoi.Controls.Add(this.lblNguoiTaoText);
            this.fgrTaoBoi.Controls.Add(this.lblNgayTaoText);
            this.fgrTaoBoi.Controls.Add(this.txtNguoiTao);
            this.fgrTaoBoi.Controls.Add(this.dtpNgayTao);
            this.fgrTaoBoi.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrTaoBoi.Location = new System.Drawing.Point(0, 795);
            this.fgrTaoBoi.Name = "fgrTaoBoi";
            this.fgrTaoBoi.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.fgrTaoBoi.RowGap = 2;
            this.fgrTaoBoi.ShowCard = false;
            this.fgrTaoBoi.Size = new System.Drawing.Size(276, 95);
            this.fgrTaoBoi.TabIndex = 3;
            this.fgrTaoBoi.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrTaoBoi.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            // 
            // lblNguoiTaoText
            // 
            this.lblNguoiTaoText.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lblNguoiTaoText.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblNguoiTaoText.Location = new System.Drawing.Point(4, 0);
            this.lblNguoiTaoText.Name = "lblNguoiTaoText";
            this.lblNguoiTaoText.Size = new System.Drawing.Size(268, 18);
            this.lblNguoiTaoText.TabIndex = 0;
            this.lblNguoiTaoText.Text = "Người tạo:";
            // 
            // lblNgayTaoText
            // 
            this.lblNgayTaoText.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lblNgayTaoText.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblNgayTaoText.Location = new System.Drawing.Point(4, 20);
            this.lblNgayTaoText.Name = "lblNgayTaoText";
            this.lblNgayTaoText.Size = new System.Drawing.Size(268, 18);
            this.lblNgayTaoText.TabIndex = 1;
            this.lblNgayTaoText.Text = "Ngày tạo:";
            // 
            // txtNguoiTao
            // 
            this.txtNguoiTao.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtNguoiTao.aaMultiline = false;
            this.txtNguoiTao.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtNguoiTao.AllowEdit = false;
            this.txtNguoiTao.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNguoiTao.BackColor = System.Drawing.Color.White;
            this.txtNguoiTao.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtNguoiTao.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNguoiTao.Label = "Người tạo";
            this.txtNguoiTao.Location = new System.Drawing.Point(4, 40);
            this.txtNguoiTao.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtNguoiTao.MaxLength = 0;
            this.txtNguoiTao.Name = "txtNguoiTao";
            this.txtNguoiTao.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtNguoiTao.PasswordChar = '\0';
            this.txtNguoiTao.Size = new System.Drawing.Size(268, 26);
            this.txtNguoiTao.TabIndex = 2;
            this.txtNguoiTao.Visible = false;
            // 
            // dtpNgayTao
            // 
            this.dtpNgayTao.AllowEdit = false;
            this.dtpNgayTao.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayTao.BackColor = System.Drawing.Color.White;
            this.dtpNgayTao.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayTao.Label = "Ngày tạo";
            this.dtpNgayTao.Location = new System.Drawing.Point(4, 68);
            this.dtpNgayTao.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayTao.Name = "dtpNgayTao";
            this.dtpNgayTao.Size = new System.Drawing.Size(268, 27);
            this.dtpNgayTao.SkipInitValue = false;
            this.dtpNgayTao.TabIndex = 3;
            this.dtpNgayTao.UseCustomBackColor = false;
            this.dtpNgayTao.Visible = false;
            // 
            // pageDVT
            // 
            this.pageDVT.BackColor = System.Drawing.Color.FromArgb(244, 246, 249);
            this.pageDVT.Controls.Add(this.layDvt);
            this.pageDVT.Location = new System.Drawing.Point(4, 40);
            this.pageDVT.Name = "pageDVT";
            this.pageDVT.Size = new System.Drawing.Size(1407, 766);
            this.pageDVT.TabIndex = 1;
            this.pageDVT.Text = "Đơn vị tính";
            // 
            // layDvt
            // 
            this.layDvt.BackColor = System.Drawing.Color.FromArgb(244, 246, 249);
            this.layDvt.Controls.Add(this.pnlDvtKhung);
            this.layDvt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layDvt.Location = new System.Drawing.Point(0, 0);
            this.layDvt.Name = "layDvt";
            this.layDvt.Size = new System.Drawing.Size(1407, 766);
            this.layDvt.TabIndex = 0;
            this.layDvt.Resize += new System.EventHandler(this.layDvt_Resize);
            // 
            // pnlDvtKhung
            // 
            this.pnlDvtKhung.BackColor = System.Drawing.Color.FromArgb(244, 246, 249);
            this.pnlDvtKhung.Controls.Add(this.pnlDvtDanhSach);
            this.pnlDvtKhung.Controls.Add(this.spcDvt2);
            this.pnlDvtKhung.Controls.Add(this.pnlDvtLuuY);
            this.pnlDvtKhung.Controls.Add(this.spcDvt);
            this.pnlDvtKhung.Controls.Add(this.fgrDvtCoBan);
            this.pnlDvtKhung.Controls.Add(this.lblDvtGhiChu);
            this.pnlDvtKhung.Controls.Add(this.lblDvtTieuDe);
            this.pnlDvtKhung.Location = new System.Drawing.Point(273, 0);
            this.pnlDvtKhung.Name = "pnlDvtKhung";
            this.pnlDvtKhung.Padding = new System.Windows.Forms.Padding(0, 20, 0, 20);
            this.pnlDvtKhung.Size = new System.Drawing.Size(860, 766);
            this.pnlDvtKhung.TabIndex = 0;
            // 
            // pnlDvtDanhSach
            // 
            this.pnlDvtDanhSach.BackColor = System.Drawing.Color.White;
            this.pnlDvtDanhSach.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlDvtDanhSach.Controls.Add(this.flpDvt);
            this.pnlDvtDanhSach.Controls.Add(this.pnlDvtThem);
            this.pnlDvtDanhSach.Controls.Add(this.pnlDvtCot);
            this.pnlDvtDanhSach.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDvtDanhSach.Location = new System.Drawing.Point(0, 172);
            this.pnlDvtDanhSach.Name = "pnlDvtDanhSach";
            this.pnlDvtDanhSach.Size = new System.Drawing.Size(860, 514);
            this.pnlDvtDanhSach.TabIndex = 6;
            // 
            // flpDvt
            // 
            this.flpDvt.AutoScroll = true;
            this.flpDvt.BackColor = System.Drawing.Color.White;
            this.flpDvt.Controls.Add(this.lblDvtTrong);
            this.flpDvt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpDvt.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpDvt.Location = new System.Drawing.Point(0, 34);
            this.flpDvt.Name = "flpDvt";
            this.flpDvt.Size = new System.Drawing.Size(858, 426);
            this.flpDvt.TabIndex = 0;
            this.flpDvt.WrapContents = false;
            this.flpDvt.Resize += new System.EventHandler(this.flpDvt_Resize);
            // 
            // lblDvtTrong
            // 
            this.lblDvtTrong.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.lblDvtTrong.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblDvtTrong.Location = new System.Drawing.Point(0, 0);
            this.lblDvtTrong.Margin = new System.Windows.Forms.Padding(0);
            this.lblDvtTrong.Name = "lblDvtTrong";
            this.lblDvtTrong.Size = new System.Drawing.Size(858, 56);
            this.lblDvtTrong.TabIndex = 0;
            this.lblDvtTrong.Text = "Chưa có đơn vị quy đổi.";
            this.lblDvtTrong.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlDvtThem
            // 
            this.pnlDvtThem.BackColor = System.Drawing.Color.White;
            this.pnlDvtThem.Controls.Add(this.btnThemDvt);
            this.pnlDvtThem.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlDvtThem.Location = new System.Drawing.Point(0, 460);
            this.pnlDvtThem.Name = "pnlDvtThem";
            this.pnlDvtThem.Size = new System.Drawing.Size(858, 52);
            this.pnlDvtThem.TabIndex = 1;
            // 
            // btnThemDvt
            // 
            this.btnThemDvt.BackColor = System.Drawing.Color.White;
            this.btnThemDvt.BorderColor = System.Drawing.Color.FromArgb(10, 126, 180);
            this.btnThemDvt.BorderRadius = 6;
            this.btnThemDvt.BorderSize = 1;
            this.btnThemDvt.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(10, 126, 180);
            this.btnThemDvt.FlatAppearance.BorderSize = 0;
            this.btnThemDvt.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(235, 244, 249);
            this.btnThemDvt.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(235, 244, 249);
            this.btnThemDvt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnThemDvt.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnThemDvt.ForeColor = System.Drawing.Color.FromArgb(10, 126, 180);
            this.btnThemDvt.IconChar = FontAwesome.Sharp.IconChar.Plus;
            this.btnThemDvt.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnThemDvt.IconSize = 16;
            this.btnThemDvt.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnThemDvt.Location = new System.Drawing.Point(16, 9);
            this.btnThemDvt.Name = "btnThemDvt";
            this.btnThemDvt.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnThemDvt.Size = new System.Drawing.Size(200, 34);
            this.btnThemDvt.TabIndex = 0;
            this.btnThemDvt.Text = "Thêm đơn vị quy đổi";
            this.btnThemDvt.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnThemDvt.UseVisualStyleBackColor = false;
            this.btnThemDvt.Variant = FontAwesome.Sharp.ButtonVariant.Primary;
            this.btnThemDvt.Click += new System.EventHandler(this.btnThemDvt_Click);
            // 
            // pnlDvtCot
            // 
            this.pnlDvtCot.BackColor = System.Drawing.Color.FromArgb(247, 249, 251);
            this.pnlDvtCot.Controls.Add(this.lblCotDonVi);
            this.pnlDvtCot.Controls.Add(this.lblCotHeSo);
            this.pnlDvtCot.Controls.Add(this.lblCotTheo);
            this.pnlDvtCot.Controls.Add(this.lblCotDung);
            this.pnlDvtCot.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDvtCot.Location = new System.Drawing.Point(0, 0);
            this.pnlDvtCot.Name = "pnlDvtCot";
            this.pnlDvtCot.Size = new System.Drawing.Size(858, 34);
            this.pnlDvtCot.TabIndex = 2;
            // 
            // lblCotDonVi
            // 
            this.lblCotDonVi.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblCotDonVi.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblCotDonVi.Location = new System.Drawing.Point(34, 6);
            this.lblCotDonVi.Name = "lblCotDonVi";
            this.lblCotDonVi.Size = new System.Drawing.Size(240, 22);
            this.lblCotDonVi.TabIndex = 0;
            this.lblCotDonVi.Text = "Đơn vị quy đổi";
            this.lblCotDonVi.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCotHeSo
            // 
            this.lblCotHeSo.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblCotHeSo.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblCotHeSo.Location = new System.Drawing.Point(310, 6);
            this.lblCotHeSo.Name = "lblCotHeSo";
            this.lblCotHeSo.Size = new System.Drawing.Size(130, 22);
            this.lblCotHeSo.TabIndex = 1;
            this.lblCotHeSo.Text = "Số lượng";
            this.lblCotHeSo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCotTheo
            // 
            this.lblCotTheo.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblCotTheo.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblCotTheo.Location = new System.Drawing.Point(448, 6);
            this.lblCotTheo.Name = "lblCotTheo";
            this.lblCotTheo.Size = new System.Drawing.Size(150, 22);
            this.lblCotTheo.TabIndex = 2;
            this.lblCotTheo.Text = "Theo ĐVT cơ bản";
            this.lblCotTheo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCotDung
            // 
            this.lblCotDung.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblCotDung.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblCotDung.Location = new System.Drawing.Point(606, 6);
            this.lblCotDung.Name = "lblCotDung";
            this.lblCotDung.Size = new System.Drawing.Size(150, 22);
            this.lblCotDung.TabIndex = 3;
            this.lblCotDung.Text = "Dùng cho";
            this.lblCotDung.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // spcDvt2
            // 
            this.spcDvt2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.spcDvt2.Location = new System.Drawing.Point(0, 686);
            this.spcDvt2.Name = "spcDvt2";
            this.spcDvt2.Size = new System.Drawing.Size(860, 16);
            this.spcDvt2.TabIndex = 5;
            // 
            // pnlDvtLuuY
            // 
            this.pnlDvtLuuY.BackColor = System.Drawing.Color.FromArgb(238, 244, 253);
            this.pnlDvtLuuY.Controls.Add(this.icoDvtLuuY);
            this.pnlDvtLuuY.Controls.Add(this.lblDvtLuuY);
            this.pnlDvtLuuY.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlDvtLuuY.Location = new System.Drawing.Point(0, 702);
            this.pnlDvtLuuY.Name = "pnlDvtLuuY";
            this.pnlDvtLuuY.Size = new System.Drawing.Size(860, 44);
            this.pnlDvtLuuY.TabIndex = 4;
            // 
            // icoDvtLuuY
            // 
            this.icoDvtLuuY.BackColor = System.Drawing.Color.Transparent;
            this.icoDvtLuuY.ForeColor = System.Drawing.Color.FromArgb(36, 70, 126);
            this.icoDvtLuuY.IconChar = FontAwesome.Sharp.IconChar.Lightbulb;
            this.icoDvtLuuY.IconColor = System.Drawing.Color.FromArgb(36, 70, 126);
            this.icoDvtLuuY.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.icoDvtLuuY.IconSize = 18;
            this.icoDvtLuuY.Location = new System.Drawing.Point(14, 13);
            this.icoDvtLuuY.Name = "icoDvtLuuY";
            this.icoDvtLuuY.Size = new System.Drawing.Size(18, 18);
            this.icoDvtLuuY.TabIndex = 0;
            this.icoDvtLuuY.TabStop = false;
            // 
            // lblDvtLuuY
            // 
            this.lblDvtLuuY.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblDvtLuuY.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblDvtLuuY.ForeColor = System.Drawing.Color.FromArgb(36, 70, 126);
            this.lblDvtLuuY.Location = new System.Drawing.Point(40, 8);
            this.lblDvtLuuY.Name = "lblDvtLuuY";
            this.lblDvtLuuY.Size = new System.Drawing.Size(806, 28);
            this.lblDvtLuuY.TabIndex = 1;
            this.lblDvtLuuY.Text = "Ví dụ: 1 Thùng = 24 Cái. Hệ số phải lớn hơn 0; mỗi đơn vị chỉ khai báo một lần.";
            this.lblDvtLuuY.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // spcDvt
            // 
            this.spcDvt.Dock = System.Windows.Forms.DockStyle.Top;
            this.spcDvt.Location = new System.Drawing.Point(0, 156);
            this.spcDvt.Name = "spcDvt";
            this.spcDvt.Size = new System.Drawing.Size(860, 16);
            this.spcDvt.TabIndex = 3;
            // 
            // fgrDvtCoBan
            // 
            this.fgrDvtCoBan.BackColor = System.Drawing.Color.Transparent;
            this.fgrDvtCoBan.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrDvtCoBan.CardColor = System.Drawing.Color.White;
            this.fgrDvtCoBan.Columns = 1;
            this.fgrDvtCoBan.Controls.Add(this.pnlDvtCoBan);
            this.fgrDvtCoBan.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrDvtCoBan.Dock = System.Windows.Forms.DockStyle.Top;
            this.fgrDvtCoBan.Location = new System.Drawing.Point(0, 80);
            this.fgrDvtCoBan.Name = "fgrDvtCoBan";
            this.fgrDvtCoBan.Padding = new System.Windows.Forms.Padding(16);
            this.fgrDvtCoBan.Size = new System.Drawing.Size(860, 76);
            this.fgrDvtCoBan.TabIndex = 2;
            this.fgrDvtCoBan.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrDvtCoBan.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            // 
            // pnlDvtCoBan
            // 
            this.pnlDvtCoBan.BackColor = System.Drawing.Color.White;
            this.pnlDvtCoBan.Controls.Add(this.icoDvtCoBan);
            this.pnlDvtCoBan.Controls.Add(this.lblDvtCoBanNho);
            this.pnlDvtCoBan.Controls.Add(this.lblDvtCoBanTen);
            this.pnlDvtCoBan.Controls.Add(this.lblDvtCoBanPhu);
            this.pnlDvtCoBan.Controls.Add(this.btnDoiDvt);
            this.pnlDvtCoBan.Location = new System.Drawing.Point(16, 16);
            this.pnlDvtCoBan.Name = "pnlDvtCoBan";
            this.pnlDvtCoBan.Size = new System.Drawing.Size(828, 44);
            this.pnlDvtCoBan.TabIndex = 0;
            // 
            // icoDvtCoBan
            // 
            this.icoDvtCoBan.BackColor = System.Drawing.Color.FromArgb(232, 240, 253);
            this.icoDvtCoBan.ForeColor = System.Drawing.Color.FromArgb(29, 95, 209);
            this.icoDvtCoBan.IconChar = FontAwesome.Sharp.IconChar.Cube;
            this.icoDvtCoBan.IconColor = System.Drawing.Color.FromArgb(29, 95, 209);
            this.icoDvtCoBan.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.icoDvtCoBan.IconSize = 40;
            this.icoDvtCoBan.Location = new System.Drawing.Point(0, 2);
            this.icoDvtCoBan.Name = "icoDvtCoBan";
            this.icoDvtCoBan.Padding = new System.Windows.Forms.Padding(9);
            this.icoDvtCoBan.Size = new System.Drawing.Size(40, 40);
            this.icoDvtCoBan.TabIndex = 0;
            this.icoDvtCoBan.TabStop = false;
            // 
            // lblDvtCoBanNho
            // 
            this.lblDvtCoBanNho.AutoSize = true;
            this.lblDvtCoBanNho.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblDvtCoBanNho.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblDvtCoBanNho.Location = new System.Drawing.Point(54, 2);
            this.lblDvtCoBanNho.Name = "lblDvtCoBanNho";
            this.lblDvtCoBanNho.Size = new System.Drawing.Size(104, 15);
            this.lblDvtCoBanNho.TabIndex = 1;
            this.lblDvtCoBanNho.Text = "Đơn vị tính cơ bản";
            // 
            // lblDvtCoBanTen
            // 
            this.lblDvtCoBanTen.AutoEllipsis = true;
            this.lblDvtCoBanTen.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblDvtCoBanTen.ForeColor = System.Drawing.Color.FromArgb(27, 36, 48);
            this.lblDvtCoBanTen.Location = new System.Drawing.Point(52, 18);
            this.lblDvtCoBanTen.Name = "lblDvtCoBanTen";
            this.lblDvtCoBanTen.Size = new System.Drawing.Size(360, 24);
            this.lblDvtCoBanTen.TabIndex = 2;
            this.lblDvtCoBanTen.Text = "(chưa chọn)";
            // 
            // lblDvtCoBanPhu
            // 
            this.lblDvtCoBanPhu.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblDvtCoBanPhu.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblDvtCoBanPhu.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblDvtCoBanPhu.Location = new System.Drawing.Point(452, 10);
            this.lblDvtCoBanPhu.Name = "lblDvtCoBanPhu";
            this.lblDvtCoBanPhu.Size = new System.Drawing.Size(170, 24);
            this.lblDvtCoBanPhu.TabIndex = 3;
            this.lblDvtCoBanPhu.Text = "Hệ số 1 · Bán · Mua";
            this.lblDvtCoBanPhu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnDoiDvt
            // 
            this.btnDoiDvt.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnDoiDvt.BackColor = System.Drawing.Color.White;
            this.btnDoiDvt.BorderColor = System.Drawing.Color.White;
            this.btnDoiDvt.BorderRadius = 6;
            this.btnDoiDvt.BorderSize = 0;
            this.btnDoiDvt.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnDoiDvt.FlatAppearance.BorderSize = 0;
            this.btnDoiDvt.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(243, 243, 244);
            this.btnDoiDvt.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(243, 243, 244);
            this.btnDoiDvt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDoiDvt.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDoiDvt.ForeColor = System.Drawing.Color.FromArgb(27, 33, 41);
            this.btnDoiDvt.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnDoiDvt.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDoiDvt.IconSize = 16;
            this.btnDoiDvt.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnDoiDvt.Location = new System.Drawing.Point(632, 6);
            this.btnDoiDvt.Name = "btnDoiDvt";
            this.btnDoiDvt.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnDoiDvt.Size = new System.Drawing.Size(196, 32);
            this.btnDoiDvt.TabIndex = 4;
            this.btnDoiDvt.Text = "Đổi ở Thông tin chung";
            this.btnDoiDvt.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDoiDvt.UseVisualStyleBackColor = false;
            this.btnDoiDvt.Variant = FontAwesome.Sharp.ButtonVariant.Tertiary;
            this.btnDoiDvt.Click += new System.EventHandler(this.btnDoiDvt_Click);
            // 
            // lblDvtGhiChu
            // 
            this.lblDvtGhiChu.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDvtGhiChu.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblDvtGhiChu.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblDvtGhiChu.Location = new System.Drawing.Point(0, 50);
            this.lblDvtGhiChu.Name = "lblDvtGhiChu";
            this.lblDvtGhiChu.Size = new System.Drawing.Size(860, 30);
            this.lblDvtGhiChu.TabIndex = 1;
            this.lblDvtGhiChu.Text = "Khai báo các đơn vị khác và số lượng tương ứng theo đơn vị cơ bản.";
            // 
            // lblDvtTieuDe
            // 
            this.lblDvtTieuDe.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDvtTieuDe.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblDvtTieuDe.ForeColor = System.Drawing.Color.FromArgb(27, 36, 48);
            this.lblDvtTieuDe.Location = new System.Drawing.Point(0, 20);
            this.lblDvtTieuDe.Name = "lblDvtTieuDe";
            this.lblDvtTieuDe.Size = new System.Drawing.Size(860, 30);
            this.lblDvtTieuDe.TabIndex = 0;
            this.lblDvtTieuDe.Text = "Đơn vị tính quy đổi";
            // 
            // pageMauSize
            // 
            this.pageMauSize.BackColor = System.Drawing.Color.FromArgb(244, 246, 249);
            this.pageMauSize.Controls.Add(this.layMauSize);
            this.pageMauSize.Location = new System.Drawing.Point(4, 40);
            this.pageMauSize.Name = "pageMauSize";
            this.pageMauSize.Size = new System.Drawing.Size(1407, 766);
            this.pageMauSize.TabIndex = 2;
            this.pageMauSize.Text = "Màu size";
            // 
            // layMauSize
            // 
            this.layMauSize.BackColor = System.Drawing.Color.FromArgb(244, 246, 249);
            this.layMauSize.Controls.Add(this.pnlBienThe);
            this.layMauSize.Controls.Add(this.spcMauSize);
            this.layMauSize.Controls.Add(this.layMauSizeTrai);
            this.layMauSize.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layMauSize.Location = new System.Drawing.Point(0, 0);
            this.layMauSize.Name = "layMauSize";
            this.layMauSize.Padding = new System.Windows.Forms.Padding(20);
            this.layMauSize.Size = new System.Drawing.Size(1407, 766);
            this.layMauSize.TabIndex = 0;
            // 
            // pnlBienThe
            // 
            this.pnlBienThe.BackColor = System.Drawing.Color.White;
            this.pnlBienThe.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlBienThe.Controls.Add(this.g);
            this.pnlBienThe.Controls.Add(this.pnMore);
            this.pnlBienThe.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBienThe.Location = new System.Drawing.Point(420, 20);
            this.pnlBienThe.Name = "pnlBienThe";
            this.pnlBienThe.Size = new System.Drawing.Size(967, 726);
            this.pnlBienThe.TabIndex = 2;
            // 
            // g
            // 
            this.g.aaColNotNull = "MaBienThe";
            this.g.AllowMerging = PrineVo.FlatMergeMode.None;
            this.g.AllowUserToOrderColumns = true;
            this.g.AllowUserToResizeRows = false;
            this.g.AlternateRowBackColor = System.Drawing.Color.White;
            p1a.BackColor = System.Drawing.Color.White;
            p1a.Font = new System.Drawing.Font("Segoe UI", 11F);
            p1a.ForeColor = System.Drawing.Color.Black;
            p1a.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(231)))), ((int)(((byte)(163)))));
            p1a.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            this.g.AlternatingRowsDefaultCellStyle = p1a;
            this.g.AutoGenerateColumns = false;
            this.g.BackgroundColor = System.Drawing.Color.White;
            this.g.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.g.Col = -1;
            this.g.ColColor = null;
            this.g.ColID = "ID1";
            this.g.ColID2 = "ID2";
            this.g.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            p1b.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            p1b.BackColor = System.Drawing.Color.FromArgb(240, 247, 255);
            p1b.Font = new System.Drawing.Font("Arial", 10F);
            p1b.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            p1b.SelectionBackColor = System.Drawing.Color.FromArgb(220, 234, 250);
            p1b.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            p1b.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.g.ColumnHeadersDefaultCellStyle = p1b;
            this.g.ColumnHeadersHeight = 32;
            this.g.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.g.CustomBadgeEvaluator = null;
            p1c.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            p1c.BackColor = System.Drawing.SystemColors.Window;
            p1c.Font = new System.Drawing.Font("Arial", 10F);
            p1c.ForeColor = System.Drawing.SystemColors.ControlText;
            p1c.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(231)))), ((int)(((byte)(163)))));
            p1c.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            p1c.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.g.DefaultCellStyle = p1c;
            this.g.DeleteRowAction = null;
            this.g.Dock = System.Windows.Forms.DockStyle.Fill;
            this.g.EditorText = null;
            this.g.EnableHeadersVisualStyles = false;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.Footer = null;
            this.g.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(216)))), ((int)(((byte)(230)))));
            this.g.GridViewName = null;
            this.g.HideGroupedColumns = true;
            this.g.Location = new System.Drawing.Point(0, 60);
            this.g.Name = "g";
            this.g.QuickFilterRowVisible = false;
            this.g.Row = -1;
            this.g.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            p1d.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            p1d.BackColor = System.Drawing.Color.FromArgb(240, 247, 255);
            p1d.Font = new System.Drawing.Font("Arial", 10F);
            p1d.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.g.RowHeadersDefaultCellStyle = p1d;
            this.g.RowHeadersWidth = 36;
            this.g.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.g.RowNumberOffset = 0;
            p1e.BackColor = System.Drawing.Color.FromArgb(248, 251, 255);
            p1e.Font = new System.Drawing.Font("Segoe UI", 11F);
            p1e.ForeColor = System.Drawing.Color.Black;
            p1e.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(231)))), ((int)(((byte)(163)))));
            p1e.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            this.g.RowsDefaultCellStyle = p1e;
            this.g.ShowCellErrors = false;
            this.g.ShowGroupSubtotalRow = false;
            this.g.ShowTreeLines = true;
            this.g.Size = new System.Drawing.Size(965, 664);
            this.g.SubtotalPosition = PrineVo.FlatSubtotalPosition.Above;
            this.g.TabIndex = 1;
            this.g.ThemeColor = System.Drawing.Color.FromArgb(((int)(((byte)(14)))), ((int)(((byte)(165)))), ((int)(((byte)(233)))));
            this.g.TreeColumn = null;
            this.g.TreeIndent = 20;
            this.g.TreeLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(213)))), ((int)(((byte)(225)))));
            this.g.StartEdit += new System.EventHandler<PrineVo.FlatEditEventArgs>(this.g_StartEdit);
            this.g.AfterEdit += new System.EventHandler<PrineVo.FlatEditEventArgs>(this.g_AfterEdit);
            this.g.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.g_CellFormatting);
            // 
            // pnMore
            // 
            this.pnMore.BackColor = System.Drawing.Color.White;
            this.pnMore.Controls.Add(this.btnDeleteRow);
            this.pnMore.Controls.Add(this.btnXoaTatCa);
            this.pnMore.Controls.Add(this.lblBienTheGhiChu);
            this.pnMore.Controls.Add(this.lblBienThe);
            this.pnMore.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnMore.Location = new System.Drawing.Point(0, 0);
            this.pnMore.Name = "pnMore";
            this.pnMore.Size = new System.Drawing.Size(965, 60);
            this.pnMore.TabIndex = 0;
            // 
            // btnDeleteRow
            // 
            this.btnDeleteRow.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnDeleteRow.BackColor = System.Drawing.Color.White;
            this.btnDeleteRow.BorderColor = System.Drawing.Color.White;
            this.btnDeleteRow.BorderRadius = 6;
            this.btnDeleteRow.BorderSize = 0;
            this.btnDeleteRow.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnDeleteRow.FlatAppearance.BorderSize = 0;
            this.btnDeleteRow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(243, 243, 244);
            this.btnDeleteRow.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(243, 243, 244);
            this.btnDeleteRow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeleteRow.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeleteRow.ForeColor = System.Drawing.Color.FromArgb(27, 33, 41);
            this.btnDeleteRow.IconChar = FontAwesome.Sharp.IconChar.TrashCan;
            this.btnDeleteRow.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDeleteRow.IconSize = 16;
            this.btnDeleteRow.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnDeleteRow.Location = new System.Drawing.Point(717, 13);
            this.btnDeleteRow.Name = "btnDeleteRow";
            this.btnDeleteRow.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnDeleteRow.Size = new System.Drawing.Size(118, 34);
            this.btnDeleteRow.TabIndex = 2;
            this.btnDeleteRow.Text = "Xóa dòng";
            this.btnDeleteRow.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDeleteRow.UseVisualStyleBackColor = false;
            this.btnDeleteRow.Variant = FontAwesome.Sharp.ButtonVariant.Tertiary;
            this.btnDeleteRow.Click += new System.EventHandler(this.btnDeleteRow_Click);
            // 
            // btnXoaTatCa
            // 
            this.btnXoaTatCa.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnXoaTatCa.BackColor = System.Drawing.Color.White;
            this.btnXoaTatCa.BorderColor = System.Drawing.Color.FromArgb(213, 219, 225);
            this.btnXoaTatCa.BorderRadius = 6;
            this.btnXoaTatCa.BorderSize = 1;
            this.btnXoaTatCa.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(213, 219, 225);
            this.btnXoaTatCa.FlatAppearance.BorderSize = 0;
            this.btnXoaTatCa.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(253, 240, 240);
            this.btnXoaTatCa.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(253, 240, 240);
            this.btnXoaTatCa.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnXoaTatCa.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnXoaTatCa.ForeColor = System.Drawing.Color.FromArgb(161, 43, 43);
            this.btnXoaTatCa.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnXoaTatCa.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnXoaTatCa.IconSize = 16;
            this.btnXoaTatCa.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnXoaTatCa.Location = new System.Drawing.Point(843, 13);
            this.btnXoaTatCa.Name = "btnXoaTatCa";
            this.btnXoaTatCa.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnXoaTatCa.Size = new System.Drawing.Size(106, 34);
            this.btnXoaTatCa.TabIndex = 3;
            this.btnXoaTatCa.Text = "Xóa tất cả";
            this.btnXoaTatCa.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnXoaTatCa.UseVisualStyleBackColor = false;
            this.btnXoaTatCa.Variant = FontAwesome.Sharp.ButtonVariant.Secondary;
            this.btnXoaTatCa.Click += new System.EventHandler(this.btnXoaTatCa_Click);
            // 
            // lblBienTheGhiChu
            // 
            this.lblBienTheGhiChu.AutoSize = true;
            this.lblBienTheGhiChu.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblBienTheGhiChu.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblBienTheGhiChu.Location = new System.Drawing.Point(19, 32);
            this.lblBienTheGhiChu.Name = "lblBienTheGhiChu";
            this.lblBienTheGhiChu.Size = new System.Drawing.Size(193, 15);
            this.lblBienTheGhiChu.TabIndex = 1;
            this.lblBienTheGhiChu.Text = "Mã biến thể = Mã hàng | Màu | Size";
            // 
            // lblBienThe
            // 
            this.lblBienThe.AutoSize = true;
            this.lblBienThe.Font = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblBienThe.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.lblBienThe.Location = new System.Drawing.Point(18, 10);
            this.lblBienThe.Name = "lblBienThe";
            this.lblBienThe.Size = new System.Drawing.Size(129, 19);
            this.lblBienThe.TabIndex = 0;
            this.lblBienThe.Text = "Danh sách biến thể";
            // 
            // spcMauSize
            // 
            this.spcMauSize.Dock = System.Windows.Forms.DockStyle.Left;
            this.spcMauSize.Location = new System.Drawing.Point(400, 20);
            this.spcMauSize.Name = "spcMauSize";
            this.spcMauSize.Size = new System.Drawing.Size(20, 726);
            this.spcMauSize.TabIndex = 1;
            // 
            // layMauSizeTrai
            // 
            this.layMauSizeTrai.AutoScroll = true;
            this.layMauSizeTrai.Controls.Add(this.fgrToHop);
            this.layMauSizeTrai.Dock = System.Windows.Forms.DockStyle.Left;
            this.layMauSizeTrai.Location = new System.Drawing.Point(20, 20);
            this.layMauSizeTrai.Name = "layMauSizeTrai";
            this.layMauSizeTrai.Size = new System.Drawing.Size(380, 726);
            this.layMauSizeTrai.TabIndex = 0;
            // 
            // fgrToHop
            // 
            this.fgrToHop.BackColor = System.Drawing.Color.Transparent;
            this.fgrToHop.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrToHop.CardColor = System.Drawing.Color.White;
            this.fgrToHop.Columns = 1;
            this.fgrToHop.Controls.Add(this.lblToHopMoTa);
            this.fgrToHop.Controls.Add(this.pnlMauTieuDe);
            this.fgrToHop.Controls.Add(this.flpMau);
            this.fgrToHop.Controls.Add(this.pnlSizeTieuDe);
            this.fgrToHop.Controls.Add(this.flpSize);
            this.fgrToHop.Controls.Add(this.lblToHop);
            this.fgrToHop.Controls.Add(this.btnMauSize);
            this.fgrToHop.Controls.Add(this.lblToHopGhiChu);
            this.fgrToHop.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrToHop.Dock = System.Windows.Forms.DockStyle.Top;
            this.fgrToHop.Location = new System.Drawing.Point(0, 0);
            this.fgrToHop.Name = "fgrToHop";
            this.fgrToHop.Padding = new System.Windows.Forms.Padding(20, 16, 20, 16);
            this.fgrToHop.RowGap = 8;
            this.fgrToHop.Size = new System.Drawing.Size(380, 398);
            this.fgrToHop.TabIndex = 0;
            this.fgrToHop.Title = "Tạo tổ hợp màu × size";
            this.fgrToHop.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrToHop.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            // 
            // lblToHopMoTa
            // 
            this.lblToHopMoTa.BackColor = System.Drawing.Color.White;
            this.lblToHopMoTa.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblToHopMoTa.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblToHopMoTa.Location = new System.Drawing.Point(20, 43);
            this.lblToHopMoTa.Name = "lblToHopMoTa";
            this.lblToHopMoTa.Size = new System.Drawing.Size(340, 20);
            this.lblToHopMoTa.TabIndex = 0;
            this.lblToHopMoTa.Text = "Chọn nhiều màu và size rồi bấm Tạo tổ hợp.";
            // 
            // pnlMauTieuDe
            // 
            this.pnlMauTieuDe.BackColor = System.Drawing.Color.White;
            this.fgrToHop.SetBreakBefore(this.pnlMauTieuDe, true);
            this.pnlMauTieuDe.Controls.Add(this.lblMauDem);
            this.pnlMauTieuDe.Controls.Add(this.lblMauTieuDe);
            this.pnlMauTieuDe.Location = new System.Drawing.Point(20, 88);
            this.pnlMauTieuDe.Name = "pnlMauTieuDe";
            this.pnlMauTieuDe.Size = new System.Drawing.Size(340, 24);
            this.pnlMauTieuDe.TabIndex = 1;
            // 
            // lblMauDem
            // 
            this.lblMauDem.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblMauDem.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblMauDem.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblMauDem.Location = new System.Drawing.Point(220, 3);
            this.lblMauDem.Name = "lblMauDem";
            this.lblMauDem.Size = new System.Drawing.Size(120, 18);
            this.lblMauDem.TabIndex = 1;
            this.lblMauDem.Text = "0 đã chọn";
            this.lblMauDem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMauTieuDe
            // 
            this.lblMauTieuDe.AutoSize = true;
            this.lblMauTieuDe.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblMauTieuDe.ForeColor = System.Drawing.Color.FromArgb(44, 53, 65);
            this.lblMauTieuDe.Location = new System.Drawing.Point(0, 3);
            this.lblMauTieuDe.Name = "lblMauTieuDe";
            this.lblMauTieuDe.Size = new System.Drawing.Size(70, 17);
            this.lblMauTieuDe.TabIndex = 0;
            this.lblMauTieuDe.Text = "1. Màu sắc";
            // 
            // flpMau
            // 
            this.flpMau.BackColor = System.Drawing.Color.White;
            this.flpMau.Location = new System.Drawing.Point(20, 120);
            this.flpMau.Name = "flpMau";
            this.flpMau.Size = new System.Drawing.Size(340, 40);
            this.flpMau.TabIndex = 2;
            this.flpMau.Resize += new System.EventHandler(this.flpChip_Resize);
            // 
            // pnlSizeTieuDe
            // 
            this.pnlSizeTieuDe.BackColor = System.Drawing.Color.White;
            this.fgrToHop.SetBreakBefore(this.pnlSizeTieuDe, true);
            this.pnlSizeTieuDe.Controls.Add(this.lblSizeDem);
            this.pnlSizeTieuDe.Controls.Add(this.lblSizeTieuDe);
            this.pnlSizeTieuDe.Location = new System.Drawing.Point(20, 185);
            this.pnlSizeTieuDe.Name = "pnlSizeTieuDe";
            this.pnlSizeTieuDe.Size = new System.Drawing.Size(340, 24);
            this.pnlSizeTieuDe.TabIndex = 3;
            // 
            // lblSizeDem
            // 
            this.lblSizeDem.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblSizeDem.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblSizeDem.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblSizeDem.Location = new System.Drawing.Point(220, 3);
            this.lblSizeDem.Name = "lblSizeDem";
            this.lblSizeDem.Size = new System.Drawing.Size(120, 18);
            this.lblSizeDem.TabIndex = 1;
            this.lblSizeDem.Text = "0 đã chọn";
            this.lblSizeDem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSizeTieuDe
            // 
            this.lblSizeTieuDe.AutoSize = true;
            this.lblSizeTieuDe.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblSizeTieuDe.ForeColor = System.Drawing.Color.FromArgb(44, 53, 65);
            this.lblSizeTieuDe.Location = new System.Drawing.Point(0, 3);
            this.lblSizeTieuDe.Name = "lblSizeTieuDe";
            this.lblSizeTieuDe.Size = new System.Drawing.Size(45, 17);
            this.lblSizeTieuDe.TabIndex = 0;
            this.lblSizeTieuDe.Text = "2. Size";
            // 
            // flpSize
            // 
            this.flpSize.BackColor = System.Drawing.Color.White;
            this.flpSize.Location = new System.Drawing.Point(20, 217);
            this.flpSize.Name = "flpSize";
            this.flpSize.Size = new System.Drawing.Size(340, 40);
            this.flpSize.TabIndex = 4;
            this.flpSize.Resize += new System.EventHandler(this.flpChip_Resize);
            // 
            // lblToHop
            // 
            this.lblToHop.BackColor = System.Drawing.Color.White;
            this.fgrToHop.SetBreakBefore(this.lblToHop, true);
            this.lblToHop.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.lblToHop.ForeColor = System.Drawing.Color.FromArgb(74, 84, 98);
            this.lblToHop.Location = new System.Drawing.Point(20, 282);
            this.lblToHop.Name = "lblToHop";
            this.lblToHop.Size = new System.Drawing.Size(340, 24);
            this.lblToHop.TabIndex = 5;
            this.lblToHop.Text = "0 màu × 0 size = 0 tổ hợp · 0 mã mới";
            this.lblToHop.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnMauSize
            // 
            this.btnMauSize.BackColor = System.Drawing.Color.White;
            this.btnMauSize.BorderColor = System.Drawing.Color.FromArgb(10, 126, 180);
            this.btnMauSize.BorderRadius = 6;
            this.btnMauSize.BorderSize = 1;
            this.btnMauSize.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(10, 126, 180);
            this.btnMauSize.FlatAppearance.BorderSize = 0;
            this.btnMauSize.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(235, 244, 249);
            this.btnMauSize.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(235, 244, 249);
            this.btnMauSize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMauSize.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMauSize.ForeColor = System.Drawing.Color.FromArgb(10, 126, 180);
            this.btnMauSize.IconChar = FontAwesome.Sharp.IconChar.LayerGroup;
            this.btnMauSize.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnMauSize.IconSize = 16;
            this.btnMauSize.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnMauSize.Location = new System.Drawing.Point(20, 314);
            this.btnMauSize.Name = "btnMauSize";
            this.btnMauSize.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnMauSize.Size = new System.Drawing.Size(340, 40);
            this.btnMauSize.TabIndex = 6;
            this.btnMauSize.Text = "Tạo tổ hợp";
            this.btnMauSize.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnMauSize.UseVisualStyleBackColor = false;
            this.btnMauSize.Variant = FontAwesome.Sharp.ButtonVariant.Primary;
            this.btnMauSize.Click += new System.EventHandler(this.btnMauSize_Click);
            // 
            // lblToHopGhiChu
            // 
            this.lblToHopGhiChu.BackColor = System.Drawing.Color.White;
            this.lblToHopGhiChu.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblToHopGhiChu.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblToHopGhiChu.Location = new System.Drawing.Point(20, 362);
            this.lblToHopGhiChu.Name = "lblToHopGhiChu";
            this.lblToHopGhiChu.Size = new System.Drawing.Size(340, 20);
            this.lblToHopGhiChu.TabIndex = 7;
            this.lblToHopGhiChu.Text = "Tổ hợp đã có sẽ được bỏ qua, không tạo trùng.";
            // 
            // pageMaBo
            // 
            this.pageMaBo.BackColor = System.Drawing.Color.FromArgb(244, 246, 249);
            this.pageMaBo.Controls.Add(this.layMaBo);
            this.pageMaBo.Location = new System.Drawing.Point(4, 40);
            this.pageMaBo.Name = "pageMaBo";
            this.pageMaBo.Size = new System.Drawing.Size(1407, 766);
            this.pageMaBo.TabIndex = 3;
            this.pageMaBo.Text = "Ds mã con";
            // 
            // layMaBo
            // 
            this.layMaBo.BackColor = System.Drawing.Color.FromArgb(244, 246, 249);
            this.layMaBo.Controls.Add(this.pnlMaBoPhai);
            this.layMaBo.Controls.Add(this.spcMaBo);
            this.layMaBo.Controls.Add(this.pnlMaBoTrai);
            this.layMaBo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layMaBo.Location = new System.Drawing.Point(0, 0);
            this.layMaBo.Name = "layMaBo";
            this.layMaBo.Padding = new System.Windows.Forms.Padding(20);
            this.layMaBo.Size = new System.Drawing.Size(1407, 766);
            this.layMaBo.TabIndex = 0;
            // 
            // pnlMaBoPhai
            // 
            this.pnlMaBoPhai.BackColor = System.Drawing.Color.White;
            this.pnlMaBoPhai.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlMaBoPhai.Controls.Add(this.flpMaCon);
            this.pnlMaBoPhai.Controls.Add(this.pnlMaBoCuoi);
            this.pnlMaBoPhai.Controls.Add(this.pnlMaConCot);
            this.pnlMaBoPhai.Controls.Add(this.pnlMaBoTieuDe);
            this.pnlMaBoPhai.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMaBoPhai.Location = new System.Drawing.Point(600, 20);
            this.pnlMaBoPhai.Name = "pnlMaBoPhai";
            this.pnlMaBoPhai.Size = new System.Drawing.Size(787, 726);
            this.pnlMaBoPhai.TabIndex = 2;
            // 
            // flpMaCon
            // 
            this.flpMaCon.AutoScroll = true;
            this.flpMaCon.BackColor = System.Drawing.Color.White;
            this.flpMaCon.Controls.Add(this.lblMaConTrong);
            this.flpMaCon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpMaCon.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpMaCon.Location = new System.Drawing.Point(0, 94);
            this.flpMaCon.Name = "flpMaCon";
            this.flpMaCon.Size = new System.Drawing.Size(785, 586);
            this.flpMaCon.TabIndex = 0;
            this.flpMaCon.WrapContents = false;
            this.flpMaCon.Resize += new System.EventHandler(this.flpMaCon_Resize);
            // 
            // lblMaConTrong
            // 
            this.lblMaConTrong.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.lblMaConTrong.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblMaConTrong.Location = new System.Drawing.Point(0, 0);
            this.lblMaConTrong.Margin = new System.Windows.Forms.Padding(0);
            this.lblMaConTrong.Name = "lblMaConTrong";
            this.lblMaConTrong.Size = new System.Drawing.Size(785, 96);
            this.lblMaConTrong.TabIndex = 0;
            this.lblMaConTrong.Text = "Chưa có mã con. Tích chọn mã hàng ở danh sách bên trái.";
            this.lblMaConTrong.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlMaBoCuoi
            // 
            this.pnlMaBoCuoi.BackColor = System.Drawing.Color.FromArgb(247, 249, 251);
            this.pnlMaBoCuoi.Controls.Add(this.lblTongMaCon);
            this.pnlMaBoCuoi.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlMaBoCuoi.Location = new System.Drawing.Point(0, 680);
            this.pnlMaBoCuoi.Name = "pnlMaBoCuoi";
            this.pnlMaBoCuoi.Size = new System.Drawing.Size(785, 44);
            this.pnlMaBoCuoi.TabIndex = 1;
            // 
            // lblTongMaCon
            // 
            this.lblTongMaCon.AutoSize = true;
            this.lblTongMaCon.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblTongMaCon.ForeColor = System.Drawing.Color.FromArgb(74, 84, 98);
            this.lblTongMaCon.Location = new System.Drawing.Point(18, 13);
            this.lblTongMaCon.Name = "lblTongMaCon";
            this.lblTongMaCon.Size = new System.Drawing.Size(204, 17);
            this.lblTongMaCon.TabIndex = 0;
            this.lblTongMaCon.Text = "0 mã con · Tổng 0 sản phẩm / bộ";
            // 
            // pnlMaConCot
            // 
            this.pnlMaConCot.BackColor = System.Drawing.Color.FromArgb(247, 249, 251);
            this.pnlMaConCot.Controls.Add(this.lblCotMaCon);
            this.pnlMaConCot.Controls.Add(this.lblCotTenCon);
            this.pnlMaConCot.Controls.Add(this.lblCotDvtCon);
            this.pnlMaConCot.Controls.Add(this.lblCotSlCon);
            this.pnlMaConCot.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlMaConCot.Location = new System.Drawing.Point(0, 60);
            this.pnlMaConCot.Name = "pnlMaConCot";
            this.pnlMaConCot.Size = new System.Drawing.Size(785, 34);
            this.pnlMaConCot.TabIndex = 2;
            // 
            // lblCotMaCon
            // 
            this.lblCotMaCon.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblCotMaCon.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblCotMaCon.Location = new System.Drawing.Point(12, 6);
            this.lblCotMaCon.Name = "lblCotMaCon";
            this.lblCotMaCon.Size = new System.Drawing.Size(130, 22);
            this.lblCotMaCon.TabIndex = 0;
            this.lblCotMaCon.Text = "Mã hàng";
            this.lblCotMaCon.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCotTenCon
            // 
            this.lblCotTenCon.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblCotTenCon.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblCotTenCon.Location = new System.Drawing.Point(150, 6);
            this.lblCotTenCon.Name = "lblCotTenCon";
            this.lblCotTenCon.Size = new System.Drawing.Size(200, 22);
            this.lblCotTenCon.TabIndex = 1;
            this.lblCotTenCon.Text = "Tên hàng";
            this.lblCotTenCon.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCotDvtCon
            // 
            this.lblCotDvtCon.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblCotDvtCon.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblCotDvtCon.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblCotDvtCon.Location = new System.Drawing.Point(511, 6);
            this.lblCotDvtCon.Name = "lblCotDvtCon";
            this.lblCotDvtCon.Size = new System.Drawing.Size(70, 22);
            this.lblCotDvtCon.TabIndex = 2;
            this.lblCotDvtCon.Text = "ĐVT";
            this.lblCotDvtCon.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCotSlCon
            // 
            this.lblCotSlCon.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblCotSlCon.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblCotSlCon.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblCotSlCon.Location = new System.Drawing.Point(593, 6);
            this.lblCotSlCon.Name = "lblCotSlCon";
            this.lblCotSlCon.Size = new System.Drawing.Size(132, 22);
            this.lblCotSlCon.TabIndex = 3;
            this.lblCotSlCon.Text = "Số lượng / bộ";
            this.lblCotSlCon.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlMaBoTieuDe
            // 
            this.pnlMaBoTieuDe.BackColor = System.Drawing.Color.White;
            this.pnlMaBoTieuDe.Controls.Add(this.tglMaBoTab);
            this.pnlMaBoTieuDe.Controls.Add(this.lblHelpMaBo);
            this.pnlMaBoTieuDe.Controls.Add(this.lblMaBoTieuDe);
            this.pnlMaBoTieuDe.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlMaBoTieuDe.Location = new System.Drawing.Point(0, 0);
            this.pnlMaBoTieuDe.Name = "pnlMaBoTieuDe";
            this.pnlMaBoTieuDe.Size = new System.Drawing.Size(785, 60);
            this.pnlMaBoTieuDe.TabIndex = 3;
            // 
            // tglMaBoTab
            // 
            this.tglMaBoTab.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.tglMaBoTab.BackColor = System.Drawing.Color.White;
            this.tglMaBoTab.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tglMaBoTab.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.tglMaBoTab.Location = new System.Drawing.Point(645, 18);
            this.tglMaBoTab.Name = "tglMaBoTab";
            this.tglMaBoTab.OffBackColor = System.Drawing.Color.Gray;
            this.tglMaBoTab.OffToggleColor = System.Drawing.Color.Gainsboro;
            this.tglMaBoTab.OnBackColor = System.Drawing.Color.MediumSeaGreen;
            this.tglMaBoTab.OnToggleColor = System.Drawing.Color.WhiteSmoke;
            this.tglMaBoTab.Size = new System.Drawing.Size(126, 24);
            this.tglMaBoTab.TabIndex = 3;
            this.tglMaBoTab.Text = "Là mã bộ";
            this.tglMaBoTab.UseVisualStyleBackColor = false;
            this.tglMaBoTab.CheckedChanged += new System.EventHandler(this.tglMaBoTab_CheckedChanged);
            // 
            // lblHelpMaBo
            // 
            this.lblHelpMaBo.AutoSize = true;
            this.lblHelpMaBo.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblHelpMaBo.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblHelpMaBo.Location = new System.Drawing.Point(19, 32);
            this.lblHelpMaBo.Name = "lblHelpMaBo";
            this.lblHelpMaBo.Size = new System.Drawing.Size(183, 15);
            this.lblHelpMaBo.TabIndex = 1;
            this.lblHelpMaBo.Text = "Số lượng tính trên 1 bộ sản phẩm";
            // 
            // lblMaBoTieuDe
            // 
            this.lblMaBoTieuDe.AutoSize = true;
            this.lblMaBoTieuDe.Font = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblMaBoTieuDe.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.lblMaBoTieuDe.Location = new System.Drawing.Point(18, 10);
            this.lblMaBoTieuDe.Name = "lblMaBoTieuDe";
            this.lblMaBoTieuDe.Size = new System.Drawing.Size(139, 19);
            this.lblMaBoTieuDe.TabIndex = 0;
            this.lblMaBoTieuDe.Text = "Thành phần của 1 bộ";
            // 
            // spcMaBo
            // 
            this.spcMaBo.Dock = System.Windows.Forms.DockStyle.Left;
            this.spcMaBo.Location = new System.Drawing.Point(580, 20);
            this.spcMaBo.Name = "spcMaBo";
            this.spcMaBo.Size = new System.Drawing.Size(20, 726);
            this.spcMaBo.TabIndex = 1;
            // 
            // pnlMaBoTrai
            // 
            this.pnlMaBoTrai.BackColor = System.Drawing.Color.White;
            this.pnlMaBoTrai.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlMaBoTrai.Controls.Add(this.gTimMaCon);
            this.pnlMaBoTrai.Controls.Add(this.pnlMaBoThem);
            this.pnlMaBoTrai.Controls.Add(this.pnlTimMaCon);
            this.pnlMaBoTrai.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlMaBoTrai.Location = new System.Drawing.Point(20, 20);
            this.pnlMaBoTrai.Name = "pnlMaBoTrai";
            this.pnlMaBoTrai.Size = new System.Drawing.Size(560, 726);
            this.pnlMaBoTrai.TabIndex = 0;
            // 
            // gTimMaCon
            // 
            this.gTimMaCon.aaColNotNull = null;
            this.gTimMaCon.AllowMerging = PrineVo.FlatMergeMode.None;
            this.gTimMaCon.AllowUserToOrderColumns = true;
            this.gTimMaCon.AllowUserToResizeRows = false;
            this.gTimMaCon.AlternateRowBackColor = System.Drawing.Color.White;
            p2a.BackColor = System.Drawing.Color.White;
            p2a.Font = new System.Drawing.Font("Segoe UI", 11F);
            p2a.ForeColor = System.Drawing.Color.Black;
            p2a.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(231)))), ((int)(((byte)(163)))));
            p2a.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            this.gTimMaCon.AlternatingRowsDefaultCellStyle = p2a;
            this.gTimMaCon.AutoGenerateColumns = false;
            this.gTimMaCon.BackgroundColor = System.Drawing.Color.White;
            this.gTimMaCon.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gTimMaCon.Col = -1;
            this.gTimMaCon.ColColor = null;
            this.gTimMaCon.ColID = "ID1";
            this.gTimMaCon.ColID2 = "ID2";
            this.gTimMaCon.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            p2b.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            p2b.BackColor = System.Drawing.Color.FromArgb(240, 247, 255);
            p2b.Font = new System.Drawing.Font("Arial", 10F);
            p2b.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            p2b.SelectionBackColor = System.Drawing.Color.FromArgb(220, 234, 250);
            p2b.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            p2b.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gTimMaCon.ColumnHeadersDefaultCellStyle = p2b;
            this.gTimMaCon.ColumnHeadersHeight = 32;
            this.gTimMaCon.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.gTimMaCon.CustomBadgeEvaluator = null;
            p2c.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            p2c.BackColor = System.Drawing.SystemColors.Window;
            p2c.Font = new System.Drawing.Font("Arial", 10F);
            p2c.ForeColor = System.Drawing.SystemColors.ControlText;
            p2c.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(231)))), ((int)(((byte)(163)))));
            p2c.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            p2c.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gTimMaCon.DefaultCellStyle = p2c;
            this.gTimMaCon.DeleteRowAction = null;
            this.gTimMaCon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gTimMaCon.EditorText = null;
            this.gTimMaCon.EnableHeadersVisualStyles = false;
            this.gTimMaCon.Font = new System.Drawing.Font("Arial", 10F);
            this.gTimMaCon.Footer = null;
            this.gTimMaCon.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(216)))), ((int)(((byte)(230)))));
            this.gTimMaCon.GridViewName = null;
            this.gTimMaCon.HideGroupedColumns = true;
            this.gTimMaCon.Location = new System.Drawing.Point(0, 96);
            this.gTimMaCon.Name = "gTimMaCon";
            this.gTimMaCon.QuickFilterRowVisible = false;
            this.gTimMaCon.Row = -1;
            this.gTimMaCon.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            p2d.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            p2d.BackColor = System.Drawing.Color.FromArgb(240, 247, 255);
            p2d.Font = new System.Drawing.Font("Arial", 10F);
            p2d.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.gTimMaCon.RowHeadersDefaultCellStyle = p2d;
            this.gTimMaCon.RowHeadersWidth = 36;
            this.gTimMaCon.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gTimMaCon.RowNumberOffset = 0;
            p2e.BackColor = System.Drawing.Color.FromArgb(248, 251, 255);
            p2e.Font = new System.Drawing.Font("Segoe UI", 11F);
            p2e.ForeColor = System.Drawing.Color.Black;
            p2e.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(231)))), ((int)(((byte)(163)))));
            p2e.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            this.gTimMaCon.RowsDefaultCellStyle = p2e;
            this.gTimMaCon.ShowCellErrors = false;
            this.gTimMaCon.ShowGroupSubtotalRow = false;
            this.gTimMaCon.ShowTreeLines = false;
            this.gTimMaCon.Size = new System.Drawing.Size(558, 584);
            this.gTimMaCon.SubtotalPosition = PrineVo.FlatSubtotalPosition.Above;
            this.gTimMaCon.TabIndex = 2;
            this.gTimMaCon.ThemeColor = System.Drawing.Color.FromArgb(((int)(((byte)(14)))), ((int)(((byte)(165)))), ((int)(((byte)(233)))));
            this.gTimMaCon.TreeColumn = null;
            this.gTimMaCon.TreeIndent = 20;
            this.gTimMaCon.TreeLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(213)))), ((int)(((byte)(225)))));
            this.gTimMaCon.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gTimMaCon_CellClick);
            this.gTimMaCon.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gTimMaCon_CellDoubleClick);
            this.gTimMaCon.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gTimMaCon_CellFormatting);
            // 
            // pnlMaBoThem
            // 
            this.pnlMaBoThem.BackColor = System.Drawing.Color.FromArgb(247, 249, 251);
            this.pnlMaBoThem.Controls.Add(this.lblTimGhiChu);
            this.pnlMaBoThem.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlMaBoThem.Location = new System.Drawing.Point(0, 680);
            this.pnlMaBoThem.Name = "pnlMaBoThem";
            this.pnlMaBoThem.Size = new System.Drawing.Size(558, 44);
            this.pnlMaBoThem.TabIndex = 1;
            // 
            // lblTimGhiChu
            // 
            this.lblTimGhiChu.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblTimGhiChu.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblTimGhiChu.Location = new System.Drawing.Point(14, 0);
            this.lblTimGhiChu.Name = "lblTimGhiChu";
            this.lblTimGhiChu.Size = new System.Drawing.Size(530, 44);
            this.lblTimGhiChu.TabIndex = 0;
            this.lblTimGhiChu.Text = "Tích ô đầu dòng (hoặc nhấp đúp) để thêm / bỏ khỏi bộ. Không hiển thị các mã bộ khác." +
    "";
            this.lblTimGhiChu.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlTimMaCon
            // 
            this.pnlTimMaCon.BackColor = System.Drawing.Color.White;
            this.pnlTimMaCon.Controls.Add(this.cboLocNhom);
            this.pnlTimMaCon.Controls.Add(this.txtTimMaCon);
            this.pnlTimMaCon.Controls.Add(this.lblTimTieuDe);
            this.pnlTimMaCon.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTimMaCon.Location = new System.Drawing.Point(0, 0);
            this.pnlTimMaCon.Name = "pnlTimMaCon";
            this.pnlTimMaCon.Size = new System.Drawing.Size(558, 96);
            this.pnlTimMaCon.TabIndex = 0;
            // 
            // cboLocNhom
            // 
            this.cboLocNhom.aaCodeWidth = 80;
            this.cboLocNhom.aaLabel = "";
            this.cboLocNhom.aaLabelWidth = 0;
            this.cboLocNhom.aaParaNameFilter = null;
            this.cboLocNhom.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cboLocNhom.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboLocNhom.BackColor = System.Drawing.Color.White;
            this.cboLocNhom.FetchOnCascade = true;
            this.cboLocNhom.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboLocNhom.HideLabel = true;
            this.cboLocNhom.Label = "";
            this.cboLocNhom.Location = new System.Drawing.Point(362, 48);
            this.cboLocNhom.Name = "cboLocNhom";
            this.cboLocNhom.Size = new System.Drawing.Size(182, 30);
            this.cboLocNhom.TabIndex = 2;
            this.cboLocNhom.aaItemChanged += new System.EventHandler(this.cboLocNhom_aaItemChanged);
            // 
            // txtTimMaCon
            // 
            this.txtTimMaCon.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtTimMaCon.BackColor = System.Drawing.Color.White;
            this.txtTimMaCon.BorderColor = System.Drawing.Color.FromArgb(195, 202, 212);
            this.txtTimMaCon.BorderRadius = 7;
            this.txtTimMaCon.BorderThickness = 1F;
            this.txtTimMaCon.FocusBorderColor = System.Drawing.Color.Empty;
            this.txtTimMaCon.Location = new System.Drawing.Point(14, 44);
            this.txtTimMaCon.Name = "txtTimMaCon";
            this.txtTimMaCon.Padding = new System.Windows.Forms.Padding(12, 8, 30, 8);
            this.txtTimMaCon.PlaceholderText = "Tìm mã, tên hàng, mã vạch…";
            this.txtTimMaCon.Size = new System.Drawing.Size(340, 38);
            this.txtTimMaCon.TabIndex = 1;
            this.txtTimMaCon.TextChangedEvent += new System.EventHandler(this.txtTimMaCon_TextChangedEvent);
            // 
            // lblTimTieuDe
            // 
            this.lblTimTieuDe.AutoSize = true;
            this.lblTimTieuDe.Font = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblTimTieuDe.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.lblTimTieuDe.Location = new System.Drawing.Point(14, 10);
            this.lblTimTieuDe.Name = "lblTimTieuDe";
            this.lblTimTieuDe.Size = new System.Drawing.Size(100, 19);
            this.lblTimTieuDe.TabIndex = 0;
            this.lblTimTieuDe.Text = "Chọn mã hàng";
            // 
            // S00F_HangHoa
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1415, 860);
            this.Controls.Add(this.lblMaTen);
            this.Controls.Add(this.lblTrangThai);
            this.Controls.Add(this.tabMain);
            this.Name = "S00F_HangHoaV2";
            this.Text = "Hàng Hóa";
            this.Load += new System.EventHandler(this.S00F_HangHoaV2_Load);
            this.Controls.SetChildIndex(this.flpTLeft, 0);
            this.Controls.SetChildIndex(this.flpTRight, 0);
            this.Controls.SetChildIndex(this.tabMain, 0);
            this.Controls.SetChildIndex(this.lblTrangThai, 0);
            this.Controls.SetChildIndex(this.lblMaTen, 0);
            this.Controls.SetChildIndex(this.btnF4, 0);
            this.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.btnF2, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.tabMain.ResumeLayout(false);
            this.pageInfo.ResumeLayout(false);
            this.layNoiDung.ResumeLayout(false);
            this.stkTrang.ResumeLayout(false);
            this.stkCot1.ResumeLayout(false);
            this.fgrChung.ResumeLayout(false);
            this.fgrGia.ResumeLayout(false);
            this.fgrMacDinh.ResumeLayout(false);
            this.stkCot2.ResumeLayout(false);
            this.fgrBoSung.ResumeLayout(false);
            this.fgrTonKho.ResumeLayout(false);
            this.layBen.ResumeLayout(false);
            this.stkBen.ResumeLayout(false);
            this.fgrAnh.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picItemImage)).EndInit();
            this.fgrThietLap.ResumeLayout(false);
            this.fgrSanXuat.ResumeLayout(false);
            this.fgrTaoBoi.ResumeLayout(false);
            this.pageDVT.ResumeLayout(false);
            this.layDvt.ResumeLayout(false);
            this.pnlDvtKhung.ResumeLayout(false);
            this.pnlDvtDanhSach.ResumeLayout(false);
            this.flpDvt.ResumeLayout(false);
            this.pnlDvtThem.ResumeLayout(false);
            this.pnlDvtCot.ResumeLayout(false);
            this.pnlDvtLuuY.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.icoDvtLuuY)).EndInit();
            this.fgrDvtCoBan.ResumeLayout(false);
            this.pnlDvtCoBan.ResumeLayout(false);
            this.pnlDvtCoBan.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.icoDvtCoBan)).EndInit();
            this.pageMauSize.ResumeLayout(false);
            this.layMauSize.ResumeLayout(false);
            this.pnlBienThe.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnMore.ResumeLayout(false);
            this.pnMore.PerformLayout();
            this.layMauSizeTrai.ResumeLayout(false);
            this.fgrToHop.ResumeLayout(false);
            this.pnlMauTieuDe.ResumeLayout(false);
            this.pnlMauTieuDe.PerformLayout();
            this.pnlSizeTieuDe.ResumeLayout(false);
            this.pnlSizeTieuDe.PerformLayout();
            this.pageMaBo.ResumeLayout(false);
            this.layMaBo.ResumeLayout(false);
            this.pnlMaBoPhai.ResumeLayout(false);
            this.flpMaCon.ResumeLayout(false);
            this.pnlMaBoCuoi.ResumeLayout(false);
            this.pnlMaBoCuoi.PerformLayout();
            this.pnlMaConCot.ResumeLayout(false);
            this.pnlMaBoTieuDe.ResumeLayout(false);
            this.pnlMaBoTieuDe.PerformLayout();
            this.pnlMaBoTrai.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gTimMaCon)).EndInit();
            this.pnlMaBoThem.ResumeLayout(false);
            this.pnlTimMaCon.ResumeLayout(false);
            this.pnlTimMaCon.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
