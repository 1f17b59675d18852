namespace PrineVo
{
    /// <summary>
    /// g["Col"]: the cell of the current row (Row) in the named column, read and written by the
    /// lookup handlers that fill a grid row from a pick.
    /// </summary>
    public partial class AdaGrid
    {
        public object this[string colName]
        {
            get => this[Row, colName];
            set => this[Row, colName] = value;
        }
    }
}
