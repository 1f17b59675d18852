using TalriRo;
using PrineVo;

namespace EvteRo.DanhMuc
{
	[MenuForm("S00F_DMPallet", "S00F_DMPallet")]
	public class DmPalletLoader : DmSingleLoader
	{
		/// <summary>
		/// Pallets are rows of S00T_DMChung with PhanLoai "Pallet"; new rows get that PhanLoai.
		/// </summary>
		protected override ActionDMItem Item => Single("S00F_DMPallet", "S00T_DMChung", "Danh mục chung")
			.WithSQL("select * from S00T_DMChung where PhanLoai = 'Pallet'")
			.WithColID("Ma")
			.WithDfValue("PhanLoai", "Pallet")
			.WithTenDM("Danh mục Pallet")
			.WithComboEditor("Loai", "LookupLoaiPalletLoader")
			.WithComboEditor("Nhom", "PalletLookup");
	}
}
