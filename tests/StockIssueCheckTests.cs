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

        // The sales invoice's warnings before saving (LotDateHelper.ValidateLotDateXuat) over new
        // lines (code, quantity, order), with one setting on.
        static DataTable Warnings(string setting, params (string Ma, double SoLuong, string Ref)[] lines)
        {
            var dt = new DataTable();
            foreach (var c in new[] { "MaBienThe", "IdLot", "MaKho", "MaDVT", "MaDVTCW", "TenHang", "ID1Ref", "SoLot" }) dt.Columns.Add(c);
            dt.Columns.Add("ID", typeof(long)); dt.Columns.Add("SoLuong", typeof(double)); dt.Columns.Add("SoLuongCW", typeof(double)); dt.Columns.Add("HanDung", typeof(DateTime));
            foreach (var l in lines) dt.Rows.Add(l.Ma, "", "CKK1", "CAI", "", l.Ma, l.Ref, "", 0L, l.SoLuong, 0d, DBNull.Value);
            Db.ExecNonQuery("DELETE FROM S00T_HeThong WHERE MaTS = @K; INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (@K, N'1')", "@K", SqlDbType.NVarChar, setting);
            ThamSoHeThong.ClearCache();
            try
            {
                using (var g = new AdaGrid { DataSource = dt })
                    return EvteRo.LotDate.LotDateHelper.ValidateLotDateXuat(g, "CKHDNEW");
            }
            finally
            {
                Db.ExecNonQuery("DELETE FROM S00T_HeThong WHERE MaTS = @K", "@K", SqlDbType.NVarChar, setting);
                ThamSoHeThong.ClearCache();
            }
        }

        // Stock 10 and a minimum of 2: lines of 4, 3 and 2 leave 1, so the third line is warned of.
        [Fact]
        public void EachLineOfAnItemIsCheckedAgainstWhatTheEarlierLinesLeave()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Db.ExecNonQuery($@"DELETE FROM S00T_HangHoa WHERE MaHang = N'CKM1'; DELETE FROM S00T_DKTonKho WHERE MaHang = N'CKM1';
                INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT, SLTonToiThieu) VALUES (N'CKM1', N'CKM1', N'CAI', 2);
                INSERT INTO S00T_DKTonKho (Nam, MaKho, MaHang, MaDVT, SoLuong) VALUES ({DateTime.Now.Year}, N'CKK1', N'CKM1', N'CAI', 10)");

            var warned = Warnings("CanhBaoXuatDuoiMin", ("CKM1", 4, ""), ("CKM1", 3, ""), ("CKM1", 2, ""));
            Assert.NotNull(warned);
            Assert.Equal(2d, Convert.ToDouble(Assert.Single(warned.Rows.Cast<DataRow>())["SoLuong"]));
        }

        // Orders CKDH1 (10 of CKM2) and CKDH2 (5), of which invoices delivered 4 and 2: 9 are left,
        // so an issue of 10 is over the orders.
        [Fact]
        public void AnIssueIsCheckedAgainstWhatAllItsOrdersHaveLeft()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Db.ExecNonQuery(@"DELETE FROM S04T_DonDatHangBan_ITEM WHERE ID1 IN (N'CKDH1', N'CKDH2'); DELETE FROM S04T_HOADONBAN_ITEM WHERE ID1 IN (N'CKHD1', N'CKHD2');
                DELETE FROM S04T_HOADONBAN_INFO WHERE ID1 IN (N'CKHD1', N'CKHD2');
                INSERT INTO S04T_DonDatHangBan_ITEM (ID1, MaBienThe, SoLuong) VALUES (N'CKDH1', N'CKM2', 10), (N'CKDH2', N'CKM2', 5);
                INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, MaHopDong) VALUES (N'CKHD1', N'CKHD1', N'CKDH1'), (N'CKHD2', N'CKHD2', N'CKDH2');
                INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, SoLuong) VALUES (N'CKHD1', N'CKM2', 4), (N'CKHD2', N'CKM2', 2)");

            var warned = Warnings("CanhBaoXuatVuotDonHang", ("CKM2", 10, "CKDH1"), ("CKM3", 1, "CKDH2"));
            Assert.NotNull(warned);
            Assert.Equal(9d, Convert.ToDouble(Assert.Single(warned.Rows.Cast<DataRow>())["SLCLai"]));
        }
    }
}
