using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvteRo.Pos_DanhMuc;
using PrineVo;
using TalriRo.AutoUpdate;
using Xunit;

namespace AppManager.Tests
{
    // The price list's save: changed lines go by SqlBulkCopy into a #temp table of the same
    // connection and transaction, then update the lines that exist and insert the others.
    [Collection("StandIn")]
    public class PriceListBulkSaveTests
    {
        [Fact]
        public void PricesAreBulkCopiedThenUpdatedOrInserted()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Db.ExecNonQuery("DELETE FROM S00T_DMGiaBan_Item WHERE MaBG = N'BGT'");

            void Save(params (string ma, string dvt, decimal gia)[] lines)
            {
                var changed = new DataTable();
                changed.Columns.Add("MaHang"); changed.Columns.Add("MaDVT"); changed.Columns.Add("Gia1", typeof(decimal));
                foreach (var l in lines) changed.Rows.Add(l.ma, l.dvt, l.gia);
                using (var db = Db.Executor())
                {
                    db.BeginTransaction();
                    BangGiaRepository.BulkSaveItems(db, changed, "BGT", null);
                    db.Commit();
                }
            }
            string Prices() => string.Join(";", Db.QueryReturnTable("SELECT MaHang, MaDVT, Gia1, Huy FROM S00T_DMGiaBan_Item WHERE MaBG = N'BGT' ORDER BY MaHang").Rows
                .Cast<DataRow>().Select(r => $"{r["MaHang"]}|{r["MaDVT"]}|{Convert.ToDecimal(r["Gia1"]):0.####}|{r["Huy"]}"));

            Save(("H1", "CAI", 15000.5m), ("H2", "HOP", 20000m), ("H3", "", 7.25m));
            Assert.Equal("H1|CAI|15000.5|False;H2|HOP|20000|False;H3||7.25|False", Prices());

            Save(("H2", "HOP", 21000m), ("H4", "CAI", 3m));
            Assert.Equal("H1|CAI|15000.5|False;H2|HOP|21000|False;H3||7.25|False;H4|CAI|3|False", Prices());
        }

        // A non-default list's save asks SaveMacDinh, which counts the lists (DanhMucs.CountBG, its own
        // connection and a NOLOCK read) after the save's transaction has written the new list: the count
        // does not wait for that transaction and sees its list, so the new list does not become default.
        [Fact]
        public void ANonDefaultListSavesBesideTheDefaultOne()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Db.ExecNonQuery("DELETE FROM S00T_DMGiaBan_Info WHERE LoaiBG = N'4'");
            Db.ExecNonQuery("INSERT INTO S00T_DMGiaBan_Info(MaBG, TenBG_V, LoaiBG, SuDung, MaBGMacDinh) VALUES (N'BGC', N'C', N'4', 1, 1)");
            var sw = System.Diagnostics.Stopwatch.StartNew();
            Db.ExecTran(db =>
            {
                db.ExecNonQuery("INSERT INTO S00T_DMGiaBan_Info(MaBG, TenBG_V, LoaiBG, SuDung) VALUES (N'BGN', N'N', N'4', 1)");
                BangGiaRepository.SaveMacDinh(db, LoaiBangGia.BGVC, "BGN", false);
            });
            Assert.True(sw.Elapsed.TotalSeconds < 10, "the count waited " + sw.Elapsed);
            Assert.Equal(false, Db.QueryScalar("SELECT MaBGMacDinh FROM S00T_DMGiaBan_Info WHERE MaBG = N'BGN'"));
        }

        // A deleted list's delete is audited under its own code, not under the list that becomes the default.
        [Fact]
        public void ADeletedListIsAuditedUnderItsOwnCode()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Db.ExecNonQuery("DELETE FROM S00T_DMGiaBan_Info WHERE LoaiBG = N'2'");
            Db.ExecNonQuery("INSERT INTO S00T_DMGiaBan_Info(MaBG, TenBG_V, LoaiBG, SuDung, MaBGMacDinh) VALUES (N'BGD1', N'D1', N'2', 1, 1), (N'BGD2', N'D2', N'2', 1, 0)");
            BangGiaRepository.Delete("BGD2", LoaiBangGia.BGMua);
            object audited = null;
            for (int i = 0; i < 100 && audited == null; i++, System.Threading.Thread.Sleep(200))
                try { audited = Db.QueryScalar("SELECT Id1 FROM sys_AuditLog WHERE EntityType = 102 AND Action = 2 AND Id1 LIKE N'BGD%'"); }
                catch (System.Data.SqlClient.SqlException) { } // the audit queue's worker makes its table before its first write
            Assert.Equal("BGD2", audited);
        }

        // Deleting a list that is not the default of its type leaves that default the only one,
        // instead of flagging the newest list default beside it.
        [Fact]
        public void DeletingAListBesideTheDefaultKeepsOneDefault()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Db.ExecNonQuery("DELETE FROM S00T_DMGiaBan_Info WHERE LoaiBG = N'1'");
            Db.ExecNonQuery("INSERT INTO S00T_DMGiaBan_Info(MaBG, TenBG_V, LoaiBG, SuDung, MaBGMacDinh) VALUES (N'BGL1', N'L1', N'1', 1, 1), (N'BGL2', N'L2', N'1', 1, 0), (N'BGL3', N'L3', N'1', 1, 0)");
            BangGiaRepository.Delete("BGL2", LoaiBangGia.BGLe);
            Assert.Equal("BGL1", string.Join(",", Db.QueryReturnTable("SELECT MaBG FROM S00T_DMGiaBan_Info WHERE LoaiBG = N'1' AND MaBGMacDinh = 1").Rows.Cast<DataRow>().Select(r => r[0])));
        }
    }
}
