namespace PrineVo
{
    public partial class FlatGrid
    {
        /// <summary>Index of the first data row (the grid has no fixed rows above its data).</summary>
        public int FirstDataRow => ((IGridData)this).FirstDataRow;

        /// <summary>Whether <paramref name="row"/> shows a data row (not a new-row, group or total line).</summary>
        public bool IsDataRow(int row) => ((IGridData)this).IsDataRow(row);

        /// <summary>Name of the column of the current cell (empty when no cell is current).</summary>
        public string CurrentColName => ((IGridData)this).CurrentColName;
    }
}
