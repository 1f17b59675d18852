// Stand-in for MetroFramework (outside WinForms theming library): the theme and accent colour
// helpers (MetroPaint.BackColor / ForeColor / BorderColor by theme, GetStyleColor by style).
using System.Drawing;

namespace MetroFramework.Drawing
{
    public static class MetroPaint
    {
        internal static bool IsDark(MetroThemeStyle theme) => theme == MetroThemeStyle.Dark;

        public static class BackColor
        {
            public static Color Form(MetroThemeStyle theme) => IsDark(theme) ? Color.FromArgb(17, 17, 17) : Color.FromArgb(255, 255, 255);

            public static class Button
            {
                public static Color Normal(MetroThemeStyle theme) => IsDark(theme) ? Color.FromArgb(34, 34, 34) : Color.FromArgb(238, 238, 238);
                public static Color Hover(MetroThemeStyle theme) => IsDark(theme) ? Color.FromArgb(170, 170, 170) : Color.FromArgb(102, 102, 102);
                public static Color Press(MetroThemeStyle theme) => IsDark(theme) ? Color.FromArgb(238, 238, 238) : Color.FromArgb(51, 51, 51);
                public static Color Disabled(MetroThemeStyle theme) => IsDark(theme) ? Color.FromArgb(80, 80, 80) : Color.FromArgb(204, 204, 204);
            }
        }

        public static class ForeColor
        {
            /// <summary>
            /// In this stub, Label is a method that gives the normal label colour. In
            /// MetroFramework, ForeColor.Label is a nested class with Normal and Disabled methods.
            /// </summary>
            public static Color Label(MetroThemeStyle theme) => IsDark(theme) ? Color.FromArgb(170, 170, 170) : Color.FromArgb(0, 0, 0);

            public static class Button
            {
                public static Color Normal(MetroThemeStyle theme) => IsDark(theme) ? Color.FromArgb(204, 204, 204) : Color.FromArgb(0, 0, 0);
                public static Color Disabled(MetroThemeStyle theme) => IsDark(theme) ? Color.FromArgb(109, 109, 109) : Color.FromArgb(136, 136, 136);
            }
        }

        public static class BorderColor
        {
            public static class ComboBox
            {
                public static Color Normal(MetroThemeStyle theme) => IsDark(theme) ? Color.FromArgb(85, 85, 85) : Color.FromArgb(153, 153, 153);
                public static Color Hover(MetroThemeStyle theme) => IsDark(theme) ? Color.FromArgb(170, 170, 170) : Color.FromArgb(51, 51, 51);
            }
        }

        public static Color GetStyleColor(MetroColorStyle style)
        {
            switch (style)
            {
                case MetroColorStyle.Black: return MetroColors.Black;
                case MetroColorStyle.White: return MetroColors.White;
                case MetroColorStyle.Silver: return MetroColors.Silver;
                case MetroColorStyle.Green: return MetroColors.Green;
                case MetroColorStyle.Lime: return MetroColors.Lime;
                case MetroColorStyle.Teal: return MetroColors.Teal;
                case MetroColorStyle.Orange: return MetroColors.Orange;
                case MetroColorStyle.Brown: return MetroColors.Brown;
                case MetroColorStyle.Pink: return MetroColors.Pink;
                case MetroColorStyle.Magenta: return MetroColors.Magenta;
                case MetroColorStyle.Purple: return MetroColors.Purple;
                case MetroColorStyle.Red: return MetroColors.Red;
                case MetroColorStyle.Yellow: return MetroColors.Yellow;
                default: return MetroColors.Blue;
            }
        }
    }
}
