/*
 * Drives the promotion, VIP-card and wholesale-invoice screens end to end against a freshly
 * migrated database, and adds two data-level checks on invoice lines. Most tests go through Start,
 * or its steps written inline: migrate, set flags in S00T_HeThong, clear ThamSoHeThong's cache,
 * log in as admin, then load the view provider and the modules before any form is built. A form is
 * shown and pumped with WaitFor until its data is in. Private handlers are then invoked by
 * reflection through Call, where a user would click, tick or leave a box.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.Pos_KhuyenMai;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // The gift promotion screen (S07F_KhuyenMaiHangTangHang).
    [Collection("StandIn")]
    public class GiftPromotionTests
    {
        /// <summary>
        /// Pumps the message loop until done returns true or 15 seconds pass. It returns without
        /// failing on a timeout, so the assertions that follow catch a load that never finished.
        /// </summary>
        static void WaitFor(Func<bool> done)
        {
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        // The Excel import panel opens and closes with its "Import khuyến mãi" button only: going
        // into the name box (the new promotion's focus, or a click) leaves the lines' grid free.
        [Fact]
        public void TheImportPanelStaysClosedWhenTheNameBoxIsEntered()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // The promotion flag is inserted only when it is missing, so a value already stored is
            // kept.
            Db.ExecNonQuery("IF NOT EXISTS (SELECT 1 FROM S00T_HeThong WHERE MaTS = N'QuanLyCTKM') INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (N'QuanLyCTKM', N'1')");
            ThamSoHeThong.ClearCache();
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            var type = typeof(S07F_KhuyenMaiHangTangHang);
            using (var form = (S07F_KhuyenMaiHangTangHang)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                // The wait also ends if the form closes itself while loading, and the next assert
                // reports that case.
                WaitFor(() => form.IsDisposed || form.Entity?.dtItem != null);
                Assert.False(form.IsDisposed);
                // Find with true searches nested containers too. First throws if no control has
                // the name, which fails the test.
                Control Find(string name) => form.Controls.Find(name, true).First();
                Assert.False(Find("panImport").Visible);
                // Focus is moved elsewhere first, so setting txtTenKM_V next is a real entry into
                // the name box.
                form.ActiveControl = Find("g");
                form.ActiveControl = Find("txtTenKM_V");
                Application.DoEvents();
                Assert.False(Find("panImport").Visible);
                ((Button)Find("btnImport")).PerformClick();
                Assert.True(Find("panImport").Visible);
            }
        }

        // The gift line a gift promotion adds to a wholesale invoice (PosKhuyenMais.KhuyenMaiTangHang)
        // fills the line's discount flag but not STTien, which the grid's new-line defaults set:
        // the invoice's save (ExecUpdate writes every column of a new line) stores it.
        [Fact]
        public void AnInvoiceGiftLineWithoutItsAmountFlagSaves()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // Fetches the line table for invoice I30HDG through S04S_GetHoaDonBanSiItem, so the
            // new row carries that table's columns.
            var lines = Db.FetchTable("S04S_GetHoaDonBanSiItem", "@ID1", SqlDbType.NVarChar, "I30HDG", "@lang", SqlDbType.NVarChar, "v", "@type", SqlDbType.Int, 0);
            var gift = lines.NewRow();
            gift["ID1"] = "I30HDG";
            gift["MaHang"] = "I30QUA";
            gift["SoLuong"] = 1;
            gift["KhuyenMai"] = true;
            // STTien is left unset, which is the case under test.
            gift["STCK"] = false;
            gift["Huy"] = false; // as the invoice's GetDataForSave stamps every line
            lines.Rows.Add(gift);
            // ExecUpdate keyed on ID writes the lines to S04T_HOADONBAN_ITEM inside ExecTran. The
            // count below proves the gift row was stored.
            Db.ExecTran(db => db.ExecUpdate("S04T_HOADONBAN_ITEM", "ID", lines));
            Assert.Equal(1, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM S04T_HOADONBAN_ITEM WHERE ID1 = N'I30HDG' AND KhuyenMai = 1")));
        }

        /// <summary>
        /// Common setup for the later tests. Each key in settings is deleted and then inserted with
        /// value 1, so the flag is on whatever it held before. With no keys, only migration, login
        /// and module loading run.
        /// </summary>
        static void Start(params string[] settings)
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            foreach (var key in settings)
                Db.ExecNonQuery("DELETE FROM S00T_HeThong WHERE MaTS = @K; INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (@K, N'1')", "@K", SqlDbType.NVarChar, key);
            ThamSoHeThong.ClearCache();
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
        }

        /// <summary>
        /// Looks the method up by name among public and non-public instance methods, then invokes
        /// it. A missing name makes GetMethod return null, so Invoke throws NullReferenceException.
        /// An exception inside the handler comes back wrapped in TargetInvocationException.
        /// </summary>
        static object Call(object target, string method, params object[] args)
            => target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);

        // Bands 0-1,000 -> 3 and 1,000-100,000 -> 5 saved on "Khai báo mức chiết khấu" give
        // a new card 3 % at 500 points and 5 % at 1,500 (the card screen picks the band).
        [Fact]
        public void ANewVipCardTakesTheDiscountBandOfItsPoints()
        {
            Start("QuanLyTheVip");
            // The bands for the two test card types are removed before the test and again in
            // finally, so a rerun starts from the same table.
            Db.ExecNonQuery("DELETE FROM S07T_KhaiBaoMucChietKhau WHERE MaLoaiThe IN (N'I69S', N'I69G')");
            try
            {
                var type = typeof(S07F_KhaiBaoMucChietKhau);
                using (var form = (S07F_KhaiBaoMucChietKhau)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
                {
                    form.Show();
                    var g = (FlatGrid)form.Controls.Find("g", true).First();
                    WaitFor(() => g.Table != null);
                    // Each tuple holds the card type, rate, lower bound and upper bound. 500
                    // points lie in the 0-1,000 band and 1,500 in the 1,000-100,000 band.
                    foreach (var (ma, rate, from, to) in new[] { ("I69S", 3, 0, 1000), ("I69G", 5, 1000, 100000) })
                    {
                        var band = g.Table.NewRow();
                        band["MaLoaiThe"] = ma;
                        band["ChietKhau"] = rate;
                        band["TuGiaTri"] = from;
                        band["DenGiaTri"] = to;
                        g.Table.Rows.Add(band);
                    }
                    // Runs the F4 handler directly to save the bands, which must be stored before
                    // the card screen reads them.
                    Call(form, "btnF4_Click", null, EventArgs.Empty);
                }
                using (var card = new S07F_TheVip())
                {
                    card.Show();
                    WaitFor(() => card.Entity?.drInfo != null);
                    var diem = (SydaraNumber)card.Controls.Find("txtSoDiemMacDinh", true).First();
                    var ck = (SydaraNumber)card.Controls.Find("txtMucChietKhau", true).First();
                    diem.Text = "500";
                    // Setting Text does not raise Validated, so the handler is called after each
                    // value. The assert then reads the rate it placed in txtMucChietKhau.
                    Call(card, "txtSoDiemMacDinh_Validated", diem, EventArgs.Empty);
                    Assert.Equal(3d, ck.NumValue);
                    diem.Text = "1500";
                    Call(card, "txtSoDiemMacDinh_Validated", diem, EventArgs.Empty);
                    Assert.Equal(5d, ck.NumValue);
                }
            }
            finally
            {
                Db.ExecNonQuery("DELETE FROM S07T_KhaiBaoMucChietKhau WHERE MaLoaiThe IN (N'I69S', N'I69G')");
            }
        }

        // With one promotion running, the wholesale invoice's "C.Trình K.Mãi" opens its pick
        // on it (the search pre-filled with its ID1 also searches the whole-number column UuTien) and
        // takes it: a line of 2 x 80,000 at 10 % -> Tiền CK 16,000.
        [Fact]
        public void TheOnlyRunningPromotionIsPickedOnTheInvoice()
        {
            Start("QuanLyCTKM");
            // Every other promotion is marked KetThuc = 1, leaving I69KM, with ApDungKM ALL and an
            // earlier start, as the one running. Its item line gives I69A in CAI a CK of 10.
            Db.ExecNonQuery(@"UPDATE S07T_KhuyenMai SET KetThuc = 1 WHERE ID1 <> N'I69KM';
DELETE FROM S07T_KhuyenMai WHERE ID1 = N'I69KM'; DELETE FROM S07T_KhuyenMai_MaHang WHERE ID1 = N'I69KM';
INSERT INTO S07T_KhuyenMai (ID1, ID2, LoaiKMai, TenKM_V, ApDungKM, NgayBatDau) VALUES (N'I69KM', N'KMMH-I69', N'KMMaHang', N'KM I69', N'ALL', '2020-01-01');
INSERT INTO S07T_KhuyenMai_MaHang (ID1, MaHang, MaBienThe, MaDVT, CK, UpdateCK) VALUES (N'I69KM', N'I69A', N'I69A', N'CAI', 10, 1)");
            // TlsCTKM_Click can open a modal pick that would block the call. This timer closes
            // every modal form after 3 seconds so the call returns, and the assert afterwards
            // shows whether the promotion was taken.
            var close = new Timer { Interval = 3000 };
            close.Tick += (o, e) => { foreach (var f in Application.OpenForms.OfType<Form>().Where(f => f.Modal).ToList()) f.Close(); };
            using (var form = new EvteRo.BanHang.S04F_HoaDonBanSi())
            {
                form.Show();
                // Waits until the CK column exists, so the IndexOf lookups below find their
                // columns.
                WaitFor(() => form.g.Table != null && form.g.Cols.IndexOf("CK") >= 0);
                var line = form.g.Table.NewRow();
                line["MaHang"] = line["MaBienThe"] = "I69A";
                line["MaDVT"] = "CAI";
                form.g.Table.Rows.Add(line);
                foreach (var (col, text) in new[] { ("GiaBan", "80000"), ("SoLuong", "2") })
                {
                    // Each value goes through StartEditing, the editor's Text and FinishEditing
                    // rather than being written into the row, so the form's own edit handling
                    // runs. Rows.Fixed is the index of the first row after the fixed rows.
                    Assert.True(form.g.StartEditing(form.g.Rows.Fixed, form.g.Cols.IndexOf(col)));
                    form.g.Editor.Text = text;
                    Assert.True(form.g.FinishEditing());
                }
                close.Start();
                Call(form, "TlsCTKM_Click", null, EventArgs.Empty);
                close.Stop();
                // 2 x 80,000 = 160,000, and 10 % of that is the 16,000 expected in TienCK.
                Assert.Equal(16000d, Convert.ToDouble(line["TienCK"]));
            }
        }

        // An invoice promotion of a fixed amount (KMHoaDon with STCK) picked on the wholesale invoice,
        // the master discount being entered as an amount (ApTheoTyLeCKMaster 0), comes off the
        // invoice: 2 x 100,000 less 20,000 is 180,000.
        [Fact]
        public void AnInvoicePromotionOfAFixedAmountComesOffTheTotal()
        {
            Start();
            // ApTheoTyLeCKMaster is stored as 0, and I95KM gets one KMHoaDon row with TienCK
            // 20,000 and STCK 1.
            Db.ExecNonQuery(@"DELETE FROM S00T_HeThong WHERE MaTS = N'ApTheoTyLeCKMaster'; INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (N'ApTheoTyLeCKMaster', N'0');
DELETE FROM S07T_KhuyenMai_HoaDon WHERE ID1 = N'I95KM'; DELETE FROM S07T_KhuyenMai WHERE ID1 = N'I95KM';
INSERT INTO S07T_KhuyenMai (ID1, ID2, LoaiKMai, TenKM_V) VALUES (N'I95KM', N'KM95', N'KMHoaDon', N'KM I95');
INSERT INTO S07T_KhuyenMai_HoaDon (ID1, ID2, TuGiaTri, DenGiaTri, TienCK, STCK) VALUES (N'I95KM', N'KM95', 0, 0, 20000, 1)");
            // The flag was written after Start cleared the cache, so the cache is cleared again
            // before the form reads it.
            ThamSoHeThong.ClearCache();
            try
            {
                using (var form = new EvteRo.BanHang.S04F_HoaDonBanSi())
                {
                    form.Show();
                    WaitFor(() => form.g.Table != null && form.g.Cols.IndexOf("GiaBan") >= 0);
                    var line = form.g.Table.NewRow();
                    line["MaHang"] = "I95A";
                    form.g.Table.Rows.Add(line);
                    foreach (var (col, text) in new[] { ("GiaBan", "100000"), ("SoLuong", "2") })
                    {
                        Assert.True(form.g.StartEditing(form.g.Rows.Fixed, form.g.Cols.IndexOf(col)));
                        form.g.Editor.Text = text;
                        Assert.True(form.g.FinishEditing());
                    }
                    // A row with only ID1, ID2 and LoaiKMai is passed to the pick's selection
                    // handler as the chosen promotion, together with false.
                    var promotion = new DataTable();
                    foreach (var c in new[] { "ID1", "ID2", "LoaiKMai" }) promotion.Columns.Add(c);
                    Call(form, "sfCTKM_aaItemSelected", promotion.Rows.Add("I95KM", "KM95", "KMHoaDon"), false);
                    // 2 x 100,000 = 200,000, less the fixed 20,000, gives a TongTien of 180,000.
                    Assert.Equal(180000d, Convert.ToDouble(form.Entity.drInfo["TongTien"]));
                }
            }
            finally
            {
                // The 0 flag is removed and the cache cleared so later tests do not read it.
                Db.ExecNonQuery("DELETE FROM S00T_HeThong WHERE MaTS = N'ApTheoTyLeCKMaster'");
                ThamSoHeThong.ClearCache();
            }
        }

        // A wholesale invoice line's promotion box ticked and unticked again gives the line back its
        // price and its amount: 2 x 100,000 is 200,000 again.
        [Fact]
        public void AnUntickedPromotionLineGetsItsAmountBack()
        {
            Start();
            using (var form = new EvteRo.BanHang.S04F_HoaDonBanSi())
            {
                form.Show();
                WaitFor(() => form.g.Table != null && form.g.Cols.IndexOf("KhuyenMai") >= 0);
                var line = form.g.Table.NewRow();
                line["MaHang"] = "I95B";
                form.g.Table.Rows.Add(line);
                foreach (var (col, text) in new[] { ("GiaBan", "100000"), ("SoLuong", "2") })
                {
                    Assert.True(form.g.StartEditing(form.g.Rows.Fixed, form.g.Cols.IndexOf(col)));
                    form.g.Editor.Text = text;
                    Assert.True(form.g.FinishEditing());
                }
                // GiaTruoc is given the same 100,000 as GiaBan before the box is toggled.
                line["GiaTruoc"] = 100000;
                form.g.Select(form.g.Rows.Fixed, form.g.Cols.IndexOf("KhuyenMai"));
                // Each pass sets the flag and then runs g_Click with the KhuyenMai cell selected,
                // as a click on the box would. After the tick and the untick, ThanhTien must again
                // be 2 x 100,000.
                foreach (var ticked in new[] { true, false })
                {
                    line["KhuyenMai"] = ticked;
                    Call(form, "g_Click", form.g, EventArgs.Empty);
                }
                Assert.Equal(200000d, Convert.ToDouble(line["ThanhTien"]));
            }
        }

        // A buy-2-get-1 gift promotion run again after the buyer lowers the bought quantity to 1
        // leaves the invoice's gift line at 0: the purchase no longer earns it.
        [Fact]
        public void AGiftNoLongerEarnedGoesToZeroWhenThePromotionRunsAgain()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // Both rows share NhomKM 1. Buying 2 of IB1A (KMai 0) earns 1 of IB1Q (KMai 1).
            Db.ExecNonQuery(@"DELETE FROM S07T_KhuyenMai_TangHang WHERE ID1 = N'IB1KM'; DELETE FROM S07T_KhuyenMai WHERE ID1 = N'IB1KM';
INSERT INTO S07T_KhuyenMai (ID1, ID2, LoaiKMai, TenKM_V) VALUES (N'IB1KM', N'KMTH-IB1', N'KMTangHang', N'KM IB1');
INSERT INTO S07T_KhuyenMai_TangHang (ID1, NhomKM, MaHang, TenHang, DVT, SoLuong, KMai) VALUES (N'IB1KM', 1, N'IB1A', N'A', N'CAI', 2, 0);
INSERT INTO S07T_KhuyenMai_TangHang (ID1, NhomKM, MaHang, TenHang, DVT, SoLuong, KMai) VALUES (N'IB1KM', 1, N'IB1Q', N'Q', N'CAI', 1, 1)");
            var lines = Db.FetchTable("S04S_GetHoaDonBanSiItem", "@ID1", SqlDbType.NVarChar, "IB1HD", "@lang", SqlDbType.NVarChar, "v", "@type", SqlDbType.Int, 0);
            var bought = lines.NewRow();
            bought["MaHang"] = "IB1A";
            bought["SoLuong"] = 2;
            bought["KhuyenMai"] = false;
            lines.Rows.Add(bought);
            var promo = new DataTable();
            promo.Columns.Add("ID1");
            // The promotion row carries only ID1. KhuyenMaiTangHang gets null, that row, the lines
            // and K1.
            var dr = promo.Rows.Add("IB1KM");
            PosKhuyenMais.KhuyenMaiTangHang(null, dr, lines, "K1");
            // Single fails if the first run made no gift line or more than one. gift keeps a
            // reference to that row for the second check.
            var gift = lines.Select("MaHang = 'IB1Q' and KhuyenMai = True").Single();
            Assert.Equal(1d, Convert.ToDouble(gift["SoLuong"]));
            // With only 1 bought, the group's 2 is no longer reached, so the second run must bring
            // the same row to 0.
            bought["SoLuong"] = 1;
            PosKhuyenMais.KhuyenMaiTangHang(null, dr, lines, "K1");
            Assert.Equal(0d, Convert.ToDouble(gift["SoLuong"]));
        }
    }
}
