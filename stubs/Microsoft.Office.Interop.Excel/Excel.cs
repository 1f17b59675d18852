// Stand-in for Microsoft.Office.Interop.Excel (COM automation of Excel), only the members the
// callers use. There is no COM and no Excel here: creating the Application throws a
// NotSupportedException that says so, and the callers' own error handling shows it.
using System;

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

    /// <summary>The Excel application; cannot be created on this machine.</summary>
    public class Application
    {
        public Application()
        {
            throw new NotSupportedException("Microsoft Excel is not available on this machine (no COM automation), so the workbook cannot be opened in Excel.");
        }

        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; }
        public Workbooks Workbooks { get; } = new Workbooks();
        public Dialogs Dialogs { get; } = new Dialogs();

        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        internal Workbooks() { }

        public Workbook Open(string Filename)
        {
            throw new NotSupportedException("Microsoft Excel is not available on this machine.");
        }
    }

    public class Workbook
    {
        internal Workbook() { }

        public Sheets Worksheets { get; } = new Sheets();

        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
        }
    }

    public class Sheets
    {
        internal Sheets() { }

        public object this[object Index]
        {
            get { throw new NotSupportedException("Microsoft Excel is not available on this machine."); }
        }
    }

    public class Dialogs
    {
        internal Dialogs() { }

        public Dialog this[XlBuiltInDialog Index] => new Dialog();
    }

    public class Dialog
    {
        internal Dialog() { }

        public bool Show()
        {
            throw new NotSupportedException("Microsoft Excel is not available on this machine.");
        }
    }
}
