/*
 * Keeps car makes in S00T_SalesSegments under Loai HANGXE, the table DmChungARLoader uses for
 * sales segments under Loai Segment.
 */
using TalriRo;
using PrineVo;

namespace EvteRo.DanhMuc
{
	[MenuForm("S00F_DMHangXe", "S00F_DMHangXe")]
	public class DmHangXeLoader: DmSingleLoader
	{
		protected override ActionDMItem Item => Single("S00F_DMHangXe", S00T_SalesSegments.Table, "Danh mục hãng xe")
			.WithColID(S00T_SalesSegments.Ma)
			.WithDfValue(S00T_SalesSegments.Loai, "HANGXE").WithTenDM("Danh mục hãng xe");
	}
}
