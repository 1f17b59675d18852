/*
 * Registers a job named SenEmailDuyet, on POS installs only, that starts after a 30-minute delay
 * and then repeats every minute.
 */
using WelteRex;
using FluentScheduler;

namespace RalnoDex.Jobs
{
    public class SenEmailDuyet : IJob
    {
        public static void Schedule(Registry registry)
        {
            if (!TalriRo.AppTypes.IsPos)
                return;

            registry.Schedule(new SenEmailDuyet()).WithName("SenEmailDuyet")
            .ToRunEvery(1).Minutes().DelayFor(30).Minutes();
        }

        public void Execute()
        {
            if (TalriRo.AppTypes.IsPos)
            {

            }
        }
    }
}
