/*
 * Looks up one goods item by its code and attaches the prices from its default price lists.
 */
using PrineVo;
using System.Data;

namespace EvteRo.DataSync
{
    public class SyncHangHoa
    {
        public static RowHangHoa FindById(string maBienThe)
        {
            // A null or empty code returns null without querying.
            if (string.IsNullOrEmpty(maBienThe)) return null;
            // The CTE pivots non-cancelled default price lists into GiaSi (LoaiBG 0), GiaLe
            // (LoaiBG 1) and GiaMua (any other type), keeping the max price per item and
            // lowercased unit. The left join matches units case-insensitively, so an item that has
            // no default price still comes back with null prices.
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
            // Returns null when no item has the given code.
            return Db.QueryFirstOrDefault<RowHangHoa>(sql
                , "@MaHang", SqlDbType.NVarChar,  maBienThe);
        }
    }
}
