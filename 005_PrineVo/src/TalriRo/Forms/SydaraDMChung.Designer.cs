namespace TalriRo.Forms
{
    partial class SydaraDMChung
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        private PrineVo.AdaGrid g;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SydaraDMChung));
            this.flpTables = new System.Windows.Forms.FlowLayoutPanel();
            this.g = new PrineVo.AdaGrid();
            this.txtTimKiem = new PrineVo.SydaraSearch();
            this.cboRef = new PrineVo.SydaraComboBox();
            this.lblTenDM = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnF7 = new FontAwesome.Sharp.IconButton();
            this.btnMoRong = new FontAwesome.Sharp.IconButton();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnESC
            // 
            this.btnESC.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnESC.FlatAppearance.BorderSize = 0;
            this.btnESC.Location = new System.Drawing.Point(1161, 10);
            // 
            // btnF4
            // 
            this.btnF4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(97)))), ((int)(((byte)(212)))));
            this.btnF4.FlatAppearance.BorderSize = 0;
            this.btnF4.Location = new System.Drawing.Point(982, 10);
            this.btnF4.UseVisualStyleBackColor = false;
            this.btnF4.Click += new System.EventHandler(this.BtnF4_Click);
            // 
            // btnF5
            // 
            this.btnF5.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(97)))), ((int)(((byte)(212)))));
            this.btnF5.FlatAppearance.BorderSize = 0;
            this.btnF5.Location = new System.Drawing.Point(888, 10);
            this.btnF5.UseVisualStyleBackColor = false;
            this.btnF5.Click += new System.EventHandler(this.BtnF5_Click);
            // 
            // btnF2
            // 
            this.btnF2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(97)))), ((int)(((byte)(212)))));
            this.btnF2.FlatAppearance.BorderSize = 0;
            this.btnF2.Location = new System.Drawing.Point(815, 10);
            this.btnF2.UseVisualStyleBackColor = false;
            this.btnF2.Click += new System.EventHandler(this.BtnF2_Click);
            // 
            // btnF3
            // 
            this.btnF3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(97)))), ((int)(((byte)(212)))));
            this.btnF3.FlatAppearance.BorderSize = 0;
            this.btnF3.Location = new System.Drawing.Point(729, 10);
            this.btnF3.Visible = false;
            // 
            // btnRefresh
            // 
            this.btnRefresh.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.Location = new System.Drawing.Point(537, 10);
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1241, 1);
            // 
            // flpTables
            // 
            this.flpTables.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left));
            this.flpTables.Location = new System.Drawing.Point(3, 48);
            this.flpTables.Name = "flpTables";
            this.flpTables.Size = new System.Drawing.Size(195, 542);
            this.flpTables.TabIndex = 101;
            // 
            // g
            // 
            this.g.aaColNotNull = "MaKho";
            this.g.AllowAddNew = true;
            this.g.AllowDelete = true;
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Flat;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.EmptyAsNull = true;
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(200, 98);
            this.g.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn | C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible)));
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.WhenSorted;
            this.g.Size = new System.Drawing.Size(1031, 492);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 102;
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            // 
            // txtTimKiem
            // 
            // 
            // 
            // 
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(318, 2);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(25, 25);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.g = this.g;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new System.Drawing.Point(4, 4);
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
            this.txtTimKiem.Size = new System.Drawing.Size(346, 30);
            this.txtTimKiem.TabIndex = 103;
            this.txtTimKiem.Tag = "N";
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // cboRef
            // 
            this.cboRef.aaCodeWidth = 150;
            this.cboRef.aaLabel = "Ref";
            this.cboRef.aaLabelWidth = 0;
            this.cboRef.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboRef.BackColor = System.Drawing.Color.White;
            this.cboRef.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboRef.Label = "Ref";
            this.cboRef.Location = new System.Drawing.Point(375, 176);
            this.cboRef.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboRef.Name = "cboRef";
            this.cboRef.Size = new System.Drawing.Size(395, 25);
            this.cboRef.TabIndex = 104;
            this.cboRef.Tag = "N";
            this.cboRef.Visible = false;
            // 
            // lblTenDM
            // 
            this.lblTenDM.AutoSize = true;
            this.lblTenDM.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTenDM.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.lblTenDM.Location = new System.Drawing.Point(355, 3);
            this.lblTenDM.Name = "lblTenDM";
            this.lblTenDM.Size = new System.Drawing.Size(102, 25);
            this.lblTenDM.TabIndex = 105;
            this.lblTenDM.Text = "Danh mục";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.txtTimKiem);
            this.panel1.Controls.Add(this.lblTenDM);
            this.panel1.Location = new System.Drawing.Point(201, 48);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1029, 39);
            this.panel1.TabIndex = 1514;
            // 
            // btnF7
            // 
            this.btnF7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF7.ForeColor = System.Drawing.Color.Gray;
            this.btnF7.IconChar = FontAwesome.Sharp.IconChar.Upload;
            this.btnF7.IconColor = System.Drawing.Color.Black;
            this.btnF7.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF7.IconSize = 22;
            this.btnF7.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnF7.Location = new System.Drawing.Point(635, 10);
            this.btnF7.Name = "btnF7";
            this.btnF7.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnF7.Size = new System.Drawing.Size(84, 34);
            this.btnF7.TabIndex = 1519;
            this.btnF7.Text = "Import";
            this.btnF7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF7.UseVisualStyleBackColor = true;
            this.btnF7.Click += new System.EventHandler(this.btnF7_Click);
            // 
            // btnMoRong
            // 
            this.btnMoRong.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMoRong.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMoRong.ForeColor = System.Drawing.Color.Gray;
            this.btnMoRong.IconChar = FontAwesome.Sharp.IconChar.CaretSquareRight;
            this.btnMoRong.IconColor = System.Drawing.Color.Black;
            this.btnMoRong.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnMoRong.IconSize = 22;
            this.btnMoRong.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnMoRong.Location = new System.Drawing.Point(1064, 10);
            this.btnMoRong.Name = "btnMoRong";
            this.btnMoRong.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnMoRong.Size = new System.Drawing.Size(91, 34);
            this.btnMoRong.TabIndex = 1518;
            this.btnMoRong.Text = "Mở rộng";
            this.btnMoRong.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnMoRong.UseVisualStyleBackColor = true;
            this.btnMoRong.Click += new System.EventHandler(this.btnMoRong_Click);
            // 
            // SydaraDMChung
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1233, 594);
            this.Controls.Add(this.btnF7);
            this.Controls.Add(this.btnMoRong);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.cboRef);
            this.Controls.Add(this.g);
            this.Controls.Add(this.flpTables);
            this.Name = "SydaraDMChung";
            this.Text = "S00F_DMChung";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.S00F_DMChung_Load);
            this.Controls.SetChildIndex(this.flpTLeft, 0);
            this.Controls.SetChildIndex(this.flpTRight, 0);
            this.Controls.SetChildIndex(this.btnF4, 0);
            this.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.btnF2, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.flpTables, 0);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.cboRef, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.btnMoRong, 0);
            this.Controls.SetChildIndex(this.btnF7, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.FlowLayoutPanel flpTables;

        private PrineVo.SydaraSearch txtTimKiem;
        private PrineVo.SydaraComboBox cboRef;
        private System.Windows.Forms.Label lblTenDM;
        private System.Windows.Forms.Panel panel1;
        protected FontAwesome.Sharp.IconButton btnF7;
        protected FontAwesome.Sharp.IconButton btnMoRong;
    }
}
