/*
 * A catalog-editing form that shows one table in a grid beside a tree of its groups, with every
 * table name, column and query coming from the ActionDMItem supplied by a DmTreeLoader. On Load
 * the grid is configured, then LoadData queries the table, binds it and rebuilds the tree.
 * Selecting a tree node either filters the grid in memory or re-queries it by the child column.
 * Save checks each row's ID, runs the OnBeforeSave hook, rejects parent/child cycles, writes the
 * table back and reloads it. dtInfo is the table that the grid, save, import and close check all
 * share.
 */
using TalriRo;
using TalriRo.Forms;
using PrineVo.Controls;
using PrineVo.ImportExport;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace PrineVo.Forms
{
    public partial class SydaraDMTree : SydaraForm, IFormAddTap, IMenuName
    {
        /// <summary>
        /// Table bound to the grid. LoadData and LoadDataFiltered replace it, and it stays null
        /// until the first load, which FormClosing checks for.
        /// </summary>
        private DataTable dtInfo = null;

        /// <summary>
        /// Catalog description (table, queries, ID column, tree columns, combos, defaults). Only
        /// the loader constructor sets it.
        /// </summary>
        private ActionDMItem act;
        private AdaGrid g;
        private SydaraSearch txtTImKiem;
        private TreeView trvItems;
        public IconButton btnLoadtree;
        public IconButton btnLoadAllTree;
        private Panel panel1;
        protected IconButton btnF8;
        protected IconButton btnF7;
        protected IconButton btnF5;

        public string MenuName { get; set; }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Leaves act null, so the Load handler closes the form straight away.
        /// </summary>
        public SydaraDMTree()
        {
            InitializeComponent();
            SetupTreeViewBorder();
        }

        public SydaraDMTree(DmTreeLoader loader)
        {
            InitializeComponent();
            act = loader.GetItem();
            this.Name = loader.FormName;
            this.MenuName = loader.MenuName;
            SetupTreeViewBorder();
        }

        /// <summary>
        /// Wrap TreeView in a Panel that draws a 1px border using PrimaryColor.
        /// </summary>
        private void SetupTreeViewBorder()
        {
            // Remember the tree's z-order position so the border panel can take the same place
            // once the tree moves inside it.
            int treeIndex = this.Controls.GetChildIndex(trvItems);

            // The panel copies the tree's bounds and anchoring. A 1px padding leaves a ring of the
            // panel's BackColor around the filled tree, and that ring is the border.
            var borderPanel = new Panel
            {
                Name = "pnlTrvBorder",
                Location = trvItems.Location,
                Size = trvItems.Size,
                Anchor = trvItems.Anchor,
                Padding = new Padding(1),
                BackColor = FlatGlobalLayout.PrimaryColor
            };

            // The tree has to leave the form's collection before it is reparented. Fill docking
            // then sizes it to the panel's padded interior.
            this.Controls.Remove(trvItems);
            trvItems.Dock = DockStyle.Fill;
            trvItems.BorderStyle = BorderStyle.None;
            borderPanel.Controls.Add(trvItems);
            this.Controls.Add(borderPanel);

            if (treeIndex >= 0)
                this.Controls.SetChildIndex(borderPanel, treeIndex);

            // Add branded folder/cube icons to TreeView
            InitializeTreeViewImageList();
        }

        /// <summary>
        /// The keys "Folder", "FolderOpen" and "Item" are the ones UpdateNodeImages assigns, so the
        /// two methods must agree.
        /// </summary>
        private void InitializeTreeViewImageList()
        {
            var imgList = new ImageList();
            imgList.ImageSize = new System.Drawing.Size(16, 16);
            imgList.ColorDepth = ColorDepth.Depth32Bit;
            var brand = FlatGlobalLayout.PrimaryColor;
            imgList.Images.Add("Folder", FontAwesome.Sharp.FormsIconHelper.ToBitmap(IconChar.Folder, brand, 16));
            imgList.Images.Add("FolderOpen", FontAwesome.Sharp.FormsIconHelper.ToBitmap(IconChar.FolderOpen, brand, 16));
            imgList.Images.Add("Item", FontAwesome.Sharp.FormsIconHelper.ToBitmap(IconChar.Cube, brand, 16));
            trvItems.ImageList = imgList;
        }

        /// <summary>
        /// Icons depend on each node's current child count. It therefore runs again after every
        /// rebuild or expansion, and a leaf that gains children turns into a folder only on the
        /// next run.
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
            // With no catalog description nothing can be queried, so the form closes instead of
            // showing.
            if (act == null)
            {
                this.Close();
                return;
            }

            // A non-empty MenuName is preferred over act.Name for the title.
            this.Text = I18n.GetTileText(
                string.IsNullOrEmpty(this.MenuName) ? act.Name : this.MenuName,
                act.Text
            );
            g.Options.GridName = act.GridView;

            // Combo editors and lists are registered before LoadData binds and formats the grid.
            foreach (var item in act.ComboEditors)
            {
                g.RegisterComboEditor(item.Key, item.Value);
            }
            foreach (var item in act.ComboList)
            {
                g.RegisterComboGrid(item.Key, item.Value);
            }
            LoadData();
        }
        /// <summary>
        /// Redraw is off while the source is swapped and formatted. The tree is rebuilt with
        /// loadall=false, so large tables use the lighter query.
        /// </summary>
        private void LoadData()
        {
            g.Redraw = false;
            dtInfo = act.QueryTable();
            g.DataSource = dtInfo;
            g.SetFormatGrid();
            g.Redraw = true;
            LoadTreeview(false);
        }
        /// <summary>
        /// F5 triggers delete only while its button is both enabled and visible. Other keys are
        /// ignored here.
        /// </summary>
        private void MyForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5 && btnF5.Enabled && btnF5.Visible)
            {
                btnF5_Click(null, null);
                return;
            }

        }
        /// <summary>
        /// Save. Steps run in order: drop empty rows, validate IDs, run the per-row hook, check
        /// cycles, write, reload. Any failed step stops the save and leaves the edits in the grid.
        /// </summary>
        protected override void btnF4_Click(object sender, EventArgs e)
        {

            try
            {
                
                g.aaDeleteRowNull();
                foreach (DataRow rows in dtInfo.Rows)
                {
                    string maTam = "";
                    // Only rows that pass CanAccess are validated and passed to OnBeforeSave. The
                    // first invalid ID aborts the save and shows the text ValidateID returned in
                    // maTam.
                    if (rows.CanAccess() == true)
                    {
                        if (DataUtil.ValidateID(CoreCols.GetString(act.ColID, rows), ref maTam) == false)
                        {
                            Msg.Warning("Mã " + maTam);
                            return;
                        }
                        act.TreeOptions.OnBeforeSave?.Invoke( rows);
                    }
                   
                }
                // OnBeforeSave has already run for every checked row before this cycle test, even
                // when the test then blocks the save.
                var resul = CheckDataBeforeSave();
                if (!string.IsNullOrEmpty(resul))
                {
                    Msg.Warning(resul);
                    return;
                }
                // Write the whole table through the configured save query, then reload it so the
                // grid and tree show the stored state.
                Db.QueryUpdateTable(act.QuerySave, dtInfo);
                Msg.SaveOk();
                LoadData();

            }
            catch (Exception ex)
            {
                Msg.SaveError(ex);
            }

        }

        /// <summary>
        /// Validate dữ liệu trước khi save.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            // Returns "" when there are no cycles. Otherwise it returns one message that joins
            // every code of every cycle with no separator; for example, cycles [A,B] and [C] give
            // "ABC".
            var cycles = HierTree.CheckCycles(this.dtInfo, act.TreeOptions.ColParent, act.TreeOptions.ColChild);
            if (cycles.Count > 0)
            {
                string checktrung = "";
                foreach (var cycle in cycles)
                {
                    foreach (var code in cycle)
                    {
                        checktrung += code;
                    }
                }
                return "Mã nhóm bị lặp: " + checktrung;
            }



            return "";
        }

        /// <summary>
        /// Delete the current grid row. An empty ID does nothing. If OnCountChild is not
        /// configured, cCount is null, and null &gt; 0 is false, so deletion goes ahead.
        /// </summary>
        private void btnF5_Click(object sender, EventArgs e)
        {
            string Ma = CoreCols.GetString(act.ColID, g);
            if (string.IsNullOrEmpty(Ma))
                return;
            long? cCount = act.TreeOptions?.OnCountChild?.Invoke(g);
            if (cCount > 0)
            {
                string mes = "Mã: " + Ma + " có nhóm con hoặc đã có phát sinh không thể xóa. \r\nNếu không muốn sử dụng mã này có thể check vào stop";
                Msg.Info(mes, "");
                return;
            }
            if (Msg.ConfirmDelete(Ma) == System.Windows.Forms.DialogResult.Yes)
            {
                // Soft delete when a Huy column exists. The grid cells are flagged, and when ColID
                // is set the row is also updated directly in the database (quotes doubled).
                // LoadData then replaces dtInfo, so other pending grid edits are replaced by the
                // database state. Without ColID only the grid cells change.
                if (g.Cols.Contains("Huy"))
                {
                    CoreCols.SetValue("Huy", g, true);
                    CoreCols.SetValue("NgayHuy", g, DateTime.Now);
                    CoreCols.SetValue("UserHuy", g, CurrentUser.User);
                    if (!string.IsNullOrEmpty(act.ColID))
                    {
                        string user = $"{CurrentUser.User}".Replace("'", "''");
                        string id = $"{g.GetValue(act.ColID)}".Replace("'", "''");
                        Db.ExecNonQuery($"UPDATE {act.TableName} SET Huy = 1, UserHuy = '{user}', NgayHuy = GETDATE() where {act.ColID} = '{id}'");
                        this.LoadData();
                    }

                }
                else
                {
                    // No Huy column: the row is only removed from the grid, and nothing reaches
                    // the database here.
                    g.Rows.Remove(g.Row);
                }
            }

        }
        /// <summary>
        /// Rebuilds the whole tree from a separate query, not from dtInfo. It must run after dtInfo
        /// is loaded, because the row count picks the query.
        /// </summary>
        private void LoadTreeview(bool loadall = true)
        {
            string myParent = act.TreeOptions.ColParent;
            string myChild = act.TreeOptions.ColChild;
            string myCaption = act.TreeOptions.ColCaption;
            string sql = "";
            // The non-short-circuit `|` evaluates both sides. With 250 rows and loadall false,
            // BuildQueryNew is used; with 50 rows, or loadall true, BuildQuery is used.
            if (dtInfo.Rows.Count < 100 | loadall)
            {
                sql = HierTree.BuildQuery(act.TableName, myParent, myChild, myCaption);
            }
            else
            {
                sql = HierTree.BuildQueryNew(act.TableName, myParent, myChild, myCaption);
            }
            DataTable dtTree = Db.QueryReturnTable(sql);

            // The query result is read with the fixed names MaNhomCha, MaNhom and TenNhom,
            // whatever the configured tree columns are called.
            HierTree flatTree = HierTree.ParseTree(dtTree, "MaNhomCha", "MaNhom", "TenNhom");
            HierTree.BuildTree(trvItems, flatTree.Nodes.Values);
            UpdateNodeImages(trvItems.Nodes);
            // A cycle only produces a warning here; the tree is still shown.
            var cycles = HierTree.CheckCycles(dtTree, "MaNhomCha", "MaNhom");
            if (cycles.Count > 0)
            {
                string checktrung = "";
                foreach (var cycle in cycles)
                {
                    foreach (var code in cycle)
                    {
                        checktrung += code;
                    }
                }
                Msg.Warning("Mã nhóm bị lặp: " + checktrung);
            }
        }

        private void SydaraDMTree_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (dtInfo == null)
                return;
            // Close silently only when every row is Unchanged. For example, 10 rows with one
            // edited gives 9 of 10, so the user is asked. Deleted rows still count in Rows and
            // also force the question. With no unchanged rows, including an empty table,
            // GetChanges returns null and the question is shown.
            if (dtInfo.GetChanges(DataRowState.Unchanged) != null && dtInfo.GetChanges(DataRowState.Unchanged).Rows.Count == dtInfo.Rows.Count)
            { 
                return;
            }
          

            if (Msg.QuestionClose() == DialogResult.No)
            {                
                e.Cancel = true;
                return;
            }

        }

        private void G_Validating(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Guards edits to the ID column only. If the row's current ID is empty (such as a new
        /// row), any edit is allowed. If OnCountChild reports children or usage, the edit is
        /// cancelled and discarded.
        /// </summary>
        private void G_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
           
            var colname = g.Cols[e.Col].Name;
           
            if (string.IsNullOrEmpty(act.ColID) == false)
            {

                if (act.ColID.Is(colname))
                {
                    string maDinhDanh = CoreCols.GetString(act.ColID, g);
                    if (string.IsNullOrEmpty(maDinhDanh))
                    {
                        return;
                    }

                    long? cCount = act.TreeOptions?.OnCountChild?.Invoke(g);
                    if (cCount > 0)
                    {
                        string mes = "Mã: " + maDinhDanh + " có nhóm con hoặc đã có phát sinh không được sửa. \r\nNếu không muốn sử dụng mã này có thể check vào stop";
                        Msg.Warning(mes);
                        e.Cancel = true;
                        g.FinishEditing(true);
                    }


                }
            }
        }
        private void btnF8_Click(object sender, EventArgs e)
        {
            ExportUtils.ExportXlsx(g);
        }

        private void btnF7_Click(object sender, EventArgs e)
        {
            SydaraFormImport f = new TalriRo.Forms.SydaraFormImport(g, dtInfo, null);
            f.ShowDialog(this);
        }

        /// <summary>
        /// A node's Name is its group code, the key set when the tree was built or expanded.
        /// </summary>
        private void trvItems_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node == null) return;

            string selectedCode = e.Node.Name.ToString();

            // ReloadOnSelect re-queries so that dtInfo holds only the filtered rows that a later
            // save writes. Otherwise only the grid's search filter changes and dtInfo keeps every
            // row.
            if (act.TreeOptions.ReloadOnSelect)
            {
                // Re-query DB with filter so data stays synced for save
                LoadDataFiltered(selectedCode);
            }
            else
            {
                // In-memory filter
                txtTImKiem.Search(selectedCode);
            }
        }

        /// <summary>
        /// Unlike LoadData, this does not rebuild the tree. An empty filter value loads the
        /// unfiltered base query.
        /// </summary>
        private void LoadDataFiltered(string filterValue)
        {
            g.Redraw = false;
            string baseSQL = string.IsNullOrEmpty(act.SQL)
                ? "select * from " + act.TableName
                : act.SQL;
            string colChild = act.TreeOptions.ColChild;

            string sql = baseSQL;
            if (!string.IsNullOrEmpty(filterValue))
            {
                string filterClause = colChild + " = '" + filterValue.Replace("'", "''") + "'";
                // Picks AND or WHERE by a case-insensitive search for "where" anywhere in the base
                // SQL. For example, "select * from T where Huy=0" with code A'1 becomes "select *
                // from T where Huy=0 AND <ColChild> = 'A''1'".
                if (baseSQL.IndexOf("where", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    sql = baseSQL + " AND " + filterClause;
                }
                else
                {
                    sql = baseSQL + " WHERE " + filterClause;
                }
            }

            dtInfo = Db.QueryReturnTable(sql);
            g.DataSource = dtInfo;
            g.SetFormatGrid();
            g.Redraw = true;
        }

        private void trvItems_Click(object sender, EventArgs e)
        {

        }

        private void trvItems_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {

        }

        /// <summary>
        /// Expands the selected node one level from the grid's table and filters the grid to that
        /// code.
        /// </summary>
        private void loadtree()
        {
            if (trvItems.SelectedNode == null) return;

            string maNhomCha = trvItems.SelectedNode.Name.ToString();
            txtTImKiem.Search(maNhomCha);
            string colParent = act.TreeOptions.ColParent;
            string colchill = act.TreeOptions.ColChild;
            string colcaption = act.TreeOptions.ColCaption;
            // Rows whose parent column equals the selected code become its children; single quotes
            // are doubled for the Select expression.
            DataRow[] arrRows = g.Table.Select(colParent + " = '" + maNhomCha.Replace("'", "''") + "'");
            try
            {
                trvItems.BeginUpdate();
                // Children are added only to a node that has none yet. The key check below skips
                // any repeated child code among the matched rows.
                if (trvItems.SelectedNode.Nodes.Count == 0)
                {
                    foreach (DataRow dr in arrRows)
                    {
                        string child = Fields.ToText(dr[colchill]);
                        string caption = Fields.ToText(dr[colcaption]);
                        if (!trvItems.SelectedNode.Nodes.ContainsKey(child))
                        {
                            trvItems.SelectedNode.Nodes.Add(child, caption);
                        }

                    }
                }
            }
            finally
            {
                // Runs in finally, so icons refresh and EndUpdate is always reached even if
                // reading a row throws.
                UpdateNodeImages(trvItems.Nodes);
                trvItems.EndUpdate();
            }
        }
        private void btnLoadtree_Click(object sender, EventArgs e)
        {
            loadtree();
        }

        private void btnLoadAllTree_Click(object sender, EventArgs e)
        {
            LoadTreeview(true);
        }

        private void trvItems_DoubleClick(object sender, EventArgs e)
        {
            loadtree();

        }

        /// <summary>
        /// Fills new rows with defaults. Row 0 is the grid's header row, so only data rows are
        /// filled.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            if (g.Row > 0)
            {
                if (act.DefaultValues.Count > 0)
                {
                    foreach (var item in act.DefaultValues)
                    {
                        // Defaults only fill cells that are still empty, so values already in the
                        // row are kept.
                        if (!string.IsNullOrEmpty(item.Key) && string.IsNullOrEmpty(CoreCols.GetString(item.Key, g)))
                        {
                            CoreCols.SetValue(item.Key, g, item.Value);
                        }
                    }
                }
                if (g.Cols.Contains("NguoiTao"))
                {
                    if (string.IsNullOrEmpty(CoreCols.GetString("NguoiTao", g)))
                        CoreCols.SetValue("NguoiTao", g, CurrentUser.User);
                }
                if (g.Cols.Contains("NgayTao"))
                {
                    // DateTime.MinValue is taken to mean no creation date has been set yet.
                    if (CoreCols.GetDateTime("NgayTao", g) == DateTime.MinValue)
                        CoreCols.SetValue("NgayTao", g, DateTime.Now);
                }
                if (g.Cols.Contains("MaCNBP"))
                {
                    if (string.IsNullOrEmpty(CoreCols.GetString("MaCNBP", g)))
                        CoreCols.SetValue("MaCNBP", g, CurrentUser.MaCNBP);
                }
            }

        }
    }
}
