/*
 * Base dialog for searching and picking documents, driven by the ReportDef carried in its
 * SearchRequest. On Load it configures the grid and builds filter controls from that ReportDef. It
 * then lets the request prefill them through SetParam and loads the list: GetList fetches a
 * DataTable and BindInfo binds it to grid g. GetParam reads a filter value back by field name,
 * from the date range or from a dynamic filter control. Subclasses plug in through the virtual
 * hooks: OnSetup, ConfigureListGrid, ChonChungTu and the click hooks. Grid edits and selection
 * changes keep the "Đã chọn" count current. When MultipleMode is true, a boolean "Chon" column is
 * added and is the only editable column.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Controls.Grid;
using PrineVo.Reports;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Brush = System.Drawing.Brush;


// Shared search/select dialog layout.

namespace EvteRo.Pos_Common
{
    public partial class SearchChungTuBase : MetroFramework.Forms.MetroForm
    {
        public SydaraSearch txtTimKiem;
        public FlatGrid g;
        protected FlatGridFooter gFooter;
        protected Panel grpDynamicFilter;
        protected Label lblMultipleMode;
        protected PictureBox lblLoading;
        protected SydaraDateRangePickerEditor dtpNgay;
        protected FlatButton btnF6;
        protected FlatButton btnChonCT;
        protected FontAwesome.Sharp.SecondaryButton btnESC;
        protected Panel pnlInfo;
        protected Label lblInfo;
        protected FontAwesome.Sharp.IconPictureBox icoInfo;
        protected Panel pnlBody;
        protected Panel pnlMain;
        protected SplitContainer splitMain;
        protected Panel pnlList;
        protected Panel pnlListHeader;
        protected Label lblListTitle;
        protected Label lblDaChonPhieu;
        protected AdaCheckBox chkChonTatCa;
        protected Panel pnlFilter;
        protected TableLayoutPanel tblFilterActions;
        protected Panel pnlFilterGapTop;
        protected Label lblFilterTitle;

        /// <summary>
        /// Reads through Request, so it is usable once the constructor has run; a null request is
        /// replaced there with one holding an empty ReportDef.
        /// </summary>
        protected ReportDef ReportMaster => Request.ReportMaster;

        protected SearchRequest Request { get; set; }

        public SearchChungTuBase() : this(null) { }

        public SearchChungTuBase(SearchRequest request)
        {
            // Mono scales a form's controls at each ResumeLayout after AutoScaleDimensions is set,
            // so the subclass's InitializeComponent scaled these controls twice (the form once) and
            // put the Top|Right buttons past the right edge; the scaling waits for Load (once).
            if (Type.GetType("Mono.Runtime") != null) SuspendLayout();
            InitializeComponent();
            Request = request ?? new SearchRequest
            {
                ReportMaster = new ReportDef()
            };
        }

        /// <summary>
        /// When overridden to false, no "Chon" column is added, the select-all box is hidden and
        /// the whole grid stays read-only.
        /// </summary>
        protected virtual bool MultipleMode => true;

        /// <summary>
        /// TuNgay and DenNgay come from the date range as SQL values. Any other field matches the
        /// first dynamic filter control whose name ends with it, so field "Kho" would match a
        /// control named "cboMaKho". Returns null when nothing matches.
        /// </summary>
        protected object GetParam(string field)
        {
            if ("TuNgay".Equals(field)) return DateUtils.SqlValue(dtpNgay.Start);
            if ("DenNgay".Equals(field)) return DateUtils.SqlValue(dtpNgay.End);
            foreach (Control control in grpDynamicFilter.Controls)
            {
                if (control.Name.EndsWith(field))
                {
                    return UIForms.GetValue(control);
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same suffix match as GetParam but only over the dynamic filters, sets just the
        /// first match, and does nothing when none matches.
        /// </summary>
        private void SetParam(string field, object value)
        {
            foreach (Control control in grpDynamicFilter.Controls)
            {
                if (control.Name.EndsWith(field))
                {
                    UIForms.SetFieldToControl(control, value);
                    break;
                }
            }
        }

        /// <summary>
        /// Order matters here. OnSetup runs before SplitHalf so a subclass can expand Panel2 first.
        /// The filter controls must exist in grpDynamicFilter before Request.SetParam fills them.
        /// LoadList comes last so the first fetch sees the prefilled values.
        /// </summary>
        private void SearchChungTuBase_Load(object sender, EventArgs e)
        {
            if (Type.GetType("Mono.Runtime") != null) ResumeLayout(false);
            // Maximized as on Windows: under Mono without a window manager (Xvfb) nothing maximizes it, and it opened
            // at its design size past the screen's right edge, 22 px further at each opening.
            if (Type.GetType("Mono.Runtime") != null && WindowState == FormWindowState.Maximized) Bounds = Screen.FromControl(this).WorkingArea;
            // The Mono layout and bounds fixes above still run in the designer; only the data
            // setup is skipped.
            if (this.DesignMode) return;

            lblMultipleMode.Text = MultipleMode ? "Chọn nhiều phiếu" : "Chọn một phiếu";
            chkChonTatCa.Visible = MultipleMode;
            g.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            g.GridViewName = ReportMaster.GridName;
            g.AllowGridSetting = !string.IsNullOrEmpty(ReportMaster.GridName);

            OnSetup();
            SplitHalf();

            ReportMaster.getTuNgay = () => dtpNgay.Start;
            ReportMaster.getDenNgay = () => dtpNgay.End;
            UseSearchComboBox(ReportMaster);
            ReportProcessor.SetupControlsHorizontal(ReportMaster, grpDynamicFilter);
            UpdateSelection();
            Request.SetParam?.Invoke(SetParam);
            LoadList();
        }

        protected virtual void OnSetup()
        {
        }


        /// <summary>
        /// Splits the two panels evenly when Panel2 is shown: Height 659 and SplitterWidth 12 give
        /// (659 - 12) / 2 = 323, and both halves clear the 120 minimum, so SplitterDistance becomes
        /// 323. It leaves the split alone if either half would fall below its minimum.
        /// </summary>
        private void SplitHalf()
        {
            if (splitMain.Panel2Collapsed)
            {
                return;
            }

            int topHeight = (splitMain.Height - splitMain.SplitterWidth) / 2;

            if (topHeight < splitMain.Panel1MinSize ||
                splitMain.Height - splitMain.SplitterWidth - topHeight < splitMain.Panel2MinSize)
            {
                return;
            }

            splitMain.SplitterDistance = topHeight;
        }

        /// <summary>
        /// Only fills in combo parameters left unset; an explicit true or false from the ReportDef
        /// is kept.
        /// </summary>
        private static void UseSearchComboBox(ReportDef report)
        {
            foreach (var item in report.Parameters.OfType<ReportParamComboBox>())
            {
                if (!item.UseSearchComboBox.HasValue)
                {
                    item.UseSearchComboBox = true;
                }
            }
        }

        /// <summary>
        /// GetList runs inside TalriRo.Utils.Run, and the result is passed back through Invoke
        /// before the spinner is hidden and the grid is touched.
        /// </summary>
        protected void LoadList()
        {
            lblLoading.Visible = true;
            TalriRo.Utils.Run(() =>
            {
                var dt = GetList();
                Invoke(new MethodInvoker(() =>
                {
                    lblLoading.Visible = false;
                    BindInfo(dt);
                }));
            });
        }

        /// <summary>
        /// Any "Chon" column from the query is dropped. In multiple mode a fresh bool column is
        /// inserted at position 0, so every reload starts with nothing ticked.
        /// </summary>
        private DataTable GetList()
        {
            DataTable dt = (DataTable)ReportProcessor.FetchData(ReportMaster, this);
            //clear if has default column "Chon"
            if (dt.Columns.Contains("Chon"))
            {
                dt.Columns.Remove("Chon");
            }
            if (MultipleMode)
            {
                dt.AddColumn("Chon", typeof(bool)).SetOrdinal(0);
            }
            return dt;
        }

        /// <summary>
        /// Redraw is turned back on in finally, so a failing format step does not leave the grid
        /// frozen. The select-all box and the count are reset afterwards because the old rows are
        /// gone.
        /// </summary>
        private void BindInfo(DataTable dt)
        {
            g.Redraw = false;
            try
            {
                g.DataSource = dt;
                g.SetFormatGrid();
                ConfigureListGrid();
                UseSelectOnly(g);
                ApplyDefaultSort();
            }
            finally
            {
                g.Redraw = true;
            }

            chkChonTatCa.Checked = false;
            UpdateSelection();
        }


        /// <summary>
        /// Sorts only if an NgayLap column exists. Ascending is used only when the setting trims to
        /// "ASC" in any case; null, empty or any other text gives descending.
        /// </summary>
        private void ApplyDefaultSort()
        {
            if (!g.Columns.Contains("NgayLap"))
            {
                return;
            }

            var order = ThamSoHeThong.BangKeSortAscTheoUser;
            bool ascending = !string.IsNullOrEmpty(order)
                             && "ASC".Equals(order.Trim(), StringComparison.OrdinalIgnoreCase);
            g.SortByColumn("NgayLap", ascending ? ListSortDirection.Ascending : ListSortDirection.Descending);
        }

        protected virtual void ConfigureListGrid()
        {
        }


        /// <summary>
        /// Removing the handler before adding it keeps repeated calls, one per BindInfo, from
        /// stacking duplicate FormatApplied handlers.
        /// </summary>
        protected static void UseSelectOnly(FlatGrid grid)
        {
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.FormatApplied -= SelectOnlyGrid_FormatApplied;
            grid.FormatApplied += SelectOnlyGrid_FormatApplied;
            ApplySelectOnly(grid);
        }

        private static void SelectOnlyGrid_FormatApplied(object sender, EventArgs e)
        {
            if (sender is FlatGrid grid)
            {
                ApplySelectOnly(grid);
            }
        }

        /// <summary>
        /// The grid is editable only if it has a "Chon" column. Even then every column except
        /// "Chon", matched ignoring case, stays read-only, so reapplying after each format keeps
        /// users from editing data.
        /// </summary>
        private static void ApplySelectOnly(FlatGrid grid)
        {
            bool hasSelectColumn = grid.Columns.Contains("Chon");
            grid.ReadOnly = !hasSelectColumn;
            foreach (DataGridViewColumn column in grid.Columns)
            {
                column.ReadOnly = !"Chon".Equals(column.Name, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Gives an empty list when no table is bound or SelectedRowsList throws, so the count
        /// label can be refreshed at any time.
        /// </summary>
        protected static List<DataRow> SafeSelectedRows(FlatGrid grid)
        {
            if (grid.Table == null)
            {
                return new List<DataRow>();
            }
            try
            {
                return grid.SelectedRowsList;
            }
            catch (Exception ex)
            {
                return new List<DataRow>();
            }
        }

        protected virtual void UpdateSelection()
        {
            lblDaChonPhieu.Text = string.Format("Đã chọn: {0} phiếu", SafeSelectedRows(g).Count);
        }

        protected virtual void OnChonTatCaChanged()
        {
        }

        protected virtual void ChonChungTu()
        {
        }

        protected virtual void OnListDoubleClick()
        {
        }

        protected virtual void OnListMouseClick()
        {
        }

        /// <summary>
        /// FinishEditing commits a half-edited checkbox before MassChange writes the box's state
        /// into "Chon" on every row. Otherwise the pending edit could override the mass change.
        /// </summary>
        private void chkChonTatCa_Click(object sender, EventArgs e)
        {
            if (g.Table == null)
            {
                return;
            }

            if (!MultipleMode)
            {
                return;
            }

            g.FinishEditing(true);
            g.MassChange("Chon", chkChonTatCa.Checked, true);
            UpdateSelection();
            OnChonTatCaChanged();
        }

        /// <summary>
        /// Clears the quick filter text and resets search and regular combo boxes to an empty
        /// value; other filter controls keep their values.
        /// </summary>
        private void btnXoaLoc_Click(object sender, EventArgs e)
        {
            txtTimKiem.Text = "";
            foreach (Control item in grpDynamicFilter.Controls)
            {
                if (item is SearchComboBox cb1)
                {
                    cb1.SelectedValue = "";
                }
                else if (item is SydaraComboBox cb2)
                {
                    cb2.SelectedValue = "";
                }
            }
        }

        private void btnF6_Click(object sender, EventArgs e)
        {
            LoadList();
        }

        private void btnChonCT_Click(object sender, EventArgs e)
        {
            ChonChungTu();
        }

        private void btnESC_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void g_DoubleClick(object sender, EventArgs e)
        {
            OnListDoubleClick();
        }

        private void g_MouseClick(object sender, MouseEventArgs e)
        {
            OnListMouseClick();
        }

        /// <summary>
        /// Ticking a "Chon" cell changes the count, so it is recomputed on every cell change as
        /// well as on selection changes below.
        /// </summary>
        private void g_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            UpdateSelection();
        }

        private void g_SelectionChanged(object sender, EventArgs e)
        {
            UpdateSelection();
        }

    }
}
