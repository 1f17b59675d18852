using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrineVo;
using TalriRo.AutoUpdate;
using Xunit;

namespace AppManager.Tests
{
    // The stock issue's check before saving: the voucher's lines go to S01S_KiemTra_XuatKho as a
    // table-valued parameter (columns by position, as the form copies them), which the procedure
    // reads as a table; it returns the lines that the stock on hand does not cover.
    [Collection("StandIn")]
    public class StockIssueCheckTests
    {
        [Fact]
        public void TheLinesReachTheCheckAsATable()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // The check and its table type as a test stands them in (the schema's own come from its scripts).
            Db.ExecNonQuery("IF OBJECT_ID('S01S_KiemTra_XuatKho') IS NOT NULL DROP PROCEDURE S01S_KiemTra_XuatKho");
            Db.ExecNonQuery("IF TYPE_ID('dbo.TestKiemTraXuat') IS NULL CREATE TYPE dbo.TestKiemTraXuat AS TABLE (MaHang nvarchar(50), MaDVT nvarchar(50), SoLuong decimal(18,4), "
                + "SoLuongCW decimal(18,4), IdLot nvarchar(50), ViTriKho nvarchar(50), MaKho nvarchar(50), ID1 nvarchar(50), ID bigint)");
            Db.ExecNonQuery("IF OBJECT_ID('TestTonKho') IS NULL CREATE TABLE TestTonKho (MaHang nvarchar(50), MaKho nvarchar(50), SoLuong decimal(18,4))");
            Db.ExecNonQuery("DELETE FROM TestTonKho; INSERT INTO TestTonKho VALUES (N'H1', N'K1', 10), (N'H2', N'K1', 5)");
            Db.ExecNonQuery(@"CREATE PROCEDURE S01S_KiemTra_XuatKho @TVP dbo.TestKiemTraXuat READONLY, @type int AS
BEGIN
    SELECT t.MaHang, t.MaKho, SUM(t.SoLuong) AS SoLuong, MAX(ISNULL(k.SoLuong, 0)) AS SoLuongTon
    FROM @TVP t LEFT JOIN TestTonKho k ON k.MaHang = t.MaHang AND k.MaKho = t.MaKho
    GROUP BY t.MaHang, t.MaKho HAVING SUM(t.SoLuong) > MAX(ISNULL(k.SoLuong, 0))
END");
            var dtItem = Db.QueryReturnTable("SELECT * FROM S01T_PhieuNXCKho_ITEM WHERE 1 = 0");
            void Line(string ma, decimal sl)
            {
                var r = dtItem.NewRow();
                r["ID1"] = "PX1"; r["MaHang"] = ma; r["MaDVT"] = "CAI"; r["MaKho"] = "K1"; r["SoLuong"] = sl; r["SoLuongCW"] = sl;
                dtItem.Rows.Add(r);
            }
            DataTable Check() => Db.FetchTable("S01S_KiemTra_XuatKho", "@TVP", SqlDbType.Structured,
                DataUtil.CopyDataCol(dtItem, "MaHang", "MaDVT", "SoLuong", "SoLuongCW", "IdLot", "ViTriKho", "MaKho", "ID1", "ID"), "@type", SqlDbType.Int, 0);

            Line("H1", 4); Line("H2", 5);
            Assert.Empty(Check().Rows.Cast<DataRow>());

            Line("H1", 6.5m);
            var refused = Check().Rows.Cast<DataRow>().Single();
            Assert.Equal("H1", refused["MaHang"]);
            Assert.Equal(10.5m, Convert.ToDecimal(refused["SoLuong"]));
        }
    }
}
