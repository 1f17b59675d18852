/*
 * Describes one database entry; its archive path is derived as DbName plus ".7z" inside
 * GlobalEnv.DbSourcesDir.
 */
using TalriRo;
using System.IO;

namespace PrineVo
{
    internal class AppDbInfo
    {
        public string Title { get; set; }
        public string DbName { get; set; }
        public string SoftType { get; set; }
        public string LocalMdfFile { get; set; }
        public string LocalZipFile { get => Path.Combine(GlobalEnv.DbSourcesDir, DbName + ".7z"); }
    }
}
