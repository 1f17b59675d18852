/*
 * Syncs sales-order line items from S04T_DonDatHangBan_ITEM and serves them to a grid. At load,
 * the stored query is narrowed by the Huy flag and by optional warehouse, creator, salesperson and
 * lot parameters. Each row is then linked in memory to its order, product, quantity row,
 * customers, units and warehouse. A last pass drops rows with no order and applies the date,
 * customer and customer-group filters. That pass depends on the references set during enrichment.
 */
using TalriRo;
using PrineVo.Sync;
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;
using PrineVo;

namespace EvteRo.DataSync
{

	public class SyncItemDonHangBan : SyncAdapter<RowItemDonHangBan>
	{
		/// <summary>
		/// Typed access to the shared adapter instance.
		/// </summary>
		public static new SyncItemDonHangBan Self { get { return (SyncItemDonHangBan)self; } }

		public SyncItemDonHangBan() : base("S04T_DonDatHangBan_ITEM", "ID") { }

		public override string GetSyncSql(SyncContext ctx)
		{
			// ID is cast to nvarchar to match the PID text column, and "order by 1" sorts by the
			// first column of a.*.
			string sql = $@"SELECT a.*,s.Version FROM S04T_DonDatHangBan_ITEM a WITH(NOLOCK)
INNER JOIN {base.SyncTableName} s on cast(a.ID as nvarchar)=s.PID {GetSqlOffset(ctx)}
order by 1";

			return sql;
		}

		/// <summary>
		/// Enables the post-grid pass, because ApplyPostGridFilters reads RefDHB, which only
		/// EnrichGridRows sets.
		/// </summary>
		protected override bool RequiresPostGridFiltering(LoadGridContext ctx) => true;

		protected override ILiteQueryable<RowItemDonHangBan> ApplyCustomGridFilters(ILiteQueryable<RowItemDonHangBan> query, LoadGridContext ctx)
		{
			// The Huy match is always applied, so cancelled and active lines are never listed
			// together.
			query = query.Where(x => x.Huy == ctx.Huy);
			return AddStoredFilters(query, ctx);
		}

		protected override IEnumerable<RowItemDonHangBan> EnrichGridRows(IEnumerable<RowItemDonHangBan> rows, LoadGridContext ctx)
		{
			// Loads the full order and product collections into memory once per grid load, so each
			// row lookup is a dictionary hit instead of a query.
			var orders = ToReferenceDictionary(SyncDonHangBan.Self.Collection.Query().ToList(), order => order.ID1);
			var products = ToReferenceDictionary(SyncHangHoa.Self.Collection.Query().ToList(), product => product.MaHang);
			// Grouping and taking First keeps one quantity row per ID, so duplicate IDs cannot
			// make ToDictionary throw.
			var informations = SyncSLDonHangBan.Self.Collection.Query().ToList()
				.GroupBy(x => x.ID)
				.ToDictionary(group => group.Key, group => group.First());

			// Materialised once so the references set here stay on the same objects passed to the
			// following enrichment steps.
			var loaded = rows.ToList();
			foreach (var row in loaded)
			{
				orders.TryGetValue(row.ID1, out var order);
				row.RefDHB = order;

				products.TryGetValue(row.MaHang, out var product);
				row.RefHangHoa = product;

				informations.TryGetValue(row.ID, out var information);
				row.RefSLDHB = information;
			}

			IEnumerable<RowItemDonHangBan> enrichedRows = loaded;
			// Four customer-table lookups share one pass, covering the customer, salesperson,
			// creator and delivery staff columns.
			enrichedRows = EnrichReferencesById(
				enrichedRows,
				SyncKhachHang.Self.Collection,
				reference => reference.MaKH,
				Reference<RowKhachHang>(row => row.MaKH, (row, reference) => row.RefKhachHang = reference),
				Reference<RowKhachHang>(row => row.MaNVKD, (row, reference) => row.RefNVKD = reference),
				Reference<RowKhachHang>(row => row.MaNVLap, (row, reference) => row.RefNVLap = reference),
				Reference<RowKhachHang>(row => row.NVGiaoHang, (row, reference) => row.RefNVGiaoHang = reference));

			enrichedRows = EnrichReferencesById(
				enrichedRows,
				SyncDvt.Self.Collection,
				reference => reference.MaDVT,
				Reference<RowDvt>(row => row.MaDVT, (row, reference) => row.RefDVT = reference),
				Reference<RowDvt>(row => row.MaDVTCW, (row, reference) => row.RefDVTCW = reference));

			enrichedRows = EnrichReferencesById(
				enrichedRows,
				SyncKho.Self.Collection,
				reference => reference.MaKho,
				Reference<RowKho>(row => row.MaKho, (row, reference) => row.RefKho = reference));

			return enrichedRows;
		}

