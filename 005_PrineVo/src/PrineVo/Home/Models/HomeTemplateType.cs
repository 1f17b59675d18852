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
        ThuChi
    }
}
