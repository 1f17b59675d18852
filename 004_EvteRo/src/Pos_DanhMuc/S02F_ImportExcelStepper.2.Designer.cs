using System.Drawing;
using System.Windows.Forms;
using PrineVo;

namespace EvteRo.Pos_DanhMuc
{
    partial class S02F_ImportExcelStepper
    {
        private System.ComponentModel.IContainer components = null;

        // Stepper Header
        private Panel pnlTopHeader;
        private Label lblStep1;
        private Label lblStep2;
        private Label lblStep3;
        private Label lblStep4;

        // Bottom Buttons
        private Panel pnlBottomBar;
        private FontAwesome.Sharp.SecondaryButton btnBack;
        private FontAwesome.Sharp.NormalButton btnNext;
        private FontAwesome.Sharp.NormalButton btnImport;
        private FontAwesome.Sharp.SecondaryButton btnCancel;

        // Main Containers
        private Panel pnlMainContainer;

        // ====================================================================
        // STEP 1 CONTROLS
        // ====================================================================
        private Panel pnlStep1;
        private GroupBox grpSelectType;
        private RadioButton radHangHoa;
        private RadioButton radKhachHang;
        private RadioButton radNhaCungCap;
        private RadioButton radNhanVien;
        private RadioButton radBangGia;

        private GroupBox grpFileSelect;
        private SydaraFileUpload fileUpload;
        private SydaraComboBox cboSheet;
        private CheckBox chkHeader;
        private SydaraTextBox txtDocTuViTri;
        private SydaraComboBox cboBangGiaTarget;
        private Label lblFileInfo;
        private Label lblDetectedRows;
        private Label lblDetectedCols;
        private LinkLabel lnkDownloadTemplate;

        // ====================================================================
        // STEP 2 CONTROLS
        // ====================================================================
        private Panel pnlStep2;
        private Panel pnlMappingSummary;
        private Label lblHeaderRowTitle;
        private Label lblTotalRowsStat;
        private Label lblMappedColsStat;
        private Label lblUnmappedColsStat;
        private Label lblRequiredStat;
        private Label lblAutoMappedStat;
        private FontAwesome.Sharp.NormalButton btnAutoMap;
        private FontAwesome.Sharp.SecondaryButton btnResetMap;
        private AdaGrid gColumns;
        private GroupBox pnlPriceListMapping;
        private SydaraComboBox cboBGSi;
        private SydaraComboBox cboBGLe;
        private SydaraComboBox cboBGMua;
        private Label lblMappingAlert;

        // ====================================================================
        // STEP 3 CONTROLS
        // ====================================================================
        private Panel pnlStep3;
        private Panel pnlPreviewFilter;
        private RadioButton radFilterAll;
        private RadioButton radFilterValid;
        private RadioButton radFilterInvalid;
        private Label lblPreviewSummary;
        private AdaGrid gPreview;

