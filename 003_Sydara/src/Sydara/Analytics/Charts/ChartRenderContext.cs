/*
 * Holds the chart controls given to renderers; CartesianChartBuilder draws into serieChart.
 */
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using LiveCharts.WinForms;

namespace Sydara.Analytics.Charts;

public class ChartRenderContext
{
    public CartesianChart? serieChart { get; set; }
    public PieChart? pieChart { get; set; }
}
