/*
 * Lets the user view and edit the stored column settings of one grid, kept in sys_ModuleGrid.
 * ShowSetting calls WithForm before the dialog opens, because the Load handler reads FormName and
 * GridName to fill cboDSGrid with that form's grids. Picking a grid runs LoadFormGrid, which reads
 * the column rows, turns the Mask bits into check columns, adds grouping from the source grid and
 * titles from i18n, and binds the result to g. Saving, deleting a row, filling i18n and refreshing
 * each write to the database through GridDefDb or Db, keyed by GridName.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;

namespace Sydara.Menus
{
    public partial class FormSettingGrid : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// If still empty at Load, this is taken from the part of GridName before the first '|' or
        /// '.', e.g. "FormA.gridB" gives "FormA".
        /// </summary>
        string FormName;
        /// <summary>
        /// LoadFormGrid reads grouping and subtotal values from this grid, but only when the loaded
        /// grid name equals its Options.GridName.
        /// </summary>
        AdaGrid SourceGrid;

        /// <summary>
        /// WithForm must run before the dialog is shown, since the Load handler reads FormName and
        /// GridName.
        /// </summary>
        public static void ShowSetting( Form f, AdaGrid grid)
        {
            var f1 = new FormSettingGrid();
            f1.WithForm(f.Name, grid);
            f1.Owner = f;
            TalriRo.MainUI.ShowDialog(f1);
        }
        public string GridName { get; set; }
        public Action OnSaved { get; set; }
        /// <summary>
        /// When set before Load, this table is bound to g directly and no grid is selected in
        /// cboDSGrid.
        /// </summary>
        public DataTable dt { get; set; }

        public FormSettingGrid()
        {
            InitializeComponent();
        }

        private void GridSettingForm_Load(object sender, EventArgs e)
        {
            txtSearchControl.g = this.g;
            btnSaveFormControl.Enabled = true;

            g.AllowDelete = true;
            g.DeleteRow += new DeleteRowEvent(GGridColumns_OnDeleteRow);

            // These AggregateEnum values back the hidden combo that g_StartEdit uses as the editor
            // for the SubTotal column.
            cboGridSubTotal.DataSource = Enum.GetValues(typeof(C1.Win.C1FlexGrid.AggregateEnum));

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

            // Rows with GridID=0 are grid header rows; LoadFormGrid finds a grid's column rows by
            // joining their GridID to the header's ID. The pattern FormName + ".%" keeps only
            // grids named under this form.
            string sql2 = @"select Code=ColName,Name=ColName
from sys_ModuleGrid g WITH(NOLOCK)
where GridID=0 and ColName like @Form";
            var dt2 = Db.QueryReturnTable(sql2, "@Form", SqlDbType.NVarChar, FormName + ".%");
            foreach (DataRow dr in dt2.Rows)
            {
                // The shown Name is the last '|' segment of the code, e.g. "FormA.grid|Sub" shows
                // "Sub"; AcceptChanges below then marks these edits as unchanged.
                var strs = CoreCols.GetString("Code", dr).Split('|');
                CoreCols.SetValue("Name", dr, strs[strs.Length - 1]);
            }
            dt2.AcceptChanges();

            cboDSGrid.HideCode = true;
            cboDSGrid.DataSource = dt2;

            if (dt != null)
            {
                g.Redraw = false;
                g.DataSource = dt;
                g.SetFormatGrid();
            }
            else
            {
                cboDSGrid.SelectedValue = GridName;
                // Falls back to the first grid when GridName is not among the listed codes.
                if (string.IsNullOrEmpty(cboDSGrid.SelectedValue))
                {
                    cboDSGrid.SelectFirstItem();
                }
            } 
        }

        public void WithForm(string formName, AdaGrid g)
        {
            FormName =formName;
            SourceGrid = g;
            // Options.GridName is preferred; the control's Name is used only when that is null.
            GridName = SourceGrid.Options.GridName ?? SourceGrid.Name;
        }

        public void LoadFormGrid(string gridName)
        {
            // An empty name leaves g bound to whatever it showed before.
            if (string.IsNullOrEmpty(gridName))
            {
                return;
            }
            GridName = gridName;
            // Mask bits map 1 to Visible, 2 to AllowEdit and 4 to NotNull, so Mask 5 gives Visible
            // and NotNull true and AllowEdit false. Visible columns sort first, then by
            // DisplayIndex.
            string sql = @"SELECT c.ID,c.DisplayIndex,c.ColName,Title=i.I18nCaption,c.ColSize,c.Format
    ,Visible=convert(bit, CASE WHEN c.Mask & 1=1 THEN 1 else 0 end)
    ,AllowEdit=convert(bit, CASE WHEN c.Mask & 2=2 THEN 1 else 0 end)
    ,NotNull=convert(bit, CASE WHEN c.Mask & 4=4 THEN 1 else 0 end)
    ,DefaultValue=''
    ,c.CellColor
    ,c.Expression,c.ExpressionRunOnCols,c.GroupLevel,c.SubTotal,c.SubTotalCaption,c.Setting
FROM dbo.sys_ModuleGrid c WITH(NOLOCK) inner join dbo.sys_ModuleGrid g WITH(NOLOCK) ON g.ID = c.GridID and g.ColName=@Grid 
	left join sys_I18n i on g.ColName=i.I18nForm and c.ColName=i.I18nCode
order by convert(bit, CASE WHEN c.Mask & 1=1 THEN 1 else 0 end) desc,c.DisplayIndex";

            DataTable dt = Db.QueryReturnTable(sql, "@Grid", SqlDbType.NVarChar, gridName);

            if (this.SourceGrid != null && gridName.Equals(this.SourceGrid.Options.GridName))
            {
                foreach (var col in SourceGrid.Options.GetCols())
                {
                    // Single quotes are doubled so a column name containing a quote still forms a
                    // valid filter expression.
                    var dr = dt.SelectOne("ColName='" + col.ColName?.Replace("'", "''") + "'");
                    if (dr != null)
                    {
                        // Live values override the stored ones only for columns the source grid
                        // reports as grouped or subtotalled.
                        if (col.IsGroup)
                        {
                            dr["GroupLevel"] = col.GroupLevel;
                        }
                        if (col.HasSubTotal)
                        {
                            dr["SubTotal"] = col.SubTotal;
                            dr["SubTotalCaption"] = col.SubTotalCaption;
                        }
                    }
                }
            }

            var i18n = I18nProvider.GetRemoteTexts(gridName);

            foreach (DataRow dr in dt.Rows)
            {
                ColView.ExpandSetting(dr);
                var colName = CoreCols.GetString("ColName", dr);
                // A remote i18n text wins; otherwise the caption of a same-named column in g, as g
                // stands before the new table is bound, is used.
                i18n.TryGetValue(colName, out var txt);
                if (string.IsNullOrEmpty(txt) && g.Cols.Contains(colName))
                {
                    txt = g.Cols[colName].Caption;
                }
                dr["Title"] = txt;
            }
            dt.AcceptChanges();

            g.Redraw = false;
            g.ExtendLastCol = false;
            g.DataSource = dt;
            g.Options.HideColumns(new string[]
            {
                "ID"
            });
            g.FormatGridView();
            g.Column("DisplayIndex").Caption("#").Width(40);
            g.Column("ColName").Caption("Cột").Width(130).AllowEdit(false);
            g.Column("Format").Caption("Định dạng").Width(100);
            g.Column("ColSize").Caption("Rộng").Width(50);
            g.Column("Visible").Caption("Xem").Width(50);
            g.Column("AllowEdit").Caption("Sửa").Width(50);
            g.Column("NotNull").Caption("Không được để trống").Width(100);
            g.Column("CellColor").Caption("Màu").Width(50);
            g.Column("DefaultValue").Caption("Mặc định").Width(100);
            g.Column("GroupLevel").Caption("Cấp gom nhóm").Width(100);
            g.Column("SubTotal").Caption("Hàm gom nhóm").Width(100);
            g.Column("SubTotalCaption").Caption("Tên gom nhóm").Width(120);
            g.Column("Expression").Caption("Biểu thức").Width(140);
            g.Column("ExpressionRunOnCols").Caption("Cột trigger").Width(140);
            g.Column("Title").Caption("Tên cột").Width(200);
            g.Column("Setting").Caption("Giá trị MD");

        }

        private void cboDSGrid_aaItemChanged(object sender, EventArgs e)
        {
            // For an empty selection GridName is loaded; the call after it then returns at once
            // because its argument is empty.
            if (cboDSGrid.IsEmpty)
            {
                LoadFormGrid(GridName);
            }

            LoadFormGrid(cboDSGrid.SelectedValue);
        }

        private void GGridColumns_OnDeleteRow(C1.Win.C1FlexGrid.Row row)
        {
            DeleteGridColumn(g, row);
        }
        /// <summary>
        /// The column row is removed from the database immediately, by GridName and ColName,
        /// without waiting for the save button.
        /// </summary>
        private void DeleteGridColumn(AdaGrid grid, C1.Win.C1FlexGrid.Row row)
        {
            GridDefDb.RemoveGridViewColumn(GridName, row["ColName"].ToString());
            PrineVo.Views.Msg.DeleteOk("Xóa dòng thành công");
        }

        private void btnSaveFormControl_Click(object sender, EventArgs e)
        {
            // The whole edited table is passed in, and OnSaved runs after SaveGrid returns
            // whatever count it gives.
            var numOk = GridDefDb.SaveGrid(GridName, g.Table);
            
            this.OnSaved?.Invoke();
        }

        private void btnAutoPopulateI18n_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(GridName) || g.Table == null)
            {
                Views.Msg.Warning("Vui lòng chọn lưới cần tạo i18n.");
                return;
            }

            // Commits any cell still in edit so its value is in g.Table before the rows are read.
            g.FinishEditing(false);
            var cols = g.Table.AsEnumerable()
                .Where(row => DataUtil.CanAccess(row))
                .Select(ColView.FromRow)
                .ToList();
            // Only rows passing DataUtil.CanAccess are sent; the grid is then reloaded so newly
            // created titles show up.
            var insertedCount = GridDefDb.AutoPopulateI18n(GridName, cols);
            LoadFormGrid(GridName);
            Views.Msg.SaveOk(insertedCount > 0
                ? string.Format("Đã tạo {0} nội dung i18n còn thiếu.", insertedCount)
                : "Không có nội dung i18n còn thiếu.");
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void chkCheckAllVisible_CheckedChanged(object sender, EventArgs e)
        {
            // Applies the check state to the Visible column through ToggleColumn and allows
            // saving.
            g.ToggleColumn("Visible", chkCheckAllVisible.Checked);
            btnSaveFormControl.Enabled = true;
        }

        private void chkCheckAllAllowEdit_CheckedChanged(object sender, EventArgs e)
        {
            g.ToggleColumn("AllowEdit", chkCheckAllAllowEdit.Checked);
            btnSaveFormControl.Enabled = true;
        }

        private void btnRefeshGrid_Click(object sender, EventArgs e)
        {
            // This button is hidden by default; when used it removes the whole stored definition
            // of the grid and closes the form.
            if (StringUtils.IsNullOrEmpty(GridName))
            {
                return;
            }
            using (DbExecutor dbCommand = Db.Executor())
            {
                var sqlCmd = "SELECT ID FROM dbo.sys_ModuleGrid WHERE ColName = @Grid and GridID = 0";
                var id = dbCommand.ExecQuery_Scalar(
                    sqlCmd, "@Grid", SqlDbType.NVarChar, GridName).ToInt(0);
                // An ID of 0 means no header row was found, so nothing is deleted.
                if(id == 0) return;

                // Column rows that point to the header are deleted first, then the header row
                // itself.
                sqlCmd = "DELETE dbo.sys_ModuleGrid WHERE GridID = @Grid ";
                dbCommand.ExecNonQuery(
                    sqlCmd, "@Grid", SqlDbType.BigInt, id);

                dbCommand.ExecNonQuery(
                    "delete dbo.sys_ModuleGrid where ID=@Grid and GridID = 0", "@Grid", SqlDbType.BigInt, id);
            }
            this.Close();
        }

        private void g_StartEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            var curColName = g.Cols[g.Col].Name;
            // Only the SubTotal column swaps in the AggregateEnum combo as its editor, seeded with
            // the row's current SubTotal text.
            if ("SubTotal".Equals(curColName))
            {
                g.Editor = cboGridSubTotal;
                g.EditorText = CoreCols.GetString("SubTotal", g);
            }
            
        }
    }
}
