/*
 * Copies invoice header rows from S04T_HOADONBAN_INFO and prepares them for a grid. GetSyncSql
 * selects the header columns together with the sync table's Version, joined on ID1 = PID. When a
 * grid loads, rows can be filtered by customer group through @NhomKH. EnrichGridRows then fills
 * customer and staff references from the customer adapter, a status reference from the system list
 * and, optionally, a debt reference. The status and debt lookups are built through
 * GetSessionValue, which caches them in the @LoadSession object when one is supplied.
 */
using TalriRo;
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;
using PrineVo;
using PrineVo.Sync;

namespace EvteRo.DataSync
{

    public class SyncHoaDonSi : SyncAdapter<RowHoaDonSi>
    {
        public static SyncHoaDonSi Self { get => (SyncHoaDonSi)self; }
        public SyncHoaDonSi()
            : base("S04T_HOADONBAN_INFO", "ID1") { }

        /// <summary>
        /// SyncTableName comes from the base adapter, and the GetSqlOffset text is appended after
        /// the join condition.
        /// </summary>
        public override string GetSyncSql(SyncContext ctx)
        {
            return "" +
            "SELECT ID1, ID2, NgayLap, NgayHT, MaNVLap, MaNVKD, MaKH,MaKH2\n" +
            ", DiaChi, DienThoai\n" +
            ", LoaiCT, TrangThaiCT, SoHoaDon, SoSeri, NgayHoaDon, ThueSuat\n" +
            ", TienThue, CK, TienCK, TienHang, ChiPhi, TongTien, GhiChu, SiLe\n" +
            ", MaHopDong, Huy, STTien, TenKH, TienKhachDua, TienTraLai\n" +
            ", MaBG, MaKho, DcGiaoHang, NoCu,ID1Ref, ID2Ref, MaCNBP\n" +
            ", NVGiaoHang, MaDA, NguoiLienHe, TienCKMaster, MaKHTT, NgayTT,\n" +
            "MaXe, MaTien, TyGia, TienChuyenNo,s.Version\n" +
            "FROM S04T_HOADONBAN_INFO a WITH(NOLOCK)\n" +
$"INNER JOIN {SyncTableName} s on a.ID1=s.PID "
+ GetSqlOffset(ctx);
        }

        protected override bool RequiresPostGridFiltering(LoadGridContext ctx)
            => !string.IsNullOrEmpty(ctx.Param("@NhomKH").ToText(""));

        protected override IEnumerable<RowHoaDonSi> ApplyPostGridFilters(IEnumerable<RowHoaDonSi> rows, LoadGridContext ctx)
        {
            // Repeats the empty check and returns the rows unfiltered when no group is given.
            var groupId = ctx.Param("@NhomKH").ToText("");
            if (string.IsNullOrEmpty(groupId))
            {
                return rows;
            }

            // The set holds the group itself and its direct children, meaning groups whose
            // MaNhomCha equals groupId. Deeper levels are left out: for group G with child C and
            // grandchild D, only G and C are kept. Rows without a RefKhachHang are dropped.
            var groupIds = new HashSet<string>(
                SyncNhomKhachHang.Self.Collection.Query().Where(x => x.MaNhomCha == groupId || x.MaNhom == groupId).Select(x => x.MaNhom).ToList());

            return rows.Where(row => row.RefKhachHang != null && groupIds.Contains(row.RefKhachHang.NhomKH));
        }

        protected override IEnumerable<RowHoaDonSi> EnrichGridRows(IEnumerable<RowHoaDonSi> rows, LoadGridContext ctx)
        {
            // The session may be null; in that case GetSessionValue rebuilds each lookup on every
            // call.
            var loadSession = ctx.Param<LoadGridSession>("@LoadSession");

            // Statuses are limited to list type cboTrangThaiCT in group HDBanSi, keyed by
            // ListCode, and cached under HoaDonSi.TrangThaiCT.
            var dicStatuses = GetSessionValue(
                loadSession,
                "HoaDonSi.TrangThaiCT",
                () => ToReferenceDictionary(
                    SyncSysList.Self.Collection
                        .Query()
                        .Where(x => x.ListType == "cboTrangThaiCT" && x.Nhom == "HDBanSi")
                        .ToList(),
                    status => status.ListCode));

            // Debts are loaded for the context's TuNgay to DenNgay range and keyed by ID1, but
            // only when PosThietLap.BKHDS_HienThiCongNo is on. Otherwise an empty dictionary is
            // used.
            var dicDebts = PosThietLap.BKHDS_HienThiCongNo
                ? GetSessionValue(
                    loadSession,
                    "HoaDonSi.CNPhaiThu",
                    () => ToReferenceDictionary<RowCNPhaiThu>(
                        SyncCNPhaiThu.Find(ctx.TuNgay, ctx.DenNgay),
                        debt => debt.ID1))
                : new Dictionary<string, RowCNPhaiThu>();

            // MaKH, MaNVKD, MaNVLap and NVGiaoHang are each matched against the customer
            // collection by MaKH, and each match is written to its own Ref property.
            var enrichedRows = EnrichReferencesById(rows,
                SyncKhachHang.Self.Collection,
                reference => reference.MaKH,
                Reference<RowKhachHang>(row => row.MaKH, (row, reference) => row.RefKhachHang = reference),
                Reference<RowKhachHang>(row => row.MaNVKD, (row, reference) => row.RefNVKD = reference),
                Reference<RowKhachHang>(row => row.MaNVLap, (row, reference) => row.RefNVLap = reference),
                Reference<RowKhachHang>(row => row.NVGiaoHang, (row, reference) => row.RefNVGiaoHang = reference));

            foreach (var row in enrichedRows)
            {
                // An empty TrangThaiCT leaves RefSysList untouched. Otherwise out writes straight
                // into the row, so a missing key sets RefSysList to null.
                if (!string.IsNullOrEmpty(row.TrangThaiCT))
                    dicStatuses.TryGetValue(row.TrangThaiCT, out row.RefSysList);

                // Checked again inside the loop so the empty debt dictionary is never queried when
                // the setting is off.
                if (PosThietLap.BKHDS_HienThiCongNo)
                    dicDebts.TryGetValue(row.ID1, out row.RefCNPhaiThu);
            }

            return enrichedRows;
        }

        /// <summary>
        /// Without a session the factory runs on each call; with a session, GetOrAdd reuses the
        /// value stored under key.
        /// </summary>
        private static TValue GetSessionValue<TValue>(LoadGridSession session, string key, Func<TValue> valueFactory)
        {
            if (session == null)
                return valueFactory();

            return session.GetOrAdd(key, valueFactory);
        }
    }
}
