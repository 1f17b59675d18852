using System.Threading.Tasks;

namespace PrineVo.Sync
{
    /// <summary>
    /// Row adapters add Total and IsSyncing on top of ISyncAdapter, and both are read-only.
    /// </summary>
    public interface IRowAdapter : ISyncAdapter
    {
        int Total { get; }

        /// <summary>
        /// Cờ internal. Đặt true trong suốt vòng đời của <see cref="ISyncAdapter.SyncNow"/>:
        /// từ đầu đến khi worker 2 phase hoàn tất (Hoàn Thành/Huỷ/Lỗi).
        /// Panel.cs tra cờ này thay vì Task.IsCompleted của InitAsync.
        /// Public để DashboardDebugManager đọc trực tiếp (skip adapter đang chạy).
        /// </summary>
        bool IsSyncing { get; }
    }
}
