namespace TalriRo.Setting
{
    partial class FrmRunScript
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmRunScript));
            this.btnRun = new System.Windows.Forms.Button();
            this.g = new PrineVo.AdaGrid();
            this.btnExportEx = new System.Windows.Forms.Button();
            this.btnRunSelect = new System.Windows.Forms.Button();
            this.gTree = new PrineVo.AdaGrid();
            this.ctmTree = new MetroFramework.Controls.MetroContextMenu(this.components);
            this.tlsSQLSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsSQLUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsSQLDDL = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsSQLExecute = new System.Windows.Forms.ToolStripMenuItem();
            this.txtSearchTree = new PrineVo.SydaraSearch();
            this.splRight = new MetroFramework.Controls.MetroSplitContainer();
            this.ActiveEditor = new ICSharpCode.TextEditor.TextEditorControl();
            this.ctmEditor = new MetroFramework.Controls.MetroContextMenu(this.components);
            this.renameDatabaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSave = new System.Windows.Forms.Button();
            this.chkEditor = new MetroFramework.Controls.MetroCheckBox();
            this.chkResult = new MetroFramework.Controls.MetroCheckBox();
            this.btnChangeDatabase = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gTree)).BeginInit();
            this.ctmTree.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splRight)).BeginInit();
            this.splRight.Panel1.SuspendLayout();
            this.splRight.Panel2.SuspendLayout();
            this.splRight.SuspendLayout();
            this.ctmEditor.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnF4
            // 
            this.btnF4.FontSize = MetroFramework.MetroLinkSize.Small;
            this.btnF4.FontWeight = MetroFramework.MetroLinkWeight.Bold;
            this.btnF4.Location = new System.Drawing.Point(1086, 8);
            this.btnF4.Style = MetroFramework.MetroColorStyle.Default;
            this.btnF4.Theme = MetroFramework.MetroThemeStyle.Default;
            this.btnF4.Visible = false;
            // 
            // btnESC
            // 
            this.btnESC.FontSize = MetroFramework.MetroLinkSize.Small;
            this.btnESC.FontWeight = MetroFramework.MetroLinkWeight.Bold;
            this.btnESC.Location = new System.Drawing.Point(1156, 8);
            this.btnESC.Style = MetroFramework.MetroColorStyle.Default;
            this.btnESC.Theme = MetroFramework.MetroThemeStyle.Default;
            // 
            // lblLine
            // 
            this.lblLine.Size = new System.Drawing.Size(1233, 1);
            // 
            // btnRun
            // 
            this.btnRun.Location = new System.Drawing.Point(513, 12);
            this.btnRun.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(80, 26);
            this.btnRun.TabIndex = 70;
            this.btnRun.Text = "Execute";
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowAddNew = true;
            this.g.AllowDelete = true;
            this.g.AllowFiltering = true;
            this.g.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.Both;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,100,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(3, 32);
            this.g.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn | C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips)));
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.g.Size = new System.Drawing.Size(942, 230);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 73;
            // 
            // btnExportEx
            // 
            this.btnExportEx.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExportEx.Location = new System.Drawing.Point(859, 2);
            this.btnExportEx.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnExportEx.Name = "btnExportEx";
            this.btnExportEx.Size = new System.Drawing.Size(89, 26);
            this.btnExportEx.TabIndex = 1503;
            this.btnExportEx.Text = "Export Excel";
            this.btnExportEx.UseVisualStyleBackColor = true;
            this.btnExportEx.Click += new System.EventHandler(this.btnExportEx_Click);
            // 
            // btnRunSelect
            // 
            this.btnRunSelect.Location = new System.Drawing.Point(391, 12);
            this.btnRunSelect.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnRunSelect.Name = "btnRunSelect";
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
            this.gTree.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.gTree.AutoClipboard = true;
            this.gTree.BackColor = System.Drawing.Color.White;
            this.gTree.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gTree.ColumnInfo = "3,1,0,0,0,100,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.gTree.ContextMenuStrip = this.ctmTree;
            this.gTree.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.gTree.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gTree.EditorText = "";
            this.gTree.ExtendLastCol = true;
            this.gTree.Font = new System.Drawing.Font("Arial", 10F);
            this.gTree.ForeColor = System.Drawing.Color.Black;
            this.gTree.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gTree.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gTree.Location = new System.Drawing.Point(3, 75);
            this.gTree.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.gTree.Name = "gTree";
            this.gTree.NewRowWatermark = "";
            this.gTree.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn | C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips)));
            this.gTree.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.gTree.ShowCellLabels = true;
            this.gTree.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.gTree.Size = new System.Drawing.Size(270, 589);
            this.gTree.StyleInfo = resources.GetString("gTree.StyleInfo");
            this.gTree.TabIndex = 1502;
            this.gTree.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.gTree_AfterSelChange);
            // 
            // ctmTree
            // 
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
            this.txtSearchTree.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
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
            this.txtSearchTree.Location = new System.Drawing.Point(3, 50);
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
            this.ctmEditor.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.renameDatabaseToolStripMenuItem,
            this.toolStripSeparator2,
            this.cutToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.ctmEditor.Name = "ctmEditor";
            this.ctmEditor.Size = new System.Drawing.Size(181, 142);
            // 
            // renameDatabaseToolStripMenuItem
            // 
            this.renameDatabaseToolStripMenuItem.Name = "renameDatabaseToolStripMenuItem";
            this.renameDatabaseToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.renameDatabaseToolStripMenuItem.Text = "Rename database";
            this.renameDatabaseToolStripMenuItem.Click += new System.EventHandler(this.renameDatabaseToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(177, 6);
            // 
            // cutToolStripMenuItem
            // 
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.cutToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.cutToolStripMenuItem.Text = "Cu&t";
            this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.pasteToolStripMenuItem.Text = "Paste";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(758, 2);
            this.btnSave.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(80, 26);
            this.btnSave.TabIndex = 1505;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // chkEditor
            // 
            this.chkEditor.AutoSize = true;
            this.chkEditor.Checked = true;
            this.chkEditor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEditor.Location = new System.Drawing.Point(945, 23);
            this.chkEditor.Name = "chkEditor";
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
            this.chkResult.Location = new System.Drawing.Point(1016, 23);
            this.chkResult.Name = "chkResult";
            this.chkResult.Size = new System.Drawing.Size(55, 15);
            this.chkResult.TabIndex = 1506;
            this.chkResult.Text = "Result";
            this.chkResult.UseSelectable = true;
            this.chkResult.CheckedChanged += new System.EventHandler(this.chkResult_CheckedChanged);
            // 
            // btnChangeDatabase
            // 
            this.btnChangeDatabase.Location = new System.Drawing.Point(161, 13);
            this.btnChangeDatabase.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnChangeDatabase.Name = "btnChangeDatabase";
            this.btnChangeDatabase.Size = new System.Drawing.Size(112, 26);
            this.btnChangeDatabase.TabIndex = 1507;
            this.btnChangeDatabase.Text = "Change database";
            this.btnChangeDatabase.UseVisualStyleBackColor = true;
            this.btnChangeDatabase.Click += new System.EventHandler(this.btnChangeDatabase_Click);
            // 
            // FrmRunScript
            // 
            this.ClientSize = new System.Drawing.Size(1231, 671);
            this.Controls.Add(this.btnChangeDatabase);
            this.Controls.Add(this.chkResult);
            this.Controls.Add(this.chkEditor);
            this.Controls.Add(this.splRight);
            this.Controls.Add(this.btnRunSelect);
            this.Controls.Add(this.txtSearchTree);
            this.Controls.Add(this.gTree);
            this.Controls.Add(this.btnRun);
            this.Name = "FrmRunScript";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SQL Runner";
            this.Load += new System.EventHandler(this.FrmTableEdit_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmRunScript_KeyDown);
            this.Controls.SetChildIndex(this.btnRun, 0);
            this.Controls.SetChildIndex(this.gTree, 0);
            this.Controls.SetChildIndex(this.txtSearchTree, 0);
            this.Controls.SetChildIndex(this.btnRunSelect, 0);
            this.Controls.SetChildIndex(this.splRight, 0);
            this.flpButtons.Controls.SetChildIndex(this.btnF4, 0);
            this.flpButtons.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.lblLine, 0);
            this.Controls.SetChildIndex(this.chkEditor, 0);
            this.Controls.SetChildIndex(this.chkResult, 0);
            this.Controls.SetChildIndex(this.btnChangeDatabase, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gTree)).EndInit();
            this.ctmTree.ResumeLayout(false);
            this.splRight.Panel1.ResumeLayout(false);
            this.splRight.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splRight)).EndInit();
            this.splRight.ResumeLayout(false);
            this.ctmEditor.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnRun;
        private PrineVo.AdaGrid g;
        private System.Windows.Forms.Button btnRunSelect;
        private System.Windows.Forms.Button btnExportEx;
        private PrineVo.AdaGrid gTree;
        protected PrineVo.SydaraSearch txtSearchTree;
        private MetroFramework.Controls.MetroSplitContainer splRight;
        private MetroFramework.Controls.MetroContextMenu ctmTree;
        private System.Windows.Forms.ToolStripMenuItem tlsSQLSelect;
        private System.Windows.Forms.ToolStripMenuItem tlsSQLUpdate;
        private System.Windows.Forms.ToolStripMenuItem tlsSQLDDL;
        private System.Windows.Forms.ToolStripMenuItem tlsSQLExecute;
        private System.Windows.Forms.Button btnSave;
        private MetroFramework.Controls.MetroCheckBox chkEditor;
        private MetroFramework.Controls.MetroCheckBox chkResult;
        private System.Windows.Forms.Button btnChangeDatabase;
        private MetroFramework.Controls.MetroContextMenu ctmEditor;
        private System.Windows.Forms.ToolStripMenuItem renameDatabaseToolStripMenuItem;
        private ICSharpCode.TextEditor.TextEditorControl ActiveEditor;
        private System.Windows.Forms.ToolStripMenuItem cutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    }
}
