/*
 * Opens an Excel workbook with EPPlus for reading and printing. XlsxReader either loads a file or
 * shares the package of an XlsxExporter. A missing path is looked up in the data folder, and a new
 * workbook with an empty Sheet1 is used when found nowhere. Reads go through Sheet, which uses the
 * first sheet until Read or the exporter picks another. Print saves the package, then shows a
 * print preview through Excel automation or sends the file to the shell print verb, as the
 * PrintExcelType setting chooses.
 */
using PrineVo;
using PrineVo.ImportExport;
using static PrineVo.Views;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Interop.Excel;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Application = Microsoft.Office.Interop.Excel.Application;
using Action = System.Action;

namespace ValvaTix
{

   /// <summary>
   /// Đối tượng Reader xlsx
   /// </summary>
   public class XlsxReader : IDisposable
   {

      public string ExcelFileName { get; private set; }
      public ExcelPackage Excel { get; private set; }

      public List<string> SheetNames { get; private set; }

      public XlsxReader(string fileName)
      {
         // If the name does not exist as given it is looked up in ExportUtils.FullDataFolder; if
         // that also fails, an empty package with one Sheet1 is used while ExcelFileName keeps the
         // data-folder path.
         ExcelFileName = !File.Exists(fileName) ? Path.Combine(ExportUtils.FullDataFolder, fileName) : fileName;
         if (!File.Exists(ExcelFileName))
         {
            Excel = new ExcelPackage();
            Excel.Workbook.Worksheets.Add("Sheet1");
         }
         else
         {
            Excel = new ExcelPackage(new FileInfo(ExcelFileName));
         }
         // SheetNames lists every sheet in workbook order, hidden ones included.
         SheetNames = Excel.Workbook.Worksheets.Select(sh => sh.Name).ToList();
      }

      /// <summary>
      /// A reader over an exporter's workbook, on the sheet it writes; disposing the exporter
      /// closes the workbook.
      /// </summary>
      internal XlsxReader(XlsxExporter exporter)
      {
         ExcelFileName = exporter.ExcelFileName;
         // Excel is the exporter's own package, so Dispose on this reader disposes it for the
         // exporter as well.
         Excel = exporter.Excel;
         SheetNames = Excel.Workbook.Worksheets.Select(sh => sh.Name).ToList();
         Sheet = exporter.SheetWriter;
      }

      private XlsxSheetReader sheet;
      /// <summary>The sheet read by Worksheet, FindCell and GetRows: the first sheet until Read selects another.</summary>
      public XlsxSheetReader Sheet
      {
         // Built on first access from sheet number 1 via SheetReader.
         get { return sheet ?? (sheet = SheetReader(1)); }
         private set { sheet = value; }
      }

      /// <summary>Selects the sheet to read (1-based).</summary>
      public XlsxSheetReader Read(int sheetNo = 1)
      {
         Sheet = SheetReader(sheetNo);
         return Sheet;
      }

      public ExcelWorksheet Worksheet => Sheet.Worksheet;

      public ExcelCellAddress FindCell(string value) => Sheet.FindCell(value);

      /// <summary>
      /// The used rows of the sheet, top to bottom, each as the range of its used columns; empty
      /// for an empty sheet.
      /// </summary>
      public Queue<ExcelRange> GetRows()
      {
         var rows = new Queue<ExcelRange>();
         var ws = Worksheet;
         // An empty sheet has no Dimension, so an empty queue is returned. Example: a used range
         // B3:E5 gives B3:E3, B4:E4 and B5:E5.
         if (ws.Dimension == null) return rows;
         for (int r = ws.Dimension.Start.Row; r <= ws.Dimension.End.Row; r++)
         {
            rows.Enqueue(ws.Cells[r, ws.Dimension.Start.Column, r, ws.Dimension.End.Column]);
         }
         return rows;
      }

      public void SaveTemplate(string fileName)
      {
         Excel.SaveAs(new FileInfo(fileName));
      }

      public static XlsxReader WithTemplate(string templateFileName,
         int sheetNo = 1, bool keepFileName = false)
      {
         string saveAs = null;
         // With keepFileName the file from GetTemplateFile is opened in place, so saving writes to
         // it; otherwise the template, found through GetFullTemplateFile when the name is not an
         // existing path, is copied into the data folder and the copy is opened.
         if (keepFileName)
         {
            saveAs = ExportUtils.GetTemplateFile(templateFileName);
         }
         else
         {
            string findFileName = templateFileName;
            if (!File.Exists(findFileName))
            {
               findFileName = ExportUtils.GetFullTemplateFile(templateFileName);
            }
            saveAs = ExportUtils.CopyFile(findFileName, ExportUtils.FullDataFolder);
         }
         return new XlsxReader(saveAs);
      }

