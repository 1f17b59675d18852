/*
 * Collects the cells of one worksheet row that hold field templates and normalizes each template
 * into the cell's FieldName. A template whose bracketed placeholders are embedded in other text
 * becomes a format string, and its placeholder names are recorded in MapField under that string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace PrineVo.ImportExport
{
    public class XlsxRowInfo
    {
        public int RowIndex { get; private set; }
        public List<ExcelCellAddress> Cells { get; private set; }

        public int TotalCell => Cells.Count;

        public bool HasMapField => MapField.Count > 0;
        public IDictionary<string, Tuple<List<string>, ExcelCellAddress>> MapField { get; set; }
                = new Dictionary<string, Tuple<List<string>, ExcelCellAddress>>();

        public XlsxRowInfo(int row)
        {
            RowIndex = row;
            Cells = new List<ExcelCellAddress>();
        }


        /// <summary>
        /// Tokens must be whitespace-separated and bracketed at both ends. For "Total [Qty] x
        /// [Price]", FieldName becomes "Total {0} x {1}" and MapField holds ["Qty","Price"]. For a
        /// plain "[Qty]", FieldName is "Qty" with no mapping. For "x[a]", no token matches, so the
        /// brackets are stripped to "xa". An empty field adds no cell.
        /// </summary>
        public void AddCell(ExcelCellAddress addr, string field)
        {
            if (string.IsNullOrEmpty(field)) return;

            if (field.Contains("[") && field.Contains("]"))
            {
                var params_fields = Regex.Split(field, @"\s").Where(t => t.StartsWith("[") && t.EndsWith("]")).ToList();

                if (params_fields.Count >= 1 && params_fields[0] != field)
                {
                    var fieldb = new StringBuilder(field);
                    for (var i = 0; i < params_fields.Count; i++)
                    {
                        fieldb.Replace(params_fields[i], "{" + i + "}");
                        params_fields[i] = params_fields[i].Replace("[", "").Replace("]", "");
                    }

                    addr.FieldName = fieldb.ToString();

                    MapField[addr.FieldName] = new Tuple<List<string>, ExcelCellAddress>(
                        params_fields, addr
                    );
                }
                else
                    addr.FieldName = field.Replace("[", "").Replace("]", "");
            }
            else
                addr.FieldName = field;

            if (addr.FieldName == null) addr.FieldName = "";

            Cells.Add(addr);
        }

        /// <summary>
        /// Shared sentinel row with index -1.
        /// </summary>
        public static XlsxRowInfo Empty = new XlsxRowInfo(-1);
    }

}
