/*
 * Defines the commission report by sales staff, with a staff filter and two hidden text parameters
 * fixed at "0" and an empty string. A detail window for the selected staff member opens either on
 * grid double-click or through the Xem chi tiết button, both going through ShowDetail.
 */
using PrineVo;
using EvteRo.Pos_BaoCao;
using System;
using System.Data;

namespace EvteRo.PosBanHang
{
    [MenuForm("lblS232_BCHHNVKD", "S10F_BC_HoaHongTheoNVKD")]
    public class BcHoaHongTheoNVKDLoader : BaoCaoLoader
    {
        protected override void ReportDef(PrineVo.Reports.ReportDef report)
        {
            report.WithStore("S10S_DiscountSalesPolicies")
                .WithSystemParam(true, true, true, false)
                 .ComboNhanVien("SalespersonID", "Nhân viên")
                .AddHidden("Type", SqlDbType.NVarChar, "0")
                .AddHidden("Groupby", SqlDbType.NVarChar, "")
                .WithGridDoubleClick(ShowDetail)
                .WithButton("btnXemChiTiet", "Xem chi tiết", ctx => ShowDetail(ctx.Grid));
        }
        /// <summary>
        /// Does nothing unless the grid has rows and sits on a form implementing IBaoCaoForm. That
        /// form's TuNgay and DenNgay carry the date range into the detail window, and MaNVKD and
        /// TenNVKD are read from the grid. The window opens modeless, owned by that form.
        /// </summary>
        static void ShowDetail(IGridData g)
        {
            if (g is null || g.Table is null || g.Table.Rows.Count is 0) return;
            var f = g is System.Windows.Forms.Control c ? c.FindForm() : null;
            if (f is not IBaoCaoForm baoCao) return;
            var form = new S10F_BC_HoaHongTheoNVKD_Detail(g.GetValueString("MaNVKD"), g.GetValueString("TenNVKD"), baoCao.TuNgay, baoCao.DenNgay)
            {
                Owner = f
            };
            form.Show();
        }
    }
}
