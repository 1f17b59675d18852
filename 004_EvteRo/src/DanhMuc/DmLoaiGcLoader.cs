using TalriRo;
using PrineVo;

namespace EvteRo.DanhMuc
{
	[MenuForm("S00F_LoaiGC", "S00F_LoaiGC")]
	public class DmLoaiGcLoader : DmSingleLoader
	{
		/// <summary>
		/// Processing types, keyed by MaGC; the formula column is picked from the formula list.
		/// </summary>
		protected override ActionDMItem Item => Single("S00F_LoaiGC", "S00T_LoaiGC", "Loại gia công")
			.WithColID("MaGC")
			.WithComboEditor("CongThuc", "CongThucLookup");
	}
}
