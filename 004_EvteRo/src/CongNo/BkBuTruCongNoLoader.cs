// Listing of receivable/payable offset vouchers (lblCN_BuTruCN) named by the debts menu
// (ModuleCongNo); the same screen is also registered in Modules/BKThuChi.cs
// (CN_GetList_BuTruCN, CN_BuTruCongNo).
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;

namespace EvteRo.CongNo
{
    [MenuForm("lblCN_BuTruCN", "CN_BuTruCongNo")]
    public class BkBuTruCongNoLoader : BangKeLoader
    {
        /// <summary>
        /// The listing is filled only by the stored procedure CN_GetList_BuTruCN plus the system
        /// parameters; no filter controls are added here.
        /// </summary>
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("CN_GetList_BuTruCN")
                .WithSystemParam(true, true, true, false);
        }

        /// <summary>
        /// New, edit and copy all open the offset run dialog: the procedure works by customer and
        /// date, not on an existing voucher.
        /// </summary>
        protected override Form OnNewForm(ActionArgs ctx) => BuTruForm(ctx);

        /// <summary>
        /// Editing ignores the selected row: BuTruForm never reads ctx.ID1 and starts from the
        /// NewRow seed, so edit and copy open the same blank run as New.
        /// </summary>
        protected override Form OnEditForm(ActionArgs ctx) => BuTruForm(ctx);

        protected override Form OnCopyForm(ActionArgs ctx) => BuTruForm(ctx);

        public override void OnGridOptions(AdaGrid g)
        {
            // Rows are keyed on ID1 and ID2; the delete, the events and RunBuTru below all act on
            // ctx.ID1.
            g.Options.ColID = "ID1";
            g.Options.ColID2 = "ID2";
        }

        public override void OnFlatGridOptions(FlatGrid g)
        {
            // The flat grid gets the same key columns, so either grid kind selects rows the same
            // way.
            g.ColID = "ID1";
            g.ColID2 = "ID2";
        }

        /// <summary>
        /// A posted voucher is not cancelled, only a warning is shown; otherwise it is cancelled
        /// softly (Huy = 1).
        /// </summary>
        public override void OnDelete(ActionArgs ctx)
        {
            // With no row selected there is nothing to cancel, so the method returns without a
            // message.
            if (string.IsNullOrEmpty(ctx.ID1)) return;
            // isnull turns a NULL GhiSo into 0, so a voucher whose GhiSo was never set counts as
            // unposted and can be cancelled.
            var ghiSo = Fields.ToBool(Db.QueryScalar("SELECT isnull(GhiSo,0) GhiSo FROM dbo.S02T_PhieuTongHop_INFO WHERE ID1 = @ID1",
                "@ID1", SqlDbType.NVarChar, ctx.ID1));
            if (ghiSo)
            {
                Msg.Warning("Chứng từ đã ghi sổ vui lòng kiểm tra lại");
                return;
            }
            Db.ExecNonQuery("update dbo.S02T_PhieuTongHop_INFO set Huy = 1 WHERE ID1 = @ID1",
                "@ID1", SqlDbType.NVarChar, ctx.ID1);
            Msg.SaveOk();
            // btnF6_Click reloads the listing, the same reload the run dialog uses, so the
            // cancelled voucher's new state is shown.
            ctx.btnF6_Click();
        }

        public override void WithEvents()
        {
            Event("Chưng từ công nợ", ctx =>
            {
                if (string.IsNullOrEmpty(ctx.ID1)) return;
                // Shows the selected voucher's item lines; the ID1 is placed inside the SQL
                // literal with each single quote doubled.
                ActionDMItem di = DmSingleLoader.SingleItem("CN_BuTruCN_ITEM", "S02T_PhieuTongHop_ITEM", "Chứng từ công nợ bù trừ")
                    .WithColID("ID")
                    .WithGrid("CN_BuTruCN_ITEM.g")
                    .WithSQL("select * from S02T_PhieuTongHop_ITEM where ID1='" + ctx.ID1.Replace("'", "''") + "'");
                ctx.ShowDMSingle(di);
            });
            Event("DS Hóa đơn CN bù trừ", ctx =>
            {
                if (string.IsNullOrEmpty(ctx.ID1)) return;
                // Invoices settled by this offset are rows of S05T_ThuChiTien_CTDC tagged Field1 =
                // 'BTCN' and linked through ID1PT to the voucher's ID1.
                ActionDMItem di = DmSingleLoader.SingleItem("CN_BuTruCN_HD", "S05T_ThuChiTien_CTDC", "Hóa đơn công nợ bù trừ")
                    .WithColID("ID")
                    .WithGrid("CN_BuTruCN_HD.g")
                    .WithSQL("SELECT * FROM dbo.S05T_ThuChiTien_CTDC WHERE Field1 = 'BTCN' AND ID1PT = '" + ctx.ID1.Replace("'", "''") + "'");
                ctx.ShowDMSingle(di);
            });
            // Both events call the same procedure on the selected voucher; only @type changes.
            Event("Ghi sổ", ctx => RunBuTru(ctx, 1));
            Event("Khôi phục", ctx => RunBuTru(ctx, 2));
        }

