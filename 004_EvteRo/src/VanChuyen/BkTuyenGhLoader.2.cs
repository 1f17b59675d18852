/*
 * Registers a list screen over GL_GetList_TuyenGH with MaTuyenGH as the key and the hidden Huy
 * input fixed at "0". It opens LG_TuyenGH for new, copy and edit, and deletes through
 * Logistics.DeleteTuyenGH. A single extra action edits the default cost rows of the selected route
 * in LG_TuyenGH_ITEM.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using EvteRo.Pos_VanChuyen;
using NLog;

namespace EvteRo.VanChuyen
{
    [MenuForm("lblGL_TuyenGH", "BK_LG_TuyenGH")]
    public class BkTuyenGhLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("GL_GetList_TuyenGH")
                .WithSystemParam(true, true, true)
                .AddHidden("Huy", SqlDbType.NVarChar, "0")
                .WithVisibleFromDate(false)
                .WithVisibleToDate(false);
        }


        /// <summary>
        /// Copy passes the selected ID1 with true; edit passes it with false; new passes an empty
        /// ID with false.
        /// </summary>
        protected override System.Windows.Forms.Form OnCopyForm(ActionArgs ctx) => new LG_TuyenGH(ctx.ID1, true);

        protected override System.Windows.Forms.Form OnEditForm(ActionArgs ctx) => new LG_TuyenGH(ctx.ID1, false);


        protected override System.Windows.Forms.Form OnNewForm(ActionArgs ctx) => new LG_TuyenGH("", false);
        public override void OnDelete(ActionArgs ctx)
        {
            Logistics.DeleteTuyenGH(ctx.ID1);
        }

        public override void OnGridOptions(AdaGrid g)
        {
            g.Options.ColID = "MaTuyenGH";
            g.Options.ColID2 = "MaTuyenGH";
        }
        public override void WithEvents()
        {
            this.Event("Chi phí mặc định", this.actionCostDefault);
        }
        private void actionCostDefault(ActionArgs ctx)
        {
            // Returns without opening anything when no row is selected.
            if (string.IsNullOrEmpty(ctx.ID1))
                return;

            // The grid is limited to the current route's cost lines. MaNVLap defaults to the
            // logged-in employee, and the route, vehicle type and cost code are picked from lookup
            // combos.
            ActionDMItem di = DmSingleLoader.SingleItem("LG_TuyenGH_ITEM", "LG_TuyenGH_ITEM", "Chi phí MD theo tuyến GH")
                .WithColID("MaTuyenGH")
                .WithGrid("LG_TuyenGH_ITEM.g")
                .WithDfValue("MaNVLap", CurrentUser.EmpID)
                .WithComboEditor("MaTuyenGH", "LookupGridTuyenGiaoHang")
                .WithComboEditor("LoaiXe", "LookupLoaiXe")
                .WithComboEditor("MaPhi", "LookupChiPhiTuyenGiaoHang")
                .WithSQL("select * from LG_TuyenGH_ITEM where MaTuyenGH='" + (Convert.ToString(ctx.g.ID) ?? "").Replace("'", "''") + "'");
            ctx.ShowDMSingle(di);
        }

    }
}
