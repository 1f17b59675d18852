/*
 * Turns a LookupDefinition into configuration for lookup combo boxes, and into the SQL that fills
 * them. Each virtual member defaults to a value read from the definition, so a subclass can
 * override any one of them. The protected parameterless constructor leaves the definition null,
 * and every default then answers false or null. The three ConfigureDefinition overloads apply the
 * same data-source order (FetchTable, then StoreName, then SQL) to the plain combo, the search
 * combo and the grid editor. The fetch methods strip the SQL's trailing ORDER BY, wrap the rest in
 * TOP, WHERE or COUNT shells, and bind a flat list of name/type/value triples built from the
 * combo's sqlParams before calling Db.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Sydara.Lookups;
using NLog;
using TalriRo;
using static TalriRo.Utils;
using PrineVo.Menus;
using static PrineVo.Views;

namespace PrineVo
{
    /// <summary>
    /// Adapter hợp nhất dựa trên LookupDefinition.
    /// 
    /// Khởi tạo với LookupDefinition.
    /// Override các virtual members tại đây để tuỳ chỉnh giao diện/UI (FormAddNew, OnStartEdit, OnKeyDown...).
    /// 
    /// Offline: set LookupDefinition.FetchTable = bảng cứng đã load sẵn -> ngưng gọi DB.
    /// </summary>
    public class SydaraLookup
    {
        /// <summary>
        /// Expression-bodied, so the current user's language is read again on every access rather
        /// than captured once.
        /// </summary>
        protected static string lg => CurrentUser.Language;
        protected static Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Null only when built through the protected constructor; every member that reads it
        /// either checks for null or is reached only when it is set.
        /// </summary>
        private readonly LookupDefinition definition;

        public SydaraLookup(LookupDefinition definition)
        {
            // A null definition is rejected here, so instances made with the public constructor
            // always have one.
            this.definition = definition ?? throw new ArgumentNullException(nameof(definition));
        }

        /// <summary>
        /// For subclasses that override the virtual members instead of reading a definition;
        /// every default member then answers as for an empty definition.
        /// </summary>
        protected SydaraLookup()
        {
        }

        // ── Static helpers (giữ nguyên compat) ──

        public static List<ColView> WithCols(string colNames, string headers, string widths)
        {
            return Parse(colNames, headers, widths);
        }

        public static List<ColView> WithColsDefault(string headers, string widths)
        {
            // Column names are fixed to Code and Name; the headers and widths still fall back as
            // Parse decides.
            return Parse("Code|Name", headers, widths);
        }

        /// <summary>
        /// The number of columns comes from the headers, not the names. With names "Code|Name|Qty"
        /// and no headers, the default "Mã|Tên" gives two columns and Qty is dropped. A name
        /// missing for a header gives an empty ColName.
        /// </summary>
        private static List<ColView> Parse(string _ColumnNames, string _ColumnHeaders, string _ColumnWidths)
        {
            List<string> colNames = new List<string>();
            if (!string.IsNullOrEmpty(_ColumnNames))
                colNames = _ColumnNames.Split('|').ToList();

            List<string> colHeaders;
            if (!string.IsNullOrEmpty(_ColumnHeaders))
                colHeaders = _ColumnHeaders.Split('|').ToList();
            else
                colHeaders = new List<string> { "Mã", "Tên" };

            List<int> colWidths;
            if (!string.IsNullOrEmpty(_ColumnWidths))
            {
                string[] width = _ColumnWidths.Split('|');
                // Each width piece is converted with ToInt(0) and matched to a header by position.
                colWidths = width.Select(itm => itm.ToInt(0)).ToList();
            }
            else
                colWidths = new List<int> { 160, 380 };

            var cols = new List<ColView>();
            // A column with no width of its own gets 100 plus 10 per index. The third column
            // (index 2) therefore gets 120 when only two widths are given.
            int defaultWidth = 100;
            for (int i = 0; i < colHeaders.Count; i++)
            {
                // A header past the end of the names gets an empty ColName. Its title is then the
                // header itself, or empty if the header is empty too.
                var colName = i >= 0 && i < colNames.Count ? colNames[i] : "";
                var header = colHeaders[i];
                cols.Add(new ColView
                {
                    ColName = colName,
                    Title = !string.IsNullOrEmpty(header) ? header : colName,
                    ColSize = i >= 0 && i < colWidths.Count ? colWidths[i] : defaultWidth,
                    Visible = true,
                    DisplayIndex = i
                });
                defaultWidth += 10;
            }
            return cols;
        }

        public static List<ColView> GetDefaultCodeName()
        {
            // Fixed Code/Name pair. The Name width here is 300, while Parse defaults it to 380.
            List<ColView> lst_cols = new List<ColView>()
            {
                new ColView() { DisplayIndex = 0, ColName = "Code", Title = "Mã", ColSize = 160,  Visible = true },
                new ColView() { DisplayIndex = 1, ColName = "Name", Title = "Tên", ColSize = 300, Visible = true }
            };
            return lst_cols;
        }

        /// <summary>
        /// Builds one visible column per DataTable column, in table order. Code and Name get fixed
        /// titles and widths (140, 240). Every other column is 100 wide and titled through
        /// I18n.Get, with the column name as the second argument.
        /// </summary>
        public static List<ColView> GetFromTable(DataTable _DataSource)
        {
            var cols = new List<ColView>();
            int index = 0;
            foreach (DataColumn col in _DataSource.Columns)
            {
                string title;
                int size = 100;
                if ("Code".Equals(col.ColumnName))
                {
                    title = "Mã";
                    size = 140;
                }
                else if ("Name".Equals(col.ColumnName))
                {
                    title = "Tên";
                    size = 240;
                }
                else
                {
                    title = I18n.Get(col.ColumnName, col.ColumnName);
                }
                cols.Add(new ColView
                {
                    DisplayIndex = index++,
                    ColName = col.ColumnName,
                    Title = title,
                    ColSize = size,
                    Visible = true
                });
            }
            return cols;
        }

        // ── Find controls (cho trigger) ──

        protected SydaraComboBox FindCombo(Form form, string name)
        {
            // Adds the "cbo" prefix unless the name already starts with it (case-sensitive), and
            // searches nested containers. The catch turns a null name, or a match of another
            // control type, into null; no match also gives null.
            try { return (SydaraComboBox)form.Controls.Find(name.StartsWith("cbo") ? name : "cbo" + name, true).FirstOrDefault(); }
            catch { return null; }
        }

        protected TextEditor FindText(Form form, string name)
        {
            // Always prefixes "txt", so passing "txtCode" searches for "txttxtCode".
            try { return (TextEditor)form.Controls.Find("txt" + name, true).FirstOrDefault(); }
            catch { return null; }
        }

        protected SydaraNumber FindNumber(Form form, string name)
        {
            // Uses the same "txt" prefix as FindText. Which of the two succeeds depends on the
            // found control's actual type, since a failed cast returns null.
            try { return (SydaraNumber)form.Controls.Find("txt" + name, true).FirstOrDefault(); }
            catch { return null; }
        }

        // ── Virtual members: lớp con có thể override ────

        /// <summary>
        /// Cho phép thêm mới khi lookup không tìm thấy dữ liệu.
        /// Mặc định lấy metadata.lookupDefinition.visibleAddNew.
        /// </summary>
        public virtual bool VisibleAddNew => definition?.VisibleAddNew ?? false;

        /// <summary>
        /// Lookup chỉ lọc dữ liệu local đã fetch, không query lại theo searchKey.
        /// </summary>
        public virtual bool LocalFilterOnly => definition?.LocalFilterOnly ?? false;

        /// <summary>
        /// Menu mã to open khi chọn 'Xem danh sách' (ACTION_FORM_LIST).
        /// Mặc định lấy metadata.lookupDefinition.menuFormList.
        /// </summary>
        protected virtual string MenuFormList => definition?.MenuFormList;

        /// <summary>
        /// Form nhập nhanh là gì? (ACTION_FORM_ADD_NEW)
        /// Mặc định lấy metadata.lookupDefinition.formAddNew.
        /// </summary>
        protected virtual Form FormAddNew()
        {
            // Calls the definition's factory on every call. The result is null when there is no
            // definition or no factory, which ShowFormAddNew reports as not supported.
            return definition?.FormAddNew?.Invoke();
        }

        /// <summary>
        /// Cấu hình combo khi mở form.
        /// Metadata-first: ValueField/DisplayField/SQL/ColumnName* luôn lấy từ metadata.
        /// Hook này dùng khi cần thêm cách Cấu hình tùy biến combo các trường khác ngoài Định nghĩa metadata.
        /// </summary>
        public virtual Action<SydaraComboBox> ConfigureForm => definition == null ? null : new Action<SydaraComboBox>(ConfigureDefinition);

        /// <summary>
        /// Alias của ConfigureForm (deprecated). Giữ compat.
        /// </summary>
        [Obsolete("Dùng ConfigureForm thay thế")]
        public virtual Action<SydaraComboBox> ConfigureCombo => ConfigureForm;

        /// <summary>
        /// Trigger khi bắt đầu sửa trên combo.
        /// </summary>
        public virtual Action<SydaraComboBox> OnStartEdit => definition?.OnStartEdit;

        /// <summary>
        /// Trigger KeyDown luồng chuẩn.
        /// </summary>
        public virtual Func<SydaraComboBox, KeyEventArgs, bool> OnKeyDown => definition?.OnKeyDown;

        /// <summary>
        /// Trigger StartEdit trên FlatGrid (hiếm).
        /// </summary>
        public virtual Action<FlatGridComboEditor> OnFlatGridStartEdit => definition?.OnFlatGridStartEdit;

        /// <summary>
        /// Trigger KeyDown trên FlatGrid.
        /// </summary>
        public virtual Func<FlatGridComboEditor, KeyEventArgs, bool> OnFlatGridKeyDown => definition?.OnFlatGridKeyDown;

        /// <summary>
        /// Trigger khi chọn một dòng trên FlatGrid.
        /// Metadata-first: hook này dùng khi cần thêm hàm tùy biến.
        /// </summary>
        public virtual Action<FlatGridComboEditor, DataRow> OnFlatGridSelect => definition?.OnFlatGridSelect;


        /// <summary>
        /// Có trigger KeyDown tùy biến không.
        /// </summary>
        public virtual bool HasKeyDownTrigger => definition?.OnFlatGridKeyDown != null;

        /// <summary>
        /// Tạo định nghĩa cột grid từ metadata ColumnNames/ColumnHeaders/ColumnWidths.
        /// </summary>
        public virtual List<ColView> GetColViews()
        {
            // Reads the definition's pipe-separated strings through Parse; null when no definition
            // was supplied.
            return definition == null ? null : WithCols(definition.ColumnNames, definition.ColumnHeaders, definition.ColumnWidths);
        }

        // ── Configure ──

        private void ConfigureDefinition(SydaraComboBox cbo)
        {
            // Reached through the ConfigureForm delegate, which exists only when a definition is
            // set, so no null check is needed here. Only the first data source present is applied:
            // a FetchTable (offline mode) suppresses both the store and the SQL.
            string sql = definition.SQL;

            cbo.ValueColumnName = definition.ValueField;
            cbo.DisplayColumnName = definition.DisplayField;
            cbo.WithColumns(definition.ColumnNames, definition.ColumnHeaders, definition.ColumnWidths);

            if (definition.FetchTable != null)
            {
                cbo.WithFetchTable(definition.FetchTable);
            }
            else if (!string.IsNullOrWhiteSpace(definition.StoreName))
            {
                cbo.AddStore(definition.StoreName);
            }
            else if (!string.IsNullOrWhiteSpace(sql))
            {
                cbo.AddSQL(sql);
                // The filter parameter is registered, with an empty value, only when its name
                // appears as a case-insensitive substring of the SQL. FetchData later overwrites
                // that value with the search text.
                if (!string.IsNullOrWhiteSpace(definition.FilterParameterName)
                    && sql.IndexOf(definition.FilterParameterName, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    cbo.AddParams(definition.FilterParameterName, System.Data.SqlDbType.NVarChar, "");
                }
                // Substring match, so any parameter whose name begins with "@lang" also triggers
                // binding of the user's language.
                if (sql.IndexOf("@lang", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, CurrentUser.Language);
                }
            }

            // Falls back to "Code" when no ValueField is defined, matching the column defaults
            // used elsewhere in this class.
            cbo.OnAddNewField = string.IsNullOrEmpty(definition.ValueField) ? "Code" : definition.ValueField;

            // Runs after all defaults, so the definition hook can override any setting above.
            definition.ConfigureForm?.Invoke(cbo);

            if (definition.OnSelect != null)
            {
                // The closure captures this combo, so the definition handler receives the combo
                // that raised the selection along with the row.
                cbo.OnSelectedItem = row => definition.OnSelect(cbo, row);
            }
        }

        /// <summary>
        /// Public counterpart for SearchComboBox that returns quietly if the definition or the box
        /// is null. It differs from the combo overload in copying the Label, in running
        /// ConfigureSearchCombo instead of ConfigureForm, and in wiring no selection handler.
        /// </summary>
        public void ConfigureDefinition(SearchComboBox cbo)
        {
            if (definition == null || cbo == null)
            {
                return;
            }

            var sql = definition.SQL;
            cbo.ValueColumnName = definition.ValueField;
            cbo.DisplayColumnName = definition.DisplayField;
            cbo.WithColumns(definition.ColumnNames, definition.ColumnHeaders, definition.ColumnWidths);

            if (definition.FetchTable != null)
            {
                cbo.WithFetchTable(definition.FetchTable);
            }
            else if (!string.IsNullOrWhiteSpace(definition.StoreName))
            {
                cbo.AddStore(definition.StoreName);
            }
            else if (!string.IsNullOrWhiteSpace(sql))
            {
                cbo.AddSQL(sql);
                if (!string.IsNullOrWhiteSpace(definition.FilterParameterName)
                    && sql.IndexOf(definition.FilterParameterName, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    cbo.AddParams(definition.FilterParameterName, System.Data.SqlDbType.NVarChar, "");
                }
                if (sql.IndexOf("@lang", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, CurrentUser.Language);
                }
            }

            cbo.OnAddNewField = string.IsNullOrEmpty(definition.ValueField) ? "Code" : definition.ValueField;
            // A label already set on the box wins; the definition label only fills an empty one.
            if (string.IsNullOrEmpty(cbo.Label) && !string.IsNullOrEmpty(definition.Label))
            {
                cbo.Label = definition.Label;
            }

            definition.ConfigureSearchCombo?.Invoke(cbo);
        }

        /// <summary>
        /// Cấu hình combobox trong grid để OnStartEdit có thể áp metadata như một combobox.
        /// </summary>
        public void ConfigureDefinition(FlatGridComboEditor cbo)
        {
            // Lets a grid cell editor take the same metadata as a combo box. The hook used is
            // ConfigureFlatGridCombo, and selection goes to OnFlatGridSelect.
            if (definition == null || cbo == null)
            {
                return;
            }

            var sql = definition.SQL;
            cbo.ValueColumnName = definition.ValueField;
            cbo.DisplayColumnName = definition.DisplayField;
            cbo.WithColumns(definition.ColumnNames, definition.ColumnHeaders, definition.ColumnWidths);

            if (definition.FetchTable != null)
            {
                cbo.WithFetchTable(definition.FetchTable);
            }
            else if (!string.IsNullOrWhiteSpace(definition.StoreName))
            {
                cbo.AddStore(definition.StoreName);
            }
            else if (!string.IsNullOrWhiteSpace(sql))
            {
                cbo.AddSQL(sql);
                if (!string.IsNullOrWhiteSpace(definition.FilterParameterName)
                    && sql.IndexOf(definition.FilterParameterName, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    cbo.AddParams(definition.FilterParameterName, System.Data.SqlDbType.NVarChar, "");
                }
                if (sql.IndexOf("@lang", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, CurrentUser.Language);
                }
            }

            cbo.OnAddNewField = string.IsNullOrEmpty(definition.ValueField) ? "Code" : definition.ValueField;
            definition.ConfigureFlatGridCombo?.Invoke(cbo);

            if (definition.OnFlatGridSelect != null)
            {
                // The closure captures the editor so the grid handler knows which cell editor
                // selected the row.
                cbo.OnSelectedItem = row => definition.OnFlatGridSelect(cbo, row);
            }
        }

        // ── Actions ──

        /// <summary>
        /// Hiển thị form thêm mới khi lookup không tìm thấy dữ liệu.
        /// </summary>
        public virtual void ShowFormAddNew(Action<DataRow> onNewRow)
        {
            // The form is created before the access check and is checked by its Name through
            // ModuleRegistry. When access is refused, the form is not shown.
            Form fNew = FormAddNew();
            if (fNew == null)
            {
                Msg.NotSupport();
            }
            else if (!ModuleRegistry.CanAccessForm(fNew.Name))
            {
                Msg.AccessDenied();
            }
            else
            {
                // Only SydaraFormEdit forms report the new row back; other forms open without a
                // callback.
                if (fNew is SydaraFormEdit f)
                {
                    // Each ReloadRow raised by the edit form is forwarded to the caller's
                    // callback.
                    f.ReloadRow += (DataRow r) => onNewRow(r);
                }
                // Show is modeless, so this method returns at once and the new row arrives later
                // through the event.
                fNew.Show();
            }
        }

        /// <summary>
        /// Phương thức mở danh sách dữ liệu từ trường chọn mà nếu Khách muốn thì sửa dữ liệu gốc ở form này.
        /// Mặc định mở menuFormList từ ModuleRegistry.
        /// </summary>
        public virtual void ShowFormList()
        {
            // Nothing happens without a menu code, and a null menu returned for an unknown code is
            // skipped by the null-conditional call.
            if (!string.IsNullOrEmpty(MenuFormList))
            {
                MenuInfo mnu = ModuleRegistry.GetMenu(MenuFormList);
                mnu?.OpenMenu(null);
            }
        }

        /// <summary>
        /// Phương thức cho phép sửa dữ liệu gốc để cập nhật Cho combo khi dữ liệu bảng đó bị thay đổi
        /// </summary>
        public virtual void OnNewItem(SydaraComboBox cbo, FormEntityEventArgs e)
        {
            // Metadata không mô tả cách reload item mới vào combobox mà Khách cần implement ở lớp con
            definition?.OnNewItem?.Invoke(cbo, e);
        }

        // ── Fetch data ──

        /// <summary>
        /// Câu SQL lấy dữ liệu hiện tại. ACTION_GET_DATA.
        /// Mặc định lấy từ metadata.lookupDefinition.sql khi adapter con không override.
        /// Nếu FetchTable != null (offline), trả null (không dùng SQL).
        /// </summary>
        protected virtual string SQL => definition?.FetchTable != null ? null : definition?.SQL;

        /// <summary>
        /// Both go through the virtual SQL property, so an override of SQL changes them. When a
        /// FetchTable is set, SQL is null and IsSQLLookup is false.
        /// </summary>
        internal virtual string FetchSql => SQL;

        internal virtual bool IsSQLLookup => !string.IsNullOrEmpty(SQL);

        /// <summary>
        /// Tách SQL thành (Query không có ORDER BY, mệnh đề ORDER BY).
        /// </summary>
        public static void SplitOrderBy(string sql, out string queryWithoutOrderBy, out string orderByClause)
        {
            // Defaults: the whole query and an empty clause, which is what a null, empty or
            // unsorted query returns.
            queryWithoutOrderBy = sql;
            orderByClause = string.Empty;
            if (string.IsNullOrEmpty(sql)) return;

            int lastOrderIdx = -1;
            string orderKeyword = "order by";
            int currentPos = sql.Length;

            while (currentPos > 0)
            {
                // Plain text search: string literals are not skipped, and "ORDER  BY" with two
                // spaces is never found.
                int idx = sql.LastIndexOf(orderKeyword, currentPos, StringComparison.OrdinalIgnoreCase);
                if (idx == -1) break;

                int parenLevel = 0;
                bool isTopLevel = true;
                
                // Counts parentheses from the candidate to the end of the text. A negative count
                // means a closing parenthesis follows, so the candidate sorts a subquery. For
                // "SELECT * FROM (SELECT TOP 5 a FROM t ORDER BY a) x" the tail " a) x" drops to
                // -1 and nothing is split.
                for (int i = idx + orderKeyword.Length; i < sql.Length; i++)
                {
                    if (sql[i] == '(') parenLevel++;
                    else if (sql[i] == ')') parenLevel--;

                    if (parenLevel < 0)
                    {
                        isTopLevel = false;
                        break;
                    }
                }

                // Accepted only when the tail is balanced. In "SELECT * FROM (SELECT a FROM t
                // ORDER BY a) x ORDER BY b" the last "ORDER BY b" passes and becomes the clause.
                if (isTopLevel && parenLevel == 0)
                {
                    lastOrderIdx = idx;
                    break;
                }
                // Resumes the backward search before the rejected candidate, so each earlier
                // occurrence is tried once.
                currentPos = idx;
            }

            if (lastOrderIdx != -1)
            {
                queryWithoutOrderBy = sql.Substring(0, lastOrderIdx).Trim();
                // The clause keeps its "ORDER BY" text, which BuildExactFirstOrderBy later cuts
                // off by length. It is split off because SQL Server rejects ORDER BY inside a
                // derived table without TOP.
                orderByClause = sql.Substring(lastOrderIdx).Trim();
            }
        }

        public static bool TryInjectTopDirect(string sql, int topLimit, out string resultSql)
        {
            resultSql = null;
            if (string.IsNullOrWhiteSpace(sql))
            {
                return false;
            }

            var query = sql.Trim();
            // Matches a leading SELECT, an optional DISTINCT and an optional existing TOP n or TOP
            // (n). A query starting any other way, such as WITH, returns false.
            var prefixMatch = System.Text.RegularExpressions.Regex.Match(query, @"^\s*SELECT\s+(?<distinct>DISTINCT\s+)?(?<top>TOP\s+(\d+|\(\d+\))\s+)?", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (!prefixMatch.Success)
            {
                return false;
            }

            var distinctGroup = prefixMatch.Groups["distinct"];
            var distinctText = distinctGroup.Success ? "DISTINCT " : "";
            // The keywords are rewritten in upper case and any existing TOP value is replaced.
            // "select distinct top (50) Code from X" with 20 becomes "SELECT DISTINCT TOP 20 Code
            // from X".
            var injectPrefix = $"SELECT {distinctText}TOP {topLimit} ";
            var remainingQuery = query.Substring(prefixMatch.Length);
            resultSql = injectPrefix + remainingQuery;
            return true;
        }

        /// <summary>
        /// Xây dựng câu SQL cuối cùng để fetch dữ liệu cho lookup.
        /// </summary>
        public static string BuildFetchSql(string queryWithoutOrderBy, string orderByClause, int topLimit, string searchKey, string valueColumnName, string displayColumnName, out string searchParamName)
        {
            searchParamName = null;
            string searchWhereClause = string.Empty;

            if (!string.IsNullOrEmpty(searchKey))
            {
                // The caller must bind this parameter. FetchData binds it to "%key%".
                searchParamName = "@__s";
                var lookupSearchParamName = searchParamName;
                var valCol = string.IsNullOrEmpty(valueColumnName) ? "Code" : valueColumnName;
                var dispCol = string.IsNullOrEmpty(displayColumnName) ? "Name" : displayColumnName;

                // The value and display columns are deduplicated case-insensitively, so one column
                // used for both gets a single LIKE.
                var searchTerms = new[] { valCol, dispCol }
                    .Where(col => !string.IsNullOrWhiteSpace(col))
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .Select(col => "_t." + col + " LIKE " + lookupSearchParamName);

                // For Code/Name this gives " WHERE (_t.Code = REPLACE(@__s, '%', '') OR _t.Code
                // LIKE @__s OR _t.Name LIKE @__s)". The REPLACE strips the wildcards so an exact
                // code also matches.
                searchWhereClause = " WHERE (_t." + valCol + " = REPLACE(" + lookupSearchParamName + ", '%', '') OR " + string.Join(" OR ", searchTerms) + ")";
            }

            var finalOrderBy = string.IsNullOrEmpty(searchKey)
                ? orderByClause
                : BuildExactFirstOrderBy(orderByClause, valueColumnName, searchParamName);

            // Without a search key, TOP is put straight into the query instead of wrapping it.
            // Because no _t alias exists then, "_t." is removed from the order. "SELECT Code, Name
            // FROM Items", "ORDER BY Name", 50 gives "SELECT TOP 50 Code, Name FROM Items ORDER BY
            // Name".
            if (string.IsNullOrEmpty(searchKey) && TryInjectTopDirect(queryWithoutOrderBy, topLimit, out var directSql))
            {
                var cleanOrderBy = (finalOrderBy ?? "").Replace("_t.", "");
                return (directSql + " " + cleanOrderBy).Trim();
            }

            // Wrapped form: the WHERE and ORDER BY apply to the derived table _t, so they can only
            // name columns the inner query exposes.
            return $"SELECT TOP {topLimit} * FROM ({queryWithoutOrderBy}) _t{searchWhereClause} {finalOrderBy}";
        }

        private static string BuildExactFirstOrderBy(string orderByClause, string valueColumnName, string searchParamName)
        {
            // The exact-match sort key also falls back to "Code" when no value column is set.
            var valCol = string.IsNullOrEmpty(valueColumnName) ? "Code" : valueColumnName;
            var orderExpression = string.IsNullOrWhiteSpace(orderByClause)
                ? valCol + " ASC"
                : orderByClause.Trim().Substring("ORDER BY".Length).Trim();

            orderExpression = orderExpression.Replace("_t.", "");

            // Exact value matches sort first. "ORDER BY Name DESC" with Code and @__s gives "ORDER
            // BY CASE WHEN Code = REPLACE(@__s, '%', '') THEN 0 ELSE 1 END, Name DESC"; a blank
            // clause sorts by "Code ASC".
            return "ORDER BY CASE WHEN " + valCol + " = REPLACE(" + searchParamName + ", '%', '') THEN 0 ELSE 1 END, " + orderExpression;
        }

        /// <summary>
        /// Lấy dữ liệu theo query đã định Nghĩa với adapter con.
        /// Nếu có @strFilter filter bắt buộc, sẽ filter bắt buộc; nếu không, chỉ bọc TOP ${topLimit} ${searchKey}.
        /// </summary>
        public virtual DataTable FetchData(SydaraComboBox cbo, string searchKey, int topLimit)
        {
            if (LocalFilterOnly)
            {
                // In local-filter mode, searchKey and topLimit are ignored and the whole result
                // set is fetched.
                return FetchLocalFilterData(cbo);
            }

            if (string.IsNullOrEmpty(SQL))
            {
                // Also reached in offline mode, since SQL is null whenever a FetchTable is set.
                log.Warn("[{0}] SQL is null for searchKey {1}", cbo.Name, searchKey);
                return null;
            }

            log.Info("[{0}] Search [{1}], top {2}", cbo.Name, searchKey, topLimit);
            SplitOrderBy(SQL, out string queryWithoutOrderBy, out string orderByClause);

            if (string.IsNullOrEmpty(orderByClause))
            {
                // The fallback sort requires the inner query to expose Code and Name columns.
                orderByClause = "ORDER BY Code,Name ASC";
            }

            // Uses the combo's filter name or "@strFilter", always starting with "@"; a name of
            // "Kw" becomes "@Kw".
            string filterParam = string.IsNullOrEmpty(cbo.aaParaNameFilter) ? "@strFilter" : cbo.aaParaNameFilter;
            if (!filterParam.StartsWith("@")) filterParam = "@" + filterParam;

            // When the query itself references the filter parameter, the query does the narrowing,
            // and no outer WHERE is added.
            bool hasNativeFilter = SQL.IndexOf(filterParam, StringComparison.OrdinalIgnoreCase) >= 0;
            string searchParamName = null;
            // In the native-filter branch, the exact-first sort compares against the filter
            // parameter, since that one carries the search value. The other branch ignores this
            // value, because BuildFetchSql builds its own sort on @__s.
            string finalOrderBy = string.IsNullOrEmpty(searchKey)
                ? orderByClause
                : BuildExactFirstOrderBy(orderByClause, cbo.ValueColumnName, filterParam);

            string fetchSql;
            if (hasNativeFilter)
            {
                if (string.IsNullOrEmpty(searchKey) && TryInjectTopDirect(queryWithoutOrderBy, topLimit, out string directSql))
                {
                    fetchSql = directSql + " " + finalOrderBy;
                }
                else
                {
                    fetchSql = $"SELECT TOP {topLimit} * FROM ({queryWithoutOrderBy}) _t {finalOrderBy}";
                }
            }
            else
            {
                fetchSql = BuildFetchSql(queryWithoutOrderBy, orderByClause, topLimit, searchKey, cbo.ValueColumnName, cbo.DisplayColumnName, out searchParamName);
            }

            // Wraps the key for LIKE, so "ab" becomes "%ab%". With no key the value is empty.
            var searchValue = string.IsNullOrEmpty(searchKey) ? "" : "%" + searchKey + "%";
            // The result is read as consecutive triples of name, SqlDbType and value, which is why
            // indexes step by 3 and the value sits at idx + 2.
            var lookupParams = cbo.sqlParams.ToSqlArgs(cbo.aaParaNameFilter, searchValue);
            bool filterParamAdded = false;

            // Only the first triple whose name matches the filter parameter gets its value
            // replaced with the search value.
            for (var idx = 0; idx < lookupParams.Count; idx += 3)
            {
                if (string.Equals(lookupParams[idx]?.ToString(), filterParam, StringComparison.OrdinalIgnoreCase))
                {
                    filterParamAdded = true;
                    lookupParams[idx + 2] = searchValue;
                    break;
                }
            }

            // The parameter is appended only when the final SQL mentions it, so queries without it
            // get no extra argument.
            if (!filterParamAdded && fetchSql.IndexOf(filterParam, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                lookupParams.Add(filterParam);
                lookupParams.Add(System.Data.SqlDbType.NVarChar);
                lookupParams.Add(searchValue);
            }

            // Set only when BuildFetchSql added a search clause, which happens only with a
            // non-empty key.
            if (!string.IsNullOrEmpty(searchParamName))
            {
                lookupParams.Add(searchParamName);
                lookupParams.Add(System.Data.SqlDbType.NVarChar);
                lookupParams.Add(searchValue);
            }

            // Gọi DB với param filter nếu có
            try
            {
                log.Info("[{0}] Search [{1}], top {2}", cbo.Name, searchKey, topLimit);
                // Query errors are logged and turned into null, so a null result means either no
                // SQL or a failed query.
                DataTable dt = Db.QueryReturnTable(fetchSql, lookupParams.ToArray());
                log.Info("[{0}] Searched [{1}], top {2}, found {3} rows", cbo.Name, searchKey, topLimit, dt.Rows.Count);
                return dt;
            }
            catch (Exception e)
            {
                log.Error("[{0}] Search [{1}] error: {2}", cbo.Name, searchKey, e.Message);
                return null;
            }
        }

        internal virtual int? CountDataUpTo(SydaraComboBox cbo, int limit)
        {
            // Null means the count is unknown: there is no SQL, the limit is not positive, or the
            // query failed.
            if (string.IsNullOrEmpty(SQL) || limit <= 0)
            {
                return null;
            }

            SplitOrderBy(SQL, out string queryWithoutOrderBy, out _);
            // The inner TOP caps the work at limit rows, so the result lies between 0 and limit;
            // with 1200 matching rows and a limit of 500 it returns 500. The ORDER BY is dropped
            // because a derived table may not carry one here.
            string countSql = $"SELECT COUNT(1) FROM (SELECT TOP {limit} 1 AS [Value] FROM ({queryWithoutOrderBy}) _countSource) _countLimit";

            string filterParam = string.IsNullOrEmpty(cbo.aaParaNameFilter) ? "@strFilter" : cbo.aaParaNameFilter;
            if (!filterParam.StartsWith("@")) filterParam = "@" + filterParam;

            // The filter is forced to an empty string, so the count covers the query with an empty
            // filter value.
            var lookupParams = cbo.sqlParams.ToSqlArgs(cbo.aaParaNameFilter, string.Empty);
            bool filterParamAdded = false;

            for (var idx = 0; idx < lookupParams.Count; idx += 3)
            {
                if (string.Equals(lookupParams[idx]?.ToString(), filterParam, StringComparison.OrdinalIgnoreCase))
                {
                    filterParamAdded = true;
                    lookupParams[idx + 2] = string.Empty;
                    break;
                }
            }

            if (!filterParamAdded && countSql.IndexOf(filterParam, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                lookupParams.Add(filterParam);
                lookupParams.Add(System.Data.SqlDbType.NVarChar);
                lookupParams.Add(string.Empty);
            }

            try
            {
                // The scalar is converted with ToInt(0) before being returned as a nullable int.
                return Db.QueryScalar(countSql, lookupParams.ToArray()).ToInt(0);
            }
            catch (Exception e)
            {
                log.Error("[{0}] Count lookup rows error: {1}", cbo.Name, e.Message);
                return null;
            }
        }

        private DataTable FetchLocalFilterData(SydaraComboBox cbo)
        {
            SplitOrderBy(SQL, out string queryWithoutOrderBy, out string orderByClause);
            if (string.IsNullOrEmpty(orderByClause))
            {
                orderByClause = "ORDER BY Code,Name ASC";
            }

            // No TOP is applied: the entire result is returned so later filtering can work on the
            // fetched rows.
            var fetchSql = "SELECT * FROM (" + queryWithoutOrderBy + ") _t " + orderByClause;
            string filterParam = string.IsNullOrEmpty(cbo.aaParaNameFilter) ? "@strFilter" : cbo.aaParaNameFilter;
            if (!filterParam.StartsWith("@")) filterParam = "@" + filterParam;

            // The filter parameter is bound empty, the same way the count query binds it.
            var lookupParams = cbo.sqlParams.ToSqlArgs(cbo.aaParaNameFilter, string.Empty);
            bool filterParamAdded = false;

            for (var idx = 0; idx < lookupParams.Count; idx += 3)
            {
                if (string.Equals(lookupParams[idx]?.ToString(), filterParam, StringComparison.OrdinalIgnoreCase))
                {
                    filterParamAdded = true;
                    lookupParams[idx + 2] = string.Empty;
                    break;
                }
            }

            if (!filterParamAdded && fetchSql.IndexOf(filterParam, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                lookupParams.Add(filterParam);
                lookupParams.Add(System.Data.SqlDbType.NVarChar);
                lookupParams.Add(string.Empty);
            }

            try
            {
                DataTable dt = Db.QueryReturnTable(fetchSql, lookupParams.ToArray());
                log.Info("[{0}] Fetched {1} rows for local filtering", cbo.Name, dt.Rows.Count);
                return dt;
            }
            catch (Exception e)
            {
                log.Error("[{0}] Local filter fetch error: {1}", cbo.Name, e.Message);
                return null;
            }
        }

        /// <summary>
        /// Lấy dữ liệu khi nhập được giá trị Value.
        /// Hook "FetchByValue" trong metadata cho phép Khách viết query cụ thể.
        /// Nếu không có: dùng query mặc định SELECT * FROM (SQL gốc) WHERE ValueColumn = value.
        /// </summary>
        public virtual DataTable FetchByValue(SydaraComboBox cbo, string value, FormEntityEventArgs e)
        {
            // A FetchByValue hook in the definition replaces the default exact-match query
            // completely.
            if (definition?.FetchByValue != null)
            {
                return definition.FetchByValue(cbo, value, e);
            }

            return FetchByValueSql(cbo.ValueColumnName, cbo.sqlParams, cbo.aaParaNameFilter, value);
        }

        /// <summary>
        /// SearchComboBox overload of FetchByValue.
        /// </summary>
        public virtual DataTable FetchByValue(SearchComboBox cbo, string value, FormEntityEventArgs e)
        {
            if (definition?.FetchByValue != null)
            {
                // The hook's first argument is a SydaraComboBox, so a search box passes null
                // there; hooks must accept a null combo.
                return definition.FetchByValue(null, value, e);
            }

            return FetchByValueSql(cbo.ValueColumnName, cbo.sqlParams, cbo.aaParaNameFilter, value);
        }

        private DataTable FetchByValueSql(string valueColumnName, SqlParams sqlParams, string paraNameFilter, string value)
        {
            if (string.IsNullOrEmpty(SQL))
            {
                return null;
            }

            SplitOrderBy(SQL, out string queryWithoutOrderBy, out string orderByClause);
            var valCol = string.IsNullOrEmpty(valueColumnName) ? "Code" : valueColumnName;

            var fetchSql = string.IsNullOrEmpty(orderByClause)
                ? "SELECT * FROM (" + SQL + ") _t WHERE _t." + valCol + " = @val"
                : "SELECT * FROM (" + queryWithoutOrderBy + ") _t WHERE _t." + valCol + " = @val " + orderByClause;

            var lookupParams = sqlParams.ToSqlArgs(paraNameFilter, "");
            // The appends below go into this new list rather than the one returned by ToSqlArgs.
            var searchParams = new List<object>(lookupParams);

            string filterParam = string.IsNullOrEmpty(paraNameFilter) ? "@strFilter" : paraNameFilter;
            if (!filterParam.StartsWith("@")) filterParam = "@" + filterParam;

            bool filterParamReplaced = false;
            for (var idx = 0; idx < searchParams.Count; idx += 3)
            {
                if (string.Equals(searchParams[idx]?.ToString(), filterParam, StringComparison.OrdinalIgnoreCase))
                {
                    filterParamReplaced = true;
                    searchParams[idx + 2] = "";
                    break;
                }
            }

            // As in FetchData, the empty filter value is appended only when the query text
            // mentions the parameter.
            if (!filterParamReplaced && fetchSql.IndexOf(filterParam, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                searchParams.Add(filterParam);
                searchParams.Add(System.Data.SqlDbType.NVarChar);
                searchParams.Add("");
            }

            // The value is always bound as NVarChar, whatever the type of the value column.
            searchParams.Add("@val");
            searchParams.Add(System.Data.SqlDbType.NVarChar);
            searchParams.Add(value);
            try
            {
                return Db.QueryReturnTable(fetchSql, searchParams.ToArray());
            }
            catch (Exception e)
            {
                // Errors are logged without the combo name and give null, just as a missing SQL
                // does.
                log.Error("SydaraLookup.FetchByValue error: {0}", e.Message);
                return null;
            }
        }

    }
}
