/*
 * Shows one summary line per payment method from S00T_HinhThucTT together with its fund balance.
 * BuildItemsAsync reads the methods ordered by Ma and creates a WidgetSummaryItemConfig for each
 * one. The loader in CreateDefinition passes those configs to WidgetSummaryLoader.LoadAsync.
 * Admins get a balance query per method and other users get a dash. Each line's menu is the cash
 * or bank ledger, depending on Loai.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading.Tasks;
using PrineVo;
using PrineVo.Home.Models;
using PrineVo.Home.Services;
using FontAwesome.Sharp;

namespace EvteRo.PosHome.Widgets
{
    [HomeWidget(ID,
        title: "Tiền quỹ",
        description: "Số dư tiền quỹ",
        icon: IconChar.MoneyBillWave,
        category: WidgetCategory.Finance,
        columnSpan: 1)]
    public class PosNganQuyWidget : BaseWidget
    {
        public const string WIDGET_ID = "widget_quy_tien_mat";
        public const string ID = WIDGET_ID;
        private const string Sql_DanhSachQuy = @"
SELECT Ma, Ten_V, Loai
FROM dbo.S00T_HinhThucTT WITH (NOLOCK)
ORDER BY Ma";

        /// <summary>
        /// The date argument is the start of tomorrow, i.e. today's date plus one day. ISNULL turns
        /// a NULL function result into 0.
        /// </summary>
        private const string Sql_TienQuyTheoHinhThuc = @"SELECT ISNULL(dbo.S10F_TonTien_SoQuy(DATEADD(DAY, 1, CAST(GETDATE() AS DATE)), @HinhThuc), 0)";

        private static async Task<System.Collections.Generic.List<WidgetSummaryItemConfig>> BuildItemsAsync(System.Threading.CancellationToken token)
        {
            var summaryItems = new System.Collections.Generic.List<WidgetSummaryItemConfig>();
            var funds = await Db.QueryTableAsync(token, Sql_DanhSachQuy).ConfigureAwait(false);
            // Read once before the loop, so every item in one build uses the same admin decision.
            bool isAdmin = WidgetAccess.IsAdmin;

            foreach (System.Data.DataRow fund in funds.Rows)
            {
                string ma = Convert.ToString(fund["Ma"]);
                // A blank Ma is skipped because Ma is the value bound to @HinhThuc.
                if (string.IsNullOrWhiteSpace(ma))
                    continue;

                string ten = Convert.ToString(fund["Ten_V"]);
                string loai = Convert.ToString(fund["Loai"]);
                // Only Loai "TM", in any case, maps to lblS110_SoQuyTienMat. Every other value,
                // including empty, maps to lblS111_SoQuyNganHang.
                string targetMenu = string.Equals(loai, "TM", StringComparison.OrdinalIgnoreCase)
                    ? "lblS110_SoQuyTienMat"
                    : "lblS111_SoQuyNganHang";

                // The code stands in as the label when the name is blank.
                string title = string.IsNullOrWhiteSpace(ten) ? ma : ten;
                Color color = Color.FromArgb(5, 150, 105);

                if (isAdmin)
                {
                    // SqlArgs lists the parameter name, its SqlDbType and the value, so @HinhThuc
                    // is bound to this method's Ma.
                    summaryItems.Add(new WidgetSummaryItemConfig(title, Sql_TienQuyTheoHinhThuc, color, targetMenu, "{0:N0} đ")
                    {
                        SqlArgs = new object[] { "@HinhThuc", SqlDbType.NVarChar, ma }
                    });
                }
                else
                {
                    // Non-admins get a delegate that returns "—" without running any balance
                    // query.
                    summaryItems.Add(new WidgetSummaryItemConfig(title, new System.Func<System.Threading.CancellationToken, object>(ct => "—"), color, targetMenu, "{0:N0} đ"));
                }
            }

            return summaryItems;
        }
        public override WidgetDefinition CreateDefinition()
        {
            return new WidgetDefinition
            {
                Id = "widget_quy_tien_mat",
                IsAvailable = WidgetAccess.Module(ModuleType.lblCN4ThuChiTien),
                Category = WidgetCategory.Finance,
                Kind = WidgetKind.List,
                Title = "Tiền quỹ theo hình thức",
                Icon = IconChar.MoneyBillWave,
                ViewAllMenu = "lblS109_NganQuy",
                ViewAllText = "Xem chi tiết",
                LoadItemsAsync = async q =>
                {
                    // The item list is rebuilt on every load, so newly added payment methods and
                    // the current admin status are picked up at each refresh.
                    var items = await BuildItemsAsync(q.Token).ConfigureAwait(false);
                    return await WidgetSummaryLoader.LoadAsync(items, q).ConfigureAwait(false);
                }
            };
        }
    }
}
