using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace PrineVo.Sync {
    /// <summary>
    /// Helpers to detect local user input (keyboard/mouse) system-wide.
    /// </summary>
    public static class UserActivity {
        #region BareMetal
        [DllImport("user32.dll")]
        private static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);
        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);
        private struct LASTINPUTINFO {
            public uint cbSize;
            public uint dwTime;
        }
        #endregion
        /// <summary>
        /// Returns how long the user has been idle (no input).
        /// </summary>
        public static TimeSpan? GetInputIdleTime() {
            // cbSize must hold the struct size before the call, or GetLastInputInfo fails.
            var lastInput = new LASTINPUTINFO() {
                cbSize = (uint)Marshal.SizeOf(typeof(LASTINPUTINFO))
            };

            // Null means the idle time could not be read, not zero idle.
            if (!GetLastInputInfo(ref lastInput))
                return null;

            // Unsigned subtraction wraps, so the result stays right when the tick count rolls
            // over. For example, 5 - 4294967291 gives 10 ms.
            uint idleMs = (uint)Environment.TickCount - lastInput.dwTime;
            return TimeSpan.FromMilliseconds(idleMs);
        }

        private static readonly uint CurrentProcessId = (uint)Process.GetCurrentProcess().Id;

        /// <summary>
        /// Returns true when the foreground window belongs to this process.
        /// </summary>
        public static bool IsAppForeground() {
            IntPtr hWnd = GetForegroundWindow();
            // With no foreground window, the app is treated as being in front.
            if (hWnd == IntPtr.Zero)
                return true;

            GetWindowThreadProcessId(hWnd, out uint foregroundProcessId);
            return foregroundProcessId == CurrentProcessId;
        }
    }
}
