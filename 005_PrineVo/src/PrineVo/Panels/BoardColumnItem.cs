/*
 * Holds the data behind a kanban board: one item per column and one per card. A column item takes
 * its status key and title from a CodeNameItem and derives its tint colors from that item's color
 * code. It also carries its cells, the callbacks for adding and moving cards, and a back-link to
 * the column control that KanbanBoardPanel.Load creates for it.
 */
using PrineVo.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;


namespace PrineVo.Panels
{
    public class BoardColumnItem
    {
        public string Status => CodeItem?.Code;
        public string Title => CodeItem?.Name;
        public CodeNameItem CodeItem { get; set; }
        public Color BackColor { get; set; }
        public Color StatusColor
        {
            get
            {
                try
                {
                    // Any exception is caught here, including the one thrown when CodeItem is
                    // null, so the color falls back to DodgerBlue.
                    return FlatColors.ParseColor(CodeItem.MaMau);
                }
                catch
                {
                    return Color.DodgerBlue;
                }
            }
        }
        /// <summary>
        /// When BackColor is unset, the background is the status color mixed with 95.5% white. For
        /// DodgerBlue (30,144,255) this gives (244,250,255).
        /// </summary>
        public Color BackgroundColor
            => BackColor == Color.Empty
               ? Blend(StatusColor, Color.White, 0.955f)
               : BackColor;

        /// <summary>
        /// Uses 84% white, so hovering shows a stronger tint than the 95.5% background.
        /// </summary>
        public Color HoverColor => Blend(StatusColor, Color.White, 0.84f);

        /// <summary>
        /// Mixes each channel linearly and truncates the result to int. The three-argument FromArgb
        /// makes the result fully opaque.
        /// </summary>
        private static Color Blend(Color color, Color background, float backgroundAmount)
            => Color.FromArgb(
                (int)(color.R * (1 - backgroundAmount) + background.R * backgroundAmount),
                (int)(color.G * (1 - backgroundAmount) + background.G * backgroundAmount),
                (int)(color.B * (1 - backgroundAmount) + background.B * backgroundAmount));
        /// <summary>
        /// KanbanBoardPanel.Load sets this when it creates the column control.
        /// </summary>
        public KanbanBoardColumn BoardColumn { get; set; }
        public List<BoardCellItem> Items { get; set; }
        public Action<BoardColumnItem> AddNew { get; set; }
        public Action<BoardColumnItem, BoardCellItem> OnMove { get; set; }
    }
    public class BoardCellItem
    {
        public long RowID { get; set; }
        public string Title { get; set; }
        public string Status { get; set; }
        public string MaNV { get; set; }
        public DateTime NgayLap { get; set; }
        public string GhiChu { get; set; }
        public IBoardCellContext Context { get; set; }

        public Action<KanbanBoardCell> OnClick { get; set; }
    }

    public class BoardCellContext : IBoardCellContext
    {
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public DateTime NgayLap { get; set; }
        public string VcType { get; set; }
    }
}
