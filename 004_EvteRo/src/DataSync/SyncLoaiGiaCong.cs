using PrineVo;
using System.Data;
using static EvteRo.DataSync.SyncHangHoa;

namespace EvteRo.DataSync
{
	public partial class SyncLoaiGiaCong
	{
		/// <summary>
		/// Tìm kiếm loại gia công theo mã
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static LoaiGiaCongItem FindByKey(string id)
		{
			// A null or empty code returns null without querying the database.
			if (string.IsNullOrEmpty(id)) return null;
			// Both sides are upper-cased, so the code matches regardless of case; MaGC is aliased
			// to Code so it binds to the item.
			string sql = "SELECT Code=MaGC, CongThuc, DonGiaGC FROM S00T_LoaiGC WITH (NOLOCK) WHERE upper(MaGC) = upper(@ID)";
			return Db.QueryFirstOrDefault<LoaiGiaCongItem>(sql
				, "@ID", SqlDbType.NVarChar, id);
		}
	}

}
