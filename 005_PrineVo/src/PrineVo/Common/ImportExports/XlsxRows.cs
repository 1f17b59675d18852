/*
 * Indexes the non-empty cell text of an EPPlus worksheet by row number, so template placeholders
 * can be found without rescanning the sheet. FromSheet fills Rows from the sheet's used range;
 * GetRow and FindCells then read from that index, and FindCells keeps only cells whose FieldName()
 * names a column of a given DataTable.
 */
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Data;

namespace PrineVo.Common.ImportExports
{
  public class XlsxRows
  {
    /// <summary>
    /// Keyed by the sheet's 1-based row number, as taken from the worksheet's Dimension; FromSheet
    /// overwrites an existing key rather than adding a duplicate.
    /// </summary>
    public IDictionary<int, XlsxRowInfo> Rows { get; private set; }

    public XlsxRows()
    {
      this.Rows = (IDictionary<int, XlsxRowInfo>) new Dictionary<int, XlsxRowInfo>();
    }

    /// <summary>
    /// Rows with no text are still added, holding no cells, so every row of the used range gets a
    /// key. Dimension is null on an empty sheet, which adds nothing.
    /// </summary>
    public void FromSheet(ExcelWorksheet sheet)
    {
      if (sheet.Dimension == null)
        return;
      for (int row = sheet.Dimension.Start.Row; row <= sheet.Dimension.End.Row; ++row)
      {
        XlsxRowInfo xlsxRowInfo = new XlsxRowInfo(row);
        for (int col = sheet.Dimension.Start.Column; col <= sheet.Dimension.End.Column; ++col)
        {
          ExcelRange excelRange = sheet.Cells[row, col];
          string text = (((ExcelRangeBase) excelRange).Value?.ToString() ?? "").Trim();
          if (!string.IsNullOrEmpty(text))
            xlsxRowInfo.AddCell(((ExcelAddressBase) excelRange).Start, text);
        }
        this.Rows[row] = xlsxRowInfo;
      }
    }

    /// <summary>
    /// Returns null, not an empty row, for a row number outside what FromSheet indexed.
    /// </summary>
    public XlsxRowInfo GetRow(int index)
    {
      if (this.Rows.ContainsKey(index))
        return this.Rows[index];
      return (XlsxRowInfo) null;
    }

    /// <summary>
    /// When rowIndex is an indexed row only that row is searched; otherwise, as with the default
    /// -1, every indexed row is searched. Cells are kept only when their FieldName() is a column
    /// name of dt.
    /// </summary>
    public List<ExcelCellAddress> FindCells(DataTable dt, int rowIndex = -1)
    {
      List<ExcelCellAddress> excelCellAddressList = new List<ExcelCellAddress>();
      List<string> columns = DataUtil.GetColumns(dt);
      if (this.Rows.ContainsKey(rowIndex))
      {
        List<ExcelCellAddress> collection = this.Rows[rowIndex].Cells.FindAll((Predicate<ExcelCellAddress>) (c => dt.Columns.Contains(c.FieldName())));
        excelCellAddressList.AddRange((IEnumerable<ExcelCellAddress>) collection);
      }
      else
      {
        foreach (XlsxRowInfo xlsxRowInfo in (IEnumerable<XlsxRowInfo>) this.Rows.Values)
        {
          List<ExcelCellAddress> collection = xlsxRowInfo.Cells.FindAll((Predicate<ExcelCellAddress>) (c => dt.Columns.Contains(c.FieldName())));
          excelCellAddressList.AddRange((IEnumerable<ExcelCellAddress>) collection);
        }
      }
      return excelCellAddressList;
    }
  }
}