      public XlsxSheetReader SheetReader(int sheetNo = 1)
      {
         return new XlsxSheetReader(Excel.Workbook, sheetNo);
      }

      public XlsxSheetReader SheetReader(string sheetName = "Sheet1")
      {
         return new XlsxSheetReader(Excel.Workbook, sheetName);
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

      public System.Data.DataTable GetTableSheet()
      {
         // The sheet names are passed to DbFuncs.GetTableCodeName to build the table.
         return DbFuncs.GetTableCodeName(SheetNames);
      }

      /// <summary>
      /// Hàm in xlsx đơn giản
      /// </summary>
      /// <param name="pageSize"></param>
      public void Print(XlsxPageSize pageSize)
      {
         // Saving first makes the file on disk match the package, since both print paths work from
         // the file.
         Excel.Save();
         // PrintExcelType defaults to "1" (preview); "2" prints directly; any other value only
         // saves.
         var printType = ThamSoHeThong.GetString("PrintExcelType", "1");
         if ("1".Equals(printType))
         {
            PreviewDirect(pageSize);
         }
         else if ("2".Equals(printType))
         {
            PrintDirect();
         }
      }

      private void PreviewDirect(XlsxPageSize pageSize)
      {
         try
         {
            // Excel is started visible with alerts off and opens the file just saved.
            var excelApp = new Application
            {
               Visible = true,
               DisplayAlerts = false
            };

            var workbook = excelApp.Workbooks.Open(ExcelFileName);
            try
            {
               // The paper size is set on the first worksheet; any failure here is ignored and the
               // preview is still shown.
               dynamic ws = workbook.Worksheets[1];
               ws.PageSetup.PaperSize = pageSize == XlsxPageSize.A4 ? XlPaperSize.xlPaperA4 : XlPaperSize.xlPaperLetter;
            }
            catch
            {
            }

            excelApp.Dialogs[XlBuiltInDialog.xlDialogPrintPreview].Show();
            // Release Excel resources
            GC.Collect();
            GC.WaitForPendingFinalizers();

            // Closed without saving, so changes made in Excel do not alter the file. The workbook
            // is released before Quit and the application after it (COM objects only: an Excel
            // that is not reached through COM has nothing to release).
            workbook.Close(false);
            if (Marshal.IsComObject(workbook)) Marshal.FinalReleaseComObject(workbook);

            // Excel dispatch a quit command
            excelApp.Quit();
            if (Marshal.IsComObject(excelApp)) Marshal.FinalReleaseComObject(excelApp);
         }
         catch (Exception ex)
         {
            // Any failure starting Excel, opening, previewing or closing is shown to the user
            // through Msg.Warning and not thrown.
            Msg.Warning("Không in báo cáo được", ex);
         }
      }

      private void PrintDirect()
      {
         ProcessStartInfo procStartInfo = new ProcessStartInfo();

         PrinterSetting printerSetting = PrinterSetting.LoadPrinter();
         // The value of PrinterSetting.MayIn becomes the argument of the shell "print" verb, run
         // with a hidden window.
         procStartInfo.Arguments = printerSetting.MayIn;
         procStartInfo.Verb = "print";
         procStartInfo.UseShellExecute = true;
         procStartInfo.FileName = this.ExcelFileName;
         procStartInfo.CreateNoWindow = true;
         procStartInfo.WindowStyle = ProcessWindowStyle.Hidden;

         Process process = new System.Diagnostics.Process();
         process.StartInfo = procStartInfo;
         try
         {
            process.Start();
            // After the process exits, the loop keeps waiting while its CPU time still changes
            // between one-second checks; any exception ends the wait silently.
            process.WaitForExit();

            try
            {
               process.Dispose();
               var cpuTicks = -1L;
               while (cpuTicks != process.TotalProcessorTime.Ticks)
               {
                  cpuTicks = process.TotalProcessorTime.Ticks;
                  Thread.Sleep(1000);
               }
            }
            catch
            {
            }
         }
         finally
         {
            try
            {
               // The process is killed in every case, and errors such as an already exited process
               // are ignored.
               process.Kill();
            }
            catch
            {
            }
         }
      }
   }
}
