using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using WelteRex;
using Newtonsoft.Json;
using TalriRo;
using PrineVo.Forms;
using Action = System.Action;
using Application = System.Windows.Forms.Application;

namespace PrineVo
{
   public class GridViewChanged
    {
        public string GridName { get; set; }
    }

    public class InitComboEditorEventArgs : EventArgs
    {
        public string ColName { get; set; }
        public Type LookupKey { get; set; }
        public string LookupRegistryKey { get; set; }
        public Action<SydaraComboBox> Setup { get; set; }
        public Action<DataRow> OnSelect { get; set; }
        public Action<SydaraComboBox> OnStartEdit { get; set; }
        internal GridCombo PendingEditor { get; set; }
    }
    
    [Serializable]
    public class GridCombo
    {
        public SydaraComboBox Combo;
        /// <summary>
        /// Không cho sửa đổi nội dung
        /// </summary>
        public bool ShowEditor { get; set; } = true;
        public Type LookupKey { get; set; }
        public string LookupRegistryKey { get; set; }
        internal Action<SydaraComboBox> Setup { get; set; }
        internal Action<DataRow> OnSelect { get; set; }
        /// <summary>
        /// Thiết lập datasource cho combobox dùng setDataSourceOneTime. Nếu không cài đặt datasource, không dùng setDataSourceOneTime
        /// </summary>
        public Action<SydaraComboBox> OnStartEdit { get; set; }
        /// <summary>
        /// Sự kiện bắt phím Bấm vào nút mũi tên để chọn từ trong danh sách
        /// </summary>
        public Func<KeyEventArgs, bool> OnKeyDown { get; set; }
        /// <summary>
        /// Extra guard for the optimistic registry window where LookupKey has been
        /// assigned but the synchronous control creation is still running.
        /// </summary>
        internal bool IsInitializing { get; set; }
        /// <summary>
        /// Kiểm tra đã load chưa
        /// </summary>
        /// <returns></returns>
        public bool IsLoaded()
        {
            // True when a lookup source (type or registry key) is set and no combo has been
            // created yet.
            return (LookupKey != null || !string.IsNullOrEmpty(LookupRegistryKey)) && Combo == null;
        }

    }

