/*
 * Lists staff records as a paged, filterable report and handles their create, edit, copy, delete
 * and code-maintenance actions. ReportDef sets up the server-side list query, its filter controls
 * and the grid layout, and OnFlatGridOptions sets how rows are grouped. The copy, edit and new
 * actions all open S00F_NhanVien. Delete, the code rename and the space trim are static actions
 * that work from the selected ids in ActionArgs. Rename and trim then refresh the list or report
 * the outcome.
 */
using WelteRex;
using System;
using System.Data;
using System.Linq;
using PrineVo;
using System.Windows.Forms;
using static PrineVo.Views;
using EvteRo.Pos_DanhMuc;
using PrineVo.Reports;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS010_1DSNhanVien", "S00F_BK_KhachHang_NV")]
    public class BkNhanVienLoader : BangKeLoader
    {
        protected override void ReportDef(PrineVo.Reports.ReportDef report)
        {
            // Paging is done by the server, ordered by MaNV, so that column must be in the
            // procedure's result.
            report.RemotePaging = true;
            report.RemoteSortColumn = "MaNV";
            // The hidden @Type parameter is sent with the fixed value 0 on every call, and the
            // SuDung combo filters by code "1" or "0".
            report.WithStore("S00S_GetList_NhanVien_Paged")
                .WithSystemParam(false, false, true, false)
                .ComboMaKH("MaNV", "Mã nhan viên")
                .ComboNhomKH("NhomNV", "Nhóm nhân viên")
                .ComboBoPhan("BoPhan", "Bộ phận")
                .AddComboInt("SuDung", "Xem nhân viên", () => DbFuncs.DtCodeName("1", "Đang sử dụng", "0", "Đã xóa"))
                .AddHidden("@Type", SqlDbType.Int, 0)
                .WithGrid("S00F_BK_KhachHang_NV.g");
        }

        /// <summary>
        /// Copy and New both build the form with an empty code; only Edit passes the selected row's
        /// ctx.ID1.
        /// </summary>
        protected override Form OnCopyForm(ActionArgs ctx) => new S00F_NhanVien("") { };
        protected override Form OnEditForm(ActionArgs ctx) => new S00F_NhanVien(ctx.ID1);
        protected override Form OnNewForm(ActionArgs ctx) => new S00F_NhanVien("");

        public override void OnFlatGridOptions(FlatGrid g)
        {
            g.ColID = "MaNV";
            g.ColID2 = "MaNV";
            g.WithCheckColumn("Chon");
            // Rows are grouped by MaBoPhan with a tree keyed on MaNV, and group rows display
            // TenNV_V and TenBoPhan.
            g.GroupBy("MaBoPhan").TreeOn("MaNV");
            g.WithShowOnGroup("TenNV_V", "TenBoPhan");
        }

        public override void OnDelete(ActionArgs ctx)
        {
            actionDelete(ctx);
        }

        /// <summary>
        /// One confirmation covers the whole ';'-separated list. Each id is then deleted on its
        /// own, and a failure shows an error and moves on to the next id. For "A;B" where B fails,
        /// A stays deleted. An empty list still splits into one empty id.
        /// </summary>
        internal static void actionDelete(ActionArgs ctx)
        {
            if (Msg.ConfirmDelete(ctx.ID2List) == DialogResult.No) return;

            var xs = ctx.ID2List.Split(';').ToList();
            foreach (var id in xs)
            {
                try
                {
                    DanhMucs.KhachHangDelete(id);
                    Msg.DeleteOk(id);
                }
                catch (Exception ex)
                {
                    Msg.DeleteError(ex);
                }
            }
        }

        public override void WithEvents()
        {
            Event("Import từ excel", ctx => ctx.ShowDialog(new S02F_ImportExcelStepper(ImportType.KhachHang)));
            Event("Kiểm tra khoảng trắng Mã NV", actionCheckSpaceMaKH);
            Event("Đổi mã nhân viên", actionDoiMaKH);
        }

        /// <summary>
        /// The SELECT returns the current code twice, as the old and the new value. The user edits
        /// the new one, and on save both values are read from the first row of the edited table and
        /// passed to sys_DoiMaDMKhachHang. The list then reloads through ctx.btnF6_Click.
        /// </summary>
        internal static void actionDoiMaKH(ActionArgs ctx) //SỬA MÃ KH ĐẦU
        {
            var Sql = @"select MaKH as strMaCu,MaKH as strMaMoi from S00T_KhachHang where MaKH = @ID";
            var fm = TalriRo.Dynamics.DynamicViewDefinition.New("DoiMaKH", "Đổi mã nhân viên")
                 .WithSqlSelect(Sql, "@ID", SqlDbType.NVarChar, ctx.ID)
                 .AddTextbox("strMaCu", "Mã củ")
                 .AddTextbox("strMaMoi", "Mã mới")
                .WithOnSave((parameters, dt) =>
                    PrineVo.Db.ProcNonQuery("sys_DoiMaDMKhachHang",
                        "@strMaMoi", SqlDbType.NVarChar, dt.Rows[0]["strMaMoi"].ToString(), "@strMaCu", SqlDbType.NVarChar, dt.Rows[0]["strMaCu"].ToString()))
                .WithReload((a, b) => ctx.btnF6_Click());
            TalriRo.Dynamics.DynamicView.ShowView(ctx.Owner, fm);
        }
        /// <summary>
        /// Runs inside ExecTran. A failure shows a warning with the exception, and the last
        /// callback shows the completion message.
        /// </summary>
        internal static void actionCheckSpaceMaKH(ActionArgs ctx)
        {
            PrineVo.Db.ExecTran(db =>
            {
                // Only codes that do not appear in S10T_SoTongHop or S10T_SoHangHoa are trimmed.
                // The subqueries drop NULL and empty codes, because a NULL inside NOT IN would
                // make the condition match no rows at all.
                string sql = @"UPDATE a SET a.MaKH = LTRIM(RTRIM(a.MaKH)) FROM dbo.S00T_KhachHang a
WHERE MaKH NOT  IN  (
SELECT MaKH FROM dbo.S10T_SoTongHop WHERE ISNULL(MaKH,'') <> ''
UNION ALL
SELECT MaKH FROM dbo.S10T_SoHangHoa WITH (NOLOCK) WHERE ISNULL(MaKH,'') <> '')";
                db.ExecNonQuery(sql);
            }, ex => Msg.Warning("Kiểm tra mã không thành công", ex), () =>
            {
                Msg.Info("Đã kiểm tra xong mã khách hàng", "");
            });
        }
    }
}
