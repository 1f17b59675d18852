// Stand-in for MetroFramework (outside WinForms theming library): the common theming surface of
// the Metro controls.
using MetroFramework.Components;

namespace MetroFramework.Interfaces
{
    public interface IMetroControl
    {
        MetroColorStyle Style { get; set; }
        MetroThemeStyle Theme { get; set; }
        MetroStyleManager StyleManager { get; set; }
    }
}
