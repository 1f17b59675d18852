/*
 * Menu entry opening the S01F_PhieuNhapKho finished-goods form with an empty receipt id.
 */
using System.Windows.Forms;
using PrineVo;

namespace EvteRo.PosKho;

[MenuForm("lblS401_PhieuNhapTP", "S01F_PhieuNhapKho")]
public class NhapKhoTPLoader : BaseFormLoader
{
	public override Form CreateForm()
	{
		return Pos_Kho.S01F_PhieuNhapKho.NhapThanhPham("");
	}
}
