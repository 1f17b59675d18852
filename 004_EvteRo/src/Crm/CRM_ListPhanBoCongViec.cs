/*
 * Three menu screens, each backed by a stored procedure of the same name with system parameters
 * and filter combos. The list screen opens S12_TaskCongViec for new and edited rows and
 * S12F_PhanCongViec for copies. Its delete removes the selected CRM_PhanBoCongViec row and then
 * runs CRM_TinhAllDiemCV for the current ID1. The second report adds two events: one opens
 * S12F_PhanCongViec, and the other opens a dialog that edits NgayGiaoHang in S04T_HOADONBAN_INFO
 * and re-runs the screen's F6 handler after a save. The third is a plain report with a hidden
 * Type.
 */
using TalriRo;
using TalriRo.Dynamics;
using PrineVo;
using System;
using System.Data;

namespace EvteRo.Crm
{
    [MenuForm("CRM_ListPhanBoCongViec", "CRM_ListPhanBoCongViec")]
    public class CRM_ListPhanBoCongViec : BangKeLoader
    {
        protected override void ReportDef(PrineVo.Reports.ReportDef report)
        {
            // Type is hidden and fixed at 0 here, so the procedure gets it without a visible
            // filter; the second report lets the user pick it instead.
            report.WithStore("CRM_ListPhanBoCongViec").WithSystemParam().ComboMaKH().ComboNhanVien()
           .AddHidden("Type", SqlDbType.Int, 0);
           
        }
        public override void WithEvents()
        {
            
        }

        protected override System.Windows.Forms.Form OnCopyForm(PrineVo.ActionArgs ctx)
        {
            // Copy does not read the selected row; it starts the form from the screen's ID1.
            return new S12F_PhanCongViec(ctx.ID1, false);
        }

        protected override System.Windows.Forms.Form OnEditForm(ActionArgs ctx)
        {
            // Edit keys the form on the selected row's RowID, read as a string; New passes an
            // empty string instead.
            return new S12_TaskCongViec(CoreCols.GetString("RowID", ctx.Grid));
        }

        protected override System.Windows.Forms.Form OnNewForm(ActionArgs ctx)
        {
            return new S12_TaskCongViec("");
        }
        public override void OnDelete(PrineVo.ActionArgs ctx)
        {
            // The prompt names the row. For example, RowID 15 with MaNVPhuTrach "NV01" and
            // TenPhuTrach "Y" reads "Phân bổ #15, N.viên: NV01 Y".
            var rowID = CoreCols.GetLong("RowID", ctx.Grid);
            
            var ID1 = CoreCols.GetString("ID1", ctx.Grid);
            var MaNV = CoreCols.GetString("MaNVPhuTrach", ctx.Grid);
            var TenNV = CoreCols.GetString("TenPhuTrach", ctx.Grid);
            if(PrineVo.Views.Msg.ConfirmDelete("Phân bổ #" +rowID.ToString() + ", N.viên: "+ MaNV + " "+ TenNV) == System.Windows.Forms.DialogResult.Yes)
            {
                // The delete comes before the CRM_TinhAllDiemCV call for the screen's ID1, which
                // passes an empty LoaiCV and Type 0. Declining the prompt skips both.
                Db.ExecNonQuery("delete from CRM_PhanBoCongViec where RowID = @RowID", "@RowID", SqlDbType.BigInt, rowID);
                Db.ProcNonQuery("CRM_TinhAllDiemCV", "@ID1", SqlDbType.NVarChar, ctx.ID1, "@LoaiCV", SqlDbType.NVarChar, "", "@Type", SqlDbType.SmallInt, 0);
                Views.Msg.DeleteOk();
            }
        }

    }
    [MenuForm("CRM_CongViecTheoDonHang", "CRM_CongViecTheoDonHang")]
    public class CRM_CongViecTheoDonHang : BaoCaoLoader
    {
        protected override void ReportDef(PrineVo.Reports.ReportDef report)
        {
            report.WithStore("CRM_CongViecTheoDonHang").WithSystemParam().ComboMaKH().ComboNhanVien()
                .AddComboInt("Type", "Chọn loại xem", 0, () => DbFuncs.DtCodeName("0", "Tất cả đơn hàng", "1", " chỉ những đơn hàng có phát sinh CV"), SqlDbType.Int);
        }
        public override void WithEvents()
        {
            Event("Tạo công việc", ctx => ctx.ShowForm(new S12F_PhanCongViec(ctx.ID1, false)));
            Event("Cập nhật ngày hoàn thành", CapNhatNgayGiaoHang);
        }

        private void CapNhatNgayGiaoHang(ActionArgs ctx)
        {
            // The dialog loads ID1, ID2 and NgayGiaoHang for the screen's ID1 and offers ID2 and
            // the date as its fields.
            var sql = "select ID1,ID2 , NgayGiaoHang  from S04T_HOADONBAN_INFO with (nolock) where ID1 = @ID1";
            var form = DynamicViewDefinition.New("UpdateNgayGiaoHang", "Cập nhật ngày giao hàng")
               .WithSqlSelect(sql, "@ID1", SqlDbType.NVarChar, ctx.ID1)
               .AddTextbox("ID2","Số chứng từ", SqlDbType.NVarChar)
               .AddCustomDate("NgayGiaoHang", "Ngày giao hàng")
               .WithOnSave((parameters, dt) =>
               {
                   // Only the first row of the edited table is written. The update is keyed on its
                   // ID1, so every row sharing that ID1 gets the new date.
                   var id1 = dt.Rows[0]["ID1"].ToString();
                   Db.ExecNonQuery("update S04T_HOADONBAN_INFO set NgayGiaoHang = @NgayGiaoHang where id1 = @id1 ", 
                       "@NgayGiaoHang", SqlDbType.DateTime, Fields.ToDateTime(dt.Rows[0]["NgayGiaoHang"]), "@id1", SqlDbType.NVarChar, dt.Rows[0]["ID1"].ToString());
                   // update xong thì load lại 
               }).WithReload((a, b) => ctx.btnF6_Click());
            DynamicView.ShowView(ctx.Owner, form);
        }
    }

    [MenuForm("CRM_TongHopTheoNV", "CRM_TongHopTheoNV")]
    public class CRM_TongHopTheoNV : BaoCaoLoader
    {
        protected override void ReportDef(PrineVo.Reports.ReportDef report)
        {
            // Here Type is the NVarChar "0", while the first screen binds Type as an int.
            report
               .WithStore("CRM_TongHopTheoNV").WithSystemParam().ComboNhanVien()
               .AddHidden("Type",SqlDbType.NVarChar,"0");
        }
    }
}
