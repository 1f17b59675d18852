namespace PrineVo
{
    /// <summary>
    /// Marker for forms that open as a tab of the main window (like reports, lists and vouchers)
    /// instead of as a separate window; MainUI and MainUtil test for it when a form is opened.
    /// </summary>
    public interface IFormAddTap
    {
    }
}
