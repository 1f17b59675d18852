/*
 * Export task states numbered 0 to 5: queued, loading data, writing Excel, then completed, failed
 * or cancelled.
 */
namespace PrineVo.ImportExport
{
    public enum ExportTaskStatus
    {
        Queued = 0,
        LoadingData = 1,
        WritingExcel = 2,
        Completed = 3,
        Failed = 4,
        Cancelled = 5
    }
}
