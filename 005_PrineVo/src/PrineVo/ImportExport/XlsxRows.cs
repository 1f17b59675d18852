/*
 * Loads an EPPlus worksheet into a dictionary keyed by sheet row number, keeping only the
 * non-blank, trimmed cell values of each row. Rows can then be looked up by number. FindCells
 * collects, from one row or from all rows, the cells whose FieldName matches a column of a
 * DataTable.
 */
using OfficeOpenXml;
using System.Collections.Generic;
using System.Linq;

using System.Data;
namespace PrineVo.ImportExport
{
    public class XlsxRows
    {
        public IDictionary<int, XlsxRowInfo> Rows { get; private set; }
        public XlsxRows()
        {
            Rows = new Dictionary<int, XlsxRowInfo>();
        }

        public void FromSheet(ExcelWorksheet sheet)
        {
            // EPPlus leaves Dimension null when no cell is set, and such a sheet adds nothing.
            // Every row visited gets an entry even if it has no cells. Calling this again
            // overwrites matching row numbers and keeps the others.
            if (sheet.Dimension == null) return;
            for (int i = sheet.Dimension.Start.Row; i <= sheet.Dimension.End.Row; i++)
            {
                var rowInfo = new XlsxRowInfo(i);
                for (int j = sheet.Dimension.Start.Column; j <= sheet.Dimension.End.Column; j++)
                {
                    var c = sheet.Cells[i, j];
                    // A null cell value becomes "", so empty and whitespace-only cells are
                    // skipped.
                    var val = (c.Value?.ToString() ?? "").Trim();
                    if (!string.IsNullOrEmpty(val))
                    {
                        rowInfo.AddCell(c.Start, val);
                    }
                }
                Rows[i] = rowInfo;
            }
        }

        public XlsxRowInfo GetRow(int index)
        {
            // Returns null for a row number that was never loaded.
            return Rows.ContainsKey(index) ? Rows[index] : null;
        }

        /// <summary>
        /// Searches only rowIndex when that row is loaded. Otherwise it searches every loaded row,
        /// in dictionary order. EPPlus row numbers start at 1, so the default of -1 always means
        /// all rows.
        /// </summary>
        public List<ExcelCellAddress> FindCells(DataTable dt, int rowIndex = -1)
        {
            var lstCells = new List<ExcelCellAddress>();

            List<string> columns = DataUtil.GetColumns(dt);
            if (Rows.ContainsKey(rowIndex))
            {
                var lst = Rows[rowIndex].Cells.FindAll(c => dt.Columns.Contains(c.FieldName));
                lstCells.AddRange(lst);
            }
            else
            {
                var lstRows = Rows.Values;
                foreach (var row in lstRows)
                {
                    var lst = row.Cells.FindAll(c => dt.Columns.Contains(c.FieldName));
                    lstCells.AddRange(lst);
                }
            }

            return lstCells;
        }
    }
}
