/*
 * Holds the settings for one catalog entry as a fluent builder. Each `With*`, `Event` and tree
 * method stores its argument and returns the same instance, so calls can be chained. `QueryTable`
 * and `QuerySave` build their SQL from the stored text, falling back to `select * from`
 * `TableName`. Parameters added through `AddParam` are kept in a private holder and used only when
 * `QueryTable` runs. Tree-specific settings are passed on to the shared `TreeOptions` object.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo
{
   public class ActionDMItem
    {
        /// <summary>
        /// Private parameter holder filled by `AddParam`; in this class only `QueryTable` reads it.
        /// </summary>
        SqlParams SqlParams = new SqlParams();

        public bool VisibleCtr { get; set; } = true;
        /// <summary>
        /// Keyed by the caption given to `Event`, so a second registration with the same caption
        /// replaces the first.
        /// </summary>
        public IDictionary<string, ButtonEvent> Events { get; internal set; } = new Dictionary<string, ButtonEvent>();
        public ActionDMTreeOptions TreeOptions { get; } = new ActionDMTreeOptions();
        /// <summary>
        /// A public field rather than a property; `WithComboEditor` writes to it by column name.
        /// </summary>
        public IDictionary<string, string> ComboEditors = new Dictionary<string, string>();
        public IDictionary<string, Action<SydaraMultiComboBox>> ComboMultilList { get; } = new Dictionary<string, Action<SydaraMultiComboBox>>();
        public IDictionary<string, string> DefaultValues { get; } = new Dictionary<string, string>();
        public IDictionary<string, string> SystemExprs { get; } = new Dictionary<string, string>();
        public IDictionary<string, string> LockRowGv { get; } = new Dictionary<string, string>();
        public IDictionary<string, string> Counter { get; } = new Dictionary<string, string>();
        public IDictionary<string, string> GenID { get; } = new Dictionary<string, string>();
        public List<ButtonEvent> ButtonEvents { get; } = new List<ButtonEvent>();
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
        /// With `SQL` empty and `TableName` "DMKho", the query is "select * from DMKho". A
        /// non-empty `SQL` is used verbatim, and `TableName` is then ignored.
        /// </summary>
        public DataTable QueryTable()
        {
            var sql = string.IsNullOrEmpty(SQL) ? "select * from " + TableName : SQL;
            // Parameters are passed only when the holder reports itself empty as false, so a query
            // without `AddParam` calls uses the plain overload.
            if (SqlParams.IsEmpty)
            {
                return Db.QueryReturnTable(sql);
            }

            return Db.QueryReturnTable(sql, SqlParams.ToSqlArgs());
        }
        /// <summary>
        /// Same fallback as `QueryTable`, but driven by `UpdateSQL`, and no parameters are attached
        /// here.
        /// </summary>
        public string QuerySave =>  string.IsNullOrEmpty(UpdateSQL) ? "select * from " + TableName : UpdateSQL;
        /// <summary>
        /// True as soon as `ColCheckExists` holds any non-empty text.
        /// </summary>
        public bool ShouldCheckRef => !string.IsNullOrEmpty(ColCheckExists);
        public ActionDMItem Event(string name, Action<ActionArgs> action)
        {
            // `Text` keeps the caption as given. `Name` is that caption run through
            // `StringUtils.RemoveVietnamese`, with every space removed.
            Events[name] = new ButtonEvent() { Name = StringUtils.RemoveVietnamese(name).Replace(" ", ""), Text = name, Action = action };
            return this;
        }
        public ActionDMItem WithComboEditor(string colName, string lookupKey)
        {
            ComboEditors[colName] = lookupKey;
            return this;
        }
        public ActionDMItem WithComboMultil(string col, Action<SydaraMultiComboBox> action)
        {
            ComboMultilList[col] = action;
            return this;
        }
        public ActionDMItem WithDfValue(params string[] param)
        {
            // Arguments are read as key, value pairs. The `++i` plus the loop step advance two
            // places per pair. For ("A","1","B"), A maps to "1" and the trailing "B" is ignored
            // because it is the last element. A repeated key keeps its last value.
            for (int i = 0; i < param.Length; i++)
            {
                if (i < param.Length - 1)
                {
                    DefaultValues[param[i]] = param[++i];
                }
            }
            return this;
        }
        public ActionDMItem WithSystemExpr(params string[] param)
        {
            // Same key, value pairing as `WithDfValue`, stored into `SystemExprs`.
            for (int i = 0; i < param.Length; i++)
            {
                if (i < param.Length - 1)
                {
                    SystemExprs[param[i]] = param[++i];
                }
            }
            return this;
        }
        public ActionDMItem WithLockRowGv(params string[] param)
        {
            // Same key, value pairing as `WithDfValue`, stored into `LockRowGv`.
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
            // Replaces the whole array on each call instead of adding to it.
            LockFieldGrid = param;
            return this;
        }
        public ActionDMItem WithColCheckExists(string colExists)
        {
            ColCheckExists = colExists;
            return this;
        }
        /// <summary>
        /// Sử dụng khi tạo Counter Id trong FormDM
        /// </summary>
        /// <param name="colName">Tên Id cột</param>
        /// <param name="counter">Key</param>
        /// <returns></returns>
        public ActionDMItem WithCounter(string colName, string counter)
        {
            // A null, empty or whitespace-only counter is ignored, so any earlier mapping for that
            // column stays in place.
            if (string.IsNullOrEmpty(counter) || string.IsNullOrWhiteSpace(counter))
            {
                return this;
            }
            Counter[colName] = counter;
            return this;
        }
        public ActionDMItem WithGenID(string colName, string counter)
        {
            // Same blank-key rule as `WithCounter`, applied to the `GenID` map.
            if (string.IsNullOrEmpty(counter) || string.IsNullOrWhiteSpace(counter))
            {
                return this;
            }
            GenID[colName] = counter;
            return this;
        }
        public ActionDMItem WithGrid(string grid)
        {
            GridView = grid;
            return this;
        }
        public ActionDMItem WithColNotNull(string colNotNull)
        {
            ColNotNull = colNotNull;
            return this;
        }
        public ActionDMItem WithColID(string colID)
        {
            ColID = colID;
            return this;
        }
        public ActionDMItem WithTenDM(string tenDM)
        {
            TenDM = tenDM;
            return this;
        }
        /// <summary>
        /// The argument is stored as is, so the default false hides the controls.
        /// </summary>
        public ActionDMItem HideControl(bool visibleCtr = false)
        {
            VisibleCtr = visibleCtr;
            return this;
        }
        public ActionDMItem WithSQL(string sql)
        {
            SQL = sql;
            return this;
        }
        public ActionDMItem WithUpdateSQL(string updatesql)
        {
            UpdateSQL = updatesql;
            return this;
        }
        public ActionDMItem AddParam(string paramName, SqlDbType dbType, object value)
        {
            // Each call adds one more parameter; nothing here removes or replaces one.
            SqlParams.Add(paramName, dbType, value);
            return this;
        }
        public ActionDMItem WithBeforeSelect(Action action)
        {
            BeforeSelect = action;
            return this;
        }
        public ActionDMItem WithTreeCols(string colParent, string colChild, string colCaption)
        {
            // Sets all three tree column names together, overwriting earlier values.
            TreeOptions.ColParent = colParent;
            TreeOptions.ColChild = colChild;
            TreeOptions.ColCaption = colCaption;
            return this;
        }
        public ActionDMItem WithTreeBeforeSave(Action<DataRow> action)
        {
            TreeOptions.OnBeforeSave = action;
            return this;
        }
        public ActionDMItem WithTreeCountChild(Func<AdaGrid, long> action)
        {
            TreeOptions.OnCountChild = action;
            return this;
        }
        public ActionDMItem WithTreeReloadOnSelect(bool reloadOnSelect = true)
        {
            // Calling this with no argument turns reloading on, whereas an untouched `TreeOptions`
            // starts with it off.
            TreeOptions.ReloadOnSelect = reloadOnSelect;
            return this;
        }

    }
}
