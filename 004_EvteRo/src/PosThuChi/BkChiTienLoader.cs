/*
 * Lists payment vouchers from S05S_GetList_PhieuChiTien, subtotalling tax and totals. The hidden
 * MaPhieu is fixed to Chi and Loai to 0, with filters for payment method, voucher type, staff and
 * customer. Every form action opens the payment voucher through PosChungTuProvider, and deletion
 * is handed to PosThuChis.
 */
using TalriRo;
using SydaraEP.Public.Common;
using EvteRo.Lookup.Handlers;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using PrineVo.Reports;
using EvteRo.Modules;
using EvteRo.Pos_ThuChi;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.PosThuChi
{
    [MenuForm("lblS106_BKPhieuChiTien", "S05F_BK_PhieuChiTien_TM")]
    public class BkChiTienLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S05S_GetList_PhieuChiTien")
                .WithSystemParam(true, true, false, false)
                .WithSubTotalCols(new[] { "TienThue", "TongThanhToan", "TongTien" })
               .AddHidden("MaPhieu", SqlDbType.NVarChar, "Chi")
               .AddComboText("LoaiHT", "Loại hình thức", () => SysList.GetPhanLoaiHinhThuc_ThuChi())
               .AddHidden("Loai", SqlDbType.NVarChar, "0")
                .AddCombo("LoaiPhieu", "Loại phiếu", () => DanhMucs.GetCodeName_LoaiPhieuChi())
               .AddLookupKey("HinhThuc", "Hình thức thanh toán", typeof(LookupHinhThucTT))
              .ComboNhanVien("MaNV", "Nhân viên")
              .ComboNhanVien("MaNVLap", "NV lập phiếu")
              .ComboDoiTuong("MaKH", "Mã khách")
              .CheckboxHuy("Huy");
        }

        protected override Form OnCopyForm(ActionArgs ctx) => PosChungTuProvider.ThuChi_PhieuChi(ctx.ID1, CoreCols.GetString("HinhThuc", ctx.Grid), true);

        protected override Form OnEditForm(ActionArgs ctx) => PosChungTuProvider.ThuChi_PhieuChi(ctx.ID1, CoreCols.GetString("HinhThuc", ctx.Grid), false);

        /// <summary>
        /// Even a new voucher takes HinhThuc from the currently selected grid row.
        /// </summary>
        protected override Form OnNewForm(ActionArgs ctx) => PosChungTuProvider.ThuChi_PhieuChi("", CoreCols.GetString("HinhThuc", ctx.Grid), false);
        public override void OnDelete(ActionArgs ctx)
        {
            // Both ID1 and ID2 of the selected row are passed on; the deletion rules live in
            // DeletePhieuChi.
            PosThuChis.DeletePhieuChi(ctx.ID1, ctx.ID2);
        }

    }
}
