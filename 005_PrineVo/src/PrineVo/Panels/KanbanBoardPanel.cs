/*
 * Lays out kanban columns left to right in one scrolling row, one column control per
 * BoardColumnItem. Load rebuilds the columns and names each control "col_" plus its status, and
 * that name is how cells are later routed. GetColumnKey picks a cell's key, from ColumnKeySelector
 * or else its Status. AddCell, MoveCell and RemoveCell then find the matching column and pass the
 * work to it.
 */
using PrineVo.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Panels
{
    [ToolboxItem(false)]
    public class KanbanBoardPanel : FlowLayoutPanel
    {
        public Dictionary<string, BoardColumnItem> DicColumns = new Dictionary<string, BoardColumnItem>();
        private System.ComponentModel.IContainer components = null;

        public KanbanBoardPanel()
        {
            InitializeComponent();//Used to design.
            AutoScroll = true;
            WrapContents = false;
            FlowDirection = FlowDirection.LeftToRight;
            BackColor = Color.White;
            Padding = new Padding(6);
            SizeChanged += KanbanBoardPanel_SizeChanged;
        }

        /// <summary>
        /// Stretches every child to the panel's height, minus the padding and 4 pixels, with a
        /// minimum of 100. For a 548-pixel client area with Padding 6, each child becomes 532
        /// pixels tall.
        /// </summary>
        private void KanbanBoardPanel_SizeChanged(object sender, EventArgs e)
        {
            foreach (Control c in Controls)
            {
                c.Height = Math.Max(
                    100,
                    ClientSize.Height - Padding.Vertical - 4);
            }
        }
        /// <summary>
        /// Keeps the caller's dictionary itself rather than a copy. It replaces every existing
        /// column control, then adds one new column per value, in the dictionary's enumeration
        /// order.
        /// </summary>
        public void Load(Dictionary<string, BoardColumnItem> dic)
        {
            DicColumns = dic;

            SuspendLayout();
            try
            {
                // ToList takes a snapshot first, because Controls cannot change while it is being
                // enumerated.
                foreach (var old in Controls.OfType<KanbanBoardColumn>().ToList())
                {
                    Controls.Remove(old);
                    old.Dispose();
                }

                foreach (var item in DicColumns.Values)
                {
                    var col = new KanbanBoardColumn();
                    // FindColumn depends on this name. A null Status produces "col_", which is
                    // also the key that GetColumnKey's empty result maps to.
                    col.Name = "col_" + item.Status;
                    col.Tag = item;

                    // Links the data item and the control in both directions.
                    item.BoardColumn = col;

                    col.BoardColumn = item;
                    // Width is at least 230 pixels. Height follows the same rule as the
                    // SizeChanged handler.
                    col.Size = new Size(Math.Max(230, ColumnWidth),
                        Math.Max(100, ClientSize.Height - Padding.Vertical - 4));
                    col.Margin = new Padding(5, 2, 5, 2);
                    col.BackColor = BackColor;
                    // Goes through OnCopyClicked, which reads the panel's CopyClicked each time it
                    // is called. A handler assigned after Load therefore still receives the
                    // events.
                    col.CopyClicked = OnCopyClicked;
                    Controls.Add(col);
                }
            }
            finally
            {
                // Runs in finally, so scrolling resets to the start and layout resumes even if
                // building a column throws.
                AutoScrollPosition = new Point(0, 0);
                ResumeLayout(true);
                PerformLayout();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Func<BoardCellItem, string> ColumnKeySelector { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, CodeNameItem> StatusItems { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowStatusOnCell { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICollection<string> DoneStatuses { get; set; }
        public int ColumnWidth { get; set; }
        public Action<long, KanbanBoardCell> CopyClicked;

        /// <summary>
        /// Returns "" for a null cell or a null key, so it never returns null.
        /// </summary>
        public string GetColumnKey(BoardCellItem cellItem)
        {
            if (cellItem == null)
                return "";

            string key =
                ColumnKeySelector != null
                ? ColumnKeySelector(cellItem)
                : cellItem.Status;

            return key ?? "";
        }
        public KanbanBoardCell AddCell(BoardCellItem cellItem)
        {
            // A key with no matching column falls back to the first column. The method returns
            // null only when the panel has no columns.
            var column = FindColumnOrDefault(GetColumnKey(cellItem));

            if (column == null)
                return null;

            var cell = column.AddCellItem(cellItem);
            cell.BoardColumn = column;

            return cell;
        }
        public KanbanBoardCell MoveCell(
            KanbanBoardCell cell,
            BoardCellItem newCellItem)
        {
            // The old column comes from the cell's own link first. The key lookup is a fallback
            // and, unlike AddCell, does not fall back to the first column.
            var oldCellItem = cell.Tag as BoardCellItem;

            var oldColumn =
                cell.BoardColumn ??
                FindColumn(GetColumnKey(oldCellItem));

            // The new card is added before the old one is removed. If the panel has no columns,
            // newCell is null but the old card is still removed.
            var newCell = AddCell(newCellItem);

            if (oldColumn != null && oldCellItem != null)
            {
                oldColumn.RemoveCell(cell, oldCellItem);
            }

            return newCell;
        }

        public void RemoveCell(
            KanbanBoardCell cell,
            BoardCellItem cellItem)
        {
            // Uses an exact key match and does nothing when no column is found.
            var column =
                cell.BoardColumn ??
                FindColumn(GetColumnKey(cellItem));

            if (column == null)
                return;

            column.RemoveCell(cell, cellItem);
        }

        private KanbanBoardColumn FindColumn(string key)
        {
            // Only direct children are searched. If several have the same name, the first match is
            // used.
            var controls = Controls.Find("col_" + key, false);

            return controls.Length == 0
                ? null
                : (KanbanBoardColumn)controls[0];
        }

        private KanbanBoardColumn FindColumnOrDefault(string key)
        {
            return FindColumn(key)
                ?? Controls
                    .OfType<KanbanBoardColumn>()
                    .FirstOrDefault();
        }
        private void OnCopyClicked(long rowId, KanbanBoardCell e)
        {
            CopyClicked?.Invoke(rowId, e);
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // KanbanBoard
            // 
            this.Size = new Size(944, 548);
            ResumeLayout(false);

        }

        #endregion
    }
}
