namespace Sydara.Menus
{
    partial class FormSettingGrid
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSettingGrid));
            this.chkCheckAllAllowEdit = new System.Windows.Forms.CheckBox();
            this.chkCheckAllVisible = new System.Windows.Forms.CheckBox();
            this.cboGridSubTotal = new System.Windows.Forms.ComboBox();
            this.btnClose = new FontAwesome.Sharp.NormalButton();
            this.txtSearchControl = new PrineVo.SydaraSearch();
            this.btnRefeshGrid = new FontAwesome.Sharp.NormalButton();
            this.btnAutoPopulateI18n = new FontAwesome.Sharp.NormalButton();
            this.btnSaveFormControl = new FontAwesome.Sharp.NormalButton();
            this.g = new PrineVo.AdaGrid();
            this.cboDSGrid = new PrineVo.SydaraComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // chkCheckAllAllowEdit
            // 
            this.chkCheckAllAllowEdit.AutoSize = true;
            this.chkCheckAllAllowEdit.BackColor = System.Drawing.Color.White;
            this.chkCheckAllAllowEdit.Location = new System.Drawing.Point(861, 62);
            this.chkCheckAllAllowEdit.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkCheckAllAllowEdit.Name = "chkCheckAllAllowEdit";
            this.chkCheckAllAllowEdit.Size = new System.Drawing.Size(53, 20);
            this.chkCheckAllAllowEdit.TabIndex = 10023;
            this.chkCheckAllAllowEdit.Text = "Sửa";
            this.chkCheckAllAllowEdit.UseVisualStyleBackColor = false;
            this.chkCheckAllAllowEdit.CheckedChanged += new System.EventHandler(this.chkCheckAllAllowEdit_CheckedChanged);
            // 
            // chkCheckAllVisible
            // 
            this.chkCheckAllVisible.AutoSize = true;
            this.chkCheckAllVisible.BackColor = System.Drawing.Color.White;
            this.chkCheckAllVisible.Location = new System.Drawing.Point(759, 62);
            this.chkCheckAllVisible.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkCheckAllVisible.Name = "chkCheckAllVisible";
            this.chkCheckAllVisible.Size = new System.Drawing.Size(56, 20);
            this.chkCheckAllVisible.TabIndex = 10022;
            this.chkCheckAllVisible.Text = "Xem";
            this.chkCheckAllVisible.UseVisualStyleBackColor = false;
            this.chkCheckAllVisible.CheckedChanged += new System.EventHandler(this.chkCheckAllVisible_CheckedChanged);
            // 
            // cboGridSubTotal
            // 
            this.cboGridSubTotal.FormattingEnabled = true;
            this.cboGridSubTotal.Location = new System.Drawing.Point(453, 265);
            this.cboGridSubTotal.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cboGridSubTotal.Name = "cboGridSubTotal";
            this.cboGridSubTotal.Size = new System.Drawing.Size(160, 24);
            this.cboGridSubTotal.TabIndex = 10024;
            this.cboGridSubTotal.Visible = false;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.BackColor = System.Drawing.Color.White;
            this.btnClose.BorderRadius = 5;
            this.btnClose.BorderSize = 1;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.ForeColor = System.Drawing.Color.Gray;
            this.btnClose.IconChar = FontAwesome.Sharp.IconChar.ArrowLeft;
            this.btnClose.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnClose.IconSize = 22;
            this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClose.Kind = FontAwesome.Sharp.ButtonKind.BtnEsc;
            this.btnClose.Location = new System.Drawing.Point(1208, 15);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Padding = new System.Windows.Forms.Padding(1);
            this.btnClose.Size = new System.Drawing.Size(93, 33);
            this.btnClose.TabIndex = 10021;
            this.btnClose.Text = "Đóng";
            this.btnClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // txtSearchControl
            // 
            this.txtSearchControl.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtSearchControl.CustomButton.Location = new System.Drawing.Point(307, 2);
            this.txtSearchControl.CustomButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtSearchControl.CustomButton.Name = "";
            this.txtSearchControl.CustomButton.Size = new System.Drawing.Size(23, 23);
            this.txtSearchControl.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtSearchControl.CustomButton.TabIndex = 1;
            this.txtSearchControl.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtSearchControl.CustomButton.UseSelectable = true;
            this.txtSearchControl.Label = "Tìm kiếm";
            this.txtSearchControl.Lines = new string[] {
        "....."};
            this.txtSearchControl.Location = new System.Drawing.Point(9, 58);
            this.txtSearchControl.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtSearchControl.MaxLength = 32767;
            this.txtSearchControl.Name = "txtSearchControl";
            this.txtSearchControl.OnRemoteSearch = null;
            this.txtSearchControl.PasswordChar = '\0';
            this.txtSearchControl.PromptText = "Tìm kiếm";
            this.txtSearchControl.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtSearchControl.SelectedText = "";
            this.txtSearchControl.SelectionLength = 0;
            this.txtSearchControl.SelectionStart = 0;
            this.txtSearchControl.ShortcutsEnabled = true;
            this.txtSearchControl.ShowButton = true;
            this.txtSearchControl.ShowClearButton = true;
            this.txtSearchControl.Size = new System.Drawing.Size(333, 28);
            this.txtSearchControl.TabIndex = 10020;
            this.txtSearchControl.Text = ".....";
            this.txtSearchControl.UseSelectable = true;
            this.txtSearchControl.WaterMark = "Tìm kiếm";
            this.txtSearchControl.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtSearchControl.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // btnRefeshGrid
            // 
            this.btnRefeshGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefeshGrid.BackColor = System.Drawing.Color.White;
            this.btnRefeshGrid.BorderRadius = 5;
            this.btnRefeshGrid.BorderSize = 1;
            this.btnRefeshGrid.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnRefeshGrid.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRefeshGrid.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRefeshGrid.ForeColor = System.Drawing.Color.Gray;
            this.btnRefeshGrid.IconChar = FontAwesome.Sharp.IconChar.Recycle;
            this.btnRefeshGrid.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnRefeshGrid.IconSize = 22;
            this.btnRefeshGrid.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRefeshGrid.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnRefeshGrid.Location = new System.Drawing.Point(917, 15);
            this.btnRefeshGrid.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnRefeshGrid.Name = "btnRefeshGrid";
            this.btnRefeshGrid.Padding = new System.Windows.Forms.Padding(1);
            this.btnRefeshGrid.Size = new System.Drawing.Size(117, 33);
            this.btnRefeshGrid.TabIndex = 10019;
            this.btnRefeshGrid.Text = "Refesh";
            this.btnRefeshGrid.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnRefeshGrid.UseVisualStyleBackColor = false;
            this.btnRefeshGrid.Visible = false;
            this.btnRefeshGrid.Click += new System.EventHandler(this.btnRefeshGrid_Click);
            // 
            // btnAutoPopulateI18n
            // 
            this.btnAutoPopulateI18n.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAutoPopulateI18n.BackColor = System.Drawing.Color.White;
            this.btnAutoPopulateI18n.BorderRadius = 5;
            this.btnAutoPopulateI18n.BorderSize = 1;
            this.btnAutoPopulateI18n.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnAutoPopulateI18n.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAutoPopulateI18n.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAutoPopulateI18n.ForeColor = System.Drawing.Color.Gray;
            this.btnAutoPopulateI18n.IconChar = FontAwesome.Sharp.IconChar.Language;
            this.btnAutoPopulateI18n.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnAutoPopulateI18n.IconSize = 22;
            this.btnAutoPopulateI18n.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAutoPopulateI18n.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnAutoPopulateI18n.Location = new System.Drawing.Point(887, 15);
            this.btnAutoPopulateI18n.Margin = new System.Windows.Forms.Padding(4);
            this.btnAutoPopulateI18n.Name = "btnAutoPopulateI18n";
            this.btnAutoPopulateI18n.Padding = new System.Windows.Forms.Padding(1);
            this.btnAutoPopulateI18n.Size = new System.Drawing.Size(150, 33);
            this.btnAutoPopulateI18n.TabIndex = 10026;
            this.btnAutoPopulateI18n.Text = "Tạo i18n";
            this.btnAutoPopulateI18n.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAutoPopulateI18n.UseVisualStyleBackColor = false;
            this.btnAutoPopulateI18n.Click += new System.EventHandler(this.btnAutoPopulateI18n_Click);
            // 
            // btnSaveFormControl
            // 
            this.btnSaveFormControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveFormControl.BackColor = System.Drawing.Color.White;
            this.btnSaveFormControl.BorderRadius = 5;
            this.btnSaveFormControl.BorderSize = 1;
            this.btnSaveFormControl.Enabled = false;
            this.btnSaveFormControl.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnSaveFormControl.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveFormControl.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveFormControl.ForeColor = System.Drawing.Color.Gray;
            this.btnSaveFormControl.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnSaveFormControl.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSaveFormControl.IconSize = 22;
            this.btnSaveFormControl.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSaveFormControl.Kind = FontAwesome.Sharp.ButtonKind.BtnF4;
            this.btnSaveFormControl.Location = new System.Drawing.Point(1047, 15);
            this.btnSaveFormControl.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnSaveFormControl.Name = "btnSaveFormControl";
            this.btnSaveFormControl.Padding = new System.Windows.Forms.Padding(1);
            this.btnSaveFormControl.Size = new System.Drawing.Size(151, 33);
            this.btnSaveFormControl.TabIndex = 10019;
            this.btnSaveFormControl.Text = "Lưu thiết lập";
            this.btnSaveFormControl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSaveFormControl.UseVisualStyleBackColor = false;
            this.btnSaveFormControl.Click += new System.EventHandler(this.btnSaveFormControl_Click);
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
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(4, 90);
            this.g.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips | C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn)));
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Number;
            this.g.Size = new System.Drawing.Size(1345, 658);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 10018;
            this.g.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_StartEdit);
            // 
            // cboDSGrid
            // 
            this.cboDSGrid.aaCodeWidth = 400;
            this.cboDSGrid.aaLabel = "Lưới";
            this.cboDSGrid.aaLabelWidth = 90;
            this.cboDSGrid.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboDSGrid.BackColor = System.Drawing.Color.White;
            this.cboDSGrid.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboDSGrid.Label = "Lưới";
            this.cboDSGrid.Location = new System.Drawing.Point(352, 57);
            this.cboDSGrid.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboDSGrid.Name = "cboDSGrid";
            this.cboDSGrid.Size = new System.Drawing.Size(377, 30);
            this.cboDSGrid.TabIndex = 10025;
            this.cboDSGrid.aaItemChanged += new System.EventHandler(this.cboDSGrid_aaItemChanged);
            // 
            // FormSettingGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(1359, 761);
            this.Controls.Add(this.cboDSGrid);
            this.Controls.Add(this.chkCheckAllAllowEdit);
            this.Controls.Add(this.chkCheckAllVisible);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.txtSearchControl);
            this.Controls.Add(this.btnAutoPopulateI18n);
            this.Controls.Add(this.btnRefeshGrid);
            this.Controls.Add(this.btnSaveFormControl);
            this.Controls.Add(this.cboGridSubTotal);
            this.Controls.Add(this.g);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "FormSettingGrid";
            this.Padding = new System.Windows.Forms.Padding(13, 62, 13, 12);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Thiết lập lưới";
            this.Load += new System.EventHandler(this.GridSettingForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private PrineVo.AdaGrid g;
        private PrineVo.SydaraSearch txtSearchControl;
        private FontAwesome.Sharp.NormalButton btnSaveFormControl;
        private FontAwesome.Sharp.NormalButton btnClose;
        private System.Windows.Forms.CheckBox chkCheckAllAllowEdit;
        private System.Windows.Forms.CheckBox chkCheckAllVisible;
        private System.Windows.Forms.ComboBox cboGridSubTotal;
        private FontAwesome.Sharp.NormalButton btnRefeshGrid;
        private FontAwesome.Sharp.NormalButton btnAutoPopulateI18n;
        private PrineVo.SydaraComboBox cboDSGrid;
    }
}
