/*
 * Keeps a local LiteDB cache of sales order headers from S04T_DonDatHangBan_Info and feeds them to
 * a grid. GetSyncSql builds the pull query: it joins each order to the sync table on ID1 = PID to
 * read its Version, and appends the context's offset clause. ApplyCustomGridFilters narrows the
 * cached rows by cancel flag, a date range and an optional customer. EnrichGridRows then attaches
 * customer, staff and status objects to the rows it is given.
 */
using PrineVo;
using PrineVo.Sync;
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvteRo.DataSync
{
    public class SyncDonHangBan : SyncAdapter<RowDonHangBan>
    {
        /// <summary>
        /// Hides the base Self and casts the shared self instance to this type.
        /// </summary>
        public static new SyncDonHangBan Self => (SyncDonHangBan)self;
        public SyncDonHangBan() : base("S04T_DonDatHangBan_Info", "ID1") { }

        public override string GetSyncSql(SyncContext ctx)
        {
            string sql = @"SELECT ID1, ID2, TenHD, NgayLap, 
NgayGiao, MaNVLap, MaNVKD, MaKH, DiaChi, DienThoai, 
GhiChu, ThueSuat, TienThue, TienHang, TongTien, 
TienCoc, Huy, MaBG, DcGiaoHang
,MaKho, ID1Ref, ID2Ref, LoaiCT, TrangThaiCT, MaCNBP
, NVGiaoHang, NguoiLienHe, MaKHTT,
NgayTT, TienCKMaster, CK, TienCK, MaTien, 
TyGia, MaXe, AutoGHang, NgayHT,s.Version
FROM S04T_DonDatHangBan_Info a WITH(NOLOCK) 
 INNER JOIN " + SyncTableName + " s on a.ID1=s.PID " + GetSqlOffset(ctx);
            return sql;
        }

        protected override ILiteQueryable<RowDonHangBan> ApplyCustomGridFilters(ILiteQueryable<RowDonHangBan> query, LoadGridContext ctx)
        {
            var tuNgay = ctx.TuNgay;
            var denNgay = ctx.DenNgay;
            // The cancel flag is always matched, so cancelled and active orders never appear in
            // the same load.
            query = query.Where(x => x.Huy == ctx.Huy);
            // @Type 2 filters on the creation date NgayLap, and any other value filters on the
            // delivery date NgayGiao; both bounds are inclusive.
            if (ctx.IntParam("@Type") == 2)
            {
                query = query.Where(x => x.NgayLap >= tuNgay && x.NgayLap <= denNgay);
            }
            else
            {
                query = query.Where(x => x.NgayGiao >= tuNgay && x.NgayGiao <= denNgay);
            }

            var makh = ctx.MaKH;
            // A null or empty customer code adds no filter, so orders for every customer are
            // returned.
            if (!string.IsNullOrEmpty(makh))
            {
                query = query.Where(x => x.MaKH == makh);
            }
            return query;
        }

        protected override IEnumerable<RowDonHangBan> EnrichGridRows(IEnumerable<RowDonHangBan> rows, LoadGridContext ctx)
        {
            // The customer, salesperson and creator codes are all looked up by MaKH in the
            // customer cache. ToList materialises the rows so that the status loop below changes
            // the same objects that are returned.
            var orders = EnrichReferencesById(
                rows,
                SyncKhachHang.Self.Collection,
                reference => reference.MaKH,
                Reference<RowKhachHang>(row => row.MaKH, (row, reference) => row.RefKhachHang = reference),
                Reference<RowKhachHang>(row => row.MaNVKD, (row, reference) => row.RefNVKD = reference),
                Reference<RowKhachHang>(row => row.MaNVLap, (row, reference) => row.RefNVLap = reference)).ToList();

            // Status labels are the system-list entries of type cboTrangThaiCT in the sales-order
            // group, keyed by ListCode.
            var statusTypes = ToReferenceDictionary(
                SyncSysList.Self.Collection.Query().Where(x => x.ListType == "cboTrangThaiCT" && x.Nhom == VCTypes.DonHangBan).ToList(),
                status => status.ListCode);

            foreach (var order in orders)
            {
                // Empty status codes are skipped. On a miss, TryGetValue writes the default value
                // into RefSysList.
                if (!string.IsNullOrEmpty(order.TrangThaiCT)) statusTypes.TryGetValue(order.TrangThaiCT, out order.RefSysList);
            }

            return orders;
        }
    }
}
