/*
 * Version window (OffsetMin, OffsetMax] and full-pull flag for one sync run.
 */
namespace PrineVo.Sync
{
    public class SyncContext
    {
        public long OffsetMin { get; set; }
        public long OffsetMax { get; set; }
        public bool IsFullPull { get; set; }
    }
}
