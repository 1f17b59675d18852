/*
 * Edits one date-and-time value for a bound form field, using a WinForms DateTimePicker and an
 * icon button that opens a custom calendar popup. The value field holds the current value and
 * follows the picker. Code sets it through SetDateValue, typing in the picker reaches it through
 * datePicker_ValueChanged and BindValue, and a popup pick reaches it through
 * calendarPopupContent_DateSelected. Empty is stored as the picker's MinDate, which IsEmpty
 * recognises. The form lifecycle overrides switch the picker between editable and read-only and
 * load the field's value into it.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using SydaraDropdown = PrineVo.Custom.SydaraDropdown;
using TalriRo;
using PrineVo.Controls;
using PrineVo.Custom;
using FontAwesome.Sharp;

namespace PrineVo
{
	[DefaultEvent("ValueChanged")]
	public partial class DateTimeEditor : BaseEditor
	{
		/// <summary>
		/// Popup body with a caption, the chosen date as text, a calendar view and a "today"
		/// button. Both the calendar and the button report a date-only value through DateSelected.
		/// </summary>
		private sealed class CalendarPopupContent : UserControl
		{
			private readonly Color accentColor;

			private readonly Label lblTitle;

			private readonly Label lblValue;

			private readonly SydaraCalendarView calendarView;

			private readonly Button btnToday;

			/// <summary>
			/// Raised with the picked day at midnight, from a calendar click or the today button.
			/// </summary>
			public event EventHandler<DateTime> DateSelected;

			/// <summary>
			/// Everything is placed at fixed pixel positions inside a 304x396 surface, so changing
			/// the size means moving the children by hand.
			/// </summary>
			public CalendarPopupContent(Color accentColor)
			{
				this.accentColor = accentColor;
				BackColor = Color.White;
				base.Size = new Size(304, 396);
				base.Padding = new Padding(0);
				DoubleBuffered = true;
				lblTitle = new Label
				{
					Text = "Chon ngay",
					Font = new Font("Segoe UI", 8.75f, FontStyle.Bold),
					ForeColor = Color.FromArgb(100, 116, 139),
					Location = new Point(16, 14),
					Size = new Size(120, 18)
				};
				base.Controls.Add(lblTitle);
				lblValue = new Label
				{
					Font = new Font("Segoe UI Semibold", 12f, FontStyle.Bold),
					ForeColor = Color.FromArgb(15, 23, 42),
					Location = new Point(16, 34),
					Size = new Size(272, 24)
				};
				base.Controls.Add(lblValue);
				calendarView = new SydaraCalendarView
				{
					Location = new Point(6, 66),
					Size = new Size(292, 290),
					IsAccentCalendar = true
				};
				calendarView.DateSelected += CalendarView_DateSelected;
				base.Controls.Add(calendarView);
				btnToday = new Button
				{
					Text = "Hom nay",
					Font = new Font("Segoe UI Semibold", 9f, FontStyle.Bold),
					FlatStyle = FlatStyle.Flat,
					BackColor = Color.FromArgb(240, 249, 255),
					ForeColor = accentColor,
					Location = new Point(16, 362),
					Size = new Size(84, 28),
					Cursor = Cursors.Hand
				};
				btnToday.FlatAppearance.BorderColor = Color.FromArgb(191, 219, 254);
				btnToday.FlatAppearance.MouseOverBackColor = Color.FromArgb(224, 242, 254);
				btnToday.Click += BtnToday_Click;
				base.Controls.Add(btnToday);
			}

			/// <summary>
			/// Seeds the popup before it is shown: it scrolls the calendar to the value's month,
			/// selects that single day and shows it as dd/MM/yyyy. It does not raise DateSelected.
			/// </summary>
			public void SetDate(DateTime value)
			{
				calendarView.VisibleMonth = value;
				calendarView.SelectionStart = value.Date;
				calendarView.SelectionEnd = value.Date;
				lblValue.Text = value.ToString("dd/MM/yyyy");
			}

			/// <summary>
			/// Paints a white rounded card with a grey border (corner radius 16) and a faint
			/// divider at y = 350, just above the today button at y = 362.
			/// </summary>
			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);
				e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
				// Width - 1 and Height - 1 keep the one-pixel border inside the client area, so
				// its right and bottom edges are not clipped.
				using (GraphicsPath path = CreateRoundedRectangle(new Rectangle(0, 0, Width - 1, Height - 1), 16))
				{
					using (SolidBrush brush = new SolidBrush(Color.White))
					{
						using (Pen pen = new Pen(Color.FromArgb(203, 213, 225)))
						{
							e.Graphics.FillPath(brush, path);
							e.Graphics.DrawPath(pen, path);
						}
					}
				}
				using (Pen linePen = new Pen(Color.FromArgb(241, 245, 249)))
				{
					e.Graphics.DrawLine(linePen, 16, 350, Width - 16, 350);
				}
			}

			private void BtnToday_Click(object sender, EventArgs e)
			{
				SetDate(DateTime.Today);
				this.DateSelected?.Invoke(this, DateTime.Today);
			}

			private void CalendarView_DateSelected(object sender, EventArgs e)
			{
				// Nothing is raised when the calendar reports no selection start. Only the start
				// of a range is used.
				if (calendarView.SelectionStart.HasValue)
				{
					DateTime value = calendarView.SelectionStart.Value.Date;
					lblValue.Text = value.ToString("dd/MM/yyyy");
					this.DateSelected?.Invoke(this, value);
				}
			}

			/// <summary>
			/// Builds the outline from four quarter arcs, clockwise from the top-left corner, with
			/// CloseFigure adding the straight edges between them. For example, rect (0,0,303,395)
			/// with radius 16 gives a diameter of 32 and arc boxes at (0,0), (271,0), (271,363) and
			/// (0,363), each 32x32.
			/// </summary>
			private static GraphicsPath CreateRoundedRectangle(Rectangle rect, int radius)
			{
				GraphicsPath path = new GraphicsPath();
				int diameter = radius * 2;
				path.AddArc(rect.X, rect.Y, diameter, diameter, 180f, 90f);
				path.AddArc(rect.Right - diameter, rect.Y, diameter, diameter, 270f, 90f);
				path.AddArc(rect.Right - diameter, rect.Bottom - diameter, diameter, diameter, 0f, 90f);
				path.AddArc(rect.X, rect.Bottom - diameter, diameter, diameter, 90f, 90f);
				path.CloseFigure();
				return path;
			}
		}

		/// <summary>
		/// Current value. When it comes from the picker it is empty as MinDate, not
		/// DateTime.MinValue.
		/// </summary>
		protected DateTime value;

		private readonly Color _calendarAccent = FlatGlobalLayout.PrimaryColor;

		private readonly Color _calendarText = Color.FromArgb(30, 41, 59);

		private readonly Color _calendarMutedText = Color.FromArgb(148, 163, 184);

		private readonly Color _calendarSurface = Color.White;

		/// <summary>
		/// The popup and its content are built once in the constructor and reused for every open.
		/// </summary>
		private SydaraDropdown.PopupEditor _calendarPopup;

		private CalendarPopupContent _calendarPopupContent;

		public event EventHandler ValueChanged;

		public bool UseCustomBackColor { get; set; }

		/// <summary>
		/// When set, a new item and a cleared form leave the editor empty (MinDate) instead of
		/// putting the current time in it.
		/// </summary>
		public bool SkipInitValue { get; set; }

		/// <summary>The picker's lower bound, which the editor also uses as its empty value.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime MinDate => datePicker.MinDate;

		/// <summary>Empties the editor: the picker goes to MinDate, which IsEmpty reports as empty.</summary>
		public void Clear()
		{
			SetValue(null);
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public DateTimePicker Picker => datePicker;

		public bool IsInGrid => base.Parent != null && base.Parent is AdaGrid;

		/// <summary>
		/// The date is compared as yyyyMMdd, so any time of day on 1900-01-01 (the picker's MinDate
		/// set in the designer) also counts as empty.
		/// </summary>
		public bool IsEmpty =>
			value == DateTime.MinValue ||
			value == DateTime.MaxValue ||
			StringUtils.IsEqual("19000101", value.ToString("yyyyMMdd"));

		/// <summary>
		/// An empty editor yields the current time, not a null value.
		/// </summary>
		public string SqlValue => DateUtils.SqlValue(IsEmpty ? DateTime.Now : Value);

		public DateTimeEditor()
		{
			// The fonts and format set after InitializeComponent replace the designer's defaults.
			InitializeComponent();
			Font = GetEditorFont();
			lblLabel.Font = GetLabelFont();
			datePicker.Font = GetTextFont();
			datePicker.CustomFormat = "dd/MM/yyyy HH:mm:ss";
			ApplyModernCalendarTheme();
			InitializeCalendarPopup();
		}

		public override object GetValue()
		{
			return Value;
		}

		public override void SetValue(object value)
		{
			// The value is marshalled onto the UI thread with Invoke when called from another
			// thread, because the picker may only be touched there.
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(delegate
				{
					SetDateValue(value);
				}));
			}
			else
			{
				SetDateValue(value);
			}
		}

		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime Value
		{
			get
			{
				return value;
			}
			set
			{
				if (InvokeRequired)
				{
					Invoke(new MethodInvoker(delegate
					{
						SetDateValue(value);
					}));
				}
				else
				{
					SetDateValue(value);
				}
			}
		}

		/// <summary>
		/// There are two layouts. With LabelHorizontal the label sits above a full-width picker.
		/// Otherwise the picker starts after a label column of _aaLabelWidth. In both, the calendar
		/// button is laid over the right end of the picker: with a width of 277 and a label width
		/// of 95, the picker spans 95–277 and the 28x24 button sits at x = 248, y = 1.
		/// </summary>
		protected override void SetControlLocation()
		{
			lblLabel.Location = new Point(0, 2);
			if (LabelHorizontal)
			{
				lblLabel.Width = Width;
				lblLabel.Height = LabelHeight;
				lblLabel.Location = new Point(1, 1);
				datePicker.Width = Width;
				datePicker.Location = new Point(0, lblLabel.Bottom);
				datePicker.Height = 26;
				btnCalendar.Height = datePicker.Height - 2;
				btnCalendar.Width = 28;
				btnCalendar.Location = new Point(datePicker.Right - btnCalendar.Width - 1, datePicker.Top + 1);
				// The control grows to fit the label row plus the 26-pixel picker and a 2-pixel
				// gap.
				Height = datePicker.Height + LabelHeight + 2;
			}
			else
			{
				datePicker.Width = Width - _aaLabelWidth;
				datePicker.Location = new Point(_aaLabelWidth, 0);
				datePicker.Height = 26;
				btnCalendar.Height = datePicker.Height - 2;
				btnCalendar.Width = 28;
				btnCalendar.Location = new Point(datePicker.Right - btnCalendar.Width - 1, datePicker.Top + 1);
				Height = datePicker.Height + 1;
			}
			// The button overlaps the picker, so it has to be brought in front to stay visible and
			// clickable.
			btnCalendar.BringToFront();
		}

		/// <summary>
		/// Does nothing in the designer. A DateTime is pushed into the picker, with
		/// DateTime.MinValue mapped to MinDate. Any other input (null, DBNull, other types) empties
		/// the editor. Failures are logged, not thrown. Whatever the outcome, value is then copied
		/// from the picker, so the two always agree.
		/// </summary>
		protected void SetDateValue(object v)
		{
			DateTime d = default(DateTime);
			if (base.DesignMode)
			{
				return;
			}
			if (v is DateTime)
			{
				d = (DateTime)v;
				try
				{
					// The picker throws on values outside MinDate..MaxDate (1900-01-01 to
					// 9970-12-31), so MinValue is replaced and other out-of-range values end in
					// the catch.
					datePicker.Value = ((d == DateTime.MinValue) ? datePicker.MinDate : d);
				}
				catch (Exception ex)
				{
					log.Error("[{0}] Set error: {1}", Name, ex.Message);
				}
			}
			else
			{
				// The picker's empty Text resets it to the current time, so it is set before MinDate.
				datePicker.Text = "";
				try
				{
					datePicker.Value = datePicker.MinDate;
				}
				catch (Exception ex2)
				{
					log.Error("[{0}] Set error: {1}", Name, ex2.Message);
				}
			}
			value = datePicker.Value;
		}

		private void ApplyModernCalendarTheme()
		{
			datePicker.CalendarFont = new Font("Segoe UI Semibold", 10.5f, FontStyle.Bold);
			datePicker.CalendarMonthBackground = _calendarSurface;
			datePicker.CalendarForeColor = _calendarText;
			datePicker.CalendarTitleBackColor = _calendarAccent;
			datePicker.CalendarTitleForeColor = Color.White;
			datePicker.CalendarTrailingForeColor = _calendarMutedText;
		}

		/// <summary>
		/// The button is usable only when editing is allowed and the picker is enabled. Otherwise
		/// it is shown with a grey background and a muted icon.
		/// </summary>
		private void UpdatePickerVisualState()
		{
			bool flag = AllowEdit && datePicker.Enabled;
			btnCalendar.Enabled = flag;
			btnCalendar.BackColor = (flag ? Color.White : Color.FromArgb(248, 250, 252));
			btnCalendar.IconColor = (flag ? Color.FromArgb(71, 85, 105) : Color.FromArgb(148, 163, 184));
		}

		private void InitializeCalendarPopup()
		{
			_calendarPopupContent = new CalendarPopupContent(_calendarAccent);
			_calendarPopupContent.DateSelected += calendarPopupContent_DateSelected;
			_calendarPopup = new SydaraDropdown.PopupEditor(_calendarPopupContent)
			{
				AutoClose = true,
				Size = _calendarPopupContent.Size
			};
		}

		protected override void OnLabelChanged()
		{
			lblLabel.Text = label;
		}

		protected override void OnSetAllowEdit(bool value)
		{
			base.OnSetAllowEdit(value);
			datePicker.Enabled = value;
			UpdatePickerVisualState();
		}

		/// <summary>
		/// The editor is enabled, but only as far as AllowEdit permits.
		/// </summary>
		public override void OnNewItem(FormEntityEventArgs e)
		{
			EnableControl(edit: true);
			// A new item defaults to now when empty (unless SkipInitValue). A non-DBNull field value then
			// overrides that.
			if (IsEmpty && !SkipInitValue)
			{
				Value = DateTime.Now;
			}
			object value = base.Field.GetValue(e);
			if (!(value == DBNull.Value))
			{
				Value = Fields.ToDateTime(value);
			}
		}

		/// <summary>
		/// Read-only display, with the picker disabled and loaded from the field.
		/// </summary>
		public override void OnViewItem(FormEntityEventArgs e)
		{
			EnableControl(edit: false);
			Value = Fields.ToDateTime(base.Field.GetValue(e));
		}

		public override void OnAfterSave(FormEntityEventArgs e)
		{
			EnableControl(edit: false);
		}

		public override void OnEditItem(FormEntityEventArgs e)
		{
			EnableControl(edit: true);
			Value = Fields.ToDateTime(base.Field.GetValue(e));
		}

		/// <summary>
		/// In edit mode AllowEdit still decides. In view mode the picker is always disabled.
		/// </summary>
		private void EnableControl(bool edit)
		{
			if (edit)
			{
				datePicker.Enabled = AllowEdit;
			}
			else
			{
				datePicker.Enabled = false;
			}
			UpdatePickerVisualState();
		}

		private void datePicker_ValueChanged(object sender, EventArgs e)
		{
			BindValue();
		}

		/// <summary>
		/// Milliseconds are dropped: 14:30:05.789 becomes 14:30:05. Listeners of ValueChanged see
		/// this truncated value.
		/// </summary>
		private void BindValue()
		{
			DateTime d = Picker.Value;
			value = new DateTime(d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second);
			this.ValueChanged?.Invoke(this, new EventArgs());
		}

		/// <summary>
		/// Focus on the composite control is handed to the picker, so tabbing into the editor lands
		/// in the date field.
		/// </summary>
		private void DateTimeEditor_Enter(object sender, EventArgs e)
		{
			datePicker.Focus();
		}

		private void btnCalendar_Click(object sender, EventArgs e)
		{
			ShowCalendarPopup();
		}

		/// <summary>
		/// Opens only when editing is allowed and the picker is enabled. The popup is seeded with
		/// the picker's current date and anchored to the button.
		/// </summary>
		private void ShowCalendarPopup()
		{
			if (AllowEdit && datePicker.Enabled && _calendarPopup != null)
			{
				DateTime value = datePicker.Value;
				_calendarPopupContent.SetDate(value);
				_calendarPopup.Show(btnCalendar);
			}
		}

		private void datePicker_Enter(object sender, EventArgs e)
		{
			UpdatePickerVisualState();
		}

		private void datePicker_Leave(object sender, EventArgs e)
		{
			UpdatePickerVisualState();
		}

		/// <summary>
		/// F4 and Alt+Down are the picker's own keys for its dropdown. Marking them handled opens
		/// the custom popup instead.
		/// </summary>
		private void datePicker_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down))
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
				ShowCalendarPopup();
			}
		}

		/// <summary>
		/// Takes the day from the popup and keeps the picker's time of day: 18/06/2024 14:30:05
		/// plus a pick of 03/07/2024 gives 03/07/2024 14:30:05. Then it raises ValueChanged and
		/// closes the popup.
		/// </summary>
		private void calendarPopupContent_DateSelected(object sender, DateTime selectedDate)
		{
			DateTime value = datePicker.Value;
			DateTime value2 = new DateTime(selectedDate.Year, selectedDate.Month, selectedDate.Day, value.Hour, value.Minute, value.Second);
			datePicker.Value = value2;
			this.value = value2;
			this.ValueChanged?.Invoke(this, EventArgs.Empty);
			_calendarPopup?.Close();
		}

		/// <summary>
		/// When editing is not allowed, validation is cancelled, which in WinForms keeps focus on
		/// the picker.
		/// </summary>
		private void datePicker_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!AllowEdit)
			{
				e.Cancel = true;
			}
		}
	}
}
