/*
 * Works out which columns a combo box's drop-down grid shows: their names, titles, widths,
 * visibility and order. Column lists can be registered ahead of time in a static cache, keyed by
 * grid name or combo key, either as ready lists or as pipe-separated strings that Parse turns into
 * lists. GetColumns resolves a list in a fixed order: the cache, then the grid definition
 * database, then built-in defaults or the columns of the bound table. When the combo uses status
 * mode, it returns copies with only the name column visible.
 */
using TalriRo;
using PrineVo.Sync;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace PrineVo.Controls
{
    public class ComboGridProvider
    {

        /// <summary>
        /// Holds registered column lists, keyed by grid name or combo key; lists from the database
        /// or defaults are not stored here.
        /// </summary>
        static readonly Dictionary<string, List<ComboColView>> Cache = new Dictionary<string, List<ComboColView>>();

        /// <summary>
        /// Replaces any list already registered under the same key.
        /// </summary>
        public static void AddDefault(string comboKey, List<ComboColView> cols)
        {
            Cache[comboKey] = cols;
        }

        public static void Names(string comboKey, string colNames, string headers, string widths)
        {
            AddDefault(comboKey, Parse(colNames, headers, widths));
        }

        /// <summary>
        /// Fixes the column names to Code and Name, so only titles and widths vary.
        /// </summary>
        public static void Headers(string comboKey, string headers, string widths)
        {
            AddDefault(comboKey, Parse("Code|Name", headers, widths));
        }

        /// <summary>
        /// The header list sets the column count; names and widths are matched to it by position.
        /// For example, headers "A|B|C" with widths "150" gives widths 150, 110 and 120, and
        /// ColName is empty wherever no name is given.
        /// </summary>
        public static List<ComboColView> Parse(string _ColumnNames, string _ColumnHeaders, string _ColumnWidths)
        {
            List<string> cols = new List<string>();
            if (!string.IsNullOrEmpty(_ColumnNames))
            {
                cols = _ColumnNames.Split('|').ToList();
            }

            List<string> hdrs;
            if (!string.IsNullOrEmpty(_ColumnHeaders))
            {
                hdrs = _ColumnHeaders.Split('|').ToList();
            }
            else
            {
                hdrs = new List<string> { "Mã", "Tên" };
            }

            List<int> widths;
            if (!string.IsNullOrEmpty(_ColumnWidths))
            {
                var x = _ColumnWidths.Split('|');
                // Each width piece goes through Fields.ToInt with 0 as its fallback argument.
                widths = x.Select(itm => Fields.ToInt(itm, 0)).ToList();
                
            }
            else
            {
                widths = new List<int> { 160, 380 };
            }

            var list = new List<ComboColView>();
            int idx = 0;
            // Width for headers with no matching width entry; it grows by 10 per position, whether
            // or not it is used.
            int size = 100;
            for (int i = 0; i < hdrs.Count; i++)
            {
                string col = (i >= 0 && i < cols.Count) ? cols[i] : "";
                string hdr = hdrs[i];
                list.Add(new ComboColView { ColName = col, Title = hdr, ColSize = (i >= 0 && i < widths.Count) ? widths[i] : size, Visible = true, DisplayIndex = idx++ });
                size += 10;
            }

            return list;

        }

        /// <summary>
        /// The copy is made so that hiding columns never changes lists held in Cache, which other
        /// combos share.
        /// </summary>
        public static List<ComboColView> GetColumns(SydaraComboBox cbo, string comboKey, DataTable source)
        {
            var cols = DoGetCols(cbo, comboKey, source);

            if (cbo.UseStatus)
            {
                cols = cols.Select(c => new ComboColView { ColName = c.ColName, Title = c.Title, Format = c.Format, ColSize = c.ColSize, Visible = c.Visible, DisplayIndex = c.DisplayIndex }).ToList();
                foreach (var col in cols)
                {
                    //Chỉ hiển thị cột tên
                    if (!CoreCols.Is("Name", col.ColName))
                    {
                        col.Visible = false;
                    }
                }
            }

            return cols;

        }

        /// <summary>
        /// An empty cached list counts as missing, so the lookup moves on to the next source.
        /// </summary>
        static List<ComboColView> DoGetCols(SydaraComboBox cbo, string comboKey, DataTable source)
        {
            Cache.TryGetValue(cbo.GridName, out List<ComboColView> cols);

            if (cols != null && cols.Count > 0)
            {
                
                return cols;
            }

            // A null comboKey skips straight to the database lookup.
            if (comboKey != null)
            {
                Cache.TryGetValue(comboKey, out cols);
            }

            if (cols != null && cols.Count > 0)
            {
                return cols;
            }

            //Load in database
            cols = GridDefDb.GetComboGrid(cbo.GridName)?.Select(c => new ComboColView { DisplayIndex = c.DisplayIndex, ColName = c.ColName, Title = c.Title, Format = c.Format, ColSize = c.ColSize, Visible = c.Visible }).ToList();

            if (cols == null || cols.Count <= 0)
            {
                // A missing table or a two-column table is taken to be a code/name pair.
                if (source == null || source.Columns.Count == 2)
                {
                    cols = GetDefaultCodeName();
                }
                else
                {
                    cols = GetFromTable(source);
                }
            }

            return cols;
        }


        public static List<ComboColView> GetDefaultCodeName()
        {
            var cols = new List<ComboColView>
            {
                new ComboColView { DisplayIndex = 0, ColName = "Code", Title = "Mã", ColSize = 160, Visible = true },
                new ComboColView { DisplayIndex = 1, ColName = "Name", Title = "Tên", ColSize = 300, Visible = true }
            };
            return cols;
        }

        /// <summary>
        /// Each column gets a width of 100 and keeps the table's column order.
        /// </summary>
        public static List<ComboColView> GetFromTable(DataTable _DataSource)
        {
            var list = new List<ComboColView>();
            int idx = 0;
            foreach (DataColumn col in _DataSource.Columns)
            {
                list.Add(new ComboColView { DisplayIndex = idx++, ColName = col.ColumnName, Title = GetColHeader(col.ColumnName), ColSize = 100, Visible = true });
            }

            return list;
        }

        /// <summary>
        /// The match is exact and case-sensitive; any other name is passed to I18n.Get as both the
        /// key and the second argument.
        /// </summary>
        private static string GetColHeader(string name)
        {
            if ("Code".Equals(name))
            {
                return "Mã";
            }

            if ("Name".Equals(name))
            {
                return "Tên";
            }

            return I18n.Get(name, name);
        }
    }
}
