/*
 * Maintains report and parameter definitions held as sys_Param rows, along with the report files
 * listed in sys_Report. On load, the form fills its lookup combos and builds a grouped tree of
 * reports, combos and report parameters from a single query. Clicking a tree row fetches the full
 * sys_Param row into drInfo, and LoadSelectedItem then pushes it into the group boxes, the
 * child-parameter grid gParam and the file grid gReportFile. Saving with F4 copies the control
 * values back into drInfo and stamps ModuleName, ReportID and ParentID on the child rows and
 * LoaiBaoCao on the file rows. It writes all three tables in one ExecTranError call and then
 * rebuilds the tree. drInfo is the shared current item: while it is null, saving does nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MetroFramework.Components;
using C1.Win.C1FlexGrid;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using C1.Win.C1FlexGrid;
using PrineVo.Menus;
using PrineVo.Reports;
using C1.Win.C1FlexGrid;

namespace PrineVo.Core.Reports
{
    public partial class FormReportParam : SydaraForm
    {
        private DataRow drInfo = null;
        /// <summary>
        /// Keys are what the ShowMode column stores and Values are the captions; LoadSelectedItem
        /// selects by key and falls back to 0 when the column is empty.
        /// </summary>
        private SortedDictionary<int, string> showModes = new SortedDictionary<int, string> { { 0, "Grid view" }, { 1, "Hide" }, { 2, "Print preview" }};
        /// <summary>
        /// Row index in gTree of the last real item opened; btnF4_Click reselects it after the tree
        /// is rebuilt.
        /// </summary>
        private int currentTreeNode = 1;

        public FormReportParam()
        {
            InitializeComponent();
			
			gReportFile.Options.WithCols(new List<ColView>
            {
		        ColBuilder.Name("ViTri","Vị trí").Size(50).Index(1).Build(),
		        ColBuilder.Name("FileReport","Tên file").Size(200).Index(1).Build(),
		        ColBuilder.Name("TenReport_V","Tên báo cáo").Size(250).Index(2).Build()
			});
            // ParamTypeValue is not a sys_Param column; FormatGridParam adds it to each loaded
            // table as a display copy of ParamType.
            gParam.Options.WithCols(new List<ColView>
            {
                ColBuilder.Name("DisplayOrder","Vị trí").Size(50).Index(1).Build(),
                ColBuilder.Name("ParamName","Mã tham số").Size(100).Index(2).Build(),
                ColBuilder.Name("ParamTitle","Tên tham số").Size(200).Index(3).Build(),
                ColBuilder.Name("ParamTypeValue","Loại tham số").Size(100).Index(4).Build(),
                ColBuilder.Name("BindTo","Tham chiếu combo").Size(120).Index(5).Build(),
                ColBuilder.Name("ParamSqlDbType","SqlDbType").Size(100).Index(6).Build(),
                ColBuilder.Name("ParamDefaultValue","Giá trị MĐ").Size(150).Index(7).Build(),
            });
        }
		
        private void FormReportParam_Load(object sender, EventArgs e)
        {
            // Links the search box to the tree; LoadTree reapplies any search text after each
            // rebind, because rebinding shows every row again.
            txtSearch.g = gTree;
            LoadData();
            LoadTree();
        }

        private void LoadData()
        {
            // Stays read-only until LoadSelectedItem loads a type 1 or type 2 item.
            gParam.AllowEditing = false;
            cboShowMode.DisplayMember = "Value";
            cboShowMode.ValueMember = "Key";
            // A BindingSource over the dictionary exposes KeyValuePair items, which is why the
            // members are "Key" and "Value".
            cboShowMode.DataSource = new BindingSource(showModes, null);
            cboGridSqlDbType.DataSource = Enum.GetValues(typeof(SqlDbType));
            cboParamSqlDbType.DataSource = Enum.GetValues(typeof(SqlDbType));
            cboGridParamType.DataSource = Enum.GetValues(typeof(ReportParamType));

            cboParentID.aaInsertRowNull = true;
            var moduleForm = DbFuncs.GetAppForms(false);
            cboParentID.DataSource = moduleForm;

            cboModuleName.aaInsertRowNull = true;
            cboModuleName.DisplayColumnName = "Name";
			cboModuleName.ValueColumnName = "Code";	
            cboModuleName.DataSource = ModuleRegistry.LoadAccessibleModules();
            cboModuleName.ShowName = false;

            cboBindTo.aaInsertRowNull = true;
            // Offers only type 2 rows without a ParentID as bind targets, which is the same filter
            // the combos CTE in LoadTree uses.
            cboBindTo.AddSQL("select Code=ParamName,Name=ParamTitle from sys_Param p where (ParamType =2 and isnull(ParentID,'')='')");
            cboGridBindTo.aaInsertRowNull = true;
            cboGridBindTo.AddSQL("select Code=ParamName,Name=ParamTitle from sys_Param p where (ParamType =2 and isnull(ParentID,'')='')");
            // Picking a row writes its code into the active gParam editor; clearing the pick (null
            // row) writes an empty string, which empties the BindTo cell.
            cboGridBindTo.OnSelectedItem = (dr) =>
            {
                if (dr == null)
                    gParam.EditorText = "";
                else

                    gParam.EditorText = cboGridBindTo.SelectedValue;
            };
            // Suggests existing stored procedure names (sysobjects type 'P') as the user types a
            // store name.
            Db.ExecTran(db =>
            {
                txtStoreName.AddSuggestSource(db.GetColValues("SELECT name FROM dbo.sysobjects WHERE type = 'P' and name not like 'dt_%'"));
            });
        }

        private void LoadTree()
		{// Chọn lại node
		    // Holds the current row index (not a column) so the same row can be selected again
		    // after rebinding.
		    int col = gTree.Row;;
			
			// modules lists enabled modules, except two excluded by name, plus a synthetic "Combo"
			// group whose ModuleName is empty. reports joins type 1 rows to it by ModuleName, and
			// combos joins type 2 rows without a parent. reportparams takes type 2 or 3 rows with
			// no BindTo whose ParentID equals a report's ParamName, and inherits that report's
			// Level01. For example, parameter P1 with ParentID 'R1' appears under the same module
			// group as report R1.
			string sql =
            @"with modules AS (
    SELECT ModuleName Level01,a.Title Level01Name, a.ModuleName ModuleName,a.Title ModuleCaption
	,a.ModuleName ParamName, a.Title ParamTitle, 0 ParamID
    FROM sys_Module a WHERE a.Enabled = 1 and a.ModuleName not in (N'lblCN1HeThong', N'lblCN2DanhMuc')
	UNION ALL
    select '' Level01,'Combo' Level01Name,'' ModuleName,'Combo' ModuleCaption, '' ParamName, 'Combo' ControlCaption, 0 ParamID
), reports as (
   select m.Level01,m.Level01Name,isnull(p.ParamName,'') ModuleName, isnull(p.ParamTitle,'') ModuleCaption, 
   p.ParamName, p.ParamTitle, p.ParamID
   from  sys_Param p  join modules m on isnull(p.ModuleName,'') = m.ModuleName
   where ParamType = 1
), combos as (
   select m.Level01,m.Level01Name,isnull(p.ModuleName,'') ModuleName, isnull(m.ModuleCaption,'') ModuleCaption, 
   p.ParamName, p.ParamTitle, p.ParamID
   from  sys_Param p  join modules m on isnull(p.ModuleName,'') = m.ModuleName
   where (ParamType =2 and isnull(ParentID,'')='')
), reportparams as (
   select m.Level01,m.Level01Name,m.ModuleName,isnull(m.ModuleCaption,'') ModuleCaption, 
   p.ParamName,p.ParamTitle,p.ParamID
   from  sys_Param p join reports m on isnull(p.ParentID,'') = m.ParamName
   where p.ParamType in (2,3) and isnull(p.BindTo,'')=''
)
select * from reports a union all select * from combos union all 
select * from reportparams order by Level01,ModuleCaption,ParamTitle";
			
            // Redraw is off while the tree is rebound, regrouped and its columns hidden, so
            // intermediate states are never painted.
            gTree.Redraw = false;
            gTree.DataSource = Db.QueryReturnTable(sql);
			gTree.Column("ParamTitle").Move(6).Caption("Báo cáo");
			gTree.GroupBy("Level01Name");
			gTree.Options.HideColumns("Level01", "ModuleName", "ParamID", "ParamName","Level01Name", "ModuleCaption");
            gTree.WithShowOnGroup("ParamTitle","Level01Name");
            gTree.AfterFormat();
            gTree.Redraw = true;
			// The saved row index can exceed the new row count after rows change; the exception is
			// swallowed and the default selection remains.
			try
			{
				gTree.Select(col,1);
			}
			catch{}
			if(!string.IsNullOrEmpty(txtSearch.Text)) txtSearch.Search(txtSearch.Text);
		}
        
        private void gTree_Click(object sender, EventArgs e)
        {
			// A ParamID of zero or less clears drInfo, so saving is ignored until a real item is
			// picked.
			long rowID = CoreCols.GetLong(tblsys_Param.ParamID, gTree);
            if (rowID <= 0)
            {
                drInfo = null;
                return;
            }
            currentTreeNode = gTree.Row;
            // The row is reread in full because the tree query carries only a few columns, while
            // the controls and UpdateTable need the whole sys_Param row.
            string sql = "SELECT " + " * " + " FROM sys_Param where ParamID =@ParamID";
            var table = Db.QueryReturnTable(sql, "@ParamID", SqlDbType.BigInt, rowID);

            if (table.Rows.Count == 0)
            {
                drInfo = null;
                return;
            }
            drInfo = table.Rows[0];
            LoadSelectedItem(drInfo);
        }

        private void LoadSelectedItem(DataRow drInfo)
        {
            try
            {
                UIForms.SetRowToControl(grpMainInfo, drInfo);
                UIForms.SetRowToControl(grpComboInfo, drInfo);
                UIForms.SetRowToControl(grpReportForm, drInfo);
                // ParamSystemVar holds bit flags; SetSystemParam turns them into the three
                // checkboxes.
                SetSystemParam(CoreCols.GetInt(tblsys_Param.ParamSystemVar, drInfo, 0));

                var type = CoreCols.GetInt(tblsys_Param.ParamType, drInfo,0);
                var isComboType = type == 2;
                cboShowMode.SelectedValue = CoreCols.GetInt("ShowMode", drInfo, 0);
                EnableControl(isComboType);
                
                // Children are rows whose ParentID equals this item's ParamName. Type 2 items also
                // filter on ReportID, which falls back to ParamName, so combo C1 with an empty
                // ReportID queries ParentID='C1' and ReportID='C1'.
                string sql = @"select * from sys_Param where ParentID = @ParentID";
                if (isComboType) { sql += " and ReportID=@ReportID"; }
                var parentId = CoreCols.GetString(tblsys_Param.ParamName, drInfo);
                var reportId = CoreCols.GetString("ReportID", drInfo);
                DataTable tableParam;
                // A new item has no ParamName yet, so an empty table with the sys_Param schema is
                // bound instead and gParam can still accept new rows.
                if(string.IsNullOrEmpty(parentId))
                {
                    sql = @"select Top 0 * from sys_Param";
                    tableParam = Db.QueryReturnTable(
                        sql);
                }    
                else
                   tableParam = Db.QueryReturnTable(
                    sql, "@ReportID", SqlDbType.VarChar, string.IsNullOrEmpty(reportId) ? parentId:reportId, "@ParentID", SqlDbType.VarChar, 
                    parentId);
                FormatGridParam(tableParam);
                // The non-short-circuit | on bools gives the same result as ||. Only type 1 and
                // type 2 items get an editable parameter grid.
                bool editable = type == 1 | isComboType;
                gParam.AllowEditing = editable;
                gParam.StartEdittingGrid(1,1);
            }
            catch (Exception ex)
            {
                // After a failure is logged, the method still switches tabs and reloads the file
                // list.
                log.Error("ReportParam {0}", ex.Message, ex);
            }

            // LoadReport reads txtParamName, which SetRowToControl has just filled, so the file
            // list follows the loaded item.
            tabMain.SelectedTab = tabPageMainInfo;
            LoadReport();
        }

        /// <summary>
        /// Type 2 items enable the combo group and its SqlDbType box; every other type enables the
        /// form group instead.
        /// </summary>
        private void EnableControl(bool isComboType)
        {
            cboParamSqlDbType.Enabled = isComboType;
            grpComboInfo.Enabled = isComboType;
            grpReportForm.Enabled = !isComboType;
            if(drInfo != null)
            {
                // An item that binds to another combo gets its store name and child grid locked,
                // since it reuses that combo's definition.
                var hasBindTo =!string.IsNullOrEmpty(CoreCols.GetString(tblsys_Param.BindTo, drInfo));
                txtStoreName.AllowEdit = !hasBindTo;
                gParam.Enabled = !hasBindTo;
            }    
        }
        /// <summary>
        /// Fills ParamTypeValue on each row with the ReportParamType value cast from the row's int
        /// ParamType, giving gParam a readable type column.
        /// </summary>
        private void FormatGridParam(DataTable tableParam)
        {
            gParam.Redraw = false;
            gParam.DataSource = tableParam;
            DataUtil.AddColumn(tableParam, tblsys_Param.ParamTypeValue);
            foreach (DataRow dr in tableParam.Rows)
            {
                var paramType = CoreCols.GetInt(tblsys_Param.ParamType, dr,0);
                CoreCols.SetValue(tblsys_Param.ParamTypeValue, dr, (ReportParamType)paramType);
            }
            gParam.FormatGridView();
            gParam.Redraw = true;
        }

        protected override void btnF4_Click(object sender, EventArgs e)
        {
            if (drInfo == null) return;
            // Without a code and title the save is skipped silently, and no message is shown.
            if(txtParamName.IsEmpty || txtParamTitle.IsEmpty) 
            {
                return;                
            }    
            Cursor = Cursors.WaitCursor;
            try
            {
                DoSave();
            }
            finally
            {
                // The finally block runs even if DoSave throws: the tree is rebuilt and the last
                // opened item is reselected.
                Cursor = Cursors.Default;
                LoadTree();
                gTree.Select(currentTreeNode, 1);
            }
        }

        private void DoSave()
        {            
            // Control values must be copied into drInfo first, because the ParamType and ReportID
            // reads below come from the row.
            UIForms.GetDataFromControl(grpMainInfo,drInfo);
            UIForms.GetDataFromControl(grpComboInfo, drInfo);
            UIForms.GetDataFromControl(grpReportForm, drInfo);
            CoreCols.SetValue(tblsys_Param.ParamSystemVar, drInfo, GetSystemParams());
            gParam.aaDeleteRowNull();
            gReportFile.aaDeleteRowNull();

            var paramType = CoreCols.GetInt(tblsys_Param.ParamType, drInfo, 0);
            // The code comes from the text box rather than drInfo, so a changed code is also
            // written to the children's ParentID.
            var parentId = txtParamName.Text;
            var isParentID = paramType == 1;
            // Type 1 uses its own code (R1 gives R1). Type 2 uses its stored ReportID, or its code
            // when that is empty. Other types keep the stored ReportID, which may be empty.
            var reportId = isParentID ? txtParamName.Text : CoreCols.GetString("ReportID", drInfo);
            if (paramType == 2 && string.IsNullOrEmpty(reportId)) reportId = parentId;
            // A new type 1 item with no ReportID and no ParentID becomes its own ReportID and
            // ParentID.
            if (isParentID && string.IsNullOrEmpty(CoreCols.GetString("ReportID",drInfo)) && string.IsNullOrEmpty(CoreCols.GetString("ParentID", drInfo)))
            {
                CoreCols.SetValue("ReportID", drInfo, reportId);
                CoreCols.SetValue("ParentID", drInfo, reportId);
            }

            var dtReportFile = gReportFile.Table;
            var hasReportFile = dtReportFile != null && dtReportFile.Rows.Count > 0;
            // Sets LoaiBaoCao from the extension for type 1 items: report R1 with "a.frx" gets
            // "R1" and with "a.xlsx" gets "R1_Excel". Files with other extensions keep their
            // value.
            if (isParentID & hasReportFile)
            {
                foreach (DataRow dr in dtReportFile.Rows)
                {
                    if(!dr.CanAccess())continue;
                    var val = CoreCols.GetString("FileReport", dr);
                    if (val.EndsWith(".frx"))
                    {
                        CoreCols.SetValue("LoaiBaoCao", dr, parentId);
                    }
                    else if (val.EndsWith(".xlsx"))
                    {
                        CoreCols.SetValue("LoaiBaoCao", dr, parentId + "_Excel");
                    }
                }
            }
            var dtItem = gParam.Table;
            var hasItem = dtItem != null && dtItem.Rows.Count > 0;
            if (hasItem)
            {
                // Every child row is written with the module chosen for the parent, so children
                // always follow the parent's module.
                var val = cboModuleName.SelectedName;
                foreach (DataRow item in dtItem.Rows)
                {
                    if (!item.CanAccess()) continue;
                    item["ModuleName"] = val;
                    item["ReportID"] = reportId;
                    item["ParentID"] = parentId;
                }
            }
            // The same select text serves both drInfo's table and the child table, since both hold
            // sys_Param rows.
            var sql = "Select * from sys_Param";
            var saveFailed = false;
            // All three tables are written inside a single ExecTranError call. Failures go to the
            // error callback, and the success message and the report cache reload follow the call
            // only when it succeeds.
            Db.ExecTranError(db =>
            {
                // drInfo.Table is the one-row table from gTree_Click or NewMode; a row added in
                // NewMode is inserted.
                db.UpdateTable (sql, drInfo.Table);
                if (hasItem)
                {
                    db.UpdateTable(sql, dtItem);
                }

                if (hasReportFile)
                {
                    db.UpdateTable("select * from sys_Report", dtReportFile);
                }
            }, 
            ex =>
            {
                // The flag lets the code after the call skip the success message and the cache
                // reload.
                saveFailed = true;
                Views.Msg.SaveError(ex);
            });
            if (saveFailed) return;
            // Save ok
            Views.Msg.SaveOk();
            // Set cache reload
            SydaraReportStore.Init();
        }
        #region "Grid Event"
        private void gParam_StartEdit(object sender, RowColEventArgs e)
        {
            // Replaces the default cell editor with a combo for three columns and preselects the
            // cell's current value; other columns keep the default editor.
            var col = gParam.Cols[e.Col].Name;
            if (StringUtils.IsEqual(tblsys_Param.ParamSqlDbType, col))
            {
                cboGridSqlDbType.SelectedText = CoreCols.GetString(tblsys_Param.ParamSqlDbType, gParam);
                gParam.Editor = cboGridSqlDbType;
                return;
            }
            if (StringUtils.IsEqual(tblsys_Param.ParamTypeValue, col))
            {
                cboGridParamType.SelectedText = CoreCols.GetString(tblsys_Param.ParamTypeValue, gParam);
                gParam.Editor = cboGridParamType;
                return;
            }
            if (StringUtils.IsEqual(tblsys_Param.BindTo, col))
            {
                cboGridBindTo.SelectedValue = CoreCols.GetString(tblsys_Param.BindTo, gParam);
                gParam.Editor = cboGridBindTo;
                return;
            }
        }
        #endregion

        #region "System params"
        /// <summary>
        /// Bit 1 is language, bit 2 is from date and bit 4 is to date. Language plus to date gives
        /// 5, and SetSystemParam(5) checks those same two boxes.
        /// </summary>
        private int GetSystemParams()
        {
            int val = 0;
            if (chkHasLangParam.Checked) val += 1;
            if (chkHasFromDateParam.Checked) val += 2;
            if (chkHasToDateParam.Checked) val += 4;
            return val;
        }

        private void SetSystemParam(int systemParam)
        {
            chkHasLangParam.Checked = (systemParam & 1) == 1;
            chkHasFromDateParam.Checked = (systemParam & 2) == 2;
            chkHasToDateParam.Checked = (systemParam & 4) == 4;
        }
        #endregion

        private void grpReportInfo_Enter(object sender, EventArgs e)
        {

        }

        private void cboGridSqlDbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            var val = cboGridSqlDbType.SelectedValue.ToString();
            // A DataRowView's ToString is its type name; this check keeps that name from being
            // written into the cell.
            if (StringUtils.IsEqual("System.Data.DataRowView", val)) return;
            gParam.EditorText = val;
            CoreCols.SetValue(tblsys_Param.ParamSqlDbType, gParam, val);
        }

        private void cboGridParamType_SelectedIndexChanged(object sender, EventArgs e)
        {

            var val = cboGridParamType.SelectedItem;
            // Writes the enum name into the editor and ParamTypeValue, and its int value into
            // ParamType, so both columns stay in step.
            if (val == null || (!(val is ReportParamType))) return;

            var paramType = (ReportParamType)val;
            gParam.EditorText = val.ToString();
            CoreCols.SetValue(tblsys_Param.ParamType, gParam, (int)val);
            CoreCols.SetValue(tblsys_Param.ParamTypeValue, gParam, gParam.EditorText);
            var paramID = CoreCols.GetLong(tblsys_Param.ParamID, gParam);
            // Only unsaved rows (ParamID ≤ 0) get a default SqlDbType: Combo, Text and Date get
            // NVarChar, Checkbox gets Int, and other types are left alone.
            if (paramID <= 0) // Tham số mới sửa cho thay đổi theo giá trị tham số
            {
                switch (paramType)
                {
                    case ReportParamType.Combo:
                    case ReportParamType.Text:
                    case ReportParamType.Date:
                        CoreCols.SetValue(tblsys_Param.ParamSqlDbType, gParam, SqlDbType.NVarChar.ToString());
                        break;
                    case ReportParamType.Checkbox:
                        CoreCols.SetValue(tblsys_Param.ParamSqlDbType, gParam, SqlDbType.Int.ToString());
                        break;
                    default:
                        break;
                }  
            }
        }
        private void btnThemReport_Click(object sender, EventArgs e)
        {
            NewMode(true);
        }

        private void btnThemComboParam_Click(object sender, EventArgs e)
        {
            NewMode(false);
        }
        private void NewMode(bool isNewReport)
        {
            // The new row is added to an empty table with the sys_Param schema, so UpdateTable
            // inserts it on save. ParamType is set before LoadSelectedItem so that control
            // enabling and grid editing follow the new type.
            string sql = "SELECT Top 0 *  FROM sys_Param";
            DataTable table = Db.QueryReturnTable(sql);
            drInfo = table.NewRow();
            table.Rows.Add(drInfo);
            ReportParamType paramType = isNewReport ? ReportParamType.ParentID : ReportParamType.Combo;
            CoreCols.SetValue(tblsys_Param.ParamType, drInfo, (int)paramType);
            LoadSelectedItem(drInfo);
        }

        private void cboBindTo_Load(object sender, EventArgs e)
        {

        }

        private void tabMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every tab switch rebinds gReportFile from storage, so unsaved edits in that grid are
            // replaced.
            LoadReport();//Update file report cho báo cáo
        }

        private void LoadReport()
        {
            var reportFile = txtParamName.Text;
            gReportFile.Redraw = false;
            // An item without a code has no report files yet; an empty code would match every file.
            var dtReport = ReportUtils.GetTableReportLike(reportFile);
            // Clone keeps the columns but none of the rows, so file rows can still be added to a
            // new item.
            gReportFile.DataSource = string.IsNullOrEmpty(reportFile) ? dtReport.Clone() : dtReport;
            gReportFile.FormatGridView();
            gReportFile.Redraw = true;
           
        }
    }
}
