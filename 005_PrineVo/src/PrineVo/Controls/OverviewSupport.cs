/*
 * Gives shared helpers for overview grids and data rows. OverviewGridFormat sets captions, hides
 * columns and applies number and date formats to a FlatGrid's columns. It then sizes columns from
 * their header and a sample of cell text, stretching one named column into the leftover width.
 * OverviewRow reads DataRow values defensively, returning 0 or an empty string when the row, the
 * column or the value is missing, and Sum builds on Num.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    public static class OverviewGridFormat
    {
        public static void ApplyDefaults(FlatGrid grid, IDictionary<string, string> captions, ICollection<string> moneyCols = null, ICollection<string> hiddenCols = null)
        {
            if (grid == null)
                return;
            foreach (DataGridViewColumn col in grid.Columns)
            {
                // A header counts as explicit when it is non-empty and differs from the column
                // name ignoring case; such columns keep their caption and are not hidden through
                // hiddenCols.
                var explicitCaption = !string.Equals(col.HeaderText, col.Name, System.StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(col.HeaderText);
                if (!explicitCaption)
                {
                    if (hiddenCols != null && hiddenCols.Contains(col.Name))
                    {
                        col.Visible = false;
                    }
                    else
                    {
                        string caption;
                        if (captions != null && captions.TryGetValue(col.Name, out caption))
                            col.HeaderText = caption;
                    }
                }

                // A format set beforehand is kept, along with the existing alignment.
                if (!string.IsNullOrEmpty(col.DefaultCellStyle.Format))
                    continue;

                var type = col.ValueType;
                if (IsNumeric(type))
                {
                    var money = moneyCols != null && moneyCols.Contains(col.Name);
                    // Money columns show whole numbers with group separators, and other numeric
                    // columns keep up to three decimals; under a culture with comma grouping,
                    // 1234.56 shows as "1,235" or "1,234.56".
                    col.DefaultCellStyle.Format = money ? "N0" : "#,##0.###";
                    col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                }
                else if (type == typeof(System.DateTime))
                {
                    col.DefaultCellStyle.Format = "dd/MM/yyyy";
                    col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }
            }
        }

        public static void FitColumns(FlatGrid grid, string fillColumn)
        {
            if (grid == null || grid.Columns.Count == 0)
                return;
            // When the grid has a handle, sizing is posted through BeginInvoke and runs later on
            // the UI thread, after the current message finishes; without a handle it runs at once.
            if (grid.IsHandleCreated)
                grid.BeginInvoke((System.Action)(() => FitColumnsNow(grid, fillColumn)));
            else
                FitColumnsNow(grid, fillColumn);
        }

        private static void FitColumnsNow(FlatGrid grid, string fillColumn)
        {
            // The grid can be disposed between posting the call and running it.
            if (grid.IsDisposed)
                return;

            var noWrap = TextFormatFlags.SingleLine | TextFormatFlags.NoPadding;
            DataGridViewColumn fill = null;
            // used adds up the widths of everything except the fill column.
            var used = grid.RowHeadersVisible ? grid.RowHeadersWidth : 0;
            var headerFont = grid.ColumnHeadersDefaultCellStyle.Font ?? grid.Font;
            var cellFont = grid.DefaultCellStyle.Font ?? grid.Font;

            foreach (DataGridViewColumn col in grid.Columns)
            {
                if (!col.Visible)
                    continue;
                col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;

                // Each width is the widest of the header and cell texts plus 22 pixels; only the
                // first 200 rows are sampled, which bounds the cost on large grids.
                var width = TextRenderer.MeasureText(col.HeaderText ?? string.Empty, headerFont, Size.Empty, noWrap).Width + 22;
                var sampled = System.Math.Min(200, grid.Rows.Count);
                for (var i = 0; i < sampled; i++)
                {
                    var value = grid.Rows[i].Cells[col.Index].FormattedValue;
                    var text = System.Convert.ToString(value);
                    if (string.IsNullOrEmpty(text))
                        continue;
                    width = System.Math.Max(width, TextRenderer.MeasureText(text, cellFont, Size.Empty, noWrap).Width + 22);
                }

                // The fill column is clamped to 120–320 pixels and the other columns to 60–260.
                if (string.Equals(col.Name, fillColumn, System.StringComparison.OrdinalIgnoreCase))
                {
                    fill = col;
                    col.Width = System.Math.Min(320, System.Math.Max(120, width));
                }
                else
                {
                    col.Width = System.Math.Min(260, System.Math.Max(60, width));
                    used += col.Width;
                }
            }

            if (fill != null)
            {
                // Example: a client width of 1000, no row headers, other columns totalling 600 and
                // a 17-pixel scroll bar leave 1000 - 600 - 17 - 2 = 381, so the fill column grows
                // to 381 unless it is already wider.
                var available = grid.ClientSize.Width - used - SystemInformation.VerticalScrollBarWidth - 2;
                fill.Width = System.Math.Max(fill.Width, available);
            }
        }

        private static bool IsNumeric(System.Type t)
        {
            return t == typeof(double) || t == typeof(decimal) || t == typeof(float) || t == typeof(int) || t == typeof(long) || t == typeof(short);
        }
    }

    public static class OverviewRow
    {
        public static double Num(DataRow row, string column)
        {
            // A null row, a missing column and DBNull all read as 0.
            if (row == null || !row.Table.Columns.Contains(column) || row[column] == System.DBNull.Value)
                return 0;
            // Values that cannot be converted also read as 0; only format and cast failures are
            // caught.
            try { return System.Convert.ToDouble(row[column]); }
            catch (System.FormatException) { return 0; }
            catch (System.InvalidCastException) { return 0; }
        }

        public static string Text(DataRow row, string column)
        {
            if (row == null || !row.Table.Columns.Contains(column) || row[column] == System.DBNull.Value)
                return string.Empty;
            return System.Convert.ToString(row[column]);
        }

        /// <summary>
        /// A missing table or column sums to 0, and each row goes through Num, so nulls and
        /// unconvertible values add nothing.
        /// </summary>
        public static double Sum(DataTable table, string column)
        {
            if (table == null || !table.Columns.Contains(column))
                return 0;
            double sum = 0;
            foreach (DataRow row in table.Rows)
                sum += Num(row, column);
            return sum;
        }
    }
}