        /// <summary>
        /// Posts (type 1) or restores (type 2) the selected voucher; TongHop is read from the row.
        /// </summary>
        private static void RunBuTru(ActionArgs ctx, int type)
        {
            if (string.IsNullOrEmpty(ctx.ID1)) return;
            // Without a grid, or with an empty cell, TongHop is sent as false.
            bool tongHop = ctx.Grid != null && Fields.ToBool(ctx.Grid.GetValue("TongHop"));
            // For an existing voucher the customer is blank, automatic posting is 0 and the date
            // passed is the current time, unlike the dialog run.
            Db.ProcNonQuery("CN_BuTruCongNo", "@ID1", SqlDbType.NVarChar, ctx.ID1, "@AutoGS", SqlDbType.Bit, 0,
                "@NgayBuTru", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now), "@MaKH", SqlDbType.NVarChar, "",
                "@lang", SqlDbType.NVarChar, GlobalRequest.Request.Language, "@User", SqlDbType.NVarChar, GlobalRequest.Request.User,
                "@TongHop", SqlDbType.Bit, tongHop, "@MaNVLap", SqlDbType.NVarChar, GlobalRequest.Request.EmpID, "@type", SqlDbType.Int, type);
            Msg.Info("Thực thi thành công");
            ctx.btnF6_Click();
        }

        /// <summary>
        /// The offset run dialog: date, customer, summary offset and automatic posting. Saving runs
        /// CN_BuTruCongNo with type 0 and reloads the listing.
        /// </summary>
        private static Form BuTruForm(ActionArgs ctx)
        {
            var def = DynamicViewDefinition.New("runBuTruCN", "Bù trừ công nợ")
                .WithData(NewRow())
                .AddCustomDate("NgayLap", "Ngày lập", DateTime.Now)
                .ComboMaKH("MaKH", "Mã khách hàng")
                .AddCheckbox("TongHop", "Bù trừ tổng hợp")
                .AddCheckbox("GhiSo", "Tự động ghi sổ")
                .WithOnSave((parameters, dt) =>
                {
                    // The dialog's data is the single seed row from NewRow, so Rows[0] is the
                    // record the user edited.
                    DataRow dr = dt.Rows[0];
                    // ID1 is empty and @type is 0, so the procedure runs a new offset from the
                    // chosen date and customer; the GhiSo box feeds @AutoGS.
                    Db.ProcNonQuery("CN_BuTruCongNo", "@ID1", SqlDbType.NVarChar, "", "@AutoGS", SqlDbType.Bit, Fields.ToBool(dr["GhiSo"]),
                        "@NgayBuTru", SqlDbType.NVarChar, DateUtils.SqlValue(Fields.ToDateTime(dr["NgayLap"])),
                        "@MaKH", SqlDbType.NVarChar, Fields.ToText(dr["MaKH"]),
                        "@lang", SqlDbType.NVarChar, GlobalRequest.Request.Language, "@User", SqlDbType.NVarChar, GlobalRequest.Request.User,
                        "@TongHop", SqlDbType.Bit, Fields.ToBool(dr["TongHop"]), "@MaNVLap", SqlDbType.NVarChar, GlobalRequest.Request.EmpID, "@type", SqlDbType.Int, 0);
                })
                .WithReload((a, b) => ctx.btnF6_Click());
            return new DynamicView() { Definition = def };
        }

        /// <summary>
        /// One seed row: no customer, today, both boxes ticked.
        /// </summary>
        private static DataTable NewRow()
        {
            var dt = new DataTable();
            dt.Columns.Add("MaKH", typeof(string));
            dt.Columns.Add("GhiSo", typeof(bool));
            dt.Columns.Add("NgayLap", typeof(DateTime));
            dt.Columns.Add("TongHop", typeof(bool));
            // Values follow the column order above: "" is MaKH, true is GhiSo, DateTime.Now is
            // NgayLap and true is TongHop. Reordering the columns without this line would put
            // values in the wrong columns.
            dt.Rows.Add("", true, DateTime.Now, true);
            return dt;
        }
    }
}
