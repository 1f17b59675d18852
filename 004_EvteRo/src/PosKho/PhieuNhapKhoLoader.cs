/*
 * Menu entry creating the S01F_PhieuNhapKho form through its parameterless NhapKho factory.
 */
using System.Windows.Forms;
using PrineVo;

namespace EvteRo.PosKho;

[MenuForm("lblS401_PhieuNhapKho", "S01F_PhieuNhapKho")]
public class PhieuNhapKhoLoader : BaseFormLoader
{
	public override Form CreateForm()
	{
		return Pos_Kho.S01F_PhieuNhapKho.NhapKho();
	}
}
