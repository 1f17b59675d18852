using PrineVo;
using System;
using System.Collections.Generic;
using System.Data;
using static EvteRo.DataSync.SyncHangHoa;

namespace EvteRo.DataSync
{
    [Serializable]
    public class HangHoaMaBoItem
    {
        public string MaHang { get; set; }
        public string MaHangCha { get; set; }
        /// <summary>
        /// Quantity of this component in one set; double allows fractional amounts.
        /// </summary>
        public double SoLuong { get; set; }
    }

    public class SyncMaBo
	{
		/// <summary>
		/// Tìm kiếm các thành phần mã bộ theo mã hàng cha
		/// </summary>
		/// <param name="ma"></param>
		/// <returns></returns>
		public static List<HangHoaMaBoItem> FindByMa(string ma)
		{
			// Matches the parent code exactly, with no case folding. Each returned row is one
			// component of that set with its quantity.
			string sql = "select MaHangCha, MaHang, SoLuong from S00T_HangHoa_MaBo WITH (NOLOCK) where MaHangCha = @MaHangCha";
			return Db.Query<HangHoaMaBoItem>(sql
                , "@MaHangCha", SqlDbType.NVarChar, ma);
		}
	}

}
