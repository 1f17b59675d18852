/*
 * Draws a monthly sales line chart for a date range from rows that carry a year, a month and an
 * amount. BindData first gathers the rows into a per-month dictionary. It then walks every month
 * from the start month through the end date, so months without a row plot as zero. Each call
 * rebuilds the series and both axes. Compact shortens the Y-axis numbers, and the title changes
 * when no month in the range has a positive amount.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using LiveCharts;
using LiveCharts.Wpf;
using PrineVo.Home.Services;

namespace EvteRo.Pos_DanhMuc.KhachHangOverview
{
    internal class KhachHangRevenueChartControl : UserControl
    {
        private Label lblTitle;
        private LiveCharts.WinForms.CartesianChart chart;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Animation, zoom and the legend are switched off once here; BindData only replaces the
        /// series and axes.
        /// </summary>
        public KhachHangRevenueChartControl()
        {
            InitializeComponent();
            chart.DisableAnimations = true;
            chart.Zoom = LiveCharts.ZoomingOptions.None;
            chart.LegendLocation = LiveCharts.LegendLocation.None;
        }

        public void BindData(System.Data.DataTable table, System.DateTime fromDate, System.DateTime toDate)
        {
            Dictionary<DateTime, double> values =
                new Dictionary<DateTime, double>();
            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    // Each row needs a valid year and a month from 1 to 12. A missing or null Nam
                    // or Thang reads as 0, and the DateTime constructor throws for it.
                    DateTime month = new DateTime(
                        KhachHangOverviewValue.Int(row, "Nam"),
                        KhachHangOverviewValue.Int(row, "Thang"),
                        1);
                    // A later row for the same month replaces the earlier amount rather than
                    // adding to it.
                    values[month] =
                        (double)KhachHangOverviewValue.Decimal(
                            row,
                            "DoanhSo");
                }
            }

            List<string> labels = new List<string>();
            ChartValues<double> series = new ChartValues<double>();
            // Starts on the first day of fromDate's month and includes each month whose first day
            // is not after toDate. A range from mid-March to early May yields March, April and
            // May; a toDate before that first day yields no points.
            for (DateTime month = new DateTime(fromDate.Year, fromDate.Month, 1);
                 month <= toDate;
                 month = month.AddMonths(1))
            {
                labels.Add(month.ToString("MM/yyyy"));
                double value;
                series.Add(
                    values.TryGetValue(month, out value)
                        ? value
                        : 0d);
            }

            // The chart takes brushes of its own colour, so the WinForms theme colour is
            // copied channel by channel.
            System.Drawing.Color theme = HomeTheme.PrimaryColor;
            System.Drawing.Color color =
                System.Drawing.Color.FromArgb(
                    theme.R,
                    theme.G,
                    theme.B);

            // The fill is the theme colour at alpha 35 of 255, a faint tint under the line. Point
            // markers shrink to size 0 once the range exceeds 24 months.
            this.chart.Series = new SeriesCollection
            {
                new LineSeries
                {
                    Title = "Doanh số",
                    Values = series,
                    Stroke = new System.Drawing.SolidBrush(color),
                    Fill = new System.Drawing.SolidBrush(
                        System.Drawing.Color.FromArgb(
                            35,
                            color.R,
                            color.G,
                            color.B)),
                    StrokeThickness = 2,
                    PointGeometry = DefaultGeometries.Circle,
                    PointGeometrySize = series.Count > 24 ? 0 : 7,
                    PointForeground = new System.Drawing.SolidBrush(color),
                    LineSmoothness = 0.3,
                    LabelPoint = point => point.Y.ToString("N0") + " ₫"
                }
            };
            System.Drawing.SolidBrush axisForeground =
                new System.Drawing.SolidBrush(
                    System.Drawing.Color.FromArgb(100, 116, 139));
            this.chart.AxisX.Clear();
            this.chart.AxisY.Clear();
            // The label step is the month count divided by 12 using integer division, with a
            // minimum of 1: 36 months show every third label, 30 every second and 11 every one.
            this.chart.AxisX.Add(
                new Axis
                {
                    Labels = labels,
                    Foreground = axisForeground,
                    FontSize = 10.5,
                    Separator =
                        new Separator
                        {
                            Step = Math.Max(1, labels.Count / 12),
                            IsEnabled = false
                        }
                });
            this.chart.AxisY.Add(
                new Axis
                {
                    MinValue = 0,
                    LabelFormatter = Compact,
                    Foreground = axisForeground,
                    FontSize = 10.5,
                    Separator =
                        new Separator
                        {
                            Stroke =
                                new System.Drawing.SolidBrush(
                                    System.Drawing.Color.FromArgb(
                                        226,
                                        232,
                                        240))
                        }
                });

            // Any month above zero gives the plain title; an all-zero or empty range gets the
            // longer title.
            lblTitle.Text = series.Any(v => v > 0d)
                ? "Doanh số theo tháng"
                : "Doanh số theo tháng (chưa có phát sinh trong kỳ)";
        }

        /// <summary>
        /// Picks the largest unit the absolute value reaches and keeps up to one decimal, so
        /// negatives use the same thresholds. For example, 2500000 gives "2.5 tr", 1200000000 gives
        /// "1.2 tỷ", 4000 gives "4 k" and 999 stays "999", with separators following the current
        /// culture.
        /// </summary>
        private static string Compact(double value)
        {
            double absolute = Math.Abs(value);
            if (absolute >= 1000000000d)
            {
                return (value / 1000000000d).ToString("#,##0.#") + " tỷ";
            }
            if (absolute >= 1000000d)
            {
                return (value / 1000000d).ToString("#,##0.#") + " tr";
            }
            if (absolute >= 1000d)
            {
                return (value / 1000d).ToString("#,##0.#") + " k";
            }
            return value.ToString("N0");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.chart = new LiveCharts.WinForms.CartesianChart();
            this.SuspendLayout();

            this.BackColor = Color.White;
            this.Padding = new Padding(14, 10, 14, 10);

            this.lblTitle.Dock = DockStyle.Top;
            this.lblTitle.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            this.lblTitle.ForeColor = Color.FromArgb(30, 41, 59);
            this.lblTitle.Height = 28;
            this.lblTitle.Text = "Doanh số theo tháng";

            this.chart.BackColor = Color.White;
            this.chart.Dock = DockStyle.Fill;
            this.chart.TabStop = false;

            this.Controls.Add(this.chart);
            this.Controls.Add(this.lblTitle);
            this.Name = "KhachHangRevenueChartControl";
            this.Size = new Size(720, 260);
            this.ResumeLayout(false);
        }
    }
}
