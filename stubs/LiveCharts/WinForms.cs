// Stand-in for LiveCharts.WinForms: CartesianChart and PieChart as WinForms controls that draw
// their series with System.Drawing (lines, steps, columns, rows, stacked bars and areas, pie
// slices), the axes with their labels and titles, data labels and the legend. No animation,
// zooming or tooltips. Series and axis colours are read from System.Drawing brushes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using LiveCharts.Definitions.Series;
using LiveCharts.Wpf;

namespace LiveCharts.WinForms
{
    /// <summary>What both charts share: the series, the legend and repainting on changes.</summary>
    public abstract class Chart : Control
    {
        internal static readonly Color[] Palette =
        {
            Color.FromArgb(33, 150, 243), Color.FromArgb(244, 67, 54), Color.FromArgb(76, 175, 80),
            Color.FromArgb(255, 152, 0), Color.FromArgb(156, 39, 176), Color.FromArgb(0, 188, 212),
            Color.FromArgb(255, 193, 7), Color.FromArgb(121, 85, 72), Color.FromArgb(96, 125, 139),
            Color.FromArgb(233, 30, 99),
        };

        private SeriesCollection series;
        private LegendLocation legendLocation = LegendLocation.None;
        private readonly HashSet<IChartValues> watched = new HashSet<IChartValues>();

        protected Chart()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
            Series = new SeriesCollection();
        }

        public SeriesCollection Series
        {
            get { return series; }
            set
            {
                if (series != null) series.CollectionChanged -= OnCollectionChanged;
                series = value ?? new SeriesCollection();
                series.CollectionChanged += OnCollectionChanged;
                Redraw();
            }
        }

        public LegendLocation LegendLocation
        {
            get { return legendLocation; }
            set { legendLocation = value; Redraw(); }
        }

        /// <summary>Kept for the callers; this chart never animates.</summary>
        public bool DisableAnimations { get; set; }

