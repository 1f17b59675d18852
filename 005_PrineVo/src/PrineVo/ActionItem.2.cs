/*
 * Describes catalog screens and menu entries as configuration objects built through chained calls.
 * ActionDMItem gathers a table name or SQL, key and validation columns, default values, lookup
 * editors, button events, SQL parameters and tree settings. Each With... method sets one piece and
 * returns the same instance, so the calls can be strung together. QueryTable and QuerySave turn
 * that configuration into the query for reading and the query for saving, and both fall back to
 * selecting every column of TableName when no SQL is set. ActionDMTreeOptions holds the tree part,
 * and MenuActionItem extends ActionItem with submenus, a label and a context menu.
 */
using System.Collections.Generic;
using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using FontAwesome.Sharp;
using PrineVo.Controls.Datagrid;

namespace PrineVo
{
	public class ActionDMItem
	{
		/// <summary>
		/// Parameters added through AddParam; QueryTable sends them only once at least one has been
		/// added, and otherwise runs the bare query.
		/// </summary>
		private SqlParams SqlParams = new SqlParams();

		public bool VisibleCtr { get; set; } = true;

		/// <summary>
		/// Keyed by the caption passed to Event, so registering the same caption twice replaces the
		/// earlier button.
		/// </summary>
		public IDictionary<string, ButtonEvent> Events { get; internal set; } = new Dictionary<string, ButtonEvent> ();

		public Action BeforeSelect;

		public string Name { get; set; }

		public string SQL { get; set; }

		public string UpdateSQL { get; set; }

		public string TableName { get; set; }

		public string Text { get; set; }

		public string GridView { get; set; }

		public string ColNotNull { get; set; }

		public string ColID { get; set; }

		public string TenDM { get; set; }

		public string ColCheckExists { get; set; }

		public string[] LockFieldGrid { get; set; }

		/// <summary>
		/// SQL takes precedence over TableName: with SQL empty and TableName "Items" the query
		/// becomes "select * from Items". The overload that takes arguments is used only when
		/// SqlParams is not empty.
		/// </summary>
		public DataTable QueryTable () => SqlParams.IsEmpty ?
			Db.QueryReturnTable (string.IsNullOrEmpty (SQL) ? "select * from " + TableName : SQL) :
			Db.QueryReturnTable (
				string.IsNullOrEmpty (SQL) ? "select * from " + TableName : SQL, SqlParams.ToSqlArgs ());

		/// <summary>
		/// The save query can differ from the read query: UpdateSQL when set, otherwise all columns
		/// of TableName.
		/// </summary>
		public string QuerySave => string.IsNullOrEmpty(UpdateSQL) ? ("select * from " + TableName) : UpdateSQL;

		/// <summary>
		/// True only after WithColCheckExists has set a non-empty column name.
		/// </summary>
		public bool ShouldCheckRef => !string.IsNullOrEmpty(ColCheckExists);

		public ActionDMItem Event (string name, Action<ActionArgs> action) {
			// Name is the caption passed through RemoveVietnamese with spaces removed, while Text
			// keeps the caption unchanged.
			Events[name] = new ButtonEvent {
				Name = name.RemoveVietnamese ().Replace (" ", ""),
				Text = name,
				Action = action
			};
			return this;
		}

		/// <summary>
		/// A later call for the same column replaces the earlier lookup key.
		/// </summary>
		public ActionDMItem WithComboEditor (string colName, string lookupKey) {
			ComboEditors[colName] = lookupKey;
			return this;
		}
		public IDictionary<string, string> ComboEditors = new Dictionary<string, string>();
		
		/// <summary>
		/// Maps a column to a callback that receives that column's multi-select combo box.
		/// </summary>
		public IDictionary<string, Action<SydaraMultiComboBox>> ComboMultilList { get; } = new Dictionary<string, Action<SydaraMultiComboBox>> ();

		public ActionDMItem WithComboMultil (string col, Action<SydaraMultiComboBox> action) {
			ComboMultilList[col] = action;
			return this;
		}

		public IDictionary<string, string> DefaultValues { get; } = new Dictionary<string, string> ();

		/// <summary>
		/// Reads the arguments as name/value pairs, so ("A","1","B","2") sets A=1 and B=2. The ++i
		/// inside the loop steps over the value slot. A trailing name with no value is dropped: for
		/// ("A","1","B"), i reaches 2 and the check 2 &lt; 2 fails.
		/// </summary>
		public ActionDMItem WithDfValue (params string[] param) {
			for (int i = 0; i < param.Length; i++) {
				if (i < param.Length - 1)
					DefaultValues[param[i]] = param[++i];
			}
			return this;
		}

		public IDictionary<string, string> SystemExprs { get; } = new Dictionary<string, string>();

		/// <summary>
		/// Same pairwise reading as WithDfValue, filling SystemExprs instead.
		/// </summary>
		public ActionDMItem WithSystemExpr (params string[] param) {
			for (int i = 0; i < param.Length; i++) {
				if (i < param.Length - 1)
					SystemExprs[param[i]] = param[++i];
			}
			return this;
		}

		public IDictionary<string, string> LockRowGv { get; } = new Dictionary<string, string>();
		/// <summary>
		/// Same pairwise reading as WithDfValue, filling LockRowGv.
		/// </summary>
		public ActionDMItem WithLockRowGv (params string[] param) {
			for (int i = 0; i < param.Length; i++) {
				if (i < param.Length - 1)
					LockRowGv[param[i]] = param[++i];
			}
			return this;
		}

