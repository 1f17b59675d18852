using System.Windows.Forms;

namespace Sydara.Tabs
{
    /// <summary>
    /// Panel that paints through a back buffer, so the tab content host does not flicker while
    /// tab pages are swapped and resized.
    /// </summary>
    public class DoubleBufferedPanel : Panel
    {
        public DoubleBufferedPanel()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.ResizeRedraw, true);
            UpdateStyles();
        }
    }
}
