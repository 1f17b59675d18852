using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FontAwesome.Sharp;
using PrineVo.Menus;

namespace PrineVo.Controls.Panels
{
    /// <summary>
    /// Borderless flyout that drops under a module button of the top toolstrip and lists the
    /// module's menus in up to three columns (top, bottom and right groups, each under the module's
    /// group title). Menus the user may not open are left out. Clicking a menu hides the flyout and
    /// opens the menu; the flyout also hides when it loses focus or on Esc. Each hide records the
    /// time and module (LastHideTicks, LastHideModuleName), so the toolstrip can tell that the click
    /// which hid it was on the same module button, and raises FlyoutDismissed.
    /// </summary>
    public class FloatingModuleFlyoutForm : Form
    {
        private const int ColumnWidth = 240;
        private const int ItemHeight = 32;

        private readonly FlowLayoutPanel columns;
        private bool forceClosing;

        public event EventHandler FlyoutDismissed;

        public FloatingModuleFlyoutForm(ModuleItem module, Form owner)
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            KeyPreview = true;
            BackColor = Color.White;
            Padding = new Padding(1);
            Font = new Font("Segoe UI", 9.75f);
            columns = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.LeftToRight,
                WrapContents = false,
                AutoSize = false,
                Padding = new Padding(8),
                BackColor = Color.White
            };
            Controls.Add(columns);
            if (owner != null) AttachOwner(owner);
            if (module != null) SetModule(module);
        }

        /// <summary>The control the flyout belongs to (the toolstrip).</summary>
        public Control AnchorControl { get; set; }

        public ModuleItem CurrentModule { get; private set; }

        public long LastHideTicks { get; private set; }

        public string LastHideModuleName { get; private set; }

        public void AttachOwner(Form owner)
        {
            if (owner != null && !ReferenceEquals(Owner, owner) && !ReferenceEquals(owner, this))
                Owner = owner;
        }

        /// <summary>Fills the flyout with the module's menus and sizes it to them.</summary>
        public void SetModule(ModuleItem module)
        {
            CurrentModule = module;
            columns.SuspendLayout();
            try
            {
                foreach (Control c in columns.Controls.Cast<Control>().ToList())
                {
                    columns.Controls.Remove(c);
                    c.Dispose();
                }
                if (module == null) return;
                AddColumn(module.TopTitle, module.GetTopMenus(), IconChar.Edit);
                AddColumn(module.BottomTitle, module.GetBottomMenus(), IconChar.ListDots);
                AddColumn(module.RightTitle, module.GetRightMenus(), IconChar.ChartColumn);

                int count = Math.Max(1, columns.Controls.Count);
                int height = columns.Controls.Cast<Control>().Select(c => c.Height).DefaultIfEmpty(ItemHeight).Max();
                ClientSize = new Size(count * (ColumnWidth + 8) + columns.Padding.Horizontal + Padding.Horizontal,
                    height + columns.Padding.Vertical + Padding.Vertical);
            }
            finally
            {
                columns.ResumeLayout(true);
            }
        }

        private void AddColumn(string title, IEnumerable<MenuInfo> menus, IconChar icon)
        {
            var allowed = (menus ?? Enumerable.Empty<MenuInfo>())
                .Where(m => m != null && ModuleRegistry.CanAccess(m.Name))
                .ToList();
            if (allowed.Count == 0) return;

            var column = new System.Windows.Forms.Panel { Width = ColumnWidth, Margin = new Padding(0, 0, 8, 0) };
            var header = new Label
            {
                Text = title ?? string.Empty,
                Font = new Font("Segoe UI Semibold", 9f, FontStyle.Bold),
                ForeColor = Color.FromArgb(100, 116, 139),
                Location = new Point(0, 0),
                Size = new Size(ColumnWidth, 26),
                TextAlign = ContentAlignment.MiddleLeft
            };
            column.Controls.Add(header);
            int y = header.Bottom + 2;
            foreach (var menu in allowed)
            {
                var btn = new ModernListButton
                {
                    Text = string.IsNullOrEmpty(menu.Title) ? menu.Name : menu.Title,
                    Name = menu.Name,
                    Tag = menu,
                    IconChar = icon,
                    IconSize = 16,
                    IconColor = Color.FromArgb(0, 122, 204),
                    ShowChevron = false,
                    Borderless = true,
                    Location = new Point(0, y),
                    Size = new Size(ColumnWidth, ItemHeight)
                };
                var captured = menu;
                btn.Click += (s, e) =>
                {
                    HideFlyout();
                    captured.OpenMenu(AnchorControl ?? (object)s);
                };
                column.Controls.Add(btn);
                y += ItemHeight + 2;
            }
            column.Height = y;
            columns.Controls.Add(column);
        }

        /// <summary>
        /// Places the flyout under btn (a button of toolstrip), kept inside the screen that holds the
        /// toolstrip.
        /// </summary>
        public void PositionNear(Control toolstrip, ToolStripItem btn, Form owner)
        {
            if (toolstrip == null) return;
            Rectangle itemBounds = btn != null ? btn.Bounds : new Rectangle(0, 0, 0, toolstrip.Height);
            Point p = toolstrip.PointToScreen(new Point(itemBounds.Left, itemBounds.Bottom + 2));
            Rectangle area = Screen.FromControl(owner ?? toolstrip).WorkingArea;
            int x = Math.Max(area.Left, Math.Min(p.X, area.Right - Width));
            int y = Math.Max(area.Top, Math.Min(p.Y, area.Bottom - Height));
            Location = new Point(x, y);
        }

        public void HideFlyout()
        {
            if (!Visible) return;
            LastHideTicks = DateTime.UtcNow.Ticks;
            LastHideModuleName = CurrentModule?.ModuleName;
            Hide();
            FlyoutDismissed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Closes and disposes the flyout for good.</summary>
        public void ForceClose()
        {
            forceClosing = true;
            Close();
            if (!IsDisposed) Dispose();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            if (!forceClosing) HideFlyout();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                HideFlyout();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing by the user (Alt+F4) only hides the flyout; it is reused for the next module.
            if (!forceClosing && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                HideFlyout();
                return;
            }
            base.OnFormClosing(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var pen = new Pen(Color.FromArgb(203, 213, 225)))
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
        }
    }
}
