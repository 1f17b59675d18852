using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Panels
{
    /// <summary>
    /// One status column of a KanbanBoardPanel: a header with the status title, the number of
    /// cards and a "+" button (BoardColumnItem.AddNew), above a scrolling top-down list of
    /// KanbanBoardCell cards. Cards are added and removed through AddCellItem / RemoveCell, which
    /// keep BoardColumnItem.Items in step, or rebuilt from Items by Render; a card's copy button reaches CopyClicked with its row id.
    /// </summary>
    public class KanbanBoardColumn : UserControl
    {
        private const int HeaderHeight = 44;

        private readonly Panel header;
        private readonly Label lblTitle;
        private readonly Label lblCount;
        private readonly Button btnAdd;
        private readonly FlowLayoutPanel body;
        private BoardColumnItem boardColumn;

        /// <summary>Raised with the card's RowID when the copy action of a card is used.</summary>
        public Action<long, KanbanBoardCell> CopyClicked;

        public KanbanBoardColumn()
        {
            DoubleBuffered = true;
            Size = new Size(260, 400);

            header = new Panel { Dock = DockStyle.Top, Height = HeaderHeight, Padding = new Padding(10, 8, 6, 6) };
            lblTitle = new Label
            {
                Dock = DockStyle.Fill,
                Font = new Font("Segoe UI Semibold", 10.5f, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleLeft,
                AutoEllipsis = true
            };
            lblCount = new Label
            {
                Dock = DockStyle.Right,
                Width = 36,
                Font = new Font("Segoe UI Semibold", 9f),
                TextAlign = ContentAlignment.MiddleCenter,
                ForeColor = Color.FromArgb(71, 85, 105)
            };
            btnAdd = new Button
            {
                Dock = DockStyle.Right,
                Width = 28,
                Text = "+",
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand,
                TabStop = false,
                Visible = false
            };
            btnAdd.FlatAppearance.BorderSize = 0;
            btnAdd.Click += (s, e) => boardColumn?.AddNew?.Invoke(boardColumn);
            header.Controls.Add(lblTitle);
            header.Controls.Add(lblCount);
            header.Controls.Add(btnAdd);

            body = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                AutoScroll = true,
                Padding = new Padding(6, 4, 6, 6)
            };
            body.SizeChanged += (s, e) => FitCards();

            Controls.Add(body);
            Controls.Add(header);
        }

        /// <summary>The status this column shows.</summary>
        public BoardColumnItem BoardColumn
        {
            get => boardColumn;
            set
            {
                boardColumn = value;
                lblTitle.Text = value?.Title ?? value?.Status ?? string.Empty;
                lblTitle.ForeColor = BoardColor;
                btnAdd.Visible = value?.AddNew != null;
                body.BackColor = value != null ? value.BackgroundColor : BackColor;
                UpdateCount();
                Invalidate();
            }
        }

        /// <summary>Accent colour of the column and its cards (the status colour).</summary>
        public Color BoardColor => boardColumn?.StatusColor ?? Color.DodgerBlue;

        public int CellCount => body.Controls.OfType<KanbanBoardCell>().Count();

        /// <summary>Rebuilds the cards from BoardColumnItem.Items, in list order.</summary>
        public void Render()
        {
            body.SuspendLayout();
            try
            {
                foreach (var cell in body.Controls.OfType<KanbanBoardCell>().ToList())
                {
                    body.Controls.Remove(cell);
                    cell.Dispose();
                }
                if (boardColumn?.Items != null)
                {
                    foreach (var item in boardColumn.Items.ToList())
                        CreateCell(item);
                }
            }
            finally
            {
                body.ResumeLayout(true);
            }
            UpdateCount();
        }

        private KanbanBoardCell CreateCell(BoardCellItem cellItem)
        {
            var cell = new KanbanBoardCell
            {
                BoardColumn = this,
                Margin = new Padding(0, 0, 0, 8)
            };
            cell.Width = CardWidth();
            cell.CellItem = cellItem;
            cell.CopyClick = item => CopyClicked?.Invoke(item?.RowID ?? 0, cell);
            body.Controls.Add(cell);
            return cell;
        }

        public KanbanBoardCell AddCellItem(BoardCellItem cellItem)
        {
            var cell = CreateCell(cellItem);
            if (boardColumn != null && cellItem != null)
            {
                if (boardColumn.Items == null) boardColumn.Items = new System.Collections.Generic.List<BoardCellItem>();
                if (!boardColumn.Items.Contains(cellItem)) boardColumn.Items.Add(cellItem);
            }
            UpdateCount();
            return cell;
        }

        public void RemoveCell(KanbanBoardCell cell, BoardCellItem cellItem)
        {
            if (cell != null && body.Controls.Contains(cell))
            {
                body.Controls.Remove(cell);
                cell.Dispose();
            }
            if (cellItem != null)
                boardColumn?.Items?.Remove(cellItem);
            UpdateCount();
        }

        private int CardWidth()
        {
            int scroll = body.VerticalScroll.Visible ? SystemInformation.VerticalScrollBarWidth : 0;
            return Math.Max(60, body.ClientSize.Width - body.Padding.Horizontal - scroll);
        }

        private void FitCards()
        {
            int w = CardWidth();
            foreach (var cell in body.Controls.OfType<KanbanBoardCell>())
            {
                if (cell.Width != w)
                {
                    cell.Width = w;
                    cell.Render();
                }
            }
        }

        private void UpdateCount()
        {
            lblCount.Text = CellCount.ToString();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var brush = new SolidBrush(BoardColor))
                e.Graphics.FillRectangle(brush, 0, 0, Width, 3);
        }
    }
}
