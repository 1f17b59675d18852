/*
 * Lists glass production orders through the S06S_SXK_ListLenhSX store, filtered by status and
 * customer. It opens S06F_LenhSXKinh to add or edit an order, and copying is disabled. Deleting
 * asks for confirmation and refreshes the list only after the repository call returns without
 * throwing.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using static PrineVo.Views;

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>
    /// Danh sách lệnh sản xuất kính.
    /// </summary>
    [PrineVo.MenuForm("SXK_ListLenhSX", "SXK_ListLenhSX")]
    public class SXK_ListLenhSX : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Status codes 0, 1, 2 and 9 are the LenhSXKinhService order states; -1 is the default
            // and means all.
            report
                .WithStore("S06S_SXK_ListLenhSX")
                .WithSystemParam(true, true, false, false)
                .AddComboInt("TrangThai", "Trạng thái", -1, () => DbFuncs.DtCodeName("-1", "Tất cả", "0", "Chờ sản xuất", "1", "Đang sản xuất", "2", "Hoàn thành", "9", "Đã hủy"))
                .ComboMaKH("MaKH", "Khách hàng");
        }

        protected override Form OnNewForm(ActionArgs ctx)
        {
            // An empty ID opens the form for a new order, while editing passes the selected row's
            // ID.
            return new S06F_LenhSXKinh("");
        }

        protected override Form OnEditForm(ActionArgs ctx)
        {
            return new S06F_LenhSXKinh(CoreCols.GetString("ID", ctx.Grid));
        }

        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return null;
        }

        public override void OnDelete(ActionArgs ctx)
        {
            long id = CoreCols.GetLong("ID", ctx.Grid);
            string soLenh = CoreCols.GetString("SoLenh", ctx.Grid);
            if (id <= 0 || Msg.ConfirmDelete(soLenh) != DialogResult.Yes) return;

            try
            {
                Db.ExecTran(db => LenhSXKinhRepository.Xoa(db, id));
                ctx.btnF6_Click();
            }
            catch (InvalidOperationException ex)
            {
                // Only InvalidOperationException is turned into a warning, with a hint to cancel
                // the order instead; any other exception leaves this method.
                Msg.Warning(ex.Message + " Mở lệnh và dùng Hủy lệnh nếu không làm tiếp.");
            }
        }
    }
}
