/*
 * Seven widget display modes, with default underlying values zero through six.
 */
using System.Windows;

namespace PrineVo.Home.Models
{
    public enum WidgetDisplayMode
    {
        Grid,
        SummaryList,
        KpiCards,
        Chart,
        CustomerList,
        AuditList,
        AlertList
    }
}
