/*
 * Defines the column and event payload types for the grids. ColView describes how one column is
 * shown and edited. FromRow fills it from a settings DataRow, reading each value from the column
 * that has the same name as the property. It then resolves the JSON Setting blob, whose "dfv" key
 * carries the default value. ExpandSetting copies that value back onto a row. ColBuilder builds a
 * ColView with fluent calls, and the remaining classes are small argument and state holders passed
 * with grid, menu and form events.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Reflection.Emit;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using TalriRo;
using C1.Win.C1FlexGrid;
namespace PrineVo
{
    public class InitComboEditorEventArgs : EventArgs
    {
        public string ColName { get; set; }
        public Type LookupKey { get; set; }                 // Full Grouplookup
        public string LookupRegistryKey { get; set; }       // Short LookupRegistry Key
        public Action<SydaraComboBox> Setup { get; set; }
        public Action<DataRow> OnSelect { get; set; }
        public Action<SydaraComboBox> OnStartEdit { get; set; }

        /// <summary>
        /// Internal, so handlers outside this assembly can read the other members but cannot set
        /// this one.
        /// </summary>
        internal GridCombo PendingEditor { get; set; }
    }

    [Serializable]
    public class ColView
    {
        string subTotalValue;
        AggregateEnum subTotal;
        public int DisplayIndex { get; set; }
        public string ColName { get; set; }
        public string Title { get; set; }
        public string Format { get; set; } = "";
        public int ColSize { get; set; }
        public string CellColor { get; set; }
        public bool Visible { get; set; }
        public bool AllowEdit { get; set; }
        public bool NotNull { get; set; }
        public int GroupLevel { get; set; }
        public string SubTotalValue
        {
            get
            {
                return subTotalValue;
            }

            // Stores the raw text and parses it into SubTotal. An unknown or null name makes
            // TryParse return false and reset SubTotal to the enum's zero value, so HasSubTotal
            // becomes false.
            set
            {
                subTotalValue = value;
                try
                {
                    Enum.TryParse(value, out subTotal);
                }
                catch
                {
                }
            }
        }
        public AggregateEnum SubTotal
        {
            get
            {
                return subTotal;
            }

            set
            {
                subTotal = value;
            }
        }
        public string SubTotalCaption { get; set; }

        public string Expression { get; set; }
        /// <summary>
        /// Column names the Expression depends on. TriggerCols adds to this list, and FromRow fills
        /// it from the "ExpressionRunOnCols" column.
        /// </summary>
        public List<String> ExpressionOnCols = new List<string>();
        string triggerCols;
        public string TriggerCols
        {
            get
            {
                return triggerCols;
            }

            // Appends the comma-separated names to ExpressionOnCols without clearing it first, so
            // setting the property twice adds both lists, including any duplicates.
            set
            {
                triggerCols = value;
                try
                {
                    ExpressionOnCols.AddRange(CoreCols.GetListString(value, ","));
                }
                catch { }
            }
        }

        public string Setting { get; private set; }
        public string DefaultValue { get; set; }
        protected Dictionary<string, string> SettingMap = new Dictionary<string, string>(); // Lưu toàn bộ để giữ lại gtr không liên quan

        #region Functions
        public bool HasSetting => SettingMap.Count > 0;
        public bool HasDefaultValue => !string.IsNullOrEmpty(DefaultValue);
        public bool IsGroup => GroupLevel >= 1;
        public bool HasSubTotal => SubTotal != 0;
        /// <summary>
        /// Bit flags: Visible is 1, AllowEdit is 2 and NotNull is 4. A visible, read-only, required
        /// column gives 1 + 0 + 4 = 5.
        /// </summary>
        public int Mask => GetMask(Visible, AllowEdit, NotNull);
        public static int GetMask(bool visible, bool allowEdit, bool notNull) => (visible ? 1 : 0) + (allowEdit ? 2 : 0) + (notNull ? 4 : 0);
        public static ColView WithHide(string colName) => new ColView { ColName = colName, Visible = false };
        public static ColView WithEditable(string colName, string title, int size)
            => new ColView { ColName = colName, Title = title, ColSize = size, Visible = true, AllowEdit = true };
        public static ColView WithCellColor(string colName, string title, int size, string cellColor)
            => new ColView { ColName = colName, Title = title, ColSize = size, Visible = true, CellColor = cellColor };
        #endregion Functions

        public static ColView FromRow(DataRow row)
        {
            var val = new ColView
            {
                ColName = CoreCols.GetString(nameof(ColName), row),
                Title = CoreCols.GetString(nameof(Title), row),
                ColSize = CoreCols.GetInt(nameof(ColSize), row),
                CellColor = CoreCols.GetString(nameof(CellColor), row),
                Visible = CoreCols.GetBool(nameof(Visible), row),
                AllowEdit = CoreCols.GetBool(nameof(AllowEdit), row),
                Format = CoreCols.GetString(nameof(Format), row),
                DisplayIndex = CoreCols.GetInt(nameof(DisplayIndex), row),
                NotNull = CoreCols.GetBool(nameof(NotNull), row),
                GroupLevel = CoreCols.GetInt(nameof(GroupLevel), row),
                SubTotalCaption = CoreCols.GetString(nameof(SubTotalCaption), row),
                Expression = CoreCols.GetString(nameof(Expression), row),
                ExpressionOnCols = CoreCols.GetListString("ExpressionRunOnCols", row, ",")
            };
            // SubTotal is read as text and parsed here. An unknown name is swallowed and leaves
            // SubTotal at its zero value.
            string st = CoreCols.GetString(nameof(SubTotal), row);
            if (!string.IsNullOrEmpty(st))
            {
                try
                {
                    val.SubTotal = (AggregateEnum)Enum.Parse(typeof(AggregateEnum), st);
                }
                catch { }
            }
            // A visible column narrower than 5 is widened to 80, so a stored ColSize of 0 shows as
            // 80 pixels. Hidden columns keep their stored size.
            if (val.Visible)
            {
                if (val.ColSize < 5) val.ColSize = 80;
            }

            // Runs last, so that DefaultValue and Setting are resolved once the plain fields are
            // set.
            val.ParseSetting(row);

            return val;
        }

        void ParseSetting(DataRow row)
        {
            // A DefaultValue column takes priority over the Setting column. SettingMap is rebuilt
            // so it holds only "dfv", and Setting becomes {"dfv":"value"}, or "" when the default
            // is empty.
            if (row.Table.Columns.Contains(nameof(DefaultValue)))    // Nếu có cột DefaultValue thì ghép cột này vào
            {
                SettingMap.Clear();
                DefaultValue = CoreCols.GetString(nameof(DefaultValue), row);
                if (!string.IsNullOrEmpty(DefaultValue)) SettingMap["dfv"] = DefaultValue;

                if (SettingMap.Count == 0)
                    Setting = "";
                else
                    Setting = JsonConvert.SerializeObject(SettingMap);
            }
            else
            {
                // With no DefaultValue column, the JSON text is taken as it stands and
                // DefaultValue is pulled out of its "dfv" key.
                Setting = CoreCols.GetString(nameof(Setting), row);            // Lấy định dạng json
                PopulateSetting();
            }
        }

        /// <summary>
        /// Does nothing when Setting is empty. A JSON parse error is swallowed and leaves
        /// DefaultValue and SettingMap as they were.
        /// </summary>
        public void PopulateSetting()
        {
            try
            {
                if (!string.IsNullOrEmpty(Setting))
                {
                    var map = JsonConvert.DeserializeObject<Dictionary<string, string>>(Setting);
                    if (map.ContainsKey("dfv"))
                    {
                        map.TryGetValue("dfv", out string s);
                        DefaultValue = s;
                    }
                    // Takes the whole map, not just "dfv", so keys this class does not read are
                    // kept.
                    if (map != null) SettingMap = map;
                }
            }
            catch { }
        }

        /// <summary>
        /// Reads the row's Setting JSON and writes its "dfv" value into the row's DefaultValue
        /// column. It returns the same row it was given, and parse errors are ignored.
        /// </summary>
        public static DataRow ExpandSetting(DataRow row)
        {
            try
            {
                string settingString = CoreCols.GetString(nameof(Setting), row);
                if (!string.IsNullOrEmpty(settingString))
                {
                    var map = JsonConvert.DeserializeObject<Dictionary<string, string>>(settingString);
                    if (map != null && map.ContainsKey("dfv"))
                    {
                        map.TryGetValue("dfv", out string s);

                        CoreCols.SetValue(nameof(DefaultValue), row, s);
                    }
                }
            }
            catch { }
            return row;
        }
    }

    /// <summary>
    /// Every fluent call changes the one ColView it holds. Build returns that same instance, so
    /// calls made after Build still change the returned column.
    /// </summary>
    public class ColBuilder
    {
        ColView col = new ColView { ColSize = 100, Format = "" };

        public static ColBuilder Name(string name, string title = "")
        {
            var val = new ColBuilder();
            // Name gives an editable, visible column with DisplayIndex 10. Column below gives a
            // read-only one and leaves DisplayIndex at 0.
            val.ColName(name).Title(title).Index(10).Size(100).Show(true).Allow(true).Format("");
            return val;
        }
        public static ColBuilder Column(string colName)
        {
            return new ColBuilder().ColName(colName).Size(100).Show(true).Allow(false).Format("");
        }

        public ColView Build()
        {
            return col;
        }

        public ColBuilder ColName(string colName)
        {
            col.ColName = colName;
            return this;
        }
        public ColBuilder Title(string title)
        {
            col.Title = title;
            return this;
        }
        public ColBuilder Size(int colSize)
        {
            col.ColSize = colSize;
            return this;
        }
        public ColBuilder Show(bool visible)
        {
            col.Visible = visible;
            return this;
        }
        public ColBuilder Allow(bool allowEdit)
        {
            col.AllowEdit = allowEdit;
            return this;
        }
        public ColBuilder Format(string format)
        {
            col.Format = format;
            return this;
        }
        public ColBuilder Index(int displayIndex)
        {
            col.DisplayIndex = displayIndex;
            return this;
        }
    }

    [Serializable]
    public class GridShowOnGroupOption
    {
        public int Level { get; set; } = 1;
        public string ColToSet { get; set; }
        public string ColToGet { get; set; }
    }
    public class ShowDefaultBoxEventArgs
    {
        public System.Windows.Forms.Form Parent;
    }
    public class ShowBoxEventArgs
    {
        public string Name { get; set; }
        public Func<System.Windows.Forms.UserControl> Action { get; set; }
    }

    public class MenuActionEventArgs
    {
        public string MenuName { get; set; }
        public MainAction Action { get; set; }
    }
    public class FormEntityEventArgs : EventArgs
    {
        public FormEntityMode Mode { get; set; }
        public DataRow drInfo { get; set; }
    }


    public class FormEntityAction
    {
        /// <summary>
        /// Starts at NA. DataLoadingAction below has no initializer, so its State starts at the
        /// enum's zero value.
        /// </summary>
        public FormEntityState State = FormEntityState.NA;   //Default
    }

    public class DataLoadingAction
    {
        public FormEntityState State;
    }

    public class BKEditSavedAction
    {
        public string ID1 { get; set; }
    }
}
