/*
 * Screen spot for toast notifications; TopCenter is 0, the default.
 */
namespace PrineVo.Controls.ToastNotification
{
    public enum NotificationPosition
    {
        TopCenter,
        BottomCenter,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
