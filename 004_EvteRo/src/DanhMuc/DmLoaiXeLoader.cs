using TalriRo;
using PrineVo;

namespace EvteRo.DanhMuc
{
	[MenuForm("S00F_DMLoaiXe", "S00F_DMLoaiXe")]
	public class DmLoaiXeLoader : DmSingleLoader
	{
		/// <summary>
		/// Vehicle types of the repair screens share S00T_SalesOrigins, told apart by Loai LOAIXE;
		/// the group column picks a vehicle make.
		/// </summary>
		protected override ActionDMItem Item => Single("S00F_DMLoaiXe", "S00T_SalesOrigins", "Danh mục loại xe")
			.WithColID("Ma")
			.WithDfValue("Loai", "LOAIXE").WithTenDM("Danh mục loại xe")
			.WithComboEditor("Nhom", "LookupSalesSegment");
	}
}
