/*
 * Builds a date-range input: a caption label and a bordered panel that holds two DateTimePickers,
 * a separator and a chevron icon, with a calendar dropdown shown in a popup. Clicking any part of
 * the panel opens the popup aimed at the start or the end calendar. A pick in the dropdown is
 * copied into both pickers and raises DateChanged, while a date key typed in the popup closes it
 * and hands the key to a picker. The shared isUpdatingLocally flag marks internal writes so the
 * pickers' ValueChanged handlers neither clamp nor re-raise, while edits typed straight into a
 * picker keep the start no later than the end. Two small wrapper classes expose the start and end
 * dates as Value, aaValue and SqlValue.
 */
using TalriRo;
using PrineVo.Controls;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PrineVo.Custom.SydaraDropdown;

namespace PrineVo
{
    /// <summary>
    /// Component UI cho cặp ngày bắt đầu - kết thúc.
    /// Hiển thị nhãn mô tả, icon dropdown và cho phép nhập trực tiếp ngày.
    /// </summary>
    [System.ComponentModel.DefaultEvent("DateChanged")]
    public class SydaraDateRangePickerEditor : BaseEditor
    {
        #region Components designer

        private System.Windows.Forms.Label lblDropdown;
        private System.Windows.Forms.Panel pnlContainer;
        private System.Windows.Forms.Panel pnlStartWrapper;
        private System.Windows.Forms.Panel pnlEndWrapper;
        private System.Windows.Forms.Label lblSeparator;
        private FontAwesome.Sharp.IconPictureBox picArrow;
        /// <summary>
        /// Public, so callers can write the pickers' Value directly; such writes pass through the
        /// ValueChanged handlers, which clamp the other date and raise DateChanged.
        /// </summary>
        public System.Windows.Forms.DateTimePicker dtpStart;
        public System.Windows.Forms.DateTimePicker dtpEnd;

        /// <summary>
        /// Calendar content for the popup: the constructor creates it and hands it to PopupEditor,
        /// and ShowPopup loads the current range into it before each show.
        /// </summary>
        private SydaraDateRangePickerEditorDropdown dropdown;
        private PopupEditor popup;

        /// <summary>
        /// isHovered and isOpen together choose the border color and width in PnlContainer_Paint.
        /// </summary>
        private bool isHovered;
        private bool isOpen;
        /// <summary>
        /// Set around each internal write to the pickers so DtpStart_ValueChanged and
        /// DtpEnd_ValueChanged return at once; every set here is followed by a reset right after
        /// the write.
        /// </summary>
        private bool isUpdatingLocally;
        #endregion

        #region Events

        /// <summary>
        /// Carries the start and end, either the dropdown's range or the pickers' values after a
        /// typed edit; writes through SetValue, SetEndValue and SelectionMode do not raise it.
        /// </summary>
        public event EventHandler<System.Windows.Forms.SelectionRange> DateChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// Ngày bắt đầu đang chọn.
        /// </summary>
        public DateTime Start => dtpStart.Value;

        /// <summary>
        /// Ngày kết thúc đang chọn.
        /// </summary>
        public DateTime End => dtpEnd.Value;

        private System.Drawing.Color ThemeColor => FlatGlobalLayout.PrimaryColor;

        /// <summary>
        /// Gets or sets the DateRangeMode for the editor.
        /// </summary>
        public string SelectionMode
        {
            // Returns null while no dropdown exists.
            get => dropdown?.SelectionMode;
            set
            {
                if (dropdown != null)
                {
                    dropdown.SelectionMode = value;
                    // The dropdown derives the range for the new mode, and both ends are copied
                    // under the guard flag, so no clamping runs and DateChanged is not raised.
                    var range = dropdown.Value;
                    isUpdatingLocally = true;
                    dtpStart.Value = range.Start;
                    dtpEnd.Value = range.End;
                    isUpdatingLocally = false;
                }
            }
        }

