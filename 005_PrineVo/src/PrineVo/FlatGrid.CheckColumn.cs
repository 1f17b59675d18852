using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo
{
    // Check column of FlatGrid: a bool column of the source table shown as a tick box in front
    // of the other columns (WithCheckColumn). Used by FlatGrid.PublicApi.cs, FlatGrid_Cell.cs
    // and the forms that use CheckedRows / CheckedChanged.
    public partial class FlatGrid
    {
        // Set while WriteCheck writes, so the table's ColumnChanged handler does not report the
        // same change a second time.
        private int checkWriting;

        /// <summary>Raised once after one or more rows were ticked or unticked.</summary>
        public event EventHandler CheckedChanged;

        /// <summary>Name of the check column; null while the grid has none.</summary>
        [Browsable(false)]
        public string CheckColumnName => checkColumnName;

        [Browsable(false)]
        public bool HasCheckColumn => !string.IsNullOrEmpty(checkColumnName);

        /// <summary>
        /// Shows a tick box column bound to <paramref name="colName"/>; the bool column is added
        /// to the source table when it lacks it.
        /// </summary>
        public FlatGrid WithCheckColumn(string colName = "Chon")
        {
            if (string.IsNullOrEmpty(colName)) return this;
            checkColumnName = colName;
            EnsureCheckDataColumn(Table);
            EnsureColumnsFromDataSource();
            ApplyCheckColumnLayout();
            MarkCheckHeaderDirty();
            return this;
        }

        public bool IsCheckColumn(DataGridViewColumn col)
        {
            return col != null && HasCheckColumn
                && (string.Equals(col.Name, checkColumnName, StringComparison.OrdinalIgnoreCase)
                    || Equals(col.Tag, CheckColumnMarker));
        }

        private bool IsCheckColumnIndex(int colIndex)
        {
            return colIndex >= 0 && colIndex < Columns.Count && IsCheckColumn(Columns[colIndex]);
        }

        private bool IsCheckedRow(DataRow row)
        {
            if (row == null || !HasCheckColumn) return false;
            if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached) return false;
            if (!row.Table.Columns.Contains(checkColumnName)) return false;
            object v = row[checkColumnName];
            if (v == null || v == DBNull.Value) return false;
            if (v is bool b) return b;
            return TalriRo.Fields.ToBool(v, false);
        }

        /// <summary>Writes the tick of one row; true when the stored value changed.</summary>
        private bool WriteCheck(DataRow row, bool value)
        {
            if (row == null || !HasCheckColumn) return false;
            if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached) return false;
            if (!row.Table.Columns.Contains(checkColumnName)) return false;
            if (IsCheckedRow(row) == value && row[checkColumnName] != DBNull.Value) return false;

            checkWriting++;
            try
            {
                row[checkColumnName] = value;
            }
            finally
            {
                checkWriting--;
            }
            return true;
        }

        private void MarkCheckHeaderDirty()
        {
            checkHeaderStateDirty = true;
            InvalidateCheckHeader();
        }

        private void InvalidateCheckHeader()
        {
            if (!IsHandleCreated || IsDisposed || !HasCheckColumn || !Columns.Contains(checkColumnName)) return;
            InvalidateCell(Columns[checkColumnName].Index, -1);
        }

        /// <summary>
        /// Adds the bool check column to the table when missing (existing rows get false) and
        /// follows the table's changes of that column.
        /// </summary>
        private void EnsureCheckDataColumn(DataTable table)
        {
            if (table == null || !HasCheckColumn) return;

            if (!table.Columns.Contains(checkColumnName))
            {
                var column = new DataColumn(checkColumnName, typeof(bool)) { DefaultValue = false };
                table.Columns.Add(column);
            }

            if (!ReferenceEquals(checkEventsTable, table))
            {
                if (checkEventsTable != null)
                    checkEventsTable.ColumnChanged -= CheckEventsTable_ColumnChanged;
                checkEventsTable = table;
                checkEventsTable.ColumnChanged += CheckEventsTable_ColumnChanged;
            }
        }

        // A tick written through the cell editor or by code straight into the DataRow.
        private void CheckEventsTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (checkWriting > 0 || checkBulkUpdate > 0 || IsDisposed) return;
            if (e.Column == null || !string.Equals(e.Column.ColumnName, checkColumnName, StringComparison.OrdinalIgnoreCase)) return;
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(AfterCheckChange));
                return;
            }
            AfterCheckChange();
        }

        /// <summary>The check column stays first, narrow, editable and not sortable.</summary>
        public void ApplyCheckColumnLayout()
        {
            if (!HasCheckColumn || !Columns.Contains(checkColumnName)) return;
            DataGridViewColumn col = Columns[checkColumnName];
            if (col.Tag == null) col.Tag = CheckColumnMarker;
            col.Visible = true;
            col.ReadOnly = false;
            col.HeaderText = string.Empty;
            col.SortMode = DataGridViewColumnSortMode.NotSortable;
            col.Resizable = DataGridViewTriState.False;
            col.Width = (int)(CheckColumnWidth * Dpi);
            col.DisplayIndex = 0;
            col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        /// <summary>The DataTable behind a DataSource value (table, view or binding source).</summary>
        private static DataTable TableOfSource(object source)
        {
            if (source is DataTable dt) return dt;
            if (source is DataView dv) return dv.Table;
            if (source is BindingSource bs)
            {
                if (bs.DataSource is DataTable bdt) return bdt;
                if (bs.DataSource is DataView bdv) return bdv.Table;
                if (bs.DataSource is DataSet bds && !string.IsNullOrEmpty(bs.DataMember) && bds.Tables.Contains(bs.DataMember))
                    return bds.Tables[bs.DataMember];
            }
            if (source is DataSet ds && ds.Tables.Count > 0) return ds.Tables[0];
            return null;
        }
    }
}
