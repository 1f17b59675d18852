// Stand-in for MetroFramework (outside WinForms theming library): the fonts of the Metro controls
// by size and weight.
using System.Drawing;
using MetroFramework.Fonts;

namespace MetroFramework
{
    public static class MetroFonts
    {
        private static Font Get(float size, int weight)
        {
            // weight: 0 light, 1 regular, 2 bold
            string family = weight == 0 ? "Segoe UI Light" : "Segoe UI";
            return FontResolver.ResolveFont(family, size, weight == 2 ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);
        }

        private static float Size(int size, float small, float medium, float tall) =>
            size == 0 ? small : size == 1 ? medium : tall;

        public static Font Title => Get(24f, 1);

        public static Font Label(MetroLabelSize size, MetroLabelWeight weight) => Get(Size((int)size, 12f, 14f, 18f), (int)weight);
        public static Font Link(MetroLinkSize size, MetroLinkWeight weight) => Get(Size((int)size, 12f, 14f, 18f), (int)weight);
        public static Font Button(MetroButtonSize size, MetroButtonWeight weight) => Get(Size((int)size, 11f, 13f, 16f), (int)weight);
        public static Font TextBox(MetroTextBoxSize size, MetroTextBoxWeight weight) => Get(Size((int)size, 12f, 14f, 18f), (int)weight);
        public static Font ComboBox(MetroComboBoxSize size) => Get(Size((int)size, 12f, 14f, 18f), 1);
        public static Font TileText(MetroTileTextSize size) => Get(Size((int)size, 12f, 14f, 18f), 1);
        public static Font ProgressBar(MetroProgressBarSize size) => Get(Size((int)size, 11f, 14f, 18f), 1);
    }
}
