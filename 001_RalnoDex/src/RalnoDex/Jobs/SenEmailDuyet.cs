/*
 * Implements the FluentScheduler IJob interface; both Schedule and Execute first check
 * AppTypes.IsPos and return when it is false.
 */
using TalriRo;
using PrineVo;
using FluentScheduler;
using System.Net.Mail;
using System.Net.Mime;

namespace RalnoDex.Jobs
{
    public class SenEmailDuyet : IJob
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
