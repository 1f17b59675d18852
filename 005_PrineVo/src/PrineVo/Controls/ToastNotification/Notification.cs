using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Controls.ToastNotification
{
    /// <summary>
    /// What a toast shows: title, message, kind, corner and how many seconds it stays.
    /// </summary>
    public class AlertOption
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public AlertType AlertType { get; set; }
        public NotificationPosition PopupPosition { get; set; } = NotificationPosition.BottomRight;
        public int Duration { get; set; } = 5;
    }

    /// <summary>
    /// A small borderless window that shows an <see cref="AlertOption"/> without taking the focus and
    /// closes itself after its duration; a click closes it at once.
    /// </summary>
    public class Notification : Form
    {
        private readonly AlertOption option;
        private readonly Timer timer = new Timer();

        public Notification(AlertOption option)
        {
            this.option = option ?? new AlertOption();
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            Size = new Size(340, 84);
            BackColor = ColorOf(this.option.AlertType);
            ForeColor = Color.White;

            var title = new Label { Text = this.option.Title ?? "", Dock = DockStyle.Top, Height = 26, Font = new Font(Font, FontStyle.Bold), Padding = new Padding(10, 6, 10, 0) };
            var message = new Label { Text = this.option.Message ?? "", Dock = DockStyle.Fill, Padding = new Padding(10, 2, 10, 6) };
            Controls.Add(message);
            Controls.Add(title);
            foreach (Control c in Controls)
                c.Click += (s, e) => Close();
            Click += (s, e) => Close();

            timer.Interval = Math.Max(1, this.option.Duration) * 1000;
            timer.Tick += (s, e) => { timer.Stop(); Close(); };
        }

        protected override bool ShowWithoutActivation => true;

        /// <summary>
        /// Mono's Form gives the focus to every form it shows, whatever ShowWithoutActivation says,
        /// and nothing has it once the toast closes; the control that had the focus gets it back,
        /// so typing goes on where it was.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            Control focused = null;
            foreach (Form form in Application.OpenForms)
                if (value && form != this && form.ContainsFocus) focused = form;
            while (focused != null && !focused.Focused)
                focused = focused.Controls.Cast<Control>().FirstOrDefault(c => c.ContainsFocus);
            base.SetVisibleCore(value);
            focused?.Focus();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var area = Screen.PrimaryScreen.WorkingArea;
            const int margin = 12;
            int left = area.Left + margin, centre = area.Left + (area.Width - Width) / 2, right = area.Right - Width - margin;
            int top = area.Top + margin, bottom = area.Bottom - Height - margin;
            switch (option.PopupPosition)
            {
                case NotificationPosition.TopCenter: Location = new Point(centre, top); break;
                case NotificationPosition.BottomCenter: Location = new Point(centre, bottom); break;
                case NotificationPosition.TopLeft: Location = new Point(left, top); break;
                case NotificationPosition.TopRight: Location = new Point(right, top); break;
                case NotificationPosition.BottomLeft: Location = new Point(left, bottom); break;
                default: Location = new Point(right, bottom); break;
            }
            timer.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }

        private static Color ColorOf(AlertType type)
        {
            switch (type)
            {
                case AlertType.Warning: return Color.FromArgb(230, 145, 30);
                case AlertType.Error: return Color.FromArgb(200, 55, 55);
                case AlertType.Info: return Color.FromArgb(40, 120, 200);
                case AlertType.Question: return Color.FromArgb(110, 90, 170);
                default: return Color.FromArgb(40, 160, 90);
            }
        }
    }
}