    /// <summary>
    /// Lưu tên cột trong grid và giá trị mặc định tương ứng
    /// </summary>
    [Serializable]
    public class ColView
    {
        /// <summary>
        /// Vị trí của cột
        /// </summary>
        public int DisplayIndex { get; set; }
        /// <summary>
        /// Phần mã lệnh với định dạng FormulaA.ColumnA + FormulaB.ColumnB
        /// </summary>
        public string ColName { get; set; }
        /// <summary>
        /// Tên tiếng việt của cột hiển thị trên gird
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Độ rộng của cột tính theo pixel, tiêu chuẩn là 100 ~ 15 ký tự
        /// </summary>
        public int ColSize { get; set; }
        /// <summary>
        /// Định dạng ô phụ thuộc giá trị cộtm dạng key-value published eg. red=RED,yellow=YELLOW
        /// </summary>
        public string CellColor { get; set; }
        /// <summary>
        /// hiển thị hay không hiển thị trên lưới
        /// </summary>
        public bool Visible { get; set; }
        /// <summary>
        /// Cho sửa hay không cho sửa
        /// </summary>
        public bool AllowEdit { get; set; }
        /// <summary>
        /// Format của cột. Nếu không có định dạng, gán = ""
        /// </summary>
        public string Format { get; set; } = "";
        /// <summary>
        /// Cột bắt buộc nhập, không được để trống
        /// </summary>
        public bool NotNull { get; set; }
        /// <summary>
        /// Group field thuộc nhóm cấp bậc nào
        /// </summary>
        public int GroupLevel { get; set; }
        /// <summary>
        /// Giá trị subtotal lưu ở dạng string
        /// </summary>
        public string SubTotalValue
        {
            get
            {
                return subTotalValue;
            }
            set
            {
                subTotalValue = value;
                try
                {
                    // Enum.TryParse sets subTotal to the default AggregateEnum value when the text
                    // does not parse, so a bad string clears any earlier aggregate. Setting
                    // SubTotal directly never updates SubTotalValue.
                    Enum.TryParse(value, out subTotal);
                }
                catch { }
            }
        }
        /// <summary>
        /// Số tự động sẽ tính toán SubTotal. Dùng aggregate thay vì phương pháp tính expression để nâng cao hiệu năng tính toán
        /// </summary>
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
        /// <summary>
        /// Người lập trình có thể gán chữ vào SubTotal thay vì các con số hỗ trợ theo trường SubTotal
        /// </summary>
        public string SubTotalCaption { get; set; }// User can caption for SubTotal instead of numbers for SubTotal
        public string Expression { get; set; }
        /// <summary>
        /// Assigning this does not replace the earlier columns.
        /// </summary>
        public string TriggerCols
        {
            get
            {
                return triggerCols;
            }
            set
            {
                triggerCols = value;
                try
                {
                    // Appends to ExpressionOnCols without clearing it, so a second assignment
                    // keeps the first list and may repeat names. A parse failure leaves the list
                    // as it was.
                    ExpressionOnCols.AddRange(CoreCols.GetListString(value, ","));
                }
                catch { }
            }
        }
        /// <summary>
        /// The JSON form of SettingMap, built on demand: "" while the map is empty. Assigning JSON
        /// replaces the map; text that does not parse leaves it as it was.
        /// </summary>
        public string Setting
        {
            get { return SettingMap.Count == 0 ? "" : JsonConvert.SerializeObject(SettingMap); }
            set
            {
                if (string.IsNullOrEmpty(value)) { SettingMap.Clear(); return; }
                try
                {
                    var map = JsonConvert.DeserializeObject<Dictionary<string, string>>(value);
                    if (map != null) SettingMap = map;
                }
                catch { }
            }
        }
        public string DefaultValue { get { return GetSetting("dfv"); } set { PutSetting("dfv", value); } }
        /// <summary>Source field ("Table.Field") that fills this column; kept in Setting as "bind_src".</summary>
        public string BindSource { get { return GetSetting("bind_src"); } set { PutSetting("bind_src", value); } }
        /// <summary>Same value as BindSource.</summary>
        public string BindColumn { get { return BindSource; } set { BindSource = value; } }
        public bool HasBindColumn => !string.IsNullOrEmpty(BindSource);
        /// <summary>Column the cursor goes to after this one is edited; kept in Setting as "next_col".</summary>
        public string NextEditCol { get { return GetSetting("next_col"); } set { PutSetting("next_col", value); } }
        public bool HasNextEditCol => !string.IsNullOrWhiteSpace(NextEditCol);
        /// <summary>Cell editor kind, e.g. "sysList"; kept in Setting as "editor".</summary>
        public string Editor { get { return GetSetting("editor"); } set { PutSetting("editor", value); } }
        /// <summary>List type the editor reads (sys_List.ListType); kept in Setting as "editor_src".</summary>
        public string EditorSource { get { return GetSetting("editor_src"); } set { PutSetting("editor_src", value); } }
        /// <summary>"source:target|source:target" copies of the picked row; kept in Setting as "editor_map".</summary>
        public string EditorBindMap { get { return GetSetting("editor_map"); } set { PutSetting("editor_map", value); } }
        public bool HasEditor => !string.IsNullOrEmpty(Editor);
        /// <summary>Grid layout name this column belongs to (sys_GridView.GridViewName).</summary>
        public string GridViewName { get; set; }

        private string GetSetting(string key)
        {
            return SettingMap.TryGetValue(key, out string v) ? v : null;
        }

        // An empty value removes the key, so a cleared property leaves no trace in Setting.
        private void PutSetting(string key, string value)
        {
            if (string.IsNullOrEmpty(value)) SettingMap.Remove(key);
            else SettingMap[key] = value;
        }

