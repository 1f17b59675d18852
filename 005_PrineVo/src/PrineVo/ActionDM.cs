/*
 * Describes one simple catalogue page as a fluent configuration object. Each With... call stores a
 * setting on the item and returns the same item, so calls chain in any order and are read later by
 * the page code. QueryTable loads data from SQL, or from a select over TableName, using the
 * parameters collected by AddParam. QuerySave gives the statement used for saving. Column editors,
 * defaults, system expressions, locks, counters and ID generators sit in per-column dictionaries,
 * where a repeated column replaces the earlier entry. Tree settings all go into one
 * ActionDMTreeOptions instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo
{
    /// <summary>
    /// Bộ factory cho trang danh mục đơn giản (Group-Level).
    /// </summary>
    public class ActionDMItem
    {
        /// <summary>
        /// BeforeSelect and AfterLoad are public fields set by WithBeforeSelect and WithAfterLoad,
        /// and each call replaces the previous delegate rather than adding to it.
        /// </summary>
        public Action BeforeSelect;
        public Action<FlatGrid> AfterLoad;
        public string Name { get; set; }
        public bool ValidateID { get; set; } = true;
        public string SQL { get; set; }
        public string UpdateSQL { get; set; }
        public string TableName { get; set; }
        public string Text { get; set; }

        /// <summary>
        /// Keyed by the text passed to Event, so registering the same text twice keeps only the
        /// last ButtonEvent.
        /// </summary>
        public Dictionary<string, ButtonEvent> Events { get; internal set; } = new Dictionary<string, ButtonEvent>();
        public bool VisibleCtr { get; set; } = true;
        public string GridView { get; set; }
        public string ColNotNull { get; set; }
        public string ColID { get; set; }
        public string TenDM { get; set; }
        public string ColCheckExists { get; set; }

        public IDictionary<string, string> ComboEditors = new Dictionary<string, string>();
        public IDictionary<string, Action<SydaraMultiComboBox>> ComboMultilList { get; } = new Dictionary<string, Action<SydaraMultiComboBox>>();
        public IDictionary<string, string> DefaultValues { get; } = new Dictionary<string, string>();
        public IDictionary<string, string> SystemExprs { get; } = new Dictionary<string, string>();
        public IDictionary<string, string> LockRowGv { get; } = new Dictionary<string, string>();
        public string[] LockFieldGrid { get; set; }
        public DmEditPanel EditPanel { get; private set; }
        /// <summary>
        /// True for any non-empty ColCheckExists, including whitespace-only text.
        /// </summary>
        public bool ShouldCheckRef => !string.IsNullOrEmpty(ColCheckExists);
        public List<ButtonEvent> ButtonEvents { get; } = new List<ButtonEvent>();
        /// <summary>
        /// Filled by AddParam; QueryTable sends these only when at least one was added.
        /// </summary>
        SqlParams SqlParams = new SqlParams();
        public ActionDMItem Event(string name, Action<ActionArgs> action)
        {
            // The dictionary key and Text keep the name as given, while Name has Vietnamese
            // diacritics removed and spaces dropped to give a compact identifier.
            Events[name] = new ButtonEvent() { Name = StringUtils.RemoveVietnamese(name).Replace(" ", ""), Text = name, Action = action };
            return this;
        }
        public DataTable QueryTable()
        {

            // A null or empty SQL falls back to selecting every column of TableName; a set SQL
            // runs as written and TableName is not used.
            var sql = string.IsNullOrEmpty(SQL) ? "select * from " + TableName : SQL;

            // With no parameters the plain overload runs, so a SQL without placeholders needs no
            // argument list.
            if (!SqlParams.Items.Any())
            {
                return Db.QueryReturnTable(sql);
            }

            return Db.QueryReturnTable(sql, SqlParams.ToSqlArgs());

        }
        /// <summary>
        /// Same fallback as QueryTable but based on UpdateSQL, so reading and saving can use
        /// different statements, while a page with only TableName uses one select for both.
        /// </summary>
        public string QuerySave => string.IsNullOrEmpty(UpdateSQL) ? "select * from " + TableName : UpdateSQL;

        // ── Builder ──────────────────────────────────────────────────────────────
        public ActionDMItem WithComboEditor(string colName, string lookupKey) { ComboEditors[colName] = lookupKey; return this; }
        public ActionDMItem WithComboMultil(string col, Action<SydaraMultiComboBox> action) { ComboMultilList[col] = action; return this; }
        /// <summary>Column editors set up in place (data source, store, filters) instead of through a lookup key.</summary>
        public IDictionary<string, Action<FlatGridComboEditor>> ComboList { get; } = new Dictionary<string, Action<FlatGridComboEditor>>();
        public ActionDMItem WithCombo(string colName, Action<FlatGridComboEditor> setup) { ComboList[colName] = setup; return this; }
        /// <summary>
        /// Arguments are read as name/value pairs, and the ++i inside the index skips past the
        /// value so the loop advances two at a time. For ("A","1","B","2","C") the dictionary gets
        /// A=1 and B=2. The unpaired "C" is dropped because its index 4 is the last one.
        /// </summary>
        public ActionDMItem WithDfValue(params string[] param)
        {
            for (int i = 0; i < param.Length; i++)
            {

                if (i < param.Length - 1)
                {
                    DefaultValues[param[i]] = param[++i];
                }
            }
            return this;
        }
        /// <summary>
        /// Same pairing as WithDfValue, filling SystemExprs; a repeated name keeps the later value.
        /// </summary>
        public ActionDMItem WithSystemExpr(params string[] param)
        {
            for (int i = 0; i < param.Length; i++)
            {

                if (i < param.Length - 1)
                {
                    SystemExprs[param[i]] = param[++i];
                }
            }
            return this;
        }

        /// <summary>
        /// Same pairing again, filling LockRowGv.
        /// </summary>
        public ActionDMItem WithLockRowGv(params string[] param)
        {
            for (int i = 0; i < param.Length; i++)
            {

                if (i < param.Length - 1)
                {
                    LockRowGv[param[i]] = param[++i];
                }
            }
            return this;
        }
        public ActionDMItem WithLockFieldGv(params string[] param)
        {
            // Replaces the whole array instead of appending, so only the last call's columns
            // remain.
            LockFieldGrid = param;
            return this;
        }
        public ActionDMItem WithColCheckExists(string colExists) { ColCheckExists = colExists; return this; }
        public ActionDMItem WithCounter(string colName, string counter)
        {
            // The whitespace test already covers null and empty; a blank counter leaves any
            // earlier counter for that column in place.
            if (string.IsNullOrEmpty(counter) || string.IsNullOrWhiteSpace(counter))
            {
                return this; // bỏ qua nếu không có giá trị counter
            }
            Counter[colName] = counter;
            return this;
        }
        /// <summary>
        /// Same rule as WithCounter, writing to the GenID dictionary.
        /// </summary>
        public ActionDMItem WithGenID(string colName, string counter)
        {
            if (string.IsNullOrEmpty(counter) || string.IsNullOrWhiteSpace(counter))
            {
                return this; // bỏ qua nếu không có giá trị counter
            }
            GenID[colName] = counter;
            return this;
        }
        public ActionDMItem WithGrid(string grid) { GridView = grid; return this; }
        public ActionDMItem WithColNotNull(string colNotNull) { ColNotNull = colNotNull; return this; }
        public ActionDMItem WithColID(string colID) { ColID = colID; return this; }
        public ActionDMItem WithValidateID(bool validate = true) { ValidateID = validate; return this; }
        public ActionDMItem WithTenDM(string tenDM) { TenDM = tenDM; return this; }

        /// <summary>
        /// The argument is stored unchanged in VisibleCtr; calling it with no argument sets false.
        /// </summary>
        public ActionDMItem HideControl(bool visibleCtr = false) { VisibleCtr = visibleCtr; return this; }
        public ActionDMItem WithSQL(string sql) { SQL = sql; return this; }
        public ActionDMItem WithUpdateSQL(string updatesql) { UpdateSQL = updatesql; return this; }
        public IDictionary<string, string> Counter { get; } = new Dictionary<string, string>();
        public IDictionary<string, string> GenID { get; } = new Dictionary<string, string>();
        public ActionDMItem AddParam(string paramName, SqlDbType dbType, object value)
        {
            SqlParams.Add(paramName, dbType, value);
            return this;
        }
        public ActionDMItem WithBeforeSelect(Action action) { BeforeSelect = action; return this; }
        public ActionDMItem WithAfterLoad(Action<FlatGrid> action) { AfterLoad = action; return this; }
        /// <summary>Bật panel edit generic</summary>
        public ActionDMItem WithEditPanel(Action<DmEditPanel> configure)
        {
            // configure runs before the panel is stored, and a null configure leaves a default
            // panel; each call replaces the previous EditPanel.
            var panel = new DmEditPanel();
            configure?.Invoke(panel);
            EditPanel = panel;
            return this;
        }
        /// <summary>
        /// Get-only, so all WithTree... methods fill this one instance; a page that never calls
        /// them still gets options with null columns and ReloadOnSelect false.
        /// </summary>
        public ActionDMTreeOptions TreeOptions { get; } = new ActionDMTreeOptions();
        /// <summary>Cấu hình cây</summary>
        public ActionDMItem WithTreeCols(string colParent, string colChild, string colCaption)
        {
            TreeOptions.ColParent = colParent;
            TreeOptions.ColChild = colChild;
            TreeOptions.ColCaption = colCaption;
            return this;
        }

        /// <summary>Callback trước khi lưu (auto tính mã con)</summary>
        public ActionDMItem WithTreeBeforeSave(Action<DataRow> action)
        {
            TreeOptions.OnBeforeSave = action;
            return this;
        }

        /// <summary>Đếm số con của một nút</summary>
        public ActionDMItem WithTreeCountChild(Func<IGridData, long> action)
        {
            TreeOptions.OnCountChild = action;
            return this;
        }

        /// <summary>Bật/tắt auto lọc form chi tiết khi chọn nút</summary>
        public ActionDMItem WithTreeReloadOnSelect(bool reloadOnSelect = true)
        {
            // The default of true means a call with no argument turns reloading on.
            TreeOptions.ReloadOnSelect = reloadOnSelect;
            return this;
        }
    }

    /// <summary>
    /// Cấu hình phần chính cho tree (Root, Child, Level).
    /// </summary>
    public class ActionDMTreeOptions
    {
        public string ColParent { get; set; }  // Cột pointer vào Parent (e.g. "MaNhom")
        public string ColChild { get; set; }  // Cột ID duy nhất (e.g. "MaNhomCon")
        public string ColCaption { get; set; }  // Cột hiển thị text trên cây (e.g. "TenNhom")
        public Action<DataRow> OnBeforeSave { get; set; }   // Handler trước save (gán Parent/tính MaCon)
        public Func<IGridData, long> OnCountChild { get; set; }    // Handler count con (cChiTiet)
        public bool ReloadOnSelect { get; set; }
    }
}
