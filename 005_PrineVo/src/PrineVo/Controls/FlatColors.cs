/*
 * Holds the flat controls' fixed colours and converts colour text to Color values and back. A
 * case-insensitive table links the palette names to their colours. ColorForStyle looks a theme
 * style up in that table by the enum's name, and ParseColor tries the table before anything else,
 * so palette names take precedence over .NET colour names. ParseColor then tries comma-separated
 * components, then hex digits, then known .NET names, and returns Color.Empty when none fits.
 * ToHex writes text that ParseColor reads back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace PrineVo.Controls
{
    /// <summary>
    /// Fixed palette of the flat controls: the accent colour of each FlatThemeStyle, the light and
    /// dark background/text colours that FlatStyleManager copies into FlatGlobalLayout, and the
    /// parser that turns a stored colour text (hex, palette name or .NET colour name) into a Color.
    /// </summary>
    public static class FlatColors
    {
        // Accent colours, one per theme style.
        public static readonly Color Black = Color.FromArgb(45, 45, 48);
        public static readonly Color Purple = Color.FromArgb(128, 57, 196);
        public static readonly Color Blue = Color.FromArgb(0, 122, 204);
        public static readonly Color Pink = Color.FromArgb(236, 72, 153);
        public static readonly Color Violet = Color.FromArgb(139, 92, 246);
        public static readonly Color Indigo = Color.FromArgb(83, 97, 212);
        public static readonly Color Orange = Color.FromArgb(245, 124, 0);
        public static readonly Color Teal = Color.FromArgb(0, 150, 136);
        public static readonly Color Bronze = Color.FromArgb(176, 113, 64);
        public static readonly Color Mint = Color.FromArgb(16, 185, 129);
        public static readonly Color Axolotl = Color.FromArgb(99, 119, 91);
        public static readonly Color FireOpal = Color.FromArgb(233, 92, 75);
        public static readonly Color Forest = Color.FromArgb(34, 139, 34);
        public static readonly Color Lisianthus = Color.FromArgb(126, 87, 194);
        public static readonly Color Neptune = Color.FromArgb(38, 128, 163);
        public static readonly Color Petunia = Color.FromArgb(176, 65, 122);
        public static readonly Color Sky = Color.FromArgb(0, 174, 219);
        public static readonly Color Spinel = Color.FromArgb(194, 54, 110);
        public static readonly Color Supernova = Color.FromArgb(255, 193, 7);
        public static readonly Color Ruby = Color.FromArgb(224, 17, 95);
        public static readonly Color FantasyColorScheme1 = Color.FromArgb(94, 53, 177);

        // Light theme.
        public static readonly Color LightBackground = Color.FromArgb(243, 244, 246);
        public static readonly Color LightItemBackground = Color.White;
        public static readonly Color LightActiveBackground = Color.FromArgb(229, 231, 235);
        public static readonly Color LightTextColor = Color.FromArgb(64, 64, 64);

        // Dark theme.
        public static readonly Color DarkBackground = Color.FromArgb(30, 30, 36);
        public static readonly Color DarkItemBackground = Color.FromArgb(43, 43, 53);
        public static readonly Color DarkActiveBackground = Color.FromArgb(62, 62, 76);
        public static readonly Color DarkTextColor = Color.FromArgb(220, 220, 226);

        // Fixed colours of single places.
        public static readonly Color FlatButtonPrimary = Color.FromArgb(0, 122, 204);
        public static readonly Color FormBackColor = Color.White;
        public static readonly Color SideMenuColor = Color.FromArgb(37, 42, 52);
        public static readonly Color GridAlternate = Color.FromArgb(247, 249, 252);
        public static readonly Color DefaultFormBorderColor = Color.FromArgb(204, 206, 219);

        /// <summary>
        /// Keys compare without case, so "sky" and "SKY" both match. White is in this table but not
        /// in ColorList, and FantasyColorScheme1 is in neither.
        /// </summary>
        private static readonly Dictionary<string, Color> Named = new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase)
        {
            { "Black", Black }, { "Purple", Purple }, { "Blue", Blue }, { "Pink", Pink },
            { "Violet", Violet }, { "Indigo", Indigo }, { "Orange", Orange }, { "Teal", Teal },
            { "Bronze", Bronze }, { "Mint", Mint }, { "Axolotl", Axolotl }, { "FireOpal", FireOpal },
            { "Forest", Forest }, { "Lisianthus", Lisianthus }, { "Neptune", Neptune },
            { "Petunia", Petunia }, { "Sky", Sky }, { "Spinel", Spinel }, { "Supernova", Supernova },
            { "Ruby", Ruby }, { "White", Color.White },
        };

        /// <summary>
        /// The palette names, in FlatThemeStyle order with Ruby last. ParseColor accepts each of
        /// them.
        /// </summary>
        public static readonly string[] ColorList =
        {
            "Black", "Purple", "Blue", "Pink", "Violet", "Indigo", "Orange", "Teal", "Bronze", "Mint",
            "Axolotl", "FireOpal", "Forest", "Lisianthus", "Neptune", "Petunia", "Sky", "Spinel",
            "Supernova", "Ruby"
        };

        /// <summary>The accent colour of a theme style.</summary>
        public static Color ColorForStyle(FlatThemeStyle style)
        {
            Color color;
            // Any style whose name has no entry in the table gets Sky.
            return Named.TryGetValue(style.ToString(), out color) ? color : Sky;
        }

        /// <summary>
        /// Reads "#RGB", "#RRGGBB", "#AARRGGBB" (the '#' may be left out), "r,g,b" / "a,r,g,b",
        /// a palette name (Sky, Ruby …) or a .NET colour name. Null, blank or unreadable text gives
        /// Color.Empty.
        /// </summary>
        public static Color ParseColor(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return Color.Empty;
            string s = text.Trim();

            Color named;
            // Palette names come first, so "Black" gives the palette's (45, 45, 48) rather than
            // the .NET Black.
            if (Named.TryGetValue(s, out named))
                return named;

            // A comma after the first character selects the component form. Text that starts with
            // a comma falls through and ends as Color.Empty, because it is neither hex nor a
            // colour name.
            if (s.IndexOf(',') > 0)
            {
                string[] parts = s.Split(',');
                var values = new int[parts.Length];
                for (int i = 0; i < parts.Length; i++)
                {
                    // An empty or non-numeric part, as in "1,,2", rejects the whole text.
                    if (!int.TryParse(parts[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out values[i]))
                        return Color.Empty;
                    // Each component is clamped to 0..255, so "300,-5,10" reads as (255, 0, 10).
                    values[i] = Math.Max(0, Math.Min(255, values[i]));
                }
                // Three parts are RGB with full alpha, and four parts put alpha first. Any other
                // count, such as "1,2", gives Color.Empty.
                if (values.Length == 3) return Color.FromArgb(values[0], values[1], values[2]);
                if (values.Length == 4) return Color.FromArgb(values[0], values[1], values[2], values[3]);
                return Color.Empty;
            }

            string hex = s.StartsWith("#") ? s.Substring(1) : s;
            // Only lengths 3, 6 and 8 are accepted. Other all-hex text, such as five digits, falls
            // through to the name lookup and ends as Color.Empty.
            if (IsHex(hex) && (hex.Length == 3 || hex.Length == 6 || hex.Length == 8))
            {
                if (hex.Length == 3)
                    hex = new string(new[] { hex[0], hex[0], hex[1], hex[1], hex[2], hex[2] });
                // Eight digits parse to a negative int when the alpha byte is 0x80 or above.
                // FromArgb(int) reads the raw bits, so "80FF0000" still gives alpha 128 and red
                // 255.
                int value = int.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                if (hex.Length == 6)
                    return Color.FromArgb(255, (value >> 16) & 0xFF, (value >> 8) & 0xFF, value & 0xFF);
                return Color.FromArgb(value);
            }

            // Names missing from the palette, such as "Red", come from the .NET known colours;
            // anything else gives Color.Empty.
            Color known = Color.FromName(s);
            return known.IsKnownColor ? known : Color.Empty;
        }

        /// <summary>"#RRGGBB" of an opaque colour, "#AARRGGBB" otherwise.</summary>
        public static string ToHex(Color color)
        {
            // Writes text that ParseColor reads back. For example, Color.FromArgb(128, 255, 0, 0)
            // gives "#80FF0000", and an opaque colour loses nothing when the alpha is dropped.
            return color.A == 255
                ? string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B)
                : string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
        }

        private static bool IsHex(string s)
        {
            // An empty string is not hex, so a lone "#" goes on to the name lookup and yields
            // Color.Empty.
            if (s.Length == 0) return false;
            foreach (char c in s)
                if (!Uri.IsHexDigit(c)) return false;
            return true;
        }
    }
}
