/*
 * Registers the retail sales invoice listing as a menu form. It is filled by sp_GetList_Master
 * with the hidden Type set to PosBKMasterType.HoaDonBanLe. New, edit and copy actions open
 * PosForm.BanHang_HDBanLe, and delete acts on the focused row.
 */
using System;
using System.Data;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Reports;
using EvteRo.Pos_BanHang;
using TalriRo.DataFuncs;

namespace EvteRo.Modules
{
    [MenuForm("lblS208_BKHoaDonLe", "S04F_BK_HoaDonBanLe")]
    public class BkHoaDonLeAdapter : BangKeAdapter
    {
        /// <summary>
        /// LoaiCT is sent hidden as an empty string, so this listing has no invoice-kind filter;
        /// the five named columns get subtotals.
        /// </summary>
        public override ReportDef ReportDef => new ReportDef().WithStore("sp_GetList_Master").WithSystemParam(true, true, true, true).WithSubTotalCols(
                new string[] { "SoLuong", "TienHang", "TienThue", "TienCK", "TongTien" }).
            ComboMaKH("MaKH", "Khách hàng").ComboNhomKH("NhomKH", "Nhóm khách hàng").
            ComboKhoHang("MaKho", "Kho hàng").
            ComboNhanVien("NVLP", "NV Lập phiếu").
            ComboNhanVien("NVKD", "NV mua").
            ComboChiNhanh("MaCN", "Chi nhánh").
            ComboBoPhan("MaBP", "Bộ phận").
            CheckboxHuy().
            AddHidden("Type", SqlDbType.Int, PosBKMasterType.HoaDonBanLe).
            AddHidden("LoaiCT",SqlDbType.NVarChar,"");
        /// <summary>
        /// Copy and edit both load the invoice by ctx.ID1, and the extra true is passed only for
        /// copy; new passes an empty ID.
        /// </summary>
        protected override Form OnCopyForm(ActionArgs ctx) => PosForm.BanHang_HDBanLe(ctx.ID1, true);
        protected override Form OnEditForm(ActionArgs ctx) => PosForm.BanHang_HDBanLe(ctx.ID1);
        protected override Form OnNewForm(ActionArgs ctx) => PosForm.BanHang_HDBanLe("");
        public override void OnDelete(ActionArgs ctx)
        {
            // Only the focused row's ID1 and ID2 are passed, so one invoice is deleted per call.
            PosBanHangs.DeleteHDSi(ctx.g.ID1, ctx.g.ID2, null);
        }
        public override void WithEvents()
        {
            Event("Kiểm tra tổng tiền chứng từ", ctx => PosBanHangs.UpdateTongTien_Info(1));
        }
    }
}
