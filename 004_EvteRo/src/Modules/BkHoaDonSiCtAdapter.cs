/*
 * Registers the line-level wholesale invoice listing, filled by sp_GetList_Detail with Type
 * PosBKDetailType.HoaDonBanSi. Its new, edit and copy actions open the same
 * PosForm.BanHang_HDBanSi form as the header listing. The reference lookups and sales setup are
 * reused from BkHoaDonSiAdapter. TaoPhieuTraHang builds a customer return from the selected lines.
 */
using System;
using System.Data;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.BanHang;
using TalriRo.DataFuncs;

namespace EvteRo.Modules
{
    [MenuForm("lblS206_BKHoaDonSiCT", "S04F_BK_HoaDonBanSiCT")]
    public class BkHoaDonSiCtAdapter : BangKeAdapter
    {
        /// <summary>
        /// LoaiCT is an integer filter here, with the codes 0, 1 and 3, unlike the text codes of
        /// the header listing.
        /// </summary>
        public override ReportDef ReportDef => new ReportDef().WithStore("sp_GetList_Detail")
                .WithSystemParam(true, true, true, true).WithSubTotalCols("SoLuong", "TienHang", "TienThue", "TienCK", "TongTien", "ThanhTien").
                ComboMaKH("MaKH", "Khách hàng").ComboNhomKH("NhomKH", "Nhóm khách hàng").
                ComboMaHang("MaHang", "Mã hàng").ComboNhomHang("NhomHang", "Nhóm hàng").
                ComboKhoHang("MaKho", "Kho nhập").ComboNhanVien("NVKD", "Nhân viên KD").
                ComboNhanVien("NVLP", "NV Lập phiếu").
                ComboLotDate("IdLot","Số lô").
                ComboMauSac("MaMau", "Màu sắc").ComboSize("MaSize", "Size").
                 ComboChiNhanh("MaCN", "Chi nhánh").
            ComboBoPhan("MaBP", "Bộ phận").
            CheckboxHuy().
            AddHidden("Type", SqlDbType.Int, PosBKDetailType.HoaDonBanSi).
            AddComboInt("LoaiCT", "Loại hóa đơn", () => DbFuncs.DtCodeName("0", "Hóa đơn sỉ", "1", "Hóa đơn lẻ", "3", "Tất cả"));
        protected override Form OnCopyForm(ActionArgs ctx) => PosForm.BanHang_HDBanSi(ctx.ID1, true);
        protected override Form OnEditForm(ActionArgs ctx) => PosForm.BanHang_HDBanSi(ctx.ID1);
        protected override Form OnNewForm(ActionArgs ctx) => PosForm.BanHang_HDBanSi("");
        public override void WithEvents()
        {
            Event("Truy vấn đơn đặt hàng", BkHoaDonSiAdapter.TruyVanDonHang);
            Event("Tạo phiếu trả hàng", TaoPhieuTraHang);
            Event("Truy vấn phiếu thu tiền", BkHoaDonSiAdapter.TruyVanPT);
            Event("Thiết lập báo cáo % NVKD", BkHoaDonSiAdapter.ThietLapSales);
        }
        private void TaoPhieuTraHang(ActionArgs ctx)
        {
            // Returns are tied to one customer. If the selected lines span more than one distinct
            // MaKH, a warning is shown and no form is opened.
            var CountCus = ctx.g.CountListAll("MaKH", ";");
            if (CountCus > 1)
            {
                Msg.Warning("Không thể tạo 1 phiếu trả hàng cho 2 đối tượng khách hàng", null);
                return;
            }
            var frmPtHangKH = new S04F_PhieuTraHangKH();
            // The selected invoice IDs, SoCT values and line IDs are passed as ';'-joined lists so
            // the return form can load the chosen lines.
            frmPtHangKH.OnLoadHDS = frm =>
            {
                frm.FromHDS(ctx.g.ID1List,ctx.g.colList("SoCT", ";"),ctx.g.colList("ID", ";"));
            };
            ctx.ShowForm(frmPtHangKH);
        }
    }
}
