namespace Sydara.Analytics.Charts;

/// <summary>
/// Base of the chart renderers (CartesianChartBuilder, PieChartBuilder): a ChartBuilder, so
/// ChartBuilder.GetBuilder hands them out; each renderer draws into its control of the
/// ChartRenderContext in DoRender.
/// </summary>
public abstract class ChartRenderer : ChartBuilder
{
    protected ChartRenderer(ChartType chartType, ChartConfig config) : base(chartType, config)
    {
    }
}
