/*
 * Builds Excel report templates from an AdaGrid's visible columns, resolves which template file to
 * use for the current tenant, and exports grid data through ValvaTix.XlsxExporter. Template lookup
 * tries a tenant-suffixed name (ThamSoHeThong.MaDVCS) before the plain name under
 * BaseDir/BaoCao/Excels, while generated templates, clones and the GetDestFile paths live under
 * BaseDir/DataExcels. ExportXlsx ties these together: it resolves the form's template, generates
 * one from the grid when none exists, then fills it with a date range and the grid's table. Most
 * file errors are logged through Msg.LogError rather than thrown, so callers get a path back even
 * when a copy failed.
 */
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Common.ImportExports
{
  public static class ExportUtils
  {
    public static readonly string DataFolder = "DataExcels";

    public static string FullDataFolder {
      get {
        return Path.Combine(GlobalEnv.BaseDir, ExportUtils.DataFolder);
      }
    }

    /// <summary>
    /// Creates the DataExcels folder that GetDestFile, CloneTemplate and GenerateTemplate write
    /// into, and grants access on it; any failure is logged and swallowed, so callers are not told
    /// the folder may be missing.
    /// </summary>
    public static void Init()
    {
      try
      {
        string path = Path.Combine(GlobalEnv.BaseDir, ExportUtils.DataFolder);
        TalriRo.Utils.File.CreateDirectory(path);
        TalriRo.Utils.File.GrantAccess(path);
      }
      catch (Exception ex)
      {
        Msg.LogError(ex);
      }
    }

    public static string GetDestFile(string file)
    {
      return Path.Combine(GlobalEnv.BaseDir, ExportUtils.DataFolder, file);
    }

    public static string GetTemplateFile(string template)
    {
      return Path.Combine(GlobalEnv.BaseDir, "BaoCao", "Excels", template);
    }

    /// <summary>
    /// Tries three candidates in order and returns the last one even if it does not exist, so
    /// callers must check File.Exists. With "Report.xlsx" and MaDVCS "X1": "Report_X1.xlsx"
    /// relative to the working directory, then BaseDir/BaoCao/Excels/Report_X1.xlsx, then
    /// BaseDir/BaoCao/Excels/Report.xlsx. An empty MaDVCS drops the "_" suffix, so the first two
    /// candidates use the plain name. Any directory part of the input is lost, since only the name
    /// and extension are kept.
    /// </summary>
    public static string GetFullTemplateFile(string templateFileName)
    {
      string withoutExtension = Path.GetFileNameWithoutExtension(templateFileName);
      string extension = Path.GetExtension(templateFileName);
      string tenantServerCode = ThamSoHeThong.MaDVCS;
      string path = withoutExtension + (!string.IsNullOrEmpty(tenantServerCode) ? "_" + tenantServerCode : "") + extension;
      if (!File.Exists(path))
        path = ExportUtils.GetTemplateFile(path);
      if (!File.Exists(path))
        path = ExportUtils.GetTemplateFile(withoutExtension + extension);
      return path;
    }

    public static bool IsCloned(string templateFileName)
    {
      try
      {
        string templateFile = Path.Combine(GlobalEnv.BaseDir, "BaoCao", "Excels", templateFileName);
        string dest = ExportUtils.GetDestFile(templateFileName);
        return File.Exists(dest);
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Unlike GetFullTemplateFile, the input is first tested as given, so a full path to an
    /// existing file is accepted without the tenant lookup; the result is File.Exists on whichever
    /// candidate was reached, even after a logged exception.
    /// </summary>
    public static bool IsTemplateExists(string template)
    {
      string path = template;
      try
      {
        if (!File.Exists(path))
        {
          string withoutExtension = Path.GetFileNameWithoutExtension(template);
          string extension = Path.GetExtension(template);
          string tenantServerCode = ThamSoHeThong.MaDVCS;
          path = withoutExtension + (!string.IsNullOrEmpty(tenantServerCode) ? "_" + tenantServerCode : "") + extension;
          if (!File.Exists(path))
            path = ExportUtils.GetTemplateFile(path);
          if (!File.Exists(path))
            path = ExportUtils.GetTemplateFile(withoutExtension + extension);
        }
      }
      catch (Exception ex)
      {
        Msg.LogError(ex);
      }
      return File.Exists(path);
    }

    /// <summary>
    /// Same resolution as IsTemplateExists but returns the path reached, existing or not;
    /// PrepareTemplate relies on checking it afterwards.
    /// </summary>
    public static string GetFullTemplate(string template)
    {
      string path = template;
      try
      {
        if (!File.Exists(path))
        {
          string withoutExtension = Path.GetFileNameWithoutExtension(template);
          string extension = Path.GetExtension(template);
          string tenantServerCode = ThamSoHeThong.MaDVCS;
          path = withoutExtension + (!string.IsNullOrEmpty(tenantServerCode) ? "_" + tenantServerCode : "") + extension;
          if (!File.Exists(path))
            path = ExportUtils.GetTemplateFile(path);
          if (!File.Exists(path))
            path = ExportUtils.GetTemplateFile(withoutExtension + extension);
        }
      }
      catch (Exception ex)
      {
        Msg.LogError(ex);
      }
      return path;
    }

    /// <summary>
    /// An existing copy in DataExcels is never overwritten, so edits made to the clone survive
    /// later calls; the destination path is returned even when the copy failed and was only logged.
    /// </summary>
    public static string CloneTemplate(string templateFileName)
    {
      string sourceFile = Path.Combine(GlobalEnv.BaseDir, "BaoCao", "Excels", templateFileName);
      string dest = ExportUtils.GetDestFile(templateFileName);
      try
      {
        if (!File.Exists(dest))
          File.Copy(sourceFile, dest);
      }
      catch (Exception ex)
      {
        Msg.LogError(ex);
      }
      return dest;
    }

    public static string CopyFile(string templateFileName, string destFolder)
    {
      string sourcePath = templateFileName;
      string extension = Path.GetExtension(sourcePath);
      if (Path.GetExtension(sourcePath) == "xls")
      {
        sourcePath += "x";
        extension += "x";
      }
      // The timestamp is to the second and File.Copy overwrites, so two copies of the same file
      // within one second share a name and the later replaces the earlier.
      string timestamp = DateTime.Now.ToString("ddMMyyyy_HHmmss");
      if (!Directory.Exists(destFolder))
        TalriRo.Utils.File.CreateDirectory(destFolder);
      string destFile = Path.Combine(destFolder, Path.GetFileNameWithoutExtension(sourcePath) + "_" + timestamp + extension);
      try
      {
        File.Copy(sourcePath, destFile, true);
      }
      catch (Exception ex)
      {
        Msg.LogError(ex);
      }
      return destFile;
    }

    /// <summary>
    /// Copies border, fill, font and alignment from one cell onto a range. The background color is
    /// read only when the copied pattern is not None, since a cell with no fill pattern has no fill
    /// color to apply; colors go through LookupColor into an HTML color string and back via
    /// ColorTranslator.FromHtml.
    /// </summary>
    private static ExcelRange CopyStyle(ExcelRange @from, ExcelRange to)
    {
      to.Style.Border = @from.Style.Border;
      to.Style.Fill.PatternType = @from.Style.Fill.PatternType;
      string color = "";
      if (to.Style.Fill.PatternType != ExcelFillStyle.None)
      {
        color = @from.Style.Fill.BackgroundColor.LookupColor(@from.Style.Fill.BackgroundColor);
        to.Style.Fill.BackgroundColor.SetColor(ColorTranslator.FromHtml(color));
      }
      to.Style.Font = @from.Style.Font;
      to.Style.Font.Bold = @from.Style.Font.Bold;
      color = @from.Style.Font.Color.LookupColor(@from.Style.Font.Color);
      to.Style.Font.Color.SetColor(ColorTranslator.FromHtml(color));
      to.Style.Font.Italic = @from.Style.Font.Italic;
      to.Style.Font.Name = @from.Style.Font.Name;
      to.Style.VerticalAlignment = @from.Style.VerticalAlignment;
      to.Style.HorizontalAlignment = @from.Style.HorizontalAlignment;
      to.Style.Border.Top.Style = @from.Style.Border.Top.Style;
      to.Style.Border.Right.Style = @from.Style.Border.Right.Style;
      to.Style.Border.Bottom.Style = @from.Style.Border.Bottom.Style;
      to.Style.Border.Left.Style = @from.Style.Border.Left.Style;
      return to;
    }

    /// <summary>
    /// Builds a template from Template.xlsx when it resolves, else from a blank workbook, and saves
    /// it to DataExcels under the given name. The header row is the row of the "STT" cell, or 10
    /// when none is found; grid columns start at column 2, leaving column 1 to the STT column, and
    /// grid columns captioned "STT" are skipped.
    /// </summary>
    public static string GenerateTemplate(
      this AdaGrid g,
      string template,
      string title,
      bool withHeader = true)
    {
      ValvaTix.XlsxExporter exporter;
      if (ExportUtils.IsTemplateExists(ExportUtils.TEMPLATE_FILE))
        exporter = new ValvaTix.XlsxExporter(ExportUtils.TEMPLATE_FILE, 1, true);
      else
        exporter = new ValvaTix.XlsxExporter("", 1, true);
      ExcelWorksheet worksheet = exporter.Reader.Worksheet;
      ExcelCellAddress sttCell = exporter.Reader.FindCell("STT");
      int headerRow = sttCell != null ? sttCell.Row : 10;
      int col = 2;
      // With withHeader, the layout per column is caption at headerRow, the "[name]" binding cell
      // at headerRow+1, and a sum at headerRow+4; e.g. headerRow 10 with column label L gives
      // =sum(L11:L13) in row 14.
      int totalRow = headerRow + 4;
      if (withHeader)
      {
        foreach (Column column in g.Cols)
        {
          string caption = column.Caption;
          string name = column.Name;
          if (!StringUtils.IsEqual("STT", caption) && column.Visible)
          {
            ((ExcelRangeBase) worksheet.Cells[headerRow, col]).Value = (object) caption;
            ((ExcelRangeBase) worksheet.Cells[headerRow + 1, col]).Value = (object) ("[" + name + "]");
            string format = column.Format;
            if (!string.IsNullOrEmpty(format))
              ((ExcelRangeBase) worksheet.Cells[headerRow + 1, col, headerRow + 4, col]).Style.Numberformat.Format = format;
            if (g.Options.AggCols.ContainsKey(name))
            {
              string columnLabel = ValvaTix.XlsxExtensions.ColumnLabel(worksheet.Cells[totalRow, col].Start.Column);
              ((ExcelRangeBase) worksheet.Cells[totalRow, col]).Formula = string.Format("=sum({0}{1}:{2}{3})", (object) columnLabel, (object) (headerRow + 1), (object) columnLabel, (object) (totalRow - 1));
            }
            ++col;
          }
        }
      }
      else
      {
        // Without header captions only the field names are written, and "STT" is matched against
        // the column name instead of the caption.
        foreach (Column column in g.Cols)
        {
          string name = column.Name;
          if (!StringUtils.IsEqual("STT", name) && column.Visible)
          {
            ((ExcelRangeBase) worksheet.Cells[headerRow, col]).Value = (object) name;
            ++col;
          }
        }
      }
      // Column 1 serves as the style model: each of the five rows from headerRow to the total row
      // gets column 1's style across to the last used column, so the new columns look like the
      // template's first one.
      for (int offset = 0; offset <= 4; ++offset)
      {
        ExcelRange excelRange = worksheet.Cells[headerRow + offset, 2, headerRow + offset, worksheet.Dimension.End.Column];
        ExportUtils.CopyStyle(worksheet.Cells[headerRow + offset, 1], excelRange);
      }
      // The title and the "[TuNgayDenNgay]" placeholder rows are merged from column 1 to the last
      // used column so they center over the columns just added; "[TuNgayDenNgay]" is written back
      // as text for the exporter to fill later.
      ExcelCellAddress titleCell = exporter.Reader.FindCell("[Title]");
      if (titleCell != null)
      {
        ExcelRange cell = worksheet.Cells[titleCell.Address];
        ((ExcelRangeBase) worksheet.Cells[cell.Start.Row, 1, cell.Start.Row, worksheet.Dimension.End.Column]).Merge = true;
        ((ExcelRangeBase) cell).Value = (object) title;
        ((ExcelRangeBase) cell).Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
      }
      ExcelCellAddress dateRangeCell = exporter.Reader.FindCell("[TuNgayDenNgay]");
      if (dateRangeCell != null)
      {
        ExcelRange cell = worksheet.Cells[dateRangeCell.Address];
        ExcelRange excelRange = worksheet.Cells[cell.Start.Row, 1, cell.Start.Row, worksheet.Dimension.End.Column];
        ((ExcelRangeBase) excelRange).Merge = true;
        ((ExcelRangeBase) excelRange).Style.Font.Italic = true;
        ((ExcelRangeBase) excelRange).Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
        ((ExcelRangeBase) cell).Value = (object) "[TuNgayDenNgay]";
      }
      string destFile = ExportUtils.GetDestFile(template);
      exporter.Reader.SaveTemplate(destFile);
      return destFile;
    }

    /// <summary>
    /// An existing template, resolved by GetFullTemplate, is returned unchanged; only when none
    /// resolves is one generated from the grid with headers.
    /// </summary>
    public static string PrepareTemplate(
      this AdaGrid g,
      string templateFileName,
      string title)
    {
      if (!templateFileName.EndsWith(".xlsx"))
        templateFileName += ".xlsx";
      string fullTemplate = ExportUtils.GetFullTemplate(templateFileName);
      if (File.Exists(fullTemplate))
        return fullTemplate;
      return g.GenerateTemplate(templateFileName, title, true);
    }

    /// <summary>
    /// Opens the resolved template with the shell's default handler for the file type; when it is
    /// missing the warning shows both the requested name and the last path tried.
    /// </summary>
    public static void OpenTemplate(string template)
    {
      string templateFileName = template + ".xlsx";
      string fullTemplateFile = ExportUtils.GetFullTemplateFile(templateFileName);
      if (!File.Exists(fullTemplateFile))
      {
        Msg.Warning(I18n.Msg.MsgNotExist + ": " + templateFileName + "\r\n" + fullTemplateFile);
      }
      else
      {
        System.Diagnostics.Process.Start(fullTemplateFile);
      }
    }

    private static string TEMPLATE_FILE = "Template.xlsx";

    /// <summary>
    /// The template is named after the form's Name and titled with its Text. The date range
    /// defaults to the whole current month, e.g. day 1 to day 30 in a 30-day month, and is replaced
    /// by the values of controls named "dtpTuNgay" and "dtpDenNgay" when they are found anywhere on
    /// the form as AdaDateTimePicker. The request fields are set first, then the grid's Table is
    /// written and the workbook saved.
    /// </summary>
    public static void ExportXlsx(this AdaGrid g)
    {
      Form clientForm = g.FindForm();
      string templateFileName = clientForm.Name + ".xlsx";
      string fullTemplateFile = ExportUtils.GetFullTemplateFile(templateFileName);
      string file = fullTemplateFile;
      if (!File.Exists(file))
        file = g.GenerateTemplate(templateFileName, clientForm.Text, true);
      DateTime fromDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
      DateTime toDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month));
      AdaDateTimePicker dtpFrom = clientForm.Controls.Find("dtpTuNgay", true).FirstOrDefault<Control>() as AdaDateTimePicker;
      AdaDateTimePicker dtpTo = clientForm.Controls.Find("dtpDenNgay", true).FirstOrDefault<Control>() as AdaDateTimePicker;
      if (dtpFrom != null)
        fromDate = dtpFrom.Value;
      if (dtpTo != null)
        toDate = dtpTo.Value;
      ValvaTix.XlsxExporter xlsxExporter = new ValvaTix.XlsxExporter(file, 1, false);
      xlsxExporter.Export(new ValvaTix.ExportRequest()
      {
        dTuNgay = fromDate,
        dDenNgay = toDate,
        HasNgayThangNam = true
      });
      xlsxExporter.ExportItems(g.Table, true);
      xlsxExporter.Save(true);
    }
  }
}
