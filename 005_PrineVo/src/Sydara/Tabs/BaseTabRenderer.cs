using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Sydara.Tabs
{
    /// <summary>
    /// Draws the tab strip of a SydaraTabs window on its TitleBarTabsOverlay and turns mouse input on
    /// the strip into tab actions: a click selects a tab (and raises the window's TabClicked), the
    /// close glyph or a middle click closes the tab's form, the "+" button (ShowAddButton) adds a
    /// tab, and a press on empty strip space is passed to the window as a caption drag. Tab widths
    /// shrink evenly (at most MaximumTabWidth) so that every tab fits the strip; a tab too narrow
    /// for its caption shows it as a tooltip. Subclasses give the colours and the shape of a tab.
    /// </summary>
    public abstract class BaseTabRenderer
    {
        private const int WM_NCLBUTTONDOWN = 0x00A1;
        private const int HTCAPTION = 2;

        protected readonly SydaraTabs ParentWindow;

        private readonly List<Rectangle> tabAreas = new List<Rectangle>();
        private Rectangle addButtonArea = Rectangle.Empty;
        private int hoverIndex = -1;
        private bool hoverClose;
        private bool hoverAdd;
        private int pressedIndex = -1;

        protected BaseTabRenderer(SydaraTabs parentWindow)
        {
            ParentWindow = parentWindow;
            IsWindows10 = Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 10;
        }

        /// <summary>Height of a tab (the strip is at most this tall).</summary>
        public virtual int TabHeight { get; set; } = 32;

        /// <summary>Space above the tabs when the window is maximised or the renderer owns the title bar.</summary>
        public virtual int TopPadding { get; set; } = 4;

        /// <summary>True when the strip replaces the whole title bar.</summary>
        public virtual bool RendersEntireTitleBar => false;

        public bool IsWindows10 { get; }

        public bool ShowAddButton { get; set; } = true;

        public int MaximumTabWidth { get; set; } = 220;

        public int TabSpacing { get; set; } = 2;

        protected const int CloseSize = 14;

        /// <summary>Index of the tab under point (overlay coordinates), or -1.</summary>
        public int GetTabIndexAt(Point point)
        {
            for (int i = 0; i < tabAreas.Count; i++)
                if (tabAreas[i].Contains(point)) return i;
            return -1;
        }

        public Rectangle GetTabArea(int index) => index >= 0 && index < tabAreas.Count ? tabAreas[index] : Rectangle.Empty;

        protected virtual Rectangle CloseButtonArea(Rectangle tabArea)
        {
            // A tab shrunk too narrow has none (a click on it selects it; a middle click closes it).
            if (tabArea.Width < 2 * (CloseSize + 8)) return Rectangle.Empty;
            return new Rectangle(tabArea.Right - CloseSize - 8, tabArea.Top + (tabArea.Height - CloseSize) / 2, CloseSize, CloseSize);
        }

        protected bool HasCloseButton(TitleBarTab tab) => tab != null && tab.ShowCloseButton && !ParentWindow.IsHomeTab(tab);

        /// <summary>Lays the tabs out in area and draws them.</summary>
        public void Render(Graphics g, IList<TitleBarTab> tabs, Rectangle area)
        {
            tabAreas.Clear();
            addButtonArea = Rectangle.Empty;
            PaintBackground(g, area);
            if (tabs == null || tabs.Count == 0) return;

            int height = Math.Min(TabHeight, area.Height);
            int top = area.Bottom - height;
            int left = area.Left + ParentWindow.GetTabsLeftInset(area.Location) + 4;
            int addWidth = ShowAddButton ? height + 4 : 0;
            int available = Math.Max(0, area.Right - left - addWidth - 4);
            // The home tab keeps its logo and brand width; the others share the rest evenly.
            int homeWidth = 0, others = tabs.Count;
            foreach (var tab in tabs)
                if (ParentWindow.IsHomeTab(tab)) { homeWidth = HomeTabWidth(g, height) + TabSpacing; others--; }
            int width = others == 0 ? MaximumTabWidth
                : Math.Max(1, Math.Min(MaximumTabWidth, (available - homeWidth - (others - 1) * TabSpacing) / others));

            int x = left;
            for (int i = 0; i < tabs.Count; i++)
            {
                int w = ParentWindow.IsHomeTab(tabs[i]) ? Math.Max(width, HomeTabWidth(g, height)) : width;
                tabAreas.Add(new Rectangle(x, top, w, height));
                x += w + TabSpacing;
            }
            // Inactive tabs first, the active one last so it sits above its neighbours.
            int active = -1;
            for (int i = 0; i < tabs.Count; i++)
            {
                if (tabs[i].Active) { active = i; continue; }
                PaintTab(g, tabs[i], tabAreas[i], false, i == hoverIndex, i == hoverIndex && hoverClose);
            }
            if (active >= 0)
                PaintTab(g, tabs[active], tabAreas[active], true, active == hoverIndex, active == hoverIndex && hoverClose);

            if (ShowAddButton)
            {
                addButtonArea = new Rectangle(x + 2, top + (height - (height - 8)) / 2, height - 8, height - 8);
                PaintAddButton(g, addButtonArea, hoverAdd);
            }
        }

        /// <summary>Width of the home tab: logo plus brand text.</summary>
        protected virtual int HomeTabWidth(Graphics g, int height)
        {
            int logo = ParentWindow.TitleBarLogo != null ? Math.Min(ParentWindow.HomeTabLogoHeight, height - 4) + 6 : 0;
            using (var font = new Font("Segoe UI Semibold", 9f, FontStyle.Bold))
                return ParentWindow.HomeTabLogoMarginLeft + logo + TextRenderer.MeasureText(g, ParentWindow.HomeTabBrandText ?? string.Empty, font).Width + 16;
        }

        protected abstract void PaintBackground(Graphics g, Rectangle area);

        protected abstract void PaintTab(Graphics g, TitleBarTab tab, Rectangle area, bool active, bool hover, bool hoverClose);

        protected abstract void PaintAddButton(Graphics g, Rectangle area, bool hover);

        private TitleBarTabsOverlay Overlay(object sender) => sender as TitleBarTabsOverlay;

        public void Overlay_MouseMove(object sender, MouseEventArgs e)
        {
            int index = GetTabIndexAt(e.Location);
            bool overClose = index >= 0 && index < ParentWindow.Tabs.Count
                && HasCloseButton(ParentWindow.Tabs[index]) && CloseButtonArea(tabAreas[index]).Contains(e.Location);
            bool overAdd = addButtonArea.Contains(e.Location);
            if (index == hoverIndex && overClose == hoverClose && overAdd == hoverAdd) return;
            hoverIndex = index;
            hoverClose = overClose;
            hoverAdd = overAdd;
            var overlay = Overlay(sender);
            if (overlay != null)
            {
                overlay.Invalidate();
                UpdateTooltip(overlay, index);
            }
        }

        public void Overlay_MouseDown(object sender, MouseEventArgs e)
        {
            pressedIndex = GetTabIndexAt(e.Location);
            if (e.Button != MouseButtons.Left || pressedIndex >= 0 || addButtonArea.Contains(e.Location)) return;
            // Empty strip space behaves as the window caption (drag to move).
            try
            {
                if (sender is Control c) c.Capture = false;
                var m = Message.Create(ParentWindow.Handle, WM_NCLBUTTONDOWN, new IntPtr(HTCAPTION), IntPtr.Zero);
                ParentWindow.ForwardMessage(ref m);
            }
            catch (Exception)
            {
                // Moving the window is a convenience; a platform without it keeps the window still.
            }
        }

        public void Overlay_MouseUp(object sender, MouseEventArgs e)
        {
            int index = GetTabIndexAt(e.Location);
            var tabs = ParentWindow.Tabs;
            if (addButtonArea.Contains(e.Location) && e.Button == MouseButtons.Left)
            {
                ParentWindow.AddNewTab();
                return;
            }
            if (index < 0 || index >= tabs.Count || index != pressedIndex) return;
            var tab = tabs[index];

            bool closeClick = (e.Button == MouseButtons.Left && HasCloseButton(tab) && CloseButtonArea(tabAreas[index]).Contains(e.Location))
                || (e.Button == MouseButtons.Middle && HasCloseButton(tab));
            if (closeClick)
            {
                // Closing the content form makes the tab raise Closing, and the window removes it.
                tab.Content?.Close();
                return;
            }
            if (e.Button != MouseButtons.Left) return;
            ParentWindow.SelectedTabIndex = index;
            ParentWindow.OnTabClicked(new TitleBarTabEventArgs
            {
                Tab = tab,
                TabIndex = index,
                Action = TabControlAction.Selected
            });
        }

        private void UpdateTooltip(Control overlay, int index)
        {
            var tip = ParentWindow.Tooltip;
            if (tip == null || !ParentWindow.ShowTooltips) return;
            string text = index >= 0 && index < ParentWindow.Tabs.Count ? ParentWindow.Tabs[index].Caption : null;
            if (tip.GetToolTip(overlay) != (text ?? string.Empty)) tip.SetToolTip(overlay, text);
        }
    }
}
