namespace PrineVo
{
    /// <summary>
    /// How the grids offer column filters: Default is the grid's own filter row, Custom the
    /// program's filter editors. GridOptions.filterMode holds the choice for all grids.
    /// </summary>
    public enum AllowFiltering
    {
        Default,
        Custom
    }
}
