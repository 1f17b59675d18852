/*
 * Enums for the kind of toast notification and the screen corner or edge where it appears.
 */
namespace PrineVo.Controls.ToastNotification
{
    public enum AlertType
    {
        Success, Warning, Error, Info, Question
    }

    public enum NotificationPosition
    {
        TopCenter, BottomCenter, TopLeft, TopRight, BottomLeft, BottomRight
    }
}
