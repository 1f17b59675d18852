using System;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Drawing.Html;

namespace PrineVo.Controls.Panel
{
    /// <summary>
    /// Builds the entries of a module screen (AdalineScreen) from its ActionItems: tiles for the
    /// top and bottom groups (col tiles to a row of totalWidth, 20 px of spacing each) and full-width
    /// rows for the right-hand menu column. A click runs the item's OnClick, or shows the form made
    /// by its OnForm.
    /// </summary>
    public static class SydaraTileMetrics
    {
        public const int TileHeight = 50;
        public const int TileSpacing = 20;
        public const int MenuItemHeight = 36;

        private static readonly Color Accent = Color.FromArgb(65, 177, 225);

        /// <summary>Width of one tile: e.g. 580 wide with 3 columns gives 173, with 2 gives 270.</summary>
        public static int TileWidth(int totalWidth, int col)
        {
            return Math.Max(40, totalWidth / Math.Max(1, col) - TileSpacing);
        }

        public static Control BuildTile(Model.ActionItem item, int totalWidth, int col = 3)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            var btn = NewButton(item);
            btn.Margin = new Padding(0, 3, 0, 3);
            btn.Size = new Size(TileWidth(totalWidth, col), TileHeight);
            btn.Font = new Font("Microsoft Sans Serif", 12.5f);
            btn.ForeColor = SystemColors.ControlText;
            btn.BackColor = Color.White;
            btn.FlatAppearance.BorderColor = Color.DodgerBlue;
            btn.TextAlign = ContentAlignment.MiddleCenter;
            return btn;
        }

        public static Control BuildMenuRightItem(Model.ActionItem item, HtmlToolTip tooltip, int totalWidth)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            var btn = NewButton(item);
            btn.Margin = new Padding(0);
            btn.MinimumSize = new Size(0, 20);
            btn.Size = new Size(Math.Max(20, totalWidth - 10), MenuItemHeight);
            btn.Font = new Font("Microsoft Sans Serif", 12.5f);
            btn.BackColor = Color.Transparent;
            btn.FlatAppearance.BorderSize = 0;
            btn.FlatAppearance.MouseOverBackColor = Color.FromArgb(224, 242, 254);
            btn.FlatAppearance.MouseDownBackColor = Color.FromArgb(186, 230, 253);
            btn.TextAlign = ContentAlignment.MiddleLeft;
            tooltip?.SetToolTip(btn, item.Text);
            return btn;
        }

        private static Button NewButton(Model.ActionItem item)
        {
            var btn = new Button
            {
                Name = item.Name,
                Text = item.Text ?? item.Name,
                Tag = item,
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand,
                UseVisualStyleBackColor = false
            };
            btn.FlatAppearance.BorderColor = Accent;
            btn.Click += (s, e) => Run(item);
            return btn;
        }

        private static void Run(Model.ActionItem item)
        {
            if (item.OnClick != null)
            {
                item.OnClick(item);
                return;
            }
            var form = item.OnForm?.Invoke();
            if (form != null && !form.IsDisposed)
            {
                if (form.Visible) form.Activate();
                else form.Show();
            }
        }
    }
}
