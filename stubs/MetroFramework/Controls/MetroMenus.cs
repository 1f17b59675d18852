// Stand-in for MetroFramework (outside WinForms theming library): the Metro context menu and
// tool strip, drawn flat with the accent colour marking the selected item.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Components;
using MetroFramework.Drawing;
using MetroFramework.Interfaces;

namespace MetroFramework.Controls
{
    internal class MetroRenderer : ToolStripProfessionalRenderer
    {
        public MetroRenderer(IMetroControl owner) : base(new MetroColorTable(owner)) { RoundedEdges = false; }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDown) { base.OnRenderToolStripBackground(e); return; }
            using (var b = new SolidBrush(e.ToolStrip.BackColor)) e.Graphics.FillRectangle(b, e.AffectedBounds);
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDown) base.OnRenderToolStripBorder(e);
        }

        private class MetroColorTable : ProfessionalColorTable
        {
            private readonly IMetroControl owner;
            public MetroColorTable(IMetroControl owner) { this.owner = owner; UseSystemColors = false; }
            private Color Accent => MetroPaint.GetStyleColor(owner.Style);
            private Color Back => MetroPaint.BackColor.Form(MetroTheme.Resolve(owner.Theme));
            public override Color MenuItemSelected => ControlPaint.LightLight(Accent);
            public override Color MenuItemBorder => Accent;
            public override Color MenuBorder => Accent;
            public override Color ToolStripDropDownBackground => Back;
            public override Color ImageMarginGradientBegin => Back;
            public override Color ImageMarginGradientMiddle => Back;
            public override Color ImageMarginGradientEnd => Back;
            public override Color ButtonSelectedHighlight => ControlPaint.LightLight(Accent);
            public override Color ButtonSelectedGradientBegin => ControlPaint.LightLight(Accent);
            public override Color ButtonSelectedGradientMiddle => ControlPaint.LightLight(Accent);
            public override Color ButtonSelectedGradientEnd => ControlPaint.LightLight(Accent);
            public override Color ButtonSelectedBorder => Accent;
        }
    }

    public class MetroContextMenu : ContextMenuStrip, IMetroControl
    {
        private MetroColorStyle style = MetroColorStyle.Blue;
        private MetroThemeStyle theme = MetroThemeStyle.Light;

        public MetroContextMenu(IContainer container) : base(container) { Renderer = new MetroRenderer(this); }

        public MetroColorStyle Style { get => style; set { style = value; Invalidate(); } }
        public MetroThemeStyle Theme { get => theme; set { theme = value; Invalidate(); } }
        /// <summary>
        /// In this stub StyleManager is only stored, and Style and Theme never read it.
        /// MetroFramework's controls fall back to the style and theme of a StyleManager that has
        /// been set.
        /// </summary>
        [Browsable(false)] public MetroStyleManager StyleManager { get; set; }
    }

    public class MetroToolStrip : ToolStrip, IMetroControl
    {
        private MetroColorStyle style = MetroColorStyle.Blue;
        private MetroThemeStyle theme = MetroThemeStyle.Light;
        private bool useCustomBackColor, useCustomForeColor, useStyleColors;

        public MetroToolStrip() { Renderer = new MetroRenderer(this); ApplyColors(); }
        public MetroToolStrip(IContainer container) : this() { container?.Add(this); }

        public MetroColorStyle Style { get => style; set { style = value; ApplyColors(); } }
        public MetroThemeStyle Theme { get => theme; set { theme = value; ApplyColors(); } }
        /// <summary>
        /// As in MetroContextMenu, StyleManager is only stored here. ApplyColors uses the strip's
        /// own style and theme, never the manager's.
        /// </summary>
        [Browsable(false)] public MetroStyleManager StyleManager { get; set; }
        public bool UseCustomBackColor { get => useCustomBackColor; set { useCustomBackColor = value; ApplyColors(); } }
        public bool UseCustomForeColor { get => useCustomForeColor; set { useCustomForeColor = value; ApplyColors(); } }
        public bool UseStyleColors { get => useStyleColors; set { useStyleColors = value; ApplyColors(); } }

        // The strip takes the theme's colours (the accent colour with UseStyleColors) unless its
        // own colours are kept with UseCustomBackColor / UseCustomForeColor.
        private void ApplyColors()
        {
            var t = MetroTheme.Resolve(theme);
            if (!useCustomBackColor) BackColor = useStyleColors ? MetroPaint.GetStyleColor(style) : MetroPaint.BackColor.Form(t);
            if (!useCustomForeColor) ForeColor = useStyleColors ? Color.White : MetroPaint.ForeColor.Label(t);
            Invalidate();
        }
    }
}
