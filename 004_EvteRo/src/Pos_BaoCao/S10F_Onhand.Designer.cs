namespace EvteRo.Pos_BaoCao
{
    partial class S10F_Onhand 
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S10F_Onhand));
            this.TCMain = new MetroFramework.Controls.MetroTabControl();
            this.tabTonKho = new MetroFramework.Controls.MetroTabPage();
            this.gTK = new PrineVo.AdaGrid();
            this.tabPNK = new MetroFramework.Controls.MetroTabPage();
            this.gPNK = new PrineVo.AdaGrid();
            this.TabChungTuXuat = new MetroFramework.Controls.MetroTabPage();
            this.gPXK = new PrineVo.AdaGrid();
            this.TabDHM = new MetroFramework.Controls.MetroTabPage();
            this.gDHM = new PrineVo.AdaGrid();
            this.TabDHB = new MetroFramework.Controls.MetroTabPage();
            this.gDHB = new PrineVo.AdaGrid();
            this.TabTKSLB = new MetroFramework.Controls.MetroTabPage();
            this.gvTKSLBan = new PrineVo.AdaGrid();
            this.TabKHMua = new MetroFramework.Controls.MetroTabPage();
            this.gvTopKHMua = new PrineVo.AdaGrid();
            this.cboMaHang = new PrineVo.SydaraComboBox();
            this.gbRight = new System.Windows.Forms.GroupBox();
            this.chkNhomKho = new PrineVo.AdaCheckBox();
            this.chkShowMauSize = new PrineVo.AdaCheckBox();
            this.chkShowViTriKho = new PrineVo.AdaCheckBox();
            this.chkAvarible = new PrineVo.AdaCheckBox();
            this.chkShowLotDate = new PrineVo.AdaCheckBox();
            this.chkDVTCW = new PrineVo.AdaCheckBox();
            this.cboDVT = new PrineVo.SydaraComboBox();
            this.txtTimKiem = new PrineVo.SydaraSearch();
            this.TCMain.SuspendLayout();
            this.tabTonKho.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gTK)).BeginInit();
            this.tabPNK.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gPNK)).BeginInit();
            this.TabChungTuXuat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gPXK)).BeginInit();
            this.TabDHM.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gDHM)).BeginInit();
            this.TabDHB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gDHB)).BeginInit();
            this.TabTKSLB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvTKSLBan)).BeginInit();
            this.TabKHMua.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvTopKHMua)).BeginInit();
            this.gbRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // TCMain
            // 
            this.TCMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TCMain.Controls.Add(this.tabTonKho);
            this.TCMain.Controls.Add(this.tabPNK);
            this.TCMain.Controls.Add(this.TabChungTuXuat);
            this.TCMain.Controls.Add(this.TabDHM);
            this.TCMain.Controls.Add(this.TabDHB);
            this.TCMain.Controls.Add(this.TabTKSLB);
            this.TCMain.Controls.Add(this.TabKHMua);
            this.TCMain.Location = new System.Drawing.Point(3, 113);
            this.TCMain.Name = "TCMain";
            this.TCMain.SelectedIndex = 4;
            this.TCMain.Size = new System.Drawing.Size(1144, 453);
            this.TCMain.TabIndex = 16;
            this.TCMain.UseSelectable = true;
            this.TCMain.SelectedIndexChanged += new System.EventHandler(this.TCMain_SelectedIndexChanged);
            // 
            // tabTonKho
            // 
            this.tabTonKho.Controls.Add(this.gTK);
            this.tabTonKho.HorizontalScrollbarBarColor = true;
            this.tabTonKho.HorizontalScrollbarHighlightOnWheel = false;
            this.tabTonKho.HorizontalScrollbarSize = 10;
            this.tabTonKho.Location = new System.Drawing.Point(4, 38);
            this.tabTonKho.Name = "tabTonKho";
            this.tabTonKho.Size = new System.Drawing.Size(1136, 411);
            this.tabTonKho.TabIndex = 1;
            this.tabTonKho.Text = "Tồn kho    ";
            this.tabTonKho.VerticalScrollbarBarColor = true;
            this.tabTonKho.VerticalScrollbarHighlightOnWheel = false;
            this.tabTonKho.VerticalScrollbarSize = 10;
            // 
            // gTK
            // 
            this.gTK.aaColNotNull = "";
            this.gTK.AllowEditing = false;
            this.gTK.AllowFiltering = true;
            this.gTK.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gTK.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gTK.AutoClipboard = true;
            this.gTK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(250)))), ((int)(((byte)(238)))));
            this.gTK.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Sunken;
            this.gTK.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}" +
    "\t";
            this.gTK.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
            this.gTK.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gTK.EditorText = "";
            this.gTK.ExtendLastCol = true;
            this.gTK.Font = new System.Drawing.Font("Arial", 10F);
            this.gTK.ForeColor = System.Drawing.Color.Black;
            this.gTK.HideGroupedColumns = true;
            this.gTK.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gTK.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gTK.Location = new System.Drawing.Point(1, 2);
            this.gTK.Name = "gTK";
            this.gTK.NewRowWatermark = "";
            this.gTK.Rows.DefaultSize = 20;
            this.gTK.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.KeepFocusRectIntoView | C1.Win.C1FlexGrid.ScrollFlags.LowRes)));
            this.gTK.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ColumnRange;
            this.gTK.ShowCellLabels = true;
            this.gTK.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Row;
            this.gTK.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Always;
            this.gTK.Size = new System.Drawing.Size(1131, 407);
            this.gTK.StyleInfo = resources.GetString("gTK.StyleInfo");
            this.gTK.TabIndex = 81;
            this.gTK.Click += new System.EventHandler(this.gTK_Click);
            this.gTK.DoubleClick += new System.EventHandler(this.gTK_DoubleClick);
            // 
            // tabPNK
            // 
            this.tabPNK.Controls.Add(this.gPNK);
            this.tabPNK.HorizontalScrollbarBarColor = true;
            this.tabPNK.HorizontalScrollbarHighlightOnWheel = false;
            this.tabPNK.HorizontalScrollbarSize = 10;
            this.tabPNK.Location = new System.Drawing.Point(4, 38);
            this.tabPNK.Name = "tabPNK";
            this.tabPNK.Size = new System.Drawing.Size(1136, 411);
            this.tabPNK.TabIndex = 2;
            this.tabPNK.Text = "Chứng từ nhập     ";
            this.tabPNK.VerticalScrollbarBarColor = true;
            this.tabPNK.VerticalScrollbarHighlightOnWheel = false;
            this.tabPNK.VerticalScrollbarSize = 10;
            // 
            // gPNK
            // 
            this.gPNK.aaColNotNull = "";
            this.gPNK.AllowEditing = false;
            this.gPNK.AllowFiltering = true;
            this.gPNK.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gPNK.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gPNK.AutoClipboard = true;
            this.gPNK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(250)))), ((int)(((byte)(238)))));
            this.gPNK.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Sunken;
            this.gPNK.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}" +
    "\t";
            this.gPNK.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
            this.gPNK.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gPNK.EditorText = "";
            this.gPNK.ExtendLastCol = true;
            this.gPNK.Font = new System.Drawing.Font("Arial", 10F);
            this.gPNK.ForeColor = System.Drawing.Color.Black;
            this.gPNK.HideGroupedColumns = true;
            this.gPNK.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gPNK.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gPNK.Location = new System.Drawing.Point(1, 2);
            this.gPNK.Name = "gPNK";
            this.gPNK.NewRowWatermark = "";
            this.gPNK.Rows.DefaultSize = 20;
            this.gPNK.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.KeepFocusRectIntoView | C1.Win.C1FlexGrid.ScrollFlags.LowRes)));
            this.gPNK.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gPNK.ShowCellLabels = true;
            this.gPNK.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Row;
            this.gPNK.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Always;
            this.gPNK.Size = new System.Drawing.Size(1017, 374);
            this.gPNK.StyleInfo = resources.GetString("gPNK.StyleInfo");
            this.gPNK.TabIndex = 81;
            this.gPNK.DoubleClick += new System.EventHandler(this.gPNK_DoubleClick);
            // 
            // TabChungTuXuat
            // 
            this.TabChungTuXuat.Controls.Add(this.gPXK);
            this.TabChungTuXuat.HorizontalScrollbarBarColor = true;
            this.TabChungTuXuat.HorizontalScrollbarHighlightOnWheel = false;
            this.TabChungTuXuat.HorizontalScrollbarSize = 10;
            this.TabChungTuXuat.Location = new System.Drawing.Point(4, 38);
            this.TabChungTuXuat.Name = "TabChungTuXuat";
            this.TabChungTuXuat.Size = new System.Drawing.Size(1136, 411);
            this.TabChungTuXuat.TabIndex = 3;
            this.TabChungTuXuat.Text = "Chứng từ xuất    ";
            this.TabChungTuXuat.VerticalScrollbarBarColor = true;
            this.TabChungTuXuat.VerticalScrollbarHighlightOnWheel = false;
            this.TabChungTuXuat.VerticalScrollbarSize = 10;
            // 
            // gPXK
            // 
            this.gPXK.aaColNotNull = "";
            this.gPXK.AllowEditing = false;
            this.gPXK.AllowFiltering = true;
            this.gPXK.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gPXK.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gPXK.AutoClipboard = true;
            this.gPXK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(250)))), ((int)(((byte)(238)))));
            this.gPXK.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Sunken;
            this.gPXK.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}" +
    "\t";
            this.gPXK.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
            this.gPXK.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gPXK.EditorText = "";
            this.gPXK.ExtendLastCol = true;
            this.gPXK.Font = new System.Drawing.Font("Arial", 10F);
            this.gPXK.ForeColor = System.Drawing.Color.Black;
            this.gPXK.HideGroupedColumns = true;
            this.gPXK.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gPXK.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gPXK.Location = new System.Drawing.Point(1, 2);
            this.gPXK.Name = "gPXK";
            this.gPXK.NewRowWatermark = "";
            this.gPXK.Rows.DefaultSize = 20;
            this.gPXK.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.KeepFocusRectIntoView | C1.Win.C1FlexGrid.ScrollFlags.LowRes)));
            this.gPXK.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gPXK.ShowCellLabels = true;
            this.gPXK.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Row;
            this.gPXK.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Always;
            this.gPXK.Size = new System.Drawing.Size(1017, 374);
            this.gPXK.StyleInfo = resources.GetString("gPXK.StyleInfo");
            this.gPXK.TabIndex = 82;
            // 
            // TabDHM
            // 
            this.TabDHM.Controls.Add(this.gDHM);
            this.TabDHM.HorizontalScrollbarBarColor = true;
            this.TabDHM.HorizontalScrollbarHighlightOnWheel = false;
            this.TabDHM.HorizontalScrollbarSize = 10;
            this.TabDHM.Location = new System.Drawing.Point(4, 38);
            this.TabDHM.Name = "TabDHM";
            this.TabDHM.Size = new System.Drawing.Size(1136, 411);
            this.TabDHM.TabIndex = 4;
            this.TabDHM.Text = "Chuẩn bị mua     ";
            this.TabDHM.VerticalScrollbarBarColor = true;
            this.TabDHM.VerticalScrollbarHighlightOnWheel = false;
            this.TabDHM.VerticalScrollbarSize = 10;
            // 
            // gDHM
            // 
            this.gDHM.aaColNotNull = "";
            this.gDHM.AllowEditing = false;
            this.gDHM.AllowFiltering = true;
            this.gDHM.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gDHM.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gDHM.AutoClipboard = true;
            this.gDHM.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(250)))), ((int)(((byte)(238)))));
            this.gDHM.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Sunken;
            this.gDHM.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}" +
    "\t";
            this.gDHM.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
            this.gDHM.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gDHM.EditorText = "";
            this.gDHM.ExtendLastCol = true;
            this.gDHM.Font = new System.Drawing.Font("Arial", 10F);
            this.gDHM.ForeColor = System.Drawing.Color.Black;
            this.gDHM.HideGroupedColumns = true;
            this.gDHM.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gDHM.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gDHM.Location = new System.Drawing.Point(1, 2);
            this.gDHM.Name = "gDHM";
            this.gDHM.NewRowWatermark = "";
            this.gDHM.Rows.DefaultSize = 20;
            this.gDHM.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.KeepFocusRectIntoView | C1.Win.C1FlexGrid.ScrollFlags.LowRes)));
            this.gDHM.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gDHM.ShowCellLabels = true;
            this.gDHM.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Row;
            this.gDHM.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Always;
            this.gDHM.Size = new System.Drawing.Size(1014, 374);
            this.gDHM.StyleInfo = resources.GetString("gDHM.StyleInfo");
            this.gDHM.TabIndex = 82;
            this.gDHM.DoubleClick += new System.EventHandler(this.gDHM_DoubleClick);
            // 
            // TabDHB
            // 
            this.TabDHB.Controls.Add(this.gDHB);
            this.TabDHB.HorizontalScrollbarBarColor = true;
            this.TabDHB.HorizontalScrollbarHighlightOnWheel = false;
            this.TabDHB.HorizontalScrollbarSize = 10;
            this.TabDHB.Location = new System.Drawing.Point(4, 38);
            this.TabDHB.Name = "TabDHB";
            this.TabDHB.Size = new System.Drawing.Size(1136, 411);
            this.TabDHB.TabIndex = 5;
            this.TabDHB.Text = "Chuẩn bị bán";
            this.TabDHB.VerticalScrollbarBarColor = true;
            this.TabDHB.VerticalScrollbarHighlightOnWheel = false;
            this.TabDHB.VerticalScrollbarSize = 10;
            // 
            // gDHB
            // 
            this.gDHB.aaColNotNull = "";
            this.gDHB.AllowEditing = false;
            this.gDHB.AllowFiltering = true;
            this.gDHB.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gDHB.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gDHB.AutoClipboard = true;
            this.gDHB.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(250)))), ((int)(((byte)(238)))));
            this.gDHB.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Sunken;
            this.gDHB.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}" +
    "\t";
            this.gDHB.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
            this.gDHB.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gDHB.EditorText = "";
            this.gDHB.ExtendLastCol = true;
            this.gDHB.Font = new System.Drawing.Font("Arial", 10F);
            this.gDHB.ForeColor = System.Drawing.Color.Black;
            this.gDHB.HideGroupedColumns = true;
            this.gDHB.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gDHB.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gDHB.Location = new System.Drawing.Point(1, 2);
            this.gDHB.Name = "gDHB";
            this.gDHB.NewRowWatermark = "";
            this.gDHB.Rows.DefaultSize = 20;
            this.gDHB.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.KeepFocusRectIntoView | C1.Win.C1FlexGrid.ScrollFlags.LowRes)));
            this.gDHB.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gDHB.ShowCellLabels = true;
            this.gDHB.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Row;
            this.gDHB.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Always;
            this.gDHB.Size = new System.Drawing.Size(1131, 407);
            this.gDHB.StyleInfo = resources.GetString("gDHB.StyleInfo");
            this.gDHB.TabIndex = 82;
            this.gDHB.DoubleClick += new System.EventHandler(this.gDHB_DoubleClick);
            // 
            // TabTKSLB
            // 
            this.TabTKSLB.Controls.Add(this.gvTKSLBan);
            this.TabTKSLB.HorizontalScrollbarBarColor = true;
            this.TabTKSLB.HorizontalScrollbarHighlightOnWheel = false;
            this.TabTKSLB.HorizontalScrollbarSize = 10;
            this.TabTKSLB.Location = new System.Drawing.Point(4, 38);
            this.TabTKSLB.Name = "TabTKSLB";
            this.TabTKSLB.Size = new System.Drawing.Size(1136, 411);
            this.TabTKSLB.TabIndex = 6;
            this.TabTKSLB.Text = "     Thống kê bán     ";
            this.TabTKSLB.VerticalScrollbarBarColor = true;
            this.TabTKSLB.VerticalScrollbarHighlightOnWheel = false;
            this.TabTKSLB.VerticalScrollbarSize = 10;
            // 
            // gvTKSLBan
            // 
            this.gvTKSLBan.aaColNotNull = "";
            this.gvTKSLBan.AllowEditing = false;
            this.gvTKSLBan.AllowFiltering = true;
            this.gvTKSLBan.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gvTKSLBan.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gvTKSLBan.AutoClipboard = true;
            this.gvTKSLBan.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(250)))), ((int)(((byte)(238)))));
            this.gvTKSLBan.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Sunken;
            this.gvTKSLBan.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}" +
    "\t";
            this.gvTKSLBan.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
            this.gvTKSLBan.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gvTKSLBan.EditorText = "";
            this.gvTKSLBan.ExtendLastCol = true;
            this.gvTKSLBan.Font = new System.Drawing.Font("Arial", 10F);
            this.gvTKSLBan.ForeColor = System.Drawing.Color.Black;
            this.gvTKSLBan.HideGroupedColumns = true;
            this.gvTKSLBan.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gvTKSLBan.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gvTKSLBan.Location = new System.Drawing.Point(2, 2);
            this.gvTKSLBan.Name = "gvTKSLBan";
            this.gvTKSLBan.NewRowWatermark = "";
            this.gvTKSLBan.Rows.DefaultSize = 20;
            this.gvTKSLBan.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.KeepFocusRectIntoView | C1.Win.C1FlexGrid.ScrollFlags.LowRes)));
            this.gvTKSLBan.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gvTKSLBan.ShowCellLabels = true;
            this.gvTKSLBan.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Row;
            this.gvTKSLBan.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Always;
            this.gvTKSLBan.Size = new System.Drawing.Size(1131, 407);
            this.gvTKSLBan.StyleInfo = resources.GetString("gvTKSLBan.StyleInfo");
            this.gvTKSLBan.TabIndex = 83;
            // 
            // TabKHMua
            // 
            this.TabKHMua.Controls.Add(this.gvTopKHMua);
            this.TabKHMua.HorizontalScrollbarBarColor = true;
            this.TabKHMua.HorizontalScrollbarHighlightOnWheel = false;
            this.TabKHMua.HorizontalScrollbarSize = 10;
            this.TabKHMua.Location = new System.Drawing.Point(4, 38);
            this.TabKHMua.Name = "TabKHMua";
            this.TabKHMua.Size = new System.Drawing.Size(1136, 411);
            this.TabKHMua.TabIndex = 7;
            this.TabKHMua.Text = "Top KH mua";
            this.TabKHMua.VerticalScrollbarBarColor = true;
            this.TabKHMua.VerticalScrollbarHighlightOnWheel = false;
            this.TabKHMua.VerticalScrollbarSize = 10;
            // 
            // gvTopKHMua
            // 
            this.gvTopKHMua.aaColNotNull = "";
            this.gvTopKHMua.AllowEditing = false;
            this.gvTopKHMua.AllowFiltering = true;
            this.gvTopKHMua.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gvTopKHMua.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gvTopKHMua.AutoClipboard = true;
            this.gvTopKHMua.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(250)))), ((int)(((byte)(238)))));
            this.gvTopKHMua.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Sunken;
            this.gvTopKHMua.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}" +
    "\t";
            this.gvTopKHMua.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
            this.gvTopKHMua.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gvTopKHMua.EditorText = "";
            this.gvTopKHMua.ExtendLastCol = true;
            this.gvTopKHMua.Font = new System.Drawing.Font("Arial", 10F);
            this.gvTopKHMua.ForeColor = System.Drawing.Color.Black;
            this.gvTopKHMua.HideGroupedColumns = true;
            this.gvTopKHMua.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gvTopKHMua.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gvTopKHMua.Location = new System.Drawing.Point(2, 2);
            this.gvTopKHMua.Name = "gvTopKHMua";
            this.gvTopKHMua.NewRowWatermark = "";
            this.gvTopKHMua.Rows.DefaultSize = 20;
            this.gvTopKHMua.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.KeepFocusRectIntoView | C1.Win.C1FlexGrid.ScrollFlags.LowRes)));
            this.gvTopKHMua.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gvTopKHMua.ShowCellLabels = true;
            this.gvTopKHMua.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Row;
            this.gvTopKHMua.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Always;
            this.gvTopKHMua.Size = new System.Drawing.Size(1014, 374);
            this.gvTopKHMua.StyleInfo = resources.GetString("gvTopKHMua.StyleInfo");
            this.gvTopKHMua.TabIndex = 83;
            // 
            // cboMaHang
            // 
            this.cboMaHang.aaAllowNull = false;
            this.cboMaHang.aaCodeWidth = 120;
            this.cboMaHang.aaLabel = "Mặt hàng";
            this.cboMaHang.aaLabelWidth = 120;
            this.cboMaHang.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaHang.BackColor = System.Drawing.Color.Transparent;
            this.cboMaHang.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaHang.Label = "Mặt hàng";
            this.cboMaHang.Location = new System.Drawing.Point(225, 14);
            this.cboMaHang.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaHang.Name = "cboMaHang";
            this.cboMaHang.Size = new System.Drawing.Size(474, 25);
            this.cboMaHang.TabIndex = 1501;
            this.cboMaHang.aaItemChanged += new System.EventHandler(this.cboMaHang_aaItemChanged);
            // 
            // gbRight
            // 
            this.gbRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbRight.Controls.Add(this.chkNhomKho);
            this.gbRight.Controls.Add(this.chkShowMauSize);
            this.gbRight.Controls.Add(this.chkShowViTriKho);
            this.gbRight.Controls.Add(this.chkAvarible);
            this.gbRight.Controls.Add(this.chkShowLotDate);
            this.gbRight.Controls.Add(this.chkDVTCW);
            this.gbRight.Controls.Add(this.cboDVT);
            this.gbRight.Location = new System.Drawing.Point(8, 53);
            this.gbRight.Name = "gbRight";
            this.gbRight.Size = new System.Drawing.Size(1132, 49);
            this.gbRight.TabIndex = 1502;
            this.gbRight.TabStop = false;
            this.gbRight.Text = "Điều kiện";
            // 
            // chkNhomKho
            // 
            this.chkNhomKho.aaLabel = "Show theo kho";
            this.chkNhomKho.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkNhomKho.AutoSize = true;
            this.chkNhomKho.BackColor = System.Drawing.Color.Transparent;
            this.chkNhomKho.Checked = true;
            this.chkNhomKho.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkNhomKho.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkNhomKho.Label = "Show theo kho";
            this.chkNhomKho.Location = new System.Drawing.Point(506, 15);
            this.chkNhomKho.Margin = new System.Windows.Forms.Padding(4);
            this.chkNhomKho.Name = "chkNhomKho";
            this.chkNhomKho.Size = new System.Drawing.Size(140, 24);
            this.chkNhomKho.TabIndex = 1505;
            this.chkNhomKho.Text = "Show theo kho";
            this.chkNhomKho.UseCustomBackColor = false;
            this.chkNhomKho.UseCustomForeColor = false;
            this.chkNhomKho.UseSelectable = false;
            this.chkNhomKho.UseStyleColors = false;
            this.chkNhomKho.UseVisualStyleBackColor = false;
            this.chkNhomKho.Visible = false;
            // 
            // chkShowMauSize
            // 
            this.chkShowMauSize.aaLabel = "Show Màu Size";
            this.chkShowMauSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkShowMauSize.AutoSize = true;
            this.chkShowMauSize.BackColor = System.Drawing.Color.Transparent;
            this.chkShowMauSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkShowMauSize.Label = "Show Màu Size";
            this.chkShowMauSize.Location = new System.Drawing.Point(352, 15);
            this.chkShowMauSize.Margin = new System.Windows.Forms.Padding(4);
            this.chkShowMauSize.Name = "chkShowMauSize";
            this.chkShowMauSize.Size = new System.Drawing.Size(147, 24);
            this.chkShowMauSize.TabIndex = 1505;
            this.chkShowMauSize.Text = "Show Màu Size";
            this.chkShowMauSize.UseCustomBackColor = false;
            this.chkShowMauSize.UseCustomForeColor = false;
            this.chkShowMauSize.UseSelectable = false;
            this.chkShowMauSize.UseStyleColors = false;
            this.chkShowMauSize.UseVisualStyleBackColor = false;
            this.chkShowMauSize.Visible = false;
            // 
            // chkShowViTriKho
            // 
            this.chkShowViTriKho.aaLabel = "Show Vị Trí Kho";
            this.chkShowViTriKho.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkShowViTriKho.AutoSize = true;
            this.chkShowViTriKho.BackColor = System.Drawing.Color.Transparent;
            this.chkShowViTriKho.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkShowViTriKho.Label = "Show Vị Trí Kho";
            this.chkShowViTriKho.Location = new System.Drawing.Point(194, 15);
            this.chkShowViTriKho.Margin = new System.Windows.Forms.Padding(4);
            this.chkShowViTriKho.Name = "chkShowViTriKho";
            this.chkShowViTriKho.Size = new System.Drawing.Size(151, 24);
            this.chkShowViTriKho.TabIndex = 1505;
            this.chkShowViTriKho.Text = "Show Vị Trí Kho";
            this.chkShowViTriKho.UseCustomBackColor = false;
            this.chkShowViTriKho.UseCustomForeColor = false;
            this.chkShowViTriKho.UseSelectable = false;
            this.chkShowViTriKho.UseStyleColors = false;
            this.chkShowViTriKho.UseVisualStyleBackColor = false;
            this.chkShowViTriKho.Visible = false;
            this.chkShowViTriKho.CheckedChanged += new System.EventHandler(this.chkShowViTriKho_CheckedChanged);
            // 
            // chkAvarible
            // 
            this.chkAvarible.aaLabel = "TK sẵn sàng";
            this.chkAvarible.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkAvarible.AutoCheck = false;
            this.chkAvarible.AutoSize = true;
            this.chkAvarible.BackColor = System.Drawing.Color.Transparent;
            this.chkAvarible.Checked = true;
            this.chkAvarible.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAvarible.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkAvarible.Label = "TK sẵn sàng";
            this.chkAvarible.Location = new System.Drawing.Point(982, 15);
            this.chkAvarible.Margin = new System.Windows.Forms.Padding(4);
            this.chkAvarible.Name = "chkAvarible";
            this.chkAvarible.Size = new System.Drawing.Size(125, 24);
            this.chkAvarible.TabIndex = 1504;
            this.chkAvarible.Text = "TK sẵn sàng";
            this.chkAvarible.UseCustomBackColor = false;
            this.chkAvarible.UseCustomForeColor = false;
            this.chkAvarible.UseSelectable = false;
            this.chkAvarible.UseStyleColors = false;
            this.chkAvarible.UseVisualStyleBackColor = false;
            this.chkAvarible.Visible = false;
            // 
            // chkShowLotDate
            // 
            this.chkShowLotDate.aaLabel = "Show LotDate";
            this.chkShowLotDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkShowLotDate.AutoSize = true;
            this.chkShowLotDate.BackColor = System.Drawing.Color.Transparent;
            this.chkShowLotDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkShowLotDate.Label = "Show LotDate";
            this.chkShowLotDate.Location = new System.Drawing.Point(810, 15);
            this.chkShowLotDate.Margin = new System.Windows.Forms.Padding(4);
            this.chkShowLotDate.Name = "chkShowLotDate";
            this.chkShowLotDate.Size = new System.Drawing.Size(137, 24);
            this.chkShowLotDate.TabIndex = 1504;
            this.chkShowLotDate.Text = "Show LotDate";
            this.chkShowLotDate.UseCustomBackColor = false;
            this.chkShowLotDate.UseCustomForeColor = false;
            this.chkShowLotDate.UseSelectable = false;
            this.chkShowLotDate.UseStyleColors = false;
            this.chkShowLotDate.UseVisualStyleBackColor = false;
            this.chkShowLotDate.Visible = false;
            this.chkShowLotDate.CheckedChanged += new System.EventHandler(this.chkShowLotDate_CheckedChanged);
            // 
            // chkDVTCW
            // 
            this.chkDVTCW.aaLabel = "Show DVTCW";
            this.chkDVTCW.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkDVTCW.AutoSize = true;
            this.chkDVTCW.BackColor = System.Drawing.Color.Transparent;
            this.chkDVTCW.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkDVTCW.Label = "Show DVTCW";
            this.chkDVTCW.Location = new System.Drawing.Point(660, 15);
            this.chkDVTCW.Margin = new System.Windows.Forms.Padding(4);
            this.chkDVTCW.Name = "chkDVTCW";
            this.chkDVTCW.Size = new System.Drawing.Size(139, 24);
            this.chkDVTCW.TabIndex = 1503;
            this.chkDVTCW.Text = "Show DVTCW";
            this.chkDVTCW.UseCustomBackColor = false;
            this.chkDVTCW.UseCustomForeColor = false;
            this.chkDVTCW.UseSelectable = false;
            this.chkDVTCW.UseStyleColors = false;
            this.chkDVTCW.UseVisualStyleBackColor = false;
            this.chkDVTCW.Visible = false;
            // 
            // cboDVT
            // 
            this.cboDVT.aaAllowNull = false;
            this.cboDVT.aaCodeWidth = 120;
            this.cboDVT.aaLabel = "ĐVT";
            this.cboDVT.aaLabelWidth = 60;
            this.cboDVT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboDVT.BackColor = System.Drawing.Color.Transparent;
            this.cboDVT.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboDVT.Label = "ĐVT";
            this.cboDVT.Location = new System.Drawing.Point(14, 15);
            this.cboDVT.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboDVT.Name = "cboDVT";
            this.cboDVT.Size = new System.Drawing.Size(152, 25);
            this.cboDVT.TabIndex = 1502;
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(215, 2);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new System.Drawing.Point(785, 118);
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
            this.txtTimKiem.Size = new System.Drawing.Size(239, 26);
            this.txtTimKiem.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.TabIndex = 1503;
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // S10F_Onhand
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1154, 570);
            this.Controls.Add(this.txtTimKiem);
            this.Controls.Add(this.gbRight);
            this.Controls.Add(this.cboMaHang);
            this.Controls.Add(this.TCMain);
            this.Name = "S10F_Onhand";
            this.Text = "Tồn kho tức thời";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.S10F_Onhand_FormClosing);
            this.Load += new System.EventHandler(this.TruyVanChungTu_Load);
            this.Controls.SetChildIndex(this.TCMain, 0);
            this.Controls.SetChildIndex(this.cboMaHang, 0);
            this.Controls.SetChildIndex(this.gbRight, 0);
            this.Controls.SetChildIndex(this.txtTimKiem, 0);
            this.TCMain.ResumeLayout(false);
            this.tabTonKho.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gTK)).EndInit();
            this.tabPNK.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gPNK)).EndInit();
            this.TabChungTuXuat.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gPXK)).EndInit();
            this.TabDHM.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gDHM)).EndInit();
            this.TabDHB.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gDHB)).EndInit();
            this.TabTKSLB.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gvTKSLBan)).EndInit();
            this.TabKHMua.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gvTopKHMua)).EndInit();
            this.gbRight.ResumeLayout(false);
            this.gbRight.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region declare

        private MetroFramework.Controls.MetroTabControl TCMain;
        private MetroFramework.Controls.MetroTabPage tabTonKho;
        private MetroFramework.Controls.MetroTabPage tabPNK;
        #endregion

        public PrineVo.AdaGrid gPNK;
        public PrineVo.AdaGrid gTK;
        private PrineVo.SydaraComboBox cboMaHang;
        private System.Windows.Forms.GroupBox gbRight;
        private PrineVo.SydaraComboBox cboDVT;
        protected PrineVo.SydaraSearch txtTimKiem;
        public PrineVo.AdaCheckBox chkDVTCW;
        public PrineVo.AdaCheckBox chkShowLotDate;
        public PrineVo.AdaCheckBox chkShowViTriKho;
        public PrineVo.AdaCheckBox chkShowMauSize;
        public PrineVo.AdaCheckBox chkNhomKho;
        private MetroFramework.Controls.MetroTabPage TabChungTuXuat;
        public PrineVo.AdaGrid gPXK;
        private MetroFramework.Controls.MetroTabPage TabDHM;
        private MetroFramework.Controls.MetroTabPage TabDHB;
        public PrineVo.AdaGrid gDHM;
        public PrineVo.AdaGrid gDHB;
        public PrineVo.AdaCheckBox chkAvarible;
        private MetroFramework.Controls.MetroTabPage TabTKSLB;
        private MetroFramework.Controls.MetroTabPage TabKHMua;
        public PrineVo.AdaGrid gvTKSLBan;
        public PrineVo.AdaGrid gvTopKHMua;
    }
}
