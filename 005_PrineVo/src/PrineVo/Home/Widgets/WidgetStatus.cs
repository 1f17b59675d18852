/*
 * Internal widget display states; None is 0, so it is default.
 */
namespace PrineVo.Home.Widgets
{
    internal enum WidgetStatus
    {
        None,
        Loading,
        Empty,
        Error,
        NoPermission
    }
}
