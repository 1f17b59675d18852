namespace EvteRo.Pos_DanhMuc
{
    partial class S02F_ImportExcelStepper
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
            this.pnlTopHeader = new System.Windows.Forms.Panel();
            this.lblStep1 = new System.Windows.Forms.Label();
            this.lblStep2 = new System.Windows.Forms.Label();
            this.lblStep3 = new System.Windows.Forms.Label();
            this.lblStep4 = new System.Windows.Forms.Label();
            this.pnlBottomBar = new System.Windows.Forms.Panel();
            this.btnCancel = new FontAwesome.Sharp.SecondaryButton();
            this.btnBack = new FontAwesome.Sharp.SecondaryButton();
            this.btnNext = new FontAwesome.Sharp.NormalButton();
            this.btnImport = new FontAwesome.Sharp.NormalButton();
            this.pnlMainContainer = new System.Windows.Forms.Panel();
            this.pnlStep1 = new System.Windows.Forms.Panel();
            this.grpSelectType = new System.Windows.Forms.GroupBox();
            this.radHangHoa = new System.Windows.Forms.RadioButton();
            this.radKhachHang = new System.Windows.Forms.RadioButton();
            this.radNhaCungCap = new System.Windows.Forms.RadioButton();
            this.radNhanVien = new System.Windows.Forms.RadioButton();
            this.radBangGia = new System.Windows.Forms.RadioButton();
            this.grpFileSelect = new System.Windows.Forms.GroupBox();
            this.fileUpload = new PrineVo.SydaraFileUpload();
            this.cboSheet = new PrineVo.SydaraComboBox();
            this.cboBangGiaTarget = new PrineVo.SydaraComboBox();
            this.lblFileInfo = new System.Windows.Forms.Label();
            this.lblDetectedRows = new System.Windows.Forms.Label();
            this.lblDetectedCols = new System.Windows.Forms.Label();
            this.lnkDownloadTemplate = new System.Windows.Forms.LinkLabel();
            this.pnlStep2 = new System.Windows.Forms.Panel();
            this.gColumns = new PrineVo.FlatGrid();
            this.pnlMappingSummary = new System.Windows.Forms.Panel();
            this.lblHeaderRowTitle = new System.Windows.Forms.Label();
            this.txtDocTuViTri = new PrineVo.TextEditor();
            this.chkHeader = new System.Windows.Forms.CheckBox();
            this.lblTotalRowsStat = new System.Windows.Forms.Label();
            this.lblMappedColsStat = new System.Windows.Forms.Label();
            this.lblUnmappedColsStat = new System.Windows.Forms.Label();
            this.lblRequiredStat = new System.Windows.Forms.Label();
            this.lblAutoMappedStat = new System.Windows.Forms.Label();
            this.btnAutoMap = new FontAwesome.Sharp.NormalButton();
            this.btnResetMap = new FontAwesome.Sharp.SecondaryButton();
            this.pnlPriceListMapping = new System.Windows.Forms.GroupBox();
            this.cboBGSi = new PrineVo.SydaraComboBox();
            this.cboBGLe = new PrineVo.SydaraComboBox();
            this.cboBGMua = new PrineVo.SydaraComboBox();
            this.lblMappingAlert = new System.Windows.Forms.Label();
            this.pnlStep3 = new System.Windows.Forms.Panel();
            this.gPreview = new PrineVo.FlatGrid();
            this.pnlPreviewFilter = new System.Windows.Forms.Panel();
            this.radFilterAll = new System.Windows.Forms.RadioButton();
            this.radFilterValid = new System.Windows.Forms.RadioButton();
            this.radFilterInvalid = new System.Windows.Forms.RadioButton();
            this.lblPreviewSummary = new System.Windows.Forms.Label();
            this.pnlStep4 = new System.Windows.Forms.Panel();
            this.gLog = new PrineVo.FlatGrid();
            this.lblResultSummary = new System.Windows.Forms.Label();
            this.lblProgressCount = new System.Windows.Forms.Label();
            this.pgrImport = new PrineVo.RJControls.FlatProgressBar();
            this.lblProgressStatus = new System.Windows.Forms.Label();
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
            // 
            // pnlTopHeader
            // 
            this.pnlTopHeader.BackColor = System.Drawing.Color.FromArgb(240, 244, 248);
            this.pnlTopHeader.Controls.Add(this.lblStep1);
            this.pnlTopHeader.Controls.Add(this.lblStep2);
            this.pnlTopHeader.Controls.Add(this.lblStep3);
            this.pnlTopHeader.Controls.Add(this.lblStep4);
            this.pnlTopHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTopHeader.Location = new System.Drawing.Point(10, 50);
            this.pnlTopHeader.Name = "pnlTopHeader";
            this.pnlTopHeader.Size = new System.Drawing.Size(964, 55);
            this.pnlTopHeader.TabIndex = 0;
            // 
            // lblStep1
            // 
            this.lblStep1.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblStep1.ForeColor = System.Drawing.Color.FromArgb(26, 92, 246);
            this.lblStep1.Location = new System.Drawing.Point(20, 15);
            this.lblStep1.Name = "lblStep1";
            this.lblStep1.Size = new System.Drawing.Size(210, 25);
            this.lblStep1.TabIndex = 0;
            this.lblStep1.Text = "❶ Chọn Excel";
            this.lblStep1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblStep2
            // 
            this.lblStep2.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblStep2.ForeColor = System.Drawing.Color.Gray;
            this.lblStep2.Location = new System.Drawing.Point(250, 15);
            this.lblStep2.Name = "lblStep2";
            this.lblStep2.Size = new System.Drawing.Size(210, 25);
            this.lblStep2.TabIndex = 1;
            this.lblStep2.Text = "❷ Ánh xạ cột";
            this.lblStep2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblStep3
            // 
            this.lblStep3.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblStep3.ForeColor = System.Drawing.Color.Gray;
            this.lblStep3.Location = new System.Drawing.Point(480, 15);
            this.lblStep3.Name = "lblStep3";
            this.lblStep3.Size = new System.Drawing.Size(210, 25);
            this.lblStep3.TabIndex = 2;
            this.lblStep3.Text = "❸ Xem trước";
            this.lblStep3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblStep4
            // 
            this.lblStep4.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblStep4.ForeColor = System.Drawing.Color.Gray;
            this.lblStep4.Location = new System.Drawing.Point(710, 15);
            this.lblStep4.Name = "lblStep4";
            this.lblStep4.Size = new System.Drawing.Size(210, 25);
            this.lblStep4.TabIndex = 3;
            this.lblStep4.Text = "❹ Nhập dữ liệu";
            this.lblStep4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlBottomBar
            // 
            this.pnlBottomBar.BackColor = System.Drawing.Color.FromArgb(248, 249, 250);
            this.pnlBottomBar.Controls.Add(this.btnCancel);
            this.pnlBottomBar.Controls.Add(this.btnBack);
            this.pnlBottomBar.Controls.Add(this.btnNext);
            this.pnlBottomBar.Controls.Add(this.btnImport);
            this.pnlBottomBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottomBar.Location = new System.Drawing.Point(10, 555);
            this.pnlBottomBar.Name = "pnlBottomBar";
            this.pnlBottomBar.Size = new System.Drawing.Size(964, 55);
            this.pnlBottomBar.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.BackColor = System.Drawing.Color.White;
            this.btnCancel.BorderRadius = 5;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnCancel.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnCancel.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnCancel.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnCancel.IconSize = 22;
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnCancel.Location = new System.Drawing.Point(610, 12);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Padding = new System.Windows.Forms.Padding(1);
            this.btnCancel.Size = new System.Drawing.Size(100, 32);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Hủy bỏ";
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCancel.UseThemeColor = true;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnBack
            // 
            this.btnBack.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnBack.BackColor = System.Drawing.Color.White;
            this.btnBack.BorderRadius = 5;
            this.btnBack.Enabled = false;
            this.btnBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBack.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnBack.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnBack.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnBack.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnBack.IconSize = 22;
            this.btnBack.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnBack.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnBack.Location = new System.Drawing.Point(720, 12);
            this.btnBack.Name = "btnBack";
            this.btnBack.Padding = new System.Windows.Forms.Padding(1);
            this.btnBack.Size = new System.Drawing.Size(100, 32);
            this.btnBack.TabIndex = 1;
            this.btnBack.Text = "< Quay lại";
            this.btnBack.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnBack.UseThemeColor = true;
            this.btnBack.UseVisualStyleBackColor = false;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnNext.BackColor = System.Drawing.Color.White;
            this.btnNext.BorderRadius = 5;
            this.btnNext.BorderSize = 1;
            this.btnNext.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNext.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNext.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnNext.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnNext.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnNext.IconSize = 22;
            this.btnNext.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnNext.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnNext.Location = new System.Drawing.Point(830, 12);
            this.btnNext.Name = "btnNext";
            this.btnNext.Padding = new System.Windows.Forms.Padding(1);
            this.btnNext.Size = new System.Drawing.Size(115, 32);
            this.btnNext.TabIndex = 2;
            this.btnNext.Text = "Tiếp tục >";
            this.btnNext.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnNext.UseThemeColor = true;
            this.btnNext.UseVisualStyleBackColor = false;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnImport
            // 
            this.btnImport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnImport.BackColor = System.Drawing.Color.White;
            this.btnImport.BorderRadius = 5;
            this.btnImport.BorderSize = 1;
            this.btnImport.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImport.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnImport.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnImport.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnImport.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnImport.IconSize = 22;
            this.btnImport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnImport.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnImport.Location = new System.Drawing.Point(830, 12);
            this.btnImport.Name = "btnImport";
            this.btnImport.Padding = new System.Windows.Forms.Padding(1);
            this.btnImport.Size = new System.Drawing.Size(115, 32);
            this.btnImport.TabIndex = 3;
            this.btnImport.Text = "Import dữ liệu";
            this.btnImport.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnImport.UseThemeColor = true;
            this.btnImport.UseVisualStyleBackColor = false;
            this.btnImport.Visible = false;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // pnlMainContainer
            // 
            this.pnlMainContainer.Controls.Add(this.pnlStep1);
            this.pnlMainContainer.Controls.Add(this.pnlStep2);
            this.pnlMainContainer.Controls.Add(this.pnlStep3);
            this.pnlMainContainer.Controls.Add(this.pnlStep4);
            this.pnlMainContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMainContainer.Location = new System.Drawing.Point(10, 105);
            this.pnlMainContainer.Name = "pnlMainContainer";
            this.pnlMainContainer.Padding = new System.Windows.Forms.Padding(15);
            this.pnlMainContainer.Size = new System.Drawing.Size(964, 450);
            this.pnlMainContainer.TabIndex = 1;
            // 
            // pnlStep1
            // 
            this.pnlStep1.Controls.Add(this.grpSelectType);
            this.pnlStep1.Controls.Add(this.grpFileSelect);
            this.pnlStep1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStep1.Location = new System.Drawing.Point(15, 15);
            this.pnlStep1.Name = "pnlStep1";
            this.pnlStep1.Size = new System.Drawing.Size(934, 420);
            this.pnlStep1.TabIndex = 0;
            // 
            // grpSelectType
            // 
            this.grpSelectType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.grpSelectType.Controls.Add(this.radHangHoa);
            this.grpSelectType.Controls.Add(this.radKhachHang);
            this.grpSelectType.Controls.Add(this.radNhaCungCap);
            this.grpSelectType.Controls.Add(this.radNhanVien);
            this.grpSelectType.Controls.Add(this.radBangGia);
            this.grpSelectType.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.grpSelectType.Location = new System.Drawing.Point(15, 15);
            this.grpSelectType.Name = "grpSelectType";
            this.grpSelectType.Size = new System.Drawing.Size(920, 75);
            this.grpSelectType.TabIndex = 0;
            this.grpSelectType.TabStop = false;
            this.grpSelectType.Text = "1. Chọn loại danh mục cần import";
            // 
            // radHangHoa
            // 
            this.radHangHoa.AutoSize = true;
            this.radHangHoa.Checked = true;
            this.radHangHoa.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.radHangHoa.Location = new System.Drawing.Point(20, 32);
            this.radHangHoa.Name = "radHangHoa";
            this.radHangHoa.Size = new System.Drawing.Size(145, 21);
            this.radHangHoa.TabIndex = 0;
            this.radHangHoa.TabStop = true;
            this.radHangHoa.Text = "Danh mục Hàng hóa";
            this.radHangHoa.UseVisualStyleBackColor = true;
            this.radHangHoa.CheckedChanged += new System.EventHandler(this.ImportType_CheckedChanged);
            // 
            // radKhachHang
            // 
            this.radKhachHang.AutoSize = true;
            this.radKhachHang.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.radKhachHang.Location = new System.Drawing.Point(180, 32);
            this.radKhachHang.Name = "radKhachHang";
            this.radKhachHang.Size = new System.Drawing.Size(156, 21);
            this.radKhachHang.TabIndex = 1;
            this.radKhachHang.Text = "Danh mục Khách hàng";
            this.radKhachHang.UseVisualStyleBackColor = true;
            this.radKhachHang.CheckedChanged += new System.EventHandler(this.ImportType_CheckedChanged);
            // 
            // radNhaCungCap
            // 
            this.radNhaCungCap.AutoSize = true;
            this.radNhaCungCap.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.radNhaCungCap.Location = new System.Drawing.Point(360, 32);
            this.radNhaCungCap.Name = "radNhaCungCap";
            this.radNhaCungCap.Size = new System.Drawing.Size(169, 21);
            this.radNhaCungCap.TabIndex = 2;
            this.radNhaCungCap.Text = "Danh mục Nhà cung cấp";
            this.radNhaCungCap.UseVisualStyleBackColor = true;
            this.radNhaCungCap.CheckedChanged += new System.EventHandler(this.ImportType_CheckedChanged);
            // 
            // radNhanVien
            // 
            this.radNhanVien.AutoSize = true;
            this.radNhanVien.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.radNhanVien.Location = new System.Drawing.Point(550, 32);
            this.radNhanVien.Name = "radNhanVien";
            this.radNhanVien.Size = new System.Drawing.Size(146, 21);
            this.radNhanVien.TabIndex = 3;
            this.radNhanVien.Text = "Danh mục Nhân viên";
            this.radNhanVien.UseVisualStyleBackColor = true;
            this.radNhanVien.CheckedChanged += new System.EventHandler(this.ImportType_CheckedChanged);
            // 
            // radBangGia
            // 
            this.radBangGia.AutoSize = true;
            this.radBangGia.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.radBangGia.Location = new System.Drawing.Point(720, 32);
            this.radBangGia.Name = "radBangGia";
            this.radBangGia.Size = new System.Drawing.Size(139, 21);
            this.radBangGia.TabIndex = 4;
            this.radBangGia.Text = "Danh mục Bảng giá";
            this.radBangGia.UseVisualStyleBackColor = true;
            this.radBangGia.CheckedChanged += new System.EventHandler(this.ImportType_CheckedChanged);
            // 
            // grpFileSelect
            // 
            this.grpFileSelect.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.grpFileSelect.Controls.Add(this.fileUpload);
            this.grpFileSelect.Controls.Add(this.cboSheet);
            this.grpFileSelect.Controls.Add(this.cboBangGiaTarget);
            this.grpFileSelect.Controls.Add(this.lblFileInfo);
            this.grpFileSelect.Controls.Add(this.lblDetectedRows);
            this.grpFileSelect.Controls.Add(this.lblDetectedCols);
            this.grpFileSelect.Controls.Add(this.lnkDownloadTemplate);
            this.grpFileSelect.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.grpFileSelect.Location = new System.Drawing.Point(15, 105);
            this.grpFileSelect.Name = "grpFileSelect";
            this.grpFileSelect.Size = new System.Drawing.Size(920, 350);
            this.grpFileSelect.TabIndex = 1;
            this.grpFileSelect.TabStop = false;
            this.grpFileSelect.Text = "2. Chọn file Excel & Cấu hình Sheet";
            // 
            // fileUpload
            // 
            this.fileUpload.AllowDrop = true;
            this.fileUpload.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.fileUpload.BackColor = System.Drawing.Color.FromArgb(250, 251, 253);
            this.fileUpload.Location = new System.Drawing.Point(30, 30);
            this.fileUpload.MinimumSize = new System.Drawing.Size(360, 86);
            this.fileUpload.Name = "fileUpload";
            this.fileUpload.Padding = new System.Windows.Forms.Padding(16);
            this.fileUpload.Size = new System.Drawing.Size(860, 96);
            this.fileUpload.TabIndex = 0;
            this.fileUpload.FileSelected += new System.EventHandler(this.fileUpload_FileSelected);
            // 
            // cboSheet
            // 
            this.cboSheet.aaLabel = "Chọn Sheet:";
            this.cboSheet.aaLabelWidth = 150;
            this.cboSheet.aaParaNameFilter = null;
            this.cboSheet.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboSheet.BackColor = System.Drawing.Color.White;
            this.cboSheet.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboSheet.Label = "Chọn Sheet:";
            this.cboSheet.Location = new System.Drawing.Point(30, 145);
            this.cboSheet.Name = "cboSheet";
            this.cboSheet.Size = new System.Drawing.Size(430, 25);
            this.cboSheet.TabIndex = 3;
            this.cboSheet.aaItemChanged += new System.EventHandler(this.cboSheet_SelectedIndexChanged);
            // 
            // cboBangGiaTarget
            // 
            this.cboBangGiaTarget.aaLabel = "Nhập vào Bảng giá:";
            this.cboBangGiaTarget.aaLabelWidth = 150;
            this.cboBangGiaTarget.aaParaNameFilter = null;
            this.cboBangGiaTarget.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboBangGiaTarget.BackColor = System.Drawing.Color.White;
            this.cboBangGiaTarget.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboBangGiaTarget.Label = "Nhập vào Bảng giá:";
            this.cboBangGiaTarget.Location = new System.Drawing.Point(30, 185);
            this.cboBangGiaTarget.Name = "cboBangGiaTarget";
            this.cboBangGiaTarget.Size = new System.Drawing.Size(430, 25);
            this.cboBangGiaTarget.TabIndex = 8;
            this.cboBangGiaTarget.Visible = false;
            // 
            // lblFileInfo
            // 
            this.lblFileInfo.AutoSize = true;
            this.lblFileInfo.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblFileInfo.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblFileInfo.Location = new System.Drawing.Point(30, 230);
            this.lblFileInfo.Name = "lblFileInfo";
            this.lblFileInfo.Size = new System.Drawing.Size(107, 17);
            this.lblFileInfo.TabIndex = 9;
            this.lblFileInfo.Text = "Kích thước file: --";
            // 
            // lblDetectedRows
            // 
            this.lblDetectedRows.AutoSize = true;
            this.lblDetectedRows.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblDetectedRows.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblDetectedRows.Location = new System.Drawing.Point(30, 260);
            this.lblDetectedRows.Name = "lblDetectedRows";
            this.lblDetectedRows.Size = new System.Drawing.Size(133, 17);
            this.lblDetectedRows.TabIndex = 10;
            this.lblDetectedRows.Text = "Số dòng phát hiện: --";
            // 
            // lblDetectedCols
            // 
            this.lblDetectedCols.AutoSize = true;
            this.lblDetectedCols.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblDetectedCols.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblDetectedCols.Location = new System.Drawing.Point(250, 260);
            this.lblDetectedCols.Name = "lblDetectedCols";
            this.lblDetectedCols.Size = new System.Drawing.Size(120, 17);
            this.lblDetectedCols.TabIndex = 11;
            this.lblDetectedCols.Text = "Số cột phát hiện: --";
            // 
            // lnkDownloadTemplate
            // 
            this.lnkDownloadTemplate.AutoSize = true;
            this.lnkDownloadTemplate.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lnkDownloadTemplate.Location = new System.Drawing.Point(30, 290);
            this.lnkDownloadTemplate.Name = "lnkDownloadTemplate";
            this.lnkDownloadTemplate.Size = new System.Drawing.Size(142, 17);
            this.lnkDownloadTemplate.TabIndex = 12;
            this.lnkDownloadTemplate.TabStop = true;
            this.lnkDownloadTemplate.Text = "📥 Mở file Excel mẫu...";
            this.lnkDownloadTemplate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDownloadTemplate_LinkClicked);
            // 
            // pnlStep2
            // 
            this.pnlStep2.Controls.Add(this.gColumns);
            this.pnlStep2.Controls.Add(this.pnlMappingSummary);
            this.pnlStep2.Controls.Add(this.pnlPriceListMapping);
            this.pnlStep2.Controls.Add(this.lblMappingAlert);
            this.pnlStep2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStep2.Location = new System.Drawing.Point(15, 15);
            this.pnlStep2.Name = "pnlStep2";
            this.pnlStep2.Size = new System.Drawing.Size(934, 420);
            this.pnlStep2.TabIndex = 1;
            this.pnlStep2.Visible = false;
            // 
            // gColumns
            // 
            this.gColumns.aaColNotNull = "";
            this.gColumns.BackColor = System.Drawing.Color.FromArgb(248, 251, 255);
            this.gColumns.DeleteRowAction = null;
            this.gColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gColumns.EditorText = "";
            this.gColumns.ExtendLastCol = true;
            this.gColumns.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.gColumns.ForeColor = System.Drawing.Color.Black;
            this.gColumns.HideGroupedColumns = true;
            this.gColumns.Location = new System.Drawing.Point(0, 50);
            this.gColumns.Name = "gColumns";
            this.gColumns.Size = new System.Drawing.Size(934, 250);
            this.gColumns.TabIndex = 1;
            // 
            // pnlMappingSummary
            // 
            this.pnlMappingSummary.BackColor = System.Drawing.Color.FromArgb(245, 247, 250);
            this.pnlMappingSummary.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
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
            this.pnlMappingSummary.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlMappingSummary.Location = new System.Drawing.Point(0, 0);
            this.pnlMappingSummary.Name = "pnlMappingSummary";
            this.pnlMappingSummary.Size = new System.Drawing.Size(934, 50);
            this.pnlMappingSummary.TabIndex = 0;
            // 
            // lblHeaderRowTitle
            // 
            this.lblHeaderRowTitle.AutoSize = true;
            this.lblHeaderRowTitle.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblHeaderRowTitle.Location = new System.Drawing.Point(8, 16);
            this.lblHeaderRowTitle.Name = "lblHeaderRowTitle";
            this.lblHeaderRowTitle.Size = new System.Drawing.Size(61, 15);
            this.lblHeaderRowTitle.TabIndex = 0;
            this.lblHeaderRowTitle.Text = "Dòng đầu:";
            // 
            // txtDocTuViTri
            // 
            this.txtDocTuViTri.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtDocTuViTri.aaLabelWidth = 0;
            this.txtDocTuViTri.aaMultiline = false;
            this.txtDocTuViTri.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDocTuViTri.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDocTuViTri.BackColor = System.Drawing.Color.White;
            this.txtDocTuViTri.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtDocTuViTri.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDocTuViTri.Label = "";
            this.txtDocTuViTri.Location = new System.Drawing.Point(73, 11);
            this.txtDocTuViTri.MaxLength = 0;
            this.txtDocTuViTri.Name = "txtDocTuViTri";
            this.txtDocTuViTri.PasswordChar = '\0';
            this.txtDocTuViTri.Size = new System.Drawing.Size(42, 27);
            this.txtDocTuViTri.TabIndex = 1;
            this.txtDocTuViTri.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtDocTuViTri_TextChanged);
            // 
            // chkHeader
            // 
            this.chkHeader.AutoSize = true;
            this.chkHeader.Checked = true;
            this.chkHeader.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkHeader.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.chkHeader.Location = new System.Drawing.Point(122, 15);
            this.chkHeader.Name = "chkHeader";
            this.chkHeader.Size = new System.Drawing.Size(83, 19);
            this.chkHeader.TabIndex = 2;
            this.chkHeader.Text = "Có tiêu đề";
            this.chkHeader.UseVisualStyleBackColor = true;
            this.chkHeader.CheckedChanged += new System.EventHandler(this.chkHeader_CheckedChanged);
            // 
            // lblTotalRowsStat
            // 
            this.lblTotalRowsStat.AutoSize = true;
            this.lblTotalRowsStat.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.lblTotalRowsStat.Location = new System.Drawing.Point(215, 16);
            this.lblTotalRowsStat.Name = "lblTotalRowsStat";
            this.lblTotalRowsStat.Size = new System.Drawing.Size(79, 15);
            this.lblTotalRowsStat.TabIndex = 2;
            this.lblTotalRowsStat.Text = "Tổng: 0";
            // 
            // lblMappedColsStat
            // 
            this.lblMappedColsStat.AutoSize = true;
            this.lblMappedColsStat.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblMappedColsStat.ForeColor = System.Drawing.Color.Green;
            this.lblMappedColsStat.Location = new System.Drawing.Point(305, 16);
            this.lblMappedColsStat.Name = "lblMappedColsStat";
            this.lblMappedColsStat.Size = new System.Drawing.Size(71, 15);
            this.lblMappedColsStat.TabIndex = 3;
            this.lblMappedColsStat.Text = "Đã map: 0/0";
            // 
            // lblUnmappedColsStat
            // 
            this.lblUnmappedColsStat.AutoSize = true;
            this.lblUnmappedColsStat.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblUnmappedColsStat.ForeColor = System.Drawing.Color.DarkOrange;
            this.lblUnmappedColsStat.Location = new System.Drawing.Point(390, 16);
            this.lblUnmappedColsStat.Name = "lblUnmappedColsStat";
            this.lblUnmappedColsStat.Size = new System.Drawing.Size(74, 15);
            this.lblUnmappedColsStat.TabIndex = 4;
            this.lblUnmappedColsStat.Text = "Chưa map: 0";
            // 
            // lblRequiredStat
            // 
            this.lblRequiredStat.AutoSize = true;
            this.lblRequiredStat.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.lblRequiredStat.ForeColor = System.Drawing.Color.Red;
            this.lblRequiredStat.Location = new System.Drawing.Point(475, 16);
            this.lblRequiredStat.Name = "lblRequiredStat";
            this.lblRequiredStat.Size = new System.Drawing.Size(129, 15);
            this.lblRequiredStat.TabIndex = 5;
            this.lblRequiredStat.Text = "Bắt buộc: ✔ Khớp";
            // 
            // lblAutoMappedStat
            // 
            this.lblAutoMappedStat.AutoSize = true;
            this.lblAutoMappedStat.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblAutoMappedStat.Location = new System.Drawing.Point(540, 16);
            this.lblAutoMappedStat.Name = "lblAutoMappedStat";
            this.lblAutoMappedStat.Size = new System.Drawing.Size(91, 15);
            this.lblAutoMappedStat.TabIndex = 6;
            this.lblAutoMappedStat.Text = "Tự động map: 0";
            this.lblAutoMappedStat.Visible = false;
            // 
            // btnAutoMap
            // 
            this.btnAutoMap.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnAutoMap.BackColor = System.Drawing.Color.White;
            this.btnAutoMap.BorderRadius = 5;
            this.btnAutoMap.BorderSize = 1;
            this.btnAutoMap.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnAutoMap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAutoMap.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAutoMap.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnAutoMap.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnAutoMap.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnAutoMap.IconSize = 22;
            this.btnAutoMap.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAutoMap.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnAutoMap.Location = new System.Drawing.Point(735, 9);
            this.btnAutoMap.Name = "btnAutoMap";
            this.btnAutoMap.Padding = new System.Windows.Forms.Padding(1);
            this.btnAutoMap.Size = new System.Drawing.Size(92, 30);
            this.btnAutoMap.TabIndex = 7;
            this.btnAutoMap.Text = "🪄 Auto Map";
            this.btnAutoMap.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAutoMap.UseThemeColor = true;
            this.btnAutoMap.UseVisualStyleBackColor = false;
            this.btnAutoMap.Click += new System.EventHandler(this.btnAutoMap_Click);
            // 
            // btnResetMap
            // 
            this.btnResetMap.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnResetMap.BackColor = System.Drawing.Color.White;
            this.btnResetMap.BorderRadius = 5;
            this.btnResetMap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnResetMap.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnResetMap.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnResetMap.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnResetMap.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnResetMap.IconSize = 22;
            this.btnResetMap.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnResetMap.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnResetMap.Location = new System.Drawing.Point(832, 9);
            this.btnResetMap.Name = "btnResetMap";
            this.btnResetMap.Padding = new System.Windows.Forms.Padding(1);
            this.btnResetMap.Size = new System.Drawing.Size(88, 30);
            this.btnResetMap.TabIndex = 8;
            this.btnResetMap.Text = "🔄 Reset";
            this.btnResetMap.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnResetMap.UseThemeColor = true;
            this.btnResetMap.UseVisualStyleBackColor = false;
            this.btnResetMap.Click += new System.EventHandler(this.btnResetMap_Click);
            // 
            // pnlPriceListMapping
            // 
            this.pnlPriceListMapping.Controls.Add(this.cboBGSi);
            this.pnlPriceListMapping.Controls.Add(this.cboBGLe);
            this.pnlPriceListMapping.Controls.Add(this.cboBGMua);
            this.pnlPriceListMapping.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlPriceListMapping.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.pnlPriceListMapping.Location = new System.Drawing.Point(0, 300);
            this.pnlPriceListMapping.Name = "pnlPriceListMapping";
            this.pnlPriceListMapping.Size = new System.Drawing.Size(934, 90);
            this.pnlPriceListMapping.TabIndex = 2;
            this.pnlPriceListMapping.TabStop = false;
            this.pnlPriceListMapping.Text = "Ghép cột đơn giá từ Excel vào Bảng giá hệ thống";
            this.pnlPriceListMapping.Visible = false;
            // 
            // cboBGSi
            // 
            this.cboBGSi.aaLabel = "Giá bán / Sỉ:";
            this.cboBGSi.aaLabelWidth = 110;
            this.cboBGSi.aaParaNameFilter = null;
            this.cboBGSi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboBGSi.BackColor = System.Drawing.Color.White;
            this.cboBGSi.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboBGSi.Label = "Giá bán / Sỉ:";
            this.cboBGSi.Location = new System.Drawing.Point(15, 30);
            this.cboBGSi.Name = "cboBGSi";
            this.cboBGSi.Size = new System.Drawing.Size(280, 25);
            this.cboBGSi.TabIndex = 0;
            // 
            // cboBGLe
            // 
            this.cboBGLe.aaLabel = "Giá lẻ:";
            this.cboBGLe.aaLabelWidth = 80;
            this.cboBGLe.aaParaNameFilter = null;
            this.cboBGLe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboBGLe.BackColor = System.Drawing.Color.White;
            this.cboBGLe.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboBGLe.Label = "Giá lẻ:";
            this.cboBGLe.Location = new System.Drawing.Point(320, 30);
            this.cboBGLe.Name = "cboBGLe";
            this.cboBGLe.Size = new System.Drawing.Size(260, 25);
            this.cboBGLe.TabIndex = 1;
            // 
            // cboBGMua
            // 
            this.cboBGMua.aaLabel = "Giá mua:";
            this.cboBGMua.aaLabelWidth = 75;
            this.cboBGMua.aaParaNameFilter = null;
            this.cboBGMua.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboBGMua.BackColor = System.Drawing.Color.White;
            this.cboBGMua.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboBGMua.Label = "Giá mua:";
            this.cboBGMua.Location = new System.Drawing.Point(600, 30);
            this.cboBGMua.Name = "cboBGMua";
            this.cboBGMua.Size = new System.Drawing.Size(260, 25);
            this.cboBGMua.TabIndex = 2;
            // 
            // lblMappingAlert
            // 
            this.lblMappingAlert.BackColor = System.Drawing.Color.FromArgb(255, 243, 205);
            this.lblMappingAlert.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblMappingAlert.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.lblMappingAlert.ForeColor = System.Drawing.Color.FromArgb(133, 100, 4);
            this.lblMappingAlert.Location = new System.Drawing.Point(0, 390);
            this.lblMappingAlert.Name = "lblMappingAlert";
            this.lblMappingAlert.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.lblMappingAlert.Size = new System.Drawing.Size(934, 30);
            this.lblMappingAlert.TabIndex = 3;
            this.lblMappingAlert.Text = "⚠\uFE0F Vui lòng đối chiếu các cột Excel với hệ thống trước khi tiếp tục.";
            // 
            // pnlStep3
            // 
            this.pnlStep3.Controls.Add(this.gPreview);
            this.pnlStep3.Controls.Add(this.pnlPreviewFilter);
            this.pnlStep3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStep3.Location = new System.Drawing.Point(15, 15);
            this.pnlStep3.Name = "pnlStep3";
            this.pnlStep3.Size = new System.Drawing.Size(934, 420);
            this.pnlStep3.TabIndex = 2;
            this.pnlStep3.Visible = false;
            // 
            // gPreview
            // 
            this.gPreview.aaColNotNull = "";
            this.gPreview.BackColor = System.Drawing.Color.FromArgb(248, 251, 255);
            this.gPreview.DeleteRowAction = null;
            this.gPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gPreview.EditorText = "";
            this.gPreview.ExtendLastCol = true;
            this.gPreview.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.gPreview.ForeColor = System.Drawing.Color.Black;
            this.gPreview.HideGroupedColumns = true;
            this.gPreview.Location = new System.Drawing.Point(0, 45);
            this.gPreview.Name = "gPreview";
            this.gPreview.Size = new System.Drawing.Size(934, 375);
            this.gPreview.TabIndex = 1;
            // 
            // pnlPreviewFilter
            // 
            this.pnlPreviewFilter.Controls.Add(this.radFilterAll);
            this.pnlPreviewFilter.Controls.Add(this.radFilterValid);
            this.pnlPreviewFilter.Controls.Add(this.radFilterInvalid);
            this.pnlPreviewFilter.Controls.Add(this.lblPreviewSummary);
            this.pnlPreviewFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlPreviewFilter.Location = new System.Drawing.Point(0, 0);
            this.pnlPreviewFilter.Name = "pnlPreviewFilter";
            this.pnlPreviewFilter.Size = new System.Drawing.Size(934, 45);
            this.pnlPreviewFilter.TabIndex = 0;
            // 
            // radFilterAll
            // 
            this.radFilterAll.AutoSize = true;
            this.radFilterAll.Checked = true;
            this.radFilterAll.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.radFilterAll.Location = new System.Drawing.Point(15, 12);
            this.radFilterAll.Name = "radFilterAll";
            this.radFilterAll.Size = new System.Drawing.Size(105, 19);
            this.radFilterAll.TabIndex = 0;
            this.radFilterAll.TabStop = true;
            this.radFilterAll.Text = "Tất cả dòng (0)";
            this.radFilterAll.UseVisualStyleBackColor = true;
            this.radFilterAll.CheckedChanged += new System.EventHandler(this.FilterPreview_CheckedChanged);
            // 
            // radFilterValid
            // 
            this.radFilterValid.AutoSize = true;
            this.radFilterValid.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.radFilterValid.ForeColor = System.Drawing.Color.Green;
            this.radFilterValid.Location = new System.Drawing.Point(145, 12);
            this.radFilterValid.Name = "radFilterValid";
            this.radFilterValid.Size = new System.Drawing.Size(107, 19);
            this.radFilterValid.TabIndex = 1;
            this.radFilterValid.Text = "Dòng hợp lệ (0)";
            this.radFilterValid.UseVisualStyleBackColor = true;
            this.radFilterValid.CheckedChanged += new System.EventHandler(this.FilterPreview_CheckedChanged);
            // 
            // radFilterInvalid
            // 
            this.radFilterInvalid.AutoSize = true;
            this.radFilterInvalid.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.radFilterInvalid.ForeColor = System.Drawing.Color.Red;
            this.radFilterInvalid.Location = new System.Drawing.Point(275, 12);
            this.radFilterInvalid.Name = "radFilterInvalid";
            this.radFilterInvalid.Size = new System.Drawing.Size(157, 19);
            this.radFilterInvalid.TabIndex = 2;
            this.radFilterInvalid.Text = "Dòng có lỗi/cảnh báo (0)";
            this.radFilterInvalid.UseVisualStyleBackColor = true;
            this.radFilterInvalid.CheckedChanged += new System.EventHandler(this.FilterPreview_CheckedChanged);
            // 
            // lblPreviewSummary
            // 
            this.lblPreviewSummary.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblPreviewSummary.AutoSize = true;
            this.lblPreviewSummary.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.lblPreviewSummary.Location = new System.Drawing.Point(660, 14);
            this.lblPreviewSummary.Name = "lblPreviewSummary";
            this.lblPreviewSummary.Size = new System.Drawing.Size(237, 15);
            this.lblPreviewSummary.TabIndex = 3;
            this.lblPreviewSummary.Text = "Sẵn sàng import: 0 hợp lệ / 0 cần kiểm tra";
            // 
            // pnlStep4
            // 
            this.pnlStep4.Controls.Add(this.gLog);
            this.pnlStep4.Controls.Add(this.lblResultSummary);
            this.pnlStep4.Controls.Add(this.lblProgressCount);
            this.pnlStep4.Controls.Add(this.pgrImport);
            this.pnlStep4.Controls.Add(this.lblProgressStatus);
            this.pnlStep4.Controls.Add(this.btnExportLog);
            this.pnlStep4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStep4.Location = new System.Drawing.Point(15, 15);
            this.pnlStep4.Name = "pnlStep4";
            this.pnlStep4.Size = new System.Drawing.Size(934, 420);
            this.pnlStep4.TabIndex = 3;
            this.pnlStep4.Visible = false;
            // 
            // gLog
            // 
            this.gLog.aaColNotNull = "";
            this.gLog.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gLog.BackColor = System.Drawing.Color.FromArgb(248, 251, 255);
            this.gLog.DeleteRowAction = null;
            this.gLog.EditorText = "";
            this.gLog.ExtendLastCol = true;
            this.gLog.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.gLog.ForeColor = System.Drawing.Color.Black;
            this.gLog.HideGroupedColumns = true;
            this.gLog.Location = new System.Drawing.Point(15, 135);
            this.gLog.Name = "gLog";
            this.gLog.Size = new System.Drawing.Size(904, 270);
            this.gLog.TabIndex = 5;
            // 
            // lblResultSummary
            // 
            this.lblResultSummary.AutoSize = true;
            this.lblResultSummary.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblResultSummary.ForeColor = System.Drawing.Color.Green;
            this.lblResultSummary.Location = new System.Drawing.Point(15, 105);
            this.lblResultSummary.Name = "lblResultSummary";
            this.lblResultSummary.Size = new System.Drawing.Size(73, 17);
            this.lblResultSummary.TabIndex = 3;
            this.lblResultSummary.Text = "Kết quả: --";
            // 
            // lblProgressCount
            // 
            this.lblProgressCount.AutoSize = true;
            this.lblProgressCount.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblProgressCount.Location = new System.Drawing.Point(15, 75);
            this.lblProgressCount.Name = "lblProgressCount";
            this.lblProgressCount.Size = new System.Drawing.Size(134, 15);
            this.lblProgressCount.TabIndex = 2;
            this.lblProgressCount.Text = "Tiến độ: 0 / 0 dòng (0%)";
            // 
            // pgrImport
            // 
            this.pgrImport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pgrImport.ChannelColor = System.Drawing.Color.LightSteelBlue;
            this.pgrImport.ChannelHeight = 6;
            this.pgrImport.Customizable = true;
            this.pgrImport.ForeBackColor = System.Drawing.Color.RoyalBlue;
            this.pgrImport.ForeColor = System.Drawing.Color.White;
            this.pgrImport.Location = new System.Drawing.Point(15, 45);
            this.pgrImport.Name = "pgrImport";
            this.pgrImport.ShowMaximum = false;
            this.pgrImport.ShowValue = PrineVo.RJControls.FlatTrackBarValuePosition.Right;
            this.pgrImport.Size = new System.Drawing.Size(904, 25);
            this.pgrImport.SliderColor = System.Drawing.Color.RoyalBlue;
            this.pgrImport.SliderHeight = 6;
            this.pgrImport.SymbolAfter = "";
            this.pgrImport.SymbolBefore = "";
            this.pgrImport.TabIndex = 1;
            // 
            // lblProgressStatus
            // 
            this.lblProgressStatus.AutoSize = true;
            this.lblProgressStatus.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.lblProgressStatus.Location = new System.Drawing.Point(15, 15);
            this.lblProgressStatus.Name = "lblProgressStatus";
            this.lblProgressStatus.Size = new System.Drawing.Size(166, 19);
            this.lblProgressStatus.TabIndex = 0;
            this.lblProgressStatus.Text = "Đang chuẩn bị import...";
            // 
            // btnExportLog
            // 
            this.btnExportLog.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnExportLog.BackColor = System.Drawing.Color.White;
            this.btnExportLog.BorderRadius = 5;
            this.btnExportLog.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExportLog.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnExportLog.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnExportLog.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnExportLog.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnExportLog.IconSize = 22;
            this.btnExportLog.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExportLog.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnExportLog.Location = new System.Drawing.Point(794, 98);
            this.btnExportLog.Name = "btnExportLog";
            this.btnExportLog.Padding = new System.Windows.Forms.Padding(1);
            this.btnExportLog.Size = new System.Drawing.Size(125, 30);
            this.btnExportLog.TabIndex = 4;
            this.btnExportLog.Text = "📥 Xuất log Excel";
            this.btnExportLog.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnExportLog.UseThemeColor = true;
            this.btnExportLog.UseVisualStyleBackColor = false;
            this.btnExportLog.Click += new System.EventHandler(this.btnExportLog_Click);
            // 
            // S02F_ImportExcelStepper
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 620);
            this.Controls.Add(this.pnlMainContainer);
            this.Controls.Add(this.pnlBottomBar);
            this.Controls.Add(this.pnlTopHeader);
            this.Name = "S02F_ImportExcelStepper";
            this.Text = "Nhập dữ liệu từ Excel";
            this.Load += new System.EventHandler(this.S02F_ImportExcelStepper_Load);
            this.Controls.SetChildIndex(this.pnlTopHeader, 0);
            this.Controls.SetChildIndex(this.pnlBottomBar, 0);
            this.Controls.SetChildIndex(this.pnlMainContainer, 0);
            this.Controls.SetChildIndex(this.flpButtons, 0);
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

        #endregion

        private System.Windows.Forms.Panel pnlTopHeader;
        private System.Windows.Forms.Label lblStep1;
        private System.Windows.Forms.Label lblStep2;
        private System.Windows.Forms.Label lblStep3;
        private System.Windows.Forms.Label lblStep4;
        private System.Windows.Forms.Panel pnlBottomBar;
        private FontAwesome.Sharp.SecondaryButton btnBack;
        private FontAwesome.Sharp.NormalButton btnNext;
        private FontAwesome.Sharp.NormalButton btnImport;
        private FontAwesome.Sharp.SecondaryButton btnCancel;
        private System.Windows.Forms.Panel pnlMainContainer;
        private System.Windows.Forms.Panel pnlStep1;
        private System.Windows.Forms.GroupBox grpSelectType;
        private System.Windows.Forms.RadioButton radHangHoa;
        private System.Windows.Forms.RadioButton radKhachHang;
        private System.Windows.Forms.RadioButton radNhaCungCap;
        private System.Windows.Forms.RadioButton radNhanVien;
        private System.Windows.Forms.RadioButton radBangGia;
        private System.Windows.Forms.GroupBox grpFileSelect;
        private PrineVo.SydaraFileUpload fileUpload;
        private PrineVo.SydaraComboBox cboSheet;
        private System.Windows.Forms.CheckBox chkHeader;
        private PrineVo.TextEditor txtDocTuViTri;
        private PrineVo.SydaraComboBox cboBangGiaTarget;
        private System.Windows.Forms.Label lblFileInfo;
        private System.Windows.Forms.Label lblDetectedRows;
        private System.Windows.Forms.Label lblDetectedCols;
        private System.Windows.Forms.LinkLabel lnkDownloadTemplate;
        private System.Windows.Forms.Panel pnlStep2;
        private System.Windows.Forms.Panel pnlMappingSummary;
        private System.Windows.Forms.Label lblHeaderRowTitle;
        private System.Windows.Forms.Label lblTotalRowsStat;
        private System.Windows.Forms.Label lblMappedColsStat;
        private System.Windows.Forms.Label lblUnmappedColsStat;
        private System.Windows.Forms.Label lblRequiredStat;
        private System.Windows.Forms.Label lblAutoMappedStat;
        private FontAwesome.Sharp.NormalButton btnAutoMap;
        private FontAwesome.Sharp.SecondaryButton btnResetMap;
        private PrineVo.FlatGrid gColumns;
        private System.Windows.Forms.GroupBox pnlPriceListMapping;
        private PrineVo.SydaraComboBox cboBGSi;
        private PrineVo.SydaraComboBox cboBGLe;
        private PrineVo.SydaraComboBox cboBGMua;
        private System.Windows.Forms.Label lblMappingAlert;
        private System.Windows.Forms.Panel pnlStep3;
        private System.Windows.Forms.Panel pnlPreviewFilter;
        private System.Windows.Forms.RadioButton radFilterAll;
        private System.Windows.Forms.RadioButton radFilterValid;
        private System.Windows.Forms.RadioButton radFilterInvalid;
        private System.Windows.Forms.Label lblPreviewSummary;
        private PrineVo.FlatGrid gPreview;
        private System.Windows.Forms.Panel pnlStep4;
        private System.Windows.Forms.Label lblProgressStatus;
        private PrineVo.RJControls.FlatProgressBar pgrImport;
        private System.Windows.Forms.Label lblProgressCount;
        private System.Windows.Forms.Label lblResultSummary;
        private PrineVo.FlatGrid gLog;
        private FontAwesome.Sharp.SecondaryButton btnExportLog;
    }
}
