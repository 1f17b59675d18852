/*
 * Stages of an update download: normal, running, finished, cancelled or error.
 */
namespace TalriRo.AutoUpdate
{
    public enum DownloadState { NORMAl, RUNNING, FINISHED, CANCEL, ERROR }
}
