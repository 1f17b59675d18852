namespace PrineVo.Home.Models
{
    /// <summary>
    /// Grid is 0, so an unset kind reads as Grid.
    /// </summary>
    public enum WidgetKind
    {
        Grid,
        List,
        KpiCards,
        // Table and DataGrid load a DataTable like Grid; Summary loads items like List
        Table = Grid, DataGrid = Grid,
        Summary
    }
}
