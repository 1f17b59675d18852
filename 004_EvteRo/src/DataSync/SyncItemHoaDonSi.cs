/*
 * Syncs line items of S04T_HOADONBAN_ITEM and builds their grid rows. The incremental query joins
 * each item to the sync table by ID. Grid loading first filters in LiteDB on Huy and on optional
 * stored parameters. It then attaches invoice, product, RowKhachHang, RowDvt and RowKho references
 * from the other adapters' cached collections, and finally filters in memory on invoice presence,
 * date range and customer.
 */
using TalriRo;
using PrineVo;
using PrineVo.Sync;
using LiteDB;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace EvteRo.DataSync
{
    public class SyncItemHoaDonSi : SyncAdapter<RowItemHoaDonSi>
    {
        public static new SyncItemHoaDonSi Self => (SyncItemHoaDonSi)self;

        public SyncItemHoaDonSi():base("S04T_HOADONBAN_ITEM", "ID")
        { }
        public override string GetSyncSql(SyncContext ctx)
        {
            // The cast lets the numeric item ID be joined against PID as text, and s.Version is
            // carried along with every item row.
            return $@"SELECT a.*,s.Version FROM S04T_HOADONBAN_ITEM a WITH(NOLOCK)
INNER JOIN {SyncTableName} s on cast(a.ID as nvarchar)=s.PID {GetSqlOffset(ctx)}";
        }


 
        /// <summary>
        /// Returns true so post-grid filtering is requested; ApplyPostGridFilters depends on
        /// RefHoaDonSi, which only EnrichGridRows sets.
        /// </summary>
        protected override bool RequiresPostGridFiltering(LoadGridContext ctx)
        {
            return true;
        }

        protected override ILiteQueryable<RowItemHoaDonSi> ApplyCustomGridFilters(ILiteQueryable<RowItemHoaDonSi> query, LoadGridContext ctx)
        {
            // Only rows whose Huy equals the context flag pass, so cancelled and live items never
            // appear together in one grid.
            query = query.Where(x => x.Huy == ctx.Huy);
            query = AddStoredFilters(query, ctx);
            return query;
        }


        protected override IEnumerable<RowItemHoaDonSi> EnrichGridRows(IEnumerable<RowItemHoaDonSi> rows, LoadGridContext ctx)
        {
            // Both collections are read whole into dictionaries once per call, so each row is
            // matched by a dictionary lookup instead of a query per row.
            var invoiceMap = ToReferenceDictionary(SyncHoaDonSi.Self.Collection.Query().ToList(), invoice => invoice.ID1);
            var productMap = ToReferenceDictionary(SyncHangHoa.Self.Collection.Query().ToList(), product => product.MaHang);
            var materialized = rows.ToList();

            foreach (var row in materialized)
            {
                invoiceMap.TryGetValue(row.ID1, out var invoice);
                row.RefHoaDonSi = invoice;

                productMap.TryGetValue(row.MaHang, out var product);
                row.RefHangHoa = product;
            }

            // Four references are resolved against one collection keyed by MaKH: MaKH, MaNVKD,
            // MaNVLap and NVGiaoHang each fill their own Ref property.
            var results = EnrichReferencesById(
                materialized,
                SyncKhachHang.Self.Collection,
                reference => reference.MaKH,
                Reference<RowKhachHang>(row => row.MaKH, (row, reference) => row.RefKhachHang = reference),
                Reference<RowKhachHang>(row => row.MaNVKD, (row, reference) => row.RefNVKD = reference),
                Reference<RowKhachHang>(row => row.MaNVLap, (row, reference) => row.RefNVLap = reference),
                Reference<RowKhachHang>(row => row.NVGiaoHang, (row, reference) => row.RefNVGiaoHang = reference));
            // Units are resolved twice per row, from MaDVT and MaDVTCW, against the cached SyncDvt
            // collection.
            results = EnrichReferencesById(
                            results,
                            SyncDvt.Self.Collection,
                            reference => reference.MaDVT,
                            Reference<RowDvt>(row => row.MaDVT, (row, reference) => row.RefDVT = reference),
                            Reference<RowDvt>(row => row.MaDVTCW, (row, reference) => row.RefDVTCW = reference)
                        );
            results = EnrichReferencesById(
                results,
                SyncKho.Self.Collection,
                reference => reference.MaKho,
                Reference<RowKho>(row => row.MaKho, (row, reference) => row.RefKho = reference)
            );


            return results;
        }

        protected override IEnumerable<RowItemHoaDonSi> ApplyPostGridFilters(IEnumerable<RowItemHoaDonSi> rows, LoadGridContext ctx)
        {
            string maKH = ctx.MaKH;
            // Rows with no matching invoice are dropped, both NgayLap bounds are inclusive, and an
            // empty MaKH keeps every customer.
            return rows.Where(x => x.RefHoaDonSi != null && x.NgayLap >= ctx.TuNgay && x.NgayLap <= ctx.DenNgay && (string.IsNullOrEmpty(maKH) || x.MaKH == maKH));
        }

        private static ILiteQueryable<RowItemHoaDonSi> AddStoredFilters(ILiteQueryable<RowItemHoaDonSi> query, LoadGridContext ctx)
        {
            // Each stored parameter is optional: an empty value adds no condition, and a filled
            // one adds an exact match, so @MaKho 'K1' keeps only rows with MaKho 'K1'.
            string maKho = ctx.Param("@MaKho").ToText();
            string maNVLap = ctx.Param("@NVLP").ToText();
            string maNVKD = ctx.Param("@NVKD").ToText();
            string idLot = ctx.Param("@IdLot").ToText();
            if (!string.IsNullOrEmpty(maKho)) query = query.Where(x => x.MaKho == maKho);
            if (!string.IsNullOrEmpty(maNVLap)) query = query.Where(x => x.MaNVLap == maNVLap);
            if (!string.IsNullOrEmpty(maNVKD)) query = query.Where(x => x.MaNVKD == maNVKD);
            if (!string.IsNullOrEmpty(idLot)) query = query.Where(x => x.IdLot == idLot);
            return query;
        }
    }
}
