/*
 * Draws and handles one form-field card that the user can select, and drag onto another card to
 * reorder it. A left press selects the card through the owning FormSettingControl. Moving past the
 * system drag threshold starts a move drag that carries the card itself. A target card shows a top
 * or bottom indicator depending on which half of it the pointer is over. Dropping works out an
 * insert index in the target's CustomFlowLayoutPanel and asks the owner to move the dragged card
 * there, with the category tied to that panel. The selection, hover and drop-indicator fields are
 * the state that OnPaint reads.
 */
namespace PrineVo.FormsConfig
{
    using System;
    using System.ComponentModel;
    using PrineVo.Controls;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>
    /// The data properties are plain holders filled by the owner. Only IsSelected and DropPosition
    /// trigger a repaint when assigned, so changing Title, Pos or WidthType needs a separate
    /// Invalidate to show.
    /// </summary>
    public class FieldCardItem : Control
    {
        /// <summary>
        /// Null when the card is built through the parameterless constructor. Every use of it is
        /// guarded, so such a card still paints and shows indicators but never selects or moves
        /// anything.
        /// </summary>
        private readonly FormSettingControl parentSetting;
        private bool isSelected = false;
        private bool isHovered = false;
        /// <summary>
        /// Set on a left press and cleared on mouse up or once a drag begins, so one press starts
        /// at most one drag.
        /// </summary>
        private Point dragStartPoint = Point.Empty;
        private bool dragStarted = false;

        public DataRow Row { get; set; }
        public string ControlName { get; set; }
        public string Title { get; set; }
        public string Category { get; set; }
        public string WidthType { get; set; }
        public string InputType { get; set; }
        public int Pos { get; set; }
        public bool EnabledState { get; set; }
        public bool HasAcl { get; set; }

