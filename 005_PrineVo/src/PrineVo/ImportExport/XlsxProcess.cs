/*
 * Reads a worksheet into per-row lists of non-empty cells, using each cell's text as a field name
 * so that template cells can be matched to DataTable columns. FromSheet scans the used range and
 * passes each value to XlsxRowInfo.AddCell. AddCell strips bracket markers, and when the text
 * mixes literal words with bracketed keys, it stores a format string and the key list in MapField.
 * FindCells then returns the cells whose field name is a column of a given table, from one row or
 * from all rows.
 */
using OfficeOpenXml;
using PrineVo.Forms;
using PrineVo.ImportExport;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;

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
			// A sheet without a Dimension is treated as empty and leaves Rows unchanged.
			if (sheet.Dimension == null) return;
			for (int row = sheet.Dimension.Start.Row; row <= sheet.Dimension.End.Row; row++)
			{
                var xlsx = new XlsxRowInfo(row);

                for (int col = sheet.Dimension.Start.Column; col <= sheet.Dimension.End.Column; col++)
				{
					ExcelRange range = sheet.Cells[row, col];
                    // Values are converted to text and trimmed, so a cell that holds only spaces
                    // is skipped.
                    var value = (range.Value?.ToString() ?? "").Trim();
                    if (!string.IsNullOrEmpty(value))
                    {
                        xlsx.AddCell(range.Start, value);
                    }
                }
                // Every row in the used range gets an entry, even one with no non-empty cells. A
                // second call overwrites rows with the same numbers and keeps all others.
                Rows[row] = xlsx;
            }
		}

		public XlsxRowInfo GetRow(int index)
		{
            return Rows.ContainsKey(index) ? Rows[index] : null;
		}

		/// <summary>
		/// rowIndex selects a single row only when it is a key in Rows. The default -1, or any row
		/// number that was not read, searches every row. A cell matches when dt.Columns.Contains
		/// its FieldName.
		/// </summary>
		public List<ExcelCellAddress> FindCells(DataTable dt, int rowIndex = -1)
		{
            var cells = new List<ExcelCellAddress>();
			var columns = DataUtil.GetColumns(dt);
            if (Rows.ContainsKey(rowIndex))
			{
				var result = Rows[rowIndex].Cells.FindAll(c => dt.Columns.Contains(c.FieldName));
				cells.AddRange(result);
			}
			else
			{
                foreach (var xlsx in Rows.Values)
                {
                    var result = xlsx.Cells.FindAll(c => dt.Columns.Contains(c.FieldName));
                    cells.AddRange(result);
                }
            }
			return cells;
        }
	}

	public class XlsxRowInfo
	{
		public int RowIndex { get; private set; }
		public List<ExcelCellAddress> Cells { get; private set; }
		public int TotalCell => Cells.Count;
        public bool HasMapField => MapField.Count > 0;

		public IDictionary<string, Tuple<List<string>, ExcelCellAddress>> MapField { get; set; } = new Dictionary<string, Tuple<List<string>, ExcelCellAddress>>();
        public static XlsxRowInfo Empty = new XlsxRowInfo(-1);
        public XlsxRowInfo(int row)
		{
			RowIndex = row;
            Cells = new List<ExcelCellAddress>();
		}

		/// <summary>
		/// For example, "Total [qty] units" is split on whitespace, keeps the token "[qty]", gets
		/// the FieldName "Total {0} units", and stores MapField["Total {0} units"] = (["qty"],
		/// addr). A cell containing just "[qty]" loses its brackets, is named "qty", and gets no
		/// MapField entry.
		/// </summary>
		public void AddCell(ExcelCellAddress addr, string field)
		{
			if(string.IsNullOrEmpty(field)) return;
            if (field.Contains("[") && field.Contains("]"))
            {
                var keys = System.Text.RegularExpressions.Regex.Split(field, @"\s").Where(t => t.StartsWith("[") && t.EndsWith("]")).ToList();
                // When the only token equals the whole text, the cell holds nothing but a key, so
                // the format-string path is skipped. Text such as "a[b]" produces no bracketed
                // token and goes to the plain stripping branch, which gives "ab".
                if (keys.Count >= 1 && keys[0] != field )
                {
                    StringBuilder sbField1 = new StringBuilder(field);
                    for (int iKey = 0; iKey < keys.Count; iKey++)
                    {
                        // Each key is replaced in the text by its position in the list ({0}, {1}
                        // and so on) before the brackets are removed from the stored key.
                        sbField1.Replace(keys[iKey], "{" + iKey + "}");
                        keys[iKey] = keys[iKey].Replace("[", "").Replace("]", "");
                    }
                    addr.FieldName = sbField1.ToString();
                    MapField[addr.FieldName] = new Tuple<List<string>, ExcelCellAddress>(keys, addr);
                }
                else addr.FieldName = field.Replace("[", "").Replace("]", "");
            }
            else addr.FieldName = field;
			if(addr.FieldName == null) addr.FieldName = "";
            Cells.Add(addr);
        }
    }
}
