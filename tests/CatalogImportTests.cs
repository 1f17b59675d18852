using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.Pos_DanhMuc;
using PrineVo;
using PrineVo.ImportExport;
using Sydara.PosDanhMuc;
using TalriRo.AutoUpdate;
using Xunit;

namespace AppManager.Tests
{
    // The goods and customer Excel imports copy every column of their table into a #temp and MERGE
    // it back, so the flags a sheet leaves empty arrive as NULL.
    [Collection("StandIn")]
    public class CatalogImportTests
    {
        static DataTable Sheet(string[] head, params object[][] rows)
        {
            var dt = new DataTable();
            foreach (var h in head) dt.Columns.Add(h);
            foreach (var r in rows) dt.Rows.Add(r);
            return dt;
        }

        static void Import(ImportTableTemplate template, DataTable sheet)
            => template.ImportRows(template.CreatePreviewTable(sheet, template.BuildColumnMappings(sheet)), done => { });

        // Customers and goods of a sheet reach the lookups of their catalogs, a row without a code
        // is left out, and the goods' prices land in the chosen price list.
        [Fact]
        public void GoodsAndCustomersOfASheetAreInTheirCatalogs()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Db.ExecNonQuery("DELETE FROM S00T_DMGiaBan_Info WHERE MaBG = @MaBG", "@MaBG", SqlDbType.NVarChar, "TIBG");
            Db.ExecNonQuery("INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung) VALUES (@MaBG, N'Giá sỉ', N'0', 1)", "@MaBG", SqlDbType.NVarChar, "TIBG");

            Import(new ImportKhachHangTemplate(), Sheet(new[] { "Mã khách hàng", "Tên khách hàng", "Nhóm" },
                new object[] { "TIK1", "Công ty A", "TIN" }, new object[] { "", "Không mã", "TIN" }, new object[] { "TIK2", "Cửa hàng B", "TIN" }));
            Import(new ImportHangHoaTemplate { Gias = new Dictionary<string, LoaiBangGia> { ["TIBG"] = LoaiBangGia.BanBuon } },
                Sheet(new[] { "Mã hàng", "Tên hàng", "Giá bán" },
                new object[] { "TIH1", "Bút bi", "5000" }, new object[] { "", "Không mã", "1000" }, new object[] { "TIH2", "Vở", "12000" }));

            var customers = Db.FetchTable("S00S_GetCodeNhame_KhachHang", "@lang", SqlDbType.NVarChar, "v").Rows.Cast<DataRow>()
                .Select(r => r["Code"].ToString()).Where(c => c.StartsWith("TI")).ToArray();
            Assert.Equal(new[] { "TIK1", "TIK2" }, customers);
            var goods = Db.FetchTable("S00S_GetCodeNhame_HangHoa", "@lang", SqlDbType.NVarChar, "v").Rows.Cast<DataRow>()
                .Select(r => r["Code"].ToString()).Where(c => c.StartsWith("TI")).ToArray();
            Assert.Equal(new[] { "TIH1", "TIH2" }, goods);
            var prices = BangGiaRepository.LoadItems("TIBG", "v").Rows.Cast<DataRow>().OrderBy(r => r["MaHang"])
                .Select(r => Convert.ToDecimal(r["Gia1"])).ToArray();
            Assert.Equal(new[] { 5000m, 12000m }, prices);
        }

        // The wholesale price-list list (a FlatGrid list) gives its row's MaBG to F2 / double-click,
        // which open that list in the editor (not an empty new one).
        [Fact]
        public void TheWholesalePriceListListOpensTheListOfItsRow()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, TalriRo.User.LoginProcessor.DoLogin("admin", "admin"));
            Db.ExecNonQuery("DELETE FROM S00T_DMGiaBan_Info WHERE LoaiBG = N'0'");
            Db.ExecNonQuery("INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung, TuNgay) VALUES (@MaBG, N'Giá sỉ', N'0', 1, @Ngay)",
                "@MaBG", SqlDbType.NVarChar, "TIBS", "@Ngay", SqlDbType.DateTime, DateTime.Today);

            var type = typeof(EvteRo.Modules.BkGiaSiLoader);
            using (var form = (SydaraBangKe)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                for (var until = DateTime.Now.AddSeconds(15); form.g.Rows.Count == 0 && DateTime.Now < until;)
                    Application.DoEvents();
                Assert.Equal("TIBS", ActionArgs.Form(form).Build().ID1);
            }
        }
    }
}
