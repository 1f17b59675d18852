/*
 * Lists the schedulable jobs, pairing each definition with a factory that creates a new job
 * instance and a predicate saying whether this application may run it. Six entries require
 * AppTypes.IsPos, and KhoaSo also needs ThamSoHeThong.AutoKhoaSo. TinhGiaVon can run anywhere.
 */
using TalriRo;
using PrineVo;
using System;

namespace RalnoDex.Jobs
{
    internal sealed class JobRegistration
    {
        public JobDefinition Definition;
        public Func<BaseLockedJob> CreateJob;
        /// <summary>
        /// Because this is a delegate, values such as AutoKhoaSo are read each time it is called,
        /// not when the array is built.
        /// </summary>
        public Func<bool> CanRunHere;
    }

    internal static class JobRegistrations
    {
        internal static readonly JobRegistration[] All =
        {
            new JobRegistration { Definition = JobDefinitions.GhiSo, CreateJob = () => new GhiSoJob(), CanRunHere = () => AppTypes.IsPos },
            new JobRegistration { Definition = JobDefinitions.AuditGhiSo, CreateJob = () => new GhiSoStartupJob(), CanRunHere = () => AppTypes.IsPos },
            new JobRegistration { Definition = JobDefinitions.TinhGiaVon, CreateJob = () => new TinhGiaVonJob(), CanRunHere = () => true },
            new JobRegistration { Definition = JobDefinitions.KhoaSo, CreateJob = () => new KhoaSoJob(), CanRunHere = () => AppTypes.IsPos && ThamSoHeThong.AutoKhoaSo },
            new JobRegistration { Definition = JobDefinitions.UpdateGiaRecent, CreateJob = () => new UpdateGiaGanNhat(), CanRunHere = () => AppTypes.IsPos },
            new JobRegistration { Definition = JobDefinitions.S10TSoSach, CreateJob = () => new UpdateS10TSoSach(), CanRunHere = () => AppTypes.IsPos },
            new JobRegistration { Definition = JobDefinitions.KetChuyenKho, CreateJob = () => new KetChuyenKhoJob(), CanRunHere = () => AppTypes.IsPos }
        };
    }
}
