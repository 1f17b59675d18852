/*
 * Report layout split; LeftRight is 0, so it is the default.
 */
namespace PrineVo.Reports
{
    public enum ReportLayoutMode
    {
        LeftRight, TopBottom
    }
}
