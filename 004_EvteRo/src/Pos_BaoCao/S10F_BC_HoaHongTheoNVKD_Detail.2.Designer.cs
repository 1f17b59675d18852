namespace EvteRo.Pos_BaoCao
{
    partial class S10F_BC_HoaHongTheoNVKD_Detail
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S10F_BC_HoaHongTheoNVKD_Detail));
            this.TCMain = new MetroFramework.Controls.MetroTabControl();
            this.tabHDB = new MetroFramework.Controls.MetroTabPage();
            this.gHDB = new PrineVo.AdaGrid();
            this.tabPTH = new MetroFramework.Controls.MetroTabPage();
            this.gPTH = new PrineVo.AdaGrid();
            this.tabPTT = new MetroFramework.Controls.MetroTabPage();
            this.gPTT = new PrineVo.AdaGrid();
            this.lblMaNV = new System.Windows.Forms.Label();
            this.lblTenNV = new System.Windows.Forms.Label();
            this.btnF8 = new MetroFramework.Controls.MetroLink();
            this.txtTimKiem = new PrineVo.SydaraSearch();
            this.TCMain.SuspendLayout();
            this.tabHDB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gHDB)).BeginInit();
            this.tabPTH.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gPTH)).BeginInit();
            this.tabPTT.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gPTT)).BeginInit();
            this.SuspendLayout();
            // 
            // TCMain
            // 
            this.TCMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TCMain.Controls.Add(this.tabHDB);
            this.TCMain.Controls.Add(this.tabPTH);
            this.TCMain.Controls.Add(this.tabPTT);
            this.TCMain.Location = new System.Drawing.Point(3, 51);
            this.TCMain.Name = "TCMain";
            this.TCMain.SelectedIndex = 0;
            this.TCMain.Size = new System.Drawing.Size(999, 482);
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
            this.tabHDB.Size = new System.Drawing.Size(991, 440);
            this.tabHDB.TabIndex = 0;
            this.tabHDB.Text = "Phiếu giao hàng";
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
            this.gHDB.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gHDB.AutoClipboard = true;
            this.gHDB.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(250)))), ((int)(((byte)(238)))));
            this.gHDB.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            this.gHDB.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.gHDB.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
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
            this.gHDB.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.Buttons | C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips;
            this.gHDB.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gHDB.ShowCellLabels = true;
            this.gHDB.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.FilteredAndHover;
            this.gHDB.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Edge;
            this.gHDB.Size = new System.Drawing.Size(986, 439);
            this.gHDB.StyleInfo = resources.GetString("gHDB.StyleInfo");
            this.gHDB.TabIndex = 80;
            // 
            // tabPTH
            // 
            this.tabPTH.Controls.Add(this.gPTH);
            this.tabPTH.HorizontalScrollbarBarColor = true;
            this.tabPTH.HorizontalScrollbarHighlightOnWheel = false;
            this.tabPTH.HorizontalScrollbarSize = 10;
            this.tabPTH.Location = new System.Drawing.Point(4, 38);
            this.tabPTH.Name = "tabPTH";
            this.tabPTH.Size = new System.Drawing.Size(991, 440);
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
            this.gPTH.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gPTH.AutoClipboard = true;
            this.gPTH.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(250)))), ((int)(((byte)(238)))));
            this.gPTH.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            this.gPTH.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.gPTH.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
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
            this.gPTH.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.Buttons | C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips;
            this.gPTH.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gPTH.ShowCellLabels = true;
            this.gPTH.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.FilteredAndHover;
            this.gPTH.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Edge;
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
            this.tabPTT.Size = new System.Drawing.Size(991, 440);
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
            this.gPTT.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gPTT.AutoClipboard = true;
            this.gPTT.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(250)))), ((int)(((byte)(238)))));
            this.gPTT.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            this.gPTT.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.gPTT.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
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
            this.gPTT.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.Buttons | C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips;
            this.gPTT.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gPTT.ShowCellLabels = true;
            this.gPTT.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.FilteredAndHover;
            this.gPTT.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Edge;
            this.gPTT.Size = new System.Drawing.Size(986, 438);
            this.gPTT.StyleInfo = resources.GetString("gPTT.StyleInfo");
            this.gPTT.TabIndex = 81;
            // 
            // lblMaNV
            // 
            this.lblMaNV.AutoSize = true;
            this.lblMaNV.Font = new System.Drawing.Font("Segoe UI", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMaNV.ForeColor = System.Drawing.Color.Red;
            this.lblMaNV.Location = new System.Drawing.Point(403, 18);
            this.lblMaNV.Name = "lblMaNV";
            this.lblMaNV.Size = new System.Drawing.Size(70, 25);
            this.lblMaNV.TabIndex = 17;
            this.lblMaNV.Text = "Mã NV:";
            // 
            // lblTenNV
            // 
            this.lblTenNV.AutoSize = true;
            this.lblTenNV.Font = new System.Drawing.Font("Segoe UI", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTenNV.ForeColor = System.Drawing.Color.Red;
            this.lblTenNV.Location = new System.Drawing.Point(554, 18);
            this.lblTenNV.Name = "lblTenNV";
            this.lblTenNV.Size = new System.Drawing.Size(71, 25);
            this.lblTenNV.TabIndex = 18;
            this.lblTenNV.Text = "Tên NV:";
            // 
            // btnF8
            // 
            this.btnF8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF8.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnF8.Image = ((System.Drawing.Image)(resources.GetObject("btnF8.Image")));
            this.btnF8.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF8.ImageSize = 32;
            this.btnF8.Location = new System.Drawing.Point(889, 51);
            this.btnF8.Name = "btnF8";
            this.btnF8.NoFocusImage = ((System.Drawing.Image)(resources.GetObject("btnF8.NoFocusImage")));
            this.btnF8.Size = new System.Drawing.Size(103, 36);
            this.btnF8.TabIndex = 1501;
            this.btnF8.Text = "Xuất Excel";
            this.btnF8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF8.UseSelectable = true;
            this.btnF8.UseStyleColors = true;
            this.btnF8.Click += new System.EventHandler(this.btnF8_Click);
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(260, 1);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(25, 25);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.g = this.gHDB;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new System.Drawing.Point(387, 54);
            this.txtTimKiem.MaximumSize = new System.Drawing.Size(300, 27);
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
            this.txtTimKiem.Size = new System.Drawing.Size(286, 27);
            this.txtTimKiem.TabIndex = 1504;
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // S10F_BC_HoaHongTheoNVKD_Detail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1007, 537);
            this.Controls.Add(this.txtTimKiem);
            this.Controls.Add(this.btnF8);
            this.Controls.Add(this.lblTenNV);
            this.Controls.Add(this.lblMaNV);
            this.Controls.Add(this.TCMain);
            this.Name = "S10F_BC_HoaHongTheoNVKD_Detail";
            this.Text = "Hoa hồng nhân viên kinh doanh";
            this.Load += new System.EventHandler(this.TruyVanChungTu_Load);
            this.Controls.SetChildIndex(this.TCMain, 0);
            this.Controls.SetChildIndex(this.lblMaNV, 0);
            this.Controls.SetChildIndex(this.lblTenNV, 0);
            this.Controls.SetChildIndex(this.btnF8, 0);
            this.Controls.SetChildIndex(this.txtTimKiem, 0);
            this.TCMain.ResumeLayout(false);
            this.tabHDB.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gHDB)).EndInit();
            this.tabPTH.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gPTH)).EndInit();
            this.tabPTT.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gPTT)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MetroFramework.Controls.MetroTabControl TCMain;
        private MetroFramework.Controls.MetroTabPage tabHDB;
        private MetroFramework.Controls.MetroTabPage tabPTH;
        private MetroFramework.Controls.MetroTabPage tabPTT;
        private System.Windows.Forms.Label lblMaNV;
        private System.Windows.Forms.Label lblTenNV;
        public PrineVo.AdaGrid gHDB;
        public PrineVo.AdaGrid gPTH;
        public PrineVo.AdaGrid gPTT;
        public MetroFramework.Controls.MetroLink btnF8;
        public PrineVo.SydaraSearch txtTimKiem;
    }
}