		protected override IEnumerable<RowItemDonHangBan> ApplyPostGridFilters(IEnumerable<RowItemDonHangBan> rows, LoadGridContext ctx)
		{
			// A @Type of 0 filters on NgayLap, and 1 filters on NgayGiao.
			int type = ctx.Param("@Type").ToInt();
			string maKH = ctx.MaKH;
			HashSet<string> customerIds = FindCustomerIds(ctx);

			// Rows whose order was not found are dropped, even if every other filter passes.
			return rows.Where(x =>
				x.RefDHB != null &&
				IsInDateRange(x, type, ctx) &&
				(string.IsNullOrEmpty(maKH) || x.MaKH == maKH) &&
				(customerIds == null || customerIds.Contains(x.MaKH)));
		}

		private static ILiteQueryable<RowItemDonHangBan> AddStoredFilters(ILiteQueryable<RowItemDonHangBan> query, LoadGridContext ctx)
		{
			string maKho = ctx.Param("@MaKho").ToText();
			string maNVLap = ctx.Param("@NVLP").ToText();
			string maNVKD = ctx.Param("@NVKD").ToText();
			string idLot = ctx.Param("@IdLot").ToText();

			// An empty or missing parameter adds no condition.
			if (!string.IsNullOrEmpty(maKho)) query = query.Where(x => x.MaKho == maKho);
			if (!string.IsNullOrEmpty(maNVLap)) query = query.Where(x => x.MaNVLap == maNVLap);
			if (!string.IsNullOrEmpty(maNVKD)) query = query.Where(x => x.MaNVKD == maNVKD);
			if (!string.IsNullOrEmpty(idLot)) query = query.Where(x => x.IdLot == idLot);
			return query;
		}

		private static HashSet<string> FindCustomerIds(LoadGridContext ctx)
		{
			string groupId = ctx.Param("@NhomKH").ToText();
			// Null means no group filter, which is distinct from an empty set that would reject
			// every row.
			if (string.IsNullOrEmpty(groupId)) return null;

			// Matches the group itself and its direct children only, so grandchildren of groupId
			// are not included.
			var groupIds = SyncNhomKhachHang.Self.Collection.Query()
				.Where(x => x.MaNhomCha == groupId || x.MaNhom == groupId).Select(x => x.MaNhom).ToList();
			return new HashSet<string>(SyncKhachHang.Self.Collection.Query().ToList()
				.Where(x => groupIds.Contains(x.NhomKH)).Select(x => x.MaKH));
		}

		/// <summary>
		/// Bounds are inclusive. With type 1 and TuNgay equal to DenNgay equal to 1 March, only
		/// rows with NgayGiao exactly at that instant pass. Any type other than 0 or 1 rejects
		/// every row.
		/// </summary>
		private static bool IsInDateRange(RowItemDonHangBan row, int type, LoadGridContext ctx) =>
			(type == 0 && row.NgayLap >= ctx.TuNgay && row.NgayLap <= ctx.DenNgay) ||
			(type == 1 && row.NgayGiao >= ctx.TuNgay && row.NgayGiao <= ctx.DenNgay);
	}
}
