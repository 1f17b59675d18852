/*
 * Lets the user choose a grid layout stored in sys_GridView, edit its per-column settings in grid
 * g, and write them back. On load, Setupform fills the combo with the distinct grid names and,
 * when GridName was preset (as ShowSettingForm does), selects it and loads it at once through the
 * button handler. LoadData borrows a display caption from other grids for any column whose caption
 * is just its column name. Saving renumbers DisplayIndex, stores the rows, and drops the cached
 * sys_GridView table.
 */
namespace PrineVo
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;
    using PrineVo;

    public partial class FrmGridViewSetting : SydaraForm
    {
        /// <summary>
        /// Holds the rows bound to g; btnSave_Click saves a sorted copy of this table's
        /// DefaultView, so edits must go through the rows loaded here.
        /// </summary>
        private DataTable dtItem;
        private DataTable dtInfo;

        public string GridName { get; set; }

        public FrmGridViewSetting()
        {
            InitializeComponent();
            dtItem = new DataTable();
            dtInfo = new DataTable();
            // Declares the eight columns shown in g, placed by Index; only ColName is given
            // Allow(0).
            g.Options.WithCols(new List<ColView>
            {
                ColBuilder.Name("ColName", "Cột").Size(100).Index(1).Allow(0).Build(),
                ColBuilder.Name("TenViet", "Tên hiển thị").Size(300).Index(2).Build(),
                ColBuilder.Name("ColSize", "Độ rộng").Size(90).Index(3).Build(),
                ColBuilder.Name("Visible", "Hiện").Size(50).Index(4).Build(),
                ColBuilder.Name("AllowEdit", "Cho sửa").Size(70).Index(5).Build(),
                ColBuilder.Name("NotNull", "Bắt buộc").Size(70).Index(6).Build(),
                ColBuilder.Name("Format", "Định dạng").Size(120).Index(7).Build(),
                ColBuilder.Name("DisplayIndex", "Thứ tự").Size(80).Index(8).Build()
            });
        }

        /// <summary>
        /// Resolves the layout name in three steps: the GridName argument, then the first AdaGrid
        /// directly in form.Controls, then FormName + ".g". A grid named "g1" with no
        /// Options.GridName on a form named "FrmKho" gives "FrmKho.g1".
        /// </summary>
        public static void ShowSettingForm(Form form, string FormName, string GridName)
        {
            FrmGridViewSetting settingForm = new FrmGridViewSetting();
            string gridName = GridName;
            if (string.IsNullOrEmpty(gridName))
            {
                try
                {
                    // First() throws when the form holds no AdaGrid at the top level, and the
                    // empty catch turns that into the FormName fallback below.
                    AdaGrid grid = form.Controls.OfType<AdaGrid>().First();
                    if (grid != null)
                    {
                        gridName = string.IsNullOrEmpty(grid.Options.GridName)
                            ? form.Name + "." + grid.Name
                            : grid.Options.GridName;
                    }
                }
                catch
                {
                }
            }

            if (string.IsNullOrEmpty(gridName))
            {
                gridName = FormName + ".g";
            }

            settingForm.GridName = gridName;
            settingForm.ShowDialog();
        }

        private void Setupform()
        {
            // Code and Name both carry GridViewName, so the combo's value and its text are the
            // same.
            DataTable grids = Db.QueryReturnTable("Select distinct Code = GridViewName, Name = GridViewName from sys_GridView", new object[0]);
            if (grids.Rows.Count == 0)
            {
                return;
            }

            grids.NewRow();
            cboDSGrid.aaDataSource = grids;
            if (!string.IsNullOrEmpty(GridName))
            {
                cboDSGrid.SelectedValue = GridName;
                // Reuses the button handler with null arguments, so an empty selection loads
                // nothing.
                btnLayDuLieu_Click(null, null);
            }
        }

        private void LoadOneItem()
        {
            // Redraw stays off while rebinding and formatting, so g repaints once at the end.
            g.Redraw = false;
            dtItem = LoadData();
            g.DataSource = dtItem;
            GridViewSetting.FormatGridView(g, true);
            g.Redraw = true;
        }

        public DataTable LoadData()
        {
            string gridViewName = cboDSGrid.SelectedValue;
            // For example, if this grid's MaKH caption is "MaKH" while other grids caption MaKH as
            // "Khach hang" and "Ma KH", the caption ranked first by TenViet order is shown. STT
            // never borrows a caption.
            string sql = "WITH cols AS (\n\tSELECT g.ColName,g.TenViet,\n\t\tRANK() OVER (PARTITION BY g.ColName ORDER BY g.TenViet) AS Rank \n\tFROM dbo.sys_GridView g\n\tWHERE g.TenViet <> g.ColName \n\t\tAND g.ColName NOT IN ('STT')\n\t\tAND EXISTS (SELECT 1 FROM dbo.sys_GridView WHERE GridViewName = @GridViewName AND ColName = g.ColName)\n\tGROUP BY g.ColName,g.TenViet\n)\nSelect g.GridViewName,g.ColName,\n\t\tTenViet=CASE WHEN g.TenViet = g.ColName AND ISNULL(cols.TenViet,'')<>'' THEN cols.TenViet ELSE g.TenViet end\n\t,g.TenAnh,g.ColSize,g.Visible,g.AllowEdit,g.NotNull,g.Format,g.DisplayIndex,g.KieuDL\nFROM sys_GridView g \n\tLEFT JOIN (SELECT * FROM cols WHERE RANK = 1) cols ON g.ColName = cols.ColName\nWHERE g.GridViewName=@GridViewName \nORDER by DisplayIndex";
            return Db.QueryReturnTable(sql, new object[] { "@GridViewName", SqlDbType.NVarChar, gridViewName });
        }

        private void FrmGridViewSetting_Load(object sender, EventArgs e)
        {
            Setupform();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                txtTimKiem.Search("");
                string gridViewName = cboDSGrid.SelectedValue;
                DataView view = dtItem.DefaultView;
                // The sorted copy is renumbered from zero, so DisplayIndex values 2, 5 and 9 are
                // saved as 0, 1 and 2; dtItem itself keeps the old numbers.
                view.Sort = "DisplayIndex asc";
                DataTable sorted = view.ToTable();
                int index = 0;
                foreach (DataRow row in sorted.Rows)
                {
                    row["DisplayIndex"] = index++;
                    // Rows with a blank GridViewName get the layout chosen in the combo.
                    if (string.IsNullOrEmpty(TalriRo.Fields.ToRowText(row, "GridViewName", "")))
                    {
                        row["GridViewName"] = gridViewName;
                    }
                }

                bool saved = GridViewSetting.SaveFormatGrid(gridViewName, sorted);
                // The cursor is reset before the early return, so a failed save does not leave the
                // wait cursor showing.
                this.Cursor = Cursors.Default;
                // A rolled-back save has already shown its error, so no success is shown.
                if (!saved) return;
                PrineVo.Views.Msg.SaveOk(null);
                // The cached table is cleared only after a successful save, so later reads pick up
                // the new layout.
                CacheManager.InvalidateTable(DbTable.sys_GridView);
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                PrineVo.Views.Msg.SaveError(ex);
            }
        }

        private void btnLayDuLieu_Click(object sender, EventArgs e)
        {
            // With no grid selected in the combo, the current rows stay as they are.
            if (cboDSGrid.aaValueCode.ToString().Length == 0)
            {
                return;
            }

            LoadOneItem();
        }
    }
}
