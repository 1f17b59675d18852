// Stand-in for MetroFramework (outside WinForms theming library): the Metro message box, a plain
// modal dialog of the size set by SetOptions, with an accent bar, the message and the buttons.
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Drawing;

namespace MetroFramework
{
    public static class MetroMessageBox
    {
        private static int boxWidth = 600;
        private static int boxHeight = 221;

        public static void SetOptions(int width, int height)
        {
            if (width > 0) boxWidth = width;
            if (height > 0) boxHeight = height;
        }

        public static DialogResult Show(IWin32Window owner, string message) =>
            Show(owner, message, "", MessageBoxButtons.OK, MessageBoxIcon.None);

        public static DialogResult Show(IWin32Window owner, string message, string title) =>
            Show(owner, message, title, MessageBoxButtons.OK, MessageBoxIcon.None);

        public static DialogResult Show(IWin32Window owner, string message, string title, MessageBoxButtons buttons) =>
            Show(owner, message, title, buttons, MessageBoxIcon.None);

        public static DialogResult Show(IWin32Window owner, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Color accent = icon == MessageBoxIcon.Error ? MetroColors.Red
                : icon == MessageBoxIcon.Warning ? MetroColors.Orange
                : icon == MessageBoxIcon.Question ? MetroColors.Teal : MetroColors.Blue;
            using (var form = new Form())
            {
                form.Text = title ?? "";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
                form.MinimizeBox = form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.ClientSize = new Size(boxWidth, boxHeight);
                form.BackColor = MetroPaint.BackColor.Form(MetroThemeStyle.Light);

                var bar = new Panel { Dock = DockStyle.Top, Height = 5, BackColor = accent };
                var text = new Label { Dock = DockStyle.Fill, Text = message ?? "", Padding = new Padding(20, 10, 20, 10), Font = MetroFonts.Label(MetroLabelSize.Medium, MetroLabelWeight.Regular) };
                var strip = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 45, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(10, 5, 10, 5) };
                foreach (var result in ResultsOf(buttons))
                {
                    var b = new Button { Text = result.ToString(), DialogResult = result, Width = 90, Height = 30, FlatStyle = FlatStyle.Flat };
                    strip.Controls.Add(b);
                    if (result == DialogResult.OK || result == DialogResult.Yes || result == DialogResult.Retry) form.AcceptButton = b;
                    if (result == DialogResult.Cancel || result == DialogResult.No) form.CancelButton = b;
                }
                form.Controls.Add(text);
                form.Controls.Add(strip);
                form.Controls.Add(bar);
                return owner == null ? form.ShowDialog() : form.ShowDialog(owner);
            }
        }

        // The buttons, right to left as the strip fills them.
        private static DialogResult[] ResultsOf(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.Cancel, DialogResult.OK };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.No, DialogResult.Yes };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Cancel, DialogResult.No, DialogResult.Yes };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Cancel, DialogResult.Retry };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Ignore, DialogResult.Retry, DialogResult.Abort };
                default: return new[] { DialogResult.OK };
            }
        }
    }
}
