// Stand-in for MetroFramework (outside WinForms theming library, customised build): the Metro
// containers (panel, tab control and page, user control, split container, scroll bar and the
// MetroSet panel/tab control/page of this build). Their background is the theme's unless a
// BackColor was given (or UseCustomBackColor is on).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Components;
using MetroFramework.Drawing;
using MetroFramework.Interfaces;

namespace MetroFramework.Controls
{
    /// <summary>The scroll bar settings of the Metro panel and tab page.</summary>
    internal static class ScrollSettings
    {
        public static void Apply(ScrollableControl c, bool horizontal, bool vertical)
        {
            if (horizontal || vertical) c.AutoScroll = true;
        }
    }

    public class MetroPanel : Panel, IMetroControl
    {
        private MetroColorStyle style = MetroColorStyle.Blue;
        private MetroThemeStyle theme = MetroThemeStyle.Light;
        private bool backColorSet, horizontalScrollbar, verticalScrollbar;

        public MetroColorStyle Style { get => style; set { style = value; Invalidate(true); } }
        public MetroThemeStyle Theme { get => theme; set { theme = value; Invalidate(true); } }
        [Browsable(false)] public MetroStyleManager StyleManager { get; set; }
        public bool UseCustomBackColor { get; set; }

        public bool HorizontalScrollbar { get => horizontalScrollbar; set { horizontalScrollbar = value; ScrollSettings.Apply(this, horizontalScrollbar, verticalScrollbar); } }
        public bool VerticalScrollbar { get => verticalScrollbar; set { verticalScrollbar = value; ScrollSettings.Apply(this, horizontalScrollbar, verticalScrollbar); } }
        public bool HorizontalScrollbarBarColor { get; set; } = true;
        public bool VerticalScrollbarBarColor { get; set; } = true;
        public bool HorizontalScrollbarHighlightOnWheel { get; set; }
        public bool VerticalScrollbarHighlightOnWheel { get; set; }
        public int HorizontalScrollbarSize { get; set; } = 10;
        public int VerticalScrollbarSize { get; set; } = 10;

        public override Color BackColor
        {
            get => backColorSet || UseCustomBackColor ? base.BackColor : MetroPaint.BackColor.Form(MetroTheme.Resolve(theme));
            set { backColorSet = true; base.BackColor = value; }
        }
    }

    public class MetroTabPage : TabPage, IMetroControl
    {
        private MetroColorStyle style = MetroColorStyle.Blue;
        private MetroThemeStyle theme = MetroThemeStyle.Light;
        private bool backColorSet, horizontalScrollbar, verticalScrollbar;

        public MetroTabPage() { UseVisualStyleBackColor = false; }

        public MetroColorStyle Style { get => style; set { style = value; Invalidate(true); } }
        public MetroThemeStyle Theme { get => theme; set { theme = value; Invalidate(true); } }
        [Browsable(false)] public MetroStyleManager StyleManager { get; set; }
        public bool UseCustomBackColor { get; set; }

        public bool HorizontalScrollbar { get => horizontalScrollbar; set { horizontalScrollbar = value; ScrollSettings.Apply(this, horizontalScrollbar, verticalScrollbar); } }
        public bool VerticalScrollbar { get => verticalScrollbar; set { verticalScrollbar = value; ScrollSettings.Apply(this, horizontalScrollbar, verticalScrollbar); } }
        public bool HorizontalScrollbarBarColor { get; set; } = true;
        public bool VerticalScrollbarBarColor { get; set; } = true;
        public bool HorizontalScrollbarHighlightOnWheel { get; set; }
        public bool VerticalScrollbarHighlightOnWheel { get; set; }
        public int HorizontalScrollbarSize { get; set; } = 10;
        public int VerticalScrollbarSize { get; set; } = 10;

        public override Color BackColor
        {
            get => backColorSet || UseCustomBackColor ? base.BackColor : MetroPaint.BackColor.Form(MetroTheme.Resolve(theme));
            set { backColorSet = true; base.BackColor = value; }
        }
    }

    /// <summary>Tab control whose tabs are drawn flat, the selected one underlined in the accent colour.</summary>
    public class MetroTabControl : TabControl, IMetroControl
    {
        private MetroColorStyle style = MetroColorStyle.Blue;
        private MetroThemeStyle theme = MetroThemeStyle.Light;

        public MetroTabControl()
        {
            DrawMode = TabDrawMode.OwnerDrawFixed;
            Font = MetroFonts.Label(MetroLabelSize.Medium, MetroLabelWeight.Light);
        }

