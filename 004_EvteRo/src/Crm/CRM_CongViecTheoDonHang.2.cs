/*
 * Defines a menu report that runs the stored procedure CRM_CongViecTheoDonHang, filtered by
 * customer, employee and a Type combo, and adds two actions on the selected row. The first action
 * opens S12F_PhanCongViec for the row's ID1. The second opens a dynamic edit view that loads
 * NgayGiaoHang from S04T_HOADONBAN_INFO for that ID1, writes the edited date back on save, and
 * then reruns the report through the F6 handler.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Dynamics;
using PrineVo.Reports;
using EvteRo.Crm;

namespace EvteRo.Crm
{
    [MenuForm("CRM_CongViecTheoDonHang", "CRM_CongViecTheoDonHang")]
    public class CRM_CongViecTheoDonHang : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("CRM_CongViecTheoDonHang")
                .WithSystemParam().ComboMaKH("MaKH", "Khách hàng", "", true).ComboNhanVien("MaNV", "Nhân viên", "", true)
                .AddComboInt("Type", "Chọn loại xem", 0, () => DbFuncs.DtCodeName( "0", "Tất cả đơn hàng", "1", " chỉ những đơn hàng có phát sinh CV"), SqlDbType.Int)
                ;
        }

        public override void WithEvents()
        {
            Event("Tạo công việc", ctx => ctx.ShowForm(new S12F_PhanCongViec(ctx.ID1, false)));
            Event("Cập nhật ngày hoàn thành", CapNhatNgayGiaoHang);
        }

        void CapNhatNgayGiaoHang(ActionArgs ctx)
        {
            // Single quotes in ID1 are doubled so the value stays inside the string literal; for
            // example, a'b becomes a''b.
            var sql = "select ID1,ID2 , NgayGiaoHang  from S04T_HOADONBAN_INFO with (nolock) where ID1 = '" + (ctx.g.ID1 + "").Replace("'", "''") + "'";
            var dynamicViewDefinition = DynamicViewDefinition.New("UpdateNgayGiaoHang", "Cập nhật ngày giao hàng")
                .WithSqlSelect(sql)
                .AddTextbox("ID2", "Số chứng từ", SqlDbType.NVarChar, "")
                .AddCustomDate("NgayGiaoHang", "Ngày giao hàng", null)
                .WithOnSave((parameters, dt) =>
                {
                    // Only the first row of the view's table is read, so the save expects the
                    // select for ID1 to have returned at least one record.
                    var ID1 = dt.Rows[0]["ID1"].ToString();
                    Db.ExecNonQuery("update S04T_HOADONBAN_INFO set NgayGiaoHang = @NgayGiaoHang where id1 = @id1 ",
                        "@NgayGiaoHang", SqlDbType.DateTime, dt.Rows[0]["NgayGiaoHang"].ToDateTime(),
                        "@id1", SqlDbType.NVarChar, dt.Rows[0]["ID1"].ToString());
                })
                .WithReload((a, b) => ctx.btnF6_Click());
            DynamicView.ShowView(ctx.FormBKe, dynamicViewDefinition);
        }
    }
}
