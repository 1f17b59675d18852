// Written for the run under Mono, where two things about the focus differ from Windows:
// - On Windows a click on a window gives that window the focus and the clicked control takes it.
//   Mono's Windows Forms leaves the first step to the window manager (Xvfb runs none): a click on
//   a control of a window that does not hold the focus only makes it the window's active control.
//   Under Mono such a left click gives the clicked control the focus.
// - Mono routes every key to a dropdown (ToolStripDropDown) while it is shown, also to one that
//   does not close by itself (AutoClose off) and has not the focus, and goes on doing so after it
//   was closed by code; .NET's does neither. So typed keys reached no field while a lookup list was
//   open and after it was closed, until some click. Under Mono such a dropdown stops taking the
//   keys.
// - Windows gives the focus back to the active window when a dropdown holding it closes; Mono leaves
//   it on the hidden dropdown (a lookup's list grid, whose click on the current row begins an edit),
//   and a next control selected meanwhile only becomes its form's active control. Under Mono the
//   active control of the form last used takes the focus once such a click or key has been handled.
// On .NET Framework nothing is installed.
using System;
using System.Reflection;
using System.Windows.Forms;

namespace PrineVo
{
    public sealed class MonoFocus : IMessageFilter
    {
        private const int WM_KEYDOWN = 0x0100, WM_CHAR = 0x0102, WM_LBUTTONDOWN = 0x0201, WM_LBUTTONUP = 0x0202;

        private static readonly PropertyInfo KeyboardCapture = typeof(Application).GetProperty("KeyboardCapture", BindingFlags.Static | BindingFlags.NonPublic);
        private static readonly PropertyInfo KeyboardActive = typeof(ToolStrip).GetProperty("KeyboardActive", BindingFlags.Instance | BindingFlags.NonPublic);

        public static void Install()
        {
            if (Type.GetType("Mono.Runtime") != null)
                Application.AddMessageFilter(new MonoFocus());
        }

        // The form of the last click or key outside a dropdown (Form.ActiveForm stays null without a window manager).
        private Form lastForm;

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_LBUTTONDOWN)
            {
                Control control = Control.FromHandle(m.HWnd);
                Form form = control?.FindForm();
                if (form != null && control.CanSelect && !form.ContainsFocus)
                    control.Focus();
            }
            else if ((m.Msg == WM_KEYDOWN || m.Msg == WM_CHAR) && KeyboardCapture?.GetValue(null) is ToolStripDropDown dropDown
                && (!dropDown.Visible || !dropDown.AutoClose) && !dropDown.ContainsFocus)
            {
                KeyboardActive?.SetValue(dropDown, false);
            }
            if ((m.Msg == WM_LBUTTONUP || m.Msg == WM_KEYDOWN) && Control.FromHandle(m.HWnd) is Control target)
            {
                if (target.TopLevelControl is Form form)
                    lastForm = form;
                else if (target.TopLevelControl is ToolStripDropDown)
                    target.BeginInvoke(new MethodInvoker(() =>
                    {
                        if (target.IsDisposed || target.Visible || !target.ContainsFocus)
                            return;
                        Control active = lastForm;
                        while (active is ContainerControl container && container.ActiveControl != null)
                            active = container.ActiveControl;
                        active?.Focus();
                    }));
            }
            return false;
        }
    }
}
