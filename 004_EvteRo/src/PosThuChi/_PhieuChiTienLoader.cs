/*
 * Maps menu entries for payment vouchers to the forms that open them. Each CreateForm builds a new
 * form with an empty voucher code and false as the last argument. Every loader passes TM, except
 * the NH loader, which calls PosForm.ThuChi_PhieuChi with NH.
 */
using System.Windows.Forms;
using PrineVo;

namespace EvteRo.PosThuChi
{
    [MenuForm("lblS102_PhieuChiTien", "S05F_PhieuChiTien_TM")]
    public class PhieuChiTien_TMLoader : BaseFormLoader
    {
        public override Form CreateForm() => PosForm.ThuChi_PhieuChi("", "TM", false);
    }

    /// <summary>
    /// Unlike the other loaders here, this one carries no MenuForm attribute, so it declares no
    /// menu label or form key.
    /// </summary>
    public class PhieuChiTien_NHLoader : BaseFormLoader
    {
        public override Form CreateForm() => PosForm.ThuChi_PhieuChi("", "NH", false);
    }

    [MenuForm("lblS102_PhieuChiTien_CTK", "S05F_PhieuChiTien_CTK")]
    public class PhieuChiTien_CTKLoader : BaseFormLoader
    {
        public override Form CreateForm() => new Pos_ThuChi.S05F_PhieuChiTien_CTK("", "TM", false);
    }

    [MenuForm("lblS102_PhieuChiTien_CTH", "S05F_PhieuChiTien_CTH")]
    public class PhieuChiTien_CTHLoader : BaseFormLoader
    {
        public override Form CreateForm() => new Pos_ThuChi.S05F_PhieuChiTien_CTH("", "TM", false);
    }

    [MenuForm("lblS102_PhieuChiTien_CCN", "S05F_PhieuChiTien_CCN")]
    public class PhieuChiTien_CCNLoader : BaseFormLoader
    {
        public override Form CreateForm() => new Pos_ThuChi.S05F_PhieuChiTien_CCN("", "TM", false);
    }
}
