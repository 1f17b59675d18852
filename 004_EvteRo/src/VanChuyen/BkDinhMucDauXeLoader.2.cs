/*
 * Registers a list screen over LG_GetList_DMDauXe, keyed on MaXe, that opens LG_DMDauXe for new,
 * copy and edit and calls Logistics.DeleteDauXe on delete. It adds four row actions. Two open
 * editable single-table grids over the child tables S00T_DauXe_DMDau and S00T_DauXe_GiayTo for the
 * selected vehicle. The other two run Logistics.UpdateSoKMLuyKe and
 * BkKhauHaoDauXeLoader.ActionKetQuaKhauHao.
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
    [MenuForm("lblLG_DMDauXe", "BK_LG_DMDauXe")]
    public class BkDinhMucDauXeLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Huy is sent as a hidden "0" with no visible control, and both date pickers are
            // hidden, so the user cannot change these inputs to the procedure.
            report
                .WithStore("LG_GetList_DMDauXe")
                .WithSystemParam(true, true, true)
                .AddHidden("Huy", SqlDbType.NVarChar, "0")
                .WithVisibleToDate(false)
                .WithVisibleFromDate(false);
        }
        /// <summary>
        /// Copy and edit open the same form on the selected ID1; only the second argument differs,
        /// true for copy and false for edit.
        /// </summary>
        protected override System.Windows.Forms.Form OnCopyForm(ActionArgs ctx) => new LG_DMDauXe(ctx.ID1, true);

        protected override System.Windows.Forms.Form OnEditForm(ActionArgs ctx) => new LG_DMDauXe(ctx.ID1, false);


        protected override System.Windows.Forms.Form OnNewForm(ActionArgs ctx) => new LG_DMDauXe("", false);
        public override void OnDelete(ActionArgs ctx)
        {
            Logistics.DeleteDauXe(ctx.ID1);
        }

        public override void OnGridOptions(AdaGrid g)
        {
            g.Options.ColID = "MaXe";
            // ColID and ColID2 both name MaXe, so a row's first and second IDs carry the same
            // value.
            g.Options.ColID2 = "MaXe";
        }
        public override void  WithEvents()
        {
            // Each Event pairs a Vietnamese caption, with a Japanese one supplied through JP, with
            // the handler run on the current row.
            this.Event("Định mức dầu".JP("燃料パターン"), this.actionDMDau);
            this.Event("DS giấy tờ".JP("書類"), this.actionGiayTo);
            this.Event("Cập nhật KM/SC lũy kế".JP("累計KM"), (ctx) => {
                EvteRo.Pos_VanChuyen.Logistics.UpdateSoKMLuyKe();
            });
            this.Event("Truy vấn khấu hao".JP("減価償却の照会"), (ctx) => {
                BkKhauHaoDauXeLoader.ActionKetQuaKhauHao(ctx);
            });
        }

        private void actionDMDau(ActionArgs ctx)
        {
            // With no row selected (ID1 null or empty), the action returns before building any
            // grid.
            if (string.IsNullOrEmpty(ctx.ID1))
                return;

            ActionDMItem di = DmSingleLoader.SingleItem("S00T_DauXe_DMDau", "S00T_DauXe_DMDau", "Đầu xe - định mức dầu")
                .WithColID("MaXe")
                .WithGrid("S00T_DauXe_DMDau.g")
                .WithDfValue("MaNVLap", CurrentUser.EmpID)
                .WithComboEditor("MaXe", "LookupGridDauXe")
                .WithComboEditor("LoaiNhienLieu", "LookupLoaiNhienLieu")
                .WithComboEditor("LoaiDuongDi", "LookupLoaiDuongDi")
                .WithComboEditor("LoaiCont", "LookupLoaiXe")
                .WithSQL("select * from S00T_DauXe_DMDau where MaXe='" + (Convert.ToString(ctx.g.ID) ?? "").Replace("'", "''") + "'")
                ;
            ctx.ShowDMSingle(di);
        }
        private void actionGiayTo(ActionArgs ctx)
        {
            if (string.IsNullOrEmpty(ctx.ID1))
                return;

            ActionDMItem di = DmSingleLoader.SingleItem("S00T_DauXe_GiayTo", "S00T_DauXe_GiayTo", "Đầu xe - giấy tờ")
                .WithColID("MaXe")
                .WithGrid("S00T_DauXe_GiayTo.g")
                .WithDfValue("MaNVLap", CurrentUser.EmpID)
                .WithComboEditor("MaXe", "LookupGridDauXe")
                .WithComboEditor("LoaiGiayTo", "LookupLoaiGiayTo")
                .WithSQL("select * from S00T_DauXe_GiayTo where MaXe='" + (Convert.ToString(ctx.g.ID) ?? "").Replace("'", "''") + "'")
                .WithDfValue("MaXe", ctx.ID1, "CanhBaoHH", "True", "SoNgayCanhBao", "30")
                ;
            ctx.ShowDMSingle(di);
        }

    }
}
