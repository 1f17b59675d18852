/*
 * Registers a menu list screen that fills its grid from the stored procedure S00S_GetList_DauXe,
 * filtered by a SuDung combo offering 1 or 0. New and copy both open an empty S00F_DMDauXe form,
 * and edit opens it with the selected row's ID1. Delete passes that ID1 to Logistics.DeleteDauXe.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using TalriRo;
using PrineVo;
using EvteRo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_DanhMuc;

namespace EvteRo.VanChuyen
{
    [MenuForm("S00F_BK_DauXe", "S00F_BK_DauXe")]
    public class BkDanhSachXeLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S00S_GetList_DauXe")
                .WithSystemParam(true, true, true)
                .AddComboInt("SuDung", "Xem đầu xe", () => DbFuncs.DtCodeName("1", "Đang sử dụng", "0", "Đã xóa"), SqlDbType.Int);
        }
        protected override System.Windows.Forms.Form OnCopyForm(ActionArgs ctx) => new S00F_DMDauXe("");

        protected override System.Windows.Forms.Form OnEditForm(ActionArgs ctx) => new S00F_DMDauXe(ctx.ID1);


        protected override System.Windows.Forms.Form OnNewForm(ActionArgs ctx) => new S00F_DMDauXe("");

        public override void OnGridOptions(AdaGrid g)
        {
            // MaXe becomes the key column whose value reaches the actions as ctx.ID1.
            g.Options.ColID = "MaXe";
        }
        /// <summary>
        /// Asks for confirmation and flags the vehicle of ID1 (MaXe) as cancelled, as editing opens by ID1.
        /// </summary>
        public override void OnDelete(ActionArgs ctx)
        {
            EvteRo.Pos_VanChuyen.Logistics.DeleteDauXe(ctx.ID1);
        }



        public override void WithEvents()
        {

        }
    }
}
