/*
 * Lists delivery routes from GL_GetList_TuyenGH, sending Huy "0" as a hidden parameter and hiding
 * both date pickers. New, copy and edit open LG_TuyenGH, with copy passing true, and each form
 * reloads the list through WithListReload. Delete calls Logistics.DeleteTuyenGH with the selected
 * key. One extra action edits the default costs of the selected route in LG_TuyenGH_ITEM.
 */
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_VanChuyen;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.VanChuyen
{
    [MenuForm("lblGL_TuyenGH", "BK_LG_TuyenGH", Title = "Danh sách tuyến GH")]
    public class BkTuyenGhLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("GL_GetList_TuyenGH")
           .WithSystemParam(true, true, true, false)
           .AddHidden("Huy", SqlDbType.NVarChar, "0")
           .WithVisibleFromDate(false)
           .WithVisibleToDate(false);
        }

        protected override Form OnCopyForm(ActionArgs ctx)
            => new LG_TuyenGH(ctx.ID1, true).WithListReload(ctx);

        protected override Form OnEditForm(ActionArgs ctx)
            => new LG_TuyenGH(ctx.ID1, false).WithListReload(ctx);

        protected override Form OnNewForm(ActionArgs ctx)
            => new LG_TuyenGH(string.Empty, false).WithListReload(ctx);

        public override void OnDelete(ActionArgs ctx)
            => Logistics.DeleteTuyenGH(ctx.ID1);

        public override void OnFlatGridOptions(FlatGrid g)
        {
            // MaTuyenGH is used for both key columns.
            g.ColID = "MaTuyenGH";
            g.ColID2 = "MaTuyenGH";
        }

        public override void WithEvents()
        {
            Event("Chi phí mặc định", actionCostDefault);
        }

        void actionCostDefault(ActionArgs ctx)
        {
            // Nothing opens unless a route is selected.
            if (string.IsNullOrEmpty(ctx.ID1)) return;

            // The cost editor offers lookups for route, vehicle type and cost code. It loads only
            // rows whose MaTuyenGH equals the selected key, with single quotes doubled so the
            // value stays inside the SQL literal.
            var item = DmSingleLoader.SingleItem("LG_TuyenGH_ITEM", "LG_TuyenGH_ITEM",
           "Chi phí MD theo tuyến GH")
           .WithColID("MaTuyenGH")
           .WithGrid("LG_TuyenGH_ITEM.g")
           .WithDfValue("MaNVLap", CurrentUser.EmpID)
           .WithComboEditor("MaTuyenGH", "LookupGridTuyenGiaoHang")
           .WithComboEditor("LoaiXe", "LookupLoaiXe")
           .WithComboEditor("MaPhi", "LookupChiPhiTuyenGiaoHang")
           .WithSQL("select * from LG_TuyenGH_ITEM where MaTuyenGH='" + (ctx.ID ?? "").Replace("'", "''") + "'");

            ctx.ShowDMSingle(item);
        }
    }
}
