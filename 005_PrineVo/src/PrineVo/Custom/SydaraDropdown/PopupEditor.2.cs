/*
 * Hosts any control inside a ToolStripDropDown so it can pop up under another control. The
 * constructor wraps the content in a ToolStripControlHost, zeroes all margins and sizes the popup
 * to the content. It also subscribes to the content's Disposed and RegionChanged events, so
 * disposing the content disposes the popup and a region change re-clips it. Show(Control) places
 * the popup below the control's client area, shifting or flipping it to stay on the screen's
 * working area. ProcessCmdKey lets ForwardKeyDown subscribers claim command keys before the
 * drop-down handles them.
 */
using C1.Win.C1FlexGrid;
using NLog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Custom.SydaraDropdown
{
    [ToolboxItem(false)]
    public class PopupEditor : ToolStripDropDown { 
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        private ToolStripControlHost _host;
        /// <summary>
        /// Handlers are kept in fields so Dispose can remove the same delegate instances; new
        /// lambdas there would not match and would stay subscribed.
        /// </summary>
        private readonly EventHandler _contentDisposedHandler;
        private readonly EventHandler _contentRegionChangedHandler;
        /// <summary>
        /// Set before any work in Dispose, so a nested or repeated call returns at once.
        /// </summary>
        private bool _isDisposing;

        protected override void Dispose(bool disposing)
        {
            if (_isDisposing) return;

            _isDisposing = true;
            if (disposing)
            {
                try
                {
                    if (Content != null)
                    {
                        // Unsubscribed first, so disposing the content below does not call back
                        // into Dispose or UpdateRegion.
                        Content.Disposed -= _contentDisposedHandler;
                        Content.RegionChanged -= _contentRegionChangedHandler;
                    }

                    if (_host != null)
                    {
                        _host.LostFocus -= new EventHandler(_host_LostFocus);
                        _host.Dispose();
                        _host = null;
                    }

                    // The content may already be disposed, for example when its own Disposed event
                    // started this call.
                    if (Content != null && !Content.IsDisposed)
                    {
                        Content.Dispose();
                        Content = null;
                    }
                    

                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed so base.Dispose below still runs.
                    log.Error("popup dispose error: {0}", ex.Message, ex);
                }          
            }

            base.Dispose(disposing);            
        }



        /// <summary>
        /// Throws ArgumentNullException for a null content; the popup takes its sizes from the
        /// content.
        /// </summary>
        public PopupEditor(Control content)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }

            this.Content = content;

            this.AutoSize = false;
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;

            this._host = new ToolStripControlHost(content);

            this.Margin = this.Padding = this._host.Padding = this._host.Margin = Padding.Empty;

            content.Margin = Padding.Empty;
            // The popup takes the content's original MinimumSize, then the content's minimum is
            // pinned to its current size so it cannot shrink inside the host.
            this.MinimumSize = content.MinimumSize;
            content.MinimumSize = content.Size;

            this.MaximumSize = content.MaximumSize;
            // AutoSize is off, so these sizes stick: a 200x150 content gives a 200x150 popup and
            // host.
            this.Size = content.Size;
            this._host.Size = content.Size;

            this.TabStop = content.TabStop = true;
            content.Location = Point.Empty;

            this.Items.Add(this._host);


            this._contentDisposedHandler = (sender, e) => this.Dispose(true);
            this._contentRegionChangedHandler = (sender, e) => this.UpdateRegion();
            content.Disposed += this._contentDisposedHandler;
            content.RegionChanged += this._contentRegionChangedHandler;

            // Applies the content's region once, since RegionChanged only fires on later changes.
            this.UpdateRegion();

            _host.LostFocus += new EventHandler(_host_LostFocus);
        }

        private void _host_LostFocus(object sender, EventArgs e)
        {
        }


        public event KeyEventHandler ForwardKeyDown;

        /// <summary>
        /// Each command key is wrapped in KeyEventArgs and passed to ForwardKeyDown; if a handler
        /// sets Handled, the key is consumed and the drop-down's own handling is skipped.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var keyEventHandler = this.ForwardKeyDown;
            if (keyEventHandler != null)
            {
                var e = new KeyEventArgs(keyData);
                keyEventHandler(this, e);
                if (e.Handled) return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        public Control Content { get; private set; }


        /// <summary>
        /// The old Region is disposed before it is replaced, and the content's region is cloned so
        /// the popup owns its copy; with no content region the popup stays rectangular.
        /// </summary>
        private void UpdateRegion()
        {
            if (this.Region != null)
            {
                this.Region.Dispose();
                this.Region = null;
            }

            if (this.Content != null && this.Content.Region != null)
            {
                this.Region = this.Content.Region.Clone();
            }
        }

        private void Show(Control control, Rectangle area)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            

            // Screen point just under the bottom-left of the area: area (0,0,120,24) on a control
            // at screen (300,500) gives (300,524).
            var location = control.PointToScreen(new Point(area.Left, area.Top + area.Height));
            var workingArea = Screen.FromControl(control).WorkingArea;

            // Right overflow shifts the popup left until its right edge meets the working area's
            // edge: width 250, X 1800 on a 1920-wide area gives 1670.
            if (location.X + this.Size.Width > workingArea.Left + workingArea.Width)
            {
                location.X = (workingArea.Left + workingArea.Width) - this.Size.Width;
            }

            // Bottom overflow moves the popup above the area by its height plus the area's height:
            // Y 524, height 300, area height 24 and bottom 768 give 200, so the popup ends at the
            // control's top.
            if (location.Y + this.Size.Height > workingArea.Top + workingArea.Height)
            {
                location.Y = location.Y - (this.Size.Height + area.Height);
            }

            // Converted back to client coordinates, because this base.Show overload takes a point
            // relative to the control.
            location = control.PointToClient(location);
            base.Show(control, location, ToolStripDropDownDirection.BelowRight);
        }

        /// <summary>
        /// Here the area is read as screen coordinates, and the working area comes from the screen
        /// the popup itself is on.
        /// </summary>
        private void Show( Rectangle area)
        {
            var location = new Point(area.Left, area.Top + area.Height);
            var workingArea = Screen.FromControl(this).WorkingArea;

            if (location.X + this.Size.Width > workingArea.Left + workingArea.Width)
            {
                location.X = (workingArea.Left + workingArea.Width) - this.Size.Width;
            }

            if (location.Y + this.Size.Height > workingArea.Top + workingArea.Height)
            {
                location.Y = location.Y - (this.Size.Height + area.Height);
            }

            base.Show(location, ToolStripDropDownDirection.BelowRight);
        }

        /// <summary>
        /// Opens under the whole client rectangle of the control; throws for a null control.
        /// </summary>
        public void Show(Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            this.Show(control, control.ClientRectangle);
        }
    }
}
