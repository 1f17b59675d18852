using System;
using TalriRo;
using PrineVo;

namespace EvteRo.DanhMuc
{
	[MenuForm("S00F_HopDong", "S00F_HopDong")]
	public class DmHopDongLoader : DmSingleLoader
	{
		/// <summary>
		/// Contracts are the S09T_HopDong_INFO rows of type PHD. New contracts default LoaiCT to PHD,
		/// matching the filter, and ID1 is numbered under the PHD counter.
		/// </summary>
		protected override ActionDMItem Item => Single("S00F_HopDong", "S09T_HopDong_INFO", "Danh mục hợp đồng")
			.WithSQL("select * from S09T_HopDong_INFO where LoaiCT = 'PHD'")
			.WithColID("ID2")
			.WithDfValue("MaNVLap", GlobalRequest.Request.NguoiTao, "NgayLap", DateUtils.SqlValue(DateTime.Now), "NgayGiao", DateUtils.SqlValue(DateTime.Now), "LoaiCT", "PHD")
			.WithGenID("ID1", "PHD")
			.WithComboEditor("MaKH", "KhachHangFullLookup")
			.WithComboEditor("MaDa", "DuAnLookup");
	}
}
