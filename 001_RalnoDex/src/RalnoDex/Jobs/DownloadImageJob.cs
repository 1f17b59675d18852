/*
 * Registers a background job only when ThamSoHeThong.IsRemoteFile is true; each run calls
 * AttachmentFactory.MigrateDownloads, with the first run delayed five seconds and later runs every
 * 30 minutes.
 */
using TalriRo;
using PrineVo;
using FluentScheduler;

namespace RalnoDex.Jobs
{
    public class DownloadImageJob : IJob
    {
        public static void Schedule(Registry registry)
        {
            if (ThamSoHeThong.IsRemoteFile)
            {
                registry.Schedule(new DownloadImageJob())
                    .WithName("DownloadImage")
                    .ToRunNow()
                    .AndEvery(30).Minutes()
                    .DelayFor(5).Seconds();
            }
        }

        public void Execute()
        {
            AttachmentFactory.MigrateDownloads();
        }

    }
}
