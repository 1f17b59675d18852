/*
 * Lists retail invoice lines through the detail store, grouped by document number, with subtotals
 * on quantity and money columns. The hidden Type picks retail invoice detail rows. No delete
 * action is overridden here, and new, edit and copy open the retail invoice form.
 */
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Modules
{
    [MenuForm("lblS208_BKHoaDonLeCT", "S04F_BK_HoaDonBanLeCT")]
    public class BkHoaDonLeCtAdapter : BangKeAdapter
    {
        public BkHoaDonLeCtAdapter()
        {

        }
        /// <summary>
        /// Rows are grouped on SoCT. The two WithShowOnGroup calls pair the item columns with the
        /// customer columns at level 1 for the group rows.
        /// </summary>
        public override ReportDef ReportDef => new ReportDef().WithStore("sp_GetList_Detail")
        .WithSystemParam(true, true, true, true)
        .WithGroupBy("SoCT")
        .WithShowOnGroup("MaHang", "MaKH", 1)
        .WithShowOnGroup("TenHang", "TenKH", 1)
        .WithSubTotalCols(new[] { "SoLuong", "TienHang", "TienThue", "TienCK", "TongTien", "ThanhTien" })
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
        .AddHidden("Type", SqlDbType.Int, PosBKDetailType.HoaDonBanLe)
        .AddHidden("LoaiCT", SqlDbType.NVarChar, "");
        protected override Form OnCopyForm(ActionArgs ctx) => PosForm.BanHang_HDBanLe(ctx.ID1, true);
        protected override Form OnEditForm(ActionArgs ctx) => PosForm.BanHang_HDBanLe(ctx.ID1, false);
        /// <summary>
        /// Unlike the other new-form actions in these adapters, this one passes true as the second
        /// argument, the same value copy uses.
        /// </summary>
        protected override Form OnNewForm(ActionArgs ctx) => PosForm.BanHang_HDBanLe("", true);
    }
}
