/*
 * Wraps Win32 calls from user32 and gdi32 for the controls. These cover bringing a window to the
 * foreground, pausing a control's painting for the span of a using block, dragging a window by its
 * body, creating rounded window regions and synthesising a left mouse click. SuspendRedraw and
 * RedrawScope share a static set of suspended handles, so only the outermost scope on a handle
 * stops and later restarts painting.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    public static class WinApis
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        private const int SW_SHOWMAXIMIZED = 3;

        /// <summary>
        /// Shows the window maximized, then asks Windows to make it the foreground window; a zero
        /// handle is ignored.
        /// </summary>
        public static void BringToFront(IntPtr handle)
        {
            if (handle == IntPtr.Zero) return;
            ShowWindow(handle, SW_SHOWMAXIMIZED);
            SetForegroundWindow(handle);
        }

        [DllImport("User32.dll")]
        static extern bool ShowWindow(IntPtr handle, int nCmdShow);

        private const int WM_SETREDRAW = 0x000B;
        /// <summary>Sent with HTCAPTION after ReleaseCapture, a mouse-down drags the window by its body.</summary>
        public const int WM_NCLBUTTONDOWN = 0x00A1, HTCAPTION = 0x2;
        private const uint RDW_INVALIDATE = 0x0001, RDW_ERASE = 0x0004, RDW_ALLCHILDREN = 0x0080, RDW_FRAME = 0x0400;
        /// <summary>
        /// Window handles whose painting is currently switched off by an open scope.
        /// </summary>
        private static readonly HashSet<IntPtr> redrawSuspended = new HashSet<IntPtr>();

        /// <summary>
        /// Stops Windows from repainting this control's window while many changes are made;
        /// repainting resumes and the window is invalidated when the returned scope is disposed.
        /// Nested usage on the same control is ignored except at the outermost level.
        /// </summary>
        public static IDisposable SuspendRedraw(Control control)
        {
            // IsHandleCreated is tested before Handle is read, so a control without a window is
            // not forced to create one. Hidden controls, and controls already suspended, get the
            // no-op Empty scope.
            if (control == null || !control.IsHandleCreated || !control.Visible || redrawSuspended.Contains(control.Handle))
                return RedrawScope.Empty;

            var h = control.Handle;
            // A wParam of 0 turns painting off for this window.
            SendMessage(h, WM_SETREDRAW, 0, 0);
            redrawSuspended.Add(h);
            return new RedrawScope(control, h);
        }

        [DllImport("user32.dll")]
        private static extern bool RedrawWindow(IntPtr hWnd, IntPtr lprcUpdate, IntPtr hrgnUpdate, uint flags);

        private sealed class RedrawScope : IDisposable
        {
            /// <summary>
            /// Has no control, so disposing it does nothing; it is returned by every call that did
            /// not suspend painting.
            /// </summary>
            public static readonly RedrawScope Empty = new RedrawScope(null, IntPtr.Zero);
            private Control _control;
            private readonly IntPtr _handle;

            public RedrawScope(Control control, IntPtr handle)
            {
                _control = control;
                _handle = handle;
            }

            public void Dispose()
            {
                if (_control == null)
                    return;
                // The handle is removed first, even if the control is gone, so the set keeps no
                // stale handles.
                redrawSuspended.Remove(_handle);
                // Painting is restarted only if the control still owns the same window; a
                // recreated handle never had painting turned off.
                if (!_control.IsDisposed && _control.IsHandleCreated && _control.Handle == _handle)
                {
                    SendMessage(_handle, WM_SETREDRAW, 1, 0);
                    // Erases and invalidates the window, its frame and all children, since changes
                    // made while suspended were not painted.
                    RedrawWindow(_handle, IntPtr.Zero, IntPtr.Zero, RDW_ERASE | RDW_INVALIDATE | RDW_FRAME | RDW_ALLCHILDREN);
                }
                // Clearing the control makes a second Dispose a no-op.
                _control = null;
            }
        }

        [DllImport("user32.DLL")]
        public static extern void ReleaseCapture();

        [DllImport("user32.DLL")]
        public static extern void SendMessage(IntPtr hWnd, int wMsg, int wParam, int lParam);

        [DllImport("user32")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32")]
        public static extern bool AnimateWindow(IntPtr hWnd, int dwTime, int dwFlags);

        [DllImport("Gdi32.dll")]
        public static extern IntPtr CreateRoundRectRgn
        (
            int nLeftRect,     // x-coordinate of upper-left corner
            int nTopRect,      // y-coordinate of upper-left corner
            int nRightRect,    // x-coordinate of lower-right corner
            int nBottomRect,   // y-coordinate of lower-right corner
            int nWidthEllipse, // width of ellipse
            int nHeightEllipse // height of ellipse
        );

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern void mouse_event(UInt32 dwFlags, UInt32 dx, UInt32 dy, UInt32 cButtons, UInt32 dwExtraInfo);

        private const int MOUSEEVENTF_LEFTDOWN = 0x02;
        private const int MOUSEEVENTF_LEFTUP = 0x04;
        private const int MOUSEEVENTF_RIGHTDOWN = 0x08;
        private const int MOUSEEVENTF_RIGHTUP = 0x10;

        /// <summary>
        /// x and y are client coordinates of the control's form. The form is focused and activated,
        /// the cursor is moved there, and a left down and a left up are sent 100 ms apart, during
        /// which the calling thread is blocked. Any exception, such as one from a control with no
        /// form, is logged and not rethrown.
        /// </summary>
        public static void DoMouseClick(Control control, int x, int y)
        {
            try
            {
                Form f = control is Form fx ? fx : control.FindForm();
                if (!f.Focused)
                {
                    f.Focus();
                    f.Activate();
                }
                // The cursor stays at this point after the click.
                Cursor.Position = f.PointToScreen(new System.Drawing.Point(x, y));
                mouse_event(MOUSEEVENTF_LEFTDOWN, (uint)Cursor.Position.X, (uint)Cursor.Position.Y, 0, 0);
                System.Threading.Thread.Sleep(100);
                mouse_event(MOUSEEVENTF_LEFTUP, (uint)Cursor.Position.X, (uint)Cursor.Position.Y, 0, 0);
            }
            catch (Exception ex)
            {
                log.Error("Mouseclick {0}", ex.Message, ex);
            }
        }
    }
}