        /// <summary>Same as FromRow.</summary>
        public static ColView From(DataRow row) => FromRow(row);
        private string subTotalValue;
        private AggregateEnum subTotal;
        private string triggerCols;
        public List<string> ExpressionOnCols = new List<string>();
        protected Dictionary<string, string> SettingMap = new Dictionary<string, string>();
        public bool HasSetting => SettingMap.Count > 0;
        public bool HasDefaultValue => !string.IsNullOrEmpty(DefaultValue);
        public bool IsGroup => GroupLevel >= 1;
        public bool HasSubTotal => SubTotal != AggregateEnum.None;
        /// <summary>
        /// Bit flags: visible = 1, editable = 2, required = 4. For example, a visible required
        /// read-only column gives 1 + 4 = 5.
        /// </summary>
        public int Mask => GetMask(Visible, AllowEdit, NotNull);
        public static int GetMask(bool visible, bool allowEdit, bool notNull)
        {
            return (visible ? 1 : 0) + (allowEdit ? 2 : 0) + (notNull ? 4 : 0);
        }
        public static ColView WithHide(string colName)
        {
            return new ColView
            {
                ColName = colName,
                Visible = false,
            };
        }
        public static ColView WithEditable(string colName, string title, int size)
        {
            return new ColView
            {
                ColName = colName,
                Title = title,
                ColSize = size,
                Visible = true,
                AllowEdit = true
            };
        }
        public static ColView WithCellColor(string colName, string title, int size, string cellColor)
        {
            return new ColView
            {
                ColName = colName,
                Title = title,
                ColSize = size,
                Visible = true,
                CellColor = cellColor
            };
        }
        /// <summary>
        /// Builds a column from a layout row. SubTotal is parsed separately because the row holds
        /// its name as text, and SubTotalValue is left unset here.
        /// </summary>
        public static ColView FromRow(DataRow row)
        {

            ColView col = new ColView()
            {
                ColName = CoreCols.GetString("ColName", row),
                Title = CoreCols.GetString("Title", row),
                ColSize = CoreCols.GetInt("ColSize", row),
                CellColor = CoreCols.GetString("CellColor", row),
                Visible = CoreCols.GetBool("Visible", row),
                AllowEdit = CoreCols.GetBool("AllowEdit", row),
                Format = CoreCols.GetString("Format", row),
                DisplayIndex = CoreCols.GetInt("DisplayIndex", row),
                NotNull = CoreCols.GetBool("NotNull", row),
                GroupLevel = CoreCols.GetInt("GroupLevel", row),
                SubTotalCaption = CoreCols.GetString("SubTotalCaption", row),
                Expression = CoreCols.GetString("Expression", row),
                ExpressionOnCols = CoreCols.GetListString("ExpressionRunOnCols", row)
            };
            // Enum.Parse is case-sensitive. An unknown name throws, and the catch keeps SubTotal
            // at its default.
            string subTotal = CoreCols.GetString("SubTotal", row);
            if (!string.IsNullOrEmpty(subTotal))
            {
                try
                {
                    col.SubTotal = (AggregateEnum)Enum.Parse(typeof(AggregateEnum), subTotal);

                }
                catch { }
            }
            // A visible column narrower than 5 is widened to 80. Hidden columns keep their stored
            // width.
            if (col.Visible && col.ColSize < 5)
                col.ColSize = 80;
            // Runs last because it may overwrite DefaultValue, which the initializer above does
            // not set.
            col.ParseSetting(row);
            return col;
        }
        /// <summary>
        /// Two row layouts are handled. If the table has a DefaultValue column, Setting is rebuilt
        /// from it. Otherwise Setting holds the JSON and DefaultValue is read out of it.
        /// </summary>
        private void ParseSetting(DataRow row)
        {
            //optmimize for new DB version
            if (row.Table.Columns.Contains("DefaultValue"))
            {
                // Rebuilds from scratch so a row with an empty default leaves no stale "dfv"
                // entry.
                SettingMap.Clear();
                // Keys of the JSON Setting that have no typed column are kept; the typed
                // columns present in the row win over their JSON keys.
                if (row.Table.Columns.Contains("Setting"))
                    Setting = CoreCols.GetString("Setting", row);
                DefaultValue = CoreCols.GetString("DefaultValue", row);
                if (row.Table.Columns.Contains("BindSource")) BindSource = CoreCols.GetString("BindSource", row);
                if (row.Table.Columns.Contains("NextEditCol")) NextEditCol = CoreCols.GetString("NextEditCol", row);
                if (row.Table.Columns.Contains("Editor")) Editor = CoreCols.GetString("Editor", row);
                if (row.Table.Columns.Contains("EditorSource")) EditorSource = CoreCols.GetString("EditorSource", row);
                if (row.Table.Columns.Contains("EditorBindMap")) EditorBindMap = CoreCols.GetString("EditorBindMap", row);

                if (SettingMap.Count <= 0)
                {
                    Setting = "";
                    return;
                }
                else
                {
                    // For example, DefaultValue "0" gives Setting {"dfv":"0"}. An empty default
                    // gives Setting "" and HasSetting false.
                    Setting = JsonConvert.SerializeObject(SettingMap);
                }
            }
            else
            {
                Setting = CoreCols.GetString("Setting", row);
                PopulateSetting();
            }
        }

