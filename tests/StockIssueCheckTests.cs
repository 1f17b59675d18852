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
    // reads as a table; it returns the lines that the stock on hand does not cover. The lot FIFO
    // split (S01S_Break_LotFiFo) takes the form's lines the same way. Both are the shipped ones
    // (0750), over a receipt of this year: CKH1 10 in two lots, CKH2 5.
    [Collection("StandIn")]
    public class StockIssueCheckTests
    {
        [Fact]
        public void TheLinesReachTheCheckAsATable()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            string today = DateTime.Now.ToString("yyyyMMdd");
            Db.ExecNonQuery($@"DELETE FROM S01T_PhieuNXCKho_ITEM WHERE ID1 = N'CKPN1'; DELETE FROM S01T_PhieuNXCKho_INFO WHERE ID1 = N'CKPN1';
                INSERT INTO S01T_PhieuNXCKho_INFO (ID1, ID2, LoaiCT, LoaiNX, NgayLap, KhoNhap, Huy) VALUES (N'CKPN1', N'CKPN1', N'PNK', 0, '{today}', N'CKK1', 0);
                INSERT INTO S01T_PhieuNXCKho_ITEM (ID1, MaHang, MaDVT, MaKho, SoLuong, IdLot, SoLot, HanDung, Huy) VALUES
                    (N'CKPN1', N'CKH1', N'CAI', N'CKK1', 6, N'CKL2', N'LO-2', '29991231', 0), (N'CKPN1', N'CKH1', N'CAI', N'CKK1', 4, N'CKL1', N'LO-1', '29981231', 0),
                    (N'CKPN1', N'CKH2', N'CAI', N'CKK1', 5, NULL, NULL, NULL, 0)");
            var dtItem = Db.QueryReturnTable("SELECT * FROM S01T_PhieuNXCKho_ITEM WHERE 1 = 0");
            void Line(string ma, decimal sl)
            {
                var r = dtItem.NewRow();
                r["ID1"] = "PX1"; r["MaHang"] = ma; r["MaDVT"] = "CAI"; r["MaKho"] = "CKK1"; r["SoLuong"] = sl; r["SoLuongCW"] = 0;
                dtItem.Rows.Add(r);
            }
            DataTable Check() => Db.FetchTable("S01S_KiemTra_XuatKho", "@TVP", SqlDbType.Structured,
                DataUtil.CopyDataCol(dtItem, "MaHang", "MaDVT", "SoLuong", "SoLuongCW", "IdLot", "ViTriKho", "MaKho", "ID1", "ID"), "@type", SqlDbType.Int, 0);

            Line("CKH1", 4); Line("CKH2", 5);
            Assert.Empty(Check().Rows.Cast<DataRow>());

            Line("CKH1", 6.5m);
            var refused = Check().Rows.Cast<DataRow>().Single();
            Assert.Equal("CKH1", refused["MaBienThe"]);
            Assert.Equal(10.5m, Convert.ToDecimal(refused["SoLuong"]));
            Assert.Equal(-0.5m, Convert.ToDecimal(refused["SLCLai"]));
            Assert.Equal(7, Convert.ToInt32(refused["Status"]));

            // 10.5 of CKH1: the lot that expires first (CKL1, 4), then CKL2 (6), 0.5 left without a lot.
            var fifo = Db.FetchTable("S01S_Break_LotFiFo", "@TVP", SqlDbType.Structured, DataUtil.CopyDataCol(dtItem, "MaHang", "MaDVT", "SoLuong"),
                "@DenNgay", SqlDbType.NVarChar, today).Rows.Cast<DataRow>().Where(r => (string)r["MaHang"] == "CKH1").ToList();
            Assert.Equal(new[] { "CKL1", "CKL2", "" }, fifo.Select(r => (string)r["IdLot"]));
            Assert.Equal(new[] { 4m, 6m, 0.5m }, fifo.Select(r => Convert.ToDecimal(r["SoLuong"])));
        }
    }
}
