// Written for the run under Mono: on Windows a click on a window gives that window the focus and
// the clicked control takes it. Mono's Windows Forms leaves the first step to the window manager
// (Xvfb runs none): a click on a control of a window that does not hold the focus only makes it
// the window's active control. So once a toast, a dropdown or a disabled button had taken the
// focus away, typed keys reached no field until some control called Focus() itself. Under Mono a
// left click on a control that can take the focus, in a window that does not hold it, gives it
// the focus; on .NET Framework nothing is installed.
using System;
using System.Windows.Forms;

namespace PrineVo
{
    public sealed class MonoClickFocus : IMessageFilter
    {
        private const int WM_LBUTTONDOWN = 0x0201;

        public static void Install()
        {
            if (Type.GetType("Mono.Runtime") != null)
                Application.AddMessageFilter(new MonoClickFocus());
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_LBUTTONDOWN)
            {
                Control control = Control.FromHandle(m.HWnd);
                Form form = control?.FindForm();
                if (form != null && control.CanSelect && !form.ContainsFocus)
                    control.Focus();
            }
            return false;
        }
    }
}
