using System.Windows.Forms;
using PrineVo;

namespace EvteRo.Pos_BaoCao
{
    public partial class TruyVanNhapXuatLotDate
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
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TruyVanNhapXuatLotDate));
            this.TCMain = new MetroFramework.Controls.MetroTabControl();
            this.tabPXK = new MetroFramework.Controls.MetroTabPage();
            this.gPXK = new AdaGrid();
            this.tabPNK = new MetroFramework.Controls.MetroTabPage();
            this.gPNK = new AdaGrid();
            this.lblMaHH = new Label();
            this.lblTenHH = new Label();
            this.lblIdLot = new Label();
            this.lblSoLot = new Label();
            this.lblHanDung = new Label();
            this.TCMain.SuspendLayout();
            this.tabPXK.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gPXK)).BeginInit();
            this.tabPNK.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gPNK)).BeginInit();
            this.SuspendLayout();
            // 
            // TCMain
            // 
            this.TCMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TCMain.Controls.Add(this.tabPXK);
            this.TCMain.Controls.Add(this.tabPNK);
            this.TCMain.Location = new System.Drawing.Point(3, 52);
            this.TCMain.Name = "TCMain";
            this.TCMain.SelectedIndex = 1;
            this.TCMain.Size = new System.Drawing.Size(999, 481);
            this.TCMain.TabIndex = 16;
            this.TCMain.UseSelectable = true;
            this.TCMain.SelectedIndexChanged += new System.EventHandler(this.TCMain_SelectedIndexChanged);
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
            this.tabPXK.Text = "Chi tiết xuất";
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
            this.gPXK.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
            this.gPXK.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible | C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn;
            this.gPXK.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gPXK.ShowCellLabels = true;
            this.gPXK.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.HideEmpty;
            this.gPXK.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.None;
            this.gPXK.Size = new System.Drawing.Size(986, 438);
            this.gPXK.StyleInfo = resources.GetString("gPXK.StyleInfo");
            this.gPXK.TabIndex = 81;
            this.gPXK.DoubleClick += new System.EventHandler(this.gPXK_DoubleClick);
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
            this.tabPNK.Text = "Chi tiết nhập";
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
            this.gPNK.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible | C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn;
            this.gPNK.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gPNK.ShowCellLabels = true;
            this.gPNK.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.HideEmpty;
            this.gPNK.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.None;
            this.gPNK.Size = new System.Drawing.Size(986, 438);
            this.gPNK.StyleInfo = resources.GetString("gPNK.StyleInfo");
            this.gPNK.TabIndex = 81;
            this.gPNK.DoubleClick += new System.EventHandler(this.gPNK_DoubleClick);
            // 
            // lblMaHH
            // 
            this.lblMaHH.AutoSize = true;
            this.lblMaHH.Font = new System.Drawing.Font("Segoe UI", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMaHH.ForeColor = System.Drawing.Color.Red;
            this.lblMaHH.Location = new System.Drawing.Point(289, 17);
            this.lblMaHH.Name = "lblMaHH";
            this.lblMaHH.Size = new System.Drawing.Size(72, 25);
            this.lblMaHH.TabIndex = 17;
            this.lblMaHH.Text = "Mã HH:";
            // 
            // lblTenHH
            // 
            this.lblTenHH.AutoSize = true;
            this.lblTenHH.Font = new System.Drawing.Font("Segoe UI", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTenHH.ForeColor = System.Drawing.Color.Red;
            this.lblTenHH.Location = new System.Drawing.Point(492, 17);
            this.lblTenHH.Name = "lblTenHH";
            this.lblTenHH.Size = new System.Drawing.Size(73, 25);
            this.lblTenHH.TabIndex = 18;
            this.lblTenHH.Text = "Tên HH:";
            // 
            // lblIdLot
            // 
            this.lblIdLot.AutoSize = true;
            this.lblIdLot.Font = new System.Drawing.Font("Segoe UI", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIdLot.ForeColor = System.Drawing.Color.Red;
            this.lblIdLot.Location = new System.Drawing.Point(685, 17);
            this.lblIdLot.Name = "lblIdLot";
            this.lblIdLot.Size = new System.Drawing.Size(53, 25);
            this.lblIdLot.TabIndex = 19;
            this.lblIdLot.Text = "IdLot";
            this.lblIdLot.Visible = false;
            // 
            // lblSoLot
            // 
            this.lblSoLot.AutoSize = true;
            this.lblSoLot.Font = new System.Drawing.Font("Segoe UI", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSoLot.ForeColor = System.Drawing.Color.Red;
            this.lblSoLot.Location = new System.Drawing.Point(290, 62);
            this.lblSoLot.Name = "lblSoLot";
            this.lblSoLot.Size = new System.Drawing.Size(67, 25);
            this.lblSoLot.TabIndex = 20;
            this.lblSoLot.Text = "Số Lot:";
            // 
            // lblHanDung
            // 
            this.lblHanDung.AutoSize = true;
            this.lblHanDung.Font = new System.Drawing.Font("Segoe UI", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHanDung.ForeColor = System.Drawing.Color.Red;
            this.lblHanDung.Location = new System.Drawing.Point(495, 59);
            this.lblHanDung.Name = "lblHanDung";
            this.lblHanDung.Size = new System.Drawing.Size(95, 25);
            this.lblHanDung.TabIndex = 21;
            this.lblHanDung.Text = "Hạn dùng:";
            // 
            // TruyVanNhapXuatLotDate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1007, 537);
            this.Controls.Add(this.lblHanDung);
            this.Controls.Add(this.lblSoLot);
            this.Controls.Add(this.lblIdLot);
            this.Controls.Add(this.lblTenHH);
            this.Controls.Add(this.lblMaHH);
            this.Controls.Add(this.TCMain);
            this.Name = "TruyVanNhapXuatLotDate";
            this.Text = "Truy vấn NX LotDate";
            this.Load += new System.EventHandler(this.TruyVanChungTu_Load);
            this.Controls.SetChildIndex(this.TCMain, 0);
            this.Controls.SetChildIndex(this.lblMaHH, 0);
            this.Controls.SetChildIndex(this.lblTenHH, 0);
            this.Controls.SetChildIndex(this.lblIdLot, 0);
            this.Controls.SetChildIndex(this.lblSoLot, 0);
            this.Controls.SetChildIndex(this.lblHanDung, 0);
            this.TCMain.ResumeLayout(false);
            this.tabPXK.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gPXK)).EndInit();
            this.tabPNK.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gPNK)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MetroFramework.Controls.MetroTabControl TCMain;
        private MetroFramework.Controls.MetroTabPage tabPXK;
        private MetroFramework.Controls.MetroTabPage tabPNK;
        private Label lblMaHH;
        private Label lblTenHH;
        public AdaGrid gPNK;
        public AdaGrid gPXK;
        private Label lblIdLot;
        private Label lblSoLot;
        private Label lblHanDung;
    }
}
