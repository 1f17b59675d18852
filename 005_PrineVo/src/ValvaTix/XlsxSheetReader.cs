/*
 * Reads one worksheet from a workbook. The constructors pick the sheet by index or by name and
 * select its used range. GetRows parses the sheet into a cached row list. The lookup methods find
 * cells by their text. ToDataTable turns the block under a header row into DataTable rows keyed by
 * header text. BeginCell is shared by both parts: it finds the header row and falls back to A1.
 * The writer subclass adds only print page setup.
 */
using TalriRo;
using PrineVo;
using PrineVo.ImportExport;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ValvaTix
{
    public class XlsxSheetWriter : XlsxSheetReader
    {
        public XlsxSheetWriter(ExcelWorkbook Workbook, int sheetIndex = 1) : base(Workbook, sheetIndex)
        {
        }
        public XlsxSheetWriter(ExcelWorkbook Workbook, string sheetName) : base(Workbook, sheetName)
        {
        }
        public void Save(XlsxPageSize pageSize)
        {
            if (pageSize != XlsxPageSize.None)
            {
                // A4 and A4L map to A4 and A5Landscape maps to A5; any other value except None
                // prints on Letter.
                Worksheet.PrinterSettings.PaperSize = pageSize == XlsxPageSize.A4 || pageSize == XlsxPageSize.A4L ? ePaperSize.A4 : pageSize == XlsxPageSize.A5Landscape ? ePaperSize.A5 : ePaperSize.Letter;
                // Only A4L and A5Landscape switch to landscape; otherwise the existing orientation
                // is kept.
                if (pageSize == XlsxPageSize.A4L || pageSize == XlsxPageSize.A5Landscape)
                    Worksheet.PrinterSettings.Orientation = eOrientation.Landscape;
                Worksheet.PrinterSettings.FitToPage = true;
            }
        }
    }

    public class XlsxSheetReader
    {
        /// <summary>
        /// Filled on the first GetRows call and reused afterwards; nothing resets it, so later
        /// edits to the sheet are not reflected.
        /// </summary>
        protected XlsxRows rowList = null;

        public ExcelWorksheet Worksheet { get; private set; }

        public string SheetRange => Worksheet.Dimension.Address;

        public string BeginCellHeader = "STT";

        public XlsxSheetReader(ExcelWorkbook Workbook, int sheetIndex = 1)
        {
            Worksheet = Workbook.Worksheets[sheetIndex];
            Worksheet.Select();
            Worksheet.Select(Worksheet.Dimension.Address);
        }

        public XlsxSheetReader(ExcelWorkbook Workbook, string sheetName)
        {
            Worksheet = Workbook.Worksheets[sheetName];
            Worksheet.Select();
            Worksheet.Select(Worksheet.Dimension.Address);
        }

        public XlsxRows GetRows()
        {
            if (rowList != null) return rowList;
            rowList = new XlsxRows();
            rowList.FromSheet(Worksheet);
            return rowList;
        }

        public ExcelCellAddress FindBeginTemplateRow(string name = "[STT]", bool hasHeader = true)
        {
            // An exact text match wins; only when none exists is the first cell whose text
            // contains name used. Null cell values compare as empty text.
            ExcelRangeBase range = Worksheet.Cells.FirstOrDefault(cell => name.Equals(cell.Value?.ToString() ?? "")) ??
                Worksheet.Cells.FirstOrDefault(cell => (cell.Value?.ToString() ?? "").Contains(name));
            if (range == null) return null;

            return hasHeader ?
                new ExcelCellAddress(range.Start.Row, range.Start.Column) :
                range.Start;
        }

        public ExcelCellAddress FindCell(string value)
        {
            // Matching is decided by CoreCols.Is, with null cell values passed as empty text.
            ExcelRangeBase range = Worksheet.Cells.FirstOrDefault(cell => CoreCols.Is(value, cell.Value?.ToString() ?? ""));

            return range != null ? range.Start : null;
        }

        public ExcelCellAddress BeginCell()
        {
            // The raw Value is compared, so only a cell holding exactly that string matches; with
            // no match, cell A1 is the begin cell.
            var range = Worksheet.Cells.FirstOrDefault(cell => BeginCellHeader.Equals(cell.Value));
            if (range == null) range = Worksheet.Cells[1, 1];
            return new ExcelCellAddress(range.Start.Row, range.Start.Column);
        }

        static string FuncGetColumnName(string name) => name;

        static bool FuncAcceptRowFunc(DataRow row) => true;

        /// <summary>
        /// Uses a fresh table, keeps header text as the column name and accepts every row.
        /// </summary>
        public DataTable ToDataTable(int rowOffset = 0) =>
            ToDataTable(new DataTable(), FuncGetColumnName, FuncAcceptRowFunc, rowOffset);

        /// <summary>
        /// Cell Text is the formatted display text, so every filled field is stored as a string,
        /// not as the typed value.
        /// </summary>
        public DataTable ToDataTable(DataTable tbl, Func<string, string> getColumnName, Func<DataRow, bool> acceptRow, int rowsOffSet = 0)
        {
            ExcelWorksheet ws = Worksheet;
            ExcelCellAddress beginCell = BeginCell();
            int header_row = beginCell.Row;

            Dictionary<int, string> index2columnName = new Dictionary<int, string>();
            int numCols = 0;
            // Header cells run from the begin cell to the last used column, and numCols records
            // each one's offset from the begin column, with the begin column at 0.
            foreach (ExcelRangeBase hcell in ws.Cells[header_row, beginCell.Column, header_row, ws.Dimension.End.Column])
            {
                string colName = TalriRo.Fields.ToText(getColumnName(hcell.Text), "");
                PrineVo.DataUtil.AddColumn(tbl, colName);
                index2columnName[numCols++] = colName;
            }

            int beginRow = header_row + 1;
            // Example: header on row 3 with rowsOffSet 10 and a last row of 50 reads rows 4
            // through 14. Eleven rows are read, not ten. An offset of 0 reads to the last used
            // row.
            int endRow = rowsOffSet > 0 && rowsOffSet < ws.Dimension.End.Row ? 
                beginRow + rowsOffSet :
                ws.Dimension.End.Row;

            for (int iRow = beginRow; iRow <= endRow; iRow++)
            {
                // The scan starts at column 1, not at the begin column. Cells to its left get no
                // column name, the assignment throws, and the catch skips them.
                ExcelRange WholeRow = ws.Cells[iRow, 1, iRow, ws.Dimension.End.Column];
                DataRow row = tbl.NewRow();

                foreach (ExcelRangeBase hcell in WholeRow)
                {
                    // Blank cells are skipped, so those fields keep the new row's defaults.
                    if(!string.IsNullOrEmpty(hcell.Text))
                    {
                        try
                        {
                            string colName;
                            index2columnName.TryGetValue(hcell.Start.Column - beginCell.Column, out colName);
                            row[colName] = hcell.Text;
                        }
                        catch
                        {
                            continue;
                        }
                    }
                }

                // Each row is fully built before the filter runs; a rejected row is simply not
                // added, and an all-blank row still reaches acceptRow.
                if (acceptRow(row))
                    tbl.Rows.Add(row);
            }

            return tbl;
        }

    }
}
