namespace EvteRo.Pos_DanhMuc
{
    partial class TruyVanChungTu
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TruyVanChungTu));
            this.TCMain = new MetroFramework.Controls.MetroTabControl();
            this.tabHDB = new MetroFramework.Controls.MetroTabPage();
            this.gHDB = new PrineVo.AdaGrid();
            this.tabPXK = new MetroFramework.Controls.MetroTabPage();
            this.gPXK = new PrineVo.AdaGrid();
            this.tabPNK = new MetroFramework.Controls.MetroTabPage();
            this.gPNK = new PrineVo.AdaGrid();
            this.tabHDM = new MetroFramework.Controls.MetroTabPage();
            this.gHDM = new PrineVo.AdaGrid();
            this.tabPTH = new MetroFramework.Controls.MetroTabPage();
            this.gPTH = new PrineVo.AdaGrid();
            this.tabPTT = new MetroFramework.Controls.MetroTabPage();
            this.gPTT = new PrineVo.AdaGrid();
            this.tabPCT = new MetroFramework.Controls.MetroTabPage();
            this.gPCT = new PrineVo.AdaGrid();
            this.lblMaKh = new System.Windows.Forms.Label();
            this.lblTenKH = new System.Windows.Forms.Label();
            this.TCMain.SuspendLayout();
            this.tabHDB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gHDB)).BeginInit();
            this.tabPXK.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gPXK)).BeginInit();
            this.tabPNK.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gPNK)).BeginInit();
            this.tabHDM.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gHDM)).BeginInit();
            this.tabPTH.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gPTH)).BeginInit();
            this.tabPTT.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gPTT)).BeginInit();
            this.tabPCT.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gPCT)).BeginInit();
            this.SuspendLayout();
            // 
            // TCMain
            // 
            this.TCMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.TCMain.Controls.Add(this.tabHDB);
            this.TCMain.Controls.Add(this.tabPXK);
            this.TCMain.Controls.Add(this.tabPNK);
            this.TCMain.Controls.Add(this.tabHDM);
            this.TCMain.Controls.Add(this.tabPTH);
            this.TCMain.Controls.Add(this.tabPTT);
            this.TCMain.Controls.Add(this.tabPCT);
            this.TCMain.ItemSize = new System.Drawing.Size(120, 34);
            this.TCMain.Location = new System.Drawing.Point(3, 52);
            this.TCMain.Name = "TCMain";
            this.TCMain.SelectedIndex = 0;
            this.TCMain.Size = new System.Drawing.Size(999, 481);
            this.TCMain.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.TCMain.TabIndex = 16;
            this.TCMain.UseSelectable = true;
            this.TCMain.SelectedIndexChanged += new System.EventHandler(this.TCMain_SelectedIndexChanged);
            // 
            // tabHDB
            // 
            this.tabHDB.Controls.Add(this.gHDB);
            this.tabHDB.HorizontalScrollbarBarColor = true;
            this.tabHDB.HorizontalScrollbarHighlightOnWheel = false;
            this.tabHDB.HorizontalScrollbarSize = 10;
            this.tabHDB.Location = new System.Drawing.Point(4, 38);
            this.tabHDB.Name = "tabHDB";
            this.tabHDB.Size = new System.Drawing.Size(991, 439);
            this.tabHDB.TabIndex = 0;
            this.tabHDB.Text = "Hóa đơn bán";
            this.tabHDB.VerticalScrollbarBarColor = true;
            this.tabHDB.VerticalScrollbarHighlightOnWheel = false;
            this.tabHDB.VerticalScrollbarSize = 10;
            // 
            // gHDB
            // 
            this.gHDB.aaColNotNull = "";
            this.gHDB.AllowEditing = false;
            this.gHDB.AllowFiltering = true;
            this.gHDB.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gHDB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.gHDB.AutoClipboard = true;
            this.gHDB.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(250)))), ((int)(((byte)(238)))));
            this.gHDB.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gHDB.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.gHDB.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.gHDB.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gHDB.EditorText = "";
            this.gHDB.ExtendLastCol = true;
            this.gHDB.Font = new System.Drawing.Font("Arial", 10F);
            this.gHDB.ForeColor = System.Drawing.Color.Black;
            this.gHDB.HideGroupedColumns = true;
            this.gHDB.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gHDB.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gHDB.Location = new System.Drawing.Point(2, 0);
            this.gHDB.Name = "gHDB";
            this.gHDB.NewRowWatermark = "";
            this.gHDB.Rows.DefaultSize = 20;
            this.gHDB.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll | C1.Win.C1FlexGrid.ScrollFlags.ShowOwnScrollbars;
            this.gHDB.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gHDB.ShowCellLabels = true;
            this.gHDB.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Never;
            this.gHDB.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.None;
            this.gHDB.Size = new System.Drawing.Size(986, 438);
            this.gHDB.StyleInfo = resources.GetString("gHDB.StyleInfo");
            this.gHDB.TabIndex = 80;
            // 
            // tabPXK
            // 
            this.tabPXK.Controls.Add(this.gPXK);
            this.tabPXK.HorizontalScrollbarBarColor = true;
            this.tabPXK.HorizontalScrollbarHighlightOnWheel = false;
            this.tabPXK.HorizontalScrollbarSize = 10;
            this.tabPXK.Location = new System.Drawing.Point(4, 38);
            this.tabPXK.Name = "tabPXK";
            this.tabPXK.Size = new System.Drawing.Size(991, 439);
            this.tabPXK.TabIndex = 1;
            this.tabPXK.Text = "Phiếu xuất kho";
            this.tabPXK.VerticalScrollbarBarColor = true;
            this.tabPXK.VerticalScrollbarHighlightOnWheel = false;
            this.tabPXK.VerticalScrollbarSize = 10;
            // 
            // gPXK
            // 
            this.gPXK.aaColNotNull = "";
            this.gPXK.AllowEditing = false;
            this.gPXK.AllowFiltering = true;
            this.gPXK.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gPXK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.gPXK.AutoClipboard = true;
            this.gPXK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(250)))), ((int)(((byte)(238)))));
            this.gPXK.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gPXK.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.gPXK.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.gPXK.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gPXK.EditorText = "";
            this.gPXK.ExtendLastCol = true;
            this.gPXK.Font = new System.Drawing.Font("Arial", 10F);
            this.gPXK.ForeColor = System.Drawing.Color.Black;
            this.gPXK.HideGroupedColumns = true;
            this.gPXK.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gPXK.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gPXK.Location = new System.Drawing.Point(2, 0);
            this.gPXK.Name = "gPXK";
            this.gPXK.NewRowWatermark = "";
            this.gPXK.Rows.DefaultSize = 20;
            this.gPXK.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll | C1.Win.C1FlexGrid.ScrollFlags.ShowOwnScrollbars;
            this.gPXK.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gPXK.ShowCellLabels = true;
            this.gPXK.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Never;
            this.gPXK.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.None;
            this.gPXK.Size = new System.Drawing.Size(986, 438);
            this.gPXK.StyleInfo = resources.GetString("gPXK.StyleInfo");
            this.gPXK.TabIndex = 81;
            // 
            // tabPNK
            // 
            this.tabPNK.Controls.Add(this.gPNK);
            this.tabPNK.HorizontalScrollbarBarColor = true;
            this.tabPNK.HorizontalScrollbarHighlightOnWheel = false;
            this.tabPNK.HorizontalScrollbarSize = 10;
            this.tabPNK.Location = new System.Drawing.Point(4, 38);
            this.tabPNK.Name = "tabPNK";
            this.tabPNK.Size = new System.Drawing.Size(991, 439);
            this.tabPNK.TabIndex = 2;
            this.tabPNK.Text = "Phiếu nhập kho";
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
            this.gPNK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.gPNK.AutoClipboard = true;
            this.gPNK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(250)))), ((int)(((byte)(238)))));
            this.gPNK.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gPNK.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.gPNK.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.gPNK.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gPNK.EditorText = "";
            this.gPNK.ExtendLastCol = true;
            this.gPNK.Font = new System.Drawing.Font("Arial", 10F);
            this.gPNK.ForeColor = System.Drawing.Color.Black;
            this.gPNK.HideGroupedColumns = true;
            this.gPNK.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gPNK.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gPNK.Location = new System.Drawing.Point(2, 0);
            this.gPNK.Name = "gPNK";
            this.gPNK.NewRowWatermark = "";
            this.gPNK.Rows.DefaultSize = 20;
            this.gPNK.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll | C1.Win.C1FlexGrid.ScrollFlags.ShowOwnScrollbars;
            this.gPNK.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gPNK.ShowCellLabels = true;
            this.gPNK.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Never;
            this.gPNK.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.None;
            this.gPNK.Size = new System.Drawing.Size(986, 438);
            this.gPNK.StyleInfo = resources.GetString("gPNK.StyleInfo");
            this.gPNK.TabIndex = 81;
            // 
            // tabHDM
            // 
            this.tabHDM.Controls.Add(this.gHDM);
            this.tabHDM.HorizontalScrollbarBarColor = true;
            this.tabHDM.HorizontalScrollbarHighlightOnWheel = false;
            this.tabHDM.HorizontalScrollbarSize = 10;
            this.tabHDM.Location = new System.Drawing.Point(4, 38);
            this.tabHDM.Name = "tabHDM";
            this.tabHDM.Size = new System.Drawing.Size(991, 439);
            this.tabHDM.TabIndex = 3;
            this.tabHDM.Text = "Hóa đơn mua";
            this.tabHDM.VerticalScrollbarBarColor = true;
            this.tabHDM.VerticalScrollbarHighlightOnWheel = false;
            this.tabHDM.VerticalScrollbarSize = 10;
            // 
            // gHDM
            // 
            this.gHDM.aaColNotNull = "";
            this.gHDM.AllowEditing = false;
            this.gHDM.AllowFiltering = true;
            this.gHDM.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gHDM.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.gHDM.AutoClipboard = true;
            this.gHDM.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(250)))), ((int)(((byte)(238)))));
            this.gHDM.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gHDM.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.gHDM.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.gHDM.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gHDM.EditorText = "";
            this.gHDM.ExtendLastCol = true;
            this.gHDM.Font = new System.Drawing.Font("Arial", 10F);
            this.gHDM.ForeColor = System.Drawing.Color.Black;
            this.gHDM.HideGroupedColumns = true;
            this.gHDM.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gHDM.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gHDM.Location = new System.Drawing.Point(2, 0);
            this.gHDM.Name = "gHDM";
            this.gHDM.NewRowWatermark = "";
            this.gHDM.Rows.DefaultSize = 20;
            this.gHDM.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll | C1.Win.C1FlexGrid.ScrollFlags.ShowOwnScrollbars;
            this.gHDM.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gHDM.ShowCellLabels = true;
            this.gHDM.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Never;
            this.gHDM.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.None;
            this.gHDM.Size = new System.Drawing.Size(986, 438);
            this.gHDM.StyleInfo = resources.GetString("gHDM.StyleInfo");
            this.gHDM.TabIndex = 81;
            // 
            // tabPTH
            // 
            this.tabPTH.Controls.Add(this.gPTH);
            this.tabPTH.HorizontalScrollbarBarColor = true;
            this.tabPTH.HorizontalScrollbarHighlightOnWheel = false;
            this.tabPTH.HorizontalScrollbarSize = 10;
            this.tabPTH.Location = new System.Drawing.Point(4, 38);
            this.tabPTH.Name = "tabPTH";
            this.tabPTH.Size = new System.Drawing.Size(991, 439);
            this.tabPTH.TabIndex = 4;
            this.tabPTH.Text = "Phiếu trả hàng";
            this.tabPTH.VerticalScrollbarBarColor = true;
            this.tabPTH.VerticalScrollbarHighlightOnWheel = false;
            this.tabPTH.VerticalScrollbarSize = 10;
            // 
            // gPTH
            // 
            this.gPTH.aaColNotNull = "";
            this.gPTH.AllowEditing = false;
            this.gPTH.AllowFiltering = true;
            this.gPTH.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gPTH.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.gPTH.AutoClipboard = true;
            this.gPTH.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(250)))), ((int)(((byte)(238)))));
            this.gPTH.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gPTH.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.gPTH.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.gPTH.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gPTH.EditorText = "";
            this.gPTH.ExtendLastCol = true;
            this.gPTH.Font = new System.Drawing.Font("Arial", 10F);
            this.gPTH.ForeColor = System.Drawing.Color.Black;
            this.gPTH.HideGroupedColumns = true;
            this.gPTH.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gPTH.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gPTH.Location = new System.Drawing.Point(2, 0);
            this.gPTH.Name = "gPTH";
            this.gPTH.NewRowWatermark = "";
            this.gPTH.Rows.DefaultSize = 20;
            this.gPTH.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll | C1.Win.C1FlexGrid.ScrollFlags.ShowOwnScrollbars;
            this.gPTH.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gPTH.ShowCellLabels = true;
            this.gPTH.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Never;
            this.gPTH.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.None;
            this.gPTH.Size = new System.Drawing.Size(986, 438);
            this.gPTH.StyleInfo = resources.GetString("gPTH.StyleInfo");
            this.gPTH.TabIndex = 81;
            // 
            // tabPTT
            // 
            this.tabPTT.Controls.Add(this.gPTT);
            this.tabPTT.HorizontalScrollbarBarColor = true;
            this.tabPTT.HorizontalScrollbarHighlightOnWheel = false;
            this.tabPTT.HorizontalScrollbarSize = 10;
            this.tabPTT.Location = new System.Drawing.Point(4, 38);
            this.tabPTT.Name = "tabPTT";
            this.tabPTT.Size = new System.Drawing.Size(991, 439);
            this.tabPTT.TabIndex = 5;
            this.tabPTT.Text = "Phiếu thu";
            this.tabPTT.VerticalScrollbarBarColor = true;
            this.tabPTT.VerticalScrollbarHighlightOnWheel = false;
            this.tabPTT.VerticalScrollbarSize = 10;
            // 
            // gPTT
            // 
            this.gPTT.aaColNotNull = "";
            this.gPTT.AllowEditing = false;
            this.gPTT.AllowFiltering = true;
            this.gPTT.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gPTT.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.gPTT.AutoClipboard = true;
            this.gPTT.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(250)))), ((int)(((byte)(238)))));
            this.gPTT.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gPTT.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.gPTT.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.gPTT.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gPTT.EditorText = "";
            this.gPTT.ExtendLastCol = true;
            this.gPTT.Font = new System.Drawing.Font("Arial", 10F);
            this.gPTT.ForeColor = System.Drawing.Color.Black;
            this.gPTT.HideGroupedColumns = true;
            this.gPTT.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gPTT.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gPTT.Location = new System.Drawing.Point(2, 0);
            this.gPTT.Name = "gPTT";
            this.gPTT.NewRowWatermark = "";
            this.gPTT.Rows.DefaultSize = 20;
            this.gPTT.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll | C1.Win.C1FlexGrid.ScrollFlags.ShowOwnScrollbars;
            this.gPTT.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gPTT.ShowCellLabels = true;
            this.gPTT.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Never;
            this.gPTT.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.None;
            this.gPTT.Size = new System.Drawing.Size(986, 438);
            this.gPTT.StyleInfo = resources.GetString("gPTT.StyleInfo");
            this.gPTT.TabIndex = 81;
            // 
            // tabPCT
            // 
            this.tabPCT.Controls.Add(this.gPCT);
            this.tabPCT.HorizontalScrollbarBarColor = true;
            this.tabPCT.HorizontalScrollbarHighlightOnWheel = false;
            this.tabPCT.HorizontalScrollbarSize = 10;
            this.tabPCT.Location = new System.Drawing.Point(4, 38);
            this.tabPCT.Name = "tabPCT";
            this.tabPCT.Size = new System.Drawing.Size(991, 439);
            this.tabPCT.TabIndex = 6;
            this.tabPCT.Text = "Phiếu chi";
            this.tabPCT.VerticalScrollbarBarColor = true;
            this.tabPCT.VerticalScrollbarHighlightOnWheel = false;
            this.tabPCT.VerticalScrollbarSize = 10;
            // 
            // gPCT
            // 
            this.gPCT.aaColNotNull = "";
            this.gPCT.AllowEditing = false;
            this.gPCT.AllowFiltering = true;
            this.gPCT.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gPCT.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.gPCT.AutoClipboard = true;
            this.gPCT.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(250)))), ((int)(((byte)(238)))));
            this.gPCT.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gPCT.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.gPCT.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.gPCT.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gPCT.EditorText = "";
            this.gPCT.ExtendLastCol = true;
            this.gPCT.Font = new System.Drawing.Font("Arial", 10F);
            this.gPCT.ForeColor = System.Drawing.Color.Black;
            this.gPCT.HideGroupedColumns = true;
            this.gPCT.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gPCT.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gPCT.Location = new System.Drawing.Point(2, 0);
            this.gPCT.Name = "gPCT";
            this.gPCT.NewRowWatermark = "";
            this.gPCT.Rows.DefaultSize = 20;
            this.gPCT.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll | C1.Win.C1FlexGrid.ScrollFlags.ShowOwnScrollbars;
            this.gPCT.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gPCT.ShowCellLabels = true;
            this.gPCT.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Never;
            this.gPCT.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.None;
            this.gPCT.Size = new System.Drawing.Size(986, 438);
            this.gPCT.StyleInfo = resources.GetString("gPCT.StyleInfo");
            this.gPCT.TabIndex = 81;
            // 
            // lblMaKh
            // 
            this.lblMaKh.AutoSize = true;
            this.lblMaKh.Font = new System.Drawing.Font("Segoe UI", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMaKh.ForeColor = System.Drawing.Color.Red;
            this.lblMaKh.Location = new System.Drawing.Point(289, 17);
            this.lblMaKh.Name = "lblMaKh";
            this.lblMaKh.Size = new System.Drawing.Size(69, 25);
            this.lblMaKh.TabIndex = 17;
            this.lblMaKh.Text = "Mã KH:";
            // 
            // lblTenKH
            // 
            this.lblTenKH.AutoSize = true;
            this.lblTenKH.Font = new System.Drawing.Font("Segoe UI", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTenKH.ForeColor = System.Drawing.Color.Red;
            this.lblTenKH.Location = new System.Drawing.Point(440, 17);
            this.lblTenKH.Name = "lblTenKH";
            this.lblTenKH.Size = new System.Drawing.Size(70, 25);
            this.lblTenKH.TabIndex = 18;
            this.lblTenKH.Text = "Tên KH:";
            // 
            // TruyVanChungTu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1007, 537);
            this.Controls.Add(this.lblTenKH);
            this.Controls.Add(this.lblMaKh);
            this.Controls.Add(this.TCMain);
            this.Name = "TruyVanChungTu";
            this.Text = "TruyVanChungTu";
            this.Load += new System.EventHandler(this.TruyVanChungTu_Load);
            this.Controls.SetChildIndex(this.TCMain, 0);
            this.Controls.SetChildIndex(this.lblMaKh, 0);
            this.Controls.SetChildIndex(this.lblTenKH, 0);
            this.TCMain.ResumeLayout(false);
            this.tabHDB.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gHDB)).EndInit();
            this.tabPXK.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gPXK)).EndInit();
            this.tabPNK.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gPNK)).EndInit();
            this.tabHDM.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gHDM)).EndInit();
            this.tabPTH.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gPTH)).EndInit();
            this.tabPTT.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gPTT)).EndInit();
            this.tabPCT.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gPCT)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private MetroFramework.Controls.MetroTabControl TCMain;
        private MetroFramework.Controls.MetroTabPage tabHDB;
        private MetroFramework.Controls.MetroTabPage tabPXK;
        private MetroFramework.Controls.MetroTabPage tabPNK;
        private MetroFramework.Controls.MetroTabPage tabHDM;
        private MetroFramework.Controls.MetroTabPage tabPTH;
        private MetroFramework.Controls.MetroTabPage tabPTT;
        private MetroFramework.Controls.MetroTabPage tabPCT;
        public PrineVo.AdaGrid gHDB;
        public PrineVo.AdaGrid gPNK;
        public PrineVo.AdaGrid gHDM;
        public PrineVo.AdaGrid gPTH;
        public PrineVo.AdaGrid gPTT;
        public PrineVo.AdaGrid gPCT;
        public PrineVo.AdaGrid gPXK;
        private System.Windows.Forms.Label lblMaKh;
        private System.Windows.Forms.Label lblTenKH;
    }
}
