namespace Sydara.Menus
{
    partial class FormSettingGrid
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSettingGrid));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            chkCheckAllAllowEdit = new System.Windows.Forms.CheckBox();
            chkCheckAllVisible = new System.Windows.Forms.CheckBox();
            cboGridSubTotal = new System.Windows.Forms.ComboBox();
            cboGridBindSource = new System.Windows.Forms.ComboBox();
            btnClose = new FontAwesome.Sharp.NormalButton();
            txtSearchControl = new PrineVo.SydaraSearch();
            btnRefeshGrid = new FontAwesome.Sharp.NormalButton();
            btnAutoPopulateI18n = new FontAwesome.Sharp.NormalButton();
            btnSaveFormControl = new FontAwesome.Sharp.NormalButton();
            g = new PrineVo.FlatGrid();
            cboDSGrid = new PrineVo.SydaraComboBox();
            grpColumnEditor = new System.Windows.Forms.GroupBox();
            pnlEditorScroll = new System.Windows.Forms.Panel();
            lblColName = new System.Windows.Forms.Label();
            txtColName = new System.Windows.Forms.TextBox();
            lblColTitle = new System.Windows.Forms.Label();
            txtColTitle = new System.Windows.Forms.TextBox();
            lblColFormat = new System.Windows.Forms.Label();
            txtColFormat = new System.Windows.Forms.TextBox();
            lblColSize = new System.Windows.Forms.Label();
            txtColSize = new System.Windows.Forms.TextBox();
            lblDisplayIndex = new System.Windows.Forms.Label();
            txtDisplayIndex = new System.Windows.Forms.TextBox();
            chkColVisible = new System.Windows.Forms.CheckBox();
            chkColAllowEdit = new System.Windows.Forms.CheckBox();
            chkColNotNull = new System.Windows.Forms.CheckBox();
            lblColDefaultValue = new System.Windows.Forms.Label();
            txtColDefaultValue = new System.Windows.Forms.TextBox();
            lblColNextEdit = new System.Windows.Forms.Label();
            cboColNextEdit = new System.Windows.Forms.ComboBox();
            lblColCellColor = new System.Windows.Forms.Label();
            txtColCellColor = new System.Windows.Forms.TextBox();
            lblColGroupLevel = new System.Windows.Forms.Label();
            txtColGroupLevel = new System.Windows.Forms.TextBox();
            lblColSubTotal = new System.Windows.Forms.Label();
            cboColSubTotal = new System.Windows.Forms.ComboBox();
            lblColSubTotalCaption = new System.Windows.Forms.Label();
            txtColSubTotalCaption = new System.Windows.Forms.TextBox();
            lblColExpression = new System.Windows.Forms.Label();
            txtColExpression = new System.Windows.Forms.TextBox();
            lblColExpressionRunOnCols = new System.Windows.Forms.Label();
            txtColExpressionRunOnCols = new System.Windows.Forms.TextBox();
            lblGridBindSource = new System.Windows.Forms.Label();
            lblColumnEditor = new System.Windows.Forms.Label();
            cboColumnEditor = new System.Windows.Forms.ComboBox();
            lblSysListType = new System.Windows.Forms.Label();
            cboSysListType = new PrineVo.SydaraComboBox();
            lblEditorBindMap = new System.Windows.Forms.Label();
            txtEditorBindMap = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(g)).BeginInit();
            grpColumnEditor.SuspendLayout();
            pnlEditorScroll.SuspendLayout();
            SuspendLayout();
            // 
            // chkCheckAllAllowEdit
            // 
            chkCheckAllAllowEdit.AutoSize = true;
            chkCheckAllAllowEdit.BackColor = System.Drawing.Color.White;
            chkCheckAllAllowEdit.Location = new System.Drawing.Point(646, 50);
            chkCheckAllAllowEdit.Name = "chkCheckAllAllowEdit";
            chkCheckAllAllowEdit.Size = new System.Drawing.Size(45, 17);
            chkCheckAllAllowEdit.TabIndex = 10023;
            chkCheckAllAllowEdit.Text = "Sửa";
            chkCheckAllAllowEdit.UseVisualStyleBackColor = false;
            chkCheckAllAllowEdit.CheckedChanged += new System.EventHandler(chkCheckAllAllowEdit_CheckedChanged);
            // 
            // chkCheckAllVisible
            // 
            chkCheckAllVisible.AutoSize = true;
            chkCheckAllVisible.BackColor = System.Drawing.Color.White;
            chkCheckAllVisible.Location = new System.Drawing.Point(569, 50);
            chkCheckAllVisible.Name = "chkCheckAllVisible";
            chkCheckAllVisible.Size = new System.Drawing.Size(47, 17);
            chkCheckAllVisible.TabIndex = 10022;
            chkCheckAllVisible.Text = "Xem";
            chkCheckAllVisible.UseVisualStyleBackColor = false;
            chkCheckAllVisible.CheckedChanged += new System.EventHandler(chkCheckAllVisible_CheckedChanged);
            // 
            // cboGridSubTotal
            // 
            cboGridSubTotal.FormattingEnabled = true;
            cboGridSubTotal.Location = new System.Drawing.Point(340, 215);
            cboGridSubTotal.Name = "cboGridSubTotal";
            cboGridSubTotal.Size = new System.Drawing.Size(121, 21);
            cboGridSubTotal.TabIndex = 10024;
            cboGridSubTotal.Visible = false;
            // 
            // cboGridBindSource
            // 
            cboGridBindSource.FormattingEnabled = true;
            cboGridBindSource.Location = new System.Drawing.Point(9, 509);
            cboGridBindSource.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            cboGridBindSource.Name = "cboGridBindSource";
            cboGridBindSource.Size = new System.Drawing.Size(262, 21);
            cboGridBindSource.TabIndex = 30;
            // 
            // btnClose
            // 
            btnClose.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnClose.BackColor = System.Drawing.Color.White;
            btnClose.BorderColor = System.Drawing.Color.DodgerBlue;
            btnClose.BorderRadius = 5;
            btnClose.BorderSize = 1;
            btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnClose.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnClose.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnClose.ForeColor = System.Drawing.Color.Gray;
            btnClose.IconChar = FontAwesome.Sharp.IconChar.ArrowLeft;
            btnClose.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnClose.IconSize = 22;
            btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnClose.Kind = FontAwesome.Sharp.ButtonKind.BtnEsc;
            btnClose.Location = new System.Drawing.Point(941, 12);
            btnClose.Name = "btnClose";
            btnClose.Padding = new System.Windows.Forms.Padding(1);
            btnClose.Size = new System.Drawing.Size(70, 27);
            btnClose.TabIndex = 10021;
            btnClose.Text = "Đóng";
            btnClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnClose.UseThemeColor = true;
            btnClose.UseVisualStyleBackColor = false;
            btnClose.Click += new System.EventHandler(btnClose_Click);
            // 
            // txtSearchControl
            // 
            txtSearchControl.AllowEdit = true;
            txtSearchControl.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            txtSearchControl.CustomButton.Location = new System.Drawing.Point(171, 1);
            txtSearchControl.CustomButton.Name = "";
            txtSearchControl.CustomButton.Size = new System.Drawing.Size(16, 17);
            txtSearchControl.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            txtSearchControl.CustomButton.TabIndex = 1;
            txtSearchControl.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            txtSearchControl.CustomButton.UseSelectable = true;
            txtSearchControl.CustomButton.Visible = false;
            txtSearchControl.Label = "Tìm kiếm";
            txtSearchControl.Lines = new string[0];
            txtSearchControl.Location = new System.Drawing.Point(7, 47);
            txtSearchControl.MaxLength = 255;
            txtSearchControl.Name = "txtSearchControl";
            txtSearchControl.OnRemoteSearch = null;
            txtSearchControl.PasswordChar = '\0';
            txtSearchControl.PromptText = "Tìm kiếm";
            txtSearchControl.ScrollBars = System.Windows.Forms.ScrollBars.None;
            txtSearchControl.SelectedText = "";
            txtSearchControl.SelectionLength = 0;
            txtSearchControl.SelectionStart = 0;
            txtSearchControl.ShortcutsEnabled = true;
            txtSearchControl.ShowButton = true;
            txtSearchControl.ShowClearButton = true;
            txtSearchControl.Size = new System.Drawing.Size(250, 23);
            txtSearchControl.TabIndex = 10020;
            txtSearchControl.UseSelectable = true;
            txtSearchControl.WaterMark = "Tìm kiếm";
            txtSearchControl.WaterMarkColor = System.Drawing.Color.FromArgb(109, 109, 109);
            txtSearchControl.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // btnRefeshGrid
            // 
            btnRefeshGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnRefeshGrid.BackColor = System.Drawing.Color.White;
            btnRefeshGrid.BorderColor = System.Drawing.Color.DarkGray;
            btnRefeshGrid.BorderRadius = 5;
            btnRefeshGrid.BorderSize = 1;
            btnRefeshGrid.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            btnRefeshGrid.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnRefeshGrid.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnRefeshGrid.ForeColor = System.Drawing.Color.Gray;
            btnRefeshGrid.IconChar = FontAwesome.Sharp.IconChar.Recycle;
            btnRefeshGrid.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnRefeshGrid.IconSize = 22;
            btnRefeshGrid.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnRefeshGrid.Kind = FontAwesome.Sharp.ButtonKind.None;
            btnRefeshGrid.Location = new System.Drawing.Point(723, 12);
            btnRefeshGrid.Name = "btnRefeshGrid";
            btnRefeshGrid.Padding = new System.Windows.Forms.Padding(1);
            btnRefeshGrid.Size = new System.Drawing.Size(88, 27);
            btnRefeshGrid.TabIndex = 10019;
            btnRefeshGrid.Text = "Refesh";
            btnRefeshGrid.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnRefeshGrid.UseThemeColor = true;
            btnRefeshGrid.UseVisualStyleBackColor = false;
            btnRefeshGrid.Visible = false;
            btnRefeshGrid.Click += new System.EventHandler(btnRefeshGrid_Click);
            // 
            // btnAutoPopulateI18n
            // 
            btnAutoPopulateI18n.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnAutoPopulateI18n.BackColor = System.Drawing.Color.White;
            btnAutoPopulateI18n.BorderColor = System.Drawing.Color.DarkGray;
            btnAutoPopulateI18n.BorderRadius = 5;
            btnAutoPopulateI18n.BorderSize = 1;
            btnAutoPopulateI18n.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            btnAutoPopulateI18n.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnAutoPopulateI18n.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnAutoPopulateI18n.ForeColor = System.Drawing.Color.Gray;
            btnAutoPopulateI18n.IconChar = FontAwesome.Sharp.IconChar.Language;
            btnAutoPopulateI18n.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnAutoPopulateI18n.IconSize = 22;
            btnAutoPopulateI18n.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnAutoPopulateI18n.Kind = FontAwesome.Sharp.ButtonKind.None;
            btnAutoPopulateI18n.Location = new System.Drawing.Point(700, 12);
            btnAutoPopulateI18n.Name = "btnAutoPopulateI18n";
            btnAutoPopulateI18n.Padding = new System.Windows.Forms.Padding(1);
            btnAutoPopulateI18n.Size = new System.Drawing.Size(112, 27);
            btnAutoPopulateI18n.TabIndex = 10026;
            btnAutoPopulateI18n.Text = "Tạo i18n";
            btnAutoPopulateI18n.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnAutoPopulateI18n.UseThemeColor = true;
            btnAutoPopulateI18n.UseVisualStyleBackColor = false;
            btnAutoPopulateI18n.Click += new System.EventHandler(btnAutoPopulateI18n_Click);
            // 
            // btnSaveFormControl
            // 
            btnSaveFormControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnSaveFormControl.BackColor = System.Drawing.Color.White;
            btnSaveFormControl.BorderColor = System.Drawing.Color.DodgerBlue;
            btnSaveFormControl.BorderRadius = 5;
            btnSaveFormControl.BorderSize = 1;
            btnSaveFormControl.Enabled = false;
            btnSaveFormControl.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            btnSaveFormControl.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSaveFormControl.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnSaveFormControl.ForeColor = System.Drawing.Color.Gray;
            btnSaveFormControl.IconChar = FontAwesome.Sharp.IconChar.Check;
            btnSaveFormControl.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnSaveFormControl.IconSize = 22;
            btnSaveFormControl.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnSaveFormControl.Kind = FontAwesome.Sharp.ButtonKind.BtnF4;
            btnSaveFormControl.Location = new System.Drawing.Point(820, 12);
            btnSaveFormControl.Name = "btnSaveFormControl";
            btnSaveFormControl.Padding = new System.Windows.Forms.Padding(1);
            btnSaveFormControl.Size = new System.Drawing.Size(113, 27);
            btnSaveFormControl.TabIndex = 10019;
            btnSaveFormControl.Text = "Lưu thiết lập";
            btnSaveFormControl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnSaveFormControl.UseThemeColor = true;
            btnSaveFormControl.UseVisualStyleBackColor = false;
            btnSaveFormControl.Click += new System.EventHandler(btnSaveFormControl_Click);
            // 
            // g
            // 
            g.aaColNotNull = "";
            g.AdvancedFilterLogic = PrineVo.Controls.Grid.FlatFilterLogic.And;
            g.AllowMerging = PrineVo.FlatMergeMode.None;
            g.AllowUserToOrderColumns = true;
            g.AllowUserToResizeRows = false;
            g.AlternateRowBackColor = System.Drawing.Color.FromArgb(246, 251, 254);
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(246, 251, 254);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(230, 246, 252);
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            g.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            g.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            g.BackgroundColor = System.Drawing.Color.White;
            g.BorderStyle = System.Windows.Forms.BorderStyle.None;
            g.Col = -1;
            g.ColColor = null;
            g.ColID = "ID1";
            g.ColID2 = "ID2";
            g.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(245, 251, 254);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(216, 240, 251);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            g.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            g.ColumnHeadersHeight = 32;
            g.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            g.DeleteRowAction = null;
            g.EditorText = null;
            g.EnableHeadersVisualStyles = false;
            g.Font = new System.Drawing.Font("Segoe UI", 11F);
            g.Footer = null;
            g.GridColor = System.Drawing.Color.FromArgb(211, 238, 251);
            g.GridViewName = null;
            g.HideGroupedColumns = true;
            g.Location = new System.Drawing.Point(3, 73);
            g.Name = "g";
            g.QuickFilterRowVisible = false;
            g.Row = -1;
            g.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            g.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            g.RowHeadersWidth = 36;
            g.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            g.RowNumberOffset = 0;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(230, 246, 252);
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            g.RowsDefaultCellStyle = dataGridViewCellStyle4;
            g.ShowCellErrors = false;
            g.ShowGroupSubtotalRow = false;
            g.ShowTreeLines = true;
            g.Size = new System.Drawing.Size(1044, 741);
            g.SubtotalPosition = PrineVo.FlatSubtotalPosition.AboveData;
            g.TabIndex = 10018;
            g.ThemeColor = System.Drawing.Color.FromArgb(14, 165, 233);
            g.TreeColumn = null;
            g.TreeIndent = 20;
            g.TreeLineColor = System.Drawing.Color.FromArgb(203, 213, 225);
            g.StartEdit += new System.EventHandler<PrineVo.FlatEditEventArgs>(g_StartEdit);
            // 
            // cboDSGrid
            // 
            cboDSGrid.aaCodeWidth = 400;
            cboDSGrid.aaLabel = "Lưới";
            cboDSGrid.aaLabelWidth = 90;
            cboDSGrid.aaParaNameFilter = null;
            cboDSGrid.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            cboDSGrid.BackColor = System.Drawing.Color.White;
            cboDSGrid.FetchOnCascade = true;
            cboDSGrid.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cboDSGrid.Label = "Lưới";
            cboDSGrid.Location = new System.Drawing.Point(264, 46);
            cboDSGrid.Margin = new System.Windows.Forms.Padding(4, 4, 5, 4);
            cboDSGrid.Name = "cboDSGrid";
            cboDSGrid.Size = new System.Drawing.Size(283, 24);
            cboDSGrid.TabIndex = 10025;
            cboDSGrid.aaItemChanged += new System.EventHandler(cboDSGrid_aaItemChanged);
            // 
            // grpColumnEditor
            // 
            grpColumnEditor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            grpColumnEditor.Controls.Add(pnlEditorScroll);
            grpColumnEditor.Location = new System.Drawing.Point(747, 73);
            grpColumnEditor.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            grpColumnEditor.Name = "grpColumnEditor";
            grpColumnEditor.Padding = new System.Windows.Forms.Padding(4, 3, 4, 5);
            grpColumnEditor.Size = new System.Drawing.Size(300, 741);
            grpColumnEditor.TabIndex = 10027;
            grpColumnEditor.TabStop = false;
            grpColumnEditor.Text = "Thiết lập chi tiết cột";
            // 
            // pnlEditorScroll
            // 
            pnlEditorScroll.AutoScroll = true;
            pnlEditorScroll.Controls.Add(lblColName);
            pnlEditorScroll.Controls.Add(txtColName);
            pnlEditorScroll.Controls.Add(lblColTitle);
            pnlEditorScroll.Controls.Add(txtColTitle);
            pnlEditorScroll.Controls.Add(lblColFormat);
            pnlEditorScroll.Controls.Add(txtColFormat);
            pnlEditorScroll.Controls.Add(lblColSize);
            pnlEditorScroll.Controls.Add(txtColSize);
            pnlEditorScroll.Controls.Add(lblDisplayIndex);
            pnlEditorScroll.Controls.Add(txtDisplayIndex);
            pnlEditorScroll.Controls.Add(chkColVisible);
            pnlEditorScroll.Controls.Add(chkColAllowEdit);
            pnlEditorScroll.Controls.Add(chkColNotNull);
            pnlEditorScroll.Controls.Add(lblColDefaultValue);
            pnlEditorScroll.Controls.Add(txtColDefaultValue);
            pnlEditorScroll.Controls.Add(lblColNextEdit);
            pnlEditorScroll.Controls.Add(cboColNextEdit);
            pnlEditorScroll.Controls.Add(lblColCellColor);
            pnlEditorScroll.Controls.Add(txtColCellColor);
            pnlEditorScroll.Controls.Add(lblColGroupLevel);
            pnlEditorScroll.Controls.Add(txtColGroupLevel);
            pnlEditorScroll.Controls.Add(lblColSubTotal);
            pnlEditorScroll.Controls.Add(cboColSubTotal);
            pnlEditorScroll.Controls.Add(lblColSubTotalCaption);
            pnlEditorScroll.Controls.Add(txtColSubTotalCaption);
            pnlEditorScroll.Controls.Add(lblColExpression);
            pnlEditorScroll.Controls.Add(txtColExpression);
            pnlEditorScroll.Controls.Add(lblColExpressionRunOnCols);
            pnlEditorScroll.Controls.Add(txtColExpressionRunOnCols);
            pnlEditorScroll.Controls.Add(lblGridBindSource);
            pnlEditorScroll.Controls.Add(cboGridBindSource);
            pnlEditorScroll.Controls.Add(lblColumnEditor);
            pnlEditorScroll.Controls.Add(cboColumnEditor);
            pnlEditorScroll.Controls.Add(lblSysListType);
            pnlEditorScroll.Controls.Add(cboSysListType);
            pnlEditorScroll.Controls.Add(lblEditorBindMap);
            pnlEditorScroll.Controls.Add(txtEditorBindMap);
            pnlEditorScroll.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlEditorScroll.Location = new System.Drawing.Point(4, 16);
            pnlEditorScroll.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            pnlEditorScroll.Name = "pnlEditorScroll";
            pnlEditorScroll.Size = new System.Drawing.Size(292, 720);
            pnlEditorScroll.TabIndex = 0;
            // 
            // lblColName
            // 
            lblColName.AutoSize = true;
            lblColName.Font = new System.Drawing.Font("Segoe UI", 8.5F, System.Drawing.FontStyle.Bold);
            lblColName.Location = new System.Drawing.Point(9, 8);
            lblColName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblColName.Name = "lblColName";
            lblColName.Size = new System.Drawing.Size(45, 15);
            lblColName.TabIndex = 0;
            lblColName.Text = "Mã cột";
            // 
            // txtColName
            // 
            txtColName.BackColor = System.Drawing.Color.FromArgb(245, 245, 245);
            txtColName.Location = new System.Drawing.Point(9, 23);
            txtColName.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtColName.Name = "txtColName";
            txtColName.ReadOnly = true;
            txtColName.Size = new System.Drawing.Size(262, 20);
            txtColName.TabIndex = 1;
            // 
            // lblColTitle
            // 
            lblColTitle.AutoSize = true;
            lblColTitle.Location = new System.Drawing.Point(9, 46);
            lblColTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblColTitle.Name = "lblColTitle";
            lblColTitle.Size = new System.Drawing.Size(44, 13);
            lblColTitle.TabIndex = 2;
            lblColTitle.Text = "Tên cột";
            // 
            // txtColTitle
            // 
            txtColTitle.Location = new System.Drawing.Point(9, 62);
            txtColTitle.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtColTitle.Name = "txtColTitle";
            txtColTitle.Size = new System.Drawing.Size(262, 20);
            txtColTitle.TabIndex = 3;
            // 
            // lblColFormat
            // 
            lblColFormat.AutoSize = true;
            lblColFormat.Location = new System.Drawing.Point(9, 85);
            lblColFormat.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblColFormat.Name = "lblColFormat";
            lblColFormat.Size = new System.Drawing.Size(56, 13);
            lblColFormat.TabIndex = 4;
            lblColFormat.Text = "Định dạng";
            // 
            // txtColFormat
            // 
            txtColFormat.Location = new System.Drawing.Point(9, 101);
            txtColFormat.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtColFormat.Name = "txtColFormat";
            txtColFormat.Size = new System.Drawing.Size(262, 20);
            txtColFormat.TabIndex = 5;
            // 
            // lblColSize
            // 
            lblColSize.AutoSize = true;
            lblColSize.Location = new System.Drawing.Point(9, 124);
            lblColSize.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblColSize.Name = "lblColSize";
            lblColSize.Size = new System.Drawing.Size(45, 13);
            lblColSize.TabIndex = 6;
            lblColSize.Text = "Độ rộng";
            // 
            // txtColSize
            // 
            txtColSize.Location = new System.Drawing.Point(9, 140);
            txtColSize.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtColSize.Name = "txtColSize";
            txtColSize.Size = new System.Drawing.Size(121, 20);
            txtColSize.TabIndex = 7;
            // 
            // lblDisplayIndex
            // 
            lblDisplayIndex.AutoSize = true;
            lblDisplayIndex.Location = new System.Drawing.Point(142, 124);
            lblDisplayIndex.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblDisplayIndex.Name = "lblDisplayIndex";
            lblDisplayIndex.Size = new System.Drawing.Size(38, 13);
            lblDisplayIndex.TabIndex = 8;
            lblDisplayIndex.Text = "Thứ tự";
            // 
            // txtDisplayIndex
            // 
            txtDisplayIndex.Location = new System.Drawing.Point(142, 140);
            txtDisplayIndex.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtDisplayIndex.Name = "txtDisplayIndex";
            txtDisplayIndex.Size = new System.Drawing.Size(128, 20);
            txtDisplayIndex.TabIndex = 9;
            // 
            // chkColVisible
            // 
            chkColVisible.AutoSize = true;
            chkColVisible.Location = new System.Drawing.Point(9, 166);
            chkColVisible.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            chkColVisible.Name = "chkColVisible";
            chkColVisible.Size = new System.Drawing.Size(55, 16);
            chkColVisible.TabIndex = 10;
            chkColVisible.Text = "Hiển thị";
            chkColVisible.UseVisualStyleBackColor = true;
            // 
            // chkColAllowEdit
            // 
            chkColAllowEdit.AutoSize = true;
            chkColAllowEdit.Location = new System.Drawing.Point(86, 166);
            chkColAllowEdit.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            chkColAllowEdit.Name = "chkColAllowEdit";
            chkColAllowEdit.Size = new System.Drawing.Size(52, 16);
            chkColAllowEdit.TabIndex = 11;
            chkColAllowEdit.Text = "Cho sửa";
            chkColAllowEdit.UseVisualStyleBackColor = true;
            // 
            // chkColNotNull
            // 
            chkColNotNull.AutoSize = true;
            chkColNotNull.Location = new System.Drawing.Point(161, 166);
            chkColNotNull.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            chkColNotNull.Name = "chkColNotNull";
            chkColNotNull.Size = new System.Drawing.Size(80, 16);
            chkColNotNull.TabIndex = 12;
            chkColNotNull.Text = "Bắt buộc nhập";
            chkColNotNull.UseVisualStyleBackColor = true;
            // 
            // lblColDefaultValue
            // 
            lblColDefaultValue.AutoSize = true;
            lblColDefaultValue.Location = new System.Drawing.Point(9, 191);
            lblColDefaultValue.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblColDefaultValue.Name = "lblColDefaultValue";
            lblColDefaultValue.Size = new System.Drawing.Size(81, 13);
            lblColDefaultValue.TabIndex = 13;
            lblColDefaultValue.Text = "Giá trị mặc định";
            // 
            // txtColDefaultValue
            // 
            txtColDefaultValue.Location = new System.Drawing.Point(9, 206);
            txtColDefaultValue.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtColDefaultValue.Name = "txtColDefaultValue";
            txtColDefaultValue.Size = new System.Drawing.Size(262, 20);
            txtColDefaultValue.TabIndex = 14;
            // 
            // lblColNextEdit
            // 
            lblColNextEdit.AutoSize = true;
            lblColNextEdit.Location = new System.Drawing.Point(9, 230);
            lblColNextEdit.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblColNextEdit.Name = "lblColNextEdit";
            lblColNextEdit.Size = new System.Drawing.Size(87, 13);
            lblColNextEdit.TabIndex = 15;
            lblColNextEdit.Text = "Cột focus kế tiếp";
            // 
            // cboColNextEdit
            // 
            cboColNextEdit.FormattingEnabled = true;
            cboColNextEdit.Location = new System.Drawing.Point(9, 245);
            cboColNextEdit.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            cboColNextEdit.Name = "cboColNextEdit";
            cboColNextEdit.Size = new System.Drawing.Size(262, 21);
            cboColNextEdit.TabIndex = 16;
            // 
            // lblColCellColor
            // 
            lblColCellColor.AutoSize = true;
            lblColCellColor.Location = new System.Drawing.Point(9, 271);
            lblColCellColor.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblColCellColor.Name = "lblColCellColor";
            lblColCellColor.Size = new System.Drawing.Size(37, 13);
            lblColCellColor.TabIndex = 17;
            lblColCellColor.Text = "Màu ô";
            // 
            // txtColCellColor
            // 
            txtColCellColor.Location = new System.Drawing.Point(9, 286);
            txtColCellColor.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtColCellColor.Name = "txtColCellColor";
            txtColCellColor.Size = new System.Drawing.Size(262, 20);
            txtColCellColor.TabIndex = 18;
            // 
            // lblColGroupLevel
            // 
            lblColGroupLevel.AutoSize = true;
            lblColGroupLevel.Location = new System.Drawing.Point(9, 310);
            lblColGroupLevel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblColGroupLevel.Name = "lblColGroupLevel";
            lblColGroupLevel.Size = new System.Drawing.Size(78, 13);
            lblColGroupLevel.TabIndex = 19;
            lblColGroupLevel.Text = "Cấp gom nhóm";
            // 
            // txtColGroupLevel
            // 
            txtColGroupLevel.Location = new System.Drawing.Point(9, 325);
            txtColGroupLevel.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtColGroupLevel.Name = "txtColGroupLevel";
            txtColGroupLevel.Size = new System.Drawing.Size(121, 20);
            txtColGroupLevel.TabIndex = 20;
            // 
            // lblColSubTotal
            // 
            lblColSubTotal.AutoSize = true;
            lblColSubTotal.Location = new System.Drawing.Point(142, 310);
            lblColSubTotal.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblColSubTotal.Name = "lblColSubTotal";
            lblColSubTotal.Size = new System.Drawing.Size(81, 13);
            lblColSubTotal.TabIndex = 21;
            lblColSubTotal.Text = "Hàm gom nhóm";
            // 
            // cboColSubTotal
            // 
            cboColSubTotal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboColSubTotal.FormattingEnabled = true;
            cboColSubTotal.Location = new System.Drawing.Point(142, 325);
            cboColSubTotal.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            cboColSubTotal.Name = "cboColSubTotal";
            cboColSubTotal.Size = new System.Drawing.Size(128, 21);
            cboColSubTotal.TabIndex = 22;
            // 
            // lblColSubTotalCaption
            // 
            lblColSubTotalCaption.AutoSize = true;
            lblColSubTotalCaption.Location = new System.Drawing.Point(9, 349);
            lblColSubTotalCaption.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblColSubTotalCaption.Name = "lblColSubTotalCaption";
            lblColSubTotalCaption.Size = new System.Drawing.Size(78, 13);
            lblColSubTotalCaption.TabIndex = 23;
            lblColSubTotalCaption.Text = "Tên gom nhóm";
            // 
            // txtColSubTotalCaption
            // 
            txtColSubTotalCaption.Location = new System.Drawing.Point(9, 365);
            txtColSubTotalCaption.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtColSubTotalCaption.Name = "txtColSubTotalCaption";
            txtColSubTotalCaption.Size = new System.Drawing.Size(262, 20);
            txtColSubTotalCaption.TabIndex = 24;
            // 
            // lblColExpression
            // 
            lblColExpression.AutoSize = true;
            lblColExpression.Location = new System.Drawing.Point(9, 389);
            lblColExpression.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblColExpression.Name = "lblColExpression";
            lblColExpression.Size = new System.Drawing.Size(52, 13);
            lblColExpression.TabIndex = 25;
            lblColExpression.Text = "Biểu thức";
            // 
            // txtColExpression
            // 
            txtColExpression.Location = new System.Drawing.Point(9, 405);
            txtColExpression.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtColExpression.Multiline = true;
            txtColExpression.Name = "txtColExpression";
            txtColExpression.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            txtColExpression.Size = new System.Drawing.Size(262, 43);
            txtColExpression.TabIndex = 26;
            // 
            // lblColExpressionRunOnCols
            // 
            lblColExpressionRunOnCols.AutoSize = true;
            lblColExpressionRunOnCols.Location = new System.Drawing.Point(9, 453);
            lblColExpressionRunOnCols.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblColExpressionRunOnCols.Name = "lblColExpressionRunOnCols";
            lblColExpressionRunOnCols.Size = new System.Drawing.Size(90, 13);
            lblColExpressionRunOnCols.TabIndex = 27;
            lblColExpressionRunOnCols.Text = "Cột trigger tính lại";
            // 
            // txtColExpressionRunOnCols
            // 
            txtColExpressionRunOnCols.Location = new System.Drawing.Point(9, 469);
            txtColExpressionRunOnCols.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtColExpressionRunOnCols.Name = "txtColExpressionRunOnCols";
            txtColExpressionRunOnCols.Size = new System.Drawing.Size(262, 20);
            txtColExpressionRunOnCols.TabIndex = 28;
            // 
            // lblGridBindSource
            // 
            lblGridBindSource.AutoSize = true;
            lblGridBindSource.Location = new System.Drawing.Point(9, 493);
            lblGridBindSource.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblGridBindSource.Name = "lblGridBindSource";
            lblGridBindSource.Size = new System.Drawing.Size(96, 13);
            lblGridBindSource.TabIndex = 29;
            lblGridBindSource.Text = "Nguồn bind dữ liệu";
            // 
            // lblColumnEditor
            // 
            lblColumnEditor.AutoSize = true;
            lblColumnEditor.Location = new System.Drawing.Point(9, 539);
            lblColumnEditor.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblColumnEditor.Name = "lblColumnEditor";
            lblColumnEditor.Size = new System.Drawing.Size(57, 13);
            lblColumnEditor.TabIndex = 31;
            lblColumnEditor.Text = "Loại Editor";
            // 
            // cboColumnEditor
            // 
            cboColumnEditor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboColumnEditor.Location = new System.Drawing.Point(9, 554);
            cboColumnEditor.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            cboColumnEditor.Name = "cboColumnEditor";
            cboColumnEditor.Size = new System.Drawing.Size(262, 21);
            cboColumnEditor.TabIndex = 32;
            // 
            // lblSysListType
            // 
            lblSysListType.AutoSize = true;
            lblSysListType.Location = new System.Drawing.Point(9, 581);
            lblSysListType.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblSysListType.Name = "lblSysListType";
            lblSysListType.Size = new System.Drawing.Size(87, 13);
            lblSysListType.TabIndex = 33;
            lblSysListType.Text = "sysList (ListType)";
            // 
            // cboSysListType
            // 
            cboSysListType.aaCodeWidth = 230;
            cboSysListType.aaLabel = "Label1";
            cboSysListType.aaLabelWidth = 0;
            cboSysListType.aaParaNameFilter = null;
            cboSysListType.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            cboSysListType.BackColor = System.Drawing.Color.White;
            cboSysListType.FetchOnCascade = true;
            cboSysListType.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cboSysListType.HideLabel = true;
            cboSysListType.Location = new System.Drawing.Point(9, 596);
            cboSysListType.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            cboSysListType.Name = "cboSysListType";
            cboSysListType.Size = new System.Drawing.Size(261, 24);
            cboSysListType.TabIndex = 34;
            // 
            // lblEditorBindMap
            // 
            lblEditorBindMap.AutoSize = true;
            lblEditorBindMap.Location = new System.Drawing.Point(9, 628);
            lblEditorBindMap.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblEditorBindMap.Name = "lblEditorBindMap";
            lblEditorBindMap.Size = new System.Drawing.Size(79, 13);
            lblEditorBindMap.TabIndex = 35;
            lblEditorBindMap.Text = "Map nguồn:cột";
            // 
            // txtEditorBindMap
            // 
            txtEditorBindMap.Location = new System.Drawing.Point(9, 644);
            txtEditorBindMap.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtEditorBindMap.Multiline = true;
            txtEditorBindMap.Name = "txtEditorBindMap";
            txtEditorBindMap.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            txtEditorBindMap.Size = new System.Drawing.Size(262, 70);
            txtEditorBindMap.TabIndex = 36;
            // 
            // FormSettingGrid
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoScroll = true;
            AutoSize = true;
            ClientSize = new System.Drawing.Size(1054, 824);
            Controls.Add(cboDSGrid);
            Controls.Add(grpColumnEditor);
            Controls.Add(chkCheckAllAllowEdit);
            Controls.Add(chkCheckAllVisible);
            Controls.Add(btnClose);
            Controls.Add(txtSearchControl);
            Controls.Add(btnAutoPopulateI18n);
            Controls.Add(btnRefeshGrid);
            Controls.Add(btnSaveFormControl);
            Controls.Add(cboGridSubTotal);
            Controls.Add(g);
            Name = "FormSettingGrid";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "Thiết lập lưới";
            Load += new System.EventHandler(GridSettingForm_Load);
            ((System.ComponentModel.ISupportInitialize)(g)).EndInit();
            grpColumnEditor.ResumeLayout(false);
            pnlEditorScroll.ResumeLayout(false);
            pnlEditorScroll.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private PrineVo.FlatGrid g;
        private PrineVo.SydaraSearch txtSearchControl;
        private FontAwesome.Sharp.NormalButton btnSaveFormControl;
        private FontAwesome.Sharp.NormalButton btnClose;
        private System.Windows.Forms.CheckBox chkCheckAllAllowEdit;
        private System.Windows.Forms.CheckBox chkCheckAllVisible;
        private System.Windows.Forms.ComboBox cboGridSubTotal;
        private System.Windows.Forms.ComboBox cboGridBindSource;
        private FontAwesome.Sharp.NormalButton btnRefeshGrid;
        private FontAwesome.Sharp.NormalButton btnAutoPopulateI18n;
        private PrineVo.SydaraComboBox cboDSGrid;
        private System.Windows.Forms.GroupBox grpColumnEditor;
        private System.Windows.Forms.Panel pnlEditorScroll;
        private System.Windows.Forms.Label lblColName;
        private System.Windows.Forms.TextBox txtColName;
        private System.Windows.Forms.Label lblColTitle;
        private System.Windows.Forms.TextBox txtColTitle;
        private System.Windows.Forms.Label lblColFormat;
        private System.Windows.Forms.TextBox txtColFormat;
        private System.Windows.Forms.Label lblColSize;
        private System.Windows.Forms.TextBox txtColSize;
        private System.Windows.Forms.Label lblDisplayIndex;
        private System.Windows.Forms.TextBox txtDisplayIndex;
        private System.Windows.Forms.CheckBox chkColVisible;
        private System.Windows.Forms.CheckBox chkColAllowEdit;
        private System.Windows.Forms.CheckBox chkColNotNull;
        private System.Windows.Forms.Label lblColDefaultValue;
        private System.Windows.Forms.TextBox txtColDefaultValue;
        private System.Windows.Forms.Label lblColNextEdit;
        private System.Windows.Forms.ComboBox cboColNextEdit;
        private System.Windows.Forms.Label lblColCellColor;
        private System.Windows.Forms.TextBox txtColCellColor;
        private System.Windows.Forms.Label lblColGroupLevel;
        private System.Windows.Forms.TextBox txtColGroupLevel;
        private System.Windows.Forms.Label lblColSubTotal;
        private System.Windows.Forms.ComboBox cboColSubTotal;
        private System.Windows.Forms.Label lblColSubTotalCaption;
        private System.Windows.Forms.TextBox txtColSubTotalCaption;
        private System.Windows.Forms.Label lblColExpression;
        private System.Windows.Forms.TextBox txtColExpression;
        private System.Windows.Forms.Label lblColExpressionRunOnCols;
        private System.Windows.Forms.TextBox txtColExpressionRunOnCols;
        private System.Windows.Forms.Label lblGridBindSource;
        private System.Windows.Forms.Label lblColumnEditor;
        private System.Windows.Forms.ComboBox cboColumnEditor;
        private System.Windows.Forms.Label lblSysListType;
        private PrineVo.SydaraComboBox cboSysListType;
        private System.Windows.Forms.Label lblEditorBindMap;
        private System.Windows.Forms.TextBox txtEditorBindMap;
    }
}