        // ====================================================================
        // STEP 4 CONTROLS
        // ====================================================================
        private Panel pnlStep4;
        private Label lblProgressStatus;
        private PrineVo.RJControls.FlatProgressBar pgrImport;
        private Label lblProgressCount;
        private Label lblResultSummary;
        private AdaGrid gLog;
        private FontAwesome.Sharp.SecondaryButton btnExportLog;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S02F_ImportExcelStepper));

            this.pnlTopHeader = new Panel();
            this.lblStep1 = new Label();
            this.lblStep2 = new Label();
            this.lblStep3 = new Label();
            this.lblStep4 = new Label();

            this.pnlBottomBar = new Panel();
            this.btnCancel = new FontAwesome.Sharp.SecondaryButton();
            this.btnBack = new FontAwesome.Sharp.SecondaryButton();
            this.btnNext = new FontAwesome.Sharp.NormalButton();
            this.btnImport = new FontAwesome.Sharp.NormalButton();

            this.pnlMainContainer = new Panel();

            // Step 1 panels
            this.pnlStep1 = new Panel();
            this.grpSelectType = new GroupBox();
            this.radHangHoa = new RadioButton();
            this.radKhachHang = new RadioButton();
            this.radNhaCungCap = new RadioButton();
            this.radNhanVien = new RadioButton();
            this.radBangGia = new RadioButton();

            this.grpFileSelect = new GroupBox();
            this.fileUpload = new SydaraFileUpload();
            this.cboSheet = new SydaraComboBox();
            this.cboBangGiaTarget = new SydaraComboBox();
            this.lblFileInfo = new Label();
            this.lblDetectedRows = new Label();
            this.lblDetectedCols = new Label();
            this.lnkDownloadTemplate = new LinkLabel();

            // Step 2 panels
            this.pnlStep2 = new Panel();
            this.gColumns = new PrineVo.AdaGrid();
            this.pnlMappingSummary = new Panel();
            this.lblHeaderRowTitle = new Label();
            this.txtDocTuViTri = new SydaraTextBox();
            this.chkHeader = new CheckBox();
            this.lblTotalRowsStat = new Label();
            this.lblMappedColsStat = new Label();
            this.lblUnmappedColsStat = new Label();
            this.lblRequiredStat = new Label();
            this.lblAutoMappedStat = new Label();
            this.btnAutoMap = new FontAwesome.Sharp.NormalButton();
            this.btnResetMap = new FontAwesome.Sharp.SecondaryButton();
            this.pnlPriceListMapping = new GroupBox();
            this.cboBGSi = new SydaraComboBox();
            this.cboBGLe = new SydaraComboBox();
            this.cboBGMua = new SydaraComboBox();
            this.lblMappingAlert = new Label();

            // Step 3 panels
            this.pnlStep3 = new Panel();
            this.gPreview = new PrineVo.AdaGrid();
            this.pnlPreviewFilter = new Panel();
            this.radFilterAll = new RadioButton();
            this.radFilterValid = new RadioButton();
            this.radFilterInvalid = new RadioButton();
            this.lblPreviewSummary = new Label();

            // Step 4 panels
            this.pnlStep4 = new Panel();
            this.gLog = new PrineVo.AdaGrid();
            this.lblResultSummary = new Label();
            this.lblProgressCount = new Label();
            this.pgrImport = new PrineVo.RJControls.FlatProgressBar();
            this.lblProgressStatus = new Label();
            this.btnExportLog = new FontAwesome.Sharp.SecondaryButton();

            this.pnlTopHeader.SuspendLayout();
            this.pnlBottomBar.SuspendLayout();
            this.pnlMainContainer.SuspendLayout();

            this.pnlStep1.SuspendLayout();
            this.grpSelectType.SuspendLayout();
            this.grpFileSelect.SuspendLayout();

            this.pnlStep2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gColumns)).BeginInit();
            this.pnlMappingSummary.SuspendLayout();
            this.pnlPriceListMapping.SuspendLayout();

            this.pnlStep3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gPreview)).BeginInit();
            this.pnlPreviewFilter.SuspendLayout();

            this.pnlStep4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gLog)).BeginInit();
            this.SuspendLayout();

            // ====================================================================
            // TOP HEADER STEPPER STEPS
            // ====================================================================
            this.pnlTopHeader.BackColor = Color.FromArgb(240, 244, 248);
            this.pnlTopHeader.Dock = DockStyle.Top;
            this.pnlTopHeader.Location = new Point(10, 50);
            this.pnlTopHeader.Name = "pnlTopHeader";
            this.pnlTopHeader.Size = new Size(964, 55);
            this.pnlTopHeader.TabIndex = 0;
            this.pnlTopHeader.Controls.Add(this.lblStep1);
            this.pnlTopHeader.Controls.Add(this.lblStep2);
            this.pnlTopHeader.Controls.Add(this.lblStep3);
            this.pnlTopHeader.Controls.Add(this.lblStep4);

            this.lblStep1.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            this.lblStep1.ForeColor = Color.FromArgb(26, 92, 246);
            this.lblStep1.Location = new Point(20, 15);
            this.lblStep1.Name = "lblStep1";
            this.lblStep1.Size = new Size(210, 25);
            this.lblStep1.TabIndex = 0;
            this.lblStep1.Text = "❶ Chọn Excel";
            this.lblStep1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            this.lblStep2.Font = new Font("Segoe UI", 9.75F);
            this.lblStep2.ForeColor = Color.Gray;
            this.lblStep2.Location = new Point(250, 15);
            this.lblStep2.Name = "lblStep2";
            this.lblStep2.Size = new Size(210, 25);
            this.lblStep2.TabIndex = 1;
            this.lblStep2.Text = "❷ Ánh xạ cột";
            this.lblStep2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            this.lblStep3.Font = new Font("Segoe UI", 9.75F);
            this.lblStep3.ForeColor = Color.Gray;
            this.lblStep3.Location = new Point(480, 15);
            this.lblStep3.Name = "lblStep3";
            this.lblStep3.Size = new Size(210, 25);
            this.lblStep3.TabIndex = 2;
            this.lblStep3.Text = "❸ Xem trước";
            this.lblStep3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            this.lblStep4.Font = new Font("Segoe UI", 9.75F);
            this.lblStep4.ForeColor = Color.Gray;
            this.lblStep4.Location = new Point(710, 15);
            this.lblStep4.Name = "lblStep4";
            this.lblStep4.Size = new Size(210, 25);
            this.lblStep4.TabIndex = 3;
            this.lblStep4.Text = "❹ Nhập dữ liệu";
            this.lblStep4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // ====================================================================
            // BOTTOM BAR
            // ====================================================================
            this.pnlBottomBar.BackColor = Color.FromArgb(248, 249, 250);
            this.pnlBottomBar.Dock = DockStyle.Bottom;
            this.pnlBottomBar.Location = new Point(10, 555);
            this.pnlBottomBar.Name = "pnlBottomBar";
            this.pnlBottomBar.Size = new Size(964, 55);
            this.pnlBottomBar.TabIndex = 2;
            this.pnlBottomBar.Controls.Add(this.btnCancel);
            this.pnlBottomBar.Controls.Add(this.btnBack);
            this.pnlBottomBar.Controls.Add(this.btnNext);
            this.pnlBottomBar.Controls.Add(this.btnImport);

            this.btnCancel.BackColor = Color.White;
            this.btnCancel.BorderRadius = 5;
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnCancel.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnCancel.IconColor = Color.FromArgb(0, 174, 219);
            this.btnCancel.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnCancel.IconSize = 22;
            this.btnCancel.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnCancel.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnCancel.Location = new Point(20, 12);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Padding = new Padding(1);
            this.btnCancel.Size = new Size(100, 32);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Hủy bỏ";
            this.btnCancel.TextAlign = ContentAlignment.MiddleRight;
            this.btnCancel.UseThemeColor = true;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);

            this.btnBack.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnBack.BackColor = Color.White;
            this.btnBack.BorderRadius = 5;
            this.btnBack.Enabled = false;
            this.btnBack.FlatStyle = FlatStyle.Flat;
            this.btnBack.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnBack.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnBack.IconColor = Color.FromArgb(0, 174, 219);
            this.btnBack.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnBack.IconSize = 22;
            this.btnBack.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnBack.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnBack.Location = new Point(720, 12);
            this.btnBack.Name = "btnBack";
            this.btnBack.Padding = new Padding(1);
            this.btnBack.Size = new Size(100, 32);
            this.btnBack.TabIndex = 1;
            this.btnBack.Text = "< Quay lại";
            this.btnBack.TextAlign = ContentAlignment.MiddleRight;
            this.btnBack.UseThemeColor = true;
            this.btnBack.UseVisualStyleBackColor = false;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);

            this.btnNext.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnNext.BackColor = Color.White;
            this.btnNext.BorderRadius = 5;
            this.btnNext.BorderSize = 1;
            this.btnNext.FlatAppearance.BorderColor = Color.FromArgb(0, 174, 219);
            this.btnNext.FlatStyle = FlatStyle.Flat;
            this.btnNext.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnNext.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnNext.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnNext.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnNext.IconSize = 22;
            this.btnNext.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnNext.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnNext.Location = new Point(830, 12);
            this.btnNext.Name = "btnNext";
            this.btnNext.Padding = new Padding(1);
            this.btnNext.Size = new Size(115, 32);
            this.btnNext.TabIndex = 2;
            this.btnNext.Text = "Tiếp tục >";
            this.btnNext.TextAlign = ContentAlignment.MiddleRight;
            this.btnNext.UseThemeColor = true;
            this.btnNext.UseVisualStyleBackColor = false;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);

            this.btnImport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnImport.BackColor = Color.White;
            this.btnImport.BorderRadius = 5;
            this.btnImport.BorderSize = 1;
            this.btnImport.FlatAppearance.BorderColor = Color.FromArgb(0, 174, 219);
            this.btnImport.FlatStyle = FlatStyle.Flat;
            this.btnImport.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnImport.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnImport.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnImport.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnImport.IconSize = 22;
            this.btnImport.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnImport.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnImport.Location = new Point(830, 12);
            this.btnImport.Name = "btnImport";
            this.btnImport.Padding = new Padding(1);
            this.btnImport.Size = new Size(115, 32);
            this.btnImport.TabIndex = 3;
            this.btnImport.Text = "Import dữ liệu";
            this.btnImport.TextAlign = ContentAlignment.MiddleRight;
            this.btnImport.UseThemeColor = true;
            this.btnImport.UseVisualStyleBackColor = false;
            this.btnImport.Visible = false;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);

            // ====================================================================
            // MAIN CONTAINER & STEP PANELS
            // ====================================================================
            this.pnlMainContainer.Controls.Add(this.pnlStep1);
            this.pnlMainContainer.Controls.Add(this.pnlStep2);
            this.pnlMainContainer.Controls.Add(this.pnlStep3);
            this.pnlMainContainer.Controls.Add(this.pnlStep4);
            this.pnlMainContainer.Dock = DockStyle.Fill;
            this.pnlMainContainer.Location = new Point(10, 105);
            this.pnlMainContainer.Name = "pnlMainContainer";
            this.pnlMainContainer.Padding = new Padding(15);
            this.pnlMainContainer.Size = new Size(964, 450);
            this.pnlMainContainer.TabIndex = 1;

            // ------------------------------------------------------------
            // STEP 1 SETUP
            // ------------------------------------------------------------
            this.pnlStep1.Controls.Add(this.grpSelectType);
            this.pnlStep1.Controls.Add(this.grpFileSelect);
            this.pnlStep1.Dock = DockStyle.Fill;
            this.pnlStep1.Location = new Point(15, 15);
            this.pnlStep1.Name = "pnlStep1";
            this.pnlStep1.Size = new Size(934, 420);
            this.pnlStep1.TabIndex = 0;

            this.grpSelectType.Controls.Add(this.radHangHoa);
            this.grpSelectType.Controls.Add(this.radKhachHang);
            this.grpSelectType.Controls.Add(this.radNhaCungCap);
            this.grpSelectType.Controls.Add(this.radNhanVien);
            this.grpSelectType.Controls.Add(this.radBangGia);
            this.grpSelectType.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            this.grpSelectType.Location = new Point(15, 15);
            this.grpSelectType.Name = "grpSelectType";
            this.grpSelectType.Size = new Size(920, 75);
            this.grpSelectType.TabIndex = 0;
            this.grpSelectType.TabStop = false;
            this.grpSelectType.Text = "1. Chọn loại danh mục cần import";

            this.radHangHoa.AutoSize = true;
            this.radHangHoa.Checked = true;
            this.radHangHoa.Font = new Font("Segoe UI", 9.75F);
            this.radHangHoa.Location = new Point(20, 32);
            this.radHangHoa.Name = "radHangHoa";
            this.radHangHoa.Size = new Size(145, 21);
            this.radHangHoa.TabIndex = 0;
            this.radHangHoa.TabStop = true;
            this.radHangHoa.Text = "Danh mục Hàng hóa";
            this.radHangHoa.UseVisualStyleBackColor = true;
            this.radHangHoa.CheckedChanged += new System.EventHandler(this.ImportType_CheckedChanged);

            this.radKhachHang.AutoSize = true;
            this.radKhachHang.Font = new Font("Segoe UI", 9.75F);
            this.radKhachHang.Location = new Point(180, 32);
            this.radKhachHang.Name = "radKhachHang";
            this.radKhachHang.Size = new Size(156, 21);
            this.radKhachHang.TabIndex = 1;
            this.radKhachHang.Text = "Danh mục Khách hàng";
            this.radKhachHang.UseVisualStyleBackColor = true;
            this.radKhachHang.CheckedChanged += new System.EventHandler(this.ImportType_CheckedChanged);

            this.radNhaCungCap.AutoSize = true;
            this.radNhaCungCap.Font = new Font("Segoe UI", 9.75F);
            this.radNhaCungCap.Location = new Point(360, 32);
            this.radNhaCungCap.Name = "radNhaCungCap";
            this.radNhaCungCap.Size = new Size(169, 21);
            this.radNhaCungCap.TabIndex = 2;
            this.radNhaCungCap.Text = "Danh mục Nhà cung cấp";
            this.radNhaCungCap.UseVisualStyleBackColor = true;
            this.radNhaCungCap.CheckedChanged += new System.EventHandler(this.ImportType_CheckedChanged);

            this.radNhanVien.AutoSize = true;
            this.radNhanVien.Font = new Font("Segoe UI", 9.75F);
            this.radNhanVien.Location = new Point(550, 32);
            this.radNhanVien.Name = "radNhanVien";
            this.radNhanVien.Size = new Size(146, 21);
            this.radNhanVien.TabIndex = 3;
            this.radNhanVien.Text = "Danh mục Nhân viên";
            this.radNhanVien.UseVisualStyleBackColor = true;
            this.radNhanVien.CheckedChanged += new System.EventHandler(this.ImportType_CheckedChanged);

            this.radBangGia.AutoSize = true;
            this.radBangGia.Font = new Font("Segoe UI", 9.75F);
            this.radBangGia.Location = new Point(720, 32);
            this.radBangGia.Name = "radBangGia";
            this.radBangGia.Size = new Size(139, 21);
            this.radBangGia.TabIndex = 4;
            this.radBangGia.Text = "Danh mục Bảng giá";
            this.radBangGia.UseVisualStyleBackColor = true;
            this.radBangGia.CheckedChanged += new System.EventHandler(this.ImportType_CheckedChanged);

            this.grpFileSelect.Controls.Add(this.fileUpload);
            this.grpFileSelect.Controls.Add(this.cboSheet);
            this.grpFileSelect.Controls.Add(this.cboBangGiaTarget);
            this.grpFileSelect.Controls.Add(this.lblFileInfo);
            this.grpFileSelect.Controls.Add(this.lblDetectedRows);
            this.grpFileSelect.Controls.Add(this.lblDetectedCols);
            this.grpFileSelect.Controls.Add(this.lnkDownloadTemplate);
            this.grpFileSelect.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            this.grpFileSelect.Location = new Point(15, 105);
            this.grpFileSelect.Name = "grpFileSelect";
            this.grpFileSelect.Size = new Size(920, 350);
            this.grpFileSelect.TabIndex = 1;
            this.grpFileSelect.TabStop = false;
            this.grpFileSelect.Text = "2. Chọn file Excel & Cấu hình Sheet";

            this.fileUpload.AllowDrop = true;
            this.fileUpload.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.fileUpload.BackColor = Color.FromArgb(250, 251, 253);
            this.fileUpload.Location = new Point(30, 30);
            this.fileUpload.MinimumSize = new Size(360, 86);
            this.fileUpload.Name = "fileUpload";
            this.fileUpload.Padding = new Padding(16);
            this.fileUpload.Size = new Size(860, 96);
            this.fileUpload.TabIndex = 0;
            this.fileUpload.FileSelected += new System.EventHandler(this.fileUpload_FileSelected);

            this.cboSheet.aaLabel = "Chọn Sheet:";
            this.cboSheet.aaLabelWidth = 150;
            this.cboSheet.aaParaNameFilter = null;
            this.cboSheet.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboSheet.BackColor = Color.White;
            this.cboSheet.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cboSheet.Label = "Chọn Sheet:";
            this.cboSheet.Location = new Point(30, 145);
            this.cboSheet.Name = "cboSheet";
            this.cboSheet.Size = new Size(430, 25);
            this.cboSheet.TabIndex = 3;
            this.cboSheet.aaItemChanged += new System.EventHandler(this.cboSheet_SelectedIndexChanged);

            this.cboBangGiaTarget.aaLabel = "Nhập vào Bảng giá:";
            this.cboBangGiaTarget.aaLabelWidth = 150;
            this.cboBangGiaTarget.aaParaNameFilter = null;
            this.cboBangGiaTarget.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboBangGiaTarget.BackColor = Color.White;
            this.cboBangGiaTarget.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cboBangGiaTarget.Label = "Nhập vào Bảng giá:";
            this.cboBangGiaTarget.Location = new Point(30, 185);
            this.cboBangGiaTarget.Name = "cboBangGiaTarget";
            this.cboBangGiaTarget.Size = new Size(430, 25);
            this.cboBangGiaTarget.TabIndex = 8;
            this.cboBangGiaTarget.Visible = false;

            this.lblFileInfo.AutoSize = true;
            this.lblFileInfo.Font = new Font("Segoe UI", 9.75F);
            this.lblFileInfo.ForeColor = Color.FromArgb(64, 64, 64);
            this.lblFileInfo.Location = new Point(30, 230);
            this.lblFileInfo.Name = "lblFileInfo";
            this.lblFileInfo.Size = new Size(107, 17);
            this.lblFileInfo.TabIndex = 9;
            this.lblFileInfo.Text = "Kích thước file: --";

            this.lblDetectedRows.AutoSize = true;
            this.lblDetectedRows.Font = new Font("Segoe UI", 9.75F);
            this.lblDetectedRows.ForeColor = Color.FromArgb(64, 64, 64);
            this.lblDetectedRows.Location = new Point(30, 260);
            this.lblDetectedRows.Name = "lblDetectedRows";
            this.lblDetectedRows.Size = new Size(133, 17);
            this.lblDetectedRows.TabIndex = 10;
            this.lblDetectedRows.Text = "Số dòng phát hiện: --";

            this.lblDetectedCols.AutoSize = true;
            this.lblDetectedCols.Font = new Font("Segoe UI", 9.75F);
            this.lblDetectedCols.ForeColor = Color.FromArgb(64, 64, 64);
            this.lblDetectedCols.Location = new Point(250, 260);
            this.lblDetectedCols.Name = "lblDetectedCols";
            this.lblDetectedCols.Size = new Size(120, 17);
            this.lblDetectedCols.TabIndex = 11;
            this.lblDetectedCols.Text = "Số cột phát hiện: --";

            this.lnkDownloadTemplate.AutoSize = true;
            this.lnkDownloadTemplate.Font = new Font("Segoe UI", 9.75F);
            this.lnkDownloadTemplate.Location = new Point(30, 290);
            this.lnkDownloadTemplate.Name = "lnkDownloadTemplate";
            this.lnkDownloadTemplate.Size = new Size(142, 17);
            this.lnkDownloadTemplate.TabIndex = 12;
            this.lnkDownloadTemplate.TabStop = true;
            this.lnkDownloadTemplate.Text = "📥 Mở file Excel mẫu...";
            this.lnkDownloadTemplate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDownloadTemplate_LinkClicked);

            // ------------------------------------------------------------
            // STEP 2 SETUP
            // ------------------------------------------------------------
            this.pnlStep2.Controls.Add(this.gColumns);
            this.pnlStep2.Controls.Add(this.pnlMappingSummary);
            this.pnlStep2.Controls.Add(this.pnlPriceListMapping);
            this.pnlStep2.Controls.Add(this.lblMappingAlert);
            this.pnlStep2.Dock = DockStyle.Fill;
            this.pnlStep2.Location = new Point(15, 15);
            this.pnlStep2.Name = "pnlStep2";
            this.pnlStep2.Size = new Size(934, 420);
            this.pnlStep2.TabIndex = 1;
            this.pnlStep2.Visible = false;

            this.gColumns.aaColNotNull = "";
            this.gColumns.AllowFiltering = true;
            this.gColumns.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gColumns.AutoClipboard = true;
            this.gColumns.BackColor = Color.FromArgb(248, 251, 255);
            this.gColumns.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.gColumns.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.gColumns.DeleteRowAction = null;
            this.gColumns.Dock = DockStyle.Fill;
            this.gColumns.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
            this.gColumns.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gColumns.EditorText = "";
            this.gColumns.ExtendLastCol = true;
            this.gColumns.Font = new Font("Segoe UI", 11F);
            this.gColumns.ForeColor = Color.Black;
            this.gColumns.HideGroupedColumns = true;
            this.gColumns.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gColumns.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gColumns.Location = new Point(0, 50);
            this.gColumns.Name = "gColumns";
            this.gColumns.NewRowWatermark = "";
            this.gColumns.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ShowHiddenMarks | C1.Win.C1FlexGrid.ScrollFlags.SmoothBothDirections;
            this.gColumns.ShowCellLabels = true;
            this.gColumns.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.gColumns.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.WhenMultiSorting;
            this.gColumns.Size = new Size(934, 250);
            this.gColumns.StyleInfo = resources.GetString("gColumns.StyleInfo");
            this.gColumns.TabIndex = 1;

            this.pnlMappingSummary.BackColor = Color.FromArgb(245, 247, 250);
            this.pnlMappingSummary.BorderStyle = BorderStyle.FixedSingle;
            this.pnlMappingSummary.Controls.Add(this.lblHeaderRowTitle);
            this.pnlMappingSummary.Controls.Add(this.txtDocTuViTri);
            this.pnlMappingSummary.Controls.Add(this.chkHeader);
            this.pnlMappingSummary.Controls.Add(this.lblTotalRowsStat);
            this.pnlMappingSummary.Controls.Add(this.lblMappedColsStat);
            this.pnlMappingSummary.Controls.Add(this.lblUnmappedColsStat);
            this.pnlMappingSummary.Controls.Add(this.lblRequiredStat);
            this.pnlMappingSummary.Controls.Add(this.lblAutoMappedStat);
            this.pnlMappingSummary.Controls.Add(this.btnAutoMap);
            this.pnlMappingSummary.Controls.Add(this.btnResetMap);
            this.pnlMappingSummary.Dock = DockStyle.Top;
            this.pnlMappingSummary.Location = new Point(0, 0);
            this.pnlMappingSummary.Name = "pnlMappingSummary";
            this.pnlMappingSummary.Size = new Size(934, 50);
            this.pnlMappingSummary.TabIndex = 0;

            this.lblHeaderRowTitle.AutoSize = true;
            this.lblHeaderRowTitle.Font = new Font("Segoe UI", 9F);
            this.lblHeaderRowTitle.Location = new Point(10, 16);
            this.lblHeaderRowTitle.Name = "lblHeaderRowTitle";
            this.lblHeaderRowTitle.Size = new Size(78, 15);
            this.lblHeaderRowTitle.TabIndex = 0;
            this.lblHeaderRowTitle.Text = "Dòng tiêu đề:";

            this.txtDocTuViTri.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtDocTuViTri.aaLabelWidth = 0;
            this.txtDocTuViTri.aaMultiline = false;
            this.txtDocTuViTri.aaTextAlign = HorizontalAlignment.Left;
            this.txtDocTuViTri.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtDocTuViTri.BackColor = Color.White;
            this.txtDocTuViTri.CharacterCasing = CharacterCasing.Normal;
            this.txtDocTuViTri.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtDocTuViTri.Label = "";
            this.txtDocTuViTri.Location = new Point(90, 11);
            this.txtDocTuViTri.MaxLength = 0;
            this.txtDocTuViTri.Name = "txtDocTuViTri";
            this.txtDocTuViTri.PasswordChar = '\0';
            this.txtDocTuViTri.Size = new Size(45, 27);
            this.txtDocTuViTri.TabIndex = 1;
            this.txtDocTuViTri.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtDocTuViTri_TextChanged);

            this.chkHeader.AutoSize = true;
            this.chkHeader.Checked = true;
            this.chkHeader.CheckState = CheckState.Checked;
            this.chkHeader.Font = new Font("Segoe UI", 9F);
            this.chkHeader.Location = new Point(145, 15);
            this.chkHeader.Name = "chkHeader";
            this.chkHeader.Size = new Size(100, 19);
            this.chkHeader.TabIndex = 2;
            this.chkHeader.Text = "Có tiêu đề cột";
            this.chkHeader.UseVisualStyleBackColor = true;
            this.chkHeader.CheckedChanged += new System.EventHandler(this.chkHeader_CheckedChanged);

            this.lblTotalRowsStat.AutoSize = true;
            this.lblTotalRowsStat.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            this.lblTotalRowsStat.Location = new Point(335, 16);
            this.lblTotalRowsStat.Name = "lblTotalRowsStat";
            this.lblTotalRowsStat.Size = new Size(79, 15);
            this.lblTotalRowsStat.TabIndex = 2;
            this.lblTotalRowsStat.Text = "Tổng dòng: 0";

            this.lblMappedColsStat.AutoSize = true;
            this.lblMappedColsStat.Font = new Font("Segoe UI", 9F);
            this.lblMappedColsStat.ForeColor = Color.Green;
            this.lblMappedColsStat.Location = new Point(435, 16);
            this.lblMappedColsStat.Name = "lblMappedColsStat";
            this.lblMappedColsStat.Size = new Size(71, 15);
            this.lblMappedColsStat.TabIndex = 3;
            this.lblMappedColsStat.Text = "Đã map: 0/0";

            this.lblUnmappedColsStat.AutoSize = true;
            this.lblUnmappedColsStat.Font = new Font("Segoe UI", 9F);
            this.lblUnmappedColsStat.ForeColor = Color.DarkOrange;
            this.lblUnmappedColsStat.Location = new Point(530, 16);
            this.lblUnmappedColsStat.Name = "lblUnmappedColsStat";
            this.lblUnmappedColsStat.Size = new Size(74, 15);
            this.lblUnmappedColsStat.TabIndex = 4;
            this.lblUnmappedColsStat.Text = "Chưa map: 0";

            this.lblRequiredStat.AutoSize = true;
            this.lblRequiredStat.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            this.lblRequiredStat.ForeColor = Color.Red;
            this.lblRequiredStat.Location = new Point(630, 16);
            this.lblRequiredStat.Name = "lblRequiredStat";
            this.lblRequiredStat.Size = new Size(129, 15);
            this.lblRequiredStat.TabIndex = 5;
            this.lblRequiredStat.Text = "Cột bắt buộc: ✔ Khớp";

            this.lblAutoMappedStat.AutoSize = true;
            this.lblAutoMappedStat.Font = new Font("Segoe UI", 9F);
            this.lblAutoMappedStat.Location = new Point(540, 16);
            this.lblAutoMappedStat.Name = "lblAutoMappedStat";
            this.lblAutoMappedStat.Size = new Size(91, 15);
            this.lblAutoMappedStat.TabIndex = 6;
            this.lblAutoMappedStat.Text = "Tự động map: 0";
            this.lblAutoMappedStat.Visible = false;

            this.btnAutoMap.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnAutoMap.BackColor = Color.White;
            this.btnAutoMap.BorderRadius = 5;
            this.btnAutoMap.BorderSize = 1;
            this.btnAutoMap.FlatAppearance.BorderColor = Color.FromArgb(0, 174, 219);
            this.btnAutoMap.FlatStyle = FlatStyle.Flat;
            this.btnAutoMap.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnAutoMap.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnAutoMap.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnAutoMap.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnAutoMap.IconSize = 22;
            this.btnAutoMap.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnAutoMap.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnAutoMap.Location = new Point(710, 8);
            this.btnAutoMap.Name = "btnAutoMap";
            this.btnAutoMap.Padding = new Padding(1);
            this.btnAutoMap.Size = new Size(100, 30);
            this.btnAutoMap.TabIndex = 7;
            this.btnAutoMap.Text = "🪄 Auto Map";
            this.btnAutoMap.TextAlign = ContentAlignment.MiddleRight;
            this.btnAutoMap.UseThemeColor = true;
            this.btnAutoMap.UseVisualStyleBackColor = false;
            this.btnAutoMap.Click += new System.EventHandler(this.btnAutoMap_Click);

            this.btnResetMap.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnResetMap.BackColor = Color.White;
            this.btnResetMap.BorderRadius = 5;
            this.btnResetMap.FlatStyle = FlatStyle.Flat;
            this.btnResetMap.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnResetMap.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnResetMap.IconColor = Color.FromArgb(0, 174, 219);
            this.btnResetMap.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnResetMap.IconSize = 22;
            this.btnResetMap.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnResetMap.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnResetMap.Location = new Point(820, 8);
            this.btnResetMap.Name = "btnResetMap";
            this.btnResetMap.Padding = new Padding(1);
            this.btnResetMap.Size = new Size(100, 30);
            this.btnResetMap.TabIndex = 8;
            this.btnResetMap.Text = "🔄 Reset";
            this.btnResetMap.TextAlign = ContentAlignment.MiddleRight;
            this.btnResetMap.UseThemeColor = true;
            this.btnResetMap.UseVisualStyleBackColor = false;
            this.btnResetMap.Click += new System.EventHandler(this.btnResetMap_Click);

            this.pnlPriceListMapping.Controls.Add(this.cboBGSi);
            this.pnlPriceListMapping.Controls.Add(this.cboBGLe);
            this.pnlPriceListMapping.Controls.Add(this.cboBGMua);
            this.pnlPriceListMapping.Dock = DockStyle.Bottom;
            this.pnlPriceListMapping.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            this.pnlPriceListMapping.Location = new Point(0, 300);
            this.pnlPriceListMapping.Name = "pnlPriceListMapping";
            this.pnlPriceListMapping.Size = new Size(934, 90);
            this.pnlPriceListMapping.TabIndex = 2;
            this.pnlPriceListMapping.TabStop = false;
            this.pnlPriceListMapping.Text = "Ghép cột đơn giá từ Excel vào Bảng giá hệ thống";
            this.pnlPriceListMapping.Visible = false;

            this.cboBGSi.aaLabel = "Giá bán / Sỉ:";
            this.cboBGSi.aaLabelWidth = 110;
            this.cboBGSi.aaParaNameFilter = null;
            this.cboBGSi.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboBGSi.BackColor = Color.White;
            this.cboBGSi.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cboBGSi.Label = "Giá bán / Sỉ:";
            this.cboBGSi.Location = new Point(15, 30);
            this.cboBGSi.Name = "cboBGSi";
            this.cboBGSi.Size = new Size(280, 25);
            this.cboBGSi.TabIndex = 0;

            this.cboBGLe.aaLabel = "Giá lẻ:";
            this.cboBGLe.aaLabelWidth = 80;
            this.cboBGLe.aaParaNameFilter = null;
            this.cboBGLe.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboBGLe.BackColor = Color.White;
            this.cboBGLe.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cboBGLe.Label = "Giá lẻ:";
            this.cboBGLe.Location = new Point(320, 30);
            this.cboBGLe.Name = "cboBGLe";
            this.cboBGLe.Size = new Size(260, 25);
            this.cboBGLe.TabIndex = 1;

            this.cboBGMua.aaLabel = "Giá mua:";
            this.cboBGMua.aaLabelWidth = 75;
            this.cboBGMua.aaParaNameFilter = null;
            this.cboBGMua.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboBGMua.BackColor = Color.White;
            this.cboBGMua.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cboBGMua.Label = "Giá mua:";
            this.cboBGMua.Location = new Point(600, 30);
            this.cboBGMua.Name = "cboBGMua";
            this.cboBGMua.Size = new Size(260, 25);
            this.cboBGMua.TabIndex = 2;

            this.lblMappingAlert.BackColor = Color.FromArgb(255, 243, 205);
            this.lblMappingAlert.Dock = DockStyle.Bottom;
            this.lblMappingAlert.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            this.lblMappingAlert.ForeColor = Color.FromArgb(133, 100, 4);
            this.lblMappingAlert.Location = new Point(0, 390);
            this.lblMappingAlert.Name = "lblMappingAlert";
            this.lblMappingAlert.Padding = new Padding(10, 5, 10, 5);
            this.lblMappingAlert.Size = new Size(934, 30);
            this.lblMappingAlert.TabIndex = 3;
            this.lblMappingAlert.Text = "⚠️ Vui lòng đối chiếu các cột Excel với hệ thống trước khi tiếp tục.";

            // ------------------------------------------------------------
            // STEP 3 SETUP
            // ------------------------------------------------------------
            this.pnlStep3.Controls.Add(this.gPreview);
            this.pnlStep3.Controls.Add(this.pnlPreviewFilter);
            this.pnlStep3.Dock = DockStyle.Fill;
            this.pnlStep3.Location = new Point(15, 15);
            this.pnlStep3.Name = "pnlStep3";
            this.pnlStep3.Size = new Size(934, 420);
            this.pnlStep3.TabIndex = 2;
            this.pnlStep3.Visible = false;

            this.gPreview.aaColNotNull = "";
            this.gPreview.AllowFiltering = true;
            this.gPreview.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gPreview.AutoClipboard = true;
            this.gPreview.BackColor = Color.FromArgb(248, 251, 255);
            this.gPreview.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.gPreview.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.gPreview.DeleteRowAction = null;
            this.gPreview.Dock = DockStyle.Fill;
            this.gPreview.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
            this.gPreview.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gPreview.EditorText = "";
            this.gPreview.ExtendLastCol = true;
            this.gPreview.Font = new Font("Segoe UI", 11F);
            this.gPreview.ForeColor = Color.Black;
            this.gPreview.HideGroupedColumns = true;
            this.gPreview.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gPreview.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gPreview.Location = new Point(0, 45);
            this.gPreview.Name = "gPreview";
            this.gPreview.NewRowWatermark = "";
            this.gPreview.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ShowHiddenMarks | C1.Win.C1FlexGrid.ScrollFlags.SmoothBothDirections;
            this.gPreview.ShowCellLabels = true;
            this.gPreview.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.gPreview.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.WhenMultiSorting;
            this.gPreview.Size = new Size(934, 375);
            this.gPreview.StyleInfo = resources.GetString("gPreview.StyleInfo");
            this.gPreview.TabIndex = 1;

            this.pnlPreviewFilter.Controls.Add(this.radFilterAll);
            this.pnlPreviewFilter.Controls.Add(this.radFilterValid);
            this.pnlPreviewFilter.Controls.Add(this.radFilterInvalid);
            this.pnlPreviewFilter.Controls.Add(this.lblPreviewSummary);
            this.pnlPreviewFilter.Dock = DockStyle.Top;
            this.pnlPreviewFilter.Location = new Point(0, 0);
            this.pnlPreviewFilter.Name = "pnlPreviewFilter";
            this.pnlPreviewFilter.Size = new Size(934, 45);
            this.pnlPreviewFilter.TabIndex = 0;

            this.radFilterAll.AutoSize = true;
            this.radFilterAll.Checked = true;
            this.radFilterAll.Font = new Font("Segoe UI", 9F);
            this.radFilterAll.Location = new Point(15, 12);
            this.radFilterAll.Name = "radFilterAll";
            this.radFilterAll.Size = new Size(105, 19);
            this.radFilterAll.TabIndex = 0;
            this.radFilterAll.TabStop = true;
            this.radFilterAll.Text = "Tất cả dòng (0)";
            this.radFilterAll.UseVisualStyleBackColor = true;
            this.radFilterAll.CheckedChanged += new System.EventHandler(this.FilterPreview_CheckedChanged);

            this.radFilterValid.AutoSize = true;
            this.radFilterValid.Font = new Font("Segoe UI", 9F);
            this.radFilterValid.ForeColor = Color.Green;
            this.radFilterValid.Location = new Point(145, 12);
            this.radFilterValid.Name = "radFilterValid";
            this.radFilterValid.Size = new Size(107, 19);
            this.radFilterValid.TabIndex = 1;
            this.radFilterValid.Text = "Dòng hợp lệ (0)";
            this.radFilterValid.UseVisualStyleBackColor = true;
            this.radFilterValid.CheckedChanged += new System.EventHandler(this.FilterPreview_CheckedChanged);

            this.radFilterInvalid.AutoSize = true;
            this.radFilterInvalid.Font = new Font("Segoe UI", 9F);
            this.radFilterInvalid.ForeColor = Color.Red;
            this.radFilterInvalid.Location = new Point(275, 12);
            this.radFilterInvalid.Name = "radFilterInvalid";
            this.radFilterInvalid.Size = new Size(157, 19);
            this.radFilterInvalid.TabIndex = 2;
            this.radFilterInvalid.Text = "Dòng có lỗi/cảnh báo (0)";
            this.radFilterInvalid.UseVisualStyleBackColor = true;
            this.radFilterInvalid.CheckedChanged += new System.EventHandler(this.FilterPreview_CheckedChanged);

            this.lblPreviewSummary.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblPreviewSummary.AutoSize = true;
            this.lblPreviewSummary.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            this.lblPreviewSummary.Location = new Point(660, 14);
            this.lblPreviewSummary.Name = "lblPreviewSummary";
            this.lblPreviewSummary.Size = new Size(237, 15);
            this.lblPreviewSummary.TabIndex = 3;
            this.lblPreviewSummary.Text = "Sẵn sàng import: 0 hợp lệ / 0 cần kiểm tra";

            // ------------------------------------------------------------
            // STEP 4 SETUP
            // ------------------------------------------------------------
            this.pnlStep4.Controls.Add(this.gLog);
            this.pnlStep4.Controls.Add(this.lblResultSummary);
            this.pnlStep4.Controls.Add(this.lblProgressCount);
            this.pnlStep4.Controls.Add(this.pgrImport);
            this.pnlStep4.Controls.Add(this.lblProgressStatus);
            this.pnlStep4.Controls.Add(this.btnExportLog);
            this.pnlStep4.Dock = DockStyle.Fill;
            this.pnlStep4.Location = new Point(15, 15);
            this.pnlStep4.Name = "pnlStep4";
            this.pnlStep4.Size = new Size(934, 420);
            this.pnlStep4.TabIndex = 3;
            this.pnlStep4.Visible = false;

            this.gLog.aaColNotNull = "";
            this.gLog.AllowFiltering = true;
            this.gLog.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gLog.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gLog.AutoClipboard = true;
            this.gLog.BackColor = Color.FromArgb(248, 251, 255);
            this.gLog.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.gLog.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.gLog.DeleteRowAction = null;
            this.gLog.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
            this.gLog.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gLog.EditorText = "";
            this.gLog.ExtendLastCol = true;
            this.gLog.Font = new Font("Segoe UI", 11F);
            this.gLog.ForeColor = Color.Black;
            this.gLog.HideGroupedColumns = true;
            this.gLog.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gLog.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gLog.Location = new Point(15, 135);
            this.gLog.Name = "gLog";
            this.gLog.NewRowWatermark = "";
            this.gLog.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ShowHiddenMarks | C1.Win.C1FlexGrid.ScrollFlags.SmoothBothDirections;
            this.gLog.ShowCellLabels = true;
            this.gLog.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.gLog.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.WhenMultiSorting;
            this.gLog.Size = new Size(904, 270);
            this.gLog.StyleInfo = resources.GetString("gLog.StyleInfo");
            this.gLog.TabIndex = 5;

            this.lblResultSummary.AutoSize = true;
            this.lblResultSummary.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            this.lblResultSummary.ForeColor = Color.Green;
            this.lblResultSummary.Location = new Point(15, 105);
            this.lblResultSummary.Name = "lblResultSummary";
            this.lblResultSummary.Size = new Size(73, 17);
            this.lblResultSummary.TabIndex = 3;
            this.lblResultSummary.Text = "Kết quả: --";

            this.lblProgressCount.AutoSize = true;
            this.lblProgressCount.Font = new Font("Segoe UI", 9F);
            this.lblProgressCount.Location = new Point(15, 75);
            this.lblProgressCount.Name = "lblProgressCount";
            this.lblProgressCount.Size = new Size(134, 15);
            this.lblProgressCount.TabIndex = 2;
            this.lblProgressCount.Text = "Tiến độ: 0 / 0 dòng (0%)";

            this.pgrImport.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pgrImport.ChannelColor = Color.LightSteelBlue;
            this.pgrImport.ChannelHeight = 6;
            this.pgrImport.Customizable = true;
            this.pgrImport.ForeBackColor = Color.RoyalBlue;
            this.pgrImport.ForeColor = Color.White;
            this.pgrImport.Location = new Point(15, 45);
            this.pgrImport.Name = "pgrImport";
            this.pgrImport.ShowMaximum = false;
            this.pgrImport.ShowValue = PrineVo.RJControls.FlatTrackBarValuePosition.Top;
            this.pgrImport.Size = new Size(904, 25);
            this.pgrImport.SliderColor = Color.RoyalBlue;
            this.pgrImport.SliderHeight = 6;
            this.pgrImport.SymbolAfter = "";
            this.pgrImport.SymbolBefore = "";
            this.pgrImport.TabIndex = 1;

            this.lblProgressStatus.AutoSize = true;
            this.lblProgressStatus.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            this.lblProgressStatus.Location = new Point(15, 15);
            this.lblProgressStatus.Name = "lblProgressStatus";
            this.lblProgressStatus.Size = new Size(166, 19);
            this.lblProgressStatus.TabIndex = 0;
            this.lblProgressStatus.Text = "Đang chuẩn bị import...";

            this.btnExportLog.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnExportLog.BackColor = Color.White;
            this.btnExportLog.BorderRadius = 5;
            this.btnExportLog.FlatStyle = FlatStyle.Flat;
            this.btnExportLog.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnExportLog.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnExportLog.IconColor = Color.FromArgb(0, 174, 219);
            this.btnExportLog.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnExportLog.IconSize = 22;
            this.btnExportLog.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnExportLog.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnExportLog.Location = new Point(794, 98);
            this.btnExportLog.Name = "btnExportLog";
            this.btnExportLog.Padding = new Padding(1);
            this.btnExportLog.Size = new Size(125, 30);
            this.btnExportLog.TabIndex = 4;
            this.btnExportLog.Text = "📥 Xuất log Excel";
            this.btnExportLog.TextAlign = ContentAlignment.MiddleRight;
            this.btnExportLog.UseThemeColor = true;
            this.btnExportLog.UseVisualStyleBackColor = false;
            this.btnExportLog.Click += new System.EventHandler(this.btnExportLog_Click);

            // MAIN FORM SETUP
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(984, 620);
            this.Controls.Add(this.pnlMainContainer);
            this.Controls.Add(this.pnlBottomBar);
            this.Controls.Add(this.pnlTopHeader);
            this.Name = "S02F_ImportExcelStepper";
            this.Text = "Nhập dữ liệu từ Excel";
            this.Load += new System.EventHandler(this.S02F_ImportExcelStepper_Load);

            this.Controls.SetChildIndex(this.pnlTopHeader, 0);
            this.Controls.SetChildIndex(this.pnlBottomBar, 0);
            this.Controls.SetChildIndex(this.pnlMainContainer, 0);
            this.Controls.SetChildIndex(flpButtons, 0);

            this.pnlTopHeader.ResumeLayout(false);
            this.pnlBottomBar.ResumeLayout(false);
            this.pnlMainContainer.ResumeLayout(false);

            this.pnlStep1.ResumeLayout(false);
            this.grpSelectType.ResumeLayout(false);
            this.grpSelectType.PerformLayout();
            this.grpFileSelect.ResumeLayout(false);
            this.grpFileSelect.PerformLayout();

            this.pnlStep2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gColumns)).EndInit();
            this.pnlMappingSummary.ResumeLayout(false);
            this.pnlMappingSummary.PerformLayout();
            this.pnlPriceListMapping.ResumeLayout(false);

            this.pnlStep3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gPreview)).EndInit();
            this.pnlPreviewFilter.ResumeLayout(false);
            this.pnlPreviewFilter.PerformLayout();

            this.pnlStep4.ResumeLayout(false);
            this.pnlStep4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gLog)).EndInit();

            this.ResumeLayout(false);
        }
    }
}
