// Base of the lookup handlers (EvteRo.Lookup.Handlers ...): a lookup is described by data set in
// the subclass constructor (label, SQL or fetch function, columns, hooks); PrineVo.SydaraLookup
// turns a definition into the combo behaviour (configure, fetch through Db, select).
using PrineVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Sydara.Lookups
{
    public class LookupDefinition
    {
        /// <summary>Caption of the lookup (combo label, report parameter label).</summary>
        public string Label { get; set; }
        /// <summary>Query returning the rows (Code, Name ...); may use @strFilter for the search text and @lang.</summary>
        public string SQL { get; set; }
        /// <summary>Stored procedure used instead of SQL.</summary>
        public string StoreName { get; set; }
        /// <summary>Rows from code (or a cache) instead of the database.</summary>
        public Func<DataTable> FetchTable { get; set; }
        /// <summary>Rows of one value (what was typed or stored); default: SQL filtered on ValueField.</summary>
        public Func<SydaraComboBox, string, FormEntityEventArgs, DataTable> FetchByValue { get; set; }
        /// <summary>Name of the search parameter of SQL.</summary>
        public string FilterParameterName { get; set; } = "@strFilter";
        public string ValueField { get; set; } = "Code";
        public string DisplayField { get; set; } = "Name";
        /// <summary>Column names, captions and widths of the drop-down list, separated by "|".</summary>
        public string ColumnNames { get; set; } = "Code|Name";
        public string ColumnHeaders { get; set; }
        public string ColumnWidths { get; set; }
        /// <summary>Filter the rows fetched once locally instead of querying for every search text.</summary>
        public bool LocalFilterOnly { get; set; }
        /// <summary>Menu that opens the list of the lookup's records ("Xem danh sách").</summary>
        public string MenuFormList { get; set; }
        public bool VisibleAddNew { get; set; }
        public Func<Form> FormAddNew { get; set; }

        /// <summary>Extra set-up of a form combo (after SQL and columns).</summary>
        public Action<SydaraComboBox> ConfigureForm { get; set; }
        /// <summary>Older name of ConfigureForm.</summary>
        public Action<SydaraComboBox> ConfigureCombo { get => ConfigureForm; set => ConfigureForm = value; }
        /// <summary>Extra set-up of a grid (FlatGrid/AdaGrid) combo editor.</summary>
        public Action<FlatGridComboEditor> ConfigureFlatGridCombo { get; set; }
        /// <summary>Extra set-up of a SearchComboBox.</summary>
        public Action<SearchComboBox> ConfigureSearchCombo { get; set; }

        public Action<SydaraComboBox> OnStartEdit { get; set; }
        public Func<SydaraComboBox, KeyEventArgs, bool> OnKeyDown { get; set; }
        public Action<SydaraComboBox, DataRow> OnSelect { get; set; }
        /// <summary>A new record is being entered on the form: set the combo's default value.</summary>
        public Action<SydaraComboBox, FormEntityEventArgs> OnNewItem { get; set; }

        public Action<FlatGridComboEditor> OnFlatGridStartEdit { get; set; }
        public Func<FlatGridComboEditor, KeyEventArgs, bool> OnFlatGridKeyDown { get; set; }
        public Action<FlatGridComboEditor, DataRow> OnFlatGridSelect { get; set; }

        /// <summary>The registry key of the lookup: its class name.</summary>
        public virtual string Key => GetType().Name;

        /// <summary>The rows of the lookup: FetchTable, else the stored procedure, else SQL (empty search text, current language).</summary>
        public virtual DataTable Fetch()
        {
            if (FetchTable != null) return FetchTable();
            if (!string.IsNullOrWhiteSpace(StoreName)) return Db.FetchTableAsync(StoreName, new object[0], System.Threading.CancellationToken.None).GetAwaiter().GetResult();
            if (string.IsNullOrWhiteSpace(SQL)) return null;
            return Db.QueryReturnTable(SQL, ParamsFor(SQL).ToArray());
        }

        private List<object> ParamsFor(string sql)
        {
            var args = new List<object>();
            string filter = string.IsNullOrEmpty(FilterParameterName) ? "@strFilter" : FilterParameterName;
            if (sql.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0) { args.Add(filter); args.Add(SqlDbType.NVarChar); args.Add(""); }
            if (sql != null && sql.IndexOf("@lang", StringComparison.OrdinalIgnoreCase) >= 0) { args.Add("@lang"); args.Add(SqlDbType.NVarChar); args.Add(CurrentUser.Language); }
            return args;
        }

        /// <summary>The column layout of the drop-down list (ColumnNames/ColumnHeaders/ColumnWidths).</summary>
        public List<ColView> GetColViews() => SydaraLookup.WithCols(ColumnNames, ColumnHeaders, ColumnWidths);

        public override string ToString() => string.IsNullOrEmpty(Label) ? Key : Label;
    }
}
