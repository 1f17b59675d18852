using System.Drawing;
using System.Windows.Forms;

namespace EvteRo.Pos_DanhMuc.KhachHangOverview
{
    /// <summary>
    /// Keeps its scroll position when focus moves between children. Double buffering reduces
    /// flicker while scrolling.
    /// </summary>
    internal class KhachHangOverviewScrollPanel : Panel
    {
        public KhachHangOverviewScrollPanel()
        {
            AutoScroll = true;
            DoubleBuffered = true;
        }

        protected override Point ScrollToControl(Control activeControl)
        {
            // Prevent WinForms from automatically scrolling the panel when a child control
            // receives focus (e.g., when clicking on a ComboBox).
            return DisplayRectangle.Location;
        }
    }
}
