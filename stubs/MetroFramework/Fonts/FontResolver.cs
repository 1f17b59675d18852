// Stand-in for MetroFramework (outside WinForms theming library): resolves the Metro font
// families ("Segoe UI", "Segoe UI Light", ...) to an installed family, falling back to the
// default sans-serif family where the machine lacks them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;

namespace MetroFramework.Fonts
{
    public static class FontResolver
    {
        private static HashSet<string> installed;

        public static Font ResolveFont(string familyName, float emSize, FontStyle fontStyle, GraphicsUnit unit)
        {
            if (installed == null)
            {
                using (var fonts = new InstalledFontCollection())
                    installed = new HashSet<string>(fonts.Families.Select(f => f.Name), StringComparer.OrdinalIgnoreCase);
            }
            string family = familyName;
            if (!installed.Contains(family))
            {
                // "Segoe UI Light" / "Segoe UI Semibold" fall back to "Segoe UI", then to the default family.
                family = installed.Contains("Segoe UI") ? "Segoe UI" : FontFamily.GenericSansSerif.Name;
            }
            return new Font(family, emSize, fontStyle, unit);
        }
    }
}
