// Stand-in for MetroFramework (outside WinForms theming library): the style, theme and size enums
// that the program's code uses.
namespace MetroFramework
{
    public enum MetroColorStyle { Default, Black, White, Silver, Blue, Green, Lime, Teal, Orange, Brown, Pink, Magenta, Purple, Red, Yellow }

    public enum MetroThemeStyle { Default, Light, Dark }

    public enum MetroLabelSize { Small, Medium, Tall }
    public enum MetroLabelWeight { Light, Regular, Bold }
    public enum MetroLinkSize { Small, Medium, Tall }
    public enum MetroLinkWeight { Light, Regular, Bold }
    public enum MetroButtonSize { Small, Medium, Tall }
    public enum MetroButtonWeight { Light, Regular, Bold }
    public enum MetroTextBoxSize { Small, Medium, Tall }
    public enum MetroTextBoxWeight { Light, Regular, Bold }
    public enum MetroComboBoxSize { Small, Medium, Tall }
    public enum MetroTileTextSize { Small, Medium, Tall }
    public enum MetroProgressBarSize { Small, Medium, Tall }
}
