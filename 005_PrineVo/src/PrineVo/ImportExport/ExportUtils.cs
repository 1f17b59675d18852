/*
 * Finds, copies and generates Excel templates for exports, and starts exports from grids. A
 * template is looked up in a fixed order: the name as given, then the name with a MaDVCS suffix
 * relative to the working directory, then that suffixed name in the app's BaoCao/Excels folder,
 * then the plain name in that folder. Exports work on a fresh, uniquely named copy in the data
 * folder, never on the template itself. When no template exists, one is built from the grid's
 * visible columns on top of TEMPLATE_FILE. It is saved to the data folder and then copied into the
 * template folder, so later lookups find it.
 */
using static TalriRo.Utils;

using ValvaTix;



using NLog;

using OfficeOpenXml;
using OfficeOpenXml.Style;

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrineVo.ImportExport;
using static PrineVo.Views;
using PrineVo.Reports;
using File = System.IO.File;

namespace PrineVo.ImportExport
{
    public static class ExportUtils
    {
        public static readonly Logger log = LogManager.GetLogger("ExportUtils");

        public static void LogError(Exception ex)
        {
            log.Error("Error: {1}", ex.Message, ex);
        }

        /// <summary>
        /// Base workbook that GenerateTemplate opens. It is a settable static, so a change affects
        /// every later generation.
        /// </summary>
        public static string TEMPLATE_FILE = "Template.xlsx";
        public static readonly string DataFolder = "DataExcels";
        public static string FullDataFolder
        {
            get
            {
                // Each read creates the folder if it is missing, so callers can write into the
                // returned path right away.
                var f = TypeLoader.DataExcelsDir;
                System.IO.Directory.CreateDirectory(f);
                return f;
            }
        }

