/*
 * Grid data load outcome; Success is 0, so it is default.
 */
namespace PrineVo.Sync
{
    public enum GridDataLoadStatus
    {
        Success,
        Unavailable,
        Failed
    }
}
