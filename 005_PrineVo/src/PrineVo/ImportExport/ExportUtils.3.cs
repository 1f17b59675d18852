/*
 * Locates Excel report templates, copies them into a per-application data folder, and exports an
 * AdaGrid's visible columns and rows to .xlsx through XlsxExporter. Templates live under the
 * application path in BaoCao/Excels, and a name is resolved by trying a variant suffixed with
 * ThamSoHeThong.MaDVCS before the plain name. When a form has no template, GenerateTemplate builds
 * one from Template.xlsx by writing column captions, bracketed field placeholders, number formats
 * and sum formulas, saves it to the data folder and copies it back into the template folder.
 * ExportXlsx ties these together: it resolves or generates the template, reads a date range from
 * the form, then fills and saves the workbook.
 */
using System;
using System.Linq;
using System.IO;
using TalriRo.Config;
using System.Windows.Forms;
using ValvaTix;
using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace PrineVo.ImportExport
{
    public static class ExportUtils
    {
        /// <summary>
        /// Shared logger used by LogError and by the template generation steps.
        /// </summary>
        public static readonly NLog.Logger log = NLog.LogManager.GetLogger("ExportUtils");
        /// <summary>
        /// Base workbook that GenerateTemplate opens when building a template from a grid; it is a
        /// public mutable field, so changing it affects every later generation.
        /// </summary>
        public static string TEMPLATE_FILE = "Template.xlsx";
        public static readonly string DataFolder = "DataExcels";
        /// <summary>
        /// Logs at error level; callers throughout this class use it to absorb failures instead of
        /// rethrowing them.
        /// </summary>
        public static void LogError(Exception ex)
        {
            log.Error("Error: {1}", ex.Message, ex);
        }
        /// <summary>
        /// Same folder that Init creates; ResolveXlsxFileName copies templates into it.
        /// </summary>
        public static string FullDataFolder
        {
            get
            {
                return Path.Combine(TypeLoader.AppPath, DataFolder);
            }
        }
        /// <summary>
        /// Creates the data folder and grants access to it; any failure is logged and ignored, so
        /// later copies into the folder can still fail on their own.
        /// </summary>
        public static void Init()
        {
            try
            {
                var datafolder = Path.Combine(TypeLoader.AppPath, DataFolder);
                TalriRo.Utils.File.CreateDirectory(datafolder);
                TalriRo.Utils.File.GrantAccess(datafolder);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        #region Copy
        /// <summary>
        /// With keepFileName, the template path under BaoCao/Excels is returned without checking
        /// that it exists, so the template itself gets written. Otherwise a path that already
        /// exists is used directly, any other name is resolved through GetFullTemplateFile, and the
        /// result is copied into the data folder under a timestamped name, leaving the template
        /// untouched.
        /// </summary>
        public static string ResolveXlsxFileName(string templateFileName, int sheetNo = 1, bool keepFileName = false)
        {
            string filename = null;
            if (keepFileName)
            {
                filename = GetTemplateFile(templateFileName);
            }
            else
            {
                var source = templateFileName;
                if (!File.Exists(source))
                    source = GetFullTemplateFile(templateFileName);
                filename = CopyFile(source, ExportUtils.FullDataFolder);
            }

            return filename;
        }

        /// <summary>
        /// Location of a file of this name inside the data folder, used as the clone location for
        /// templates.
        /// </summary>
        public static string GetDestFile(string file)
        {
            return Path.Combine(TypeLoader.AppPath, ExportUtils.DataFolder, file);
        }

        /// <summary>
        /// Builds the path under AppPath/BaoCao/Excels only; it does not check that the file
        /// exists.
        /// </summary>
        public static string GetTemplateFile(string template)
        {
            return Path.Combine(TypeLoader.AppPath, "BaoCao", "Excels", template);
        }

        /// <summary>
        /// Tries three candidates and returns the first that exists, or the last one tried if none
        /// do, so callers must still check existence. For "Report.xlsx" with MaDVCS "HN" the order
        /// is "Report_HN.xlsx" relative to the working directory, then
        /// BaoCao/Excels/Report_HN.xlsx, then BaoCao/Excels/Report.xlsx; with an empty MaDVCS the
        /// suffix is dropped.
        /// </summary>
        public static string GetFullTemplateFile(string templateFileName)
        {
            string filename = Path.GetFileNameWithoutExtension(templateFileName);
            string ex = Path.GetExtension(templateFileName);
            string code = ThamSoHeThong.MaDVCS;
            string file = filename + (!string.IsNullOrEmpty(code) ? "_" + code : "") + ex;
            if (!File.Exists(file))
                file = GetTemplateFile(file);
            if (!File.Exists(file))
                file = GetTemplateFile(filename + ex);
            return file;
        }

        /// <summary>
        /// True only when a copy with this name is already in the data folder; any exception, such
        /// as one from an invalid name, yields false.
        /// </summary>
        public static bool IsCloned(string templateFileName)
        {
            try
            {
                var src = Path.Combine(TypeLoader.AppPath, "BaoCao", "Excels", templateFileName);
                var destFile = ExportUtils.GetDestFile(templateFileName);
                return File.Exists(destFile);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same lookup as GetFullTemplateFile, except that a path which already exists is accepted
        /// first. An exception during the lookup is logged, and the final check is then made on
        /// whichever candidate was reached.
        /// </summary>
        public static bool IsTemplateExists(string template)
        {
            var file = template;
            try
            {
                if (!File.Exists(file))
                {
                    string filename = Path.GetFileNameWithoutExtension(template);
                    string ex = Path.GetExtension(template);
                    string code = ThamSoHeThong.MaDVCS;
                    file = filename + (!string.IsNullOrEmpty(code) ? "_" + code : "") + ex;
                    if (!File.Exists(file))
                        file = ExportUtils.GetTemplateFile(file);
                    if (!File.Exists(file))
                        file = ExportUtils.GetTemplateFile(filename + ex);
                }
            }
            catch (Exception ex)
            {
                ExportUtils.LogError(ex);
            }
            return File.Exists(file);
        }

        /// <summary>
        /// Resolves like IsTemplateExists but returns the candidate path instead of a flag; the
        /// path may not exist, which PrepareTemplate checks before falling back to generation.
        /// </summary>
        public static string GetFullTemplate(string template)
        {
            var file = template;
            try
            {
                if (!File.Exists(file))
                {
                    string filename = Path.GetFileNameWithoutExtension(template);
                    string ex = Path.GetExtension(template);
                    string code = ThamSoHeThong.MaDVCS;
                    file = filename + (!string.IsNullOrEmpty(code) ? "_" + code : "") + ex;
                    if (!File.Exists(file))
                        file = ExportUtils.GetTemplateFile(file);
                    if (!File.Exists(file))
                        file = ExportUtils.GetTemplateFile(filename + ex);
                }
            }
            catch (Exception ex)
            {
                ExportUtils.LogError(ex);
            }
            return file;
        }

        /// <summary>
        /// Copies from BaoCao/Excels into the data folder only when no copy is there yet, so an
        /// existing clone is never overwritten. Errors such as a missing source are logged, and the
        /// destination path is returned regardless.
        /// </summary>
        public static string CloneTemplate(string templateFileName)
        {
            var src = Path.Combine(TypeLoader.AppPath, "BaoCao", "Excels", templateFileName);
            var destFile = ExportUtils.GetDestFile(templateFileName);
            try
            {
                if (!File.Exists(destFile))
                {
                    File.Copy(src, destFile);
                }
            }
            catch (Exception ex)
            {
                ExportUtils.LogError(ex);
            }
            return destFile;
        }
        /// <summary>
        /// Copies into destFolder as the file name plus "_" plus a
        /// day-month-year_hour-minute-second stamp plus the extension, creating the folder if
        /// needed. Two copies made within the same second share a name, and the later one
        /// overwrites the earlier. A failed copy is logged and the path is still returned, so no
        /// file may exist behind it.
        /// </summary>
        public static string CopyFile(string templateFileName, string destFolder)
        {
            var srcfilename = templateFileName;
            var ext = Path.GetExtension(srcfilename);
            if ("xls".Equals(Path.GetExtension(srcfilename)))
            {
                srcfilename = srcfilename + "x";
                ext = ext + "x";
            }

            string strDate = DateTime.Now.ToString("ddMMyyyy_HHmmss");
            if (!Directory.Exists(destFolder))
                TalriRo.Utils.File.CreateDirectory(destFolder);
            var destfilename = Path.Combine(destFolder, Path.GetFileNameWithoutExtension(srcfilename) + "_" + strDate + ext);
            try
            {
                File.Copy(srcfilename, destfilename, true);
            }
            catch (Exception ex)
            {
                ExportUtils.LogError(ex);
            }
            return destfilename;
        }

        #endregion

        #region xlsx

        /// <summary>
        /// Copies borders, fill pattern, fill colour, font, alignment and the four border-side
        /// styles from one range to another. The fill colour is carried over only when the pattern
        /// is not None, and colours pass through the HTML colour string that LookupColor produces.
        /// </summary>
        static ExcelRange CopyStyle(ExcelRange from, ExcelRange to)
        {
            to.Style.Border = from.Style.Border;
            to.Style.Fill.PatternType = from.Style.Fill.PatternType;
            string htmlColor = "";
            if (to.Style.Fill.PatternType != ExcelFillStyle.None)
            {
                htmlColor = from.Style.Fill.BackgroundColor.LookupColor(from.Style.Fill.BackgroundColor);
                to.Style.Fill.BackgroundColor.SetColor(System.Drawing.ColorTranslator.FromHtml(htmlColor));
            }

            to.Style.Font = from.Style.Font;
            to.Style.Font.Bold = from.Style.Font.Bold;
            htmlColor = from.Style.Font.Color.LookupColor(from.Style.Font.Color);
            to.Style.Font.Color.SetColor(System.Drawing.ColorTranslator.FromHtml(htmlColor));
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
        /// Placeholders go in a five-row block starting at the row of the "STT" cell, or at row 10
        /// if there is none, with grid columns filled from column 2 onward.
        /// </summary>
        public static string GenerateTemplate(this AdaGrid g, string template, string title, bool withHeader = true)
        {
            log.Info("Generating template from {0} for {1}", TEMPLATE_FILE, template);
            var exporter = new XlsxExporter(TEMPLATE_FILE, 1);

            var xls = exporter.SheetWriter;

            var psheet = xls.Worksheet;

            var sttCell = xls.FindCell("STT");
            int row = sttCell?.Row ?? 10;
            int col = 2;
            // The fifth row of the block holds the sum formulas, and number formats cover the four
            // rows below the header.
            var aggRow = row + 4;

            // With a header, each column gets its caption in the header row and "[Name]" in the
            // next row. Without one, only the column names are written, with no placeholders,
            // formats or sums.
            if (withHeader)
            {
                foreach (C1.Win.C1FlexGrid.Column cs in g.Cols)
                {
                    var caption = cs.Caption;
                    var name = cs.Name;
                    // Columns captioned STT and hidden columns are skipped and do not advance col.
                    if (StringUtils.IsEqual("STT", caption) || !cs.Visible)
                    {
                        continue;
                    }
                    var cell = psheet.Cells[row, col];
                    cell.Value = caption;
                    psheet.Cells[row + 1, col].Value = "[" + name + "]";
                    var format = cs.Format;
                    if (!string.IsNullOrEmpty(format))
                    {
                        psheet.Cells[row + 1, col, row + 4, col].Style.Numberformat.Format = format;
                    }

                    if (g.Options.AggCols.ContainsKey(name))
                    {
                        // With the header on row 10, a summed column gets a formula in row 14 that
                        // sums rows 11 to 13 of the same column.
                        string colAlpha = XlsxExtensions.ColumnLabel(psheet.Cells[aggRow, col].Start.Column);
                        psheet.Cells[aggRow, col].Formula = $"=sum({colAlpha}{(row + 1)}:{colAlpha}{(aggRow - 1)})";
                    }
                    col++;
                }
            }
            else
            {
                foreach (C1.Win.C1FlexGrid.Column cs in g.Cols)
                {
                    var name = cs.Name;
                    if (StringUtils.IsEqual("STT", name) || !cs.Visible)
                    {
                        continue;
                    }
                    var cell = psheet.Cells[row, col];
                    cell.Value = name;
                    col++;
                }
            }

            // Each of the five rows takes the style of its column-1 cell across the new columns,
            // so column 1 of the base workbook must carry the intended header, detail and total
            // styling.
            for (int i = 0; i <= 4; i++)
            {
                var cellsTo = psheet.Cells[row + i, 2, row + i, psheet.Dimension.End.Column];
                CopyStyle(psheet.Cells[row + i, 1], cellsTo);
            }


            // The row of the "[Title]" cell is merged across all used columns, and the title is
            // written there and centred.
            var titleCell = xls.FindCell("[Title]");
            if (titleCell != null)
            {
                var cell = psheet.Cells[titleCell.Address];
                psheet.Cells[cell.Start.Row, 1, cell.Start.Row, psheet.Dimension.End.Column].Merge = true;
                cell.Value = title;
                cell.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
            }


            // The date-range row is merged, italicised and centred, and the "[TuNgayDenNgay]"
            // placeholder is written back into the cell.
            var cellTuNgayDenNgay = xls.FindCell("[TuNgayDenNgay]");
            if (cellTuNgayDenNgay != null)
            {
                var cell = psheet.Cells[cellTuNgayDenNgay.Address];
                var cellBefore = psheet.Cells[cell.Start.Row, 1, cell.Start.Row, psheet.Dimension.End.Column];
                cellBefore.Merge = true;
                cellBefore.Style.Font.Italic = true;
                cellBefore.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
                cell.Value = "[TuNgayDenNgay]";
            }

            // The template is saved into the data folder first, then copied over the one in
            // BaoCao/Excels so that later lookups find it. A failed copy is logged, and the
            // data-folder path is returned either way.
            var cloned = ExportUtils.GetDestFile(template);

            log.Info("Saving template to {0}", cloned);
            exporter.SaveTemplate(cloned);

            var srcTmpl = ExportUtils.GetTemplateFile(template);

            try
            {
                log.Info("Generated template to {0}", srcTmpl);
                File.Copy(cloned, srcTmpl, true);
            }
            catch (Exception ex)
            {
                ExportUtils.LogError(ex);
            }

            return cloned;
        }

        /// <summary>
        /// Appends ".xlsx" when it is missing, returns an existing template, and generates one from
        /// the grid only when the lookup finds no file.
        /// </summary>
        public static string PrepareTemplate(this AdaGrid g, string templateFileName, string title)
        {
            if(!templateFileName.EndsWith(".xlsx"))
                templateFileName += ".xlsx";
            var full = GetFullTemplate(templateFileName);
            if (File.Exists(full))
                return full;
            return g.GenerateTemplate(templateFileName, title);
        }

        /// <summary>
        /// Opens the resolved template with its associated application through the shell; when it
        /// is missing, shows a warning naming both the requested and the resolved path.
        /// </summary>
        public static void OpenTemplate(string template)
        {
            var strTemplate = template + ".xlsx";

            string fulltemplate = ExportUtils.GetFullTemplateFile(strTemplate);
            if (!File.Exists(fulltemplate))
            {
                Views.Msg.Warning($"{I18n.Msg.MsgNotExist}: {strTemplate}\r\n{fulltemplate}");
                return;
            }

            System.Diagnostics.Process.Start(fulltemplate);
        }

        /// <summary>
        /// The template is named after the form that holds the grid and is generated when absent;
        /// the grid must be on a form, because the form's Text and Name are read.
        /// </summary>
        public static void ExportXlsx(this AdaGrid g)
        {
            var form = g.FindForm();
            var title = form.Text;
            var vf = $"{form.Name}.xlsx";
            var template = ExportUtils.GetFullTemplateFile(vf);
            var templateExists = template;
            if (!File.Exists(templateExists))
                templateExists = GenerateTemplate(g, vf, title);

            // The range defaults to the current month, for example day 1 to day 30 in a 30-day
            // month, unless controls on the form replace it.
            DateTime dtTuNgay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            DateTime dtDenNgay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month));

            // A "dtpNgay" range picker of either type supplies both ends. Otherwise the
            // "dtpTuNgay" and "dtpDenNgay" date editors each replace only their own end, so a form
            // with just one of them keeps the month default for the other.
            var dpNgay = form.Controls.Find("dtpNgay", true)?.FirstOrDefault();
            var asDpNgay = dpNgay as DateRangePickerEditor;
            if (asDpNgay != null)
            {
                dtTuNgay = asDpNgay.Start;
                dtDenNgay = asDpNgay.End;
            }
            else
            {
                var aDpNgay = dpNgay as SydaraDateRangePickerEditor;
                if (aDpNgay != null)
                {
                    dtTuNgay = aDpNgay.Start;
                    dtDenNgay = aDpNgay.End;
                }
                else
                {
                    var dpTuNgay = form.Controls.Find("dtpTuNgay", true)?.FirstOrDefault();
                    var dpDenNgay = form.Controls.Find("dtpDenNgay", true)?.FirstOrDefault();
                    var asDpTuNgay = dpTuNgay as DateEditor;
                    if (asDpTuNgay != null)
                    {
                        dtTuNgay = asDpTuNgay.Value;
                    }
                    var asDpDenNgay = dpDenNgay as DateEditor;
                    if (asDpDenNgay != null)
                    {
                        dtDenNgay = asDpDenNgay.Value;
                    }
                }
            }

            // Header values from the request are written first, then the grid rows, and the
            // workbook is saved last with A4 page size.
            var exporter = new XlsxExporter(templateExists, 1);
            exporter.Export(new ExportRequest
            {
                dTuNgay = dtTuNgay,
                dDenNgay = dtDenNgay,
                HasNgayThangNam = true
            });

            exporter.ExportItems(g);
            exporter.Save(XlsxPageSize.A4, true);
        }

        #endregion
    }
}
