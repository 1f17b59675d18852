/*
 * Lists allocation rows through the stored procedure CRM_ListPhanBoCongViec, with Type fixed at 0
 * by a hidden parameter. New and Edit open S12_TaskCongViec, with an empty key for New and the
 * row's RowID for Edit. Copy opens S12F_PhanCongViec for the order's ID1. Delete removes a single
 * CRM_PhanBoCongViec row by RowID after confirmation and then runs CRM_TinhAllDiemCV for the
 * order.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;

namespace EvteRo.Crm
{
    [MenuForm("CRM_ListPhanBoCongViec", "CRM_ListPhanBoCongViec")]
    public class CRM_ListPhanBoCongViec : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("CRM_ListPhanBoCongViec")
                .WithSystemParam().ComboMaKH("MaKH", "Khách hàng", "", true).ComboNhanVien("MaNV", "Nhân viên", "", true)
                .AddHidden("Type", SqlDbType.Int, 0)
                ;
        }

        public override void OnGridOptions(AdaGrid g)
        {
            base.OnGridOptions(g);
        }



        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return new S12F_PhanCongViec(ctx.ID1, false);
        }

        protected override Form OnEditForm(ActionArgs ctx)
        {
            return new S12_TaskCongViec(CoreCols.GetString("RowID", ctx.SelectedRow));
        }

        protected override Form OnNewForm(ActionArgs ctx)
        {
            return new S12_TaskCongViec("");
        }

        public override void OnDelete(ActionArgs ctx)
        {
            // Values are read from the selected grid row. RowID identifies the one allocation to
            // delete, and the employee code and name appear only in the confirmation text.
            var rowID = CoreCols.GetLong("RowID", ctx.SelectedRow);
            var ID1 = CoreCols.GetString("ID1", ctx.SelectedRow);

            var MaNVPhuTrach = CoreCols.GetString("MaNVPhuTrach", ctx.SelectedRow);
            var TenPhuTrach = CoreCols.GetString("TenPhuTrach", ctx.SelectedRow);

            if (Msg.ConfirmDelete("Phân bổ #" + rowID + ", N.viên: " + MaNVPhuTrach + " " + TenPhuTrach) == DialogResult.Yes)
            {
                // The delete is keyed on RowID, so other allocations of the same order stay in
                // place.
                Db.ExecNonQuery(@"delete from CRM_PhanBoCongViec where RowID = @RowID", "@RowID", SqlDbType.BigInt, rowID);
                // This runs after the delete, so the procedure sees only the remaining rows for
                // ctx.ID1; it is called with an empty LoaiCV and Type 0.
                Db.ProcNonQuery("CRM_TinhAllDiemCV", "@ID1", SqlDbType.NVarChar, ctx.ID1, "@LoaiCV", SqlDbType.NVarChar, "", "@Type", SqlDbType.SmallInt, 0);

                Msg.DeleteOk();
            }

        }
        public override void WithEvents()
        {

        }
    }
}
