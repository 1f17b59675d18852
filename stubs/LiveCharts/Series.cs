// Stand-in for the series, axis and separator types that LiveCharts puts in the LiveCharts.Wpf
// namespace, here without WPF: plain objects the WinForms charts read when they draw. Brushes are
// System.Drawing brushes (a SolidBrush gives its colour) instead of WPF brushes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using LiveCharts.Definitions.Series;

namespace LiveCharts.Wpf
{
    /// <summary>How a series is drawn.</summary>
    internal enum SeriesKind
    {
        Line,
        StepLine,
        Column,
        StackedColumn,
        StackedArea,
        Row,
        StackedRow,
        VerticalLine,
        VerticalStackedArea,
        Pie,
    }

    public abstract class Series : ISeriesView
    {
        internal abstract SeriesKind Kind { get; }

        public string Title { get; set; }
        public IChartValues Values { get; set; }
        /// <summary>Writes each value beside its point.</summary>
        public bool DataLabels { get; set; }
        /// <summary>The text of a data label; the axis format when null.</summary>
        public Func<ChartPoint, string> LabelPoint { get; set; }
        /// <summary>Colour of the line (bars: of the fill); the palette colour when null.</summary>
        public Brush Stroke { get; set; }
        /// <summary>Fill under a line, down to zero; none when null.</summary>
        public Brush Fill { get; set; }
        /// <summary>Width of the line; 2 when NaN.</summary>
        public double StrokeThickness { get; set; } = double.NaN;
        /// <summary>Shape of the points of a line.</summary>
        public PointShape PointGeometry { get; set; } = PointShape.Circle;
        /// <summary>Diameter of the points of a line; 0 draws none.</summary>
        public double PointGeometrySize { get; set; } = 6;
        /// <summary>Colour of the points of a line; the line colour when null.</summary>
        public Brush PointForeground { get; set; }
        /// <summary>0 draws straight segments, up to 1 ever rounder curves.</summary>
        public double LineSmoothness { get; set; }

        /// <summary>Horizontal kinds put the values on the X axis and the labels on the Y axis.</summary>
        internal bool IsHorizontal =>
            Kind == SeriesKind.Row || Kind == SeriesKind.StackedRow || Kind == SeriesKind.VerticalLine || Kind == SeriesKind.VerticalStackedArea;

        internal bool IsStacked =>
            Kind == SeriesKind.StackedColumn || Kind == SeriesKind.StackedRow || Kind == SeriesKind.StackedArea || Kind == SeriesKind.VerticalStackedArea;

        internal bool IsBar =>
            Kind == SeriesKind.Column || Kind == SeriesKind.StackedColumn || Kind == SeriesKind.Row || Kind == SeriesKind.StackedRow;
    }

    public class LineSeries : Series { internal override SeriesKind Kind => SeriesKind.Line; }
    public class StepLineSeries : Series { internal override SeriesKind Kind => SeriesKind.StepLine; }
    public class VerticalLineSeries : Series { internal override SeriesKind Kind => SeriesKind.VerticalLine; }
    public class ColumnSeries : Series { internal override SeriesKind Kind => SeriesKind.Column; }
    public class StackedColumnSeries : Series { internal override SeriesKind Kind => SeriesKind.StackedColumn; }
    public class RowSeries : Series { internal override SeriesKind Kind => SeriesKind.Row; }
    public class StackedRowSeries : Series { internal override SeriesKind Kind => SeriesKind.StackedRow; }
    public class StackedAreaSeries : Series { internal override SeriesKind Kind => SeriesKind.StackedArea; }
    public class VerticalStackedAreaSeries : Series { internal override SeriesKind Kind => SeriesKind.VerticalStackedArea; }
    /// <summary>Drawn as columns whose colour deepens with the value.</summary>
    public class HeatSeries : Series { internal override SeriesKind Kind => SeriesKind.Column; }
    /// <summary>Plain values have no open/high/low/close; drawn as a line.</summary>
    public class OhlcSeries : Series { internal override SeriesKind Kind => SeriesKind.Line; }
    /// <summary>One slice of a pie chart: the sum of its values.</summary>
    public class PieSeries : Series { internal override SeriesKind Kind => SeriesKind.Pie; }

    /// <summary>Shapes of the points of a line.</summary>
    public enum PointShape
    {
        None,
        Circle,
    }

    public static class DefaultGeometries
    {
        public static readonly PointShape Circle = PointShape.Circle;
    }

    /// <summary>Grid lines and label spacing of an axis.</summary>
    public class Separator
    {
        /// <summary>Distance between labelled positions; automatic when NaN.</summary>
        public double Step { get; set; } = double.NaN;
        /// <summary>Whether grid lines are drawn.</summary>
        public bool IsEnabled { get; set; } = true;
        /// <summary>Colour of the grid lines; light grey when null.</summary>
        public Brush Stroke { get; set; }
    }

    public class Axis
    {
        public string Title { get; set; }
        /// <summary>Names of the positions 0, 1, 2 … (category axis).</summary>
        public IList<string> Labels { get; set; }
        /// <summary>Text of a value on the axis.</summary>
        public Func<double, string> LabelFormatter { get; set; }
        /// <summary>Rotation of the labels in degrees.</summary>
        public double LabelsRotation { get; set; }
        public Separator Separator { get; set; } = new Separator();
        public double Unit { get; set; } = double.NaN;
        public double MinValue { get; set; } = double.NaN;
        public double MaxValue { get; set; } = double.NaN;
        /// <summary>Colour of the labels; the chart's ForeColor when null.</summary>
        public Brush Foreground { get; set; }
        /// <summary>Size of the labels in pixels; the chart's font when NaN.</summary>
        public double FontSize { get; set; } = double.NaN;
    }

    public class AxesCollection : ObservableCollection<Axis>
    {
    }
}