        public MetroColorStyle Style { get => style; set { style = value; Invalidate(); } }
        public MetroThemeStyle Theme { get => theme; set { theme = value; Invalidate(); } }
        [Browsable(false)] public MetroStyleManager StyleManager { get; set; }
        public bool UseSelectable { get => GetStyle(ControlStyles.Selectable); set => SetStyle(ControlStyles.Selectable, value); }

        /// <summary>Takes the page out of the tab strip (the page itself is kept).</summary>
        public void HideTab(TabPage page)
        {
            if (page != null && TabPages.Contains(page)) TabPages.Remove(page);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            var t = MetroTheme.Resolve(theme);
            var r = GetTabRect(e.Index);
            bool selected = e.Index == SelectedIndex;
            using (var b = new SolidBrush(MetroPaint.BackColor.Form(t))) e.Graphics.FillRectangle(b, r);
            TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, Font, r,
                selected ? MetroPaint.ForeColor.Label(t) : MetroPaint.ForeColor.Button.Disabled(t), MetroTheme.Flags(ContentAlignment.MiddleCenter));
            if (selected)
                using (var b = new SolidBrush(MetroPaint.GetStyleColor(style))) e.Graphics.FillRectangle(b, r.X, r.Bottom - 3, r.Width, 3);
            base.OnDrawItem(e);
        }
    }

    public class MetroUserControl : UserControl, IMetroControl
    {
        private MetroColorStyle style = MetroColorStyle.Blue;
        private MetroThemeStyle theme = MetroThemeStyle.Light;
        private bool backColorSet, foreColorSet;

        public MetroColorStyle Style { get => style; set { style = value; Invalidate(true); } }
        public MetroThemeStyle Theme { get => theme; set { theme = value; Invalidate(true); } }
        [Browsable(false)] public MetroStyleManager StyleManager { get; set; }
        public bool UseCustomBackColor { get; set; }
        public bool UseCustomForeColor { get; set; }
        public bool UseStyleColors { get; set; }
        public bool UseSelectable { get => GetStyle(ControlStyles.Selectable); set => SetStyle(ControlStyles.Selectable, value); }

        public override Color ForeColor
        {
            get => foreColorSet || UseCustomForeColor ? base.ForeColor
                : UseStyleColors ? MetroPaint.GetStyleColor(style) : MetroPaint.ForeColor.Label(MetroTheme.Resolve(theme));
            set { foreColorSet = true; base.ForeColor = value; }
        }

        public override Color BackColor
        {
            get => backColorSet || UseCustomBackColor ? base.BackColor : MetroPaint.BackColor.Form(MetroTheme.Resolve(theme));
            set { backColorSet = true; base.BackColor = value; }
        }
    }

    public class MetroSplitContainer : SplitContainer, IMetroControl
    {
        private MetroColorStyle style = MetroColorStyle.Blue;
        private MetroThemeStyle theme = MetroThemeStyle.Light;
        private bool customBackground;

        public MetroSplitContainer() { ApplyTheme(); }

        public MetroColorStyle Style { get => style; set { style = value; Invalidate(true); } }
        public MetroThemeStyle Theme { get => theme; set { theme = value; ApplyTheme(); } }
        [Browsable(false)] public MetroStyleManager StyleManager { get; set; }
        public bool UseSelectable { get => GetStyle(ControlStyles.Selectable); set => SetStyle(ControlStyles.Selectable, value); }
        /// <summary>When on, the panels keep their own BackColor instead of the theme's.</summary>
        public bool CustomBackground { get => customBackground; set { customBackground = value; ApplyTheme(); } }

        private void ApplyTheme()
        {
            if (customBackground) return;
            var back = MetroPaint.BackColor.Form(MetroTheme.Resolve(theme));
            Panel1.BackColor = back;
            Panel2.BackColor = back;
        }
    }

    public class MetroScrollBar : VScrollBar
    {
    }

    public class MetroSetPanel : Panel
    {
    }

    /// <summary>The MetroSet tile of this build: a panel in the accent colour showing its Text.</summary>
    public class MetroSetTile : Panel
    {
        public MetroSetTile()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
            BackColor = MetroColors.Blue;
            ForeColor = Color.White;
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, Rectangle.Inflate(ClientRectangle, -5, -3), ForeColor,
                TextFormatFlags.Left | TextFormatFlags.Bottom | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
        }
    }

    public class MetroSetTabPage : TabPage
    {
        public MetroSetTabPage() { UseVisualStyleBackColor = false; BackColor = Color.White; }
    }

    public class MetroSetTabControl : TabControl
    {
    }
}
