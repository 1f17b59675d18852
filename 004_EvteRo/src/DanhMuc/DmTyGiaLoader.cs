using System.Data;
using TalriRo;
using PrineVo;

namespace EvteRo.DanhMuc
{
	[MenuForm("lblS009_TyGia", "S00F_TyGia")]
	public class DmTyGiaLoader : DmSingleLoader
	{
		/// <summary>
		/// Exchange rates, one currency per row of S00T_TyGia.
		/// </summary>
		protected override ActionDMItem Item => Single("S00F_TyGia", "S00T_TyGia", "Tỷ giá")
			.WithColID("LoaiTienTe")
			.WithComboEditor("LoaiTienTe", "LoaiTienTeLookup");

		/// <summary>
		/// The rates of one currency, newest first (opened from the currency list).
		/// </summary>
		internal static ActionDMItem TheoLoaiTienTe(string loaiTienTe) => SingleItem("S00F_TyGia", "S00T_TyGia", "Tỷ giá")
			.WithSQL("select * from S00T_TyGia where LoaiTienTe = @LoaiTienTe ORDER BY NgayTyGia DESC")
			.AddParam("@LoaiTienTe", SqlDbType.NVarChar, loaiTienTe ?? "")
			.WithColID("LoaiTienTe")
			.WithDfValue("LoaiTienTe", loaiTienTe ?? "")
			.WithComboEditor("LoaiTienTe", "LoaiTienTeLookup");
	}
}
