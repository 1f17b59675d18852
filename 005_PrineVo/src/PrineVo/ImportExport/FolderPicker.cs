using System.IO;
using System.Windows.Forms;

namespace PrineVo.ImportExport
{
    /// <summary>
    /// The folder chooser the export screens open (ExportTaskManager, the contracting export):
    /// a folder dialog titled as asked, starting at the given folder when it exists. Returns the
    /// chosen folder, or "" when the user cancels.
    /// </summary>
    public static class FolderPicker
    {
        public static string Pick(IWin32Window owner, string title, string initialFolder)
        {
            using (var dlg = new FolderBrowserDialog())
            {
                dlg.Description = title ?? "";
                dlg.ShowNewFolderButton = true;
                if (!string.IsNullOrWhiteSpace(initialFolder) && Directory.Exists(initialFolder))
                    dlg.SelectedPath = initialFolder;
                return dlg.ShowDialog(owner) == DialogResult.OK ? dlg.SelectedPath : "";
            }
        }
    }
}
