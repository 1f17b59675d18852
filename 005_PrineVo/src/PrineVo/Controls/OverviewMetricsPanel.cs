using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    /// <summary>
    /// Lưới chứa các <see cref="OverviewMetricCard"/>, chia đều trong một hàng.
    /// </summary>
    public class OverviewMetricsPanel : UserControl
    {
        TableLayoutPanel layout;
        readonly List<OverviewMetricCard> cards = new List<OverviewMetricCard>();
        /// <summary>
        /// Case-insensitive, matching how GetCard looks up keys.
        /// </summary>
        readonly HashSet<string> hiddenKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private IContainer components = null;

        public OverviewMetricsPanel()
        {
            InitializeComponent();
        }

        /// <summary>Các thẻ hiện có, theo thứ tự thêm vào.</summary>
        public IReadOnlyList<OverviewMetricCard> Cards { get { return cards; } }

        /// <summary>Thêm thẻ với khóa định danh và tiêu đề vào cuối lưới và dựng lại bố trí.
        /// Khi <paramref name="accent" /> rỗng thì thẻ bám theo màu nhấn của theme.</summary>
        public OverviewMetricCard AddCard(string key, string title, System.Drawing.Color accent = default(System.Drawing.Color))
        {
            // Duplicate keys are not rejected; lookups by key find only the first card.
            OverviewMetricCard card = new OverviewMetricCard
            {
                Key = key,
                Title = title,
                Dock = DockStyle.Fill,
                Margin = new Padding(4, 0, 4, 0)
            };
            // Color.Empty means no fixed color, so the card follows the theme.
            if (accent.IsEmpty)
            {
                card.UseThemeColor = true;
            }
            else
            {
                card.Accent = accent;
            }
            // The key captured here is the one passed in; later changes to card.Key do not change
            // what is reported.
            card.Click += delegate { if (CardClicked != null) CardClicked(key); };
            cards.Add(card);
            RebuildLayout();
            return card;
        }

        /// <summary>Phát khi người dùng bấm một thẻ. Tham số là khóa của thẻ.</summary>
        public event Action<string> CardClicked;

        /// <summary>Trả về thẻ theo khóa, hoặc null nếu không có.</summary>
        public OverviewMetricCard GetCard(string key)
        {
            return cards.FirstOrDefault(delegate(OverviewMetricCard c)
            {
                return string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase);
            });
        }

        /// <summary>Đổi số liệu của một thẻ theo khóa định danh.</summary>
        public void SetValue(string key, string value, string note)
        {
            OverviewMetricCard card = GetCard(key);
            if (card != null) card.SetValue(value, note);
        }

        // Giấu/hiện một thẻ theo khóa; lưới tự dàn lại các thẻ còn hiện.
        public void SetCardVisible(string key, bool visible)
        {
            // Add and Remove report whether anything changed, so repeating the same call does not
            // rebuild the layout.
            bool changed = visible ? hiddenKeys.Remove(key) : hiddenKeys.Add(key);
            if (changed) RebuildLayout();
        }

        private void RebuildLayout()
        {
            layout.SuspendLayout();
            try
            {
                // Clear detaches cards without disposing them; hidden cards stay detached with no
                // parent.
                layout.Controls.Clear();
                layout.ColumnStyles.Clear();
                List<OverviewMetricCard> visible = cards.Where(delegate(OverviewMetricCard c)
                {
                    return !hiddenKeys.Contains(c.Key ?? string.Empty);
                }).ToList();
                // Keep at least one column so an empty panel still has a valid layout.
                layout.ColumnCount = Math.Max(1, visible.Count);
                // Columns share the width equally: 3 visible cards get 33.33% each.
                float percent = visible.Count == 0 ? 100F : (100F / visible.Count);
                for (int i = 0; i < layout.ColumnCount; i++)
                {
                    layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, percent));
                }
                for (int i = 0; i < visible.Count; i++) layout.Controls.Add(visible[i], i, 0);
            }
            finally { layout.ResumeLayout(true); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (OverviewMetricCard c in cards)
                {
                    // Cards still in the layout are disposed along with it; only detached, hidden
                    // ones need disposing here.
                    if (c.Parent == null) c.Dispose();
                }
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            layout = new TableLayoutPanel();
            this.SuspendLayout();
            layout.ColumnCount = 1;
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            layout.Dock = DockStyle.Fill;
            layout.Location = new System.Drawing.Point(12, 0);
            layout.Margin = new Padding(0);
            layout.Name = "layout";
            layout.RowCount = 1;
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            layout.Size = new System.Drawing.Size(976, 88);
            layout.TabIndex = 0;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(layout);
            this.DoubleBuffered = true;
            this.Name = "OverviewMetricsPanel";
            this.Padding = new Padding(12, 0, 12, 10);
            this.Size = new System.Drawing.Size(1000, 98);
            this.ResumeLayout(false);
        }
    }
}
