namespace EvteRo.Crm.QuanLyFile {
    partial class S12F_QuanLyFile {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            pnlBody = new System.Windows.Forms.Panel();
            pnlContentWrap = new System.Windows.Forms.Panel();
            pnlContent = new System.Windows.Forms.Panel();
            cardView = new FileCardView();
            listView = new FileListView();
            flpContentHeader = new System.Windows.Forms.FlowLayoutPanel();
            lblFolderTitle = new PrineVo.Controls.FlatLabel();
            lblFolderCount = new PrineVo.Controls.FlatLabel();
            pnlPreviewWrap = new System.Windows.Forms.Panel();
            pnlPreview = new System.Windows.Forms.Panel();
            tblInfo = new System.Windows.Forms.TableLayoutPanel();
            lblcLoai = new PrineVo.Controls.FlatLabel();
            lblvLoai = new PrineVo.Controls.FlatLabel();
            lblcKichThuoc = new PrineVo.Controls.FlatLabel();
            lblvKichThuoc = new PrineVo.Controls.FlatLabel();
            lblcNgayTao = new PrineVo.Controls.FlatLabel();
            lblvNgayTao = new PrineVo.Controls.FlatLabel();
            lblcNgaySua = new PrineVo.Controls.FlatLabel();
            lblvNgaySua = new PrineVo.Controls.FlatLabel();
            lblcDuongDan = new PrineVo.Controls.FlatLabel();
            lblvDuongDan = new PrineVo.Controls.FlatLabel();
            lblTenFile = new PrineVo.Controls.FlatLabel();
            pnlPreviewBox = new System.Windows.Forms.Panel();
            picPreview = new PrineVo.SydaraPictureBox();
            txtPreview = new System.Windows.Forms.TextBox();
            lblPreviewTitle = new PrineVo.Controls.FlatLabel();
            tblActions = new System.Windows.Forms.TableLayoutPanel();
            btnMo = new FontAwesome.Sharp.NormalButton();
            btnTaiXuong = new FontAwesome.Sharp.NormalButton();
            btnMoThuMuc = new FontAwesome.Sharp.NormalButton();
            btnChiaSe = new FontAwesome.Sharp.NormalButton();
            btnPhanQuyen = new FontAwesome.Sharp.NormalButton();
            pnlTreeWrap = new System.Windows.Forms.Panel();
            pnlTree = new System.Windows.Forms.Panel();
            trvFolders = new System.Windows.Forms.TreeView();
            imlTree = new System.Windows.Forms.ImageList(components);
            lblTreeTitle = new PrineVo.Controls.FlatLabel();
            pnlStatus = new System.Windows.Forms.Panel();
            lblStatus = new PrineVo.Controls.FlatLabel();
            lblHint = new PrineVo.Controls.FlatLabel();
            pnlToolbar = new System.Windows.Forms.Panel();
            btnBack = new FontAwesome.Sharp.NormalButton();
            btnUp = new FontAwesome.Sharp.NormalButton();
            btnRefresh = new FontAwesome.Sharp.NormalButton();
            flpBreadcrumb = new System.Windows.Forms.FlowLayoutPanel();
            txtSearch = new PrineVo.Controls.ModernSearchBox();
            btnViewGrid = new FontAwesome.Sharp.NormalButton();
            btnViewList = new FontAwesome.Sharp.NormalButton();
            btnNewFolder = new FontAwesome.Sharp.NormalButton();
            btnUpload = new FontAwesome.Sharp.NormalButton();
            btnGoogleDrive = new FontAwesome.Sharp.NormalButton();
            ctmItem = new PrineVo.Controls.FlatContextMenuStrip(components);
            ctmBackground = new PrineVo.Controls.FlatContextMenuStrip(components);
            ctmDrive = new PrineVo.Controls.FlatContextMenuStrip(components);
            pnlBody.SuspendLayout();
            pnlContentWrap.SuspendLayout();
            pnlContent.SuspendLayout();
            flpContentHeader.SuspendLayout();
            pnlPreviewWrap.SuspendLayout();
            pnlPreview.SuspendLayout();
            tblInfo.SuspendLayout();
            pnlPreviewBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picPreview).BeginInit();
            tblActions.SuspendLayout();
            pnlTreeWrap.SuspendLayout();
            pnlTree.SuspendLayout();
            pnlStatus.SuspendLayout();
            pnlToolbar.SuspendLayout();
            SuspendLayout();
            //
            // pnlBody
            //
            pnlBody.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlBody.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            pnlBody.Controls.Add(pnlContentWrap);
            pnlBody.Controls.Add(pnlPreviewWrap);
            pnlBody.Controls.Add(pnlTreeWrap);
            pnlBody.Controls.Add(pnlStatus);
            pnlBody.Controls.Add(pnlToolbar);
            pnlBody.Location = new System.Drawing.Point(0, 48);
            pnlBody.Name = "pnlBody";
            pnlBody.Padding = new System.Windows.Forms.Padding(12, 0, 12, 0);
            pnlBody.Size = new System.Drawing.Size(1280, 752);
            pnlBody.TabIndex = 0;
            //
            // pnlContentWrap
            //
            pnlContentWrap.Controls.Add(pnlContent);
            pnlContentWrap.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlContentWrap.Name = "pnlContentWrap";
            pnlContentWrap.Padding = new System.Windows.Forms.Padding(0);
            pnlContentWrap.TabIndex = 2;
            //
            // pnlContent  (nền trắng của khung giữa)
            //
            pnlContent.BackColor = System.Drawing.Color.White;
            pnlContent.Controls.Add(cardView);
            pnlContent.Controls.Add(listView);
            pnlContent.Controls.Add(flpContentHeader);
            pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlContent.Name = "pnlContent";
            pnlContent.Padding = new System.Windows.Forms.Padding(1);
            pnlContent.TabIndex = 0;
            //
            // cardView
            //
            cardView.AllowDrop = true;
            cardView.AutoScroll = true;
            cardView.BackColor = System.Drawing.Color.White;
            cardView.Dock = System.Windows.Forms.DockStyle.Fill;
            cardView.EmptyText = "Thư mục trống. Kéo thả file vào đây hoặc bấm Tải lên.";
            cardView.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            cardView.Name = "cardView";
            cardView.TabIndex = 0;
            //
            // listView
            //
            listView.AllowDrop = true;
            listView.BackColor = System.Drawing.Color.White;
            listView.Dock = System.Windows.Forms.DockStyle.Fill;
            listView.EmptyText = "Thư mục trống. Kéo thả file vào đây hoặc bấm Tải lên.";
            listView.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            listView.Name = "listView";
            listView.TabIndex = 1;
            listView.Visible = false;
            //
            // flpContentHeader
            //
            flpContentHeader.Controls.Add(lblFolderTitle);
            flpContentHeader.Controls.Add(lblFolderCount);
            flpContentHeader.Dock = System.Windows.Forms.DockStyle.Top;
            flpContentHeader.Name = "flpContentHeader";
            flpContentHeader.Padding = new System.Windows.Forms.Padding(10, 10, 0, 0);
            flpContentHeader.Size = new System.Drawing.Size(600, 42);
            flpContentHeader.TabIndex = 2;
            flpContentHeader.WrapContents = false;
            //
            // lblFolderTitle
            //
            lblFolderTitle.AutoSize = true;
            lblFolderTitle.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold);
            lblFolderTitle.ForeColor = System.Drawing.Color.FromArgb(31, 41, 51);
            lblFolderTitle.Name = "lblFolderTitle";
            lblFolderTitle.TabIndex = 0;
            lblFolderTitle.Text = "My Files";
            //
            // lblFolderCount
            //
            lblFolderCount.AutoSize = true;
            lblFolderCount.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            lblFolderCount.ForeColor = System.Drawing.Color.FromArgb(97, 110, 124);
            lblFolderCount.Margin = new System.Windows.Forms.Padding(6, 3, 0, 0);
            lblFolderCount.Name = "lblFolderCount";
            lblFolderCount.TabIndex = 1;
            lblFolderCount.Text = "0 mục";
            //
            // pnlPreviewWrap
            //
            pnlPreviewWrap.Controls.Add(pnlPreview);
            pnlPreviewWrap.Dock = System.Windows.Forms.DockStyle.Right;
            pnlPreviewWrap.Name = "pnlPreviewWrap";
            pnlPreviewWrap.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            pnlPreviewWrap.Size = new System.Drawing.Size(310, 600);
            pnlPreviewWrap.TabIndex = 3;
            //
            // pnlPreview
            //
            pnlPreview.BackColor = System.Drawing.Color.White;
            pnlPreview.Controls.Add(tblInfo);
            pnlPreview.Controls.Add(lblTenFile);
            pnlPreview.Controls.Add(pnlPreviewBox);
            pnlPreview.Controls.Add(lblPreviewTitle);
            pnlPreview.Controls.Add(tblActions);
            pnlPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlPreview.Name = "pnlPreview";
            pnlPreview.Padding = new System.Windows.Forms.Padding(12);
            pnlPreview.TabIndex = 0;
            //
            // tblInfo
            //
            tblInfo.AutoSize = true;
            tblInfo.ColumnCount = 2;
            tblInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 86F));
            tblInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tblInfo.Controls.Add(lblcLoai, 0, 0);
            tblInfo.Controls.Add(lblvLoai, 1, 0);
            tblInfo.Controls.Add(lblcKichThuoc, 0, 1);
            tblInfo.Controls.Add(lblvKichThuoc, 1, 1);
            tblInfo.Controls.Add(lblcNgayTao, 0, 2);
            tblInfo.Controls.Add(lblvNgayTao, 1, 2);
            tblInfo.Controls.Add(lblcNgaySua, 0, 3);
            tblInfo.Controls.Add(lblvNgaySua, 1, 3);
            tblInfo.Controls.Add(lblcDuongDan, 0, 4);
            tblInfo.Controls.Add(lblvDuongDan, 1, 4);
            tblInfo.Dock = System.Windows.Forms.DockStyle.Top;
            tblInfo.Name = "tblInfo";
            tblInfo.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            tblInfo.RowCount = 5;
            tblInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblInfo.Size = new System.Drawing.Size(276, 140);
            tblInfo.TabIndex = 3;
            //
            // lblcLoai
            //
            lblcLoai.AutoSize = true;
            lblcLoai.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblcLoai.ForeColor = System.Drawing.Color.FromArgb(97, 110, 124);
            lblcLoai.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            lblcLoai.Name = "lblcLoai";
            lblcLoai.Text = "Loại";
            //
            // lblvLoai
            //
            lblvLoai.AutoSize = true;
            lblvLoai.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblvLoai.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            lblvLoai.Name = "lblvLoai";
            //
            // lblcKichThuoc
            //
            lblcKichThuoc.AutoSize = true;
            lblcKichThuoc.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblcKichThuoc.ForeColor = System.Drawing.Color.FromArgb(97, 110, 124);
            lblcKichThuoc.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            lblcKichThuoc.Name = "lblcKichThuoc";
            lblcKichThuoc.Text = "Kích thước";
            //
            // lblvKichThuoc
            //
            lblvKichThuoc.AutoSize = true;
            lblvKichThuoc.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblvKichThuoc.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            lblvKichThuoc.Name = "lblvKichThuoc";
            //
            // lblcNgayTao
            //
            lblcNgayTao.AutoSize = true;
            lblcNgayTao.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblcNgayTao.ForeColor = System.Drawing.Color.FromArgb(97, 110, 124);
            lblcNgayTao.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            lblcNgayTao.Name = "lblcNgayTao";
            lblcNgayTao.Text = "Ngày tạo";
            //
            // lblvNgayTao
            //
            lblvNgayTao.AutoSize = true;
            lblvNgayTao.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblvNgayTao.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            lblvNgayTao.Name = "lblvNgayTao";
            //
            // lblcNgaySua
            //
            lblcNgaySua.AutoSize = true;
            lblcNgaySua.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblcNgaySua.ForeColor = System.Drawing.Color.FromArgb(97, 110, 124);
            lblcNgaySua.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            lblcNgaySua.Name = "lblcNgaySua";
            lblcNgaySua.Text = "Ngày sửa";
            //
            // lblvNgaySua
            //
            lblvNgaySua.AutoSize = true;
            lblvNgaySua.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblvNgaySua.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            lblvNgaySua.Name = "lblvNgaySua";
            //
            // lblcDuongDan
            //
            lblcDuongDan.AutoSize = true;
            lblcDuongDan.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblcDuongDan.ForeColor = System.Drawing.Color.FromArgb(97, 110, 124);
            lblcDuongDan.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            lblcDuongDan.Name = "lblcDuongDan";
            lblcDuongDan.Text = "Đường dẫn";
            //
            // lblvDuongDan
            //
            lblvDuongDan.AutoSize = true;
            lblvDuongDan.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblvDuongDan.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            lblvDuongDan.MaximumSize = new System.Drawing.Size(190, 0);
            lblvDuongDan.Name = "lblvDuongDan";
            //
            // lblTenFile
            //
            lblTenFile.AutoEllipsis = true;
            lblTenFile.Dock = System.Windows.Forms.DockStyle.Top;
            lblTenFile.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            lblTenFile.ForeColor = System.Drawing.Color.FromArgb(31, 41, 51);
            lblTenFile.Name = "lblTenFile";
            lblTenFile.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            lblTenFile.Size = new System.Drawing.Size(276, 32);
            lblTenFile.TabIndex = 2;
            //
            // pnlPreviewBox
            //
            pnlPreviewBox.BackColor = System.Drawing.Color.FromArgb(245, 247, 250);
            pnlPreviewBox.Controls.Add(picPreview);
            pnlPreviewBox.Controls.Add(txtPreview);
            pnlPreviewBox.Dock = System.Windows.Forms.DockStyle.Top;
            pnlPreviewBox.Name = "pnlPreviewBox";
            pnlPreviewBox.Padding = new System.Windows.Forms.Padding(6);
            pnlPreviewBox.Size = new System.Drawing.Size(276, 190);
            pnlPreviewBox.TabIndex = 1;
            //
            // picPreview
            //
            picPreview.BackColor = System.Drawing.Color.FromArgb(245, 247, 250);
            picPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            picPreview.Name = "picPreview";
            picPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            picPreview.TabIndex = 0;
            picPreview.TabStop = false;
            //
            // txtPreview
            //
            txtPreview.BackColor = System.Drawing.Color.FromArgb(245, 247, 250);
            txtPreview.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            txtPreview.Font = new System.Drawing.Font("Consolas", 9F);
            txtPreview.Multiline = true;
            txtPreview.Name = "txtPreview";
            txtPreview.ReadOnly = true;
            txtPreview.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            txtPreview.TabIndex = 1;
            txtPreview.Visible = false;
            //
            // lblPreviewTitle
            //
            lblPreviewTitle.Dock = System.Windows.Forms.DockStyle.Top;
            lblPreviewTitle.Font = new System.Drawing.Font("Segoe UI", 10.5F, System.Drawing.FontStyle.Bold);
            lblPreviewTitle.ForeColor = System.Drawing.Color.FromArgb(31, 41, 51);
            lblPreviewTitle.Name = "lblPreviewTitle";
            lblPreviewTitle.Size = new System.Drawing.Size(276, 30);
            lblPreviewTitle.TabIndex = 0;
            lblPreviewTitle.Text = "Xem trước";
            //
            // tblActions
            //
            tblActions.ColumnCount = 2;
            tblActions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tblActions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tblActions.Controls.Add(btnMo, 0, 0);
            tblActions.Controls.Add(btnTaiXuong, 1, 0);
            tblActions.Controls.Add(btnMoThuMuc, 0, 1);
            tblActions.Controls.Add(btnChiaSe, 1, 1);
            tblActions.Controls.Add(btnPhanQuyen, 0, 2);
            tblActions.Dock = System.Windows.Forms.DockStyle.Bottom;
            tblActions.Name = "tblActions";
            tblActions.RowCount = 3;
            tblActions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tblActions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tblActions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tblActions.Size = new System.Drawing.Size(276, 122);
            tblActions.TabIndex = 4;
            //
            // btnMo
            //
            btnMo.BackColor = System.Drawing.Color.White;
            btnMo.BorderRadius = 5;
            btnMo.BorderSize = 1;
            btnMo.Dock = System.Windows.Forms.DockStyle.Fill;
            btnMo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnMo.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            btnMo.IconChar = FontAwesome.Sharp.IconChar.ArrowUpRightFromSquare;
            btnMo.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnMo.IconSize = 16;
            btnMo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnMo.Margin = new System.Windows.Forms.Padding(0, 0, 4, 6);
            btnMo.Name = "btnMo";
            btnMo.TabIndex = 0;
            btnMo.Text = "Mở";
            btnMo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnMo.UseVisualStyleBackColor = false;
            btnMo.Variant = FontAwesome.Sharp.ButtonVariant.Normal;
            //
            // btnTaiXuong
            //
            btnTaiXuong.BackColor = System.Drawing.Color.White;
            btnTaiXuong.BorderRadius = 5;
            btnTaiXuong.BorderSize = 1;
            btnTaiXuong.Dock = System.Windows.Forms.DockStyle.Fill;
            btnTaiXuong.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnTaiXuong.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            btnTaiXuong.IconChar = FontAwesome.Sharp.IconChar.Download;
            btnTaiXuong.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnTaiXuong.IconSize = 16;
            btnTaiXuong.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnTaiXuong.Margin = new System.Windows.Forms.Padding(4, 0, 0, 6);
            btnTaiXuong.Name = "btnTaiXuong";
            btnTaiXuong.TabIndex = 1;
            btnTaiXuong.Text = "Tải xuống";
            btnTaiXuong.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnTaiXuong.UseVisualStyleBackColor = false;
            btnTaiXuong.Variant = FontAwesome.Sharp.ButtonVariant.Plain;
            //
            // btnMoThuMuc
            //
            btnMoThuMuc.BackColor = System.Drawing.Color.White;
            btnMoThuMuc.BorderRadius = 5;
            btnMoThuMuc.BorderSize = 1;
            btnMoThuMuc.Dock = System.Windows.Forms.DockStyle.Fill;
            btnMoThuMuc.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnMoThuMuc.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            btnMoThuMuc.IconChar = FontAwesome.Sharp.IconChar.FolderOpen;
            btnMoThuMuc.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnMoThuMuc.IconSize = 16;
            btnMoThuMuc.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnMoThuMuc.Margin = new System.Windows.Forms.Padding(0, 0, 4, 6);
            btnMoThuMuc.Name = "btnMoThuMuc";
            btnMoThuMuc.TabIndex = 2;
            btnMoThuMuc.Text = "Mở thư mục";
            btnMoThuMuc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnMoThuMuc.UseVisualStyleBackColor = false;
            btnMoThuMuc.Variant = FontAwesome.Sharp.ButtonVariant.Plain;
            //
            // btnChiaSe
            //
            btnChiaSe.BackColor = System.Drawing.Color.White;
            btnChiaSe.BorderRadius = 5;
            btnChiaSe.BorderSize = 1;
            btnChiaSe.Dock = System.Windows.Forms.DockStyle.Fill;
            btnChiaSe.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnChiaSe.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            btnChiaSe.IconChar = FontAwesome.Sharp.IconChar.ShareNodes;
            btnChiaSe.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnChiaSe.IconSize = 16;
            btnChiaSe.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnChiaSe.Margin = new System.Windows.Forms.Padding(4, 0, 0, 6);
            btnChiaSe.Name = "btnChiaSe";
            btnChiaSe.TabIndex = 3;
            btnChiaSe.Text = "Chia sẻ";
            btnChiaSe.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnChiaSe.UseVisualStyleBackColor = false;
            btnChiaSe.Variant = FontAwesome.Sharp.ButtonVariant.Plain;
            //
            // btnPhanQuyen
            //
            btnPhanQuyen.BackColor = System.Drawing.Color.White;
            btnPhanQuyen.BorderRadius = 5;
            btnPhanQuyen.BorderSize = 1;
            btnPhanQuyen.Dock = System.Windows.Forms.DockStyle.Fill;
            btnPhanQuyen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnPhanQuyen.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            btnPhanQuyen.IconChar = FontAwesome.Sharp.IconChar.Lock;
            btnPhanQuyen.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnPhanQuyen.IconSize = 16;
            btnPhanQuyen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnPhanQuyen.Margin = new System.Windows.Forms.Padding(0, 0, 4, 6);
            btnPhanQuyen.Name = "btnPhanQuyen";
            btnPhanQuyen.TabIndex = 4;
            btnPhanQuyen.Text = "Phân quyền";
            btnPhanQuyen.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnPhanQuyen.UseVisualStyleBackColor = false;
            btnPhanQuyen.Variant = FontAwesome.Sharp.ButtonVariant.Plain;
            //
            // pnlTreeWrap
            //
            pnlTreeWrap.Controls.Add(pnlTree);
            pnlTreeWrap.Dock = System.Windows.Forms.DockStyle.Left;
            pnlTreeWrap.Name = "pnlTreeWrap";
            pnlTreeWrap.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            pnlTreeWrap.Size = new System.Drawing.Size(260, 600);
            pnlTreeWrap.TabIndex = 1;
            //
            // pnlTree
            //
            pnlTree.BackColor = System.Drawing.Color.White;
            pnlTree.Controls.Add(trvFolders);
            pnlTree.Controls.Add(lblTreeTitle);
            pnlTree.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlTree.Name = "pnlTree";
            pnlTree.Padding = new System.Windows.Forms.Padding(8);
            pnlTree.TabIndex = 0;
            //
            // trvFolders
            //
            trvFolders.AllowDrop = true;
            trvFolders.BorderStyle = System.Windows.Forms.BorderStyle.None;
            trvFolders.Dock = System.Windows.Forms.DockStyle.Fill;
            trvFolders.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            trvFolders.FullRowSelect = true;
            trvFolders.HideSelection = false;
            trvFolders.ImageIndex = 0;
            trvFolders.ImageList = imlTree;
            trvFolders.Indent = 18;
            trvFolders.ItemHeight = 28;
            trvFolders.Name = "trvFolders";
            trvFolders.SelectedImageIndex = 0;
            trvFolders.ShowLines = false;
            trvFolders.TabIndex = 1;
            //
            // imlTree
            //
            imlTree.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            imlTree.ImageSize = new System.Drawing.Size(18, 18);
            imlTree.TransparentColor = System.Drawing.Color.Transparent;
            //
            // lblTreeTitle
            //
            lblTreeTitle.Dock = System.Windows.Forms.DockStyle.Top;
            lblTreeTitle.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            lblTreeTitle.ForeColor = System.Drawing.Color.FromArgb(82, 96, 109);
            lblTreeTitle.Name = "lblTreeTitle";
            lblTreeTitle.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            lblTreeTitle.Size = new System.Drawing.Size(234, 26);
            lblTreeTitle.TabIndex = 0;
            lblTreeTitle.Text = "THƯ MỤC";
            //
            // pnlStatus
            //
            pnlStatus.Controls.Add(lblStatus);
            pnlStatus.Controls.Add(lblHint);
            pnlStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            pnlStatus.Name = "pnlStatus";
            pnlStatus.Size = new System.Drawing.Size(1256, 30);
            pnlStatus.TabIndex = 4;
            //
            // lblStatus
            //
            lblStatus.AutoEllipsis = true;
            lblStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            lblStatus.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblStatus.ForeColor = System.Drawing.Color.FromArgb(82, 96, 109);
            lblStatus.Name = "lblStatus";
            lblStatus.TabIndex = 0;
            lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // lblHint
            //
            lblHint.Dock = System.Windows.Forms.DockStyle.Right;
            lblHint.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblHint.ForeColor = System.Drawing.Color.FromArgb(82, 96, 109);
            lblHint.Name = "lblHint";
            lblHint.Size = new System.Drawing.Size(320, 30);
            lblHint.TabIndex = 1;
            lblHint.Text = "Kéo thả file vào vùng giữa để tải lên";
            lblHint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // pnlToolbar
            //
            pnlToolbar.Controls.Add(btnBack);
            pnlToolbar.Controls.Add(btnUp);
            pnlToolbar.Controls.Add(btnRefresh);
            pnlToolbar.Controls.Add(flpBreadcrumb);
            pnlToolbar.Controls.Add(txtSearch);
            pnlToolbar.Controls.Add(btnViewGrid);
            pnlToolbar.Controls.Add(btnViewList);
            pnlToolbar.Controls.Add(btnGoogleDrive);
            pnlToolbar.Controls.Add(btnNewFolder);
            pnlToolbar.Controls.Add(btnUpload);
            pnlToolbar.Dock = System.Windows.Forms.DockStyle.Top;
            pnlToolbar.Name = "pnlToolbar";
            pnlToolbar.Size = new System.Drawing.Size(1256, 50);
            pnlToolbar.TabIndex = 0;
            //
            // btnBack
            //
            btnBack.BackColor = System.Drawing.Color.White;
            btnBack.BorderRadius = 5;
            btnBack.BorderSize = 1;
            btnBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnBack.IconChar = FontAwesome.Sharp.IconChar.ArrowLeft;
            btnBack.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnBack.IconSize = 16;
            btnBack.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnBack.Location = new System.Drawing.Point(0, 8);
            btnBack.Name = "btnBack";
            btnBack.Size = new System.Drawing.Size(34, 34);
            btnBack.TabIndex = 0;
            btnBack.UseVisualStyleBackColor = false;
            btnBack.Variant = FontAwesome.Sharp.ButtonVariant.Plain;
            //
            // btnUp
            //
            btnUp.BackColor = System.Drawing.Color.White;
            btnUp.BorderRadius = 5;
            btnUp.BorderSize = 1;
            btnUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnUp.IconChar = FontAwesome.Sharp.IconChar.ArrowUp;
            btnUp.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnUp.IconSize = 16;
            btnUp.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnUp.Location = new System.Drawing.Point(38, 8);
            btnUp.Name = "btnUp";
            btnUp.Size = new System.Drawing.Size(34, 34);
            btnUp.TabIndex = 1;
            btnUp.UseVisualStyleBackColor = false;
            btnUp.Variant = FontAwesome.Sharp.ButtonVariant.Plain;
            //
            // btnRefresh
            //
            btnRefresh.BackColor = System.Drawing.Color.White;
            btnRefresh.BorderRadius = 5;
            btnRefresh.BorderSize = 1;
            btnRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnRefresh.IconChar = FontAwesome.Sharp.IconChar.ArrowRotateRight;
            btnRefresh.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnRefresh.IconSize = 16;
            btnRefresh.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnRefresh.Location = new System.Drawing.Point(76, 8);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Size = new System.Drawing.Size(34, 34);
            btnRefresh.TabIndex = 2;
            btnRefresh.UseVisualStyleBackColor = false;
            btnRefresh.Variant = FontAwesome.Sharp.ButtonVariant.Plain;
            //
            // flpBreadcrumb
            //
            flpBreadcrumb.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            flpBreadcrumb.BackColor = System.Drawing.Color.White;
            flpBreadcrumb.Location = new System.Drawing.Point(118, 8);
            flpBreadcrumb.Name = "flpBreadcrumb";
            flpBreadcrumb.Padding = new System.Windows.Forms.Padding(6, 7, 6, 0);
            flpBreadcrumb.Size = new System.Drawing.Size(384, 34);
            flpBreadcrumb.TabIndex = 3;
            flpBreadcrumb.WrapContents = false;
            //
            // txtSearch
            //
            txtSearch.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtSearch.BackColor = System.Drawing.Color.White;
            txtSearch.Location = new System.Drawing.Point(510, 8);
            txtSearch.Name = "txtSearch";
            txtSearch.PlaceholderText = "Tìm file, thư mục...";
            txtSearch.Size = new System.Drawing.Size(250, 34);
            txtSearch.TabIndex = 4;
            //
            // btnViewGrid
            //
            btnViewGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnViewGrid.BackColor = System.Drawing.Color.White;
            btnViewGrid.BorderRadius = 5;
            btnViewGrid.BorderSize = 1;
            btnViewGrid.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnViewGrid.IconChar = FontAwesome.Sharp.IconChar.TableCellsLarge;
            btnViewGrid.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnViewGrid.IconSize = 16;
            btnViewGrid.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnViewGrid.Location = new System.Drawing.Point(768, 8);
            btnViewGrid.Name = "btnViewGrid";
            btnViewGrid.Size = new System.Drawing.Size(34, 34);
            btnViewGrid.TabIndex = 5;
            btnViewGrid.UseVisualStyleBackColor = false;
            btnViewGrid.Variant = FontAwesome.Sharp.ButtonVariant.Plain;
            //
            // btnViewList
            //
            btnViewList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnViewList.BackColor = System.Drawing.Color.White;
            btnViewList.BorderRadius = 5;
            btnViewList.BorderSize = 1;
            btnViewList.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnViewList.IconChar = FontAwesome.Sharp.IconChar.List;
            btnViewList.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnViewList.IconSize = 16;
            btnViewList.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnViewList.Location = new System.Drawing.Point(804, 8);
            btnViewList.Name = "btnViewList";
            btnViewList.Size = new System.Drawing.Size(34, 34);
            btnViewList.TabIndex = 6;
            btnViewList.UseVisualStyleBackColor = false;
            btnViewList.Variant = FontAwesome.Sharp.ButtonVariant.Plain;
            //
            // btnNewFolder
            //
            btnNewFolder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnNewFolder.BackColor = System.Drawing.Color.White;
            btnNewFolder.BorderRadius = 5;
            btnNewFolder.BorderSize = 1;
            btnNewFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnNewFolder.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            btnNewFolder.IconChar = FontAwesome.Sharp.IconChar.FolderPlus;
            btnNewFolder.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnNewFolder.IconSize = 16;
            btnNewFolder.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnNewFolder.Location = new System.Drawing.Point(996, 8);
            btnNewFolder.Name = "btnNewFolder";
            btnNewFolder.Size = new System.Drawing.Size(142, 34);
            btnNewFolder.TabIndex = 7;
            btnNewFolder.Text = "Thư mục mới";
            btnNewFolder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnNewFolder.UseVisualStyleBackColor = false;
            btnNewFolder.Variant = FontAwesome.Sharp.ButtonVariant.Outline;
            //
            // btnUpload
            //
            btnUpload.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnUpload.BackColor = System.Drawing.Color.White;
            btnUpload.BorderRadius = 5;
            btnUpload.BorderSize = 1;
            btnUpload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnUpload.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            btnUpload.IconChar = FontAwesome.Sharp.IconChar.Upload;
            btnUpload.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnUpload.IconSize = 16;
            btnUpload.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnUpload.Location = new System.Drawing.Point(1146, 8);
            btnUpload.Name = "btnUpload";
            btnUpload.Size = new System.Drawing.Size(110, 34);
            btnUpload.TabIndex = 8;
            btnUpload.Text = "Tải lên";
            btnUpload.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnUpload.UseVisualStyleBackColor = false;
            btnUpload.Variant = FontAwesome.Sharp.ButtonVariant.Normal;
            //
            // btnGoogleDrive
            //
            btnGoogleDrive.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnGoogleDrive.BackColor = System.Drawing.Color.White;
            btnGoogleDrive.BorderRadius = 5;
            btnGoogleDrive.BorderSize = 1;
            btnGoogleDrive.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnGoogleDrive.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            btnGoogleDrive.IconChar = FontAwesome.Sharp.IconChar.GoogleDrive;
            btnGoogleDrive.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnGoogleDrive.IconSize = 16;
            btnGoogleDrive.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnGoogleDrive.Location = new System.Drawing.Point(848, 8);
            btnGoogleDrive.Name = "btnGoogleDrive";
            btnGoogleDrive.Size = new System.Drawing.Size(140, 34);
            btnGoogleDrive.TabIndex = 9;
            btnGoogleDrive.Text = "Google Drive";
            btnGoogleDrive.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnGoogleDrive.UseVisualStyleBackColor = false;
            btnGoogleDrive.Variant = FontAwesome.Sharp.ButtonVariant.Outline;
            //
            // ctmItem
            //
            ctmItem.Name = "ctmItem";
            //
            // ctmBackground
            //
            ctmBackground.Name = "ctmBackground";
            //
            // ctmDrive
            //
            ctmDrive.Name = "ctmDrive";
            //
            // S12F_QuanLyFile
            //
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1280, 800);
            Controls.Add(pnlBody);
            Name = "S12F_QuanLyFile";
            ShowHeaderLine = false;
            Text = "Quản lý file";
            Controls.SetChildIndex(pnlBody, 0);
            pnlBody.ResumeLayout(false);
            pnlContentWrap.ResumeLayout(false);
            pnlContent.ResumeLayout(false);
            flpContentHeader.ResumeLayout(false);
            flpContentHeader.PerformLayout();
            pnlPreviewWrap.ResumeLayout(false);
            pnlPreview.ResumeLayout(false);
            pnlPreview.PerformLayout();
            tblInfo.ResumeLayout(false);
            tblInfo.PerformLayout();
            pnlPreviewBox.ResumeLayout(false);
            pnlPreviewBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)picPreview).EndInit();
            tblActions.ResumeLayout(false);
            pnlTreeWrap.ResumeLayout(false);
            pnlTree.ResumeLayout(false);
            pnlStatus.ResumeLayout(false);
            pnlToolbar.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.Panel pnlBody;
        private System.Windows.Forms.Panel pnlContentWrap;
        private System.Windows.Forms.Panel pnlContent;
        private FileCardView cardView;
        private FileListView listView;
        private System.Windows.Forms.FlowLayoutPanel flpContentHeader;
        private PrineVo.Controls.FlatLabel lblFolderTitle;
        private PrineVo.Controls.FlatLabel lblFolderCount;
        private System.Windows.Forms.Panel pnlPreviewWrap;
        private System.Windows.Forms.Panel pnlPreview;
        private System.Windows.Forms.TableLayoutPanel tblInfo;
        private PrineVo.Controls.FlatLabel lblcLoai;
        private PrineVo.Controls.FlatLabel lblvLoai;
        private PrineVo.Controls.FlatLabel lblcKichThuoc;
        private PrineVo.Controls.FlatLabel lblvKichThuoc;
        private PrineVo.Controls.FlatLabel lblcNgayTao;
        private PrineVo.Controls.FlatLabel lblvNgayTao;
        private PrineVo.Controls.FlatLabel lblcNgaySua;
        private PrineVo.Controls.FlatLabel lblvNgaySua;
        private PrineVo.Controls.FlatLabel lblcDuongDan;
        private PrineVo.Controls.FlatLabel lblvDuongDan;
        private PrineVo.Controls.FlatLabel lblTenFile;
        private System.Windows.Forms.Panel pnlPreviewBox;
        private PrineVo.SydaraPictureBox picPreview;
        private System.Windows.Forms.TextBox txtPreview;
        private PrineVo.Controls.FlatLabel lblPreviewTitle;
        private System.Windows.Forms.TableLayoutPanel tblActions;
        private FontAwesome.Sharp.NormalButton btnMo;
        private FontAwesome.Sharp.NormalButton btnTaiXuong;
        private FontAwesome.Sharp.NormalButton btnMoThuMuc;
        private FontAwesome.Sharp.NormalButton btnChiaSe;
        private FontAwesome.Sharp.NormalButton btnPhanQuyen;
        private System.Windows.Forms.Panel pnlTreeWrap;
        private System.Windows.Forms.Panel pnlTree;
        private System.Windows.Forms.TreeView trvFolders;
        private System.Windows.Forms.ImageList imlTree;
        private PrineVo.Controls.FlatLabel lblTreeTitle;
        private System.Windows.Forms.Panel pnlStatus;
        private PrineVo.Controls.FlatLabel lblStatus;
        private PrineVo.Controls.FlatLabel lblHint;
        private System.Windows.Forms.Panel pnlToolbar;
        private FontAwesome.Sharp.NormalButton btnBack;
        private FontAwesome.Sharp.NormalButton btnUp;
        private FontAwesome.Sharp.NormalButton btnRefresh;
        private System.Windows.Forms.FlowLayoutPanel flpBreadcrumb;
        private PrineVo.Controls.ModernSearchBox txtSearch;
        private FontAwesome.Sharp.NormalButton btnViewGrid;
        private FontAwesome.Sharp.NormalButton btnViewList;
        private FontAwesome.Sharp.NormalButton btnNewFolder;
        private FontAwesome.Sharp.NormalButton btnUpload;
        private PrineVo.Controls.FlatContextMenuStrip ctmItem;
        private PrineVo.Controls.FlatContextMenuStrip ctmBackground;
        private FontAwesome.Sharp.NormalButton btnGoogleDrive;
        private PrineVo.Controls.FlatContextMenuStrip ctmDrive;
    }
}
