/*
 * Calls the data paths of the sales, table-service, promotion and home screens directly, with no
 * form shown, except for one private save method reached by reflection. Every test first calls
 * Migrate, which reruns the migration, waits for the background menu sync and reseeds goods T20A
 * and T20B. The test then inserts its own T20-prefixed rows and calls stored procedures through
 * Proc, or through the static helpers on S04F_HoaDonBan, PosBanHangs, PosKhuyenMais and PosBaoCao.
 * Expected values are worked out by hand from the seeded rows. The home-screen test subtracts
 * totals read before its inserts, so rows left by other tests do not change what it asserts.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EvteRo;
using EvteRo.BanHang;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_KhuyenMai;
using PrineVo;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using Xunit;

namespace AppManager.Tests
{
    // What the sales, POS, promotion and home screens send while a user works, through the
    // calls the screens make, against the objects of 0740 / 0741 on the stand-in. Codes start with
    // T20 so the rows stay apart from the other tests' rows in the shared database.
    [Collection("StandIn")]
    public class SalesObjectsTests
    {
        static void Migrate()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // Loading the modules (ModuleMenusTests) leaves their menu sync writing in the
            // background; the writes below wait until it is done.
            Task sync;
            while ((sync = ModuleRegistry.SyncMissingMenusToDbAsync()) == Task.CompletedTask) Thread.Sleep(100);
            sync.Wait();
            // The T20 goods are deleted and inserted again so that reruns do not hit duplicate
            // codes. T20A is in group T20N and T20B in group T20M, which the item-promotion test
            // relies on.
            Db.ExecNonQuery("DELETE FROM S00T_HangHoa WHERE MaHang LIKE N'T20%'");
            Db.ExecNonQuery("INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT, NhomHang) VALUES (N'T20A', N'Cà phê', N'Ly', N'T20N'), (N'T20B', N'Trà sữa', N'Ly', N'T20M')");
        }

        /// <summary>
        /// Convert.ToDecimal lets decimal literals match whatever numeric type a column has. A
        /// DBNull value throws InvalidCastException here.
        /// </summary>
        static decimal D(object v) => Convert.ToDecimal(v);
        /// <summary>
        /// Parameters are passed through unchanged as name, SqlDbType, value triples.
        /// </summary>
        static DataTable Proc(string name, params object[] args) => Db.FetchTable(name, args);

        // The table-service screen saves a table's draft bill as it does (UpdateTable on the draft
        // tables, key from IDENT_CURRENT), reloads it by number, grouped and by table, shows it on
        // the booking calendar, copies it into the invoice tables when paid, logs a table transfer
        // and cancels the table's bill.
        [Fact]
        public void ATableDraftBillIsSavedReloadedGroupedAndCancelled()
        {
            Migrate();
            // Fetching with an empty ID1 gives the draft header and line tables their columns, so
            // rows can be built on them.
            var info = Proc("S04S_GetData_HoaDonBan_Info_Tmp", "@ID1", SqlDbType.NVarChar, "", "@lang", SqlDbType.NVarChar, "v");
            var item = Proc("S04S_GetData_HoaDonBan_Item_Tmp", "@ID1", SqlDbType.NVarChar, "", "@lang", SqlDbType.NVarChar, "v");
            info.Rows.Add(info.NewRow());
            info.Rows[0]["ID1"] = "T20HD"; info.Rows[0]["ID2"] = "T20B1"; info.Rows[0]["MaKV"] = "T20KV"; info.Rows[0]["MaBan"] = "T20B01";
            info.Rows[0]["TrangThai"] = 1; info.Rows[0]["NgayLap"] = new DateTime(2024, 5, 1, 19, 0, 0); info.Rows[0]["TongTien"] = 120000;
            // One executor carries every write and read of the draft, including the identity
            // lookup.
            using (var db = Db.Executor())
            {
                db.UpdateTable("select * from S04T_HOADONBAN_INFO_tmp", info);
                // IDENT_CURRENT gives the last identity value issued for the draft header table.
                // The header's ID1 is rewritten from that value; for example key 57 gives
                // "T20HD_57".
                long key = Convert.ToInt64(db.ExecQuery_Scalar("select IDENT_CURRENT('S04T_HOADONBAN_INFO_tmp')"));
                string id1 = "T20HD_" + key;
                db.ExecNonQuery("UPDATE S04T_HOADONBAN_INFO_tmp SET ID1 = @ID1 WHERE IDTuTang = @K", "@ID1", SqlDbType.NVarChar, id1, "@K", SqlDbType.BigInt, key);
                // The three lines are 2 × 25000 = 50000 and 1 × 25000 = 25000 for T20A, plus 1 ×
                // 45000 for T20B. Together they make 120000, which equals the header's TongTien.
                foreach (var (ma, sl, gia) in new[] { ("T20A", 2m, 25000m), ("T20B", 1m, 45000m), ("T20A", 1m, 25000m) })
                {
                    var r = item.NewRow();
                    r["ID1"] = id1; r["MaHang"] = ma; r["TrangThai"] = 2; r["SoLuong"] = sl; r["GiaBan"] = gia;
                    r["TienHang"] = sl * gia; r["TienCK"] = 0; r["ThanhTien"] = sl * gia; r["Huy"] = false;
                    item.Rows.Add(r);
                }
                db.UpdateTable("select * from S04T_HOADONBAN_ITEM_tmp", item);

                var lines = Proc("S04S_GetData_HoaDonBan_Item_Tmp", "@ID1", SqlDbType.NVarChar, id1, "@lang", SqlDbType.NVarChar, "v");
                Assert.Equal(3, lines.Rows.Count);
                Assert.Equal("Cà phê", lines.Rows[0]["TenHang"]);
                var grouped = Proc("S04S_GetData_HoaDonBan_Item_Tmp_GomNhom", "@ID1", SqlDbType.NVarChar, id1, "@lang", SqlDbType.NVarChar, "v");
                // Grouping merges the two T20A lines into one row, leaving two rows. The T20A row
                // has quantity 2 + 1 = 3 and amount 50000 + 25000 = 75000.
                Assert.Equal(2, grouped.Rows.Count);
                Assert.Equal(3m, D(grouped.Rows[0]["SoLuong"]));
                Assert.Equal(75000m, D(grouped.Rows[0]["ThanhTien"]));
                // The same three lines are found by table T20B01 and area T20KV, without the ID1.
                Assert.Equal(3, Proc("CF01S_GetData_HoaDonBan_Item_Temp", "@TableID", SqlDbType.NVarChar, "T20B01", "@AreaID", SqlDbType.NVarChar, "T20KV", "@lang", SqlDbType.NVarChar, "v").Rows.Count);
                // The calendar row for table T20B01 on 1 May 2024 must carry the draft's ID1;
                // Single fails if that table appears more than once.
                Assert.Equal(id1, Proc("Calendar_DatPhong", "@DenNgay", TalriRo.DateUtils.SqlValue(new DateTime(2024, 5, 1))).Rows.Cast<DataRow>().Single(r => Equals(r["MaBan"], "T20B01"))["ID1"]);

                // Paying copies the reloaded draft into the invoice tables as LuuHoaDon does.
                var paid = Proc("S04S_GetData_HoaDonBan_Info_Tmp", "@ID1", SqlDbType.NVarChar, id1, "@lang", SqlDbType.NVarChar, "v");
                // AcceptChanges sets the rows to Unchanged and SetAdded marks them Added, so
                // UpdateTable inserts the reloaded draft rows into the invoice tables.
                paid.AcceptChanges(); paid.Rows[0].SetAdded();
                lines.AcceptChanges(); foreach (DataRow r in lines.Rows) r.SetAdded();
                db.UpdateTable("select * from S04T_HOADONBAN_INFO", paid);
                db.UpdateTable("select * from S04T_HOADONBAN_ITEM", lines);
                // The paid invoice's lines add up to the same 120000 as the draft.
                Assert.Equal(120000m, D(Db.QueryScalar("SELECT SUM(i.ThanhTien) FROM S04T_HOADONBAN_ITEM i INNER JOIN S04T_HOADONBAN_INFO h ON h.ID1 = i.ID1 WHERE h.ID1 = @ID1", "@ID1", SqlDbType.NVarChar, id1)));

                // Logs a transfer of the bill from table T20B01 to T20B02 in area T20KV; exactly
                // one log row must point to T20B02.
                S04F_HoaDonBan.GhiLogChuyenGopBan(id1, "T20B1", "T20B01", "T20KV", "T20B02", "T20KV", "ChuyenBan");
                Assert.Equal(1, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM S04T_LogChuyenGopBan WHERE ID1 = @ID1 AND MaBanMoi = N'T20B02'", "@ID1", SqlDbType.NVarChar, id1)));
                // Cancelling by area and table removes both the draft's lines and every draft
                // header on T20B01.
                S04F_HoaDonBan.Delete_SaleInvoiceTemp("T20KV", "T20B01");
                Assert.Equal(0, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM S04T_HOADONBAN_ITEM_tmp WHERE ID1 = @ID1", "@ID1", SqlDbType.NVarChar, id1)));
                Assert.Equal(0, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM S04T_HOADONBAN_INFO_tmp WHERE MaBan = N'T20B01'")));
            }
        }

        // Opening a table that holds two draft bills, one of them without lines, and no return
        // draft (GetData_SaleInvoice_Temp): the empty draft is dropped and the table shows the other.
        [Fact]
        public void ATablesEmptyDraftIsDroppedWhenItHasNoReturnDraft()
        {
            Migrate();
            // Table T20B95 gets two drafts. T20E1 has no lines, T20E2 has one, and no return draft
            // is seeded.
            Db.ExecNonQuery(@"DELETE FROM S04T_HOADONBAN_INFO_tmp WHERE MaBan = N'T20B95';
                INSERT INTO S04T_HOADONBAN_INFO_tmp (ID1, ID2, MaKV, MaBan) VALUES (N'T20E1', N'E1', N'T20KV', N'T20B95'), (N'T20E2', N'E2', N'T20KV', N'T20B95');
                INSERT INTO S04T_HOADONBAN_ITEM_tmp (ID1, MaHang, SoLuong, GiaBan) VALUES (N'T20E2', N'T20A', 1, 25000)");
            // The four tables are passed by ref and filled by the call.
            DataTable info = new DataTable(), item = new DataTable(), returnInfo = new DataTable(), returnItem = new DataTable();
            S04F_HoaDonBan.GetData_SaleInvoice_Temp("T20B95", "T20KV", "v", ref info, ref item, ref returnInfo, ref returnItem);
            // Single requires exactly one header to come back, and it must be T20E2.
            Assert.Equal("T20E2", info.Rows.Cast<DataRow>().Single()["ID1"]);
        }

        // Paying a table's bill that carries a customer return (LuuHoaDon, from the table's drafts
        // as GetData_SaleInvoice_Temp loads them) writes the return's header and line with the bill.
        [Fact]
        public void APaidTableBillKeepsItsCustomerReturn()
        {
            Migrate();
            // Old rows for table T20B96 and return T20R1 are deleted first, so a rerun starts with
            // one bill draft and one return draft. The return line is T20B, 1 at 45000.
            Db.ExecNonQuery(@"DELETE FROM S04T_HOADONBAN_INFO_tmp WHERE MaBan = N'T20B96'; DELETE FROM S04T_PhieuTraHangKH_INFO_tmp WHERE MaBan = N'T20B96';
                DELETE FROM S04T_PhieuTraHangKH_ITEM WHERE ID1 = N'T20R1'; DELETE FROM S04T_PhieuTraHangKH_INFO WHERE ID1 = N'T20R1';
                INSERT INTO S04T_HOADONBAN_INFO_tmp (ID1, ID2, MaKV, MaBan, TrangThai) VALUES (N'T20R1', N'R1', N'T20KV', N'T20B96', 1);
                INSERT INTO S04T_HOADONBAN_ITEM_tmp (ID1, MaHang, SoLuong, GiaBan, TrangThai) VALUES (N'T20R1', N'T20A', 2, 25000, 2);
                INSERT INTO S04T_PhieuTraHangKH_INFO_tmp (ID1, ID2, MaKV, MaBan) VALUES (N'T20R1', N'R1', N'T20KV', N'T20B96');
                INSERT INTO S04T_PhieuTraHangKH_ITEM_tmp (ID1, MaHang, SoLuong, GiaBan) VALUES (N'T20R1', N'T20B', 1, 45000)");
            DataTable info = new DataTable(), item = new DataTable(), returnInfo = new DataTable(), returnItem = new DataTable();
            S04F_HoaDonBan.GetData_SaleInvoice_Temp("T20B96", "T20KV", "v", ref info, ref item, ref returnInfo, ref returnItem);
            var type = typeof(S04F_HoaDonBan);
            using (var form = new S04F_HoaDonBan())
            {
                // LuuHoaDon reads the form's private tables and ID boxes, so they are set by
                // reflection with the drafts as loaded, instead of by opening the form.
                foreach (var (name, table) in new[] { ("dtInfo", info), ("dtItem", item), ("dtReturnInfo", returnInfo), ("dtReturnItem", returnItem) })
                    type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, table);
                ((Control)type.GetField("txtID1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Text = "T20R1";
                ((Control)type.GetField("txtID2", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Text = "R1";
                // The private method takes no parameters, so Invoke gets null arguments.
                type.GetMethod("LuuHoaDon", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
            }
            // The saved return has one line, so its GiaBan total is that line's 45000.
            Assert.Equal(45000m, D(Db.QueryScalar("SELECT SUM(i.GiaBan) FROM S04T_PhieuTraHangKH_ITEM i INNER JOIN S04T_PhieuTraHangKH_INFO h ON h.ID1 = i.ID1 WHERE h.ID1 = N'T20R1'")));
        }

        // The cashier's quick report of a day: the paid table-service bills of one cashier.
        [Fact]
        public void TheQuickReportSumsTheCashiersBillsOfTheDay()
        {
            Migrate();
            // Cashier T20TN has two bills on 2 May (90000 in TM and 50000 in CK) and one on 3 May
            // that must stay out.
            Db.ExecNonQuery(@"INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, SiLe, NgayLap, MaNVLap, HinhThuc, TienHang, TienCK, TongTien) VALUES
                (N'T20Q1', N'Q1', 1, '2024-05-02 10:00', N'T20TN', N'TM', 100000, 10000, 90000),
                (N'T20Q2', N'Q2', 1, '2024-05-02 20:00', N'T20TN', N'CK', 50000, 0, 50000),
                (N'T20Q3', N'Q3', 1, '2024-05-03 09:00', N'T20TN', N'TM', 70000, 0, 70000)");
            // With mode 0 the summary row gives two bills and 90000 + 50000 = 140000. TienMat is
            // 90000 because only the TM bill counts there.
            var r = S04F_HoaDonBan.GetReport_Fast(new DateTime(2024, 5, 2), "T20TN", 0).Rows[0];
            Assert.Equal(2, Convert.ToInt32(r["SoHoaDon"]));
            Assert.Equal(140000m, D(r["TongTien"]));
            Assert.Equal(90000m, D(r["TienMat"]));
            // Mode 1 returns two rows for that cashier's day.
            Assert.Equal(2, S04F_HoaDonBan.GetReport_Fast(new DateTime(2024, 5, 2), "T20TN", 1).Rows.Count);
        }

        // The price history of a line (LookupLichSuGiaBan): the customer's invoice prices newest
        // first, then the customer's price list; other customers' prices are left out.
        [Fact]
        public void ThePriceHistoryListsTheCustomersLastPricesThenItsPriceList()
        {
            Migrate();
            // T20K1 has invoices at 11000 in January and 11500 in February, plus price list T20BG
            // at 12000. T20K2's 9000 must not appear.
            Db.ExecNonQuery(@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V, MaBG) VALUES (N'T20K1', N'Khách 1', N'T20BG'), (N'T20K2', N'Khách 2', NULL);
                INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG) VALUES (N'T20BG', N'Giá sỉ', N'1');
                INSERT INTO S00T_DMGiaBan_Item (MaBG, MaHang, MaDVT, Gia1) VALUES (N'T20BG', N'T20A', N'Ly', 12000);
                INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, NgayLap, MaKH) VALUES (N'T20P1', N'P1', '2024-01-10', N'T20K1'), (N'T20P2', N'P2', '2024-02-10', N'T20K1'), (N'T20P3', N'P3', '2024-03-10', N'T20K2');
                INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, SoLuong, GiaBan) VALUES (N'T20P1', N'T20A', 1, 11000), (N'T20P2', N'T20A', 1, 11500), (N'T20P3', N'T20A', 1, 9000)");
            var rows = Proc("S04S_GetDonGiaBanFormHDBan", "@MaKH", SqlDbType.NVarChar, "T20K1", "@MaHang", SqlDbType.NVarChar, "T20A", "@lang", SqlDbType.NVarChar, "v").Rows;
            // The invoice prices come newest first (11500, then 11000), followed by the price-list
            // 12000. The first row belongs to invoice P2.
            Assert.Equal(new[] { 11500m, 11000m, 12000m }, rows.Cast<DataRow>().Select(r => D(r["GiaBan"])).ToArray());
            Assert.Equal("P2", rows[0]["MaHoaDon"]);
        }

        // Sales orders: the quantities still to invoice / to buy, the open orders an invoice or a
        // purchase invoice is made from, splitting off what is left, the delivery and purchase
        // statuses, and closing a purchase order.
        [Fact]
        public void SalesOrdersGiveOpenQuantitiesSplitsAndStatuses()
        {
            Migrate();
            // Order T20D has T20A 10 at 10000 with CK 5, and T20B 4 at 20000.
            Db.ExecNonQuery(@"INSERT INTO S04T_DonDatHangBan_INFO (ID1, ID2, NgayLap, MaKH) VALUES (N'T20D', N'DDH1', '2024-03-01', N'T20K3');
                INSERT INTO S04T_DonDatHangBan_ITEM (ID1, MaHang, SoLuong, GiaBan, CK) VALUES (N'T20D', N'T20A', 10, 10000, 5), (N'T20D', N'T20B', 4, 20000, 0)");
            long a = Convert.ToInt64(Db.QueryScalar("SELECT ID FROM S04T_DonDatHangBan_ITEM WHERE ID1 = N'T20D' AND MaHang = N'T20A'"));
            long b = Convert.ToInt64(Db.QueryScalar("SELECT ID FROM S04T_DonDatHangBan_ITEM WHERE ID1 = N'T20D' AND MaHang = N'T20B'"));
            // Sales invoice HDS1 takes 6 of line A and purchase invoice HDM1 takes 4 of line B,
            // both linked to their order lines by IDItemReft. Purchase order DHM1 is seeded only
            // for the close call at the end.
            Db.ExecNonQuery(@"INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, NgayLap, MaKH) VALUES (N'T20DH', N'HDS1', '2024-03-05', N'T20K3');
                INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, SoLuong, IDItemReft, ID1Ref) VALUES (N'T20DH', N'T20A', 6, @A, N'T20D');
                INSERT INTO S03T_HoaDonMua_INFO (ID1, ID2, NgayLap) VALUES (N'T20DM', N'HDM1', '2024-03-06');
                INSERT INTO S03T_HoaDonMua_ITEM (ID1, MaHang, SoLuong, IDItemReft, ID1Ref) VALUES (N'T20DM', N'T20B', 4, @B, N'T20D');
                INSERT INTO S03T_DonDatHangMua_INFO (ID1, ID2, NgayLap) VALUES (N'T20DMO', N'DHM1', '2024-03-01')",
                "@A", SqlDbType.BigInt, a, "@B", SqlDbType.BigInt, b);

            object[] Args(int type) => new object[] { "@TuNgay", SqlDbType.NVarChar, "2024-01-01", "@DenNgay", SqlDbType.NVarChar, "2024-12-31", "@lang", SqlDbType.NVarChar, "v",
                "@MaKH", SqlDbType.NVarChar, "T20K3", "@NVLapPhieu", SqlDbType.NVarChar, "", "@NVKD", SqlDbType.NVarChar, "", "@Type", SqlDbType.Int, type, "@MaHang", SqlDbType.NVarChar, "" };
            // Type 0 leaves 8 to invoice: A's 10 − 6 = 4, plus B's 4, which was never invoiced.
            Assert.Equal(8m, D(Proc("S04S_GetList_DDHBan", Args(0)).Rows[0]["SoLuongCL"]));
            // Type 4 leaves 10 to buy: A's 10, since nothing was bought for it, plus B's 4 − 4 =
            // 0.
            Assert.Equal(10m, D(Proc("S04S_GetList_DDHBan", Args(4)).Rows[0]["SoLuongCL"]));
            // Line A itself still has all 10 left to buy.
            Assert.Equal(10m, D(Db.QueryScalar("SELECT SoLuongHDMCL FROM dbo.S04F_SL_DonHangBan('', '', N'T20D') WHERE ID = @A", "@A", SqlDbType.BigInt, a)));

            var split = Proc("S04S_TachDonHangBan_Item", "@ID1", SqlDbType.NVarChar, "T20D", "@lang", SqlDbType.NVarChar, "v", "@Type", SqlDbType.NVarChar, 0);
            Assert.Equal(4m, D(split.Rows[0]["SoLuong"]));
            // The split carries A's leftover 4 units. TienCK is 4 × 10000 × 5 % = 2000.
            Assert.Equal(2000m, D(split.Rows[0]["TienCK"]));

            // The delivery status is updated first through its procedure, then the purchase status
            // through PosBanHangs on its own executor, and both are read back from the order
            // header.
            Db.ProcNonQuery("S04U_CapNhatTrangThaiGH_DonHangBan", "@ID1List", SqlDbType.NVarChar, "T20D");
            using (var db = Db.Executor()) PosBanHangs.CapNhatTrangThaiMH_DonHangBan(db, "T20D");
            var o = Db.QueryReturnTable("SELECT TrangThaiGH, TrangThaiMH FROM S04T_DonDatHangBan_INFO WHERE ID1 = N'T20D'").Rows[0];
            Assert.Equal("GMP", o["TrangThaiGH"]);
            Assert.Equal("MMP", o["TrangThaiMH"]);

            // Closing purchase order T20DMO returns the closing user, admin.
            Assert.Equal("admin", Proc("AP_CloseOrder", "@ID1", SqlDbType.NVarChar, "T20DMO", "@User", SqlDbType.NVarChar, "admin").Rows[0]["UserDong"]);
        }

        // A processing invoice is made from the customer's receipts: what is not yet invoiced,
        // priced from the customer's price list.
        [Fact]
        public void AProcessingInvoiceTakesWhatIsLeftOfTheReceipts()
        {
            Migrate();
            // Receipt PNK1 brings T20A 5 and T20B 3 from customer T20K4, whose price list T20BG4
            // prices T20A at 12000.
            Db.ExecNonQuery(@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V, MaBG) VALUES (N'T20K4', N'Khách 4', N'T20BG4');
                INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V) VALUES (N'T20BG4', N'Giá gia công');
                INSERT INTO S00T_DMGiaBan_Item (MaBG, MaHang, MaDVT, Gia1) VALUES (N'T20BG4', N'T20A', N'Ly', 12000);
                INSERT INTO S01T_PhieuNXCKho_INFO (ID1, ID2, LoaiCT, LoaiNX, NgayLap, MaKH, KhoNhap) VALUES (N'T20PN', N'PNK1', N'PNK', 0, '2024-04-02', N'T20K4', N'K1');
                INSERT INTO S01T_PhieuNXCKho_ITEM (ID1, MaHang, MaDVT, SoLuong) VALUES (N'T20PN', N'T20A', N'Ly', 5), (N'T20PN', N'T20B', N'Ly', 3)");
            long a = Convert.ToInt64(Db.QueryScalar("SELECT ID FROM S01T_PhieuNXCKho_ITEM WHERE ID1 = N'T20PN' AND MaHang = N'T20A'"));
            // Invoice HGC1 already takes 2 of the receipt's T20A line, linked by IDItemReft.
            Db.ExecNonQuery(@"INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, NgayLap, MaKH) VALUES (N'T20GC', N'HGC1', '2024-04-03', N'T20K4');
                INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, SoLuong, IDItemReft, ID1Ref) VALUES (N'T20GC', N'T20A', 2, @A, N'T20PN')", "@A", SqlDbType.BigInt, a);
            var rows = Proc("S04S_TaoHDS_PNK", "@TuNgay", SqlDbType.NVarChar, "2024-04-01", "@DenNgay", SqlDbType.NVarChar, "2024-04-30", "@lang", SqlDbType.NVarChar, "v",
                "@ID1", SqlDbType.NVarChar, "", "@MaKH", SqlDbType.NVarChar, "T20K4", "@type", SqlDbType.Int, 0, "@MaHang", SqlDbType.NVarChar, "").Rows;
            Assert.Equal(2, rows.Count);
            // The first row is T20A with 5 − 2 = 3 left. Priced from the list, 3 × 12000 = 36000,
            // and it refers back to PNK1.
            Assert.Equal(3m, D(rows[0]["SoLuongCL"]));
            Assert.Equal(36000m, D(rows[0]["ThanhTien"]));
            Assert.Equal("PNK1", rows[0]["ID2Ref"]);
        }

        // The receivable of an invoice after a receipt and a return from it, and the deposits of an
        // order after its deposit receipts.
        [Fact]
        public void ReceiptsAndReturnsReduceTheReceivableAndDepositsAddUp()
        {
            Migrate();
            // Invoice T20CN owes 66000. Receipt PT1 pays 30000 against it, and return PTH1 gives
            // back 11000 on it through MaHDBan. Order T20DC gets two deposit receipts of 50000 and
            // 20000, marked LaThuCoc and linked by ID1Ref.
            Db.ExecNonQuery(@"INSERT INTO S10T_CongNoCT_PhaiThu (ID1, ID2, LoaiCT, MaKH, TongThanhToan, TienDaTra, TienConNo) VALUES (N'T20CN', N'HDS2', N'HDBH', N'T20K5', 66000, 0, 66000);
                INSERT INTO S05T_ThuChiTien (ID1, ID2, ThuChi, NgayLap, MaKH, TongTien) VALUES (N'T20PT', N'PT1', N'Thu', '2024-03-07', N'T20K5', 30000);
                INSERT INTO S05T_ThuChiTien_CN (ID1, MaHD, TienTT) VALUES (N'T20PT', N'T20CN', 30000);
                INSERT INTO S04T_PhieuTraHangKH_INFO (ID1, ID2, NgayLap, MaKH) VALUES (N'T20TR', N'PTH1', '2024-03-08', N'T20K5');
                INSERT INTO S04T_PhieuTraHangKH_ITEM (ID1, MaHang, SoLuong, GiaBan, ThanhTien, MaHDBan) VALUES (N'T20TR', N'T20A', 1, 11000, 11000, N'T20CN');
                INSERT INTO S04T_DonDatHangBan_INFO (ID1, ID2, NgayLap, MaKH) VALUES (N'T20DC', N'DDH2', '2024-03-01', N'T20K5');
                INSERT INTO S05T_ThuChiTien (ID1, ID2, ThuChi, NgayLap, MaKH, TongTien, LaThuCoc, ID1Ref) VALUES
                    (N'T20C1', N'PT2', N'Thu', '2024-03-01', N'T20K5', 50000, 1, N'T20DC'), (N'T20C2', N'PT3', N'Thu', '2024-03-02', N'T20K5', 20000, 1, N'T20DC')");
            Assert.Equal(new[] { "T20CN" }, PosBanHangs.GetHoaDonIDsOfTraHangKH("T20TR").ToArray());
            // After the update the invoice shows 30000 + 11000 = 41000 paid, which leaves 66000 −
            // 41000 = 25000 owing.
            PosBanHangs.UpdateCongNoPhaiThu_HDS("T20CN");
            Assert.Equal(41000d, PosBanHangs.GetTienDaTraHDS("T20CN"));
            Assert.Equal(25000m, D(Db.QueryScalar("SELECT TienConNo FROM S10T_CongNoCT_PhaiThu WHERE ID1 = N'T20CN'")));

            // The total update with LoaiPhieu TTH adds both deposits: 50000 + 20000 = 70000.
            Db.ProcNonQuery("S04S_UpdateTong_Info", "@ID1", SqlDbType.NVarChar, "T20DC", "@LoaiPhieu", SqlDbType.NVarChar, "TTH", "@UserID", SqlDbType.NVarChar, "admin");
            Assert.Equal(70000m, D(Db.QueryScalar("SELECT TienCoc FROM S04T_DonDatHangBan_INFO WHERE ID1 = N'T20DC'")));
        }

        // A customer return reopens with its lines; the retail print reads the invoice and its
        // numbered lines.
        [Fact]
        public void AReturnReopensAndARetailInvoicePrintsWithItsLines()
        {
            Migrate();
            // Return PTH2 has T20A 1 × 25000 and T20B 2 × 45000 = 90000. The retail invoice's
            // lines are inserted with RowOrder 2 before RowOrder 1.
            Db.ExecNonQuery(@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V) VALUES (N'T20K6', N'Khách 6');
                INSERT INTO S04T_PhieuTraHangKH_INFO (ID1, ID2, NgayLap, MaKH) VALUES (N'T20RT', N'PTH2', '2024-03-09', N'T20K6');
                INSERT INTO S04T_PhieuTraHangKH_ITEM (ID1, MaHang, SoLuong, GiaBan, ThanhTien) VALUES (N'T20RT', N'T20A', 1, 25000, 25000), (N'T20RT', N'T20B', 2, 45000, 90000);
                INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, SiLe, LoaiCT, NgayLap, MaKH, TongTien) VALUES (N'T20BL', N'HDBL1', 1, N'HDBLe', '2024-03-10', N'T20K6', 70000);
                INSERT INTO S04T_HOADONBAN_ITEM (ID1, RowOrder, MaHang, SoLuong, GiaBan, ThanhTien) VALUES (N'T20BL', 2, N'T20B', 1, 45000, 45000), (N'T20BL', 1, N'T20A', 1, 25000, 25000)");
            DataTable info = null, item = null;
            // Both tables are filled through ref: the return's header with the customer's name,
            // and its lines with goods names.
            PosBanHang.GetItemKHTraHang(ref info, ref item, "T20RT", "v");
            Assert.Equal("Khách 6", info.Rows[0]["TenKH"]);
            Assert.Equal(new[] { "Cà phê", "Trà sữa" }, item.Rows.Cast<DataRow>().Select(r => r["TenHang"]).ToArray());
            Assert.Equal(90000m, D(item.Rows[1]["ThanhTien"]));

            // Mode 0 gives the print header, whose TenKHIn comes from customer T20K6.
            Assert.Equal("Khách 6", PosBanHangs.GetDataPrintHoaDonBanLe("T20BL", "v", 0).Rows[0]["TenKHIn"]);
            var lines = PosBanHangs.GetDataPrintHoaDonBanLe("T20BL", "v", 1);
            // Mode 1 returns the lines in RowOrder, Cà phê then Trà sữa, although they were
            // inserted the other way round. The second line is numbered STT 2.
            Assert.Equal(new[] { "Cà phê", "Trà sữa" }, lines.Rows.Cast<DataRow>().Select(r => r["TenHang"]).ToArray());
            Assert.Equal(2, Convert.ToInt32(lines.Rows[1]["STT"]));
        }

        // Invoice promotions: the programmes a customer can take today (limited to a customer group)
        // and the discount at a goods total. Bands: 0-999,999 none, 1,000,000-4,999,999 5 %, from
        // 5,000,000 a fixed 300,000. By hand: 2,500,000 x 5 % = 125,000; 6,000,000 gets 300,000.
        [Fact]
        public void InvoicePromotionsGiveTheBandsDiscount()
        {
            Migrate();
            // T20K7 belongs to group T20NK and T20K8 to no group. Programme T20KM1 runs from 2024
            // with no end date, while T20KM0 ended in 2020. The top band's DenGiaTri is 0, and
            // 6,000,000 is expected to fall into it.
            Db.ExecNonQuery(@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V, NhomKH) VALUES (N'T20K7', N'Khách 7', N'T20NK'), (N'T20K8', N'Khách 8', NULL);
                INSERT INTO S07T_KhuyenMai (ID1, ID2, LoaiKMai, TenKM_V, ApDungKM, NgayBatDau, NgayKetThuc) VALUES
                    (N'T20KM1', N'CTKM1', N'KMHoaDon', N'Giảm theo hóa đơn', N'NKH', '2024-01-01', NULL),
                    (N'T20KM0', N'CTKM0', N'KMHoaDon', N'Đã hết', N'NKH', '2020-01-01', '2020-12-31');
                INSERT INTO S07T_KhuyenMai_KhachHang (MaKM, MaKH, ApDungKM) VALUES (N'T20KM1', N'T20NK', N'NKH'), (N'T20KM0', N'T20NK', N'NKH');
                INSERT INTO S07T_KhuyenMai_HoaDon (ID1, TuGiaTri, DenGiaTri, CK, TienCK, STCK) VALUES
                    (N'T20KM1', 0, 999999, 0, 0, 0), (N'T20KM1', 1000000, 4999999, 5, 0, 0), (N'T20KM1', 5000000, 0, 0, 300000, 1)");
            // Only T20KM1 is open today for T20K7's group. T20KM0 is out by its dates, and T20K8,
            // without a group, gets neither.
            var km = PosKhuyenMais.LayChuongTrinhKM(DateTime.Now, "T20K7").Rows.Cast<DataRow>().Select(r => r["ID1"]).ToList();
            Assert.Contains("T20KM1", km);
            Assert.DoesNotContain("T20KM0", km);
            Assert.DoesNotContain(PosKhuyenMais.LayChuongTrinhKM(DateTime.Now, "T20K8").Rows.Cast<DataRow>(), r => Equals(r["ID1"], "T20KM1"));

            // Reads T20KM1's discount row for a goods total, passed as a float.
            DataTable At(double tien) => Proc("S07S_TinhChietKhauHoaDon", "@MaKM", SqlDbType.NVarChar, "T20KM1", "@SoTien", SqlDbType.Float, tien);
            var mid = At(2500000).Rows[0];
            // The middle band is a percentage (STCK false with CK 5). TienCKTinh gives its
            // computed amount.
            Assert.False(Convert.ToBoolean(mid["STCK"]));
            Assert.Equal(5m, D(mid["CK"]));
            Assert.Equal(125000m, D(mid["TienCKTinh"]));
            var top = At(6000000).Rows[0];
            // The top band is a fixed amount, so STCK is true and TienCK carries 300000.
            Assert.True(Convert.ToBoolean(top["STCK"]));
            Assert.Equal(300000m, D(top["TienCK"]));
        }

        // Item promotions: the lines for the goods on a sale, the buy-and-get groups, quick filling
        // by goods group (sub-groups, units, price list, stepped bands) and a new rate for a group.
        [Fact]
        public void ItemPromotionsGiveTheirLinesGroupsAndQuickFill()
        {
            Migrate();
            // T20M is a sub-group of T20N. T20A also sells in Hop at factor 10, and price list
            // T20BGK prices T20A at 25000 per Ly and 240000 per Hop. T20KM2 discounts T20A by 10
            // and T20B by 5. T20KM3 sets T20A 2 with KMai 0 and T20B 1 with KMai 1 in group 1.
            Db.ExecNonQuery(@"INSERT INTO S00T_NhomHang (MaNhom, TenNhom_V, MaNhomCha) VALUES (N'T20N', N'Đồ uống', NULL), (N'T20M', N'Trà', N'T20N');
                INSERT INTO S00T_HangHoa_DVT (MaHang, MaDVT, HeSoQD, Ban) VALUES (N'T20A', N'Hop', 10, 1);
                INSERT INTO S00T_DMGiaBan_Item (MaBG, MaHang, MaDVT, Gia1) VALUES (N'T20BGK', N'T20A', N'Ly', 25000), (N'T20BGK', N'T20A', N'Hop', 240000);
                INSERT INTO S07T_KhuyenMai (ID1, ID2, LoaiKMai, TenKM_V, NgayBatDau) VALUES (N'T20KM2', N'CTKM2', N'KMMaHang', N'Giảm cà phê', '2024-01-01'), (N'T20KM3', N'CTKM3', N'KMTangHang', N'Mua 2 tặng 1', '2024-01-01');
                INSERT INTO S07T_KhuyenMai_MaHang (ID1, MaHang, MaDVT, CK, UpdateCK) VALUES (N'T20KM2', N'T20A', N'Ly', 10, 1), (N'T20KM2', N'T20B', N'Ly', 5, 1);
                INSERT INTO S07T_KhuyenMai_TangHang (ID1, NhomKM, MaHang, SoLuong, KMai) VALUES (N'T20KM3', 1, N'T20B', 1, 1), (N'T20KM3', 1, N'T20A', 2, 0)");
            var lines = Proc("S07S_LayChietKhauHangHoa", "@MaKM", SqlDbType.NVarChar, "T20KM2", "@MaHang", SqlDbType.NVarChar, "T20A");
            // Asking for T20A alone returns its one line with CK 10, along with the programme's
            // ID2.
            Assert.Equal(10m, D(lines.Rows.Cast<DataRow>().Single()["CK"]));
            Assert.Equal("CTKM2", lines.Rows[0]["ID2"]);
            var tang = Proc("S07S_LayChietKhauHangTangHang", "@MaKM", SqlDbType.NVarChar, "T20KM3");
            // The buy-and-get lines come back ordered T20A then T20B, and T20B is the one flagged
            // KMai.
            Assert.Equal(new[] { "T20A", "T20B" }, tang.Rows.Cast<DataRow>().Select(r => r["MaHang"]).ToArray());
            Assert.True(Convert.ToBoolean(tang.Rows[1]["KMai"]));

            // Filling by group T20N returns six rows, and T20B is reached through its sub-group
            // T20M. The row checked is T20A in Hop with TuGiaTri 10: it carries the price-list
            // 240000, CK 6 and DenGiaTri 20.
            var fill = PosKhuyenMais.GetHangHoaByNhomHang("T20N", false, true, true, 10, 2, "SoLuong", 3, 0, "T20BGK");
            Assert.Equal(6, fill.Rows.Count);
            var hop2 = fill.Rows.Cast<DataRow>().Single(r => Equals(r["MaHang"], "T20A") && Equals(r["MaDVT"], "Hop") && D(r["TuGiaTri"]) == 10m);
            Assert.Equal(240000m, D(hop2["GiaBan"]));
            Assert.Equal(6m, D(hop2["CK"]));
            Assert.Equal(20m, D(hop2["DenGiaTri"]));

            // The new rate of 15 is given for group T20M. Only T20B is in that group, so ordered
            // by MaHang the rates read T20A 10 and T20B 15.
            Db.ProcNonQuery("S07S_UpdateCKNew_KMMaHang", "@CK", SqlDbType.NVarChar, 15d, "@TienCK", SqlDbType.NVarChar, 0d,
                "@ID1", SqlDbType.NVarChar, "T20KM2", "@ID2", SqlDbType.NVarChar, "CTKM2", "@NhomHang", SqlDbType.NVarChar, "T20M");
            Assert.Equal(new[] { 10m, 15m }, Db.QueryReturnTable("SELECT CK FROM S07T_KhuyenMai_MaHang WHERE ID1 = N'T20KM2' ORDER BY MaHang").Rows.Cast<DataRow>().Select(r => D(r["CK"])).ToArray());
        }

        // VIP cards for the sales and return screens: a card shows its holder from the customer.
        [Fact]
        public void VipCardsShowTheirHolder()
        {
            Migrate();
            Db.ExecNonQuery(@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V, DienThoai) VALUES (N'T20K9', N'Khách VIP', N'0909');
                INSERT INTO S07T_TheVip (MaThe, MaKH, NgayPhatHanh, NgayHetHan, MucChietKhau, DiemTichLuy) VALUES (N'T20V1', N'T20K9', '2024-01-01', '2030-12-31', 5, 120)");
            // Single requires card T20V1 to appear exactly once. Its name and phone come from
            // customer T20K9, and its points from the card row.
            var card = PosBanHangs.LayThongTin_TheVip().Rows.Cast<DataRow>().Single(r => Equals(r["MaThe"], "T20V1"));
            Assert.Equal("Khách VIP", card["TenKH"]);
            Assert.Equal("0909", card["DienThoai"]);
            Assert.Equal(120m, D(card["DiemTichLuy"]));
        }

        // The home screen today: revenue (invoices less returns), purchases and expenses of today and
        // of the month's days go up by today's documents; the reminders up to a day.
        [Fact]
        public void TheHomeScreenSumsTodaysDocumentsAndListsReminders()
        {
            Migrate();
            var today = DateTime.Today;
            decimal Today(DataTable t, string col = "HomNay") => D(t.Rows[0][col]);
            decimal Last(DataTable t) => D(t.Rows[t.Rows.Count - 1]["GiaTri"]);
            // Totals are read before the inserts so that each assertion checks only the difference
            // made by this test's documents.
            decimal ds0 = Today(PosBaoCao.HomeDoanhThu()), hd0 = Today(PosBaoCao.HomeDoanhThu(), "SoHDHomNay"), nh0 = Today(PosBaoCao.HomeNhapHang());
            decimal ngay0 = Last(PosBaoCao.HomeDoanhThuNgay()), cp0 = Last(PosBaoCao.HomeChiPhiNgay()), thang0 = D(PosBaoCao.HomeNhapHangNgay(true).Rows[today.Month - 1]["GiaTri"]);
            // Today's documents are two invoices of 100000 and 50000 (the second 10 hours after
            // midnight), a return of 20000 and a purchase of 80000. There is one Chi of 15000 and
            // one Thu of 99000, plus a receivable due tomorrow.
            Db.ExecNonQuery(@"INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, NgayLap, TongTien) VALUES (N'T20H1', N'H1', @D, 100000), (N'T20H2', N'H2', DATEADD(hour, 10, @D), 50000);
                INSERT INTO S04T_PhieuTraHangKH_INFO (ID1, ID2, NgayLap, TongTien) VALUES (N'T20H3', N'H3', @D, 20000);
                INSERT INTO S03T_HoaDonMua_INFO (ID1, ID2, NgayLap, TongTien) VALUES (N'T20H4', N'H4', @D, 80000);
                INSERT INTO S05T_ThuChiTien (ID1, ID2, ThuChi, NgayLap, TongTien) VALUES (N'T20H5', N'PC1', N'Chi', @D, 15000), (N'T20H6', N'PT9', N'Thu', @D, 99000);
                INSERT INTO S10T_CongNoCT_PhaiThu (ID1, ID2, MaKH, NgayTT, TongThanhToan, TienDaTra, TienConNo) VALUES (N'T20H7', N'H7', N'T20K1', DATEADD(day, 1, @D), 70000, 0, 70000)",
                "@D", SqlDbType.DateTime, today);
            // Revenue rises by 100000 + 50000 − 20000 = 130000 and the invoice count by 2.
            Assert.Equal(130000m, Today(PosBaoCao.HomeDoanhThu()) - ds0);
            Assert.Equal(2m, Today(PosBaoCao.HomeDoanhThu(), "SoHDHomNay") - hd0);
            Assert.Equal(80000m, Today(PosBaoCao.HomeNhapHang()) - nh0);
            // The daily series has one row per day of the month so far, so its last row is
            // today's. With true it has twelve monthly rows.
            Assert.Equal(today.Day, PosBaoCao.HomeDoanhThuNgay().Rows.Count);
            Assert.Equal(130000m, Last(PosBaoCao.HomeDoanhThuNgay()) - ngay0);
            Assert.Equal(12, PosBaoCao.HomeDoanhThuNgay(true).Rows.Count);
            // Only the Chi voucher counts as an expense, so the rise is 15000 and the 99000 Thu is
            // left out.
            Assert.Equal(15000m, Last(PosBaoCao.HomeChiPhiNgay()) - cp0);
            Assert.Equal(80000m, D(PosBaoCao.HomeNhapHangNgay(true).Rows[today.Month - 1]["GiaTri"]) - thang0);

            // T20H7 is due tomorrow, so it is absent from today's reminders and listed tomorrow
            // with its 70000.
            Assert.DoesNotContain(PosBaoCao.GetCalendar(today).Rows.Cast<DataRow>(), r => Equals(r["ID1"], "T20H7"));
            Assert.Equal(70000m, D(PosBaoCao.GetCalendar(today.AddDays(1)).Rows.Cast<DataRow>().Single(r => Equals(r["ID1"], "T20H7"))["SoTien"]));
        }

        // The home widget "Công nợ cần xử lý", tab "Quá hạn": an unpaid invoice due 10 days ago is
        // listed, one due tomorrow is not (it belongs to "Sắp đến hạn").
        [Fact]
        public void TheOverdueDebtTabListsTheInvoicesPastTheirDueDate()
        {
            Migrate();
            // T20Q1 was due 10 days ago and T20Q2 is due tomorrow, both unpaid with HetNo 0.
            // Earlier T20Q rows are removed first.
            Db.ExecNonQuery(@"DELETE FROM S10T_CongNoCT_PhaiThu WHERE ID1 LIKE N'T20Q%';
                INSERT INTO S10T_CongNoCT_PhaiThu (ID1, ID2, LoaiCT, MaKH, NgayLap, NgayTT, TienConNo, HetNo) VALUES
                (N'T20Q1', N'Q1', N'HDBH', N'T20KQ', DATEADD(day, -40, GETDATE()), DATEADD(day, -10, GETDATE()), 900000000, 0),
                (N'T20Q2', N'Q2', N'HDBH', N'T20KQ', GETDATE(), DATEADD(day, 1, GETDATE()), 900000000, 0)");
            // Tab 0 of the widget is loaded and its ID1 values are copied out before the cleanup
            // on the next line. The seeded rows are then removed even when an assertion below
            // fails.
            var shown = EvteRo.PosHome.Widgets.PosCongNoWidget.LoadDataAsync(0, CancellationToken.None).Result.Rows.Cast<DataRow>().Select(r => Convert.ToString(r["ID1"])).ToList();
            Db.ExecNonQuery("DELETE FROM S10T_CongNoCT_PhaiThu WHERE ID1 LIKE N'T20Q%'");
            Assert.Contains("T20Q1", shown);
            Assert.DoesNotContain("T20Q2", shown);
        }
    }
}
