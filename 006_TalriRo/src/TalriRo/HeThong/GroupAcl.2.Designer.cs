namespace TalriRo.HeThong
{
    partial class GroupAcl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupAcl));
            this.lblLine = new System.Windows.Forms.Label();
            this.btnAddRole = new MetroFramework.Controls.MetroLink();
            this.btnDeleteRole = new MetroFramework.Controls.MetroLink();
            this.grpGroups = new MetroFramework.Controls.MetroGroupBox();
            this.btnF4 = new FontAwesome.Sharp.IconButton();
            this.btnCancel = new MetroFramework.Controls.MetroLink();
            this.btnRefreshGroup = new MetroFramework.Controls.MetroLink();
            this.chkGroupTypeAdmin = new System.Windows.Forms.CheckBox();
            this.txtRoleName = new MetroFramework.Controls.MetroTextBox();
            this.gGroup = new PrineVo.AdaGrid();
            this.lblRoleName = new MetroFramework.Controls.MetroLabel();
            this.gForm = new PrineVo.AdaGrid();
            this.ctmGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsSaveGrid = new System.Windows.Forms.ToolStripMenuItem();
            this.lblSaveOk = new System.Windows.Forms.Label();
            this.txtSearchForm = new PrineVo.SydaraSearch();
            this.gFormControl = new PrineVo.AdaGrid();
            this.togPemItemView = new MetroFramework.Controls.Toggle();
            this.txtPemItemTitle = new MetroFramework.Controls.MetroTextBox();
            this.togModuleAllowed = new MetroFramework.Controls.Toggle();
            this.txtSearchFormGrid = new PrineVo.SydaraSearch();
            this.gFormOfGrid = new PrineVo.AdaGrid();
            this.chkCheckAllAllowEdit = new System.Windows.Forms.CheckBox();
            this.chkCheckAllVisible = new System.Windows.Forms.CheckBox();
            this.gGridColumns = new PrineVo.AdaGrid();
            this.btnResetPwd = new MetroFramework.Controls.MetroButton();
            this.gUser = new PrineVo.AdaGrid();
            this.btnEditUser = new MetroFramework.Controls.MetroButton();
            this.btnAddUser = new MetroFramework.Controls.MetroButton();
            this.btnDeleteUser = new MetroFramework.Controls.MetroButton();
            this.ctmAddRole = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsAddRoleNew = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsAddFromRole = new System.Windows.Forms.ToolStripMenuItem();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.grpUsers = new MetroFramework.Controls.MetroGroupBox();
            this.grpGrids = new MetroFramework.Controls.MetroGroupBox();
            this.btnSaveGrid = new FontAwesome.Sharp.IconButton();
            this.grpMenus = new MetroFramework.Controls.MetroGroupBox();
            this.cboModule = new PrineVo.Controls.FlatComboBox();
            this.tabMainPermission = new System.Windows.Forms.TabControl();
            this.pageMenus = new System.Windows.Forms.TabPage();
            this.pageUsers = new System.Windows.Forms.TabPage();
            this.pageGrids = new System.Windows.Forms.TabPage();
            this.cboLoaiQuyen = new PrineVo.Controls.FlatComboBox();
            this.grpGroups.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gForm)).BeginInit();
            this.ctmGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gFormControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gFormOfGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gGridColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gUser)).BeginInit();
            this.ctmAddRole.SuspendLayout();
            this.grpUsers.SuspendLayout();
            this.grpGrids.SuspendLayout();
            this.grpMenus.SuspendLayout();
            this.tabMainPermission.SuspendLayout();
            this.pageMenus.SuspendLayout();
            this.pageUsers.SuspendLayout();
            this.pageGrids.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblLine
            // 
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLine.BackColor = System.Drawing.Color.LightBlue;
            this.lblLine.Location = new System.Drawing.Point(-8, 41);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(6283, 1);
            this.lblLine.TabIndex = 73;
            // 
            // btnAddRole
            // 
            this.btnAddRole.Location = new System.Drawing.Point(19, 36);
            this.btnAddRole.Name = "btnAddRole";
            this.btnAddRole.Size = new System.Drawing.Size(51, 22);
            this.btnAddRole.Style = MetroFramework.MetroColorStyle.Orange;
            this.btnAddRole.TabIndex = 76;
            this.btnAddRole.Text = "Thêm";
            this.btnAddRole.UseSelectable = true;
            this.btnAddRole.UseStyleColors = true;
            this.btnAddRole.Click += new System.EventHandler(this.btnAddRole_Click);
            // 
            // btnDeleteRole
            // 
            this.btnDeleteRole.Location = new System.Drawing.Point(105, 36);
            this.btnDeleteRole.Name = "btnDeleteRole";
            this.btnDeleteRole.Size = new System.Drawing.Size(51, 22);
            this.btnDeleteRole.Style = MetroFramework.MetroColorStyle.Orange;
            this.btnDeleteRole.TabIndex = 77;
            this.btnDeleteRole.Text = "Xóa";
            this.btnDeleteRole.UseSelectable = true;
            this.btnDeleteRole.UseStyleColors = true;
            this.btnDeleteRole.Click += new System.EventHandler(this.btnDeleteRole_Click);
            // 
            // grpGroups
            // 
            this.grpGroups.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.grpGroups.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.grpGroups.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.Full;
            this.grpGroups.Controls.Add(this.btnF4);
            this.grpGroups.Controls.Add(this.btnDeleteRole);
            this.grpGroups.Controls.Add(this.btnCancel);
            this.grpGroups.Controls.Add(this.btnAddRole);
            this.grpGroups.Controls.Add(this.btnRefreshGroup);
            this.grpGroups.Controls.Add(this.chkGroupTypeAdmin);
            this.grpGroups.Controls.Add(this.txtRoleName);
            this.grpGroups.Controls.Add(this.gGroup);
            this.grpGroups.Controls.Add(this.lblRoleName);
            this.grpGroups.DrawBottomLine = false;
            this.grpGroups.DrawShadows = false;
            this.grpGroups.Font = new System.Drawing.Font("Segoe UI Light", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.grpGroups.FontSize = MetroFramework.MetroLabelSize.Medium;
            this.grpGroups.FontWeight = MetroFramework.MetroLabelWeight.Light;
            this.grpGroups.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(119)))), ((int)(((byte)(53)))));
            this.grpGroups.Location = new System.Drawing.Point(3, 45);
            this.grpGroups.Margin = new System.Windows.Forms.Padding(0);
            this.grpGroups.Name = "grpGroups";
            this.grpGroups.PaintDefault = false;
            this.grpGroups.Size = new System.Drawing.Size(259, 599);
            this.grpGroups.Style = MetroFramework.MetroColorStyle.Orange;
            this.grpGroups.StyleManager = null;
            this.grpGroups.TabIndex = 78;
            this.grpGroups.TabStop = false;
            this.grpGroups.Text = "Nhóm người dùng";
            this.grpGroups.Theme = MetroFramework.MetroThemeStyle.Light;
            this.grpGroups.UseStyleColors = true;
            this.grpGroups.Enter += new System.EventHandler(this.metroGroupBox1_Enter);
            // 
            // btnF4
            // 
            this.btnF4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(174)))), ((int)(((byte)(219)))));
            this.btnF4.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnF4.IconColor = System.Drawing.Color.Gray;
            this.btnF4.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF4.IconSize = 16;
            this.btnF4.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnF4.Location = new System.Drawing.Point(19, 404);
            this.btnF4.Name = "btnF4";
            this.btnF4.Size = new System.Drawing.Size(61, 27);
            this.btnF4.TabIndex = 10023;
            this.btnF4.Text = "Lưu";
            this.btnF4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF4.UseVisualStyleBackColor = true;
            this.btnF4.Click += new System.EventHandler(this.btnF4_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Enabled = false;
            this.btnCancel.FontSize = MetroFramework.MetroLinkSize.Medium;
            this.btnCancel.FontWeight = MetroFramework.MetroLinkWeight.Regular;
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.ImageSize = 0;
            this.btnCancel.Location = new System.Drawing.Point(86, 409);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(61, 22);
            this.btnCancel.TabIndex = 85;
            this.btnCancel.Text = "Hủy bỏ";
            this.btnCancel.UseSelectable = true;
            this.btnCancel.Visible = false;
            // 
            // btnRefreshGroup
            // 
            this.btnRefreshGroup.Location = new System.Drawing.Point(181, 36);
            this.btnRefreshGroup.Name = "btnRefreshGroup";
            this.btnRefreshGroup.Size = new System.Drawing.Size(51, 22);
            this.btnRefreshGroup.Style = MetroFramework.MetroColorStyle.Orange;
            this.btnRefreshGroup.TabIndex = 80;
            this.btnRefreshGroup.Text = "Refresh";
            this.btnRefreshGroup.UseSelectable = true;
            this.btnRefreshGroup.UseStyleColors = true;
            this.btnRefreshGroup.Click += new System.EventHandler(this.btnRefreshGroup_Click);
            // 
            // chkGroupTypeAdmin
            // 
            this.chkGroupTypeAdmin.AutoSize = true;
            this.chkGroupTypeAdmin.Location = new System.Drawing.Point(19, 374);
            this.chkGroupTypeAdmin.Name = "chkGroupTypeAdmin";
            this.chkGroupTypeAdmin.Size = new System.Drawing.Size(114, 24);
            this.chkGroupTypeAdmin.TabIndex = 86;
            this.chkGroupTypeAdmin.Text = "Nhóm Admin";
            this.chkGroupTypeAdmin.UseVisualStyleBackColor = true;
            this.chkGroupTypeAdmin.CheckedChanged += new System.EventHandler(this.chkGroupTypeAdmin_CheckedChanged);
            // 
            // txtRoleName
            // 
            this.txtRoleName.CustomButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(174)))), ((int)(((byte)(219)))));
            this.txtRoleName.CustomButton.Image = null;
            this.txtRoleName.CustomButton.Location = new System.Drawing.Point(115, 1);
            this.txtRoleName.CustomButton.Name = "";
            this.txtRoleName.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtRoleName.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtRoleName.CustomButton.TabIndex = 1;
            this.txtRoleName.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtRoleName.CustomButton.UseSelectable = true;
            this.txtRoleName.CustomButton.UseVisualStyleBackColor = false;
            this.txtRoleName.CustomButton.Visible = false;
            this.txtRoleName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(174)))), ((int)(((byte)(219)))));
            this.txtRoleName.Lines = new string[] {
        "Tên nhóm"};
            this.txtRoleName.Location = new System.Drawing.Point(19, 345);
            this.txtRoleName.MaxLength = 32767;
            this.txtRoleName.Name = "txtRoleName";
            this.txtRoleName.PasswordChar = '\0';
            this.txtRoleName.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtRoleName.SelectedText = "";
            this.txtRoleName.SelectionLength = 0;
            this.txtRoleName.SelectionStart = 0;
            this.txtRoleName.ShortcutsEnabled = true;
            this.txtRoleName.Size = new System.Drawing.Size(137, 23);
            this.txtRoleName.TabIndex = 83;
            this.txtRoleName.Text = "Tên nhóm";
            this.txtRoleName.UseCustomForeColor = true;
            this.txtRoleName.UseSelectable = true;
            this.txtRoleName.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtRoleName.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.txtRoleName.TextChanged += new System.EventHandler(this.txtRoleName_TextChanged);
            this.txtRoleName.Click += new System.EventHandler(this.txtRoleName_Click);
            // 
            // gGroup
            // 
            this.gGroup.aaColNotNull = "";
            this.gGroup.AllowFiltering = true;
            this.gGroup.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gGroup.AutoClipboard = true;
            this.gGroup.BackColor = System.Drawing.Color.White;
            this.gGroup.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gGroup.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:21;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.gGroup.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.gGroup.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gGroup.EditorText = "";
            this.gGroup.ExtendLastCol = true;
            this.gGroup.Font = new System.Drawing.Font("Arial", 10F);
            this.gGroup.ForeColor = System.Drawing.Color.Black;
            this.gGroup.HideGroupedColumns = true;
            this.gGroup.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gGroup.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gGroup.Location = new System.Drawing.Point(0, 73);
            this.gGroup.Name = "gGroup";
            this.gGroup.NewRowWatermark = "";
            this.gGroup.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn | C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible)));
            this.gGroup.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gGroup.ShowCellLabels = true;
            this.gGroup.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.gGroup.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Bottom;
            this.gGroup.Size = new System.Drawing.Size(253, 233);
            this.gGroup.StyleInfo = resources.GetString("gGroup.StyleInfo");
            this.gGroup.TabIndex = 79;
            this.gGroup.Click += new System.EventHandler(this.gRole_Click);
            // 
            // lblRoleName
            // 
            this.lblRoleName.AutoSize = true;
            this.lblRoleName.Location = new System.Drawing.Point(19, 322);
            this.lblRoleName.Name = "lblRoleName";
            this.lblRoleName.Size = new System.Drawing.Size(71, 20);
            this.lblRoleName.TabIndex = 84;
            this.lblRoleName.Text = "Tên nhóm";
            this.lblRoleName.Click += new System.EventHandler(this.lblRoleName_Click);
            // 
            // gForm
            // 
            this.gForm.aaColNotNull = "";
            this.gForm.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.Rows;
            this.gForm.AllowFiltering = true;
            this.gForm.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gForm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.gForm.AutoClipboard = true;
            this.gForm.BackColor = System.Drawing.Color.White;
            this.gForm.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gForm.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:21;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.gForm.ContextMenuStrip = this.ctmGrid;
            this.gForm.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.gForm.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gForm.EditorText = "";
            this.gForm.ExtendLastCol = true;
            this.gForm.Font = new System.Drawing.Font("Arial", 10F);
            this.gForm.ForeColor = System.Drawing.Color.Black;
            this.gForm.HideGroupedColumns = true;
            this.gForm.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gForm.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gForm.Location = new System.Drawing.Point(3, 50);
            this.gForm.Name = "gForm";
            this.gForm.NewRowWatermark = "";
            this.gForm.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn | C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible)));
            this.gForm.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gForm.ShowCellLabels = true;
            this.gForm.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.gForm.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Bottom;
            this.gForm.Size = new System.Drawing.Size(593, 494);
            this.gForm.StyleInfo = resources.GetString("gForm.StyleInfo");
            this.gForm.TabIndex = 10012;
            this.gForm.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gForm_AfterEdit);
            this.gForm.Click += new System.EventHandler(this.gForm_Click);
            this.gForm.MouseClick += new System.Windows.Forms.MouseEventHandler(this.gForm_MouseClick);
            this.gForm.MouseLeave += new System.EventHandler(this.gForm_MouseLeave);
            // 
            // ctmGrid
            // 
            this.ctmGrid.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsSetting,
            this.tlsSaveGrid});
            this.ctmGrid.Name = "ctmGrid";
            this.ctmGrid.Size = new System.Drawing.Size(192, 52);
            // 
            // tlsSetting
            // 
            this.tlsSetting.Name = "tlsSetting";
            this.tlsSetting.Size = new System.Drawing.Size(191, 24);
            this.tlsSetting.Text = "Thiết lập lưới";
            this.tlsSetting.Click += new System.EventHandler(this.tlsSetting_Click);
            // 
            // tlsSaveGrid
            // 
            this.tlsSaveGrid.Name = "tlsSaveGrid";
            this.tlsSaveGrid.Size = new System.Drawing.Size(191, 24);
            this.tlsSaveGrid.Text = "Lưu thiết lập lưới";
            this.tlsSaveGrid.Click += new System.EventHandler(this.tlsSaveGrid_Click);
            // 
            // lblSaveOk
            // 
            this.lblSaveOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSaveOk.AutoSize = true;
            this.lblSaveOk.BackColor = System.Drawing.Color.White;
            this.lblSaveOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblSaveOk.ForeColor = System.Drawing.Color.Green;
            this.lblSaveOk.Location = new System.Drawing.Point(1242, 11);
            this.lblSaveOk.Name = "lblSaveOk";
            this.lblSaveOk.Size = new System.Drawing.Size(254, 20);
            this.lblSaveOk.TabIndex = 10015;
            this.lblSaveOk.Text = "Thay đổi đã được lưu thành công.";
            this.lblSaveOk.Visible = false;
            // 
            // txtSearchForm
            // 
            this.txtSearchForm.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtSearchForm.CustomButton.Location = new System.Drawing.Point(281, 1);
            this.txtSearchForm.CustomButton.Name = "";
            this.txtSearchForm.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtSearchForm.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtSearchForm.CustomButton.TabIndex = 1;
            this.txtSearchForm.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtSearchForm.CustomButton.UseSelectable = true;
            this.txtSearchForm.g = this.gForm;
            this.txtSearchForm.Label = "Tìm kiếm";
            this.txtSearchForm.Lines = new string[0];
            this.txtSearchForm.Location = new System.Drawing.Point(3, 21);
            this.txtSearchForm.MaxLength = 32767;
            this.txtSearchForm.Name = "txtSearchForm";
            this.txtSearchForm.OnRemoteSearch = null;
            this.txtSearchForm.PasswordChar = '\0';
            this.txtSearchForm.PromptText = "Tìm kiếm";
            this.txtSearchForm.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtSearchForm.SelectedText = "";
            this.txtSearchForm.SelectionLength = 0;
            this.txtSearchForm.SelectionStart = 0;
            this.txtSearchForm.ShortcutsEnabled = true;
            this.txtSearchForm.ShowButton = true;
            this.txtSearchForm.ShowClearButton = true;
            this.txtSearchForm.Size = new System.Drawing.Size(303, 23);
            this.txtSearchForm.TabIndex = 10014;
            this.txtSearchForm.Tag = "N";
            this.txtSearchForm.UseSelectable = true;
            this.txtSearchForm.WaterMark = "Tìm kiếm";
            this.txtSearchForm.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtSearchForm.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // gFormControl
            // 
            this.gFormControl.aaColNotNull = "";
            this.gFormControl.AllowFiltering = true;
            this.gFormControl.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gFormControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gFormControl.AutoClipboard = true;
            this.gFormControl.BackColor = System.Drawing.Color.White;
            this.gFormControl.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gFormControl.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.gFormControl.ContextMenuStrip = this.ctmGrid;
            this.gFormControl.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.gFormControl.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gFormControl.EditorText = "";
            this.gFormControl.ExtendLastCol = true;
            this.gFormControl.Font = new System.Drawing.Font("Arial", 10F);
            this.gFormControl.ForeColor = System.Drawing.Color.Black;
            this.gFormControl.HideGroupedColumns = true;
            this.gFormControl.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gFormControl.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gFormControl.Location = new System.Drawing.Point(602, 50);
            this.gFormControl.Name = "gFormControl";
            this.gFormControl.NewRowWatermark = "";
            this.gFormControl.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn | C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible)));
            this.gFormControl.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.gFormControl.ShowCellLabels = true;
            this.gFormControl.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.gFormControl.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Bottom;
            this.gFormControl.Size = new System.Drawing.Size(616, 494);
            this.gFormControl.StyleInfo = resources.GetString("gFormControl.StyleInfo");
            this.gFormControl.TabIndex = 10013;
            this.gFormControl.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gFormControl_AfterEdit);
            // 
            // togPemItemView
            // 
            this.togPemItemView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.togPemItemView.BackColor = System.Drawing.Color.Transparent;
            this.togPemItemView.Cursor = System.Windows.Forms.Cursors.Hand;
            this.togPemItemView.Location = new System.Drawing.Point(897, 22);
            this.togPemItemView.MinimumSize = new System.Drawing.Size(40, 22);
            this.togPemItemView.Name = "togPemItemView";
            this.togPemItemView.Size = new System.Drawing.Size(40, 22);
            this.togPemItemView.TabIndex = 1;
            this.togPemItemView.UseVisualStyleBackColor = false;
            this.togPemItemView.CheckedChanged += new System.EventHandler(this.togPemItemView_CheckedChanged);
            // 
            // txtPemItemTitle
            // 
            this.txtPemItemTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPemItemTitle.CustomButton.BackColor = System.Drawing.Color.White;
            this.txtPemItemTitle.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image1")));
            this.txtPemItemTitle.CustomButton.Location = new System.Drawing.Point(267, 1);
            this.txtPemItemTitle.CustomButton.Name = "";
            this.txtPemItemTitle.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtPemItemTitle.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtPemItemTitle.CustomButton.TabIndex = 1;
            this.txtPemItemTitle.CustomButton.Theme = MetroFramework.MetroThemeStyle.Dark;
            this.txtPemItemTitle.CustomButton.UseCustomBackColor = true;
            this.txtPemItemTitle.CustomButton.UseSelectable = true;
            this.txtPemItemTitle.CustomButton.UseVisualStyleBackColor = false;
            this.txtPemItemTitle.Lines = new string[0];
            this.txtPemItemTitle.Location = new System.Drawing.Point(602, 21);
            this.txtPemItemTitle.MaxLength = 5000;
            this.txtPemItemTitle.Name = "txtPemItemTitle";
            this.txtPemItemTitle.PasswordChar = '\0';
            this.txtPemItemTitle.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtPemItemTitle.SelectedText = "";
            this.txtPemItemTitle.SelectionLength = 0;
            this.txtPemItemTitle.SelectionStart = 0;
            this.txtPemItemTitle.ShortcutsEnabled = true;
            this.txtPemItemTitle.ShowButton = true;
            this.txtPemItemTitle.Size = new System.Drawing.Size(289, 23);
            this.txtPemItemTitle.TabIndex = 0;
            this.txtPemItemTitle.UseCustomForeColor = true;
            this.txtPemItemTitle.UseSelectable = true;
            this.txtPemItemTitle.UseStyleColors = true;
            this.txtPemItemTitle.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtPemItemTitle.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.txtPemItemTitle.ButtonClick += new MetroFramework.Controls.MetroTextBox.ButClick(this.SaveFormText);
            // 
            // togModuleAllowed
            // 
            this.togModuleAllowed.BackColor = System.Drawing.Color.Transparent;
            this.togModuleAllowed.Cursor = System.Windows.Forms.Cursors.Hand;
            this.togModuleAllowed.Location = new System.Drawing.Point(471, 19);
            this.togModuleAllowed.MinimumSize = new System.Drawing.Size(40, 22);
            this.togModuleAllowed.Name = "togModuleAllowed";
            this.togModuleAllowed.Size = new System.Drawing.Size(40, 22);
            this.togModuleAllowed.TabIndex = 2;
            this.togModuleAllowed.UseVisualStyleBackColor = false;
            this.togModuleAllowed.CheckedChanged += new System.EventHandler(this.togModuleAllowed_CheckedChanged);
            // 
            // txtSearchFormGrid
            // 
            this.txtSearchFormGrid.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image2")));
            this.txtSearchFormGrid.CustomButton.Location = new System.Drawing.Point(260, 1);
            this.txtSearchFormGrid.CustomButton.Name = "";
            this.txtSearchFormGrid.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtSearchFormGrid.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtSearchFormGrid.CustomButton.TabIndex = 1;
            this.txtSearchFormGrid.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtSearchFormGrid.CustomButton.UseSelectable = true;
            this.txtSearchFormGrid.g = this.gFormOfGrid;
            this.txtSearchFormGrid.Label = "Tìm kiếm";
            this.txtSearchFormGrid.Lines = new string[0];
            this.txtSearchFormGrid.Location = new System.Drawing.Point(6, 21);
            this.txtSearchFormGrid.MaxLength = 32767;
            this.txtSearchFormGrid.Name = "txtSearchFormGrid";
            this.txtSearchFormGrid.OnRemoteSearch = null;
            this.txtSearchFormGrid.PasswordChar = '\0';
            this.txtSearchFormGrid.PromptText = "Tìm kiếm";
            this.txtSearchFormGrid.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtSearchFormGrid.SelectedText = "";
            this.txtSearchFormGrid.SelectionLength = 0;
            this.txtSearchFormGrid.SelectionStart = 0;
            this.txtSearchFormGrid.ShortcutsEnabled = true;
            this.txtSearchFormGrid.ShowButton = true;
            this.txtSearchFormGrid.ShowClearButton = true;
            this.txtSearchFormGrid.Size = new System.Drawing.Size(282, 23);
            this.txtSearchFormGrid.TabIndex = 10015;
            this.txtSearchFormGrid.Tag = "N";
            this.txtSearchFormGrid.UseSelectable = true;
            this.txtSearchFormGrid.WaterMark = "Tìm kiếm";
            this.txtSearchFormGrid.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtSearchFormGrid.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // gFormOfGrid
            // 
            this.gFormOfGrid.aaColNotNull = "";
            this.gFormOfGrid.AllowEditing = false;
            this.gFormOfGrid.AllowFiltering = true;
            this.gFormOfGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gFormOfGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.gFormOfGrid.AutoClipboard = true;
            this.gFormOfGrid.BackColor = System.Drawing.Color.White;
            this.gFormOfGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gFormOfGrid.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:21;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.gFormOfGrid.ContextMenuStrip = this.ctmGrid;
            this.gFormOfGrid.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.gFormOfGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gFormOfGrid.EditorText = "";
            this.gFormOfGrid.ExtendLastCol = true;
            this.gFormOfGrid.Font = new System.Drawing.Font("Arial", 10F);
            this.gFormOfGrid.ForeColor = System.Drawing.Color.Black;
            this.gFormOfGrid.HideGroupedColumns = true;
            this.gFormOfGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gFormOfGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gFormOfGrid.Location = new System.Drawing.Point(6, 50);
            this.gFormOfGrid.Name = "gFormOfGrid";
            this.gFormOfGrid.NewRowWatermark = "";
            this.gFormOfGrid.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn | C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible)));
            this.gFormOfGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gFormOfGrid.ShowCellLabels = true;
            this.gFormOfGrid.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.gFormOfGrid.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Bottom;
            this.gFormOfGrid.Size = new System.Drawing.Size(589, 497);
            this.gFormOfGrid.StyleInfo = resources.GetString("gFormOfGrid.StyleInfo");
            this.gFormOfGrid.TabIndex = 10011;
            this.gFormOfGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.gFormOfGrid_AfterSelChange);
            this.gFormOfGrid.Click += new System.EventHandler(this.gFormOfGrid_Click);
            // 
            // chkCheckAllAllowEdit
            // 
            this.chkCheckAllAllowEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkCheckAllAllowEdit.AutoSize = true;
            this.chkCheckAllAllowEdit.BackColor = System.Drawing.Color.White;
            this.chkCheckAllAllowEdit.Location = new System.Drawing.Point(1126, 22);
            this.chkCheckAllAllowEdit.Name = "chkCheckAllAllowEdit";
            this.chkCheckAllAllowEdit.Size = new System.Drawing.Size(53, 24);
            this.chkCheckAllAllowEdit.TabIndex = 10014;
            this.chkCheckAllAllowEdit.Text = "Sửa";
            this.chkCheckAllAllowEdit.UseVisualStyleBackColor = false;
            this.chkCheckAllAllowEdit.CheckedChanged += new System.EventHandler(this.chkCheckAllAllowEdit_CheckedChanged);
            // 
            // chkCheckAllVisible
            // 
            this.chkCheckAllVisible.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkCheckAllVisible.AutoSize = true;
            this.chkCheckAllVisible.BackColor = System.Drawing.Color.White;
            this.chkCheckAllVisible.Location = new System.Drawing.Point(1026, 21);
            this.chkCheckAllVisible.Name = "chkCheckAllVisible";
            this.chkCheckAllVisible.Size = new System.Drawing.Size(59, 24);
            this.chkCheckAllVisible.TabIndex = 10013;
            this.chkCheckAllVisible.Text = "Xem";
            this.chkCheckAllVisible.UseVisualStyleBackColor = false;
            this.chkCheckAllVisible.CheckedChanged += new System.EventHandler(this.chkCheckAllVisible_CheckedChanged);
            // 
            // gGridColumns
            // 
            this.gGridColumns.aaColNotNull = "";
            this.gGridColumns.AllowFiltering = true;
            this.gGridColumns.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.gGridColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gGridColumns.AutoClipboard = true;
            this.gGridColumns.BackColor = System.Drawing.Color.White;
            this.gGridColumns.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gGridColumns.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.gGridColumns.ContextMenuStrip = this.ctmGrid;
            this.gGridColumns.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.gGridColumns.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gGridColumns.EditorText = "";
            this.gGridColumns.ExtendLastCol = true;
            this.gGridColumns.Font = new System.Drawing.Font("Arial", 10F);
            this.gGridColumns.ForeColor = System.Drawing.Color.Black;
            this.gGridColumns.HideGroupedColumns = true;
            this.gGridColumns.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gGridColumns.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gGridColumns.Location = new System.Drawing.Point(599, 50);
            this.gGridColumns.Name = "gGridColumns";
            this.gGridColumns.NewRowWatermark = "";
            this.gGridColumns.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn | C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible)));
            this.gGridColumns.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.gGridColumns.ShowCellLabels = true;
            this.gGridColumns.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.gGridColumns.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Bottom;
            this.gGridColumns.Size = new System.Drawing.Size(619, 497);
            this.gGridColumns.StyleInfo = resources.GetString("gGridColumns.StyleInfo");
            this.gGridColumns.TabIndex = 10009;
            this.gGridColumns.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gGridColumns_StartEdit);
            // 
            // btnResetPwd
            // 
            this.btnResetPwd.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.btnResetPwd.FontWeight = MetroFramework.MetroButtonWeight.Light;
            this.btnResetPwd.Location = new System.Drawing.Point(459, 20);
            this.btnResetPwd.Name = "btnResetPwd";
            this.btnResetPwd.Size = new System.Drawing.Size(72, 23);
            this.btnResetPwd.Style = MetroFramework.MetroColorStyle.Blue;
            this.btnResetPwd.TabIndex = 10017;
            this.btnResetPwd.Text = "Mật khẩu";
            this.btnResetPwd.UseSelectable = true;
            this.btnResetPwd.Click += new System.EventHandler(this.btnResetPwd_Click);
            // 
            // gUser
            // 
            this.gUser.aaColNotNull = "";
            this.gUser.AllowEditing = false;
            this.gUser.AllowFiltering = true;
            this.gUser.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gUser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gUser.AutoClipboard = true;
            this.gUser.BackColor = System.Drawing.Color.White;
            this.gUser.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gUser.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:21;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.gUser.ContextMenuStrip = this.ctmGrid;
            this.gUser.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.gUser.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gUser.EditorText = "";
            this.gUser.ExtendLastCol = true;
            this.gUser.Font = new System.Drawing.Font("Arial", 10F);
            this.gUser.ForeColor = System.Drawing.Color.Black;
            this.gUser.HideGroupedColumns = true;
            this.gUser.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gUser.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gUser.Location = new System.Drawing.Point(3, 49);
            this.gUser.Name = "gUser";
            this.gUser.NewRowWatermark = "";
            this.gUser.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn | C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible)));
            this.gUser.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gUser.ShowCellLabels = true;
            this.gUser.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.gUser.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Bottom;
            this.gUser.Size = new System.Drawing.Size(1200, 484);
            this.gUser.StyleInfo = resources.GetString("gUser.StyleInfo");
            this.gUser.TabIndex = 80;
            this.gUser.DoubleClick += new System.EventHandler(this.gUser_DoubleClick);
            // 
            // btnEditUser
            // 
            this.btnEditUser.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.btnEditUser.FontWeight = MetroFramework.MetroButtonWeight.Light;
            this.btnEditUser.Location = new System.Drawing.Point(575, 20);
            this.btnEditUser.Name = "btnEditUser";
            this.btnEditUser.Size = new System.Drawing.Size(72, 23);
            this.btnEditUser.Style = MetroFramework.MetroColorStyle.Blue;
            this.btnEditUser.TabIndex = 83;
            this.btnEditUser.Text = "Sửa";
            this.btnEditUser.UseSelectable = true;
            this.btnEditUser.Click += new System.EventHandler(this.btnEditUser_Click);
            // 
            // btnAddUser
            // 
            this.btnAddUser.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.btnAddUser.FontWeight = MetroFramework.MetroButtonWeight.Light;
            this.btnAddUser.Location = new System.Drawing.Point(691, 20);
            this.btnAddUser.Name = "btnAddUser";
            this.btnAddUser.Size = new System.Drawing.Size(72, 23);
            this.btnAddUser.Style = MetroFramework.MetroColorStyle.Blue;
            this.btnAddUser.TabIndex = 81;
            this.btnAddUser.Text = "Thêm";
            this.btnAddUser.UseSelectable = true;
            this.btnAddUser.Click += new System.EventHandler(this.btnAddUser_Click);
            // 
            // btnDeleteUser
            // 
            this.btnDeleteUser.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.btnDeleteUser.FontWeight = MetroFramework.MetroButtonWeight.Light;
            this.btnDeleteUser.Location = new System.Drawing.Point(807, 20);
            this.btnDeleteUser.Name = "btnDeleteUser";
            this.btnDeleteUser.Size = new System.Drawing.Size(72, 23);
            this.btnDeleteUser.TabIndex = 82;
            this.btnDeleteUser.Text = "Xóa";
            this.btnDeleteUser.UseSelectable = true;
            this.btnDeleteUser.Click += new System.EventHandler(this.btnDeleteUser_Click);
            // 
            // ctmAddRole
            // 
            this.ctmAddRole.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctmAddRole.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsAddRoleNew,
            this.tlsAddFromRole});
            this.ctmAddRole.Name = "ctmSettingActions";
            this.ctmAddRole.Size = new System.Drawing.Size(247, 52);
            // 
            // tlsAddRoleNew
            // 
            this.tlsAddRoleNew.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsAddRoleNew.Name = "tlsAddRoleNew";
            this.tlsAddRoleNew.Size = new System.Drawing.Size(246, 24);
            this.tlsAddRoleNew.Text = "Thêm mới";
            this.tlsAddRoleNew.Click += new System.EventHandler(this.tlsAddRoleNew_Click);
            // 
            // tlsAddFromRole
            // 
            this.tlsAddFromRole.Name = "tlsAddFromRole";
            this.tlsAddFromRole.Size = new System.Drawing.Size(246, 24);
            this.tlsAddFromRole.Text = "Copy từ nhóm đang chọn";
            this.tlsAddFromRole.Click += new System.EventHandler(this.tlsAddFromRole_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // grpUsers
            // 
            this.grpUsers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpUsers.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.grpUsers.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.Full;
            this.grpUsers.Controls.Add(this.gUser);
            this.grpUsers.Controls.Add(this.btnResetPwd);
            this.grpUsers.Controls.Add(this.btnEditUser);
            this.grpUsers.Controls.Add(this.btnAddUser);
            this.grpUsers.Controls.Add(this.btnDeleteUser);
            this.grpUsers.DrawBottomLine = false;
            this.grpUsers.DrawShadows = false;
            this.grpUsers.Font = new System.Drawing.Font("Segoe UI Light", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.grpUsers.FontSize = MetroFramework.MetroLabelSize.Medium;
            this.grpUsers.FontWeight = MetroFramework.MetroLabelWeight.Light;
            this.grpUsers.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(119)))), ((int)(((byte)(53)))));
            this.grpUsers.Location = new System.Drawing.Point(10, 9);
            this.grpUsers.Margin = new System.Windows.Forms.Padding(0);
            this.grpUsers.Name = "grpUsers";
            this.grpUsers.PaintDefault = false;
            this.grpUsers.Size = new System.Drawing.Size(1209, 538);
            this.grpUsers.Style = MetroFramework.MetroColorStyle.Orange;
            this.grpUsers.StyleManager = null;
            this.grpUsers.TabIndex = 10019;
            this.grpUsers.TabStop = false;
            this.grpUsers.Text = "Người dùng";
            this.grpUsers.Theme = MetroFramework.MetroThemeStyle.Light;
            this.grpUsers.UseStyleColors = true;
            // 
            // grpGrids
            // 
            this.grpGrids.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.grpGrids.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.Full;
            this.grpGrids.Controls.Add(this.btnSaveGrid);
            this.grpGrids.Controls.Add(this.chkCheckAllAllowEdit);
            this.grpGrids.Controls.Add(this.chkCheckAllVisible);
            this.grpGrids.Controls.Add(this.txtSearchFormGrid);
            this.grpGrids.Controls.Add(this.gFormOfGrid);
            this.grpGrids.Controls.Add(this.gGridColumns);
            this.grpGrids.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpGrids.DrawBottomLine = false;
            this.grpGrids.DrawShadows = false;
            this.grpGrids.Font = new System.Drawing.Font("Segoe UI Light", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.grpGrids.FontSize = MetroFramework.MetroLabelSize.Medium;
            this.grpGrids.FontWeight = MetroFramework.MetroLabelWeight.Light;
            this.grpGrids.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(119)))), ((int)(((byte)(53)))));
            this.grpGrids.Location = new System.Drawing.Point(3, 3);
            this.grpGrids.Margin = new System.Windows.Forms.Padding(0);
            this.grpGrids.Name = "grpGrids";
            this.grpGrids.PaintDefault = false;
            this.grpGrids.Size = new System.Drawing.Size(1224, 549);
            this.grpGrids.Style = MetroFramework.MetroColorStyle.Orange;
            this.grpGrids.StyleManager = null;
            this.grpGrids.TabIndex = 10020;
            this.grpGrids.TabStop = false;
            this.grpGrids.Text = "Phân quyền lưới";
            this.grpGrids.Theme = MetroFramework.MetroThemeStyle.Light;
            this.grpGrids.UseStyleColors = true;
            // 
            // btnSaveGrid
            // 
            this.btnSaveGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveGrid.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(174)))), ((int)(((byte)(219)))));
            this.btnSaveGrid.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnSaveGrid.IconColor = System.Drawing.Color.Gray;
            this.btnSaveGrid.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSaveGrid.IconSize = 16;
            this.btnSaveGrid.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnSaveGrid.Location = new System.Drawing.Point(602, 16);
            this.btnSaveGrid.Name = "btnSaveGrid";
            this.btnSaveGrid.Size = new System.Drawing.Size(61, 28);
            this.btnSaveGrid.TabIndex = 10024;
            this.btnSaveGrid.Text = "Lưu";
            this.btnSaveGrid.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSaveGrid.UseVisualStyleBackColor = true;
            this.btnSaveGrid.Click += new System.EventHandler(this.btnSaveGrid_Click);
            // 
            // grpMenus
            // 
            this.grpMenus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.grpMenus.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.Full;
            this.grpMenus.Controls.Add(this.gForm);
            this.grpMenus.Controls.Add(this.txtSearchForm);
            this.grpMenus.Controls.Add(this.cboLoaiQuyen);
            this.grpMenus.Controls.Add(this.cboModule);
            this.grpMenus.Controls.Add(this.txtPemItemTitle);
            this.grpMenus.Controls.Add(this.togModuleAllowed);
            this.grpMenus.Controls.Add(this.togPemItemView);
            this.grpMenus.Controls.Add(this.gFormControl);
            this.grpMenus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpMenus.DrawBottomLine = false;
            this.grpMenus.DrawShadows = false;
            this.grpMenus.Font = new System.Drawing.Font("Segoe UI Light", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.grpMenus.FontSize = MetroFramework.MetroLabelSize.Medium;
            this.grpMenus.FontWeight = MetroFramework.MetroLabelWeight.Light;
            this.grpMenus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(119)))), ((int)(((byte)(53)))));
            this.grpMenus.Location = new System.Drawing.Point(3, 3);
            this.grpMenus.Margin = new System.Windows.Forms.Padding(0);
            this.grpMenus.Name = "grpMenus";
            this.grpMenus.PaintDefault = false;
            this.grpMenus.Size = new System.Drawing.Size(1224, 549);
            this.grpMenus.Style = MetroFramework.MetroColorStyle.Orange;
            this.grpMenus.StyleManager = null;
            this.grpMenus.TabIndex = 10021;
            this.grpMenus.TabStop = false;
            this.grpMenus.Text = "Phân quyền chức năng";
            this.grpMenus.Theme = MetroFramework.MetroThemeStyle.Light;
            this.grpMenus.UseStyleColors = true;
            // 
            // cboModule
            // 
            this.cboModule.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.cboModule.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.cboModule.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cboModule.ComboBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(252)))), ((int)(((byte)(253)))));
            this.cboModule.ComboForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(129)))), ((int)(((byte)(132)))));
            this.cboModule.CustomBackColor = System.Drawing.Color.White;
            this.cboModule.CustomDropDownStype = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cboModule.CustomPadding = 1;
            this.cboModule.DataSource = null;
            this.cboModule.FillStyle = PrineVo.Controls.FlatFillStyle.Solid;
            this.cboModule.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(97)))), ((int)(((byte)(212)))));
            this.cboModule.Label = "Phân hệ";
            this.cboModule.Location = new System.Drawing.Point(329, 17);
            this.cboModule.Name = "cboModule";
            this.cboModule.Padding = new System.Windows.Forms.Padding(1);
            this.cboModule.SecondaryBackColor = System.Drawing.Color.White;
            this.cboModule.SelectedIndex = -1;
            this.cboModule.Size = new System.Drawing.Size(134, 27);
            this.cboModule.TabIndex = 10023;
            this.cboModule.UseCustomStyle = true;
            this.cboModule.OnSelectedIndexChanged += new System.EventHandler(this.cboModule_aaItemChanged);
            // 
            // tabMainPermission
            // 
            this.tabMainPermission.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabMainPermission.Controls.Add(this.pageMenus);
            this.tabMainPermission.Controls.Add(this.pageUsers);
            this.tabMainPermission.Controls.Add(this.pageGrids);
            this.tabMainPermission.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabMainPermission.Location = new System.Drawing.Point(265, 53);
            this.tabMainPermission.Name = "tabMainPermission";
            this.tabMainPermission.SelectedIndex = 0;
            this.tabMainPermission.Size = new System.Drawing.Size(1238, 593);
            this.tabMainPermission.TabIndex = 10022;
            // 
            // pageMenus
            // 
            this.pageMenus.Controls.Add(this.grpMenus);
            this.pageMenus.Location = new System.Drawing.Point(4, 34);
            this.pageMenus.Name = "pageMenus";
            this.pageMenus.Padding = new System.Windows.Forms.Padding(3);
            this.pageMenus.Size = new System.Drawing.Size(1230, 555);
            this.pageMenus.TabIndex = 0;
            this.pageMenus.Text = "Phân quyền chức năng";
            this.pageMenus.UseVisualStyleBackColor = true;
            // 
            // pageUsers
            // 
            this.pageUsers.Controls.Add(this.grpUsers);
            this.pageUsers.Location = new System.Drawing.Point(4, 34);
            this.pageUsers.Name = "pageUsers";
            this.pageUsers.Padding = new System.Windows.Forms.Padding(3);
            this.pageUsers.Size = new System.Drawing.Size(1230, 555);
            this.pageUsers.TabIndex = 2;
            this.pageUsers.Text = "Người dùng";
            this.pageUsers.UseVisualStyleBackColor = true;
            // 
            // pageGrids
            // 
            this.pageGrids.Controls.Add(this.grpGrids);
            this.pageGrids.Location = new System.Drawing.Point(4, 34);
            this.pageGrids.Name = "pageGrids";
            this.pageGrids.Padding = new System.Windows.Forms.Padding(3);
            this.pageGrids.Size = new System.Drawing.Size(1230, 555);
            this.pageGrids.TabIndex = 1;
            this.pageGrids.Text = "Phân quyền lưới";
            this.pageGrids.UseVisualStyleBackColor = true;
            // 
            // cboLoaiQuyen
            // 
            this.cboLoaiQuyen.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.cboLoaiQuyen.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.cboLoaiQuyen.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cboLoaiQuyen.ComboBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(252)))), ((int)(((byte)(253)))));
            this.cboLoaiQuyen.ComboForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(129)))), ((int)(((byte)(132)))));
            this.cboLoaiQuyen.CustomBackColor = System.Drawing.Color.White;
            this.cboLoaiQuyen.CustomDropDownStype = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cboLoaiQuyen.CustomPadding = 1;
            this.cboLoaiQuyen.DataSource = null;
            this.cboLoaiQuyen.FillStyle = PrineVo.Controls.FlatFillStyle.Solid;
            this.cboLoaiQuyen.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(97)))), ((int)(((byte)(212)))));
            this.cboLoaiQuyen.Label = "Loại quyền";
            this.cboLoaiQuyen.Location = new System.Drawing.Point(974, 17);
            this.cboLoaiQuyen.Name = "cboLoaiQuyen";
            this.cboLoaiQuyen.Padding = new System.Windows.Forms.Padding(1);
            this.cboLoaiQuyen.SecondaryBackColor = System.Drawing.Color.White;
            this.cboLoaiQuyen.SelectedIndex = -1;
            this.cboLoaiQuyen.Size = new System.Drawing.Size(165, 27);
            this.cboLoaiQuyen.TabIndex = 10023;
            this.cboLoaiQuyen.UseCustomStyle = true;
            this.cboLoaiQuyen.OnSelectedIndexChanged += new System.EventHandler(this.cboLoaiQuyen_OnSelectedIndexChanged);
            // 
            // GroupAcl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1509, 650);
            this.Controls.Add(this.tabMainPermission);
            this.Controls.Add(this.lblSaveOk);
            this.Controls.Add(this.grpGroups);
            this.Controls.Add(this.lblLine);
            this.Name = "GroupAcl";
            this.Text = "Phân Quyền";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GroupAcl_FormClosing);
            this.Load += new System.EventHandler(this.GroupAcl_Load);
            this.grpGroups.ResumeLayout(false);
            this.grpGroups.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gForm)).EndInit();
            this.ctmGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gFormControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gFormOfGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gGridColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gUser)).EndInit();
            this.ctmAddRole.ResumeLayout(false);
            this.grpUsers.ResumeLayout(false);
            this.grpGrids.ResumeLayout(false);
            this.grpGrids.PerformLayout();
            this.grpMenus.ResumeLayout(false);
            this.tabMainPermission.ResumeLayout(false);
            this.pageMenus.ResumeLayout(false);
            this.pageUsers.ResumeLayout(false);
            this.pageGrids.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public System.Windows.Forms.Label lblLine;
        private MetroFramework.Controls.MetroLink btnAddRole;
        private MetroFramework.Controls.MetroLink btnDeleteRole;
        private MetroFramework.Controls.MetroGroupBox grpGroups;
        private PrineVo.AdaGrid gGroup;
        private PrineVo.AdaGrid gUser;
        private MetroFramework.Controls.Toggle togModuleAllowed;
        private System.Windows.Forms.ContextMenuStrip ctmAddRole;
        private System.Windows.Forms.ToolStripMenuItem tlsAddRoleNew;
        private System.Windows.Forms.ToolStripMenuItem tlsAddFromRole;
        private MetroFramework.Controls.MetroTextBox txtRoleName;
        private MetroFramework.Controls.MetroLabel lblRoleName;
        private MetroFramework.Controls.MetroLink btnCancel;
        private MetroFramework.Controls.MetroLink btnRefreshGroup;
        private System.Windows.Forms.CheckBox chkGroupTypeAdmin;
        private MetroFramework.Controls.MetroButton btnAddUser;
        private MetroFramework.Controls.MetroButton btnDeleteUser;
        private MetroFramework.Controls.MetroButton btnEditUser;
        private PrineVo.AdaGrid gGridColumns;
        private PrineVo.AdaGrid gFormOfGrid;
        private System.Windows.Forms.CheckBox chkCheckAllAllowEdit;
        private System.Windows.Forms.CheckBox chkCheckAllVisible;
        private PrineVo.AdaGrid gForm;
        private MetroFramework.Controls.Toggle togPemItemView;
        private MetroFramework.Controls.MetroTextBox txtPemItemTitle;
        private PrineVo.AdaGrid gFormControl;
        private PrineVo.SydaraSearch txtSearchForm;
        private PrineVo.SydaraSearch txtSearchFormGrid;
        private System.Windows.Forms.ContextMenuStrip ctmGrid;
        private System.Windows.Forms.ToolStripMenuItem tlsSetting;
        private System.Windows.Forms.ToolStripMenuItem tlsSaveGrid;
        private MetroFramework.Controls.MetroButton btnResetPwd;
        private System.Windows.Forms.Label lblSaveOk;
        private System.Windows.Forms.Timer timer1;
        private MetroFramework.Controls.MetroGroupBox grpUsers;
        private MetroFramework.Controls.MetroGroupBox grpGrids;
        private MetroFramework.Controls.MetroGroupBox grpMenus;
        private System.Windows.Forms.TabControl tabMainPermission;
        private System.Windows.Forms.TabPage pageMenus;
        private System.Windows.Forms.TabPage pageGrids;
        protected FontAwesome.Sharp.IconButton btnF4;
        protected FontAwesome.Sharp.IconButton btnSaveGrid;
        private PrineVo.Controls.FlatComboBox cboModule;
        private System.Windows.Forms.TabPage pageUsers;
        private PrineVo.Controls.FlatComboBox cboLoaiQuyen;
    }
}