        /// <summary>
        /// Tiêu đề hiển thị trên input (liên kết với Label của BaseEditor)
        /// </summary>
        public override string Text
        {
            get => Label;
            set => Label = value;
        }

        /// <summary>
        /// Cleared only by HideStart and HideEnd, and read by SetControlLocation and
        /// ResolveTypingTarget.
        /// </summary>
        private bool showStart = true;
        private bool showEnd = true;

        #endregion

        #region Constructors

        public SydaraDateRangePickerEditor()
        {
            InitializeComponent();

            // 1. Wrapper Panel Events
            pnlContainer.Paint += PnlContainer_Paint;
            // Every child gets the same hover handlers because moving the mouse onto a child
            // raises MouseLeave on the container.
            pnlContainer.MouseEnter += Container_MouseEnter;
            pnlContainer.MouseLeave += Container_MouseLeave;
            // The container, the start wrapper and the separator open the popup on the start
            // calendar; the end wrapper and the arrow open it on the end calendar.
            pnlContainer.Click += (s, e) => ShowPopup(DateRangeCalendarFocus.Start);

            pnlStartWrapper.MouseEnter += Container_MouseEnter;
            pnlStartWrapper.MouseLeave += Container_MouseLeave;
            pnlStartWrapper.Click += (s, e) => ShowPopup(DateRangeCalendarFocus.Start);

            pnlEndWrapper.MouseEnter += Container_MouseEnter;
            pnlEndWrapper.MouseLeave += Container_MouseLeave;
            pnlEndWrapper.Click += (s, e) => ShowPopup(DateRangeCalendarFocus.End);

            // 2. DTP Start Events
            dtpStart.MouseEnter += Container_MouseEnter;
            dtpStart.MouseLeave += Container_MouseLeave;
            dtpStart.MouseDown += DtpStart_MouseDown;
            dtpStart.KeyDown += DtpDate_KeyDown;
            dtpStart.ValueChanged += DtpStart_ValueChanged;

            // 3. DTP End Events
            dtpEnd.MouseEnter += Container_MouseEnter;
            dtpEnd.MouseLeave += Container_MouseLeave;
            dtpEnd.MouseDown += DtpEnd_MouseDown;
            dtpEnd.KeyDown += DtpDate_KeyDown;
            dtpEnd.ValueChanged += DtpEnd_ValueChanged;

            // 4. Separator & Arrow Events
            lblSeparator.MouseEnter += Container_MouseEnter;
            lblSeparator.MouseLeave += Container_MouseLeave;
            lblSeparator.Click += (s, e) => ShowPopup(DateRangeCalendarFocus.Start);

            picArrow.Click += (s, e) => ShowPopup(DateRangeCalendarFocus.End);
            picArrow.MouseEnter += Container_MouseEnter;
            picArrow.MouseLeave += Container_MouseLeave;

            // 5. Setup Popup And Dropdown
            dropdown = new SydaraDateRangePickerEditorDropdown();
            dropdown.DateChanged += Dropdown_DateChanged;
            // The dropdown can ask to close the popup itself; the null check covers a request that
            // arrives before the popup is assigned.
            dropdown.CloseRequested += (s, e) => { popup?.Close(); };
            dropdown.ApplyTriggered += Dropdown_ApplyTriggered;

            popup = new PopupEditor(dropdown);
            popup.AutoClose = true;
            // Keys pressed while the popup has focus are passed back here, so typing a date can
            // return to a picker.
            popup.ForwardKeyDown += Popup_ForwardKeyDown;
            // Keeps isOpen in step with the popup and repaints, so the border takes the
            // highlighted style while the popup is open.
            popup.Opened += (s, e) => { isOpen = true; pnlContainer.Invalidate(); };
            popup.Closed += (s, e) => { isOpen = false; pnlContainer.Invalidate(); };

            // 6. Định hình giao diện icon Dropdown
            picArrow.IconColor = ThemeColor;
            picArrow.ForeColor = ThemeColor;
        }

