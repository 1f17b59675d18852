/*
 * Registers a report menu form that loads the CRM_CongViecTheoDonHang stored procedure, filtered
 * by customer, by employee and by a view type. It adds two row actions. One opens the
 * task-assignment form for the current order's ID1. The other edits that order's delivery date in
 * a dynamic view, which saves to S04T_HOADONBAN_INFO and then reloads the main grid.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.Crm
{
    [MenuForm("CRM_CongViecTheoDonHang", "CRM_CongViecTheoDonHang")]
    public class CRM_CongViecTheoDonHang : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Type offers the two choices 0 and 1, defaults to 0 and is sent to the procedure as
            // an int.
            report.WithStore("CRM_CongViecTheoDonHang").WithSystemParam()
                .ComboMaKH().ComboNhanVien()
                .AddComboInt("Type", "Chọn loại xem", 0, () => { return DbFuncs.DtCodeName("0", "Tất cả đơn hàng", "1", " chỉ những đơn hàng có phát sinh CV"); }, SqlDbType.Int);
        }

        public override void WithEvents()
        {
            this.Event("Tạo công việc", (ctx) =>
            {
                // The selected row's ID1 is the order the new task is created for.
                ctx.ShowForm(new S12F_PhanCongViec(ctx.ID1));
            });
            this.Event("Cập nhật ngày hoàn thành", CapNhatNgayGiaoHang);
        }

        private void CapNhatNgayGiaoHang(ActionArgs ctx) //cập nhật ngày giao hàng
        {
            // Single quotes are doubled so that the current ID1 stays inside the quoted SQL
            // literal.
            string sql = "select ID1,ID2 , NgayGiaoHang  from S04T_HOADONBAN_INFO with (nolock) where ID1 = '" + $"{ctx.ID1}".Replace("'", "''") + "'";
            var view = DynamicViewDefinition.New("UpdateNgayGiaoHang", "Cập nhật ngày giao hàng")
                .WithSqlSelect(sql)
                .AddTextbox("ID2", "Số chứng từ", SqlDbType.NVarChar, "")
                .AddCustomDate("NgayGiaoHang", "Ngày giao hàng", null)
                .WithOnSave((parameters, dt) =>
                {
                    string id1 = dt.Rows[0]["ID1"].ToString();
                    // Only the first row of the edited table is read, and every
                    // S04T_HOADONBAN_INFO row with that ID1 gets the same date.
                    Db.ExecNonQuery("update S04T_HOADONBAN_INFO set NgayGiaoHang = @NgayGiaoHang where id1 = @id1 "
                        , "@NgayGiaoHang", SqlDbType.DateTime, dt.Rows[0]["NgayGiaoHang"].ToDateTime()
                        , "@id1", SqlDbType.NVarChar, dt.Rows[0]["ID1"].ToString());
                })
                //reload lại lưới chính
                .WithReload((a, b) => ctx.btnF6_Click());

            // Saving runs the update above; the reload callback then presses F6 on the list form
            // so that the grid shows the new date.
            DynamicView.ShowView(ctx.FormBKe, view);
        }
    }
}
