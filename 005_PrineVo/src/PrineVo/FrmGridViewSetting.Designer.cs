namespace PrineVo
{
    partial class FrmGridViewSetting
    {
        private PrineVo.AdaGrid g;
        private PrineVo.SydaraComboBox cboDSGrid;
        protected MetroFramework.Controls.MetroLink btnLayDuLieu;
        public PrineVo.SydaraSearch txtTimKiem;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmGridViewSetting));
            this.g = new PrineVo.AdaGrid();
            this.cboDSGrid = new PrineVo.SydaraComboBox();
            this.btnLayDuLieu = new MetroFramework.Controls.MetroLink();
            this.txtTimKiem = new PrineVo.SydaraSearch();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // btnF4
            // 
            this.btnF4.Location = new System.Drawing.Point(897, 7);
            this.btnF4.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnESC
            // 
            this.btnESC.Location = new System.Drawing.Point(967, 7);
            // 
            // lblLine
            // 
            this.lblLine.Size = new System.Drawing.Size(1046, 1);
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(4, 83);
            this.g.Name = "g";
            this.g.Rows.DefaultSize = 21;
            this.g.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll | C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible;
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
            this.g.ShowCellLabels = true;
            this.g.Size = new System.Drawing.Size(1035, 388);
            this.g.TabIndex = 3;
            // 
            // cboDSGrid
            // 
            this.cboDSGrid.aaCodeWidth = 250;
            this.cboDSGrid.aaLabel = "Chọn";
            this.cboDSGrid.aaLabelWidth = 50;
            this.cboDSGrid.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboDSGrid.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboDSGrid.Label = "Chọn";
            this.cboDSGrid.Location = new System.Drawing.Point(6, 53);
            this.cboDSGrid.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboDSGrid.Name = "cboDSGrid";
            this.cboDSGrid.Size = new System.Drawing.Size(567, 24);
            this.cboDSGrid.TabIndex = 0;
            // 
            // btnLayDuLieu
            // 
            this.btnLayDuLieu.Image = PrineVo.Properties.Resources.btnF6;
            this.btnLayDuLieu.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLayDuLieu.ImageSize = 24;
            this.btnLayDuLieu.Location = new System.Drawing.Point(579, 51);
            this.btnLayDuLieu.Name = "btnLayDuLieu";
            this.btnLayDuLieu.NoFocusImage = PrineVo.Properties.Resources.btnF6_NoFocus;
            this.btnLayDuLieu.Size = new System.Drawing.Size(98, 26);
            this.btnLayDuLieu.TabIndex = 17;
            this.btnLayDuLieu.Text = "Lấy Dữ Liệu";
            this.btnLayDuLieu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnLayDuLieu.UseSelectable = true;
            this.btnLayDuLieu.UseStyleColors = true;
            this.btnLayDuLieu.Click += new System.EventHandler(this.btnLayDuLieu_Click);
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(276, 2);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.g = this.g;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new System.Drawing.Point(739, 53);
            this.txtTimKiem.MaximumSize = new System.Drawing.Size(300, 26);
            this.txtTimKiem.MaxLength = 32767;
            this.txtTimKiem.MinimumSize = new System.Drawing.Size(150, 26);
            this.txtTimKiem.Name = "txtTimKiem";
            this.txtTimKiem.PasswordChar = '\0';
            this.txtTimKiem.PromptText = "Tìm kiếm";
            this.txtTimKiem.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTimKiem.SelectedText = "";
            this.txtTimKiem.SelectionLength = 0;
            this.txtTimKiem.SelectionStart = 0;
            this.txtTimKiem.ShortcutsEnabled = true;
            this.txtTimKiem.ShowButton = true;
            this.txtTimKiem.Size = new System.Drawing.Size(300, 26);
            this.txtTimKiem.TabIndex = 1501;
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // FrmGridViewSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1044, 476);
            this.ContextMenuStrip = null;
            this.Controls.Add(this.txtTimKiem);
            this.Controls.Add(this.btnLayDuLieu);
            this.Controls.Add(this.g);
            this.Controls.Add(this.cboDSGrid);
            this.Icon = PrineVo.Properties.Resources.logo;
            this.MaximizeBox = false;
            this.Name = "FrmGridViewSetting";
            this.Text = "CẬP NHẬT ĐỊNH DẠNG LƯỚI";
            this.Load += new System.EventHandler(this.FrmGridViewSetting_Load);
            this.Controls.SetChildIndex(this.cboDSGrid, 0);
            this.Controls.SetChildIndex(this.g, 0);
            this.flpButtons.Controls.SetChildIndex(this.btnF4, 0);
            this.flpButtons.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.lblLine, 0);
            this.Controls.SetChildIndex(this.btnLayDuLieu, 0);
            this.Controls.SetChildIndex(this.txtTimKiem, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