        private void InitializeComponent()
        {
            this.lblDropdown = new System.Windows.Forms.Label();
            this.pnlContainer = new System.Windows.Forms.Panel();
            this.pnlStartWrapper = new System.Windows.Forms.Panel();
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.lblSeparator = new System.Windows.Forms.Label();
            this.pnlEndWrapper = new System.Windows.Forms.Panel();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.picArrow = new FontAwesome.Sharp.IconPictureBox();

            ((System.ComponentModel.ISupportInitialize)(this.picArrow)).BeginInit();
            this.pnlContainer.SuspendLayout();
            this.pnlStartWrapper.SuspendLayout();
            this.pnlEndWrapper.SuspendLayout();
            this.SuspendLayout();

            // 1. lblDropdown (Label trên cùng)
            this.lblDropdown.AutoSize = true;
            this.lblDropdown.BackColor = System.Drawing.Color.Transparent;
            this.lblDropdown.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Regular);
            this.lblDropdown.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.lblDropdown.Location = new System.Drawing.Point(5, 7);
            this.lblDropdown.Name = "lblDropdown";
            this.lblDropdown.Size = new System.Drawing.Size(50, 17);
            this.lblDropdown.Text = "Label1";

            // 2. Wrapper Container Panel (Chứa các thành phần)
            this.pnlContainer.BackColor = System.Drawing.Color.White;
            this.pnlContainer.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.pnlContainer.Controls.Add(this.pnlStartWrapper);
            this.pnlContainer.Controls.Add(this.lblSeparator);
            this.pnlContainer.Controls.Add(this.pnlEndWrapper);
            this.pnlContainer.Controls.Add(this.picArrow);
            this.pnlContainer.Location = new System.Drawing.Point(80, 0);
            this.pnlContainer.Name = "pnlContainer";
            this.pnlContainer.Size = new System.Drawing.Size(250, 32);

            // 3. Start Wrapper Panel
            this.pnlStartWrapper.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.pnlStartWrapper.BackColor = System.Drawing.Color.White;
            this.pnlStartWrapper.Controls.Add(this.dtpStart);

            // DTP Start configurations
            this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpStart.CustomFormat = "dd/MM/yyyy";
            this.dtpStart.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular);
            this.dtpStart.CalendarMonthBackground = System.Drawing.Color.White;
            this.dtpStart.ShowUpDown = true;

