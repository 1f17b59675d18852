using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    /// <summary>
    /// Colour table of the flat menus (FlatToolsStripeRenderer): item and image-margin
    /// backgrounds from FlatGlobalLayout, the hovered item in the active background, borders in
    /// the form border colour. A menu-button table (menuButton = true) highlights the hovered
    /// item with a light shade of the accent instead.
    /// </summary>
    public class FlatMenuColorTable : ProfessionalColorTable
    {
        private readonly bool menuButton;

        public FlatMenuColorTable(bool menuButton)
        {
            this.menuButton = menuButton;
            UseSystemColors = false;
        }

        private Color Back => FlatGlobalLayout.ItemBackgroundColor;
        private Color Selected => menuButton
            ? SydaraTheme.Tint(FlatGlobalLayout.PrimaryColor, 0.14)
            : FlatGlobalLayout.ActiveBackgroundColor;

        public override Color ToolStripDropDownBackground => Back;
        public override Color ImageMarginGradientBegin => Back;
        public override Color ImageMarginGradientMiddle => Back;
        public override Color ImageMarginGradientEnd => Back;
        public override Color MenuBorder => FlatGlobalLayout.FormBorderColor;
        public override Color MenuItemBorder => Selected;
        public override Color MenuItemSelected => Selected;
        public override Color MenuItemSelectedGradientBegin => Selected;
        public override Color MenuItemSelectedGradientEnd => Selected;
        public override Color MenuItemPressedGradientBegin => Selected;
        public override Color MenuItemPressedGradientMiddle => Selected;
        public override Color MenuItemPressedGradientEnd => Selected;
        public override Color MenuStripGradientBegin => Back;
        public override Color MenuStripGradientEnd => Back;
        public override Color SeparatorDark => FlatGlobalLayout.ActiveBackgroundColor;
        public override Color SeparatorLight => Back;
        public override Color CheckBackground => SydaraTheme.Tint(FlatGlobalLayout.PrimaryColor, 0.2);
        public override Color CheckSelectedBackground => SydaraTheme.Tint(FlatGlobalLayout.PrimaryColor, 0.3);
        public override Color CheckPressedBackground => SydaraTheme.Tint(FlatGlobalLayout.PrimaryColor, 0.3);
    }
}
