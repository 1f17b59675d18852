/*
 * Kinds of toast alert and the six screen positions where a toast can appear.
 */
namespace PrineVo.Controls.ToastNotification
{
    public enum AlertType
    {
        Success,
        Warning,
        Error,
        Info, 
        Question
    }
    public enum NotificationPosition
    {
        TopCenter,
        BottomCenter,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    }
}
