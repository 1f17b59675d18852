/*
 * Registers a list menu form over work allocations, filtered by customer and employee, with Type
 * fixed at 0. New opens an empty task form, Edit opens the task for the row's RowID, and Copy
 * opens the assignment form for the row's ID1. Delete removes one allocation and then runs
 * CRM_TinhAllDiemCV for that order.
 */
using System;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Reports;
using PrineVo.Sync;
using TalriRo;
using PrineVo.Controls;
using System.Data;
using C1.Win.C1FlexGrid;

namespace EvteRo.Crm
{
    [MenuForm("CRM_ListPhanBoCongViec", "CRM_ListPhanBoCongViec")]
    public class CRM_ListPhanBoCongViec : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("CRM_ListPhanBoCongViec").WithSystemParam()
                .ComboMaKH().ComboNhanVien()
                .AddHidden("Type", SqlDbType.Int, 0);
        }

        public override void OnGridOptions(AdaGrid g)
        {
            base.OnGridOptions(g);
        }

        protected override Form OnCopyForm(ActionArgs ctx) => new S12F_PhanCongViec(ctx.ID1, false);
        protected override Form OnEditForm(ActionArgs ctx) => new S12_TaskCongViec(CoreCols.GetString("RowID", ctx.g));
        protected override Form OnNewForm(ActionArgs ctx) => new S12_TaskCongViec("");

        public override void OnDelete(ActionArgs ctx)
        {
            // RowID picks the single allocation to delete; the assignee's code and name are read
            // only for the confirmation text.
            long rowID = CoreCols.GetLong("RowID", ctx.g);//lấy giá trị row đơn hiện hành
            string ID1 = CoreCols.GetString("ID1", ctx.g);//lấy giá trị row đơn hiện hành
            string manvphutrach = CoreCols.GetString("MaNVPhuTrach", ctx.g);//lấy giá trị row đơn hiện hành
            string tennvphutrach = CoreCols.GetString("TenPhuTrach", ctx.g);//lấy giá trị row đơn hiện hành
            var rs = PrineVo.Views.Msg.ConfirmDelete($"Phân bổ #{rowID}, N.viên: {manvphutrach} {tennvphutrach}");
            if (rs == DialogResult.Yes)
            {
                Db.ExecNonQuery("delete from CRM_PhanBoCongViec where RowID = @RowID", "@RowID", SqlDbType.BigInt, rowID);
                // This runs after the delete so that the procedure sees only the remaining
                // allocations. It is called with the order's ID1, an empty LoaiCV and a Type of 0.
                Db.ProcNonQuery("CRM_TinhAllDiemCV", "@ID1", SqlDbType.NVarChar, ctx.ID1, "@LoaiCV", SqlDbType.NVarChar, "", "@Type"
                    , SqlDbType.SmallInt, 0);
                // Answering anything but Yes leaves the data unchanged and shows no message.
                PrineVo.Views.Msg.DeleteOk();

            }
        }

        /// <summary>
        /// No extra row actions are registered beyond the inherited ones.
        /// </summary>
        public override void WithEvents()
        {
        }
    }
}
