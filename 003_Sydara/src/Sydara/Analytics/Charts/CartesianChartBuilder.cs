/*
 * Draws a ChartConfig's series into a LiveCharts WinForms CartesianChart. DoRender clears the
 * chart's series and both axis lists, then walks Config.Series in order: each XAxis item becomes
 * an X axis labelled with its Labels, and every other item becomes a series view through
 * GetSerieView. A single Y axis is then built from the first non-XAxis item. The Labels and Values
 * read here are the ones the items hold, which ChartConfig.Load fills through Begin, OnRow and
 * End.
 */
using Sydara.Analytics.Charts;
using C1.Win.C1FlexGrid;
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Definitions.Series;
using LiveCharts.Helpers;
using LiveCharts.WinForms;
using LiveCharts.Wpf;
using static TalriRo.NumUtils;

namespace Sydara.Analytics.Charts;

public class CartesianChartBuilder : ChartRenderer
{
    public CartesianChartBuilder(ChartConfig config) : base(ChartType.Serie, config)
    {
    }

    protected override void DoRender(ChartRenderContext ctx)
    {
        // The context must have serieChart set, because it is used below without a null check.
        var chart = ctx.serieChart;
        SeriesCollection collections = chart.Series;
        // Series and axes are cleared first so that rendering the same chart again replaces what
        // is shown instead of adding to it.
        collections.Clear();
        chart.LegendLocation = GetLegend();
        chart.Zoom = GetZooming();
        // The first item that is not an X axis supplies the Title and CustomFormat for the one Y
        // axis, even when several data series are added.
        ChartSerieItem? firstSerie = null;
        chart.AxisY.Clear();
        chart.AxisX.Clear();
        if (Config.Series != null)
        {
            foreach (var serie in Config.Series)
            {
                if (firstSerie == null && !serie.XAxis)
                {
                    firstSerie = serie;
                }

                if (serie.XAxis)
                {
                    // Each XAxis item adds its own axis, so two XAxis items give two X axes. The
                    // fixed step of 1 asks for a label at every category.
                    chart.AxisX.Add(new Axis()
                    {
                        Labels = serie.Labels,
                        Separator = new Separator() { Step = 1, IsEnabled = false },
                        LabelsRotation = 45,
                        Title = "Tháng",
                    });
                }
                else
                {
                    // Series are added in the order of Config.Series, and each one's values line
                    // up with the X labels by position.
                    collections.Add(GetSerieView(serie));
                }
            }
        }

        // When every item is an X axis, or Series is null or empty, no Y axis is added and AxisY
        // stays empty.
        if (firstSerie != null)
        {
            // The formatter closure captures firstSerie, so every tick label uses that item's
            // CustomFormat through TalriRo.NumUtils.ToString.
            chart.AxisY.Add(new Axis()
            {
                LabelFormatter = p => TalriRo.NumUtils.ToString(p, firstSerie.CustomFormat),
                Title = firstSerie.Title,
                Unit = 10d,
                Separator = new Separator(),
            });
        }

        // Width is changed and then put back, so the final size is the same, but the control sees
        // two size changes.
        chart.Width += 1;
        chart.Width -= 1;
    }

    /// <summary>
    /// Maps SerieType to a LiveCharts series class and copies Title and DataLabels from the item.
    /// Column, and any type not listed, falls to the default branch. That branch ignores the item's
    /// DataLabels, always shows labels, and prints each point's Y value as plain text.
    /// </summary>
    protected ISeriesView GetSerieView(ChartSerieItem serie)
    {
        ISeriesView serieView;
        switch (serie.SerieType)
        {
            case ChartSerieType.Line:
                serieView = new LineSeries
                {
                    Title = serie.Title,
                    DataLabels = serie.DataLabels,
                };
                break;
            case ChartSerieType.VerticalLine:
                serieView = new VerticalLineSeries
                {
                    Title = serie.Title,
                    DataLabels = serie.DataLabels,
                };
                break;
            case ChartSerieType.Row:
                serieView = new RowSeries
                {
                    Title = serie.Title,
                    DataLabels = serie.DataLabels,
                };
                break;
            case ChartSerieType.StackColumn:
                serieView = new StackedColumnSeries
                {
                    Title = serie.Title,
                    DataLabels = serie.DataLabels,
                };
                break;
            case ChartSerieType.StackRow:
                serieView = new StackedRowSeries
                {
                    Title = serie.Title,
                    DataLabels = serie.DataLabels,
                };
                break;
            case ChartSerieType.StackArea:
                serieView = new StackedAreaSeries
                {
                    Title = serie.Title,
                    DataLabels = serie.DataLabels,
                };
                break;
            case ChartSerieType.VerticalStackArea:
                serieView = new VerticalStackedAreaSeries
                {
                    Title = serie.Title,
                    DataLabels = serie.DataLabels,
                };
                break;
            case ChartSerieType.Heat:
                serieView = new HeatSeries
                {
                    Title = serie.Title,
                    DataLabels = serie.DataLabels,
                };
                break;
            case ChartSerieType.Ohcl:
                serieView = new OhlcSeries
                {
                    Title = serie.Title,
                    DataLabels = serie.DataLabels,
                };
                break;
            case ChartSerieType.StepLine:
                serieView = new StepLineSeries
                {
                    Title = serie.Title,
                    DataLabels = serie.DataLabels,
                };
                break;
            default:
                serieView = new ColumnSeries
                {
                    Title = serie.Title,
                    DataLabels = true,
                    LabelPoint = (point) => point.Y.ToString() ?? "",
                };
                break;
        }

        // Values are wrapped in ChartValues<double> in the order End produced them, one per group.
        serieView.Values = new ChartValues<double>(serie.Values);

        return serieView;
    }
}
