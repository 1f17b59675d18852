/*
 * Menu entry opening the form built by the S01F_PhieuCKhoCMa CKCM factory method.
 */
using System.Windows.Forms;
using PrineVo;

namespace EvteRo.PosKho;

[MenuForm("lblS4041_CKCM", "S01F_PhieuCKhoCMa")]
public class PhieuCKhoCMaLoader : BaseFormLoader
{
	public override Form CreateForm()
	{
		return Pos_Kho.S01F_PhieuCKhoCMa.CKCM();
	}
}
