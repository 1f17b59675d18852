/*
 * A WinForms editor that shows a date range as two native DateTimePickers inside a panel it paints
 * with a rounded border, and places a label either above the panel or beside it. Clicks and left
 * mouse-downs on the panel parts open a popup calendar dropdown. The popup closes only through
 * CloseDropdownPopup, which is reached from a hover auto-hide timer, an application-wide filter
 * that watches mouse-button-down messages, or the dropdown's own close request. Dates chosen in
 * the dropdown are copied into the pickers under the isUpdatingLocally guard and raised once as
 * DateChanged. Direct edits in either picker keep start no later than end. Two small adapter
 * classes expose each end of the range as its own value object.
 */
using PrineVo.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo
{
    [DefaultEvent(nameof(DateChanged))]
    public class SydaraDateRangePickerEditor : BaseEditor
    {
        private Panel pnlContainer;
        /// <summary>
        /// Clips its picker: SetControlLocation puts the picker at (-2,-2) and makes it 32 px wider
        /// and 6 px taller than this wrapper, so the native border and up-down buttons fall outside
        /// the visible area. pnlEndWrapper works the same way.
        /// </summary>
        private Panel pnlStartWrapper;
        private Panel pnlEndWrapper;
        private Label lblSeparator;
        private FontAwesome.Sharp.IconPictureBox picArrow;
        /// <summary>
        /// Holds the range start; GetValue, SetValue and Start all read or write this picker, and
        /// only SetEndValue and the dropdown write dtpEnd.
        /// </summary>
        public DateTimePicker dtpStart;
        public DateTimePicker dtpEnd;

        // Dropdown paramters
        private SydaraDateRangePickerEditorDropdown dropdown;
        /// <summary>
        /// Wraps the dropdown. With AutoClose off, closing is driven only from this class, through
        /// CloseDropdownPopup.
        /// </summary>
        private Custom.SydaraDropdown.PopupEditor popup;
        /// <summary>
        /// A 150 ms delay after the mouse leaves the editor or the popup; on its tick the popup
        /// closes if the cursor is over neither of them.
        /// </summary>
        private System.Windows.Forms.Timer popupAutoHideTimer;
        /// <summary>
        /// Non-null only while the popup is open: it is attached in Opened and detached in Closed
        /// and Dispose.
        /// </summary>
        private OutsideClickFilter outsideClickFilter;

        /// <summary>
        /// Raised for dropdown changes and user edits in either picker, but not for SetValue,
        /// SetEndValue or SelectionMode writes, which run under isUpdatingLocally.
        /// </summary>
        public event EventHandler<SelectionRange> DateChanged;
        public DateTime Start => dtpStart.Value;
        public DateTime End => dtpEnd.Value;

        private bool isHovered = false;
        private bool isOpen = false;
        /// <summary>
        /// While true, both ValueChanged handlers return at once, so writes made by this class
        /// neither re-clamp the other picker nor raise DateChanged twice.
        /// </summary>
        private bool isUpdatingLocally = false;
        /// <summary>
        /// Collapses several mouse-downs that arrive before the queued open runs into a single
        /// ShowPopup call.
        /// </summary>
        private bool isPopupOpenPending;
        /// <summary>
        /// True only inside CloseDropdownPopup; at any other time Popup_Closing cancels the close.
        /// </summary>
        private bool isPopupCloseRequested;
        private bool isPopupWarmedUp;
        private const int DateSeparatorWidth = 18;
        private const int DateTextHorizontalPadding = 4;
        private const int LabelRightPadding = 8;
        private Rectangle labelBounds;
        /// <summary>
        /// Scales the measured width of "00/00/0000" in the picker font; 4 px of padding is then
        /// added to get the smallest wrapper width the layout asks for.
        /// </summary>
        private const float NativeDateTextWidthFactor = 0.82f;
        private static readonly Font RangeLabelFont = new Font("Segoe UI", 9.5F, FontStyle.Regular);
        private static readonly Color RangeLabelForeColor = Color.FromArgb(71, 85, 105);

        private Color ThemeColor => PrineVo.Controls.FlatGlobalLayout.PrimaryColor;

        private bool showStart = true;
        private bool showEnd = true;

        /// <summary>
        /// Returns null until the dropdown exists. The setter hands the mode to the dropdown, then
        /// copies the dropdown's resulting range into both pickers without raising DateChanged.
        /// </summary>
        public string SelectionMode
        {
            get => dropdown?.SelectionMode;
            set
            {
                if (dropdown != null)
                {
                    dropdown.SelectionMode = value;
                    // After changing mode, update the current selection based on the mode setting
                    SelectionRange newRange = dropdown.Value;
                    isUpdatingLocally = true;
                    dtpStart.Value = newRange.Start;
                    dtpEnd.Value = newRange.End;
                    isUpdatingLocally = false;
                }
            }
        }

        /// <summary>
        /// Text is mapped onto Label, so reading or writing Text works on the editor's label.
        /// </summary>
        public override string Text
        {
            get { return Label; }
            set { Label = value; }
        }

        /// <summary>
        /// Every child shares the same hover handlers, so the panel counts as hovered while the
        /// cursor is over any part of it. Clicks on the panel, start wrapper and separator open the
        /// popup on the start calendar; clicks on the end wrapper and arrow open it on the end
        /// calendar.
        /// </summary>
        public SydaraDateRangePickerEditor() : base()
        {
            InitializeComponent();

            pnlContainer.Paint += PnlContainer_Paint;

            // Mouse hover hooks
            pnlContainer.MouseEnter += Container_MouseEnter;
            pnlContainer.MouseLeave += Container_MouseLeave;
            pnlContainer.Click += (s, e) => ShowPopup(DateRangeCalendarFocus.Start);

            pnlStartWrapper.MouseEnter += Container_MouseEnter;
            pnlStartWrapper.MouseLeave += Container_MouseLeave;
            pnlStartWrapper.Click += (s, e) => ShowPopup(DateRangeCalendarFocus.Start);

            pnlEndWrapper.MouseEnter += Container_MouseEnter;
            pnlEndWrapper.MouseLeave += Container_MouseLeave;
            pnlEndWrapper.Click += (s, e) => ShowPopup(DateRangeCalendarFocus.End);

            dtpStart.MouseEnter += Container_MouseEnter;
            dtpStart.MouseLeave += Container_MouseLeave;
            dtpStart.MouseDown += DtpStart_MouseDown;
            dtpStart.ValueChanged += DtpStart_ValueChanged;

            dtpEnd.MouseEnter += Container_MouseEnter;
            dtpEnd.MouseLeave += Container_MouseLeave;
            dtpEnd.MouseDown += DtpEnd_MouseDown;
            dtpEnd.ValueChanged += DtpEnd_ValueChanged;

            lblSeparator.MouseEnter += Container_MouseEnter;
            lblSeparator.MouseLeave += Container_MouseLeave;
            lblSeparator.Click += (s, e) => ShowPopup(DateRangeCalendarFocus.Start);

            picArrow.Click += (s, e) => ShowPopup(DateRangeCalendarFocus.End);
            picArrow.MouseEnter += Container_MouseEnter;
            picArrow.MouseLeave += Container_MouseLeave;

            // Prepare Dropdown Popup embedded in the editor
            dropdown = new SydaraDateRangePickerEditorDropdown();
            dropdown.DateChanged += Dropdown_DateChanged;
            dropdown.CloseRequested += (s, e) => CloseDropdownPopup();
            dropdown.ApplyTriggered += Dropdown_ApplyTriggered;

            popup = new Custom.SydaraDropdown.PopupEditor(dropdown);
            popup.AutoClose = false; // Do not auto close when clicking Start/End textbox
            popup.MouseEnter += Popup_MouseEnter;
            popup.MouseLeave += Popup_MouseLeave;
            popup.Closing += Popup_Closing;
            
            // The outside-click filter is registered only while the popup is shown, so it does not
            // inspect messages the rest of the time.
            popup.Opened += (s, e) => { 
                isOpen = true; 
                pnlContainer.Invalidate(); 
                AttachOutsideClickFilter();
            };
            // Stops the timer so a pending tick cannot try to close a popup that is already gone.
            popup.Closed += (s, e) => { 
                popupAutoHideTimer.Stop();
                DetachOutsideClickFilter();
                isOpen = false; 
                pnlContainer.Invalidate();
            };

            popupAutoHideTimer = new Timer();
            popupAutoHideTimer.Interval = 150;
            popupAutoHideTimer.Tick += PopupAutoHideTimer_Tick;

            // Ensure icon is colored correctly
            picArrow.IconColor = ThemeColor;
            picArrow.ForeColor = ThemeColor;
        }

        /// <summary>
        /// Sets only appearance and parent-child structure; SetControlLocation assigns the final
        /// positions and sizes of the panels, pickers, separator and arrow.
        /// </summary>
        private void InitializeComponent()
        {
            pnlContainer = new Panel();
            pnlStartWrapper = new Panel();
            dtpStart = new DateTimePicker();
            lblSeparator = new Label();
            pnlEndWrapper = new Panel();
            dtpEnd = new DateTimePicker();
            picArrow = new FontAwesome.Sharp.IconPictureBox();
            ((System.ComponentModel.ISupportInitialize)(picArrow)).BeginInit();
            pnlContainer.SuspendLayout();
            pnlStartWrapper.SuspendLayout();
            pnlEndWrapper.SuspendLayout();
            SuspendLayout();

            // pnlContainer
            pnlContainer.BackColor = Color.White;
            pnlContainer.BorderStyle = BorderStyle.None; // We'll paint our own rounded border
            pnlContainer.Controls.Add(pnlStartWrapper);
            pnlContainer.Controls.Add(lblSeparator);
            pnlContainer.Controls.Add(pnlEndWrapper);
            pnlContainer.Controls.Add(picArrow);
            pnlContainer.Location = new System.Drawing.Point(80, 0);
            pnlContainer.Name = "pnlContainer";
            pnlContainer.Size = new System.Drawing.Size(250, 32);

            // pnlStartWrapper
            pnlStartWrapper.BorderStyle = BorderStyle.None;
            pnlStartWrapper.BackColor = Color.White;
            pnlStartWrapper.Controls.Add(dtpStart);
            
            // dtpStart
            dtpStart.Format = DateTimePickerFormat.Custom;
            dtpStart.CustomFormat = "dd/MM/yyyy";
            dtpStart.Font = new Font("Segoe UI", 10F, FontStyle.Regular);
            dtpStart.CalendarMonthBackground = Color.White;
            dtpStart.ShowUpDown = true;

            // lblSeparator
            lblSeparator.AutoSize = false;
            lblSeparator.Text = "-";
            lblSeparator.Font = new Font("Segoe UI", 10F, FontStyle.Regular);
            lblSeparator.ForeColor = Color.FromArgb(71, 85, 105); // Dark gray
            lblSeparator.TextAlign = ContentAlignment.MiddleCenter;

            // pnlEndWrapper
            pnlEndWrapper.BorderStyle = BorderStyle.None;
            pnlEndWrapper.BackColor = Color.White;
            pnlEndWrapper.Controls.Add(dtpEnd);
            
            // dtpEnd
            dtpEnd.Format = DateTimePickerFormat.Custom;
            dtpEnd.CustomFormat = "dd/MM/yyyy";
            dtpEnd.Font = new Font("Segoe UI", 10F, FontStyle.Regular);
            dtpEnd.CalendarMonthBackground = Color.White;
            dtpEnd.ShowUpDown = true;

            // picArrow
            picArrow.BackColor = Color.Transparent;
            picArrow.ForeColor = Color.FromArgb(0, 174, 219);
            picArrow.IconChar = FontAwesome.Sharp.IconChar.ChevronDown;
            picArrow.IconColor = Color.FromArgb(0, 174, 219);
            picArrow.IconSize = 14;
            picArrow.TabStop = false;
            picArrow.Cursor = Cursors.Hand;

            // SydaraDateRangePickerEditor
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(pnlContainer);
            Name = "SydaraDateRangePickerEditor";
            Size = new System.Drawing.Size(290, 32);
            Load += SydaraDateRangePickerEditor_Load;
            
            ((System.ComponentModel.ISupportInitialize)(picArrow)).EndInit();
            pnlContainer.ResumeLayout(false);
            pnlStartWrapper.ResumeLayout(false);
            pnlEndWrapper.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// ThemeColor is read from the global layout each time, so the arrow is recolored once the
        /// editor sits in a form.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // Ensure theme color applied after added to Form
            picArrow.IconColor = ThemeColor;
            picArrow.ForeColor = ThemeColor;
            pnlContainer.Invalidate();
        }

        /// <summary>
        /// In the side-label layout the label width depends on the measured text, so a new label
        /// requires a new layout.
        /// </summary>
        protected override void OnLabelChanged()
        {
            SetControlLocation();
        }

        /// <summary>
        /// Paints only the label, moved 1 px down inside labelBounds; the border is drawn by
        /// PnlContainer_Paint on the panel.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Rectangle textBounds = labelBounds;
            textBounds.Offset(0, 1);
            DrawEditorLabel(
                e.Graphics,
                textBounds,
                TextFormatFlags.VerticalCenter,
                Color.Empty,
                RangeLabelFont,
                RangeLabelForeColor,
                0);

            // SydaraDateRangePickerEditor uses pnlContainer for a custom border painting,
            // which happens outside the OnPaint rectangle layout mechanism since pnlContainer hides it.
        }

        /// <summary>
        /// With a label above, the label takes LabelHeight rows and the panel fills the full width
        /// below it. With a label beside, the label takes the smaller of _aaLabelWidth and the
        /// measured text plus 8. Example with a 250 px panel: available = 250-8-24-8 = 210; with
        /// both ends shown the default width is max(60, (210-18)/2) = 96. If the date text measures
        /// 70, the minimum is ceil(57.4)+4 = 62, so the wrapper is min(96, max(76, 62)) = 76. In
        /// the side layout the panel then shrinks to 8+152+18+24+8 = 210.
        /// </summary>
        protected override void SetControlLocation()
        {
            int visibleLabelWidth = 0;

            if (LabelHorizontal)
            {
                labelBounds = new Rectangle(2, 0, Math.Max(0, Width - 4), Math.Max(0, LabelHeight));
                pnlContainer.Location = new System.Drawing.Point(0, LabelHeight);
                pnlContainer.Width = Width;
                pnlContainer.Height = Height - pnlContainer.Top;
            }
            else
            {
                int availableLabelWidth = Math.Max(0, _aaLabelWidth);
                int compactLabelWidth = string.IsNullOrEmpty(label)
                    ? 0
                    : TextRenderer.MeasureText(label, RangeLabelFont, Size.Empty, TextFormatFlags.NoPadding).Width + LabelRightPadding;
                visibleLabelWidth = Math.Min(availableLabelWidth, compactLabelWidth);
                labelBounds = new Rectangle(2, 0, Math.Max(0, visibleLabelWidth - 4), Height);
                pnlContainer.Location = new System.Drawing.Point(visibleLabelWidth, 0);
                pnlContainer.Width = Math.Max(0, Width - visibleLabelWidth);
                pnlContainer.Height = Height;
            }

            // The wrapper height reuses the separator width constant (18); the 24 px picker is
            // cropped by its wrapper.
            int wrapperHeight = DateSeparatorWidth;
            int dtpHeight = 24;
            int wrapperY = (pnlContainer.Height - wrapperHeight) / 2;
            int arrowWidth = 24;
            int leftPadding = 8;
            int rightPadding = 8;
            int available = pnlContainer.Width - leftPadding - arrowWidth - rightPadding;
            int separatorWidth = DateSeparatorWidth;

            // Can be 0 if both ends are hidden; the wrapper width then comes from the whole
            // available space, and the compact width reduces to padding plus the arrow (40).
            int visibleCount = (showStart ? 1 : 0) + (showEnd ? 1 : 0);
            int nativeDateTextWidth = TextRenderer.MeasureText("00/00/0000", dtpStart.Font, Size.Empty, TextFormatFlags.NoPadding).Width;
            int minimumDtpWidth = (int)Math.Ceiling(nativeDateTextWidth * NativeDateTextWidthFactor) + DateTextHorizontalPadding;
            int defaultWrapperWidth = visibleCount > 1
                ? Math.Max(60, (available - separatorWidth) / 2)
                : Math.Max(60, available);

            // Give the calendar wrapper enough native width for dd/MM/yyyy and the right-side arrow.
            int wrapperWidth = Math.Min(defaultWrapperWidth, Math.Max(76, minimumDtpWidth));
            // Only the side-label layout shrinks the panel to its content; with the label above,
            // the panel keeps the full width.
            if (!LabelHorizontal)
            {
                int compactContentWidth = leftPadding
                    + wrapperWidth * visibleCount
                    + (visibleCount > 1 ? separatorWidth : 0)
                    + arrowWidth
                    + rightPadding;
                pnlContainer.Width = Math.Min(pnlContainer.Width, compactContentWidth);
            }

            pnlStartWrapper.Visible = showStart;
            pnlEndWrapper.Visible = showEnd;
            lblSeparator.Visible = showStart && showEnd;

            if (showStart)
            {
                pnlStartWrapper.Location = new System.Drawing.Point(leftPadding, wrapperY);
                pnlStartWrapper.Size = new System.Drawing.Size(wrapperWidth, wrapperHeight);
                dtpStart.Location = new System.Drawing.Point(-2, -2);
                dtpStart.Size = new System.Drawing.Size(wrapperWidth + 32, dtpHeight);
            }

            if (showStart && showEnd)
            {
                lblSeparator.Location = new System.Drawing.Point(pnlStartWrapper.Right, wrapperY - 2);
                lblSeparator.Size = new System.Drawing.Size(separatorWidth, wrapperHeight + 4);
                
                pnlEndWrapper.Location = new System.Drawing.Point(lblSeparator.Right, wrapperY);
                pnlEndWrapper.Size = new System.Drawing.Size(wrapperWidth, wrapperHeight);
            }
            else if (showEnd)
            {
                pnlEndWrapper.Location = new System.Drawing.Point(leftPadding, wrapperY);
                pnlEndWrapper.Size = new System.Drawing.Size(wrapperWidth, wrapperHeight);
            }

            if (showEnd)
            {
                dtpEnd.Location = new System.Drawing.Point(-2, -2);
                dtpEnd.Size = new System.Drawing.Size(wrapperWidth + 32, dtpHeight);
            }

            // Places the arrow 20 px from the panel's right edge and centers its 14 px icon
            // vertically.
            picArrow.Location = new System.Drawing.Point(pnlContainer.Width - 20, (pnlContainer.Height - 14) / 2);
            Invalidate();
        }

        /// <summary>
        /// Only the start date is returned; the end is read through End or the end adapter.
        /// </summary>
        public override object GetValue()
        {
            return dtpStart.Value;
        }

        /// <summary>
        /// Values that are not DateTime are ignored. The end picker is not clamped and DateChanged
        /// is not raised; the finally block clears the guard even if the picker rejects the value.
        /// </summary>
        public override void SetValue(object value)
        {
            if (value is DateTime dt)
            {
                isUpdatingLocally = true;
                try
                {
                    dtpStart.Value = dt;
                }
                finally
                {
                    isUpdatingLocally = false;
                }
            }
        }

        /// <summary>
        /// Nothing in the class shows the start again. The label switches to the localized "to
        /// date" text, and the layout is rebuilt with one wrapper at the left padding.
        /// </summary>
        public void HideStart()
        {
            showStart = false;
            lblSeparator.Visible = false;
            Label = I18n.Get("controls.dateRange.toDate", "Đến ngày");
            SetControlLocation();
            pnlContainer.Invalidate();
        }

        public void HideEnd()
        {
            showEnd = false;
            lblSeparator.Visible = false;
            Label = I18n.Get("controls.dateRange.fromDate", "Từ ngày");
            SetControlLocation();
            pnlContainer.Invalidate();
        }

        /// <summary>
        /// Like SetValue for the end picker: no clamping against the start and no DateChanged.
        /// </summary>
        public void SetEndValue(DateTime dt)
        {
            isUpdatingLocally = true;
            try
            {
                dtpEnd.Value = dt;
            }
            finally
            {
                isUpdatingLocally = false;
            }
        }

        /// <summary>
        /// The filter is removed first, because Application holds it application-wide and it holds
        /// a reference to this editor. If the popup exists, the dropdown is disposed through it;
        /// otherwise the dropdown is disposed directly.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DetachOutsideClickFilter();

                if (popup != null)
                {
                    popupAutoHideTimer?.Stop();
                    popup.Closing -= Popup_Closing;
                    popup.Dispose(); // This wraps SydaraDateRangePickerEditorDropdown
                    popupAutoHideTimer?.Dispose();
                }
                else
                {
                    dropdown?.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Skipped in the designer. The initial selection mode comes from
        /// ThamSoHeThong.DefaulTimeBK, and warm-up is posted with BeginInvoke so it runs after the
        /// Load handler returns; any exception is logged.
        /// </summary>
        private void SydaraDateRangePickerEditor_Load(object sender, EventArgs e)
        {
            if (DesignMode)
                return;

            try
            {
                SelectionMode = ThamSoHeThong.DefaulTimeBK;
                BeginInvoke(new MethodInvoker(WarmUpPopup));
            }
            catch (Exception ex) { LogError(ex); }
        }

        /// <summary>
        /// Creates the popup and dropdown controls ahead of the first ShowPopup; the flag makes
        /// later calls no-ops, and it exits if the editor or dropdown is disposed.
        /// </summary>
        private void WarmUpPopup()
        {
            if (isPopupWarmedUp || IsDisposed || dropdown == null || dropdown.IsDisposed)
                return;

            popup.CreateControl();
            dropdown.CreateControl();
            isPopupWarmedUp = true;
        }

        /// <summary>
        /// Rejects every close that does not come through CloseDropdownPopup, including ones the
        /// ToolStripDropDown starts on its own.
        /// </summary>
        private void Popup_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (!isPopupCloseRequested)
                e.Cancel = true;
        }

        /// <summary>
        /// Paints the rounded border on pnlContainer.
        /// This must be done on pnlContainer because DateTimePicker controls (dtpStart, dtpEnd)
        /// are Native Controls and their OnPaint event does not fire for our editor painting path.
        /// </summary>
        private void PnlContainer_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // When open or hovered the border is 2 px in the theme color, otherwise 1 px gray. For
            // a 250x32 panel the 1 px rectangle is (0,0,249,31) and the 2 px one is (1,1,247,29).
            Color borderColor = (isOpen || isHovered) ? ThemeColor : Color.FromArgb(203, 213, 225); // #CBD5E1 - Gray/White
            int borderWidth = (isOpen || isHovered) ? 2 : 1;

            // Shrink the Rect slightly to prevent cropping outside the Panel boundary.
            Rectangle rect = new Rectangle(0, 0, pnlContainer.Width - 1, pnlContainer.Height - 1);

            // If the border is thick (2px), shift the rect inward so half the pen isn't drawn outside the boundary
            if (borderWidth == 2)
            {
                rect = new Rectangle(1, 1, pnlContainer.Width - 3, pnlContainer.Height - 3);
            }

            using (GraphicsPath path = GetRoundedRectanglePath(rect, 4))
            using (Pen pen = new Pen(borderColor, borderWidth))
            {
                g.DrawPath(pen, path);
            }
        }

        private void Container_MouseEnter(object sender, EventArgs e)
        {
            popupAutoHideTimer?.Stop();
            isHovered = true;
            pnlContainer.Invalidate();
        }

        /// <summary>
        /// Moving between child controls fires a leave on one child before the enter on the next,
        /// so hover is cleared only when the cursor has really left the panel's client area.
        /// </summary>
        private void Container_MouseLeave(object sender, EventArgs e)
        {
            // To avoid flickering between child controls, check the mouse position
            if (!pnlContainer.ClientRectangle.Contains(pnlContainer.PointToClient(Control.MousePosition)))
            {
                isHovered = false;
                pnlContainer.Invalidate();
                StartPopupAutoHideTimer();
            }
        }

        private void Popup_MouseEnter(object sender, EventArgs e)
        {
            popupAutoHideTimer.Stop();
        }

        private void Popup_MouseLeave(object sender, EventArgs e)
        {
            StartPopupAutoHideTimer();
        }

        /// <summary>
        /// Runs only while the popup is visible; Stop followed by Start restarts the full 150 ms
        /// interval instead of keeping an earlier countdown.
        /// </summary>
        private void StartPopupAutoHideTimer()
        {
            if (popup == null || !popup.Visible)
                return;

            popupAutoHideTimer.Stop();
            popupAutoHideTimer.Start();
        }

        /// <summary>
        /// Used as a one-shot timer: it stops first, then checks the cursor once.
        /// </summary>
        private void PopupAutoHideTimer_Tick(object sender, EventArgs e)
        {
            popupAutoHideTimer.Stop();

            if (popup == null || !popup.Visible)
                return;

            Point mousePos = Control.MousePosition;
            // The editor area means pnlContainer in screen coordinates, so the label area counts
            // as outside.
            bool mouseIsOnEditor = pnlContainer.RectangleToScreen(pnlContainer.ClientRectangle).Contains(mousePos);
            bool mouseIsOverPopup = popup.Bounds.Contains(mousePos);

            if (!mouseIsOnEditor && !mouseIsOverPopup)
                CloseDropdownPopup();
        }

        // Custom events to trigger the Popup instead of the default native dropdown

        private void DtpStart_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                QueueShowPopup(DateRangeCalendarFocus.Start);
        }

        private void DtpEnd_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                QueueShowPopup(DateRangeCalendarFocus.End);
        }

        /// <summary>
        /// BeginInvoke posts the open to the message queue, so it runs after the picker's own
        /// mouse-down handling finishes. When it runs it checks again that the editor is neither
        /// disposed nor hidden.
        /// </summary>
        private void QueueShowPopup(DateRangeCalendarFocus focus)
        {
            if (isPopupOpenPending || IsDisposed || !IsHandleCreated)
                return;

            isPopupOpenPending = true;
            BeginInvoke(new MethodInvoker(() =>
            {
                isPopupOpenPending = false;
                if (!IsDisposed && Visible)
                    ShowPopup(focus);
            }));
        }

        /// <summary>
        /// If the popup is already open, only the active calendar changes. Otherwise the dropdown
        /// is created if needed, given the focus and the current picker values, and then shown.
        /// </summary>
        private void ShowPopup(DateRangeCalendarFocus focus)
        {
            if (popup == null)
                return;

            if (popup.Visible)
            {
                // Switch the tab without closing/reopening — avoids flicker.
                dropdown.ActiveCalendar = focus;
                return;
            }

            WarmUpPopup();

            dropdown.ActiveCalendar = focus;
            dropdown.Value = new SelectionRange(dtpStart.Value, dtpEnd.Value);

            // Render underneath the editor
            popup.Show(pnlContainer);
        }

        /// <summary>
        /// Both pickers are written under the guard, so the end is not clamped between the two
        /// writes; DateChanged is then raised once with the dropdown's range.
        /// </summary>
        private void Dropdown_DateChanged(object sender, SelectionRange e)
        {
            isUpdatingLocally = true;
            dtpStart.Value = e.Start;
            dtpEnd.Value = e.End;
            isUpdatingLocally = false;
            DateChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Sets the flag only for the duration of Close so Popup_Closing lets this close through;
        /// finally clears it even if Close throws. Does nothing while the popup is hidden.
        /// </summary>
        public void CloseDropdownPopup()
        {
            if (popup != null && popup.Visible)
            {
                isPopupCloseRequested = true;
                try
                {
                    popup.Close();
                }
                finally
                {
                    isPopupCloseRequested = false;
                }
            }
        }

        /// <summary>
        /// The null check keeps the same editor from registering a second filter.
        /// </summary>
        private void AttachOutsideClickFilter()
        {
            if (outsideClickFilter != null)
                return;

            outsideClickFilter = new OutsideClickFilter(this);
            Application.AddMessageFilter(outsideClickFilter);
        }

        private void DetachOutsideClickFilter()
        {
            if (outsideClickFilter == null)
                return;

            Application.RemoveMessageFilter(outsideClickFilter);
            outsideClickFilter = null;
        }

        /// <summary>
        /// Called for every mouse-button-down message the application dispatches while the popup is
        /// open; a press anywhere outside the panel and popup closes the popup.
        /// </summary>
        private void HandleOutsideMouseDown()
        {
            if (popup == null || !popup.Visible || IsDisposed)
                return;

            Point mousePos = Control.MousePosition;
            bool mouseIsOnEditor = pnlContainer.RectangleToScreen(pnlContainer.ClientRectangle).Contains(mousePos);
            bool mouseIsOverPopup = popup.Bounds.Contains(mousePos);

            if (!mouseIsOnEditor && !mouseIsOverPopup)
                CloseDropdownPopup();
        }

        /// <summary>
        /// Clicks the form's existing "btnF6" button so its click handler still fires.
        /// </summary>
        private void Dropdown_ApplyTriggered(object sender, EventArgs e)
        {
            Form f = FindForm();
            if (f == null)
                return;

            // Searches all nested controls of the form by name. The first match is used only if it
            // is a Button. The click is posted through the form and runs only if the button is
            // still usable at that time.
            Control[] found = f.Controls.Find("btnF6", true);
            Button btnF6 = (found?.FirstOrDefault()) as Button;

            if (btnF6 != null && btnF6.Visible && btnF6.Enabled)
            {
                f.BeginInvoke(new Action(() =>
                {
                    if (!btnF6.IsDisposed && btnF6.Visible && btnF6.Enabled)
                        btnF6.PerformClick();
                }));
            }
        }

        /// <summary>
        /// A user edit that moves the start past the end pulls the end up to the start. For
        /// example, if the start is set two days after the end, both become that new start date,
        /// and DateChanged reports a one-day range.
        /// </summary>
        private void DtpStart_ValueChanged(object sender, EventArgs e)
        {
            if (isUpdatingLocally) return;

            // Ensure End >= Start
            if (dtpEnd.Value < dtpStart.Value)
            {
                isUpdatingLocally = true;
                dtpEnd.Value = dtpStart.Value;
                isUpdatingLocally = false;
            }
            DateChanged?.Invoke(this, new SelectionRange(dtpStart.Value, dtpEnd.Value));
        }

        /// <summary>
        /// Mirror of the start handler: an end moved before the start pulls the start down to it.
        /// </summary>
        private void DtpEnd_ValueChanged(object sender, EventArgs e)
        {
            if (isUpdatingLocally) return;

            // Ensure Start <= End
            if (dtpStart.Value > dtpEnd.Value)
            {
                isUpdatingLocally = true;
                dtpStart.Value = dtpEnd.Value;
                isUpdatingLocally = false;
            }
            DateChanged?.Invoke(this, new SelectionRange(dtpStart.Value, dtpEnd.Value));
        }

        /// <summary>
        /// Adds four 90° arcs clockwise from the top-left corner, each in a square of twice the
        /// radius (8x8 for radius 4), and closes the figure; the caller disposes the path.
        /// </summary>
        private GraphicsPath GetRoundedRectanglePath(Rectangle bounds, int radius)
        {
            GraphicsPath path = new GraphicsPath();
            int diameter = radius * 2;
            Size size = new Size(diameter, diameter);
            Rectangle arc = new Rectangle(bounds.Location, size);

            path.AddArc(arc, 180, 90);
            arc.X = bounds.Right - diameter;
            path.AddArc(arc, 270, 90);
            arc.Y = bounds.Bottom - diameter;
            path.AddArc(arc, 0, 90);
            arc.X = bounds.Left;
            path.AddArc(arc, 90, 90);
            path.CloseFigure();

            return path;
        }

        /// <summary>
        /// Only observes messages: PreFilterMessage always returns false, so every message is still
        /// dispatched normally. It reacts to client-area left, right and middle button downs and to
        /// non-client left and right button downs.
        /// </summary>
        private sealed class OutsideClickFilter : IMessageFilter
        {
            private const int WM_LBUTTONDOWN = 0x0201;
            private const int WM_RBUTTONDOWN = 0x0204;
            private const int WM_MBUTTONDOWN = 0x0207;
            private const int WM_NCLBUTTONDOWN = 0x00A1;
            private const int WM_NCRBUTTONDOWN = 0x00A4;

            private readonly SydaraDateRangePickerEditor owner;

            public OutsideClickFilter(SydaraDateRangePickerEditor owner)
            {
                this.owner = owner;
            }

            public bool PreFilterMessage(ref Message m)
            {
                switch (m.Msg)
                {
                    case WM_NCLBUTTONDOWN:
                    case WM_NCRBUTTONDOWN:
                    case WM_LBUTTONDOWN:
                    case WM_RBUTTONDOWN:
                    case WM_MBUTTONDOWN:
                        owner.HandleOutsideMouseDown();
                        break;
                }

                return false;
            }
        }
    }

    /// <summary>
    /// Exposes the start of an editor's range as a separate object; Value and aaValue both read
    /// Start and write through SetValue.
    /// </summary>
    public class SydaraDateRangeEditorStartValue
    {
        protected SydaraDateRangePickerEditor Editor;
        public SydaraDateRangeEditorStartValue(SydaraDateRangePickerEditor editor)
        {
            Editor = editor;
        }

        public System.DateTime Value
        {
            get { return Editor.Start; }
            set { Editor.SetValue(value); }
        }

        public System.DateTime aaValue
        {
            get { return Editor.Start; }
            set { Editor.SetValue(value); }
        }

        /// <summary>
        /// Formats the start date with TalriRo.DateUtils.SqlValue.
        /// </summary>
        public string SqlValue
        {
            get { return TalriRo.DateUtils.SqlValue(Editor.Start); }
        }

        /// <summary>
        /// False hides this end of the range (the editor has no call to show it again, so true
        /// leaves it as it is).
        /// </summary>
        public bool Visible
        {
            // Reads the visibility of the whole editor, not of the start side, so it still returns
            // true after HideStart while the editor is shown.
            get { return Editor.Visible; }
            set { if (!value) Editor.HideStart(); }
        }
    }

    /// <summary>
    /// Exposes the end of the range; writes go through SetEndValue, so the start is never clamped
    /// by them.
    /// </summary>
    public class SydaraDateRangeEditorEndValue
    {
        protected SydaraDateRangePickerEditor Editor;

        public SydaraDateRangeEditorEndValue(SydaraDateRangePickerEditor editor)
        {
            Editor = editor;
        }

        public System.DateTime Value
        {
            get { return Editor.End; }
            set { Editor.SetEndValue(value); }
        }

        public System.DateTime aaValue
        {
            get { return Editor.End; }
            set { Editor.SetEndValue(value); }
        }

        public string SqlValue
        {
            get { return TalriRo.DateUtils.SqlValue(Editor.End); }
        }

        /// <summary>
        /// False hides this end of the range (the editor has no call to show it again, so true
        /// leaves it as it is).
        /// </summary>
        public bool Visible
        {
            // Like the start adapter, this reads the whole editor's visibility, and setting it to
            // false calls HideEnd.
            get { return Editor.Visible; }
            set { if (!value) Editor.HideEnd(); }
        }
    }
}