        protected void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Redraw();
        }

        /// <summary>Repaints, from any thread.</summary>
        protected void Redraw()
        {
            if (IsDisposed) return;
            if (IsHandleCreated && InvokeRequired)
                BeginInvoke((Action)Invalidate);
            else
                Invalidate();
        }

        /// <summary>The series that have values, watching their values for changes.</summary>
        internal List<Series> Plotted()
        {
            var list = new List<Series>();
            foreach (ISeriesView view in series)
            {
                var s = view as Series;
                if (s == null || s.Values == null) continue;
                if (watched.Add(s.Values)) s.Values.CollectionChanged += OnCollectionChanged;
                list.Add(s);
            }
            return list;
        }

        internal static List<double> ValuesOf(Series s)
        {
            var list = new List<double>();
            // No mappers are used in this stub. Values that are not IConvertible, such as
            // ObservablePoint, become NaN and are skipped, while LiveCharts plots such points
            // through its Mappers.
            foreach (object o in (IEnumerable)s.Values)
            {
                double v = double.NaN;
                if (o is IConvertible)
                {
                    try { v = Convert.ToDouble(o, CultureInfo.InvariantCulture); } catch (FormatException) { } catch (InvalidCastException) { }
                }
                list.Add(v);
            }
            return list;
        }

        internal static Color ColorOf(int index)
        {
            return Palette[index % Palette.Length];
        }

        /// <summary>The colour of a solid brush, else the fallback.</summary>
        internal static Color ColorOf(Brush brush, Color fallback)
        {
            var solid = brush as SolidBrush;
            return solid != null ? solid.Color : fallback;
        }

        /// <summary>The series' own stroke colour, else its palette colour.</summary>
        internal static Color ColorOf(Series s, int index)
        {
            return ColorOf(s.Stroke, ColorOf(index));
        }

        /// <summary>Draws the legend on its side of the area and returns what is left of the area.</summary>
        internal Rectangle DrawLegend(Graphics g, Rectangle area, IList<KeyValuePair<string, Color>> items)
        {
            if (legendLocation == LegendLocation.None || items.Count == 0) return area;
            const int box = 10, gap = 4, pad = 12;
            var sizes = items.Select(i => Size.Ceiling(g.MeasureString(i.Key ?? "", Font))).ToList();
            int rowHeight = Math.Max(box, sizes.Max(s => s.Height));
            using (var text = new SolidBrush(ForeColor))
            {
                if (legendLocation == LegendLocation.Top || legendLocation == LegendLocation.Bottom)
                {
                    // Items flow left to right and wrap; the block is centred.
                    var lines = new List<List<int>> { new List<int>() };
                    int lineWidth = 0;
                    for (int i = 0; i < items.Count; i++)
                    {
                        int w = box + gap + sizes[i].Width + pad;
                        if (lineWidth + w > area.Width && lines.Last().Count > 0)
                        {
                            lines.Add(new List<int>());
                            lineWidth = 0;
                        }
                        lines.Last().Add(i);
                        lineWidth += w;
                    }
                    int height = lines.Count * rowHeight + gap;
                    int y = legendLocation == LegendLocation.Top ? area.Top : area.Bottom - height + gap;
                    foreach (var line in lines)
                    {
                        int width = line.Sum(i => box + gap + sizes[i].Width + pad) - pad;
                        int x = area.Left + Math.Max(0, (area.Width - width) / 2);
                        foreach (int i in line)
                        {
                            DrawLegendItem(g, text, items[i], x, y, rowHeight, box, gap);
                            x += box + gap + sizes[i].Width + pad;
                        }
                        y += rowHeight;
                    }
                    return legendLocation == LegendLocation.Top
                        ? new Rectangle(area.Left, area.Top + height, area.Width, area.Height - height)
                        : new Rectangle(area.Left, area.Top, area.Width, area.Height - height);
                }
                else
                {
                    int width = box + gap + sizes.Max(s => s.Width) + pad;
                    int x = legendLocation == LegendLocation.Left ? area.Left : area.Right - width + 4;
                    int y = area.Top + Math.Max(0, (area.Height - items.Count * rowHeight) / 2);
                    for (int i = 0; i < items.Count; i++, y += rowHeight)
                        DrawLegendItem(g, text, items[i], x, y, rowHeight, box, gap);
                    return legendLocation == LegendLocation.Left
                        ? new Rectangle(area.Left + width, area.Top, area.Width - width, area.Height)
                        : new Rectangle(area.Left, area.Top, area.Width - width, area.Height);
                }
            }
        }

        private void DrawLegendItem(Graphics g, Brush text, KeyValuePair<string, Color> item, int x, int y, int rowHeight, int box, int gap)
        {
            using (var b = new SolidBrush(item.Value))
                g.FillRectangle(b, x, y + (rowHeight - box) / 2, box, box);
            g.DrawString(item.Key ?? "", Font, text, x + box + gap, y);
        }

        internal static string Format(double v, double step)
        {
            if (step >= 1 || step <= 0 || double.IsNaN(step)) return v.ToString("N0");
            int decimals = Math.Min(6, (int)Math.Ceiling(-Math.Log10(step)));
            return v.ToString("N" + decimals);
        }
    }

    /// <summary>Series on a category axis and a value axis.</summary>
    public class CartesianChart : Chart
    {
        private AxesCollection axisX;
        private AxesCollection axisY;

        public CartesianChart()
        {
            AxisX = new AxesCollection();
            AxisY = new AxesCollection();
        }

        public AxesCollection AxisX
        {
            get { return axisX; }
            set
            {
                if (axisX != null) axisX.CollectionChanged -= OnCollectionChanged;
                axisX = value ?? new AxesCollection();
                axisX.CollectionChanged += OnCollectionChanged;
                Redraw();
            }
        }

        public AxesCollection AxisY
        {
            get { return axisY; }
            set
            {
                if (axisY != null) axisY.CollectionChanged -= OnCollectionChanged;
                axisY = value ?? new AxesCollection();
                axisY.CollectionChanged += OnCollectionChanged;
                Redraw();
            }
        }

        /// <summary>Kept for the callers; this chart does not zoom.</summary>
        public ZoomingOptions Zoom { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            List<Series> series = Plotted().Where(s => s.Kind != SeriesKind.Pie).ToList();
            List<List<double>> values = series.Select(ValuesOf).ToList();
            bool horizontal = series.Count > 0 && series[0].IsHorizontal;
            int n = Math.Max(1, values.Count == 0 ? 0 : values.Max(v => v.Count));
            // Only the first axis of each collection is used, and every series is scaled on it.
            // LiveCharts can put series on further axes through ScalesXAt and ScalesYAt.
            Axis catAxis = (horizontal ? AxisY : AxisX).FirstOrDefault() ?? new Axis();
            Axis valAxis = (horizontal ? AxisX : AxisY).FirstOrDefault() ?? new Axis();

            // Value range, with stacked series summed per position.
            double lo = double.PositiveInfinity, hi = double.NegativeInfinity;
            var pos = new double[n];
            var neg = new double[n];
            for (int k = 0; k < series.Count; k++)
            {
                for (int i = 0; i < values[k].Count; i++)
                {
                    double v = values[k][i];
                    if (double.IsNaN(v) || double.IsInfinity(v)) continue;
                    if (series[k].IsStacked)
                    {
                        if (v >= 0) pos[i] += v; else neg[i] += v;
                        lo = Math.Min(lo, neg[i]); hi = Math.Max(hi, pos[i]);
                    }
                    else
                    {
                        lo = Math.Min(lo, v); hi = Math.Max(hi, v);
                    }
                }
            }
            if (double.IsInfinity(lo)) { lo = 0; hi = 1; }
            if (series.Any(s => s.IsBar || s.IsStacked)) { lo = Math.Min(lo, 0); hi = Math.Max(hi, 0); }
            if (!double.IsNaN(valAxis.MinValue)) lo = valAxis.MinValue;
            if (!double.IsNaN(valAxis.MaxValue)) hi = valAxis.MaxValue;
            if (hi <= lo) hi = lo + 1;
            // The value axis always picks its own 1, 2 or 5 step and never reads
            // valAxis.Separator.Step. In LiveCharts that step sets the interval between the value
            // ticks.
            double step = NiceStep((hi - lo) / 5);
            if (double.IsNaN(valAxis.MinValue)) lo = Math.Floor(lo / step) * step;
            if (double.IsNaN(valAxis.MaxValue)) hi = Math.Ceiling(hi / step) * step;
            if (hi <= lo) hi = lo + step;

            var ticks = new List<double>();
            for (double t = Math.Ceiling(lo / step) * step; t <= hi + step * 1e-9; t += step) ticks.Add(t);
            Func<double, string> valueText = v => valAxis.LabelFormatter != null ? valAxis.LabelFormatter(v) ?? "" : Format(v, step);
            Func<int, string> catText = i => catAxis.Labels != null ? (i < catAxis.Labels.Count ? catAxis.Labels[i] ?? "" : "") : i.ToString();

            Rectangle area = Rectangle.Inflate(ClientRectangle, -8, -8);
            area = DrawLegend(g, area, series.Select((s, k) => new KeyValuePair<string, Color>(s.Title, ColorOf(s, k))).ToList());
            using var valFont = AxisFont(valAxis);
            using var catFont = AxisFont(catAxis);

            // Margins for labels and titles.
            float lineH = g.MeasureString("Ag", Font).Height;
            float valLabelW = ticks.Count == 0 ? 0 : ticks.Max(t => g.MeasureString(valueText(t), valFont).Width);
            var catSizes = Enumerable.Range(0, n).Select(i => g.MeasureString(catText(i), catFont)).ToList();
            double rot = horizontal ? 0 : catAxis.LabelsRotation % 360;
            double rad = Math.Abs(rot) * Math.PI / 180;
            float catLabelH = catSizes.Max(s => (float)(s.Width * Math.Sin(rad) + s.Height * Math.Cos(rad)));
            float catLabelW = catSizes.Max(s => s.Width);
            bool catTitle = !string.IsNullOrEmpty(catAxis.Title), valTitle = !string.IsNullOrEmpty(valAxis.Title);

            float left, bottom;
            if (!horizontal)
            {
                left = valLabelW + 6 + (valTitle ? lineH + 4 : 0);
                bottom = catLabelH + 6 + (catTitle ? lineH + 4 : 0);
            }
            else
            {
                left = catLabelW + 6 + (catTitle ? lineH + 4 : 0);
                bottom = lineH + 6 + (valTitle ? lineH + 4 : 0);
            }
            var plot = new RectangleF(area.Left + left, area.Top + lineH / 2, area.Width - left - 10, area.Height - bottom - lineH / 2);
            if (plot.Width < 10 || plot.Height < 10) return;

            float band = (horizontal ? plot.Height : plot.Width) / n;
            Func<int, float> cat = i => horizontal ? plot.Top + (i + 0.5f) * band : plot.Left + (i + 0.5f) * band;
            Func<double, float> val = v =>
            {
                double f = (Math.Max(lo, Math.Min(hi, v)) - lo) / (hi - lo);
                return horizontal ? (float)(plot.Left + f * plot.Width) : (float)(plot.Bottom - f * plot.Height);
            };
            Func<float, float, PointF> pt = (c, v) => horizontal ? new PointF(v, c) : new PointF(c, v);
            Func<float, float, float, float, RectangleF> rect = (c0, c1, v0, v1) => horizontal
                ? new RectangleF(Math.Min(v0, v1), c0, Math.Abs(v1 - v0), c1 - c0)
                : new RectangleF(c0, Math.Min(v0, v1), c1 - c0, Math.Abs(v1 - v0));

            using (var grid = new Pen(ColorOf(valAxis.Separator?.Stroke, Color.FromArgb(225, 225, 225))))
            using (var catGrid = new Pen(ColorOf(catAxis.Separator?.Stroke, Color.FromArgb(225, 225, 225))))
            using (var axisPen = new Pen(Color.FromArgb(160, 160, 160)))
            using (var text = new SolidBrush(ForeColor))
            using (var valText = new SolidBrush(ColorOf(valAxis.Foreground, ForeColor)))
            using (var catTextBrush = new SolidBrush(ColorOf(catAxis.Foreground, ForeColor)))
            {
                // Grid lines and value labels.
                var right = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
                var centre = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Near };
                foreach (double t in ticks)
                {
                    float p = val(t);
                    if (valAxis.Separator == null || valAxis.Separator.IsEnabled)
                        g.DrawLine(grid, pt(horizontal ? plot.Top : plot.Left, p), pt(horizontal ? plot.Bottom : plot.Right, p));
                    if (!horizontal)
                        g.DrawString(valueText(t), valFont, valText, new RectangleF(plot.Left - valLabelW - 6, p - lineH / 2, valLabelW + 2, lineH), right);
                    else
                        g.DrawString(valueText(t), valFont, valText, p, plot.Bottom + 3, centre);
                }

                // Category labels, every step-th one.
                int labelStep;
                double sepStep = catAxis.Separator != null ? catAxis.Separator.Step : double.NaN;
                if (!double.IsNaN(sepStep) && sepStep >= 1) labelStep = (int)sepStep;
                else
                {
                    float need = horizontal ? lineH : (rot == 0 ? catLabelW + 6 : lineH + 2);
                    labelStep = Math.Max(1, (int)Math.Ceiling(need / Math.Max(1f, band)));
                }
                for (int i = 0; i < n; i++)
                {
                    float c = cat(i);
                    if (catAxis.Separator == null || catAxis.Separator.IsEnabled)
                    {
                        float edge = c - band / 2;
                        g.DrawLine(catGrid, pt(edge, horizontal ? plot.Left : plot.Top), pt(edge, horizontal ? plot.Right : plot.Bottom));
                    }
                    if (i % labelStep != 0) continue;
                    string label = catText(i);
                    if (horizontal)
                        g.DrawString(label, catFont, catTextBrush, new RectangleF(plot.Left - catLabelW - 6, c - lineH / 2, catLabelW + 2, lineH), right);
                    else if (rot == 0)
                        g.DrawString(label, catFont, catTextBrush, c, plot.Bottom + 3, centre);
                    else
                    {
                        GraphicsState state = g.Save();
                        g.TranslateTransform(c, plot.Bottom + 3);
                        g.RotateTransform((float)rot);
                        g.DrawString(label, catFont, catTextBrush, 0, 0);
                        g.Restore(state);
                    }
                }

                // Axis lines and titles.
                g.DrawLine(axisPen, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
                g.DrawLine(axisPen, plot.Left, plot.Top, plot.Left, plot.Bottom);
                string leftTitle = horizontal ? catAxis.Title : valAxis.Title;
                string bottomTitle = horizontal ? valAxis.Title : catAxis.Title;
                if (!string.IsNullOrEmpty(bottomTitle))
                    g.DrawString(bottomTitle, Font, text, plot.Left + plot.Width / 2, area.Bottom - lineH, centre);
                if (!string.IsNullOrEmpty(leftTitle))
                {
                    GraphicsState state = g.Save();
                    g.TranslateTransform(area.Left, plot.Top + plot.Height / 2);
                    g.RotateTransform(-90);
                    g.DrawString(leftTitle, Font, text, 0, 0, centre);
                    g.Restore(state);
                }

                DrawSeries(g, series, values, horizontal, n, band, lo, hi, cat, val, pt, rect, v => valueText(v));
            }
        }

        private void DrawSeries(Graphics g, List<Series> series, List<List<double>> values, bool horizontal, int n, float band,
            double lo, double hi, Func<int, float> cat, Func<double, float> val, Func<float, float, PointF> pt,
            Func<float, float, float, float, RectangleF> rect, Func<double, string> valueText)
        {
            int plainBars = series.Count(s => s.Kind == SeriesKind.Column || s.Kind == SeriesKind.Row);
            bool stackedBars = series.Any(s => s.Kind == SeriesKind.StackedColumn || s.Kind == SeriesKind.StackedRow);
            int slots = Math.Max(1, plainBars + (stackedBars ? 1 : 0));
            float group = band * 0.8f, slot = group / slots;
            var pos = new double[n];
            var neg = new double[n];
            var areaTop = new double[n];
            int barIndex = 0;
            var labels = new List<Tuple<PointF, string>>();

            for (int k = 0; k < series.Count; k++)
            {
                Series s = series[k];
                List<double> vs = values[k];
                Color color = ColorOf(s, k);
                Func<int, double, ChartPoint> point = (i, v) => new ChartPoint
                {
                    Key = i, X = horizontal ? v : i, Y = horizontal ? i : v, SeriesView = s,
                    Instance = i < s.Values.Count ? s.Values[i] : null,
                };
                Func<int, double, string> labelOf = (i, v) => s.LabelPoint != null ? s.LabelPoint(point(i, v)) : valueText(v);

                switch (s.Kind)
                {
                    case SeriesKind.Column:
                    case SeriesKind.Row:
                    {
                        double max = vs.Where(v => !double.IsNaN(v)).DefaultIfEmpty(0).Max();
                        double min = vs.Where(v => !double.IsNaN(v)).DefaultIfEmpty(0).Min();
                        for (int i = 0; i < vs.Count; i++)
                        {
                            double v = vs[i];
                            if (double.IsNaN(v)) continue;
                            float c0 = cat(i) - group / 2 + barIndex * slot;
                            Color fill = color;
                            // A HeatSeries whose kind is Column or Row is drawn here as bars whose
                            // opacity grows with the value. For example, with values from 0 to 10,
                            // a 5 gets alpha 60 + 97 = 157. LiveCharts draws a heat series as a
                            // grid of coloured cells.
                            if (s is HeatSeries && max > min)
                                fill = Color.FromArgb((int)(60 + 195 * (v - min) / (max - min)), color);
                            using (var b = new SolidBrush(fill))
                                g.FillRectangle(b, rect(c0, c0 + slot * 0.9f, val(0), val(v)));
                            if (s.DataLabels) labels.Add(Tuple.Create(pt(c0 + slot * 0.45f, val(v)), labelOf(i, v)));
                        }
                        barIndex++;
                        break;
                    }
                    case SeriesKind.StackedColumn:
                    case SeriesKind.StackedRow:
                    {
                        float c0off = -group / 2 + plainBars * slot;
                        for (int i = 0; i < vs.Count && i < n; i++)
                        {
                            double v = vs[i];
                            if (double.IsNaN(v)) continue;
                            double from = v >= 0 ? pos[i] : neg[i];
                            double to = from + v;
                            if (v >= 0) pos[i] = to; else neg[i] = to;
                            float c0 = cat(i) + c0off;
                            using (var b = new SolidBrush(color))
                                g.FillRectangle(b, rect(c0, c0 + slot * 0.9f, val(from), val(to)));
                            if (s.DataLabels) labels.Add(Tuple.Create(pt(c0 + slot * 0.45f, val((from + to) / 2)), labelOf(i, v)));
                        }
                        break;
                    }
                    case SeriesKind.StackedArea:
                    case SeriesKind.VerticalStackedArea:
                    {
                        var upper = new List<PointF>();
                        var lower = new List<PointF>();
                        for (int i = 0; i < vs.Count && i < n; i++)
                        {
                            double v = double.IsNaN(vs[i]) ? 0 : vs[i];
                            lower.Add(pt(cat(i), val(areaTop[i])));
                            areaTop[i] += v;
                            upper.Add(pt(cat(i), val(areaTop[i])));
                            if (s.DataLabels) labels.Add(Tuple.Create(upper.Last(), labelOf(i, v)));
                        }
                        if (upper.Count > 1)
                        {
                            var polygon = upper.Concat(Enumerable.Reverse(lower)).ToArray();
                            using (var b = new SolidBrush(Color.FromArgb(140, color)))
                                g.FillPolygon(b, polygon);
                            using (var p = new Pen(color, 2))
                                g.DrawLines(p, upper.ToArray());
                        }
                        break;
                    }
                    default: // Line, StepLine, VerticalLine
                    {
                        var points = new List<PointF>();
                        for (int i = 0; i < vs.Count; i++)
                        {
                            if (double.IsNaN(vs[i])) continue;
                            PointF p = pt(cat(i), val(vs[i]));
                            if (s.Kind == SeriesKind.StepLine && points.Count > 0)
                                points.Add(horizontal ? new PointF(points.Last().X, p.Y) : new PointF(p.X, points.Last().Y));
                            points.Add(p);
                            if (s.DataLabels) labels.Add(Tuple.Create(p, labelOf(i, vs[i])));
                        }
                        bool curve = s.LineSmoothness > 0 && s.Kind == SeriesKind.Line;
                        // A line is filled only when Fill is set. LiveCharts fills under a line by
                        // default with a faded stroke colour, so callers that rely on that default
                        // get no area here.
                        if (s.Fill != null && points.Count > 1)
                        {
                            // The fill runs from the line down (or across) to the zero line.
                            using (var path = new GraphicsPath())
                            using (var b = new SolidBrush(ColorOf(s.Fill, Color.FromArgb(60, color))))
                            {
                                float zero = val(0);
                                PointF first = points.First(), last = points.Last();
                                path.AddLine(horizontal ? new PointF(zero, first.Y) : new PointF(first.X, zero), first);
                                if (curve) path.AddCurve(points.ToArray(), (float)Math.Min(1, s.LineSmoothness));
                                else path.AddLines(points.ToArray());
                                path.AddLine(last, horizontal ? new PointF(zero, last.Y) : new PointF(last.X, zero));
                                path.CloseFigure();
                                g.FillPath(b, path);
                            }
                        }
                        using (var pen = new Pen(color, double.IsNaN(s.StrokeThickness) ? 2 : (float)s.StrokeThickness))
                        {
                            if (points.Count > 1 && pen.Width > 0)
                            {
                                if (curve) g.DrawCurve(pen, points.ToArray(), (float)Math.Min(1, s.LineSmoothness));
                                else g.DrawLines(pen, points.ToArray());
                            }
                        }
                        float size = (float)s.PointGeometrySize;
                        if (s.PointGeometry != PointShape.None && size > 0)
                        {
                            using (var b = new SolidBrush(ColorOf(s.PointForeground, color)))
                            {
                                for (int i = 0; i < vs.Count; i++)
                                {
                                    if (double.IsNaN(vs[i])) continue;
                                    PointF p = pt(cat(i), val(vs[i]));
                                    // Every PointGeometry other than None is drawn as a circle in
                                    // this stub, while LiveCharts draws the chosen shape.
                                    g.FillEllipse(b, p.X - size / 2, p.Y - size / 2, size, size);
                                }
                            }
                        }
                        break;
                    }
                }
            }

            // Data labels last, over every series.
            using (var text = new SolidBrush(ForeColor))
            {
                var format = new StringFormat
                {
                    Alignment = horizontal ? StringAlignment.Near : StringAlignment.Center,
                    LineAlignment = horizontal ? StringAlignment.Center : StringAlignment.Far,
                };
                foreach (var label in labels)
                {
                    if (string.IsNullOrEmpty(label.Item2)) continue;
                    PointF at = horizontal ? new PointF(label.Item1.X + 4, label.Item1.Y) : new PointF(label.Item1.X, label.Item1.Y - 3);
                    g.DrawString(label.Item2, Font, text, at, format);
                }
            }
        }

        /// <summary>The font of an axis' labels: its FontSize in pixels, else the chart's font.</summary>
        private Font AxisFont(Axis axis)
        {
            if (double.IsNaN(axis.FontSize) || axis.FontSize <= 0) return (Font)Font.Clone();
            return new Font(Font.FontFamily, (float)axis.FontSize, Font.Style, GraphicsUnit.Pixel);
        }

        /// <summary>1, 2 or 5 times a power of ten, at least raw.</summary>
        private static double NiceStep(double raw)
        {
            if (raw <= 0 || double.IsNaN(raw) || double.IsInfinity(raw)) return 1;
            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double f = raw / magnitude;
            return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * magnitude;
        }
    }

    /// <summary>One slice per series, sized by the sum of the series' values.</summary>
    public class PieChart : Chart
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            List<Series> series = Plotted();
            var sums = series.Select(s => ValuesOf(s).Where(v => !double.IsNaN(v) && v > 0).Sum()).ToList();
            double total = sums.Sum();

            Rectangle area = Rectangle.Inflate(ClientRectangle, -8, -8);
            area = DrawLegend(g, area, series.Select((s, k) => new KeyValuePair<string, Color>(s.Title, ColorOf(k))).ToList());
            int d = Math.Min(area.Width, area.Height) - 4;
            if (d < 10) return;
            var pie = new Rectangle(area.Left + (area.Width - d) / 2, area.Top + (area.Height - d) / 2, d, d);

            if (total <= 0)
            {
                using (var p = new Pen(Color.FromArgb(200, 200, 200)))
                    g.DrawEllipse(p, pie);
                return;
            }

            float start = -90;
            var labels = new List<Tuple<PointF, string>>();
            using (var border = new Pen(BackColor, 2))
            {
                for (int k = 0; k < series.Count; k++)
                {
                    if (sums[k] <= 0) continue;
                    float sweep = (float)(360 * sums[k] / total);
                    // Slices and their legend boxes always take the palette colour for their
                    // position, and a series' own Fill or Stroke is ignored. In LiveCharts, a pie
                    // series' Fill sets its slice colour.
                    using (var b = new SolidBrush(ColorOf(k)))
                        g.FillPie(b, pie, start, sweep);
                    g.DrawPie(border, pie, start, sweep);
                    Series s = series[k];
                    if (s.DataLabels)
                    {
                        var point = new ChartPoint { Key = 0, X = 0, Y = sums[k], Participation = sums[k] / total, SeriesView = s };
                        string text = s.LabelPoint != null ? s.LabelPoint(point) : sums[k].ToString("N0") + " (" + (sums[k] / total).ToString("P0") + ")";
                        double mid = (start + sweep / 2) * Math.PI / 180;
                        labels.Add(Tuple.Create(new PointF(
                            (float)(pie.Left + d / 2.0 + Math.Cos(mid) * d * 0.32),
                            (float)(pie.Top + d / 2.0 + Math.Sin(mid) * d * 0.32)), text));
                    }
                    start += sweep;
                }
            }
            using (var text = new SolidBrush(Color.White))
            {
                var centre = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                foreach (var label in labels)
                    if (!string.IsNullOrEmpty(label.Item2)) g.DrawString(label.Item2, Font, text, label.Item1, centre);
            }
        }
    }
}
