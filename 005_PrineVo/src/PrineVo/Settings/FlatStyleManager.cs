/*
 * Sets the global flat look of the UI in FlatGlobalLayout. Init first fixes the theme, style,
 * border size and form flags, then derives the background and text colors from the theme and the
 * primary and secondary colors from the style. FormBorderColor copies PrimaryColor only when
 * ColorFormBorder is set, so it must be computed after the style step; Init never assigns
 * ColorFormBorder itself. ChangeStyle takes a full set of these settings as arguments.
 */
using PrineVo.Controls;
using System.Windows.Forms;

namespace PrineVo.Settings
{
    public static class FlatStyleManager
    {
        public static void ChangeStyle(int theme, int style, int formBorderSize,
        bool colorFormBorder, bool childFormMarker, bool formIconActiveMenuItem, bool multiChildForms)
        {
        }
        /// <summary>
        /// Theme is set to Light and Style to Sky just below, so with this code only the light
        /// branch and the Sky case run. The other branches take effect only if those two
        /// assignments change.
        /// </summary>
        public static void Init()
        {
            // Set flat style settings
            FlatGlobalLayout.Theme = FlatTheme.Light;
            FlatGlobalLayout.Style = FlatThemeStyle.Sky;
            FlatGlobalLayout.FormBorderSize = 1;
            FlatGlobalLayout.ChildFormMarker = true;
            FlatGlobalLayout.FormIconActiveMenuItem = true;
            FlatGlobalLayout.MultiChildForms = true;

            // Update colors according to selected theme
            if (FlatGlobalLayout.Theme == FlatTheme.Light)
            {
                // Light theme: PrimaryTextColor is derived from LightTextColor with
                // ColorsConverter.hgfhfg and 15, while TextColor keeps the base color.
                FlatGlobalLayout.BackgroundColor = FlatColors.LightBackground;
                FlatGlobalLayout.ItemBackgroundColor = FlatColors.LightItemBackground;
                FlatGlobalLayout.ActiveBackgroundColor = FlatColors.LightActiveBackground;
                FlatGlobalLayout.PrimaryTextColor = ColorsConverter.hgfhfg(FlatColors.LightTextColor, 15);
                FlatGlobalLayout.TextColor = FlatColors.LightTextColor;
            }
            else
            {
                // Dark theme: PrimaryTextColor is derived from DarkTextColor with
                // ColorsConverter.gegeagge and 25.
                FlatGlobalLayout.BackgroundColor = FlatColors.DarkBackground;
                FlatGlobalLayout.ItemBackgroundColor = FlatColors.DarkItemBackground;
                FlatGlobalLayout.ActiveBackgroundColor = FlatColors.DarkActiveBackground;
                FlatGlobalLayout.PrimaryTextColor = ColorsConverter.gegeagge( FlatColors.DarkTextColor,25);
                FlatGlobalLayout.TextColor = FlatColors.DarkTextColor;
            }

            // Update colors according to selected theme style
            switch (FlatGlobalLayout.Style)
            {
                // Each of the nine named styles sets PrimaryColor to its own FlatColors value.
                // SecondaryColor comes from ColorsConverter.hgfhfg with 10 on the dark theme, or
                // from ColorsConverter.FromRGB with 15 on the light one. A style with no case
                // leaves both colors unchanged.
                case FlatThemeStyle.Axolotl:
                    FlatGlobalLayout.PrimaryColor = FlatColors.Axolotl;
                    FlatGlobalLayout.SecondaryColor = (FlatGlobalLayout.Theme == FlatTheme.Dark) ? ColorsConverter.hgfhfg( FlatColors.Axolotl,10) : ColorsConverter.FromRGB(FlatColors.Axolotl,15);
                    break;
                case FlatThemeStyle.FireOpal:
                    FlatGlobalLayout.PrimaryColor = FlatColors.FireOpal;
                    // On the dark theme FireOpal uses 12 rather than the 10 used by the other
                    // styles.
                    FlatGlobalLayout.SecondaryColor = (FlatGlobalLayout.Theme == FlatTheme.Dark) ? ColorsConverter.hgfhfg( FlatColors.FireOpal,12) : ColorsConverter.FromRGB(FlatColors.FireOpal,15);
                    break;
                case FlatThemeStyle.Forest:
                    FlatGlobalLayout.PrimaryColor = FlatColors.Forest;
                    FlatGlobalLayout.SecondaryColor = (FlatGlobalLayout.Theme == FlatTheme.Dark) ? ColorsConverter.hgfhfg( FlatColors.Forest,10): ColorsConverter.FromRGB(FlatColors.Forest,15);
                    break;
                case FlatThemeStyle.Lisianthus:
                    FlatGlobalLayout.PrimaryColor = FlatColors.Lisianthus;
                    FlatGlobalLayout.SecondaryColor = (FlatGlobalLayout.Theme == FlatTheme.Dark) ? ColorsConverter.hgfhfg( FlatColors.Lisianthus,10) : ColorsConverter.FromRGB(FlatColors.Lisianthus,15);
                    break;
                case FlatThemeStyle.Neptune:
                    FlatGlobalLayout.PrimaryColor = FlatColors.Neptune;
                    FlatGlobalLayout.SecondaryColor = (FlatGlobalLayout.Theme == FlatTheme.Dark) ? ColorsConverter.hgfhfg( FlatColors.Neptune,10) : ColorsConverter.FromRGB(FlatColors.Neptune,15);
                    break;
                case FlatThemeStyle.Petunia:
                    FlatGlobalLayout.PrimaryColor = FlatColors.Petunia;
                    FlatGlobalLayout.SecondaryColor = (FlatGlobalLayout.Theme == FlatTheme.Dark) ? ColorsConverter.hgfhfg( FlatColors.Petunia,10) : ColorsConverter.FromRGB(FlatColors.Petunia,15);
                    break;
                case FlatThemeStyle.Ruby:
                    FlatGlobalLayout.PrimaryColor = FlatColors.Ruby;
                    FlatGlobalLayout.SecondaryColor = (FlatGlobalLayout.Theme == FlatTheme.Dark) ? ColorsConverter.hgfhfg( FlatColors.Ruby,10) : ColorsConverter.FromRGB(FlatColors.Ruby,15);
                    break;
                case FlatThemeStyle.Sky:
                    FlatGlobalLayout.PrimaryColor = FlatColors.Sky;
                    FlatGlobalLayout.SecondaryColor = (FlatGlobalLayout.Theme == FlatTheme.Dark) ? ColorsConverter.hgfhfg( FlatColors.Sky,10) : ColorsConverter.FromRGB(FlatColors.Sky,15);
                    break;
                case FlatThemeStyle.Spinel:
                    FlatGlobalLayout.PrimaryColor = FlatColors.Spinel;
                    FlatGlobalLayout.SecondaryColor = (FlatGlobalLayout.Theme == FlatTheme.Dark) ? ColorsConverter.hgfhfg( FlatColors.Spinel,10) : ColorsConverter.FromRGB(FlatColors.Spinel,15);
                    break;
                // Supernova ignores the theme and sets a fixed pair: primary FantasyColorScheme1
                // and secondary Lisianthus.
                case FlatThemeStyle.Supernova:
                    FlatGlobalLayout.SecondaryColor = FlatColors.Lisianthus;
                    FlatGlobalLayout.PrimaryColor = FlatColors.FantasyColorScheme1;
                    break;
            }

            // Update form border color
            if (FlatGlobalLayout.ColorFormBorder) FlatGlobalLayout.FormBorderColor = FlatGlobalLayout.PrimaryColor;
            else FlatGlobalLayout.FormBorderColor = FlatColors.DefaultFormBorderColor;
        }
     
    }
}
