/*
 * Holds three accounting screens. Two list screens never return a form from the form overrides.
 * Account list rows are identified by MaTaiKhoan, and the period list routes new and edit through
 * a custom dialog. The account catalogue editor checks MaTaiKhoan, MaTKNo and MaTKCo through
 * WithColCheckExists.
 */
using PrineVo;
namespace EvteRo.TaiChinh
{
    [MenuForm("GLBK001_TaiKhoan", "GLBK_TaiKhoan")]
    public class BkTaiKhoanLoader : BangKeLoader
    {
        protected override void ReportDef(PrineVo.Reports.ReportDef report)
        {
            // Passes a hidden NVarChar parameter type with value "2" to Get_GL_TaiKhoan alongside
            // the system parameters.
            report.WithStore("Get_GL_TaiKhoan").WithSystemParam()
                .AddHidden("type", System.Data.SqlDbType.NVarChar, "2");

        }

        protected override System.Windows.Forms.Form OnCopyForm(ActionArgs ctx) => null;
        protected override System.Windows.Forms.Form OnEditForm(ActionArgs ctx) => null;
        protected override System.Windows.Forms.Form OnNewForm(ActionArgs ctx) => null;
        /// <summary>
        /// Both ColID and ColID2 point at MaTaiKhoan, so each row is identified by the account code
        /// alone.
        /// </summary>
        public override void OnGridOptions(AdaGrid g)
        {
            g.Options.ColID = "MaTaiKhoan";
            g.Options.ColID2 = "MaTaiKhoan";
        }

        public override void WithEvents()
        {
        }
    }

    [MenuForm("AD_KyTaiChinh", "AD_KyTaiChinh")]
    public class BkKyTaiChinhLoader : BangKeLoader
    {
        protected override void ReportDef(PrineVo.Reports.ReportDef report)
        {
            report.WithStore("AD_GetList_KyTaiChinh").WithSystemParam();
        }

        protected override System.Windows.Forms.Form OnCopyForm(ActionArgs ctx) => null;
        protected override System.Windows.Forms.Form OnEditForm(ActionArgs ctx) => null;
        protected override System.Windows.Forms.Form OnNewForm(ActionArgs ctx) => null;

        /// <summary>
        /// Edit and New do the same thing: open the period dialog, then click F6 to reload the
        /// list.
        /// </summary>
        public override void OnEdit(ActionArgs ctx)
        {
            taokytc(ctx);
            ctx.btnF6_Click();
        }
        public override void OnNew(ActionArgs ctx)
        {
            OnEdit(ctx);
        }

        /// <summary>
        /// Deletion only shows a warning, so no period row is removed from here.
        /// </summary>
        public override void OnDelete(ActionArgs ctx)
        {
            PrineVo.Views.Msg.Warning("Không được phép xóa kỳ tài chính");
        }

        public override void WithEvents()
        {
            Event("cập nhật kỳ tài chính", this.actionUpdateKy);
            Event("Tạo kỳ tài chính", this.OnNew);
        }

        private void taokytc(ActionArgs ctx)
        {
            var sql = @"SELECT top(1) Nam,MaKy  FROM dbo.S10T_KhoaSoCT";

            // The dialog loads just the first row of S10T_KhoaSoCT for display. On save, only Nam
            // from the first returned row is sent to S00S_TaoKyTaiChinh, and the MaKy choice is
            // not passed.
            var p = TalriRo.Dynamics.DynamicViewDefinition
                .New("TaoKyTC", "Tạo kỳ tài chính")
                .WithSqlSelect(sql)
                .AddTextbox("Nam", "Năm tài chính")
                .AddCombo("MaKy", "Kỳ tài chính", "S00S_GetCodeName_KyTaiChinh", false)
                .WithOnSave((parameters, dt) => Db.ProcNonQuery("S00S_TaoKyTaiChinh",
                        "@Nam", System.Data.SqlDbType.NVarChar, dt.Rows[0]["Nam"].ToString()));

            TalriRo.Dynamics.DynamicView.ShowView(ctx.Owner, p);
        }

        private void actionUpdateKy(ActionArgs ctx)
        {
            // With no WHERE clause, this rewrites every period row. An empty MaKy becomes Nam/MM,
            // with the month zero-padded, so Thang 3 gives 03 and Thang 11 stays 11. TuNgay
            // becomes the first of that month, and DenNgay the day returned by sys_GetDayIsMonth.
            // LoaiKy and NgayLap are filled only when null or empty.
            string sql = @"UPDATE dbo.S10T_KhoaSoCT
SET MaKy = CASE WHEN ISNULL(MaKy,'') = '' THEN CAST(Nam AS NVARCHAR) + '/' +
		CAST((CASE WHEN Thang < 10 THEN '0'+ CAST(Thang AS NVARCHAR(1)) ELSE CAST(Thang AS NVARCHAR(2)) END) AS NVARCHAR) ELSE MaKy END,
	LoaiKy = CASE WHEN ISNULL(LoaiKy,0) = 0 THEN 0 ELSE LoaiKy END,
	TuNgay = CAST(Nam AS NVARCHAR)+'-'+ CAST((CASE WHEN Thang < 10 THEN '0'+ CAST(Thang AS NVARCHAR(1)) ELSE CAST(Thang AS NVARCHAR(2)) END) AS NVARCHAR) +'-01',
	DenNgay = CAST(Nam AS NVARCHAR)+'-'+ CAST((CASE WHEN Thang < 10 THEN '0'+ CAST(Thang AS NVARCHAR(1)) ELSE CAST(Thang AS NVARCHAR(2)) END) AS NVARCHAR) +'-'
		+ CAST(dbo.sys_GetDayIsMonth(Thang,Nam) AS NVARCHAR),
	NgayLap = CASE WHEN ISNULL(NgayLap,'') = '' THEN GETDATE() ELSE NgayLap END";
            Db.ExecNonQuery(sql);
            PrineVo.Views.Msg.Info("Cập nhật thành công");
            ctx.btnF6_Click();
        }
    }

    [MenuForm("GL001_TaiKhoan", "GL_TaiKhoan")]
    public class DmTaiKhoanLoader : DmSingleLoader
    {
        protected override ActionDMItem Item => Single("GL_TaiKhoan", "GL_TaiKhoan", "DM Tài khoản")
            .WithColID("MaTaiKhoan")
            .WithColCheckExists("MaTaiKhoan;MaTKNo;MaTKCo")
            .WithDfValue("NguoiTao", CurrentUser.User);
    }
}
