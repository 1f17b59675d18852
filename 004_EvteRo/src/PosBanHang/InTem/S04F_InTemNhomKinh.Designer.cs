namespace EvteRo.PosBanHang.InTem
{
    partial class S04F_InTemNhomKinh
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.pnlBody = new System.Windows.Forms.Panel();
            this.splMain = new System.Windows.Forms.SplitContainer();
            this.g = new PrineVo.FlatGrid();
            this.flpGridTool = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.txtSearch = new PrineVo.Controls.ModernSearchBox();
            this.chkChuaInDu = new PrineVo.AdaCheckBox();
            this.btnMoHet = new PrineVo.Controls.FlatButton();
            this.btnThuGon = new PrineVo.Controls.FlatButton();
            this.btnSLTheoTam = new PrineVo.Controls.FlatButton();
            this.btnChiPhanChuaIn = new PrineVo.Controls.FlatButton();
            this.prvPreview = new FastReport.Preview.PreviewControl();
            this.pnlGapOpt = new System.Windows.Forms.Panel();
            this.fgrPrintOpt = new PrineVo.Controls.SydaraFieldGrid();
            this.cboMauTem = new PrineVo.SydaraComboBox();
            this.cboMaQuet = new PrineVo.SydaraComboBox();
            this.txtSoBan = new PrineVo.SydaraNumber();
            this.chkDanhSoTam = new PrineVo.AdaCheckBox();
            this.chkInTenKH = new PrineVo.AdaCheckBox();
            this.chkInDiaChi = new PrineVo.AdaCheckBox();
            this.chkInGhiChuPhieu = new PrineVo.AdaCheckBox();
            this.flpFilter = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.togTheoChungTu = new MetroFramework.Controls.Toggle();
            this.cboLoaiCT = new PrineVo.SydaraComboBox();
            this.dtRange = new PrineVo.SydaraDateRangePickerEditor();
            this.cboKhachHang = new PrineVo.SydaraComboBox();
            this.cboChungTu = new PrineVo.SydaraComboBox();
            this.btnLayDuLieu = new FontAwesome.Sharp.NormalButton();
            this.btnInTem = new FontAwesome.Sharp.NormalButton();
            this.btnExport = new FontAwesome.Sharp.NormalButton();
            this.btnThietKe = new FontAwesome.Sharp.NormalButton();
            this.pnlBody.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splMain)).BeginInit();
            this.splMain.Panel1.SuspendLayout();
            this.splMain.Panel2.SuspendLayout();
            this.splMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.flpGridTool.SuspendLayout();
            this.fgrPrintOpt.SuspendLayout();
            this.flpFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBody
            // 
            this.pnlBody.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.pnlBody.Controls.Add(this.splMain);
            this.pnlBody.Controls.Add(this.flpFilter);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Location = new System.Drawing.Point(10, 50);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.pnlBody.Size = new System.Drawing.Size(1380, 720);
            this.pnlBody.TabIndex = 0;
            // 
            // splMain
            // 
            this.splMain.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.splMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splMain.Location = new System.Drawing.Point(0, 118);
            this.splMain.Name = "splMain";
            // 
            // splMain.Panel1
            // 
            this.splMain.Panel1.BackColor = System.Drawing.Color.White;
            this.splMain.Panel1.Controls.Add(this.g);
            this.splMain.Panel1.Controls.Add(this.flpGridTool);
            this.splMain.Panel1.Padding = new System.Windows.Forms.Padding(12, 10, 12, 1);
            this.splMain.Panel1MinSize = 400;
            // 
            // splMain.Panel2
            // 
            this.splMain.Panel2.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.splMain.Panel2.Controls.Add(this.prvPreview);
            this.splMain.Panel2.Controls.Add(this.pnlGapOpt);
            this.splMain.Panel2.Controls.Add(this.fgrPrintOpt);
            this.splMain.Panel2MinSize = 340;
            this.splMain.Size = new System.Drawing.Size(1380, 601);
            this.splMain.SplitterDistance = 912;
            this.splMain.SplitterWidth = 12;
            this.splMain.TabIndex = 2;
            // 
            // g
            // 
            this.g.aaColNotNull = null;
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
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(220, 234, 250);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.g.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.g.ColumnHeadersHeight = 40;
            this.g.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.g.CustomBadgeEvaluator = null;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.g.DefaultCellStyle = dataGridViewCellStyle3;
            this.g.DeleteRowAction = null;
            this.g.Dock = System.Windows.Forms.DockStyle.Fill;
            this.g.EditorText = null;
            this.g.EnableHeadersVisualStyles = false;
            this.g.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.g.Footer = null;
            this.g.GridColor = System.Drawing.Color.FromArgb(173, 216, 230);
            this.g.GridViewName = null;
            this.g.HideGroupedColumns = true;
            this.g.Location = new System.Drawing.Point(12, 84);
            this.g.Name = "g";
            this.g.QuickFilterRowVisible = false;
            this.g.Row = -1;
            this.g.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(240, 247, 255);
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.g.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.g.RowHeadersWidth = 45;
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
            this.g.Size = new System.Drawing.Size(888, 516);
            this.g.SubtotalPosition = PrineVo.FlatSubtotalPosition.TopOfGroup;
            this.g.TabIndex = 1;
            this.g.ThemeColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.g.TreeColumn = null;
            this.g.TreeIndent = 20;
            this.g.TreeLineColor = System.Drawing.Color.FromArgb(203, 213, 225);
            // 
            // flpGridTool
            // 
            this.flpGridTool.AutoSize = true;
            this.flpGridTool.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpGridTool.BackColor = System.Drawing.Color.White;
            this.flpGridTool.Controls.Add(this.txtSearch);
            this.flpGridTool.Controls.Add(this.chkChuaInDu);
            this.flpGridTool.Controls.Add(this.btnMoHet);
            this.flpGridTool.Controls.Add(this.btnThuGon);
            this.flpGridTool.Controls.Add(this.btnSLTheoTam);
            this.flpGridTool.Controls.Add(this.btnChiPhanChuaIn);
            this.flpGridTool.Dock = System.Windows.Forms.DockStyle.Top;
            this.flpGridTool.Location = new System.Drawing.Point(12, 10);
            this.flpGridTool.Name = "flpGridTool";
            this.flpGridTool.Padding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.flpGridTool.Size = new System.Drawing.Size(888, 74);
            this.flpGridTool.TabIndex = 0;
            // 
            // txtSearch
            // 
            this.txtSearch.BackColor = System.Drawing.Color.White;
            this.txtSearch.BorderColor = System.Drawing.Color.FromArgb(213, 219, 227);
            this.txtSearch.BorderRadius = 6;
            this.txtSearch.BorderThickness = 1F;
            this.txtSearch.FocusBorderColor = System.Drawing.Color.Empty;
            this.txtSearch.Location = new System.Drawing.Point(0, 0);
            this.txtSearch.Margin = new System.Windows.Forms.Padding(0, 0, 12, 0);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Padding = new System.Windows.Forms.Padding(12, 8, 30, 8);
            this.txtSearch.PlaceholderText = "Tìm số CT, mã hàng, gia công, vị trí...";
            this.txtSearch.Size = new System.Drawing.Size(210, 34);
            this.txtSearch.TabIndex = 0;
            // 
            // chkChuaInDu
            // 
            this.chkChuaInDu.aaLabel = "Dòng chưa in đủ";
            this.chkChuaInDu.BackColor = System.Drawing.Color.White;
            this.chkChuaInDu.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.chkChuaInDu.Label = "Dòng chưa in đủ";
            this.chkChuaInDu.Location = new System.Drawing.Point(222, 1);
            this.chkChuaInDu.Margin = new System.Windows.Forms.Padding(0, 1, 10, 0);
            this.chkChuaInDu.Name = "chkChuaInDu";
            this.chkChuaInDu.Size = new System.Drawing.Size(150, 32);
            this.chkChuaInDu.TabIndex = 1;
            this.chkChuaInDu.Text = "Dòng chưa in đủ";
            this.chkChuaInDu.UseCustomBackColor = false;
            this.chkChuaInDu.UseCustomForeColor = false;
            this.chkChuaInDu.UseSelectable = false;
            this.chkChuaInDu.UseStyleColors = false;
            this.chkChuaInDu.UseVisualStyleBackColor = false;
            this.chkChuaInDu.CheckedChanged += new System.EventHandler(this.chkChuaInDu_CheckedChanged);
            // 
            // btnMoHet
            // 
            this.btnMoHet.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnMoHet.BorderRadius = 6;
            this.btnMoHet.BorderSize = 1;
            this.btnMoHet.ButtonDialog = PrineVo.Controls.ButtonDialog.None;
            this.btnMoHet.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnMoHet.FillStyle = PrineVo.Controls.FlatFillStyle.Outline;
            this.btnMoHet.FlatAppearance.BorderSize = 0;
            this.btnMoHet.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.btnMoHet.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnMoHet.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMoHet.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.btnMoHet.ForeColor = System.Drawing.Color.FromArgb(61, 70, 82);
            this.btnMoHet.HoverBorderColor = System.Drawing.Color.FromArgb(12, 148, 209);
            this.btnMoHet.IconChar = FontAwesome.Sharp.IconChar.AnglesDown;
            this.btnMoHet.IconColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnMoHet.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnMoHet.IconSize = 14;
            this.btnMoHet.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMoHet.Location = new System.Drawing.Point(382, 2);
            this.btnMoHet.Margin = new System.Windows.Forms.Padding(0, 2, 6, 0);
            this.btnMoHet.Name = "btnMoHet";
            this.btnMoHet.Padding = new System.Windows.Forms.Padding(8, 0, 10, 0);
            this.btnMoHet.Size = new System.Drawing.Size(104, 30);
            this.btnMoHet.TabIndex = 2;
            this.btnMoHet.Text = "Mở hết";
            this.btnMoHet.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnMoHet.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnMoHet.UseThemeColor = true;
            this.btnMoHet.UseVisualStyleBackColor = false;
            this.btnMoHet.Click += new System.EventHandler(this.btnMoHet_Click);
            // 
            // btnThuGon
            // 
            this.btnThuGon.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnThuGon.BorderRadius = 6;
            this.btnThuGon.BorderSize = 1;
            this.btnThuGon.ButtonDialog = PrineVo.Controls.ButtonDialog.None;
            this.btnThuGon.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnThuGon.FillStyle = PrineVo.Controls.FlatFillStyle.Outline;
            this.btnThuGon.FlatAppearance.BorderSize = 0;
            this.btnThuGon.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.btnThuGon.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnThuGon.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnThuGon.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.btnThuGon.ForeColor = System.Drawing.Color.FromArgb(61, 70, 82);
            this.btnThuGon.HoverBorderColor = System.Drawing.Color.FromArgb(12, 148, 209);
            this.btnThuGon.IconChar = FontAwesome.Sharp.IconChar.AnglesUp;
            this.btnThuGon.IconColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnThuGon.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnThuGon.IconSize = 14;
            this.btnThuGon.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnThuGon.Location = new System.Drawing.Point(492, 2);
            this.btnThuGon.Margin = new System.Windows.Forms.Padding(0, 2, 10, 0);
            this.btnThuGon.Name = "btnThuGon";
            this.btnThuGon.Padding = new System.Windows.Forms.Padding(8, 0, 10, 0);
            this.btnThuGon.Size = new System.Drawing.Size(112, 30);
            this.btnThuGon.TabIndex = 3;
            this.btnThuGon.Text = "Thu gọn";
            this.btnThuGon.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnThuGon.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnThuGon.UseThemeColor = true;
            this.btnThuGon.UseVisualStyleBackColor = false;
            this.btnThuGon.Click += new System.EventHandler(this.btnThuGon_Click);
            // 
            // btnSLTheoTam
            // 
            this.btnSLTheoTam.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnSLTheoTam.BorderRadius = 6;
            this.btnSLTheoTam.BorderSize = 1;
            this.btnSLTheoTam.ButtonDialog = PrineVo.Controls.ButtonDialog.None;
            this.btnSLTheoTam.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSLTheoTam.FillStyle = PrineVo.Controls.FlatFillStyle.Outline;
            this.btnSLTheoTam.FlatAppearance.BorderSize = 0;
            this.btnSLTheoTam.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.btnSLTheoTam.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnSLTheoTam.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSLTheoTam.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.btnSLTheoTam.ForeColor = System.Drawing.Color.FromArgb(61, 70, 82);
            this.btnSLTheoTam.HoverBorderColor = System.Drawing.Color.FromArgb(12, 148, 209);
            this.btnSLTheoTam.IconChar = FontAwesome.Sharp.IconChar.Equals;
            this.btnSLTheoTam.IconColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnSLTheoTam.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSLTheoTam.IconSize = 14;
            this.btnSLTheoTam.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSLTheoTam.Location = new System.Drawing.Point(614, 2);
            this.btnSLTheoTam.Margin = new System.Windows.Forms.Padding(0, 2, 6, 0);
            this.btnSLTheoTam.Name = "btnSLTheoTam";
            this.btnSLTheoTam.Padding = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.btnSLTheoTam.Size = new System.Drawing.Size(160, 30);
            this.btnSLTheoTam.TabIndex = 4;
            this.btnSLTheoTam.Text = "SL tem = Số tấm";
            this.btnSLTheoTam.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSLTheoTam.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSLTheoTam.UseThemeColor = true;
            this.btnSLTheoTam.UseVisualStyleBackColor = false;
            this.btnSLTheoTam.Click += new System.EventHandler(this.btnSLTheoTam_Click);
            // 
            // btnChiPhanChuaIn
            // 
            this.btnChiPhanChuaIn.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnChiPhanChuaIn.BorderRadius = 6;
            this.btnChiPhanChuaIn.BorderSize = 1;
            this.btnChiPhanChuaIn.ButtonDialog = PrineVo.Controls.ButtonDialog.None;
            this.btnChiPhanChuaIn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnChiPhanChuaIn.FillStyle = PrineVo.Controls.FlatFillStyle.Outline;
            this.btnChiPhanChuaIn.FlatAppearance.BorderSize = 0;
            this.btnChiPhanChuaIn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.btnChiPhanChuaIn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnChiPhanChuaIn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChiPhanChuaIn.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.btnChiPhanChuaIn.ForeColor = System.Drawing.Color.FromArgb(61, 70, 82);
            this.btnChiPhanChuaIn.HoverBorderColor = System.Drawing.Color.FromArgb(12, 148, 209);
            this.btnChiPhanChuaIn.IconChar = FontAwesome.Sharp.IconChar.Filter;
            this.btnChiPhanChuaIn.IconColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnChiPhanChuaIn.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnChiPhanChuaIn.IconSize = 14;
            this.btnChiPhanChuaIn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnChiPhanChuaIn.Location = new System.Drawing.Point(0, 36);
            this.btnChiPhanChuaIn.Margin = new System.Windows.Forms.Padding(0, 2, 6, 0);
            this.btnChiPhanChuaIn.Name = "btnChiPhanChuaIn";
            this.btnChiPhanChuaIn.Padding = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.btnChiPhanChuaIn.Size = new System.Drawing.Size(160, 30);
            this.btnChiPhanChuaIn.TabIndex = 5;
            this.btnChiPhanChuaIn.Text = "SL tem = Chưa in";
            this.btnChiPhanChuaIn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnChiPhanChuaIn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnChiPhanChuaIn.UseThemeColor = true;
            this.btnChiPhanChuaIn.UseVisualStyleBackColor = false;
            this.btnChiPhanChuaIn.Click += new System.EventHandler(this.btnChiPhanChuaIn_Click);
            // 
            // prvPreview
            // 
            this.prvPreview.BackColor = System.Drawing.Color.FromArgb(232, 236, 241);
            this.prvPreview.Buttons = FastReport.PreviewButtons.Print | FastReport.PreviewButtons.Save
                | FastReport.PreviewButtons.Zoom | FastReport.PreviewButtons.Navigator;
            this.prvPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.prvPreview.FastScrolling = true;
            this.prvPreview.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.prvPreview.Location = new System.Drawing.Point(0, 285);
            this.prvPreview.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.prvPreview.Name = "prvPreview";
            this.prvPreview.PageOffset = new System.Drawing.Point(10, 10);
            this.prvPreview.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.prvPreview.SaveInitialDirectory = null;
            this.prvPreview.Size = new System.Drawing.Size(456, 316);
            this.prvPreview.TabIndex = 2;
            this.prvPreview.UIStyle = FastReport.Utils.UIStyle.Office2007Blue;
            // 
            // pnlGapOpt
            // 
            this.pnlGapOpt.BackColor = System.Drawing.Color.Transparent;
            this.pnlGapOpt.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlGapOpt.Location = new System.Drawing.Point(0, 273);
            this.pnlGapOpt.Name = "pnlGapOpt";
            this.pnlGapOpt.Size = new System.Drawing.Size(456, 12);
            this.pnlGapOpt.TabIndex = 1;
            // 
            // fgrPrintOpt
            // 
            this.fgrPrintOpt.BackColor = System.Drawing.Color.Transparent;
            this.fgrPrintOpt.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrPrintOpt.CardColor = System.Drawing.Color.White;
            this.fgrPrintOpt.ColumnGap = 12;
            this.fgrPrintOpt.Controls.Add(this.cboMauTem);
            this.fgrPrintOpt.Controls.Add(this.cboMaQuet);
            this.fgrPrintOpt.Controls.Add(this.txtSoBan);
            this.fgrPrintOpt.Controls.Add(this.chkDanhSoTam);
            this.fgrPrintOpt.Controls.Add(this.chkInTenKH);
            this.fgrPrintOpt.Controls.Add(this.chkInDiaChi);
            this.fgrPrintOpt.Controls.Add(this.chkInGhiChuPhieu);
            this.fgrPrintOpt.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrPrintOpt.Dock = System.Windows.Forms.DockStyle.Top;
            this.fgrPrintOpt.Location = new System.Drawing.Point(0, 0);
            this.fgrPrintOpt.MinColumnWidth = 140;
            this.fgrPrintOpt.Name = "fgrPrintOpt";
            this.fgrPrintOpt.Padding = new System.Windows.Forms.Padding(14, 10, 14, 12);
            this.fgrPrintOpt.RowGap = 6;
            this.fgrPrintOpt.Size = new System.Drawing.Size(456, 273);
            this.fgrPrintOpt.TabIndex = 0;
            this.fgrPrintOpt.Title = "Mẫu tem";
            this.fgrPrintOpt.TitleColor = System.Drawing.Color.FromArgb(27, 36, 48);
            this.fgrPrintOpt.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            // 
            // cboMauTem
            // 
            this.cboMauTem.aaLabel = "Mẫu in";
            this.cboMauTem.aaParaNameFilter = null;
            this.cboMauTem.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMauTem.BackColor = System.Drawing.Color.White;
            this.fgrPrintOpt.SetColumnSpan(this.cboMauTem, 2);
            this.cboMauTem.FetchOnCascade = true;
            this.cboMauTem.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMauTem.HideCode = false;
            this.cboMauTem.Label = "Mẫu in";
            this.cboMauTem.LabelHorizontal = true;
            this.cboMauTem.Location = new System.Drawing.Point(18, 47);
            this.cboMauTem.Name = "cboMauTem";
            this.cboMauTem.Size = new System.Drawing.Size(421, 56);
            this.cboMauTem.TabIndex = 0;
            this.cboMauTem.aaItemChanged += new System.EventHandler(this.cboMauTem_aaItemChanged);
            // 
            // cboMaQuet
            // 
            this.cboMaQuet.aaLabel = "Nội dung mã";
            this.cboMaQuet.aaLabelWidth = 128;
            this.cboMaQuet.aaParaNameFilter = null;
            this.cboMaQuet.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaQuet.BackColor = System.Drawing.Color.White;
            this.cboMaQuet.FetchOnCascade = true;
            this.cboMaQuet.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaQuet.HideCode = false;
            this.cboMaQuet.Label = "Nội dung mã";
            this.cboMaQuet.LabelHorizontal = true;
            this.cboMaQuet.Location = new System.Drawing.Point(18, 111);
            this.cboMaQuet.Name = "cboMaQuet";
            this.cboMaQuet.Size = new System.Drawing.Size(203, 56);
            this.cboMaQuet.TabIndex = 1;
            this.cboMaQuet.aaItemChanged += new System.EventHandler(this.PrintOption_Changed);
            // 
            // txtSoBan
            // 
            this.txtSoBan.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSoBan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSoBan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoBan.BackColor = System.Drawing.Color.White;
            this.txtSoBan.CustomFormat = "#,##0";
            this.txtSoBan.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoBan.FormatType = PrineVo.AdaTxtFormat.Integer;
            this.txtSoBan.Label = "Số bản";
            this.txtSoBan.LabelHorizontal = true;
            this.txtSoBan.Location = new System.Drawing.Point(236, 111);
            this.txtSoBan.Name = "txtSoBan";
            this.txtSoBan.Size = new System.Drawing.Size(203, 56);
            this.txtSoBan.TabIndex = 2;
            this.txtSoBan.Leave += new System.EventHandler(this.PrintOption_Changed);
            // 
            // chkDanhSoTam
            // 
            this.chkDanhSoTam.aaLabel = "Đánh số tấm i/N";
            this.chkDanhSoTam.BackColor = System.Drawing.Color.White;
            this.fgrPrintOpt.SetBreakBefore(this.chkDanhSoTam, true);
            this.chkDanhSoTam.Checked = true;
            this.chkDanhSoTam.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDanhSoTam.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.chkDanhSoTam.Label = "Đánh số tấm i/N";
            this.chkDanhSoTam.Location = new System.Drawing.Point(18, 194);
            this.chkDanhSoTam.Margin = new System.Windows.Forms.Padding(4);
            this.chkDanhSoTam.Name = "chkDanhSoTam";
            this.chkDanhSoTam.Size = new System.Drawing.Size(203, 28);
            this.chkDanhSoTam.TabIndex = 3;
            this.chkDanhSoTam.Text = "Đánh số tấm i/N";
            this.chkDanhSoTam.UseCustomBackColor = false;
            this.chkDanhSoTam.UseCustomForeColor = false;
            this.chkDanhSoTam.UseSelectable = false;
            this.chkDanhSoTam.UseStyleColors = false;
            this.chkDanhSoTam.UseVisualStyleBackColor = false;
            this.chkDanhSoTam.CheckedChanged += new System.EventHandler(this.PrintOption_Changed);
            // 
            // chkInTenKH
            // 
            this.chkInTenKH.aaLabel = "Tên khách hàng";
            this.chkInTenKH.BackColor = System.Drawing.Color.White;
            this.chkInTenKH.Checked = true;
            this.chkInTenKH.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkInTenKH.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.chkInTenKH.Label = "Tên khách hàng";
            this.chkInTenKH.Location = new System.Drawing.Point(236, 194);
            this.chkInTenKH.Margin = new System.Windows.Forms.Padding(4);
            this.chkInTenKH.Name = "chkInTenKH";
            this.chkInTenKH.Size = new System.Drawing.Size(203, 28);
            this.chkInTenKH.TabIndex = 4;
            this.chkInTenKH.Text = "Tên khách hàng";
            this.chkInTenKH.UseCustomBackColor = false;
            this.chkInTenKH.UseCustomForeColor = false;
            this.chkInTenKH.UseSelectable = false;
            this.chkInTenKH.UseStyleColors = false;
            this.chkInTenKH.UseVisualStyleBackColor = false;
            this.chkInTenKH.CheckedChanged += new System.EventHandler(this.PrintOption_Changed);
            // 
            // chkInDiaChi
            // 
            this.chkInDiaChi.aaLabel = "Địa chỉ giao";
            this.chkInDiaChi.BackColor = System.Drawing.Color.White;
            this.chkInDiaChi.Checked = true;
            this.chkInDiaChi.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkInDiaChi.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.chkInDiaChi.Label = "Địa chỉ giao";
            this.chkInDiaChi.Location = new System.Drawing.Point(18, 230);
            this.chkInDiaChi.Margin = new System.Windows.Forms.Padding(4);
            this.chkInDiaChi.Name = "chkInDiaChi";
            this.chkInDiaChi.Size = new System.Drawing.Size(203, 28);
            this.chkInDiaChi.TabIndex = 5;
            this.chkInDiaChi.Text = "Địa chỉ giao";
            this.chkInDiaChi.UseCustomBackColor = false;
            this.chkInDiaChi.UseCustomForeColor = false;
            this.chkInDiaChi.UseSelectable = false;
            this.chkInDiaChi.UseStyleColors = false;
            this.chkInDiaChi.UseVisualStyleBackColor = false;
            this.chkInDiaChi.CheckedChanged += new System.EventHandler(this.PrintOption_Changed);
            // 
            // chkInGhiChuPhieu
            // 
            this.chkInGhiChuPhieu.aaLabel = "Ghi chú phiếu";
            this.chkInGhiChuPhieu.BackColor = System.Drawing.Color.White;
            this.chkInGhiChuPhieu.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.chkInGhiChuPhieu.Label = "Ghi chú phiếu";
            this.chkInGhiChuPhieu.Location = new System.Drawing.Point(236, 230);
            this.chkInGhiChuPhieu.Margin = new System.Windows.Forms.Padding(4);
            this.chkInGhiChuPhieu.Name = "chkInGhiChuPhieu";
            this.chkInGhiChuPhieu.Size = new System.Drawing.Size(203, 28);
            this.chkInGhiChuPhieu.TabIndex = 6;
            this.chkInGhiChuPhieu.Text = "Ghi chú phiếu";
            this.chkInGhiChuPhieu.UseCustomBackColor = false;
            this.chkInGhiChuPhieu.UseCustomForeColor = false;
            this.chkInGhiChuPhieu.UseSelectable = false;
            this.chkInGhiChuPhieu.UseStyleColors = false;
            this.chkInGhiChuPhieu.UseVisualStyleBackColor = false;
            this.chkInGhiChuPhieu.CheckedChanged += new System.EventHandler(this.PrintOption_Changed);
            // 
            // flpFilter
            // 
            this.flpFilter.AutoSize = true;
            this.flpFilter.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpFilter.BackColor = System.Drawing.Color.White;
            this.flpFilter.Controls.Add(this.togTheoChungTu);
            this.flpFilter.Controls.Add(this.cboLoaiCT);
            this.flpFilter.Controls.Add(this.dtRange);
            this.flpFilter.Controls.Add(this.cboKhachHang);
            this.flpFilter.Controls.Add(this.cboChungTu);
            this.flpFilter.Controls.Add(this.btnLayDuLieu);
            this.flpFilter.Controls.Add(this.btnInTem);
            this.flpFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.flpFilter.Location = new System.Drawing.Point(0, 0);
            this.flpFilter.Name = "flpFilter";
            this.flpFilter.Padding = new System.Windows.Forms.Padding(10, 5, 10, 1);
            this.flpFilter.Size = new System.Drawing.Size(1380, 118);
            this.flpFilter.TabIndex = 0;
            // 
            // togTheoChungTu
            // 
            this.togTheoChungTu.aaLabel = "Theo số chứng từ";
            this.togTheoChungTu.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.togTheoChungTu.Cursor = System.Windows.Forms.Cursors.Hand;
            this.togTheoChungTu.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.togTheoChungTu.Label = "Theo số chứng từ";
            this.togTheoChungTu.Location = new System.Drawing.Point(10, 31);
            this.togTheoChungTu.Margin = new System.Windows.Forms.Padding(0, 26, 16, 0);
            this.togTheoChungTu.MinimumSize = new System.Drawing.Size(40, 22);
            this.togTheoChungTu.Name = "togTheoChungTu";
            this.togTheoChungTu.OffBackColor = System.Drawing.Color.Gray;
            this.togTheoChungTu.OffToggleColor = System.Drawing.Color.Gainsboro;
            this.togTheoChungTu.OnBackColor = System.Drawing.Color.MediumSeaGreen;
            this.togTheoChungTu.OnToggleColor = System.Drawing.Color.WhiteSmoke;
            this.togTheoChungTu.Size = new System.Drawing.Size(210, 26);
            this.togTheoChungTu.TabIndex = 0;
            this.togTheoChungTu.Text = "Theo số chứng từ";
            this.togTheoChungTu.UseVisualStyleBackColor = false;
            this.togTheoChungTu.CheckedChanged += new System.EventHandler(this.togTheoChungTu_CheckedChanged);
            // 
            // cboLoaiCT
            // 
            this.cboLoaiCT.aaLabel = "Loại chứng từ";
            this.cboLoaiCT.aaLabelWidth = 133;
            this.cboLoaiCT.aaParaNameFilter = null;
            this.cboLoaiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboLoaiCT.BackColor = System.Drawing.Color.White;
            this.cboLoaiCT.FetchOnCascade = true;
            this.cboLoaiCT.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboLoaiCT.HideCode = false;
            this.cboLoaiCT.Label = "Loại chứng từ";
            this.cboLoaiCT.LabelHorizontal = true;
            this.cboLoaiCT.Location = new System.Drawing.Point(236, 5);
            this.cboLoaiCT.Margin = new System.Windows.Forms.Padding(0, 0, 14, 0);
            this.cboLoaiCT.Name = "cboLoaiCT";
            this.cboLoaiCT.Size = new System.Drawing.Size(260, 56);
            this.cboLoaiCT.TabIndex = 1;
            this.cboLoaiCT.aaItemChanged += new System.EventHandler(this.cboLoaiCT_aaItemChanged);
            // 
            // dtRange
            // 
            this.dtRange.aaLabelWidth = 129;
            this.dtRange.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtRange.BackColor = System.Drawing.Color.White;
            this.dtRange.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtRange.Label = "Khoảng ngày";
            this.dtRange.LabelHorizontal = true;
            this.dtRange.Location = new System.Drawing.Point(510, 5);
            this.dtRange.Margin = new System.Windows.Forms.Padding(0, 0, 14, 0);
            this.dtRange.Name = "dtRange";
            this.dtRange.SelectionMode = "DHT";
            this.dtRange.Size = new System.Drawing.Size(250, 56);
            this.dtRange.TabIndex = 2;
            // 
            // cboKhachHang
            // 
            this.cboKhachHang.aaLabel = "Khách hàng";
            this.cboKhachHang.aaLabelWidth = 118;
            this.cboKhachHang.aaParaNameFilter = null;
            this.cboKhachHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboKhachHang.BackColor = System.Drawing.Color.White;
            this.cboKhachHang.FetchOnCascade = true;
            this.cboKhachHang.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboKhachHang.Label = "Khách hàng";
            this.cboKhachHang.LabelHorizontal = true;
            this.cboKhachHang.Location = new System.Drawing.Point(774, 5);
            this.cboKhachHang.Margin = new System.Windows.Forms.Padding(0, 0, 14, 0);
            this.cboKhachHang.Name = "cboKhachHang";
            this.cboKhachHang.Size = new System.Drawing.Size(300, 56);
            this.cboKhachHang.TabIndex = 3;
            // 
            // cboChungTu
            // 
            this.cboChungTu.aaLabel = "Số chứng từ";
            this.cboChungTu.aaLabelWidth = 119;
            this.cboChungTu.aaParaNameFilter = null;
            this.cboChungTu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboChungTu.BackColor = System.Drawing.Color.White;
            this.cboChungTu.FetchOnCascade = true;
            this.cboChungTu.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboChungTu.HideCode = false;
            this.cboChungTu.Label = "Số chứng từ";
            this.cboChungTu.LabelHorizontal = true;
            this.cboChungTu.Location = new System.Drawing.Point(10, 61);
            this.cboChungTu.Margin = new System.Windows.Forms.Padding(0, 0, 14, 0);
            this.cboChungTu.Name = "cboChungTu";
            this.cboChungTu.Size = new System.Drawing.Size(300, 56);
            this.cboChungTu.TabIndex = 4;
            this.cboChungTu.Visible = false;
            this.cboChungTu.aaItemChanged += new System.EventHandler(this.cboChungTu_aaItemChanged);
            // 
            // btnLayDuLieu
            // 
            this.btnLayDuLieu.BackColor = System.Drawing.Color.FromArgb(10, 126, 180);
            this.btnLayDuLieu.BorderColor = System.Drawing.Color.FromArgb(10, 126, 180);
            this.btnLayDuLieu.BorderRadius = 6;
            this.btnLayDuLieu.BorderSize = 1;
            this.btnLayDuLieu.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(10, 126, 180);
            this.btnLayDuLieu.FlatAppearance.BorderSize = 0;
            this.btnLayDuLieu.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(8, 107, 153);
            this.btnLayDuLieu.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(8, 107, 153);
            this.btnLayDuLieu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLayDuLieu.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLayDuLieu.ForeColor = System.Drawing.Color.White;
            this.btnLayDuLieu.IconChar = FontAwesome.Sharp.IconChar.ArrowRotateRight;
            this.btnLayDuLieu.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnLayDuLieu.IconSize = 16;
            this.btnLayDuLieu.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnLayDuLieu.Location = new System.Drawing.Point(324, 82);
            this.btnLayDuLieu.Margin = new System.Windows.Forms.Padding(0, 21, 0, 0);
            this.btnLayDuLieu.Name = "btnLayDuLieu";
            this.btnLayDuLieu.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnLayDuLieu.Size = new System.Drawing.Size(150, 35);
            this.btnLayDuLieu.TabIndex = 5;
            this.btnLayDuLieu.Text = "Lấy dữ liệu (F5)";
            this.btnLayDuLieu.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnLayDuLieu.UseVisualStyleBackColor = false;
            this.btnLayDuLieu.Variant = FontAwesome.Sharp.ButtonVariant.Primary;
            this.btnLayDuLieu.Click += new System.EventHandler(this.btnLayDuLieu_Click);
            // 
            // btnInTem
            // 
            this.btnInTem.BackColor = System.Drawing.Color.FromArgb(10, 126, 180);
            this.btnInTem.BorderColor = System.Drawing.Color.FromArgb(10, 126, 180);
            this.btnInTem.BorderRadius = 6;
            this.btnInTem.BorderSize = 1;
            this.btnInTem.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(10, 126, 180);
            this.btnInTem.FlatAppearance.BorderSize = 0;
            this.btnInTem.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(8, 107, 153);
            this.btnInTem.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(8, 107, 153);
            this.btnInTem.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInTem.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnInTem.ForeColor = System.Drawing.Color.White;
            this.btnInTem.IconChar = FontAwesome.Sharp.IconChar.Print;
            this.btnInTem.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnInTem.IconSize = 16;
            this.btnInTem.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnInTem.Location = new System.Drawing.Point(484, 82);
            this.btnInTem.Margin = new System.Windows.Forms.Padding(10, 21, 0, 0);
            this.btnInTem.Name = "btnInTem";
            this.btnInTem.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnInTem.Size = new System.Drawing.Size(160, 35);
            this.btnInTem.TabIndex = 6;
            this.btnInTem.Text = "In tem (F9)";
            this.btnInTem.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnInTem.UseVisualStyleBackColor = false;
            this.btnInTem.Variant = FontAwesome.Sharp.ButtonVariant.Primary;
            this.btnInTem.Click += new System.EventHandler(this.btnInTem_Click);
            // 
            // btnExport
            // 
            this.btnExport.BackColor = System.Drawing.Color.White;
            this.btnExport.BorderColor = System.Drawing.Color.FromArgb(213, 219, 225);
            this.btnExport.BorderRadius = 6;
            this.btnExport.BorderSize = 1;
            this.btnExport.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(213, 219, 225);
            this.btnExport.FlatAppearance.BorderSize = 0;
            this.btnExport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(243, 243, 244);
            this.btnExport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(243, 243, 244);
            this.btnExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExport.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExport.ForeColor = System.Drawing.Color.FromArgb(27, 33, 41);
            this.btnExport.IconChar = FontAwesome.Sharp.IconChar.FileExcel;
            this.btnExport.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnExport.IconSize = 16;
            this.btnExport.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnExport.Location = new System.Drawing.Point(25, 1);
            this.btnExport.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.btnExport.Name = "btnExport";
            this.btnExport.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnExport.Size = new System.Drawing.Size(120, 34);
            this.btnExport.TabIndex = 1;
            this.btnExport.Text = "Export (F8)";
            this.btnExport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnExport.UseVisualStyleBackColor = false;
            this.btnExport.Variant = FontAwesome.Sharp.ButtonVariant.Outline;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnThietKe
            // 
            this.btnThietKe.BackColor = System.Drawing.Color.White;
            this.btnThietKe.BorderColor = System.Drawing.Color.FromArgb(213, 219, 225);
            this.btnThietKe.BorderRadius = 6;
            this.btnThietKe.BorderSize = 1;
            this.btnThietKe.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(213, 219, 225);
            this.btnThietKe.FlatAppearance.BorderSize = 0;
            this.btnThietKe.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(243, 243, 244);
            this.btnThietKe.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(243, 243, 244);
            this.btnThietKe.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnThietKe.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnThietKe.ForeColor = System.Drawing.Color.FromArgb(27, 33, 41);
            this.btnThietKe.IconChar = FontAwesome.Sharp.IconChar.PenRuler;
            this.btnThietKe.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnThietKe.IconSize = 16;
            this.btnThietKe.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnThietKe.Location = new System.Drawing.Point(167, 36);
            this.btnThietKe.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.btnThietKe.Name = "btnThietKe";
            this.btnThietKe.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnThietKe.Size = new System.Drawing.Size(140, 34);
            this.btnThietKe.TabIndex = 2;
            this.btnThietKe.Text = "Thiết kế mẫu";
            this.btnThietKe.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnThietKe.UseVisualStyleBackColor = false;
            this.btnThietKe.Variant = FontAwesome.Sharp.ButtonVariant.Outline;
            this.btnThietKe.Click += new System.EventHandler(this.btnThietKe_Click);
            // 
            // S04F_InTemNhomKinh
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1400, 780);
            this.Controls.Add(this.pnlBody);
            this.Name = "S04F_InTemNhomKinh";
            this.ShowHeaderLine = false;
            this.Text = "In tem nhôm kính theo chứng từ";
            this.Controls.SetChildIndex(this.pnlBody, 0);
            this.pnlBody.ResumeLayout(false);
            this.pnlBody.PerformLayout();
            this.splMain.Panel1.ResumeLayout(false);
            this.splMain.Panel1.PerformLayout();
            this.splMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splMain)).EndInit();
            this.splMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.flpGridTool.ResumeLayout(false);
            this.fgrPrintOpt.ResumeLayout(false);
            this.flpFilter.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlBody;
        private System.Windows.Forms.SplitContainer splMain;
        private PrineVo.FlatGrid g;
        private PrineVo.Controls.CustomFlowLayoutPanel flpGridTool;
        private PrineVo.Controls.ModernSearchBox txtSearch;
        private PrineVo.AdaCheckBox chkChuaInDu;
        private PrineVo.Controls.FlatButton btnMoHet;
        private PrineVo.Controls.FlatButton btnThuGon;
        private PrineVo.Controls.FlatButton btnSLTheoTam;
        private PrineVo.Controls.FlatButton btnChiPhanChuaIn;
        private FastReport.Preview.PreviewControl prvPreview;
        private System.Windows.Forms.Panel pnlGapOpt;
        private PrineVo.Controls.SydaraFieldGrid fgrPrintOpt;
        private PrineVo.SydaraComboBox cboMauTem;
        private PrineVo.SydaraComboBox cboMaQuet;
        private PrineVo.SydaraNumber txtSoBan;
        private PrineVo.AdaCheckBox chkDanhSoTam;
        private PrineVo.AdaCheckBox chkInTenKH;
        private PrineVo.AdaCheckBox chkInDiaChi;
        private PrineVo.AdaCheckBox chkInGhiChuPhieu;
        private PrineVo.Controls.CustomFlowLayoutPanel flpFilter;
        private MetroFramework.Controls.Toggle togTheoChungTu;
        private PrineVo.SydaraComboBox cboLoaiCT;
        private PrineVo.SydaraDateRangePickerEditor dtRange;
        private PrineVo.SydaraComboBox cboKhachHang;
        private PrineVo.SydaraComboBox cboChungTu;
        private FontAwesome.Sharp.NormalButton btnLayDuLieu;
        private FontAwesome.Sharp.NormalButton btnInTem;
        private FontAwesome.Sharp.NormalButton btnExport;
        private FontAwesome.Sharp.NormalButton btnThietKe;
    }
}
