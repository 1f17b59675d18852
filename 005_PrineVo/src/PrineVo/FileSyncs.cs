/*
 * Places files in a local folder and a shared remote folder and keeps the two in step. SaveFile
 * copies one source file into the local folder and, when the roots differ, into the remote folder
 * too, returning the local path. LoadImage reads an image into an independent Bitmap or falls back
 * to a default. RunSyncFolders hands Utils.Run a job that syncs the report and image roots from
 * ThamSoHeThong through Syncs.Start. If asked, and the image roots differ, it then starts a Syncs
 * watcher on the image folders. Exceptions in these steps are logged instead of reaching the
 * caller.
 */
using TalriRo;
using TalriRo.FileSync;
using TalriRo.FileSync.BlinkSync;
using NLog;
using System.Drawing;
using System.IO;

namespace PrineVo
{
    public static class FileSyncs
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();


        /// <summary>
        /// Directories are created as needed, and each copy deletes its target first. A copy is
        /// skipped when the target path is the source itself, so saving a file already in place
        /// does not delete it. The local path is returned even when an exception was logged. For
        /// example, localDir "C:\img" with newFileName "a\b.png" returns "C:\img\a\b.png".
        /// </summary>
        public static string SaveFile(string remoteDir, string localDir, string srcFilePath, string newFileName)
        {
            var saveTo = Path.Combine(localDir, newFileName);
            try
            {
                Utils.File.CreateDirectory(Path.GetDirectoryName(saveTo));

                if (!saveTo.Equals(srcFilePath))
                {
                    Utils.File.Delete(saveTo);
                    Utils.File.Copy(srcFilePath, saveTo);
                }

                if (!StringUtils.IsEqual(remoteDir, localDir))
                {
                    var savePath = Path.Combine(remoteDir, newFileName);
                    Utils.File.CreateDirectory(new FileInfo(savePath).Directory.FullName);
                    if (!savePath.Equals(srcFilePath))
                    {
                        Utils.File.Delete(savePath);
                        Utils.File.Copy(srcFilePath, savePath);
                    }
                }
            }
            catch (System.Exception ex)
            {
                log.Error("SaveFile {0}", ex.Message, ex);
            }

            return saveTo;
        }

        /// <summary>
        /// Returns def when the file is missing or cannot be read as an image. Otherwise the result
        /// is a new Bitmap owned by the caller.
        /// </summary>
        public static Image LoadImage(string path, Image def = null)
        {
            if (!File.Exists(path))
            {
                return def;
            }

            try
            {
                // Image.FromStream needs its stream open for the image's lifetime. A copy is
                // returned so the bitmap does not depend on the disposed reader.
                using (var s = new StreamReader(path))
                using (var img = Image.FromStream(s.BaseStream))
                {
                    return new Bitmap(img);
                }
            }
            catch (System.Exception ex)
            {
                log.Error("Erorr load file {0}: {1}", path, ex.Message);
                return def;
            }
        }

        /// <summary>
        /// The report root is synced before the image root, so an exception in the first sync also
        /// skips the image sync. The watch step is in its own try and still runs. noCopy is true
        /// when the shared image root is empty or equal to the local one, and then no watcher is
        /// created.
        /// </summary>
        public static void RunSyncFolders(bool watch = true)
        {
            Utils.Run(() =>
            {
                try
                {
                    SyncFolder(ThamSoHeThong.SharedBaoCaoRoot, ThamSoHeThong.LocalBaoCaoRoot);
                    SyncFolder(ThamSoHeThong.SharedImageRoot, ThamSoHeThong.LocalImageRoot);
                }
                catch (System.Exception ex)
                {
                    log.Error("RunSyncFolders {0}", ex.Message, ex);
                }

                try
                {
                    var sharedImage = ThamSoHeThong.SharedImageRoot ?? "";
                    var localImage = ThamSoHeThong.LocalImageRoot ?? "";
                    var noCopy = sharedImage.IsEqual(localImage) || string.IsNullOrEmpty(sharedImage);
                    if (watch && !noCopy)
                    {
                        var syncs = new Syncs(ThamSoHeThong.SharedImageRoot, ThamSoHeThong.LocalImageRoot);
                        syncs.Watch();
                    }
                }
                catch (System.Exception ex)
                {
                    log.Error("Watch {0}", ex.Message, ex);
                }
            });
        }

        /// <summary>
        /// Returns without doing anything when remoteDir is empty, when it equals localDir by
        /// ordinal comparison, or when either folder does not exist. Errors from Syncs.Start are
        /// logged.
        /// </summary>
        private static void SyncFolder(string remoteDir, string localDir)
        {
            if (string.IsNullOrEmpty(remoteDir) || remoteDir.Equals(localDir))
            {
                return;
            }

            if (!Directory.Exists(remoteDir) || !Directory.Exists(localDir))
            {
                return;
            }

            var syncs = new Syncs(remoteDir, localDir);
            try
            {
                var res = syncs.Start();
            }
            catch (System.Exception ex)
            {
                log.Error("SyncFolder {0}", ex.Message, ex);
            }
        }
    }
}
