/*
 * Maps menu entries for receipt vouchers to the forms that open them. Each CreateForm returns a
 * new form built with an empty voucher code, TM and false.
 */
using System.Windows.Forms;
using PrineVo;

namespace EvteRo.PosThuChi
{
    [MenuForm("lblS101_PhieuThuTien", "S05F_PhieuThuTien_TTK")]
    public class PhieuThuTienLoader : BaseFormLoader
    {
        /// <summary>
        /// The plain receipt goes through the PosForm.ThuChi_PhieuThu factory, while the other two
        /// construct their form classes directly.
        /// </summary>
        public override Form CreateForm() => PosForm.ThuChi_PhieuThu("", "TM", false);
    }

    [MenuForm("lblS101_PhieuThuTien_TCN", "S05F_PhieuThuTien_TCN")]
    public class PhieuThuTien_TCNLoader : BaseFormLoader
    {
        public override Form CreateForm() => new Pos_ThuChi.S05F_PhieuThuTien_TCN("", "TM", false);
    }

    [MenuForm("lblS101_PhieuThuTien_TTH", "S05F_PhieuThuTien_TTH")]
    public class PhieuThuTien_TTHLoader : BaseFormLoader
    {
        public override Form CreateForm() => new Pos_ThuChi.S05F_PhieuThuTien_TTH("", "TM", false);
    }
}
