// Vehicle depreciation listing (FA_KhauHaoDauXe) named by the transport menu (ModuleVanTai) and
// called by BkDinhMucDauXeLoader ("Truy vấn khấu hao"); it matches the registration of the same
// screen in Modules/BKVanChuyen.cs (FA_GetList_KhauHaoTS, FA_KhauHaoTS, FA_GhiSoKhauHaoTS).
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;

namespace EvteRo.VanChuyen
{
    [MenuForm("FA_KhauHaoDauXe", "FA_KhauHaoDauXe")]
    public class BkKhauHaoDauXeLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("FA_GetList_KhauHaoTS")
                .WithSystemParam();
        }

        /// <summary>
        /// New, edit and copy do not open a record here: they open the depreciation run.
        /// </summary>
        protected override Form OnNewForm(ActionArgs ctx) => RunKhauHaoForm(ctx);

        protected override Form OnEditForm(ActionArgs ctx) => RunKhauHaoForm(ctx);

        protected override Form OnCopyForm(ActionArgs ctx) => RunKhauHaoForm(ctx);

        /// <summary>
        /// Depreciation runs cannot be deleted from this screen.
        /// </summary>
        public override void OnDelete(ActionArgs ctx)
        {
            Msg.Warning("Không được phép xóa");
        }

        public override void OnGridOptions(AdaGrid g)
        {
            g.Options.ColID = "ID1";
            g.Options.ColID2 = "ID2";
        }

        public override void OnFlatGridOptions(FlatGrid g)
        {
            g.ColID = "ID1";
            g.ColID2 = "ID2";
        }

        public override void WithEvents()
        {
            Event("Chi tiết khấu hao", ctx =>
            {
                if (string.IsNullOrEmpty(ctx.ID1)) return;
                ShowChiTiet(ctx, "ID1", ctx.ID1);
            });
            Event("Chạy khấu hao", ctx => ctx.ShowForm(RunKhauHaoForm(ctx)));
            // Posting and unposting share FA_GhiSoKhauHaoTS: type 1 posts, type 0 unposts.
            Event("Ghi sổ khấu hao", ctx => GhiSo(ctx, 1));
            Event("Hủy ghi sổ khấu hao", ctx => GhiSo(ctx, 0));
        }

        /// <summary>
        /// Depreciation lines of the vehicle selected on the vehicle list (MaTS = vehicle code).
        /// </summary>
        public static void ActionKetQuaKhauHao(ActionArgs ctx)
        {
            if (string.IsNullOrEmpty(ctx.ID1)) return;
            ShowChiTiet(ctx, "MaTS", ctx.ID1);
        }

        private static void ShowChiTiet(ActionArgs ctx, string col, string value)
        {
            ActionDMItem di = DmSingleLoader.SingleItem("FA_KhauHaoTS_ITEM", "FA_KhauHaoTS_ITEM", "Chi tiết khấu hao")
                .WithColID("ID")
                .WithGrid("FA_KhauHaoTS_ITEM.g")
                .WithSQL("select * from FA_KhauHaoTS_ITEM where " + col + "='" + value.Replace("'", "''") + "'");
            ctx.ShowDMSingle(di);
        }

        private static void GhiSo(ActionArgs ctx, int type)
        {
            if (string.IsNullOrEmpty(ctx.ID1)) return;
            string nguonTS = ctx.Grid?.GetValueString("NguonTS", "") ?? "";
            Db.ProcNonQuery("FA_GhiSoKhauHaoTS", "@ID1", SqlDbType.NVarChar, ctx.ID1, "@NguonTS", SqlDbType.NVarChar, nguonTS,
                "@lang", SqlDbType.NVarChar, GlobalRequest.Request.Language, "@User", SqlDbType.NVarChar, GlobalRequest.Request.User,
                "@type", SqlDbType.Int, type);
            ctx.btnF6_Click();
        }

        /// <summary>
        /// The run dialog: the period defaults to the current year and month in S10T_KhoaSoCT, or
        /// to the period of the existing run; the cost code defaults to LG_Param.DFMaCPTS. Saving
        /// calls FA_KhauHaoTS and reloads the list.
        /// </summary>
        private static Form RunKhauHaoForm(ActionArgs ctx)
        {
            const string sql = @"
DECLARE @row INT
SELECT @row = COUNT(*) FROM dbo.FA_KhauHaoTS_INFO
IF ISNULL(@row,0) > 0
    SELECT TOP (1) KyKhauHao AS KyKH, CONVERT(BIT,1) AS AutoGhiSo, ISNULL(NguonTS,'LG') AS NguonTS,
        ISNULL(MaPhi,(SELECT TOP(1) DFMaCPTS FROM dbo.LG_Param)) AS MaPhi
    FROM dbo.FA_KhauHaoTS_INFO
ELSE
    SELECT TOP (1) MaKy AS KyKH, CONVERT(BIT,1) AS AutoGhiSo, 'LG' AS NguonTS,
        (SELECT TOP(1) DFMaCPTS FROM dbo.LG_Param) AS MaPhi
    FROM dbo.S10T_KhoaSoCT WHERE Nam = YEAR(GETDATE()) AND Thang = MONTH(GETDATE())";
            DataTable dt = Db.QueryReturnTable(sql);
            var def = DynamicViewDefinition.New("RunKhauHao", "Chạy khấu hao")
                .WithData(dt)
                .AddCombo("KyKH", "Kỳ tài chính", () => DanhMucs.GetCodeName_KyTaiChinh(), SqlDbType.NVarChar)
                .AddCheckbox("AutoGhiSo", "Tự động ghi sổ", 0, SqlDbType.Int)
                .WithOnSave((parameters, data) =>
                {
                    DataRow dr = data.Rows[0];
                    Db.ProcNonQuery("FA_KhauHaoTS", "@KyKH", SqlDbType.NVarChar, Fields.ToText(dr["KyKH"]),
                        "@AutoGhiSo", SqlDbType.Bit, Fields.ToBool(dr["AutoGhiSo"], false),
                        "@NguonTS", SqlDbType.NVarChar, Fields.ToText(dr["NguonTS"]),
                        "@MaPhi", SqlDbType.NVarChar, Fields.ToText(dr["MaPhi"]),
                        "@lang", SqlDbType.NVarChar, GlobalRequest.Request.Language,
                        "@User", SqlDbType.NVarChar, GlobalRequest.Request.User,
                        "@NhomTS", SqlDbType.NVarChar, "",
                        "@MaTS", SqlDbType.NVarChar, "",
                        "@type", SqlDbType.NVarChar, "0");
                })
                .WithReload((a, b) => ctx.btnF6_Click());
            return new DynamicView() { Definition = def };
        }
    }

    /// <summary>
    /// Driver wages for transport. Rows cannot be deleted here and the payroll voucher action is
    /// locked, as on the registration in BKVanChuyen.
    /// </summary>
    [MenuForm("BKLG_LuongVanChuyen", "BKLG_LuongVanChuyen")]
    public class BkLuongVcLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("LGBK_LuongTaiXe")
                .WithSystemParam()
                .ComboNhanVien("TaiXe", "Tài xế")
                .AddCombo("Type", "Loại", () => PrineVo.Core.DataFuncs.SysList.GetListLoaiDTBKLuongVC(), SqlDbType.NVarChar);
        }

        protected override Form OnNewForm(ActionArgs ctx) => null;

        protected override Form OnEditForm(ActionArgs ctx) => null;

        protected override Form OnCopyForm(ActionArgs ctx) => null;

        /// <summary>
        /// The list is computed by the procedure; there is no record to open.
        /// </summary>
        public override void OnNew(ActionArgs ctx)
        {
            ctx.btnF6_Click();
        }

        public override void OnEdit(ActionArgs ctx)
        {
            ctx.btnF6_Click();
        }

        public override void OnCopy(ActionArgs ctx)
        {
            ctx.btnF6_Click();
        }

        public override void OnDelete(ActionArgs ctx)
        {
            Msg.Warning("Không được phép xóa");
        }

        public override void OnGridOptions(AdaGrid g)
        {
            g.Options.ColID = "ID1";
            g.Options.ColID2 = "ID2";
        }

        public override void OnFlatGridOptions(FlatGrid g)
        {
            g.ColID = "ID1";
            g.ColID2 = "ID2";
        }

        public override void WithEvents()
        {
            Event("Tạo phiếu chi lương", ctx => Msg.Warning("Chức năng đang tạm khóa"));
        }
    }
}