		/// <summary>
		/// Replaces any earlier list rather than appending to it.
		/// </summary>
		public ActionDMItem WithLockFieldGv (params string[] param) {
			LockFieldGrid = param;
			return this;
		}

		public ActionDMItem WithColCheckExists (string colExists) {
			ColCheckExists = colExists;
			return this;
		}

		public IDictionary<string, string> Counter { get; } = new Dictionary<string, string>();

		/// <summary>
		/// A null, empty or whitespace-only counter is ignored and leaves any earlier mapping for
		/// the column in place.
		/// </summary>
		public ActionDMItem WithCounter (string colName,  string counter) {
			if(string.IsNullOrEmpty(counter) || string.IsNullOrWhiteSpace(counter)) {
				return this;
			}
			Counter[colName] = counter;
			return this;
		}

		public IDictionary<string, string> GenID { get; } = new Dictionary<string, string>();

		/// <summary>
		/// Same rule as WithCounter: a blank counter changes nothing.
		/// </summary>
		public ActionDMItem WithGenID (string colName,  string counter) {
			if(string.IsNullOrEmpty(counter) || string.IsNullOrWhiteSpace(counter)) {
				return this;
			}
			GenID[colName] = counter;
			return this;
		}

		public ActionDMItem WithGrid (string grid) {
			GridView = grid;
			return this;
		}

		public ActionDMItem WithColNotNull (string colNotNull) {
			ColNotNull = colNotNull;
			return this;
		}

		public ActionDMItem WithColID (string colID) {
			ColID = colID;
			return this;
		}

		public ActionDMItem WithTenDM (string tenDM) {
			TenDM = tenDM;
			return this;
		}

		/// <summary>
		/// Stores the argument as-is, so HideControl(false) and the default false hide the control
		/// and HideControl(true) keeps it visible.
		/// </summary>
		public ActionDMItem HideControl (bool visibleCtr = false) {
			VisibleCtr = visibleCtr;
			return this;
		}

		public ActionDMItem WithSQL (string sql) {
			SQL = sql;
			return this;
		}

		public ActionDMItem WithUpdateSQL (string updatesql) {
			UpdateSQL = updatesql;
			return this;
		}

		/// <summary>
		/// Parameters build up across calls and are sent with every later QueryTable.
		/// </summary>
		public ActionDMItem AddParam (string paramName, SqlDbType dbType, object value) {
			SqlParams.Add (paramName, dbType, value);
			return this;
		}

		public ActionDMItem WithBeforeSelect (Action action) {
			BeforeSelect = action;
			return this;
		}

		/// <summary>
		/// Created once per item; the WithTree... methods change this object instead of replacing
		/// it.
		/// </summary>
		public ActionDMTreeOptions TreeOptions { get; } = new ActionDMTreeOptions ();

		public List<ButtonEvent> ButtonEvents { get; } = new List<ButtonEvent> ();

		public ActionDMItem WithTreeCols (string colParent, string colChild, string colCaption) {
			TreeOptions.ColParent = colParent;
			TreeOptions.ColChild = colChild;
			TreeOptions.ColCaption = colCaption;
			return this;
		}

		public ActionDMItem WithTreeBeforeSave (Action<DataRow> action) {
			TreeOptions.OnBeforeSave = action;
			return this;
		}

		// Function mechanism to counting children
		public ActionDMItem WithTreeCountChild (Func<AdaGrid, long> action) {
			TreeOptions.OnCountChild = action;
			return this;
		}

		/// <summary>
		/// Calling this without an argument turns reloading on.
		/// </summary>
		public ActionDMItem WithTreeReloadOnSelect (bool reloadOnSelect = true) {
			TreeOptions.ReloadOnSelect = reloadOnSelect;
			return this;
		}
	}

	/// <summary>
	/// Tree settings for an ActionDMItem. ColParent and ColChild name the columns that link rows to
	/// their parents, and ColCaption supplies the node text. Every field starts null, and
	/// ReloadOnSelect starts false, until the builder sets it.
	/// </summary>
	public class ActionDMTreeOptions
	{
		public string ColParent { get; set; }
		public string ColChild { get; set; }
		public string ColCaption { get; set; }
		public Action<DataRow> OnBeforeSave { get; set; }
		public Func<AdaGrid, long> OnCountChild { get; set; }
		public bool ReloadOnSelect { get; set; }
	}
	
	public class MenuActionItem : ActionItem
	{
		/// <summary>
		/// One shared instance built with the parameterless constructor, so every reference sees
		/// the same object.
		/// </summary>
		public static readonly MenuActionItem ItemEmpty = new MenuActionItem();
		
		public IconChar SubIcon;
		public string RefMenu;
		public ContextMenuStrip ContextMenu;
		public string Label
		{
			get;
			set;
		}

		public List<MenuActionItem> Actions { get; set; } = new List<MenuActionItem>();

		public MenuActionItem()
		{
		}
		public MenuActionItem(string name, string text, IconChar icon, Action<object> action)
		{
			Name = name;
			Text = text;
			Icon = icon;
			OnClick = action;
		}
		/// <summary>
		/// Name is set only when the type carries MenuFormAttribute; otherwise every field keeps
		/// its default.
		/// </summary>
		public MenuActionItem(Type type) {
		    var mainMenu = type.GetCustomAttribute<MenuFormAttribute>();
		    if(mainMenu != null) {
				Name = mainMenu.MenuName;
			}
		}

	}

	public class ActionItem
	{
		public IconChar Icon;

		public string Name { get; set; }

		public string Text { get; set; }

		public Action<object> OnClick { get; set; }

		public Func<Form> OnForm { get; set; }
	}
}
