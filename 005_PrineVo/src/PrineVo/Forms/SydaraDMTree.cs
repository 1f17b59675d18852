/*
 * Shows a table of category codes in a grid, with a TreeView beside it built from that table's
 * parent and child code columns. The ActionDMItem from the loader supplies the queries, column
 * names and hooks. dtInfo is the data they share: LoadData, LoadDataFiltered and the import
 * callback each replace it, and save, delete, duplicate checks and the close prompt all read it.
 * Edits stay in dtInfo until F4 writes them in one batch and reloads. Soft delete is the one path
 * that writes straight away.
 */
#region

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalriRo;
using TalriRo.Forms;
using PrineVo.Controls;
using PrineVo.ImportExport;
using FontAwesome.Sharp;

#endregion

namespace PrineVo.Forms
{
    public class SydaraDMTree : SydaraForm, IFormAddTap, IMenuName
    {
        /// <summary>
        /// Replaced as a whole, never merged, by LoadData, LoadDataFiltered and the import
        /// callback; the grid is rebound to each new table.
        /// </summary>
        private DataTable dtInfo;
        /// <summary>
        /// Null only through the parameterless constructor, in which case Load closes the form
        /// before any member dereferences it.
        /// </summary>
        private ActionDMItem act;
        public FlatGrid g;
        private SydaraSearch txtTImKiem;
        private TreeView trvItems;
        public IconButton btnLoadtree;

        public string MenuName { get; set; }
        public IconButton btnLoadAllTree;
        private Panel panel1;
        protected IconButton btnF8;
        protected IconButton btnF7;
        protected IconButton btnF5;

        public SydaraDMTree()
        {
            InitializeComponent();
            SetupTreeViewBorder();
        }

        public SydaraDMTree(DmTreeLoader loader)
        {
            InitializeComponent();
            act = loader.GetItem();
            Name = loader.FormName;
            MenuName = loader.MenuName;
            SetupTreeViewBorder();
        }

        /// <summary>
        /// Moves the tree into a panel with 1-pixel padding whose back colour shows as a border.
        /// The panel takes the tree's old z-order index so stacking set by InitializeComponent is
        /// kept. Both constructors call it after InitializeComponent, because trvItems must already
        /// exist; it also installs the image list.
        /// </summary>
        private void SetupTreeViewBorder()
        {
            var originalIndex = Controls.GetChildIndex(trvItems);
            var borderPanel = new Panel
            {
                Name = "pnlTrvBorder",
                Location = trvItems.Location,
                Size = trvItems.Size,
                Anchor = trvItems.Anchor,
                Padding = new Padding(1),
                BackColor = FlatGlobalLayout.PrimaryColor
            };

            Controls.Remove(trvItems);
            trvItems.Dock = DockStyle.Fill;
            trvItems.BorderStyle = BorderStyle.None;

            borderPanel.Controls.Add(trvItems);
            Controls.Add(borderPanel);
            if (originalIndex >= 0)
                Controls.SetChildIndex(borderPanel, originalIndex);
            InitializeTreeViewImageList();
        }

        /// <summary>
        /// The three keys added here are the ones UpdateNodeImages assigns, so renaming one means
        /// changing both.
        /// </summary>
        private void InitializeTreeViewImageList()
        {
            var imgList = new ImageList();
            imgList.ImageSize = new Size(16, 16);
            imgList.ColorDepth = ColorDepth.Depth32Bit;
            var c = FlatGlobalLayout.PrimaryColor;
            imgList.Images.Add("Folder", FormsIconHelper.ToBitmap(IconChar.Folder, c, 16));
            imgList.Images.Add("FolderOpen", FormsIconHelper.ToBitmap(IconChar.FolderOpen, c, 16));
            imgList.Images.Add("Item", FormsIconHelper.ToBitmap(IconChar.Cube, c, 16));

            trvItems.ImageList = imgList;
        }

