namespace PrineVo.Home.Models
{
    /// <summary>
    /// Grid is 0, so an unset kind reads as Grid.
    /// </summary>
    public enum WidgetKind
    {
        Grid,
        List,
        KpiCards
    }
}
