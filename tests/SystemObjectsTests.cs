using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using PrineVo;
using PrineVo.FormExtensions;
using TalriRo.AutoUpdate;
using WelteRex;
using Xunit;

namespace AppManager.Tests
{
    // The system jobs' database objects, called as the program calls them, against the stand-in.
    [Collection("StandIn")]
    public class SystemObjectsTests
    {
        static void Migrate()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
        }

        static decimal Sum(string sql, string id1) => Convert.ToDecimal(Db.QueryScalar(sql, "@ID1", SqlDbType.NVarChar, id1));

        // A wholesale invoice saved with two lines is posted by the form's own call (sys_GhiSo in the save's
        // transaction): the goods ledger gets both lines as issues, the general ledger the receivable;
        // taking the posting back removes them.
        [Fact]
        public void PostingASalesInvoiceFillsTheLedgers()
        {
            Migrate();
            Db.ExecNonQuery(@"INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, NgayLap, MaKH, MaKho, TongTien) VALUES (N'GS1', N'HD0001', N'HDBH', '2026-12-01', N'KH1', N'K1', 170000);
INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, MaDVT, SoLuong, GiaBan, GiaVon, ThanhTien) VALUES (N'GS1', N'H1', N'Cai', 2, 50000, 30000, 100000), (N'GS1', N'H2', N'Cai', 1, 70000, 40000, 70000);");
            var entity = new FormChungTuEntity { ID1 = "GS1" };
            using (var db = new DbExecutor())
            {
                db.BeginTransaction();
                entity.GhiSo(db, EvteRo.VCTypes.HoaDonSi, EvteRo.VCTypes.HoaDonSi, 0);
                db.Commit();
            }
            Assert.Equal(3m, Sum("SELECT SUM(SLXuat) FROM S10T_SoHangHoa WHERE ID1 = @ID1 AND LoaiNX = 'Xuat'", "GS1"));
            Assert.Equal(170000m, Sum("SELECT SUM(TienXuat) FROM S10T_SoHangHoa WHERE ID1 = @ID1", "GS1"));
            Assert.Equal(100000m, Sum("SELECT SUM(TienVon) FROM S10T_SoHangHoa WHERE ID1 = @ID1", "GS1"));
            Assert.Equal(170000m, Sum("SELECT SUM(TienPhaiThu_VND) FROM S10T_SoTongHop WHERE ID1 = @ID1", "GS1"));

            using (var db = new DbExecutor())
            {
                db.BeginTransaction();
                entity.GhiSo(db, EvteRo.VCTypes.HoaDonSi, EvteRo.VCTypes.HoaDonSi, 1);
                db.Commit();
            }
            Assert.Equal(0, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM S10T_SoHangHoa WHERE ID1 = N'GS1'")));
            Assert.Equal(0, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM S10T_SoTongHop WHERE ID1 = N'GS1'")));
        }
    }
}