            // 4. Separator Label
            this.lblSeparator.AutoSize = false;
            this.lblSeparator.Text = "-";
            this.lblSeparator.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular);
            this.lblSeparator.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.lblSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // 5. End Wrapper Panel
            this.pnlEndWrapper.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.pnlEndWrapper.BackColor = System.Drawing.Color.White;
            this.pnlEndWrapper.Controls.Add(this.dtpEnd);

            // DTP End configurations
            this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpEnd.CustomFormat = "dd/MM/yyyy";
            this.dtpEnd.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular);
            this.dtpEnd.CalendarMonthBackground = System.Drawing.Color.White;
            this.dtpEnd.ShowUpDown = true;

            // 6. Dropdown Icon
            this.picArrow.BackColor = System.Drawing.Color.Transparent;
            this.picArrow.ForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.picArrow.IconChar = FontAwesome.Sharp.IconChar.ChevronDown;
            this.picArrow.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.picArrow.IconSize = 14;
            this.picArrow.TabStop = false;
            this.picArrow.Cursor = System.Windows.Forms.Cursors.Hand;

            // 7. Main Control Settings
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lblDropdown);
            this.Controls.Add(this.pnlContainer);
            this.Name = "SydaraDateRangePickerEditor";
            this.Size = new System.Drawing.Size(335, 32);
            this.Load += new System.EventHandler(this.SydaraDateRangePickerEditor_Load);

            ((System.ComponentModel.ISupportInitialize)(this.picArrow)).EndInit();
            this.pnlContainer.ResumeLayout(false);
            this.pnlStartWrapper.ResumeLayout(false);
            this.pnlEndWrapper.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Cập nhật phối màu icon và nền khi control thay đổi Parent
        /// </summary>
        protected override void OnParentChanged(System.EventArgs e)
        {
            base.OnParentChanged(e);
            // The theme color is read again each time the parent changes, and the repaint redraws
            // the border with it.
            picArrow.IconColor = ThemeColor;
            picArrow.ForeColor = ThemeColor;
            pnlContainer.Invalidate();
        }

        /// <summary>
        /// Cập nhật nhãn hiển thị khi Label thay đổi
        /// </summary>
        protected override void OnLabelChanged()
        {
            lblDropdown.Text = label;
        }

        /// <summary>
        /// Xử lý canh chỉnh layout dọc và ngang giống SydaraDropdownEditors
        /// </summary>
        protected override void SetControlLocation()
        {
            lblDropdown.Location = new System.Drawing.Point(2, 7);

            // When LabelHorizontal is set, the container sits under the caption and takes the full
            // width; otherwise it shares the row and starts at _aaLabelWidth.
            if (LabelHorizontal)
            {
                pnlContainer.Location = new System.Drawing.Point(0, lblDropdown.Bottom + 2);
                pnlContainer.Width = this.Width;
                pnlContainer.Height = this.Height - pnlContainer.Top;
            }
            else
            {
                pnlContainer.Location = new System.Drawing.Point(_aaLabelWidth, 0);
                pnlContainer.Width = this.Width - _aaLabelWidth;
                pnlContainer.Height = this.Height;
            }

            // Tinh chỉnh vị trí con bên trong container (Panel ClientRect)
            const int innerPanelHeight = 18;            // Chiều cao vừa khít bên trong khung viền 32px
            const int innerDtpHeight = 24;              // Chiều cao thực tế của DateTimePicker
            // Centers the inner row vertically; with a container 32 high this gives (32 - 18) / 2
            // = 7.
            int innerPanelY = (pnlContainer.Height - innerPanelHeight) / 2;
            const int innerArrowWidth = 24;             // Vùng click icon mũi tên rộng hơn bình thường
            const int innerPaddingLeft = 8;             // Padding bên trái
            const int innerPaddingRight = 8;            // Padding mũi tên bên phải
            int inputsAreaWidth = pnlContainer.Width - innerPaddingLeft - innerArrowWidth - innerPaddingRight;

            // Tính toán độ rộng động và loại trừ textbox ẩn, thanh ngăn cách
            const int separatorWidth = 12;
            int visibleCount = (showStart ? 1 : 0) + (showEnd ? 1 : 0);
            // Two visible pickers share the inputs area less the separator, and a single picker
            // takes all of it, with a floor of 60 either way. Example: a container 250 wide leaves
            // 250 - 8 - 24 - 8 = 210, so two pickers get (210 - 12) / 2 = 99 each and a single
            // picker gets 210.
            int singleDtpWidth = visibleCount > 1
                ? Math.Max(60, (inputsAreaWidth - separatorWidth) / 2)
                : Math.Max(60, inputsAreaWidth);

            pnlStartWrapper.Visible = showStart;
            pnlEndWrapper.Visible = showEnd;
            lblSeparator.Visible = showStart && showEnd;

            if (showStart)
            {
                pnlStartWrapper.Location = new System.Drawing.Point(innerPaddingLeft, innerPanelY);
                pnlStartWrapper.Size = new System.Drawing.Size(singleDtpWidth, innerPanelHeight);
                // The picker is 32 wider than its wrapper and offset by -2, so its border and its
                // right end, where the up-down buttons sit with ShowUpDown on, fall outside the
                // 18-high wrapper and are clipped. Example: wrapper 99 wide, picker 131 wide.
                dtpStart.Location = new System.Drawing.Point(-2, -2);
                dtpStart.Size = new System.Drawing.Size(singleDtpWidth + 32, innerDtpHeight);
            }

            if (showStart && showEnd)
            {
                // The separator starts where the start wrapper ends; with the numbers above that
                // is x = 8 + 99 = 107, and the end wrapper starts at 107 + 12 = 119.
                lblSeparator.Location = new System.Drawing.Point(pnlStartWrapper.Right, innerPanelY - 2);
                lblSeparator.Size = new System.Drawing.Size(separatorWidth, innerPanelHeight + 4);

                pnlEndWrapper.Location = new System.Drawing.Point(lblSeparator.Right, innerPanelY);
                pnlEndWrapper.Size = new System.Drawing.Size(singleDtpWidth, innerPanelHeight);
            }
            else if (showEnd)
            {
                pnlEndWrapper.Location = new System.Drawing.Point(innerPaddingLeft, innerPanelY);
                pnlEndWrapper.Size = new System.Drawing.Size(singleDtpWidth, innerPanelHeight);
            }

            // The end picker is sized whenever it is shown, whether it follows the separator or
            // sits alone at the left padding.
            if (showEnd)
            {
                dtpEnd.Location = new System.Drawing.Point(-2, -2);
                dtpEnd.Size = new System.Drawing.Size(singleDtpWidth + 32, innerDtpHeight);
            }

            // The arrow sits 20 from the right edge and is centered for a 14-pixel icon; a 250 by
            // 32 container puts it at (230, 9).
            picArrow.Location = new System.Drawing.Point(
                pnlContainer.Width - 20,
                (pnlContainer.Height - 14) / 2);
        }

        /// <summary>
        /// Lấy giá trị ngày bắt đầu
        /// </summary>
        public override object GetValue()
        {
            // Only the start date is returned; the end is read through End.
            return dtpStart.Value;
        }

        /// <summary>
        /// Gán giá trị hiển thị cho control (ngày bắt đầu)
        /// </summary>
        public override void SetValue(object value)
        {
            // Values that are not DateTime are ignored. Because of the guard flag, a new start
            // later than the end does not pull the end forward, and DateChanged is not raised.
            if (value is DateTime dt)
            {
                isUpdatingLocally = true;
                dtpStart.Value = dt;
                isUpdatingLocally = false;
            }
        }

        /// <summary>
        /// Ẩn DTP bắt đầu: chỉ hiển thị DTP kết thúc.
        /// Mặc định nhãn sẽ đổi thành "Đến ngày".
        /// </summary>
        public void HideStart()
        {
            // Nothing shown here sets showStart back to true. The caption is replaced by the text
            // I18n.Get returns for the to-date key, and the layout reruns so the end picker moves
            // to the left padding.
            showStart = false;
            lblSeparator.Visible = false;
            Label = I18n.Get("controls.dateRange.toDate", "Đến ngày");
            SetControlLocation();
            pnlContainer.Invalidate();
        }

        /// <summary>
        /// Ẩn DTP kết thúc: chỉ hiển thị DTP bắt đầu.
        /// Mặc định nhãn sẽ đổi thành "Từ ngày".
        /// </summary>
        public void HideEnd()
        {
            // Mirror of HideStart: the start picker keeps the left slot alone and the caption
            // takes the from-date text.
            showEnd = false;
            lblSeparator.Visible = false;
            Label = I18n.Get("controls.dateRange.fromDate", "Từ ngày");
            SetControlLocation();
            pnlContainer.Invalidate();
        }

        /// <summary>
        /// Gán giá trị cho DTP kết thúc (dùng khi auto-fill ngày).
        /// Dùng cờ isUpdatingLocally tránh vòng lặp ValueChanged khi gán nội bộ.
        /// </summary>
        public void SetEndValue(System.DateTime dt)
        {
            // Like SetValue, the start is not adjusted and no DateChanged is raised.
            isUpdatingLocally = true;
            dtpEnd.Value = dt;
            isUpdatingLocally = false;
        }

        /// <summary>
        /// Ensures the controls are properly disposed
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // The dropdown and the popup are created in code and are not added to this
                // control's Controls, so they are disposed here.
                dropdown?.Dispose();
                popup?.Dispose();
            }
        }

        #endregion

        #region Private Methods

        private void SydaraDateRangePickerEditor_Load(object sender, System.EventArgs e)
        {
            // Skipped at design time, so the designer never applies the system default mode.
            if (this.DesignMode) return;

            try
            {
                // Applies the mode held in ThamSoHeThong.DefaulTimeBK; any exception is passed to
                // LogError, so Load completes.
                SelectionMode = ThamSoHeThong.DefaulTimeBK;
            }
            catch (System.Exception ex)
            {
                this.LogError(ex);
            }
        }

        private void PnlContainer_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            var g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // A hovered or open control gets a 2-pixel border in the theme color; otherwise a
            // 1-pixel neutral border.
            var borderColor = (isOpen || isHovered) ? ThemeColor : Color.FromArgb(203, 213, 225);
            var borderWidth = (isOpen || isHovered) ? 2 : 1;

            Rectangle drawRect = new Rectangle(0, 0, pnlContainer.Width - 1, pnlContainer.Height - 1);
            // A 2-pixel pen is centered on the path, so the rectangle is inset by 1 to keep the
            // stroke inside the panel; for 250 by 32 the rectangle becomes (1, 1, 247, 29).
            if (borderWidth == 2)
            {
                drawRect = new Rectangle(1, 1, pnlContainer.Width - 3, pnlContainer.Height - 3);
            }

            // Corner radius 4; both the path and the pen are disposed after drawing.
            using (var path = GetRoundedRectanglePath(drawRect, 4))
            using (var pen = new System.Drawing.Pen(borderColor, borderWidth))
            {
                g.DrawPath(pen, path);
            }
        }

        private void Container_MouseEnter(object sender, System.EventArgs e)
        {
            isHovered = true;
            pnlContainer.Invalidate();
        }

        private void Container_MouseLeave(object sender, System.EventArgs e)
        {
            // Hover is cleared only when the cursor has really left the container, not when it
            // moves between children, which would otherwise make the border flicker.
            if (!pnlContainer.ClientRectangle.Contains(pnlContainer.PointToClient(Cursor.Position)))
            {
                isHovered = false;
                pnlContainer.Invalidate();
            }
        }

        private void DtpStart_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only the left button opens the popup.
            if (e.Button == MouseButtons.Left)
            {
                ShowPopup(DateRangeCalendarFocus.Start);
            }
        }

        private void DtpEnd_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ShowPopup(DateRangeCalendarFocus.End);
            }
        }

        private void DtpDate_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // A date key typed straight into a picker closes any open popup; other keys leave it
            // open.
            if (!IsDateTypingKey(e)) return;

            popup?.Close();
        }

        private void Popup_ForwardKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (!IsDateTypingKey(e)) return;

            // Close the popup and hand the typed key over to the date field.
            e.Handled = true;
            // The target and the digit are captured before Close, while the dropdown's
            // ActiveCalendar still reflects the open popup.
            var target = ResolveTypingTarget();
            var digit = GetDigitString(e.KeyCode);
            popup?.Close();

            // Re-focus the DTP and replay the digit once the popup has closed.
            this.BeginInvoke((MethodInvoker)(() =>
            {
                if (this.IsDisposed || target.IsDisposed) return;
                target.Focus();
                if (digit != null)
                {
                    System.Windows.Forms.SendKeys.Send(digit);
                }
            }));
        }

        /// <summary>
        /// Chooses which DTP should receive focus (and the replayed digit) after
        /// the popup closes. When both dates are shown we follow the calendar the
        /// editor is currently pointed at.
        /// </summary>
        private DateTimePicker ResolveTypingTarget()
        {
            // If one picker is hidden the other one is always the target; otherwise the dropdown's
            // active calendar decides.
            if (!showStart) return dtpEnd;
            if (!showEnd) return dtpStart;

            return dropdown.ActiveCalendar == DateRangeCalendarFocus.End ? dtpEnd : dtpStart;
        }

        private static string GetDigitString(System.Windows.Forms.Keys key)
        {
            // Maps a key to its character by its offset from the first digit key; for example,
            // Keys.D7 gives 7 and yields "7", and Keys.NumPad3 yields "3". Any other key yields
            // null.
            if (key >= Keys.D0 && key <= Keys.D9)
                return ((char)('0' + (key - Keys.D0))).ToString();
            if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
                return ((char)('0' + (key - Keys.NumPad0))).ToString();
            return null;
        }

        private void ShowPopup(DateRangeCalendarFocus focus)
        {
            if (popup == null) return;

            // The focus and the current range are set before Show, so the dropdown opens on the
            // pickers' present values.
            dropdown.ActiveCalendar = focus;
            dropdown.Value = new System.Windows.Forms.SelectionRange(dtpStart.Value, dtpEnd.Value);

            popup.Show(pnlContainer);

            var target = focus == DateRangeCalendarFocus.Start ? dtpStart : dtpEnd;
            // BeginInvoke needs a window handle, so focusing is skipped for a picker that has none
            // yet.
            if (target.IsHandleCreated)
            {
                target.BeginInvoke((MethodInvoker)(() =>
                {
                    if (!target.IsDisposed)
                    {
                        target.Focus();
                    }
                }));
            }
        }

        private void Dropdown_DateChanged(object sender, System.Windows.Forms.SelectionRange e)
        {
            // Both pickers are written under the guard, so their handlers neither clamp nor raise;
            // the dropdown's range is then passed on as it is.
            isUpdatingLocally = true;
            dtpStart.Value = e.Start;
            dtpEnd.Value = e.End;
            isUpdatingLocally = false;

            // Đồng thời phát sự kiện ra bên ngoài để thông báo lựa chọn thay đổi
            DateChanged?.Invoke(this, e);
        }

        private void Dropdown_ApplyTriggered(object sender, System.EventArgs e)
        {
            Form parentForm = this.FindForm();
            // Does nothing when the control is not on a form.
            if (parentForm == null) return;

            // Searches all nested controls of the form by name, and clicks only a Button found
            // there that is both visible and enabled; otherwise nothing happens.
            var foundControl = parentForm.Controls.Find("btnF6", true).FirstOrDefault();
            if (foundControl is Button btnF6 && btnF6.Visible && btnF6.Enabled)
            {
                btnF6.PerformClick();
            }
        }

        private void DtpStart_ValueChanged(object sender, EventArgs e)
        {
            // Internal writes return here, which also stops the end-date write below from
            // re-entering.
            if (isUpdatingLocally) return;

            // A start moved past the end drags the end along; for example, start set to 10/05
            // while the end is 01/05 makes the end 10/05, and a single DateChanged carries 10/05
            // to 10/05.
            if (dtpEnd.Value < dtpStart.Value)
            {
                isUpdatingLocally = true;
                dtpEnd.Value = dtpStart.Value;
                isUpdatingLocally = false;
            }

            DateChanged?.Invoke(this, new System.Windows.Forms.SelectionRange(dtpStart.Value, dtpEnd.Value));
        }

        private void DtpEnd_ValueChanged(object sender, EventArgs e)
        {
            if (isUpdatingLocally) return;

            // Mirror of the start rule: an end moved before the start drags the start back to it.
            if (dtpStart.Value > dtpEnd.Value)
            {
                isUpdatingLocally = true;
                dtpStart.Value = dtpEnd.Value;
                isUpdatingLocally = false;
            }

            DateChanged?.Invoke(this, new System.Windows.Forms.SelectionRange(dtpStart.Value, dtpEnd.Value));
        }

        private System.Drawing.Drawing2D.GraphicsPath GetRoundedRectanglePath(System.Drawing.Rectangle bounds, int radius)
        {
            var path = new System.Drawing.Drawing2D.GraphicsPath();
            // The arc box is the full diameter; radius 4 gives 8 by 8 boxes placed at each corner
            // in turn, clockwise from the top-left.
            int diameter = radius * 2;
            var size = new Size(diameter, diameter);
            var arc = new Rectangle(bounds.Location, size);

            // Top-left
            path.AddArc(arc, 180, 90);

            // Top-right
            arc.X = bounds.Right - diameter;
            path.AddArc(arc, 270, 90);

            // Bottom-right
            arc.Y = bounds.Bottom - diameter;
            path.AddArc(arc, 0, 90);

            // Bottom-left
            arc.X = bounds.Left;
            path.AddArc(arc, 90, 90);

            // Closing the figure adds the straight edges between the four corner arcs.
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Nhận diện inputs số, dấu phân tách ngày (/, -) và các phím điều khiển nhập liệu DTP
        /// </summary>
        private bool IsDateTypingKey(System.Windows.Forms.KeyEventArgs e)
        {
            var key = e.KeyCode;

            // Phím số từ hàng trên cùng bàn phím
            bool isNumber = (key >= System.Windows.Forms.Keys.D0 && key <= System.Windows.Forms.Keys.D9) && !e.Shift;

            // Numpad
            bool isNumpad = (key >= System.Windows.Forms.Keys.NumPad0 && key <= System.Windows.Forms.Keys.NumPad9);

            // Các phím separator và điều hướng trong DateTimePicker
            bool isControl = key == System.Windows.Forms.Keys.Divide ||
                             key == System.Windows.Forms.Keys.OemQuestion ||
                             key == System.Windows.Forms.Keys.OemMinus ||
                             key == System.Windows.Forms.Keys.Subtract ||
                             key == System.Windows.Forms.Keys.Back ||
                             key == System.Windows.Forms.Keys.Delete;

            // Top-row digits count only without Shift, numpad digits count with any modifier, and
            // the separator and deletion keys count too, although GetDigitString replays only
            // digits.
            return isNumber || isNumpad || isControl;
        }

        #endregion

    }

    /// <summary>
    /// Exposes the editor's start date; both setters go through SetValue, so they neither clamp the
    /// end nor raise DateChanged.
    /// </summary>
    public class SydaraDateRangeEditorStartValue
    {
        protected SydaraDateRangePickerEditor Editor;

        public SydaraDateRangeEditorStartValue(SydaraDateRangePickerEditor editor)
        {
            Editor = editor;
        }

        public DateTime Value
        {
            get
            {
                return Editor.Start;
            }
            set
            {
                Editor.SetValue(value);
            }
        }

        public DateTime aaValue
        {
            get
            {
                return Editor.Start;
            }
            set
            {
                Editor.SetValue(value);
            }
        }

        public string SqlValue
        {
            get
            {
                // Computed on each read from the current start through DateUtils.SqlValue.
                return DateUtils.SqlValue(Editor.Start);
            }
        }
    }

    /// <summary>
    /// Exposes the editor's end date; both setters go through SetEndValue, so they neither clamp
    /// the start nor raise DateChanged.
    /// </summary>
    public class SydaraDateRangeEditorEndValue
    {
        protected SydaraDateRangePickerEditor Editor;

        public SydaraDateRangeEditorEndValue(SydaraDateRangePickerEditor editor)
        {
            Editor = editor;
        }

        public DateTime Value
        {
            get
            {
                return Editor.End;
            }
            set
            {
                Editor.SetEndValue(value);
            }
        }

        public DateTime aaValue
        {
            get
            {
                return Editor.End;
            }
            set
            {
                Editor.SetEndValue(value);
            }
        }

        public string SqlValue
        {
            get
            {
                // Computed on each read from the current end through DateUtils.SqlValue.
                return DateUtils.SqlValue(Editor.End);
            }
        }
    }
}
