namespace TalriRo.Setting
{
    partial class FrmRunScript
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmRunScript));
            this.btnRun = new FontAwesome.Sharp.NormalButton();
            this.g = new PrineVo.AdaGrid();
            this.btnExportEx = new FontAwesome.Sharp.NormalButton();
            this.btnRunSelect = new FontAwesome.Sharp.NormalButton();
            this.gTree = new PrineVo.AdaGrid();
            this.ctmTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsSQLSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsSQLUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsSQLDDL = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsSQLExecute = new System.Windows.Forms.ToolStripMenuItem();
            this.txtSearchTree = new PrineVo.SydaraSearch();
            this.splRight = new MetroFramework.Controls.MetroSplitContainer();
            this.ActiveEditor = new ICSharpCode.TextEditor.TextEditorControl();
            this.ctmEditor = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.renameDatabaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSave = new FontAwesome.Sharp.NormalButton();
            this.chkEditor = new MetroFramework.Controls.MetroCheckBox();
            this.chkResult = new MetroFramework.Controls.MetroCheckBox();
            this.btnChangeDatabase = new FontAwesome.Sharp.NormalButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gTree)).BeginInit();
            this.ctmTree.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splRight)).BeginInit();
            this.splRight.Panel1.SuspendLayout();
            this.splRight.Panel2.SuspendLayout();
            this.splRight.SuspendLayout();
            this.ctmEditor.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnRun
            // 
            this.btnRun.BackColor = System.Drawing.Color.White;
            this.btnRun.BorderRadius = 5;
            this.btnRun.BorderSize = 1;
            this.btnRun.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnRun.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRun.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnRun.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnRun.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnRun.IconSize = 22;
            this.btnRun.Kind = FontAwesome.Sharp.ButtonKind.BtnF4;
            this.btnRun.Location = new System.Drawing.Point(580, 12);
            this.btnRun.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnRun.Name = "btnRun";
            this.btnRun.Padding = new System.Windows.Forms.Padding(1);
            this.btnRun.Size = new System.Drawing.Size(88, 26);
            this.btnRun.TabIndex = 70;
            this.btnRun.Text = "Execute";
            this.btnRun.UseVisualStyleBackColor = false;
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowAddNew = true;
            this.g.AllowDelete = true;
            this.g.AllowFiltering = true;
            this.g.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.Both;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Flat;
            this.g.ColumnInfo = "10,1,0,0,0,100,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(3, 32);
            this.g.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips | C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible)));
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Column;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Position;
            this.g.Size = new System.Drawing.Size(942, 230);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 73;
            // 
            // btnExportEx
            // 
            this.btnExportEx.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExportEx.BackColor = System.Drawing.Color.White;
            this.btnExportEx.BorderRadius = 5;
            this.btnExportEx.BorderSize = 1;
            this.btnExportEx.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnExportEx.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExportEx.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExportEx.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnExportEx.IconChar = FontAwesome.Sharp.IconChar.Download;
            this.btnExportEx.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnExportEx.IconSize = 22;
            this.btnExportEx.Kind = FontAwesome.Sharp.ButtonKind.BtnF8;
            this.btnExportEx.Location = new System.Drawing.Point(820, 2);
            this.btnExportEx.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnExportEx.Name = "btnExportEx";
            this.btnExportEx.Padding = new System.Windows.Forms.Padding(1);
            this.btnExportEx.Size = new System.Drawing.Size(115, 27);
            this.btnExportEx.TabIndex = 1503;
            this.btnExportEx.Text = "Export Excel";
            this.btnExportEx.UseVisualStyleBackColor = false;
            this.btnExportEx.Click += new System.EventHandler(this.btnExportEx_Click);
            // 
            // btnRunSelect
            // 
            this.btnRunSelect.BackColor = System.Drawing.Color.White;
            this.btnRunSelect.BorderRadius = 5;
            this.btnRunSelect.BorderSize = 1;
            this.btnRunSelect.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnRunSelect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRunSelect.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRunSelect.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnRunSelect.IconChar = FontAwesome.Sharp.IconChar.Eye;
            this.btnRunSelect.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnRunSelect.IconSize = 22;
            this.btnRunSelect.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnRunSelect.Location = new System.Drawing.Point(468, 12);
            this.btnRunSelect.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnRunSelect.Name = "btnRunSelect";
            this.btnRunSelect.Padding = new System.Windows.Forms.Padding(1);
            this.btnRunSelect.Size = new System.Drawing.Size(89, 26);
            this.btnRunSelect.TabIndex = 1503;
            this.btnRunSelect.Text = "Select";
            this.btnRunSelect.UseVisualStyleBackColor = true;
            this.btnRunSelect.Click += new System.EventHandler(this.BtnRunSelect_Click);
            // 
            // gTree
            // 
            this.gTree.aaColNotNull = "";
            this.gTree.AllowFiltering = true;
            this.gTree.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gTree.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.gTree.AutoClipboard = true;
            this.gTree.BackColor = System.Drawing.Color.White;
            this.gTree.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Flat;
            this.gTree.ColumnInfo = "3,1,0,0,0,100,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.gTree.ContextMenuStrip = this.ctmTree;
            this.gTree.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
            this.gTree.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gTree.EditorText = "";
            this.gTree.ExtendLastCol = true;
            this.gTree.Font = new System.Drawing.Font("Arial", 10F);
            this.gTree.ForeColor = System.Drawing.Color.Black;
            this.gTree.HideGroupedColumns = true;
            this.gTree.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gTree.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gTree.Location = new System.Drawing.Point(3, 50);
            this.gTree.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.gTree.Name = "gTree";
            this.gTree.NewRowWatermark = "";
            this.gTree.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips | C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible)));
            this.gTree.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.gTree.ShowCellLabels = true;
            this.gTree.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Column;
            this.gTree.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Position;
            this.gTree.Size = new System.Drawing.Size(270, 617);
            this.gTree.StyleInfo = resources.GetString("gTree.StyleInfo");
            this.gTree.TabIndex = 1502;
            this.gTree.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.gTree_AfterSelChange);
            // 
            // ctmTree
            // 
            this.ctmTree.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsSQLSelect,
            this.tlsSQLUpdate,
            this.tlsSQLDDL,
            this.tlsSQLExecute});
            this.ctmTree.Name = "ctmTree";
            this.ctmTree.Size = new System.Drawing.Size(140, 92);
            // 
            // tlsSQLSelect
            // 
            this.tlsSQLSelect.Name = "tlsSQLSelect";
            this.tlsSQLSelect.Size = new System.Drawing.Size(139, 22);
            this.tlsSQLSelect.Text = "SQL Select";
            this.tlsSQLSelect.Click += new System.EventHandler(this.tlsSQLSelect_Click);
            // 
            // tlsSQLUpdate
            // 
            this.tlsSQLUpdate.Name = "tlsSQLUpdate";
            this.tlsSQLUpdate.Size = new System.Drawing.Size(139, 22);
            this.tlsSQLUpdate.Text = "SQL Update";
            this.tlsSQLUpdate.Click += new System.EventHandler(this.tlsSQLUpdate_Click);
            // 
            // tlsSQLDDL
            // 
            this.tlsSQLDDL.Name = "tlsSQLDDL";
            this.tlsSQLDDL.Size = new System.Drawing.Size(139, 22);
            this.tlsSQLDDL.Text = "SQL DDL";
            this.tlsSQLDDL.Click += new System.EventHandler(this.tlsSQLDDL_Click);
            // 
            // tlsSQLExecute
            // 
            this.tlsSQLExecute.Name = "tlsSQLExecute";
            this.tlsSQLExecute.Size = new System.Drawing.Size(139, 22);
            this.tlsSQLExecute.Text = "SQL Execute";
            this.tlsSQLExecute.Click += new System.EventHandler(this.tlsSQLExecute_Click);
            // 
            // txtSearchTree
            // 
            // 
            // 
            // 
            this.txtSearchTree.CustomButton.Location = new System.Drawing.Point(246, 2);
            this.txtSearchTree.CustomButton.Name = "";
            this.txtSearchTree.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtSearchTree.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtSearchTree.CustomButton.TabIndex = 1;
            this.txtSearchTree.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtSearchTree.CustomButton.UseSelectable = true;
            this.txtSearchTree.g = this.gTree;
            this.txtSearchTree.Label = "Tìm kiếm";
            this.txtSearchTree.Lines = new string[0];
            this.txtSearchTree.Location = new System.Drawing.Point(6, 12);
            this.txtSearchTree.MaximumSize = new System.Drawing.Size(300, 26);
            this.txtSearchTree.MaxLength = 32767;
            this.txtSearchTree.MinimumSize = new System.Drawing.Size(150, 26);
            this.txtSearchTree.Name = "txtSearchTree";
            this.txtSearchTree.OnRemoteSearch = null;
            this.txtSearchTree.PasswordChar = '\0';
            this.txtSearchTree.PromptText = "Tìm kiếm";
            this.txtSearchTree.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtSearchTree.SelectedText = "";
            this.txtSearchTree.SelectionLength = 0;
            this.txtSearchTree.SelectionStart = 0;
            this.txtSearchTree.ShortcutsEnabled = true;
            this.txtSearchTree.ShowButton = true;
            this.txtSearchTree.Size = new System.Drawing.Size(270, 26);
            this.txtSearchTree.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtSearchTree.TabIndex = 1503;
            this.txtSearchTree.UseSelectable = true;
            this.txtSearchTree.WaterMark = "Tìm kiếm";
            this.txtSearchTree.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtSearchTree.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // splRight
            // 
            this.splRight.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splRight.CustomBackground = false;
            this.splRight.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.splRight.Location = new System.Drawing.Point(279, 51);
            this.splRight.Name = "splRight";
            this.splRight.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splRight.Panel1
            // 
            this.splRight.Panel1.Controls.Add(this.ActiveEditor);
            this.splRight.Panel1MinSize = 300;
            // 
            // splRight.Panel2
            // 
            this.splRight.Panel2.Controls.Add(this.btnExportEx);
            this.splRight.Panel2.Controls.Add(this.g);
            this.splRight.Panel2.Controls.Add(this.btnSave);
            this.splRight.Size = new System.Drawing.Size(950, 615);
            this.splRight.SplitterDistance = 347;
            this.splRight.Style = MetroFramework.MetroColorStyle.Blue;
            this.splRight.StyleManager = null;
            this.splRight.TabIndex = 1504;
            this.splRight.Theme = MetroFramework.MetroThemeStyle.Light;
            this.splRight.UseSelectable = true;
            // 
            // ActiveEditor
            // 
            this.ActiveEditor.ContextMenuStrip = this.ctmEditor;
            this.ActiveEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ActiveEditor.IsReadOnly = false;
            this.ActiveEditor.Location = new System.Drawing.Point(0, 0);
            this.ActiveEditor.Name = "ActiveEditor";
            this.ActiveEditor.Size = new System.Drawing.Size(950, 347);
            this.ActiveEditor.TabIndex = 1;
            // 
            // ctmEditor
            // 
            this.ctmEditor.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmEditor.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.renameDatabaseToolStripMenuItem,
            this.toolStripSeparator2,
            this.cutToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.ctmEditor.Name = "ctmEditor";
            this.ctmEditor.Size = new System.Drawing.Size(168, 120);
            // 
            // renameDatabaseToolStripMenuItem
            // 
            this.renameDatabaseToolStripMenuItem.Name = "renameDatabaseToolStripMenuItem";
            this.renameDatabaseToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.renameDatabaseToolStripMenuItem.Text = "Rename database";
            this.renameDatabaseToolStripMenuItem.Click += new System.EventHandler(this.renameDatabaseToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(164, 6);
            // 
            // cutToolStripMenuItem
            // 
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.cutToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.cutToolStripMenuItem.Text = "Cu&t";
            this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.pasteToolStripMenuItem.Text = "Paste";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.BackColor = System.Drawing.Color.White;
            this.btnSave.BorderRadius = 5;
            this.btnSave.BorderSize = 1;
            this.btnSave.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnSave.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnSave.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSave.IconSize = 22;
            this.btnSave.Kind = FontAwesome.Sharp.ButtonKind.BtnF4;
            this.btnSave.Location = new System.Drawing.Point(733, 2);
            this.btnSave.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnSave.Name = "btnSave";
            this.btnSave.Padding = new System.Windows.Forms.Padding(1);
            this.btnSave.Size = new System.Drawing.Size(76, 26);
            this.btnSave.TabIndex = 1505;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // chkEditor
            // 
            this.chkEditor.AutoSize = true;
            this.chkEditor.Checked = true;
            this.chkEditor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEditor.Location = new System.Drawing.Point(690, 16);
            this.chkEditor.Name = "chkEditor";
            this.chkEditor.SignStyle = null;
            this.chkEditor.Size = new System.Drawing.Size(54, 15);
            this.chkEditor.TabIndex = 1505;
            this.chkEditor.Text = "Editor";
            this.chkEditor.UseSelectable = true;
            this.chkEditor.CheckedChanged += new System.EventHandler(this.chkEditor_CheckedChanged);
            // 
            // chkResult
            // 
            this.chkResult.AutoSize = true;
            this.chkResult.Checked = true;
            this.chkResult.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkResult.Location = new System.Drawing.Point(761, 16);
            this.chkResult.Name = "chkResult";
            this.chkResult.SignStyle = null;
            this.chkResult.Size = new System.Drawing.Size(55, 15);
            this.chkResult.TabIndex = 1506;
            this.chkResult.Text = "Result";
            this.chkResult.UseSelectable = true;
            this.chkResult.CheckedChanged += new System.EventHandler(this.chkResult_CheckedChanged);
            // 
            // btnChangeDatabase
            // 
            this.btnChangeDatabase.BackColor = System.Drawing.Color.White;
            this.btnChangeDatabase.BorderRadius = 5;
            this.btnChangeDatabase.BorderSize = 1;
            this.btnChangeDatabase.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnChangeDatabase.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChangeDatabase.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnChangeDatabase.IconChar = FontAwesome.Sharp.IconChar.Database;
            this.btnChangeDatabase.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnChangeDatabase.IconSize = 22;
            this.btnChangeDatabase.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnChangeDatabase.Location = new System.Drawing.Point(301, 12);
            this.btnChangeDatabase.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnChangeDatabase.Name = "btnChangeDatabase";
            this.btnChangeDatabase.Padding = new System.Windows.Forms.Padding(1);
            this.btnChangeDatabase.Size = new System.Drawing.Size(146, 26);
            this.btnChangeDatabase.TabIndex = 1507;
            this.btnChangeDatabase.Text = "Change database";
            this.btnChangeDatabase.UseVisualStyleBackColor = false;
            this.btnChangeDatabase.Click += new System.EventHandler(this.btnChangeDatabase_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.txtSearchTree);
            this.groupBox1.Controls.Add(this.btnChangeDatabase);
            this.groupBox1.Controls.Add(this.btnRunSelect);
            this.groupBox1.Controls.Add(this.chkResult);
            this.groupBox1.Controls.Add(this.chkEditor);
            this.groupBox1.Controls.Add(this.btnRun);
            this.groupBox1.Location = new System.Drawing.Point(5, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(870, 42);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // FrmRunScript
            // 
            this.ClientSize = new System.Drawing.Size(1231, 671);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.splRight);
            this.Controls.Add(this.gTree);
            this.Name = "FrmRunScript";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SQL Runner";
            this.Load += new System.EventHandler(this.FrmTableEdit_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmRunScript_KeyDown);
            this.Controls.SetChildIndex(this.gTree, 0);
            this.Controls.SetChildIndex(this.splRight, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gTree)).EndInit();
            this.ctmTree.ResumeLayout(false);
            this.splRight.Panel1.ResumeLayout(false);
            this.splRight.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splRight)).EndInit();
            this.splRight.ResumeLayout(false);
            this.ctmEditor.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private FontAwesome.Sharp.NormalButton btnRun;
        private PrineVo.AdaGrid g;
        private FontAwesome.Sharp.NormalButton btnRunSelect;
        private FontAwesome.Sharp.NormalButton btnExportEx;
        private PrineVo.AdaGrid gTree;
        protected PrineVo.SydaraSearch txtSearchTree;
        private MetroFramework.Controls.MetroSplitContainer splRight;
        private System.Windows.Forms.ContextMenuStrip ctmTree;
        private System.Windows.Forms.ToolStripMenuItem tlsSQLSelect;
        private System.Windows.Forms.ToolStripMenuItem tlsSQLUpdate;
        private System.Windows.Forms.ToolStripMenuItem tlsSQLDDL;
        private System.Windows.Forms.ToolStripMenuItem tlsSQLExecute;
        private FontAwesome.Sharp.NormalButton btnSave;
        private MetroFramework.Controls.MetroCheckBox chkEditor;
        private MetroFramework.Controls.MetroCheckBox chkResult;
        private FontAwesome.Sharp.NormalButton btnChangeDatabase;
        private System.Windows.Forms.ContextMenuStrip ctmEditor;
        private System.Windows.Forms.ToolStripMenuItem renameDatabaseToolStripMenuItem;
        private ICSharpCode.TextEditor.TextEditorControl ActiveEditor;
        private System.Windows.Forms.ToolStripMenuItem cutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
