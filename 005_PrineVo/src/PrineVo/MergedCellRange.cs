namespace PrineVo
{
    /// <summary>
    /// Block of equal cells that FlatGrid draws as one merged cell (FlatGrid.GetMergedRange).
    /// StartCol and EndCol are Columns indices (FlatCellRange holds display indices); a single
    /// cell has StartRow == EndRow and StartCol == EndCol and is not merged.
    /// </summary>
    public struct MergedCellRange
    {
        public int StartRow { get; set; }
        public int EndRow { get; set; }
        public int StartCol { get; set; }
        public int EndCol { get; set; }

        /// <summary>The range covers more than one cell.</summary>
        public bool IsMerged => StartRow != EndRow || StartCol != EndCol;

        public bool Contains(int row, int col) => row >= StartRow && row <= EndRow && col >= StartCol && col <= EndCol;

        public override string ToString() => $"({StartRow},{StartCol})-({EndRow},{EndCol})";
    }
}
