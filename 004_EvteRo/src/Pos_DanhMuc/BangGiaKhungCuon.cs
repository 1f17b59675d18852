/*
 * Scrolls a newly focused child into view only during Tab or Shift+Tab navigation; other focus
 * changes keep the current scroll position.
 */
using System.Drawing;
using System.Windows.Forms;

using System.Runtime.InteropServices;

namespace EvteRo.Pos_DanhMuc
{
    public class BangGiaKhungCuon : Panel
    {
        [DllImport("user32.dll")]
        private static extern short GetKeyState(Keys nVirtKey);
        protected override Point ScrollToControl(Control activeControl)
        {
            // The 0x8000 bit from GetKeyState means Tab is held down.
            if ((ModifierKeys & ~Keys.Shift) == 0
                    && Form.ActiveForm != null && (GetKeyState(Keys.Tab) & 0x8000) != 0) {
                return base.ScrollToControl(activeControl);
            }
            // The current display origin leaves the scroll offset unchanged.
            return DisplayRectangle.Location;
        }
    }
}
