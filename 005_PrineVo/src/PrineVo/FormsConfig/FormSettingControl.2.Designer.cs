using PrineVo.Controls;

namespace PrineVo.FormsConfig
{
    partial class FormSettingControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSettingControl));
            this.grpSettingControl = new System.Windows.Forms.GroupBox();
            this.btnSaveSingle = new FontAwesome.Sharp.NormalButton();
            this.cboWidth = new FlatComboBox();
            this.lblControlWidth = new System.Windows.Forms.Label();
            this.cboInputType = new FlatComboBox();
            this.txtControlName = new TextEditor();
            this.lblEnabled = new System.Windows.Forms.Label();
            this.cboGroup = new FlatComboBox();
            this.lblKind = new System.Windows.Forms.Label();
            this.togEnabled = new MetroFramework.Controls.Toggle();
            this.label2 = new System.Windows.Forms.Label();
            this.txtTitle = new TextEditor();
            this.txtDefaultValue = new TextEditor();
            this.txtFormat = new TextEditor();
            this.lblHasAcl = new System.Windows.Forms.Label();
            this.txtLabelWidth = new TextEditor();
            this.togHasAcl = new MetroFramework.Controls.Toggle();
            this.gButtons = new AdaGrid();
            this.btnSaveFormControl = new FontAwesome.Sharp.NormalButton();
            this.txtSearchControl = new SydaraSearch();
            this.gInputs = new AdaGrid();
            this.grpSettingControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gButtons)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gInputs)).BeginInit();
            this.SuspendLayout();
            // 
            // grpSettingControl
            // 
            this.grpSettingControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.grpSettingControl.Controls.Add(this.btnSaveSingle);
            this.grpSettingControl.Controls.Add(this.cboWidth);
            this.grpSettingControl.Controls.Add(this.lblControlWidth);
            this.grpSettingControl.Controls.Add(this.cboInputType);
            this.grpSettingControl.Controls.Add(this.txtControlName);
            this.grpSettingControl.Controls.Add(this.lblEnabled);
            this.grpSettingControl.Controls.Add(this.cboGroup);
            this.grpSettingControl.Controls.Add(this.lblKind);
            this.grpSettingControl.Controls.Add(this.togEnabled);
            this.grpSettingControl.Controls.Add(this.label2);
            this.grpSettingControl.Controls.Add(this.txtTitle);
            this.grpSettingControl.Controls.Add(this.txtDefaultValue);
            this.grpSettingControl.Controls.Add(this.txtFormat);
            this.grpSettingControl.Controls.Add(this.lblHasAcl);
            this.grpSettingControl.Controls.Add(this.txtLabelWidth);
            this.grpSettingControl.Controls.Add(this.togHasAcl);
            this.grpSettingControl.Location = new System.Drawing.Point(584, 6);
            this.grpSettingControl.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.grpSettingControl.Name = "grpSettingControl";
            this.grpSettingControl.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.grpSettingControl.Size = new System.Drawing.Size(391, 537);
            this.grpSettingControl.TabIndex = 10032;
            this.grpSettingControl.TabStop = false;
            this.grpSettingControl.Text = "Thiết lập trường";
            // 
            // btnSaveSingle
            // 
            this.btnSaveSingle.BackColor = System.Drawing.Color.White;
            this.btnSaveSingle.BorderRadius = 5;
            this.btnSaveSingle.BorderSize = 1;
            this.btnSaveSingle.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnSaveSingle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveSingle.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveSingle.ForeColor = System.Drawing.Color.Gray;
            this.btnSaveSingle.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnSaveSingle.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSaveSingle.IconSize = 22;
            this.btnSaveSingle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSaveSingle.Kind = FontAwesome.Sharp.ButtonKind.BtnF4;
            this.btnSaveSingle.Location = new System.Drawing.Point(92, 264);
            this.btnSaveSingle.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnSaveSingle.Name = "btnSaveSingle";
            this.btnSaveSingle.Padding = new System.Windows.Forms.Padding(1);
            this.btnSaveSingle.Size = new System.Drawing.Size(62, 25);
            this.btnSaveSingle.TabIndex = 10008;
            this.btnSaveSingle.Text = "Lưu";
            this.btnSaveSingle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSaveSingle.UseVisualStyleBackColor = false;
            this.btnSaveSingle.Click += new System.EventHandler(this.btnSaveSingle_Click);
            // 
            // cboWidth
            // 
            this.cboWidth.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.cboWidth.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.cboWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cboWidth.ComboBackColor = System.Drawing.Color.FromArgb(250, 252, 253);
            this.cboWidth.ComboForeColor = System.Drawing.Color.FromArgb(132, 129, 132);
            this.cboWidth.CustomBackColor = System.Drawing.Color.White;
            this.cboWidth.CustomDropDownStype = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cboWidth.CustomPadding = 0;
            this.cboWidth.DataSource = null;
            this.cboWidth.FillStyle = FlatFillStyle.Solid;
            this.cboWidth.IconColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.cboWidth.Label = "";
            this.cboWidth.Location = new System.Drawing.Point(92, 237);
            this.cboWidth.Margin = new System.Windows.Forms.Padding(0, 2, 2, 2);
            this.cboWidth.Name = "cboWidth";
            this.cboWidth.SecondaryBackColor = System.Drawing.Color.White;
            this.cboWidth.SelectedIndex = -1;
            this.cboWidth.Size = new System.Drawing.Size(168, 22);
            this.cboWidth.TabIndex = 14;
            this.cboWidth.UseCustomStyle = true;
            // 
            // lblControlWidth
            // 
            this.lblControlWidth.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.lblControlWidth.Location = new System.Drawing.Point(17, 240);
            this.lblControlWidth.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.lblControlWidth.Name = "lblControlWidth";
            this.lblControlWidth.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.lblControlWidth.Size = new System.Drawing.Size(75, 21);
            this.lblControlWidth.TabIndex = 13;
            this.lblControlWidth.Text = "Rộng";
            // 
            // cboInputType
            // 
            this.cboInputType.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.cboInputType.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.cboInputType.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cboInputType.ComboBackColor = System.Drawing.Color.FromArgb(250, 252, 253);
            this.cboInputType.ComboForeColor = System.Drawing.Color.FromArgb(132, 129, 132);
            this.cboInputType.CustomBackColor = System.Drawing.Color.White;
            this.cboInputType.CustomDropDownStype = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cboInputType.CustomPadding = 0;
            this.cboInputType.DataSource = null;
            this.cboInputType.FillStyle = FlatFillStyle.Solid;
            this.cboInputType.IconColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.cboInputType.Label = "";
            this.cboInputType.Location = new System.Drawing.Point(93, 206);
            this.cboInputType.Margin = new System.Windows.Forms.Padding(0, 2, 2, 2);
            this.cboInputType.Name = "cboInputType";
            this.cboInputType.SecondaryBackColor = System.Drawing.Color.White;
            this.cboInputType.SelectedIndex = -1;
            this.cboInputType.Size = new System.Drawing.Size(168, 22);
            this.cboInputType.TabIndex = 12;
            this.cboInputType.UseCustomStyle = true;
            // 
            // txtControlName
            // 
            this.txtControlName.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtControlName.aaMultiline = false;
            this.txtControlName.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtControlName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtControlName.BackColor = System.Drawing.Color.White;
            this.txtControlName.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtControlName.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtControlName.Label = "Mã";
            this.txtControlName.Location = new System.Drawing.Point(18, 32);
            this.txtControlName.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtControlName.MaxLength = 0;
            this.txtControlName.Name = "txtControlName";
            this.txtControlName.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.txtControlName.Size = new System.Drawing.Size(370, 26);
            this.txtControlName.TabIndex = 0;
            // 
            // lblEnabled
            // 
            this.lblEnabled.AutoSize = true;
            this.lblEnabled.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.lblEnabled.Location = new System.Drawing.Point(266, 177);
            this.lblEnabled.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.lblEnabled.Name = "lblEnabled";
            this.lblEnabled.Size = new System.Drawing.Size(68, 21);
            this.lblEnabled.TabIndex = 6;
            this.lblEnabled.Text = "Sử dụng";
            // 
            // cboGroup
            // 
            this.cboGroup.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.cboGroup.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.cboGroup.BackColor = System.Drawing.Color.White;
            this.cboGroup.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cboGroup.ComboBackColor = System.Drawing.Color.FromArgb(250, 252, 253);
            this.cboGroup.ComboForeColor = System.Drawing.Color.FromArgb(132, 129, 132);
            this.cboGroup.CustomBackColor = System.Drawing.Color.White;
            this.cboGroup.CustomDropDownStype = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cboGroup.CustomPadding = 0;
            this.cboGroup.DataSource = null;
            this.cboGroup.FillStyle = FlatFillStyle.Solid;
            this.cboGroup.IconColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.cboGroup.Label = "";
            this.cboGroup.Location = new System.Drawing.Point(93, 177);
            this.cboGroup.Margin = new System.Windows.Forms.Padding(0, 2, 2, 2);
            this.cboGroup.Name = "cboGroup";
            this.cboGroup.SecondaryBackColor = System.Drawing.Color.White;
            this.cboGroup.SelectedIndex = -1;
            this.cboGroup.Size = new System.Drawing.Size(168, 22);
            this.cboGroup.TabIndex = 10;
            this.cboGroup.UseCustomStyle = true;
            // 
            // lblKind
            // 
            this.lblKind.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.lblKind.Location = new System.Drawing.Point(16, 209);
            this.lblKind.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.lblKind.Name = "lblKind";
            this.lblKind.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.lblKind.Size = new System.Drawing.Size(75, 21);
            this.lblKind.TabIndex = 11;
            this.lblKind.Text = "Loại";
            // 
            // togEnabled
            // 
            this.togEnabled.AutoSize = true;
            this.togEnabled.Location = new System.Drawing.Point(338, 178);
            this.togEnabled.Margin = new System.Windows.Forms.Padding(4, 2, 2, 2);
            this.togEnabled.MinimumSize = new System.Drawing.Size(30, 18);
            this.togEnabled.Name = "togEnabled";
            this.togEnabled.Size = new System.Drawing.Size(30, 18);
            this.togEnabled.TabIndex = 5;
            this.togEnabled.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.label2.Location = new System.Drawing.Point(20, 176);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.label2.Size = new System.Drawing.Size(75, 21);
            this.label2.TabIndex = 9;
            this.label2.Text = "Vị trí";
            // 
            // txtTitle
            // 
            this.txtTitle.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtTitle.aaMultiline = false;
            this.txtTitle.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTitle.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTitle.BackColor = System.Drawing.Color.White;
            this.txtTitle.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtTitle.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTitle.Label = "Tên";
            this.txtTitle.Location = new System.Drawing.Point(18, 62);
            this.txtTitle.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtTitle.MaxLength = 0;
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.txtTitle.Size = new System.Drawing.Size(370, 26);
            this.txtTitle.TabIndex = 1;
            // 
            // txtDefaultValue
            // 
            this.txtDefaultValue.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtDefaultValue.aaMultiline = false;
            this.txtDefaultValue.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDefaultValue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDefaultValue.BackColor = System.Drawing.Color.White;
            this.txtDefaultValue.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtDefaultValue.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDefaultValue.Label = "Giá trị mặc định";
            this.txtDefaultValue.Location = new System.Drawing.Point(18, 150);
            this.txtDefaultValue.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtDefaultValue.MaxLength = 0;
            this.txtDefaultValue.Name = "txtDefaultValue";
            this.txtDefaultValue.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.txtDefaultValue.Size = new System.Drawing.Size(370, 26);
            this.txtDefaultValue.TabIndex = 3;
            // 
            // txtFormat
            // 
            this.txtFormat.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtFormat.aaMultiline = false;
            this.txtFormat.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtFormat.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtFormat.BackColor = System.Drawing.Color.White;
            this.txtFormat.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtFormat.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFormat.Label = "Định dạng";
            this.txtFormat.Location = new System.Drawing.Point(18, 120);
            this.txtFormat.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtFormat.MaxLength = 0;
            this.txtFormat.Name = "txtFormat";
            this.txtFormat.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.txtFormat.Size = new System.Drawing.Size(370, 26);
            this.txtFormat.TabIndex = 2;
            // 
            // lblHasAcl
            // 
            this.lblHasAcl.AutoSize = true;
            this.lblHasAcl.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.lblHasAcl.Location = new System.Drawing.Point(266, 206);
            this.lblHasAcl.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.lblHasAcl.Name = "lblHasAcl";
            this.lblHasAcl.Size = new System.Drawing.Size(85, 20);
            this.lblHasAcl.TabIndex = 8;
            this.lblHasAcl.Text = "Phân quyền";
            // 
            // txtLabelWidth
            // 
            this.txtLabelWidth.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtLabelWidth.aaMultiline = false;
            this.txtLabelWidth.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtLabelWidth.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtLabelWidth.BackColor = System.Drawing.Color.White;
            this.txtLabelWidth.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtLabelWidth.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLabelWidth.Label = "Độ rộng tên";
            this.txtLabelWidth.Location = new System.Drawing.Point(18, 91);
            this.txtLabelWidth.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtLabelWidth.MaxLength = 0;
            this.txtLabelWidth.Name = "txtLabelWidth";
            this.txtLabelWidth.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.txtLabelWidth.Size = new System.Drawing.Size(370, 26);
            this.txtLabelWidth.TabIndex = 4;
            // 
            // togHasAcl
            // 
            this.togHasAcl.AutoSize = true;
            this.togHasAcl.Location = new System.Drawing.Point(358, 209);
            this.togHasAcl.Margin = new System.Windows.Forms.Padding(2, 4, 2, 2);
            this.togHasAcl.MinimumSize = new System.Drawing.Size(30, 18);
            this.togHasAcl.Name = "togHasAcl";
            this.togHasAcl.Size = new System.Drawing.Size(30, 18);
            this.togHasAcl.TabIndex = 7;
            this.togHasAcl.UseVisualStyleBackColor = true;
            // 
            // gButtons
            // 
            this.gButtons.aaColNotNull = "ControlName";
            this.gButtons.AllowAddNew = true;
            this.gButtons.AllowDelete = true;
            this.gButtons.AllowFiltering = true;
            this.gButtons.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gButtons.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gButtons.AutoClipboard = true;
            this.gButtons.BackColor = System.Drawing.Color.White;
            this.gButtons.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gButtons.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.gButtons.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.gButtons.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gButtons.EditorText = "";
            this.gButtons.ExtendLastCol = true;
            this.gButtons.Font = new System.Drawing.Font("Arial", 10F);
            this.gButtons.ForeColor = System.Drawing.Color.Black;
            this.gButtons.HideGroupedColumns = true;
            this.gButtons.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gButtons.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gButtons.Location = new System.Drawing.Point(2, 36);
            this.gButtons.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.gButtons.Name = "gButtons";
            this.gButtons.NewRowWatermark = "";
            this.gButtons.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips | C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible;
            this.gButtons.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.gButtons.ShowCellLabels = true;
            this.gButtons.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.gButtons.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Number;
            this.gButtons.Size = new System.Drawing.Size(577, 229);
            this.gButtons.StyleInfo = resources.GetString("gButtons.StyleInfo");
            this.gButtons.TabIndex = 10027;
            this.gButtons.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.gButtons_AfterSelChange);
            this.gButtons.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gButtons_StartEdit);
            // 
            // btnSaveFormControl
            // 
            this.btnSaveFormControl.BackColor = System.Drawing.Color.White;
            this.btnSaveFormControl.BorderRadius = 5;
            this.btnSaveFormControl.BorderSize = 1;
            this.btnSaveFormControl.Enabled = false;
            this.btnSaveFormControl.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnSaveFormControl.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveFormControl.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveFormControl.ForeColor = System.Drawing.Color.Gray;
            this.btnSaveFormControl.IconChar = FontAwesome.Sharp.IconChar.TableCells;
            this.btnSaveFormControl.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSaveFormControl.IconSize = 22;
            this.btnSaveFormControl.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSaveFormControl.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnSaveFormControl.Location = new System.Drawing.Point(210, 3);
            this.btnSaveFormControl.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnSaveFormControl.Name = "btnSaveFormControl";
            this.btnSaveFormControl.Padding = new System.Windows.Forms.Padding(1);
            this.btnSaveFormControl.Size = new System.Drawing.Size(122, 28);
            this.btnSaveFormControl.TabIndex = 10029;
            this.btnSaveFormControl.Text = "Lưu thiết lập";
            this.btnSaveFormControl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSaveFormControl.UseVisualStyleBackColor = false;
            this.btnSaveFormControl.Click += new System.EventHandler(this.btnSaveFormControl_Click);
            // 
            // txtSearchControl
            // 
            this.txtSearchControl.CustomButton.Image = (System.Drawing.Image)resources.GetObject("resource.Image");
            this.txtSearchControl.CustomButton.Location = new System.Drawing.Point(178, 1);
            this.txtSearchControl.CustomButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtSearchControl.CustomButton.Name = "";
            this.txtSearchControl.CustomButton.Size = new System.Drawing.Size(17, 17);
            this.txtSearchControl.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtSearchControl.CustomButton.TabIndex = 1;
            this.txtSearchControl.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtSearchControl.CustomButton.UseSelectable = true;
            this.txtSearchControl.Label = "Tìm kiếm";
            this.txtSearchControl.Lines = new string[0];
            this.txtSearchControl.Location = new System.Drawing.Point(9, 11);
            this.txtSearchControl.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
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
            this.txtSearchControl.Size = new System.Drawing.Size(196, 19);
            this.txtSearchControl.TabIndex = 10030;
            this.txtSearchControl.UseSelectable = true;
            this.txtSearchControl.WaterMark = "Tìm kiếm";
            this.txtSearchControl.WaterMarkColor = System.Drawing.Color.FromArgb(109, 109, 109);
            this.txtSearchControl.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // gInputs
            // 
            this.gInputs.aaColNotNull = "ControlName";
            this.gInputs.AllowAddNew = true;
            this.gInputs.AllowDelete = true;
            this.gInputs.AllowFiltering = true;
            this.gInputs.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gInputs.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gInputs.AutoClipboard = true;
            this.gInputs.BackColor = System.Drawing.Color.White;
            this.gInputs.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gInputs.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.gInputs.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.gInputs.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gInputs.EditorText = "";
            this.gInputs.ExtendLastCol = true;
            this.gInputs.Font = new System.Drawing.Font("Arial", 10F);
            this.gInputs.ForeColor = System.Drawing.Color.Black;
            this.gInputs.HideGroupedColumns = true;
            this.gInputs.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gInputs.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gInputs.Location = new System.Drawing.Point(2, 286);
            this.gInputs.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.gInputs.Name = "gInputs";
            this.gInputs.NewRowWatermark = "";
            this.gInputs.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips | C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible;
            this.gInputs.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.gInputs.ShowCellLabels = true;
            this.gInputs.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.gInputs.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Number;
            this.gInputs.Size = new System.Drawing.Size(577, 242);
            this.gInputs.StyleInfo = resources.GetString("gInputs.StyleInfo");
            this.gInputs.TabIndex = 10033;
            this.gInputs.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.gInputs_AfterSelChange);
            this.gInputs.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gInputs_StartEdit);
            // 
            // FormSettingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gInputs);
            this.Controls.Add(this.grpSettingControl);
            this.Controls.Add(this.gButtons);
            this.Controls.Add(this.btnSaveFormControl);
            this.Controls.Add(this.txtSearchControl);
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "FormSettingControl";
            this.Size = new System.Drawing.Size(982, 549);
            this.Load += new System.EventHandler(this.FormSettingControl_Load);
            this.grpSettingControl.ResumeLayout(false);
            this.grpSettingControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gButtons)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gInputs)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox grpSettingControl;
        private FontAwesome.Sharp.NormalButton btnSaveSingle;
        private FlatComboBox cboWidth;
        private System.Windows.Forms.Label lblControlWidth;
        private FlatComboBox cboInputType;
        private TextEditor txtControlName;
        private System.Windows.Forms.Label lblEnabled;
        private FlatComboBox cboGroup;
        private System.Windows.Forms.Label lblKind;
        private MetroFramework.Controls.Toggle togEnabled;
        private System.Windows.Forms.Label label2;
        private TextEditor txtTitle;
        private TextEditor txtDefaultValue;
        private TextEditor txtFormat;
        private System.Windows.Forms.Label lblHasAcl;
        private TextEditor txtLabelWidth;
        private MetroFramework.Controls.Toggle togHasAcl;
        private AdaGrid gButtons;
        private FontAwesome.Sharp.NormalButton btnSaveFormControl;
        private SydaraSearch txtSearchControl;
        private AdaGrid gInputs;
    }
}
