using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PrineVo;
using WelteRex;
using Xunit;

// Mono crashes now and then when test classes run side by side: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AppManager.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in (stubs/SqlServer, built by the solution) on a free port of
    /// 127.0.0.1 and points the program's own connection setting at it.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        private readonly Process process;
        private readonly string data = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N"));

        public StandInServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));
            string dll = Path.Combine(root, "stubs", "SqlServer", "bin", "SqlServer", "Debug", "SqlServerStandIn.dll");
            process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --port {port} --data \"{data}\"") { UseShellExecute = false });
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) break; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            DbConfig.WriteSetting($"Data Source=127.0.0.1,{port};Initial Catalog=TestDb;User ID=sa;Password=x");
        }

        public void Dispose()
        {
            try { process.Kill(); } catch (InvalidOperationException) { }
            process.Dispose();
            try { Directory.Delete(data, true); } catch (IOException) { }
            // The marks that the program writes beside its start (the migration's version mark, the user settings)
            // go with the run: under the test host that folder is the host's own, shared by every test run.
            foreach (var mark in new[] { "DbUp.last", "Setting.xml" })
                File.Delete(Path.Combine(System.Windows.Forms.Application.StartupPath, mark));
        }
    }

    // One stand-in for the test classes that use the database (the connection setting is global), and one
    // X display for those that make controls (Mono keeps its first display for the process).
    [CollectionDefinition("StandIn")]
    public class StandInCollection : ICollectionFixture<StandInServer>, ICollectionFixture<XDisplay> { }

    // The program's own database calls (PrineVo.Db over WelteRex.DbExecutor) against the stand-in.
    [Collection("StandIn")]
    public class DbOverStandInTests
    {
        [Fact]
        public void ParameterisedQueriesProceduresAndRollback()
        {
            Db.ExecNonQuery("CREATE TABLE DmKho (ID int IDENTITY(1,1) PRIMARY KEY, MaKho nvarchar(20), TenKho nvarchar(100))");
            Db.ExecNonQuery("INSERT INTO DmKho (MaKho, TenKho) VALUES (@Ma, @Ten)", "@Ma", SqlDbType.NVarChar, "K1", "@Ten", SqlDbType.NVarChar, "Kho chính");
            DataTable dt = Db.QueryReturnTable("SELECT TenKho FROM DmKho WHERE MaKho = @Ma", "@Ma", SqlDbType.NVarChar, "K1");
            Assert.Equal("Kho chính", dt.Rows[0]["TenKho"]);

            Db.ExecNonQuery("CREATE PROCEDURE sp_DemKho @MaKho nvarchar(20), @SoLuong int OUTPUT AS BEGIN SELECT @SoLuong = COUNT(*) FROM DmKho WHERE MaKho = @MaKho END");
            Assert.Equal("1", Db.ProcNonQuery_OutParam("sp_DemKho", "@SoLuong", "@MaKho", SqlDbType.NVarChar, "K1", "@SoLuong", SqlDbType.Int, 0));

            Assert.Throws<InvalidOperationException>(() => Db.ExecTran(ex =>
            {
                ex.ExecNonQuery("INSERT INTO DmKho (MaKho, TenKho) VALUES (@Ma, @Ten)", "@Ma", SqlDbType.NVarChar, "K2", "@Ten", SqlDbType.NVarChar, "Kho phụ");
                throw new InvalidOperationException("stop");
            }));
            Assert.Equal(1, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM DmKho")));
            Assert.ThrowsAny<System.Data.SqlClient.SqlException>(() => Db.QueryReturnTable("SELECT * FROM KhongCo"));
        }
    }
}
