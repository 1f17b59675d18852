using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using PrineVo.Controls.Grid;

namespace PrineVo.Controls.Grid
{
    /// <summary>
    /// Lớp vẽ Footer tổng hợp (SUM/AVG/...), nằm dưới cùng FlatGrid.
    /// Tự đồng bộ scroll ngang và độ rộng cột với FlatGrid gắn kèm.
    /// </summary>
    public class FlatGridFooter : System.Windows.Forms.Panel
    {
        /// <summary>
        /// Null until Attach is called and again after Detach; every handler and OnPaint depend on
        /// it.
        /// </summary>
        private FlatGrid grid;

        // Màu sắc footer lấy theo theme của grid
        private Color ThemeColor => grid != null ? grid.ThemeColor : SydaraTheme.Primary;
        private Color gridLineColor => SydaraTheme.Border;
        private Color footerBackColor => SydaraTheme.SummaryBack(ThemeColor);
        private Color footerForeColor => SydaraTheme.SummaryText;

        public FlatGrid Grid => grid;

        /// <summary>
        /// The initial height of 28 is a minimum; Attach raises it to the grid's row template
        /// height when that is taller.
        /// </summary>
        public FlatGridFooter()
        {
            // Đảm bảo vẽ mượt
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.Height = 28;
            // BackColor is fixed here while no grid is attached, so it always takes the Primary
            // fallback; OnPaint clears with the current theme colour instead.
            this.BackColor = footerBackColor;
            this.Font = new Font("Segoe UI", 9.5f, FontStyle.Bold);
            this.Dock = DockStyle.Bottom;
        }

        /// <summary>
        /// Liên kết Footer với Grid để đồng bộ dữ liệu
        /// </summary>
        public void Attach(FlatGrid targetGrid)
        {
            // Detaching first keeps handlers from staying on a previous grid. It also prevents
            // double subscription when the same grid is attached twice.
            if (grid != null)
            {
                Detach();
            }

            grid = targetGrid;

            // A null target leaves the footer detached, and OnPaint then draws nothing.
            if (grid != null)
            {
                // Đăng ký các sự kiện đồng bộ
                grid.Scroll += Grid_Scroll;
                grid.ColumnWidthChanged += Grid_ColumnChanged;
                grid.ColumnDisplayIndexChanged += Grid_ColumnChanged;
                grid.ColumnStateChanged += Grid_ColumnStateChanged;
                grid.Resize += Grid_Resize;
                grid.CellValueChanged += Grid_DataChanged;
                grid.RowsAdded += Grid_DataChanged;
                grid.RowsRemoved += Grid_DataChanged;
                grid.FormatApplied += Grid_DataChanged;

                // Cập nhật chiều cao theo RowTemplate
                this.Height = Math.Max(28, grid.RowTemplate.Height);
                this.Invalidate();
            }
        }

        /// <summary>
        /// Hủy liên kết
        /// </summary>
        public void Detach()
        {
            if (grid != null)
            {
                grid.Scroll -= Grid_Scroll;
                grid.ColumnWidthChanged -= Grid_ColumnChanged;
                grid.ColumnDisplayIndexChanged -= Grid_ColumnChanged;
                grid.ColumnStateChanged -= Grid_ColumnStateChanged;
                grid.Resize -= Grid_Resize;
                grid.CellValueChanged -= Grid_DataChanged;
                grid.RowsAdded -= Grid_DataChanged;
                grid.RowsRemoved -= Grid_DataChanged;
                grid.FormatApplied -= Grid_DataChanged;
                grid = null;
            }
        }

        private void Grid_Scroll(object sender, ScrollEventArgs e)
        {
            // Only horizontal scrolling shifts columns; vertical scrolling leaves the footer
            // unchanged.
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                this.Invalidate();
            }
        }

        private void Grid_ColumnChanged(object sender, DataGridViewColumnEventArgs e)
        {
            this.Invalidate();
        }

