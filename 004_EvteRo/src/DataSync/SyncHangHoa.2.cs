/*
 * Syncs products from S00T_HangHoa, keyed by MaHang, into the local store. For each product and
 * unit, the prices from the default price lists are pivoted into GiaSi, GiaLe and GiaMua columns.
 * FindById checks the local collection by MaHang or MaHang2 and falls back to a database query by
 * MaHang. LoadAll returns the database result of the same SQL when sync is off, and otherwise the
 * local grid, whose rows EnrichGridRows links to the cached price items from SyncGia.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using PrineVo.Sync;
using LiteDB;



namespace EvteRo.DataSync
{
    public class SyncHangHoa : SyncAdapter<RowHangHoa>
    {
        public static new SyncHangHoa Self => (SyncHangHoa)self;


        public SyncHangHoa() : base("S00T_HangHoa", "MaHang")
        {
        }

        public override RowHangHoa FindById(string maBienThe)
        {
            if (string.IsNullOrEmpty(maBienThe))
                return null;

            #region : Nếu mã hàng tồn tại trong cache, thì lấy ở cache

            try
            {
                // A product matches on either MaHang or MaHang2. Any error while reading the local
                // store is swallowed, and the database is queried instead.
                var hangCache = Collection.Query().Where(x => maBienThe.Equals(x.MaHang) || maBienThe.Equals(x.MaHang2)).FirstOrDefault();
                if (hangCache != null)
                {
                    return hangCache;
                }

            }
            catch
            {
            }

            #endregion

            // The pivot maps LoaiBG 0 to GiaSi, 1 to GiaLe and any other value to GiaMua, taking
            // max(Gia1) for each product and lower-cased unit from default, non-cancelled lists.
            // Joining on lower(a.DVT) matches units regardless of case. This fallback matches
            // MaHang only, not MaHang2.
            string sql = @"with g as (SELECT MaHang, MaDvt=lower(MaDvt),GiaSi,GiaLe,GiaMua
	FROM (SELECT LoaiBG=CASE WHEN i.LoaiBG = 0 THEN 'GiaSi'
		WHEN i.LoaiBG = 1 THEN 'GiaLe' ELSE 'GiaMua' end,a.MaHang,a.MaDvt,a.Gia1
		FROM S00T_DMGiaBan_Info i WITH (NOLOCK) 
			INNER JOIN S00T_DMGiaBan_Item a WITH (NOLOCK) ON i.MaBG =a.MaBG AND i.MaBGMacDinh =1 
		where i.Huy=0  
	) Gias
	PIVOT ( max(Gia1)  FOR LoaiBG
	  IN ([GiaSi], [GiaLe], [GiaMua] )
	) AS g)
select a.MaHang,a.MaHang2,a.TenHang_V,a.DVT,a.NhomHang,a.MoTa,a.SuDung,a.WarehouseID,a.MaDVTCW
    ,a.HSQDCW,a.ChieuDai,a.ChieuRong,a.MoHinhGia,a.LoaiHH,g.GiaSi,g.GiaLe,g.GiaMua,CongThuc,SLTonToiDa,SLTonToiThieu 
FROM S00T_HangHoa a WITH (NOLOCK) left join g on a.MaHang = g.MaHang and lower(a.DVT)=g.MaDvt 
where a.MaHang=@MaHang";

            return Db.QueryFirstOrDefault<RowHangHoa>(sql, "@MaHang", SqlDbType.NVarChar, maBienThe);
        }

        public override string GetSyncSql(SyncContext ctx)
        {
            // With a null ctx the query has no sync join and no Version column; LoadGridDataInDb
            // relies on this form.
            string mbgFilterExtraColumn = "";
            string mbgFilter = "";

            if (ctx != null)
            {
                mbgFilterExtraColumn = ",s.Version";
                // mbgFilter is inserted twice: inside the CTE, where a is the price item table,
                // and after the outer join, where a is the product table. Both copies join on
                // a.MaHang=s.PID.
                mbgFilter =  " INNER JOIN sync_S00T_HangHoa s on a.MaHang=s.PID "+ GetSqlOffset(ctx);
            }
            

            string sql = $@"with g as (SELECT MaHang, MaDvt=lower(MaDvt),GiaSi,GiaLe,GiaMua
	FROM (SELECT LoaiBG=CASE WHEN i.LoaiBG = 0 THEN 'GiaSi'
		WHEN i.LoaiBG = 1 THEN 'GiaLe' ELSE 'GiaMua' end,a.MaHang,a.MaDvt,a.Gia1
		FROM S00T_DMGiaBan_Info i WITH (NOLOCK) 
			INNER JOIN S00T_DMGiaBan_Item a WITH (NOLOCK) ON i.MaBG =a.MaBG AND i.MaBGMacDinh =1
            {mbgFilter}
		where i.Huy=0  
	) Gias
	PIVOT ( max(Gia1)  FOR LoaiBG
	  IN ([GiaSi], [GiaLe], [GiaMua] )
	) AS g)
select a.MaHang,a.MaHang2,a.TenHang_V,a.DVT,a.NhomHang,a.MoTa,a.SuDung,a.WarehouseID,a.MaDVTCW
    ,a.HSQDCW,a.ChieuDai,a.ChieuRong,a.MoHinhGia,a.LoaiHH,g.GiaSi,g.GiaLe,g.GiaMua,CongThuc,SLTonToiDa,SLTonToiThieu{mbgFilterExtraColumn}
FROM S00T_HangHoa a WITH (NOLOCK) left join g on a.MaHang = g.MaHang and lower(a.DVT)=g.MaDvt {mbgFilter}";
            return sql;
        }

        public override void Upsert(IEnumerable<RowHangHoa> rows)
        {
            // RefNhom and RefDvt are set to stubs that carry only the group or unit code. ToList
            // runs this projection once before the write.
            var items = rows.Select(item =>
            {
                if (!string.IsNullOrEmpty(item.NhomHang))
                    item.RefNhom = new RowNhomHang { MaNhom = item.NhomHang };

                if (!string.IsNullOrEmpty(item.DVT))
                    item.RefDvt = new RowDvt { MaDVT = item.DVT };

                return item;
            }).ToList(); 


            Database.GetCollection<RowHangHoa>().Upsert(items);
        }

        public DataTable LoadAll()
        {
            // When sync is off, rows come straight from the database through GetSyncSql(null);
            // otherwise the local grid is loaded with SuDung = 1.
            if (!AllowSync)
            {
                return LoadGridDataInDb();
            }
                return LoadGridData(LoadGridContext.FromArgs("SuDung", SqlDbType.Int, 1));
        }

        private DataTable LoadGridDataInDb()
        {
            string sql = GetSyncSql(null);
            return Db.QueryReturnTable(sql);
        }

        protected override IEnumerable<RowHangHoa> EnrichGridRows(IEnumerable<RowHangHoa> rows, LoadGridContext ctx)
        {
            // Each price type takes the first default, in-use, non-cancelled list of its LoaiBG: 0
            // for GiaSi, 2 for GiaMua and 1 for GiaLe. When none exists, the empty code makes
            // GetGiaItems return an empty dictionary, and the reference stays null.
            var rowGiaSi = SyncGiaInfo.Self.Collection.Query()
                .Where(q => q.LoaiBG == 0 && q.MaBGMacDinh == true && q.SuDung == true && q.Huy == false).FirstOrDefault();

            IDictionary<string, RowGiaItem> dicGiaSi = rowGiaSi == null ? new Dictionary<string, RowGiaItem>() : SyncGia.Self.GetGiaItems(rowGiaSi.MaBG);

            var rowGiaMua = SyncGiaInfo.Self.Collection.Query()
                .Where(q => q.LoaiBG == 2 && q.MaBGMacDinh == true && q.SuDung == true && q.Huy == false).FirstOrDefault();

            var dicGiaMua = SyncGia.Self.GetGiaItems(rowGiaMua?.MaBG ?? "");

            var rowGiaLe = SyncGiaInfo.Self.Collection.Query()
                .Where(q => q.LoaiBG == 1 && q.MaBGMacDinh == true && q.SuDung == true && q.Huy == false).FirstOrDefault();

            var dicGiaLe = SyncGia.Self.GetGiaItems(rowGiaLe?.MaBG ?? "");

            return rows.Select(x =>
            {
                // This key matches SyncGia's lower-cased "MaHang_DVT" form; for example, "A1" with
                // "Cai" gives "a1_cai".
                string key = (x.MaHang + "_" + x.DVT).ToLower();

                dicGiaMua.TryGetValue(key, out var rg);
                x.RefGiaMua = rg;

                dicGiaLe.TryGetValue(key, out var rl);
                x.RefGiaLe = rl;

                dicGiaSi.TryGetValue(key, out var rs);
                x.RefGiaSi = rs;

                // ToList makes the enrichment run once here instead of on each enumeration.
                return x;
            }).ToList();
        }
    }
}
