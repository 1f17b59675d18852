/*
 * Keeps the message loop running while any SydaraTabs window is open. Start either registers and
 * shows the window or, if the window is already closing, ends the thread at once. Each registered
 * window removes itself from the list when it closes, and the last close ends the message loop.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Sydara.Tabs
{
    public class TitleBarTabsApplicationContext : ApplicationContext
    {
        protected List<SydaraTabs> _openWindows = new List<SydaraTabs>();

        public List<SydaraTabs> OpenWindows { get { return _openWindows; } }

        public void Start(SydaraTabs sydaraTabs)
        {
            if (sydaraTabs.IsClosing)
            {
                this.ExitThread();
            }
            else
            {
                OpenWindow(sydaraTabs);
                sydaraTabs.Show();
            }
        }

        public void OpenWindow(SydaraTabs window)
        {
            // The Contains check stops a window from being added twice and getting a second
            // FormClosed handler.
            if (!_openWindows.Contains(window))
            {
                this._openWindows.Add(window);
                window.FormClosed += new FormClosedEventHandler(window_FormClosed);
            }
        }

        protected void window_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (sender is SydaraTabs)
            {
                _openWindows.Remove((SydaraTabs)sender);
            }

            // The count is checked even when the sender is not a SydaraTabs window.
            if (_openWindows.Count == 0)
            {
                this.ExitThread();
            }
        }
    }
}
