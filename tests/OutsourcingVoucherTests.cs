/*
 * Drives the outsourcing, quotation, contract and settlement voucher forms from xUnit. Every test
 * that opens a form first calls Login to bring the database up and sign in. It then opens the form
 * with Open, sets its combo boxes and grid lines (often by calling private handlers through
 * reflection), presses btnF4 and checks the rows written to the S08T_ and S09T_ tables. WaitFor
 * pumps the Windows Forms message queue on the test thread, so queued events and the save can
 * finish before anything is asserted, and Find reaches controls by name at any depth. A few tests
 * need no form: they build small workbooks with OfficeOpenXml and check the column numbers the
 * sheet parsers report, or run the document-link helpers in one transaction.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.Pos_GiaCong;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // The outsourcing vouchers as the outsourcing menu makes them (codes I30*).
    [Collection("StandIn")]
    public class OutsourcingVoucherTests
    {
        /// <summary>
        /// Prepares one test run. It sets the working directory to the test binaries' folder so
        /// relative paths resolve there, and deletes DbUp.last from the startup folder before
        /// DbMigrate.DbUpdate runs (File.Delete does nothing when the file is absent). It then
        /// writes the module setting, signs in and loads views and modules, in that order.
        /// </summary>
        static void Login()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // The outsourcing module is on (its setting), so its vouchers pass the access check.
            Db.ExecNonQuery("IF NOT EXISTS (SELECT 1 FROM S00T_HeThong WHERE MaTS = N'ModGiaCong') INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (N'ModGiaCong', N'1')");
            // Called after the setting row is written. The IF NOT EXISTS guard keeps the insert
            // from adding a second ModGiaCong row, since Login runs once per test against the same
            // database.
            ThamSoHeThong.ClearCache();
            // DoLogin must return DialogResult.OK. Otherwise Assert.Equal throws and the test
            // stops before any view or module is loaded.
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            // A new PosViewProvider is assigned on every Login, so each test loads its views into
            // a fresh instance rather than one left by an earlier test.
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
        }

        /// <summary>
        /// Builds the form for a menu type from its MenuFormAttribute (GetCustomAttribute returns
        /// null when the type has none) and shows it. It then waits until the entity's header table
        /// has a row or the form was disposed. The cast requires a SydaraFormChungTu and throws
        /// InvalidCastException after Show otherwise. The form is returned even if the 15-second
        /// wait ran out.
        /// </summary>
        static Form Open(Type type)
        {
            var form = BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>());
            form.Show();
            // Entity is read once, but the lambda below re-reads dtInfo on each poll, so a table
            // assigned later still counts. While dtInfo is null, the ?. makes the comparison false
            // and the wait goes on.
            var entity = ((SydaraFormChungTu)form).Entity;
            WaitFor(() => form.IsDisposed || entity.dtInfo?.Rows.Count > 0);
            return form;
        }

        /// <summary>
        /// Checks done and, while it is false, pumps queued window messages with
        /// Application.DoEvents, for at most 15 seconds. A condition that is already true returns
        /// at once without pumping. A timeout is silent, so the caller's next assertion is what
        /// fails.
        /// </summary>
        static void WaitFor(Func<bool> done)
        {
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        /// <summary>
        /// Searches every nested child (searchAllChildren true) by Name and casts the first match.
        /// No match throws InvalidOperationException from First, and a control of another type
        /// throws InvalidCastException.
        /// </summary>
        static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).First();

        // A new outsourcing order takes lines in its grid, saves with the counter's number, its type
        // and total, and closes with its "Đóng"; a line picked in its goods cell keeps its name.
        [Fact]
        public void AnOutsourcingOrderWithTwoLinesSavesAndCloses()
        {
            Login();
            // The customer and the goods carry the I30 prefix, and every saved-row query below
            // reaches this order only through MaKH = N'I30KH'.
            Db.ExecNonQuery("INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH) VALUES (N'I30KH', N'Khách gia công', 4)");
            Db.ExecNonQuery("INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'I30VT1', N'Gỗ', N'KG'), (N'I30VT2', N'Đinh', N'KG')");
            // The using block disposes the form even when an assertion inside throws.
            using (var form = Open(typeof(S08F_LenhGiaCong)))
            {
                // Grids here are found by their control name; AllowAddNew must be on, or the last
                // row would not be a blank line to pick into.
                var g = Find<AdaGrid>(form, "g");
                Assert.True(g.AllowAddNew, "the new order's grid takes new lines");

                Find<SydaraComboBox>(form, "cboMaKH").SelectedValue = "I30KH";
                // The goods row handed to the pick handler has only Code, MaHang, Name and DVT,
                // all strings. Its Name becomes the line's TenHang2, which the first query after
                // the save reads back as "Tên I30VT1" and "Tên I30VT2".
                var goods = new DataTable();
                foreach (var c in new[] { "Code", "MaHang", "Name", "DVT" }) goods.Columns.Add(c);
                foreach (var (hang, soLuong) in new[] { ("I30VT1", 3), ("I30VT2", 4) })
                {
                    // Editing starts on the last grid row, the add-new row, in the MaBienThe
                    // column. StartEditing returns false when the cell cannot be edited, and the
                    // assert then fails.
                    Assert.True(g.StartEditing(g.Rows.Count - 1, g.Cols.IndexOf("MaBienThe")));
                    // sfBarcode_aaItemSelected is private, so it is reached by reflection and
                    // given the DataRow that Rows.Add returns. A wrong method name would give a
                    // null MethodInfo, and Invoke would then throw NullReferenceException.
                    typeof(S08F_LenhGiaCong).GetMethod("sfBarcode_aaItemSelected", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(form, new object[] { goods.Rows.Add(hang, hang, "Tên " + hang, "KG") });
                    g.FinishEditing();
                    // After FinishEditing the picked line sits just above the add-new row, at
                    // Rows.Count - 2. Quantities 3 and 4 make the header total of 7 checked after
                    // the save.
                    g[g.Rows.Count - 2, "SoLuong"] = soLuong;
                }
                // btnF4 saves. The entity turning to view mode is what ends the wait, and the
                // database checks follow only after that.
                Find<Button>(form, "btnF4").PerformClick();
                WaitFor(() => ((SydaraFormChungTu)form).Entity.IsViewMode);
                // Ordered by the line ID so the names come back in the order the lines were
                // picked.
                Assert.Equal("Tên I30VT1,Tên I30VT2", string.Join(",", Db.FetchTable("SELECT i.TenHang2 FROM S08T_LenhGiaCong_ITEM i JOIN S08T_LenhGiaCong_INFO h ON h.ID1 = i.ID1 WHERE h.MaKH = N'I30KH' ORDER BY i.ID").Rows.Cast<DataRow>().Select(r => r[0])));
                Assert.StartsWith("LGC", Convert.ToString(Db.QueryScalar("SELECT ID2 FROM S08T_LenhGiaCong_INFO WHERE MaKH = N'I30KH'")));
                Assert.Equal(2, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM S08T_LenhGiaCong_ITEM i JOIN S08T_LenhGiaCong_INFO h ON h.ID1 = i.ID1 WHERE h.MaKH = N'I30KH'")));
                // The header carries its type and the lines' total quantity.
                Assert.Equal("LGC 7", Convert.ToString(Db.QueryScalar("SELECT LoaiCT + N' ' + CAST(CAST(TongSL AS int) AS nvarchar(10)) FROM S08T_LenhGiaCong_INFO WHERE MaKH = N'I30KH'")));
                // Lines without groups (Group1..4) show one totals row, not one per group level.
                Assert.Equal(1, Enumerable.Range(g.Rows.Fixed, g.Rows.Count - g.Rows.Fixed).Count(r => g.Rows[r].IsNode));

                // btnESC closes the form. Application.OpenForms drops a form once it has closed,
                // so it must be absent before the using block disposes it.
                Find<Button>(form, "btnESC").PerformClick();
                Assert.DoesNotContain(form, Application.OpenForms.Cast<Form>());
            }
        }

        // A quotation's line grid takes its shipped layout, its goods column gives the price list's
        // handler the goods list (g.FindCombo("MaBienThe")), and the save's reset of the lines (its
        // background task accepts them) rebuilds the grid's rows on the grid's own thread.
        [Fact]
        public void AQuotationWithTwoLinesSavesFromItsLaidOutGrid()
        {
            Login();
            Db.ExecNonQuery("INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsKH) VALUES (N'I25KH', N'Khách báo giá', 1, 1)");
            Db.ExecNonQuery("INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'I25VT1', N'Gỗ', N'KG'), (N'I25VT2', N'Đinh', N'KG')");
            // Only the price list header I25BG is written, with no S00T_DMGiaBan_Item rows, so the
            // lines' prices are the ones set on them below.
            Db.ExecNonQuery("INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung) VALUES (N'I25BG', N'Bảng giá báo giá', 1, 1)");
            using (var form = (SydaraFormChungTu)Open(typeof(S09F_PhieuBaoGia)))
            {
                var g = Find<AdaGrid>(form, "g");
                // The layout is checked before any edit: MaBienThe and ThanhTien are shown, ID1
                // and STCK are hidden. The goods combo's DataSource must already hold I25VT1,
                // inserted above.
                Assert.True(g.Cols["MaBienThe"].Visible && g.Cols["ThanhTien"].Visible);
                Assert.False(g.Cols["ID1"].Visible || g.Cols["STCK"].Visible);
                Assert.Contains(g.FindCombo("MaBienThe").DataSource.Rows.Cast<DataRow>(), r => Equals(r["Code"], "I25VT1"));

                Find<SydaraComboBox>(form, "cboMaKH").SelectedValue = "I25KH";
                Find<SydaraComboBox>(form, "cboMaBG").SelectedValue = "I25BG";
                foreach (var hang in new[] { "I25VT1", "I25VT2" })
                {
                    // Lines go straight into the bound table, bypassing the cell editors and their
                    // handlers. That is why ThanhTien is set by hand as 2 × 1,000 = 2,000 for each
                    // line.
                    var row = g.Table.NewRow();
                    row["MaHang"] = row["MaBienThe"] = hang;
                    row["SoLuong"] = 2; row["DonGia"] = 1000; row["ThanhTien"] = 2000;
                    g.Table.Rows.Add(row);
                }
                // ui is the id of the test thread, which also created the form.
                int ui = System.Threading.Thread.CurrentThread.ManagedThreadId;
                bool offThread = false;
                // The |= keeps offThread true once any AfterDataRefresh ran on another thread,
                // even if later refreshes come back on the test thread.
                g.AfterDataRefresh += (s, e) => offThread |= System.Threading.Thread.CurrentThread.ManagedThreadId != ui;
                Find<Button>(form, "btnF4").PerformClick();
                // WaitFor pumps messages while it waits, which any work posted back to this thread
                // needs in order to run before the flag is checked.
                WaitFor(() => form.Entity.IsViewMode);
                Assert.False(offThread, "the lines' reset is taken on the grid's thread");
                Assert.Equal(2, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM S09T_HopDong_ITEM i JOIN S09T_HopDong_INFO h ON h.ID1 = i.ID1 WHERE h.MaKH = N'I25KH'")));
            }
        }

        // A contract settlement for a customer with an old debt of 500,000, TP1 4 ×
        // 150,000 and TP2 1 × 180,000 less 5 % (9,000) saves the customer's name, the old debt and
        // 771,000 + 500,000 payable; the line grid draws on after each goods pick, and each line keeps its goods name.
        [Fact]
        public void AContractSettlementSavesTheCustomerAndTheAmountPayable()
        {
            Login();
            Db.ExecNonQuery("INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsKH, SuDung) VALUES (N'I53KH', N'Khách I53', 1, 1, 1)");
            // An opening balance of 500,000 under PhaiThu. It comes back as NoCu and is added into
            // TongTienPhaiTra.
            Db.ExecNonQuery("INSERT INTO S00T_DKCongNoCT (MaKH, LoaiCN, SoTien) VALUES (N'I53KH', N'PhaiThu', 500000)");
            Db.ExecNonQuery("INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'I53K', N'Kho I53')");
            Db.ExecNonQuery("INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung) VALUES (N'I53BG', N'Bảng giá I53', 1, 1)");
            using (var form = (SydaraFormChungTu)Open(typeof(S08F_PhieuQuyetToan)))
            {
                var g = Find<AdaGrid>(form, "g");
                Find<SydaraComboBox>(form, "cboMaKH").SelectedValue = "I53KH";
                // Waits until the combo exposes the chosen customer's row before the price list
                // and warehouse are set.
                WaitFor(() => Find<SydaraComboBox>(form, "cboMaKH").SelectedRow != null);
                Find<SydaraComboBox>(form, "cboMaBG").SelectedValue = "I53BG";
                Find<SydaraComboBox>(form, "cboMaKho").SelectedValue = "I53K";
                // Fetched once and reused for both lines.
                var pick = typeof(S08F_PhieuQuyetToan).GetMethod("sfBarcode_aaItemSelected", BindingFlags.NonPublic | BindingFlags.Instance);
                var goods = new DataTable();
                // Rows.Add fills columns in the order they were added: Code, MaHang, Name, DVT, an
                // empty MaBarCode, then GiaBanSi. GiaBanSi is typed double so the price arrives as
                // a number.
                foreach (var c in new[] { "Code", "MaHang", "Name", "DVT", "MaBarCode" }) goods.Columns.Add(c);
                goods.Columns.Add("GiaBanSi", typeof(double));
                // Each tuple gives a goods code, its price, the column edited after the pick and
                // the text typed there. TP1 gets SoLuong 4: 4 × 150,000 = 600,000. TP2 gets CK 5:
                // 180,000 − 9,000 = 171,000. Together that is 771,000, and with NoCu 500,000 the
                // payable is 1,271,000.
                foreach (var (hang, gia, col, value) in new[] { ("I53TP1", 150000d, "SoLuong", "4"), ("I53TP2", 180000d, "CK", "5") })
                {
                    Assert.True(g.StartEditing(g.Rows.Count - 1, g.Cols.IndexOf("MaBienThe")));
                    pick.Invoke(form, new object[] { goods.Rows.Add(hang, hang, hang, "CAI", "", gia) });
                    // Checked right after the pick, before FinishEditing closes the goods cell.
                    Assert.True(g.Redraw, "the lines are drawn while they are typed");
                    g.FinishEditing();
                    // The second edit goes through the editor's text, as typing would, on the line
                    // just picked at Rows.Count - 2. FinishEditing must return true, meaning the
                    // typed value was taken.
                    Assert.True(g.StartEditing(g.Rows.Count - 2, g.Cols.IndexOf(col)));
                    g.Editor.Text = value;
                    Assert.True(g.FinishEditing());
                }
                Find<Button>(form, "btnF4").PerformClick();
                WaitFor(() => form.Entity.IsViewMode);
                // Rows[0] throws IndexOutOfRangeException if no header was saved for I53KH.
                var info = Db.FetchTable("SELECT TenKH, NoCu, TongTien, TongTienPhaiTra FROM S08T_PhieuQuyetToan_INFO WHERE MaKH = N'I53KH'").Rows[0];
                Assert.Equal(("Khách I53", 500000m, 771000m, 1271000m), (info["TenKH"], Convert.ToDecimal(info["NoCu"]), Convert.ToDecimal(info["TongTien"]), Convert.ToDecimal(info["TongTienPhaiTra"])));
                // The goods rows used the code as Name, so each TenHang2 reads back as its code.
                Assert.Equal("I53TP1,I53TP2", string.Join(",", Db.FetchTable("SELECT i.TenHang2 FROM S08T_PhieuQuyetToan_ITEM i INNER JOIN S08T_PhieuQuyetToan_INFO a ON a.ID1 = i.ID1 WHERE a.MaKH = N'I53KH' ORDER BY i.ID").Rows.Cast<DataRow>().Select(r => r[0])));
            }
        }

        // A contract settlement of TP1 4 × 150,000 and TP2 1 × 180,000 less 5 % (9,000) and a
        // second 10 % (17,100) saves 753,900: the second discount comes off the total too.
        [Fact]
        public void AContractSettlementTotalTakesOffTheSecondDiscount()
        {
            Login();
            Db.ExecNonQuery("INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsKH, SuDung) VALUES (N'IB3KH', N'Khách IB3', 1, 1, 1)");
            Db.ExecNonQuery("INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'IB3K', N'Kho IB3')");
            Db.ExecNonQuery("INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung) VALUES (N'IB3BG', N'Bảng giá IB3', 1, 1)");
            using (var form = (SydaraFormChungTu)Open(typeof(S08F_PhieuQuyetToan)))
            {
                var g = Find<AdaGrid>(form, "g");
                Find<SydaraComboBox>(form, "cboMaKH").SelectedValue = "IB3KH";
                WaitFor(() => Find<SydaraComboBox>(form, "cboMaKH").SelectedRow != null);
                Find<SydaraComboBox>(form, "cboMaBG").SelectedValue = "IB3BG";
                Find<SydaraComboBox>(form, "cboMaKho").SelectedValue = "IB3K";
                var pick = typeof(S08F_PhieuQuyetToan).GetMethod("sfBarcode_aaItemSelected", BindingFlags.NonPublic | BindingFlags.Instance);
                var goods = new DataTable();
                foreach (var c in new[] { "Code", "MaHang", "Name", "DVT", "MaBarCode" }) goods.Columns.Add(c);
                goods.Columns.Add("GiaBanSi", typeof(double));
                // ck2 is the second discount per line, 0 on TP1 and 10 on TP2. TP2: 180,000 less 5
                // % is 171,000, and less 10 % of that (17,100) is 153,900. Adding TP1's 600,000
                // gives 753,900.
                foreach (var (hang, gia, col, value, ck2) in new[] { ("IB3TP1", 150000d, "SoLuong", "4", 0), ("IB3TP2", 180000d, "CK", "5", 10) })
                {
                    Assert.True(g.StartEditing(g.Rows.Count - 1, g.Cols.IndexOf("MaBienThe")));
                    pick.Invoke(form, new object[] { goods.Rows.Add(hang, hang, hang, "CAI", "", gia) });
                    g.FinishEditing();
                    // CK2 is written into the line before the CK or SoLuong edit, so the
                    // recalculation that edit sets off already has the second discount.
                    g[g.Rows.Count - 2, "CK2"] = ck2;
                    Assert.True(g.StartEditing(g.Rows.Count - 2, g.Cols.IndexOf(col)));
                    g.Editor.Text = value;
                    Assert.True(g.FinishEditing());
                }
                Find<Button>(form, "btnF4").PerformClick();
                WaitFor(() => form.Entity.IsViewMode);
                Assert.Equal(753900m, Convert.ToDecimal(Db.QueryScalar("SELECT TongTien FROM S08T_PhieuQuyetToan_INFO WHERE MaKH = N'IB3KH'")));
            }
        }

        // A retail settlement takes the customer's default delivery address, and a line
        // picked in its goods cell keeps its goods name.
        [Fact]
        public void ARetailSettlementKeepsTheDeliveryAddressAndTheGoodsName()
        {
            Login();
            // One batch writes the customer, its address flagged IsDefault 1, the warehouse and
            // the price list.
            Db.ExecNonQuery(@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsKH, SuDung) VALUES (N'I56KH', N'Khách I56', 1, 1, 1);
INSERT INTO S00T_DSDiaChi (ObjectID, AdressName, IsDefault) VALUES (N'I56KH', N'Kho I56 lô 9', 1);
INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'I56KQ', N'Kho I56');
INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung) VALUES (N'I56BG', N'Bảng giá I56', 1, 1);");
            using (var form = (SydaraFormChungTu)Open(typeof(S08F_PhieuQuyetToanLe)))
            {
                var g = Find<AdaGrid>(form, "g");
                Find<SydaraComboBox>(form, "cboMaKH").SelectedValue = "I56KH";
                WaitFor(() => Find<SydaraComboBox>(form, "cboMaKH").SelectedRow != null);
                Find<SydaraComboBox>(form, "cboMaBG").SelectedValue = "I56BG";
                Find<SydaraComboBox>(form, "cboMaKho").SelectedValue = "I56KQ";
                var goods = new DataTable();
                foreach (var c in new[] { "Code", "MaHang", "Name", "DVT", "MaBarCode" }) goods.Columns.Add(c);
                goods.Columns.Add("GiaBanSi", typeof(double));
                Assert.True(g.StartEditing(g.Rows.Count - 1, g.Cols.IndexOf("MaBienThe")));
                typeof(S08F_PhieuQuyetToanLe).GetMethod("sfBarcode_aaItemSelected", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { goods.Rows.Add("I56TP", "I56TP", "Hàng I56", "CAI", "", 150000d) });
                g.FinishEditing();
                Find<Button>(form, "btnF4").PerformClick();
                WaitFor(() => form.Entity.IsViewMode);
                // The single line joined to its header carries both the header's DcGiaoHang and
                // the line's TenHang2.
                var line = Db.FetchTable("SELECT a.DcGiaoHang, i.TenHang2 FROM S08T_PhieuQuyetToan_ITEM i JOIN S08T_PhieuQuyetToan_INFO a ON a.ID1 = i.ID1 WHERE a.MaKH = N'I56KH'").Rows[0];
                Assert.Equal(("Kho I56 lô 9", "Hàng I56"), (line[0], line[1]));
            }
        }

        // A retail settlement for a customer without a price list of their own is on the
        // default wholesale list: its price list box shows and offers that list under its own name,
        // a line picked in the goods cell and one from "Chọn nhiều mã hàng" take that list's prices,
        // and the voucher stores it (the box offered only retail lists, showed the wholesale code
        // under the retail list's name, and the cell priced from the retail list).
        [Fact]
        public void ARetailSettlementPricesItsLinesFromTheListInItsBox()
        {
            Login();
            // MaBGMacDinh is first cleared on every existing price list. After that, only I61SI
            // (LoaiBG 0) and I61LE (LoaiBG 1) are flagged, and I61LE2 is not. Each list prices
            // both goods differently, so saved prices of 120,000 and 4,000 can only come from
            // I61SI.
            Db.ExecNonQuery(@"UPDATE S00T_DMGiaBan_Info SET MaBGMacDinh = 0;
INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsKH, SuDung) VALUES (N'I61KH', N'Khách I61', 1, 1, 1);
INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'I61K', N'Kho I61');
INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT, SuDung) VALUES (N'I61TP', N'Bàn I61', N'CAI', 1), (N'I61VT', N'Gỗ I61', N'CAI', 1);
INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung, MaBGMacDinh) VALUES (N'I61SI', N'Giá sỉ I61', N'0', 1, 1), (N'I61LE', N'Giá lẻ I61', N'1', 1, 1), (N'I61LE2', N'Giá lẻ 2 I61', N'1', 1, 0);
INSERT INTO S00T_DMGiaBan_Item (MaBG, MaHang, MaHangPrimary, MaDVT, Gia1) VALUES
 (N'I61SI', N'I61TP', N'I61TP', N'CAI', 120000), (N'I61SI', N'I61VT', N'I61VT', N'CAI', 4000),
 (N'I61LE', N'I61TP', N'I61TP', N'CAI', 150000), (N'I61LE', N'I61VT', N'I61VT', N'CAI', 5000),
 (N'I61LE2', N'I61TP', N'I61TP', N'CAI', 160000), (N'I61LE2', N'I61VT', N'I61VT', N'CAI', 5500);");
            // The collection is emptied and Sync is called only after the inserts above, so it
            // runs against the price rows just written.
            EvteRo.DataSync.SyncGiaInfo.Self.Collection.DeleteAll();
            EvteRo.DataSync.SyncGiaInfo.Self.Sync(null);
            using (var form = (SydaraFormChungTu)Open(typeof(S08F_PhieuQuyetToanLe)))
            {
                var g = Find<AdaGrid>(form, "g");
                var box = Find<SydaraComboBox>(form, "cboMaBG");
                Find<SydaraComboBox>(form, "cboMaKH").SelectedValue = "I61KH";
                // Waits on both the customer's row and the price list box showing I61SI, since the
                // box is filled from the customer pick.
                WaitFor(() => Find<SydaraComboBox>(form, "cboMaKH").SelectedRow != null && box.SelectedValue == "I61SI");
                Find<SydaraComboBox>(form, "cboMaKho").SelectedValue = "I61K";
                Assert.Equal(("I61SI", "Giá sỉ I61"), (box.SelectedValue, box.SelectedName));
                // The box's DataSource is read as a DataTable; an offered list is found by its
                // Code column.
                Assert.Contains(((DataTable)box.DataSource).Rows.Cast<DataRow>(), r => Equals(r["Code"], "I61SI"));

                // The goods cell: its list as the grid loads it, the row picked as a click on it picks it.
                Assert.True(g.StartEditing(g.Rows.Count - 1, g.Cols.IndexOf("MaBienThe")));
                // The goods cell's editor is the column's FlatGridComboEditor. LoadData(true)
                // fills its DataSource, and OnSelectedItem takes the I61TP row. Single throws if
                // that code is missing or listed twice.
                var cell = (FlatGridComboEditor)g.Cols["MaBienThe"].Editor;
                cell.LoadData(true);
                cell.OnSelectedItem(cell.DataSource.Rows.Cast<DataRow>().Single(r => Equals(r["Code"], "I61TP")));
                g.FinishEditing();
                // "Chọn nhiều mã hàng": its dialog, with I61VT ticked and taken.
                form.BeginInvoke((MethodInvoker)(() =>
                {
                    // Runs from the delegate queued with BeginInvoke just above, once a message
                    // loop pumps it. The test relies on that loop being the dialog opened by
                    // btnChonMaHang_Click. Single throws unless exactly one FormSearchMaHang is
                    // open.
                    var dialog = Application.OpenForms.OfType<EvteRo.BanHang.FormSearchMaHang>().Single();
                    var list = (DataTable)((FlatGrid)dialog.Controls.Find("g", true).First()).DataSource;
                    // Sets Chon on the I61VT row of the dialog's grid table, then presses
                    // btnChonCT.
                    list.Rows.Cast<DataRow>().Single(r => Equals(r["Code"], "I61VT"))["Chon"] = true;
                    ((Button)dialog.Controls.Find("btnChonCT", true).First()).PerformClick();
                }));
                // Invoked only after the delegate is queued, so the delegate is already waiting
                // when the dialog starts pumping messages.
                typeof(S08F_PhieuQuyetToanLe).GetMethod("btnChonMaHang_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { null, EventArgs.Empty });
                // Rows whose MaBienThe is DBNull are left as they are. Every picked line gets
                // quantity 1, so its amount equals its price.
                foreach (DataRow line in g.Table.Rows.Cast<DataRow>().Where(r => !(r["MaBienThe"] is DBNull)))
                    line["SoLuong"] = 1;

                Find<Button>(form, "btnF4").PerformClick();
                WaitFor(() => form.Entity.IsViewMode);
                Assert.Equal("I61SI", Db.QueryScalar("SELECT MaBG FROM S08T_PhieuQuyetToan_INFO WHERE MaKH = N'I61KH'"));
                // Ordered by MaHang, so I61TP comes before I61VT. ToString("0") prints the decimal
                // without fractional digits, for example 120000.
                Assert.Equal("I61TP 120000, I61VT 4000", string.Join(", ", Db.FetchTable("SELECT i.MaHang, i.GiaBan FROM S08T_PhieuQuyetToan_ITEM i JOIN S08T_PhieuQuyetToan_INFO a ON a.ID1 = i.ID1 WHERE a.MaKH = N'I61KH' ORDER BY i.MaHang")
                    .Rows.Cast<DataRow>().Select(r => r[0] + " " + Convert.ToDecimal(r[1]).ToString("0"))));
            }
        }

        // An issue from an outsourcing order (its lines taken as "Tìm lệnh gia công" takes
        // them) saves with its counter's number, though its number box takes no typing.
        [Fact]
        public void AnIssueFromAnOutsourcingOrderSavesWithItsCountersNumber()
        {
            Login();
            // The order I56L is written directly, with lines of 15 KG of I56A and 20 CAI of I56B
            // in warehouse I56K, rather than built through its form.
            Db.ExecNonQuery(@"INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'I56K', N'Kho I56');
INSERT INTO S08T_LenhGiaCong_INFO (ID1, ID2, LoaiCT, NgayLap, NgayHT, MaKho, Huy) VALUES (N'I56L', N'I56LGC', N'LGC', GETDATE(), GETDATE(), N'I56K', 0);
INSERT INTO S08T_LenhGiaCong_ITEM (ID1, MaHang, MaBienThe, MaDVT, MaKho, SoLuong, Huy) VALUES (N'I56L', N'I56A', N'I56A', N'KG', N'I56K', 15, 0), (N'I56L', N'I56B', N'I56B', N'CAI', N'I56K', 20, 0);");
            using (var form = (S08F_PXKTuLGC)Open(typeof(S08F_PXKTuLGC)))
            {
                // FromLGC is given empty strings for its first two arguments and the order's ID1.
                form.FromLGC("", "", "I56L");
                Find<SydaraComboBox>(form, "cboKhoXuat").SelectedValue = "I56K";
                Find<Button>(form, "btnF4").PerformClick();
                WaitFor(() => form.Entity.IsViewMode);
                // ID1Ref ties each saved line back to I56L. Ordering by ID gives the quantities in
                // the order 15, 20.
                var saved = Db.FetchTable("SELECT a.ID2, i.SoLuong FROM S08T_PhieuNXCFLGC_ITEM i JOIN S08T_PhieuNXCFLGC_INFO a ON a.ID1 = i.ID1 WHERE i.ID1Ref = N'I56L' ORDER BY i.ID").Rows.Cast<DataRow>();
                Assert.Equal(new[] { 15m, 20m }, saved.Select(r => Convert.ToDecimal(r["SoLuong"])));
                // The join repeats the header's ID2 on every line, and Assert.All checks each one.
                Assert.All(saved, r => Assert.StartsWith("XGC", Convert.ToString(r["ID2"])));
            }
        }

        // The site receipt names its goods in TenHang2, a line picked in its goods cell
        // as well as a line of its Excel import ("Lưu" of the import form) from a sheet made from the
        // program's own template, which has a TenHang column.
        [Fact]
        public void ASiteReceiptNamesItsTypedAndImportedGoods()
        {
            Login();
            Db.ExecNonQuery("INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'I53H1', N'Hàng I53 một', N'CAI'), (N'I53H2', N'Hàng I53 hai', N'CAI')");
            // The exported copy of the template is deleted before the form opens, so this run does
            // not start from a copy already in place.
            File.Delete(PrineVo.ImportExport.ExportUtils.GetDestFile("Nhap_NhapXuatKho.xlsx"));
            using (var form = (SydaraFormChungTu)Open(typeof(S08F_PNKCongTrinh)))
            {
                var g = Find<AdaGrid>(form, "g");
                var goods = new DataTable();
                // This goods table gives GiaBanSi as a plain column, and the pick passes 0 for it.
                foreach (var c in new[] { "Code", "MaHang", "Name", "DVT", "GiaBanSi" }) goods.Columns.Add(c);
                Assert.True(g.StartEditing(g.Rows.Count - 1, g.Cols.IndexOf("MaBienThe")));
                typeof(S08F_PNKCongTrinh).GetMethod("sfBarcode_aaItemSelected", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { goods.Rows.Add("I53H1", "I53H1", "Hàng I53 một", "CAI", 0) });
                g.FinishEditing();
                string file = Path.Combine(Path.GetTempPath(), "i53-site-" + Guid.NewGuid().ToString("N") + ".xlsx"); // a new file: no mapping saved for it
                // The copy is taken from the template shipped under BaoCao\Excels next to the test
                // binaries. The third argument lets File.Copy overwrite.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BaoCao", "Excels", "Nhap_NhapXuatKho.xlsx"), file, true);
                using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(file)))
                {
                    // Row 3 gets MaHang, TenHang and SoLuong 3. MaDVT, DonGia and GhiChu stay
                    // empty.
                    var ws = package.Workbook.Worksheets[1]; // MaHang | TenHang | MaDVT | SoLuong | DonGia | GhiChu
                    ws.Cells[3, 1].Value = "I53H2"; ws.Cells[3, 2].Value = "Hàng I53 hai"; ws.Cells[3, 4].Value = 3;
                    package.Save();
                }
                // btnF7_Click is invoked directly; Single on the next line then requires exactly
                // one SydaraFormImport to be open.
                typeof(S08F_PNKCongTrinh).GetMethod("btnF7_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                var import = Application.OpenForms.OfType<TalriRo.Forms.SydaraFormImport>().Single();
                Find<SydaraTextBox>(import, "txtDuongDan").Text = file;
                // The sheet list comes from XlsxReader.GetTableSheet, and the using block disposes
                // the reader before the import runs. SelectFirstItem picks the first sheet.
                using (var xr = new ValvaTix.XlsxReader(file)) Find<SydaraComboBox>(import, "cboSheet").DataSource = xr.GetTableSheet();
                Find<SydaraComboBox>(import, "cboSheet").SelectFirstItem();
                // btnThucHien_Click runs before btnImport_Click, the order the array gives them.
                foreach (var click in new[] { "btnThucHien_Click", "btnImport_Click" })
                    import.GetType().GetMethod(click, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(import, new object[] { null, EventArgs.Empty });
                // Deleted rows are filtered out first, since reading a field of a deleted DataRow
                // throws DeletedRowInaccessibleException. Only I53 lines are kept, in table order:
                // the picked line, then the imported one.
                var names = g.Table.Rows.Cast<DataRow>().Where(l => l.RowState != DataRowState.Deleted && Convert.ToString(l["MaHang"]).StartsWith("I53"));
                Assert.Equal(new[] { "Hàng I53 một", "Hàng I53 hai" }, names.Select(l => Convert.ToString(l["TenHang2"])).ToArray());
                File.Delete(file);
            }
        }

        // "Sao chép" on a settlement of its list (B.kê Quyết toán có hợp đồng) opens a new settlement
        // with its lines, so Lưu adds a second one and the first keeps its number (it was opened for edit).
        [Fact]
        public void ACopiedSettlementSavesAsANewOne()
        {
            Login();
            // The original settlement PQT-I95 is written directly, with one line of 3 × 500,000 =
            // 1,500,000 and KhoaSo 0.
            Db.ExecNonQuery(@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsKH, SuDung) VALUES (N'I95KH', N'Khách I95', 1, 1, 1);
INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'I95K', N'Kho I95'); INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung) VALUES (N'I95BG', N'Bảng giá I95', 1, 1);
INSERT INTO S08T_PhieuQuyetToan_INFO (ID1, ID2, LoaiCT, SiLe, NgayLap, NgayHT, MaKH, TenKH, MaKho, MaBG, TienHang, TongTien, TongTienPhaiTra, Huy, KhoaSo) VALUES
 (N'I95PQT', N'PQT-I95', N'PQT', 0, GETDATE(), GETDATE(), N'I95KH', N'Khách I95', N'I95K', N'I95BG', 1500000, 1500000, 1500000, 0, 0);
INSERT INTO S08T_PhieuQuyetToan_ITEM (ID1, RowOrder, MaHang, MaBienThe, TenHang2, MaDVT, MaKho, SoLuong, DonGia, GiaBan, TienHang, ThanhTien, Huy) VALUES
 (N'I95PQT', 1, N'I95TP', N'I95TP', N'I95TP', N'CAI', N'I95K', 3, 500000, 500000, 1500000, 1500000, 0)");
            // The list grid holds only ID1 and ID2, the columns the copy is handed.
            var list = new DataTable();
            list.Columns.Add("ID1"); list.Columns.Add("ID2");
            list.Rows.Add("I95PQT", "PQT-I95");
            var grid = new AdaGrid { DataSource = list };
            // Rows.Fixed is the first data row, so the grid's current row is the one settlement in
            // the list.
            grid.Row = grid.Rows.Fixed;
            var copy = typeof(EvteRo.PosGiaCong.BkPqtLoader).GetMethod("OnCopyForm", BindingFlags.NonPublic | BindingFlags.Instance);
            // OnCopyForm is private and is called on a new BkPqtLoader with an ActionArgs carrying
            // the grid. Its result must be a SydaraFormChungTu.
            using (var form = (SydaraFormChungTu)copy.Invoke(new EvteRo.PosGiaCong.BkPqtLoader(), new object[] { new ActionArgs { g = grid } }))
            {
                form.Show();
                // Waits for the copied lines to land in dtItem before saving.
                WaitFor(() => form.Entity.dtItem?.Rows.Count > 0);
                Find<Button>(form, "btnF4").PerformClick();
                WaitFor(() => form.Entity.IsViewMode);
            }
            // Grouping by ID2 and keeping only PQT-I95 shows the original still has its one line.
            // "PQT-I95 1" would not match if the save had written onto it.
            Assert.Equal("PQT-I95 1", string.Join(", ", Db.FetchTable("SELECT a.ID2, COUNT(i.ID) FROM S08T_PhieuQuyetToan_INFO a LEFT JOIN S08T_PhieuQuyetToan_ITEM i ON i.ID1 = a.ID1 WHERE a.MaKH = N'I95KH' GROUP BY a.ID2 ORDER BY a.ID2").Rows.Cast<DataRow>().Where(r => Equals(r[0], "PQT-I95")).Select(r => r[0] + " " + r[1])));
            // Two headers for the customer: the original and the saved copy.
            Assert.Equal(2, Db.FetchTable("SELECT ID1 FROM S08T_PhieuQuyetToan_INFO WHERE MaKH = N'I95KH'").Rows.Count);
        }

        // A new contract opens in its new mode with a header row to fill, as the quotation does.
        [Fact]
        public void ANewContractOpensInItsNewMode()
        {
            Login();
            using (var form = (SydaraFormChungTu)Open(typeof(S09F_PhieuHopDong)))
            {
                // The header table must hold exactly one row to fill in new mode.
                Assert.True(form.Entity.IsNewMode);
                Assert.Equal(1, form.Entity.dtInfo.Rows.Count);
            }
        }

        // An issue sheet's empty header cell leaves the item-code column on its "Mã đá" column.
        [Fact]
        public void AnIssueSheetsItemCodeColumnIsItsMaDaColumn()
        {
            // A temporary workbook under a random name, deleted after the parse.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(file)))
            {
                package.Workbook.Worksheets.Add("PXK").Cells["A1"].LoadFromArrays(new[] { new object[] { "STT", "Mã đá", "Tên hàng", "", "ĐVT", "Ghi chú" } });
                package.Save();
            }
            using (var reader = new ValvaTix.XlsxReader(file))
                Assert.Equal(2, ColPXK.Parse(reader).MaHang);
            File.Delete(file);
        }

        // A price list picked on a new contract prices its unpriced line, and the line's discount
        // and amount follow that price: 2 × 50,000 less 10 % = 90,000.
        [Fact]
        public void APriceListPricesANewContractsLineAndItsAmount()
        {
            Login();
            Db.ExecNonQuery(@"INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT, SuDung) VALUES (N'M64H', N'Đá M64', N'M2', 1);
INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung) VALUES (N'M64BG', N'Giá M64', N'0', 1);
INSERT INTO S00T_DMGiaBan_Item (MaBG, MaHang, MaHangPrimary, MaDVT, Gia1) VALUES (N'M64BG', N'M64H', N'M64H', N'M2', 50000)");
            using (var form = Open(typeof(S09F_PhieuHopDong)))
            {
                var g = Find<AdaGrid>(form, "g");
                var line = g.Table.NewRow();
                // DonGia 0 leaves the line unpriced, and CK 10 is its discount in percent.
                line["MaHang"] = "M64H"; line["MaBienThe"] = "M64H"; line["SoLuong"] = 2; line["DonGia"] = 0; line["CK"] = 10;
                g.Table.Rows.Add(line);
                Find<SydaraComboBox>(form, "cboMaBG").SelectedValue = "M64BG";
                // Lets messages queued by the SelectedValue change run before the handler is
                // invoked directly.
                Application.DoEvents();
                // cboMaBG_aaItemChanged is private and called with a null sender. The expected
                // amount is 2 × 50,000 = 100,000, less 10 % (10,000), which is 90,000.
                typeof(S09F_PhieuHopDong).GetMethod("cboMaBG_aaItemChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                Assert.Equal(90000d, Convert.ToDouble(line["ThanhTien"]));
            }
        }

        // A document link saved again after its parent's links were cancelled (Delete) is in force
        // again, as the issue from a processing order links its invoice.
        [Fact]
        public void ALinkSavedAgainAfterItsParentsLinksWereCancelledIsInForce()
        {
            Login();
            // All three calls share one DbExecutor and one transaction, committed once at the end.
            using (var db = new WelteRex.DbExecutor())
            {
                db.BeginTransaction();
                // Save, Delete by the child ID M65PX, then the same Save again. The later Save
                // must leave the link in force.
                TalriRo.DataFuncs.LinkChungTu.Save(db, "XGC", "M65PX", "PX-M65", "XHH", "M65HD", "HD-M65");
                TalriRo.DataFuncs.LinkChungTu.Delete(db, "M65PX");
                TalriRo.DataFuncs.LinkChungTu.Save(db, "XGC", "M65PX", "PX-M65", "XHH", "M65HD", "HD-M65");
                db.Commit();
            }
            // Huy is read back as a boxed bool and compared with false.
            Assert.Equal(false, Db.QueryScalar("SELECT Huy FROM S00T_LinkChungTu WHERE TID1 = N'M65PX' AND FID1 = N'M65HD'"));
        }

        // A settlement sheet's mass group ("Khối lượng") puts the actual m² column under it.
        [Fact]
        public void ASettlementSheetsMassGroupPutsItsAreaColumn()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(file)))
            {
                var sheet = package.Workbook.Worksheets.Add("PQT");
                // Row 1 has "Khối lượng" in C with an empty header in D, and row 3 holds
                // KhoiLuongM2 in D.
                sheet.Cells["A1"].LoadFromArrays(new[] { new object[] { "STT", "Mã hàng", "Khối lượng", "", "Ghi chú" } });
                sheet.Cells["D3"].Value = "KhoiLuongM2";
                package.Save();
            }
            using (var reader = new ValvaTix.XlsxReader(file))
                Assert.Equal(4, ColPQuyetToan.Parse(reader).SoLuongM2);
            File.Delete(file);
        }

        // A quotation line whose total a helper rebuilt (as after a component price) still follows
        // its quantity: 3 × 1,000 = 3,000.
        [Fact]
        public void AQuotationLineRebuiltByAHelperFollowsItsQuantity()
        {
            Login();
            using (var form = Open(typeof(S09F_PhieuBaoGia)))
            {
                var g = Find<AdaGrid>(form, "g");
                var line = g.Table.NewRow();
                // Starts at 2 × 1,000 with ThanhTien 0 and no discount.
                line["MaHang"] = line["MaBienThe"] = "M81H"; line["SoLuong"] = 2; line["DonGia"] = 1000; line["CK"] = 0; line["TienCK"] = 0; line["ThanhTien"] = 0; line["STTien"] = false;
                g.Table.Rows.Add(line);
                // Grid rows include the fixed header rows, so the line's grid row is found by
                // matching its DataRow rather than by its table index.
                g.Row = Enumerable.Range(g.Rows.Fixed, g.Rows.Count - g.Rows.Fixed).First(r => g.GetDataRow(r) == line);
                // CapNhatThanhTienRow is private and runs on the grid's current row set just
                // above, before the quantity changes.
                typeof(S09F_PhieuBaoGia).GetMethod("CapNhatThanhTienRow", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
                g[g.Row, "SoLuong"] = 3;
                // The handler gets the row and the SoLuong column index, as an edit in that cell
                // would pass them. The expected amount is 3 × 1,000 = 3,000.
                typeof(S09F_PhieuBaoGia).GetMethod("g_AfterEdit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { g, new C1.Win.C1FlexGrid.RowColEventArgs(g.Row, g.Cols.IndexOf("SoLuong")) });
                Assert.Equal(3000d, Convert.ToDouble(line["ThanhTien"]));
            }
        }

        // A code-change slip's issue volume counts its pieces, as its receipt side does: 3 pieces
        // of 2000 × 500 × 20 mm are 0.06 m³.
        [Fact]
        public void ACodeChangeSlipsIssueVolumeCountsItsPieces()
        {
            Login();
            // GCCM is called with an empty string and returns the form, which is shown here rather
            // than through Open.
            using (var form = EvteRo.Pos_Kho.S01F_PhieuCKhoCMa.GCCM(""))
            {
                form.Show();
                // Waits for the line table's columns and a header row, since the line below is
                // built from dtItem's schema.
                WaitFor(() => form.Entity.dtItem?.Columns.Count > 0 && form.Entity.dtInfo?.Rows.Count > 0);
                var g = Find<FlatGrid>(form, "g");
                var line = form.Entity.dtItem.NewRow();
                line["MaHangX"] = "M93H"; line["DoDaiX"] = 2000; line["DoRongX"] = 500; line["DoDayX"] = 20; line["SoLuongCWX"] = 3;
                form.Entity.dtItem.Rows.Add(line);
                // FlatGrid rows are set here from 0, and the new line is the first in dtItem.
                g.Row = 0;
                typeof(EvteRo.Pos_Kho.S01F_PhieuCKhoCMa).GetMethod("g_AfterEdit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { g, new FlatEditEventArgs(0, g.Columns["SoLuongCWX"].Index, "SoLuongCWX") });
                // 2,000 × 500 × 20 mm is 2 m × 0.5 m × 0.02 m = 0.02 m³ per piece, and 3 pieces
                // make 0.06 m³.
                Assert.Equal(0.06, Convert.ToDouble(line["SoLuongM3X"]));
            }
        }

        // An outsourcing order sheet whose last column is its "Ghi chú" maps the notes to that column.
        [Fact]
        public void AnOrderSheetsLastColumnIsScanned()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(file)))
            {
                package.Workbook.Worksheets.Add("LGC").Cells["A1"].LoadFromArrays(new[] { new object[] { "STT", "Mã HH", "Tên VT", "ĐVT", "Ghi chú" } });
                package.Save();
            }
            // Five header cells with "Ghi chú" last, counted from 1, give GhiChu 5.
            using (var reader = new ValvaTix.XlsxReader(file))
                Assert.Equal(5, ColLenhGiaCong.Parse(reader).GhiChu);
            File.Delete(file);
        }

        // An issue from an outsourcing order keeps an amount typed on its line when the quantity
        // changes after it: 2,500 stays, not 3 × 1,000.
        [Fact]
        public void AnIssueLinesTypedAmountStaysWhenItsQuantityChanges()
        {
            Login();
            using (var form = Open(typeof(S08F_PXKTuLGC)))
            {
                var g = Find<AdaGrid>(form, "g");
                var line = g.Table.NewRow();
                // The amount 2,500 is set apart from 2 × 1,000, so a recomputed value would show.
                line["MaHang"] = line["MaBienThe"] = "M80H"; line["SoLuong"] = 2; line["GiaVon"] = 1000; line["ThanhTien"] = 2500;
                g.Table.Rows.Add(line);
                g.Row = Enumerable.Range(g.Rows.Fixed, g.Rows.Count - g.Rows.Fixed).First(r => g.GetDataRow(r) == line);
                var afterEdit = typeof(S08F_PXKTuLGC).GetMethod("g_AfterEdit", BindingFlags.NonPublic | BindingFlags.Instance);
                // The ThanhTien edit is announced first, then the quantity change; the test covers
                // that order.
                afterEdit.Invoke(form, new object[] { g, new C1.Win.C1FlexGrid.RowColEventArgs(g.Row, g.Cols.IndexOf("ThanhTien")) });
                g[g.Row, "SoLuong"] = 3;
                afterEdit.Invoke(form, new object[] { g, new C1.Win.C1FlexGrid.RowColEventArgs(g.Row, g.Cols.IndexOf("SoLuong")) });
                // Recomputing from the quantity would give 3 × 1,000 = 3,000; the typed 2,500 must
                // remain.
                Assert.Equal(2500d, Convert.ToDouble(line["ThanhTien"]));
            }
        }
    }
}
