using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.PosKho;
using EvteRo.PosSanXuat;
using PrineVo;
using PrineVo.Controls;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // The actions of the FlatGrid list and report screens read the grid their screen hands on
    // (ActionArgs), a stock report row opens its stock card, the catalogs asked for by name are
    // registered, the period and edit locks of vouchers, the history window and the SQL console's tree.
    [Collection("StandIn")]
    public class ListReportActionsTests
    {
        static void Start()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
        }

        static void WaitFor(Func<bool> done)
        {
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        // Runs action with each question box it raises answered yes.
        static void AnswerYes(Action action)
        {
            var yes = new Timer { Interval = 200 };
            yes.Tick += (s, e) => { foreach (var box in Application.OpenForms.OfType<FlatMessageBox>().ToList()) box.DialogResult = DialogResult.Yes; };
            yes.Start();
            try { action(); }
            finally { yes.Stop(); }
        }

        static void CloseForms() => AnswerYes(() =>
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                form.Close();
            Application.DoEvents();
        });

        static Form Open(Type loader)
        {
            var form = BaseFormLoader.NewForm(loader, loader.GetCustomAttribute<MenuFormAttribute>());
            form.Show();
            return form;
        }

        // A list's delete (F5) hands the list's ActionArgs to its loader: the production order
        // list cancels the selected order (the question answered yes), an order without lines too.
        [Fact]
        public void AProductionOrderIsDeletedFromItsList()
        {
            Start();
            Db.ExecNonQuery("DELETE FROM S06T_LenhSX_INFO WHERE ID1 = N'J34LSX1'; INSERT INTO S06T_LenhSX_INFO (ID1, ID2, NgayLap, MaTP, SoLuong) VALUES (N'J34LSX1', N'LSX-J34-1', GETDATE(), N'J34TP', 5)");
            var list = (SydaraBangKe)Open(typeof(BkLenhSxLoader));
            list.BtnF6Click();
            WaitFor(() => list.g.ID1 == "J34LSX1");
            Assert.Equal("J34LSX1", ActionArgs.Form(list).Build().ID1List);
            AnswerYes(() => list.Adapter.OnDelete(ActionArgs.Form(list).Build()));
            Assert.Equal(true, Db.QueryReturnTable("SELECT Huy FROM S06T_LenhSX_INFO WHERE ID1 = N'J34LSX1'").Rows[0]["Huy"]);
            CloseForms();
        }

        // The production order list's "Tạo nhập thành phẩm" (behind the free edition's "Mở rộng"), run
        // with the ActionArgs the list builds, opens a finished-goods receipt that its counter NTP numbers at the save
        // and its lines laid out (S01F_PhieuNhapKho_NTP.g); it asked for a typed number, under raw columns.
        [Fact]
        public void AnOrdersFinishedGoodsReceiptHasItsNumberAndLayout()
        {
            Start();
            I18nProvider.LoadAsync();
            WaitFor(() => GridDefDb.DoGetDtFormatInDb("S01F_PhieuNhapKho.g").Any(c => c.Title == "Mã hàng"));
            Db.ExecNonQuery("DELETE FROM S06T_LenhSX_INFO WHERE ID1 = N'I47LSX1'; INSERT INTO S06T_LenhSX_INFO (ID1, ID2, NgayLap, MaTP, MaKhoTP, SoLuong) VALUES (N'I47LSX1', N'LSX-I47-1', GETDATE(), N'I47TP', N'I47K', 10)");
            var list = (SydaraBangKe)Open(typeof(BkLenhSxLoader));
            list.BtnF6Click();
            WaitFor(() => list.g.Table != null && list.g.Table.Select("ID1 = 'I47LSX1'").Length > 0);
            list.g.CurrentCell = list.g.Rows.Cast<DataGridViewRow>().First(r => Equals(list.g.GetDataRow(r.Index)?["ID1"], "I47LSX1")).Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            list.Adapter.Events["Tạo nhập thành phẩm"].Action(ActionArgs.Form(list).Build());
            var receipt = Application.OpenForms.OfType<EvteRo.Pos_Kho.S01F_PhieuNhapKho>().Single();
            WaitFor(() => receipt.Entity.dtItem?.Rows.Count > 0);
            Assert.True(receipt.Entity.IsID2PendingOnSave);
            Assert.Equal("Mã hàng", receipt.g.Columns["MaBienThe"].HeaderText);
            CloseForms();
        }

        static SydaraBaoCao OpenOnHand()
        {
            Db.ExecNonQuery(@"DELETE FROM S00T_DKTonKho WHERE MaHang = N'J34H1';
INSERT INTO S00T_DKTonKho (Nam, MaKho, MaHang, SoLuong, ThanhTien) VALUES (YEAR(GETDATE()), N'J34K', N'J34H1', 7, 70000)");
            var report = (SydaraBaoCao)Open(typeof(BcTonKhoLoader));
            report.ReloadData();
            WaitFor(() => report.g.Table != null && report.g.Table.Select("MaHang = 'J34H1'").Length > 0);
            var row = report.g.Rows.Cast<DataGridViewRow>().First(r => Equals(report.g.GetDataRow(r.Index)?["MaHang"], "J34H1"));
            report.g.CurrentCell = row.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            row.Selected = true;
            return report;
        }

        // The on-hand report's "Tạo phiếu nhập kho" (behind the free edition's "Mở rộng") takes
        // the rows selected in the report screen's grid, handed on in the ActionArgs it builds.
        [Fact]
        public void TheOnHandReportMakesAReceiptFromItsSelectedRow()
        {
            Start();
            var report = OpenOnHand();
            var args = (ActionArgs)typeof(SydaraBaoCao).GetMethod("BuildActionArgs", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(report, null);
            var loader = (BaoCaoLoader)typeof(SydaraBaoCao).GetField("formLoader", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(report);
            loader.Events.Values.Single(e => e.Text == "Tạo phiếu nhập kho").Action(args);
            var receipt = Application.OpenForms.OfType<EvteRo.Pos_Kho.S01F_PhieuNhapKho>().FirstOrDefault();
            Assert.NotNull(receipt);
            var entity = receipt.Entity;
            WaitFor(() => entity.dtItem != null && entity.dtItem.Rows.Count > 0);
            Assert.Equal(new[] { "J34H1" }, entity.dtItem.Rows.Cast<DataRow>().Select(r => r["MaHang"].ToString()).ToArray());
            // Stock on hand (7 at 70,000) gives a positive amount: quantity × unit cost.
            Assert.Equal(70000m, Convert.ToDecimal(entity.dtItem.Rows[0]["ThanhTien"]));
            CloseForms();
        }

        // The receipt and material issue report's "Phiếu xuất" opens the issue of the row's receipt,
        // the voucher whose Field2 holds the receipt's number (it opened the receipt in the issue form).
        [Fact]
        public void TheReceiptAndIssueReportOpensTheRowsIssueVoucher()
        {
            Start();
            Db.ExecNonQuery(@"DELETE FROM S01T_PhieuNXCKho_ITEM WHERE ID1 IN (N'D18PN', N'D18PX'); DELETE FROM S01T_PhieuNXCKho_INFO WHERE ID1 IN (N'D18PN', N'D18PX');
INSERT INTO S01T_PhieuNXCKho_INFO (ID1, ID2, LoaiCT, LoaiNX, NgayLap, KhoNhap, KhoXuat, Field2, Huy) VALUES (N'D18PN', N'NTP-D18', N'NTP', 0, CAST(GETDATE() AS date), N'D18K', NULL, NULL, 0), (N'D18PX', N'XNVL-D18', N'XNVL', 1, CAST(GETDATE() AS date), NULL, N'D18K', N'NTP-D18', 0);
INSERT INTO S01T_PhieuNXCKho_ITEM (ID1, MaHang, MaDVT, SoLuong, DonGia, ThanhTien) VALUES (N'D18PN', N'D18TP', N'CAI', 10, 5000, 50000), (N'D18PX', N'D18NVL', N'KG', 2, 10000, 20000);");
            var report = (SydaraBaoCao)Open(typeof(BcNtpXnvlLoader));
            report.ReloadData();
            WaitFor(() => report.g.Table != null && report.g.Table.Select("ID1 = 'D18PN'").Length > 0);
            report.g.CurrentCell = report.g.Rows.Cast<DataGridViewRow>().First(r => Equals(report.g.GetDataRow(r.Index)?["ID1"], "D18PN")).Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            var args = (ActionArgs)typeof(SydaraBaoCao).GetMethod("BuildActionArgs", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(report, null);
            var def = (PrineVo.Reports.ReportDef)typeof(SydaraBaoCao).GetField("Report", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(report);
            def.ToolbarButtons.Single(b => b.Name == "btnPhieuXuatNVL").Action(args);
            Assert.Equal("D18PX", Application.OpenForms.OfType<EvteRo.Pos_Kho.S01F_PhieuXuatKho>().Single().Entity.ID1);
            CloseForms();
        }

        // A double-click on a row of the on-hand report opens the stock card of its goods.
        [Fact]
        public void ARowOfTheOnHandReportOpensItsStockCard()
        {
            Start();
            var report = OpenOnHand();
            typeof(SydaraBaoCao).GetMethod("DrillDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(report, null);
            var card = Application.OpenForms.OfType<EvteRo.Pos_BaoCao.S10F_BC_TheKho>().FirstOrDefault();
            Assert.NotNull(card);
            Assert.Contains("J34H1", card.Text);
            CloseForms();
        }

        // The stock card's print (F9) hands on the goods picked on it and its closing stock: opening
        // 4 + a receipt of 5 = 9 (it printed the goods it was opened with and the opening alone).
        [Fact]
        public void TheStockCardPrintsThePickedGoodsAndItsClosingStock()
        {
            Start();
            Db.ExecNonQuery(@"DELETE FROM S00T_HangHoa WHERE MaHang IN (N'C2TA', N'C2TB');
INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT, SuDung) VALUES (N'C2TA', N'Hàng A', N'CAI', 1), (N'C2TB', N'Hàng B', N'CAI', 1);
DELETE FROM S00T_DKTonKho WHERE MaHang IN (N'C2TA', N'C2TB');
INSERT INTO S00T_DKTonKho (Nam, MaKho, MaHang, SoLuong, ThanhTien) VALUES (YEAR(GETDATE()), N'C2TK', N'C2TA', 7, 70000), (YEAR(GETDATE()), N'C2TK', N'C2TB', 4, 40000);
DELETE FROM S01T_PhieuNXCKho_ITEM WHERE ID1 = N'C2TPN'; DELETE FROM S01T_PhieuNXCKho_INFO WHERE ID1 = N'C2TPN';
INSERT INTO S01T_PhieuNXCKho_INFO (ID1, ID2, LoaiCT, LoaiNX, NgayLap, KhoNhap, Huy) VALUES (N'C2TPN', N'PNK-C2T', N'PNK', 0, CAST(GETDATE() AS date), N'C2TK', 0);
INSERT INTO S01T_PhieuNXCKho_ITEM (ID1, MaHang, MaDVT, SoLuong, DonGia, ThanhTien) VALUES (N'C2TPN', N'C2TB', N'CAI', 5, 10000, 50000);");
            var card = new EvteRo.Pos_BaoCao.S10F_BC_TheKho("C2TA", DateTime.Today, DateTime.Today, "C2TK");
            card.Show();
            Application.DoEvents();
            ((PrineVo.SydaraComboBox)typeof(EvteRo.Pos_BaoCao.S10F_BC_TheKho).GetField("cboMaHang", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(card)).SelectedValue = "C2TB";
            typeof(EvteRo.Pos_BaoCao.S10F_BC_TheKho).GetMethod("btnF6_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(card, new object[] { null, EventArgs.Empty });
            typeof(EvteRo.Pos_BaoCao.S10F_BC_TheKho).GetMethod("btnF9_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(card, new object[] { null, EventArgs.Empty });
            var print = Application.OpenForms.OfType<PrineVo.Reports.frmReport>().LastOrDefault();
            Assert.NotNull(print);
            var find = print.Meta.Sources.Tables["dtFind"].Rows[0];
            Assert.Equal("C2TB", find["MaHang"]);
            Assert.Equal(9d, Convert.ToDouble(find["TonCK"]));
            CloseForms();
        }

        // The instant on-hand window opened on a list of goods (as the plugins open it) shows the one
        // goods double-clicked on its stock grid alone (it loaded the whole list again).
        [Fact]
        public void TheOnHandWindowOfAListDrillsDownToTheGoodsPicked()
        {
            Start();
            Db.ExecNonQuery(@"DELETE FROM S00T_HangHoa WHERE MaHang IN (N'C2OA', N'C2OB');
INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT, SuDung) VALUES (N'C2OA', N'Hàng A', N'CAI', 1), (N'C2OB', N'Hàng B', N'CAI', 1);
DELETE FROM S00T_DKTonKho WHERE MaHang IN (N'C2OA', N'C2OB');
INSERT INTO S00T_DKTonKho (Nam, MaKho, MaHang, SoLuong, ThanhTien) VALUES (YEAR(GETDATE()), N'C2OK', N'C2OA', 7, 70000), (YEAR(GETDATE()), N'C2OK', N'C2OB', 4, 40000);");
            var window = new EvteRo.Pos_BaoCao.S10F_Onhand { Mahangs = "C2OA|C2OB", MaHH = "C2OA" };
            window.Show();
            var panel = typeof(EvteRo.Pos_BaoCao.S10F_Onhand).GetField("panelTK", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
            var grid = (FlatGrid)panel.GetType().GetProperty("Grid").GetValue(panel);
            string Codes() => grid.Table == null ? "" : string.Join(",", grid.Table.Rows.Cast<DataRow>().Select(r => r["MaHang"]));
            WaitFor(() => Codes() == "C2OA,C2OB");
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => Equals(grid.GetDataRow(r.Index)?["MaHang"], "C2OB")).Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            typeof(EvteRo.Pos_BaoCao.S10F_Onhand).GetMethod("gTK_DoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { grid, EventArgs.Empty });
            WaitFor(() => Codes() == "C2OB");
            Assert.Equal("C2OB", Codes());
            CloseForms();
        }
        // The MRP list's detail (F2) asks for the shared catalog S06T_TinhDinhLuong_ITEM by name;
        // the program registers it at its start (it said "Không hỗ trợ tính năng này").
        [Fact]
        public void TheMrpListOpensTheCatalogItAsksForByName()
        {
            Start();
            Db.ExecNonQuery("DELETE FROM S06T_TinhDinhLuong_INFO WHERE ID1 = N'J34MRP1'; INSERT INTO S06T_TinhDinhLuong_INFO (ID1, ID2, NgayLap) VALUES (N'J34MRP1', N'MRP-J34-1', GETDATE())");
            var list = (SydaraBangKe)Open(typeof(BkTinhMrpLoader));
            list.BtnF6Click();
            WaitFor(() => list.g.ID1 == "J34MRP1");
            list.Adapter.OnEdit(ActionArgs.Form(list).Build());
            Assert.NotNull(Application.OpenForms.OfType<TalriRo.Forms.SydaraDMSingle>().FirstOrDefault());
            CloseForms();
        }

        // "Truy vấn phiếu xuất kho" on a material calculation with no live issue slip opens an empty issue slip.
        [Fact]
        public void ACalculationWithoutAnIssueSlipOpensAnEmptyOne()
        {
            Start();
            Db.ExecNonQuery("DELETE FROM S06T_TinhDinhLuong_INFO WHERE ID1 = N'C78TDM1'; INSERT INTO S06T_TinhDinhLuong_INFO (ID1, ID2, NgayLap, LoaiCT, Huy) VALUES (N'C78TDM1', N'TDM-C78-1', GETDATE(), N'TDM', 0)");
            var list = (SydaraFormBangKe)Open(typeof(BkTinhDinhLuongLoader));
            list.BtnF6Click();
            WaitFor(() => list.g.Table?.Select("ID1 = 'C78TDM1'").Length > 0);
            list.g.Row = list.g.FindRow("C78TDM1", list.g.Rows.Fixed, list.g.Cols.IndexOf("ID1"), false);
            list.Adapter.Events["Truy vấn phiếu xuất kho"].Action(ActionArgs.Form(list).Build());
            Assert.Single(Application.OpenForms.OfType<EvteRo.Pos_Kho.S01F_PhieuXuatKho>());
            CloseForms();
        }

        // A voucher dated in a month locked in S10T_KhoaSoCT is locked; one a month later is not.
        [Fact]
        public void AVoucherDatedInALockedMonthIsLocked()
        {
            Start();
            Db.ExecNonQuery("DELETE FROM S10T_KhoaSoCT WHERE Nam = 2020; INSERT INTO S10T_KhoaSoCT (Nam, Thang, KhoaSo, TuNgay, DenNgay) VALUES (2020, 3, 1, '2020-03-01', '2020-03-31')");
            bool Locked(DateTime ngay)
            {
                var entity = new FormChungTuEntity();
                entity.dtInfo.Columns.Add("NgayLap", typeof(DateTime));
                entity.dtInfo.Rows.Add(ngay);
                return entity.CheckKhoaSo();
            }
            Assert.True(Locked(new DateTime(2020, 3, 10)));
            Assert.False(Locked(new DateTime(2020, 4, 10)));
            CloseForms();
        }

        // A month locked part way (DenNgay the 15th): a voucher on the 15th, at any hour, is locked; the 16th is not.
        [Fact]
        public void AVoucherOnTheLockDateItselfIsLocked()
        {
            Start();
            Db.ExecNonQuery("DELETE FROM S10T_KhoaSoCT WHERE Nam = 2020; INSERT INTO S10T_KhoaSoCT (Nam, Thang, KhoaSo, TuNgay, DenNgay) VALUES (2020, 3, 1, '2020-03-01', '2020-03-15')");
            Assert.True(FormEntity.IsKhoaSo(false, new DateTime(2020, 3, 15, 10, 0, 0)));
            Assert.False(FormEntity.IsKhoaSo(false, new DateTime(2020, 3, 16)));
            CloseForms();
        }

        // Moving from a locked voucher to a new one (no ID1 yet) frees the old voucher for another editor.
        [Fact]
        public void MovingToANewVoucherFreesTheEditLock()
        {
            Start();
            using (var mine = new ChungTuEditLock((Action)null))
            using (var other = new ChungTuEditLock((Action)null))
            {
                Assert.True(mine.TryAcquire("J99LOCK", "PN-1", "PN"));
                Assert.True(mine.TryAcquire("", "", "PN"));
                Assert.True(other.TryAcquire("J99LOCK", "PN-1", "PN"));
            }
            CloseForms();
        }

        // Unlocking a month on the period-lock screen also unlocks the later years' months, which
        // the save writes too.
        [Fact]
        public void UnlockingAMonthSavesTheLaterYearsUnlocked()
        {
            Start();
            int nam = DateTime.Now.Year;
            Db.ExecNonQuery("EXEC S10S_KhoaSoChungTu @N; UPDATE S10T_KhoaSoCT SET KhoaSo = 1 WHERE Nam = @N AND Thang = 12; DELETE FROM S10T_KhoaSoCT WHERE Nam = @N + 1; INSERT INTO S10T_KhoaSoCT (Nam, Thang, KhoaSo) VALUES (@N + 1, 1, 1)", "@N", SqlDbType.Int, nam);
            try
            {
                using (var form = new HeThong.KhoaSoChungTu())
                {
                    form.Show();
                    var g = (AdaGrid)typeof(HeThong.KhoaSoChungTu).GetField("g", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    WaitFor(() => g.Rows.Count > 12);
                    g.Row = g.Rows.Count - 1;
                    g.Col = g.Cols["KhoaSo"].Index;
                    g[g.Row, "KhoaSo"] = false;
                    typeof(HeThong.KhoaSoChungTu).GetMethod("g_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { g, EventArgs.Empty });
                    typeof(HeThong.KhoaSoChungTu).GetMethod("btnF4_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                }
                Assert.False(Convert.ToBoolean(Db.QueryScalar("SELECT KhoaSo FROM S10T_KhoaSoCT WHERE Nam = @N + 1 AND Thang = 1", "@N", SqlDbType.Int, nam)));
            }
            finally
            {
                Db.ExecNonQuery("DELETE FROM S10T_KhoaSoCT WHERE Nam = @N + 1", "@N", SqlDbType.Int, nam);
                CloseForms();
            }
        }

        // "Xem lịch sử" of a saved record opens the history window (its images are resources).
        [Fact]
        public void TheHistoryWindowOpens()
        {
            Start();
            using (var history = new PrineVo.AuditLog.AuditLogForm("J34", EntityTableType.sys_User))
            {
                history.Show();
            }
            CloseForms();
        }

        // The SQL console's object tree is drawn once its objects are bound (Redraw back on), and a
        // table's DDL opens.
        [Fact]
        public void TheSqlConsoleDrawsItsObjectTree()
        {
            Start();
            using (var console = new TalriRo.Setting.FrmRunScript())
            {
                console.Show();
                var tree = (AdaGrid)typeof(TalriRo.Setting.FrmRunScript).GetField("gTree", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(console);
                WaitFor(() => tree.Table != null && tree.Table.Rows.Count > 0 && tree.Redraw);
                Assert.True(tree.Table.Rows.Count > 0);
                Assert.True(tree.Redraw);

                // "DDL" of a table, which has no module definition, gives an empty script.
                tree.Row = Enumerable.Range(tree.Rows.Fixed, tree.Rows.Count - tree.Rows.Fixed).First(r => Equals(tree.GetDataRow(r)?["Title"], "Table"));
                typeof(TalriRo.Setting.FrmRunScript).GetMethod("tlsSQLDDL_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(console, new object[] { null, EventArgs.Empty });
            }
            CloseForms();
        }
        // A voucher's line import (F7) with the goods code mapped and the variant left unmapped
        // takes both lines (they were dropped as total rows).
        [Fact]
        public void LinesMappedByGoodsCodeAreImported()
        {
            Start();
            string file = Path.Combine(Path.GetTempPath(), "j34-lines.xlsx");
            File.Delete(file);
            using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(file)))
            {
                var ws = package.Workbook.Worksheets.Add("Lines");
                object[][] cells = { new object[] { "STT", "MaHang", "SoLuong" }, new object[] { 1, "J34H1", 2 }, new object[] { 2, "J34H2", 3 } };
                for (int r = 0; r < cells.Length; r++)
                    for (int c = 0; c < cells[r].Length; c++)
                        ws.Cells[r + 1, c + 1].Value = cells[r][c];
                package.Save();
            }
            var lines = new DataTable("Detail");
            lines.Columns.Add("MaBienThe");
            lines.Columns.Add("MaHang");
            lines.Columns.Add("SoLuong", typeof(decimal));
            var stepper = new TalriRo.Forms.DorvoTixStepper(new DataTable("Master"), lines) { FormName = "J34Lines" + Guid.NewGuid().ToString("N") };
            stepper.Show();
            var type = typeof(TalriRo.Forms.DorvoTixStepper);
            ((TextBox)type.GetField("txtFile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(stepper)).Text = file;
            type.GetMethod("LoadSheets", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(stepper, null);
            var next = type.GetMethod("btnNext_Click", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int step = 1; step <= 3; step++)
                next.Invoke(stepper, new object[] { null, EventArgs.Empty });
            Assert.Equal(new[] { "J34H1", "J34H2" }, stepper.DetailResult.Rows.Cast<DataRow>().Select(r => r["MaHang"].ToString()).ToArray());
            CloseForms();
        }
            // The voucher search dialogs' "Tiếp tục" and "Hủy" (anchored Top|Right) lie inside the
        // window once it is shown (under Mono the subclass's layout scaled them past its right edge).
        [Fact]
        public void TheSearchDialogsButtonsLieInsideTheWindow()
        {
            foreach (var dialog in new Form[] { new EvteRo.Pos_Common.SearchChungTu(), new EvteRo.Pos_Common.SearchChungTuSingle() })
                using (dialog)
                {
                    dialog.Show();
                    Application.DoEvents();
                    foreach (var name in new[] { "btnChonCT", "btnESC" })
                        Assert.True(dialog.ClientRectangle.Contains(dialog.Controls[name].Bounds), dialog.Name + "." + name + " " + dialog.Controls[name].Bounds + " in " + dialog.ClientSize);
                }
        }
            // The main window's top-right search box, widened, leaves the bell, the user and the
        // settings menu beside it, inside the toolbar (under Mono it was laid over them).
        [Fact]
        public void TheSearchBoxLeavesTheToolbarButtonsReachable()
        {
            using (var form = new Form { Width = 1600 })
            {
                var toolbar = new Sydara.Tabs.TopRightToolbar { Dock = DockStyle.Right, UserName = "admin" };
                form.Controls.Add(toolbar);
                form.Show();
                toolbar.AdjustSearchWidth(Sydara.Tabs.TopRightToolbar.MaximumGlobalSearchWidth);
                Application.DoEvents();
                var items = ((ToolStrip)toolbar.Controls[0]).Items.Cast<ToolStripItem>().ToList();
                int right = ((ToolStripControlHost)items[0]).Control.Bounds.Right;
                foreach (var item in items.Skip(1))
                {
                    Assert.Equal(ToolStripItemPlacement.Main, item.Placement);
                    Assert.True(item.Bounds.Left >= right && item.Bounds.Right <= toolbar.Width, item.Name + " " + item.Bounds + " after " + right);
                    right = item.Bounds.Right;
                }
            }
        }
            // A new purchase invoice dated in a locked month is refused at Lưu (the lock was checked on
        // the date in drInfo, which a new voucher gets from its form only after the checks).
        [Fact]
        public void ANewVoucherDatedInALockedMonthIsNotSaved()
        {
            Start();
            Db.ExecNonQuery(@"DELETE FROM S10T_KhoaSoCT WHERE Nam = 2020; INSERT INTO S10T_KhoaSoCT (Nam, Thang, KhoaSo, TuNgay, DenNgay) VALUES (2020, 3, 1, '2020-03-01', '2020-03-31');
DELETE FROM S03T_HoaDonMua_INFO WHERE MaKH = N'J34NCC'; DELETE FROM S00T_KhachHang WHERE MaKH = N'J34NCC'; INSERT INTO S00T_KhachHang (MaKH, TenKH_V, IsNCC, SuDung) VALUES (N'J34NCC', N'NCC', 1, 1);
DELETE FROM S00T_HangHoa WHERE MaHang = N'J34H1'; INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'J34H1', N'Hàng', N'CAI');
DELETE FROM S00T_DMKho WHERE MaKho = N'J34K'; INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'J34K', N'Kho')");
            var form = (EvteRo.Pos_MuaHang.S03F_HoaDonMuaHang)Open(typeof(EvteRo.Pos_MuaHang.S03F_HoaDonMuaHang));
            WaitFor(() => form.g.Columns.Count > 0);
            form.cboMaKH.SelectedValue = "J34NCC";
            form.cboMaKho.SelectedValue = "J34K";
            form.dtpNgayLap.Value = new DateTime(2020, 3, 10);
            var row = form.g.Table.NewRow();
            row["MaHang"] = row["MaBienThe"] = "J34H1"; row["MaDVT"] = "CAI"; row["MaKho"] = "J34K"; row["SoLuong"] = 2; row["DonGia"] = 1000;
            form.g.Table.Rows.Add(row);
            var until = DateTime.Now.AddSeconds(3);
            AnswerYes(() => { ((Button)form.Controls.Find("btnF4", true).Single()).PerformClick(); WaitFor(() => DateTime.Now > until || !form.Entity.IsNewMode); });
            Assert.True(form.Entity.IsNewMode);
            Assert.Equal(0, Db.QueryReturnTable("SELECT ID1 FROM S03T_HoaDonMua_INFO WHERE MaKH = N'J34NCC'").Rows.Count);
            CloseForms();
        }

        // With transport management on (QLVanChuyen), "Công nợ phải trả theo chứng từ" opens its
        // filter panel (its unlabelled filter gave a null Text, which Mono's window cannot take) and
        // its partner picker lists any business party (it asked for an unmapped lookup: none).
        [Fact]
        public void ThePayableByDocumentFilterListsAnyPartnerWithTransportOn()
        {
            Start();
            Db.ExecNonQuery("DELETE FROM S00T_KhachHang WHERE MaKH = N'I58KH'; INSERT INTO S00T_KhachHang (MaKH, TenKH_V, IsKH, SuDung) VALUES (N'I58KH', N'Khach', 1, 1); DELETE FROM S00T_HeThong WHERE MaTS = N'QLVanChuyen'; INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (N'QLVanChuyen', N'1')");
            ThamSoHeThong.ClearCache();
            try
            {
                var report = (SydaraBaoCao)Open(typeof(EvteRo.CongNo.BcPhaiTraChungTuLoader));
                ((Button)report.Controls.Find("btnDieuKienLoc", true).Single()).PerformClick();
                var partner = (SearchComboBox)report.GetFilterControl("MaKH");
                partner.SelectedValue = "I58KH";
                WaitFor(() => partner.SelectedName == "Khach");
                Assert.Equal("Khach", partner.SelectedName);
            }
            finally
            {
                Db.ExecNonQuery("DELETE FROM S00T_HeThong WHERE MaTS = N'QLVanChuyen'");
                ThamSoHeThong.ClearCache();
                CloseForms();
            }
        }
    }
}
