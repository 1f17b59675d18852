/*
 * Carries one exported report's file name and a ViewExcel flag set by the caller.
 */
namespace RalnoDex.AutoEmailReport
{
    public class ExportFile
    {
        public bool ViewExcel;

        public string FileName { get; set; }
    }
}
