/*
 * Names the five states a download can be in within the auto-update code.
 */
namespace PrineVo.AutoUpdate
{
    public enum DownloadState
    {
        NORMAl,
        RUNNING,
        FINISHED,
        CANCEL,
        ERROR
    }
}
