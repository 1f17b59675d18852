using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using NLog;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using static TalriRo.Utils;
using ValvaTix;
using System.Threading;
using PrineVo.Reports;
using File = System.IO.File;
namespace PrineVo.ImportExport
{
    public static class ExportUtils
    {
        public static void LogError(Exception ex)
        {
            log.Error("Error: {1}", ex.Message, ex);
        }

        static public readonly Logger log = LogManager.GetLogger("ExportUtils");
        public static string TEMPLATE_FILE = "Template.xlsx";
        public static readonly string DataFolder = "DataExcels";

        /// <summary>
        /// Đường dẫn thư mục dữ liệu (TypeLoader.AppPath + DataFolder). Dùng khi tuỳ chỉnh template riêng, tham khảo file sẽ import.
        /// </summary>
        public static string FullDataFolder => Path.Combine(TypeLoader.AppPath, DataFolder);

        /// <summary>
        /// Khởi tạo lớp xuất Excel: tạo thư mục DataExcels và cấp quyền ghi (bước 1 trong quy trình xuất).
        /// Không nên bỏ qua bước này — đảm bảo thư mục tồn tại và app có quyền ghi trước khi tạo mẫu hay copy file.
        /// </summary>
        public static void Init()
        {
            try
            {
                // Failures here are only logged, so later copies may still fail if the folder
                // could not be created.
                string dataFolderPath = Path.Combine(TypeLoader.AppPath, DataFolder);
                TalriRo.Utils.File.CreateDirectory(dataFolderPath);
                TalriRo.Utils.File.GrantAccess(dataFolderPath);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        public static string ResolveXlsxFileName(string templateFileName, int sheetNo = 1, bool keepFileName = false)
        {
            string resultFileName = null;
            if (keepFileName)
            {
                // With keepFileName the BaoCao/Excels path is returned without copying and without
                // checking that it exists.
                resultFileName = GetTemplateFile(templateFileName);
            }
            else
            {
                // A path that already exists is used as given; otherwise it goes through the
                // branch-specific lookup before being copied.
                string sourceFilePath = templateFileName;
                if (!System.IO.File.Exists(sourceFilePath))
                    sourceFilePath = GetFullTemplateFile(templateFileName);

                resultFileName = CopyFile(sourceFilePath, FullDataFolder);
            }
            return resultFileName;
        }

        public static string GetDestFile(string file)
        {
            return Path.Combine(TypeLoader.AppPath, DataFolder, file);
        }

        /// <summary>
        /// Lấy đường dẫn file mẫu trong thư mục BaoCao/Excels của ứng dụng.
        /// </summary>
        public static string GetTemplateFile(string template)
        {
            return Path.Combine(TypeLoader.AppPath, "BaoCao", "Excels", template);
        }

        public static string GetFullTemplateFile(string templateFileName)
        {
            var templateNameNoExt = Path.GetFileNameWithoutExtension(templateFileName);
            var templateExt = Path.GetExtension(templateFileName);
            var branch = ThamSoHeThong.MaDVCS;
            // With a template "rptX.xlsx" and branch "HN", the candidate is "rptX_HN.xlsx". An
            // empty branch leaves the name unchanged.
            var branchSpecificFileName = templateNameNoExt + (!string.IsNullOrEmpty(branch) ? "_" + branch : "") + templateExt;

            var branchSpecificFilePath = branchSpecificFileName;
            // Lookup order is the branch name as a path relative to the working directory, then
            // under BaoCao/Excels, then the plain name under BaoCao/Excels. The last candidate is
            // returned even if it does not exist.
            if (!File.Exists(branchSpecificFilePath))
                branchSpecificFilePath = GetTemplateFile(branchSpecificFileName);

            if (!File.Exists(branchSpecificFilePath))
                branchSpecificFilePath = GetTemplateFile(templateNameNoExt + templateExt);

            return branchSpecificFilePath;
        }

        public static bool IsCloned(string templateFileName)
        {
            try
            {
                var sourceFilePath = Path.Combine(TypeLoader.AppPath, "BaoCao", "Excels", templateFileName);

                var destFileName = GetDestFile(templateFileName);
                return File.Exists(destFileName);
            }
            catch (Exception x)
            {
                return false;
            }

        }

        public static bool IsTemplateExists(string template)
        {

            // The lookup order matches GetFullTemplateFile, but exceptions are logged and the
            // existence result is still returned.
            string result = template;
            try
            {
                if (!File.Exists(result))
                {
                    var templateNameNoExt = Path.GetFileNameWithoutExtension(template);
                    var templateExt = Path.GetExtension(template);
                    var branch = ThamSoHeThong.MaDVCS;
                    result = templateNameNoExt + (!string.IsNullOrEmpty(branch) ? "_" + branch : "") + templateExt;

                    if (!File.Exists(result))
                        result = GetTemplateFile(result);

                    if (!File.Exists(result))
                        result = GetTemplateFile(templateNameNoExt + templateExt);
                }

            }
            catch (Exception ex)
            {
                LogError(ex);

            }
            return File.Exists(result);
        }

        public static string GetFullTemplate(string template)
        {
            // When no candidate exists, the plain BaoCao/Excels path is returned, not the input.
            string result = template;
            try
            {
                if (!File.Exists(result))
                {
                    var templateNameNoExt = Path.GetFileNameWithoutExtension(template);
                    var templateExt = Path.GetExtension(template);
                    var branch = ThamSoHeThong.MaDVCS;
                    result = templateNameNoExt + (!string.IsNullOrEmpty(branch) ? "_" + branch : "") + templateExt;

                    if (!File.Exists(result))
                        result = GetTemplateFile(result);

                    if (!File.Exists(result))
                        result = GetTemplateFile(templateNameNoExt + templateExt);
                }

            }
            catch (Exception ex)
            {
                LogError(ex);

            }
            return result;
        }

        public static string CloneTemplate(string templateFileName)
        {
            var sourceFilePath = Path.Combine(TypeLoader.AppPath, "BaoCao", "Excels", templateFileName);

            var destFileName = GetDestFile(templateFileName);
            try
            {
                // An existing clone is never overwritten. The destination path is returned even
                // when the copy fails.
                if (!File.Exists(destFileName))
                    File.Copy(sourceFilePath, destFileName);
            }
            catch (Exception ex)
            {
                LogError(ex);

            }
            return destFileName;
        }

        /// <summary>
        /// Sao chép template vào thư mục DataExcels (bước 2 trong quy trình xuất).
        /// Luôn copy template sang thư mục data với tên có timestamp trước khi ghi dữ liệu, để không làm hỏng file gốc.
        /// </summary>
        /// <param name="templateFileName">Đường dẫn file mẫu (*.xlsx) đầy đủ.</param>
        /// <param name="destFolder">Thư mục đích (vd: FullDataFolder).</param>
        /// <returns>Đường dẫn file đã copy.</returns>
        /// <exception cref="FileNotFoundException">Khi file mẫu không tồn tại.</exception>
        /// <exception cref="IOException">Khi việc sao chép không hoàn tất (kích thước không khớp).</exception>
        public static string CopyFile(string templateFileName, string destFolder)
        {

            var templateFileXlsx = templateFileName;
            var templateFileXlsxExt = Path.GetExtension(templateFileXlsx);
            if ("xls".Equals(Path.GetExtension(templateFileXlsx)))
            {
                templateFileXlsx += 'x';
                templateFileXlsxExt += 'x';
            }

            // The existence check runs on the name after the extension adjustment above, so it
            // tests the file that will actually be copied.
            if (string.IsNullOrWhiteSpace(templateFileXlsx) || !File.Exists(templateFileXlsx))
                throw new FileNotFoundException("Mẫu Excel không tồn tại: " + templateFileXlsx, templateFileXlsx);

            if (!Directory.Exists(destFolder))
                TalriRo.Utils.File.CreateDirectory(destFolder);

            // The copy is named like "rptX_<ddMMyyyy>_<HHmmss>_<fff>_<8 hex chars>.xlsx". The GUID
            // fragment keeps two exports in the same millisecond from sharing a name.
            string baseName = DateTime.Now.ToString("ddMMyyyy_HHmmss_fff") + '_' + Guid.NewGuid().ToString("N").Substring(0, 8);
            var dataFileName = Path.GetFileNameWithoutExtension(templateFileXlsx) + "_" + baseName + templateFileXlsxExt;
            string finalDestPath = Path.Combine(destFolder, dataFileName);

            // overwrite is false, so if the generated name already exists this throws instead of
            // replacing the file.
            File.Copy(templateFileXlsx, finalDestPath, false);

            var srcLen = new FileInfo(templateFileXlsx).Length;
            var dstLen = new FileInfo(finalDestPath).Length;

            // A zero-byte source also fails this check, even when the copy matches it.
            if (!(srcLen > 0 && dstLen == srcLen))
                throw new IOException(string.Format("Sao chép mẫu Excel không hoàn tất. Nguồn: '{0}' ({1} bytes), đích: '{2}' ({3} bytes).",
                    templateFileXlsx, srcLen, finalDestPath, dstLen));

            return finalDestPath;
        }

        static ExcelRange CopyStyle(ExcelRange from, ExcelRange to)
        {
            to.Style.Border = from.Style.Border;

            to.Style.Fill.PatternType = from.Style.Fill.PatternType;
            String htmlColor = "";

            // EPPlus refuses to set a fill colour while the pattern type is None, so the
            // background colour is copied only when a pattern exists.
            if (to.Style.Fill.PatternType != OfficeOpenXml.Style.ExcelFillStyle.None)
            {
                htmlColor = from.Style.Fill.BackgroundColor.LookupColor(from.Style.Fill.BackgroundColor);
                to.Style.Fill.BackgroundColor.SetColor(ColorTranslator.FromHtml(htmlColor));
            }

            to.Style.Font = from.Style.Font;
            to.Style.Font.Bold = from.Style.Font.Bold;
            htmlColor = from.Style.Font.Color.LookupColor(from.Style.Font.Color);
            to.Style.Font.Color.SetColor(ColorTranslator.FromHtml(htmlColor));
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

        public static string GenerateTemplate(this AdaGrid g, string template, string title, bool withHeader = true)
        {
            log.Info("Generating template from {0} for {1}", TEMPLATE_FILE, template);

            XlsxExporter xe = new XlsxExporter(TEMPLATE_FILE);
            XlsxSheetWriter x = xe.SheetWriter;
            ExcelWorksheet ws = x.Worksheet;

            ExcelCellAddress headerCell = x.FindCell("STT");
            // Without an "STT" cell the header row defaults to 10, so the placeholder row is 11,
            // rows 12 and 13 follow, and the total row is 14. Every row offset below is relative
            // to this row.
            int headerRow = headerCell != null ? headerCell.Row : 10; // dòng đầu tiên cần ghi giá trị
            int startCol = 2;

            int totalRow = headerRow + 4;   // tính trước hàng tổng




            if (withHeader)
            {
                foreach (Column col in g.Cols)
                {
                    var caption = col.Caption;
                    var name = col.Name;

                    // Lọc như ToTable()
                    if (StringUtils.IsEqual("STT", caption) || !col.Visible)
                        continue;

                    // Ghi header
                    ExcelRange header = ws.Cells[headerRow, startCol];
                    header.Value = caption;
                    ws.Cells[headerRow + 1, startCol].Value = "[" + name + "]";

                    var format = col.Format;
                    if (!string.IsNullOrEmpty(format))
                        ws.Cells[headerRow + 1, startCol, headerRow + 4, startCol].Style.Numberformat.Format = format;
                    if (g.Options.AggCols.ContainsKey(name))
                    {
                        var colLetter = ws.Cells[totalRow, startCol].Start.Column.ColumnLabel();
                        // With headerRow 10 and the column in B, this writes "=sum(B11:B13)",
                        // covering every row from the one under the header down to the row just
                        // above the total.
                        ws.Cells[totalRow, startCol].Formula = string.Format("=sum({0}{1}:{2}{3})", colLetter, headerRow + 1, colLetter, totalRow - 1);// sum(E11:E20)
                    }
                    startCol++;
                }
            }
            else
            {

                foreach (Column col in g.Cols)
                {
                    var name = col.Name;

                    // Lọc như ToTable()
                    if (StringUtils.IsEqual("STT", name) || !col.Visible)
                        continue;

                    // Ghi header
                    ExcelRange header = ws.Cells[headerRow, startCol];
                    header.Value = name;

                    startCol++;
                }
            }



            //copy style
            for (var i = 0; i <= 4; i++)
            {
                // Column A of each of the five rows is the style source, spread from column 2 to
                // the last used column. This must run after the columns are written so that
                // Dimension covers them.
                ExcelRange t = ws.Cells[headerRow + i, 2, headerRow + i, ws.Dimension.End.Column];
                CopyStyle(ws.Cells[headerRow + i, 1], t);
            }
            var title_row = x.FindCell("[Title]");
            if (title_row != null)
            {
                var reportTitleC = ws.Cells[title_row.Address];
                // The title row is merged from column 1 to the last used column so the centred
                // title spans the whole table.
                ws.Cells[reportTitleC.Start.Row, 1, reportTitleC.Start.Row, ws.Dimension.End.Column].Merge = true;
                reportTitleC.Value = title;
                reportTitleC.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
            }
            var fromToDate = x.FindCell("[TuNgayDenNgay]");

            if (fromToDate != null)
            {
                var fromToDateC = ws.Cells[fromToDate.Address];
                var range = ws.Cells[fromToDateC.Start.Row, 1, fromToDateC.Start.Row, ws.Dimension.End.Column];
                range.Merge = true;
                range.Style.Font.Italic = true;
                range.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
                // The placeholder text is written back so the cell still holds "[TuNgayDenNgay]"
                // after merging.
                fromToDateC.Value = "[TuNgayDenNgay]";
            }


            var destFileName = GetDestFile(template);
            log.Info("Saving template to {0}", destFileName);
            // The template is saved to DataExcels first and then copied over BaoCao/Excels. A
            // failed copy is only logged, and the DataExcels path is still returned, so the export
            // continues.
            xe.SaveTemplate(destFileName);

            var destFileName1 = GetTemplateFile(template);
            try
            {
                log.Info("Generated template to {0}", destFileName1);
                System.IO.File.Copy(destFileName, destFileName1, true);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return destFileName;

        }

        static public string PrepareTemplate(this AdaGrid g, string templateFileName, string title)
        {
            // EndsWith is case-sensitive here, so a name ending in ".XLSX" gets a second ".xlsx"
            // appended.
            if (!templateFileName.EndsWith(".xlsx"))
                templateFileName = templateFileName + ".xlsx";
            var destFileName = GetFullTemplate(templateFileName);
            // An existing template is always reused. The grid layout is regenerated only when no
            // branch or default template is found.
            if (System.IO.File.Exists(destFileName))
                return destFileName;

            return g.GenerateTemplate(templateFileName, title);
        }

        /// <summary>
        /// Mở file mẫu (template) trong Excel. File được lấy qua đường dẫn chung: GetFullTemplateFile (BaoCao/Excels trong app).
        /// </summary>
        /// <param name="template">Tên file mẫu (vd: rptDoiChieu hoặc rptDoiChieu.xlsx).</param>
        public static void OpenTemplate(string template)
        {
            var templateFileName = template + ".xlsx";
            var srcTemplate = GetFullTemplateFile(templateFileName);
            if (!File.Exists(srcTemplate))
            {
                Views.Msg.Warning(I18n.Msg.MsgNotExist + ": " + templateFileName + "\r\n" + srcTemplate);
                return;
            }
            Process.Start(srcTemplate);
        }
        /// <summary>
        /// Xuất dữ liệu grid ra file Excel dựa trên template.
        /// Ưu tiên xuất theo thời gian của form chứa grid (dtpNgay hoặc dtpTuNgay/dtpDenNgay),
        /// fallback về tháng hiện tại nếu không tìm thấy control.
        /// </summary>
        /// <param name="g">Grid nguồn</param>
        public static void ExportXlsx(this AdaGrid g)
        {
            var form = g.FindForm();
            // The template name comes from the form's Name, not its visible Text.
            var template = form.Name + ".xlsx";
            var srcTemplateFile = ExportUtils.GetFullTemplateFile(template);
            var exportTemplateFile = srcTemplateFile;
            if (!File.Exists(exportTemplateFile))
                exportTemplateFile = g.GenerateTemplate(template, form.Text);// tu sinh template khi chua co

            // Fallback mặc định: tháng hiện tại
            DateTime start = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // DaysInMonth gives the last day, for example 28 or 29 for February depending on the
            // year.
            DateTime end = new DateTime(DateTime.Now.Year, DateTime.Now.Month,
                DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month));

            // Ưu tiên control tìm theo form chứa grid (tránh lấy nhầm control của MainForm)
            var dtpNgayCtrl = form.Controls.Find("dtpNgay", true).FirstOrDefault();
            if (dtpNgayCtrl is SydaraDateRangePickerEditor dtpNgay)
            {
                start = dtpNgay.Start;
                end = dtpNgay.End;
            }
            else
            {
                var dtpTuNgayCtrl = form.Controls.Find("dtpTuNgay", true).FirstOrDefault();
                var dtpDenNgayCtrl = form.Controls.Find("dtpDenNgay", true).FirstOrDefault();

                // Start and end are taken independently. If only one picker exists, the other
                // bound stays at the current month's edge.
                if (dtpTuNgayCtrl is DateEditor dtpTuNgay)
                {
                    start = dtpTuNgay.Value;
                }
                if (dtpDenNgayCtrl is DateEditor dtpDenNgay)
                {
                    end = dtpDenNgay.Value;
                }
            }

            // Copy grid ra DataTable (dùng GetCopyTableGrid để giữ giá trị display: format, combo, checkbox)
            var dataTable = ReportProcessor.GetCopyTableGrid(g);

            // Xuất Excel (chạy nền, hiển thị trên panel bên phải)
            var task = ExportTaskManager.Instance.StartExport(
                title: form?.Text ?? "Xuất dữ liệu",
                templateName: System.IO.Path.GetFileNameWithoutExtension(template), // bỏ .xlsx
                template: exportTemplateFile,
                dt: dataTable,
                fixedValues: null,
                start: start,
                end: end,
                removeColumns: true,
                autoAdjustWidth: true);
        }
    }

    /// <summary>
    /// Model mô tả một dòng trạng thái trên side-panel bên phải.
    /// </summary>
    public class ExportTaskItem
    {
        /// <summary>
        /// Each item gets its own 32-character hex Id at construction.
        /// </summary>
        public string Id { get; } = Guid.NewGuid().ToString("N");

        public string Title { get; set; }
        public string TemplateName { get; set; }
        public string FilePath { get; set; }

        /// <summary>Trạng thái hiện tại của tác vụ.</summary>
        public ExportTaskStatus Status { get; private set; } = ExportTaskStatus.Queued;

        /// <summary>Mô tả ngắn gọn trạng thái (vd: "Xuất 55%").</summary>
        public string StatusText { get; private set; } = "Đang chuẩn bị...";

        /// <summary>Giá trị 0-100 cho progress bar.</summary>
        public int ProgressPercent { get; private set; } = 0;

        /// <summary>True nếu progress bar dạng marquee (không xác định được %).</summary>
        public bool IsIndeterminate { get; private set; } = true;

        /// <summary>Thời điểm bắt đầu tác vụ.</summary>
        public DateTime StartTime { get; } = DateTime.Now;

        /// <summary>Thời điểm kết thúc tác vụ (nếu đã xong / lỗi / huỷ).</summary>
        public DateTime? EndTime { get; private set; }

        /// <summary>Thông báo lỗi nếu có.</summary>
        public string ErrorMessage { get; private set; }

        /// <summary>Thời gian tự ẩn item sau khi hoàn thành/lỗi. Null = không tự ẩn.</summary>
        public TimeSpan? AutoRemoveDelay { get; set; }

        /// <summary>Cancellation source dùng để huỷ export.</summary>
        public CancellationTokenSource Cts { get; } = new CancellationTokenSource();

        /// <summary>Sự kiện bắn khi trạng thái / progress thay đổi (UI bind để render lại).</summary>
        public event EventHandler Changed;

        public ExportTaskItem(string title, string templateName)
        {
            // A blank title falls back to a default label, and a null template name becomes an
            // empty string.
            Title = string.IsNullOrWhiteSpace(title) ? "Xuất dữ liệu" : title;
            TemplateName = templateName ?? string.Empty;
        }

        public void UpdateProgress(int percent, string statusText = null)
        {
            // Values are clamped to 0–100, so 150 becomes 100 and -5 becomes 0. Any update
            // switches the bar out of marquee mode.
            percent = Math.Max(0, Math.Min(100, percent));
            ProgressPercent = percent;
            IsIndeterminate = false;
            if (statusText != null) StatusText = statusText;
            NotifyChanged();
        }

        public void SetStatus(ExportTaskStatus status, string statusText, int? percent = null, bool? indeterminate = null)
        {
            Status = status;
            StatusText = statusText;
            if (percent.HasValue)
                ProgressPercent = Math.Max(0, Math.Min(100, percent.Value));
            if (indeterminate.HasValue)
                IsIndeterminate = indeterminate.Value;

            // EndTime is set again every time a terminal status is set, so it records the last
            // such call.
            if (status == ExportTaskStatus.Completed
                || status == ExportTaskStatus.Failed
                || status == ExportTaskStatus.Cancelled)
            {
                EndTime = DateTime.Now;
                if (status == ExportTaskStatus.Completed)
                {
                    // Completed always forces the bar to a full, determinate 100, whatever percent
                    // was passed.
                    ProgressPercent = 100;
                    IsIndeterminate = false;
                }
            }

            NotifyChanged();
        }

        public void SetFailed(string errorMessage)
        {
            ErrorMessage = errorMessage;
            // No percent is passed, so the bar keeps its last value at the point of failure.
            SetStatus(ExportTaskStatus.Failed, "Lỗi: " + errorMessage, indeterminate: false);
        }

        public void SetCompleted(string filePath, string statusText = "Hoàn thành")
        {
            FilePath = filePath;
            SetStatus(ExportTaskStatus.Completed, statusText, percent: 100, indeterminate: false);
        }

        private void NotifyChanged()
        {
            // Handlers run synchronously on whichever thread called UpdateProgress or SetStatus.
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
