namespace TalriRo
{
    partial class fCounter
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fCounter));
            this.g = new PrineVo.AdaGrid();
            this.txtTimKiem = new PrineVo.SydaraSearch();
            this.btnTaoSTD = new FontAwesome.Sharp.NormalButton();
            this.pnTaoSTD = new PrineVo.SydaraPanel();
            this.btnCreateSTD = new FontAwesome.Sharp.NormalButton();
            this.txtTenSTD = new PrineVo.SydaraTextBox();
            this.txtMaSTD = new PrineVo.SydaraTextBox();
            this.cboTable = new PrineVo.SydaraComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.pnTaoSTD.SuspendLayout();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}" +
    "\t";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(4, 52);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips | C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn)));
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Bottom;
            this.g.Size = new System.Drawing.Size(1073, 420);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 0;
            this.g.Click += new System.EventHandler(this.g_Click);
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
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
            // 
            // 
            // 
            // 
            // 
            // 
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new System.Drawing.Point(463, 13);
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
            this.txtTimKiem.Size = new System.Drawing.Size(300, 26);
            this.txtTimKiem.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.TabIndex = 1501;
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // btnTaoSTD
            // 
            this.btnTaoSTD.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTaoSTD.ForeColor = System.Drawing.Color.Gray;
            this.btnTaoSTD.IconChar = FontAwesome.Sharp.IconChar.Random;
            this.btnTaoSTD.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnTaoSTD.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnTaoSTD.IconSize = 22;
            this.btnTaoSTD.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTaoSTD.Kind = FontAwesome.Sharp.ButtonKind.Custom;
            this.btnTaoSTD.Location = new System.Drawing.Point(771, 11);
            this.btnTaoSTD.Name = "btnTaoSTD";
            this.btnTaoSTD.Padding = new System.Windows.Forms.Padding(1);
            this.btnTaoSTD.Size = new System.Drawing.Size(132, 34);
            this.btnTaoSTD.TabIndex = 1502;
            this.btnTaoSTD.Text = "Tạo Số tự động";
            this.btnTaoSTD.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnTaoSTD.UseVisualStyleBackColor = true;
            this.btnTaoSTD.Click += new System.EventHandler(this.btnTaoSTD_Click);
            // 
            // pnTaoSTD
            // 
            this.pnTaoSTD.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnTaoSTD.BackColor = System.Drawing.Color.White;
            this.pnTaoSTD.BorderColor = System.Drawing.Color.LightBlue;
            this.pnTaoSTD.Controls.Add(this.btnCreateSTD);
            this.pnTaoSTD.Controls.Add(this.txtTenSTD);
            this.pnTaoSTD.Controls.Add(this.txtMaSTD);
            this.pnTaoSTD.Controls.Add(cboTable);
            this.pnTaoSTD.Location = new System.Drawing.Point(538, 54);
            this.pnTaoSTD.Margin = new System.Windows.Forms.Padding(4);
            this.pnTaoSTD.Name = "pnTaoSTD";
            this.pnTaoSTD.Size = new System.Drawing.Size(537, 238);
            this.pnTaoSTD.TabIndex = 1503;
            this.pnTaoSTD.UseCustomBackColor = true;
            this.pnTaoSTD.UseSelectable = true;
            this.pnTaoSTD.Visible = false;
            // 
            // btnCreateSTD
            // 
            this.btnCreateSTD.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCreateSTD.AutoSize = true;
            this.btnCreateSTD.ForeColor = System.Drawing.Color.Gray;
            this.btnCreateSTD.IconChar = FontAwesome.Sharp.IconChar.CheckDouble;
            this.btnCreateSTD.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnCreateSTD.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnCreateSTD.IconSize = 22;
            this.btnCreateSTD.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCreateSTD.Kind = FontAwesome.Sharp.ButtonKind.Custom;
            this.btnCreateSTD.Location = new System.Drawing.Point(278, 111);
            this.btnCreateSTD.Name = "btnCreateSTD";
            this.btnCreateSTD.Padding = new System.Windows.Forms.Padding(1);
            this.btnCreateSTD.Size = new System.Drawing.Size(180, 34);
            this.btnCreateSTD.TabIndex = 1505;
            this.btnCreateSTD.Text = "Thực hiện tạo số tự động";
            this.btnCreateSTD.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCreateSTD.UseVisualStyleBackColor = true;
            this.btnCreateSTD.Click += new System.EventHandler(this.btnCreateSTD_Click);
            // 
            // txtTenSTD
            // 
            this.txtTenSTD.aaForeColor = System.Drawing.Color.Gray;
            this.txtTenSTD.aaLabelWidth = 150;
            this.txtTenSTD.AllowEdit = true;
            this.txtTenSTD.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenSTD.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTenSTD.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenSTD.BackColor = System.Drawing.Color.Transparent;
            this.txtTenSTD.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenSTD.Label = "Tên số tự động";
            this.txtTenSTD.Location = new System.Drawing.Point(5, 68);
            this.txtTenSTD.Name = "txtTenSTD";
            this.txtTenSTD.Size = new System.Drawing.Size(453, 25);
            this.txtTenSTD.TabIndex = 1504;
            // 
            // txtMaSTD
            // 
            this.txtMaSTD.aaForeColor = System.Drawing.Color.Gray;
            this.txtMaSTD.aaLabelWidth = 150;
            this.txtMaSTD.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaSTD.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMaSTD.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaSTD.BackColor = System.Drawing.Color.Transparent;
            this.txtMaSTD.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaSTD.Label = "Mã số tự động";
            this.txtMaSTD.Location = new System.Drawing.Point(5, 38);
            this.txtMaSTD.Name = "txtMaSTD";
            this.txtMaSTD.AllowEdit = true;
            this.txtMaSTD.Size = new System.Drawing.Size(453, 25);
            this.txtMaSTD.TabIndex = 1503;
            // 
            // cboTable
            // 
            this.cboTable.aaCodeWidth = 300;
            this.cboTable.aaLabel = "Đối tượng";
            this.cboTable.aaLabelWidth = 150;
            this.cboTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboTable.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboTable.Label = "Đối tượng";
            this.cboTable.Location = new System.Drawing.Point(5, 5);
            this.cboTable.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboTable.Name = "cboTable";
            this.cboTable.Size = new System.Drawing.Size(453, 25);
            this.cboTable.TabIndex = 1502;
            // 
            // fCounter
            // 
            this.ClientSize = new System.Drawing.Size(1081, 476);
            this.Controls.Add(this.pnTaoSTD);
            this.Controls.Add(this.btnTaoSTD);
            this.Controls.Add(this.txtTimKiem);
            this.Controls.Add(this.g);
            this.Name = "fCounter";
            this.Text = "THIẾT LẬP BỘ ĐẾM TỰ TĂNG";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.fCounter_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.txtTimKiem, 0);
            this.Controls.SetChildIndex(this.btnTaoSTD, 0);
            this.Controls.SetChildIndex(this.pnTaoSTD, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnTaoSTD.ResumeLayout(false);
            this.pnTaoSTD.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
        private PrineVo.AdaGrid g;
        protected PrineVo.SydaraSearch txtTimKiem;
        protected FontAwesome.Sharp.NormalButton btnTaoSTD;
        private PrineVo.SydaraPanel pnTaoSTD;
        private PrineVo.SydaraComboBox cboTable;
        public PrineVo.SydaraTextBox txtMaSTD;
        public PrineVo.SydaraTextBox txtTenSTD;
        protected FontAwesome.Sharp.NormalButton btnCreateSTD;
    }
}
