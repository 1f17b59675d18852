using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using PrineVo;
using TalriRo.AutoUpdate;
using Xunit;

namespace AppManager.Tests
{
    // A transport record's save (LG_DmRecordView.SaveRow): DbExecutor.UpdateTable probes the table's
    // schema with SET FMTONLY ON inside its parameterised call, then writes the row through the adapter.
    [Collection("StandIn")]
    public class RecordSaveTests
    {
        [Fact]
        public void AVehicleIsStoredThenUpdatedAfterTheSchemaProbe()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            const string sql = "select * from S00T_DauXe where MaXe = @Key";

            DataTable dt = Db.FetchTable(sql, "@Key", SqlDbType.NVarChar, "");
            DataRow dr = dt.NewRow();
            dr["MaXe"] = "X01";
            dr["TenXe_V"] = "Xe tải";
            dt.Rows.Add(dr);
            Db.QueryUpdateTable(sql, dt, "@Key", SqlDbType.NVarChar, "X01");
            Assert.Equal("Xe tải", Db.QueryScalar("SELECT TenXe_V FROM S00T_DauXe WHERE MaXe = N'X01'"));

            dt = Db.FetchTable(sql, "@Key", SqlDbType.NVarChar, "X01");
            dt.Rows[0]["TenXe_V"] = "Xe tải 2";
            Db.QueryUpdateTable(sql, dt, "@Key", SqlDbType.NVarChar, "X01");
            Assert.Equal("Xe tải 2", Db.FetchTable(sql, "@Key", SqlDbType.NVarChar, "X01").Rows[0]["TenXe_V"]);
        }
    }
}
