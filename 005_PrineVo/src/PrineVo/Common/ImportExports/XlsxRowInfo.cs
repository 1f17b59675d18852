/*
 * Collects the cells of one spreadsheet row and gives each cell a field name parsed from its text.
 * Plain text becomes the name directly. Text with bracketed tokens becomes a format template, and
 * the bracketed names are recorded in MapField under that template together with the cell address.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using OfficeOpenXml;

namespace PrineVo.Common.ImportExports {
    public class XlsxRowInfo {
        public int RowIndex { get; private set; }

        /// <summary>
        /// Holds only cells whose field text was non-empty, so TotalCell counts named cells rather
        /// than every column in the row.
        /// </summary>
        public List<ExcelCellAddress> Cells { get; private set; }
        public int TotalCell { get => Cells.Count; }
        public bool HasMapField { get => MapField.Count > 0; }
        public IDictionary<string, System.Tuple<List<string>, ExcelCellAddress>> MapField { get; set; } = new Dictionary<string, System.Tuple<List<string>, ExcelCellAddress>>();

        public XlsxRowInfo(int row) {
            this.RowIndex = row;
            Cells = new List<ExcelCellAddress>();
        }

        public void AddCell(ExcelCellAddress addr, string field) {
            // A null or empty field leaves the cell out entirely.
            if (string.IsNullOrEmpty(field))
                return;
            if (field.Contains("[") && field.Contains("]")) {
                // Only whitespace-separated tokens that both start with '[' and end with ']' are
                // picked up; a token like "a[b]" is ignored.
                var f = Regex.Split(field, @"\s").Where(t => t.StartsWith("[") && t.EndsWith("]")).ToList();
                // For "Total [Qty] x [Price]", the name becomes "Total {0} x {1}" with the list
                // Qty, Price. A field that is exactly one token, such as "[Qty]", fails the second
                // test and becomes "Qty".
                if (f.Count >= 1 && f[0] != field) {
                    var addf = new StringBuilder(field);
                    for (int i = 0; i < f.Count; i++) {
                        addf.Replace(f[i], "{" + i.ToString() + "}");
                        f[i] = f[i].Replace("[", "").Replace("]", "");
                    }
                    addr.SetFieldName(addf.ToString());
                    // Keyed by the template, so a later cell with the same template replaces the
                    // earlier entry.
                    MapField[addr.FieldName()] = new System.Tuple<List<string>, ExcelCellAddress>(f, addr);
                } else {
                    addr.SetFieldName(field.Replace("[", "").Replace("]", ""));
                }
            } else
                addr.SetFieldName(field);
            // Guarantees a non-null name for every stored cell.
            if (addr.FieldName() == null)
                addr.SetFieldName("");
            Cells.Add(addr);
        }
        /// <summary>
        /// The row index of -1 marks a row that maps to no sheet row.
        /// </summary>
        public static XlsxRowInfo Empty = new XlsxRowInfo(-1);
    }
}
