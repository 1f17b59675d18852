/*
 * Defines a list screen for vehicle heads (đầu xe) that loads rows through the stored procedure
 * S00S_GetList_DauXe, with a combo filter choosing between in-use and deleted vehicles. New, copy
 * and edit all open S00F_DMDauXe, and delete goes through Logistics.DeleteDauXe.
 */
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_DanhMuc;
using EvteRo.Pos_VanChuyen;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.VanChuyen
{
    [MenuForm("S00F_BK_DauXe", "S00F_BK_DauXe")]
    public class BkDanhSachXeLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S00S_GetList_DauXe")
                .WithSystemParam(true, true, true, false)
                .AddComboInt("SuDung", "Xem đầu xe",
                delegate ()
                {
                    // The combo offers two code/name pairs, "1" for in use and "0" for deleted,
                    // and the chosen code reaches the procedure as the Int parameter SuDung.
                    return DbFuncs.DtCodeName("1", "Đang sử dụng", "0", "Đã xóa");
                }, SqlDbType.Int);
        }

        protected override Form OnCopyForm(ActionArgs ctx)
        {
            // Copy passes an empty key, the same as the new form, so no key from the selected row
            // reaches the form.
            return new S00F_DMDauXe("");
        }

        protected override Form OnEditForm(ActionArgs ctx)
        {
            return new S00F_DMDauXe(ctx.ID1);
        }

        protected override Form OnNewForm(ActionArgs ctx)
        {
            return new S00F_DMDauXe("");
        }

        public override void OnFlatGridOptions(FlatGrid g)
        {
            // MaXe is the key column for rows in this list.
            g.ColID = "MaXe";
        }

        public override void OnDelete(ActionArgs ctx)
        {
            // Deletion runs only after the user confirms and flags the vehicle of ID1 (MaXe) as
            // cancelled. Errors are shown in a message and not rethrown.
            Logistics.DeleteDauXe(ctx.ID1);
        }
        /// <summary>
        /// No extra actions are added for this list.
        /// </summary>
        public override void WithEvents()
        {
        }
    }
}
