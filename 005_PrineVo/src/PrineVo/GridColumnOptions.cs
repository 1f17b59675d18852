/*
 * Holds a grid's column layout and its grouping, subtotal, hiding and tree settings, built up by
 * chained calls that each return the same instance. Column views live in a private dictionary
 * keyed by column name and are filled from a list (WithCols) or from live C1FlexGrid columns
 * (FromColum). Aggregates and group names are stored apart from the views, so they can be set
 * before any column is loaded. BindSubTotal later copies them onto matching views, and
 * GetSubTotalCols and GetGroupCols fall back to them when no view carries the setting.
 */
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrineVo
{
    [Serializable]
    public class GridColumnOptions
    {
        Dictionary<string, ColView> Cols { get; set; } = new Dictionary<string, ColView>();
        Dictionary<string, AggregateEnum> AggCols { get; } = new Dictionary<string, AggregateEnum>();
        List<string> ColsToGroup { get; } = new List<string>();
        List<string> ColsToHide { get; } = new List<string>();
        public string TreeColumn { get; set; } = "";
        public bool ColumnLoaded { get; private set; } = false;

        public GridColumnOptions WithCols(List<ColView> cols)
        {
            // A later view with the same ColName replaces an earlier one, so the last duplicate
            // wins.
            cols.ForEach(col =>
            {
                Cols[col.ColName] = col;
            });
            ColumnLoaded = true;
            return this;
        }

        public GridColumnOptions WithAggCol(string col, AggregateEnum agg)
        {
            AggCols[col] = agg;
            return this;
        }
        public GridColumnOptions WithAggCols(Dictionary<string, AggregateEnum> aggs)
        {
            foreach (var it in aggs)
            {
                AggCols[it.Key] = it.Value;
            }
            return this;
        }
        /// <summary>
        /// Every listed column is forced to Sum, overriding any aggregate set earlier for it;
        /// WithSubTotalCols does the same for a params array.
        /// </summary>
        public GridColumnOptions WithSubTotals(HashSet<string> cols)
        {
            foreach (var col in cols)
            {
                AggCols[col] = AggregateEnum.Sum;
            }
            return this;
        }
        public GridColumnOptions WithSubTotalCols(params string[] cols)
        {
            foreach (var col in cols)
            {
                AggCols[col] = AggregateEnum.Sum;
            }
            return this;
        }
        public bool HasDefaultValue(string colName)
        {
            return Cols.ContainsKey(colName) && Cols[colName].HasDefaultValue;
        }
        /// <summary>
        /// Only the loaded flag is cleared; the column views stay in the dictionary.
        /// </summary>
        public void ResetCols()
        {
            ColumnLoaded = false;
        }

        public List<ColView> GetSubTotalCols()
        {
            var cols = Cols.Values.Where(c => c.HasSubTotal).ToList();
            // With no view flagged for a subtotal, views are built from AggCols alone, so
            // aggregates set before WithCols still reach the caller.
            if (cols.Count <= 0 && AggCols.Count > 0)
            {
                cols = AggCols.Select(c => new ColView { SubTotal = c.Value, ColName = c.Key }).ToList();
            }
            return cols;
        }

        /// <summary>
        /// An existing view takes the grid column's position, width and visibility; an unknown
        /// column is added as a new view.
        /// </summary>
        public void FromColum(C1.Win.C1FlexGrid.Column col)
        {
            var c = GetCol(col.Name);
            if (c != null)
            {
                c.DisplayIndex = col.Index;
                c.ColSize = col.Width;
                c.Visible = col.Visible;
            }
            else
            {
                Cols.Add(col.Name, new ColView
                {
                    ColName = col.Name,
                    Title = col.Caption,
                    ColSize = col.Width <= 5 && col.Visible ? 100 : col.Width,
                    Visible = col.Visible,
                    AllowEdit = col.AllowEditing,
                    Format = ReduceFormat(col, ""),
                    DisplayIndex = col.Index,
                });
            }
        }
        /// <summary>
        /// Precedence: the given format, then the column's own, then a system format chosen by data
        /// type.
        /// </summary>
        public string ReduceFormat(C1.Win.C1FlexGrid.Column col, string givenFormat)
        {
            if (!string.IsNullOrEmpty(givenFormat))
            {
                return givenFormat;
            }
            if (!string.IsNullOrEmpty(col.Format))
            {
                return col.Format;
            }

            if (col.DataType == typeof(DateTime))
            {
                return ThamSoHeThong.FormatDate;
            }
            if (col.DataType == typeof(Double) || col.DataType == typeof(Int64))
            {
                return ThamSoHeThong.FormatNumSoLuong;
            }
            // Past the first check givenFormat is null or empty, so Int32 and Int16 columns get
            // that back; any other type gets col.Format, which here is also null or empty.
            if (col.DataType == typeof(Int32) || col.DataType == typeof(Int16))
            {
                return givenFormat;
            }

            return col.Format;
        }

        public int Size { get => Cols.Count; }
        public ColView GetCol(string colName)
        {
            return Cols.ContainsKey(colName) ? Cols[colName] : null;
        }

        public IEnumerable<ColView> GetCols() { return Cols.Values; }

        public List<ColView> GetCellColorCols()
        {
            return Cols.Values.Where(c => !string.IsNullOrEmpty(c.CellColor)).ToList();
        }

        public List<ColView> GetGroupCols()
        {
            var groups = Cols.Values.Where(c => c.IsGroup).OrderBy(c => c.GroupLevel).ToList();
            // As with subtotals, plain views named only by ColName are made from GroupBy names
            // when no view is marked as a group.
            if (groups.Count <= 0 && ColsToGroup.Count > 0)
            {
                groups = ColsToGroup.Select(c => new ColView { ColName = c }).ToList();
            }
            return groups;
        }

        public List<ColView> ColsNotNull()
        {
            return Cols.Values.Where(c => c.NotNull).ToList();
        }

        public List<ColView> ColsSetting()
        {
            return Cols.Values.Where(c => c.HasSetting).ToList();
        }

        public bool HasAggCol(string colName)
        {
            return AggCols.ContainsKey(colName);
        }
        public GridColumnOptions HideColumns(params string[] cols)
        {
            // Calling with no names clears the hide list; otherwise names are appended, and
            // repeats are kept.
            if (cols == null || cols.Length == 0)
            {
                ColsToHide.Clear();
            }
            else
            {
                ColsToHide.AddRange(cols);
            }
            return this;
        }
        public bool ShouldHide(string colName)
        {
            return ColsToHide.Contains(colName);
        }

        public GridColumnOptions GroupBy(params string[] cols)
        {
            // Unlike HideColumns, an empty call leaves the group list as it is.
            if (cols == null || cols.Length == 0)
            {
                return this;
            }
            ColsToGroup.AddRange(cols);
            return this;
        }
        public GridColumnOptions TreeOn(string col)
        {
            TreeColumn = col;
            return this;
        }

        /// <summary>
        /// Copies the GroupBy order and the aggregates onto the loaded views, so WithCols must run
        /// first. Columns missing from Cols or already carrying a subtotal are skipped, and the
        /// level only advances for columns that match: GroupBy("A","B") with no view named A gives
        /// B level 1.
        /// </summary>
        public void BindSubTotal()
        {
            int level = 1;
            foreach (var colName in ColsToGroup)
            {
                var col = GetCol(colName);
                if (col != null && !col.HasSubTotal)
                {
                    col.GroupLevel = level++;
                    col.SubTotal = AggregateEnum.None;
                }
            }
            // Runs after grouping, so a group column listed in AggCols has SubTotal set again to
            // its aggregate.
            foreach (var agg in AggCols)
            {
                var col = GetCol(agg.Key);
                if (col != null && !col.HasSubTotal)
                {
                    col.SubTotal = agg.Value;
                }
            }
        }
    }
}
