/*
 * Lists customer return lines through the detail store, grouped by document number. The hidden
 * Type selects return detail rows, and filters cover customer, item, lot, colour, size, branch and
 * department. New, edit and copy open the same return form as the master listing, and no delete is
 * overridden.
 */
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using EvteRo.BanHang;
using EvteRo.Pos_BanHang;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Modules
{
    [MenuForm("lblS209_BKPhieuTraHangCT", "S04F_BK_PhieuTraHangKHCT")]
    public class BkTraHangKhCtAdapter : BangKeAdapter
    {
        public BkTraHangKhCtAdapter()
        {

        }
        /// <summary>
        /// The subtotal array names ThanhTien twice. The Type value PosBKDetailType.TraHangKH
        /// cannot be changed by the user.
        /// </summary>
        public override ReportDef ReportDef => new ReportDef().WithStore("sp_GetList_Detail")
        .WithSystemParam(true, true, true, true)
        .WithGroupBy("SoCT")
        .WithSubTotalCols(new[] { "ThanhTien", "ThanhTien" })
        .ComboMaKH("MaKH", "Khách hàng", "")
        .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
        .ComboMaHang("MaHang", "Mã hàng", "")
        .ComboNhomHang("NhomHang", "Nhóm hàng", "")
        .ComboKhoHang("MaKho", "Kho nhập", "")
        .ComboNhanVien("NVKD", "Nhân viên KD", "")
        .ComboNhanVien("NVLP", "NV Lập phiếu", "")
        .ComboLotDate("IdLot", "Số lô", "")
        .ComboMauSac("MaMau", "Màu sắc", "")
        .ComboSize("MaSize", "Size", "")
        .ComboChiNhanh("MaCN", "Chi nhánh", "")
        .ComboBoPhan("MaBP", "Bộ phận", "")
        .CheckboxHuy("Huy", "Xem các phiếu đã hủy")
        .AddHidden("Type", SqlDbType.Int, PosBKDetailType.TraHangKH)
        .AddHidden("LoaiCT", SqlDbType.NVarChar, "");
        protected override Form OnCopyForm(ActionArgs ctx) => PosForm.BanHang_TraHangKH(ctx.ID1, true);
        protected override Form OnEditForm(ActionArgs ctx) => PosForm.BanHang_TraHangKH(ctx.ID1, false);
        /// <summary>
        /// A new return starts from an empty ID, and the false flag marks it as not a copy.
        /// </summary>
        protected override Form OnNewForm(ActionArgs ctx) => PosForm.BanHang_TraHangKH("", false);
    }
}
