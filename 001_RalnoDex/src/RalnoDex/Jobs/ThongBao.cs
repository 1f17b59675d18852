/*
 * FluentScheduler job whose Schedule hook and Execute step both first check AppTypes.IsPos and
 * return when it is false.
 */
using TalriRo;
using FluentScheduler;


namespace RalnoDex.Jobs
{
    public class ThongBao : IJob
    {
        public static void Schedule(Registry registry)
        {
            if (!AppTypes.IsPos)
                return;
        }

        public void Execute()
        {
            if (!AppTypes.IsPos)
                return;
        }
    }
}
