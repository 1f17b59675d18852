/*
 * Declares grid load outcomes and the sync adapter contracts. IRowAdapter extends ISyncAdapter
 * with a row total and a flag that shows a sync is in progress.
 */
using C1.Win.C1FlexGrid;
using System.Windows.Forms;

namespace PrineVo.Sync
{
    public enum GridDataLoadStatus
    {
        Success,
        Unavailable,
        Failed
    }

    public interface IRowAdapter : ISyncAdapter
    {
        int Total { get; }
        bool IsSyncing { get; }
    }

    public interface ISyncAdapter
    {
        EntityTableType EntityType { get; }
        bool AllowSync { get; }
        LocalTopic Local { get; }
        bool EnsureSchema();
        void Clean();
        void SyncNow();
    }
}
