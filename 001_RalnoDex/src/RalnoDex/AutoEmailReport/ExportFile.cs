/*
 * Carries an exported report's file name plus a ViewExcel flag, default false.
 */
namespace RalnoDex.AutoEmailReport
{
    public class ExportFile
    {
        public string FileName { get; set; }
        public bool ViewExcel = false;

        public ExportFile()
        {
        }

    }
}
