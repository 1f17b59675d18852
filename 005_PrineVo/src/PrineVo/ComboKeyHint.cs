using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo {

/// <summary>Shared GDI renderer for the "G" combobox-key indicator in FlatGrid editors.</summary>
internal static class ComboKeyHint {

    internal const string Text = "G";
    private static Font sharedFont;

    /// <summary>Tooltip text, resolved at show time so the current translation is used.</summary>
    internal static string ToolTip
    {
        // The second argument is the fallback text used when no translation is found.
        get { return I18nProvider.Get("Grid.ComboKeyHint", "Nhấn G để mở danh sách"); }
    }

    // Base bounds are authored in 96 DPI units, then rounded with Math.Round
    // through Scale below.
    private const int LogicalSize = 12, LogicalInset = 4, LogicalTextGap = 2;
    internal static readonly Color BorderColor = Color.FromArgb(148, 163, 184);

    internal static readonly Color ForeColor   = Color.FromArgb(71, 85, 105);
    internal static readonly Color BackColor   = Color.White;

    /// <summary>
    /// Example: at 144 DPI the 12-unit badge becomes 18 px and the 4-unit inset becomes 6 px.
    /// </summary>
    internal static int Size(int dpi) { return Scale(LogicalSize, dpi); }

    internal static int Inset(int dpi) { return Scale(LogicalInset, dpi); }

    /// <summary>Reserved layout width when the indicator is enabled (badge + inset + gap).</summary>
    internal static int TextMargin(int dpi) {
        // 12 + 4 + 2 = 18 logical units, which is 27 px at 144 DPI.
        return Scale(LogicalSize + LogicalInset + LogicalTextGap, dpi);
    }

    /// <summary>Bounds of the 12×12 badge: left gap from cell left edge, vertically centered.</summary>
    internal static Rectangle Bounds(Rectangle cell, int dpi) {
        // The badge is limited to the cell height minus 2, so a 10 px row gets an 8 px badge.
        int s = Math.Min(Size(dpi), Math.Max(0, cell.Height - 2));
        return new Rectangle(cell.Left + Inset(dpi), cell.Top + (cell.Height - s) / 2, s, s);
    }

    internal static Font SharedFont {
        get {
            // Created on first use from the system default family, then reused for every draw.
            if (sharedFont == null) sharedFont = CreateFont(null);
            return sharedFont;
        }
    }

    /// <summary>7pt font in the base font's family for small badge text.</summary>
    internal static Font CreateFont(Font baseFont) {
        FontFamily family = baseFont != null ? baseFont.FontFamily : SystemFonts.DefaultFont.FontFamily;
        return new Font(family, 7.0f, FontStyle.Regular);
    }

    internal static void Draw(Graphics g, Rectangle cell, int dpi, Font font) {
        Rectangle r = Bounds(cell, dpi);
        // Nothing is drawn when the badge is under 6 px or the cell cannot fit the badge plus an
        // inset on both sides.
        if (r.Width < 6 || r.Height < 6 || cell.Width < r.Width + Inset(dpi) * 2) return;
        DrawMark(g, r, font);
    }

    /// <summary>Draws the badge background, border and letter into <paramref name="r"/>.</summary>
    internal static void DrawMark(Graphics g, Rectangle r, Font font) {
        using (SolidBrush bg = new SolidBrush(BackColor))
        using (Pen border = new Pen(BorderColor))
        {
            g.FillRectangle(bg, r);
            // Width and height are reduced by 1 because DrawRectangle's outline covers one extra
            // pixel right and below.
            g.DrawRectangle(border, r.X, r.Y, r.Width - 1, r.Height - 1);
        }
        // Single TextRenderer pass: clip to the badge and center the letter in this rect.
        TextRenderer.DrawText(g, Text, font, r, ForeColor,
            TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix
            | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter
            | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.NoPadding);
    }

    private static int Scale(int logical, int dpi) {
        // A DPI of zero or less is treated as 96. At 120 DPI the 2-unit gap is 2.5, which rounds
        // to 2.
        if (dpi <= 0) dpi = 96;
        // Math.Round uses banker's rounding.
        return (int)Math.Round(logical * dpi / 96.0);
    }
}
}
