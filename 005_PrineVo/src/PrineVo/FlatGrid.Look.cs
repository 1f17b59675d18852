/*
 * Decides how FlatGrid cells look while they are formatted and painted. It picks selection and
 * text colours, puts back row and cell colours recorded by code, applies colour rules read from
 * row values, and draws badges, progress bars and search marks over cells. Colours set by code are
 * stored in keptRowStyles keyed by the DataRow rather than the grid row, so ApplyKeptRowStyle can
 * restore them whenever rows are rebuilt. KeepRowStyleOf, KeepCellStyleOf and ForgetCellStyle
 * write that store, and ApplyKeptRowStyle and IsKeptReadOnly read it. The formatting helpers
 * change only e.CellStyle, while the painting helpers draw on e.Graphics using colViewMap,
 * progressColumns and searchTokens held by the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using PrineVo.Controls;

namespace PrineVo
{
    // Colours, kept row/cell styles, badges, progress bars and search marks of FlatGrid.
    public partial class FlatGrid
    {
        // ── Colours of the classic (AdaGrid) style ─────────────────────────
        private static readonly Color AdaNormalBackColor = SystemColors.Window;
        private static readonly Color AdaFixedBackColor = Color.FromArgb(240, 240, 240);
        private static readonly Color AdaHighlightBackColor = Color.FromArgb(204, 232, 255);
        private static readonly Color AdaHighlightBorderColor = Color.FromArgb(0, 120, 215);

        /// <summary>Background of the cell being edited (pale yellow).</summary>
        public static readonly Color DefaultEditorBackColor = Color.FromArgb(255, 253, 231);

        /// <summary>Text colour of a normal cell.</summary>
        public Color CellForeColor => IsAdaGridStyle ? SystemColors.WindowText : Color.FromArgb(30, 41, 59);

        /// <summary>Colour of the error mark in the cell corner.</summary>
        private Color CellErrorColor => Color.FromArgb(239, 68, 68);

        /// <summary>Left/right text padding of data cells, scaled with the DPI.</summary>
        public Padding CellTextPadding
        {
            get
            {
                // Four pixels scaled by Dpi, never below two: at Dpi 1.5 the padding is 6 on each
                // side, and at Dpi 0.25 the product 1 is raised to 2. Top and bottom stay 0.
                int h = Math.Max(2, (int)(4 * Dpi));
                return new Padding(h, 0, h, 0);
            }
        }

        private Color SelectedCellBackColor(DataGridViewCellStyle style)
        {
            // A selection colour set on the style wins only if it is set and not fully
            // transparent; otherwise the theme's selection colour is used, so an empty or alpha-0
            // value never blanks the selection.
            if (style != null && !style.SelectionBackColor.IsEmpty && style.SelectionBackColor.A > 0)
                return style.SelectionBackColor;
            return SelectionBackColorTheme;
        }

        private Color SelectedCellForeColor(DataGridViewCellStyle style)
        {
            // Same rule as SelectedCellBackColor, applied to the text colour.
            if (style != null && !style.SelectionForeColor.IsEmpty && style.SelectionForeColor.A > 0)
                return style.SelectionForeColor;
            return SelectionForeColorTheme;
        }

        /// <summary>Moves <paramref name="from"/> towards <paramref name="to"/> by <paramref name="amount"/> (0..1).</summary>
        private static Color MixColor(Color from, Color to, double amount)
        {
            // The amount is clamped to 0..1, so the result never overshoots either colour.
            if (amount < 0) amount = 0;
            if (amount > 1) amount = 1;
            // Each channel, alpha included, moves linearly and is rounded: white towards black at
            // 0.35 gives 255 + (0 − 255) × 0.35 = 165.75, rounded to 166.
            Func<int, int, int> mix = (a, b) => (int)Math.Round(a + (b - a) * amount);
            return Color.FromArgb(mix(from.A, to.A), mix(from.R, to.R), mix(from.G, to.G), mix(from.B, to.B));
        }

        // ── Kept row / cell styles ───────────────────────────────────────
        /// <summary>
        /// True: the row colours set by code (SetStyleRow, LockRow, SetCellStyle) are kept and
        /// ApplyColor does not recolour rows.
        /// </summary>
        [DefaultValue(false)]
        public bool KeepRowStyle
        {
            get { return keepRowStyle; }
            // Setting the value repaints at once, so the change shows without waiting for other
            // updates.
            set { keepRowStyle = value; Invalidate(); }
        }

        /// <summary>True: a selected row keeps its own colours, only tinted by the selection.</summary>
        [DefaultValue(false)]
        public bool KeepRowStyleOnSelect
        {
            get { return keepRowStyleOnSelect; }
            set { keepRowStyleOnSelect = value; Invalidate(); }
        }

        private FlatKeptRowStyle KeptStyleAt(int rowIndex, bool create)
        {
            // Rows outside the grid, and rows that GetDataRow maps to no DataRow, have no store
            // entry and give null.
            DataRow dr = rowIndex >= 0 && rowIndex < Rows.Count ? GetDataRow(rowIndex) : null;
            if (dr == null) return null;
            // With create, an entry is made on first use; without it, a missing entry stays
            // missing, so reads never add to the store.
            if (create) return keptRowStyles.GetValue(dr, _ => new FlatKeptRowStyle());
            return keptRowStyles.TryGetValue(dr, out FlatKeptRowStyle kept) ? kept : null;
        }

        /// <summary>
        /// Records the row colours against the DataRow, so they come back after sorting,
        /// filtering or regrouping rebuilds the grid rows.
        /// </summary>
        private void KeepRowStyleOf(int rowIndex, Color backColor, Color foreColor, bool readOnly)
        {
            FlatKeptRowStyle kept = KeptStyleAt(rowIndex, true);
            if (kept == null) return;
            // Empty colours leave any colour kept earlier in place, so a call that sets only the
            // fore colour does not wipe a kept back colour.
            if (!backColor.IsEmpty) kept.BackColor = backColor;
            if (!foreColor.IsEmpty) kept.ForeColor = foreColor;
            // ReadOnly is OR-ed in: this method can lock a row but never unlock one.
            kept.ReadOnly |= readOnly;
        }

        private void KeepCellStyleOf(int rowIndex, int colIndex, Color backColor, Color foreColor,
            Font font, string format, bool readOnly)
        {
            // An out-of-range column is ignored before any store entry is created for the row.
            if (colIndex < 0 || colIndex >= Columns.Count) return;
            FlatKeptRowStyle kept = KeptStyleAt(rowIndex, true);
            if (kept == null) return;
            FlatKeptCellStyle cell = kept.Cell(Columns[colIndex].Name, true);
            // Unlike the row level, a fully transparent colour is also treated as not set here.
            if (!backColor.IsEmpty && backColor.A > 0) cell.BackColor = backColor;
            if (!foreColor.IsEmpty && foreColor.A > 0) cell.ForeColor = foreColor;
            if (font != null) cell.Font = font;
            if (!string.IsNullOrEmpty(format)) cell.Format = format;
            cell.ReadOnly |= readOnly;
        }

        private void ForgetCellStyle(int rowIndex, int colIndex)
        {
            if (colIndex < 0 || colIndex >= Columns.Count) return;
            FlatKeptRowStyle kept = KeptStyleAt(rowIndex, false);
            // Only the cell entry is removed; the row's own colours and lock remain, and nothing
            // happens when no entry exists.
            kept?.Cells.Remove(Columns[colIndex].Name);
        }

        /// <summary>True when LockRow (row or cell) locked this cell by code.</summary>
        private bool IsKeptReadOnly(int rowIndex, int colIndex)
        {
            if (colIndex < 0 || colIndex >= Columns.Count) return false;
            FlatKeptRowStyle kept = KeptStyleAt(rowIndex, false);
            if (kept == null) return false;
            // A locked row locks every cell in it, whatever its cell entry says.
            if (kept.ReadOnly) return true;
            FlatKeptCellStyle cell = kept.Cell(Columns[colIndex].Name, false);
            return cell != null && cell.ReadOnly;
        }

        private void ApplyKeptRowStyle(DataGridViewCellFormattingEventArgs e)
        {
            // Header cells (negative indexes) and indexes beyond the rows are left untouched.
            if (e.CellStyle == null || e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= Rows.Count) return;
            // Group rows, marked by a FlatGroupRowInfo tag, keep their own look. SharedRow reads
            // the tag without unsharing the row, and the check is skipped in virtual mode.
            if (!IsVirtual && Rows.SharedRow(e.RowIndex).Tag is FlatGroupRowInfo) return;
            FlatKeptRowStyle kept = KeptStyleAt(e.RowIndex, false);
            if (kept == null) return;

            // Row colours are applied first and the cell entry below overrides them, so a cell
            // colour wins over its row colour.
            if (!kept.BackColor.IsEmpty) e.CellStyle.BackColor = kept.BackColor;
            if (!kept.ForeColor.IsEmpty) e.CellStyle.ForeColor = kept.ForeColor;

            FlatKeptCellStyle cell = kept.Cell(Columns[e.ColumnIndex].Name, false);
            if (cell == null) return;
            if (!cell.BackColor.IsEmpty) e.CellStyle.BackColor = cell.BackColor;
            if (!cell.ForeColor.IsEmpty) e.CellStyle.ForeColor = cell.ForeColor;
            if (cell.Font != null) e.CellStyle.Font = cell.Font;
            if (!string.IsNullOrEmpty(cell.Format)) e.CellStyle.Format = cell.Format;
        }

        /// <summary>With KeepRowStyleOnSelect, a coloured row stays recognisable while selected.</summary>
        private void ApplySelectionKeepsRowStyle(DataGridViewCellFormattingEventArgs e)
        {
            // Does nothing unless KeepRowStyleOnSelect is on; header rows are skipped.
            if (!keepRowStyleOnSelect || e.CellStyle == null || e.RowIndex < 0) return;
            Color back = e.CellStyle.BackColor;
            // Only a coloured row is tinted. A back colour equal to the plain or alternate row
            // colour, compared by ARGB, keeps the normal selection colour. The tint is the row
            // colour moved 35% towards the selection colour.
            if (!back.IsEmpty && back.A > 0 && back.ToArgb() != RowBackColor.ToArgb() && back.ToArgb() != AlternateRowBackColor.ToArgb())
                e.CellStyle.SelectionBackColor = MixColor(back, SelectionBackColorTheme, 0.35);
            // The row's text colour is kept unchanged while the row is selected.
            Color fore = e.CellStyle.ForeColor;
            if (!fore.IsEmpty && fore.A > 0)
                e.CellStyle.SelectionForeColor = fore;
        }

        /// <summary>
        /// Colour rules for a virtual row: the row colour column (ColColor / StyleRow) and the
        /// CellColor of each column, read through <paramref name="valueOf"/>.
        /// </summary>
        private void ApplyCellColorRules(DataGridViewCellFormattingEventArgs e,
            Func<string, string> fieldOf, Func<string, object> valueOf)
        {
            if (e.ColumnIndex < 0 || e.ColumnIndex >= Columns.Count) return;
            // Maps a column name to its field through fieldOf and reads that field through
            // valueOf; a column with no field reads as null.
            Func<string, object> read = name =>
            {
                string field = fieldOf(name);
                return field == null ? null : valueOf(field);
            };

            // The row colour field is chosen in order: the ColColor property if such a column
            // exists, then a column named StyleRow, then one named ColColor. With none of these,
            // no row colour is applied.
            string rowColorField = !string.IsNullOrEmpty(ColColor) && Columns.Contains(ColColor) ? ColColor
                : Columns.Contains("StyleRow") ? "StyleRow"
                : Columns.Contains("ColColor") ? "ColColor" : null;
            if (rowColorField != null)
            {
                // The field's value sets the text colour of the whole row, not its back colour.
                string name = read(rowColorField)?.ToString();
                if (!string.IsNullOrEmpty(name))
                {
                    // A value that ParseColor rejects is logged and skipped, leaving the colour as
                    // formatted.
                    try { e.CellStyle.ForeColor = FlatColors.ParseColor(name); }
                    catch (Exception ex) { log.Debug("FlatGrid: ignored error: {0}", ex); }
                }
            }

            string colName = Columns[e.ColumnIndex].Name;
            // Columns without a CellColor get no back colour here. Neither do badge columns, whose
            // CellColor is a value map drawn by DrawBadge.
            if (!colViewMap.TryGetValue(colName, out ColView cv) || string.IsNullOrEmpty(cv.CellColor) || IsBadgeColumn(colName, cv))
                return;
            // If CellColor names a column, each row takes its colour from that field; otherwise
            // CellColor is itself the colour for every row.
            string colorName = Columns.Contains(cv.CellColor) ? read(cv.CellColor)?.ToString() : cv.CellColor;
            if (string.IsNullOrEmpty(colorName)) return;
            try
            {
                Color bg = FlatColors.ParseColor(colorName);
                // An empty or fully transparent colour keeps the current back colour and text
                // colour.
                if (bg.IsEmpty || bg.A == 0) return;
                e.CellStyle.BackColor = bg;
                // Brightness comes from the weighted channels. A back colour of (255, 255, 0)
                // gives (0.299·255 + 0.587·255)/255 ≈ 0.886, above 0.6, so dark text is used;
                // darker back colours get white text.
                double luminance = (0.299 * bg.R + 0.587 * bg.G + 0.114 * bg.B) / 255;
                e.CellStyle.ForeColor = luminance > 0.6 ? Color.FromArgb(15, 23, 42) : Color.White;
            }
            catch (Exception ex) { log.Debug("FlatGrid: ignored error: {0}", ex); }
        }

        // ── Badges ─────────────────────────────────────────────────────────
        /// <summary>
        /// (rowIndex, colName, cellValue) → (true, colour) to draw the cell text as a badge of that
        /// colour; null for a plain cell.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Func<int, string, object, Tuple<bool, Color>> CustomBadgeEvaluator { get; set; }

        /// <summary>
        /// A column whose CellColor is a value map ("value=colour,value=colour") shows its values
        /// as badges in the mapped colours.
        /// </summary>
        private bool IsBadgeColumn(string colName, ColView cv)
        {
            // The '=' must come after at least one character, so a CellColor starting with '=' is
            // not a map.
            return cv != null && !string.IsNullOrEmpty(cv.CellColor) && cv.CellColor.IndexOf('=') > 0;
        }

        private static bool TryMapBadgeColor(string map, string value, out Color color)
        {
            color = Color.Empty;
            if (string.IsNullOrEmpty(map) || value == null) return false;
            // Pairs may be separated by comma, semicolon or bar, and empty pieces are dropped.
            foreach (string pair in map.Split(new[] { ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                // Pieces with no key before '=' are skipped.
                if (eq <= 0) continue;
                // Keys and the value are trimmed and compared ignoring case, and the first
                // matching pair decides. With "Open=Red,Closed=Gray", a value " open " takes Red
                // and later pairs are not looked at.
                if (!string.Equals(pair.Substring(0, eq).Trim(), value.Trim(), StringComparison.OrdinalIgnoreCase)) continue;
                // A colour that does not parse, or parses to an empty or transparent colour, gives
                // false even though the key matched.
                try { color = FlatColors.ParseColor(pair.Substring(eq + 1).Trim()); }
                catch { return false; }
                return !color.IsEmpty && color.A > 0;
            }
            return false;
        }

        private bool TryGetBadge(DataGridViewCellPaintingEventArgs e, out string text, out Color back)
        {
            text = null;
            back = Color.Empty;
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.ColumnIndex >= Columns.Count) return false;
            string colName = Columns[e.ColumnIndex].Name;
            // The badge always shows the displayed text, whichever rule picks the colour.
            string shown = e.FormattedValue?.ToString();

            // The custom evaluator runs first, and when it answers true it decides alone. The text
            // may then be empty, which DrawBadge draws as a dot.
            if (CustomBadgeEvaluator != null)
            {
                Tuple<bool, Color> custom = null;
                // An exception from the evaluator is logged and treated as no answer, so the value
                // map below still gets a chance.
                try { custom = CustomBadgeEvaluator(e.RowIndex, colName, e.Value); }
                catch (Exception ex) { log.Debug("FlatGrid badge evaluator: {0}", ex.Message); }
                if (custom != null && custom.Item1)
                {
                    text = shown;
                    back = custom.Item2;
                    return true;
                }
            }

            // The map is tried with the raw value first and then with the displayed text. So a
            // value 1 shown as Active matches either a "1=..." or an "Active=..." pair. A cell
            // showing no text is never a map badge.
            if (colViewMap.TryGetValue(colName, out ColView cv) && IsBadgeColumn(colName, cv)
                && !string.IsNullOrEmpty(shown)
                && (TryMapBadgeColor(cv.CellColor, e.Value?.ToString(), out back) || TryMapBadgeColor(cv.CellColor, shown, out back)))
            {
                text = shown;
                return true;
            }
            return false;
        }

        /// <summary>Draws the text as a pill of the colour; an empty text gives a dot.</summary>
        private void DrawBadge(DataGridViewCellPaintingEventArgs e, string text, Color back)
        {
            Rectangle cell = e.CellBounds;
            Font font = e.CellStyle?.Font ?? Font;
            // Badge height is the font height plus 4, capped at 4 less than the cell height. For a
            // 24-pixel cell and a 15-pixel font it is min(20, 19) = 19, centred with top =
            // cell.Top + 2.
            int height = Math.Min(cell.Height - 4, font.Height + 4);
            // A cell too short for any badge draws nothing.
            if (height <= 0) return;
            int top = cell.Top + (cell.Height - height) / 2;

            if (string.IsNullOrEmpty(text))
            {
                // The dot is half the badge height but at least 6 pixels. It sits at the left text
                // padding, centred vertically, whatever the alignment.
                int d = Math.Max(6, height / 2);
                var dot = new Rectangle(cell.Left + CellTextPadding.Left, cell.Top + (cell.Height - d) / 2, d, d);
                using (var brush = new SolidBrush(back))
                    e.Graphics.FillEllipse(brush, dot);
                return;
            }

            Size measured = TextRenderer.MeasureText(e.Graphics, text, font, Size.Empty, TextFormatFlags.NoPadding);
            // Width is the text width plus the badge height, capped at 4 less than the cell width.
            int width = Math.Min(cell.Width - 4, measured.Width + height);
            int left;
            DataGridViewContentAlignment align = e.CellStyle?.Alignment ?? DataGridViewContentAlignment.MiddleLeft;
            // Right-aligned badges end 2 pixels from the right edge and centred ones are centred;
            // all others start 2 pixels from the left.
            if (align == DataGridViewContentAlignment.MiddleRight || align == DataGridViewContentAlignment.TopRight || align == DataGridViewContentAlignment.BottomRight)
                left = cell.Right - width - 2;
            else if (align == DataGridViewContentAlignment.MiddleCenter || align == DataGridViewContentAlignment.TopCenter || align == DataGridViewContentAlignment.BottomCenter)
                left = cell.Left + (cell.Width - width) / 2;
            else
                left = cell.Left + 2;
            SydaraTheme.DrawBadge(e.Graphics, new Rectangle(left, top, Math.Max(1, width), height), text, back, font);
        }

        // ── Progress bars and search marks ───────────────────────────────
        /// <summary>Thin bar along the bottom of a WithProgressBar column: value / maximum.</summary>
        private void PaintProgressBar(DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || progressColumns.Count == 0) return;
            // Only columns listed in progressColumns with a positive maximum get a bar, which also
            // keeps the division below from dividing by zero.
            if (!progressColumns.TryGetValue(Columns[e.ColumnIndex].Name, out double maximum) || maximum <= 0) return;
            if (e.Value == null || e.Value == DBNull.Value) return;
            double value;
            // A value that does not convert to a number with the current culture draws no bar.
            try { value = Convert.ToDouble(e.Value, CultureInfo.CurrentCulture); }
            catch { return; }
            // The ratio is clamped to 0..1, so negative values show an empty bar and values over
            // the maximum show a full one.
            double ratio = Math.Max(0, Math.Min(1, value / maximum));

            Rectangle cell = e.CellBounds;
            // Bar thickness is 3 pixels scaled by Dpi and never below 3, giving 6 at Dpi 2.
            int barHeight = Math.Max(3, (int)(3 * Dpi));
            // The track sits 3 pixels above the cell bottom and starts 3 pixels in from the left.
            // It is 7 pixels narrower than the cell.
            var track = new Rectangle(cell.Left + 3, cell.Bottom - barHeight - 3, Math.Max(0, cell.Width - 7), barHeight);
            if (track.Width <= 0) return;
            // The track is the theme colour moved 85% towards white, and the filled part is drawn
            // over it.
            using (var trackBrush = new SolidBrush(MixColor(ThemeColor, Color.White, 0.85)))
                e.Graphics.FillRectangle(trackBrush, track);
            // For a 200-pixel cell the track is 193 wide. A value of 75 with maximum 100 fills
            // round(193 × 0.75) = round(144.75) = 145 pixels.
            int filled = (int)Math.Round(track.Width * ratio);
            if (filled > 0)
            {
                // A full bar uses a fixed colour in place of the theme colour.
                Color fill = ratio >= 1 ? Color.FromArgb(34, 197, 94) : ThemeColor;
                using (var fillBrush = new SolidBrush(fill))
                    e.Graphics.FillRectangle(fillBrush, new Rectangle(track.Left, track.Top, filled, track.Height));
            }
        }

        /// <summary>Marks the parts of the cell text that match the search words.</summary>
        private void PaintSearchMatches(DataGridViewCellPaintingEventArgs e)
        {
            if (searchTokens == null || searchTokens.Count == 0 || e.RowIndex < 0 || e.ColumnIndex < 0) return;
            // Only string formatted values are searched; other formatted values draw no marks.
            string text = e.FormattedValue as string;
            if (string.IsNullOrEmpty(text)) return;

            Font font = e.CellStyle?.Font ?? Font;
            Rectangle cell = e.CellBounds;
            const TextFormatFlags flags = TextFormatFlags.NoPadding | TextFormatFlags.SingleLine;
            int textWidth = TextRenderer.MeasureText(e.Graphics, text, font, Size.Empty, flags).Width;
            // The cell style's padding is used when it is set, otherwise CellTextPadding.
            Padding pad = e.CellStyle != null && e.CellStyle.Padding != Padding.Empty ? e.CellStyle.Padding : CellTextPadding;
            DataGridViewContentAlignment align = e.CellStyle?.Alignment ?? DataGridViewContentAlignment.MiddleLeft;
            // The text's starting x is worked out from the alignment and the measured width,
            // mirroring how the text is placed, so the marks line up with the letters. Centred
            // text ignores the padding.
            int origin;
            if (align == DataGridViewContentAlignment.MiddleRight || align == DataGridViewContentAlignment.TopRight || align == DataGridViewContentAlignment.BottomRight)
                origin = cell.Right - pad.Right - textWidth - 2;
            else if (align == DataGridViewContentAlignment.MiddleCenter || align == DataGridViewContentAlignment.TopCenter || align == DataGridViewContentAlignment.BottomCenter)
                origin = cell.Left + (cell.Width - textWidth) / 2;
            else
                origin = cell.Left + pad.Left + 2;

            int markHeight = Math.Min(cell.Height - 2, font.Height + 2);
            int top = cell.Top + (cell.Height - markHeight) / 2;
            // Drawing is clipped to the cell so marks on text wider than the cell do not spill
            // into its neighbours. The old clip is put back at the end so later painting is not
            // cut to this cell.
            var oldClip = e.Graphics.Clip;
            e.Graphics.SetClip(cell);
            using (var mark = new SolidBrush(Color.FromArgb(110, 253, 224, 71)))
            {
                foreach (string token in searchTokens)
                {
                    if (string.IsNullOrEmpty(token)) continue;
                    int start = 0;
                    while (start < text.Length)
                    {
                        // Each token marks every match, not just the first, searching from start
                        // onwards with VnText.IndexOf.
                        int at = VnText.IndexOf(text, token, start);
                        if (at < 0) break;
                        // The length is cut at the end of the text, so a match near the end is
                        // never measured beyond it.
                        int length = Math.Min(token.Length, text.Length - at);
                        // The mark's edges are the widths of the text before the match and through
                        // its end. In "abcab" with token "ab", the second match spans from
                        // width("abc") to width("abcab").
                        int x1 = at == 0 ? 0 : TextRenderer.MeasureText(e.Graphics, text.Substring(0, at), font, Size.Empty, flags).Width;
                        int x2 = TextRenderer.MeasureText(e.Graphics, text.Substring(0, at + length), font, Size.Empty, flags).Width;
                        e.Graphics.FillRectangle(mark, origin + x1, top, Math.Max(1, x2 - x1), markHeight);
                        // Searching resumes after the match, and moving at least one character
                        // each time makes sure the loop ends.
                        start = at + Math.Max(1, length);
                    }
                }
            }
            e.Graphics.Clip = oldClip;
        }
    }

    /// <summary>Colours and lock of one DataRow, set by code and kept across row rebuilds.</summary>
    internal sealed class FlatKeptRowStyle
    {
        /// <summary>
        /// Color.Empty means no colour was kept; ApplyKeptRowStyle then leaves the formatted
        /// colour.
        /// </summary>
        public Color BackColor = Color.Empty;
        public Color ForeColor = Color.Empty;
        public bool ReadOnly;
        /// <summary>
        /// Cell entries are keyed by column name ignoring case, so "Price" and "price" share one
        /// entry.
        /// </summary>
        public readonly Dictionary<string, FlatKeptCellStyle> Cells =
            new Dictionary<string, FlatKeptCellStyle>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Returns null for an empty name. With create, a missing entry is added; without it, null
        /// is returned and nothing is stored.
        /// </summary>
        public FlatKeptCellStyle Cell(string colName, bool create)
        {
            if (string.IsNullOrEmpty(colName)) return null;
            if (Cells.TryGetValue(colName, out FlatKeptCellStyle cell)) return cell;
            if (!create) return null;
            cell = new FlatKeptCellStyle();
            Cells[colName] = cell;
            return cell;
        }
    }

    internal sealed class FlatKeptCellStyle
    {
        /// <summary>
        /// Empty colours, a null font and a null or empty format all mean not set, and
        /// ApplyKeptRowStyle leaves the formatted value alone for them.
        /// </summary>
        public Color BackColor = Color.Empty;
        public Color ForeColor = Color.Empty;
        public Font Font;
        public string Format;
        public bool ReadOnly;
    }

    /// <summary>Row type of FlatGrid (its RowTemplate), so GetRow can tell the grid's own rows.</summary>
    public class FlatGridRow : DataGridViewRow
    {
    }
}
