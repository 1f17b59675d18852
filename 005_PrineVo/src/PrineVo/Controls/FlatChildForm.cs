/*
 * Gives a borderless form its own window chrome and keeps that chrome in step with the form's
 * state. The constructor builds the title bar and the client panel once and wires the chrome
 * buttons to WindowState and Close. Docking places everything inside the form's Padding, so the
 * border is simply the form's BackColor left uncovered. The property setters and overrides only
 * adjust that shared state: BorderSize and PaddingTop recompute Padding, Text and Title keep the
 * caption label in sync, and resizing swaps the maximise glyph. Dragging uses the system caption
 * move when user32 is available and a mouse-following fallback otherwise.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace PrineVo.Controls
{
    /// <summary>
    /// Borderless child form with its own chrome: a 40 px title bar (icon, Title, minimise,
    /// maximise and close buttons; dragging it moves the form), a client panel below it
    /// (pnlClientArea) and a border of BorderSize in BorderColor. PaddingTop is the gap above
    /// the title bar; IconValue is the form's icon (also used by FlatDropDownMenu to mark the
    /// menu item of an open form).
    /// </summary>
    public class FlatChildForm : Form
    {
        /// <summary>
        /// Fixed height of the title panel. The chrome buttons dock left or right and fill the
        /// panel's height, so this is their height as well.
        /// </summary>
        protected const int TitleBarHeight = 40;

        protected System.Windows.Forms.Panel pnlTitleBar;
        protected System.Windows.Forms.Panel pnlClientArea;
        protected IconButton btnIcon;
        protected IconButton btnMinimize;
        protected IconButton btnMaximize;
        protected IconButton btnClose;
        private Label lblTitle;

        private Color borderColor = FlatGlobalLayout.FormBorderColor;
        private int borderSize = FlatGlobalLayout.FormBorderSize;
        private int paddingTop;
        private IconChar iconValue = IconChar.Folder;

        public FlatChildForm()
        {
            // Layout stays suspended while the docked children are built and added. It resumes at
            // the end without forcing an immediate layout pass.
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            // The back colour is what shows through the Padding set by ApplyPadding, so it acts as
            // the border colour. BorderColor keeps the two equal.
            BackColor = borderColor;
            StartPosition = FormStartPosition.CenterParent;

            pnlTitleBar = new System.Windows.Forms.Panel { Dock = DockStyle.Top, Height = TitleBarHeight, BackColor = FlatGlobalLayout.ItemBackgroundColor };
            btnIcon = NewChromeButton(iconValue, DockStyle.Left);
            btnIcon.IconColor = FlatGlobalLayout.PrimaryColor;
            btnIcon.Cursor = Cursors.Default;
            lblTitle = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleLeft,
                Font = new Font(FlatGlobalLayout.FontName, FlatGlobalLayout.FontSize + 1.5f, FontStyle.Bold),
                ForeColor = FlatGlobalLayout.TextColor,
                AutoEllipsis = true,
            };
            btnMinimize = NewChromeButton(IconChar.Minus, DockStyle.Right);
            btnMaximize = NewChromeButton(IconChar.Square, DockStyle.Right);
            btnClose = NewChromeButton(IconChar.Xmark, DockStyle.Right);
            // Only the close button gets its own hover colour; the other buttons keep the flat
            // default.
            btnClose.FlatAppearance.MouseOverBackColor = Color.FromArgb(232, 17, 35);

            btnMinimize.Click += (s, e) => WindowState = FormWindowState.Minimized;
            btnMaximize.Click += (s, e) =>
                WindowState = WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
            btnClose.Click += (s, e) => Close();
            // Both the label and the bare panel start a drag, because the label fills most of the
            // bar and would otherwise take the mouse-down.
            lblTitle.MouseDown += TitleBar_MouseDown;
            pnlTitleBar.MouseDown += TitleBar_MouseDown;
            // Double-clicking the caption reuses the maximise button's handler, so it toggles
            // between maximised and normal the same way.
            lblTitle.DoubleClick += (s, e) => btnMaximize.PerformClick();

            // Docking runs from the last-added control back to the first. The right-hand buttons
            // therefore take their edge first, leaving close rightmost, then maximise, then
            // minimise. The icon takes the left, and the label, added first, fills what is left.
            pnlTitleBar.Controls.Add(lblTitle);
            pnlTitleBar.Controls.Add(btnIcon);
            pnlTitleBar.Controls.Add(btnMinimize);
            pnlTitleBar.Controls.Add(btnMaximize);
            pnlTitleBar.Controls.Add(btnClose);

            pnlClientArea = new System.Windows.Forms.Panel { Dock = DockStyle.Fill, BackColor = FlatGlobalLayout.BackgroundColor };

            // The title bar is added after the client panel so that it is docked first and takes
            // the top. The fill panel then gets only the area below it.
            Controls.Add(pnlClientArea);
            Controls.Add(pnlTitleBar);
            // Applies the initial border and top gap before layout resumes.
            ApplyPadding();
            ResumeLayout(false);
        }

        /// <summary>
        /// Builds the shared look of every chrome button: 35 px wide, borderless, no tab stop, and
        /// the icon in the layout text colour. Callers only choose the glyph and the side.
        /// </summary>
        private IconButton NewChromeButton(IconChar icon, DockStyle dock)
        {
            var button = new IconButton
            {
                Dock = dock,
                Width = 35,
                FlatStyle = FlatStyle.Flat,
                IconChar = icon,
                IconSize = 18,
                IconColor = FlatGlobalLayout.TextColor,
                TabStop = false,
                Cursor = Cursors.Hand,
            };
            button.FlatAppearance.BorderSize = 0;
            return button;
        }

        /// <summary>Caption shown in the title bar (and as the form's Text).</summary>
        [Category("Sydara")]
        public string Title
        {
            get => lblTitle.Text;
            set
            {
                lblTitle.Text = value;
                // Setting Text raises OnTextChanged, which finds the label already equal and
                // leaves it alone.
                Text = value;
            }
        }

        [Category("Sydara")]
        public Color BorderColor
        {
            get => borderColor;
            set
            {
                borderColor = value;
                BackColor = value;
                Invalidate();
            }
        }

        [Category("Sydara")]
        public int BorderSize
        {
            get => borderSize;
            set
            {
                // Negative sizes are clamped to zero; for example, -2 gives no border at all.
                borderSize = Math.Max(0, value);
                ApplyPadding();
            }
        }

        /// <summary>Extra gap above the title bar, in pixels.</summary>
        [Category("Sydara")]
        public int PaddingTop
        {
            get => paddingTop;
            set
            {
                paddingTop = Math.Max(0, value);
                ApplyPadding();
            }
        }

        /// <summary>The form's icon, shown at the left of the title bar.</summary>
        [Category("Sydara")]
        public IconChar IconValue
        {
            get => iconValue;
            set
            {
                iconValue = value;
                btnIcon.IconChar = value;
            }
        }

        /// <summary>The border shows as the form's back colour around the docked panels.</summary>
        private void ApplyPadding()
        {
            // Example: BorderSize 1 and PaddingTop 10 give Padding(1, 11, 1, 1). That leaves 1 px
            // of BackColor on three sides and 11 px above the title bar.
            Padding = new Padding(borderSize, borderSize + paddingTop, borderSize, borderSize);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // The null check covers calls made before the constructor has created the label. The
            // comparison skips the write when Title has already set both values.
            if (lblTitle != null && lblTitle.Text != Text)
                lblTitle.Text = Text;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Shows the restore glyph while maximised and the square otherwise, whatever changed
            // the state: the button, a double-click or the system.
            if (btnMaximize != null)
                btnMaximize.IconChar = WindowState == FormWindowState.Maximized ? IconChar.Clone : IconChar.Square;
        }

        [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
        private static extern bool ReleaseCapture();

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        private Point dragStart;

        /// <summary>Moves the form while the title bar is dragged.</summary>
        private void TitleBar_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a left press on a form that is not maximised starts a move.
            if (e.Button != MouseButtons.Left || WindowState == FormWindowState.Maximized)
                return;
            try
            {
                // WM_NCLBUTTONDOWN on HTCAPTION: the system moves the window.
                ReleaseCapture();
                // ReleaseCapture first drops the capture the control took on mouse-down; otherwise
                // the system would not take over the non-client drag.
                SendMessage(Handle, WinApis.WM_NCLBUTTONDOWN, WinApis.HTCAPTION, 0);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                // Without user32 (Mono on Linux) the form follows the mouse instead.
                dragStart = e.Location;
                // The handlers are attached to the pressed control, which keeps receiving the
                // mouse events until release.
                var source = (Control)sender;
                // Both locals start as null so that each lambda can refer to the handlers when it
                // unhooks them.
                MouseEventHandler move = null;
                MouseEventHandler up = null;
                // dragStart is in the source control's coordinates, which move with the form, so
                // each move shifts the form by the pointer's offset from that point. Example:
                // pressed at (10, 5) with the pointer now at (14, 7), the form moves 4 px right
                // and 2 px down.
                move = (s, me) => Location = new Point(Location.X + me.X - dragStart.X, Location.Y + me.Y - dragStart.Y);
                // On release both handlers detach, so each press wires a fresh pair and none pile
                // up.
                up = (s, me) => { source.MouseMove -= move; source.MouseUp -= up; };
                source.MouseMove += move;
                source.MouseUp += up;
            }
        }
    }
}
