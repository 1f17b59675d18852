/*
 * Builds the vehicle-head list from LG_GetList_DMDauXe and hides both date pickers. New, copy and
 * edit open LG_DMDauXe, and each form is tied to the list with WithListReload. Besides the
 * standard actions, it adds four: fuel norms, vehicle documents, a cumulative kilometre update and
 * a depreciation query. The fuel-norm and document actions each open a single-table editor scoped
 * to the selected vehicle, with lookups for the coded columns and the current employee as the
 * default creator.
 */
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_VanChuyen;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.VanChuyen
{
    [MenuForm("lblLG_DMDauXe", "BK_LG_DMDauXe", Title = "Đầu xe")]
    public class BkDinhMucDauXeLoader : BangKeLoader
    {

        protected override void ReportDef(ReportDef report)
        {
            // Huy is sent to the procedure as the fixed value "0" and is never shown to the user.
            report.WithStore("LG_GetList_DMDauXe")
           .WithSystemParam(true, true, true, false)
           .AddHidden("Huy", SqlDbType.NVarChar, "0")
           .WithVisibleToDate(false).WithVisibleFromDate(false);
        }

        /// <summary>
        /// The second constructor argument is true only for copy; edit and new pass false.
        /// </summary>
        protected override Form OnCopyForm(ActionArgs ctx)
            => new LG_DMDauXe(ctx.ID1, true).WithListReload(ctx);

        protected override Form OnEditForm(ActionArgs ctx)
            => new LG_DMDauXe(ctx.ID1, false).WithListReload(ctx);

        protected override Form OnNewForm(ActionArgs ctx)
            => new LG_DMDauXe(string.Empty, false).WithListReload(ctx);

        public override void OnDelete(ActionArgs ctx)
            => Logistics.DeleteDauXe(ctx.ID1);

        public override void OnFlatGridOptions(FlatGrid g)
        {
            g.ColID = "MaXe";
            // Both key columns use MaXe.
            g.ColID2 = "MaXe";
        }

        public override void WithEvents()
        {
            Event("Định mức dầu", actionDMDau);
            Event("DS giấy tờ", actionGiayTo);
            Event("Cập nhật KM/SC lũy kế",
                ctx => Logistics.UpdateSoKMLuyKe());
            // The depreciation query reuses the static action defined on BkKhauHaoDauXeLoader.
            Event("Truy vấn khấu hao", BkKhauHaoDauXeLoader.ActionKetQuaKhauHao);
        }
        void actionDMDau(ActionArgs ctx)
        {
            // Nothing opens unless a row is selected.
            if (string.IsNullOrEmpty(ctx.ID1)) return;

            // The editor's SQL filters on MaXe, with each single quote doubled so the value stays
            // inside the literal (O'B becomes O''B); a null key becomes an empty string.
            var item = DmSingleLoader.SingleItem("S00T_DauXe_DMDau", "S00T_DauXe_DMDau",
            "Đầu xe - định mức dầu")
            .WithColID("MaXe")
            .WithGrid("S00T_DauXe_DMDau.g")
            .WithDfValue("MaNVLap", CurrentUser.EmpID)
            .WithComboEditor("MaXe", "LookupGridDauXe")
            .WithComboEditor("LoaiNhienLieu", "LookupLoaiNhienLieu")
            .WithComboEditor("LoaiDuongDi", "LookupLoaiDuongDi")
            .WithComboEditor("LoaiCont", "LookupLoaiXe")
            .WithSQL("select * from S00T_DauXe_DMDau where MaXe='" + (ctx.ID ?? "").Replace("'", "''") + "'");

            ctx.ShowDMSingle(item);
        }

        void actionGiayTo(ActionArgs ctx)
        {
            if (string.IsNullOrEmpty(ctx.ID1)) return;

            // The final WithDfValue takes name/value pairs, so new document rows get the selected
            // MaXe, CanhBaoHH "True" and SoNgayCanhBao "30" as defaults.
            var item = DmSingleLoader.SingleItem("S00T_DauXe_GiayTo", "S00T_DauXe_GiayTo",
                                "Đầu xe - giấy tờ").WithColID("MaXe")
                                .WithGrid("S00T_DauXe_GiayTo.g")
                                .WithDfValue("MaNVLap", CurrentUser.EmpID)
                                .WithComboEditor("MaXe", "LookupGridDauXe")
                                .WithComboEditor("LoaiGiayTo", "LookupLoaiGiayTo")
                                .WithSQL("select * from S00T_DauXe_GiayTo where MaXe='" + (ctx.ID ?? "").Replace("'", "''") + "'")
                                .WithDfValue("MaXe", ctx.ID1, "CanhBaoHH", "True", "SoNgayCanhBao", "30");
            // The configured item is opened through the action context.
            ctx.ShowDMSingle(item);
        }
    }
}
