/*
 * Runs a warehouse-location catalogue screen: a tree of the warehouses the user may access, a grid
 * of locations, and a detail panel for the selected location. Selecting a tree node or typing in
 * either search box ends in ApplyLocationFilter, which sets a row filter on the grid's DataTable.
 * Moving to a grid row goes through LoadSelectedLocation, which loads the entity row; ReadOnlyMode
 * then binds it to the detail controls and AfterReadOnlyMode draws its QR code. Saving runs
 * BeforeSave, Save and AfterSave, and AfterSave reloads the list. The flags applyingFilter,
 * loadingLocations and locationEntityReady keep these handlers from running at the wrong time.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo;
using PrineVo.Controls;
using PrineVo;
using PrineVo;
using PrineVo;
using PrineVo.Forms;
using PrineVo.ImportExport;
using PrineVo;
using static PrineVo.Views;
using EvteRo.Lookup;
using EvteRo.PosKho;
using C1.Win.C1FlexGrid;
using FastReport;
using FastReport.Preview;
using FastReport.Utils;
using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Pos_DanhMuc
{
    /// <summary>
    /// The form inherits Entity, the mode hooks it overrides and the F-key handlers such as
    /// btnF4_Click from SydaraFormEdit; the attribute registers it under a menu label key.
    /// </summary>
    [MenuForm("lblS009_DMViTriKho")]
    public class S00F_ViTriKho : SydaraFormEdit, IFormAddTap
    {
        /// <summary>
        /// Catalogue settings shared by the load, delete and import code: QueryTable runs SQL to
        /// fill the grid, ColID names the key column, and TableName is the table the soft-delete
        /// UPDATE targets.
        /// </summary>
        private readonly ActionDMItem act = new ActionDMItem
        {
            Name = "S00F_ViTriKho",
            TableName = "S00T_DMViTriKho",
            Text = "Danh mục vị trí kho",
            ColID = "RowID",
            SQL = "S00S_GetDataViTriKho 'v'"
        };

        private TableLayoutPanel tblContent;
        private Panel pnlKho;
        private Panel pnlDanhSach;
        private Panel pnlThongTin;
        private Panel pnlThongTinBody;
        private TreeView tvKho;
        private SydaraSearch txtTimKho;
        private Label lblDanhSachKho;
        private Label lblDanhSachViTri;
        private ImageList imgKho;
        /// <summary>
        /// Warehouses loaded by LoadWarehouseTree; RenderWarehouseTree filters this cached table in
        /// memory, so typing in the tree search box does not query the database again.
        /// </summary>
        private DataTable warehouseTable;
        /// <summary>
        /// Re-entry guard for ApplyLocationFilter: changing RowFilter and reformatting the grid can
        /// raise events that lead back into the filter.
        /// </summary>
        private bool applyingFilter;
        /// <summary>
        /// Set while GetList rebinds the grid, so row-change events fired by the rebinding do not
        /// load an entity.
        /// </summary>
        private bool loadingLocations;
        /// <summary>
        /// Stays false until the Load handler has set Entity.LoadInfoAction; LoadSelectedLocation
        /// does nothing before that.
        /// </summary>
        private bool locationEntityReady;
        /// <summary>
        /// Code of the warehouse chosen in the tree; an empty string means the "All" node, which
        /// applies no warehouse filter.
        /// </summary>
        private string selectedMaKho = "";
        /// <summary>
        /// Filled by GetList with row index mapped to that row's ColID value when the list loads.
        /// </summary>
        private Dictionary<int, string> oldRowMap = new Dictionary<int, string>();

        /// <summary>
        /// InitializeComponent has to run before InitializeContentLayout, because the layout code
        /// moves designer-created controls (the grid, the search box and the group box children)
        /// into new panels.
        /// </summary>
        public S00F_ViTriKho()
        {
            InitializeComponent();
            InitializeContentLayout();
            Resize += S00F_ViTriKho_Resize;
            Shown += S00F_ViTriKho_Shown;
            LayoutHeaderButtons();
            // The grid's row changes and cell clicks (g_MouseClick) both lead to
            // LoadSelectedLocation, which skips a row whose ID is already loaded.
            g.AfterRowColChange += g_AfterRowColChange;

            // SaveImport copies these defaults into imported rows whose cell is empty, so an
            // imported location gets the current employee as creator.
            act.DefaultValues["MaNVLap"] = CurrentUser.EmpID;
            // These pairs are only stored here; the Load handler registers them on the grid as
            // combo editors for the matching columns.
            act.WithComboEditor("MaKho", "LookupKho");
            act.WithComboEditor("MaDay", "LookupDayKho");
            act.WithComboEditor("MaTang", "LookupTangKho");
            act.WithComboEditor("MaKe", "LookupKeKho");
        }

        private void S00F_DMChung_Load(object sender, EventArgs e)
        {
            // Without settings the form cannot build its query or grid, so it closes at once.
            if (act == null)
            {
                Close();
                return;
            }

            Text = act.Text;
            lblTenDM.Text = act.Text;
            if (!string.IsNullOrEmpty(act.ColID))
            {
                g.Options.ColID = act.ColID;
            }

            // With no GridView set, the grid name becomes the action name plus ".g", here
            // "S00F_ViTriKho.g".
            g.Options.GridName = string.IsNullOrEmpty(act.GridView) ? act.Name + ".g" : act.GridView;
            foreach (var comboEditor in act.ComboEditors)
            {
                g.RegisterComboEditor(comboEditor.Key, comboEditor.Value);
            }

            HideControl(act.VisibleCtr);
            // The "more" menu gets the action's extra events; each receives arguments built from
            // the grid and this form when it runs.
            UIBuilder.LoadMenuMore(this, ctmMenuMore, act.Events.Values, () => ActionArgs.grid(g).Owner(this).Build());
            cboMaKho.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKho);
            cboMaDay.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupDayKho);
            cboMaKe.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKeKho);
            cboMaTang.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupTangKho);

            // The tree loads before the list. Selecting the first tree node triggers
            // ApplyLocationFilter, which returns because the grid has no DataTable yet; GetList
            // then applies the filter once the data is bound.
            LoadWarehouseTree();
            GetList();

            // The entity loader reads a single row from S00T_DMViTriKho by RowID. In new mode, or
            // with no ID, it returns an empty table that only carries the schema (WHERE 1=0). The
            // ID is sent as BigInt, and a non-numeric ID becomes 0.
            Entity.ID1 = CoreCols.GetString("RowID", g);
            Entity.LoadInfoAction = delegate
            {
                if (Entity.IsNewMode || string.IsNullOrEmpty(Entity.ID1))
                {
                    Entity.dtInfo = Db.FetchTable("SELECT * FROM S00T_DMViTriKho WHERE 1=0");
                    return;
                }

                string sQuery = "SELECT * FROM S00T_DMViTriKho WHERE RowID=@RowID";
                Entity.dtInfo = Db.FetchTable(sQuery,
                    "@RowID", SqlDbType.BigInt, (object)Fields.ToLong(Entity.ID1, 0L)
                );
            };
            Entity.LoadItemAction = null;
            locationEntityReady = true;
            // ID1 is reset to an empty string so that the first row the user selects differs from
            // it and LoadSelectedLocation does not skip it.
            Entity.ID1 = "";
        }

        /// <summary>
        /// Shows or hides the header buttons together from the action's VisibleCtr flag, except F4,
        /// which is hidden in every case. The buttons are then laid out again so no gap is left.
        /// </summary>
        private void HideControl(bool Visible)
        {
            btnF2.Visible = Visible;
            btnF3.Visible = Visible;
            btnF4.Visible = false;
            btnF5.Visible = Visible;
            btnF7.Visible = Visible;
            LayoutHeaderButtons();
        }

        private void S00F_ViTriKho_Resize(object sender, EventArgs e)
        {
            LayoutHeaderButtons();
        }

        private void S00F_ViTriKho_Shown(object sender, EventArgs e)
        {
            // BeginInvoke queues the layout until the Shown handler has returned, so it runs with
            // the form's final client size.
            BeginInvoke(new MethodInvoker(LayoutHeaderButtons));
        }

        /// <summary>
        /// Places the visible buttons from right to left, in array order, with 8 px between them,
        /// just above the header line. For example, with a 1384 px client width, right starts at
        /// 1376; a visible 62 px btnF5 goes at x = 1314, and right becomes 1306 for the next
        /// button. Hidden or null buttons take no space.
        /// </summary>
        private void LayoutHeaderButtons()
        {
            var right = ClientSize.Width - 8;
            var headerButtons = new Control[] { btnESC, btnMoRong, btnF4, btnF5, btnF2, btnF3, btnRefresh, btnF7, btnF8 };
            foreach (var button in headerButtons)
            {
                if (button == null || !button.Visible)
                {
                    continue;
                }

                right -= button.Width;
                // Each button's bottom edge sits 4 px above lblLineHeader, clamped to 0. For
                // example, a header line at Top 45 and a 34 px button give top = 7.
                int top = Math.Max(0, lblLineHeader.Top - button.Height - 4);
                button.SetBounds(right, top, button.Width, button.Height);
                right -= 8;
            }
        }

        /// <summary>
        /// Replaces the designer layout with three columns: a 285 px warehouse tree, a location
        /// grid that takes the remaining width, and a 410 px detail panel. panel1 and cboRef are
        /// hidden; panel1's search box is moved into the grid column.
        /// </summary>
        private void InitializeContentLayout()
        {
            SuspendLayout();
            panel1.Visible = false;
            cboRef.Visible = false;

            tblContent = new TableLayoutPanel();
            tblContent.ColumnCount = 3;
            tblContent.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 285F));
            tblContent.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tblContent.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 410F));
            tblContent.Dock = DockStyle.Fill;
            tblContent.Location = new Point(8, 52);
            tblContent.Margin = new Padding(8, 6, 8, 8);
            tblContent.Padding = new Padding(8, 6, 8, 8);
            tblContent.RowCount = 1;
            tblContent.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));

            pnlKho = CreateContentPanel();
            pnlDanhSach = CreateContentPanel();
            pnlThongTin = CreateContentPanel();
            pnlThongTin.Margin = new Padding(6, 0, 0, 0);

            // lblDanhSachKho is kept as a field; the location header's label (lblDanhSachViTri) is
            // the one whose count text ApplyLocationFilter updates.
            var khoHeader = CreateSectionHeader("Danh sách kho", IconChar.Warehouse, out lblDanhSachKho);
            txtTimKho = new SydaraSearch();
            txtTimKho.Dock = DockStyle.Fill;
            txtTimKho.Margin = new Padding(0, 0, 0, 8);
            txtTimKho.PromptText = "Tìm kho...";
            txtTimKho.WaterMark = "Tìm kho...";
            txtTimKho.TextChanged += txtTimKho_TextChanged;

            tvKho = new TreeView();
            tvKho.BackColor = Color.White;
            tvKho.BorderStyle = BorderStyle.None;
            tvKho.Dock = DockStyle.Fill;
            tvKho.Font = new Font("Segoe UI", 10F);
            tvKho.FullRowSelect = true;
            tvKho.HideSelection = false;
            tvKho.ItemHeight = 27;
            tvKho.ShowLines = false;
            tvKho.ShowPlusMinus = false;
            tvKho.ShowRootLines = false;
            tvKho.AfterSelect += tvKho_AfterSelect;
            InitializeWarehouseTreeImages();

            var khoBody = CreateBodyLayout(38);
            khoBody.Controls.Add(txtTimKho, 0, 0);
            khoBody.Controls.Add(tvKho, 0, 1);
            // The Fill body is added before the Top-docked header. WinForms docks the last-added
            // control first, so the header takes the top 42 px and the body fills what is left.
            pnlKho.Controls.Add(khoBody);
            pnlKho.Controls.Add(khoHeader);

            var viTriHeader = CreateSectionHeader("Danh sách vị trí (0)", IconChar.List, out lblDanhSachViTri);
            txtTimKiem.Dock = DockStyle.Fill;
            txtTimKiem.Margin = new Padding(0, 0, 0, 8);
            txtTimKiem.PromptText = "Tìm vị trí, mã vị trí...";
            txtTimKiem.WaterMark = "Tìm vị trí, mã vị trí...";
            // Detaches the search box from the grid it was given in the designer; location
            // filtering goes through txtTimKiem_TextChanged and ApplyLocationFilter.
            txtTimKiem.g = null;
            txtTimKiem.TextChanged += txtTimKiem_TextChanged;
            g.Dock = DockStyle.Fill;
            g.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            g.Margin = new Padding(0);

            var gridBody = CreateBodyLayout(38);
            gridBody.Controls.Add(txtTimKiem, 0, 0);
            gridBody.Controls.Add(g, 0, 1);
            pnlDanhSach.Controls.Add(gridBody);
            pnlDanhSach.Controls.Add(viTriHeader);

            InitializeDetailPanel();

            tblContent.Controls.Add(pnlKho, 0, 0);
            tblContent.Controls.Add(pnlDanhSach, 1, 0);
            tblContent.Controls.Add(pnlThongTin, 2, 0);
            Controls.Add(tblContent);
            tblContent.BringToFront();
            // ResumeLayout(false) skips an immediate layout pass; layout happens when the form is
            // shown.
            ResumeLayout(false);
        }

        /// <summary>
        /// Builds a one-column, two-row table: a fixed-height row for the search box (38 px at both
        /// call sites) and a row that stretches to fill the rest.
        /// </summary>
        private TableLayoutPanel CreateBodyLayout(int searchHeight)
        {
            var tbl = new TableLayoutPanel();
            tbl.BackColor = Color.White;
            tbl.ColumnCount = 1;
            tbl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tbl.Dock = DockStyle.Fill;
            tbl.Margin = new Padding(0);
            tbl.Padding = new Padding(10, 8, 10, 10);
            tbl.RowCount = 2;
            tbl.RowStyles.Add(new RowStyle(SizeType.Absolute, searchHeight));
            tbl.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            return tbl;
        }

        private void InitializeWarehouseTreeImages()
        {
            // The list is created inside components, so disposing the form in Dispose also
            // disposes these bitmaps. "All" and "Warehouse" are the image keys that the tree nodes
            // use.
            imgKho = new ImageList(components);
            imgKho.ColorDepth = ColorDepth.Depth32Bit;
            imgKho.ImageSize = new Size(16, 16);
            var iconColor = FlatGlobalLayout.PrimaryColor;
            imgKho.Images.Add("All", IconChar.FolderOpen.ToBitmap(iconColor, 16));
            imgKho.Images.Add("Warehouse", IconChar.Cube.ToBitmap(iconColor, 16));
            tvKho.ImageList = imgKho;
        }

        /// <summary>
        /// Returns a SectionPanel so the border and header separator are painted; the 1 px padding
        /// keeps docked children from covering the border.
        /// </summary>
        private Panel CreateContentPanel()
        {
            var panel = new SectionPanel();
            panel.BackColor = Color.White;
            panel.Dock = DockStyle.Fill;
            panel.Margin = new Padding(0, 0, 6, 0);
            panel.Padding = new Padding(1);
            return panel;
        }

        /// <summary>
        /// The 42 px header height matches SectionPanel.HeaderHeight, so the painted separator
        /// falls just below the header.
        /// </summary>
        private Panel CreateSectionHeader(string text, IconChar iconChar, out Label titleLabel)
        {
            var header = new Panel();
            header.BackColor = Color.FromArgb(240, 246, 255);
            header.Dock = DockStyle.Top;
            header.Height = 42;

            var iconColor = Color.FromArgb(26, 92, 246);
            var icon = new FontAwesome.Sharp.IconPictureBox();
            icon.BackColor = Color.Transparent;
            icon.ForeColor = iconColor;
            icon.IconChar = iconChar;
            icon.IconColor = iconColor;
            icon.IconFont = FontAwesome.Sharp.IconFont.Auto;
            icon.IconSize = 20;
            icon.Location = new Point(14, 11);
            icon.Size = new Size(20, 20);
            icon.TabStop = false;

            titleLabel = new Label();
            titleLabel.BackColor = Color.Transparent;
            titleLabel.Dock = DockStyle.Fill;
            titleLabel.Font = new Font("Segoe UI Semibold", 10F, FontStyle.Bold);
            titleLabel.ForeColor = Color.FromArgb(20, 82, 170);
            // The 42 px left padding leaves room for the icon drawn at x 14 to 34; BringToFront
            // keeps the icon above the label that fills the header.
            titleLabel.Padding = new Padding(42, 0, 0, 0);
            titleLabel.Text = text;
            titleLabel.TextAlign = ContentAlignment.MiddleLeft;

            header.Controls.Add(titleLabel);
            header.Controls.Add(icon);
            icon.BringToFront();
            return header;
        }

        /// <summary>
        /// Moves the designer's detail controls out of grpSelectedViTri into a plain panel under a
        /// section header, then disposes the empty group box.
        /// </summary>
        private void InitializeDetailPanel()
        {
            var header = CreateSectionHeader("Thông tin vị trí", IconChar.CircleInfo, out Label lblThongTin);
            pnlThongTinBody = new Panel();
            pnlThongTinBody.BackColor = Color.White;
            pnlThongTinBody.Dock = DockStyle.Fill;
            pnlThongTinBody.Padding = new Padding(8);

            // The collection is copied to an array first, because removing controls from the
            // collection while enumerating it directly would invalidate the enumerator.
            var groupControls = grpSelectedViTri.Controls.Cast<Control>().ToArray();
            foreach (var c in groupControls)
            {
                grpSelectedViTri.Controls.Remove(c);
                pnlThongTinBody.Controls.Add(c);
            }

            //NGUNG BIND HIEN DIV TRI INPUT THONG TIN NGAY TAO MA NGUOI LAP
            dtpNgayHT.Visible = false;
            txtMaNVLap.Visible = false;
            // The hidden date and creator fields sat in one row, so every control below them moves
            // up 25 px to close the gap. For example, txtSLTonToiDa moves from Top 219 to 194.
            MoveLowerDetailControlsUp(25);

            pnlThongTin.Controls.Add(pnlThongTinBody);
            pnlThongTin.Controls.Add(header);

            // The group box is removed and disposed only after all of its children have been
            // moved, so disposing it does not take the moved controls with it.
            Controls.Remove(grpSelectedViTri);
            grpSelectedViTri.Dispose();
        }

        private void MoveLowerDetailControlsUp(int offset)
        {
            var controls = new Control[]
            {
                txtSLTonToiDa,
                label1,
                togHuy,
                txtGhiChu,
                btnLuuViTri,
                prvQrCode
            };

            foreach (var ctrl in controls)
            {
                ctrl.Top -= offset;
            }
        }

        /// <summary>
        /// Fetches the active warehouses (neither cancelled nor stopped) that the permission
        /// function S00F_GetListPQKho returns for the current user with type 0, ordered by code, as
        /// Code and Name columns. The tree is then redrawn with the current tree search text.
        /// </summary>
        private void LoadWarehouseTree()
        {
            warehouseTable = Db.FetchTable(
                @"select Code=a.MaKho, Name=a.TenKho_V
from dbo.S00T_DMKho a WITH(NOLOCK)
inner join S00F_GetListPQKho(@User,@Type) b on a.MaKho=b.Item
where (a.Huy is null or a.Huy=0) and isnull(a.Stop,0)=0
order by a.MaKho",
                "@User", SqlDbType.NVarChar, CurrentUser.User,
                "@Type", SqlDbType.SmallInt, 0
            );
            RenderWarehouseTree(txtTimKho.Text.Trim());
        }

        /// <summary>
        /// Rebuilds the tree from warehouseTable. The "All" node is added only when there is no
        /// search text. A warehouse is kept when its code or name contains the text, ignoring case.
        /// The node text is "code - name", or just the code when the name is empty.
        /// </summary>
        private void RenderWarehouseTree(string searchText)
        {
            // The current choice is saved before the nodes are rebuilt, because assigning
            // SelectedNode raises AfterSelect, which overwrites selectedMaKho.
            string mahsuKho = selectedMaKho;
            bool isFiltering = !string.IsNullOrEmpty(searchText);
            tvKho.BeginUpdate();
            try
            {
                tvKho.Nodes.Clear();
                if (!isFiltering)
                {
                    var allNode = new TreeNode("Tất cả");
                    allNode.Name = "";
                    allNode.ImageKey = "All";
                    allNode.SelectedImageKey = "All";
                    tvKho.Nodes.Add(allNode);
                }

                if (warehouseTable != null)
                {
                    foreach (DataRow row in warehouseTable.Rows)
                    {
                        string code = CoreCols.GetString("Code", row);
                        string name = CoreCols.GetString("Name", row);
                        if (isFiltering
                            && code.IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase) < 0
                            && name.IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase) < 0)
                        {
                            continue;
                        }

                        var node = new TreeNode(string.IsNullOrEmpty(name) ? code : code + " - " + name);
                        node.Name = code;
                        node.ImageKey = "Warehouse";
                        node.SelectedImageKey = "Warehouse";
                        tvKho.Nodes.Add(node);
                    }
                }

                // Selecting a node raises tvKho_AfterSelect, which refilters the grid. If the
                // previous warehouse has been filtered out, the first node is chosen instead:
                // "All" when there is no search text, otherwise the first match.
                SelectWarehouseNode(mahsuKho);
                if (tvKho.SelectedNode == null && tvKho.Nodes.Count > 0)
                {
                    tvKho.SelectedNode = tvKho.Nodes[0];
                }
                // With no nodes nothing can be selected and AfterSelect never fires, so the
                // warehouse filter is cleared and the grid is refiltered here.
                if (tvKho.Nodes.Count == 0)
                {
                    selectedMaKho = "";
                    ApplyLocationFilter();
                }
            }
            finally
            {
                tvKho.EndUpdate();
            }
        }

        /// <summary>
        /// Finds the top-level node whose Name matches the code using CoreCols.Is. If none matches
        /// it falls back to the first node, or to null when the tree is empty.
        /// </summary>
        private void SelectWarehouseNode(string maKho)
        {
            var node = tvKho.Nodes.Cast<TreeNode>()
                .FirstOrDefault(x => CoreCols.Is(x.Name, maKho));
            tvKho.SelectedNode = node ?? (tvKho.Nodes.Count > 0 ? tvKho.Nodes[0] : null);
        }

        private void txtTimKho_TextChanged(object sender, EventArgs e)
        {
            RenderWarehouseTree(txtTimKho.Text.Trim());
        }

        private void tvKho_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Node.Name holds the warehouse code, and an empty string for "All", so choosing "All"
            // removes the warehouse condition.
            selectedMaKho = e.Node == null ? "" : e.Node.Name;
            ApplyLocationFilter();
        }

        private void txtTimKiem_TextChanged(object sender, EventArgs e)
        {
            ApplyLocationFilter();
        }

        /// <summary>
        /// Builds a DataView RowFilter that joins the warehouse and text conditions with AND, then
        /// shows the visible row count in the list header. It returns early while already running
        /// or before GetList has bound a DataTable. Errors are logged, and the label and grid
        /// formatting are left as they were.
        /// </summary>
        private void ApplyLocationFilter()
        {
            if (applyingFilter || !(g.DataSource is DataTable table))
            {
                return;
            }

            applyingFilter = true;
            try
            {
                var filters = new List<string>();
                if (!string.IsNullOrEmpty(selectedMaKho) && table.Columns.Contains("MaKho"))
                {
                    // MaKho is converted to a string so the comparison works for any column type.
                    // Single quotes are doubled inside the literal, so a code such as K'01 becomes
                    // 'K''01'.
                    filters.Add("Convert(MaKho, 'System.String') = '" + selectedMaKho.Replace("'", "''") + "'");
                }

                string searchText = txtTimKiem.Text.Trim();
                if (!string.IsNullOrEmpty(searchText))
                {
                    // The text condition comes from DbFuncs.BuildFilterQuery over the grid's
                    // filter columns. It is wrapped in parentheses so any OR inside it stays
                    // grouped under the AND.
                    filters.Add("(" + DbFuncs.BuildFilterQuery(searchText, g.FilterColumns()) + ")");
                }

                table.DefaultView.RowFilter = string.Join(" AND ", filters);
                lblDanhSachViTri.Text = "Danh sách vị trí (" + table.DefaultView.Count + ")";
                g.AfterFormat();
            }
            catch (Exception ex)
            {
                log.Error("Filter warehouse location error {0}", ex.Message, ex);
            }
            finally
            {
                applyingFilter = false;
            }
        }

        /// <summary>
        /// Reloads the location list: it runs the optional BeforeSelect hook, queries the data,
        /// binds it to the grid, formats the grid and reapplies the current filters. Redraw stays
        /// off during the rebind. The finally block turns redraw and loading back on, and logs the
        /// elapsed seconds, even when the query throws.
        /// </summary>
        private void GetList()
        {
            if (act.BeforeSelect != null)
            {
                act.BeforeSelect();
            }

            loadingLocations = true;
            g.Redraw = false;
            var sw = new Stopwatch();
            sw.Start();

            try
            {
                var dt = act.QueryTable();

                // The grid's not-null column falls back in order: ColNotNull, then ColID (RowID
                // here), then the table's first column.
                string colNotNull = act.ColNotNull;
                if (string.IsNullOrEmpty(colNotNull))
                {
                    colNotNull = act.ColID;
                }
                if (string.IsNullOrEmpty(colNotNull))
                {
                    colNotNull = DataUtil.GetColumns(dt).FirstOrDefault();
                }

                g.aaColNotNull = colNotNull;

                foreach (DataRow row in dt.Rows)
                {
                    oldRowMap[dt.Rows.IndexOf(row)] = CoreCols.GetString(act.ColID, row);
                }

                // The new table is bound before ApplyLocationFilter runs, because the filter acts
                // on the grid's current DataSource.
                g.DataSource = dt;
                g.SetFormatGrid();
                ApplyLocationFilter();
            }
            finally
            {
                g.Redraw = true;
                loadingLocations = false;
                sw.Stop();
                log.Info("[{0}] End GetList in {1} s", Name, sw.Elapsed.TotalSeconds);
            }
        }

        /// <summary>
        /// Deletes the current row after the user confirms, keyed by its ColID value; the header
        /// row and empty IDs are ignored. If the table has a Huy column, the row is marked
        /// cancelled in the grid and in the database. Without that column, a referenced row is
        /// refused with a warning, and an unreferenced row is removed from the grid only; this
        /// method sends no database command for that case.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (g.Row <= 0)
            {
                return;
            }

            string id = "";
            if (!string.IsNullOrEmpty(act.ColID))
            {
                id = CoreCols.GetString(act.ColID, g);
            }

            if (string.IsNullOrEmpty(id))
            {
                return;
            }

            if (Msg.Question("Bạn có chắc muốn xóa: " + id + "?") != System.Windows.Forms.DialogResult.Yes)
            {
                return;
            }

            // CheckExistData counts references to the ID. The check runs only when the action has
            // ShouldCheckRef set, so without that flag every row takes the second branch.
            if (act.ShouldCheckRef && DataUtil.CheckExistData(act.TableName, act.ColCheckExists, id) > 0)
            {
                if (g.Cols.Contains("Huy"))
                {
                    CoreCols.SetValue("Huy", g, true);
                    CoreCols.SetValue("NgayHuy", g, DateTime.Now);
                    CoreCols.SetValue("UserHuy", g, CurrentUser.User);
                    if (!string.IsNullOrEmpty(act.ColID))
                    {
                        // The table and column names are inserted into the SQL text with
                        // string.Format; the user and ID are sent as parameters. The database
                        // stamps NgayHuy with GETDATE(), while the grid copy uses the client
                        // clock.
                        Db.ExecNonQuery(string.Format("UPDATE {0} SET Huy = 1, UserHuy = @UserHuy, NgayHuy = GETDATE() where {1} = @ID", act.TableName, act.ColID),
                            "@UserHuy", SqlDbType.NVarChar, CurrentUser.User,
                            "@ID", SqlDbType.NVarChar, Convert.ToString(g.GetValue(act.ColID)));
                    }
                }
                else
                {
                    Msg.Warning(id + " đang được tham chiếu trong chứng từ, không được xóa!");
                    return;
                }
            }
            else
            {
                if (g.Cols.Contains("Huy"))
                {
                    CoreCols.SetValue("Huy", g, true);
                    CoreCols.SetValue("NgayHuy", g, DateTime.Now);
                    CoreCols.SetValue("UserHuy", g, CurrentUser.User);
                    if (!string.IsNullOrEmpty(act.ColID))
                    {
                        Db.ExecNonQuery(string.Format("UPDATE {0} SET Huy = 1, UserHuy = @UserHuy, NgayHuy = GETDATE() where {1} = @ID", act.TableName, act.ColID),
                            "@UserHuy", SqlDbType.NVarChar, CurrentUser.User,
                            "@ID", SqlDbType.NVarChar, Convert.ToString(g.GetValue(act.ColID)));
                    }
                }
                else
                {
                    g.Rows.Remove(g.Row);
                }
            }

            // After a delete, the F4 action is triggered only when its button is visible and
            // enabled.
            if (btnF4.Visible && btnF4.Enabled)
            {
                btnF4.PerformClick();
            }

            Msg.DeleteOk();
        }

        /// <summary>
        /// Reloads both the tree and the list. The tree goes first so the warehouse selection is
        /// rebuilt before the location filter is applied again.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            LoadWarehouseTree();
            GetList();
        }

        private void btnF7_Click(object sender, EventArgs e)
        {
            // The import dialog receives the grid and an empty copy of the grid table's schema.
            // MaViTri is the key column, and SaveImport handles the finished rows.
            var frmImp = new TalriRo.Forms.SydaraFormImport(g, g.Table.Clone(), null);
            frmImp.PrimaryColumn = "MaViTri";
            frmImp.StartPosition = FormStartPosition.CenterParent;
            frmImp.OnDone = SaveImport;
            frmImp.ShowDialog(this);
        }

        /// <summary>
        /// Saves imported rows in two passes. The first validates every accessible row's MaViTri
        /// and stops at the first bad ID, before any transaction starts. The second fills missing
        /// values inside one transaction and then writes the changed rows. It returns true on
        /// success; on an exception it reports the error and returns false, and the list is not
        /// reloaded.
        /// </summary>
        private bool SaveImport(DataTable table)
        {
            try
            {
                foreach (DataRow drCheck in table.Rows)
                {
                    if (!DataUtil.CanAccess(drCheck))
                    {
                        continue;
                    }

                    string id = CoreCols.GetString("MaViTri", drCheck);
                    string msg = "";
                    if (!DataUtil.ValidateID(id, ref msg))
                    {
                        Msg.Warning(msg);
                        return false;
                    }
                }

                Db.ExecTran(delegate(DbExecutor db)
                {
                    foreach (DataRow dr in table.Rows)
                    {
                        if (!DataUtil.CanAccess(dr))
                        {
                            continue;
                        }

                        // For each column configured with an ID generator, an empty cell gets the
                        // next ID from DbFuncs.GetNextId. Cells that already hold a value are left
                        // as they are.
                        foreach (KeyValuePair<string, string> genID in act.GenID)
                        {
                            if (!string.IsNullOrEmpty(genID.Key) && string.IsNullOrEmpty(CoreCols.GetString(genID.Key, dr)))
                            {
                                CoreCols.SetValue(genID.Key, dr, DbFuncs.GetNextId(genID.Value, false));
                            }
                        }

                        foreach (var value in act.DefaultValues)
                        {
                            if (!string.IsNullOrEmpty(value.Key) && string.IsNullOrEmpty(CoreCols.GetString(value.Key, dr)))
                            {
                                CoreCols.SetValue(value.Key, dr, value.Value);
                            }
                        }

                        if (table.Columns.Contains("NguoiTao") && string.IsNullOrEmpty(CoreCols.GetString("NguoiTao", dr)))
                        {
                            CoreCols.SetValue("NguoiTao", dr, CurrentUser.User);
                        }

                        // A NgayTao that reads as DateTime.MinValue counts as unset and is stamped
                        // with the current time.
                        if (table.Columns.Contains("NgayTao") && CoreCols.GetDateTime("NgayTao", dr) == DateTime.MinValue)
                        {
                            CoreCols.SetValue("NgayTao", dr, DateTime.Now);
                        }

                        if (table.Columns.Contains("MaCNBP") && string.IsNullOrEmpty(CoreCols.GetString("MaCNBP", dr)))
                        {
                            CoreCols.SetValue("MaCNBP", dr, CurrentUser.MaCNBP);
                        }

                        foreach (KeyValuePair<string, string> item2 in act.Counter)
                        {
                            if (!string.IsNullOrEmpty(item2.Key) && string.IsNullOrEmpty(CoreCols.GetString(item2.Key, dr)))
                            {
                                // A counter value is read and then incremented on the same
                                // transaction executor, so each row that needs one takes the next
                                // number in turn.
                                CoreCols.SetValue(item2.Key, dr, ModCounter.GetID2(item2.Value, db));
                                ModCounter.IncreID2(item2.Value, db);
                            }
                        }
                    }

                    // Only rows added or modified in the import table are passed to UpdateTable
                    // with the action's save query.
                    db.UpdateTable(act.QuerySave, table.GetChanges());
                });

                Msg.SaveOk();
                LoadWarehouseTree();
                GetList();
                return true;
            }
            catch (Exception ex)
            {
                Msg.SaveError(ex);
                return false;
            }
        }

        private void btnF8_Click(object sender, EventArgs e)
        {
            ExportUtils.ExportXlsx(g);
        }

        /// <summary>
        /// On top of the base enable or disable, this also switches the detail panel's save button,
        /// and reapplies the action's locked grid columns and locked rows each time.
        /// </summary>
        protected override void EnableControl(bool IsEnable)
        {
            base.EnableControl(IsEnable);
            btnLuuViTri.Enabled = IsEnable;

            if (act.LockFieldGrid != null)
            {
                foreach (string field in act.LockFieldGrid)
                {
                    g.Column(field).AllowEdit(false);
                }
            }

            if (act.LockRowGv != null && act.LockRowGv.Count > 0)
            {
                foreach (var item in act.LockRowGv)
                {
                    g.LockRow(item.Key, item.Value);
                }
            }
        }

        private void btnMoRong_Click(object sender, EventArgs e)
        {
            // Trial users who are not super users get an upgrade message instead of the extra
            // menu.
            if (CurrentUser.IsTrial && !CurrentUser.IsSuper)
            {
                Msg.NeedUpgrade();
            }
            else
                UIForms.ShowContextMenu(btnMoRong, ctmMenuMore);
        }

        private void g_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicks on headers, borders and empty space are ignored; only a click on a cell loads
            // the location.
            if (g.HitTest(e.Location).Type != HitTestTypeEnum.Cell)
            {
                return;
            }

            LoadSelectedLocation();
        }

        private void g_AfterRowColChange(object sender, RangeEventArgs e)
        {
            LoadSelectedLocation();
        }

        /// <summary>
        /// Loads the clicked or newly current grid row into the entity in read-only mode. It
        /// returns early before setup, while the list is reloading, on the header row, when the
        /// grid has no RowID column, or when the row is already loaded. Clicking a cell and
        /// changing rows often both fire for one action, and the ID check stops a second load.
        /// </summary>
        private void LoadSelectedLocation()
        {
            if (!locationEntityReady || loadingLocations || g.Row <= 0 || !g.Cols.Contains("RowID"))
            {
                return;
            }

            string rowId = CoreCols.GetString("RowID", g);
            if (string.IsNullOrEmpty(rowId) || CoreCols.Is(rowId, Entity.ID1))
            {
                return;
            }

            // ID1 is assigned before dispatching, because LoadInfoAction reads it to choose which
            // row to fetch.
            Entity.ID1 = rowId;
            Entity.Mode = Status_Form.ReadOnly;
            Entity.DispatchDataLoading(new DataLoadingAction
            {
                State = FormEntityState.EntityLoaded
            });
        }

        /// <summary>
        /// Runs the on-hand recalculation procedure up to the current date with type 0, then
        /// reloads the tree and the list.
        /// </summary>
        private void tlsUpdateOnHand_Click(object sender, EventArgs e)
        {
            Db.ProcNonQuery("S01S_CapNhatSLTon_ViTriKho",
                "@DenNgay", SqlDbType.NVarChar, (object)DateUtils.SqlValue(DateTime.Now),
                "@type", SqlDbType.Int, 0
            );

            btnRefresh_Click(sender, e);
        }

        private void tlsMoreDrillDown_Click(object sender, System.EventArgs e)
        {
            // Calls the list procedure with language "v" and type 1, then refreshes the screen.
            Db.ProcNonQuery("S00S_GetDataViTriKho",
                "@lang", SqlDbType.NVarChar, "v",
                "@type", SqlDbType.SmallInt, 1
            );

            btnRefresh_Click(sender, e);
        }

        /// <summary>
        /// Prepares a new location: it clears the QR preview and pre-fills the row with the tree's
        /// selected warehouse, not cancelled, the current date and the current employee. It then
        /// pushes the row into the detail controls. Each value is set only if the column exists,
        /// and nothing is pre-filled when there is no row.
        /// </summary>
        protected override void NewMode()
        {
            prvQrCode.Clear();
            if (Entity.drInfo != null)
            {
                if (!string.IsNullOrEmpty(selectedMaKho) && Entity.drInfo.Table.Columns.Contains("MaKho"))
                {
                    CoreCols.SetValue("MaKho", Entity.drInfo, selectedMaKho);
                }
                if (Entity.drInfo.Table.Columns.Contains("Huy"))
                {
                    CoreCols.SetValue("Huy", Entity.drInfo, false);
                }
                if (Entity.drInfo.Table.Columns.Contains("NgayHT"))
                {
                    CoreCols.SetValue("NgayHT", Entity.drInfo, DateTime.Now);
                }
                if (Entity.drInfo.Table.Columns.Contains("MaNVLap"))
                {
                    CoreCols.SetValue("MaNVLap", Entity.drInfo, CurrentUser.EmpID);
                }
            }
            UIForms.SetRowToControl(pnlThongTinBody, Entity.drInfo);
        }

        protected override void EditMode()
        {
            BindLocationControls();
        }

        protected override void ReadOnlyMode()
        {
            BindLocationControls();
        }

        /// <summary>
        /// Binds the row to the panel generically first, then sets the combos, text boxes, number
        /// and toggle explicitly from the same row, so these controls show the row's values
        /// whatever the generic pass did.
        /// </summary>
        private void BindLocationControls()
        {
            if (Entity.drInfo == null)
            {
                return;
            }

            UIForms.SetRowToControl(pnlThongTinBody, Entity.drInfo);
            cboMaKho.SelectedValue = CoreCols.GetString("MaKho", Entity.drInfo);
            cboMaDay.SelectedValue = CoreCols.GetString("MaDay", Entity.drInfo);
            cboMaTang.SelectedValue = CoreCols.GetString("MaTang", Entity.drInfo);
            cboMaKe.SelectedValue = CoreCols.GetString("MaKe", Entity.drInfo);
            txtMaViTri.Text = CoreCols.GetString("MaViTri", Entity.drInfo);
            txtTenViTri_V.Text = CoreCols.GetString("TenViTri_V", Entity.drInfo);
            txtSLTonToiDa.NumValue = CoreCols.GetDouble("SLTonToiDa", Entity.drInfo);
            txtGhiChu.Text = CoreCols.GetString("GhiChu", Entity.drInfo);
            togHuy.Checked = CoreCols.GetBool("Huy", Entity.drInfo);
        }

        /// <summary>
        /// Builds the QR report for the current row and shows it in the embedded preview. Failures
        /// are only logged, so a QR problem never blocks viewing a location.
        /// </summary>
        protected override void AfterReadOnlyMode()
        {
            try
            {
                //Load Qr Code
                var report = PrineVo.QrCodeFactory.ReportQrCode(typeof(ViTriKhoQrCodeBuilder), Entity.drInfo);
                report.Preview = prvQrCode;
                report.Show();
            }
            catch (Exception ex)
            {
                log.Error("Load qr error {0}", ex.Message);
            }
        }

        /// <summary>
        /// Requires a warehouse, a location code and a location name, checked in that order. The
        /// first missing one gets a warning and the focus, and the save stops.
        /// </summary>
        protected override bool BeforeSave()
        {
            if (string.IsNullOrWhiteSpace(Convert.ToString(cboMaKho.SelectedValue)))
            {
                Msg.Warning("Vui lòng chọn kho.");
                cboMaKho.Focus();
                return false;
            }

            if (string.IsNullOrWhiteSpace(txtMaViTri.Text))
            {
                Msg.Warning("Vui lòng nhập mã vị trí.");
                txtMaViTri.Focus();
                return false;
            }

            if (string.IsNullOrWhiteSpace(txtTenViTri_V.Text))
            {
                Msg.Warning("Vui lòng nhập tên vị trí.");
                txtTenViTri_V.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies the panel back into the entity row, then sets the core fields explicitly (the
        /// code and name are trimmed) so they override the generic copy. It then writes the table
        /// inside the caller's transaction. Whatever RowID the row holds afterwards becomes
        /// Entity.ID1.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            UIForms.GetDataFromControl(pnlThongTinBody, Entity.drInfo);
            SetDetailValue("MaViTri", txtMaViTri.Text.Trim());
            SetDetailValue("TenViTri_V", txtTenViTri_V.Text.Trim());
            SetDetailValue("MaKho", cboMaKho.SelectedValue);
            SetDetailValue("MaDay", cboMaDay.SelectedValue);
            SetDetailValue("MaTang", cboMaTang.SelectedValue);
            SetDetailValue("MaKe", cboMaKe.SelectedValue);
            SetDetailValue("SLTonToiDa", txtSLTonToiDa.NumValue);
            SetDetailValue("Huy", togHuy.Checked);
            SetDetailValue("GhiChu", txtGhiChu.Text);
            db.UpdateTable("select * from S00T_DMViTriKho", Entity.dtInfo);
            if (Entity.drInfo.Table.Columns.Contains("RowID"))
            {
                Entity.ID1 = CoreCols.GetString("RowID", Entity.drInfo);
            }
        }

        /// <summary>
        /// Values for columns the row does not have, or calls made with no row, are skipped without
        /// error.
        /// </summary>
        private void SetDetailValue(string columnName, object value)
        {
            if (Entity.drInfo != null && Entity.drInfo.Table.Columns.Contains(columnName))
            {
                CoreCols.SetValue(columnName, Entity.drInfo, value);
            }
        }

        /// <summary>
        /// Reloads the grid after a save. Entity.ID1 already holds the saved row's ID, so landing
        /// on that row again does not reload it.
        /// </summary>
        protected override void AfterSave()
        {
            GetList();
        }

        private void btnLuuViTri_Click(object sender, EventArgs e)
        {
            // The panel's button uses the same handler as F4, so saving still works while the F4
            // header button is hidden.
            btnF4_Click(sender, e);
        }

        /// <summary>
        /// Panel that paints a 1 px border and a separator line under a 42 px header. Double
        /// buffering and ResizeRedraw repaint the whole panel on every resize, so the lines are
        /// never left stale.
        /// </summary>
        private sealed class SectionPanel : Panel
        {
            private const int HeaderHeight = 42;
            private static readonly Color BorderColor = Color.FromArgb(184, 198, 216);
            private static readonly Color HeaderSeparatorColor = Color.FromArgb(205, 216, 230);

            public SectionPanel()
            {
                SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                // Panels 1 px or smaller in either direction are skipped, since Width - 1 or
                // Height - 1 would leave nothing to draw.
                if (Width <= 1 || Height <= 1)
                {
                    return;
                }

                using (var pen = new Pen(BorderColor))
                using (var separatorPen = new Pen(HeaderSeparatorColor))
                {
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                    // The separator sits at Padding.Top + 42, clamped to the bottom edge. With the
                    // 1 px padding from CreateContentPanel that is y = 43, just below the docked
                    // header.
                    int y = Math.Min(Height - 1, Padding.Top + HeaderHeight);
                    e.Graphics.DrawLine(separatorPen, 1, y, Width - 2, y);
                }
            }
        }

        private void txtGhiChu_aaTextChanged(object sender, EventArgs e)
        {

        }

        #region Windows Form Designer generated code

        private IContainer components = null;

        /// <summary>
        /// Disposing components also disposes the tree's ImageList, which was created in that
        /// container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the designer controls and the header button settings. Many of these positions
        /// are only starting values: InitializeContentLayout later reparents the grid, the search
        /// box and the detail controls, and LayoutHeaderButtons moves the header buttons. It also
        /// wires the Load handler and the grid's MouseClick.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S00F_ViTriKho));
            this.g = new PrineVo.AdaGrid();
            this.txtTimKiem = new PrineVo.SydaraSearch();
            this.cboRef = new PrineVo.SydaraComboBox();
            this.lblTenDM = new System.Windows.Forms.Label();
            this.ctmMenuMore = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsMoreDrillDown = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsUpdateOnHand = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.grpSelectedViTri = new GroupBox();
            this.prvQrCode = new PreviewControl();
            this.txtMaNVLap = new PrineVo.TextEditor();
            this.dtpNgayHT = new PrineVo.DateEditor();
            this.label1 = new Label();
            this.togHuy = new MetroFramework.Controls.Toggle();
            this.cboMaKho = new PrineVo.SydaraComboBox();
            this.cboMaKe = new PrineVo.SydaraComboBox();
            this.cboMaTang = new PrineVo.SydaraComboBox();
            this.cboMaDay = new PrineVo.SydaraComboBox();
            this.btnLuuViTri = new FontAwesome.Sharp.NormalButton();
            this.txtSLTonToiDa = new PrineVo.SydaraNumber();
            this.txtGhiChu = new PrineVo.SydaraTextBox();
            this.txtTenViTri_V = new PrineVo.SydaraTextBox();
            this.txtMaViTri = new PrineVo.SydaraTextBox();
            this.btnF7 = new FontAwesome.Sharp.NormalButton();
            this.btnF8 = new FontAwesome.Sharp.NormalButton();
            this.btnMoRong = new FontAwesome.Sharp.SecondaryButton();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.ctmMenuMore.SuspendLayout();
            this.panel1.SuspendLayout();
            this.grpSelectedViTri.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnESC
            // 
            this.btnESC.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnESC.FlatAppearance.BorderSize = 0;
            this.btnESC.Location = new System.Drawing.Point(1309, 8);
            // 
            // btnF4
            // 
            this.btnF4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnF4.FlatAppearance.BorderSize = 0;
            this.btnF4.Location = new System.Drawing.Point(1106, 7);
            this.btnF4.Size = new System.Drawing.Size(62, 34);
            this.btnF4.UseVisualStyleBackColor = false;
            this.btnF4.Visible = false;
            // 
            // btnF5
            // 
            this.btnF5.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnF5.FlatAppearance.BorderSize = 0;
            this.btnF5.Location = new System.Drawing.Point(1018, 8);
            this.btnF5.Size = new System.Drawing.Size(62, 33);
            this.btnF5.UseVisualStyleBackColor = false;
            // 
            // btnF2
            // 
            this.btnF2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnF2.FlatAppearance.BorderSize = 0;
            this.btnF2.Location = new System.Drawing.Point(930, 8);
            this.btnF2.Size = new System.Drawing.Size(62, 33);
            this.btnF2.UseVisualStyleBackColor = false;
            // 
            // btnF3
            // 
            this.btnF3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnF3.FlatAppearance.BorderSize = 0;
            this.btnF3.Location = new System.Drawing.Point(820, 7);
            this.btnF3.Size = new System.Drawing.Size(73, 35);
            this.btnF3.Visible = false;
            // 
            // btnRefresh
            // 
            this.btnRefresh.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.Location = new System.Drawing.Point(723, 8);
            this.btnRefresh.Size = new System.Drawing.Size(85, 33);
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1392, 1);
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowAddNew = true;
            this.g.AllowDelete = true;
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(5, 83);
            this.g.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips | C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn;
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.MouseOver;
            this.g.Size = new System.Drawing.Size(967, 682);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 102;
            this.g.MouseClick += g_MouseClick;
            // 
            // txtTimKiem
            // 
            // 
            // 
            // 
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(361, 1);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.g = this.g;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new System.Drawing.Point(3, 3);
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
            this.txtTimKiem.Size = new System.Drawing.Size(383, 23);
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
            this.lblTenDM.Location = new System.Drawing.Point(392, 3);
            this.lblTenDM.Name = "lblTenDM";
            this.lblTenDM.Size = new System.Drawing.Size(94, 25);
            this.lblTenDM.TabIndex = 105;
            this.lblTenDM.Text = "Vị trí kho";
            // 
            // ctmMenuMore
            // 
            this.ctmMenuMore.BackColor = System.Drawing.Color.White;
            this.ctmMenuMore.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmMenuMore.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsMoreDrillDown,
            this.tlsUpdateOnHand});
            this.ctmMenuMore.Name = "ctmMenuBottom";
            this.ctmMenuMore.Size = new System.Drawing.Size(335, 80);
            // 
            // tlsMoreDrillDown
            // 
            this.tlsMoreDrillDown.Image = ((System.Drawing.Image)(resources.GetObject("tlsMoreDrillDown.Image")));
            this.tlsMoreDrillDown.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsMoreDrillDown.Name = "tlsMoreDrillDown";
            this.tlsMoreDrillDown.Size = new System.Drawing.Size(334, 38);
            this.tlsMoreDrillDown.Tag = "n";
            this.tlsMoreDrillDown.Text = "Tự động sinh vị trí theo dãy, tầng, kệ";
            this.tlsMoreDrillDown.Click += new System.EventHandler(this.tlsMoreDrillDown_Click);
            // 
            // tlsUpdateOnHand
            // 
            this.tlsUpdateOnHand.Name = "tlsUpdateOnHand";
            this.tlsUpdateOnHand.Size = new System.Drawing.Size(334, 38);
            this.tlsUpdateOnHand.Text = "Cập nhật tồn hiện tại";
            this.tlsUpdateOnHand.Click += new System.EventHandler(this.tlsUpdateOnHand_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.lblTenDM);
            this.panel1.Controls.Add(this.txtTimKiem);
            this.panel1.Location = new System.Drawing.Point(4, 49);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1378, 29);
            this.panel1.TabIndex = 1514;
            // 
            // grpSelectedViTri
            // 
            this.grpSelectedViTri.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpSelectedViTri.Controls.Add(this.prvQrCode);
            this.grpSelectedViTri.Controls.Add(this.txtMaNVLap);
            this.grpSelectedViTri.Controls.Add(this.dtpNgayHT);
            this.grpSelectedViTri.Controls.Add(this.label1);
            this.grpSelectedViTri.Controls.Add(this.togHuy);
            this.grpSelectedViTri.Controls.Add(this.cboMaKho);
            this.grpSelectedViTri.Controls.Add(this.cboMaKe);
            this.grpSelectedViTri.Controls.Add(this.cboMaTang);
            this.grpSelectedViTri.Controls.Add(this.cboMaDay);
            this.grpSelectedViTri.Controls.Add(this.btnLuuViTri);
            this.grpSelectedViTri.Controls.Add(this.txtSLTonToiDa);
            this.grpSelectedViTri.Controls.Add(this.txtGhiChu);
            this.grpSelectedViTri.Controls.Add(this.txtTenViTri_V);
            this.grpSelectedViTri.Controls.Add(this.txtMaViTri);
            this.grpSelectedViTri.Location = new System.Drawing.Point(975, 53);
            this.grpSelectedViTri.Name = "grpSelectedViTri";
            this.grpSelectedViTri.Size = new System.Drawing.Size(404, 712);
            this.grpSelectedViTri.TabIndex = 1520;
            this.grpSelectedViTri.TabStop = false;
            this.grpSelectedViTri.Text = "Vị trí đang chọn";
            // 
            // prvQrCode
            // 
            this.prvQrCode.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.prvQrCode.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.prvQrCode.BackColor = System.Drawing.Color.White;
            this.prvQrCode.Buttons = ((FastReport.PreviewButtons)((FastReport.PreviewButtons.Print | FastReport.PreviewButtons.Save)));
            this.prvQrCode.Clouds = FastReport.PreviewClouds.None;
            this.prvQrCode.Exports = FastReport.PreviewExports.None;
            this.prvQrCode.Font = new System.Drawing.Font("Tahoma", 8F);
            this.prvQrCode.Location = new System.Drawing.Point(11, 359);
            this.prvQrCode.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.prvQrCode.Name = "prvQrCode";
            this.prvQrCode.PageOffset = new System.Drawing.Point(1, 1);
            this.prvQrCode.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.prvQrCode.SaveInitialDirectory = null;
            this.prvQrCode.Size = new System.Drawing.Size(387, 338);
            this.prvQrCode.TabIndex = 23;
            this.prvQrCode.UIStyle = FastReport.Utils.UIStyle.VistaGlass;
            // 
            // txtMaNVLap
            // 
            this.txtMaNVLap.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMaNVLap.aaLabelWidth = 90;
            this.txtMaNVLap.aaMultiline = false;
            this.txtMaNVLap.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtMaNVLap.AllowEdit = false;
            this.txtMaNVLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaNVLap.BackColor = System.Drawing.Color.White;
            this.txtMaNVLap.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMaNVLap.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaNVLap.Label = "Người tạo";
            this.txtMaNVLap.Location = new System.Drawing.Point(215, 191);
            this.txtMaNVLap.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtMaNVLap.MaxLength = 0;
            this.txtMaNVLap.Name = "txtMaNVLap";
            this.txtMaNVLap.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtMaNVLap.Size = new System.Drawing.Size(185, 26);
            this.txtMaNVLap.TabIndex = 21;
            // 
            // dtpNgayHT
            // 
            this.dtpNgayHT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHT.BackColor = System.Drawing.Color.White;
            this.dtpNgayHT.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayHT.Label = "Ngày tạo";
            this.dtpNgayHT.Location = new System.Drawing.Point(8, 189);
            this.dtpNgayHT.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dtpNgayHT.Name = "dtpNgayHT";
            this.dtpNgayHT.Size = new System.Drawing.Size(200, 33);
            this.dtpNgayHT.TabIndex = 20;
            this.dtpNgayHT.UseCustomBackColor = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(274, 221);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(34, 18);
            this.label1.TabIndex = 19;
            this.label1.Text = "Hủy";
            // 
            // togHuy
            // 
            this.togHuy.AutoSize = true;
            this.togHuy.Location = new System.Drawing.Point(310, 218);
            this.togHuy.MinimumSize = new System.Drawing.Size(40, 22);
            this.togHuy.Name = "togHuy";
            this.togHuy.Size = new System.Drawing.Size(40, 22);
            this.togHuy.TabIndex = 18;
            this.togHuy.UseVisualStyleBackColor = true;
            // 
            // cboMaKho
            // 
            this.cboMaKho.aaLabel = "Kho";
            this.cboMaKho.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKho.BackColor = System.Drawing.Color.White;
            this.cboMaKho.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaKho.Label = "Kho";
            this.cboMaKho.Location = new System.Drawing.Point(8, 21);
            this.cboMaKho.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKho.Name = "cboMaKho";
            this.cboMaKho.Size = new System.Drawing.Size(390, 25);
            this.cboMaKho.TabIndex = 17;
            // 
            // cboMaKe
            // 
            this.cboMaKe.aaLabel = "Kệ";
            this.cboMaKe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKe.BackColor = System.Drawing.Color.White;
            this.cboMaKe.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaKe.Label = "Kệ";
            this.cboMaKe.Location = new System.Drawing.Point(8, 99);
            this.cboMaKe.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKe.Name = "cboMaKe";
            this.cboMaKe.Size = new System.Drawing.Size(390, 25);
            this.cboMaKe.TabIndex = 14;
            // 
            // cboMaTang
            // 
            this.cboMaTang.aaLabel = "Tầng";
            this.cboMaTang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaTang.BackColor = System.Drawing.Color.White;
            this.cboMaTang.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaTang.Label = "Tầng";
            this.cboMaTang.Location = new System.Drawing.Point(8, 73);
            this.cboMaTang.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaTang.Name = "cboMaTang";
            this.cboMaTang.Size = new System.Drawing.Size(390, 25);
            this.cboMaTang.TabIndex = 13;
            // 
            // cboMaDay
            // 
            this.cboMaDay.aaLabel = "Dãy kho";
            this.cboMaDay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaDay.BackColor = System.Drawing.Color.White;
            this.cboMaDay.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaDay.Label = "Dãy kho";
            this.cboMaDay.Location = new System.Drawing.Point(8, 47);
            this.cboMaDay.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaDay.Name = "cboMaDay";
            this.cboMaDay.Size = new System.Drawing.Size(390, 25);
            this.cboMaDay.TabIndex = 12;
            // 
            // btnLuuViTri
            // 
            this.btnLuuViTri.BackColor = System.Drawing.Color.White;
            this.btnLuuViTri.BorderRadius = 5;
            this.btnLuuViTri.BorderSize = 1;
            this.btnLuuViTri.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnLuuViTri.FlatAppearance.BorderSize = 0;
            this.btnLuuViTri.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLuuViTri.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLuuViTri.ForeColor = System.Drawing.Color.Gray;
            this.btnLuuViTri.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnLuuViTri.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnLuuViTri.IconSize = 22;
            this.btnLuuViTri.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLuuViTri.Kind = FontAwesome.Sharp.ButtonKind.Info;
            this.btnLuuViTri.Location = new System.Drawing.Point(110, 319);
            this.btnLuuViTri.Name = "btnLuuViTri";
            this.btnLuuViTri.Padding = new System.Windows.Forms.Padding(1);
            this.btnLuuViTri.Size = new System.Drawing.Size(123, 34);
            this.btnLuuViTri.TabIndex = 11;
            this.btnLuuViTri.Text = "Cập nhật vị trí";
            this.btnLuuViTri.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnLuuViTri.UseVisualStyleBackColor = false;
            this.btnLuuViTri.Click += new System.EventHandler(this.btnLuuViTri_Click);
            // 
            // txtSLTonToiDa
            // 
            this.txtSLTonToiDa.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtSLTonToiDa.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSLTonToiDa.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSLTonToiDa.BackColor = System.Drawing.Color.White;
            this.txtSLTonToiDa.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSLTonToiDa.Label = "Tồn tối đa";
            this.txtSLTonToiDa.Location = new System.Drawing.Point(8, 219);
            this.txtSLTonToiDa.Name = "txtSLTonToiDa";
            this.txtSLTonToiDa.Size = new System.Drawing.Size(200, 26);
            this.txtSLTonToiDa.TabIndex = 10;
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtGhiChu.aaMultiline = true;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.White;
            this.txtGhiChu.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtGhiChu.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGhiChu.Label = "Ghi chú";
            this.txtGhiChu.Location = new System.Drawing.Point(9, 250);
            this.txtGhiChu.MaxLength = 0;
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.Size = new System.Drawing.Size(390, 63);
            this.txtGhiChu.TabIndex = 5;
            this.txtGhiChu.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtGhiChu_aaTextChanged);
            // 
            // txtTenViTri_V
            // 
            this.txtTenViTri_V.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtTenViTri_V.aaMultiline = false;
            this.txtTenViTri_V.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenViTri_V.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenViTri_V.BackColor = System.Drawing.Color.White;
            this.txtTenViTri_V.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtTenViTri_V.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenViTri_V.Label = "Tên vị trí";
            this.txtTenViTri_V.Location = new System.Drawing.Point(8, 159);
            this.txtTenViTri_V.MaxLength = 0;
            this.txtTenViTri_V.Name = "txtTenViTri_V";
            this.txtTenViTri_V.Size = new System.Drawing.Size(391, 26);
            this.txtTenViTri_V.TabIndex = 1;
            // 
            // txtMaViTri
            // 
            this.txtMaViTri.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMaViTri.aaMultiline = false;
            this.txtMaViTri.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaViTri.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaViTri.BackColor = System.Drawing.Color.White;
            this.txtMaViTri.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMaViTri.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaViTri.Label = "Mã vị trí";
            this.txtMaViTri.Location = new System.Drawing.Point(8, 127);
            this.txtMaViTri.MaxLength = 0;
            this.txtMaViTri.Name = "txtMaViTri";
            this.txtMaViTri.Size = new System.Drawing.Size(390, 26);
            this.txtMaViTri.TabIndex = 0;
            // 
            // btnF7
            // 
            this.btnF7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF7.BackColor = System.Drawing.Color.White;
            this.btnF7.BorderRadius = 5;
            this.btnF7.BorderSize = 1;
            this.btnF7.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnF7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF7.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF7.ForeColor = System.Drawing.Color.Gray;
            this.btnF7.IconChar = FontAwesome.Sharp.IconChar.Upload;
            this.btnF7.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF7.IconSize = 22;
            this.btnF7.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF7.Kind = FontAwesome.Sharp.ButtonKind.Success;
            this.btnF7.Location = new System.Drawing.Point(594, 7);
            this.btnF7.Name = "btnF7";
            this.btnF7.Padding = new System.Windows.Forms.Padding(1);
            this.btnF7.Size = new System.Drawing.Size(108, 34);
            this.btnF7.TabIndex = 1521;
            this.btnF7.Text = "Import(F7)";
            this.btnF7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF7.UseVisualStyleBackColor = false;
            this.btnF7.Click += new System.EventHandler(this.btnF7_Click);
            // 
            // btnF8
            // 
            this.btnF8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF8.BackColor = System.Drawing.Color.White;
            this.btnF8.BorderRadius = 5;
            this.btnF8.BorderSize = 1;
            this.btnF8.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnF8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF8.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF8.ForeColor = System.Drawing.Color.Gray;
            this.btnF8.IconChar = FontAwesome.Sharp.IconChar.Download;
            this.btnF8.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF8.IconSize = 22;
            this.btnF8.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF8.Kind = FontAwesome.Sharp.ButtonKind.Primary;
            this.btnF8.Location = new System.Drawing.Point(467, 7);
            this.btnF8.Name = "btnF8";
            this.btnF8.Padding = new System.Windows.Forms.Padding(1);
            this.btnF8.Size = new System.Drawing.Size(121, 34);
            this.btnF8.TabIndex = 1522;
            this.btnF8.Text = "Export(F8)";
            this.btnF8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF8.UseVisualStyleBackColor = false;
            this.btnF8.Click += new System.EventHandler(this.btnF8_Click);
            // 
            // btnMoRong
            // 
            this.btnMoRong.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMoRong.BackColor = System.Drawing.Color.White;
            this.btnMoRong.BorderRadius = 5;
            this.btnMoRong.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMoRong.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnMoRong.IconChar = FontAwesome.Sharp.IconChar.SquareCaretRight;
            this.btnMoRong.IconColor = System.Drawing.Color.DarkGray;
            this.btnMoRong.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnMoRong.IconSize = 22;
            this.btnMoRong.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMoRong.Kind = FontAwesome.Sharp.ButtonKind.Secondary;
            this.btnMoRong.Location = new System.Drawing.Point(1206, 7);
            this.btnMoRong.Name = "btnMoRong";
            this.btnMoRong.Padding = new System.Windows.Forms.Padding(1);
            this.btnMoRong.Size = new System.Drawing.Size(93, 34);
            this.btnMoRong.TabIndex = 1523;
            this.btnMoRong.Text = "Mở rộng";
            this.btnMoRong.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnMoRong.UseVisualStyleBackColor = false;
            this.btnMoRong.Click += new System.EventHandler(this.btnMoRong_Click);
            // 
            // S00F_ViTriKho
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1384, 770);
            this.Controls.Add(this.btnMoRong);
            this.Controls.Add(this.btnF7);
            this.Controls.Add(this.btnF8);
            this.Controls.Add(this.grpSelectedViTri);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.g);
            this.Controls.Add(this.cboRef);
            this.Name = "S00F_ViTriKho";
            this.Text = "Vị trí kho";
            this.Load += new System.EventHandler(this.S00F_DMChung_Load);
            this.Controls.SetChildIndex(this.cboRef, 0);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.grpSelectedViTri, 0);
            this.Controls.SetChildIndex(this.btnF8, 0);
            this.Controls.SetChildIndex(this.btnF7, 0);
            this.Controls.SetChildIndex(this.btnMoRong, 0);
            this.Controls.SetChildIndex(this.btnF4, 0);
            this.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.btnF2, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ctmMenuMore.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.grpSelectedViTri.ResumeLayout(false);
            this.grpSelectedViTri.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Location grid. Its DataSource is the DataTable from GetList, and ApplyLocationFilter
        /// filters that table's DefaultView.
        /// </summary>
        private PrineVo.AdaGrid g;
        private PrineVo.SydaraSearch txtTimKiem;
        private PrineVo.SydaraComboBox cboRef;
        private System.Windows.Forms.Label lblTenDM;
        public System.Windows.Forms.ContextMenuStrip ctmMenuMore;
        public System.Windows.Forms.ToolStripMenuItem tlsMoreDrillDown;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStripMenuItem tlsUpdateOnHand;
        private System.Windows.Forms.GroupBox grpSelectedViTri;
        private FontAwesome.Sharp.NormalButton btnLuuViTri;
        private PrineVo.SydaraNumber txtSLTonToiDa;
        private PrineVo.SydaraTextBox txtGhiChu;
        private PrineVo.SydaraTextBox txtTenViTri_V;
        private PrineVo.SydaraTextBox txtMaViTri;
        private PrineVo.SydaraComboBox cboMaDay;
        private PrineVo.SydaraComboBox cboMaKe;
        private PrineVo.SydaraComboBox cboMaTang;
        private FontAwesome.Sharp.NormalButton btnF7;
        private FontAwesome.Sharp.NormalButton btnF8;
        private FontAwesome.Sharp.SecondaryButton btnMoRong;
        private PrineVo.SydaraComboBox cboMaKho;
        private MetroFramework.Controls.Toggle togHuy;
        private System.Windows.Forms.Label label1;
        private PrineVo.DateEditor dtpNgayHT;
        private PrineVo.TextEditor txtMaNVLap;
        private FastReport.Preview.PreviewControl prvQrCode;

        #endregion
    }
}
