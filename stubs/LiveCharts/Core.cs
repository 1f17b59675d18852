// Stand-in for LiveCharts' core types (namespace LiveCharts and LiveCharts.Definitions.Series)
// that the callers use: chart values, the series collection, chart points and the legend / zoom
// options. The charts that draw them are in WinForms.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using LiveCharts.Definitions.Series;

namespace LiveCharts
{
    public enum ZoomingOptions
    {
        None,
        X,
        Y,
        Xy,
    }

    public enum LegendLocation
    {
        None,
        Top,
        Bottom,
        Left,
        Right,
    }

    /// <summary>The values of a series, as a list.</summary>
    public interface IChartValues : IList, INotifyCollectionChanged
    {
    }

    /// <summary>The values of one series; changes redraw the chart.</summary>
    public class ChartValues<T> : ObservableCollection<T>, IChartValues
    {
        public ChartValues() { }

        public ChartValues(IEnumerable<T> collection) : base(collection ?? new T[0]) { }
    }

    /// <summary>The series of a chart; changes redraw the chart.</summary>
    public class SeriesCollection : ObservableCollection<ISeriesView>
    {
    }

    /// <summary>One value of a series as handed to label functions.</summary>
    public class ChartPoint
    {
        /// <summary>The position of the value in its series.</summary>
        public int Key { get; internal set; }
        public double X { get; internal set; }
        public double Y { get; internal set; }
        /// <summary>The share of the total (pie charts), 0..1.</summary>
        public double Participation { get; internal set; }
        public ISeriesView SeriesView { get; internal set; }
        public object Instance { get; internal set; }
    }
}

namespace LiveCharts.Definitions.Series
{
    /// <summary>What every series offers to the charts.</summary>
    public interface ISeriesView
    {
        string Title { get; set; }
        IChartValues Values { get; set; }
        bool DataLabels { get; set; }
        Func<ChartPoint, string> LabelPoint { get; set; }
    }
}

// The callers import these two namespaces without using a type from them.
namespace LiveCharts.Configurations
{
    internal static class NamespaceMarker { }
}

namespace LiveCharts.Helpers
{
    internal static class NamespaceMarker { }
}
