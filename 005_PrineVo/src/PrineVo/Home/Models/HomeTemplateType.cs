namespace PrineVo.Home.Models
{
    /// <summary>
    /// Default is 0, so default(HomeTemplateType) is Default.
    /// </summary>
    public enum HomeTemplateType
    {
        Default,
        Admin,
        Sale,
        Kho,
        CongNo,
        ThuChi,
        // names the widget definitions use for the templates above
        Sales = Sale, Warehouse = Kho, Accounting = CongNo
    }
}
