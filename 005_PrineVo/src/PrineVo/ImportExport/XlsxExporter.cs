/*
 * Scans worksheet cells into per-row lists of cell addresses tagged with field names, so
 * placeholders such as "[Name]" can be located and matched to DataTable columns. XlsxRows reads
 * every row of the used range into XlsxRowInfo objects keyed by row number. XlsxRowInfo.AddCell
 * turns each cell's text into a field name, and for text that mixes words with placeholders it
 * also stores a format pattern and the placeholder names in MapField.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using OfficeOpenXml;
using System.Text.RegularExpressions;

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
            // Dimension is null on an empty sheet, which adds nothing.
            if (sheet.Dimension == null) return;
            // Every row in the used range gets an entry, even one with no non-blank cells; blank
            // cells are dropped, texts are trimmed, and rereading a row replaces its entry.
            for (int r = sheet.Dimension.Start.Row; r <= sheet.Dimension.End.Row; r++)
            {
                var rowInfo = new XlsxRowInfo(r);
                for (int c = sheet.Dimension.Start.Column; c <= sheet.Dimension.End.Column; c++)
                {
                    var cell = sheet.Cells[r, c];
                    string cellValue = (cell.Value?.ToString() ?? "").Trim();
                    if (!string.IsNullOrEmpty(cellValue))
                    {
                        rowInfo.AddCell(cell.Start, cellValue);
                    }
                }

                Rows[r] = rowInfo;
            }
        }

        /// <summary>
        /// Returns null instead of throwing for a row that was not read.
        /// </summary>
        public XlsxRowInfo GetRow(int index)
        {
            return Rows.ContainsKey(index) ? Rows[index] : null;
        }

        /// <summary>
        /// With a row index that was read, only that row is searched; otherwise, including the
        /// default -1, every row is. Only cells whose field name is a column of dt are kept.
        /// </summary>
        public List<ExcelCellAddress> FindCells(DataTable dt, int rowIndex = -1)
        {
            var cells = new List<ExcelCellAddress>();
            var allowedColumns = DataUtil.GetColumns(dt);
            if (Rows.ContainsKey(rowIndex))
            {
                var rowCells = Rows[rowIndex].Cells.FindAll(c => dt.Columns.Contains(c.FieldName()));
                cells.AddRange(rowCells);
            }
            else
            {
                foreach (var row in Rows.Values)
                {
                    var rowCells = row.Cells.FindAll(c => dt.Columns.Contains(c.FieldName()));
                    cells.AddRange(rowCells);
                }
            }
            return cells;
        }
    }

    public class XlsxRowInfo
    {
        public static XlsxRowInfo Empty = new XlsxRowInfo(-1);
        public int RowIndex { get; private set; }
        public List<ExcelCellAddress> Cells { get; private set; }
        public int TotalCell
        {
            get
            {
                return Cells.Count;
            }
        }

        /// <summary>
        /// Keyed by format pattern; each value holds the placeholder names in order and the cell
        /// they came from.
        /// </summary>
        public IDictionary<string, Tuple<List<string>, ExcelCellAddress>> MapField { get; set; } = new Dictionary<string, Tuple<List<string>, ExcelCellAddress>>();
        public bool HasMapField
        {
            get
            {
                return MapField.Count > 0;
            }
        }


        public XlsxRowInfo(int row)
        {
            RowIndex = row;
            Cells = new List<ExcelCellAddress>();
        }

        /// <summary>
        /// Placeholders are found by splitting on whitespace, so only whitespace-separated tokens
        /// that start with "[" and end with "]" count. A cell that is exactly "[Amount]" gets the
        /// field name "Amount". "Total: [Amount] VND" gets "Total: {0} VND" plus a MapField entry
        /// listing "Amount". Brackets that form no such token, as in "a[b]c", are stripped, giving
        /// "abc".
        /// </summary>
        public void AddCell(ExcelCellAddress addr, string field)
        {
            if (string.IsNullOrEmpty(field))
                return;
            if (field.Contains("[") && field.Contains("]"))
            {
                var fields = Regex.Split(field, @"\s").Where(t => t.StartsWith("[") && t.EndsWith("]")).ToList();
                if (fields.Count >= 1 && fields[0] != field)
                {
                    var val = new System.Text.StringBuilder(field);
                    for (var i = 0; i < fields.Count; i++)
                    {
                        val.Replace(fields[i], "{" + i + "}");
                        fields[i] = fields[i].Replace("[", "").Replace("]", "");
                    }

                    addr.SetFieldName(val.ToString());
                    MapField[addr.FieldName()] = new Tuple<List<string>, ExcelCellAddress>(fields, addr);
                }
                else
                {
                    addr.SetFieldName(field.Replace("[", "").Replace("]", ""));
                }
            }
            else
            {
                addr.SetFieldName(field);
            }
            // Guarantees a non-null field name, so FindCells and other lookups never meet null.
            if (addr.FieldName() == null)
            {
                addr.SetFieldName("");
            }
            Cells.Add(addr);
        }
    }
}
