/*
 * Configures a single-table editor over S00T_DKTien keyed by ID. MaHTTToan is required and picked
 * through LookupHinhThucTT, and Nam and NgayNhap default to the current year and date.
 */
using PrineVo;

namespace EvteRo.PosThuChi
{
	[MenuForm("lblSoDuTien", "S00F_DKTien")]
	public class DmDkTienLoader : DmSingleLoader
	{
		protected override ActionDMItem Item =>
			Single("S00F_DKTien", "S00T_DKTien", "Đầu kỳ tiền")
			.WithSQL("SELECT  * FROM dbo.S00T_DKTien")
			.WithColID("ID")
			.WithColNotNull("MaHTTToan")
			.WithDfValue("Nam", System.DateTime.Now.Year.ToString(), "NgayNhap", System.DateTime.Now.ToString("yyyy-MM-dd")).WithGrid("S00F_DKTien.g")
			.WithComboEditor("MaHTTToan", "LookupHinhThucTT");
	}
}
