/*
 * Holds the plain data and helpers that the overview controls read: items and groups with display
 * text and optional colours, trend points, a colour palette built from SydaraTheme.Primary, and
 * quick filters that wrap row transformations. Constructors turn null strings into empty ones, so
 * drawing code can call Length and measure text without null checks. An empty Color means no
 * colour was chosen, and OverviewRatioBar falls back to OverviewColors.Fill in that case. Quick
 * filters carry a Func over DataRow sequences that a caller applies to a table's rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;

namespace PrineVo.Controls
{
    /// <summary>
    /// One labelled value in an overview: Value drives proportions, while ValueText is what gets
    /// printed, so the two can be formatted independently.
    /// </summary>
    public sealed class OverviewItem
    {
        public OverviewItem(string key, string label, double value, string valueText, Color color = default(Color))
        {
            // Key is stored as given, null included, and Clickable below depends on it.
            this.Key = key;
            this.Label = label ?? string.Empty;
            this.Value = value;
            this.ValueText = valueText ?? string.Empty;
            this.Color  = color;
        }

        public string Key        { get; }
        public string Label      { get; }
        public double Value      { get; }
        public string ValueText  { get; }
        public Color  Color      { get; }
        /// <summary>
        /// Left empty by default, and OverviewRatioBar then draws ValueText in SydaraTheme.Text.
        /// </summary>
        public Color  ValueColor { get; set; }
        public string Note       { get; set; } = string.Empty;

        public string              Group { get; set; } = string.Empty;
        public FontAwesome.Sharp.IconChar Icon  { get; set; } = FontAwesome.Sharp.IconChar.None;

        public bool ExcludeFromStack { get; set; }

        /// <summary>
        /// An item with a null or empty Key is not clickable, so OverviewRatioBar registers no hit
        /// area for it and it never raises ItemClicked.
        /// </summary>
        public bool Clickable
        {
            get { return !string.IsNullOrEmpty(this.Key); }
        }
    }

    public sealed class OverviewGroup
    {
        public OverviewGroup(string name, string totalText, Color color = default(Color))
        {
            this.Name = name ?? string.Empty;
            this.TotalText = totalText ?? string.Empty;
            this.Color = color;
        }

        public string Name      { get; }
        public string TotalText { get; }
        public Color  Color     { get; }
    }

    /// <summary>
    /// One labelled point of a trend; only the label is normalised, and the three numbers are
    /// stored exactly as passed.
    /// </summary>
    public sealed class OverviewTrendPoint
    {
        public OverviewTrendPoint(string label, double bottom, double top, double line, string lineText)
        {
            this.Label    = label ?? string.Empty;
            this.Bottom   = bottom;
            this.Top      = top;
            this.Line     = line;
            this.LineText = lineText ?? string.Empty;
        }

        public string Label    { get; }
        public double Bottom   { get; }
        public double Top      { get; }
        public double Line     { get; }
        public string LineText { get; }
    }

    public static class OverviewColors
    {
        public static readonly Color Slate100 = Color.FromArgb(241, 245, 249);
        public static readonly Color Slate200 = Color.FromArgb(226, 232, 240);
        public static readonly Color Slate300 = Color.FromArgb(203, 213, 225);
        public static readonly Color Slate400 = Color.FromArgb(148, 163, 184);
        public static readonly Color Slate500 = Color.FromArgb(100, 116, 139);
        public static readonly Color Slate700 = Color.FromArgb(51, 65, 85);
        public static readonly Color Slate900 = Color.FromArgb(15, 23, 42);

        public static readonly Color Neutral     = Slate300;
        public static readonly Color Track       = Slate100;
        public static readonly Color WarningText = Color.FromArgb(194, 65, 12);
        public static readonly Color DangerText  = Color.FromArgb(220, 38, 38);

        /// <summary>
        /// Maps a palette step to a shade of the theme's primary colour: steps 50 to 400 pass
        /// increasing factors to BlendWithWhite, and 500 returns the primary itself.
        /// </summary>
        public static Color Primary(int step)
        {
            var primary = SydaraTheme.Primary;
            switch (step)
            {
                case 50:  return SydaraTheme.BlendWithWhite(primary, 0.08);
                case 100: return SydaraTheme.BlendWithWhite(primary, 0.16);
                case 200: return SydaraTheme.BlendWithWhite(primary, 0.30);
                case 300: return SydaraTheme.BlendWithWhite(primary, 0.50);
                case 400: return SydaraTheme.BlendWithWhite(primary, 0.75);
                case 500: return primary;
            }

            // Any step not listed above takes this darkening branch, which scales each channel;
            // for example step 700 on (200, 100, 50) uses factor 0.70 and gives (140, 70, 35).
            // Unlisted steps below 600, such as 150, also land here with factor 0.85.
            var factor = step <= 600 ? 0.85 : step <= 700 ? 0.70 : step <= 800 ? 0.55 : 0.42;
            return Color.FromArgb((int)(primary.R * factor), (int)(primary.G * factor), (int)(primary.B * factor));
        }

        public static Color Fill        { get { return Primary(400); } }
        public static Color ValueText   { get { return Slate900; } }
        /// <summary>
        /// Level 0 gives step 400, level 1 gives step 300, and every other level, negative ones
        /// included, gives step 200.
        /// </summary>
        public static Color PrimaryShade(int level)
        {
            switch (level)
            {
                case 0:  return Primary(400);
                case 1:  return Primary(300);
                default: return Primary(200);
            }
        }
        /// <summary>
        /// Levels 0 to 3 pick fixed colours in order, and any other level, negative included, falls
        /// to the last one.
        /// </summary>
        public static Color Warning(int level)
        {
            switch (level)
            {
                case 0:  return Color.FromArgb(252, 211, 77);
                case 1:  return Color.FromArgb(251, 146, 60);
                case 2:  return Color.FromArgb(249, 115, 22);
                case 3:  return Color.FromArgb(239, 68, 68);
                default: return Color.FromArgb(185, 28, 28);
            }
        }
    }

    /// <summary>
    /// A named row transformation: Key identifies it and Text is the label shown for it.
    /// </summary>
    public sealed class OverviewQuickFilter
    {
        public OverviewQuickFilter(string key, string text, Func<IEnumerable<DataRow>, IEnumerable<DataRow>> apply)
        {
            this.Key = key;
            this.Text = text;
            this.Apply = apply;
        }

        public string Key { get; }
        public string Text { get; }
        public Func<IEnumerable<DataRow>, IEnumerable<DataRow>> Apply { get; }

        /// <summary>
        /// Returns the filter with key "all" and a null Apply, so whoever runs Apply has to treat
        /// null as leaving the rows unchanged.
        /// </summary>
        public static OverviewQuickFilter All(string text = "Tất cả")
        {
            return new OverviewQuickFilter("all", text, null);
        }

        public static OverviewQuickFilter Where(string key, string text, Func<DataRow, bool> predicate)
        {
            // Where and OrderByDescending are deferred LINQ operators, so the predicate or
            // selector runs only when the returned sequence is enumerated.
            return new OverviewQuickFilter(key, text, rows => rows.Where(predicate));
        }

        public static OverviewQuickFilter OrderByDescending(string key, string text, Func<DataRow, double> selector)
        {
            return new OverviewQuickFilter(key, text, rows => rows.OrderByDescending(selector));
        }
    }
}
