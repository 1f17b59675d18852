using PrineVo;
using FastReport.Preview;
using FontAwesome.Sharp;
using MetroFramework.Controls;

namespace EvteRo.Pos_DanhMuc
{
    partial class S02F_TaoBarCode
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S02F_TaoBarCode));
            g = new FlatGrid();
            GroupBox1 = new System.Windows.Forms.GroupBox();
            btnXoaMauSize = new NormalButton();
            lblautoaddrow = new System.Windows.Forms.Label();
            togAutoAddRow = new Toggle();
            btnSelectAll = new NormalButton();
            btnxoads = new NormalButton();
            btnaddhang = new NormalButton();
            btngetdanhsach = new NormalButton();
            cboMaBG = new SydaraComboBox();
            cboHangHoa = new SydaraComboBox();
            cboNhomHang = new SydaraComboBox();
            btnPreview = new NormalButton();
            btnF7 = new NormalButton();
            btnF8 = new NormalButton();
            btnF9 = new NormalButton();
            prvPreviewReport = new PreviewControl();
            splMain = new System.Windows.Forms.SplitContainer();
            txtSearch = new SydaraSearch();
            ((System.ComponentModel.ISupportInitialize)g).BeginInit();
            GroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splMain).BeginInit();
            splMain.Panel1.SuspendLayout();
            splMain.Panel2.SuspendLayout();
            splMain.SuspendLayout();
            SuspendLayout();
            // 
            // g
            // 
            g.aaColNotNull = "";
            g.AllowDelete = true;
            g.AllowEditing = false;
            g.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            g.BackColor = System.Drawing.Color.White;
            g.EditorText = "";
            g.ExtendLastCol = true;
            g.Font = new System.Drawing.Font("Arial", 10F);
            g.ForeColor = System.Drawing.Color.Black;
            g.Location = new System.Drawing.Point(0, 0);
            g.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            g.Name = "g";
            g.NewRowWatermark = "";
            g.Size = new System.Drawing.Size(903, 516);
            g.TabIndex = 77;
            g.DoubleClick += g_DoubleClick;
            // 
            // GroupBox1
            // 
            GroupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            GroupBox1.Controls.Add(btnXoaMauSize);
            GroupBox1.Controls.Add(lblautoaddrow);
            GroupBox1.Controls.Add(togAutoAddRow);
            GroupBox1.Controls.Add(btnSelectAll);
            GroupBox1.Controls.Add(btnxoads);
            GroupBox1.Controls.Add(btnaddhang);
            GroupBox1.Controls.Add(btngetdanhsach);
            GroupBox1.Controls.Add(cboMaBG);
            GroupBox1.Controls.Add(cboHangHoa);
            GroupBox1.Controls.Add(cboNhomHang);
            GroupBox1.Location = new System.Drawing.Point(6, 53);
            GroupBox1.Name = "GroupBox1";
            GroupBox1.Size = new System.Drawing.Size(1384, 117);
            GroupBox1.TabIndex = 76;
            GroupBox1.TabStop = false;
            // 
            // btnXoaMauSize
            // 
            btnXoaMauSize.BackColor = System.Drawing.Color.White;
            btnXoaMauSize.BorderRadius = 5;
            btnXoaMauSize.BorderSize = 1;
            btnXoaMauSize.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            btnXoaMauSize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnXoaMauSize.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnXoaMauSize.ForeColor = System.Drawing.Color.Gray;
            btnXoaMauSize.IconChar = FontAwesome.Sharp.IconChar.Expand;
            btnXoaMauSize.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnXoaMauSize.IconSize = 22;
            btnXoaMauSize.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnXoaMauSize.Kind = FontAwesome.Sharp.ButtonKind.Close;
            btnXoaMauSize.Location = new System.Drawing.Point(7, 6);
            btnXoaMauSize.Name = "btnXoaMauSize";
            btnXoaMauSize.Padding = new System.Windows.Forms.Padding(1);
            btnXoaMauSize.Size = new System.Drawing.Size(226, 30);
            btnXoaMauSize.TabIndex = 95;
            btnXoaMauSize.Text = "Bỏ mã có màu size";
            btnXoaMauSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnXoaMauSize.UseVisualStyleBackColor = false;
            btnXoaMauSize.Click += btnXoaMauSize_Click;
            // 
            // lblautoaddrow
            // 
            lblautoaddrow.AutoSize = true;
            lblautoaddrow.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblautoaddrow.Location = new System.Drawing.Point(1100, 14);
            lblautoaddrow.Name = "lblautoaddrow";
            lblautoaddrow.Size = new System.Drawing.Size(174, 16);
            lblautoaddrow.TabIndex = 94;
            lblautoaddrow.Text = "Tự động thêm khi chọn hàng";
            // 
            // togAutoAddRow
            // 
            togAutoAddRow.BackColor = System.Drawing.Color.Transparent;
            togAutoAddRow.Checked = true;
            togAutoAddRow.CheckState = System.Windows.Forms.CheckState.Checked;
            togAutoAddRow.Cursor = System.Windows.Forms.Cursors.Hand;
            togAutoAddRow.Location = new System.Drawing.Point(1331, 13);
            togAutoAddRow.MinimumSize = new System.Drawing.Size(40, 22);
            togAutoAddRow.Name = "togAutoAddRow";
            togAutoAddRow.Size = new System.Drawing.Size(40, 22);
            togAutoAddRow.TabIndex = 93;
            togAutoAddRow.UseVisualStyleBackColor = false;
            togAutoAddRow.CheckedChanged += togAutoAddRow_CheckedChanged;
            // 
            // btnSelectAll
            // 
            btnSelectAll.BackColor = System.Drawing.Color.White;
            btnSelectAll.BorderRadius = 5;
            btnSelectAll.BorderSize = 1;
            btnSelectAll.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            btnSelectAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSelectAll.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnSelectAll.ForeColor = System.Drawing.Color.Gray;
            btnSelectAll.IconChar = FontAwesome.Sharp.IconChar.Expand;
            btnSelectAll.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnSelectAll.IconSize = 22;
            btnSelectAll.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnSelectAll.Kind = FontAwesome.Sharp.ButtonKind.Close;
            btnSelectAll.Location = new System.Drawing.Point(6, 74);
            btnSelectAll.Name = "btnSelectAll";
            btnSelectAll.Padding = new System.Windows.Forms.Padding(1);
            btnSelectAll.Size = new System.Drawing.Size(227, 31);
            btnSelectAll.TabIndex = 88;
            btnSelectAll.Text = "Lấy toàn bộ hàng hóa";
            btnSelectAll.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnSelectAll.UseVisualStyleBackColor = false;
            btnSelectAll.Click += btnSelectAll_Click;
            // 
            // btnxoads
            // 
            btnxoads.BackColor = System.Drawing.Color.White;
            btnxoads.BorderRadius = 5;
            btnxoads.BorderSize = 1;
            btnxoads.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnxoads.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            btnxoads.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnxoads.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnxoads.ForeColor = System.Drawing.Color.Gray;
            btnxoads.IconChar = FontAwesome.Sharp.IconChar.Times;
            btnxoads.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnxoads.IconSize = 22;
            btnxoads.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            btnxoads.Kind = FontAwesome.Sharp.ButtonKind.Close;
            btnxoads.Location = new System.Drawing.Point(7, 42);
            btnxoads.Name = "btnxoads";
            btnxoads.Padding = new System.Windows.Forms.Padding(1);
            btnxoads.Size = new System.Drawing.Size(226, 31);
            btnxoads.TabIndex = 85;
            btnxoads.Text = "xóa danh sách dưới lưới";
            btnxoads.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnxoads.UseVisualStyleBackColor = false;
            btnxoads.Click += btnDeleteDS_Click;
            // 
            // btnaddhang
            // 
            btnaddhang.BackColor = System.Drawing.Color.White;
            btnaddhang.BorderRadius = 5;
            btnaddhang.BorderSize = 1;
            btnaddhang.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnaddhang.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            btnaddhang.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnaddhang.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnaddhang.ForeColor = System.Drawing.Color.Gray;
            btnaddhang.IconChar = FontAwesome.Sharp.IconChar.ArrowDown;
            btnaddhang.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnaddhang.IconSize = 22;
            btnaddhang.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnaddhang.Kind = FontAwesome.Sharp.ButtonKind.Close;
            btnaddhang.Location = new System.Drawing.Point(879, 9);
            btnaddhang.Name = "btnaddhang";
            btnaddhang.Padding = new System.Windows.Forms.Padding(1);
            btnaddhang.Size = new System.Drawing.Size(135, 34);
            btnaddhang.TabIndex = 85;
            btnaddhang.Text = "Chọn để in";
            btnaddhang.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnaddhang.UseVisualStyleBackColor = false;
            btnaddhang.Click += btnaddhang_Click;
            // 
            // btngetdanhsach
            // 
            btngetdanhsach.BackColor = System.Drawing.Color.White;
            btngetdanhsach.BorderRadius = 5;
            btngetdanhsach.BorderSize = 1;
            btngetdanhsach.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btngetdanhsach.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            btngetdanhsach.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btngetdanhsach.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btngetdanhsach.ForeColor = System.Drawing.Color.Gray;
            btngetdanhsach.IconChar = FontAwesome.Sharp.IconChar.List;
            btngetdanhsach.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btngetdanhsach.IconSize = 22;
            btngetdanhsach.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btngetdanhsach.Kind = FontAwesome.Sharp.ButtonKind.Close;
            btngetdanhsach.Location = new System.Drawing.Point(879, 68);
            btngetdanhsach.Name = "btngetdanhsach";
            btngetdanhsach.Padding = new System.Windows.Forms.Padding(1);
            btngetdanhsach.Size = new System.Drawing.Size(269, 31);
            btngetdanhsach.TabIndex = 85;
            btngetdanhsach.Text = "Lấy danh sách theo điều kiện";
            btngetdanhsach.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btngetdanhsach.UseVisualStyleBackColor = false;
            btngetdanhsach.Click += btnF6_Click;
            // 
            // cboMaBG
            // 
            cboMaBG.aaCodeWidth = 150;
            cboMaBG.aaLabel = "bảng giá";
            cboMaBG.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            cboMaBG.BackColor = System.Drawing.Color.White;
            cboMaBG.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cboMaBG.Label = "bảng giá";
            cboMaBG.Location = new System.Drawing.Point(398, 74);
            cboMaBG.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            cboMaBG.Name = "cboMaBG";
            cboMaBG.Size = new System.Drawing.Size(471, 25);
            cboMaBG.TabIndex = 73;
            cboMaBG.Load += CboHangHoa_Load;
            // 
            // cboHangHoa
            // 
            cboHangHoa.aaCodeWidth = 150;
            cboHangHoa.aaLabel = "Hàng hóa";
            cboHangHoa.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            cboHangHoa.BackColor = System.Drawing.Color.White;
            cboHangHoa.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cboHangHoa.Label = "Hàng hóa";
            cboHangHoa.Location = new System.Drawing.Point(398, 42);
            cboHangHoa.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            cboHangHoa.Name = "cboHangHoa";
            cboHangHoa.Size = new System.Drawing.Size(471, 25);
            cboHangHoa.TabIndex = 73;
            cboHangHoa.aaItemChanged += cboHangHoa_aaItemSelected;
            cboHangHoa.Load += CboHangHoa_Load;
            // 
            // cboNhomHang
            // 
            cboNhomHang.aaCodeWidth = 150;
            cboNhomHang.aaLabel = "Nhóm hàng";
            cboNhomHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            cboNhomHang.BackColor = System.Drawing.Color.White;
            cboNhomHang.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cboNhomHang.Label = "Nhóm hàng";
            cboNhomHang.Location = new System.Drawing.Point(398, 11);
            cboNhomHang.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            cboNhomHang.Name = "cboNhomHang";
            cboNhomHang.Size = new System.Drawing.Size(471, 25);
            cboNhomHang.TabIndex = 92;
            // 
            // btnPreview
            // 
            btnPreview.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnPreview.BackColor = System.Drawing.Color.White;
            btnPreview.BorderRadius = 5;
            btnPreview.BorderSize = 1;
            btnPreview.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnPreview.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnPreview.ForeColor = System.Drawing.Color.Gray;
            btnPreview.IconChar = FontAwesome.Sharp.IconChar.Eye;
            btnPreview.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnPreview.IconSize = 24;
            btnPreview.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnPreview.Kind = FontAwesome.Sharp.ButtonKind.Close;
            btnPreview.Location = new System.Drawing.Point(1028, 10);
            btnPreview.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            btnPreview.Name = "btnPreview";
            btnPreview.Padding = new System.Windows.Forms.Padding(1);
            btnPreview.Size = new System.Drawing.Size(90, 34);
            btnPreview.TabIndex = 90;
            btnPreview.Tag = "L,S";
            btnPreview.Text = "Preview";
            btnPreview.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnPreview.UseVisualStyleBackColor = false;
            btnPreview.Click += btnPreview_Click;
            // 
            // btnF7
            // 
            btnF7.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnF7.BackColor = System.Drawing.Color.White;
            btnF7.BorderRadius = 5;
            btnF7.BorderSize = 1;
            btnF7.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            btnF7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnF7.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnF7.ForeColor = System.Drawing.Color.Gray;
            btnF7.IconChar = FontAwesome.Sharp.IconChar.Upload;
            btnF7.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnF7.IconSize = 24;
            btnF7.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnF7.Kind = FontAwesome.Sharp.ButtonKind.Import;
            btnF7.Location = new System.Drawing.Point(776, 10);
            btnF7.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            btnF7.Name = "btnF7";
            btnF7.Padding = new System.Windows.Forms.Padding(1);
            btnF7.Size = new System.Drawing.Size(99, 34);
            btnF7.TabIndex = 89;
            btnF7.Tag = "L,S";
            btnF7.Text = "Import";
            btnF7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnF7.UseVisualStyleBackColor = false;
            btnF7.Click += btnF7_Click;
            // 
            // btnF8
            // 
            btnF8.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnF8.BackColor = System.Drawing.Color.White;
            btnF8.BorderRadius = 5;
            btnF8.BorderSize = 1;
            btnF8.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            btnF8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnF8.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnF8.ForeColor = System.Drawing.Color.Gray;
            btnF8.IconChar = FontAwesome.Sharp.IconChar.Download;
            btnF8.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnF8.IconSize = 24;
            btnF8.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnF8.Kind = FontAwesome.Sharp.ButtonKind.Update;
            btnF8.Location = new System.Drawing.Point(885, 10);
            btnF8.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            btnF8.Name = "btnF8";
            btnF8.Padding = new System.Windows.Forms.Padding(1);
            btnF8.Size = new System.Drawing.Size(98, 34);
            btnF8.TabIndex = 82;
            btnF8.Tag = "L,S";
            btnF8.Text = "Export";
            btnF8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnF8.UseVisualStyleBackColor = false;
            btnF8.Click += btnF8_Click;
            // 
            // btnF9
            // 
            btnF9.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnF9.BackColor = System.Drawing.Color.White;
            btnF9.BorderRadius = 5;
            btnF9.BorderSize = 1;
            btnF9.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            btnF9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnF9.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnF9.ForeColor = System.Drawing.Color.Gray;
            btnF9.IconChar = FontAwesome.Sharp.IconChar.Print;
            btnF9.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnF9.IconSize = 24;
            btnF9.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnF9.Kind = FontAwesome.Sharp.ButtonKind.OriginalPlus;
            btnF9.Location = new System.Drawing.Point(1124, 10);
            btnF9.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            btnF9.Name = "btnF9";
            btnF9.Padding = new System.Windows.Forms.Padding(1);
            btnF9.Size = new System.Drawing.Size(81, 34);
            btnF9.TabIndex = 83;
            btnF9.Tag = "L,S";
            btnF9.Text = "In ấn";
            btnF9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnF9.UseVisualStyleBackColor = false;
            btnF9.Click += btnInAn_Click;
            // 
            // prvPreviewReport
            // 
            prvPreviewReport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            prvPreviewReport.BackColor = System.Drawing.SystemColors.AppWorkspace;
            prvPreviewReport.Buttons = FastReport.PreviewButtons.Print | FastReport.PreviewButtons.Open | FastReport.PreviewButtons.Save | FastReport.PreviewButtons.Email | FastReport.PreviewButtons.Find | FastReport.PreviewButtons.Zoom | FastReport.PreviewButtons.Outline | FastReport.PreviewButtons.PageSetup | FastReport.PreviewButtons.Edit | FastReport.PreviewButtons.Watermark | FastReport.PreviewButtons.Navigator;
            prvPreviewReport.FastScrolling = true;
            prvPreviewReport.Font = new System.Drawing.Font("Tahoma", 8F);
            prvPreviewReport.Location = new System.Drawing.Point(0, 0);
            prvPreviewReport.Margin = new System.Windows.Forms.Padding(4);
            prvPreviewReport.Name = "prvPreviewReport";
            prvPreviewReport.PageOffset = new System.Drawing.Point(10, 10);
            prvPreviewReport.RightToLeft = System.Windows.Forms.RightToLeft.No;
            prvPreviewReport.SaveInitialDirectory = null;
            prvPreviewReport.Size = new System.Drawing.Size(478, 516);
            prvPreviewReport.TabIndex = 1501;
            prvPreviewReport.UIStyle = FastReport.Utils.UIStyle.VisualStudio2015;
            // 
            // splMain
            // 
            splMain.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            splMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            splMain.Location = new System.Drawing.Point(4, 176);
            splMain.Name = "splMain";
            // 
            // splMain.Panel1
            // 
            splMain.Panel1.Controls.Add(g);
            splMain.Panel1MinSize = 200;
            // 
            // splMain.Panel2
            // 
            splMain.Panel2.Controls.Add(prvPreviewReport);
            splMain.Panel2MinSize = 100;
            splMain.Size = new System.Drawing.Size(1386, 516);
            splMain.SplitterDistance = 903;
            splMain.SplitterWidth = 5;
            splMain.TabIndex = 1504;
            // 
            // txtSearch
            // 
            txtSearch.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            // 
            // 
            // 
            txtSearch.CustomButton.Image = (System.Drawing.Image)resources.GetObject("resource.Image");
            txtSearch.CustomButton.Location = new System.Drawing.Point(258, 1);
            txtSearch.CustomButton.Name = "";
            txtSearch.CustomButton.Size = new System.Drawing.Size(21, 21);
            txtSearch.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            txtSearch.CustomButton.TabIndex = 1;
            txtSearch.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            txtSearch.CustomButton.UseSelectable = true;
            txtSearch.FlatGrid = g;
            txtSearch.Label = "Tìm kiếm";
            txtSearch.Lines = new string[0];
            txtSearch.Location = new System.Drawing.Point(480, 20);
            txtSearch.MaxLength = 32767;
            txtSearch.Name = "txtSearch";
            txtSearch.OnRemoteSearch = null;
            txtSearch.PasswordChar = '\0';
            txtSearch.PromptText = "Tìm kiếm";
            txtSearch.ScrollBars = System.Windows.Forms.ScrollBars.None;
            txtSearch.SelectedText = "";
            txtSearch.SelectionLength = 0;
            txtSearch.SelectionStart = 0;
            txtSearch.ShortcutsEnabled = true;
            txtSearch.ShowButton = true;
            txtSearch.Size = new System.Drawing.Size(280, 23);
            txtSearch.TabIndex = 1505;
            txtSearch.UseSelectable = true;
            txtSearch.WaterMark = "Tìm kiếm";
            txtSearch.WaterMarkColor = System.Drawing.Color.FromArgb(109, 109, 109);
            txtSearch.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // S02F_TaoBarCode
            // 
            ClientSize = new System.Drawing.Size(1396, 700);
            Controls.Add(txtSearch);
            Controls.Add(splMain);
            Controls.Add(btnPreview);
            Controls.Add(btnF8);
            Controls.Add(btnF9);
            Controls.Add(btnF7);
            Controls.Add(GroupBox1);
            Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            Name = "S02F_TaoBarCode";
            Text = "IN BARCODE";
            Load += S02F_TaoBarCode_Load;
            Controls.SetChildIndex(GroupBox1, 0);
            Controls.SetChildIndex(btnF7, 0);
            Controls.SetChildIndex(btnF9, 0);
            Controls.SetChildIndex(btnF8, 0);
            Controls.SetChildIndex(btnPreview, 0);
            Controls.SetChildIndex(splMain, 0);
            Controls.SetChildIndex(txtSearch, 0);
            ((System.ComponentModel.ISupportInitialize)g).EndInit();
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            splMain.Panel1.ResumeLayout(false);
            splMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splMain).EndInit();
            splMain.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private FlatGrid g;
        private Toggle togAutoAddRow;
        private System.Windows.Forms.GroupBox GroupBox1;
        private SydaraComboBox cboHangHoa;
        private SydaraComboBox cboNhomHang;
        public NormalButton btnF8;
        public NormalButton btnF9;
        public NormalButton btngetdanhsach;
        public NormalButton btnSelectAll;
        private PreviewControl prvPreviewReport;
        private System.Windows.Forms.SplitContainer splMain;
        public NormalButton btnF7;
        public NormalButton btnPreview;
        public NormalButton btnxoads;
        public NormalButton btnaddhang;
        private System.Windows.Forms.Label lblautoaddrow;
        private SydaraComboBox cboMaBG;
        public NormalButton btnXoaMauSize;
        private SydaraSearch txtSearch;
    }
}
