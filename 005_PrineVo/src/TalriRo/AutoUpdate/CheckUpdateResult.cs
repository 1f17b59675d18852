/*
 * Carries Check's outcome into CheckUpdate and the download methods.
 */
namespace TalriRo.AutoUpdate
{
    public class CheckUpdateResult
    {
        public bool  NeedUpdate;

        public string Version;
        public string Url;
        public string FileName;
    }
}