        /// <summary>
        /// Recurses through every level: nodes with children get Folder/FolderOpen, leaves get
        /// Item. It must be rerun after nodes are added, since a leaf that gains children needs the
        /// folder icon.
        /// </summary>
        private void UpdateNodeImages(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Nodes.Count > 0)
                {
                    node.ImageKey = "Folder";
                    node.SelectedImageKey = "FolderOpen";
                    UpdateNodeImages(node.Nodes);
                }
                else
                {
                    node.ImageKey = "Item";
                    node.SelectedImageKey = "Item";
                }
            }
        }

        private void SydaraDMTree_Load(object sender, EventArgs e)
        {
            if (act == null)
            {
                Close();
                return;
            }
            // MenuName from the loader wins; the action's Name is the fallback when it is empty.
            Text = I18n.GetTileText(string.IsNullOrEmpty(MenuName) ? act.Name : MenuName, act.Text);
            g.GridViewName = act.GridView;
            // Combo editors are registered before the first LoadData binds the grid.
            foreach (var kv in act.ComboEditors)
                g.RegisterComboEditor(kv.Key, kv.Value);
            LoadData();
        }

        private void LoadData()
        {
            // Redraw is turned off while the table is swapped; the finally block restores it even
            // when the query throws.
            g.Redraw = false;
            try
            {
                dtInfo = act.QueryTable();
                g.DataSource = dtInfo;
                g.SetFormatGrid();
            }
            finally
            {
                g.Redraw = true;
            }
            // Passing false lets LoadTreeview pick its query by row count rather than always using
            // the full query.
            LoadTreeview(false);
        }
        private void MyForm_KeyDown(object sender, KeyEventArgs e)
        {
            // F5 reaches the delete handler only when its button is enabled and visible; the null
            // arguments are fine because btnF5_Click ignores them.
            if (e.KeyCode != Keys.F5 || !(btnF5.Enabled && btnF5.Visible)) return; btnF5_Click(null, null);
        }
        protected override void btnF4_Click(object sender, EventArgs e)
        {
            try
            {
                // Save order: remove null rows, validate each accessible row and run OnBeforeSave,
                // check for parent/child cycles, write with QuerySave, then reload. The first
                // failure stops it before anything is written.
                g.aaDeleteRowNull();
                foreach (DataRow r in dtInfo.Rows)
                {
                    var ok = "";
                    if (DataUtil.CanAccess(r))
                    {
                        // IDs in DateTime or DateTimeOffset columns skip ValidateID.
                        bool isDateCol = r.Table.Columns.Contains(act.ColID)
                            && (r.Table.Columns[act.ColID].DataType == typeof(DateTime)
                                || r.Table.Columns[act.ColID].DataType == typeof(DateTimeOffset));

                        if (act.ValidateID && !isDateCol && !DataUtil.ValidateID(act.ColID.GetString(r), ref ok))
                        {
                            Views.Msg.Warning("Mã " + ok);
                            return;
                        }

                        act.TreeOptions.OnBeforeSave?.Invoke(r);
                    }
                }

                var message = CheckDataBeforeSave();
                if (!string.IsNullOrEmpty(message))
                {
                    Views.Msg.Warning(message);
                    return;
                }

                Db.QueryUpdateTable(act.QuerySave, dtInfo);
                Views.Msg.SaveOk();
                LoadData();
            }
            catch (Exception ex)
            {
                // On failure nothing is reloaded, so the user's pending edits stay in dtInfo for
                // another attempt.
                Views.Msg.SaveError(ex);
            }
        }

        /// <summary>
        /// Returns an empty string when there are no cycles. Otherwise it concatenates every code
        /// with no separator: groups {"A","B"} and {"C"} give "ABC".
        /// </summary>
        private string CheckDataBeforeSave()
        {
            var accountCodes =
                TalriRo.HierTree.CheckCycles(dtInfo, act.TreeOptions.ColParent, act.TreeOptions.ColChild);
            if (accountCodes.Count > 0)
            {
                var codeError = "";
                foreach (var item in accountCodes)
                {
                    foreach (var item2 in item)
                    {
                        codeError += item2;
                    }
                }

                return "Mã nhóm bị lặp: " + codeError;
            }

            return "";
        }

        private void btnF5_Click(object sender, EventArgs e)
        {
            var id = act.ColID.GetString(g);
            if (string.IsNullOrEmpty(id))
            {
                return;
            }

            // When there is no hook, child is null, and null > 0 is false, so the delete goes
            // ahead.
            var child = act.TreeOptions?.OnCountChild?.Invoke(g);
            if (child > 0)
            {
                var ms = "Mã: " + id +
                         " có nhóm con hoặc đã có phát sinh không thể xóa. \r\nNếu không muốn sử dụng mã này có thể check vào stop";
                Views.Msg.Info(ms, "");
            }
            else
            {
                if (Views.Msg.ConfirmDelete(id) == DialogResult.Yes)
                {
                    // A grid with a Huy column gets a soft delete: the flags are set in the grid
                    // and also written straight to the table by ColID, and the reload then shows
                    // the database state.
                    if (g.Cols.Contains("Huy"))
                    {
                        // Soft-delete: keep the row and mark it as cancelled.
                        "Huy".SetValue(g, true);
                        "NgayHuy".SetValue(g, DateTime.Now);
                        "UserHuy".SetValue(g, CurrentUser.User);

                        if (!string.IsNullOrEmpty(act.ColID))
                        {
                            Db.ExecNonQuery(
                                $"UPDATE {act.TableName} SET Huy = 1, UserHuy = '{Convert.ToString(CurrentUser.User).Replace("'", "''")}', NgayHuy = GETDATE() where {act.ColID} = '{Convert.ToString(g.GetValue(act.ColID)).Replace("'", "''")}'");

                            LoadData();
                        }
                    }
                    else
                    {
                        // Hard delete only marks the DataRow as Deleted; the database row goes
                        // when F4 saves. A grid row with no bound DataRow is removed from the grid
                        // directly.
                        var dr = g.GetDataRow(g.Row);
                        if (dr != null)
                        {
                            dr.Delete();
                        }
                        else if (g.Row >= 0 && g.Row < g.Rows.Count)
                        {
                            g.Rows.RemoveAt(g.Row);
                        }
                    }
                }
            }
        }

        private void LoadTreeview(bool loadall = true)
        {
            var key1 = act.TreeOptions.ColParent; //"MaNhomCha";
            var key2 = act.TreeOptions.ColChild; //"MaNhom";
            var vl = act.TreeOptions.ColCaption; //"TenNhom";

            var sql = "";
            // The single | evaluates both sides; either condition picks BuildQuery. Example: 50
            // rows uses BuildQuery; 500 rows with loadall false uses BuildQueryNew.
            if (dtInfo.Rows.Count < 100 | loadall)
            {
                sql = TalriRo.HierTree.BuildQuery(act.TableName, key1, key2, vl);
            }
            else
            {
                sql = TalriRo.HierTree.BuildQueryNew(act.TableName, key1, key2, vl);
            }

            DataTable tb = Db.QueryReturnTable(sql);
            // The parse uses fixed column names, not TreeOptions, so both queries must return
            // MaNhomCha, MaNhom and TenNhom.
            TalriRo.HierTree ctree = TalriRo.HierTree.ParseTree(tb, "MaNhomCha", "MaNhom", "TenNhom");
            TalriRo.HierTree.BuildTree(trvItems, ctree.Nodes.Values);
            UpdateNodeImages(trvItems.Nodes);
            // The cycle check here runs on the tree query's result, not on dtInfo, so it warns
            // about stored data rather than unsaved edits.
            var accountCodes = TalriRo.HierTree.CheckCycles(tb, "MaNhomCha", "MaNhom");
            if (accountCodes.Count > 0)
            {
                var codeError = "";
                foreach (var item in accountCodes)
                {
                    foreach (var item2 in item)
                    {
                        codeError += item2;
                    }
                }

                Views.Msg.Warning("Mã nhóm bị lặp: " + codeError);
            }
        }

        /// <summary>
        /// The form closes silently when dtInfo was never loaded or every row in it is Unchanged;
        /// otherwise No on the prompt cancels the close.
        /// </summary>
        private void SydaraDMTree_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (dtInfo == null) return;
            // GetChanges returns null when no row matches. An empty dtInfo therefore has no
            // Unchanged rows and still prompts.
            if (!(dtInfo.GetChanges(DataRowState.Unchanged) == null ||
                  dtInfo.GetChanges(DataRowState.Unchanged).Rows.Count != dtInfo.Rows.Count)) return;
            if (Views.Msg.QuestionClose() == DialogResult.No)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handles only the ID column. A blank value passes. A code already used by another live
        /// row is rejected case-insensitively after trimming, so "a01" clashes with "A01 ". For
        /// existing rows, a real change is refused when OnCountChild reports children or postings.
        /// </summary>
        private void G_ValidateEdit(object sender, FlatValidateEditEventArgs e)
        {
            var c_col = e.ColName;
            if (!string.IsNullOrEmpty(act.ColID) && act.ColID.Is(c_col))
            {
                var newVal = (e.EditorText ?? string.Empty).Trim();
                if (string.IsNullOrEmpty(newVal))
                {
                    return;
                }

                var currentRow = g.GetDataRow(e.Row);
                // A row counts as new if its DataRow is Added, or if it has no DataRow and is the
                // grid's placeholder row.
                var isNewRow = (currentRow != null && currentRow.RowState == DataRowState.Added) ||
                               (currentRow == null && e.Row >= 0 && e.Row < g.Rows.Count && g.Rows[e.Row].IsNewRow);
                var oldVal = string.Empty;

                if (currentRow != null && !isNewRow)
                {
                    // For a row edited earlier, the database value is used. If "A01" was changed
                    // to "A02" and is now typed back as "A01", it matches oldVal and no child
                    // check runs.
                    oldVal = currentRow.RowState == DataRowState.Modified && currentRow.HasVersion(DataRowVersion.Original)
                        ? currentRow[act.ColID, DataRowVersion.Original].ToText().Trim()
                        : act.ColID.GetString(currentRow).Trim();
                }

                foreach (DataRow row in dtInfo.Rows)
                {
                    if (row.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (row == currentRow)
                    {
                        continue;
                    }

                    if (!string.Equals(act.ColID.GetString(row).Trim(), newVal, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    Views.Msg.Warning("Mã: " + newVal + " đã tồn tại, không được nhập trùng.");
                    e.Cancel = true;
                    var previousValue = currentRow == null ? string.Empty : act.ColID.GetString(currentRow);
                    if (g.EditingControl is TextBox editor)
                    {
                        editor.Text = previousValue;
                    }

                    var editRowIndex = e.Row;
                    // The rollback is queued with BeginInvoke so it runs after the validation
                    // event has finished. IsDisposed guards against the form closing before the
                    // queued call runs.
                    BeginInvoke(new Action(() =>
                    {
                        if (IsDisposed)
                        {
                            return;
                        }

                        g.CancelEdit();
                        if (isNewRow)
                        {
                            // Deleting an Added row removes it from the table outright. A
                            // placeholder row with no DataRow is dropped by cancelling the
                            // CurrencyManager's pending edit.
                            if (currentRow != null && currentRow.RowState == DataRowState.Added)
                            {
                                currentRow.Delete();
                                return;
                            }

                            if (!(g.DataSource != null &&
                                  g.BindingContext[g.DataSource, g.DataMember] is CurrencyManager dr))
                            {
                                return;
                            }

                            dr.CancelCurrentEdit();
                            return;
                        }

                        if (editRowIndex >= 0 && editRowIndex < g.Rows.Count)
                        {
                            // Puts the previous code back, or DBNull when there was none.
                            g.SetValue(editRowIndex, act.ColID,
                                string.IsNullOrEmpty(previousValue) ? DBNull.Value : (object)previousValue);
                        }
                    }));
                    return;
                }

                // New rows skip the child check below: there is no stored code yet that children
                // could point to.
                if (isNewRow)
                {
                    return;
                }

                if (string.Equals(newVal, oldVal, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                var child = act.TreeOptions?.OnCountChild?.Invoke(g);
                if (child > 0)
                {
                    // The message names oldVal, the stored code that children refer to, not the
                    // value just typed.
                    var ms = "Mã: " + oldVal +
                             " có nhóm con hoặc đã có phát sinh không được sửa. \r\nNếu không muốn sử dụng mã này có thể check vào stop";
                    Views.Msg.Warning(ms);
                    e.Cancel = true;
                }
            }
        }

        private void btnF8_Click(object sender, EventArgs e)
        {
            ExportUtils.ExportXlsx(g);
        }

        private void btnF7_Click(object sender, EventArgs e)
        {
            // The import wizard works on the grid and dtInfo. Its callback swaps in the imported
            // table and rebuilds the tree, but writes nothing to the database, so the data is
            // saved only when F4 runs.
            Form frm = new DorvoTixStepper(g, dtInfo)
            {
                FormName = act?.Name,
                VisibleTargetColumnsOnly = true,
                PreferredPrimaryColumns = new[] { g.aaColNotNull, act?.ColID },
                OnSingleTableDone = tbl =>
                {
                    try
                    {
                        g.Redraw = false;
                        dtInfo = tbl;
                        g.DataSource = dtInfo;
                        g.SetFormatGrid();
                        LoadTreeview(false);
                    }
                    finally
                    {
                        g.Redraw = true;
                    }
                    return true;
                }
            };
            frm.ShowDialog(this);
        }

        // Selecting a tree node either re-queries the grid for that node or searches it in the loaded grid.
        private void trvItems_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node == null)
            {
                return;
            }

            // Node names hold the child code: loadtree adds nodes with the code as key.
            var key = e.Node.Name.ToString();

            if (act.TreeOptions.ReloadOnSelect)
            {
                LoadDataFiltered(key);
            }
            else
            {
                txtTImKiem.Search(key);
            }
        }

        /// <summary>
        /// The base query is act.SQL, or the whole table. A non-empty filter on ColChild is
        /// appended with quotes doubled, so key A'1 becomes ColChild = 'A''1'. AND is used if
        /// "where" appears anywhere in the SQL text, WHERE otherwise. Unlike LoadData, it leaves
        /// the tree as it is.
        /// </summary>
        private void LoadDataFiltered(string filterValue)
        {
            g.Redraw = false;
            try
            {
                var sql = string.IsNullOrEmpty(act.SQL) ? "select * from " + act.TableName : act.SQL;
                var col = act.TreeOptions.ColChild;
                var query = sql;
                if (!string.IsNullOrEmpty(filterValue))
                {
                    var whereClause = col + " = '" + filterValue.Replace("'", "''") + "'";
                    if (sql.IndexOf("where", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        query = sql + " AND " + whereClause;
                    }
                    else
                    {
                        query = sql + " WHERE " + whereClause;
                    }
                }

                dtInfo = Db.QueryReturnTable(query);
                g.DataSource = dtInfo;
                g.SetFormatGrid();
            }
            finally
            {
                g.Redraw = true;
            }
        }

        private void trvItems_Click(object sender, EventArgs e)
        {
        }

        private void trvItems_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
        }

        /// <summary>
        /// Adds one level under the selected node from rows of the grid's own table whose ColParent
        /// equals the node's key, and also runs a grid search for that key. A node that already has
        /// children is left alone, so repeated double-clicks never duplicate them.
        /// </summary>
        private void loadtree()
        {
            if (trvItems.SelectedNode == null)
                return;

            var parentMaNhom = trvItems.SelectedNode.Name.ToString();
            txtTImKiem.Search(parentMaNhom);
            var key1 = act.TreeOptions.ColParent;
            var key2 = act.TreeOptions.ColChild;
            var vl = act.TreeOptions.ColCaption;
            DataRow[] het = g.Table.Select(key1 + " = '" + parentMaNhom.Replace("'", "''") + "'");

            try
            {
                trvItems.BeginUpdate();
                // Only add children to a node that has none yet; existing subtrees are kept.
                if (trvItems.SelectedNode.Nodes.Count == 0)
                {
                    foreach (var item in het)
                    {
                        var val1 = item[key2].ToText(); //"MaNhom";
                        var val2 = item[vl].ToText(); //"TenNhom";
                        // Guards against one code appearing twice in the selected rows.
                        if (!trvItems.SelectedNode.Nodes.ContainsKey(val1))
                        {
                            trvItems.SelectedNode.Nodes.Add(val1, val2);
                        }
                    }
                }
            }
            finally
            {
                // Icons are refreshed in finally so a node that just gained children shows as a
                // folder even if adding stopped part-way.
                UpdateNodeImages(trvItems.Nodes);
                trvItems.EndUpdate();
            }
        }

        private void btnLoadtree_Click(object sender, EventArgs e)
        {
            // Expand/populate from the currently selected node.
            loadtree();
        }

        private void btnLoadAllTree_Click(object sender, EventArgs e)
        {
            // Rebuild the whole tree with the full query.
            LoadTreeview();
        }

        private void trvItems_DoubleClick(object sender, EventArgs e)
        {
            loadtree();
        }

        /// <summary>
        /// Fills only blank cells of the new row: configured defaults first, then creator, creation
        /// time and MaCNBP. For NgayTao, DateTime.MinValue counts as blank.
        /// </summary>
        private void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            if (g.Row < 0) return;
            if (act.DefaultValues.Count > 0)
            {
                foreach (var kv in act.DefaultValues)
                {
                    if (!string.IsNullOrEmpty(kv.Key) && string.IsNullOrEmpty(kv.Key.GetString(g)))
                        kv.Key.SetValue(g, kv.Value);
                }
            }

            if (g.Cols.Contains("NguoiTao") && string.IsNullOrEmpty("NguoiTao".GetString(g)))
                "NguoiTao".SetValue(g, CurrentUser.User);
            if (g.Cols.Contains("NgayTao") && "NgayTao".GetDateTime(g) == DateTime.MinValue)
                "NgayTao".SetValue(g, DateTime.Now);
            if (g.Cols.Contains("MaCNBP") && string.IsNullOrEmpty("MaCNBP".GetString(g)))
                "MaCNBP".SetValue(g, CurrentUser.MaCNBP);
        }

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// The SetChildIndex(…, 0) calls at the end bring each control to the front in turn, so
        /// btnF5 ends on top. SetupTreeViewBorder reads the tree's index after this ordering.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SydaraDMTree));
            this.g = new FlatGrid();
            this.txtTImKiem = new SydaraSearch();
            this.trvItems = new System.Windows.Forms.TreeView();
            this.btnLoadtree = new FontAwesome.Sharp.IconButton();
            this.btnLoadAllTree = new FontAwesome.Sharp.IconButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnF8 = new FontAwesome.Sharp.IconButton();
            this.btnF7 = new FontAwesome.Sharp.IconButton();
            this.btnF5 = new FontAwesome.Sharp.IconButton();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowAddNew = true;
            this.g.AllowDelete = true;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.ExtendLastCol = true;
            this.g.Location = new System.Drawing.Point(309, 96);
            this.g.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.g.Name = "g";
            this.g.Size = new System.Drawing.Size(889, 577);
            this.g.TabIndex = 1501;
            this.g.ValidateEdit += new System.EventHandler<FlatValidateEditEventArgs>(this.G_ValidateEdit);
            this.g.AfterAddRow += new System.EventHandler<FlatEditEventArgs>(this.g_AfterAddRow);
            // 
            // txtTImKiem
            // 
            this.txtTImKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTImKiem.CustomButton.Location = new System.Drawing.Point(318, 2);
            this.txtTImKiem.CustomButton.Name = "";
            this.txtTImKiem.CustomButton.Size = new System.Drawing.Size(25, 25);
            this.txtTImKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTImKiem.CustomButton.TabIndex = 1;
            this.txtTImKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTImKiem.CustomButton.UseSelectable = true;
            this.txtTImKiem.FlatGrid = this.g;
            this.txtTImKiem.Label = "Tìm kiếm";
            this.txtTImKiem.Lines = new string[0];
            this.txtTImKiem.Location = new System.Drawing.Point(3, 3);
            this.txtTImKiem.MaxLength = 32767;
            this.txtTImKiem.Name = "txtTImKiem";
            this.txtTImKiem.OnRemoteSearch = null;
            this.txtTImKiem.PasswordChar = '\0';
            this.txtTImKiem.PromptText = "Tìm kiếm";
            this.txtTImKiem.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTImKiem.SelectedText = "";
            this.txtTImKiem.SelectionLength = 0;
            this.txtTImKiem.SelectionStart = 0;
            this.txtTImKiem.ShortcutsEnabled = true;
            this.txtTImKiem.ShowButton = true;
            this.txtTImKiem.Size = new System.Drawing.Size(346, 30);
            this.txtTImKiem.TabIndex = 99;
            this.txtTImKiem.Tag = "N";
            this.txtTImKiem.UseSelectable = true;
            this.txtTImKiem.WaterMark = "Tìm kiếm";
            this.txtTImKiem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTImKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // trvItems
            // 
            this.trvItems.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.trvItems.Font = new System.Drawing.Font("Segoe UI", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trvItems.FullRowSelect = true;
            this.trvItems.ItemHeight = 24;
            this.trvItems.LineColor = System.Drawing.Color.DeepSkyBlue;
            this.trvItems.Location = new System.Drawing.Point(9, 81);
            this.trvItems.Name = "trvItems";
            this.trvItems.Size = new System.Drawing.Size(294, 588);
            this.trvItems.TabIndex = 105;
            this.trvItems.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.trvItems_BeforeExpand);
            this.trvItems.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvItems_AfterSelect);
            this.trvItems.Click += new System.EventHandler(this.trvItems_Click);
            this.trvItems.DoubleClick += new System.EventHandler(this.trvItems_DoubleClick);
            // 
            // btnLoadtree
            // 
            this.btnLoadtree.AutoSize = true;
            this.btnLoadtree.IconChar = FontAwesome.Sharp.IconChar.AngleRight;
            this.btnLoadtree.IconColor = System.Drawing.Color.Black;
            this.btnLoadtree.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnLoadtree.IconSize = 22;
            this.btnLoadtree.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLoadtree.Location = new System.Drawing.Point(7, 51);
            this.btnLoadtree.Margin = new System.Windows.Forms.Padding(10, 1, 3, 1);
            this.btnLoadtree.Name = "btnLoadtree";
            this.btnLoadtree.Size = new System.Drawing.Size(92, 29);
            this.btnLoadtree.TabIndex = 1512;
            this.btnLoadtree.Tag = "L,S";
            this.btnLoadtree.Text = "Load tree";
            this.btnLoadtree.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnLoadtree.Click += new System.EventHandler(this.btnLoadtree_Click);
            // 
            // btnLoadAllTree
            // 
            this.btnLoadAllTree.AutoSize = true;
            this.btnLoadAllTree.IconChar = FontAwesome.Sharp.IconChar.AngleDoubleRight;
            this.btnLoadAllTree.IconColor = System.Drawing.Color.Black;
            this.btnLoadAllTree.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnLoadAllTree.IconSize = 22;
            this.btnLoadAllTree.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLoadAllTree.Location = new System.Drawing.Point(106, 51);
            this.btnLoadAllTree.Margin = new System.Windows.Forms.Padding(10, 1, 3, 1);
            this.btnLoadAllTree.Name = "btnLoadAllTree";
            this.btnLoadAllTree.Size = new System.Drawing.Size(83, 29);
            this.btnLoadAllTree.TabIndex = 1512;
            this.btnLoadAllTree.Tag = "L,S";
            this.btnLoadAllTree.Text = "Load all";
            this.btnLoadAllTree.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnLoadAllTree.Click += new System.EventHandler(this.btnLoadAllTree_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.txtTImKiem);
            this.panel1.Location = new System.Drawing.Point(309, 50);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(889, 37);
            this.panel1.TabIndex = 1514;
            // 
            // btnF8
            // 
            this.btnF8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF8.ForeColor = System.Drawing.Color.Gray;
            this.btnF8.IconChar = FontAwesome.Sharp.IconChar.Download;
            this.btnF8.IconColor = System.Drawing.Color.Black;
            this.btnF8.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF8.IconSize = 22;
            this.btnF8.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnF8.Location = new System.Drawing.Point(735, 10);
            this.btnF8.Name = "btnF8";
            this.btnF8.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnF8.Size = new System.Drawing.Size(83, 34);
            this.btnF8.TabIndex = 1519;
            this.btnF8.Text = "Export";
            this.btnF8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF8.UseVisualStyleBackColor = true;
            this.btnF8.Click += new System.EventHandler(this.btnF8_Click);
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
            this.btnF7.Location = new System.Drawing.Point(838, 10);
            this.btnF7.Name = "btnF7";
            this.btnF7.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnF7.Size = new System.Drawing.Size(84, 34);
            this.btnF7.TabIndex = 1518;
            this.btnF7.Text = "Import";
            this.btnF7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF7.UseVisualStyleBackColor = true;
            this.btnF7.Click += new System.EventHandler(this.btnF7_Click);
            // 
            // btnF5
            // 
            this.btnF5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF5.ForeColor = System.Drawing.Color.Gray;
            this.btnF5.IconChar = FontAwesome.Sharp.IconChar.TrashAlt;
            this.btnF5.IconColor = System.Drawing.Color.Black;
            this.btnF5.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF5.IconSize = 22;
            this.btnF5.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnF5.Location = new System.Drawing.Point(942, 10);
            this.btnF5.Name = "btnF5";
            this.btnF5.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnF5.Size = new System.Drawing.Size(64, 34);
            this.btnF5.TabIndex = 1520;
            this.btnF5.Text = "Xóa";
            this.btnF5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF5.UseVisualStyleBackColor = true;
            this.btnF5.Click += new System.EventHandler(this.btnF5_Click);
            // 
            // SydaraDMTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1203, 677);
            this.Controls.Add(this.btnF5);
            this.Controls.Add(this.btnF8);
            this.Controls.Add(this.btnF7);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnLoadAllTree);
            this.Controls.Add(this.btnLoadtree);
            this.Controls.Add(this.trvItems);
            this.Controls.Add(this.g);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "SydaraDMTree";
            this.Padding = new System.Windows.Forms.Padding(9, 50, 9, 8);
            this.Text = "SydaraDMTree";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SydaraDMTree_FormClosing);
            this.Load += new System.EventHandler(this.SydaraDMTree_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MyForm_KeyDown);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.trvItems, 0);
            this.Controls.SetChildIndex(this.btnLoadtree, 0);
            this.Controls.SetChildIndex(this.btnLoadAllTree, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.btnF7, 0);
            this.Controls.SetChildIndex(this.btnF8, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
