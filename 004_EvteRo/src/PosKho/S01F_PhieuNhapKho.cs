using System.Windows.Forms;
using TalriRo;
using PrineVo;
using EvteRo.Pos_Kho;

namespace EvteRo.PosKho
{
    // Giao diện phiếu nhập kho hàng hóa
    [MenuForm("lblS401_PhieuNhapKho", "S01F_PhieuNhapKho")]
    public class PhieuNhapKhoLoader : BaseFormLoader
    {
        /// <summary>
        /// Uses the same form class as the finished-goods entry. Only the factory method differs.
        /// </summary>
        public override Form CreateForm() => S01F_PhieuNhapKho.NhapKho("", false);
    }

    // Giao diện phiếu chuyển kho cùng mặt hàng
    [MenuForm("lblS4041_CKCM", "S01F_PhieuCKhoCMa")]
    public class PhieuCKhoCMaLoader : BaseFormLoader
    {
        public override Form CreateForm() => S01F_PhieuCKhoCMa.CKCM("");
    }

    // Giao diện phiếu nhập kho thành phẩm (sản xuất)
    [MenuForm("lblS401_PhieuNhapTP", "S01F_PhieuNhapKho")]
    public class NhapKhoTPLoader : BaseFormLoader
    {
        /// <summary>
        /// Opens S01F_PhieuNhapKho through NhapThanhPham instead of NhapKho.
        /// </summary>
        public override Form CreateForm() => S01F_PhieuNhapKho.NhapThanhPham("", false);
    }
}
