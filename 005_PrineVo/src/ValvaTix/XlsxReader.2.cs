/*
 * Opens a workbook for reading sheets and printing. A path that is not found is retried under the
 * data folder, and if it is still missing an in-memory workbook with one sheet is created.
 * WithTemplate can copy a template into the data folder first. Print saves the package, then
 * either shows Excel's print preview through COM interop or sends the file to the shell "print"
 * verb, depending on a system parameter.
 */
using TalriRo;
using PrineVo.ImportExport;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using PrineVo;
using static PrineVo.Views;

namespace ValvaTix
{
    public class XlsxReader : IDisposable
    {
        public string ExcelFileName { get; private set; }
        public ExcelPackage Excel { get; private set; }

        public List<string> SheetNames { get; private set; }
        public XlsxReader(string fileName)
        {
            // When neither path exists, ExcelFileName still holds the data-folder path while the
            // package stays in memory.
            this.ExcelFileName = !File.Exists(fileName) ? Path.Combine(ExportUtils.FullDataFolder, fileName) : fileName;
            if (!File.Exists(this.ExcelFileName))
            {
                this.Excel = new ExcelPackage();
                this.Excel.Workbook.Worksheets.Add("Sheet1");
            }
            else
            {
                this.Excel = new ExcelPackage(new FileInfo(this.ExcelFileName));
            }

            // The sheet names are read once here, so sheets added later are not listed.
            this.SheetNames = this.Excel.Workbook.Worksheets.Select(sh => sh.Name).ToList();
        }

        public static XlsxReader WithTemplate(string templateFileName, int sheetNo = 1, bool keepFileName = false)
        {
            string filePath = null;
            if (keepFileName)
            {
                // With keepFileName, the path comes from ExportUtils.GetTemplateFile. Otherwise
                // the template, looked up in the template folder if needed, is copied to the data
                // folder and the copy is opened.
                filePath = ExportUtils.GetTemplateFile(templateFileName);
            }
            else
            {
                string sourcePath = templateFileName;
                if (!File.Exists(sourcePath)) sourcePath = ExportUtils.GetFullTemplateFile(templateFileName);
                filePath = ExportUtils.CopyFile(sourcePath, ExportUtils.FullDataFolder);
            }

            return new XlsxReader(filePath);
        }

        public XlsxSheetReader SheetReader(int sheetNo = 1)
        {
            return new XlsxSheetReader(this.Excel.Workbook, sheetNo);
        }

        public XlsxSheetReader SheetReader(string sheetName = "Sheet1")
        {
            return new XlsxSheetReader(this.Excel.Workbook, sheetName);
        }

        public void Dispose()
        {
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
        /// GetTableSheet
        /// </summary>
        /// <returns></returns>
        public DataTable GetTableSheet()
        {
            return DbFuncs.GetTableCodeName(this.SheetNames);
        }

        /// <summary>
        /// Print
        /// </summary>
        /// <param name="pageSize"></param>
        public void Print(XlsxPageSize pageSize)
        {
            // The package is saved first because Excel and the shell read the file on disk.
            this.Excel.Save();

            string printMode = ThamSoHeThong.GetString("PrintExcelType", "1");
            // Mode "1" (the default) previews and "2" prints directly. Any other value does
            // nothing beyond the save.
            if ("1".Equals(printMode))
            {
                PreviewDirect(pageSize);
            }
            else if ("2".Equals(printMode))
            {
                PrintDirect();
            }
        }

        private void PreviewDirect(XlsxPageSize pageSize)
        {            
            try 
            {
                Microsoft.Office.Interop.Excel.Application excelApp = new Microsoft.Office.Interop.Excel.Application();
                excelApp.Visible = true;
                excelApp.DisplayAlerts = false;
                Microsoft.Office.Interop.Excel.Workbook workbook = excelApp.Workbooks.Open(this.ExcelFileName);

                try
                {
                    // The paper size is set on the first sheet only, and a failure here does not
                    // stop the preview.
                    workbook.Worksheets[1].PageSetup.PaperSize = pageSize == XlsxPageSize.A4 ?
                    Microsoft.Office.Interop.Excel.XlPaperSize.xlPaperA4 : Microsoft.Office.Interop.Excel.XlPaperSize.xlPaperLetter;
                }
                catch { /* Ignore */}

                // The workbook is closed after the preview dialog returns.
                excelApp.Dialogs[Microsoft.Office.Interop.Excel.XlBuiltInDialog.xlDialogPrintPreview].Show();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // The workbook is closed without saving, and the COM objects are released and
                // Excel quit, so no Excel process stays behind.
                workbook.Close(false);
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(workbook);
                excelApp.Quit();
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(excelApp);
            }
            catch (Exception e) { Msg.Warning("Không in báo cáo được", e); }
        }

        private void PrintDirect()
        {
            ProcessStartInfo pInfo = new ProcessStartInfo();
            // The MayIn value of the saved printer settings is passed as the argument to the file
            // type's print verb.
            pInfo.Arguments = PrinterSetting.LoadPrinter().MayIn;
            pInfo.Verb = "print";
            pInfo.UseShellExecute = true;
            pInfo.FileName = this.ExcelFileName;
            pInfo.CreateNoWindow = true;
            pInfo.WindowStyle = ProcessWindowStyle.Hidden;

            Process P = new Process();
            P.StartInfo = pInfo;
            try
            {
                P.Start();
                P.WaitForExit();
                // If PDF Reader does not exit, wait untill process total time remain constant which means
                // print job is completed.
                try
                {
                    P.Dispose();
                    var ticks = -1L;
                    while (ticks != P.TotalProcessorTime.Ticks)
                    {
                        ticks = P.TotalProcessorTime.Ticks;
                        Thread.Sleep(1000);
                    }
                }
                catch { /* Ignore */ }
            }
            finally
            {
                try { P.Kill(); } // If in-print process does not exit, Kill it
                catch { }
            }
        }
    }
}
