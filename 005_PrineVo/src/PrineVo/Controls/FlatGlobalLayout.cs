using System;
using System.Drawing;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace PrineVo.Controls
{
    /// <summary>
    /// The global look of the flat controls: theme, accent colours, background and text colours,
    /// fonts and the child-form options. FlatStyleManager.Init fills it at start-up; the values
    /// below are the same Light/Sky set, so controls created earlier already get sensible colours.
    /// </summary>
    public static class FlatGlobalLayout
    {
        public static FlatTheme Theme = FlatTheme.Light;
        public static FlatThemeStyle Style = FlatThemeStyle.Sky;

        public static Color PrimaryColor = FlatColors.Sky;
        public static Color SecondaryColor = Lighten(FlatColors.Sky, 15);
        public static Color BackgroundColor = FlatColors.LightBackground;
        public static Color ItemBackgroundColor = FlatColors.LightItemBackground;
        public static Color ActiveBackgroundColor = FlatColors.LightActiveBackground;
        public static Color TextColor = FlatColors.LightTextColor;
        public static Color PrimaryTextColor = Darken(FlatColors.LightTextColor, 15);

        public static Color FormBorderColor = FlatColors.DefaultFormBorderColor;
        public static int FormBorderSize = 1;
        /// <summary>When true the form border takes the primary colour.</summary>
        public static bool ColorFormBorder = false;
        public static bool ChildFormMarker = true;
        public static bool FormIconActiveMenuItem = true;
        public static bool MultiChildForms = true;

        public static string FontName = "Segoe UI";
        public static float FontSize = 9.75f;

        public static Font DefaultLabelFont = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point);
        public static Font DefaultTextFont = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point);
        public static Font ButtonFont = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point);
        public static Font EditorFont = new Font("Segoe UI", 10f, FontStyle.Regular, GraphicsUnit.Point);

        /// <summary>
        /// Makes a stored colour the accent: PrimaryColor is the colour, SecondaryColor a lighter
        /// (light theme) or darker (dark theme) shade. An empty colour changes nothing.
        /// </summary>
        public static void ApplyThemeColor(Color color)
        {
            if (color.IsEmpty)
                return;
            color = Color.FromArgb(255, color);
            PrimaryColor = color;
            SecondaryColor = Theme == FlatTheme.Dark ? Darken(color, 10) : Lighten(color, 15);
            if (ColorFormBorder)
                FormBorderColor = PrimaryColor;
            SydaraTheme.OnThemeChanged();
        }

        /// <summary>
        /// Makes one of the named styles the accent. Supernova keeps its fixed pair (Lisianthus on
        /// FantasyColorScheme1), as in FlatStyleManager.
        /// </summary>
        public static void ApplyThemeStyle(FlatThemeStyle style)
        {
            Style = style;
            if (style == FlatThemeStyle.Supernova)
            {
                SecondaryColor = FlatColors.Lisianthus;
                PrimaryColor = FlatColors.FantasyColorScheme1;
                if (ColorFormBorder)
                    FormBorderColor = PrimaryColor;
                SydaraTheme.OnThemeChanged();
                return;
            }
            ApplyThemeColor(FlatColors.ColorForStyle(style));
        }

        /// <summary>
        /// Repaints a control tree in the current accent: every button, label and radio button
        /// that has UseThemeColor (or is not Customizeable) takes the primary colour again.
        /// </summary>
        public static void ApplyThemeColorToControl(Control root)
        {
            if (root == null)
                return;
            ApplyTo(root);
            foreach (Control child in root.Controls)
                ApplyThemeColorToControl(child);
        }

        private static void ApplyTo(Control control)
        {
            // NormalButton, SecondaryButton and FlatButton all derive from IconButtonBase.
            if (control is IconButtonBase iconButton)
            {
                if (iconButton.UseThemeColor)
                    iconButton.RefreshVariant();
            }
            else if (control is FlatRadioButton radio)
            {
                if (!radio.Customizeable)
                    radio.FlatInnerBackColor = SecondaryColor;
            }
            else if (control is FlatLabel label)
            {
                if (label.FlatLinkable)
                    label.ForeColor = PrimaryColor;
            }
            else if (control is PrineVo.RJControls.FlatProgressBar progress)
            {
                if (!progress.Customizable)
                    progress.ApplyThemeColor();
            }
        }

        /// <summary>Moves each channel percent of the way towards white.</summary>
        internal static Color Lighten(Color color, int percent)
        {
            double f = Math.Max(0, Math.Min(100, percent)) / 100.0;
            return Color.FromArgb(color.A,
                (int)Math.Round(color.R + (255 - color.R) * f),
                (int)Math.Round(color.G + (255 - color.G) * f),
                (int)Math.Round(color.B + (255 - color.B) * f));
        }

        /// <summary>Moves each channel percent of the way towards black.</summary>
        internal static Color Darken(Color color, int percent)
        {
            double f = 1 - Math.Max(0, Math.Min(100, percent)) / 100.0;
            return Color.FromArgb(color.A,
                (int)Math.Round(color.R * f), (int)Math.Round(color.G * f), (int)Math.Round(color.B * f));
        }
    }
}
