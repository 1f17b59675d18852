// Stand-in for MetroFramework (outside WinForms theming library): a component that hands one
// style and theme to every Metro control under its owner.
using System.ComponentModel;
using System.Windows.Forms;
using MetroFramework.Interfaces;

namespace MetroFramework.Components
{
    /// <summary>
    /// Pushes Style and Theme to each IMetroControl in Owner's control tree, itself included,
    /// whenever any of three properties is set.
    /// </summary>
    public class MetroStyleManager : Component
    {
        private MetroColorStyle style = MetroColorStyle.Blue;
        private MetroThemeStyle theme = MetroThemeStyle.Light;
        private ContainerControl owner;

        public MetroStyleManager() { }
        public MetroStyleManager(IContainer container) { container?.Add(this); }

        public MetroColorStyle Style { get => style; set { style = value; Update(); } }
        public MetroThemeStyle Theme { get => theme; set { theme = value; Update(); } }
        public ContainerControl Owner { get => owner; set { owner = value; Update(); } }

        public void Update()
        {
            if (owner != null) Apply(owner);
        }

        private void Apply(Control control)
        {
            if (control is IMetroControl metro)
            {
                metro.Style = style;
                metro.Theme = theme;
            }
            foreach (Control child in control.Controls) Apply(child);
        }
    }
}
