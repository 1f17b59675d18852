using System;
using TalriRo;
using PrineVo;

namespace EvteRo.DanhMuc
{
	[MenuForm("S00F_HangHoa_MHKho", "S00F_HangHoa_MHKho")]
	public class DmMoHinhTonKhoAnToanLoader : DmSingleLoader
	{
		/// <summary>
		/// Safety-stock model: per warehouse and item variant, with its unit and location.
		/// </summary>
		protected override ActionDMItem Item => Single("S00F_HangHoa_MHKho", "S00T_HangHoa_MHKho", "Mô hình tồn kho an toàn")
			.WithColID("MaKho")
			.WithDfValue("NguoiTao", GlobalRequest.Request.NguoiTao, "NgayTao", DateUtils.SqlValue(DateTime.Now))
			.WithComboEditor("MaBienThe", "MaBienTheLookup")
			.WithComboEditor("MaKho", "KhoLookup")
			.WithComboEditor("MaDVT", "DVTMaHangLookup")
			.WithComboEditor("MaViTri", "ViTriKhoLookup");
	}
}
