/*
 * Drives voucher screens, catalog screens and line imports end to end against the database. Each
 * test begins with Start, which brings the schema up to date, turns on three system parameters,
 * logs in, loads the view provider and modules, waits for the menu sync and seeds one warehouse
 * and two items. A test then opens a form and fills its header and lines, or drives an import
 * wizard, mostly by invoking non-public handlers through reflection. It checks the line table or
 * queries the saved rows. WaitFor keeps the message loop running while forms load, and CloseForms
 * disposes the forms a test leaves open.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.Pos_Kho;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // Voucher-line import, outsourcing settlement, vehicle record, production lines,
    // discount levels, receipt from the on-hand report (codes I45*).
    [Collection("StandIn")]
    public class VoucherLinesSaveTests
    {
        /// <summary>
        /// Every test calls this first, since the forms below need the login, the loaded modules
        /// and the seeded rows. Each step is written to be repeatable, so running it once per test
        /// is harmless.
        /// </summary>
        static void Start()
        {
            // Sets the working directory to the test binaries' folder, so relative paths used
            // later resolve there.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // Each parameter is inserted with value 1 only when its row is missing, so a value
            // already present is left as it is.
            foreach (var ts in new[] { "QuanLySanXuat", "ModGiaCong", "QLVanChuyen" })
                Db.ExecNonQuery("IF NOT EXISTS (SELECT 1 FROM S00T_HeThong WHERE MaTS = @MaTS) INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (@MaTS, N'1')",
                    "@MaTS", SqlDbType.NVarChar, ts);
            // Cleared after the inserts so later parameter reads do not rest on values cached
            // before them.
            ThamSoHeThong.ClearCache();
            // A failed login stops the test here, before any form is made.
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            // The menu sync that LoadModules starts writes in a transaction of its own; a save's
            // NOLOCK reads run on its connection meanwhile (the stand-in), so it is let finish.
            var sync = typeof(ModuleRegistry).GetField("syncMissingMenusRunning", BindingFlags.NonPublic | BindingFlags.Static);
            // The private static counter is read by name and cast to int. WaitFor gives up after
            // 15 seconds without failing, so a sync still running after that is not reported here.
            WaitFor(() => (int)sync.GetValue(null) == 0);
            // The item guard checks only I45A, so I45A and I45B are inserted together or not at
            // all.
            Db.ExecNonQuery(@"IF NOT EXISTS (SELECT 1 FROM S00T_DMKho WHERE MaKho = N'I45K') INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'I45K', N'Kho 45');
IF NOT EXISTS (SELECT 1 FROM S00T_HangHoa WHERE MaHang = N'I45A') INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT, SuDung) VALUES (N'I45A', N'Hàng A', N'CAI', 1), (N'I45B', N'Hàng B', N'KG', 1);");
        }

        /// <summary>
        /// Builds the form through BaseFormLoader with the type's MenuFormAttribute, the same way
        /// its menu does, and shows it so that its Load runs.
        /// </summary>
        static Form Open(Type type)
        {
            var form = BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>());
            form.Show();
            return form;
        }

        /// <summary>
        /// The condition is tested before each pump and before the deadline. On timeout the method
        /// simply returns, so the assertion that follows reports the failure.
        /// </summary>
        static void WaitFor(Func<bool> done)
        {
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        /// <summary>
        /// Searches all nested controls. First throws when no control has the name, and the cast
        /// throws when the found control is not a T.
        /// </summary>
        static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true).First();

        static void CloseForms()
        {
            // The list is copied first because disposing a form removes it from OpenForms while it
            // is being enumerated. Hidden forms are left alone.
            foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                f.Dispose();
        }

        /// <summary>
        /// Each inner array becomes one worksheet row, with cells[0][0] at A1. The old file is
        /// deleted first so that the package writes a fresh workbook instead of opening the
        /// previous one.
        /// </summary>
        static string Sheet(string name, params object[][] cells)
        {
            string file = Path.Combine(Path.GetTempPath(), name + ".xlsx");
            File.Delete(file);
            using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(file)))
            {
                var ws = package.Workbook.Worksheets.Add("Lines");
                for (int r = 0; r < cells.Length; r++)
                    for (int c = 0; c < cells[r].Length; c++)
                        ws.Cells[r + 1, c + 1].Value = cells[r][c];
                package.Save();
            }
            return file;
        }

        // Lines imported (F7) onto a stock receipt get the header's warehouse as a typed line does,
        // and their amount from the layout's SoLuong*GiaVon (3 × 6,500 and 5 × 14,000).
        [Fact]
        public void ImportedReceiptLinesTakeTheWarehouseAndTheirAmounts()
        {
            Start();
            // Row 1 is the header (STT, MaHang, SoLuong, GiaVon), and rows 2–3 hold the two lines.
            string file = Sheet("i45-lines", new object[] { "STT", "MaHang", "SoLuong", "GiaVon" }, new object[] { 1, "I45A", 3, 6500 }, new object[] { 2, "I45B", 5, 14000 });
            var form = new S01F_PhieuNhapKho();
            form.Show();
            // The header row must exist before the warehouse combo is set, and the lines then take
            // the warehouse from it.
            WaitFor(() => form.Entity?.dtInfo?.Rows.Count > 0);
            Find<SydaraComboBox>(form, "cboKhoNhap").SelectedValue = "I45K";
            // Type.EmptyTypes selects the parameterless overload of ShowImport. The wizard it
            // opens is then found among the open forms.
            typeof(SydaraChungTu).GetMethod("ShowImport", BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null).Invoke(form, null);
            // Single fails if the wizard did not open or opened twice.
            var stepper = Application.OpenForms.OfType<TalriRo.Forms.DorvoTixStepper>().Single();
            var type = typeof(TalriRo.Forms.DorvoTixStepper);
            ((TextBox)type.GetField("txtFile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(stepper)).Text = file;
            // Reads the sheets of the file just typed into txtFile. Without this call, the steps
            // that follow have no sheet to map.
            type.GetMethod("LoadSheets", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(stepper, null);
            // Three Next clicks walk the wizard to its last step, where Import is valid. The
            // sender is null because the handlers are called directly.
            for (int step = 1; step <= 3; step++)
                type.GetMethod("btnNext_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(stepper, new object[] { null, EventArgs.Empty });
            type.GetMethod("btnImport_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(stepper, new object[] { null, EventArgs.Empty });
            // Deleted rows and rows without MaHang are skipped, so only the two imported lines are
            // checked.
            var lines = form.g.Table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && !r.IsNull("MaHang")).ToList();
            Assert.Equal(new[] { "I45K", "I45K" }, lines.Select(r => Convert.ToString(r["MaKho"])));
            // 3 × 6,500 = 19,500 and 5 × 14,000 = 70,000.
            Assert.Equal(new[] { 19500m, 70000m }, lines.Select(r => Convert.ToDecimal(r["ThanhTien"])));
            CloseForms();
            // The site receipt's import keeps the unit mapped from the sheet (header on row 2).
            file = Sheet("i45-site", new object[] { "Lines" }, new object[] { "MaHang", "MaDVT", "SoLuong" }, new object[] { "I45B", "KG", 4 });
            // Deletes the file that GetDestFile gives for this name, so none from an earlier run
            // is present when F7 opens the import.
            File.Delete(PrineVo.ImportExport.ExportUtils.GetDestFile("Nhap_NhapXuatKho.xlsx"));
            var site = (SydaraFormChungTu)Open(typeof(EvteRo.Pos_GiaCong.S08F_PNKCongTrinh));
            WaitFor(() => site.Entity.dtInfo?.Rows.Count > 0);
            site.GetType().GetMethod("btnF7_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(site, new object[] { null, EventArgs.Empty });
            var import = Application.OpenForms.OfType<TalriRo.Forms.SydaraFormImport>().Single();
            Find<SydaraTextBox>(import, "txtDuongDan").Text = file;
            // The reader is disposed as soon as the sheet list is bound. SelectFirstItem then
            // picks the only sheet.
            using (var xr = new ValvaTix.XlsxReader(file)) Find<SydaraComboBox>(import, "cboSheet").DataSource = xr.GetTableSheet();
            Find<SydaraComboBox>(import, "cboSheet").SelectFirstItem();
            import.GetType().GetMethod("btnThucHien_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(import, new object[] { null, EventArgs.Empty });
            var ig = (AdaGrid)import.GetType().GetField("g", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(import);
            // KG is the unit written in the sheet's MaDVT column.
            Assert.Equal("KG", ig.Table.Rows.Cast<DataRow>().Single()["MaDVT"]);
            CloseForms();
        }

        // A header cell left unwritten between two names (A "MaHang", B none, C "SoLuong") keeps
        // each column on its own data: the quantity is column C's.
        [Fact]
        public void AnImportHeaderWithAGapKeepsEachColumnOnItsData()
        {
            Start();
            string file = Path.Combine(Path.GetTempPath(), "i45-gap.xlsx");
            File.Delete(file);
            using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(file)))
            {
                var ws = package.Workbook.Worksheets.Add("Lines");
                // A1 is a title, row 2 the header with B2 left empty, and row 3 the data. The 4
                // sits in C3, under SoLuong.
                ws.Cells["A1"].Value = "Lines";
                ws.Cells["A2"].Value = "MaHang"; ws.Cells["C2"].Value = "SoLuong";
                ws.Cells["A3"].Value = "I45B"; ws.Cells["C3"].Value = 4;
                package.Save();
            }
            File.Delete(PrineVo.ImportExport.ExportUtils.GetDestFile("Nhap_NhapXuatKho.xlsx"));
            var site = (SydaraFormChungTu)Open(typeof(EvteRo.Pos_GiaCong.S08F_PNKCongTrinh));
            WaitFor(() => site.Entity.dtInfo?.Rows.Count > 0);
            site.GetType().GetMethod("btnF7_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(site, new object[] { null, EventArgs.Empty });
            var import = Application.OpenForms.OfType<TalriRo.Forms.SydaraFormImport>().Single();
            Find<SydaraTextBox>(import, "txtDuongDan").Text = file;
            using (var xr = new ValvaTix.XlsxReader(file)) Find<SydaraComboBox>(import, "cboSheet").DataSource = xr.GetTableSheet();
            Find<SydaraComboBox>(import, "cboSheet").SelectFirstItem();
            import.GetType().GetMethod("btnThucHien_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(import, new object[] { null, EventArgs.Empty });
            var ig = (AdaGrid)import.GetType().GetField("g", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(import);
            // A result of 4 shows that SoLuong was read from column C, not shifted into column B.
            Assert.Equal(4m, Convert.ToDecimal(ig.Table.Rows.Cast<DataRow>().Single()["SoLuong"]));
            CloseForms();
        }

        // The outsourcing settlement ("Quyết toán bán lẻ") is auto-numbered: its read-only number box
        // is no missing number, and the settlement saves (TP 2 × 150,000 + 3 × 180,000 = 840,000).
        [Fact]
        public void ARetailSettlementSavesWithItsAutoNumber()
        {
            Start();
            // Seeds the customer and price list used on the settlement. The guards keep reruns
            // from inserting duplicates.
            Db.ExecNonQuery(@"IF NOT EXISTS (SELECT 1 FROM S00T_KhachHang WHERE MaKH = N'I45KH') INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsKH, SuDung) VALUES (N'I45KH', N'Khách 45', 1, 1, 1);
IF NOT EXISTS (SELECT 1 FROM S00T_DMGiaBan_Info WHERE MaBG = N'I45BG') INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung) VALUES (N'I45BG', N'Bảng giá 45', 1, 1);");
            var form = (SydaraFormChungTu)Open(typeof(EvteRo.Pos_GiaCong.S08F_PhieuQuyetToanLe));
            WaitFor(() => form.Entity.dtInfo?.Rows.Count > 0);
            Find<SydaraComboBox>(form, "cboMaKH").SelectedValue = "I45KH";
            // Waits until the customer's row is loaded before the warehouse and price list are
            // set, so that values which follow from the customer do not overwrite them.
            WaitFor(() => Find<SydaraComboBox>(form, "cboMaKH").SelectedRow != null);
            Find<SydaraComboBox>(form, "cboMaKho").SelectedValue = "I45K";
            Find<SydaraComboBox>(form, "cboMaBG").SelectedValue = "I45BG";
            var g = Find<AdaGrid>(form, "g");
            // Two lines: I45A, 2 at 150,000 and I45B, 3 at 180,000.
            foreach (var (hang, sl, gia) in new[] { ("I45A", 2, 150000), ("I45B", 3, 180000) })
            {
                var row = g.Table.NewRow();
                row["MaHang"] = row["MaBienThe"] = hang;
                // ThanhTien is set directly as sl × gia: 300,000 and 540,000.
                row["MaDVT"] = "CAI"; row["MaKho"] = "I45K"; row["SoLuong"] = sl; row["GiaBan"] = gia; row["ThanhTien"] = sl * gia;
                g.Table.Rows.Add(row);
            }
            Find<Button>(form, "btnF4").PerformClick();
            // Entity.IsViewMode turning true is taken as the sign that the save finished.
            WaitFor(() => form.Entity?.IsViewMode == true);
            // 300,000 + 540,000 = 840,000, summed over the PQTL item rows of customer I45KH.
            Assert.Equal(840000m, Convert.ToDecimal(Db.QueryScalar("SELECT SUM(i.ThanhTien) FROM S08T_PhieuQuyetToan_ITEM i JOIN S08T_PhieuQuyetToan_INFO h ON h.ID1 = i.ID1 WHERE h.MaKH = N'I45KH' AND h.LoaiCT = N'PQTL'")));
            CloseForms();
        }

        // A new vehicle saved twice keeps its second change: the row it saved first holds the table's
        // default bindingQty 0, which the second save's update compares.
        [Fact]
        public void AVehicleSavedTwiceKeepsItsSecondChange()
        {
            Start();
            // Removes the vehicle left by an earlier run, so the first save inserts it.
            Db.ExecNonQuery("DELETE FROM S00T_DauXe WHERE MaXe = N'I45XE'");
            var view = new EvteRo.Pos_VanChuyen.LG_DMDauXe();
            view.Show();
            // Finds the first nested control whose name ends with the column name, skipping
            // labels, so the editor is found whatever its prefix.
            Control Field(string col) => Descendants(view).First(c => c.Name.EndsWith(col) && !(c is Label));
            // F4 becomes visible once the screen has loaded, and the fields are filled only after
            // that.
            WaitFor(() => view.Controls.Find("btnF4", true).FirstOrDefault()?.Visible == true);
            Field("MaXe").Text = "I45XE";
            // The first click inserts the row and the second must update that same row, so the
            // stored note has to be the second one.
            foreach (var note in new[] { "xe test", "xe test 2" })
            {
                Field("GhiChu").Text = note;
                ((Button)view.Controls.Find("btnF4", true).Single()).PerformClick();
            }
            Assert.Equal("xe test 2", Db.QueryScalar("SELECT GhiChu FROM S00T_DauXe WHERE MaXe = N'I45XE'"));
            CloseForms();
        }

        // A production process saves its stages, not the blank line the grid keeps after the last
        // one (the list counted 3 stages for 2).
        [Fact]
        public void AProcessSavesNoBlankLine()
        {
            Start();
            var form = (SydaraChungTu)Open(typeof(EvteRo.BanHang.S06F_QuyTrinhSX));
            WaitFor(() => form.Entity?.dtInfo?.Rows.Count > 0 && form.g.Table != null);
            // The null third row stands for the blank line left after the last stage. It gets
            // DBNull and must not be saved.
            foreach (var cd in new[] { "I45CD1", "I45CD2", null })
            {
                var row = form.g.Table.NewRow();
                row["MaCD"] = (object)cd ?? DBNull.Value;
                form.g.Table.Rows.Add(row);
            }
            Find<Button>(form, "btnF4").PerformClick();
            WaitFor(() => form.Entity?.IsViewMode == true);
            // Counts every item sharing I45CD1's ID1, which should be the two stages. The subquery
            // must return a single row.
            Assert.Equal(2, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM S06T_QuyTrinhSX_Item WHERE ID1 = (SELECT ID1 FROM S06T_QuyTrinhSX_Item WHERE MaCD = N'I45CD1')")));
            CloseForms();
        }

        // Discount levels (GOLD 5 %, SILVER 3 %) save without the blank row that Enter on the last
        // cell adds, and come back when the screen opens again.
        [Fact]
        public void DiscountLevelsSaveWithoutTheBlankRow()
        {
            Start();
            var form = new EvteRo.Pos_KhuyenMai.S07F_KhaiBaoMucChietKhau();
            form.Show();
            var g = Find<FlatGrid>(form, "g");
            WaitFor(() => g.Table != null);
            // The third tuple is the empty row that Enter adds. ck is boxed so that a null value
            // can sit in the same array.
            foreach (var (the, ck) in new[] { ("GOLD", (object)5), ("SILVER", 3), (null, null) })
                g.Table.Rows.Add((object)the ?? DBNull.Value, (object)the ?? DBNull.Value, ck ?? DBNull.Value);
            form.GetType().GetMethod("btnF4_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
            CloseForms();
            // A new instance is opened so the rows are read back from the database, not from the
            // first form's table.
            form = new EvteRo.Pos_KhuyenMai.S07F_KhaiBaoMucChietKhau();
            form.Show();
            g = Find<FlatGrid>(form, "g");
            WaitFor(() => g.Table != null);
            // Sorted so that load order does not matter. The "0" format turns 5.00 into "5".
            Assert.Equal(new[] { "GOLD 5", "SILVER 3" }, g.Table.Rows.Cast<DataRow>().Select(r => r["MaLoaiThe"] + " " + Convert.ToDecimal(r["ChietKhau"]).ToString("0")).OrderBy(x => x));
            CloseForms();
        }

        /// <summary>
        /// Walks depth first, yielding each control before its children.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> Descendants(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Descendants(x)));
    }
}
