/*
 * Report output, stored as a byte: Print 0, Excel 1, Pdf 2.
 */
namespace PrineVo.Module.Reports
{
    public enum ReportOutputMode : byte
    {
        Print = 0, Excel = 1, Pdf = 2
    }
}
