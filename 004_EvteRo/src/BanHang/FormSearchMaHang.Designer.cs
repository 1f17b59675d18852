namespace EvteRo.BanHang
{
    partial class FormSearchMaHang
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSearchMaHang));
            this.g = new PrineVo.AdaGrid();
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.txtTimKiem = new PrineVo.SydaraSearch();
            this.label2 = new System.Windows.Forms.Label();
            this.cboNhom = new PrineVo.SydaraComboBox();
            this.chkCheckAll = new System.Windows.Forms.CheckBox();
            this.btnChonCT = new MetroFramework.Controls.MetroLink();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.aaColNotNull = "MaKho";
            this.g.AllowAddNew = true;
            this.g.AllowDelete = true;
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(5, 75);
            this.g.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.Rows.DefaultSize = 20;
            this.g.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn | C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips;
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.FilteredColumns;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.ColorOnly;
            this.g.Size = new System.Drawing.Size(990, 423);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 43;
            this.g.MouseClick += new System.Windows.Forms.MouseEventHandler(this.g_MouseClick);
            // 
            // txtTimKiem
            // 
            // 
            // 
            // 
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(365, 1);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.g = this.g;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new System.Drawing.Point(357, 51);
            this.txtTimKiem.MaxLength = 32767;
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
            this.txtTimKiem.Size = new System.Drawing.Size(387, 23);
            this.txtTimKiem.TabIndex = 101;
            this.txtTimKiem.Tag = "N";
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(305, 55);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 13);
            this.label2.TabIndex = 100;
            this.label2.Text = "Tìm kiếm";
            // 
            // cboNhom
            // 
            this.cboNhom.aaCodeWidth = 160;
            this.cboNhom.aaLabel = "Nhóm hàng";
            this.cboNhom.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboNhom.BackColor = System.Drawing.Color.White;
            this.cboNhom.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboNhom.Label = "Nhóm hàng";
            this.cboNhom.Location = new System.Drawing.Point(256, 18);
            this.cboNhom.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboNhom.Name = "cboNhom";
            this.cboNhom.Size = new System.Drawing.Size(453, 24);
            this.cboNhom.TabIndex = 102;
            this.cboNhom.aaItemChanged += new System.EventHandler(this.cboNhom_aaItemChanged);
            this.cboNhom.Load += new System.EventHandler(this.cboNhom_Load);
            // 
            // chkCheckAll
            // 
            this.chkCheckAll.Location = new System.Drawing.Point(56, 50);
            this.chkCheckAll.Name = "chkCheckAll";
            this.chkCheckAll.Size = new System.Drawing.Size(75, 23);
            this.chkCheckAll.TabIndex = 103;
            this.chkCheckAll.Text = "Chọn tất cả";
            this.chkCheckAll.CheckedChanged += new System.EventHandler(this.chkCheckAll_CheckedChanged);
            // 
            // btnChonCT
            // 
            this.btnChonCT.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnChonCT.Image = ((System.Drawing.Image)(resources.GetObject("btnChonCT.Image")));
            this.btnChonCT.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnChonCT.ImageSize = 32;
            this.btnChonCT.Location = new System.Drawing.Point(765, 7);
            this.btnChonCT.Name = "btnChonCT";
            this.btnChonCT.NoFocusImage = ((System.Drawing.Image)(resources.GetObject("btnChonCT.NoFocusImage")));
            this.btnChonCT.Size = new System.Drawing.Size(145, 36);
            this.btnChonCT.TabIndex = 112;
            this.btnChonCT.Text = "Chọn nhập hàng";
            this.btnChonCT.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnChonCT.UseSelectable = true;
            this.btnChonCT.UseStyleColors = true;
            this.btnChonCT.Click += new System.EventHandler(this.btnChonCT_Click);
            // 
            // FormSearchMaHang
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(995, 506);
            this.Controls.Add(this.btnChonCT);
            this.Controls.Add(this.chkCheckAll);
            this.Controls.Add(this.cboNhom);
            this.Controls.Add(this.txtTimKiem);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.g);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.Name = "FormSearchMaHang";
            this.Padding = new System.Windows.Forms.Padding(9, 50, 9, 8);
            this.ShowInTaskbar = false;
            this.Text = "Tìm Hàng Hóa";
            this.Load += new System.EventHandler(this.Form_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.txtTimKiem, 0);
            this.Controls.SetChildIndex(this.cboNhom, 0);
            this.Controls.SetChildIndex(this.chkCheckAll, 0);
            this.Controls.SetChildIndex(this.btnChonCT, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private PrineVo.AdaGrid g;
        private System.Windows.Forms.ToolTip ToolTip1;
        private PrineVo.SydaraSearch txtTimKiem;
        private System.Windows.Forms.Label label2;
        private PrineVo.SydaraComboBox cboNhom;
        private System.Windows.Forms.CheckBox chkCheckAll;
        public MetroFramework.Controls.MetroLink btnChonCT;
    }
}
