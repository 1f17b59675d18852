/*
 * Three menu loaders each override CreateForm to return a form from a static factory, with an
 * empty string as first argument; the attribute pairs a label key with a form name.
 */
using PrineVo;
using EvteRo.Pos_Kho;
using System.Windows.Forms;

namespace EvteRo.PosKho
{
    [MenuForm("lblS401_PhieuNhapKho", "S01F_PhieuNhapKho")]
    public class PhieuNhapKhoLoader : BaseFormLoader
    {
        public override Form CreateForm()
        {
            // Same form class as NhapKhoTPLoader, but built through the NhapKho factory.
            return S01F_PhieuNhapKho.NhapKho("", false);
        }
    }

    [MenuForm("lblS4041_CKCM", "S01F_PhieuCKhoCMa")]
    public class PhieuCKhoCMaLoader : BaseFormLoader
    {
        public override Form CreateForm()
        {
            return S01F_PhieuCKhoCMa.CKCM("");
        }
    }

    [MenuForm("lblS401_PhieuNhapTP", "S01F_PhieuNhapKho")]
    public class NhapKhoTPLoader : BaseFormLoader
    {
        public override Form CreateForm()
        {
            // Shares the attribute's form name with PhieuNhapKhoLoader and differs only in calling
            // NhapThanhPham.
            return S01F_PhieuNhapKho.NhapThanhPham("", false);
        }
    }
}
