namespace EvteRo.Pos_Common
{
    partial class SearchChungTuBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchChungTuBase));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            this.txtTimKiem = new PrineVo.SydaraSearch();
            this.g = new PrineVo.FlatGrid();
            this.gFooter = new PrineVo.Controls.Grid.FlatGridFooter();
            this.grpDynamicFilter = new System.Windows.Forms.Panel();
            this.lblMultipleMode = new System.Windows.Forms.Label();
            this.lblLoading = new System.Windows.Forms.PictureBox();
            this.dtpNgay = new PrineVo.SydaraDateRangePickerEditor();
            this.btnF6 = new PrineVo.Controls.FlatButton();
            this.btnChonCT = new PrineVo.Controls.FlatButton();
            this.btnESC = new FontAwesome.Sharp.SecondaryButton();
            this.pnlInfo = new System.Windows.Forms.Panel();
            this.lblInfo = new System.Windows.Forms.Label();
            this.icoInfo = new FontAwesome.Sharp.IconPictureBox();
            this.pnlBody = new System.Windows.Forms.Panel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.pnlList = new System.Windows.Forms.Panel();
            this.pnlListHeader = new System.Windows.Forms.Panel();
            this.lblListTitle = new System.Windows.Forms.Label();
            this.lblDaChonPhieu = new System.Windows.Forms.Label();
            this.chkChonTatCa = new PrineVo.AdaCheckBox();
            this.pnlFilter = new System.Windows.Forms.Panel();
            this.pnlFilterGapTop = new System.Windows.Forms.Panel();
            this.tblFilterActions = new System.Windows.Forms.TableLayoutPanel();
            this.lblFilterTitle = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLoading)).BeginInit();
            this.pnlInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.icoInfo)).BeginInit();
            this.pnlBody.SuspendLayout();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.pnlList.SuspendLayout();
            this.pnlListHeader.SuspendLayout();
            this.pnlFilter.SuspendLayout();
            this.tblFilterActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.AllowEdit = true;
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(272, 2);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(25, 25);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.CustomButton.Visible = false;
            this.txtTimKiem.FlatGrid = this.g;
            this.txtTimKiem.Label = "Lọc nhanh trong danh sách...";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new System.Drawing.Point(339, 10);
            this.txtTimKiem.MaximumSize = new System.Drawing.Size(400, 30);
            this.txtTimKiem.MaxLength = 32767;
            this.txtTimKiem.MinimumSize = new System.Drawing.Size(150, 30);
            this.txtTimKiem.Name = "txtTimKiem";
            this.txtTimKiem.OnRemoteSearch = null;
            this.txtTimKiem.PasswordChar = '\0';
            this.txtTimKiem.PromptText = "Lọc nhanh trong danh sách...";
            this.txtTimKiem.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTimKiem.SelectedText = "";
            this.txtTimKiem.SelectionLength = 0;
            this.txtTimKiem.SelectionStart = 0;
            this.txtTimKiem.ShortcutsEnabled = true;
            this.txtTimKiem.ShowButton = true;
            this.txtTimKiem.Size = new System.Drawing.Size(300, 30);
            this.txtTimKiem.TabIndex = 0;
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Lọc nhanh trong danh sách...";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(156, 163, 175);
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // g
            // 
            this.g.aaColNotNull = null;
            this.g.AllowMerging = PrineVo.FlatMergeMode.None;
            this.g.AllowUserToOrderColumns = true;
            this.g.AllowUserToResizeRows = false;
            this.g.AlternateRowBackColor = System.Drawing.Color.FromArgb(246, 251, 254);
            dataGridViewCellStyle9.BackColor = System.Drawing.Color.FromArgb(246, 251, 254);
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle9.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.Color.FromArgb(230, 246, 252);
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            this.g.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle9;
            this.g.AutoGenerateColumns = false;
            this.g.BackgroundColor = System.Drawing.Color.White;
            this.g.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.g.Col = -1;
            this.g.ColColor = null;
            this.g.ColID = "ID1";
            this.g.ColID2 = "ID2";
            this.g.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle10.BackColor = System.Drawing.Color.FromArgb(245, 251, 254);
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle10.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.Color.FromArgb(216, 240, 251);
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.g.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle10;
            this.g.ColumnHeadersHeight = 32;
            this.g.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.g.CustomBadgeEvaluator = null;
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.Color.FromArgb(230, 246, 252);
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.g.DefaultCellStyle = dataGridViewCellStyle11;
            this.g.DeleteRowAction = null;
            this.g.Dock = System.Windows.Forms.DockStyle.Fill;
            this.g.EditorText = null;
            this.g.EnableHeadersVisualStyles = false;
            this.g.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.g.Footer = this.gFooter;
            this.g.GridColor = System.Drawing.Color.FromArgb(211, 238, 251);
            this.g.GridViewName = null;
            this.g.HideGroupedColumns = true;
            this.g.Location = new System.Drawing.Point(12, 48);
            this.g.Name = "g";
            this.g.QuickFilterRowVisible = false;
            this.g.ReadOnly = true;
            this.g.Row = -1;
            this.g.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle12.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
            dataGridViewCellStyle12.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle12.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.g.RowHeadersDefaultCellStyle = dataGridViewCellStyle12;
            this.g.RowHeadersWidth = 36;
            this.g.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.g.RowNumberOffset = 0;
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle8.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.Color.FromArgb(230, 246, 252);
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            this.g.RowsDefaultCellStyle = dataGridViewCellStyle8;
            this.g.ShowCellErrors = false;
            this.g.ShowGroupSubtotalRow = false;
            this.g.ShowTreeLines = true;
            this.g.Size = new System.Drawing.Size(938, 599);
            this.g.SubtotalPosition = PrineVo.FlatSubtotalPosition.None;
            this.g.TabIndex = 2;
            this.g.ThemeColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.g.TreeColumn = null;
            this.g.TreeIndent = 20;
            this.g.TreeLineColor = System.Drawing.Color.FromArgb(203, 213, 225);
            this.g.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.g_CellValueChanged);
            this.g.SelectionChanged += new System.EventHandler(this.g_SelectionChanged);
            this.g.DoubleClick += new System.EventHandler(this.g_DoubleClick);
            this.g.MouseClick += new System.Windows.Forms.MouseEventHandler(this.g_MouseClick);
            // 
            // gFooter
            // 
            this.gFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gFooter.Location = new System.Drawing.Point(12, 619);
            this.gFooter.Name = "gFooter";
            this.gFooter.Size = new System.Drawing.Size(938, 28);
            this.gFooter.TabIndex = 3;
            // 
            // grpDynamicFilter
            // 
            this.grpDynamicFilter.AutoScroll = true;
            this.grpDynamicFilter.BackColor = System.Drawing.Color.White;
            this.grpDynamicFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpDynamicFilter.Location = new System.Drawing.Point(12, 132);
            this.grpDynamicFilter.Name = "grpDynamicFilter";
            this.grpDynamicFilter.Size = new System.Drawing.Size(276, 515);
            this.grpDynamicFilter.TabIndex = 4;
            // 
            // lblMultipleMode
            // 
            this.lblMultipleMode.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblMultipleMode.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
            this.lblMultipleMode.ForeColor = System.Drawing.Color.FromArgb(107, 114, 128);
            this.lblMultipleMode.Location = new System.Drawing.Point(179, 6);
            this.lblMultipleMode.Name = "lblMultipleMode";
            this.lblMultipleMode.Size = new System.Drawing.Size(122, 36);
            this.lblMultipleMode.TabIndex = 1505;
            this.lblMultipleMode.Text = "Chọn một phiếu";
            this.lblMultipleMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLoading
            // 
            this.lblLoading.BackColor = System.Drawing.Color.Transparent;
            this.lblLoading.BackgroundImage = global::EvteRo.Properties.Resources.Spinner_3;
            this.lblLoading.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.lblLoading.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblLoading.InitialImage = null;
            this.lblLoading.Location = new System.Drawing.Point(301, 6);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new System.Drawing.Size(32, 36);
            this.lblLoading.TabIndex = 1519;
            this.lblLoading.TabStop = false;
            this.lblLoading.Visible = false;
            // 
            // dtpNgay
            // 
            this.dtpNgay.aaLabelWidth = 60;
            this.dtpNgay.AccessibleName = "60";
            this.dtpNgay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgay.BackColor = System.Drawing.Color.White;
            this.dtpNgay.Dock = System.Windows.Forms.DockStyle.Top;
            this.dtpNgay.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.dtpNgay.Label = "Ngày";
            this.dtpNgay.Location = new System.Drawing.Point(12, 42);
            this.dtpNgay.Name = "dtpNgay";
            this.dtpNgay.SelectionMode = "DHT";
            this.dtpNgay.Size = new System.Drawing.Size(276, 30);
            this.dtpNgay.TabIndex = 1;
            // 
            // btnF6
            // 
            this.btnF6.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF6.BorderRadius = 5;
            this.btnF6.BorderSize = 1;
            this.btnF6.ButtonDialog = PrineVo.Controls.ButtonDialog.Success;
            this.btnF6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnF6.FillStyle = PrineVo.Controls.FlatFillStyle.Solid;
            this.btnF6.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.btnF6.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnF6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF6.Font = new System.Drawing.Font("Segoe UI", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnF6.ForeColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF6.HoverBorderColor = System.Drawing.Color.FromArgb(12, 148, 209);
            this.btnF6.IconChar = FontAwesome.Sharp.IconChar.Search;
            this.btnF6.IconColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF6.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF6.IconSize = 20;
            this.btnF6.Location = new System.Drawing.Point(0, 10);
            this.btnF6.Margin = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.btnF6.Name = "btnF6";
            this.btnF6.Size = new System.Drawing.Size(270, 40);
            this.btnF6.TabIndex = 0;
            this.btnF6.Text = "Tìm kiếm (F6)";
            this.btnF6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF6.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnF6.UseThemeColor = true;
            this.btnF6.UseVisualStyleBackColor = false;
            this.btnF6.Click += new System.EventHandler(this.btnF6_Click);
            // 
            // btnChonCT
            // 
            this.btnChonCT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChonCT.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnChonCT.BorderRadius = 5;
            this.btnChonCT.BorderSize = 1;
            this.btnChonCT.ButtonDialog = PrineVo.Controls.ButtonDialog.Success;
            this.btnChonCT.FillStyle = PrineVo.Controls.FlatFillStyle.Solid;
            this.btnChonCT.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.btnChonCT.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnChonCT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChonCT.Font = new System.Drawing.Font("Segoe UI", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnChonCT.ForeColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnChonCT.HoverBorderColor = System.Drawing.Color.FromArgb(12, 148, 209);
            this.btnChonCT.IconChar = FontAwesome.Sharp.IconChar.ArrowRight;
            this.btnChonCT.IconColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnChonCT.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnChonCT.IconSize = 18;
            this.btnChonCT.Location = new System.Drawing.Point(1166, 14);
            this.btnChonCT.Name = "btnChonCT";
            this.btnChonCT.Size = new System.Drawing.Size(120, 36);
            this.btnChonCT.TabIndex = 1530;
            this.btnChonCT.Text = "Tiếp tục";
            this.btnChonCT.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnChonCT.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnChonCT.UseThemeColor = true;
            this.btnChonCT.UseVisualStyleBackColor = false;
            this.btnChonCT.Click += new System.EventHandler(this.btnChonCT_Click);
            // 
            // btnESC
            // 
            this.btnESC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnESC.BackColor = System.Drawing.Color.White;
            this.btnESC.BorderRadius = 5;
            this.btnESC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnESC.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnESC.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnESC.IconChar = FontAwesome.Sharp.IconChar.ArrowLeft;
            this.btnESC.IconColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnESC.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnESC.IconSize = 18;
            this.btnESC.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnESC.Kind = FontAwesome.Sharp.ButtonKind.Secondary;
            this.btnESC.Location = new System.Drawing.Point(1064, 14);
            this.btnESC.Name = "btnESC";
            this.btnESC.Padding = new System.Windows.Forms.Padding(6, 1, 6, 1);
            this.btnESC.Size = new System.Drawing.Size(92, 36);
            this.btnESC.TabIndex = 1529;
            this.btnESC.Text = "Hủy";
            this.btnESC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnESC.UseThemeColor = true;
            this.btnESC.UseVisualStyleBackColor = false;
            this.btnESC.Click += new System.EventHandler(this.btnESC_Click);
            // 
            // pnlInfo
            // 
            this.pnlInfo.BackColor = System.Drawing.Color.White;
            this.pnlInfo.Controls.Add(this.lblInfo);
            this.pnlInfo.Controls.Add(this.icoInfo);
            this.pnlInfo.Location = new System.Drawing.Point(2, 8);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Padding = new System.Windows.Forms.Padding(16, 0, 16, 0);
            this.pnlInfo.Size = new System.Drawing.Size(365, 47);
            this.pnlInfo.TabIndex = 0;
            // 
            // lblInfo
            // 
            this.lblInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblInfo.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblInfo.ForeColor = System.Drawing.Color.FromArgb(55, 65, 81);
            this.lblInfo.Location = new System.Drawing.Point(44, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(305, 47);
            this.lblInfo.TabIndex = 1;
            this.lblInfo.Text = "Tìm chọn chứng từ cần lấy, sau đó bấm Tiếp tục.";
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // icoInfo
            // 
            this.icoInfo.BackColor = System.Drawing.Color.Transparent;
            this.icoInfo.Dock = System.Windows.Forms.DockStyle.Left;
            this.icoInfo.ForeColor = System.Drawing.Color.FromArgb(37, 99, 235);
            this.icoInfo.IconChar = FontAwesome.Sharp.IconChar.InfoCircle;
            this.icoInfo.IconColor = System.Drawing.Color.FromArgb(37, 99, 235);
            this.icoInfo.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.icoInfo.IconSize = 28;
            this.icoInfo.Location = new System.Drawing.Point(16, 0);
            this.icoInfo.Name = "icoInfo";
            this.icoInfo.Size = new System.Drawing.Size(28, 47);
            this.icoInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.icoInfo.TabIndex = 0;
            this.icoInfo.TabStop = false;
            // 
            // pnlBody
            // 
            this.pnlBody.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.pnlBody.Controls.Add(this.pnlMain);
            this.pnlBody.Controls.Add(this.pnlFilter);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Location = new System.Drawing.Point(1, 60);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Padding = new System.Windows.Forms.Padding(12);
            this.pnlBody.Size = new System.Drawing.Size(1298, 683);
            this.pnlBody.TabIndex = 1;
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.splitMain);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(312, 12);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this.pnlMain.Size = new System.Drawing.Size(974, 659);
            this.pnlMain.TabIndex = 1;
            // 
            // splitMain
            // 
            this.splitMain.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.Location = new System.Drawing.Point(12, 0);
            this.splitMain.Name = "splitMain";
            this.splitMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitMain.Panel1
            // 
            this.splitMain.Panel1.Controls.Add(this.pnlList);
            this.splitMain.Panel1MinSize = 120;
            this.splitMain.Panel2Collapsed = true;
            this.splitMain.Panel2MinSize = 120;
            this.splitMain.Size = new System.Drawing.Size(962, 659);
            this.splitMain.SplitterDistance = 120;
            this.splitMain.SplitterWidth = 12;
            this.splitMain.TabIndex = 0;
            // 
            // pnlList
            // 
            this.pnlList.BackColor = System.Drawing.Color.White;
            this.pnlList.Controls.Add(this.g);
            this.pnlList.Controls.Add(this.gFooter);
            this.pnlList.Controls.Add(this.pnlListHeader);
            this.pnlList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlList.Location = new System.Drawing.Point(0, 0);
            this.pnlList.Name = "pnlList";
            this.pnlList.Padding = new System.Windows.Forms.Padding(12, 0, 12, 12);
            this.pnlList.Size = new System.Drawing.Size(962, 659);
            this.pnlList.TabIndex = 0;
            // 
            // pnlListHeader
            // 
            this.pnlListHeader.Controls.Add(this.txtTimKiem);
            this.pnlListHeader.Controls.Add(this.lblLoading);
            this.pnlListHeader.Controls.Add(this.lblMultipleMode);
            this.pnlListHeader.Controls.Add(this.lblListTitle);
            this.pnlListHeader.Controls.Add(this.lblDaChonPhieu);
            this.pnlListHeader.Controls.Add(this.chkChonTatCa);
            this.pnlListHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlListHeader.Location = new System.Drawing.Point(12, 0);
            this.pnlListHeader.Name = "pnlListHeader";
            this.pnlListHeader.Padding = new System.Windows.Forms.Padding(0, 6, 0, 6);
            this.pnlListHeader.Size = new System.Drawing.Size(938, 48);
            this.pnlListHeader.TabIndex = 0;
            // 
            // lblListTitle
            // 
            this.lblListTitle.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblListTitle.Font = new System.Drawing.Font("Segoe UI", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.lblListTitle.ForeColor = System.Drawing.Color.FromArgb(17, 24, 39);
            this.lblListTitle.Location = new System.Drawing.Point(0, 6);
            this.lblListTitle.Name = "lblListTitle";
            this.lblListTitle.Size = new System.Drawing.Size(179, 36);
            this.lblListTitle.TabIndex = 0;
            this.lblListTitle.Text = "DANH SÁCH CHỨNG TỪ";
            this.lblListTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDaChonPhieu
            // 
            this.lblDaChonPhieu.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblDaChonPhieu.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblDaChonPhieu.ForeColor = System.Drawing.Color.FromArgb(37, 99, 235);
            this.lblDaChonPhieu.Location = new System.Drawing.Point(608, 6);
            this.lblDaChonPhieu.Name = "lblDaChonPhieu";
            this.lblDaChonPhieu.Padding = new System.Windows.Forms.Padding(0, 0, 16, 0);
            this.lblDaChonPhieu.Size = new System.Drawing.Size(210, 36);
            this.lblDaChonPhieu.TabIndex = 1;
            this.lblDaChonPhieu.Text = "Đã chọn: 0 phiếu";
            this.lblDaChonPhieu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkChonTatCa
            // 
            this.chkChonTatCa.aaLabel = "Chọn tất cả";
            this.chkChonTatCa.BackColor = System.Drawing.Color.White;
            this.chkChonTatCa.Dock = System.Windows.Forms.DockStyle.Right;
            this.chkChonTatCa.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.chkChonTatCa.Label = "Chọn tất cả";
            this.chkChonTatCa.Location = new System.Drawing.Point(818, 6);
            this.chkChonTatCa.Margin = new System.Windows.Forms.Padding(4);
            this.chkChonTatCa.Name = "chkChonTatCa";
            this.chkChonTatCa.Size = new System.Drawing.Size(120, 36);
            this.chkChonTatCa.TabIndex = 2;
            this.chkChonTatCa.Text = "Chọn tất cả";
            this.chkChonTatCa.UseCustomBackColor = false;
            this.chkChonTatCa.UseCustomForeColor = false;
            this.chkChonTatCa.UseSelectable = false;
            this.chkChonTatCa.UseStyleColors = false;
            this.chkChonTatCa.UseVisualStyleBackColor = true;
            this.chkChonTatCa.Click += new System.EventHandler(this.chkChonTatCa_Click);
            // 
            // pnlFilter
            // 
            this.pnlFilter.BackColor = System.Drawing.Color.White;
            this.pnlFilter.Controls.Add(this.grpDynamicFilter);
            this.pnlFilter.Controls.Add(this.pnlFilterGapTop);
            this.pnlFilter.Controls.Add(this.tblFilterActions);
            this.pnlFilter.Controls.Add(this.dtpNgay);
            this.pnlFilter.Controls.Add(this.lblFilterTitle);
            this.pnlFilter.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlFilter.Location = new System.Drawing.Point(12, 12);
            this.pnlFilter.Name = "pnlFilter";
            this.pnlFilter.Padding = new System.Windows.Forms.Padding(12, 0, 12, 12);
            this.pnlFilter.Size = new System.Drawing.Size(300, 659);
            this.pnlFilter.TabIndex = 0;
            // 
            // pnlFilterGapTop
            // 
            this.pnlFilterGapTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlFilterGapTop.Location = new System.Drawing.Point(12, 122);
            this.pnlFilterGapTop.Name = "pnlFilterGapTop";
            this.pnlFilterGapTop.Size = new System.Drawing.Size(276, 10);
            this.pnlFilterGapTop.TabIndex = 3;
            // 
            // tblFilterActions
            // 
            this.tblFilterActions.ColumnCount = 1;
            this.tblFilterActions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblFilterActions.Controls.Add(this.btnF6, 0, 0);
            this.tblFilterActions.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblFilterActions.Location = new System.Drawing.Point(12, 72);
            this.tblFilterActions.Name = "tblFilterActions";
            this.tblFilterActions.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.tblFilterActions.RowCount = 1;
            this.tblFilterActions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblFilterActions.Size = new System.Drawing.Size(276, 50);
            this.tblFilterActions.TabIndex = 2;
            // 
            // lblFilterTitle
            // 
            this.lblFilterTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblFilterTitle.Font = new System.Drawing.Font("Segoe UI", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.lblFilterTitle.ForeColor = System.Drawing.Color.FromArgb(17, 24, 39);
            this.lblFilterTitle.Location = new System.Drawing.Point(12, 0);
            this.lblFilterTitle.Name = "lblFilterTitle";
            this.lblFilterTitle.Size = new System.Drawing.Size(276, 42);
            this.lblFilterTitle.TabIndex = 0;
            this.lblFilterTitle.Text = "BỘ LỌC TÌM KIẾM";
            this.lblFilterTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SearchChungTuBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1300, 744);
            this.Controls.Add(this.btnESC);
            this.Controls.Add(this.btnChonCT);
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlInfo);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SearchChungTuBase";
            this.Padding = new System.Windows.Forms.Padding(1, 60, 1, 1);
            this.Text = "Tìm chứng từ";
            this.Theme = MetroFramework.MetroThemeStyle.Default;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.SearchChungTuBase_Load);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLoading)).EndInit();
            this.pnlInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.icoInfo)).EndInit();
            this.pnlBody.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.splitMain.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
            this.splitMain.ResumeLayout(false);
            this.pnlList.ResumeLayout(false);
            this.pnlListHeader.ResumeLayout(false);
            this.pnlFilter.ResumeLayout(false);
            this.tblFilterActions.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
