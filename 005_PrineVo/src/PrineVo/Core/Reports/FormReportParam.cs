/*
 * Edits the sys_Param rows that define reports, combo lists and report parameters, along with the
 * sys_Report rows that name their report files. Load fills the lookup combos and the grouped tree.
 * Clicking a tree item copies its row into drInfo and the three control groups, then loads its
 * child parameters into gParam and its report files into gReportFile. Save (F4) copies the
 * controls back into drInfo, stamps every child row with module, ReportID and ParentID, writes all
 * three tables in one transaction, then reloads the tree. The two New buttons replace drInfo with
 * a blank row of the chosen type; drInfo being null blocks saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using FontAwesome.Sharp;
using PrineVo.Menus;
using PrineVo.Reports;


namespace PrineVo.Core.Reports
{
	/// <summary>
	/// A SydaraForm whose state centres on drInfo, which is shared by the click handler, the new
	/// buttons and the save path.
	/// </summary>
	public class FormReportParam : SydaraForm
	{
		/// <summary>
		/// Row being edited. It is null after clicking a group row or an id with no match, and
		/// btnF4_Click then saves nothing.
		/// </summary>
		private DataRow drInfo;
		/// <summary>
		/// Keys are what is stored in the ShowMode column. The sorted dictionary lists them in key
		/// order 0, 1, 2.
		/// </summary>
		SortedDictionary<int, string> showModes = new SortedDictionary<int, string>() { { 0, "Grid view" }, { 1, "Hide" }, { 2, "Print preview" } };
		/// <summary>
		/// Tree row of the last clicked item with a positive ParamID, reselected after a save
		/// rebuilds the tree.
		/// </summary>
		int currentTreeNode = 1;

		public FormReportParam()
		{
			this.InitializeComponent();
			this.gReportFile.Options.WithCols(new List<ColView>()
			{
				ColBuilder.Name("ViTri", "Vị trí").Size(50).Index(1).Build(),
				ColBuilder.Name("FileReport", "Tên file").Size(200).Index(1).Build(),
				ColBuilder.Name("TenReport_V", "Tên báo cáo").Size(250).Index(2).Build()
			});
			this.gParam.Options.WithCols(new List<ColView>()
			{
				ColBuilder.Name("DisplayOrder", "Vị trí").Size(50).Index(1).Build(),
				ColBuilder.Name("ParamName", "Mã tham số").Size(100).Index(2).Build(),
				ColBuilder.Name("ParamTitle", "Tên tham số").Size(200).Index(3).Build(),
				ColBuilder.Name("ParamTypeValue", "Loại tham số").Size(100).Index(4).Build(),
				ColBuilder.Name("BindTo", "Tham chiếu combo").Size(120).Index(5).Build(),
				ColBuilder.Name("ParamSqlDbType", "SqlDbType").Size(100).Index(6).Build(),
				ColBuilder.Name("ParamDefaultValue", "Giá trị MĐ").Size(150).Index(7).Build()
			});
		}

		private void FormReportParam_Load(object sender, EventArgs e)
		{
			// LoadTree reapplies any search text through txtSearch, so the search box is linked to
			// the tree before LoadTree runs.
			txtSearch.FlatGrid = gTree;
			this.LoadData();
			this.LoadTree();
		}

		#region Load Data
		void LoadData()
		{
			// The child grid stays read-only until LoadSelectedItem enables it for Header or Combo
			// items.
			gParam.AllowEditing = false;

			//Maping cmbShowMode
			cboShowMode.DisplayMember = "Value";
			// A BindingSource over the dictionary yields KeyValuePair items, so Key and Value name
			// their properties.
			cboShowMode.ValueMember = "Key";
			cboShowMode.DataSource = new BindingSource(showModes, null);

			// These hidden combos list every enum value; their selection handlers write into the
			// current gParam row.
			cboGridSqlDbType.DataSource = Enum.GetValues(typeof(SqlDbType));
			cboParamSqlDbType.DataSource = Enum.GetValues(typeof(SqlDbType));
			cboGridParamType.DataSource = Enum.GetValues(typeof(ReportParamType));

			var tableParentIDs = DbFuncs.GetAppForms(false);
			cboParentID.aaInsertRowNull = true;
			cboParentID.DataSource = tableParentIDs;

			cboModuleName.aaInsertRowNull = true;
			cboModuleName.DisplayColumnName = "Name";
			cboModuleName.ValueColumnName = "Code";
			cboModuleName.DataSource = ModuleRegistry.LoadAccessibleModules();
			cboModuleName.ShowName = false;

			cboBindTo.aaInsertRowNull = true;
			// Offers only top-level combos (ParamType 2, empty ParentID), the same filter as the
			// combos part of the tree query.
			cboBindTo.AddSQL("select Code=ParamName,Name=ParamTitle from sys_Param p where (ParamType =2 and isnull(ParentID,'')='')");
			RegisterGridComboEditors();
			Db.ExecTran(db =>
			{
				// Suggests stored procedure names (sysobjects type P), except those matching dt_%.
				txtStoreName.AddSuggestSource(db.GetColValues("SELECT name FROM dbo.sysobjects WHERE type = 'P' and name not like 'dt_%'"));
			});
		}


		void LoadTree()
		{
			// Row index saved before rebinding so the same position can be reselected afterwards.
			var gRow = gTree.Row;

			// modules lists enabled modules except two, plus a synthetic Combo entry with an empty
			// ModuleName. Params with no module join to that entry through isnull. The result
			// holds reports (ParamType 1), top-level combos, and type 2/3 params whose ParentID
			// equals a report's ParamName and whose BindTo is empty. Those params inherit their
			// report's Level01 so they group under the same module.
			var sql = @"with modules AS (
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
			// Redraw is off while columns are rebuilt; the finally restores it even when the query
			// throws.
			gTree.Redraw = false;
			try
			{
				gTree.DataSource = Db.QueryReturnTable(sql);
				gTree.Column("ParamTitle").Move(6).Caption("Báo cáo");
				// Each Level01Name becomes a group row, so modules appear as headers above their
				// items.
				gTree.GroupBy("Level01Name");
				gTree.Options.HideColumns("Level01", "ModuleName", "ParamID", "ParamName", "Level01Name", "ModuleCaption");
				gTree.WithShowOnGroup("ParamTitle", "Level01Name", 1);
				gTree.AfterFormat();
			}
			finally
			{
				gTree.Redraw = true;
			}
			try
			{
				// The saved index may not exist after rebinding, for example when rows were
				// removed; the exception is swallowed.
				gTree.Select(gRow, 1);
			}
			catch {}
			// Keeps the user's filter applied to the freshly loaded rows.
			if (!string.IsNullOrEmpty(txtSearch.Text))
			{
				txtSearch.Search(txtSearch.Text);
			}
		}
		#endregion

		#region Grid Events
		private void gTree_Click(object sender, EventArgs e)
		{
			// Group rows give no positive ParamID. drInfo is cleared, but the controls keep
			// showing the previous item.
			var paramID = CoreCols.GetLong(tblsys_Param.ParamID, gTree);
			if (paramID <= 0)
			{
				drInfo = null;
				return;
			}
			currentTreeNode = gTree.Row;
			var strSQL = "SELECT  *  FROM sys_Param where ParamID =@ParamID";
			var tbInfo = Db.QueryReturnTable(strSQL,
				"@ParamID", SqlDbType.BigInt, paramID);
			if (tbInfo.Rows.Count <= 0)
			{
				drInfo = null;
				return;
			}
			// The row comes from its own one-row table, which DoSave later passes to UpdateTable.
			drInfo = tbInfo.Rows[0];
			this.LoadSelectedItem(drInfo);
		}
		#endregion

		#region Selected item
		/// <summary>
		/// Fills the controls from the row, decodes the system-parameter bitmask, enables groups by
		/// type, loads children and finally report files.
		/// </summary>
		void LoadSelectedItem(DataRow drInfo)
		{
			try
			{
				UIForms.SetRowToControl(grpMainInfo, drInfo);
				UIForms.SetRowToControl(grpComboInfo, drInfo);
				UIForms.SetRowToControl(grpReportForm, drInfo);
				SetSystemParam(CoreCols.GetInt(tblsys_Param.ParamSystemVar, drInfo, 0));
				var paramType = CoreCols.GetInt(tblsys_Param.ParamType, drInfo, 0);
				bool isComboType = paramType == (int)ReportParamType.Combo;
				cboShowMode.SelectedValue = CoreCols.GetInt("ShowMode", drInfo, 0);
				EnableControl(isComboType);

				// Children are matched by ParentID. For a Combo the ReportID must also match,
				// using the row's ReportID or its ParamName when that is empty.
				var strSQL = "select * from sys_Param where ParentID = @ParentID";
				if (isComboType)
				{
					strSQL += " and ReportID=@ReportID";
				}
				var paramName = CoreCols.GetString(tblsys_Param.ParamName, drInfo);
				var reportID = CoreCols.GetString("ReportID", drInfo);
				DataTable tableParam;
				// A row from NewMode has no code yet. Top 0 still returns the sys_Param schema, so
				// the grid has columns and can take new rows.
				if (string.IsNullOrEmpty(paramName))
				{
					strSQL = "select Top 0 * from sys_Param";
					tableParam = Db.QueryReturnTable(strSQL);
				}
				else
				{
					tableParam = Db.QueryReturnTable(strSQL,
						"@ReportID", SqlDbType.VarChar, string.IsNullOrEmpty(reportID) ? paramName : reportID, "@ParentID", SqlDbType.VarChar, paramName);
				}
				FormatGridParam(tableParam);

				// Only Header and Combo items get an editable child grid; other types are shown
				// read-only.
				bool canEdit = paramType == (int)ReportParamType.Header || isComboType;
				gParam.AllowEditing = canEdit;
				gParam.StartEdittingGrid(0, 0);
			}
			catch (Exception ex)
			{
				// Errors are only logged. The tab switch and report-file load below still run.
				log.Error("ReportParam {0}", ex.Message, ex);
			}
			tabMain.SelectedTab = tabPageMainInfo;
			LoadReport();
		}

		/// <summary>
		/// Combo items enable the combo group and disable the report-form group. Any item with a
		/// BindTo value has its stored procedure field and child grid locked.
		/// </summary>
		void EnableControl(bool isComboType)
		{
			cboParamSqlDbType.Enabled = isComboType;
			grpComboInfo.Enabled = isComboType;
			grpReportForm.Enabled = !isComboType;
			if (drInfo != null)
			{
				bool bindControl = !string.IsNullOrEmpty(CoreCols.GetString(tblsys_Param.BindTo, drInfo));
				txtStoreName.AllowEdit = !bindControl;
				gParam.Enabled = !bindControl;
			}
		}

		private void FormatGridParam(DataTable tableParam)
		{
			gParam.Redraw = false;
			try
			{
				gParam.DataSource = tableParam;
				// ParamTypeValue is a display-only column holding the enum name of each row's
				// integer ParamType; it is added after binding.
				DataUtil.AddColumn(tableParam, tblsys_Param.ParamTypeValue, null);
				foreach (DataRow dr in tableParam.Rows)
				{
					var paramType = CoreCols.GetInt(tblsys_Param.ParamType, dr, 0);
					CoreCols.SetValue(tblsys_Param.ParamTypeValue, dr, (ReportParamType)paramType);
				}
				gParam.FormatGridView();
			}
			finally
			{
				gParam.Redraw = true;
			}
		}
		#endregion

		#region Save
		protected override void btnF4_Click(object sender, EventArgs e)
		{
			// Nothing is saved without a selected row, a code and a title.
			if (drInfo == null)
				return;
			if (txtParamName.IsEmpty || txtParamTitle.IsEmpty)
				return;
			this.Cursor = Cursors.WaitCursor;
			try
			{
				DoSave();
			}
			finally
			{
				this.Cursor = Cursors.Default;
				// Runs even when the save failed or threw, so the tree always reflects the
				// database and the last clicked position is reselected.
				LoadTree();
				gTree.Select(currentTreeNode, 1);
			}
		}

		private void DoSave()
		{
			// Controls are copied into drInfo first, because ParamType and ReportID are read from
			// it below.
			UIForms.GetDataFromControl(grpMainInfo, drInfo);
			UIForms.GetDataFromControl(grpComboInfo, drInfo);
			UIForms.GetDataFromControl(grpReportForm, drInfo);
			///// Cộng tham số vào cột ParamSystemVar
			CoreCols.SetValue(tblsys_Param.ParamSystemVar, drInfo, GetSystemParams());

			gParam.aaDeleteRowNull();
			gReportFile.aaDeleteRowNull();

			var paramType = CoreCols.GetInt(tblsys_Param.ParamType, drInfo, 0); //1 = Report form, 2= Combo
			
			var paramName = txtParamName.Text;
			// A Header uses its own code as ReportID. Other types keep the stored ReportID, and a
			// Combo falls back to its own code. Example: a new Header "RPT01" gets ReportID and
			// ParentID "RPT01" when both were empty.
			var reportID = paramType == (int)ReportParamType.Header ? paramName : CoreCols.GetString("ReportID", drInfo);
			if (paramType == (int)ReportParamType.Combo && string.IsNullOrEmpty(reportID))
				reportID = paramName;
			if (paramType == (int)ReportParamType.Header && string.IsNullOrEmpty(CoreCols.GetString("ReportID", drInfo)) && string.IsNullOrEmpty(CoreCols.GetString("ParentID", drInfo)))
			{
				CoreCols.SetValue("ReportID", drInfo, reportID);
				CoreCols.SetValue("ParentID", drInfo, reportID);
			}
			///// Chuyển loại báo cáo vào từng dòng sys_Report nếu là Report
			var dtReportFile = gReportFile.Table;
			bool hasReportFile = dtReportFile != null && dtReportFile.Rows.Count > 0;
			// Tags each report file with the code: "a.frx" gets "RPT01", "a.xlsx" gets
			// "RPT01_Excel". The match is case-sensitive, and other extensions are left as they
			// are.
			if (paramType == (int)ReportParamType.Header && hasReportFile)
			{
				foreach (DataRow dr in dtReportFile.Rows)
				{
					if (!DataUtil.CanAccess(dr)) continue;
					var fileReport = CoreCols.GetString("FileReport", dr);
					if (fileReport.EndsWith(".frx"))
					{
						CoreCols.SetValue("LoaiBaoCao", dr, paramName);
					}
					else if (fileReport.EndsWith(".xlsx"))
					{
						CoreCols.SetValue("LoaiBaoCao", dr, paramName + "_Excel");
					}
				}
			}

			var dtItem = gParam.Table;
			bool hasItem = dtItem != null && dtItem.Rows.Count > 0;
			if (hasItem)
			{
				// Every child row is given the selected module, the ReportID above and ParentID
				// equal to the current code, so editing the code reattaches them on save.
				var module = cboModuleName.SelectedName;
				foreach (DataRow dr in dtItem.Rows)
				{
					if (!DataUtil.CanAccess(dr)) continue;
					dr["ModuleName"] = module;
					dr["ReportID"] = reportID;
					dr["ParentID"] = paramName;
				}
			}

			string sql = "Select * from sys_Param";
			bool saved = true;
			// All three tables are written in one transaction. On error the handler clears saved
			// and shows the message, so SaveOk and the store reload are skipped.
			Db.ExecTranError(db =>
				{
					db.UpdateTable(sql, drInfo.Table);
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
					saved = false;
					Views.Msg.SaveError(ex);
				});
			if (!saved)
				return;
			Views.Msg.SaveOk();
			// The report store is reinitialised only after a successful save.
			SydaraReportStore.Init();
		}
		#endregion

		private void gParam_StartEdit(object sender, FlatEditEventArgs e)
		{
		}

		#region Events, public method
		/// <summary>
		/// Each grid editor writes back the Code of the chosen row. The type editor also applies
		/// type defaults, and clearing BindTo writes an empty string.
		/// </summary>
		private void RegisterGridComboEditors()
		{
			gParam.RegisterComboGrid(
				tblsys_Param.ParamSqlDbType,
				cbo => cbo.DataSource = EnumCodeNameTable(typeof(SqlDbType)),
				null,
				dr =>
				{
					if (dr != null) gParam.EditorText = CoreCols.GetString("Code", dr);
				});

			gParam.RegisterComboGrid(
				tblsys_Param.ParamTypeValue,
				cbo => cbo.DataSource = EnumCodeNameTable(typeof(ReportParamType)),
				null,
				dr =>
				{
					if (dr != null && Enum.TryParse(CoreCols.GetString("Code", dr), out ReportParamType paramType))
					{
						ApplyGridParamType(paramType);
					}
				});

			gParam.RegisterComboGrid(
				tblsys_Param.BindTo,
				cbo =>
				{
					cbo.aaInsertRowNull = true;
					cbo.AddSQL("select Code=ParamName,Name=ParamTitle from sys_Param p where (ParamType =2 and isnull(ParentID,'')='')");
				},
				null,
				dr => gParam.EditorText = dr == null ? "" : CoreCols.GetString("Code", dr));
		}

		/// <summary>
		/// Builds a Code/Name table where both columns hold each enum name; for example SqlDbType
		/// gives the row NVarChar, NVarChar.
		/// </summary>
		private static DataTable EnumCodeNameTable(Type enumType)
		{
			var table = new DataTable();
			table.Columns.Add("Code", typeof(string));
			table.Columns.Add("Name", typeof(string));
			foreach (string name in Enum.GetNames(enumType))
			{
				table.Rows.Add(name, name);
			}
			return table;
		}

		/// <summary>
		/// Bitmask: language 1, from-date 2, to-date 4. For example, both date boxes checked gives
		/// 6.
		/// </summary>
		private int GetSystemParams()
		{
			int systemParam = 0;
			if (this.chkHasLangParam.Checked) systemParam += 1;
			if (this.chkHasFromDateParam.Checked) systemParam += 2;
			if (this.chkHasToDateParam.Checked) systemParam += 4;
			return systemParam;
		}

		private void SetSystemParam(int systemParam)
		{
			// Decodes the same bits; for example 5 checks language and to-date.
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
			var sqlDbTypeValue = cboGridSqlDbType.SelectedValue.ToString();
			// While binding, SelectedValue can be the row view itself; that text is ignored.
			if (StringUtils.IsEqual("System.Data.DataRowView", sqlDbTypeValue))
			{
				return;
			}
			gParam.EditorText = sqlDbTypeValue;
			CoreCols.SetValue(tblsys_Param.ParamSqlDbType, gParam, sqlDbTypeValue);
		}

		private void cboGridParamType_SelectedIndexChanged(object sender, EventArgs e)
		{
			var selected = cboGridParamType.SelectedItem;
			if (selected == null || !(selected is ReportParamType paramType))
			{
				return;
			}
			ApplyGridParamType(paramType);
		}

		/// <summary>
		/// Writes both the integer ParamType and its display name into the current grid row.
		/// </summary>
		private void ApplyGridParamType(ReportParamType paramType)
		{
			ReportParamType paramTypeValue = paramType;
			gParam.EditorText = paramTypeValue.ToString();
			CoreCols.SetValue(tblsys_Param.ParamType, gParam, (int)paramTypeValue);
			CoreCols.SetValue(tblsys_Param.ParamTypeValue, gParam, gParam.EditorText);
			var paramID = CoreCols.GetLong(tblsys_Param.ParamID, gParam);
			// Rows already saved (positive ParamID) keep their SqlDbType. New rows get NVarChar
			// for Combo, Condition and IN, Int for Checkbox, and nothing for other types.
			if (paramID <= 0) ///// Không tự sửa khi đang update
			{
				switch (paramType)
				{
					case ReportParamType.Combo:
					case ReportParamType.Condition:
					case ReportParamType.IN:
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

		/// <summary>
		/// The row is added to its Top 0 table so UpdateTable inserts it. The field is set before
		/// LoadSelectedItem because EnableControl reads it. currentTreeNode is unchanged, so after
		/// saving the tree reselects the previously clicked position.
		/// </summary>
		void NewMode(bool isNewReport)
		{
			var strSQL = "SELECT Top 0 *  FROM sys_Param";
			var tbInfo = Db.QueryReturnTable(strSQL);
			drInfo = tbInfo.NewRow();
			tbInfo.Rows.Add(drInfo);
			ReportParamType paramType = isNewReport ? ReportParamType.Header : ReportParamType.Combo;
			CoreCols.SetValue(tblsys_Param.ParamType, drInfo, (int)paramType);
			LoadSelectedItem(drInfo);
		}

		private void cboBindTo_Load(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Each tab change reloads report files from the current code text.
		/// </summary>
		private void tabMain_SelectedIndexChanged(object sender, EventArgs e)
		{
			LoadReport();
		}

		void LoadReport()
		{
			// Reads the text box rather than drInfo, so an unsaved code edit changes which files
			// are listed.
			var reportLike = txtParamName.Text;
			gReportFile.Redraw = false;
			try
			{
				// An item without a code has no report files yet; an empty code would match every file.
				var dtReport = ReportUtils.GetTableReportLike(reportLike);
				gReportFile.DataSource = string.IsNullOrEmpty(reportLike) ? dtReport.Clone() : dtReport;
				gReportFile.FormatGridView();
			}
			finally
			{
				gReportFile.Redraw = true;
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormReportParam));
			this.gTree = new PrineVo.FlatGrid();
			this.tabMain = new PrineVo.Controls.FlatTabControl();
			this.tabPageMainInfo = new MetroFramework.Controls.MetroTabPage();
			this.grpComboInfo = new System.Windows.Forms.GroupBox();
			this.txtBindColsMap = new TextEditor();
			this.cboBindTo = new SydaraComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cboParamSqlDbType = new MetroFramework.Controls.MetroComboBox();
			this.grpReportForm = new System.Windows.Forms.GroupBox();
			this.lblCboShowMode = new System.Windows.Forms.Label();
			this.cboShowMode = new MetroFramework.Controls.MetroComboBox();
			this.txtGridGrantTotalSumOn = new TextEditor();
			this.txtGridGrantTotal = new TextEditor();
			this.grpMainInfo = new System.Windows.Forms.GroupBox();
			this.txtParamTitle = new TextEditor();
			this.txtStoreName = new TextEditor();
			this.txtParamName = new TextEditor();
			this.cboModuleName = new SydaraComboBox();
			this.cboParentID = new SydaraComboBox();
			this.txtGridViewName = new TextEditor();
			this.tabPageSystemParam = new MetroFramework.Controls.MetroTabPage();
			this.grpSystemParam = new System.Windows.Forms.GroupBox();
			this.chkHasToDateParam = new AdaCheckBox();
			this.chkHasLangParam = new AdaCheckBox();
			this.chkHasFromDateParam = new AdaCheckBox();
			this.tabPageReportExcel = new MetroFramework.Controls.MetroTabPage();
			this.gReportFile = new PrineVo.FlatGrid();
			this.btnThemComboParam = new FontAwesome.Sharp.NormalButton();
			this.btnThemReport = new FontAwesome.Sharp.NormalButton();
			this.gParam = new PrineVo.FlatGrid();
			this.cboGridSqlDbType = new MetroFramework.Controls.MetroComboBox();
			this.cboGridParamType = new MetroFramework.Controls.MetroComboBox();
			this.txtSearch = new SydaraSearch();
			this.cboGridBindTo = new SydaraComboBox();
			this.tabMain.SuspendLayout();
			this.tabPageMainInfo.SuspendLayout();
			this.grpComboInfo.SuspendLayout();
			this.grpReportForm.SuspendLayout();
			this.grpMainInfo.SuspendLayout();
			this.tabPageSystemParam.SuspendLayout();
			this.grpSystemParam.SuspendLayout();
			this.tabPageReportExcel.SuspendLayout();
			this.SuspendLayout();
			// 
			// gTree
			// 
			this.gTree.aaColNotNull = "";
			this.gTree.AllowEditing = false;
			this.gTree.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.gTree.BackColor = System.Drawing.Color.White;
			this.gTree.ExtendLastCol = true;
			this.gTree.Location = new System.Drawing.Point(4, 88);
			this.gTree.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
			this.gTree.Name = "gTree";
			this.gTree.Size = new System.Drawing.Size(292, 499);
			this.gTree.TabIndex = 78;
			this.gTree.Click += new System.EventHandler(this.gTree_Click);
			// 
			// tabMain
			// 
			this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tabMain.Controls.Add(this.tabPageMainInfo);
			this.tabMain.Controls.Add(this.tabPageSystemParam);
			this.tabMain.Controls.Add(this.tabPageReportExcel);
			this.tabMain.Location = new System.Drawing.Point(301, 55);
			this.tabMain.Name = "tabMain";
			this.tabMain.SelectedIndex = 0;
			this.tabMain.Size = new System.Drawing.Size(879, 296);
			this.tabMain.TabIndex = 0;
			this.tabMain.UseSelectable = true;
			this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
			// 
			// tabPageMainInfo
			// 
			this.tabPageMainInfo.BackColor = System.Drawing.Color.White;
			this.tabPageMainInfo.Controls.Add(this.grpComboInfo);
			this.tabPageMainInfo.Controls.Add(this.grpReportForm);
			this.tabPageMainInfo.Controls.Add(this.grpMainInfo);
			this.tabPageMainInfo.HorizontalScrollbarBarColor = true;
			this.tabPageMainInfo.HorizontalScrollbarHighlightOnWheel = false;
			this.tabPageMainInfo.HorizontalScrollbarSize = 3;
			this.tabPageMainInfo.Location = new System.Drawing.Point(4, 38);
			this.tabPageMainInfo.Name = "tabPageMainInfo";
			this.tabPageMainInfo.Size = new System.Drawing.Size(871, 254);
			this.tabPageMainInfo.TabIndex = 0;
			this.tabPageMainInfo.Text = "Thông tin";
			this.tabPageMainInfo.UseCustomBackColor = true;
			this.tabPageMainInfo.VerticalScrollbarBarColor = true;
			this.tabPageMainInfo.VerticalScrollbarHighlightOnWheel = false;
			this.tabPageMainInfo.VerticalScrollbarSize = 3;
			// 
			// grpComboInfo
			// 
			this.grpComboInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grpComboInfo.BackColor = System.Drawing.Color.White;
			this.grpComboInfo.Controls.Add(this.txtBindColsMap);
			this.grpComboInfo.Controls.Add(this.cboBindTo);
			this.grpComboInfo.Controls.Add(this.label1);
			this.grpComboInfo.Controls.Add(this.cboParamSqlDbType);
			this.grpComboInfo.Location = new System.Drawing.Point(425, 109);
			this.grpComboInfo.Name = "grpComboInfo";
			this.grpComboInfo.Size = new System.Drawing.Size(443, 132);
			this.grpComboInfo.TabIndex = 2;
			this.grpComboInfo.TabStop = false;
			this.grpComboInfo.Text = "Combobox";
			// 
			// txtBindColsMap
			// 
			this.txtBindColsMap.aaForeColor = System.Drawing.Color.Black;
			this.txtBindColsMap.aaLabelWidth = 130;
			this.txtBindColsMap.aaMultiline = true;
			this.txtBindColsMap.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtBindColsMap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtBindColsMap.BackColor = System.Drawing.Color.White;
			this.txtBindColsMap.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtBindColsMap.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
			this.txtBindColsMap.Label = "Map cột trên lưới";
			this.txtBindColsMap.Location = new System.Drawing.Point(5, 63);
			this.txtBindColsMap.MaxLength = 0;
			this.txtBindColsMap.Name = "txtBindColsMap";
			this.txtBindColsMap.Size = new System.Drawing.Size(433, 64);
			this.txtBindColsMap.TabIndex = 86;
			// 
			// cboBindTo
			// 
			this.cboBindTo.aaCodeWidth = 130;
			this.cboBindTo.aaLabel = "Tham chiếu combo";
			this.cboBindTo.aaLabelWidth = 130;
			this.cboBindTo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cboBindTo.BackColor = System.Drawing.Color.White;
			this.cboBindTo.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cboBindTo.Label = "Tham chiếu combo";
			this.cboBindTo.Location = new System.Drawing.Point(4, 37);
			this.cboBindTo.Margin = new System.Windows.Forms.Padding(6, 6, 8, 6);
			this.cboBindTo.Name = "cboBindTo";
			this.cboBindTo.Size = new System.Drawing.Size(434, 26);
			this.cboBindTo.TabIndex = 11;
			this.cboBindTo.Load += new System.EventHandler(this.cboBindTo_Load);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(10, 18);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(77, 16);
			this.label1.TabIndex = 85;
			this.label1.Text = "SqlDbType";
			// 
			// cboParamSqlDbType
			// 
			this.cboParamSqlDbType.Enabled = false;
			this.cboParamSqlDbType.FontSize = MetroFramework.MetroComboBoxSize.Small;
			this.cboParamSqlDbType.FormattingEnabled = true;
			this.cboParamSqlDbType.ItemHeight = 19;
			this.cboParamSqlDbType.Location = new System.Drawing.Point(135, 13);
			this.cboParamSqlDbType.Name = "cboParamSqlDbType";
			this.cboParamSqlDbType.Size = new System.Drawing.Size(129, 25);
			this.cboParamSqlDbType.TabIndex = 84;
			this.cboParamSqlDbType.UseSelectable = true;
			// 
			// grpReportForm
			// 
			this.grpReportForm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grpReportForm.BackColor = System.Drawing.Color.White;
			this.grpReportForm.Controls.Add(this.lblCboShowMode);
			this.grpReportForm.Controls.Add(this.cboShowMode);
			this.grpReportForm.Controls.Add(this.txtGridGrantTotalSumOn);
			this.grpReportForm.Controls.Add(this.txtGridGrantTotal);
			this.grpReportForm.Location = new System.Drawing.Point(425, 1);
			this.grpReportForm.Name = "grpReportForm";
			this.grpReportForm.Size = new System.Drawing.Size(442, 106);
			this.grpReportForm.TabIndex = 3;
			this.grpReportForm.TabStop = false;
			this.grpReportForm.Text = "Form";
			// 
			// lblCboShowMode
			// 
			this.lblCboShowMode.AutoSize = true;
			this.lblCboShowMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCboShowMode.Location = new System.Drawing.Point(11, 81);
			this.lblCboShowMode.Name = "lblCboShowMode";
			this.lblCboShowMode.Size = new System.Drawing.Size(77, 16);
			this.lblCboShowMode.TabIndex = 86;
			this.lblCboShowMode.Text = "Kiểu hiển thị";
			// 
			// cboShowMode
			// 
			this.cboShowMode.FontSize = MetroFramework.MetroComboBoxSize.Small;
			this.cboShowMode.FormattingEnabled = true;
			this.cboShowMode.ItemHeight = 19;
			this.cboShowMode.Location = new System.Drawing.Point(135, 76);
			this.cboShowMode.Name = "cboShowMode";
			this.cboShowMode.Size = new System.Drawing.Size(115, 25);
			this.cboShowMode.TabIndex = 85;
			this.cboShowMode.UseSelectable = true;
			// 
			// txtGridGrantTotalSumOn
			// 
			this.txtGridGrantTotalSumOn.aaForeColor = System.Drawing.Color.Black;
			this.txtGridGrantTotalSumOn.aaLabelWidth = 130;
			this.txtGridGrantTotalSumOn.aaMultiline = true;
			this.txtGridGrantTotalSumOn.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtGridGrantTotalSumOn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtGridGrantTotalSumOn.BackColor = System.Drawing.Color.White;
			this.txtGridGrantTotalSumOn.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtGridGrantTotalSumOn.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
			this.txtGridGrantTotalSumOn.Label = "Các cột để Sum";
			this.txtGridGrantTotalSumOn.Location = new System.Drawing.Point(5, 36);
			this.txtGridGrantTotalSumOn.MaxLength = 0;
			this.txtGridGrantTotalSumOn.Name = "txtGridGrantTotalSumOn";
			this.txtGridGrantTotalSumOn.Size = new System.Drawing.Size(433, 41);
			this.txtGridGrantTotalSumOn.TabIndex = 10;
			// 
			// txtGridGrantTotal
			// 
			this.txtGridGrantTotal.aaForeColor = System.Drawing.Color.Black;
			this.txtGridGrantTotal.aaLabelWidth = 130;
			this.txtGridGrantTotal.aaMultiline = false;
			this.txtGridGrantTotal.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtGridGrantTotal.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtGridGrantTotal.BackColor = System.Drawing.Color.White;
			this.txtGridGrantTotal.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtGridGrantTotal.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
			this.txtGridGrantTotal.Label = "Cột tổng cộng";
			this.txtGridGrantTotal.Location = new System.Drawing.Point(5, 13);
			this.txtGridGrantTotal.MaxLength = 0;
			this.txtGridGrantTotal.Name = "txtGridGrantTotal";
			this.txtGridGrantTotal.Size = new System.Drawing.Size(433, 25);
			this.txtGridGrantTotal.TabIndex = 8;
			// 
			// grpMainInfo
			// 
			this.grpMainInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grpMainInfo.BackColor = System.Drawing.Color.White;
			this.grpMainInfo.Controls.Add(this.txtParamTitle);
			this.grpMainInfo.Controls.Add(this.txtStoreName);
			this.grpMainInfo.Controls.Add(this.txtParamName);
			this.grpMainInfo.Controls.Add(this.cboModuleName);
			this.grpMainInfo.Controls.Add(this.cboParentID);
			this.grpMainInfo.Controls.Add(this.txtGridViewName);
			this.grpMainInfo.Location = new System.Drawing.Point(2, -5);
			this.grpMainInfo.Name = "grpMainInfo";
			this.grpMainInfo.Size = new System.Drawing.Size(418, 243);
			this.grpMainInfo.TabIndex = 2;
			this.grpMainInfo.TabStop = false;
			this.grpMainInfo.Enter += new System.EventHandler(this.grpReportInfo_Enter);
			// 
			// txtParamTitle
			// 
			this.txtParamTitle.aaForeColor = System.Drawing.Color.Black;
			this.txtParamTitle.aaLabelWidth = 90;
			this.txtParamTitle.aaMultiline = true;
			this.txtParamTitle.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtParamTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtParamTitle.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtParamTitle.BackColor = System.Drawing.Color.White;
			this.txtParamTitle.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtParamTitle.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
			this.txtParamTitle.Label = "Tên";
			this.txtParamTitle.Location = new System.Drawing.Point(8, 91);
			this.txtParamTitle.MaxLength = 0;
			this.txtParamTitle.Name = "txtParamTitle";
			this.txtParamTitle.Size = new System.Drawing.Size(404, 61);
			this.txtParamTitle.TabIndex = 3;
			// 
			// txtStoreName
			// 
			this.txtStoreName.aaForeColor = System.Drawing.Color.Black;
			this.txtStoreName.aaLabelWidth = 90;
			this.txtStoreName.aaMultiline = false;
			this.txtStoreName.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtStoreName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtStoreName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtStoreName.BackColor = System.Drawing.Color.White;
			this.txtStoreName.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtStoreName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
			this.txtStoreName.Label = "Store Proc";
			this.txtStoreName.Location = new System.Drawing.Point(8, 179);
			this.txtStoreName.MaxLength = 0;
			this.txtStoreName.Name = "txtStoreName";
			this.txtStoreName.Size = new System.Drawing.Size(404, 26);
			this.txtStoreName.TabIndex = 7;
			// 
			// txtParamName
			// 
			this.txtParamName.aaForeColor = System.Drawing.Color.Black;
			this.txtParamName.aaLabelWidth = 90;
			this.txtParamName.aaMultiline = false;
			this.txtParamName.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtParamName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtParamName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtParamName.BackColor = System.Drawing.Color.White;
			this.txtParamName.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtParamName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
			this.txtParamName.Label = "Mã/Form";
			this.txtParamName.Location = new System.Drawing.Point(8, 65);
			this.txtParamName.MaxLength = 0;
			this.txtParamName.Name = "txtParamName";
			this.txtParamName.Size = new System.Drawing.Size(404, 26);
			this.txtParamName.TabIndex = 5;
			// 
			// cboModuleName
			// 
			this.cboModuleName.aaCodeWidth = 120;
			this.cboModuleName.aaLabel = "Phân hệ";
			this.cboModuleName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cboModuleName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cboModuleName.BackColor = System.Drawing.Color.White;
			this.cboModuleName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cboModuleName.Label = "Phân hệ";
			this.cboModuleName.Location = new System.Drawing.Point(7, 13);
			this.cboModuleName.Margin = new System.Windows.Forms.Padding(6, 6, 8, 6);
			this.cboModuleName.Name = "cboModuleName";
			this.cboModuleName.Size = new System.Drawing.Size(405, 26);
			this.cboModuleName.TabIndex = 1;
			// 
			// cboParentID
			// 
			this.cboParentID.aaCodeWidth = 120;
			this.cboParentID.aaLabel = "Parent";
			this.cboParentID.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cboParentID.BackColor = System.Drawing.Color.White;
			this.cboParentID.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cboParentID.Label = "Parent";
			this.cboParentID.Location = new System.Drawing.Point(7, 39);
			this.cboParentID.Margin = new System.Windows.Forms.Padding(6, 6, 8, 6);
			this.cboParentID.Name = "cboParentID";
			this.cboParentID.Size = new System.Drawing.Size(405, 26);
			this.cboParentID.TabIndex = 12;
			// 
			// txtGridViewName
			// 
			this.txtGridViewName.aaForeColor = System.Drawing.Color.Black;
			this.txtGridViewName.aaLabelWidth = 90;
			this.txtGridViewName.aaMultiline = false;
			this.txtGridViewName.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtGridViewName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtGridViewName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtGridViewName.BackColor = System.Drawing.Color.White;
			this.txtGridViewName.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtGridViewName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
			this.txtGridViewName.Label = "Grid";
			this.txtGridViewName.Location = new System.Drawing.Point(8, 152);
			this.txtGridViewName.MaxLength = 0;
			this.txtGridViewName.Name = "txtGridViewName";
			this.txtGridViewName.Size = new System.Drawing.Size(404, 26);
			this.txtGridViewName.TabIndex = 6;
			// 
			// tabPageSystemParam
			// 
			this.tabPageSystemParam.Controls.Add(this.grpSystemParam);
			this.tabPageSystemParam.HorizontalScrollbarBarColor = true;
			this.tabPageSystemParam.HorizontalScrollbarHighlightOnWheel = false;
			this.tabPageSystemParam.HorizontalScrollbarSize = 3;
			this.tabPageSystemParam.Location = new System.Drawing.Point(4, 38);
			this.tabPageSystemParam.Name = "tabPageSystemParam";
			this.tabPageSystemParam.Size = new System.Drawing.Size(871, 254);
			this.tabPageSystemParam.TabIndex = 5;
			this.tabPageSystemParam.Text = "Tham số hệ thống";
			this.tabPageSystemParam.VerticalScrollbarBarColor = true;
			this.tabPageSystemParam.VerticalScrollbarHighlightOnWheel = false;
			this.tabPageSystemParam.VerticalScrollbarSize = 3;
			// 
			// grpSystemParam
			// 
			this.grpSystemParam.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grpSystemParam.BackColor = System.Drawing.Color.White;
			this.grpSystemParam.Controls.Add(this.chkHasToDateParam);
			this.grpSystemParam.Controls.Add(this.chkHasLangParam);
			this.grpSystemParam.Controls.Add(this.chkHasFromDateParam);
			this.grpSystemParam.Location = new System.Drawing.Point(5, 2);
			this.grpSystemParam.Name = "grpSystemParam";
			this.grpSystemParam.Size = new System.Drawing.Size(832, 239);
			this.grpSystemParam.TabIndex = 2;
			this.grpSystemParam.TabStop = false;
			// 
			// chkHasToDateParam
			// 
			this.chkHasToDateParam.aaLabel = "Tham số Đến ngày";
			this.chkHasToDateParam.AutoSize = true;
			this.chkHasToDateParam.BackColor = System.Drawing.Color.White;
			this.chkHasToDateParam.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkHasToDateParam.Label = "Tham số Đến ngày";
			this.chkHasToDateParam.Location = new System.Drawing.Point(21, 55);
			this.chkHasToDateParam.Margin = new System.Windows.Forms.Padding(5);
			this.chkHasToDateParam.Name = "chkHasToDateParam";
			this.chkHasToDateParam.Size = new System.Drawing.Size(139, 20);
			this.chkHasToDateParam.TabIndex = 89;
			this.chkHasToDateParam.Text = "Tham số Đến ngày";
			this.chkHasToDateParam.UseCustomBackColor = false;
			this.chkHasToDateParam.UseCustomForeColor = false;
			this.chkHasToDateParam.UseSelectable = false;
			this.chkHasToDateParam.UseStyleColors = false;
			this.chkHasToDateParam.UseVisualStyleBackColor = false;
			// 
			// chkHasLangParam
			// 
			this.chkHasLangParam.aaLabel = "Tham số ngôn ngữ";
			this.chkHasLangParam.AutoSize = true;
			this.chkHasLangParam.BackColor = System.Drawing.Color.White;
			this.chkHasLangParam.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkHasLangParam.Label = "Tham số ngôn ngữ";
			this.chkHasLangParam.Location = new System.Drawing.Point(188, 23);
			this.chkHasLangParam.Margin = new System.Windows.Forms.Padding(5);
			this.chkHasLangParam.Name = "chkHasLangParam";
			this.chkHasLangParam.Size = new System.Drawing.Size(137, 20);
			this.chkHasLangParam.TabIndex = 87;
			this.chkHasLangParam.Text = "Tham số ngôn ngữ";
			this.chkHasLangParam.UseCustomBackColor = false;
			this.chkHasLangParam.UseCustomForeColor = false;
			this.chkHasLangParam.UseSelectable = false;
			this.chkHasLangParam.UseStyleColors = false;
			this.chkHasLangParam.UseVisualStyleBackColor = false;
			// 
			// chkHasFromDateParam
			// 
			this.chkHasFromDateParam.aaLabel = "Tham số Từ ngày";
			this.chkHasFromDateParam.AutoSize = true;
			this.chkHasFromDateParam.BackColor = System.Drawing.Color.White;
			this.chkHasFromDateParam.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkHasFromDateParam.Label = "Tham số Từ ngày";
			this.chkHasFromDateParam.Location = new System.Drawing.Point(21, 23);
			this.chkHasFromDateParam.Margin = new System.Windows.Forms.Padding(5);
			this.chkHasFromDateParam.Name = "chkHasFromDateParam";
			this.chkHasFromDateParam.Size = new System.Drawing.Size(131, 20);
			this.chkHasFromDateParam.TabIndex = 88;
			this.chkHasFromDateParam.Text = "Tham số Từ ngày";
			this.chkHasFromDateParam.UseCustomBackColor = false;
			this.chkHasFromDateParam.UseCustomForeColor = false;
			this.chkHasFromDateParam.UseSelectable = false;
			this.chkHasFromDateParam.UseStyleColors = false;
			this.chkHasFromDateParam.UseVisualStyleBackColor = false;
			// 
			// tabPageReportExcel
			// 
			this.tabPageReportExcel.Controls.Add(this.gReportFile);
			this.tabPageReportExcel.HorizontalScrollbarBarColor = true;
			this.tabPageReportExcel.HorizontalScrollbarHighlightOnWheel = false;
			this.tabPageReportExcel.HorizontalScrollbarSize = 10;
			this.tabPageReportExcel.Location = new System.Drawing.Point(4, 38);
			this.tabPageReportExcel.Name = "tabPageReportExcel";
			this.tabPageReportExcel.Size = new System.Drawing.Size(871, 254);
			this.tabPageReportExcel.TabIndex = 6;
			this.tabPageReportExcel.Text = "Thiết lập File report/excel";
			this.tabPageReportExcel.VerticalScrollbarBarColor = true;
			this.tabPageReportExcel.VerticalScrollbarHighlightOnWheel = false;
			this.tabPageReportExcel.VerticalScrollbarSize = 10;
			// 
			// gReportFile
			// 
			this.gReportFile.aaColNotNull = "FileReport,TenReport";
			this.gReportFile.AllowAddNew = true;
			this.gReportFile.AllowDelete = true;
			this.gReportFile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.gReportFile.BackColor = System.Drawing.Color.White;
			this.gReportFile.ExtendLastCol = true;
			this.gReportFile.Location = new System.Drawing.Point(0, 5);
			this.gReportFile.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
			this.gReportFile.Name = "gReportFile";
			this.gReportFile.Size = new System.Drawing.Size(869, 239);
			this.gReportFile.TabIndex = 14;
			// 
			// btnThemComboParam
			// 
			this.btnThemComboParam.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnThemComboParam.BackColor = System.Drawing.Color.White;
			this.btnThemComboParam.BorderRadius = 5;
			this.btnThemComboParam.BorderSize = 1;
			this.btnThemComboParam.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
			this.btnThemComboParam.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnThemComboParam.ForeColor = System.Drawing.Color.Gray;
			this.btnThemComboParam.IconChar = FontAwesome.Sharp.IconChar.Add;
			this.btnThemComboParam.IconFont = FontAwesome.Sharp.IconFont.Auto;
			this.btnThemComboParam.IconSize = 22;
			this.btnThemComboParam.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnThemComboParam.Kind = FontAwesome.Sharp.ButtonKind.None;
			this.btnThemComboParam.Location = new System.Drawing.Point(861, 7);
			this.btnThemComboParam.Name = "btnThemComboParam";
			this.btnThemComboParam.Padding = new System.Windows.Forms.Padding(1);
			this.btnThemComboParam.Size = new System.Drawing.Size(124, 36);
			this.btnThemComboParam.TabIndex = 83;
			this.btnThemComboParam.Tag = "L,S";
			this.btnThemComboParam.Text = "Thêm combo";
			this.btnThemComboParam.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnThemComboParam.UseVisualStyleBackColor = false;
			this.btnThemComboParam.Click += new System.EventHandler(this.btnThemComboParam_Click);
			// 
			// btnThemReport
			// 
			this.btnThemReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnThemReport.BackColor = System.Drawing.Color.White;
			this.btnThemReport.BorderRadius = 5;
			this.btnThemReport.BorderSize = 1;
			this.btnThemReport.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
			this.btnThemReport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnThemReport.ForeColor = System.Drawing.Color.Gray;
			this.btnThemReport.IconChar = FontAwesome.Sharp.IconChar.FileCode;
			this.btnThemReport.IconFont = FontAwesome.Sharp.IconFont.Auto;
			this.btnThemReport.IconSize = 22;
			this.btnThemReport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnThemReport.Kind = FontAwesome.Sharp.ButtonKind.None;
			this.btnThemReport.Location = new System.Drawing.Point(709, 7);
			this.btnThemReport.Name = "btnThemReport";
			this.btnThemReport.Padding = new System.Windows.Forms.Padding(1);
			this.btnThemReport.Size = new System.Drawing.Size(132, 36);
			this.btnThemReport.TabIndex = 84;
			this.btnThemReport.Tag = "L,S";
			this.btnThemReport.Text = "Thêm báo cáo";
			this.btnThemReport.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnThemReport.UseVisualStyleBackColor = false;
			this.btnThemReport.Click += new System.EventHandler(this.btnThemReport_Click);
			// 
			// gParam
			// 
			this.gParam.aaColNotNull = "ParamName,ParamType";
			this.gParam.AllowAddNew = true;
			this.gParam.AllowDelete = true;
			this.gParam.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.gParam.BackColor = System.Drawing.Color.White;
			this.gParam.ExtendLastCol = true;
			this.gParam.Location = new System.Drawing.Point(299, 352);
			this.gParam.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
			this.gParam.Name = "gParam";
			this.gParam.Size = new System.Drawing.Size(883, 237);
			this.gParam.TabIndex = 13;
			this.gParam.StartEdit += new System.EventHandler<FlatEditEventArgs>(this.gParam_StartEdit);
			// 
			// cboGridSqlDbType
			// 
			this.cboGridSqlDbType.FontSize = MetroFramework.MetroComboBoxSize.Small;
			this.cboGridSqlDbType.FormattingEnabled = true;
			this.cboGridSqlDbType.ItemHeight = 19;
			this.cboGridSqlDbType.Location = new System.Drawing.Point(277, 15);
			this.cboGridSqlDbType.Name = "cboGridSqlDbType";
			this.cboGridSqlDbType.Size = new System.Drawing.Size(265, 25);
			this.cboGridSqlDbType.TabIndex = 81;
			this.cboGridSqlDbType.TabStop = false;
			this.cboGridSqlDbType.UseSelectable = true;
			this.cboGridSqlDbType.Visible = false;
			this.cboGridSqlDbType.SelectedIndexChanged += new System.EventHandler(this.cboGridSqlDbType_SelectedIndexChanged);
			// 
			// cboGridParamType
			// 
			this.cboGridParamType.FontSize = MetroFramework.MetroComboBoxSize.Small;
			this.cboGridParamType.FormattingEnabled = true;
			this.cboGridParamType.ItemHeight = 19;
			this.cboGridParamType.Location = new System.Drawing.Point(340, 11);
			this.cboGridParamType.Name = "cboGridParamType";
			this.cboGridParamType.Size = new System.Drawing.Size(265, 25);
			this.cboGridParamType.TabIndex = 82;
			this.cboGridParamType.TabStop = false;
			this.cboGridParamType.UseSelectable = true;
			this.cboGridParamType.Visible = false;
			this.cboGridParamType.SelectedIndexChanged += new System.EventHandler(this.cboGridParamType_SelectedIndexChanged);
			// 
			// txtSearch
			// 
			// 
			// txtSearch.CustomButton
			// 
			this.txtSearch.CustomButton.Location = new System.Drawing.Point(270, 1);
			this.txtSearch.CustomButton.Name = "";
			this.txtSearch.CustomButton.Size = new System.Drawing.Size(21, 21);
			this.txtSearch.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
			this.txtSearch.CustomButton.TabIndex = 1;
			this.txtSearch.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
			this.txtSearch.CustomButton.UseSelectable = true;
			this.txtSearch.Label = "Tìm kiếm";
			this.txtSearch.Lines = new string[0];
			this.txtSearch.Location = new System.Drawing.Point(4, 57);
			this.txtSearch.MaxLength = 32767;
			this.txtSearch.Name = "txtSearch";
			this.txtSearch.OnRemoteSearch = null;
			this.txtSearch.PasswordChar = '\0';
			this.txtSearch.PromptText = "Tìm kiếm";
			this.txtSearch.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.txtSearch.SelectedText = "";
			this.txtSearch.SelectionLength = 0;
			this.txtSearch.SelectionStart = 0;
			this.txtSearch.ShortcutsEnabled = true;
			this.txtSearch.ShowButton = true;
			this.txtSearch.Size = new System.Drawing.Size(292, 23);
			this.txtSearch.TabIndex = 85;
			this.txtSearch.UseSelectable = true;
			this.txtSearch.WaterMark = "Tìm kiếm";
			this.txtSearch.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
			this.txtSearch.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
			// 
			// cboGridBindTo
			// 
			this.cboGridBindTo.aaCodeWidth = 130;
			this.cboGridBindTo.aaLabel = "";
			this.cboGridBindTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cboGridBindTo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cboGridBindTo.BackColor = System.Drawing.Color.White;
			this.cboGridBindTo.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cboGridBindTo.Label = "";
			this.cboGridBindTo.Location = new System.Drawing.Point(340, 14);
			this.cboGridBindTo.Margin = new System.Windows.Forms.Padding(6, 6, 8, 6);
			this.cboGridBindTo.Name = "cboGridBindTo";
			this.cboGridBindTo.Size = new System.Drawing.Size(326, 26);
			this.cboGridBindTo.TabIndex = 89;
			this.cboGridBindTo.TabStop = false;
			this.cboGridBindTo.Visible = false;
			// 
			// FormReportParam
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(1189, 597);
			this.Controls.Add(this.cboGridBindTo);
			this.Controls.Add(this.txtSearch);
			this.Controls.Add(this.btnThemReport);
			this.Controls.Add(this.btnThemComboParam);
			this.Controls.Add(this.cboGridParamType);
			this.Controls.Add(this.gParam);
			this.Controls.Add(this.tabMain);
			this.Controls.Add(this.gTree);
			this.Controls.Add(this.cboGridSqlDbType);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "FormReportParam";
			this.Padding = new System.Windows.Forms.Padding(12, 58, 12, 12);
			this.Text = "Thiết lập Báo cáo";
			this.Load += new System.EventHandler(this.FormReportParam_Load);
			this.Controls.SetChildIndex(this.cboGridSqlDbType, 0);
			this.Controls.SetChildIndex(this.gTree, 0);
			this.Controls.SetChildIndex(this.tabMain, 0);
			this.Controls.SetChildIndex(this.gParam, 0);
			this.Controls.SetChildIndex(this.cboGridParamType, 0);
			this.Controls.SetChildIndex(this.btnThemComboParam, 0);
			this.Controls.SetChildIndex(this.btnThemReport, 0);
			this.Controls.SetChildIndex(this.txtSearch, 0);
			this.Controls.SetChildIndex(this.cboGridBindTo, 0);
			this.tabMain.ResumeLayout(false);
			this.tabPageMainInfo.ResumeLayout(false);
			this.grpComboInfo.ResumeLayout(false);
			this.grpComboInfo.PerformLayout();
			this.grpReportForm.ResumeLayout(false);
			this.grpReportForm.PerformLayout();
			this.grpMainInfo.ResumeLayout(false);
			this.tabPageSystemParam.ResumeLayout(false);
			this.grpSystemParam.ResumeLayout(false);
			this.grpSystemParam.PerformLayout();
			this.tabPageReportExcel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private FlatGrid gTree;
		private PrineVo.Controls.FlatTabControl tabMain;
		private MetroFramework.Controls.MetroTabPage tabPageMainInfo;
		private System.Windows.Forms.GroupBox grpMainInfo;
		private SydaraComboBox cboModuleName;
		private TextEditor txtParamName;
		private TextEditor txtParamTitle;
		private TextEditor txtStoreName;
		private TextEditor txtGridViewName;
		private System.Windows.Forms.GroupBox grpReportForm;
		private TextEditor txtGridGrantTotalSumOn;
		private TextEditor txtGridGrantTotal;
		/// <summary>
		/// Child parameters of the selected item; its rows are saved to sys_Param with the parent
		/// fields stamped by DoSave.
		/// </summary>
		private FlatGrid gParam;
		private SydaraComboBox cboParentID;
		/// <summary>
		/// Hidden combos; the grid editors registered in RegisterGridComboEditors are what edit
		/// these columns in the grid.
		/// </summary>
		private MetroFramework.Controls.MetroComboBox cboGridSqlDbType;
		private System.Windows.Forms.GroupBox grpComboInfo;
		private System.Windows.Forms.Label label1;
		private MetroFramework.Controls.MetroComboBox cboParamSqlDbType;
		private MetroFramework.Controls.MetroComboBox cboGridParamType;
		private AdaCheckBox chkHasLangParam;
		private AdaCheckBox chkHasToDateParam;
		private AdaCheckBox chkHasFromDateParam;
		private SydaraComboBox cboBindTo;
		private MetroFramework.Controls.MetroTabPage tabPageSystemParam;
		private System.Windows.Forms.GroupBox grpSystemParam;
		public FontAwesome.Sharp.NormalButton btnThemComboParam;
		public FontAwesome.Sharp.NormalButton btnThemReport;
		private SydaraSearch txtSearch;
		private SydaraComboBox cboGridBindTo;
		private MetroFramework.Controls.MetroComboBox cboShowMode;
		private System.Windows.Forms.Label lblCboShowMode;
		private TextEditor txtBindColsMap;
		private MetroFramework.Controls.MetroTabPage tabPageReportExcel;
		/// <summary>
		/// sys_Report rows for the current code, saved in the same transaction as drInfo.
		/// </summary>
		private FlatGrid gReportFile;
		#endregion
	}
}
