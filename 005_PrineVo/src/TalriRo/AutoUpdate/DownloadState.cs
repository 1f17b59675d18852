/*
 * Enumerates download progress states and declares a parameterless show callback.
 */
namespace TalriRo.AutoUpdate
{
    public enum DownloadState
    {
        NORMAl = 0,RUNNING = 1,FINISHED = 2, CANCEL = 3,ERROR = 4
       
    }

    public delegate void ShowHandler();
}
