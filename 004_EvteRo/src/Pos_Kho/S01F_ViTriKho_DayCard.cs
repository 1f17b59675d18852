/*
 * Shows one "Dãy" as a collapsible header over a flow panel of position cards. BindAsync stores
 * the positions sorted and clears old cards, and cards are only built once the control is
 * expanded, in batches that yield to the UI between them. selectedPositionId and the Id-keyed card
 * dictionary hold the selection, so SetSelectedPosition, UpdatePosition and newly built cards all
 * agree on it. Clicking a card raises PositionSelected, and the reload icon rebuilds from
 * ReloadPositionsAsync. UpdateCardLayout fits cards into at most eight columns and sets the
 * control's own height, or shrinks it to the header when collapsed.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace EvteRo.Pos_Kho
{
    [ToolboxItem(false)]
    public class S01F_ViTriKho_DayCard : UserControl
    {
        /// <summary>
        /// Layout constants used by UpdateCardLayout; the 68-pixel row pitch there is CardHeight
        /// plus the 5-pixel top and bottom card margins.
        /// </summary>
        private const int MaximumColumns = 8;
        private const int CardMinimumWidth = 120;
        private const int CardHeight = 58;
        private const int CardHorizontalSpace = 10;
        private const int CardVerticalSpace = 10;
        /// <summary>
        /// Keys are position Ids compared without case; if two positions share an Id, only the
        /// later card stays reachable here, though both are added to the panel.
        /// </summary>
        private readonly Dictionary<string, S01F_ViTriKho_Card> cards = new Dictionary<string, S01F_ViTriKho_Card>(StringComparer.OrdinalIgnoreCase);
        private readonly IconPictureBox btnCollapse = new IconPictureBox();
        private readonly IconPictureBox btnReload = new IconPictureBox();
        /// <summary>
        /// Kept even while no cards exist, so cards built later by LoadCardsAsync come up already
        /// selected.
        /// </summary>
        private string selectedPositionId;
        private List<SoDoKhoViTriItem> positions = new List<SoDoKhoViTriItem>();
        /// <summary>
        /// Set before the first batch is added, so a second load started during a yield returns at
        /// once instead of adding duplicate cards.
        /// </summary>
        private bool cardsLoaded;
        private bool expanded;

        public S01F_ViTriKho_DayCard()
        {
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Replaces the designer's 130-pixel minimum height so the collapsed height of header
            // plus 2 (44 with the 42-pixel header) can take effect.
            MinimumSize = new Size(420, pnlHeader.Height + 2);
            pnlHeader.Cursor = Cursors.Hand;
            lblTitle.Cursor = Cursors.Hand;
            lblCount.Cursor = Cursors.Hand;
            picDay.Cursor = Cursors.Hand;
            // Every part of the header toggles expansion, not just the chevron icon.
            pnlHeader.Click += btnCollapse_Click;
            lblTitle.Click += btnCollapse_Click;
            lblCount.Click += btnCollapse_Click;
            picDay.Click += btnCollapse_Click;

            btnCollapse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCollapse.BackColor = Color.Transparent;
            btnCollapse.Cursor = Cursors.Hand;
            btnCollapse.ForeColor = Color.FromArgb(20, 82, 170);
            btnCollapse.IconColor = Color.FromArgb(20, 82, 170);
            btnCollapse.IconFont = IconFont.Auto;
            btnCollapse.IconSize = 18;
            btnCollapse.Location = new Point(pnlHeader.Width - 30, 12);
            btnCollapse.Size = new Size(18, 18);
            btnCollapse.TabStop = false;
            btnCollapse.Click += btnCollapse_Click;
            pnlHeader.Controls.Add(btnCollapse);
            btnCollapse.BringToFront();
            // Moves the count label so it ends 8 pixels left of the chevron, which sits 30 pixels
            // from the header's right edge.
            lblCount.Left = btnCollapse.Left - lblCount.Width - 8;

            btnReload.BackColor = Color.Transparent;
            btnReload.Cursor = Cursors.Hand;
            btnReload.ForeColor = Color.FromArgb(20, 82, 170);
            btnReload.IconChar = IconChar.Rotate;
            btnReload.IconColor = Color.FromArgb(20, 82, 170);
            btnReload.IconFont = IconFont.Auto;
            btnReload.IconSize = 17;
            btnReload.Location = new Point(lblTitle.Left + 2, 12);
            btnReload.Size = new Size(17, 17);
            btnReload.TabStop = false;
            btnReload.Click += btnReload_Click;
            pnlHeader.Controls.Add(btnReload);
            btnReload.BringToFront();

            // The 24-pixel left padding leaves room for the reload icon placed over the title's
            // left side.
            lblTitle.Padding = new Padding(24, 0, 0, 0);
        }

        public event EventHandler<SoDoKhoViTriSelectedEventArgs> PositionSelected;

        public string DayCode { get; private set; }
        /// <summary>
        /// Given the DayCode, returns the fresh position list; when unset, the reload icon does
        /// nothing.
        /// </summary>
        public Func<string, Task<List<SoDoKhoViTriItem>>> ReloadPositionsAsync { get; set; }

        /// <summary>
        /// The title shows only the code when the name is blank or equals the code, ignoring case.
        /// Cards are created only if expandInitially is true; otherwise the first expand builds
        /// them.
        /// </summary>
        public async Task BindAsync(string dayCode, string dayName, IEnumerable<SoDoKhoViTriItem> dayPositions, bool expandInitially)
        {
            DayCode = dayCode ?? string.Empty;
            lblTitle.Text = string.IsNullOrWhiteSpace(dayName) || string.Equals(dayCode, dayName, StringComparison.OrdinalIgnoreCase)
                ? "Dãy " + DayCode
                : string.Format("Dãy {0} - {1}", DayCode, dayName);
            positions = (dayPositions ?? Enumerable.Empty<SoDoKhoViTriItem>())
                .OrderBy(item => item.TangSTT)
                .ThenBy(item => item.KeSTT)
                .ThenBy(item => item.MaTang)
                .ThenBy(item => item.MaKe)
                .ThenBy(item => item.Id)
                .ToList();
            lblCount.Text = string.Format("{0:#,##0} vị trí", positions.Count);

            flpCards.Controls.Clear();
            cards.Clear();
            cardsLoaded = false;
            expanded = expandInitially;
            if (expanded)
            {
                await LoadCardsAsync();
            }
            UpdateExpandedState();
        }

        /// <summary>
        /// Does nothing when already expanded, so repeated calls never rebuild or relayout.
        /// </summary>
        public async Task ExpandAsync()
        {
            if (expanded)
            {
                return;
            }

            expanded = true;
            await LoadCardsAsync();
            UpdateExpandedState();
        }

        /// <summary>
        /// Builds cards 40 at a time; for 95 positions that is batches of 40, 40 and 15. Task.Yield
        /// after each AddRange lets the message loop paint and handle input before the next batch.
        /// </summary>
        private async Task LoadCardsAsync()
        {
            if (cardsLoaded)
            {
                return;
            }

            cardsLoaded = true;
            for (var index = 0; index < positions.Count; index += 40)
            {
                var count = Math.Min(40, positions.Count - index);
                var batch = new Control[count];
                for (var offset = 0; offset < count; offset++)
                {
                    var position = positions[index + offset];
                    var card = new S01F_ViTriKho_Card();
                    card.Bind(position);
                    card.Selected = string.Equals(position.Id, selectedPositionId, StringComparison.OrdinalIgnoreCase);
                    card.CardSelected += Card_CardSelected;
                    cards[position.Id] = card;
                    batch[offset] = card;
                }
                flpCards.Controls.AddRange(batch);
                await Task.Yield();
            }
        }

        /// <summary>
        /// Collapsing only hides the panel; built cards stay, so expanding again skips
        /// LoadCardsAsync's work.
        /// </summary>
        private async void btnCollapse_Click(object sender, EventArgs e)
        {
            expanded = !expanded;
            if (expanded)
            {
                await LoadCardsAsync();
            }
            UpdateExpandedState();
        }

        /// <summary>
        /// The icon is disabled while the delegate runs and re-enabled in the finally block even if
        /// the call throws. A null result is treated as an empty list.
        /// </summary>
        private async void btnReload_Click(object sender, EventArgs e)
        {
            if (ReloadPositionsAsync == null) return;
            btnReload.Enabled = false;
            try
            {
                var reloadedPositions = await ReloadPositionsAsync(DayCode);
                positions = (reloadedPositions ?? new List<SoDoKhoViTriItem>())
                    .OrderBy(item => item.TangSTT)
                    .ThenBy(item => item.KeSTT)
                    .ThenBy(item => item.MaTang)
                    .ThenBy(item => item.MaKe)
                    .ThenBy(item => item.Id)
                    .ToList();
                lblCount.Text = string.Format("{0:#,##0} vị trí", positions.Count);

                // Iterates a copied array because removing from the live collection while
                // enumerating it would disturb the loop.
                foreach (var control in flpCards.Controls.Cast<Control>().ToArray())
                {
                    flpCards.Controls.Remove(control);
                    control.Dispose();
                }
                cards.Clear();
                cardsLoaded = false;
                if (expanded)
                {
                    await LoadCardsAsync();
                }
                // Only the layout is refreshed; the reload icon's visibility is left as it was.
                UpdateCardLayout();
            }
            finally
            {
                btnReload.Enabled = true;
            }
        }

        private void UpdateExpandedState()
        {
            flpCards.Visible = expanded;
            // The reload icon appears only when the panel is open and its cards have been built.
            btnReload.Visible = expanded && cardsLoaded;
            btnCollapse.IconChar = expanded ? IconChar.ChevronUp : IconChar.ChevronDown;
            UpdateCardLayout();
        }

        /// <summary>
        /// A null Id becomes an empty string, which clears the selection on every built card. Cards
        /// not yet built read selectedPositionId when created.
        /// </summary>
        public void SetSelectedPosition(string positionId)
        {
            selectedPositionId = positionId ?? string.Empty;
            foreach (var card in cards)
            {
                card.Value.Selected = string.Equals(card.Key, selectedPositionId, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Returns false for a missing Id or when no card exists for it yet, for example while the
        /// control has never been expanded. Otherwise it rebinds the card and reapplies the
        /// selection flag.
        /// </summary>
        public bool UpdatePosition(SoDoKhoViTriItem position)
        {
            if (position == null || string.IsNullOrEmpty(position.Id)) return false;
            S01F_ViTriKho_Card card;
            if (!cards.TryGetValue(position.Id, out card)) return false;
            card.Bind(position);
            card.Selected = string.Equals(position.Id, selectedPositionId, StringComparison.OrdinalIgnoreCase);
            return true;
        }

        /// <summary>
        /// Draws the outer frame and a lighter separator just under the header.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.None;
            var frameRect = new Rectangle(0, 0, Width - 1, Height - 1);
            using (var framePen = new Pen(Color.FromArgb(184, 198, 216)))
            using (var lightLinePen = new Pen(Color.FromArgb(205, 216, 230)))
            {
                e.Graphics.DrawRectangle(framePen, frameRect);
                e.Graphics.DrawLine(lightLinePen, 1, pnlHeader.Bottom, Width - 2, pnlHeader.Bottom);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateCardLayout();
            Invalidate();
        }

        /// <summary>
        /// Updates the selection first, so handlers of PositionSelected see all cards already in
        /// their new state.
        /// </summary>
        private void Card_CardSelected(object sender, EventArgs e)
        {
            var card = sender as S01F_ViTriKho_Card;
            if (card == null || card.Item == null) return;
            SetSelectedPosition(card.Item.Id);
            if (PositionSelected != null)
            {
                PositionSelected(this, new SoDoKhoViTriSelectedEventArgs(card.Item));
            }
        }

        private void UpdateCardLayout()
        {
            // Resize can arrive before the panel exists or after it is disposed; layout is skipped
            // then.
            if (flpCards == null || flpCards.IsDisposed)
            {
                return;
            }

            if (!expanded)
            {
                Height = pnlHeader.Height + 2;
                return;
            }

            var clientWidth = Math.Max(CardMinimumWidth, flpCards.ClientSize.Width - 8);
            // Example: a 1058-pixel panel gives clientWidth 1050, columns min(8, 1050 / 130) = 8,
            // and cardWidth max(120, 1050 / 8 - 10) = 121.
            var columns = Math.Max(1, Math.Min(MaximumColumns, clientWidth / (CardMinimumWidth + CardHorizontalSpace)));
            var cardWidth = Math.Max(CardMinimumWidth, (clientWidth / columns) - CardHorizontalSpace);
            flpCards.SuspendLayout();
            try
            {
                foreach (var card in flpCards.Controls.OfType<S01F_ViTriKho_Card>())
                {
                    card.Size = new Size(cardWidth, CardHeight);
                    card.Margin = new Padding(5, 5, 5, 5);
                }

                // Rows come from the dictionary count. With 20 cards in 8 columns that is 3 rows,
                // so the height is 42 + 10 + 3 * 68 + 16 = 272, and the panel gets 272 - 49 - 8 =
                // 215.
                var rows = cards.Count == 0 ? 1 : Convert.ToInt32(Math.Ceiling(cards.Count / (double)columns));
                var desiredHeight = pnlHeader.Height + 10 + rows * 68 + 16;
                if (Height != desiredHeight)
                {
                    Height = desiredHeight;
                }
                flpCards.Height = Math.Max(0, Height - flpCards.Top - 8);
            }
            finally
            {
                flpCards.ResumeLayout(true);
            }
        }

        /// <summary>
        /// The diameter is clamped to the shorter side, so a 100x40 rectangle with radius 30 uses
        /// 40. Arcs are added clockwise from the top-left corner, and a zero-sized diameter falls
        /// back to a plain rectangle.
        /// </summary>
        private static GraphicsPath CreateRoundedRectangle(Rectangle rectangle, int radius)
        {
            var path = new GraphicsPath();
            var diameter = Math.Min(radius * 2, Math.Min(rectangle.Width, rectangle.Height));
            if (diameter <= 0)
            {
                path.AddRectangle(rectangle);
                return path;
            }

            var arc = new Rectangle(rectangle.Location, new Size(diameter, diameter));
            path.AddArc(arc, 180, 90);
            arc.X = rectangle.Right - diameter;
            path.AddArc(arc, 270, 90);
            arc.Y = rectangle.Bottom - diameter;
            path.AddArc(arc, 0, 90);
            arc.X = rectangle.Left;
            path.AddArc(arc, 90, 90);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Disposes the designer container before the base control releases its children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.Label lblTitle;
        private FontAwesome.Sharp.IconPictureBox picDay;
        private System.Windows.Forms.FlowLayoutPanel flpCards;

        /// <summary>
        /// UpdateCardLayout's height arithmetic depends on these values: a 42-pixel header at (1,1)
        /// and the card panel's top at 49.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.lblCount = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.picDay = new FontAwesome.Sharp.IconPictureBox();
            this.flpCards = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDay)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            this.pnlHeader.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(246)))), ((int)(((byte)(255)))));
            this.pnlHeader.Controls.Add(this.lblCount);
            this.pnlHeader.Controls.Add(this.lblTitle);
            this.pnlHeader.Controls.Add(this.picDay);
            this.pnlHeader.Location = new System.Drawing.Point(1, 1);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(1078, 42);
            this.pnlHeader.TabIndex = 0;
            // 
            // lblCount
            // 
            this.lblCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCount.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblCount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(23)))), ((int)(((byte)(42)))));
            this.lblCount.Location = new System.Drawing.Point(943, 10);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(122, 22);
            this.lblCount.TabIndex = 2;
            this.lblCount.Text = "0 vị trí";
            this.lblCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.Font = new System.Drawing.Font("Segoe UI Semibold", 10F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(82)))), ((int)(((byte)(170)))));
            this.lblTitle.Location = new System.Drawing.Point(46, 9);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(882, 24);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "Dãy A";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // picDay
            // 
            this.picDay.BackColor = System.Drawing.Color.Transparent;
            this.picDay.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(92)))), ((int)(((byte)(246)))));
            this.picDay.IconChar = FontAwesome.Sharp.IconChar.LayerGroup;
            this.picDay.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(92)))), ((int)(((byte)(246)))));
            this.picDay.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.picDay.IconSize = 22;
            this.picDay.Location = new System.Drawing.Point(16, 10);
            this.picDay.Name = "picDay";
            this.picDay.Size = new System.Drawing.Size(22, 22);
            this.picDay.TabIndex = 0;
            this.picDay.TabStop = false;
            // 
            // flpCards
            // 
            this.flpCards.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.flpCards.BackColor = System.Drawing.Color.White;
            this.flpCards.Location = new System.Drawing.Point(11, 49);
            this.flpCards.Name = "flpCards";
            this.flpCards.Size = new System.Drawing.Size(1058, 76);
            this.flpCards.TabIndex = 1;
            // 
            // S01F_ViTriKho_DayCard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.flpCards);
            this.Controls.Add(this.pnlHeader);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 8);
            this.MinimumSize = new System.Drawing.Size(420, 130);
            this.Name = "S01F_ViTriKho_DayCard";
            this.Size = new System.Drawing.Size(1080, 130);
            this.pnlHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picDay)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }

    /// <summary>
    /// Carries the item of the card that was clicked.
    /// </summary>
    public sealed class SoDoKhoViTriSelectedEventArgs : EventArgs
    {
        public SoDoKhoViTriItem Position { get; private set; }

        public SoDoKhoViTriSelectedEventArgs(SoDoKhoViTriItem position)
        {
            Position = position;
        }
    }
}
