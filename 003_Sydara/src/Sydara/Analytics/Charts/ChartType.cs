namespace Sydara.Analytics.Charts;

/// <summary>
/// Kind of chart a ChartConfig draws (stored as a number in sys_Chart.ChartType):
/// Serie = cartesian chart of one or more series, Pie = pie chart.
/// </summary>
public enum ChartType
{
    Serie = 0,
    Pie = 1,
}

/// <summary>
/// How one ChartSerieItem is drawn in a cartesian chart (stored as a number in
/// sys_ChartSerie.SerieType). CartesianChartBuilder maps each to its LiveCharts series.
/// </summary>
public enum ChartSerieType
{
    Column = 0,
    Line = 1,
    VerticalLine = 2,
    Row = 3,
    StackColumn = 4,
    StackRow = 5,
    StackArea = 6,
    VerticalStackArea = 7,
    Heat = 8,
    Ohcl = 9,
    StepLine = 10,
}

/// <summary>
/// Axes a cartesian chart zooms on (stored as a number in sys_Chart.Zoom).
/// </summary>
public enum ChartZoomStyle
{
    X = 0,
    Y = 1,
    XY = 2,
}
