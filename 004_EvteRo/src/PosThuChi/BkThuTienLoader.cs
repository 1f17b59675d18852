/*
 * Lists receipt vouchers from S05S_GetList_PhieuThuTien and mirrors the payment list. The hidden
 * MaPhieu is fixed to Thu and Loai to 0, tax and totals are subtotalled, and there are filters for
 * method, voucher type, staff, customer and cancelled rows. Form actions open the receipt voucher
 * through PosChungTuProvider, and deletion goes to PosThuChis.
 */
using TalriRo;
using SydaraEP.Public.Common;
using EvteRo.Lookup.Handlers;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Modules;
using EvteRo.Pos_ThuChi;
using LiteDB;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.PosThuChi
{
    [MenuForm("lblS105_BKPhieuThuTien", "S05F_BK_PhieuThuTien_TM")]
    public class BkThuTienLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S05S_GetList_PhieuThuTien")
                .WithSystemParam(true, true, false, false)
                .WithSubTotalCols(new[] { "TienThue", "TongThanhToan", "TongTien" })
              .AddHidden("MaPhieu", SqlDbType.NVarChar, "Thu")
              .AddComboText("LoaiHT", "Loại hình thức", ()=>SysList.GetPhanLoaiHinhThuc_ThuChi())
              .AddHidden("Loai", SqlDbType.NVarChar, "0")
                .AddCombo("LoaiPhieu", "Loại phiếu", () => DanhMucs.GetCodeName_LoaiPhieuThu())
              .AddLookupKey("HinhThuc", "Tiền mặt/Ngâng hàng", typeof(LookupHinhThucTT))
              .ComboNhanVien("MaNV", "Nhân viên")
              .ComboNhanVien("MaNVLap", "NV lập phiếu")
              .ComboDoiTuong("MaKH", "Khách hàng")
              .CheckboxHuy("Huy");

            
        }

        /// <summary>
        /// Copy passes true, while edit and new pass false. All three take HinhThuc from the
        /// selected grid row.
        /// </summary>
        protected override Form OnCopyForm(ActionArgs ctx) => PosChungTuProvider.ThuChi_PhieuThu(ctx.ID1, CoreCols.GetString("HinhThuc", ctx.Grid), true);

        protected override Form OnEditForm(ActionArgs ctx) => PosChungTuProvider.ThuChi_PhieuThu(ctx.ID1, CoreCols.GetString("HinhThuc", ctx.Grid), false);

        protected override Form OnNewForm(ActionArgs ctx) => PosChungTuProvider.ThuChi_PhieuThu("", CoreCols.GetString("HinhThuc", ctx.Grid), false);

        public override void OnDelete(ActionArgs ctx)
        {
            // ID1 and ID2 are handed on unchanged; DeletePhieuThu decides how the receipt is
            // removed.
            PosThuChis.DeletePhieuThu(ctx.ID1, ctx.ID2);
        }

    }
}
