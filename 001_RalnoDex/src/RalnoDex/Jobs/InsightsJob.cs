/*
 * Runs every five minutes to restart the insights schedule when its status is false, then shows
 * the status on the scheduler form; when insights are disabled, the job is neither registered nor
 * run.
 */
using RenneNia;
using FluentScheduler;

namespace RalnoDex.Jobs
{
    public class InsightsJob : IJob
    {
        public static void Schedule(Registry registry)
        {
            if (InsightsService.Disabled)
                return;

            registry.Schedule(new InsightsJob()).WithName("RunInsightsSchedule").ToRunEvery(5).Minutes();
        }

        public void Execute()
        {
            if (InsightsService.Disabled)
                return;

            if (InsightsService.Status == false)
            {
                InsightsService.RunSchedule();
            }
            var form = SchedulerManager.form;
            if (form != null)
            {
                // Status is read here, before Invoke, so the form shows the value seen on this
                // thread, not one read later on the UI thread.
                var online = InsightsService.Status;
                form.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    form.SetStatus(online);
                }));
            }
        }
    }
}
