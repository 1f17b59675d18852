/*
 * A labelled date-range editor built from two native up-down date pickers inside a custom-bordered
 * panel, with a popup calendar dropdown that opens on clicks. Picker edits, dropdown selections
 * and programmatic setters all write into dtpStart and dtpEnd. While the control makes such writes
 * itself, the isUpdatingLocally flag is set, so the ValueChanged handlers neither clamp nor raise
 * DateChanged for them. The popup's auto-close is off, and its Closing event is cancelled unless
 * isPopupCloseRequested is set, which CloseDropdownPopup does around its Close call. That call
 * comes from the dropdown, from callers, or from a hover timer once the mouse has left both panel
 * and popup. SetControlLocation sizes the label and lays out pickers, separator and arrow whenever
 * the label or the visible fields change.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using FontAwesome.Sharp;
using PrineVo.Controls;
using TalriRo;
using PrineVo.Interface;
using PrineVo.Custom.SydaraDropdown;

namespace PrineVo {
    /// <summary>
    /// Makes DateChanged the event the Windows Forms designer wires up by default for this control.
    /// </summary>
    [DefaultEvent("DateChanged")]
    public class SydaraDateRangePickerEditor : BaseEditor {
        // Controls
        private Label lblDropdown;
        private Panel pnlContainer;
        private Panel pnlStartWrapper;
        private Panel pnlEndWrapper;
        private Label lblSeparator;
        private FontAwesome.Sharp.IconPictureBox picArrow;
        public DateTimePicker dtpStart;
        public DateTimePicker dtpEnd;

        // Dropdown
        private SydaraDateRangePickerEditorDropdown dropdown;
        private PopupEditor popup;
        /// <summary>
        /// A 150 ms countdown, restarted when the mouse leaves the panel or the popup; each tick
        /// stops it, so it fires at most once per start.
        /// </summary>
        private Timer popupAutoHideTimer;
        private bool isHovered = false;
        private bool isOpen = false;
        /// <summary>
        /// Set only around writes the control makes to the pickers itself; the ValueChanged
        /// handlers return early while it is true.
        /// </summary>
        private bool isUpdatingLocally = false;
        /// <summary>
        /// True while a QueueShowPopup post is waiting, so repeated mouse-downs queue at most one
        /// open.
        /// </summary>
        private bool isPopupOpenPending = false;
        /// <summary>
        /// Set only inside CloseDropdownPopup around popup.Close; Popup_Closing cancels any close
        /// that arrives while it is false.
        /// </summary>
        private bool isPopupCloseRequested = false;
        /// <summary>
        /// Lets WarmUpPopup create the popup and dropdown handles once; the Load handler posts it,
        /// and ShowPopup calls it again before showing.
        /// </summary>
        private bool isPopupWarmedUp = false;
        /// <summary>
        /// Serves as both the separator width and the height of each picker wrapper panel in
        /// SetControlLocation.
        /// </summary>
        private const int DateSeparatorWidth = 18;
        private const int DateTextHorizontalPadding = 4;
        private const int LabelRightPadding = 8;
        /// <summary>
        /// Scales the measured width of a sample date string down before padding is added, to
        /// estimate the native picker's text width; SetControlLocation still uses at least 76 px
        /// unless less room is available.
        /// </summary>
        private const float NativeDateTextWidthFactor = 0.82f;

        // Events
        public event EventHandler<SelectionRange> DateChanged;

        // Properties
        public DateTime Start { get { return dtpStart.Value; } }
        public DateTime End { get { return dtpEnd.Value; } }
        /// <summary>
        /// Read on every access, so repaints and OnParentChanged pick up the current global primary
        /// colour.
        /// </summary>
        private Color ThemeColor => FlatGlobalLayout.PrimaryColor;

        /// <summary>
        /// Pushes the mode to the dropdown, then copies the range the dropdown reports back into
        /// both pickers with change handling suppressed, so no DateChanged is raised; with a null
        /// dropdown the getter returns null and the setter does nothing.
        /// </summary>
        public string SelectionMode {
            get { return dropdown?.SelectionMode; }
            set {
                if (dropdown != null) {
                    dropdown.SelectionMode = value;
                    var range = dropdown.Value;
                    isUpdatingLocally = true;
                    dtpStart.Value = range.Start;
                    dtpEnd.Value = range.End;
                    isUpdatingLocally = false;
                }
            }
        }

        // Override Text to bridge with base.Label
        public override string Text {
            get { return Label; }
            set { Label = value; }
        }

        /// <summary>
        /// Cleared by HideStart and HideEnd, and nothing here sets them back; SetControlLocation
        /// reads them to choose the visible wrappers, the separator and how many field widths the
        /// panel needs.
        /// </summary>
        private bool showStart = true;
        private bool showEnd = true;

        /// <summary>
        /// Every child of the panel shares the same hover handlers, so moving between them keeps
        /// the border highlighted. Clicks on the container, start side or separator open the start
        /// calendar; clicks on the end side or arrow open the end calendar.
        /// </summary>
        public SydaraDateRangePickerEditor() {
            InitializeComponent();

            // Setup Events
            // Use Paint to draw rounded border
            this.pnlContainer.Paint += PnlContainer_Paint;
            this.pnlContainer.MouseEnter += Container_MouseEnter;
            this.pnlContainer.MouseLeave += Container_MouseLeave;
            this.pnlContainer.Click += (s, e) => ShowPopup(DateRangeCalendarFocus.Start);

            this.pnlStartWrapper.MouseEnter += Container_MouseEnter;
            this.pnlStartWrapper.MouseLeave += Container_MouseLeave;
            this.pnlStartWrapper.Click += (s, e) => ShowPopup(DateRangeCalendarFocus.Start);

            this.pnlEndWrapper.MouseEnter += Container_MouseEnter;
            this.pnlEndWrapper.MouseLeave += Container_MouseLeave;
            this.pnlEndWrapper.Click += (s, e) => ShowPopup(DateRangeCalendarFocus.End);

            // The native pickers open the popup from MouseDown rather than Click, posted through
            // QueueShowPopup instead of running inside the picker's own mouse handling.
            this.dtpStart.MouseEnter += Container_MouseEnter;
            this.dtpStart.MouseLeave += Container_MouseLeave;
            this.dtpStart.MouseDown += DtpStart_MouseDown; // ensure hover highlight and popup behave with native date editing
            this.dtpStart.ValueChanged += DtpStart_ValueChanged;

            this.dtpEnd.MouseEnter += Container_MouseEnter;
            this.dtpEnd.MouseLeave += Container_MouseLeave;
            this.dtpEnd.MouseDown += DtpEnd_MouseDown; // ensure hover highlight and popup behave with native date editing
            this.dtpEnd.ValueChanged += DtpEnd_ValueChanged;

            // Let separator and container clicks open popup
            lblSeparator.MouseEnter += Container_MouseEnter;
            lblSeparator.MouseLeave += Container_MouseLeave;
            lblSeparator.Click += (s, e) => ShowPopup(DateRangeCalendarFocus.Start);

            // Arrow icon opens dropdown
            picArrow.Click += (s, e) => ShowPopup(DateRangeCalendarFocus.End);
            picArrow.MouseEnter += Container_MouseEnter;
            picArrow.MouseLeave += Container_MouseLeave;

            // Init Dropdown
            dropdown = new SydaraDateRangePickerEditorDropdown();
            dropdown.DateChanged += Dropdown_DateChanged;
            dropdown.CloseRequested += (s, e) => CloseDropdownPopup();
            dropdown.ApplyTriggered += Dropdown_ApplyTriggered;
            // With AutoClose off, the popup does not close by itself on outside clicks;
            // Popup_Closing and CloseDropdownPopup decide when it goes.
            popup = new PopupEditor(dropdown);
            popup.AutoClose = false;
            popup.MouseEnter += Popup_MouseEnter;
            popup.MouseLeave += Popup_MouseLeave;
            popup.Closing += Popup_Closing;
            // isOpen is kept in step with the popup so PnlContainer_Paint can keep the border
            // highlighted while it is shown.
            popup.Opened += (s, e) => {
                isOpen = true;
                pnlContainer.Invalidate();
            };
            popup.Closed += (s, e) => {
                // Stops any pending auto-hide tick once the popup is gone.
                popupAutoHideTimer.Stop();
                isOpen = false;
                pnlContainer.Invalidate();
            };
            popupAutoHideTimer = new Timer { Interval = 150 };
            popupAutoHideTimer.Tick += PopupAutoHideTimer_Tick;

            // Sync theme color
            this.picArrow.IconColor = ThemeColor;
            this.picArrow.ForeColor = ThemeColor;
        }

        /// <summary>
        /// Sizes and locations set here are initial values; SetControlLocation recomputes the
        /// layout.
        /// </summary>
        private void InitializeComponent() {
            this.lblDropdown = new Label();
            this.pnlContainer = new Panel();
            this.pnlStartWrapper = new Panel();
            this.dtpStart = new DateTimePicker();
            this.lblSeparator = new Label();
            this.pnlEndWrapper = new Panel();
            this.dtpEnd = new DateTimePicker();
            this.picArrow = new FontAwesome.Sharp.IconPictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picArrow)).BeginInit();
            this.pnlContainer.SuspendLayout();
            this.pnlStartWrapper.SuspendLayout();
            this.pnlEndWrapper.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDropdown
            // 

            this.lblDropdown.AutoSize = false;
            this.lblDropdown.AutoEllipsis = true;
            this.lblDropdown.BackColor = System.Drawing.Color.Transparent;
            this.lblDropdown.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Regular);
            this.lblDropdown.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.lblDropdown.Location = new System.Drawing.Point(5, 7);
            this.lblDropdown.Name = "lblDropdown";
            this.lblDropdown.Size = new System.Drawing.Size(50, 17);
            this.lblDropdown.Text = "Label1";
            this.lblDropdown.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlContainer
            // 
            this.pnlContainer.BackColor = System.Drawing.Color.White;
            this.pnlContainer.BorderStyle = BorderStyle.None; // We draw custom border
            this.pnlContainer.Controls.Add(this.pnlStartWrapper);
            this.pnlContainer.Controls.Add(this.lblSeparator);
            this.pnlContainer.Controls.Add(this.pnlEndWrapper);
            this.pnlContainer.Controls.Add(this.picArrow);
            this.pnlContainer.Location = new System.Drawing.Point(80, 0);
            this.pnlContainer.Name = "pnlContainer";
            this.pnlContainer.Size = new System.Drawing.Size(250, 32);
            // 
            // pnlStartWrapper
            // 
            this.pnlStartWrapper.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.pnlStartWrapper.BackColor = System.Drawing.Color.White;
            this.pnlStartWrapper.Controls.Add(this.dtpStart);
            // 
            // dtpStart
            this.dtpStart.Format = DateTimePickerFormat.Custom;
            this.dtpStart.CustomFormat = "dd/MM/yyyy";
            this.dtpStart.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.dtpStart.CalendarMonthBackground = System.Drawing.Color.White;
            this.dtpStart.ShowUpDown = true;
            // 
            // lblSeparator
            // 
            this.lblSeparator.AutoSize = false;
            this.lblSeparator.Text = "-";
            this.lblSeparator.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.lblSeparator.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.lblSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlEndWrapper
            // 
            this.pnlEndWrapper.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.pnlEndWrapper.BackColor = System.Drawing.Color.White;
            this.pnlEndWrapper.Controls.Add(this.dtpEnd);
            // 
            // dtpEnd
            this.dtpEnd.Format = DateTimePickerFormat.Custom;
            this.dtpEnd.CustomFormat = "dd/MM/yyyy";
            this.dtpEnd.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.dtpEnd.CalendarMonthBackground = System.Drawing.Color.White;
            this.dtpEnd.ShowUpDown = true;
            // 
            // picArrow
            // 
            this.picArrow.BackColor = System.Drawing.Color.Transparent;
            this.picArrow.ForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.picArrow.IconChar = FontAwesome.Sharp.IconChar.ChevronDown;
            this.picArrow.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.picArrow.IconSize = 14;
            this.picArrow.TabStop = false;
            this.picArrow.Cursor = System.Windows.Forms.Cursors.Hand;
            // 
            // SydaraDateRangePickerEditor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lblDropdown);
            this.Controls.Add(this.pnlContainer);
            this.Name = "SydaraDateRangePickerEditor";
            this.Size = new System.Drawing.Size(290, 32);
            Load += new System.EventHandler(this.SydaraDateRangePickerEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picArrow)).EndInit();
            this.pnlContainer.ResumeLayout(false);
            this.pnlStartWrapper.ResumeLayout(false);
            this.pnlEndWrapper.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Re-applies the theme colour to the arrow when the control is re-parented, and repaints
        /// the border, which also uses ThemeColor.
        /// </summary>
        protected override void OnParentChanged(EventArgs e) {
            base.OnParentChanged(e);
            picArrow.IconColor = ThemeColor;
            picArrow.ForeColor = ThemeColor;
            pnlContainer.Invalidate();
        }

        /// <summary>
        /// The label width depends on the text in the side-label layout, so the text is copied from
        /// the base label field and layout is redone.
        /// </summary>
        protected override void OnLabelChanged() {
            lblDropdown.Text = label;
            SetControlLocation();
        }

        protected override void SetControlLocation() {
            int lbW = 0;
            // Label above: it takes a top strip LabelHeight tall, and the panel fills the full
            // width below it.
            if (this.LabelHorizontal) {
                lblDropdown.Location = new Point(2, 0);
                lblDropdown.Size = new Size(Math.Max(0, this.Width - 4), Math.Max(0, this.LabelHeight));

                pnlContainer.Location = new Point(0, this.LabelHeight);
                pnlContainer.Width = this.Width;
                pnlContainer.Height = this.Height - pnlContainer.Top;
            } else {
                // Label beside: the width is the measured text plus LabelRightPadding, capped by
                // _aaLabelWidth. For example, text measuring 60 px with a boundary of 100 gives
                // lbW 68, and a boundary of 50 gives 50. Empty text gives 0, so the panel starts
                // at x 0.
                int labelEditBoundary = Math.Max(0, _aaLabelWidth);
                int labelTextWidth = string.IsNullOrEmpty(lblDropdown.Text)
                    ? 0
                    : TextRenderer.MeasureText(lblDropdown.Text, lblDropdown.Font, Size.Empty, TextFormatFlags.NoPadding).Width + LabelRightPadding;
                lbW = Math.Min(labelEditBoundary, labelTextWidth);

                lblDropdown.Location = new Point(2, 0);
                // The label starts at x 2 and is 4 px narrower than lbW, leaving a gap before the
                // panel.
                lblDropdown.Size = new Size(Math.Max(0, lbW - 4), this.Height);

                pnlContainer.Location = new Point(lbW, 0);
                pnlContainer.Width = Math.Max(0, this.Width - lbW);
                pnlContainer.Height = this.Height;
            }

            // Centres the 18 px-tall fields vertically; for example, a 32 px panel gives lsepY (32
            // - 18) / 2 = 7.
            int lsepH = DateSeparatorWidth;
            int lsepY = (pnlContainer.Height - lsepH) / 2;
            int lpadW = 24;
            int edgeMargin = 8;
            int arrowReserve = 8;
            // Width left for fields after the 8 px left margin, the 24 px pad and the 8 px arrow
            // reserve; a 250 px panel gives 210.
            int availableTotalW = Math.Max(0, pnlContainer.Width - edgeMargin - lpadW - arrowReserve);
            int sepW = DateSeparatorWidth;
            int visibleCount = showStart ? 1 : 0;
            if (showEnd) visibleCount++;
            int dateTextW = TextRenderer.MeasureText("00/00/0000", dtpStart.Font, Size.Empty, TextFormatFlags.NoPadding).Width;
            int nativeDateW = (int)Math.Ceiling(dateTextW * NativeDateTextWidthFactor) + DateTextHorizontalPadding;
            // With two fields, (210 - 18) / 2 = 96 each; with one, all 210; never below 60.
            int availablePerField = (visibleCount > 1) ? Math.Max(60, (availableTotalW - sepW) / 2) : Math.Max(60, availableTotalW);
            // Field width is the native estimate, at least 76, capped by the space available; for
            // example, an estimate of 90 with 96 available gives 90.
            int lw = Math.Min(availablePerField, Math.Max(76, nativeDateW));
            // In the side-label layout the panel is narrowed to fit its content: 8 + 2 * 90 + 18 +
            // 24 + 8 = 238. Math.Min means it is never widened.
            if (!LabelHorizontal) {
                int contentW = visibleCount > 1 ? sepW : 0;
                int requiredW = edgeMargin + (lw * visibleCount) + contentW + lpadW + arrowReserve;
                pnlContainer.Width = Math.Min(pnlContainer.Width, requiredW);
            }

            pnlStartWrapper.Visible = showStart;
            pnlEndWrapper.Visible = showEnd;
            lblSeparator.Visible = showStart && showEnd;

            // The picker sits at (-2, -2) and is 32 px wider and 6 px taller than its wrapper. The
            // wrapper therefore clips away the picker's edges, including its rightmost 30 px where
            // the up-down buttons sit.
            if (showStart) {
                pnlStartWrapper.Location = new Point(edgeMargin, lsepY);
                pnlStartWrapper.Size = new Size(lw, lsepH);
                dtpStart.Location = new Point(-2, -2);
                dtpStart.Size = new Size(lw + 32, lpadW);
            }

            if (showStart && showEnd) {
                // The separator is 2 px higher and 4 px taller than the wrappers, so it stays
                // centred on them.
                lblSeparator.Location = new Point(pnlStartWrapper.Right, lsepY - 2);
                lblSeparator.Size = new Size(sepW, lsepH + 4);
                pnlEndWrapper.Location = new Point(lblSeparator.Right, lsepY);
                pnlEndWrapper.Size = new Size(lw, lsepH);
            } else if (showEnd) {
                pnlEndWrapper.Location = new Point(edgeMargin, lsepY);
                pnlEndWrapper.Size = new Size(lw, lsepH);
            }

            if (showEnd) {
                dtpEnd.Location = new Point(-2, -2);
                dtpEnd.Size = new Size(lw + 32, lpadW);
            }

            // The 14 px arrow sits 20 px in from the panel's right edge and is centred vertically.
            picArrow.Location = new Point(pnlContainer.Width - 20, (pnlContainer.Height - 14) / 2);
        }

        /// <summary>
        /// Only the start date is returned, boxed; the end date is available through End.
        /// </summary>
        public override object GetValue() {
            // Return dtpStart value
            return this.dtpStart.Value;
        }

        /// <summary>
        /// Only DateTime values are accepted, and other types are ignored. Only the start picker is
        /// set, with change handling suppressed, so End is not clamped and no DateChanged is
        /// raised.
        /// </summary>
        public override void SetValue(object value) {
            if (value is DateTime dt) {
                isUpdatingLocally = true;
                this.dtpStart.Value = dt;
                isUpdatingLocally = false;
            }
        }

        /// <summary>
        /// Switches to end-only mode: hides the start and separator, sets Label from I18n with a
        /// fallback text, then redoes layout and repaints the border.
        /// </summary>
        public void HideStart() {
            showStart = false;
            this.lblSeparator.Visible = false;
            this.Label = I18n.Get("controls.dateRange.toDate", "Đến ngày");
            SetControlLocation();
            pnlContainer.Invalidate();
        }

        /// <summary>
        /// Mirror of HideStart: shows only the start picker, with the matching localized label.
        /// </summary>
        public void HideEnd() {
            showEnd = false;
            this.lblSeparator.Visible = false;
            this.Label = I18n.Get("controls.dateRange.fromDate", "Từ ngày");
            SetControlLocation();
            pnlContainer.Invalidate();
        }

        /// <summary>
        /// Counterpart of SetValue for the end picker: no clamping of Start and no DateChanged.
        /// </summary>
        public void SetEndValue(DateTime dt) {
            isUpdatingLocally = true;
            this.dtpEnd.Value = dt;
            isUpdatingLocally = false;
        }

        /// <summary>
        /// When a popup exists, the timer is stopped, Popup_Closing is unhooked and the popup and
        /// timer are disposed; the dropdown is disposed directly only when no popup was created.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (popup != null) {
                    popupAutoHideTimer?.Stop();
                    popup.Closing -= Popup_Closing;
                    popup.Dispose();
                    popupAutoHideTimer?.Dispose();
                } else {
                    dropdown?.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Skipped in the designer. Applying the default selection mode also overwrites both
        /// pickers with the dropdown's range. WarmUpPopup is posted to run after loading, and any
        /// exception goes to LogError instead of propagating.
        /// </summary>
        private void SydaraDateRangePickerEditor_Load(object sender, EventArgs e) {
            if (this.DesignMode) return;
            try {
                SelectionMode = ThamSoHeThong.DefaulTimeBK;
                this.BeginInvoke(new MethodInvoker(WarmUpPopup));
            } catch (Exception ex) {
                LogError(ex);
            }
        }

        /// <summary>
        /// Creates the popup and dropdown handles ahead of the first open; it runs once and does
        /// nothing after disposal.
        /// </summary>
        private void WarmUpPopup() {
            if (isPopupWarmedUp || this.IsDisposed || dropdown == null || dropdown.IsDisposed) return;

            popup.CreateControl();
            dropdown.CreateControl();
            isPopupWarmedUp = true;
        }

        /// <summary>
        /// Cancels every close that does not come from CloseDropdownPopup.
        /// </summary>
        private void Popup_Closing(object sender, ToolStripDropDownClosingEventArgs e) {
            if (!isPopupCloseRequested) {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// While hovered or open, the border is 2 px in ThemeColor; otherwise it is 1 px light
        /// grey. The 2 px rectangle is inset one more pixel per side so the wider pen stays inside
        /// the panel.
        /// </summary>
        private void PnlContainer_Paint(object sender, PaintEventArgs e) {
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            Color borderColor = (isOpen || isHovered) ? ThemeColor : Color.FromArgb(203, 213, 225);
            int borderWidth = (isOpen || isHovered) ? 2 : 1;

            // Inset rectangle so border draws fully
            Rectangle rect = new Rectangle(0, 0, pnlContainer.Width - 1, pnlContainer.Height - 1);
            if (borderWidth == 2) {
                rect = new Rectangle(1, 1, pnlContainer.Width - 3, pnlContainer.Height - 3);
            }

            // Corner radius 4, so each corner arc fits an 8 by 8 box.
            using (var path = GetRoundedRectanglePath(rect, 4)) {
                using (var pen = new Pen(borderColor, borderWidth)) {
                    g.DrawPath(pen, path);
                }
            }
        }

        /// <summary>
        /// Stopping the countdown here keeps the popup open when the mouse returns from the popup
        /// to the editor.
        /// </summary>
        private void Container_MouseEnter(object sender, EventArgs e) {
            popupAutoHideTimer?.Stop();
            isHovered = true;
            pnlContainer.Invalidate();
        }

        /// <summary>
        /// A child's MouseLeave also fires when the cursor moves onto a sibling, so hover is
        /// cleared and the auto-hide countdown started only if the cursor is truly outside the
        /// panel.
        /// </summary>
        private void Container_MouseLeave(object sender, EventArgs e) {
            if (!pnlContainer.ClientRectangle.Contains(pnlContainer.PointToClient(Control.MousePosition))) {
                isHovered = false;
                pnlContainer.Invalidate();
                StartPopupAutoHideTimer();
            }
        }

        private void Popup_MouseEnter(object sender, EventArgs e) {
            popupAutoHideTimer.Stop();
        }

        private void Popup_MouseLeave(object sender, EventArgs e) {
            StartPopupAutoHideTimer();
        }

        /// <summary>
        /// Stop followed by Start restarts the full 150 ms countdown; nothing happens while the
        /// popup is hidden.
        /// </summary>
        private void StartPopupAutoHideTimer() {
            if (popup == null || !popup.Visible) return;

            popupAutoHideTimer.Stop();
            popupAutoHideTimer.Start();
        }

        /// <summary>
        /// Closes the popup only if, at tick time, the cursor is outside both the panel's screen
        /// rectangle and the popup's bounds.
        /// </summary>
        private void PopupAutoHideTimer_Tick(object sender, EventArgs e) {
            popupAutoHideTimer.Stop();
            if (popup == null || !popup.Visible) return;

            Point screenPoint = Control.MousePosition;
            bool isInsideEditor = pnlContainer.RectangleToScreen(pnlContainer.ClientRectangle).Contains(screenPoint);
            bool isInsidePopup = popup.Bounds.Contains(screenPoint);
            if (!isInsideEditor && !isInsidePopup) {
                CloseDropdownPopup();
            }
        }

        /// <summary>
        /// Only the left button opens the popup.
        /// </summary>
        private void DtpStart_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button != MouseButtons.Left) return;

            QueueShowPopup(DateRangeCalendarFocus.Start);
        }

        private void DtpEnd_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button != MouseButtons.Left) return;

            QueueShowPopup(DateRangeCalendarFocus.End);
        }

        /// <summary>
        /// BeginInvoke needs a window handle, hence the IsHandleCreated check. Disposal and
        /// visibility are checked again when the posted call runs, since the control may have
        /// changed by then.
        /// </summary>
        private void QueueShowPopup(DateRangeCalendarFocus focus) {
            if (isPopupOpenPending || this.IsDisposed || !this.IsHandleCreated) return;

            isPopupOpenPending = true;
            this.BeginInvoke(new MethodInvoker(() => {
                isPopupOpenPending = false;
                if (!this.IsDisposed && this.Visible) {
                    ShowPopup(focus);
                }
            }));
        }

        /// <summary>
        /// If the popup is already open, only the focused calendar changes and the dropdown keeps
        /// its current range. Otherwise the pickers' range is loaded into the dropdown before it is
        /// shown under the panel.
        /// </summary>
        private void ShowPopup(DateRangeCalendarFocus focus) {
            if (popup == null) return;
            if (popup.Visible) {
                dropdown.ActiveCalendar = focus;
                return;
            }

            WarmUpPopup();
            dropdown.ActiveCalendar = focus;
            dropdown.Value = new SelectionRange(dtpStart.Value, dtpEnd.Value);
            popup.Show(pnlContainer);
        }

        /// <summary>
        /// Copies the dropdown's range into both pickers without running their handlers, then
        /// raises DateChanged once with that same range; the range is taken as given, with no
        /// clamping.
        /// </summary>
        private void Dropdown_DateChanged(object sender, SelectionRange e) {
            isUpdatingLocally = true;
            this.dtpStart.Value = e.Start;
            this.dtpEnd.Value = e.End;
            isUpdatingLocally = false;
            DateChanged?.Invoke(this, e);
        }

        /// <summary>
        /// The flag lets Popup_Closing allow this close; finally resets it even if Close throws.
        /// </summary>
        public void CloseDropdownPopup() {
            if (popup != null && popup.Visible) {
                isPopupCloseRequested = true;
                try {
                    popup.Close();
                } finally {
                    isPopupCloseRequested = false;
                }
            }
        }

        /// <summary>
        /// Looks for a button named btnF6 anywhere on the parent form and clicks it after the
        /// current event completes. Nothing happens without a form or a visible, enabled button,
        /// and the check is repeated when the posted click runs.
        /// </summary>
        private void Dropdown_ApplyTriggered(object sender, EventArgs e) {
            var form = this.FindForm();
            if (form == null) return;

            var btnF6 = form.Controls.Find("btnF6", true)?.FirstOrDefault() as Button;
            if (btnF6 != null && btnF6.Visible && btnF6.Enabled) {
                form.BeginInvoke(new Action(() => {
                    if (!btnF6.IsDisposed && btnF6.Visible && btnF6.Enabled) {
                        btnF6.PerformClick();
                    }
                }));
            }
        }

        /// <summary>
        /// A start moved past the end pulls the end up to match; for example, start set to the 12th
        /// while the end is the 9th moves the end to the 12th. The resulting range is then raised.
        /// </summary>
        private void DtpStart_ValueChanged(object sender, EventArgs e) {
            if (isUpdatingLocally) return;

            if (dtpEnd.Value < dtpStart.Value) {
                isUpdatingLocally = true;
                dtpEnd.Value = dtpStart.Value;
                isUpdatingLocally = false;
            }
            DateChanged?.Invoke(this, new SelectionRange(dtpStart.Value, dtpEnd.Value));
        }

        /// <summary>
        /// Mirror of the start handler: an end moved before the start pulls the start down to the
        /// end.
        /// </summary>
        private void DtpEnd_ValueChanged(object sender, EventArgs e) {
            if (isUpdatingLocally) return;

            if (dtpStart.Value > dtpEnd.Value) {
                isUpdatingLocally = true;
                dtpStart.Value = dtpEnd.Value;
                isUpdatingLocally = false;
            }
            DateChanged?.Invoke(this, new SelectionRange(dtpStart.Value, dtpEnd.Value));
        }

        /// <summary>
        /// Builds a closed path of four quarter-circle corners, clockwise from the top-left; each
        /// AddArc joins its arc to the previous one with a straight edge, and CloseFigure adds the
        /// final left edge.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsPath GetRoundedRectanglePath(Rectangle bounds, int radius) {
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            int diameter = radius * 2;
            Size size = new Size(diameter, diameter);
            Rectangle arc = new Rectangle(bounds.Location, size);

            // top-left
            path.AddArc(arc, 180, 90);
            // top-right
            arc.X = bounds.Right - diameter;
            path.AddArc(arc, 270, 90);
            // bottom-right
            arc.Y = bounds.Bottom - diameter;
            path.AddArc(arc, 0, 90);
            // bottom-left
            arc.X = bounds.Left;
            path.AddArc(arc, 90, 90);

            path.CloseFigure();
            return path;
        }
    }
}
