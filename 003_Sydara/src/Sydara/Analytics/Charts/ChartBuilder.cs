using System;
using System.Windows.Forms;
using LiveCharts;

namespace Sydara.Analytics.Charts {
    /// <summary>
    /// An object used to build and configure a chart from a chart template
    /// </summary>
    public abstract class ChartBuilder {
        /// <summary>
        /// Used by subclasses to create the builder instance
        /// </summary>
        /// <param name="chartType">The type of chart to render</param>
        /// <param name="config">The configuration for the chart</param>
        protected ChartBuilder(ChartType chartType, ChartConfig config) {
            // Subclasses set both values once here; Render relies on Config being non-null.
            ChartType = chartType;
            Config = config;
        }

        /// <summary>
        /// The type of chart to render
        /// </summary>
        public ChartType ChartType { get; protected set; }

        /// <summary>
        /// The configuration for the template
        /// </summary>
        public ChartConfig Config { get; protected set; }

        /// <summary>
        /// Render the chart
        /// </summary>
        /// <param name="ctx">The context in which to render the chart</param>
        public void Render(ChartRenderContext ctx) {
            // Reload the configuration
            Config.Load();
            // Call the abstract DoRender method
            DoRender(ctx);
        }

        /// <summary>
        /// Abstract method used by subclasses to render the chart to the screen
        /// </summary>
        /// <param name="ctx">The context in which to render the chart</param>
        protected abstract void DoRender(ChartRenderContext ctx);

        #region Render Constant Convert Calls

        /// <summary>
        /// Convert the zoom to its render value
        /// </summary>
        protected ZoomingOptions GetZooming() {
            // Any zoom style other than X or Y, including values added later, falls back to
            // zooming on both axes.
            switch (Config.Zoom) {
                case ChartZoomStyle.X:
                    return ZoomingOptions.X;
                case ChartZoomStyle.Y:
                    return ZoomingOptions.Y;
                default:
                    return ZoomingOptions.Xy;
            }
        }

        /// <summary>
        /// Convert the legend location to its render value
        /// </summary>
        protected LegendLocation GetLegend() {
            // Only Top, Bottom and Left map directly; Right, Fill, None and any other dock style
            // all place the legend on the right.
            switch (Config.Legend) {
                case DockStyle.Top: return LegendLocation.Top;
                case DockStyle.Bottom: return LegendLocation.Bottom;
                case DockStyle.Left: return LegendLocation.Left;
                default: return LegendLocation.Right;
            }
        }

        #endregion

        /// <summary>
        /// Return a ChartBuilder for the given configuration
        /// </summary>
        public static ChartBuilder GetBuilder(ChartConfig config) {
            // The builder is picked from the type stored in the config, so the config must already
            // hold its type before this call.
            switch (config.Type) {
                case ChartType.Pie: return new PieChartBuilder(config);
                case ChartType.Serie: return new CartesianChartBuilder(config);
            }
            // Any other chart type yields null, so callers must check for null before calling
            // Render.
            return null;
        }
    }
}