        /// <summary>
        /// Reads the "dfv" key from the Setting JSON into DefaultValue and replaces SettingMap. Any
        /// JSON error is swallowed, and both keep their previous values.
        /// </summary>
        public void PopulateSetting()
        {
            try
            {
                if (!string.IsNullOrEmpty(Setting))
                {
                    //pattern for using this setting, example with default set: "{"dfv":"dfv would set default value for Field"}"
                    Dictionary<string, string> map = JsonConvert.DeserializeObject<Dictionary<string, string>>(Setting);
                    if (map.ContainsKey("dfv"))
                    {
                        map.TryGetValue("dfv", out string dfv);
                        DefaultValue = dfv;
                    }
                    if (map != null)
                    {
                        SettingMap = map;
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Copies "dfv" from the row's Setting JSON into its DefaultValue column. The same row is
        /// changed in place and returned. On any failure the row is returned unchanged.
        /// </summary>
        public static DataRow ExpandSetting(DataRow row)
        {
            try
            {
                string setting = CoreCols.GetString("Setting", row);
                if (!string.IsNullOrEmpty(setting))
                {
                    //pattern for using this setting, example with default set: "{"dfv":"dfv would set default value for Field"}"
                    Dictionary<string, string> map = JsonConvert.DeserializeObject<Dictionary<string, string>>(setting);
                    if (map != null && map.ContainsKey("dfv"))
                    {
                        map.TryGetValue("dfv", out string dfv);
                        CoreCols.SetValue("DefaultValue", row, dfv);
                    }
                }
            }
            catch { }
            return row;
        }

        public ColView()
        {
        }
    }

    public class ColBuilder
    {
        /// <summary>
        /// One instance per builder. Build hands out this object itself, so builder calls made
        /// after Build also change the ColView already returned.
        /// </summary>
        private ColView col { get; set; } = new ColView()
        {
            ColSize = 100, Format = ""
        };
        /// <summary>
        /// Preset for a visible, editable column with DisplayIndex 10 and width 100.
        /// </summary>
        public static ColBuilder Name(string name, string title = "")
        {
            var col = new ColBuilder();
            col.ColName(name).Title(title).Index(10).Size(100).Show(true).Allow(true).Format("");
            return col;
        }
        /// <summary>
        /// Preset for a visible read-only column. DisplayIndex stays 0.
        /// </summary>
        public static ColBuilder Column(string colName)
        {
            return new ColBuilder().ColName(colName).Size(100).Show(true).Allow(false).Format("");
        }
        public ColView  Build()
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
        /// <summary>Source field ("Table.Field") that fills the column (ColView.BindSource).</summary>
        public ColBuilder Bind(string source)
        {
            col.BindSource = source;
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
        /// <summary>0 = read-only, any other value = editable.</summary>
        public ColBuilder Allow(int allowEdit) => Allow(allowEdit != 0);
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
        public ColBuilder Show() => Show(true);
    }
    #region Group Grid
    [Serializable]
    public class GridShowOnGroupOption
    {
        public string ColToSet { get; set; }
        public string ColToGet { get; set; }
        public int Level { get; set; } = 1;
    }
    #endregion
   
    /// <summary>
    /// Event pass form collection in Form entity Event args
    /// </summary>
    public class ShowDefaultBoxEventArgs
    {
        public Form Parent;
    }

    /// <summary>
    /// Shows UserControl in FormCategory. If not, platform getstart with form category event which links all user control in a form
    /// function or add its controls on itself
    /// </summary>
    public class ShowBoxEventArgs
    {
        /// <summary>
        /// Entity name
        /// </summary>
        public string Name { get; set; }
        public Func<UserControl> Action { get; set; }
    }
    /// <summary>
    /// Pass form context in Form entity Event args
    /// </summary>
    public class MenuActionEventArgs
    {
        public string MenuName { get; set; }
        public MainAction Action { get; set; }
    }
    /// <summary>
    /// Pass form context in Form entity Event args
    /// </summary>
    public class FormEntityEventArgs : EventArgs
    {
        public FormEntityMode Mode { get; set; }
        public DataRow drInfo { get; set; }
    }
    /// <summary>
    /// Form entity state
    /// </summary>
    public class FormEntityAction
    {
        public FormEntityState State = FormEntityState.NA;
    }
    /// <summary>
    /// Form entity state when data loaded
    /// </summary>
    public class DataLoadingAction
    {
        public FormEntityState State;
    }
    /// <summary>
    /// Bảng kê saved event
    /// </summary>
    public class BKEditSavedAction
    {
        public string ID1 { get; set; }
    }
}
