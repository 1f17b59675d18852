using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.BanHang;
using PrineVo;
using TalriRo.AutoUpdate;
using WelteRex;
using Xunit;

namespace AppManager.Tests
{
    // Statements of the program's own SQL that the stand-in runs as SQL Server does.
    [Collection("StandIn")]
    public class MergeApplyTests
    {
        // DbExecutor.Merge sends the rows as a table-valued parameter of the table's own type
        // (CreateTableType) into one MERGE: rows whose key exists are updated, the others inserted.
        [Fact]
        public void MergeUpdatesTheRowsOfExistingKeysAndInsertsTheOthers()
        {
            Db.ExecNonQuery("CREATE TABLE DmMerge (Ma nvarchar(20) NOT NULL PRIMARY KEY, Ten nvarchar(100) NULL, SoLuong int NULL)");
            Db.ExecNonQuery("INSERT INTO DmMerge (Ma, Ten, SoLuong) VALUES (@m, @t, 1)", "@m", SqlDbType.NVarChar, "A", "@t", SqlDbType.NVarChar, "cũ");
            using (var db = new DbExecutor(DbConfig.ConnectionString))
            {
                DataTable dt = db.ExecQuery_ReturnTable("SELECT * FROM DmMerge");
                dt.Rows[0]["Ten"] = "mới";
                dt.Rows.Add("B", "thêm", 2);
                db.CreateTableType("DmMerge");
                db.Merge("DmMerge", "Ma", dt);
            }
            DataTable rows = Db.QueryReturnTable("SELECT Ma, Ten, SoLuong FROM DmMerge ORDER BY Ma");
            Assert.Equal(2, rows.Rows.Count);
            Assert.Equal("mới", rows.Rows[0]["Ten"]);
            Assert.Equal("thêm", rows.Rows[1]["Ten"]);
            Assert.Equal(2, Convert.ToInt32(rows.Rows[1]["SoLuong"]));
        }

        // The wholesale posting queue lists an invoice's orders from its lines and from the header's
        // ID1Ref split by the shipped S00F_XuLyCatChuoi, a table function applied to each invoice row.
        [Fact]
        public void ThePostingQueueListsTheOrdersOfTheLinesAndOfTheHeaderRef()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Db.ExecNonQuery("INSERT INTO S04T_HOADONBAN_INFO (ID1, ID1Ref) VALUES (@a, @ra), (@b, @rb)",
                "@a", SqlDbType.NVarChar, "HDS1", "@ra", SqlDbType.NVarChar, "DH1; DH2",
                "@b", SqlDbType.NVarChar, "HDS2", "@rb", SqlDbType.NVarChar, "DH9");
            Db.ExecNonQuery("INSERT INTO S04T_HOADONBAN_ITEM (ID1, ID1Ref) VALUES (@a, @r)", "@a", SqlDbType.NVarChar, "HDS1", "@r", SqlDbType.NVarChar, "DH3");

            var list = typeof(HoaDonSiGhiSoQueue).GetMethod("LayDanhSachDonHang", BindingFlags.NonPublic | BindingFlags.Static);
            using (var db = new DbExecutor(DbConfig.ConnectionString))
            {
                var orders = (List<string>)list.Invoke(null, new object[] { db, "HDS1" });
                orders.Sort();
                Assert.Equal(new[] { "DH1", "DH2", "DH3" }, orders);
            }
        }
    }
}
