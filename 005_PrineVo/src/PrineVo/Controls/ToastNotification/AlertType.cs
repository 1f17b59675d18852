/*
 * Toast notification kinds; Success is 0, so it is default.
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
}