        private CardDropPosition dropPosition = CardDropPosition.None;
        public CardDropPosition DropPosition
        {
            get { return dropPosition; }
            set
            {
                // Comparing before assigning avoids a repaint when the indicator does not change.
                // The drag handlers below write the field directly with the same check.
                if (dropPosition != value)
                {
                    dropPosition = value;
                    Invalidate();
                }
            }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    Invalidate();
                }
            }
        }

        // Constructor mặc định cho Designer
        public FieldCardItem()
            : this(null)
        {
        }

        // Constructor chính
        public FieldCardItem(FormSettingControl parentSetting)
        {
            this.parentSetting = parentSetting;
            this.DoubleBuffered = true;
            // The fixed 44-pixel height matches the paint layout: handle dots span y 14 to 30, the
            // position box spans y 10 to 34, and the two text rows cover y 3 to 40.
            this.Height = 44;
            this.Margin = new Padding(2, 2, 2, 2);
            this.Cursor = Cursors.Hand;
            this.AllowDrop = true;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            isHovered = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            isHovered = false;
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                dragStartPoint = e.Location;
                dragStarted = true;
                // Selection happens on the press, before any drag, so the card being dragged is
                // always the selected one.
                if (parentSetting != null) parentSetting.SelectCardItem(this);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragStarted = false;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left && dragStarted)
            {
                // Khoảng cách kéo (Drag threshold)
                if (Math.Abs(e.X - dragStartPoint.X) > SystemInformation.DragSize.Width ||
                    Math.Abs(e.Y - dragStartPoint.Y) > SystemInformation.DragSize.Height)
                {
                    // Cleared before DoDragDrop, because that call blocks until the drag ends.
                    // Mouse moves during the same press can then not start a second drag.
                    dragStarted = false;
                    try
                    {
                        DoDragDrop(this, DragDropEffects.Move);
                    }
                    finally
                    {
                        // Runs in finally so that indicators left on any card are removed whether
                        // the drag was dropped, cancelled or threw.
                        if (parentSetting != null) parentSetting.ClearAllDropIndicators();
                    }
                }
            }
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            if (drgevent.Data.GetDataPresent(typeof(FieldCardItem)))
            {
                drgevent.Effect = DragDropEffects.Move;
                Point p = PointToClient(new Point(drgevent.X, drgevent.Y));
                // The pointer is converted from screen to card coordinates and split at half
                // height. For example, with Height 44 the split is 22: p.Y 10 gives Top, and p.Y
                // 22 or more gives Bottom.
                CardDropPosition newPos = (p.Y < Height / 2) ? CardDropPosition.Top : CardDropPosition.Bottom;
                if (dropPosition != newPos)
                {
                    dropPosition = newPos;
                    Invalidate();
                }
            }
            else
            {
                // Data that is not a card is refused, and any indicator left from an earlier card
                // drag is cleared.
                drgevent.Effect = DragDropEffects.None;
                if (dropPosition != CardDropPosition.None)
                {
                    dropPosition = CardDropPosition.None;
                    Invalidate();
                }
            }
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            if (dropPosition != CardDropPosition.None)
            {
                dropPosition = CardDropPosition.None;
                Invalidate();
            }
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            // The indicator is reset before anything else, so it disappears even when the drop is
            // ignored below.
            dropPosition = CardDropPosition.None;
            Invalidate();
            base.OnDragDrop(drgevent);
            if (parentSetting != null) parentSetting.ClearAllDropIndicators();

            if (drgevent.Data.GetDataPresent(typeof(FieldCardItem)) && parentSetting != null)
            {
                FieldCardItem item = drgevent.Data.GetData(typeof(FieldCardItem)) as FieldCardItem;
                CustomFlowLayoutPanel destPanel = this.Parent as CustomFlowLayoutPanel;
                if (item != null && destPanel != null)
                {
                    Point p = PointToClient(new Point(drgevent.X, drgevent.Y));
                    // The index starts at this card's position in the panel and uses the same
                    // half-height rule as OnDragOver, so the result matches the indicator shown.
                    // For example, with the target at index 3 and a drop at p.Y 30 on a 44-pixel
                    // card, the index becomes 4, after the target.
                    int insertIndex = destPanel.Controls.GetChildIndex(this);
                    if (p.Y >= Height / 2) insertIndex++;

                    // The category comes from the destination panel rather than from the dragged
                    // card, so a drop into another panel can change the card's category.
                    string category = parentSetting.GetCategoryFromPanel(destPanel);
                    parentSetting.MoveCardItem(item, destPanel, category, insertIndex);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Width-1 and Height-1 keep the one-pixel outline inside the client area, because
            // DrawRectangle draws to the right and bottom edge of the rectangle inclusive.
            Rectangle rect = new Rectangle(0, 0, Width - 1, Height - 1);
            // Selected colours take precedence over hover colours.
            Color bg = isSelected ? Color.FromArgb(235, 243, 250) : (isHovered ? Color.FromArgb(248, 250, 252) : Color.White);
            Color border = isSelected ? Color.FromArgb(47, 168, 210) : (isHovered ? Color.FromArgb(180, 200, 220) : Color.FromArgb(226, 232, 240));

            using (SolidBrush bgB = new SolidBrush(bg)) g.FillRectangle(bgB, rect);
            using (Pen borderPen = new Pen(border, isSelected ? 1.5f : 1f)) g.DrawRectangle(borderPen, rect);

            // Drag handle
            using (SolidBrush dotBrush = new SolidBrush(Color.FromArgb(160, 174, 192)))
            {
                // ty takes the values 14, 19, 24 and 29, which gives four rows of two 2×2 dots as
                // the drag grip.
                for (int ty = 14; ty <= 30; ty += 5)
                {
                    g.FillRectangle(dotBrush, 6, ty, 2, 2);
                    g.FillRectangle(dotBrush, 10, ty, 2, 2);
                }
            }

            // Pos box
            Rectangle posRect = new Rectangle(16, 10, 32, 24);
            using (SolidBrush posBg = new SolidBrush(Color.FromArgb(241, 245, 249))) g.FillRectangle(posBg, posRect);
            using (Pen posPen = new Pen(Color.FromArgb(203, 213, 225), 1f)) g.DrawRectangle(posPen, posRect);
            using (Font posFont = new Font("Segoe UI", 9.5f, FontStyle.Bold))
            using (SolidBrush posText = new SolidBrush(Color.FromArgb(71, 85, 105)))
            using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                // A Pos of zero or below is shown as "-".
                g.DrawString(Pos > 0 ? Pos.ToString() : "-", posFont, posText, posRect, sf);
            }

            // Width Badge
            int rightPanelWidth = Width - 56;
            // The four known width keys match case-insensitively and get a short label with their
            // own colours. Any other value is shown unchanged in grey. The badge's left edge is
            // Width-56, and its 48-pixel width leaves an 8-pixel right margin.
            string wTypeStr = WidthType;
            Color wBg = Color.FromArgb(241, 245, 249), wFg = Color.FromArgb(100, 116, 139);

            if (string.Equals(WidthType, "oneThird", StringComparison.OrdinalIgnoreCase)) { wTypeStr = "1/3"; wBg = Color.FromArgb(254, 243, 199); wFg = Color.FromArgb(180, 83, 9); }
            else if (string.Equals(WidthType, "half", StringComparison.OrdinalIgnoreCase)) { wTypeStr = "1/2"; wBg = Color.FromArgb(224, 242, 254); wFg = Color.FromArgb(3, 105, 161); }
            else if (string.Equals(WidthType, "twoThird", StringComparison.OrdinalIgnoreCase)) { wTypeStr = "2/3"; wBg = Color.FromArgb(237, 233, 254); wFg = Color.FromArgb(109, 40, 217); }
            else if (string.Equals(WidthType, "full", StringComparison.OrdinalIgnoreCase)) { wTypeStr = "Full"; wBg = Color.FromArgb(220, 252, 231); wFg = Color.FromArgb(21, 128, 61); }

            // The "na" check is exact and case-sensitive, so only a null, empty or exactly "na"
            // WidthType hides the badge and gives its space to the text.
            if (!string.IsNullOrEmpty(wTypeStr) && wTypeStr != "na")
            {
                Rectangle wRect = new Rectangle(rightPanelWidth, 11, 48, 22);
                using (SolidBrush wb = new SolidBrush(wBg)) g.FillRectangle(wb, wRect);
                using (Font wFont = new Font("Segoe UI", 8.5f, FontStyle.Bold))
                using (SolidBrush wt = new SolidBrush(wFg))
                using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                {
                    g.DrawString(wTypeStr, wFont, wt, wRect, sf);
                }
            }
            else
            {
                // Nếu không có width, mở rộng vùng văn bản
                rightPanelWidth = Width - 8;
            }

            // Text region
            int textX = 54;
            // Text starts at x 54, just right of the position box, which ends at 16+32=48. With
            // Width 300, the text width is 300-56-54-6=184 when a badge is shown and
            // 300-8-54-6=232 when it is not. The Max keeps the width at 10 or more on very narrow
            // cards.
            int textWidth = Math.Max(10, rightPanelWidth - textX - 6);
            Rectangle titleRect = new Rectangle(textX, 3, textWidth, 20);
            Rectangle codeRect = new Rectangle(textX, 23, textWidth, 17);

            // When Title is null or empty, the first line falls back to ControlName.
            string displayTitle = !string.IsNullOrEmpty(Title) ? Title : ControlName;
            // The title is bold only when the card is selected, and it turns grey when
            // EnabledState is false.
            using (Font titleFont = new Font("Segoe UI", 10.5f, isSelected ? FontStyle.Bold : FontStyle.Regular))
            using (SolidBrush titleColor = new SolidBrush(EnabledState ? Color.FromArgb(15, 23, 42) : Color.FromArgb(148, 163, 184)))
            using (StringFormat sfTitle = new StringFormat { Trimming = StringTrimming.EllipsisCharacter, LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoWrap })
            {
                g.DrawString(displayTitle, titleFont, titleColor, titleRect, sfTitle);
            }

            using (Font codeFont = new Font("Segoe UI", 8.5f, FontStyle.Regular))
            using (SolidBrush codeColor = new SolidBrush(Color.FromArgb(100, 116, 139)))
            using (StringFormat sfCode = new StringFormat { Trimming = StringTrimming.EllipsisCharacter, LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoWrap })
            {
                // Disabled fields get the " (Ẩn)" suffix after the code on the second line. Both
                // lines are trimmed with an ellipsis and never wrap.
                g.DrawString(ControlName + (!EnabledState ? " (Ẩn)" : ""), codeFont, codeColor, codeRect, sfCode);
            }

            // Drop Indicators
            if (dropPosition == CardDropPosition.Top)
            {
                using (Pen p = new Pen(Color.FromArgb(2, 132, 199), 3))
                {
                    // A 3-pixel line centred on y 1 hugs the top edge, with a dot at the left end
                    // marking the insertion point.
                    g.DrawLine(p, 0, 1, Width, 1);
                }
                using (SolidBrush sb = new SolidBrush(Color.FromArgb(2, 132, 199)))
                {
                    g.FillEllipse(sb, 2, 0, 7, 7);
                }
            }
            else if (dropPosition == CardDropPosition.Bottom)
            {
                using (Pen p = new Pen(Color.FromArgb(2, 132, 199), 3))
                {
                    // Mirrors the top indicator at Height-2, so the line sits on the bottom edge
                    // and its dot stays inside the card.
                    g.DrawLine(p, 0, Height - 2, Width, Height - 2);
                }
                using (SolidBrush sb = new SolidBrush(Color.FromArgb(2, 132, 199)))
                {
                    g.FillEllipse(sb, 2, Height - 7, 7, 7);
                }
            }
        }
    }
}