        /// <summary>
        /// Copies old data files from a DataExcels folder under AppPath into FullDataFolder. A
        /// marker file stops the copy from running again.
        /// </summary>
        public static void Init()
        {
            try
            {
                var destFolder = FullDataFolder;
                var legacyFolder = Path.Combine(TypeLoader.AppPath, DataFolder);
                var migrationMarker = Path.Combine(destFolder, ".legacy-copied");

                // Once the marker exists, this step is skipped on every later start.
                if (Directory.Exists(legacyFolder) && !File.Exists(migrationMarker))
                {
                    var allCopied = true;
                    foreach (var file in Directory.EnumerateFiles(legacyFolder))
                    {
                        var target = Path.Combine(destFolder, Path.GetFileName(file));
                        // Files already in the destination are never overwritten. On a retry,
                        // files copied earlier are skipped by this check.
                        if (!File.Exists(target))
                        {
                            try
                            {
                                File.Copy(file, target, false);
                            }
                            catch (Exception ex)
                            {
                                // One failed copy withholds the marker, so the next Init tries the
                                // remaining files again.
                                allCopied = false;
                                log.Warn("Could not copy old Excel data file {0}: {1}", file, ex.Message);
                            }
                        }
                    }

                    if (allCopied)
                    {
                        File.WriteAllText(migrationMarker, string.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other failure is only logged, so start-up goes on.
                LogError(ex);
            }
        }

        /// <summary>
        /// With keepFileName, returns the path in the template folder without copying it or
        /// checking that it exists. Otherwise it resolves the template and returns a new unique
        /// copy in the data folder.
        /// </summary>
        public static string ResolveXlsxFileName(string templateFileName, int sheetNo = 1, bool keepFileName = false)
        {
            string destFileName = null;
            if (keepFileName)
            {
                destFileName = GetTemplateFile(templateFileName);
            }
            else
            {
                string templateFile = templateFileName;
                // A name that is already an existing path is used as is. Otherwise the
                // MaDVCS-suffixed and plain lookups decide.
                if (!File.Exists(templateFile))
                {
                    templateFile = GetFullTemplateFile(templateFileName);
                }

                // CopyFile throws FileNotFoundException if the resolved template does not exist.
                destFileName = CopyFile(templateFile, FullDataFolder);
            }

            return destFileName;
        }

        public static string GetDestFile(string file)
        {
            // Only combines the path and does not check that the file exists.
            return Path.Combine(FullDataFolder, file);
        }

        public static string GetTemplateFile(string template)
        {
            return Path.Combine(TypeLoader.AppPath, "BaoCao", "Excels", template);
        }

        /// <summary>
        /// Example: with MaDVCS "HN", "Report.xlsx" tries "Report_HN.xlsx" relative to the working
        /// directory, then AppPath/BaoCao/Excels/Report_HN.xlsx, then
        /// AppPath/BaoCao/Excels/Report.xlsx. The last candidate is returned even if it is missing,
        /// so callers check File.Exists. Unlike GetFullTemplate, the name given is not tried first
        /// as a path.
        /// </summary>
        public static string GetFullTemplateFile(string templateFileName)
        {
            string f = Path.GetFileNameWithoutExtension(templateFileName);
            string ext = Path.GetExtension(templateFileName);
            string ma = ThamSoHeThong.MaDVCS;
            // With an empty MaDVCS, the first candidate is just the plain file name.
            var full = f + (!string.IsNullOrEmpty(ma) ? "_" + ma : "") + ext;

            if (!File.Exists(full))
            {
                full = GetTemplateFile(full);
            }

            if (!File.Exists(full))
            {
                full = GetTemplateFile(f + ext);
            }

            return full;
        }

        /// <summary>
        /// True when a file with the same name is already in the data folder. Any exception gives
        /// false.
        /// </summary>
        public static bool IsCloned(string templateFileName)
        {
            try
            {
                string source = Path.Combine(TypeLoader.AppPath, "BaoCao", "Excels", templateFileName);
                string dest = GetDestFile(templateFileName);
                return File.Exists(dest);
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Runs the same search as GetFullTemplate but reports whether the final candidate exists.
        /// After a logged exception, the candidate reached so far is still checked.
        /// </summary>
        public static bool IsTemplateExists(string template)
        {
            string src = template;
            try
            {
                if (!File.Exists(src))
                {
                    string f = Path.GetFileNameWithoutExtension(template);
                    string ext = Path.GetExtension(template);
                    string ma = ThamSoHeThong.MaDVCS;
                    src = f + (!string.IsNullOrEmpty(ma) ? "_" + ma : "") + ext;
                    if (!System.IO.File.Exists(src))
                    {
                        src = GetTemplateFile(src);
                    }

                    if (!System.IO.File.Exists(src))
                    {
                        src = GetTemplateFile(f + ext);
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

            return System.IO.File.Exists(src);
        }

        /// <summary>
        /// Returns the template as given if it exists as a path, otherwise the last lookup
        /// candidate. That candidate may not exist, and after a logged exception it may be an
        /// intermediate one.
        /// </summary>
        public static string GetFullTemplate(string template)
        {
            string src = template;
            try
            {
                if (!File.Exists(src))
                {
                    string f = Path.GetFileNameWithoutExtension(template);
                    string ext = Path.GetExtension(template);
                    string ma = ThamSoHeThong.MaDVCS;
                    src = f + (!string.IsNullOrEmpty(ma) ? "_" + ma : "") + ext;
                    if (!File.Exists(src))
                    {
                        src = GetTemplateFile(src);
                    }

                    if (!File.Exists(src))
                    {
                        src = GetTemplateFile(f + ext);
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

            return src;
        }

        /// <summary>
        /// Copies a template from BaoCao/Excels into the data folder under the same name, only if
        /// no copy is there yet. A later change to the template is therefore not picked up.
        /// </summary>
        public static string CloneTemplate(string templateFileName)
        {
            string templateFile = Path.Combine(TypeLoader.AppPath, "BaoCao", "Excels", templateFileName);
            string destFileName = GetDestFile(templateFileName);
            try
            {
                if (!File.Exists(destFileName))
                {
                    File.Copy(templateFile, destFileName);
                }
            }
            catch (Exception ex)
            {
                // Copy errors are only logged, so the returned path may not exist.
                LogError(ex);
            }

            return destFileName;
        }

        /// <summary>
        /// Copies the template into destFolder under a new unique name and checks the copy by size
        /// before returning its path.
        /// </summary>
        public static string CopyFile(string templateFileName, string destFolder)
        {
            var src = templateFileName;
            var ext = Path.GetExtension(src);
            if ("xls".Equals(Path.GetExtension(src)))
            {
                src = src + "x";
                ext = ext + "x";
            }

            // A missing or blank source throws here, before any folder is created or any file is
            // copied.
            if (string.IsNullOrWhiteSpace(src) || !File.Exists(src))
            {
                throw new FileNotFoundException("Mẫu Excel không tồn tại: " + src, src);
            }

            if (!Directory.Exists(destFolder))
            {
                TalriRo.Utils.File.CreateDirectory(destFolder);
            }

            // Thư mục dữ liệu có thể bị nhiều xuất Excel dùng chung; dấu thời gian hai phần
            // tránh trùng tên khi cùng lên tới millisecond trong lúc xử lý song song/retry.
            string uniqueName = DateTime.Now.ToString("ddMMyyyy_HHmmss_fff")
                + "_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The result looks like Report_ddMMyyyy_HHmmss_fff_xxxxxxxx.xlsx, where the last part
            // is the first 8 hex digits of a new GUID.
            var destFile = Path.Combine(destFolder,
                                        Path.GetFileNameWithoutExtension(src)
                                        + "_"
                                        + uniqueName
                                        + ext);

            // Overwrite is false, so a name clash raises IOException instead of replacing an
            // export in use.
            File.Copy(src, destFile, false);
            long sourceSize = new FileInfo(src).Length;
            long destinationSize = new FileInfo(destFile).Length;
            // An empty source or a copy whose length differs from the source throws. The caller
            // never receives a truncated template.
            if (sourceSize <= 0 || destinationSize != sourceSize)
            {
                throw new IOException(string.Format(
                    "Sao chép mẫu Excel không hoàn tất. Nguồn: '{0}' ({1} bytes), đích: '{2}' ({3} bytes).",
                    src, sourceSize, destFile, destinationSize));
            }

            return destFile;
        }

        /// <summary>
        /// Applies the border, fill, font and alignment of one cell to a whole range and returns
        /// that range. The background colour is copied only when the fill pattern is not None.
        /// Colours pass through LookupColor and then ColorTranslator.FromHtml.
        /// </summary>
        private static ExcelRange CopyStyle(ExcelRange from, ExcelRange to)
        {
            to.Style.Border = from.Style.Border;
            to.Style.Fill.PatternType = from.Style.Fill.PatternType;
            String clr = "";
            if (to.Style.Fill.PatternType != ExcelFillStyle.None)
            {
                clr = from.Style.Fill.BackgroundColor.LookupColor(from.Style.Fill.BackgroundColor);
                to.Style.Fill.BackgroundColor.SetColor(ColorTranslator.FromHtml(clr));
            }

            to.Style.Font = from.Style.Font;
            to.Style.Font.Bold = from.Style.Font.Bold;
            clr = from.Style.Font.Color.LookupColor(from.Style.Font.Color);
            to.Style.Font.Color.SetColor(ColorTranslator.FromHtml(clr));
            to.Style.Font.Italic = from.Style.Font.Italic;
            to.Style.Font.Name = from.Style.Font.Name;
            to.Style.VerticalAlignment = from.Style.VerticalAlignment;
            to.Style.HorizontalAlignment = from.Style.HorizontalAlignment;
            to.Style.Border.Top.Style = from.Style.Border.Top.Style;
            to.Style.Border.Right.Style = from.Style.Border.Right.Style;
            to.Style.Border.Bottom.Style = from.Style.Border.Bottom.Style;
            to.Style.Border.Left.Style = from.Style.Border.Left.Style;
            return to;
        }

        /// <summary>
        /// Describes one grid column independently of the grid type. Sum marks columns that get a
        /// total formula.
        /// </summary>
        private sealed class TemplateColumn
        {
            public string Name;
            public string Caption;
            public string Format;
            public bool Sum;
        }

        /// <summary>
        /// Takes visible columns in Cols order. A column is summed when its name is a key in
        /// AggCols.
        /// </summary>
        public static string GenerateTemplate(this AdaGrid g, string template, string title, bool withHeader = true)
        {
            var cols = new List<TemplateColumn>();
            foreach (C1.Win.C1FlexGrid.Column c in g.Cols)
            {
                if (!c.Visible)
                {
                    continue;
                }

                cols.Add(new TemplateColumn
                {
                    Name = c.Name,
                    Caption = c.Caption,
                    Format = c.Format,
                    Sum = g.Options.AggCols.ContainsKey(c.Name)
                });
            }
            return GenerateTemplate(cols, template, title, withHeader);
        }

        public static string GenerateTemplate(this FlatGrid g, string template, string title, bool withHeader = true)
        {
            // Orders by DisplayIndex, so the template follows the on-screen column order rather
            // than the collection order.
            var cols = g.Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible)
                .OrderBy(c => c.DisplayIndex)
                .Select(c => new TemplateColumn
                {
                    Name = c.Name,
                    Caption = c.HeaderText,
                    Format = c.DefaultCellStyle.Format,
                    Sum = g.IsAggCol(c.Name)
                }).ToList();
            return GenerateTemplate(cols, template, title, withHeader);
        }

        /// <summary>
        /// Lays out a header block under the STT cell of the base workbook, styles five rows from
        /// column 1, fills the title and date placeholders, and saves the result.
        /// </summary>
        private static string GenerateTemplate(IList<TemplateColumn> cols, string template, string title, bool withHeader)
        {
            log.Info("Generating template from {0} for {1}", TEMPLATE_FILE, template);

            //create a initial exporter
            var exporter = new XlsxExporter(TEMPLATE_FILE);
            var sw = exporter.SheetWriter;
            var ws = sw.Worksheet;

            //search [STT] cell in excel template
            var cellPos = sw.FindCell("STT");
            // Uses the row of the STT cell, or row 10 when the base workbook has none.
            int row = cellPos?.Row ?? 10; //start point = 10 by default if [STT] doesn't exist
            // Column 1 holds STT, so grid columns start at column 2.
            int col = 2;     //start column = 2

            // Example: with row 10, captions go on row 10, field markers on row 11, number formats
            // on rows 11 to 14, and each summed column gets =sum(C11:C13) on row 14.
            int lastRow = row + 4; //max detail row template Excel

            //insert column headers template
            if (withHeader)
            {
                foreach (var c in cols)
                {
                    var caption = c.Caption;
                    var name = c.Name;
                    // An STT column in the grid is skipped, because the base workbook already
                    // supplies column 1.
                    if (StringUtils.IsEqual("STT", caption))
                    {
                        continue;
                    }

                    var cell = ws.Cells[row, col];
                    cell.Value = caption;

                    //ghi lại tên field trên dòng tiếp theo để sử dụng khi import dữ liệu
                    ws.Cells[row + 1, col].Value = "[" + name + "]";

                    //gán style number nếu là trường số
                    var format = c.Format;
                    if (!string.IsNullOrEmpty(format))
                    {
                        // The format also covers the total row, so totals display like the detail
                        // values.
                        ws.Cells[row + 1, col, row + 4, col].Style.Numberformat.Format = format;
                    }

                    //gán công thức tính tổng cho trường cần tính tổng
                    if (c.Sum)
                    {
                        // colLabel supplies the column part of the A1 references in the sum
                        // formula.
                        var colLabel = ws.Cells[lastRow, col].Start.Column.ColumnLabel();
                        ws.Cells[lastRow, col].Formula = string.Format("=sum({0}{1}:{2}{3})", colLabel, row + 1, colLabel, lastRow - 1);
                    }

                    // col advances only for written columns, so skipped STT columns leave no gap.
                    col++;
                }
            }
            else
            {
                //không chèn tiêu đề cột
                foreach (var c in cols)
                {
                    var name = c.Name;
                    // Without headers, field names go straight onto the header row. STT is matched
                    // by name, and no markers, formats or sums are added.
                    if (StringUtils.IsEqual("STT", name))
                    {
                        continue;
                    }

                    var cell = ws.Cells[row, col];
                    cell.Value = name;  //sử dụng tên field thay thế caption

                    col++;
                }
            }

            //copy style for detail row
            for (int r = 0; r <= 4; r++)
            {
                // Each of the five rows takes its column-1 style across columns 2 to the last used
                // column.
                var destRange = ws.Cells[row + r, 2, row + r, ws.Dimension.End.Column];
                CopyStyle(ws.Cells[row + r, 1], destRange); //use [STT] cell style to dest cell style
            }

            //insert title if have [Title] placeholder
            var titlePos = sw.FindCell("[Title]");
            if (titlePos != null)
            {
                var titleCell = ws.Cells[titlePos.Address];
                // The title row is merged across the full used width before the title is written
                // and centred.
                ws.Cells[titleCell.Start.Row, 1, titleCell.Start.Row, ws.Dimension.End.Column].Merge = true;
                titleCell.Value = title;
                titleCell.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
            }

            //insert datetime range if have [TuNgayDenNgay] placeholder
            var datePos = sw.FindCell("[TuNgayDenNgay]");
            if (datePos != null)
            {
                var dateCell = ws.Cells[datePos.Address];
                var r = ws.Cells[dateCell.Start.Row, 1, dateCell.Start.Row, ws.Dimension.End.Column];
                r.Merge = true;
                r.Style.Font.Italic = true;
                r.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;

                // Writes the placeholder text back so the merged, italic cell still carries it in
                // the saved template.
                dateCell.Value = "[TuNgayDenNgay]";
            }

            var destFile = GetDestFile(template);
            log.Info("Saving template to {0}", destFile);
            //save template to disk
            exporter.SaveTemplate(destFile);

            var existTemplate = GetTemplateFile(template);
            try
            {
                log.Info("Generated template to {0}", existTemplate);
                // Overwrites the copy in the template folder, so the next lookup by plain name
                // finds this template. A failure is only logged, and the data-folder path is still
                // returned.
                File.Copy(destFile, existTemplate, true);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

            return destFile;
        }

        public static string PrepareTemplate(this AdaGrid g, string templateFileName, string title)
        {
            // The check is case-sensitive, so "A.XLSX" becomes "A.XLSX.xlsx".
            if (!templateFileName.EndsWith(".xlsx"))
            {
                templateFileName = templateFileName + ".xlsx";
            }

            // Returns an existing template unchanged. Otherwise one is generated from the grid
            // with headers.
            var templateFile = GetFullTemplate(templateFileName);
            if (File.Exists(templateFile))
            {
                return templateFile;
            }

            return GenerateTemplate(g, templateFileName, title);
        }

        public static string PrepareTemplate(this FlatGrid g, string templateFileName, string title)
        {
            // Same rule as the AdaGrid overload: append .xlsx, reuse an existing template, or
            // generate one.
            if (!templateFileName.EndsWith(".xlsx"))
            {
                templateFileName = templateFileName + ".xlsx";
            }

            var templateFile = GetFullTemplate(templateFileName);
            if (File.Exists(templateFile))
            {
                return templateFile;
            }

            return GenerateTemplate(g, templateFileName, title);
        }

        public static void OpenTemplate(string template)
        {
            // .xlsx is always appended, so callers pass the name without an extension.
            string templateName = template + ".xlsx";

            string templateFile = GetFullTemplateFile(templateName);
            if (!File.Exists(templateFile))
            {
                // The warning shows both the missing name and the last path searched.
                Views.Msg.Warning(I18n.Msg.MsgNotExist + ": " + templateName + "\r\n" + templateFile, null);
                return;
            }

            Process.Start(templateFile);
        }

        public static void ExportXlsx(this AdaGrid g, string fileName = null)
        {
            var f = g.FindForm();
            // The template is named after the form's Name, and a generated template is titled with
            // the form's Text.
            var templateName = f.Name + ".xlsx";
            var templateFile = GetFullTemplateFile(templateName);
            var source = templateFile;
            if (!File.Exists(source))
            {
                source = g.GenerateTemplate(templateName, f.Text);
            }

            // The default range is the current month, from the 1st to its last day, for example 1
            // to 30 for a 30-day month.
            DateTime startDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            DateTime endDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month));

            // A dtpNgay range picker takes priority. Otherwise dtpTuNgay and dtpDenNgay each
            // replace their end of the range only if present.
            var ctrlDate = f.Controls.Find("dtpNgay", true)?.FirstOrDefault();
            if (ctrlDate is SydaraDateRangePickerEditor drpe)
            {
                startDate = drpe.Start;
                endDate = drpe.End;
            }
            else
            {
                var ctrlFromDate = f.Controls.Find("dtpTuNgay", true)?.FirstOrDefault();
                var ctrlToDate = f.Controls.Find("dtpDenNgay", true)?.FirstOrDefault();
                if (ctrlFromDate is DateEditor deFromDate)
                {
                    startDate = deFromDate.Value;
                }

                if (ctrlToDate is DateEditor deToDate)
                {
                    endDate = deToDate.Value;
                }
            }

            // The data handed to the export is a table built from the grid at this moment, so
            // later grid edits do not change it.
            var copyTable = ReportProcessor.GetCopyTableGrid(g);

            // The export is only queued. This method returns before the file is written, and
            // progress and the result are reported through the task item. A given fileName is
            // where the file is written; without one it goes to the data folder.
            ExportTaskManager.Instance.StartExport(f?.Text ?? "Xuất dữ liệu", Path.GetFileNameWithoutExtension(templateName), source, copyTable, null, startDate, endDate,
                targetFolder: Path.GetDirectoryName(fileName), targetFileName: Path.GetFileName(fileName));
        }

        /// <summary>
        /// Does nothing for a null grid. Otherwise it asks for a path and writes the file at once
        /// through ExportToExcel, without any template or export queue.
        /// </summary>
        public static void ExportXlsx(this FlatGrid fg)
        {
            if (fg == null) return;

            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = "Excel Files (*.xlsx)|*.xlsx";
                var f = fg.FindForm();
                // The default name is the form's Name (or "Export") plus a yyyyMMdd_HHmmss
                // timestamp.
                sfd.FileName = (f?.Name ?? "Export") + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".xlsx";

                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    fg.ExportToExcel(sfd.FileName);
                }
            }
        }
    }
}
