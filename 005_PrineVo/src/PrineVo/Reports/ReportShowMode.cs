/*
 * How a report is shown; Gridview is 0, the default.
 */
namespace PrineVo.Reports
{
    public enum ReportShowMode
    {
        Gridview, Hide, PrintPreview, Tab
    }
}
