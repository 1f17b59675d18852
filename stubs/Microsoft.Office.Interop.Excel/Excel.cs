// Stand-in for Microsoft.Office.Interop.Excel (COM automation of Excel), only the members the
// callers use. There is no COM and no Excel here, so this stands in for the whole host program: it
// opens the workbook it is given (the file must exist), takes the page setup and the print-preview
// call, and records each request, one line each, in the file named by EXCEL_STANDIN_LOG (by default
// excel-standin.log in the temporary folder).
using System;
using System.IO;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlPaperSize
    {
        xlPaperLetter = 1,
        xlPaperA4 = 9,
    }

    public enum XlBuiltInDialog
    {
        xlDialogPrintPreview = 222,
    }

    /// <summary>The Excel application.</summary>
    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks(this);
            Dialogs = new Dialogs(this);
            Record("Start");
        }

        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; }
        public Workbooks Workbooks { get; }
        public Dialogs Dialogs { get; }
        /// <summary>The workbook opened last, which the dialogs act on.</summary>
        internal Workbook ActiveWorkbook { get; set; }

        public void Quit()
        {
            Record("Quit");
        }

        internal static void Record(string line)
        {
            string file = Environment.GetEnvironmentVariable("EXCEL_STANDIN_LOG");
            if (string.IsNullOrEmpty(file)) file = Path.Combine(Path.GetTempPath(), "excel-standin.log");
            lock (typeof(Application))
                File.AppendAllText(file, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + line + Environment.NewLine);
        }
    }

    public class Workbooks
    {
        private readonly Application app;

        internal Workbooks(Application app) { this.app = app; }

        public Workbook Open(string Filename)
        {
            string path = Path.GetFullPath(Filename);
            // A missing file throws FileNotFoundException in this stub, while real Excel raises a
            // COMException.
            if (!File.Exists(path))
                throw new FileNotFoundException("Excel cannot find the workbook " + Filename + ".", Filename);
            app.ActiveWorkbook = new Workbook(path);
            Application.Record("Open " + path);
            return app.ActiveWorkbook;
        }
    }

    public class Workbook
    {
        internal Workbook(string fullName)
        {
            FullName = fullName;
            Worksheets = new Sheets(this);
        }

        public string FullName { get; }
        public Sheets Worksheets { get; }

        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            Application.Record("Close " + FullName + (SaveChanges is bool save && !save ? " (not saved)" : ""));
        }
    }

    public class Sheets
    {
        private readonly Workbook workbook;

        internal Sheets(Workbook workbook) { this.workbook = workbook; }

        /// <summary>
        /// Any index gives a fresh Worksheet here, so a PaperSize set through one access is not
        /// kept. Real Excel returns the existing sheet and throws for an unknown one.
        /// </summary>
        public object this[object Index] => new Worksheet(workbook, Convert.ToString(Index));
    }

    public class Worksheet
    {
        internal Worksheet(Workbook workbook, string index)
        {
            PageSetup = new PageSetup(workbook.FullName + " sheet " + index);
        }

        public PageSetup PageSetup { get; }
    }

    public class PageSetup
    {
        private readonly string sheet;
        private XlPaperSize paperSize = XlPaperSize.xlPaperA4;

        internal PageSetup(string sheet) { this.sheet = sheet; }

        public XlPaperSize PaperSize
        {
            get { return paperSize; }
            set { paperSize = value; Application.Record("PaperSize " + value + " on " + sheet); }
        }
    }

    public class Dialogs
    {
        private readonly Application app;

        internal Dialogs(Application app) { this.app = app; }

        public Dialog this[XlBuiltInDialog Index] => new Dialog(app, Index);
    }

    public class Dialog
    {
        private readonly Application app;
        private readonly XlBuiltInDialog kind;

        internal Dialog(Application app, XlBuiltInDialog kind)
        {
            this.app = app;
            this.kind = kind;
        }

        /// <summary>
        /// No dialog is shown here, and true is always returned. Real Excel displays the dialog and
        /// returns whether the user confirmed it.
        /// </summary>
        public bool Show()
        {
            if (app.ActiveWorkbook == null)
                throw new InvalidOperationException("No workbook is open.");
            Application.Record((kind == XlBuiltInDialog.xlDialogPrintPreview ? "PrintPreview " : kind + " ") + app.ActiveWorkbook.FullName);
            return true;
        }
    }
}
