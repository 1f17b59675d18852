// The scheduler's CleanUpJob, started by Tasks.Run: clears the temporary files the program leaves
// in TypeLoader.TempDir (report PDFs, e-mail report exports).
using System;
using System.IO;
using FluentScheduler;
using NLog;
using PrineVo;

namespace RalnoDex.Jobs
{
    /// <summary>
    /// Once a day, deletes temporary files older than KeepDays from the program's temp folder, and
    /// the folders left empty. Files still in use are skipped.
    /// </summary>
    public class CleanUpJob : IJob
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        public const int KeepDays = 3;

        public static void Schedule(Registry registry)
        {
            registry.Schedule(new CleanUpJob()).WithName("CleanUp")
                .NonReentrant()
                .ToRunNow().AndEvery(1).Days().DelayFor(10).Minutes();
        }

        public void Execute()
        {
            string dir = TypeLoader.TempDir;
            DateTime before = DateTime.Now.AddDays(-KeepDays);
            int deleted = Clean(new DirectoryInfo(dir), before);
            if (deleted > 0)
                log.Info("CleanUp: {0} temporary files older than {1} days deleted from {2}", deleted, KeepDays, dir);
        }

        private static int Clean(DirectoryInfo folder, DateTime before)
        {
            int deleted = 0;
            foreach (DirectoryInfo sub in folder.GetDirectories())
            {
                deleted += Clean(sub, before);
                try
                {
                    if (sub.GetFileSystemInfos().Length == 0 && sub.LastWriteTime < before) sub.Delete();
                }
                catch (Exception ex) { log.Debug("CleanUp: {0}: {1}", sub.FullName, ex.Message); }
            }
            foreach (FileInfo file in folder.GetFiles())
            {
                if (file.LastWriteTime >= before) continue;
                try
                {
                    file.Delete();
                    deleted++;
                }
                catch (Exception ex) { log.Debug("CleanUp: {0}: {1}", file.FullName, ex.Message); }
            }
            return deleted;
        }
    }
}
