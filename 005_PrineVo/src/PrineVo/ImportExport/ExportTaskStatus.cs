/*
 * Export task states, valued Queued at 0 through Cancelled at 5.
 */
namespace PrineVo.ImportExport
{
    public enum ExportTaskStatus
    {
        Queued,
        LoadingData,
        WritingExcel,
        Completed,
        Failed,
        Cancelled
    }
}
