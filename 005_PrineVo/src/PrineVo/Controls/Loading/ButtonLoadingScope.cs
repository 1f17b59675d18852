/*
 * Turns an icon button into a busy indicator for the span of a using block. Begin saves the
 * button's text, icon, rotation and enabled state, disables it, shows a spinner icon and starts a
 * timer that rotates it. SetText changes the caption meanwhile. Dispose stops the timer and puts
 * the saved state back, on the UI thread if needed. Begin returns null for a missing or disposed
 * button, so callers must allow a null scope.
 */
using FontAwesome.Sharp;
using System;
using System.Windows.Forms;

namespace PrineVo.Controls.Loading
{
    public sealed class ButtonLoadingScope : IDisposable
    {
        private readonly IconButton _button;
        private readonly string _originalText;
        private readonly IconChar _originalIcon;
        private readonly double _originalRotation;
        private readonly bool _originalEnabled;
        private readonly Timer _timer;
        private bool _disposed;

        /// <summary>
        /// When false, Dispose leaves the button disabled instead of restoring the enabled state
        /// saved at the start.
        /// </summary>
        public bool RestoreEnabled { get; set; } = true;

        private ButtonLoadingScope(IconButton button, string loadingText)
        {
            _button = button;
            _originalText = button.Text;
            _originalIcon = button.IconChar;
            _originalRotation = button.Rotation;
            _originalEnabled = button.Enabled;

            button.Enabled = false;
            button.IconChar = IconChar.CircleNotch;
            button.Rotation = 0;

            if (!string.IsNullOrEmpty(loadingText))
                button.Text = loadingText;

            button.Refresh();

            // Each 35 ms tick adds 20 degrees and wraps with modulo, so 340 becomes 0. The tick
            // also stops the timer once the scope or the button is gone.
            _timer = new Timer { Interval = 35 };
            _timer.Tick += (s, e) =>
            {
                if (_disposed || _button.IsDisposed || _button.Disposing)
                {
                    _timer.Stop();
                    return;
                }
                _button.Rotation = (_button.Rotation + 20) % 360;
            };
            _timer.Start();
        }

        public static ButtonLoadingScope Begin(IconButton button, string loadingText = "Đang lưu...")
        {
            if (button == null || button.IsDisposed || button.Disposing)
                return null;

            return new ButtonLoadingScope(button, loadingText);
        }

        public void SetText(string text)
        {
            if (_disposed || _button.IsDisposed || _button.Disposing)
                return;

            if (_button.InvokeRequired)
            {
                _button.BeginInvoke(new Action(() => SetText(text)));
                return;
            }

            _button.Text = text ?? "";
            _button.Refresh();
        }

        public void Dispose()
        {
            // Later calls return here, so the timer is disposed and the state restored at most
            // once.
            if (_disposed)
                return;

            _disposed = true;
            _timer.Stop();
            _timer.Dispose();

            if (_button.IsDisposed || _button.Disposing)
                return;

            // Invoke waits until RestoreState has run on the UI thread. Any exception from it is
            // swallowed, so disposing from a background thread does not throw.
            if (_button.IsHandleCreated && _button.InvokeRequired)
            {
                try
                {
                    _button.Invoke(new Action(RestoreState));
                }
                catch
                {
                }

                return;
            }

            RestoreState();
        }

        private void RestoreState()
        {
            if (_button.IsDisposed || _button.Disposing)
                return;

            _button.IconChar = _originalIcon;
            _button.Rotation = _originalRotation;
            _button.Text = _originalText;

            if (RestoreEnabled)
                _button.Enabled = _originalEnabled;

            _button.Refresh();
        }
    }
}
