/*
 * Shows one control as a borderless drop-down popup placed under another control. The constructor
 * hosts the content in a ToolStripControlHost, sizes the popup to the content and copies the
 * content's Region. It also subscribes to the content's Disposed and RegionChanged events, so the
 * popup is torn down with the content and keeps the content's shape. The public Show(Control)
 * positions the popup inside the screen's working area. ProcessCmdKey offers keys to
 * ForwardKeyDown subscribers before normal handling.
 */
using NLog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Custom.SydaraDropdown
{
    [ToolboxItem(false)]
    public class PopupEditor : ToolStripDropDown
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        private ToolStripControlHost _host;
        private readonly EventHandler _contentDisposedHandler;
        private readonly EventHandler _contentRegionChangedHandler;
        /// <summary>
        /// Set at the start of the first Dispose call, so any later call returns without repeating
        /// the teardown.
        /// </summary>
        private bool _isDisposing = false;

        /// <summary>
        /// Content handlers are detached before the content is disposed, so its Disposed event
        /// cannot call back in here. Exceptions are logged instead of thrown, so base.Dispose still
        /// runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_isDisposing)
                return;

            _isDisposing = true;

            if (disposing)
            {
                try
                {

                    if (Content != null)
                    {
                        Content.Disposed -= _contentDisposedHandler;
                        Content.RegionChanged -= _contentRegionChangedHandler;
                    }

                    if (_host != null)
                    {
                        _host.LostFocus -= new EventHandler(_host_LostFocus);
                        _host.Dispose();
                        _host = null;
                    }

                    if (Content != null && !Content.IsDisposed)
                    {
                        Content.Dispose();
                        Content = null;
                    }
                }
                catch (Exception ex)
                {
                    log.Error("popup dispose error: {0}", ex.Message, ex);
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Popup, host and content end up with the same Size and no padding or margin, so the popup
        /// outlines the content exactly; for example, 200x150 content gives a 200x150 popup.
        /// </summary>
        public PopupEditor(Control content)
        {
            if (content == null)
                throw new ArgumentNullException("content");

            Content = content;

            AutoSize = false;
            DoubleBuffered = true;
            ResizeRedraw = true;

            _host = new ToolStripControlHost(content);
            Margin = Padding = _host.Padding = _host.Margin = Padding.Empty;
            content.Margin = Padding.Empty;
            // The popup copies the content's old MinimumSize before the next line pins the
            // content's minimum to its current Size.
            MinimumSize = content.MinimumSize;

            content.MinimumSize = content.Size;
            MaximumSize = content.MaximumSize;
            Size = content.Size;
            _host.Size = content.Size;

            TabStop = content.TabStop = true;
            content.Location = Point.Empty;            
            Items.Add(_host);

            // Kept in fields so Dispose can remove these exact delegate instances; a new lambda
            // would not match the subscription.
            _contentDisposedHandler = (sender, e) => Dispose(true);

            _contentRegionChangedHandler = (sender, e) => UpdateRegion();

            content.Disposed += _contentDisposedHandler;
            content.RegionChanged += _contentRegionChangedHandler;

            UpdateRegion();

            _host.LostFocus += new EventHandler(_host_LostFocus);
        }

        void _host_LostFocus(object sender, EventArgs e)
        {
        }

        public event KeyEventHandler ForwardKeyDown;

        /// <summary>
        /// A ForwardKeyDown subscriber that sets Handled consumes the key, and base processing is
        /// skipped.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var forwardKeyDown = ForwardKeyDown;
            if (forwardKeyDown != null)
            {
                var eventArgs = new KeyEventArgs(keyData);
                forwardKeyDown(this, eventArgs);

                if (eventArgs.Handled)
                {
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        public Control Content { get;private set; }

        /// <summary>
        /// The old popup Region is disposed and the content's is cloned, so each owns its own copy;
        /// with no content region the popup stays rectangular.
        /// </summary>
        void UpdateRegion()
        {
            if (Region != null)
            {
                Region.Dispose();
                Region = null;
            }

            if (Content != null && Content.Region != null)
            {
                Region = Content.Region.Clone();
            }
        }

        /// <summary>
        /// The popup starts at the area's bottom-left. Horizontal example: work area width 1920,
        /// popup width 300, X 1800 gives X 1620. Vertical example: area top 900, height 20, popup
        /// height 200, screen height 1040 gives Y 920, then 920 - 220 = 700, so the popup sits just
        /// above the area.
        /// </summary>
        void Show(Control control, Rectangle area)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            var location = control.PointToScreen(new Point(area.Left, area.Top + area.Height));

            var screen = Screen.FromControl(control).WorkingArea;
            if (location.X + Size.Width > screen.Left + screen.Width)
            {
                location.X = screen.Left + screen.Width - Size.Width;
            }

            if (location.Y + Size.Height > screen.Top + screen.Height)
            {
                location.Y = location.Y - (Size.Height + area.Height);
            }

            // The clamped point is converted back to client coordinates, because the Show overload
            // below takes a point relative to control.
            location = control.PointToClient(location);

            Show(control, location, ToolStripDropDownDirection.BelowRight);
        }

        /// <summary>
        /// Same placement, but area is treated as screen coordinates and the screen is taken from
        /// the popup itself.
        /// </summary>
        void Show(Rectangle area)
        {
            var location = new Point(area.Left, area.Top + area.Height);

            var screen = Screen.FromControl(this).WorkingArea;
            if (location.X + Size.Width > screen.Left + screen.Width)
            {
                location.X = screen.Left + screen.Width - Size.Width;
            }

            if (location.Y + Size.Height > screen.Top + screen.Height)
            {
                location.Y = location.Y - (Size.Height + area.Height);
            }

            Show(location, ToolStripDropDownDirection.BelowRight);
        }

        /// <summary>
        /// Opens under the control's whole client rectangle.
        /// </summary>
        public void Show(Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            Show(control, control.ClientRectangle);
        }
    }
}
