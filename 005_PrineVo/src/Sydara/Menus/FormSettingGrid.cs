/*
 * Lets debug or super users edit the per-column settings of one stored grid definition and save
 * them back, optionally refreshing the live grid that opened the form. ShowSetting checks
 * permission, creates the form and calls WithForm, which records FormName, GridName and the source
 * grid; Load depends on those values, so WithForm must run first. Load fills the grid picker, and
 * picking a grid runs LoadFormGrid, which queries the column rows, overlays live grouping and
 * subtotal values and captions, then binds the table to g. Moving between rows refills the side
 * panel through LoadColumnEditorSetting, and edits in the panel flow back into the same DataRow
 * through ColumnDetailSettingChanged. The loadingEditorSetting flag keeps these two from feeding
 * each other, and Save passes g.Table to GridDefDb.SaveGrid.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Controls.Grid;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using MetroFramework.Forms;

namespace Sydara.Menus
{
    public partial class FormSettingGrid : MetroForm
    {
        /// <summary>
        /// Prefix used to list sibling grids in cboDSGrid. It comes from WithForm, or Load derives
        /// it from GridName when it is still empty.
        /// </summary>
        string FormName;
        /// <summary>
        /// Live grids whose settings are being edited. Each WithForm overload sets one of them, and
        /// save and load only touch a source grid whose name matches GridName.
        /// </summary>
        AdaGrid SourceGrid;
        FlatGrid SourceFlatGrid;
        /// <summary>
        /// Hidden combo created by InitNextEditColEditor. Only its Items are used: LoadFormGrid
        /// fills them with column names, and the NextEditCol in-grid combo reads them.
        /// </summary>
        ComboBox cboGridNextEditCol;
        /// <summary>
        /// True while LoadColumnEditorSetting copies a row into the panel.
        /// ColumnDetailSettingChanged ignores events while it is set, so half-loaded panel values
        /// are not written back into the row.
        /// </summary>
        bool loadingEditorSetting;
        bool editorSettingsEnabled;

        /// <summary>
        /// f must not be null here because f.Name is read. The form is shown modally with f as its
        /// owner.
        /// </summary>
        public static void ShowSetting(Form f, AdaGrid grid)
        {
            if (IsNotAllow())
            {
                return;
            }
            FormSettingGrid formSettingGrid = new FormSettingGrid();
            formSettingGrid.WithForm(f.Name, grid);
            formSettingGrid.Owner = f;
            TalriRo.MainUI.ShowDialog(formSettingGrid);
        }

        /// <summary>
        /// Unlike the AdaGrid overload, this accepts a null f. It passes an empty name, and
        /// WithForm then falls back to the form that hosts the grid.
        /// </summary>
        public static void ShowSetting(Form f, FlatGrid grid)
        {
            if (IsNotAllow())
            {
                return;
            }
            FormSettingGrid formSettingGrid = new FormSettingGrid();
            formSettingGrid.WithForm(f != null ? f.Name : string.Empty, grid);
            formSettingGrid.Owner = f;
            TalriRo.MainUI.ShowDialog(formSettingGrid);
        }

        /// <summary>
        /// Returns true, meaning the settings form is blocked, for every user who is neither debug
        /// nor super, and warns that user first.
        /// </summary>
        private static bool IsNotAllow()
        {
            if (CurrentUser.IsDebug || CurrentUser.IsSuper)
            {
                return false;
            }
            Msg.Warning("Vui lòng liên hệ Sydara để được hỗ trợ", null);
            return true;
        }

        public FormSettingGrid()
        {
            InitializeComponent();
        }

        public string GridName { get; set; }
        /// <summary>
        /// Called after a save, once any matching source grid has received the saved columns.
        /// </summary>
        public Action OnSaved { get; set; }

        /// <summary>
        /// When set before Load runs, Load binds this table directly to g and returns before
        /// choosing a grid in cboDSGrid.
        /// </summary>
        public DataTable dt { get; set; }

        /// <summary>
        /// Pins the column editor group to the right edge and lets g fill the remaining width. For
        /// example, with ClientSize 1054x824 and a group width of 300, the group moves to left 744
        /// with height 824-90-13=721, and g gets width 744-4-12=728. The Math.Max floors of 100 and
        /// 300 stop the controls from shrinking to nothing on a small window.
        /// </summary>
        private void AdjustLayout()
        {
            if (grpColumnEditor != null && g != null)
            {
                grpColumnEditor.Visible = true;
                grpColumnEditor.Location = new Point(ClientSize.Width - grpColumnEditor.Width - 10, 90);
                grpColumnEditor.Height = Math.Max(100, ClientSize.Height - grpColumnEditor.Top - 13);
                g.Location = new Point(4, 90);
                g.Width = Math.Max(300, grpColumnEditor.Left - g.Left - 12);
                g.Height = Math.Max(100, ClientSize.Height - g.Top - 13);
            }
        }

        /// <summary>
        /// The combos and editors are set up before any grid loads. LoadFormGrid only fills the
        /// next-edit lists when cboGridNextEditCol already exists, so InitNextEditColEditor has to
        /// run first.
        /// </summary>
        void GridSettingForm_Load(object sender, EventArgs e)
        {
            txtSearchControl.FlatGrid = g;
            btnSaveFormControl.Enabled = true;
            g.AllowDelete = true;
            g.DeleteRow += GGridColumns_OnDeleteRow;
            g.KeyDown += g_KeyDown;
            cboGridSubTotal.DataSource = Enum.GetValues(typeof(AggregateEnum));
            InitBindSourceEditor();
            InitNextEditColEditor();
            RegisterGridComboEditors();
            InitColumnEditorSetting();
            Resize += (s, ev) => AdjustLayout();
            AdjustLayout();
            // When FormName is empty, GridName must be non-null here. The pipe is checked first,
            // so "Sales|Grid1" gives "Sales", and a name with only a dot, such as "Sales.Grid1",
            // also gives "Sales".
            if (string.IsNullOrEmpty(FormName))
            {
                if (GridName.Contains("|"))
                {
                    FormName = GridName.Split('|')[0];
                }
                else if (GridName.Contains("."))
                {
                    FormName = GridName.Split('.')[0];
                }
            }
            // Lists header rows (GridID=0) whose ColName starts with FormName followed by a dot.
            // Code keeps the full name and Name is reset below to the part after the last '|'. For
            // example "Sales.Orders|Detail" shows as "Detail", and a name with no '|' shows whole.
            string sql = "select Code=ColName,Name=ColName\r\nfrom sys_ModuleGrid g WITH(NOLOCK)\r\nwhere GridID=0 and ColName like @Form";
            DataTable dataTable = Db.QueryReturnTable(sql, "@Form", SqlDbType.NVarChar, FormName + ".%");
            foreach (DataRow item in dataTable.Rows)
            {
                string[] segments = TalriRo.CoreCols.GetString("Code", item).Split('|');
                TalriRo.CoreCols.SetValue("Name", item, segments[segments.Length - 1]);
            }
            // Marks the relabelled Name values as unchanged before the table becomes the picker's
            // source.
            dataTable.AcceptChanges();
            cboDSGrid.HideCode = true;
            cboDSGrid.DataSource = dataTable;
            // The finally block restores Redraw even though the try block returns early.
            if (dt != null)
            {
                g.Redraw = false;
                try
                {
                    g.DataSource = dt;
                    g.SetFormatGrid("", 0);
                    return;
                }
                finally
                {
                    g.Redraw = true;
                }
            }
            // Preselects the grid from WithForm. If that name is not among the listed grids, the
            // first item is selected instead.
            cboDSGrid.SelectedValue = GridName;
            if (string.IsNullOrEmpty(cboDSGrid.SelectedValue))
            {
                cboDSGrid.SelectFirstItem();
            }
        }

        /// <summary>
        /// Builds the fixed bind-source choices: one blank entry, five "KH." fields and twelve
        /// "HH." fields, 18 items in all. DropDown style allows values that are not in the list.
        /// LoadColumnEditorSetting appends saved values that are missing, and the BindSource
        /// in-grid combo reads these same Items.
        /// </summary>
        private void InitBindSourceEditor()
        {
            cboGridBindSource.DropDownStyle = ComboBoxStyle.DropDown;
            cboGridBindSource.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cboGridBindSource.AutoCompleteSource = AutoCompleteSource.ListItems;
            cboGridBindSource.Items.Clear();
            cboGridBindSource.Items.Add(string.Empty);
            var customerFields = new System.Collections.Generic.List<string>
            {
                "Field1",
                "Field2",
                "Field3",
                "Field4",
                "Field5"
            };
            foreach (var field in customerFields)
            {
                cboGridBindSource.Items.Add("KH." + field);
            }
            var itemFields = new System.Collections.Generic.List<string>
            {
                "QuiCach",
                "MoTa",
                "Model",
                "Label",
                "Origin",
                "NamSX",
                "MauSac",
                "ChieuDai",
                "ChieuRong",
                "ChieuDay",
                "KichThuoc",
                "TrongLuong"
            };
            foreach (var field in itemFields)
            {
                cboGridBindSource.Items.Add("HH." + field);
            }
        }

        /// <summary>
        /// The guard makes repeat calls do nothing, so the hidden combo is created and added to
        /// Controls only once.
        /// </summary>
        private void InitNextEditColEditor()
        {
            if (cboGridNextEditCol == null)
            {
                cboGridNextEditCol = new ComboBox();
                cboGridNextEditCol.DropDownStyle = ComboBoxStyle.DropDown;
                cboGridNextEditCol.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                cboGridNextEditCol.AutoCompleteSource = AutoCompleteSource.ListItems;
                cboGridNextEditCol.Visible = false;
                Controls.Add(cboGridNextEditCol);
            }
        }

        /// <summary>
        /// GridName prefers the grid's Options.GridName and falls back to the control's Name when
        /// that is null.
        /// </summary>
        public void WithForm(string formName, AdaGrid g)
        {
            FormName = formName;
            SourceGrid = g;
            GridName = SourceGrid.Options.GridName ?? SourceGrid.Name;
        }

        /// <summary>
        /// When formName is empty and the grid sits on a form, that form's Name is used. Otherwise
        /// the given value is kept, even if it is empty, and Load may then derive FormName from
        /// GridName.
        /// </summary>
        public void WithForm(string formName, FlatGrid grid)
        {
            SourceFlatGrid = grid;
            GridName = grid.ReduceGridName(null);
            if (string.IsNullOrEmpty(formName) && grid.FindForm() != null)
            {
                FormName = grid.FindForm().Name;
            }
            else
            {
                FormName = formName;
            }
        }

        /// <summary>
        /// Returns without changes for an empty name. Otherwise the grid picked here becomes
        /// GridName, and later saves and deletes apply to it.
        /// </summary>
        public void LoadFormGrid(string gridName)
        {
            if (string.IsNullOrEmpty(gridName))
            {
                return;
            }
            GridName = gridName;
            // Joins each column row to the header whose ColName is @Grid and splits the Mask bits
            // into flags: 1 is Visible, 2 is AllowEdit, 4 is NotNull. For example, Mask 5 gives
            // Visible and NotNull but not AllowEdit. The editor-related columns are selected as
            // empty strings so they exist for the panel and the in-grid combos. Visible columns
            // are sorted first, then by DisplayIndex.
            string sql = "SELECT c.ID,c.DisplayIndex,c.ColName,Title=i.I18nCaption,c.ColSize,c.Format\r\n    ,Visible=convert(bit, CASE WHEN c.Mask & 1=1 THEN 1 else 0 end)\r\n    ,AllowEdit=convert(bit, CASE WHEN c.Mask & 2=2 THEN 1 else 0 end)\r\n    ,NotNull=convert(bit, CASE WHEN c.Mask & 4=4 THEN 1 else 0 end)\r\n    ,DefaultValue='',BindSource='',NextEditCol='',Editor='',EditorSource='',EditorBindMap=''\r\n    ,c.CellColor\r\n    ,c.Expression,c.ExpressionRunOnCols,c.GroupLevel,c.SubTotal,c.SubTotalCaption,c.Setting\r\nFROM dbo.sys_ModuleGrid c WITH(NOLOCK) inner join dbo.sys_ModuleGrid g WITH(NOLOCK) ON g.ID = c.GridID and g.ColName=@Grid \r\n\tleft join sys_I18n i on g.ColName=i.I18nForm and c.ColName=i.I18nCode\r\norder by convert(bit, CASE WHEN c.Mask & 1=1 THEN 1 else 0 end) desc,c.DisplayIndex";
            DataTable dataTable = Db.QueryReturnTable(sql, "@Grid", SqlDbType.NVarChar, gridName);
            // When the grid being loaded is the open AdaGrid's grid, group level and subtotal
            // values from its live columns overwrite the stored ones. Rows are matched by ColName,
            // and live columns with no stored row are skipped.
            if (SourceGrid != null && gridName.Equals(SourceGrid.Options.GridName))
            {
                foreach (ColView col in SourceGrid.Options.GetCols())
                {
                    DataRow dataRow = DataUtil.SelectOne(dataTable, "ColName='" + col.ColName + "'");
                    if (dataRow != null)
                    {
                        if (col.IsGroup)
                        {
                            dataRow["GroupLevel"] = col.GroupLevel;
                        }
                        if (col.HasSubTotal)
                        {
                            dataRow["SubTotal"] = col.SubTotal;
                            dataRow["SubTotalCaption"] = col.SubTotalCaption;
                        }
                    }
                }
            }
            else if (SourceFlatGrid != null && (gridName.Equals(SourceFlatGrid.GridViewName) || gridName.Equals(SourceFlatGrid.ReduceGridName(null))))
            {
                foreach (ColView col in SourceFlatGrid.GetCols())
                {
                    DataRow dataRow = DataUtil.SelectOne(dataTable, "ColName='" + col.ColName + "'");
                    if (dataRow != null)
                    {
                        if (col.IsGroup)
                        {
                            dataRow["GroupLevel"] = col.GroupLevel;
                        }
                        if (col.HasSubTotal)
                        {
                            dataRow["SubTotal"] = col.SubTotal;
                            dataRow["SubTotalCaption"] = col.SubTotalCaption;
                        }
                    }
                }
            }
            // Replaces the Title from the query with the remote i18n text. When that text is
            // missing or empty, it uses the live caption of the source FlatGrid, provided the grid
            // is not disposed and has that column. TryGetValue leaves value null when the key is
            // missing.
            System.Collections.Generic.Dictionary<string, string> remoteTexts = I18nProvider.GetRemoteTexts(gridName);
            foreach (DataRow item in dataTable.Rows)
            {
                ColView.ExpandSetting(item);
                string colName = TalriRo.CoreCols.GetString("ColName", item);
                remoteTexts.TryGetValue(colName, out var value);
                if (string.IsNullOrEmpty(value) && SourceFlatGrid != null && !SourceFlatGrid.IsDisposed && SourceFlatGrid.Cols.Contains(colName))
                {
                    value = SourceFlatGrid.Cols[colName].Caption;
                }
                item["Title"] = value;
            }
            // Marks the overlaid values and titles as unchanged before binding.
            dataTable.AcceptChanges();
            // Redraw stays off while the table is rebound and the columns are styled, and the
            // finally block turns it back on even if a step throws.
            g.Redraw = false;
            try
            {
                g.ExtendLastCol = false;
                g.DataSource = dataTable;
                g.Options.HideColumns("ID");
                g.FormatGridView();
                g.Column("DisplayIndex").Caption("#").Width(40);
                g.Column("ColName").Caption("Cột").Width(130).AllowEdit(false);
                g.Column("Format").Caption("Định dạng").Width(100);
                g.Column("ColSize").Caption("Rộng").Width(50);
                g.Column("Visible").Caption("Xem").Width(50);
                g.Column("AllowEdit").Caption("Sửa").Width(50);
                g.Column("NotNull").Caption("Bắt buộc nhập")
                    .Width(100);
                g.Column("CellColor").Caption("Màu").Width(50);
                g.Column("DefaultValue").Caption("Mặc định")
                    .Width(100);
                g.Column("BindSource").Caption("Map cột").Width(150);
                g.Column("NextEditCol").Caption("Ô kế tiếp").Width(120);
                // Rebuilds both next-edit lists from this grid's distinct, non-empty column names,
                // with a blank first entry that lets the user clear the choice. cboColNextEdit is
                // refreshed only inside this guard.
                if (cboGridNextEditCol != null)
                {
                    cboGridNextEditCol.Items.Clear();
                    cboGridNextEditCol.Items.Add(string.Empty);
                    if (cboColNextEdit != null)
                    {
                        cboColNextEdit.Items.Clear();
                        cboColNextEdit.Items.Add(string.Empty);
                    }
                    var colNames = dataTable.AsEnumerable()
                        .Select(r => TalriRo.CoreCols.GetString("ColName", r))
                        .Where(s => !string.IsNullOrEmpty(s))
                        .Distinct()
                        .ToList();
                    foreach (var colName in colNames)
                    {
                        cboGridNextEditCol.Items.Add(colName);
                        if (cboColNextEdit != null)
                        {
                            cboColNextEdit.Items.Add(colName);
                        }
                    }
                }
                g.Column("GroupLevel").Caption("Cấp gom nhóm")
                    .Width(100);
                g.Column("SubTotal").Caption("Hàm gom nhóm")
                    .Width(100);
                g.Column("SubTotalCaption").Caption("Tên gom nhóm")
                    .Width(120);
                g.Column("Expression").Caption("Biểu thức").Width(140);
                g.Column("ExpressionRunOnCols").Caption("Cột trigger")
                    .Width(140);
                g.Column("Title").Caption("Tên cột").Width(200);
                g.Column("Setting").Caption("Giá trị MD");
                g.Column("Editor").Display(false);
                g.Column("EditorSource").Display(false);
                g.Column("EditorBindMap").Display(false);
                // Selects the first row and then fills the panel explicitly, so the panel shows
                // row 0, or clears when the table has no rows.
                if (g.Rows.Count > 0)
                {
                    g.Row = 0;
                }
                LoadColumnEditorSetting();
            }
            finally
            {
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Fills the panel's fixed choices: the subtotal values, the editor types (blank or
        /// "sysList") and each distinct sys_List ListType. It then routes every panel control's
        /// change event to ColumnDetailSettingChanged and refreshes the panel on each row or column
        /// move in g.
        /// </summary>
        private void InitColumnEditorSetting()
        {
            editorSettingsEnabled = ThamSoHeThong.GetBool("BindItems", false);
            grpColumnEditor.Visible = true;
            cboColSubTotal.DataSource = Enum.GetValues(typeof(AggregateEnum));
            cboColumnEditor.Items.Clear();
            cboColumnEditor.Items.Add(string.Empty);
            cboColumnEditor.Items.Add("sysList");
            cboSysListType.DataSource = Db.QueryReturnTable("SELECT Code = ListType, Name = ListType\r\nFROM dbo.sys_List WITH (NOLOCK)\r\nGROUP BY ListType\r\nORDER BY ListType");
            txtColTitle.TextChanged += ColumnDetailSettingChanged;
            txtColFormat.TextChanged += ColumnDetailSettingChanged;
            txtColSize.TextChanged += ColumnDetailSettingChanged;
            txtDisplayIndex.TextChanged += ColumnDetailSettingChanged;
            chkColVisible.CheckedChanged += ColumnDetailSettingChanged;
            chkColAllowEdit.CheckedChanged += ColumnDetailSettingChanged;
            chkColNotNull.CheckedChanged += ColumnDetailSettingChanged;
            txtColDefaultValue.TextChanged += ColumnDetailSettingChanged;
            cboColNextEdit.TextChanged += ColumnDetailSettingChanged;
            txtColCellColor.TextChanged += ColumnDetailSettingChanged;
            txtColGroupLevel.TextChanged += ColumnDetailSettingChanged;
            cboColSubTotal.SelectedIndexChanged += ColumnDetailSettingChanged;
            txtColSubTotalCaption.TextChanged += ColumnDetailSettingChanged;
            txtColExpression.TextChanged += ColumnDetailSettingChanged;
            txtColExpressionRunOnCols.TextChanged += ColumnDetailSettingChanged;
            cboGridBindSource.TextChanged += ColumnDetailSettingChanged;
            cboColumnEditor.SelectedIndexChanged += ColumnDetailSettingChanged;
            cboSysListType.aaItemChanged += ColumnDetailSettingChanged;
            txtEditorBindMap.TextChanged += ColumnDetailSettingChanged;
            g.AfterRowColChange += delegate
            {
                LoadColumnEditorSetting();
            };
            AdjustLayout();
        }

        /// <summary>
        /// Returns the DataRow behind the current row of g. It returns null when no row is selected
        /// or when the row has no bound DataRowView.
        /// </summary>
        private DataRow CurrentSettingRow()
        {
            if (g.Row >= 0 && g.Rows[g.Row].DataBoundItem is DataRowView dataRowView)
            {
                return dataRowView.Row;
            }
            return null;
        }

        /// <summary>
        /// Each assignment below raises a change event. The flag is set inside try/finally so that
        /// an exception cannot leave ColumnDetailSettingChanged muted.
        /// </summary>
        private void LoadColumnEditorSetting()
        {
            loadingEditorSetting = true;
            try
            {
                DataRow dataRow = CurrentSettingRow();
                grpColumnEditor.Visible = true;
                // With no current row the group stays visible but disabled, and every field is
                // cleared.
                grpColumnEditor.Enabled = dataRow != null;
                AdjustLayout();
                if (dataRow == null)
                {
                    txtColName.Text = string.Empty;
                    txtColTitle.Text = string.Empty;
                    txtColFormat.Text = string.Empty;
                    txtColSize.Text = string.Empty;
                    txtDisplayIndex.Text = string.Empty;
                    chkColVisible.Checked = false;
                    chkColAllowEdit.Checked = false;
                    chkColNotNull.Checked = false;
                    txtColDefaultValue.Text = string.Empty;
                    cboColNextEdit.Text = string.Empty;
                    txtColCellColor.Text = string.Empty;
                    txtColGroupLevel.Text = string.Empty;
                    cboColSubTotal.SelectedItem = AggregateEnum.None;
                    txtColSubTotalCaption.Text = string.Empty;
                    txtColExpression.Text = string.Empty;
                    txtColExpressionRunOnCols.Text = string.Empty;
                    cboGridBindSource.Text = string.Empty;
                    cboColumnEditor.Text = string.Empty;
                    cboSysListType.SelectedValue = string.Empty;
                    txtEditorBindMap.Text = string.Empty;
                    SetSysListSettingVisible(visible: false);
                    return;
                }
                txtColName.Text = TalriRo.CoreCols.GetString("ColName", dataRow);
                txtColTitle.Text = TalriRo.CoreCols.GetString("Title", dataRow);
                txtColFormat.Text = TalriRo.CoreCols.GetString("Format", dataRow);
                // Format can't be edited for any column name that MoneyFormat.IsZeroDecimal
                // returns true for.
                txtColFormat.Enabled = !MoneyFormat.IsZeroDecimal(TalriRo.CoreCols.GetString("ColName", dataRow));
                txtColSize.Text = TalriRo.CoreCols.GetString("ColSize", dataRow);
                txtDisplayIndex.Text = TalriRo.CoreCols.GetString("DisplayIndex", dataRow);
                chkColVisible.Checked = TalriRo.CoreCols.GetBool("Visible", dataRow, false);
                chkColAllowEdit.Checked = TalriRo.CoreCols.GetBool("AllowEdit", dataRow, false);
                chkColNotNull.Checked = TalriRo.CoreCols.GetBool("NotNull", dataRow, false);
                txtColDefaultValue.Text = TalriRo.CoreCols.GetString("DefaultValue", dataRow);
                string nextEditCol = TalriRo.CoreCols.GetString("NextEditCol", dataRow);
                // A saved target that is not in the list is appended first, so the combo can show
                // it.
                if (!string.IsNullOrEmpty(nextEditCol) && !cboColNextEdit.Items.Contains(nextEditCol))
                {
                    cboColNextEdit.Items.Add(nextEditCol);
                }
                cboColNextEdit.Text = nextEditCol;
                txtColCellColor.Text = TalriRo.CoreCols.GetString("CellColor", dataRow);
                txtColGroupLevel.Text = TalriRo.CoreCols.GetString("GroupLevel", dataRow);
                string subTotalText = TalriRo.CoreCols.GetString("SubTotal", dataRow);
                // An empty or unparsable SubTotal text falls back to AggregateEnum.None.
                if (Enum.TryParse<AggregateEnum>(subTotalText, out var result))
                {
                    cboColSubTotal.SelectedItem = result;
                }
                else
                {
                    cboColSubTotal.SelectedItem = AggregateEnum.None;
                }
                txtColSubTotalCaption.Text = TalriRo.CoreCols.GetString("SubTotalCaption", dataRow);
                txtColExpression.Text = TalriRo.CoreCols.GetString("Expression", dataRow);
                txtColExpressionRunOnCols.Text = TalriRo.CoreCols.GetString("ExpressionRunOnCols", dataRow);
                string bindSource = TalriRo.CoreCols.GetString("BindSource", dataRow);
                if (!string.IsNullOrEmpty(bindSource) && !cboGridBindSource.Items.Contains(bindSource))
                {
                    cboGridBindSource.Items.Add(bindSource);
                }
                cboGridBindSource.Text = bindSource;
                string editor = TalriRo.CoreCols.GetString("Editor", dataRow);
                // The editor name is compared without regard to case. The list-type and bind-map
                // fields are shown only for sysList.
                bool isSysList = string.Equals(editor, "sysList", StringComparison.OrdinalIgnoreCase);
                cboColumnEditor.Text = editor;
                cboSysListType.SelectedValue = TalriRo.CoreCols.GetString("EditorSource", dataRow);
                txtEditorBindMap.Text = TalriRo.CoreCols.GetString("EditorBindMap", dataRow);
                SetSysListSettingVisible(isSysList);
            }
            finally
            {
                loadingEditorSetting = false;
            }
        }

        /// <summary>
        /// Any change in the panel rewrites all panel fields into the current row, not only the
        /// field that changed. Non-integer size or order text keeps the previous value, so "12a"
        /// leaves ColSize as it was, while non-integer group level text stores 0.
        /// </summary>
        private void ColumnDetailSettingChanged(object sender, EventArgs e)
        {
            if (!loadingEditorSetting)
            {
                DataRow dataRow = CurrentSettingRow();
                if (dataRow != null)
                {
                    dataRow["Title"] = txtColTitle.Text.Trim();
                    dataRow["Format"] = txtColFormat.Text.Trim();
                    if (int.TryParse(txtColSize.Text.Trim(), out var colSize))
                    {
                        dataRow["ColSize"] = colSize;
                    }
                    if (int.TryParse(txtDisplayIndex.Text.Trim(), out var displayIndex))
                    {
                        dataRow["DisplayIndex"] = displayIndex;
                    }
                    dataRow["Visible"] = chkColVisible.Checked;
                    dataRow["AllowEdit"] = chkColAllowEdit.Checked;
                    dataRow["NotNull"] = chkColNotNull.Checked;
                    dataRow["DefaultValue"] = txtColDefaultValue.Text.Trim();
                    dataRow["NextEditCol"] = cboColNextEdit.Text.Trim();
                    dataRow["CellColor"] = txtColCellColor.Text.Trim();
                    if (int.TryParse(txtColGroupLevel.Text.Trim(), out var groupLevel))
                    {
                        dataRow["GroupLevel"] = groupLevel;
                    }
                    else
                    {
                        dataRow["GroupLevel"] = 0;
                    }
                    // The subtotal is stored as the enum member's name, and None is used when
                    // nothing valid is selected.
                    string value = (cboColSubTotal.SelectedItem is AggregateEnum subTotal ? subTotal : AggregateEnum.None).ToString();
                    dataRow["SubTotal"] = value;
                    dataRow["SubTotalCaption"] = txtColSubTotalCaption.Text.Trim();
                    dataRow["Expression"] = txtColExpression.Text.Trim();
                    dataRow["ExpressionRunOnCols"] = txtColExpressionRunOnCols.Text.Trim();
                    dataRow["BindSource"] = cboGridBindSource.Text.Trim();
                    string editor = cboColumnEditor.Text.Trim();
                    bool isSysList = string.Equals(editor, "sysList", StringComparison.OrdinalIgnoreCase);
                    dataRow["Editor"] = editor;
                    // Choosing any editor other than sysList clears EditorSource and
                    // EditorBindMap, so switching away discards those values.
                    dataRow["EditorSource"] = (isSysList ? cboSysListType.SelectedValue : string.Empty);
                    dataRow["EditorBindMap"] = (isSysList ? txtEditorBindMap.Text.Trim() : string.Empty);
                    SetSysListSettingVisible(isSysList);
                    btnSaveFormControl.Enabled = true;
                    // Repaints g so the edited row shows the new values at once.
                    g.Invalidate();
                }
            }
        }

        private void SetSysListSettingVisible(bool visible)
        {
            lblSysListType.Visible = visible;
            cboSysListType.Visible = visible;
            lblEditorBindMap.Visible = visible;
            txtEditorBindMap.Visible = visible;
        }

        /// <summary>
        /// Reloads the settings grid whenever a different grid is picked in cboDSGrid.
        /// </summary>
        private void cboDSGrid_aaItemChanged(object sender, EventArgs e)
        {
            if (cboDSGrid.IsEmpty)
            {
                LoadFormGrid(GridName);
            }
            LoadFormGrid(cboDSGrid.SelectedValue);
        }

        private void GGridColumns_OnDeleteRow(FlatGrid sender, DataGridViewRow row)
        {
            DeleteGridColumn(sender, row);
        }

        /// <summary>
        /// Removes the column's stored definition, keyed by GridName and the row's ColName,
        /// straight away through GridDefDb, separately from Save. Rows without a bound DataRowView
        /// are ignored.
        /// </summary>
        private void DeleteGridColumn(FlatGrid grid, DataGridViewRow row)
        {
            if (row?.DataBoundItem is DataRowView dataRowView)
            {
                GridDefDb.RemoveGridViewColumn(GridName, dataRowView["ColName"].ToString());
                Msg.DeleteOk("Xóa dòng thành công");
            }
        }

        private void btnSaveFormControl_Click(object sender, EventArgs e)
        {
            // Commits any cell still in edit so that its value is in g.Table before saving.
            g.FinishEditing(true);
            var savedCols = GridDefDb.SaveGrid(GridName, g.Table);
            // The saved columns go only to a source grid that is still alive and whose name
            // matches GridName. A matching FlatGrid also takes GridName as its GridViewName and is
            // reformatted from the saved columns.
            if (SourceGrid != null && !SourceGrid.IsDisposed && SourceGrid.Options != null && GridName.Equals(SourceGrid.Options.GridName))
            {
                SourceGrid.Options.WithCols(savedCols.ToList());
            }
            if (SourceFlatGrid != null
                && !SourceFlatGrid.IsDisposed
                && (GridName.Equals(SourceFlatGrid.GridViewName) || GridName.Equals(SourceFlatGrid.ReduceGridName(null))))
            {
                SourceFlatGrid.GridViewName = GridName;
                SourceFlatGrid.WithCols(savedCols.ToList());
                SourceFlatGrid.FormatGridViewFromDb(savedCols.ToList());
            }
            OnSaved?.Invoke();
        }

        /// <summary>
        /// Needs a grid and a bound table. It builds a ColView from each row that
        /// DataUtil.CanAccess accepts, inserts the missing i18n entries, reloads so the new titles
        /// appear, and reports how many entries were inserted.
        /// </summary>
        private void btnAutoPopulateI18n_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(GridName) || g.Table == null)
            {
                Msg.Warning("Vui lòng chọn lưới cần tạo i18n.", null);
                return;
            }
            g.FinishEditing(true);
            var cols = g.Table.AsEnumerable()
                .Where(row => DataUtil.CanAccess(row))
                .Select(ColView.FromRow)
                .ToList();
            var inserted = GridDefDb.AutoPopulateI18n(GridName, cols);
            LoadFormGrid(GridName);
            Msg.SaveOk(inserted > 0 ? $"Đã tạo {inserted} nội dung i18n còn thiếu." : "Không có nội dung i18n còn thiếu.");
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void chkCheckAllVisible_CheckedChanged(object sender, EventArgs e)
        {
            // Sets the Visible column through g.ToggleColumn to the checkbox state and enables
            // saving. The panel is not reloaded here.
            g.ToggleColumn("Visible", chkCheckAllVisible.Checked);
            btnSaveFormControl.Enabled = true;
        }

        private void chkCheckAllAllowEdit_CheckedChanged(object sender, EventArgs e)
        {
            g.ToggleColumn("AllowEdit", chkCheckAllAllowEdit.Checked);
            btnSaveFormControl.Enabled = true;
        }

        /// <summary>
        /// Deletes the grid's stored definition, first the column rows under the header and then
        /// the header itself, and then closes the form. It returns without closing when no header
        /// row is found for GridName.
        /// </summary>
        private void btnRefeshGrid_Click(object sender, EventArgs e)
        {
            if (!StringUtils.IsNullOrEmpty(GridName))
            {
                using (var dbExecutor = Db.Executor())
                {
                    string sql = "SELECT ID FROM dbo.sys_ModuleGrid WHERE ColName = @Grid and GridID = 0";
                    int headerId = Fields.ToInt(dbExecutor.ExecQuery_Scalar(sql, "@Grid", SqlDbType.NVarChar, GridName), 0);
                    if (headerId == 0)
                    {
                        return;
                    }
                    string sql2 = "DELETE dbo.sys_ModuleGrid WHERE GridID = @Grid ";
                    dbExecutor.ExecNonQuery(sql2, "@Grid", SqlDbType.BigInt, headerId);
                    dbExecutor.ExecNonQuery("delete dbo.sys_ModuleGrid where ID=@Grid and GridID = 0", "@Grid", SqlDbType.BigInt, headerId);
                }
                Close();
            }
        }

        private void g_StartEdit(object sender, FlatEditEventArgs e)
        {
        }

        /// <summary>
        /// Each callback builds the combo's source when it is used: the current choices plus the
        /// value that CoreCols.GetString reads from g for that column. A stored value that is not
        /// in the list therefore still shows as an option.
        /// </summary>
        private void RegisterGridComboEditors()
        {
            g.RegisterComboGrid("SubTotal", null, cbo => cbo.DataSource = ToCodeNameTable(Enum.GetNames(typeof(AggregateEnum)), CoreCols.GetString("SubTotal", g)), null);
            g.RegisterComboGrid("BindSource", null, cbo => cbo.DataSource = ToCodeNameTable(cboGridBindSource.Items.Cast<object>().Select(Convert.ToString), CoreCols.GetString("BindSource", g)), null);
            g.RegisterComboGrid("NextEditCol", null, cbo => cbo.DataSource = ToCodeNameTable(cboGridNextEditCol == null ? Enumerable.Empty<string>() : cboGridNextEditCol.Items.Cast<object>().Select(Convert.ToString), CoreCols.GetString("NextEditCol", g)), null);
        }

        /// <summary>
        /// Removes duplicates without regard to case and keeps the first spelling, and turns null
        /// into an empty string. current is appended only when it is non-empty and new. For
        /// example, items "", "KH.Field1", "kh.field1" with current "X" give the rows "",
        /// "KH.Field1", "X".
        /// </summary>
        private static DataTable ToCodeNameTable(System.Collections.Generic.IEnumerable<string> items, string current)
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("Code", typeof(string));
            dataTable.Columns.Add("Name", typeof(string));
            System.Collections.Generic.HashSet<string> hashSet = new System.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string item in items)
            {
                string text = item ?? string.Empty;
                if (hashSet.Add(text))
                {
                    dataTable.Rows.Add(text, text);
                }
            }
            if (!string.IsNullOrEmpty(current) && hashSet.Add(current))
            {
                dataTable.Rows.Add(current, current);
            }
            return dataTable;
        }

        /// <summary>
        /// Delete or Backspace clears a NextEditCol, DefaultValue or BindSource cell, both in the
        /// grid and in the bound DataRow. It then refreshes the panel, enables saving, and marks
        /// the key as handled. Other columns get the grid's normal key handling.
        /// </summary>
        private void g_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                // Col and Row can be -1 or out of range when nothing is selected, so the method
                // exits before indexing.
                if (g.Col < 0 || g.Col >= g.Cols.Count || g.Row < 0 || g.Row >= g.Rows.Count)
                {
                    return;
                }
                string columnName = g.Cols[g.Col].Name;
                if ("NextEditCol".Equals(columnName) || "DefaultValue".Equals(columnName) || "BindSource".Equals(columnName))
                {
                    g.Rows[g.Row].Cells[g.Col].Value = string.Empty;
                    if (g.Rows[g.Row].DataBoundItem is DataRowView dataRowView
                        && dataRowView.Row.Table.Columns.Contains(columnName))
                    {
                        dataRowView.Row[columnName] = string.Empty;
                    }
                    LoadColumnEditorSetting();
                    btnSaveFormControl.Enabled = true;
                    e.Handled = true;
                }
            }
        }
    }
}
