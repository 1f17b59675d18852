/*
 * Fills an Excel template with report data and saves it. The constructor resolves the output file,
 * opens it as an EPPlus package and creates a writer for one sheet. ExportInfo writes a single
 * header row (company, date range, customer) into placeholder cells and format strings.
 * ExportItems writes one sheet row per item, starting at the template row and inserting extra rows
 * first. Save writes the file and can open it. The ExportBaoCao and ExportBangKe methods run these
 * steps in that order, because ExportItems reads dtInfo, which ExportInfo sets.
 */
using TalriRo;
using PrineVo;
using PrineVo.ImportExport;
using OfficeOpenXml;
using SmartFormat;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace ValvaTix
{
    public class XlsxExporter
        : IDisposable
    {
        public string ExcelFileName { get; private set; }
        public ExcelPackage Excel { get; private set; }
        public XlsxSheetWriter SheetWriter { get; private set; }
        /// <summary>
        /// The info table last given to ExportInfo, stored before its empty check, so it can be
        /// null or empty. ExportItems takes its first row as the fallback source for format-string
        /// fields that the item table lacks.
        /// </summary>
        public DataTable dtInfo { get; set; }
        public XlsxExporter(string fileName, int sheetNo = 1)
        {
            int sheetIndex = sheetNo;
            // The output name comes from ExportUtils using the name and sheet number. The package
            // is opened on that file, and the writer targets sheet sheetNo.
            string excelFileName = ExportUtils.ResolveXlsxFileName(fileName, sheetNo, false);

            this.ExcelFileName = excelFileName;
            this.Excel = new ExcelPackage(new FileInfo(ExcelFileName));
            this.SheetWriter = GetSheetWriter(sheetIndex);
        }

        public static XlsxExporter WithFile(string fileName)
        {
            return new XlsxExporter(fileName);
        }

        public XlsxSheetWriter GetSheetWriter(int sheetNo = 1)
        {
            return new XlsxSheetWriter(this.Excel.Workbook, sheetNo);
        }

        public XlsxSheetWriter GetSheetWriter(string sheetName = "Sheet1")
        {
            return new XlsxSheetWriter(this.Excel.Workbook, sheetName);
        }

        public void SaveTemplate(string fileName)
        {
            this.Excel.SaveAs(new FileInfo(fileName));
        }

        public void Dispose()
        {
            // The package is released once and the property is nulled, so a second Dispose does
            // nothing. Exceptions from releasing the package are swallowed.
            if (this.Excel != null)
            {
                try
                {
                    this.Excel.Dispose();
                    GC.Collect();
                }
                catch { /* Ignore. */ }
                this.Excel = null;
            }
        }

        /// <summary>
        /// ExportBaoCao
        /// </summary>
        /// <param name="fbc"></param>
        /// <param name="action"></param>
        public void ExportBaoCao(SydaraFormBaoCao fbc, Action<DataTable> action = null)
        {
            // Header first, then items, then Save. Save opens the file by default because its open
            // argument defaults to true.
            this.ExportCompany(fbc.dtpTuNgay.Value, fbc.dtpDenNgay.Value, 0, action);
            this.ExportItems(fbc.g);
            this.Save();
        }

        /// <summary>
        /// ExportBaoCao
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="tuNgay"></param>
        /// <param name="denNgay"></param>
        /// <param name="action"></param>
        public void ExportBaoCao(DataTable dt, DateTime tuNgay, DateTime denNgay, Action<DataTable> action = null)
        {
            this.ExportCompany(tuNgay, denNgay, 0, action);
            this.ExportItems(dt);
            this.Save();
        }

        /// <summary>
        /// ExportBangKe
        /// </summary>
        /// <param name="f"></param>
        /// <param name="action"></param>
        public void ExportBangKe(SydaraFormBangKe f, Action<DataTable> action = null)
        {
            this.ExportCompany(f.dtpTuNgay.Value, f.dtpDenNgay.Value, 0, action);

            this.ExportItems(f.g);
            this.Save();
        }

        /// <summary>
        /// ExportInfo
        /// </summary>
        /// <param name="dt"></param>
        public void ExportInfo(DataTable dt, DataTable dtKhachHang = null)
        {
            // The customer table is passed to DataUtil.AppendTable with dt before dt is stored. It
            // is used again below to fill cells that are still blank.
            if (dtKhachHang != null && dtKhachHang.Rows.Count > 0)
            {
                DataUtil.AppendTable(dt, dtKhachHang);
            }

            this.dtInfo = dt;

            // dtInfo has already been assigned at this point, so a null or empty table still
            // replaces the previous one.
            if (dt == null || dt.Rows.Count <= 0) return;

            DataRow dr = DataUtil.FirstRow(dt);

            XlsxRows rows = SheetWriter.GetRows();
            // FindCells returns the template cells bound to columns of dt. Each cell gets a number
            // format chosen from its column type and the value from the first row.
            List<ExcelCellAddress> addresses = rows.FindCells(dt);
            foreach (ExcelCellAddress addr in addresses)
            {
                ExcelRange cell = SheetWriter.Worksheet.Cells[addr.Address];
                Type type = dt.Columns[addr.FieldName].DataType;
                SetCellStyle(cell, type);

                cell.Value = dr[addr.FieldName];
            }

            if (dtKhachHang != null && dtKhachHang.Rows.Count > 0)
            {
                addresses = rows.FindCells(dtKhachHang);
                foreach (ExcelCellAddress addr in addresses)
                {
                    ExcelRange cell = SheetWriter.Worksheet.Cells[addr.Address];
                    // Customer values go only into cells that are still blank, so values already
                    // written from dt take priority.
                    if (cell.Value == null || string.IsNullOrEmpty(cell.Value.ToString()))
                    {
                        Type type = dtKhachHang.Columns[addr.FieldName].DataType;
                        SetCellStyle(cell, type);

                        cell.Value = dtKhachHang.Rows[0][addr.FieldName];
                    }
                }
            }

            List<string> fields = dtInfo.GetColumns();
            int beginRow = this.SheetWriter.FindBeginTemplateRow().Row;
            foreach (var itm in rows.Rows)
            {
                int index = itm.Key;
                // The item template row is skipped because ExportItems fills its format strings
                // once per item.
                if (index == beginRow) continue;
                XlsxRowInfo rowInfo = itm.Value;
                if (rowInfo.HasMapField)
                {
                    foreach (var mapInfo in rowInfo.MapField)
                    {
                        object[] param = new object[mapInfo.Value.Item1.Count];
                        for (int i = 0; i < mapInfo.Value.Item1.Count; i++)
                        {
                            string col = mapInfo.Value.Item1[i];
                            // Each argument comes from the info row when the column exists,
                            // otherwise from CoreCols.GetString on that row. Smart.Format fills
                            // the positional placeholders in the mapInfo.Key template, and the
                            // result goes into column Item2 of this row.
                            param[i] = fields.Contains(col) ? dr[col] : CoreCols.GetString(col, dr);
                        }
                        SheetWriter.Worksheet.Cells[index, mapInfo.Value.Item2.Column].Value = Smart.Format(mapInfo.Key, param);
                    }
                }
            }
        }

        public void FillIndex(DataTable dt)
        {
            // An existing STT column is kept unchanged. Otherwise rows are numbered in order:
            // three rows get 1, 2, 3. The passed table itself is modified.
            if (dt.Columns.Contains("STT")) return;

            int stt = 0;
            dt.AddColumn("STT");
            foreach (DataRow r in dt.Rows)
            {
                r["STT"] = ++stt;
            }
        }
        private void SetCellStyle(ExcelRangeBase cell, Type type)
        {
            // Dates and floating-point or decimal columns get the system formats. Other types,
            // integers included, keep the cell's format.
            if (type == typeof(DateTime))
            {
                cell.Style.Numberformat.Format = ThamSoHeThong.FormatDate;
            }
            else if (type == typeof(double) || type == typeof(decimal) || type == typeof(float))
            {
                cell.Style.Numberformat.Format = ThamSoHeThong.FormatNumExcel;
            }
        }

        /// <summary>
        /// ExportCompany
        /// </summary>
        public void ExportCompany()
        {
            ExportInfo(DbFuncs.GetCompanyInfo());
        }

        /// <summary>
        /// ExportCompany
        /// </summary>
        /// <param name="dTuNgay"></param>
        /// <param name="dDenNgay"></param>
        /// <param name="rowIndex"></param>
        /// <param name="action"></param>
        public void ExportCompany(DateTime dTuNgay, DateTime dDenNgay, int rowIndex, Action<DataTable> action)
        {
            DataTable dt = ExportTableBuilder.WithCompanyInfo()
                .WithNgayThangNam(showDenNgay: true)
                .WithTuNgayDenNgay(dTuNgay, dDenNgay, rowIndex)
                .Build();
            // The callback can edit the header table before it is written.
            action?.Invoke(dt);
            ExportInfo(dt);
        }

        /// <summary>
        /// Export
        /// </summary>
        /// <param name="req"></param>
        public void Export(ExportRequest req)
        {
            ExportTableBuilder builder = ExportTableBuilder.WithCompanyInfo()
                .WithTuNgayDenNgay(req.dTuNgay, req.dDenNgay);
            if (req.HasNgayThangNam) builder.WithNgayThangNam();
            ExportInfo(builder.Build());
        }

        public void CloneRows(DataTable dtItem, int beginRow)
        {
            // Three sheet rows are assumed to exist from beginRow. Only the excess is inserted at
            // beginRow+2, styled like beginRow+1. For example, 10 items insert 7 rows, and 3 or
            // fewer insert none.
            int numRows = dtItem.Rows.Count - 3;
            if (numRows > 0) this.CloneRows(dtItem, numRows, beginRow + 2, beginRow + 1);
        }

        public void CloneRows(DataTable dtItem, int numRows, int rowFrom, int copyStyleFromRows)
        {
            // Rows are inserted in batches of at most 1000. For example, 2500 rows are inserted as
            // 1000, 1000 and 500.
            int batchModRows = Math.Min(1000, numRows);
            while (numRows > 0)
            {
                SheetWriter.Worksheet.InsertRow(rowFrom, batchModRows, copyStyleFromRows);
                numRows -= batchModRows;
                batchModRows = Math.Min(1000, numRows);
            }
        }

        /// <summary>
        /// ExportItems
        /// </summary>
        /// <param name="g"></param>
        public void ExportItems(AdaGrid g)
        {
            ExportItems(g, CloneRows);
        }

        /// <summary>
        /// ExportItems
        /// </summary>
        /// <param name="g"></param>
        /// <param name="cloneRowsAction"></param>
        public void ExportItems(AdaGrid g, Action<DataTable, int> cloneRowsAction)
        {
            // A copy is exported so that FillIndex adds STT to the copy and not to the grid's own
            // table.
            DataTable dt = g.Table.Copy();
            ExportItems(dt, cloneRowsAction);
        }

        public void ExportItems(FormExtensions.FormEntity entity)
        {
            DataTable dt = entity.dtItem.Copy();
            ExportItems(dt, CloneRows);
        }

        /// <summary>
        /// ExportItems
        /// </summary>
        /// <param name="dtItem"></param>
        public void ExportItems(DataTable dtItem)
        {
            ExportItems(dtItem, CloneRows);
        }

        /// <summary>
        /// ExportItems
        /// </summary>
        /// <param name="dtItem"></param>
        /// <param name="cloneRowsAction"></param>
        public void ExportItems(DataTable dtItem, Action<DataTable, int> cloneRowsAction)
        {
            // Nothing is written for a null or empty table, and the template placeholders stay as
            // they are.
            if (dtItem == null || dtItem.Rows.Count <= 0) return;

            this.FillIndex(dtItem);

            int beginRow = this.SheetWriter.FindBeginTemplateRow().Row;
            ExcelWorksheet sheet = this.SheetWriter.Worksheet;
            int row = beginRow;
            XlsxRows rows = SheetWriter.GetRows();
            // Cell columns are read from the template row before rows are inserted. Insertion
            // starts at beginRow+2, so beginRow and its columns stay in place.
            List<ExcelCellAddress> addresses = rows.FindCells(dtItem, beginRow);

            cloneRowsAction?.Invoke(dtItem, beginRow);

            //Clear [COLUMN]
            int maxColumnNo = 0;
            // The last non-empty column of the header row above the template limits the clearing
            // below.
            for (int iColumn = 1; iColumn <= sheet.Dimension.Columns; iColumn++)
            {
                if (sheet.Cells[beginRow - 1, iColumn].Value != null) maxColumnNo = iColumn;
            }
            for (int iColumn = 1; iColumn <= maxColumnNo; iColumn++)
            {
                // Bracketed placeholder text in the template row is blanked, so a placeholder that
                // no field overwrites is left empty.
                string text = sheet.Cells[beginRow, iColumn].Value?.ToString();
                if (!string.IsNullOrEmpty(text) && text.Contains("[") && text.Contains("]"))
                    sheet.Cells[beginRow, iColumn].Value = "";
            }

            // r comes from rows, which was read before the clearing, so its format strings are
            // still available.
            XlsxRowInfo r = rows.GetRow(beginRow);
            if (r != null && r.HasMapField)
            {
                // Check info
                DataRow drInfo = this.dtInfo?.FirstRow();
                List<string> fields = dtItem.GetColumns();
                foreach (DataRow dr in dtItem.Rows)
                {
                    // Item n goes to sheet row beginRow+n-1: direct field cells first, then the
                    // formatted cells.
                    foreach (var add in addresses) sheet.Cells[row, add.Column].Value = dr[add.FieldName];
                    foreach (var mapInfo in r.MapField)
                    {
                        object[] param = new object[mapInfo.Value.Item1.Count];
                        for (int i = 0; i < mapInfo.Value.Item1.Count; i++)
                        {
                            string col = mapInfo.Value.Item1[i];
                            // Item columns take priority; the header row supplies the other
                            // fields.
                            param[i] = fields.Contains(col) ? dr[col] : CoreCols.GetString(col, drInfo);
                        }
                        sheet.Cells[row, mapInfo.Value.Item2.Column].Value = Smart.Format(mapInfo.Key, param);
                    }

                    row++;
                }
            }
            else
            {
                foreach (DataRow dr in dtItem.Rows)
                {
                    foreach (var add in addresses) sheet.Cells[row, add.Column].Value = dr[add.FieldName];
                    row++;
                }
            }
        }

        public void Save(XlsxPageSize pageSize = XlsxPageSize.A4, bool open = true)
        {
            // The sheet writer applies the page size before the package is written. With open, the
            // saved file is launched through the shell.
            this.SheetWriter.Save(pageSize);
            Excel.Save();

            if (open) System.Diagnostics.Process.Start(this.ExcelFileName);
        }
    }
}
