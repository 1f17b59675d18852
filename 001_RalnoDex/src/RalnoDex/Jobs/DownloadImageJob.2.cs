using WelteRex;
using PrineVo;
using FastReport;
using FluentScheduler;
using NLog;

namespace RalnoDex.Jobs
{
    /// <summary>
    /// Job tải hình vật tư/hàng hóa từ hỉnh hóa dần lên docsvr/attachment
    /// </summary>
    public class DownloadImageJob : IJob
    {
        public static void Schedule(Registry registry)
        {
            if (PrineVo.ThamSoHeThong.IsRemoteFile)
            {
                // Runs at once, then hourly, and only when attachments are stored remotely.
                registry.Schedule(new DownloadImageJob()).WithName("DownloadImage")
                    .ToRunNow().AndEvery(60).Minutes().DelayFor(5).Seconds();
            }
        }

        public void Execute()
        {
            AttachmentFactory.MigrateDownloads();
        }

    }
}