        private void Grid_ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e)
        {
            this.Invalidate();
        }

        private void Grid_Resize(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Footer text is read from the grid at paint time, so a repaint is all that is needed to
        /// refresh the totals.
        /// </summary>
        private void Grid_DataChanged(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // With no grid or no columns, not even the top border is drawn.
            if (grid == null || grid.Columns.Count == 0) return;

            Graphics g = e.Graphics;
            // Clearing with the theme colour on each paint picks up theme changes on the attached
            // grid.
            g.Clear(footerBackColor);

            // Vẽ đường viền trên đầu Footer
            using (Pen borderPen = new Pen(gridLineColor, 1))
            {
                g.DrawLine(borderPen, 0, 0, this.Width, 0);
            }

            int x = grid.RowHeadersVisible ? grid.RowHeadersWidth : 0;
            x -= grid.HorizontalScrollingOffset; // Dịch chuyển theo scroll ngang

            // Vẽ ô trống bên RowHeader và ký hiệu Sigma (∑)
            if (grid.RowHeadersVisible)
            {
                // The row-header cell is drawn at x = 0 and is not shifted by horizontal
                // scrolling.
                int rhWidth = grid.RowHeadersWidth;
                Rectangle rhRect = new Rectangle(0, 0, rhWidth, this.Height);
                using (Pen borderPen = new Pen(gridLineColor, 1))
                using (SolidBrush brush = new SolidBrush(footerForeColor))
                using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                {
                    g.DrawString("∑", this.Font, brush, rhRect, format);
                    g.DrawLine(borderPen, rhWidth - 1, 0, rhWidth - 1, this.Height);
                }
            }

            // Lấy danh sách cột và sắp xếp theo DisplayIndex
            List<DataGridViewColumn> sortedColumns = new List<DataGridViewColumn>();
            // Hidden columns are left out so they take no width. Sorting by DisplayIndex follows
            // the on-screen order after the user reorders columns, which the Columns collection
            // order does not.
            foreach (DataGridViewColumn col in grid.Columns)
            {
                if (col.Visible)
                    sortedColumns.Add(col);
            }
            sortedColumns.Sort((a, b) => a.DisplayIndex.CompareTo(b.DisplayIndex));

            // Tinh chỉnh vị trí X bắt đầu vẽ cột
            x = grid.RowHeadersVisible ? grid.RowHeadersWidth : 0;
            // With 41 px row headers and a scroll offset of 100, the first column starts at x =
            // -59.
            x -= grid.HorizontalScrollingOffset;

            using (Pen borderPen = new Pen(gridLineColor, 1))
            using (SolidBrush footerBrush = new SolidBrush(footerForeColor))
            {
                foreach (DataGridViewColumn col in sortedColumns)
                {
                    int colWidth = col.Width;

                    Rectangle cellRect = new Rectangle(x, 0, colWidth, this.Height);

                    // Vẽ nếu nằm trong vùng hiển thị
                    if (cellRect.Right > 0 && cellRect.Left < this.Width)
                    {
                        try
                        {
                            // Lấy text hiển thị của footer cho cột
                            string summaryText = grid.GetFooterDisplayText(col.Name);

                            // A column with no summary text still gets its separator line.
                            if (!string.IsNullOrEmpty(summaryText))
                            {
                                // Setup alignment and padding for drawing
                                StringFormat strFormat = new StringFormat()
                                {
                                    LineAlignment = StringAlignment.Center,
                                    Trimming = StringTrimming.EllipsisCharacter
                                };

                                // Căn phải cho số, căn giữa theo style cột, còn lại căn trái
                                if (col.DefaultCellStyle.Alignment == DataGridViewContentAlignment.MiddleRight ||
                                    col.ValueType == typeof(double) || col.ValueType == typeof(decimal))
                                {
                                    // double and decimal columns are right-aligned whatever their
                                    // style. Other value types follow only the column's style
                                    // alignment.
                                    strFormat.Alignment = StringAlignment.Far;
                                }
                                else if (col.DefaultCellStyle.Alignment == DataGridViewContentAlignment.MiddleCenter)
                                {
                                    strFormat.Alignment = StringAlignment.Center;
                                }
                                else
                                {
                                    strFormat.Alignment = StringAlignment.Near;
                                }

                                // Small padding cho đẹp
                                Rectangle textRect = new Rectangle(cellRect.Left + 6, cellRect.Top, cellRect.Width - 12, cellRect.Height);
                                // The text box is inset 6 px on each side, so a 100 px column
                                // gives an 88 px box.
                                g.DrawString(summaryText, this.Font, footerBrush, textRect, strFormat);
                            }
                        }
                        catch (Exception)
                        {
                            // bỏ qua lỗi khi vẽ footer của cột
                        }

                        // Kẻ line phân cách ở bên phải
                        g.DrawLine(borderPen, cellRect.Right - 1, 0, cellRect.Right - 1, this.Height);
                    }

                    // x advances for every visible column, drawn or not, so later columns stay
                    // aligned with the grid.
                    x += colWidth;
                }
            }
        }
    }

}
