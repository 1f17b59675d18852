/*
 * Fills an Excel template with EPPlus and saves it as a report. XlsxExporter opens a copy of the
 * template and picks a visible sheet through XlsxSheetWriter. A report is usually written in two
 * passes. ExportInfo, reached through ExportCompany or Export, puts one header row into tagged
 * cells and format strings and keeps that table in dtInfo. ExportItems then finds the row holding
 * [STT], inserts rows and writes one sheet row per item, taking missing mapped values from dtInfo.
 * Save lets the sheet writer apply the paper size, writes the package and may open the file.
 */
using TalriRo;
using PrineVo;
using PrineVo.ImportExport;
using static PrineVo.Views;
using OfficeOpenXml;
using SmartFormat;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace ValvaTix
{

    /// <summary>
    /// Đối tượng lưu yêu cầu tham số chung để gia tăng In báo cáo Excel
    /// </summary>
    public class ExportRequest
    {

        /// <summary>
        /// Start of the reported period; Export passes it with dDenNgay to WithTuNgayDenNgay.
        /// </summary>
        public DateTime dTuNgay;
        public DateTime dDenNgay;
        /// <summary>
        /// When true, Export also adds the WithNgayThangNam part to the header table; otherwise
        /// that part is left out.
        /// </summary>
        public bool HasNgayThangNam;
    }

    public static class XlsxExtensions
   {

      // result: string | ColumnIndex
      public static string ColumnLabel(this int col)
      {
         // Converts a 1-based column number to its letter label in bijective base 26, building the
         // label from the last letter backwards; 0 or a negative number gives an empty string.
         // Example 28: (28-1)%26=1 gives 'B' and (28-1)/26=1 remains; then (1-1)%26=0 gives 'A',
         // so the result is "AB".
         int columnNumber = col;
         string columnString = string.Empty;
         while (columnNumber > 0)
         {
            int currentLetterNumber = (columnNumber - 1) % 26;
            char currentLetter = Convert.ToChar(65 + currentLetterNumber);
            columnString = currentLetter + columnString;
            // Subtracting the letter's value before dividing keeps the division exact, because
            // letters stand for 1..26 rather than 0..25.
            columnNumber = (columnNumber - currentLetterNumber) / 26;
         }
         return columnString;
      }

      public static int ColumnIndex(this string colLabel)
      {
         // Reverse of ColumnLabel: each character counts (code - 64) times 26 to the power of its
         // distance from the end, so only upper-case A–Z give meaningful results. Example "AB":
         // 'A' gives 1*26 and 'B' gives 2*1, total 28.
         int num = 0;
         for (int count0 = 0, i = colLabel.Count() - 1; count0 < colLabel.Count(); count0++, i--)
         {
            int value = Convert.ToInt32(colLabel[count0]) - 64;
            num += (value * (int)Math.Pow(26, i));
         }
         return num;
      }

      public static bool MatchIf(this ExcelRange row, params string[] values)
      {
         if (row == null || values == null) return false;
         // Every cell–value pair for which CoreCols.Is holds adds one, and the result is true once
         // this total reaches the number of values, even when one value matches several cells; an
         // empty values array gives true.
         int count = 0;
         foreach (ExcelRangeBase cell in row)
         {
            foreach (string value in values)
            {
               if (CoreCols.Is(cell.Text, value))
                  count++;
            }
         }
         return count >= values.Length;
      }

      public static bool IsEmpty(this ExcelRangeBase cell)
      {
         // A missing cell and a cell whose displayed text is empty are treated the same.
         return cell == null || string.IsNullOrEmpty(cell.Text);
      }

      /// <summary>
      /// Xác định tên của cột
      /// </summary>
      /// <param name="cell"></param>
      /// <returns></returns>
      public static string ColumnName(this ExcelRangeBase cell)
      {
         // Same letter conversion as ColumnLabel, applied to the first column of the cell or
         // range.
         int column = cell.Start.Column;
         string str = string.Empty;
         int num = 0;
         while (column > 0)
         {
            num = (column - 1) % 26;
            str = ((char)(65 + num)) + str;
            column = (column - num) / 26;
         }
         return str;
      }

      public static string ToText(this ExcelRangeBase cell, string defaultValue = "")
      {
         // Uses the displayed Text, not Value; defaultValue replaces both a null cell and empty
         // text.
         if (cell == null) return defaultValue;
         return string.IsNullOrEmpty(cell.Text) ? defaultValue : cell.Text;
      }

      public static double ToDouble(this ExcelRangeBase cell, double def = 0)
      {
         if (cell == null) return def;
         return cell.Text.ToDouble(0);
      }

      public static int ToInt(this ExcelRangeBase cell, int def = 0)
      {
         if (cell == null) return def;
         return cell.Text.ToInt(0);
      }
   }

   public class XlsxExporter : IDisposable
   {

      /// <summary>
      /// Path of the working copy that Save writes and opens, which can differ from the template
      /// name passed in.
      /// </summary>
      public string ExcelFileName { get; private set; }
      public ExcelPackage Excel { get; private set; }

      /// <summary>
      /// Sheet that ExportInfo and ExportItems write to; SelectSheet replaces it.
      /// </summary>
      public XlsxSheetWriter SheetWriter { get; private set; }

      /// <summary>
      /// Đối tượng lưu lại báo cáo lưu lại thông tin thêm
      /// </summary>
      public DataTable dtInfo { get; set; }

      public XlsxExporter(string fileName, int sheetNo = 1, bool keepFileName = false)
      {
         int numSheet = sheetNo;
         // ExportUtils.ResolveXlsxFileName turns the template name into the path of the file to
         // write, and the package is opened on that path.
         string exportFileName = ExportUtils.ResolveXlsxFileName(fileName, sheetNo, keepFileName);
         ExcelFileName = exportFileName;
         try
         {
            Excel = new ExcelPackage(new FileInfo(ExcelFileName));
            SheetWriter = GetSheetWriter(numSheet);
         }
         catch (Exception ex)
         {
            // If the package opened but the sheet lookup then failed, for instance for a sheetNo
            // out of range, the package is disposed and Excel left null before the error is
            // rethrown as InvalidDataException carrying both names and the original exception.
            if (Excel != null)
            {
               Excel.Dispose();
               Excel = null;
            }
            throw new InvalidDataException($"Không thể đọc mẫu Excel '{fileName}' từ file xuất '{ExcelFileName}'.", ex);
         }
      }

      /// <summary>
      /// The copy of the template is written as targetFileName (with the template's extension when
      /// it has none) in targetFolder; a null or blank part keeps the folder or name of the usual
      /// copy in the data folder.
      /// </summary>
      public XlsxExporter(string fileName, int sheetNo, string targetFolder, string targetFileName)
         : this(CopyTo(ExportUtils.ResolveXlsxFileName(fileName, sheetNo, false), targetFolder, targetFileName), sheetNo, true)
      {
      }

      private static string CopyTo(string file, string targetFolder, string targetFileName)
      {
         // With neither part given the usual copy is kept where it is. Otherwise a blank folder
         // falls back to the copy's folder and a blank name to the copy's name, and the copy's
         // extension is appended unless the name already ends with it, ignoring case. Example:
         // "BaoCao" with a copy named x.xlsx gives BaoCao.xlsx.
         if (string.IsNullOrWhiteSpace(targetFolder) && string.IsNullOrWhiteSpace(targetFileName)) return file;
         string folder = string.IsNullOrWhiteSpace(targetFolder) ? Path.GetDirectoryName(file) : targetFolder;
         string dest = Path.GetFullPath(Path.Combine(folder, string.IsNullOrWhiteSpace(targetFileName) ? Path.GetFileName(file)
            : targetFileName.EndsWith(Path.GetExtension(file), StringComparison.OrdinalIgnoreCase) ? targetFileName : targetFileName + Path.GetExtension(file)));
         // When the destination is the copy itself, comparing full paths without case, nothing is
         // copied or deleted.
         if (string.Equals(dest, Path.GetFullPath(file), StringComparison.OrdinalIgnoreCase)) return file;
         Directory.CreateDirectory(folder);
         // An existing destination is overwritten; the usual copy is then deleted, and a failed
         // delete is ignored so the export continues on dest.
         File.Copy(file, dest, true);
         try { File.Delete(file); } catch { }
         return dest;
      }

      /// <summary>Paper size used by Save(bool) and Print().</summary>
      public XlsxPageSize PageSize { get; set; } = XlsxPageSize.A4;

      /// <summary>A reader over the same workbook, on the sheet being written.</summary>
      public XlsxReader Reader => new XlsxReader(this);

      /// <summary>Writes to another visible sheet from now on (1-based).</summary>
      public void SelectSheet(int sheetNo)
      {
         // The previous writer is simply replaced; numbering counts visible sheets only, as in
         // GetSheetWriter.
         SheetWriter = GetSheetWriter(sheetNo);
      }

      public static void FillNgayThangNam(DataTable dt, int rowIndex = 0, bool export = true)
      {
         ExportTableBuilder.FillNgayThangNam(dt, rowIndex, export);
      }

      public static void FillTienBangChu(DataTable dt, object tongtien)
      {
         ExportTableBuilder.FillTienBangChu(dt, tongtien);
      }

      public static XlsxExporter WithFile(string fileName)
      {
         return new XlsxExporter(fileName);
      }

      public XlsxSheetWriter GetSheetWriter(int sheetNo = 1)
      {
         // Hidden sheets are skipped, so sheetNo is a position among visible sheets. Example: with
         // A visible, B hidden and C visible, sheetNo 2 gives C.
         List<ExcelWorksheet> SheetList = Excel.Workbook.Worksheets.Where(sheet => sheet.Hidden == eWorkSheetHidden.Visible).ToList();
         if (sheetNo < 1 || sheetNo > SheetList.Count)
         {
            throw new InvalidDataException($"Mẫu Excel không có sheet hiển thị số {sheetNo}. Số sheet hiển thị hiện có: {SheetList.Count}.");
         }
         return new XlsxSheetWriter(Excel.Workbook, SheetList[sheetNo - 1].Name);
      }

      public XlsxSheetWriter GetSheetWriter(string sheetName = "Sheet1")
      {
         // The name is passed on without any visibility or existence check here.
         return new XlsxSheetWriter(Excel.Workbook, sheetName);
      }

      public void SaveTemplate(string fileName)
      {
         // Writes the package to another path; ExcelFileName is not changed.
         Excel.SaveAs(new FileInfo(fileName));
      }

      public void Dispose()
      {
         // Excel becomes null afterwards, so a second Dispose does nothing; errors while disposing
         // are swallowed.
         if (Excel != null)
         {
            try
            {
               Excel.Dispose();
               GC.Collect();
            }
            catch { }
            Excel = null;
         }
      }

      /// <summary>
      /// Xuất báo cáo theo chuẩn Export của dynamic
      /// </summary>
      /// <param name="fbc"></param>
      /// <param name="action"></param>
      public void ExportBaoCao(SydaraFormBaoCao fbc, Action<DataTable> action = null)
      {
         // The header pass runs first because it stores dtInfo, which ExportItems reads for mapped
         // fields; Save then uses its default autoOpenFile of true.
         ExportCompany(fbc.dtpTuNgay.Value, fbc.dtpDenNgay.Value, 0, action);
         ExportItems(fbc.g);
         // Save XLSX, eA4
         Save(XlsxPageSize.A4);
      }

      /// <summary>
      /// Xuất báo cáo theo chuẩn Export của dynamic
      /// </summary>
      /// <param name="dt"></param>
      /// <param name="tuNgay"></param>
      /// <param name="denNgay"></param>
      /// <param name="action"></param>
      public void ExportBaoCao(DataTable dt, DateTime tuNgay, DateTime denNgay, Action<DataTable> action = null)
      {
         ExportCompany(tuNgay, denNgay, 0, action);
         this.ExportItems(dt);
         this.Save(XlsxPageSize.A4);
      }

      public void ExportBangKe(SydaraFormBangKe f, Action<DataTable> action = null)
      {
         // Same sequence as ExportBaoCao, taking the dates and grid of the list form.
         ExportCompany(f.dtpTuNgay.Value, f.dtpDenNgay.Value, 0, action);
         ExportItems(f.g);
         // Save XLSX, eA4
         Save(XlsxPageSize.A4);
      }

      public void ExportInfo(DataTable dt, DataTable dtKhachHang = null)
      {
         // The customer table is merged into dt through AppendTable before dt is kept in dtInfo;
         // its own tagged cells are handled again further down.
         if (dtKhachHang != null && dtKhachHang.Rows.Count > 0)
         {
            dt.AppendTable(dtKhachHang);
         }
         // dtInfo is replaced even when dt is null or empty, so a later ExportItems sees this
         // table rather than an older one.
         this.dtInfo = dt;
         if (dt == null || dt.Rows.Count <= 0) return;
         DataRow dr = dt.FirstRow();
         XlsxRows worksheetRows = SheetWriter.GetRows();
         // Each tagged cell found for dt's columns gets that column's value from the first row
         // only, after its number format is set from the column's type.
         List<ExcelCellAddress> tagCells = worksheetRows.FindCells(dt, -1);
         foreach (ExcelCellAddress cellAddress in tagCells)
         {
            ExcelRange cell = SheetWriter.Worksheet.Cells[cellAddress.Address];
            Type colType = dt.Columns[cellAddress.FieldName()].DataType;
            this.SetCellStyle(cell, colType);
            cell.Value = dr[cellAddress.FieldName()];
         }
         // Customer cells are written only while still empty, so values already placed from dt
         // take precedence over the customer row.
         if (dtKhachHang != null && dtKhachHang.Rows.Count > 0)
         {
            tagCells = worksheetRows.FindCells(dtKhachHang, -1);
            foreach (ExcelCellAddress cellAddress in tagCells)
            {
               ExcelRange cell = SheetWriter.Worksheet.Cells[cellAddress.Address];
               if (cell.Value == null || string.IsNullOrEmpty(cell.Value.ToString()))
               {
                  Type colType = dtKhachHang.Columns[cellAddress.FieldName()].DataType;
                  this.SetCellStyle(cell, colType);
                  cell.Value = dtKhachHang.Rows[0][cellAddress.FieldName()];
               }
            }
         }

         List<string> fields = dtInfo.GetColumns();
         // The [STT] row is skipped here because ExportItems fills its mapped fields once per
         // item.
         int headerRow = SheetWriter.FindBeginTemplateRow("[STT]", true).Row;
         foreach (var row in worksheetRows.Rows)
         {
            if (row.Key == headerRow) continue;
            var rowInfo = row.Value;
            if (rowInfo.HasMapField)
            {
               foreach (var field in rowInfo.MapField)
               {
                  object[] values = new object[field.Value.Item1.Count];
                  for (int i = 0; i < field.Value.Item1.Count; i++)
                  {
                     string f = field.Value.Item1[i];
                     // Each mapped field is a format string (the key) with a list of field names:
                     // a name that is a column of dtInfo takes the first row's value, any other is
                     // resolved by CoreCols.GetString on that row, and Smart.Format fills the
                     // string with these values in order at the field's column.
                     values[i] = fields.Contains(f) ? dr[f] : CoreCols.GetString(f, dr);
                  }
                  SheetWriter.Worksheet.Cells[row.Key, field.Value.Item2.Column].Value = Smart.Format(field.Key, values);
               }
            }
         }
      }

      public void FillIndex(DataTable dt)
      {
         // An existing STT column is left untouched, so numbering supplied by the caller is kept.
         if (dt.Columns.Contains("STT")) return;
         int index = 0;
         dt.AddColumn("STT");
         foreach (DataRow dr in dt.Rows)
         {
            // Numbers run from 1 to n in the table's row order.
            dr["STT"] = ++index;
         }
      }

      private void SetCellStyle(ExcelRangeBase cell, Type type)
      {
         if (type == typeof(DateTime))
         {
            // Only DateTime and floating or decimal columns get a format; integers, strings and
            // other types keep the template's own format.
            cell.Style.Numberformat.Format = ThamSoHeThong.FormatDate;
         }
         else if (type == typeof(double) || type == typeof(decimal) || type == typeof(float))
         {
            cell.Style.Numberformat.Format = ThamSoHeThong.FormatNumExcel;
         }
      }

      public void ExportCompany()
      {
         // Header data come only from DbFuncs.GetCompanyInfo, with no dates or customer.
         this.ExportInfo(DbFuncs.GetCompanyInfo());
      }

      /// <summary>Fills the sheet from a company table already read.</summary>
      public void ExportCompany(DataTable companyInfo)
      {
         this.ExportInfo(companyInfo);
      }

      public void ExportCompany(DateTime dTuNgay, DateTime dDenNgay, int rowIndex = 0, Action<DataTable> action = null)
      {
         // The header table combines company info, the current day/month/year and the period;
         // action may change it before it is written.
         var dt = ExportTableBuilder
            .WithCompanyInfo()
            .WithNgayThangNam()
            .WithTuNgayDenNgay(dTuNgay, dDenNgay, rowIndex)
            .Build();
         action?.Invoke(dt);
         this.ExportInfo(dt);
      }

      public void Export(ExportRequest req)
      {
         var builder = ExportTableBuilder
            .WithCompanyInfo()
            .WithTuNgayDenNgay(req.dTuNgay, req.dDenNgay);
         // Unlike ExportCompany(DateTime…), the day/month/year part is added only when requested.
         if (req.HasNgayThangNam)
         {
            builder.WithNgayThangNam();
         }
         this.ExportInfo(builder.Build());
      }

      /// <summary>
      /// Clone đúng số dòng có STT thay vì mặc định 2 dòng
      /// </summary>
      /// <param name="dtItem"></param>
      /// <param name="beginRow"></param>
      public void CloneRows(DataTable dtItem, int beginRow)
      {
         // Rows are added only beyond three items. Example: 10 items insert 7 rows at beginRow+2,
         // styled like beginRow+1; three or fewer items insert nothing.
         var rows = dtItem.Rows.Count - 3;
         if (rows > 0)
         {
            CloneRows(dtItem, rows, beginRow + 2, beginRow + 1);
         }
      }

      /// <summary>
      /// Clone đúng số dòng có STT thay vì mặc định 2 dòng
      /// </summary>
      /// <param name="dtItem"></param>
      /// <param name="numRows"></param>
      /// <param name="rowFrom"></param>
      /// <param name="copyStyleFromRows"></param>
      public void CloneRows(DataTable dtItem, int numRows, int rowFrom, int copyStyleFromRows)
      {
         // Rows are inserted in batches of at most 1,000, all at rowFrom, each batch pushing the
         // earlier ones down. Example: 2,500 rows go in as 1,000, 1,000 and 500; zero or a
         // negative count inserts nothing.
         int rows = Math.Min(1_000, numRows);
         while (numRows > 0)
         {
            SheetWriter.Worksheet.InsertRow(rowFrom, rows, copyStyleFromRows);
            numRows = numRows - rows;
            rows = Math.Min(1_000, numRows);
         }

      }

      public void ExportItems(AdaGrid g)
      {
         ExportItems(g, CloneRows);
      }

      public void ExportItems(AdaGrid g, Action<DataTable, int> cloneRowsAction)
      {
         // DataTable.Copy is used so the STT column added by FillIndex stays out of the grid's own
         // table.
         var dtItem = g.Table.Copy();
         this.ExportItems(dtItem, cloneRowsAction);
      }

      public void ExportItems(PrineVo.FormExtensions.FormEntity entity)
      {
         var dtItem = entity.dtItem.Copy();
         this.ExportItems(dtItem, CloneRows);
      }

      public void ExportItems(DataTable dtItem)
      {
         ExportItems(dtItem, CloneRows);
      }

      public void ExportItems(DataTable dtItem,
         Action<int, int> onProgress)
      {
         ExportItems(dtItem, CloneRows, onProgress);
      }

      public void ExportItems(DataTable dtItem, Action<DataTable, int> cloneRowsAction)
      {
         this.ExportItems(dtItem, cloneRowsAction, null);
      }

      /// <summary>
      /// Hàm xuất danh sách sản phẩm
      /// </summary>
      /// <param name="dtItem"></param>
      /// <summary>
      /// fillIndex: number the rows in an STT column; onRow runs after each item row is written,
      /// with the sheet's cells, the sheet row and the item.
      /// </summary>
      public void ExportItems(DataTable dtItem, bool fillIndex, Action<ExcelRange, int, DataRow> onRow = null)
      {
         ExportItems(dtItem, CloneRows, null, fillIndex, onRow);
      }

      public void ExportItems(DataTable dtItem, Action<DataTable, int> cloneRowsAction, Action<int, int> onProgress, bool fillIndex = true, Action<ExcelRange, int, DataRow> onRow = null)
      {
         // A null or empty table leaves the sheet untouched, template tags included.
         if (dtItem == null || dtItem.Rows.Count <= 0) return;
         if (fillIndex) this.FillIndex(dtItem);

         // Items are written from the [STT] row downwards; only the columns of the tag cells are
         // used, so inserting rows does not disturb them.
         int beginRow = SheetWriter.FindBeginTemplateRow("[STT]", true).Row;
         var ws = SheetWriter.Worksheet;
         int rowIndex = beginRow;
         XlsxRows worksheetRows = SheetWriter.GetRows();
         List<ExcelCellAddress> tagCells = worksheetRows.FindCells(dtItem, beginRow);
         cloneRowsAction?.Invoke(dtItem, beginRow);

         /// Xác định cột cuối cùng theo dòng tiêu đề
         int maxColumn = 0;
         // The last non-empty cell in the header row just above beginRow sets how far the tag
         // cleanup below reaches.
         for (int i = 1; i <= ws.Dimension.Columns; i++)
         {
            if (ws.Cells[beginRow - 1, i].Value != null)
            {
               maxColumn = i;
            }
         }
         /// Xóa các thẻ [] còn lại ở dòng đầu tiên
         for (int i = 1; i <= maxColumn; i++)
         {
            // Bracketed tags left on the first item row within that width are cleared, so tags
            // without a matching column do not appear in the output; matched cells are overwritten
            // by the loops below.
            string sValue = ws.Cells[beginRow, i].Value?.ToString();
            if (!string.IsNullOrEmpty(sValue) && sValue.Contains("[") && sValue.Contains("]"))
            {
               ws.Cells[beginRow, i].Value = "";
            }
         }

         ///Progress
         int total = dtItem.Rows.Count;
         // Progress is reported every 25 rows and after the last row. Example: 60 rows report 25,
         // 50 and 60.
         int done = 0;

         /// List row có MapField
         XlsxRowInfo rowInfo = worksheetRows.GetRow(beginRow);
         if (rowInfo != null && rowInfo.HasMapField)
         {
            // Mapped names that are not item columns are taken from the header table's first row;
            // dr1 is null when dtInfo is null.
            DataRow dr1 = this.dtInfo?.FirstRow();
            List<string> fields = dtItem.GetColumns();
            foreach (DataRow dr in dtItem.Rows)
            {
               /// Ghi cột bình thường
               foreach (ExcelCellAddress cellAddr in tagCells)
               {
                  // Plain tags copy the item's column value as it is, without setting a number
                  // format.
                  ws.Cells[rowIndex, cellAddr.Column].Value = dr[cellAddr.FieldName()];
               }
               /// Cột MapField
               foreach (var field in rowInfo.MapField)
               {
                  object[] values = new object[field.Value.Item1.Count];
                  for (int i = 0; i < field.Value.Item1.Count; i++)
                  {
                     string f = field.Value.Item1[i];
                     values[i] = fields.Contains(f) ? dr[f] : CoreCols.GetString(f, dr1);
                  }
                  ws.Cells[rowIndex, field.Value.Item2.Column].Value = Smart.Format(field.Key, values);
               }
               // onRow runs after the row's tags and mapped fields are written, so it can override
               // them.
               onRow?.Invoke(ws.Cells, rowIndex, dr);
               ++rowIndex;
               done++;
               if (onProgress != null && (done % 25 == 0 || done == total))
                  onProgress(done, total);
            }
         }
         else
         {
            // Without mapped fields on the template row, only plain tags are copied.
            foreach (DataRow dr in dtItem.Rows)
            {
               foreach (ExcelCellAddress cellAddr in tagCells)
               {
                  ws.Cells[rowIndex, cellAddr.Column].Value = dr[cellAddr.FieldName()];
               }
               onRow?.Invoke(ws.Cells, rowIndex, dr);
               ++rowIndex;
               done++;
               if (onProgress != null && (done % 25 == 0 || done == total))
                  onProgress(done, total);
            }
         }
      }



      /// <summary>
      /// Lưu File XLSX, xác định khổ giấy, có mở hay không
      /// </summary>
      /// <param name="pageSize"></param>
      /// <param name="open"></param>
      public void Save(bool autoOpenFile)
      {
         // Uses the PageSize property, whereas Save(XlsxPageSize, bool) takes the size as an
         // argument.
         Save(PageSize, autoOpenFile);
      }

      /// <summary>Saves with PageSize and prints (or previews) the file.</summary>
      public void Print()
      {
         // Reader builds a new XlsxReader on the same package on each access; its Print saves the
         // package before previewing or printing.
         Reader.Print(PageSize);
      }

      public void Save(XlsxPageSize pageSize = XlsxPageSize.A4, bool autoOpenFile = true)
      {
         // The sheet writer applies the page size before the package is written to ExcelFileName.
         SheetWriter.Save(pageSize);
         Excel.Save();
         // Only an existing saved file is handed to Process.Start.
         if (autoOpenFile && !string.IsNullOrEmpty(ExcelFileName) && File.Exists(ExcelFileName))
         {
            Process.Start(ExcelFileName);   
         }
      }

      /// <summary>Any grid (FlatGrid included): exports a copy of its table, as ExportItems(AdaGrid, …) does.</summary>
      public void ExportItems(PrineVo.IGridData g, Action<DataTable, int> cloneRowsAction)
      {
         // Same as the AdaGrid overload: works on a copy of the table, so the grid's own table is
         // not numbered.
         this.ExportItems(g.Table.Copy(), cloneRowsAction);
      }

      /// <summary>A flat list (SydaraBangKe): its date range in the header, then the rows of the grid given.</summary>
      public void ExportBangKe(SydaraBangKe f, PrineVo.IGridData grid)
      {
         // Default rowIndex 0 and no action; then the rows of the given grid, then Save on A4.
         ExportCompany(f.dtpTuNgay.Value, f.dtpDenNgay.Value);
         ExportItems(grid, CloneRows);
         Save(XlsxPageSize.A4);
      }
   }
}
