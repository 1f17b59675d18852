/*
 * A settings panel for laying out a form's controls: it reads the form's controls from the
 * database and fills gaps in each row from attribute metadata on the form's class. Rows starting
 * with btn or tls go to a buttons grid, and the remaining rows (except lbl ones) go to an inputs
 * grid and to six category card panels. All three views share the same DataRow objects, so
 * reordering in a grid or dragging a card rewrites the same Pos and Category values. The bulk save
 * writes those tables, their extension rows and titles back, while the single save writes only the
 * control picked in the settings fields. Both saves end by calling LoadFormControl, which rebuilds
 * every view.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Forms;
using PrineVo.Sync;
using FontAwesome.Sharp;
using MetroFramework;
using MetroFramework.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PrineVo.FormsConfig
{
    public partial class FormSettingControl : UserControl
	{
		// Track the last active grid so the move actions respond to the proper context
		private FlatGrid lastActiveGrid = null;

		public FormSettingControl()
		{
			InitializeComponent();
		}


		/// <summary>
		/// GetControls filters by this menu when it is set and falls back to FormName only when it
		/// is empty.
		/// </summary>
		public string MenuName { get; set; }
		public string FormName { get; set; }

		/// <summary>
		/// The actual Form instance of the active framework window.
		/// </summary>
		public Form TargetForm { get; set; }

		/// <summary>
		/// Returns the currently active grid showing layout properties
		/// </summary>
		private FlatGrid activeGrid
		{
			// Falls back to gInputs until a selection or tab change has set lastActiveGrid, so the
			// move buttons act on the inputs grid at first.
			get { return lastActiveGrid ?? gInputs; }
		}


		/// <summary>
		/// ControlID of the control shown in the settings fields; SaveControlExt does nothing while
		/// it is 0 or negative.
		/// </summary>
		private long selectedControlID = 0;
		/// <summary>
		/// Per-control settings keyed by control name; LoadFormSetting replaces the whole map, and
		/// the selection handlers add empty entries for names not yet in it.
		/// </summary>
		private Dictionary<string, RowFieldSetting> dicFields = new Dictionary<string, RowFieldSetting>();
		/// <summary>
		/// Inputs table shared by the inputs grid and the cards, since each card keeps a reference
		/// to its own row in it.
		/// </summary>
		private DataTable dtInputs;
		private DataTable dtButtons;
		/// <summary>
		/// Grid row pressed by the left button, or -1 when no drag may start; MouseMove resets it
		/// so one press starts at most one drag.
		/// </summary>
		private int dragSourceRow = -1;
		/// <summary>
		/// Mouse position at the press, compared against the system drag size before a drag begins.
		/// </summary>
		private System.Drawing.Point dragStartPoint;

		#region Events

		/// <summary>
		/// Card whose IsSelected flag is set; SelectCardItem keeps at most one card in this state.
		/// </summary>
		private FieldCardItem selectedCardItem = null;

		private void FormSettingControl_Load(object sender, EventArgs e)
		{
			txtSearchControl.FlatGrid = null;
			cboFilterCategory.Visible = false; // Hidden by default

			// The first entry is a catch-all that clears the filter; the list has no na entry, so
			// rows without a category show only under it.
			cboFilterCategory.DataSource = new List<string> { "Tất cả khu vực", FieldCategory.topLeft.ToString(), FieldCategory.topRight.ToString(), FieldCategory.bottomLeft.ToString(), FieldCategory.bottomRight.ToString(), FieldCategory.footer.ToString(), FieldCategory.footerLeft.ToString() };
			cboFilterCategory.SelectedIndex = 0;

			// Unlike the filter list, these three lists are bound to enum values and include na,
			// which EnumOrNull later stores as NULL.
			var lsCategory = new List<FieldCategory> { FieldCategory.na, FieldCategory.topLeft, FieldCategory.topRight, FieldCategory.bottomLeft, FieldCategory.bottomRight, FieldCategory.footer, FieldCategory.footerLeft };
			cboGroup.DataSource = lsCategory;

			var lsInput = new List<FieldInputType> { FieldInputType.na, FieldInputType.text, FieldInputType.number, FieldInputType.checkbox, FieldInputType.combobox, FieldInputType.dropdown, FieldInputType.multi_combobox, FieldInputType.date, FieldInputType.datetime, FieldInputType.button };
			cboInputType.DataSource = lsInput;

			var lsWidth = new List<FieldWidth> { FieldWidth.na, FieldWidth.half, FieldWidth.full, FieldWidth.oneThird, FieldWidth.twoThird, FieldWidth.custom };
			cboWidth.DataSource = lsWidth;

			// Bind DragLeave events to clear drop indicators when dragging out of boundaries
			var panels = new CustomFlowLayoutPanel[] { flpTopLeft, flpTopRight, flpBottomLeft, flpBottomRight, flpFooterLeft, flpFooter };
			foreach (var p in panels)
			{
				if (p != null)
					p.DragLeave += CardPanel_DragLeave;
			}

			// Loads the grids and cards before the cleanup below runs.
			LoadFormControl();

			// clear old version control
			Utils.Run(() =>
			{
				// Removes sys_ModuleControl rows whose name starts with lbl or lnk and that have
				// no access control; LoadFormControl already leaves lbl rows out of the inputs
				// table.
				string sql = @"delete from sys_ModuleControl where HasAcl=0 and (ControlName like 'lbl%' or ControlName like 'lnk%')";
				Db.ExecNonQuery(sql);
			});
		}

		/// <summary>
		/// Any grid edit enables the bulk save button; OnSaveFormControl disables it again after
		/// writing.
		/// </summary>
		private void gButtons_StartEdit(object sender, FlatEditEventArgs e)
		{
			btnSaveFormControl.Enabled = true;
		}

		private void gInputs_StartEdit(object sender, FlatEditEventArgs e)
		{
			btnSaveFormControl.Enabled = true;
		}

		private void btnSaveFormControl_Click(object sender, EventArgs e)
		{
			OnSaveFormControl();
		}

		private void cboFilterCategory_SelectedIndexChanged(object sender, EventArgs e)
		{
			ApplyInputsFilter();
		}

		private void ApplyInputsFilter()
		{
			// Does nothing before LoadFormControl has built the inputs table.
			if (dtInputs == null) return;
			string selected = cboFilterCategory.SelectedItem?.ToString() ?? "";
			// The empty selection, the catch-all entry and na all clear the filter instead of
			// matching a Category literally.
			if (string.IsNullOrEmpty(selected) || selected == "Tất cả khu vực" || selected == "na")
			{
				dtInputs.DefaultView.RowFilter = "";
			}
			else
			{
				dtInputs.DefaultView.RowFilter = $"Category = '{selected}'";
			}
			// Sorting by Pos keeps the grid order equal to the Pos order, which ReorderRow relies
			// on when it renumbers rows by their grid index.
			dtInputs.DefaultView.Sort = "Pos asc";
		}

		#endregion

		#region Methods
		/// <summary>
		/// Rebuilds both tables from the database and rebinds the grids; it then reapplies the
		/// category filter, reloads cached settings and rebuilds the cards, in that order.
		/// </summary>
		public void LoadFormControl()
		{
			var dtControl = GetControls();

			// separate buttons and text fields
			dtControl.DefaultView.RowFilter = "ControlName like 'btn%' or ControlName like 'tls%'";
			// ToTable copies the filtered rows into a separate table, so the buttons and inputs
			// tables share no rows.
			this.dtButtons = dtControl.DefaultView.ToTable();
			// Marks the fresh copy as unchanged, so only edits made after loading show up as
			// modified rows.
			this.dtButtons.AcceptChanges();
			this.dtButtons.DefaultView.Sort = "Pos asc";

			dtControl.DefaultView.RowFilter = "ControlName not like 'btn%' and ControlName not like 'tls%' and ControlName not like 'lbl%'";
			this.dtInputs = dtControl.DefaultView.ToTable();
			this.dtInputs.AcceptChanges();
			this.dtInputs.DefaultView.Sort = "Pos asc";

			// Redraw stays off while columns are configured and is restored in finally even if a
			// column call throws.
			gButtons.Redraw = false;
			try
			{
				gButtons.DataSource = dtButtons;
				// Category and Width are hidden for buttons, since they matter only to inputs and
				// the card layout.
				gButtons.Options.HideColumns(new[] { "ControlID", "ModuleID", "FormID", "Category", "Width" });
				gButtons.FormatGridView();
				gButtons.Column("Pos").Caption("Thứ tự").Width(55).AllowEdit(true);
				gButtons.Column("Enabled").Width(50).AllowEdit(true).Caption("View");
				gButtons.Column("HasAcl").Caption("Phân quyền").Width(50);
				gButtons.Column("ControlName").Caption("Control").Width(120).AllowEdit(true);
				gButtons.Column("Title").Caption("Tên control").Width(200);
			}
			finally
			{
				gButtons.Redraw = true;
			}

			gInputs.Redraw = false;
			try
			{
				gInputs.DataSource = dtInputs;
				gInputs.Options.HideColumns(new[] { "ControlID", "ModuleID", "FormID" });
				gInputs.FormatGridView();
				gInputs.Column("Pos").Caption("Thứ tự").Width(55).AllowEdit(true);
				// Category and Width are read-only here; they change through card drags or the
				// single-control save.
				gInputs.Column("Category").Caption("Khu vực").Width(85).AllowEdit(false);
				gInputs.Column("Width").Caption("Rộng").Width(65).AllowEdit(false);
				gInputs.Column("Enabled").Width(50).AllowEdit(true).Caption("View");
				gInputs.Column("HasAcl").Caption("Phân quyền").Width(50);
				gInputs.Column("ControlName").Caption("Control").Width(120).AllowEdit(true);
				gInputs.Column("Title").Caption("Tên control").Width(180);
			}
			finally
			{
				gInputs.Redraw = true;
			}

			ApplyInputsFilter();
			// Loads the settings map before PopulateCards, so a card selected afterwards finds its
			// cached entry.
			LoadFormSetting();
			// Cards read the inputs table through their own DataView, so the grid's category
			// filter does not hide cards.
			PopulateCards();
		}

		/// <summary>
		/// Layout metadata taken from one attributed property of the target form class.
		/// </summary>
		class FormDeclaredField
		{
			public string Name { get; set; }
			public string Category { get; set; }
			public string Width { get; set; }
			public string Label { get; set; }
			public int DefaultOrder { get; set; }
		}

		/// <summary>
		/// Scans the target Form class via Reflection for all FieldAttributes to get declarative metadata.
		/// </summary>
		private Dictionary<string, FormDeclaredField> GetDeclaredFields()
		{
			// Case-insensitive keys let database control names match property names regardless of
			// case.
			var result = new Dictionary<string, FormDeclaredField>(System.StringComparer.OrdinalIgnoreCase);
			Type targetType = TargetForm?.GetType();

			// With no live form instance, the first loaded assembly that has a type with this full
			// name, or with this simple name, is used.
			if (targetType == null && !string.IsNullOrEmpty(FormName))
			{
				foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					try
					{
						// Assemblies whose type lookup throws are skipped by the empty catch, and
						// the search moves on to the next one.
						var type = asm.GetType(FormName) ?? Array.Find(asm.GetTypes(), x => x.Name == FormName);
						if (type != null)
						{
							targetType = type;
							break;
						}
					}
					catch { }
				}
			}

			// Without a type there is no metadata, and GetControls then numbers unknown controls
			// from 1000.
			if (targetType == null) return result;

			int lineOrder = 0;
			// Ordering by MetadataToken gives the properties a stable sequence, so the generated
			// orders do not change between calls.
			var properties = targetType.GetProperties(BindingFlags.Public | BindingFlags.Instance).OrderBy(p => p.MetadataToken);
			foreach (var prop in properties)
			{
				var attr = prop.GetCustomAttribute<FieldAttribute>(false);
				if (attr != null)
				{
					// The counter advances only for attributed properties; for example, three such
					// properties without an explicit Order get 10, 20 and 30.
					lineOrder += 10;
					var dec = new FormDeclaredField
					{
						Name = prop.Name,
						Category = attr.Category.ToString(),
						Width = attr.Width.ToString() == "na" ? "" : attr.Width.ToString(),
						Label = attr.Label ?? "",
						DefaultOrder = (attr.Order == int.MaxValue ? lineOrder : attr.Order)
					};
					result[prop.Name] = dec;
				}
			}
			return result;
		}

		/// <summary>
		/// Reads the rows and merges in remote titles and declared metadata; database values win,
		/// and declared values only fill empty fields.
		/// </summary>
		private DataTable GetControls()
		{
			DataTable dt;
			if (!string.IsNullOrEmpty(MenuName))
			{
				// Pos comes back NULL unless the extension row has a positive value, and rows
				// without a positive Pos sort after all the others by ControlID.
				string sqlMenu = @"WITH menu AS (SELECT DISTINCT FormID, FormName FROM sys_ModuleMenu WHERE MenuName=@MenuName)
, formControls AS (
 SELECT * FROM sys_ModuleControl WHERE FormID IN (SELECT FormID FROM sys_ModuleMenu WHERE MenuName=@MenuName)
)
SELECT c.ControlID,c.ModuleID,c.FormID,c.Enabled,
    c.HasAcl,c.ControlName,Title='',
    Category=convert(nvarchar(50), e.Category),
    [Width]=convert(nvarchar(50), e.[Width]),
    Pos=convert(int, case when e.Pos is not null and e.Pos > 0 then e.Pos else null end)
FROM formControls c
  LEFT JOIN menu m ON c.FormID=m.FormID 
  LEFT JOIN sys_ModuleControlExt e ON c.ControlID=e.ControlID
ORDER BY case when e.Pos is not null and e.Pos > 0 then e.Pos else 9999 end, c.ControlID";
				dt = Db.QueryReturnTable(sqlMenu, "@MenuName", SqlDbType.NVarChar, MenuName);
			}
			else
			{
				string sqlForm = @"SELECT c.ControlID,c.ModuleID,c.FormID,c.Enabled,
    c.HasAcl,c.ControlName,Title='',
    Category=convert(nvarchar(50), e.Category),
    [Width]=convert(nvarchar(50), e.[Width]),
    Pos=convert(int, case when e.Pos is not null and e.Pos > 0 then e.Pos else null end)
FROM sys_ModuleControl c
  LEFT JOIN sys_ModuleControlExt e ON c.ControlID=e.ControlID
WHERE c.FormID IN (SELECT FormID FROM sys_ModuleMenu WHERE FormName = @FormName)
ORDER BY case when e.Pos is not null and e.Pos > 0 then e.Pos else 9999 end, c.ControlID";
				dt = Db.QueryReturnTable(sqlForm, "@FormName", SqlDbType.NVarChar, FormName);
			}

			// 1. Get Declarative Attributes from Reflection
			var declared = GetDeclaredFields();
			// Undeclared controls are numbered after the largest declared order; for example, with
			// a maximum of 30 they get 40, 50 and so on, and with no declarations 1010, 1020.
			int maxOrder = declared.Count > 0 ? declared.Values.Max(x => x.DefaultOrder) : 1000;

			// 2. Get remote text overrides
			var texts = I18nProvider.GetRemoteTexts(FormName);

			// 3. Merge database records with reflection metadata
			foreach (DataRow row in dt.Rows)
			{
				// Title comes back empty from SQL, so a remote text is the first value that can
				// fill it.
				string controlName = CoreCols.GetString("ControlName", row);

				// Title from central database
				if (texts.TryGetValue(controlName, out string remoteText) && !string.IsNullOrEmpty(remoteText))
					row["Title"] = remoteText;

				// Only a positive Pos counts as stored; NULL or zero lets a generated order take
				// its place.
				bool hasPosInDb = row["Pos"] != null && row["Pos"] != DBNull.Value && Convert.ToInt32(row["Pos"]) > 0;

				if (declared.TryGetValue(controlName, out FormDeclaredField dec))
				{
					// Label, category and width are filled only where the row is still empty, so
					// database and remote values take priority.
					if (string.IsNullOrEmpty(CoreCols.GetString("Title", row)) && !string.IsNullOrEmpty(dec.Label))
						row["Title"] = dec.Label;

					if (string.IsNullOrEmpty(CoreCols.GetString("Category", row)) && !string.IsNullOrEmpty(dec.Category))
						row["Category"] = dec.Category;

					if (string.IsNullOrEmpty(CoreCols.GetString("Width", row)) && !string.IsNullOrEmpty(dec.Width))
						row["Width"] = dec.Width;

					if (!hasPosInDb)
						row["Pos"] = dec.DefaultOrder;
				}
				else
				{
					if (!hasPosInDb)
					{
						maxOrder += 10;
						row["Pos"] = maxOrder;
					}
				}
			}
			// Generated values are accepted as the baseline, so they count as loaded rather than
			// as edits.
			dt.AcceptChanges();
			return dt;
		}

		/// <summary>
		/// Titles from I18nProvider.GetTexts override the repository's titles for names present in
		/// both.
		/// </summary>
		private void LoadFormSetting()
		{
			var repo = new RemoteFormControlRepository();
			dicFields = repo.GetFields(MenuName, FormName);

			var texts = I18nProvider.GetTexts(FormName);
			foreach (var item in dicFields)
			{
				if (texts.TryGetValue(item.Key, out string title) && !string.IsNullOrEmpty(title))
					item.Value.Title = title;
			}
		}

		/// <summary>
		/// Saves both tables in two separate transactions, buttons first, so a failure in the
		/// inputs save leaves the buttons save committed.
		/// </summary>
		private void OnSaveFormControl()
		{
			// save buttons pos & texts
			this.gButtons.aaDeleteRowNull();
			// Uses the field table when it exists and otherwise the grid's table.
			var dtButtonsTable = this.dtButtons ?? this.gButtons.Table;
			var titlesToSave = new Dictionary<string, string>();

			if (dtButtonsTable != null)
			{
				foreach (DataRow dr in dtButtonsTable.Rows)
				{
					string controlName = CoreCols.GetString("ControlName", dr);
					if (string.IsNullOrEmpty(controlName)) continue;
					// Titles are keyed by control name, so an input with the same name as a button
					// overwrites the button's title.
					titlesToSave[controlName] = CoreCols.GetString("Title", dr);
				}

				Db.ExecTran(db =>
				{
					db.UpdateTable("select * from sys_ModuleControl", dtButtonsTable);
					SaveControlPositions(db, dtButtonsTable);
				});
			}

			// save inputs pos & texts
			this.gInputs.aaDeleteRowNull();
			var dtInputsTable = this.dtInputs ?? this.gInputs.Table;

			if (dtInputsTable != null)
			{
				foreach (DataRow dr in dtInputsTable.Rows)
				{
					string controlName = CoreCols.GetString("ControlName", dr);
					if (string.IsNullOrEmpty(controlName)) continue;
					titlesToSave[controlName] = CoreCols.GetString("Title", dr);
				}

				Db.ExecTran(db =>
				{
					db.UpdateTable("select * from sys_ModuleControl", dtInputsTable);
					SaveControlPositions(db, dtInputsTable);
				});
			}

			// save titles
			I18nProvider.Save(FormName, titlesToSave);

			this.btnSaveFormControl.Enabled = false;

			Views.Msg.SaveOk();
			// Reloading discards the local tables and cards and rebuilds them from the saved
			// state.
			this.LoadFormControl();
		}

		/// <summary>
		/// Writes one extension row per control with a positive ControlID, inserting a row only
		/// when there is something to store.
		/// </summary>
		private void SaveControlPositions(DbExecutor db, DataTable dt)
		{
			if (dt == null || !dt.Columns.Contains("Pos")) return;

			foreach (DataRow dr in dt.Rows)
			{
				long controlId = CoreCols.GetLong("ControlID", dr);
				if (controlId <= 0) continue;

				object posObj = dr["Pos"];
				int? pos = null;
				// Values that do not parse as a positive integer are saved as NULL.
				if (posObj != null && posObj != DBNull.Value && int.TryParse(posObj.ToString(), out int p) && p > 0)
				{
					pos = p;
				}
				string category = dt.Columns.Contains("Category") ? dr["Category"]?.ToString() : null;
				// Both empty and na are saved as NULL, so the coalesce in the update keeps the
				// stored value.
				if (string.IsNullOrEmpty(category) || category == "na") category = null;

				string width = dt.Columns.Contains("Width") ? dr["Width"]?.ToString() : null;
				if (string.IsNullOrEmpty(width) || width == "na") width = null;

				// The update always overwrites Pos, even with NULL, while Category and Width
				// change only when a new value is given.
				string sql = @"
if exists (select 1 from sys_ModuleControlExt where ControlID = @ControlID)
    update sys_ModuleControlExt 
    set Pos = @Pos,
        Category = coalesce(@Category, Category),
        [Width] = coalesce(@Width, [Width])
    where ControlID = @ControlID
else if (@Pos is not null or @Category is not null or @Width is not null)
    insert into sys_ModuleControlExt (ControlID, Pos, Category, [Width]) 
    values (@ControlID, @Pos, @Category, @Width)";

				db.ExecNonQuery(sql,
					"@ControlID", SqlDbType.BigInt, controlId,
					"@Pos", SqlDbType.Int, (object)pos ?? DBNull.Value,
					"@Category", SqlDbType.NVarChar, (object)category ?? DBNull.Value,
					"@Width", SqlDbType.NVarChar, (object)width ?? DBNull.Value);
			}
		}

		/// <summary>
		/// Saves the settings fields for the selected control: its extension row, its Enabled and
		/// HasAcl flags, and its title.
		/// </summary>
		private void SaveControlExt()
		{
			if (selectedControlID <= 0) return;
			var dt = Db.QueryReturnTable("select * from sys_ModuleControlExt where ControlID=@ControlID", "@ControlID", SqlDbType.BigInt, selectedControlID);
			if (dt.Rows.Count == 0)
            {
				// Starts a new extension row when the control has none yet; ControlID is set on it
				// further down.
				dt.Rows.Add(dt.NewRow());
            }
			var dr = dt.Rows[0];

			int labelWidth;
			// Text that is not a number leaves labelWidth at 0, and 0 is what gets stored.
			int.TryParse(this.txtLabelWidth.Text, out labelWidth);

			int pos;
			if (int.TryParse(this.txtPos.Text, out pos) && pos > 0)
				dr["Pos"] = pos;
			else
				dr["Pos"] = DBNull.Value;

			dr["ControlID"] = this.selectedControlID;
			dr["DefaultValue"] = this.txtDefaultValue.Text;
			dr["Format"] = this.txtFormat.Text;
			dr["LabelWidth"] = labelWidth;
			dr["Category"] = EnumOrNull(this.cboGroup.Text);
			dr["Input"] = EnumOrNull(this.cboInputType.Text);
			dr["Width"] = EnumOrNull(this.cboWidth.Text);

			// The extension row and the flags on sys_ModuleControl are written in one transaction.
			Db.ExecTran(db =>
			{
				db.UpdateTable("select * from sys_ModuleControlExt", dt);
				db.ExecNonQuery("update sys_ModuleControl set Enabled=@Enabled, HasAcl=@HasAcl\r\nwhere ControlID=@ControlID",
					"@Enabled", SqlDbType.Bit, togEnabled.Checked,
					"@HasAcl", SqlDbType.Bit, togHasAcl.Checked,
					"@ControlID", SqlDbType.BigInt, selectedControlID);
			});

			// update texts (save to central database)
			I18nProvider.Save(FormName + "." + this.txtControlName.Text, txtTitle.Text);

			// reload
			this.LoadFormControl();

			Views.Msg.SaveOk();
		}

		private static object EnumOrNull(string value)
		{
			// Empty or na becomes DBNull; anything else is stored as the text shown in the
			// combobox.
			return (!string.IsNullOrEmpty(value) && value != "na") ? (object)value : DBNull.Value;
		}

		private void btnSaveSingle_Click(object sender, EventArgs e)
		{
			SaveControlExt();
		}

		#endregion

		#region Form Control Table
		/// <summary>
		/// Copies the selected button row and its cached settings into the shared settings fields
		/// and makes this grid the target for moves and search.
		/// </summary>
		private void gButtons_SelectionChanged(object sender, EventArgs e)
		{
			lastActiveGrid = gButtons; // Track active interaction
			txtSearchControl.FlatGrid = gButtons;
			string controlName = CoreCols.GetString("ControlName", gButtons);
			dicFields.TryGetValue(controlName, out var dicField);

			togEnabled.Checked = CoreCols.GetBool("Enabled", gButtons);
			togHasAcl.Checked = CoreCols.GetBool("HasAcl", gButtons);
			txtTitle.Text = CoreCols.GetString("Title", gButtons);

			// A control missing from the map gets an empty settings entry, cached with the row's
			// ControlID, so later selections reuse it.
			if (dicField == null)
			{
				dicField = new RowFieldSetting();
				dicFields[controlName] = dicField;
				dicField.ControlID = CoreCols.GetLong("ControlID", gButtons);
			}

			selectedControlID = dicField.ControlID;
			txtControlName.Text = controlName;
			txtLabelWidth.Text = dicField.LabelWidth.ToString() ?? "";
			txtDefaultValue.Text = dicField.DefaultValue;
			txtFormat.Text = dicField.Format;
			// Format editing is turned off for names that MoneyFormat.IsZeroDecimal accepts.
			txtFormat.Enabled = !MoneyFormat.IsZeroDecimal(controlName);
			cboGroup.Text = dicField.Category.ToString() ?? "";
			cboInputType.Text = dicField.Input.ToString() ?? "";
			cboWidth.Text = dicField.Width.ToString() ?? "";

			int rowPos = CoreCols.GetInt("Pos", gButtons);
			// A row without a positive Pos shows the cached setting's Pos instead.
			if (rowPos <= 0 && dicField.Pos > 0)
			{
				rowPos = dicField.Pos;
			}
			txtPos.Text = rowPos > 0 ? rowPos.ToString() : "";
		}

		/// <summary>
		/// Same as the buttons handler, except that category and width fall back to the row's
		/// values when the cached setting holds na.
		/// </summary>
		private void gInputs_SelectionChanged(object sender, EventArgs e)
		{
			lastActiveGrid = gInputs; // Track active interaction
			txtSearchControl.FlatGrid = gInputs;
			string controlName = CoreCols.GetString("ControlName", gInputs);
			dicFields.TryGetValue(controlName, out var dicField);

			togEnabled.Checked = CoreCols.GetBool("Enabled", gInputs);
			togHasAcl.Checked = CoreCols.GetBool("HasAcl", gInputs);
			txtTitle.Text = CoreCols.GetString("Title", gInputs);

			if (dicField == null)
			{
				dicField = new RowFieldSetting();
				dicFields[controlName] = dicField;
				dicField.ControlID = CoreCols.GetLong("ControlID", gInputs);
			}

			selectedControlID = dicField.ControlID;
			txtControlName.Text = controlName;
			txtLabelWidth.Text = dicField.LabelWidth.ToString() ?? "";
			txtDefaultValue.Text = dicField.DefaultValue;
			txtFormat.Text = dicField.Format;
			txtFormat.Enabled = !MoneyFormat.IsZeroDecimal(controlName);

			string category = dicField.Category != FieldCategory.na ? dicField.Category.ToString() : CoreCols.GetString("Category", gInputs);
			// An empty value shows as na, so the combobox always holds one of its list items.
			cboGroup.Text = !string.IsNullOrEmpty(category) ? category : "na";

			string width = dicField.Width != FieldWidth.na ? dicField.Width.ToString() : CoreCols.GetString("Width", gInputs);
			cboWidth.Text = !string.IsNullOrEmpty(width) ? width : "na";

			cboInputType.Text = dicField.Input.ToString() ?? "";

			int rowPos = CoreCols.GetInt("Pos", gInputs);
			if (rowPos <= 0 && dicField.Pos > 0)
			{
				rowPos = dicField.Pos;
			}
			txtPos.Text = rowPos > 0 ? rowPos.ToString() : "";
		}

		/// <summary>
		/// On the cards tab this moves the selected card; on any other tab it moves the current row
		/// of the last active grid.
		/// </summary>
		private void btnMoveUp_Click(object sender, EventArgs e)
		{
			if (tabMain.SelectedTab == tabCards)
			{
				MoveSelectedCardItem(-1);
			}
			else
			{
				MoveSelectedRow(-1);
			}
		}

		private void btnMoveDown_Click(object sender, EventArgs e)
		{
			if (tabMain.SelectedTab == tabCards)
			{
				MoveSelectedCardItem(1);
			}
			else
			{
				MoveSelectedRow(1);
			}
		}

		/// <summary>
		/// Moves the selected card one place within its panel and does nothing at either end or
		/// when no card is selected.
		/// </summary>
		private void MoveSelectedCardItem(int direction)
		{
			if (selectedCardItem == null) return;
			var parent = selectedCardItem.Parent as CustomFlowLayoutPanel;
			if (parent == null) return;

			int currentIndex = parent.Controls.GetChildIndex(selectedCardItem);
			int targetIndex = currentIndex + direction;
			if (targetIndex >= 0 && targetIndex < parent.Controls.Count)
			{
				string category = GetCategoryFromPanel(parent);
				// MoveCardItem treats the index as an insert position before removal
				int insertIndex = direction > 0 ? targetIndex + 1 : targetIndex;
				MoveCardItem(selectedCardItem, parent, category, insertIndex);
				// Re-select and scroll into view
				parent.ScrollControlIntoView(selectedCardItem);
			}
		}

		/// <summary>
		/// Ignores a missing current row and any move past the first or last row.
		/// </summary>
		private void MoveSelectedRow(int direction)
		{
			FlatGrid grid = activeGrid;
			int currentIndex = grid.Row;
			if (currentIndex < 0 || currentIndex >= grid.Rows.Count) return;

			int targetIndex = currentIndex + direction;
			if (targetIndex < 0 || targetIndex >= grid.Rows.Count) return;

			ReorderRow(grid, currentIndex, targetIndex);
		}

		/// <summary>
		/// Moves one row to a new grid position and renumbers every row shown in the grid as 10,
		/// 20, 30 in their new order.
		/// </summary>
		private void ReorderRow(FlatGrid grid, int fromGridRow, int toGridRow)
		{
			if (fromGridRow == toGridRow || fromGridRow < 0 || fromGridRow >= grid.Rows.Count || toGridRow < 0 || toGridRow >= grid.Rows.Count)
				return;

			var dataRows = new List<DataRow>();
			// Only grid rows bound to a DataRowView are collected, so hidden rows filtered out by
			// category keep their old Pos.
			for (int i = 0; i < grid.Rows.Count; i++)
			{
				if (grid.Rows[i].DataBoundItem is DataRowView drv)
				{
					dataRows.Add(drv.Row);
				}
			}

			int fromIndex = fromGridRow;
			int toIndex = toGridRow;
			if (fromIndex < 0 || fromIndex >= dataRows.Count || toIndex < 0 || toIndex >= dataRows.Count)
				return;

			DataRow selectedRow = dataRows[fromIndex];
			dataRows.RemoveAt(fromIndex);
			// For example, with rows a, b, c, moving index 2 to 0 gives c, a, b, and they get Pos
			// 10, 20 and 30.
			dataRows.Insert(toIndex, selectedRow);

			DataTable table = selectedRow.Table;
			// BeginLoadData suspends notifications and constraints while the Pos values are
			// rewritten, and finally restores them.
			table.BeginLoadData();
			try
			{
				for (int i = 0; i < dataRows.Count; i++)
				{
					dataRows[i]["Pos"] = (i + 1) * 10;
				}
			}
			finally
			{
				table.EndLoadData();
			}

			grid.Row = toGridRow;
			grid.Select(toGridRow, grid.Col);
			// The selection handlers are called directly so the settings fields show the moved
			// row.
			if (grid == gInputs)
				gInputs_SelectionChanged(gInputs, null);
			else
				gButtons_SelectionChanged(gButtons, null);
			btnSaveFormControl.Enabled = true;
		}

		/// <summary>
		/// Records the press point and row for a possible drag; a press outside the rows cancels
		/// any pending drag.
		/// </summary>
		private void gInputs_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				var hit = gInputs.HitTest(e.Location);
				if (hit.Row >= 0 && hit.Row < gInputs.Rows.Count)
				{
					dragStartPoint = e.Location;
					dragSourceRow = hit.Row;
				}
				else
				{
					dragSourceRow = -1;
				}
			}
		}

		private void gInputs_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && dragSourceRow >= 0)
			{
				// A drag starts only after the mouse moves past the system drag size on either
				// axis, so plain clicks still select rows.
				if (Math.Abs(e.X - dragStartPoint.X) > SystemInformation.DragSize.Width || Math.Abs(e.Y - dragStartPoint.Y) > SystemInformation.DragSize.Height)
				{
					int sourceRow = dragSourceRow;
					dragSourceRow = -1; // Clear

					// Start dragging the source row index
					gInputs.DoDragDrop(sourceRow, DragDropEffects.Move);
				}
			}
		}

		/// <summary>
		/// Allows a move only while the pointer is over a grid row.
		/// </summary>
		private void gInputs_DragOver(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(int)))
			{
				var clientPt = gInputs.PointToClient(new Point(e.X, e.Y));
				var hit = gInputs.HitTest(clientPt);
				if (hit.Row >= 0 && hit.Row < gInputs.Rows.Count)
				{
					e.Effect = DragDropEffects.Move;
					return;
				}
			}
			e.Effect = DragDropEffects.None;
		}

		private void gInputs_DragDrop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(int)))
			{
				int sourceRow = (int)e.Data.GetData(typeof(int));
				var clientPt = gInputs.PointToClient(new Point(e.X, e.Y));
				var hit = gInputs.HitTest(clientPt);
				int targetRow = hit.Row;

				// Dropping on the source row or outside the rows does nothing.
				if (targetRow >= 0 && targetRow < gInputs.Rows.Count && sourceRow != targetRow)
				{
					ReorderRow(gInputs, sourceRow, targetRow);
				}
			}
		}

		/// <summary>
		/// Sets the context that the move buttons and the search box work on, and shows the
		/// category filter only on the inputs tab.
		/// </summary>
		private void tabMain_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (tabMain.SelectedTab == tabButtons)
			{
				lastActiveGrid = gButtons;
				txtSearchControl.FlatGrid = gButtons;
				cboFilterCategory.Visible = false;
			}
			else if (tabMain.SelectedTab == tabInputs)
			{
				lastActiveGrid = gInputs;
				txtSearchControl.FlatGrid = gInputs;
				cboFilterCategory.Visible = true;
				ApplyInputsFilter();
			}
			else // tabCards
			{
				cboFilterCategory.Visible = false;
				// On the cards tab the search box is unbound from grids, and its text change
				// filters the cards instead.
				txtSearchControl.FlatGrid = null;
			}
		}

		/// <summary>
		/// Filters the cards in all six panels on every text change, whichever tab is shown.
		/// </summary>
		private void txtSearchControl_TextChanged(object sender, EventArgs e)
		{
			string query = txtSearchControl.Text.Trim();
			FilterCardPanel(flpTopLeft, query);
			FilterCardPanel(flpTopRight, query);
			FilterCardPanel(flpBottomLeft, query);
			FilterCardPanel(flpBottomRight, query);
			FilterCardPanel(flpFooterLeft, query);
			FilterCardPanel(flpFooter, query);
		}

		private void FilterCardPanel(CustomFlowLayoutPanel panel, string query)
		{
			if (panel == null) return;
			int visibleCount = 0;
			panel.SuspendLayout();
			try
			{
				foreach (Control c in panel.Controls)
				{
					if (c is FieldCardItem card)
					{
						// An empty query shows every card; otherwise a card matches when its title
						// or control name contains the text, ignoring case.
						bool match = string.IsNullOrEmpty(query) ||
							(!string.IsNullOrEmpty(card.Title) && card.Title.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0) ||
							(!string.IsNullOrEmpty(card.ControlName) && card.ControlName.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0);
						card.Visible = match;
						if (match) visibleCount++;
					}
				}
			}
			finally
			{
				panel.ResumeLayout(true);
			}
			// Update header to reflect visible count
			UpdateCardHeader(panel, visibleCount);
		}

		/// <summary>
		/// Rebuilds all six panels from the inputs table; each card keeps its DataRow, so card
		/// moves write Pos and Category into the same rows the grid shows.
		/// </summary>
		private void PopulateCards()
		{
			flpTopLeft.SuspendLayout();
			flpTopRight.SuspendLayout();
			flpBottomLeft.SuspendLayout();
			flpBottomRight.SuspendLayout();
			flpFooterLeft.SuspendLayout();
			flpFooter.SuspendLayout();

			try
			{
				flpTopLeft.Controls.Clear();
				flpTopRight.Controls.Clear();
				flpBottomLeft.Controls.Clear();
				flpBottomRight.Controls.Clear();
				flpFooterLeft.Controls.Clear();
				flpFooter.Controls.Clear();

				// Returning here still reaches finally, so layout resumes on the cleared panels.
				if (dtInputs == null) return;

				DataView dv = new DataView(dtInputs);
				dv.Sort = "Pos asc";

				foreach (DataRowView drv in dv)
				{
					DataRow row = drv.Row;
					string cat = CoreCols.GetString("Category", row);
					// Rows with an empty or unknown category go to the top-left panel.
					var targetPanel = GetPanelFromCategory(cat);

					var item = new FieldCardItem(this)
					{
						Row = row,
						ControlName = CoreCols.GetString("ControlName", row),
						Title = CoreCols.GetString("Title", row),
						Category = cat,
						WidthType = CoreCols.GetString("Width", row),
						Pos = CoreCols.GetInt("Pos", row, 0),
						EnabledState = CoreCols.GetBool("Enabled", row, false),
						HasAcl = CoreCols.GetBool("HasAcl", row, false)
					};
					targetPanel.Controls.Add(item);
				}

				UpdateCardHeader(flpTopLeft);
				UpdateCardHeader(flpTopRight);
				UpdateCardHeader(flpBottomLeft);
				UpdateCardHeader(flpBottomRight);
				UpdateCardHeader(flpFooterLeft);
				UpdateCardHeader(flpFooter);

				UpdateCardPanelWidths(flpTopLeft);
				UpdateCardPanelWidths(flpTopRight);
				UpdateCardPanelWidths(flpBottomLeft);
				UpdateCardPanelWidths(flpBottomRight);
				UpdateCardPanelWidths(flpFooterLeft);
				UpdateCardPanelWidths(flpFooter);
			}
			finally
			{
				flpTopLeft.ResumeLayout(true);
				flpTopRight.ResumeLayout(true);
				flpBottomLeft.ResumeLayout(true);
				flpBottomRight.ResumeLayout(true);
				flpFooterLeft.ResumeLayout(true);
				flpFooter.ResumeLayout(true);
			}
		}

		/// <summary>
		/// Case-insensitive lookup; any text matching none of the categories, including na, falls
		/// back to the top-left panel.
		/// </summary>
		public CustomFlowLayoutPanel GetPanelFromCategory(string cat)
		{
			if (string.Equals(cat, FieldCategory.topLeft.ToString(), StringComparison.OrdinalIgnoreCase))
				return flpTopLeft;
			if (string.Equals(cat, FieldCategory.topRight.ToString(), StringComparison.OrdinalIgnoreCase))
				return flpTopRight;
			if (string.Equals(cat, FieldCategory.bottomLeft.ToString(), StringComparison.OrdinalIgnoreCase))
				return flpBottomLeft;
			if (string.Equals(cat, FieldCategory.bottomRight.ToString(), StringComparison.OrdinalIgnoreCase))
				return flpBottomRight;
			if (string.Equals(cat, FieldCategory.footerLeft.ToString(), StringComparison.OrdinalIgnoreCase))
				return flpFooterLeft;
			if (string.Equals(cat, FieldCategory.footer.ToString(), StringComparison.OrdinalIgnoreCase))
				return flpFooter;
			return flpTopLeft;
		}

		public string GetCategoryFromPanel(CustomFlowLayoutPanel panel)
		{
			if (panel == flpTopLeft) return FieldCategory.topLeft.ToString();
			if (panel == flpTopRight) return FieldCategory.topRight.ToString();
			if (panel == flpBottomLeft) return FieldCategory.bottomLeft.ToString();
			if (panel == flpBottomRight) return FieldCategory.bottomRight.ToString();
			if (panel == flpFooterLeft) return FieldCategory.footerLeft.ToString();
			if (panel == flpFooter) return FieldCategory.footer.ToString();
			// Panels outside the six known ones map to topLeft, the same fallback as
			// GetPanelFromCategory.
			return FieldCategory.topLeft.ToString();
		}

		private void UpdateCardHeader(CustomFlowLayoutPanel panel, int? customCount = null)
		{
			// Without an explicit count, every child is counted, including cards hidden by the
			// search.
			int count = customCount ?? panel.Controls.Count;
			if (panel == flpTopLeft) lblHeaderTopLeft.Text = $"Top-Left ({count})";
			else if (panel == flpTopRight) lblHeaderTopRight.Text = $"Top-Right ({count})";
			else if (panel == flpBottomLeft) lblHeaderBottomLeft.Text = $"Bottom-Left ({count})";
			else if (panel == flpBottomRight) lblHeaderBottomRight.Text = $"Bottom-Right ({count})";
			else if (panel == flpFooterLeft) lblHeaderFooterLeft.Text = $"Footer-Left ({count})";
			else if (panel == flpFooter) lblHeaderFooter.Text = $"Footer ({count})";
		}

		private void UpdateCardPanelWidths(CustomFlowLayoutPanel panel)
		{
			if (panel == null || panel.Controls.Count == 0) return;
			// Stretches every card to the panel's inner width with a minimum of 120; for example,
			// a 400-pixel client area with 3-pixel padding on each side gives 388.
			int targetWidth = Math.Max(120, panel.ClientSize.Width - panel.Padding.Horizontal - 6);
			panel.SuspendLayout();
			try
			{
				foreach (Control c in panel.Controls)
				{
					if (c.Width != targetWidth)
						c.Width = targetWidth;
				}
			}
			finally
			{
				// Resumes without forcing an immediate layout, leaving that to the callers' own
				// ResumeLayout calls.
				panel.ResumeLayout(false);
			}
		}

		private void CardPanel_Resize(object sender, EventArgs e)
		{
			UpdateCardPanelWidths(sender as CustomFlowLayoutPanel);
		}

		/// <summary>
		/// Accepts only dragged cards; this handler marks a drop below the last card, while a
		/// pointer over a card is left to the card's own handling.
		/// </summary>
		private void CardPanel_DragOver(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(FieldCardItem)))
			{
				e.Effect = DragDropEffects.Move;
				var targetPanel = sender as CustomFlowLayoutPanel;
				if (targetPanel != null && targetPanel.Controls.Count > 0)
				{
					Point clientPoint = targetPanel.PointToClient(new Point(e.X, e.Y));
					Control hoveredControl = targetPanel.GetChildAtPoint(clientPoint);
					if (hoveredControl == null)
					{
						// Empty space below controls, show indicator at bottom of the last card
						var lastControl = targetPanel.Controls[targetPanel.Controls.Count - 1];
						// When the pointer is below the last card, every other card's indicator is
						// cleared and the last card shows a bottom indicator.
						if (clientPoint.Y > lastControl.Bottom)
						{
							foreach (Control c in targetPanel.Controls)
							{
								if (c is FieldCardItem card && c != lastControl && card.DropPosition != CardDropPosition.None)
									card.DropPosition = CardDropPosition.None;
							}
							if (lastControl is FieldCardItem lastCard && lastCard.DropPosition != CardDropPosition.Bottom)
								lastCard.DropPosition = CardDropPosition.Bottom;
						}
					}
				}
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void CardPanel_DragLeave(object sender, EventArgs e)
		{
			ClearAllDropIndicators();
		}

		public void ClearAllDropIndicators()
		{
			var panels = new CustomFlowLayoutPanel[] { flpTopLeft, flpTopRight, flpBottomLeft, flpBottomRight, flpFooterLeft, flpFooter };
			foreach (var p in panels)
			{
				if (p != null)
				{
					foreach (Control c in p.Controls)
					{
						if (c is FieldCardItem card && card.DropPosition != CardDropPosition.None)
							card.DropPosition = CardDropPosition.None;
					}
				}
			}
		}

		/// <summary>
		/// Works out the insert position from the pointer and hands the move to MoveCardItem.
		/// </summary>
		private void CardPanel_DragDrop(object sender, DragEventArgs e)
		{
			// Clear indicators as soon as drop occurs
			ClearAllDropIndicators();

			if (e.Data.GetDataPresent(typeof(FieldCardItem)))
			{
				var droppedItem = e.Data.GetData(typeof(FieldCardItem)) as FieldCardItem;
				var targetPanel = sender as CustomFlowLayoutPanel;

				if (droppedItem != null && targetPanel != null)
				{
					Point clientPoint = targetPanel.PointToClient(new Point(e.X, e.Y));
					Control hoveredControl = targetPanel.GetChildAtPoint(clientPoint);

					int newIndex;
					if (hoveredControl != null)
					{
						newIndex = targetPanel.Controls.GetChildIndex(hoveredControl);
						// If dropped in the lower half of the card, insert after it
						if (clientPoint.Y > hoveredControl.Top + (hoveredControl.Height / 2))
						{
							newIndex++;
						}
					}
					else
					{
						// Dropped in the empty area below controls
						newIndex = targetPanel.Controls.Count;
					}

					string targetCategory = GetCategoryFromPanel(targetPanel);
					MoveCardItem(droppedItem, targetPanel, targetCategory, newIndex);
				}
			}
		}

		/// <summary>
		/// targetIndex is a position counted before the item is removed, and the code adjusts it
		/// for moves within one panel.
		/// </summary>
		public void MoveCardItem(FieldCardItem item, CustomFlowLayoutPanel targetPanel, string targetCategory, int targetIndex)
		{
			var sourcePanel = item.Parent as CustomFlowLayoutPanel;
			if (sourcePanel == null || targetPanel == null) return;

			bool isSamePanel = sourcePanel == targetPanel;

			if (isSamePanel)
			{
				int currentIndex = targetPanel.Controls.GetChildIndex(item);
				// Removing the item first shifts later positions down by one; for example, moving
				// from 1 to insert position 4 ends at index 3.
				if (targetIndex > currentIndex)
				{
					targetIndex--;
				}

				if (targetIndex < 0) targetIndex = 0;
				// The index is clamped to the panel's existing positions, and a move that resolves
				// to the current index changes nothing.
				if (targetIndex >= targetPanel.Controls.Count) targetIndex = targetPanel.Controls.Count - 1;

				if (targetIndex == currentIndex) return; // no change

				targetPanel.Controls.SetChildIndex(item, targetIndex);
			}
			else
			{
				// Removing from the source first means the clamp below uses only the target
				// panel's own count.
				sourcePanel.Controls.Remove(item);
				if (targetIndex > targetPanel.Controls.Count) targetIndex = targetPanel.Controls.Count;
				// Add places the card last, and SetChildIndex then moves it to the computed
				// position.
				targetPanel.Controls.Add(item);
				targetPanel.Controls.SetChildIndex(item, targetIndex);

				// Update category
				item.Category = targetCategory;
				if (item.Row != null)
				{
					// Writing the category into the shared row keeps the inputs grid and the later
					// bulk save in step with the card.
					item.Row["Category"] = targetCategory;
				}

				// Keep the cached setting in step with the new category
				if (dicFields.TryGetValue(item.ControlName, out var cachedField) && Enum.TryParse(targetCategory, out FieldCategory movedCategory))
				{
					cachedField.Category = movedCategory;
				}

				// Update setting combobox with the new category
				cboGroup.Text = targetCategory;
				UpdateCardPanelWidths(targetPanel);
			}

			// Re-index Pos sequentially
			ReindexPanel(targetPanel);
			if (!isSamePanel)
			{
				ReindexPanel(sourcePanel);
				UpdateCardHeader(sourcePanel);
			}

			UpdateCardHeader(targetPanel);

			// Select item and sync form fields
			SelectCardItem(item);

			// The move is only in memory until the bulk save runs.
			btnSaveFormControl.Enabled = true;
		}

		/// <summary>
		/// Numbers the cards from 10 in steps of 10 in child order, which is their display order,
		/// and writes each value into the card's row.
		/// </summary>
		private void ReindexPanel(CustomFlowLayoutPanel panel)
		{
			panel.SuspendLayout();
			try
			{
				int pos = 10;
				for (int i = 0; i < panel.Controls.Count; i++)
				{
					if (panel.Controls[i] is FieldCardItem card)
					{
						card.Pos = pos;
						if (card.Row != null)
						{
							card.Row["Pos"] = pos;
						}
						// Invalidate repaints the card so it shows its new Pos.
						card.Invalidate();
						pos += 10;
					}
				}
			}
			finally
			{
				panel.ResumeLayout(true);
			}
		}

		/// <summary>
		/// Clears the previous card's highlight and loads the new card into the settings fields;
		/// passing null only clears the selection.
		/// </summary>
		public void SelectCardItem(FieldCardItem item)
		{
			if (selectedCardItem != null && selectedCardItem != item)
			{
				selectedCardItem.IsSelected = false;
			}
			selectedCardItem = item;
			if (selectedCardItem != null)
			{
				selectedCardItem.IsSelected = true;

				// Populate settings form fields from the selected card item
				PopulateSettingFromCardItem(selectedCardItem);
			}
		}

		/// <summary>
		/// Fills the settings fields from the card and its cached settings, with the same fallbacks
		/// as the inputs grid handler but using the card's own values.
		/// </summary>
		private void PopulateSettingFromCardItem(FieldCardItem item)
		{
			string controlName = item.ControlName;
			dicFields.TryGetValue(controlName, out var dicField);

			togEnabled.Checked = item.EnabledState;
			togHasAcl.Checked = item.HasAcl;
			txtTitle.Text = item.Title;

			if (dicField == null)
			{
				dicField = new RowFieldSetting();
				dicFields[controlName] = dicField;
				// ControlID is read only when the card's row has that column, and otherwise stays
				// at the new entry's default.
				if (item.Row != null && item.Row.Table.Columns.Contains("ControlID"))
				{
					dicField.ControlID = CoreCols.GetLong("ControlID", item.Row);
				}
			}

			selectedControlID = dicField.ControlID;
			txtControlName.Text = controlName;
			txtLabelWidth.Text = dicField.LabelWidth.ToString() ?? "";
			txtDefaultValue.Text = dicField.DefaultValue;
			txtFormat.Text = dicField.Format;
			txtFormat.Enabled = !MoneyFormat.IsZeroDecimal(controlName);

			string category = dicField.Category != FieldCategory.na ? dicField.Category.ToString() : item.Category;
			cboGroup.Text = !string.IsNullOrEmpty(category) ? category : "na";

			string width = dicField.Width != FieldWidth.na ? dicField.Width.ToString() : item.WidthType;
			cboWidth.Text = !string.IsNullOrEmpty(width) ? width : "na";

			cboInputType.Text = dicField.Input.ToString() ?? "";
			// Pos shows the card's current value, which ReindexPanel keeps up to date after every
			// move.
			txtPos.Text = item.Pos > 0 ? item.Pos.ToString() : "";
		}

		#endregion
	}
}
