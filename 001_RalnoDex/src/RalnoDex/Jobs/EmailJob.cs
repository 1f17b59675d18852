// The scheduler's EmailJob: started by Tasks.Run, runs AutoEmailReport.EmailReportService.RunSchedule.
using FluentScheduler;
using RalnoDex.AutoEmailReport;

namespace RalnoDex.Jobs
{
    /// <summary>
    /// Polls the e-mail report setting every minute. RunSchedule itself decides whether to send:
    /// enabled, past the configured time of day, and not yet sent today.
    /// </summary>
    public class EmailJob : IJob
    {
        public static void Schedule(Registry registry)
        {
            registry.Schedule(new EmailJob()).WithName("EmailReport")
                .NonReentrant()
                .ToRunNow().AndEvery(1).Minutes().DelayFor(1).Minutes();
        }

        public void Execute()
        {
            EmailReportService.RunSchedule();
        }
    }
}
