/*
 * Renderer for ChartType.Pie, created from a ChartConfig through the ChartRenderer base.
 */
namespace Sydara.Analytics.Charts;

public class PieChartBuilder : ChartRenderer
{
    public PieChartBuilder(ChartConfig config) : base(ChartType.Pie, config)
    {
    }

    protected override void DoRender(ChartRenderContext ctx)
    {
    }
}
