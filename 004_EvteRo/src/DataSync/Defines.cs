// EvteRo.DataSync.Defines, called by PosModuleConfig. It registers this folder's local-cache
// adapters with the sync manager, in the order the older view provider used (masters before the
// documents that reference them).
using PrineVo.Sync;

namespace EvteRo.DataSync
{
    public static class Defines
    {
        static readonly object sync = new object();
        static bool registered;

        /// <summary>
        /// Registers the adapters once per process; later calls do nothing.
        /// </summary>
        public static void Register()
        {
            lock (sync)
            {
                if (registered) return;
                registered = true;
            }
            SyncManager.AddAdapters(new SyncDvt(),
                new SyncNhomHang(),
                new SyncKhachHang(),
                new SyncNhomKhachHang(),
                new SyncGiaInfo(),
                new SyncKho(),
                new SyncMaBo(),
                new SyncLoaiGiaCong(),
                new SyncSysList(),
                new SyncHangHoa(),
                new SyncGia(),
                new SyncNhapXuatKho(),
                new SyncHoaDonSi(),
                new SyncDonHangBan(),
                new SyncHoaDonMua(),
                new SyncDonHangMua(),
                new SyncPhieuTraKH(),
                new SyncPhieuTraNCC(),
                new SyncThuChiTien());
        }
    }
}
