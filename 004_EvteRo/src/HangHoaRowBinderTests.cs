/*
 * Tests the row binding of a line-item grid. The cases cover binding a looked-up item row into a
 * grid row with a scanned quantity, catch-weight and M2 quantity derivation, copying configured
 * item and customer fields through ColView bind sources, ColView setting serialization, the column
 * sets of the lookup queries, and the rule that an unchanged item code is not rebound. RunAll
 * sends every test through RunTest, which counts passes and records one line per test, then throws
 * with the whole report if any test failed. Most grid tests start from CreateConfiguredGrid and
 * feed it rows built by CreateItemRow. All tests share the process-wide SyncConfig.Store, so a key
 * a test does not set keeps whatever an earlier test left, and the order of calls in RunAll
 * matters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TalriRo;
using PrineVo;
using EvteRo.Lookup.Handlers;
using C1.Win.C1FlexGrid;
using NLog;

namespace EvteRo
{
    /// <summary>
    /// Static, so RunAll can be called without an instance. Each test is a public static method
    /// that signals failure only by throwing an exception.
    /// </summary>
    public static class HangHoaRowBinderTests
    {
        /// <summary>
        /// RunTest writes one error entry here for each failed test, in addition to the console
        /// line and the report line.
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Registers the resolver when the class is first used. The handler is global to the
        /// AppDomain, so it stays in place after the tests and also serves assembly lookups made by
        /// code outside this class.
        /// </summary>
        static HangHoaRowBinderTests()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                // Requests whose name contains .resources return null at once, so satellite
                // resource lookups are never probed in the folders below.
                if (args.Name.Contains(".resources"))
                    return null;
                // An assembly display name has the form "Name, Version=..., Culture=...,
                // PublicKeyToken=...". The part before the first comma is the simple name, so
                // "NLog, Version=..." becomes "NLog.dll".
                string assemblyName = args.Name.Split(',')[0].Trim() + ".dll";
                // Probe order is the application base directory first, then three fixed build and
                // library folders. The first folder that contains the file wins.
                string[] searchPaths = new[] {
                    AppDomain.CurrentDomain.BaseDirectory,
                    @"d:\devuser\app-manager\Pos_Modules\bin\Debug",
                    @"d:\devuser\app-manager\PrineVo\bin\Debug",
                    @"d:\devuser\app-manager\lib"
                };
                foreach (var path in searchPaths)
                {
                    string fullPath = System.IO.Path.Combine(path, assemblyName);
                    // A match is made by file name only. Whatever assembly that file holds is
                    // loaded through LoadFrom and returned to the runtime.
                    if (System.IO.File.Exists(fullPath))
                        return System.Reflection.Assembly.LoadFrom(fullPath);
                }
                // Returning null hands the failed lookup back to the runtime.
                return null;
            };
        }

        /// <summary>
        /// Runs each test once, in the listed order. On full success it returns the report. On any
        /// failure it throws with the pass count and the full report in the message, so a caller
        /// cannot mistake a partial run for a passing one.
        /// </summary>
        public static string RunAll()
        {
            // The builder and both counters are passed by ref into RunTest, which appends to them
            // and increments them.
            var sb = new System.Text.StringBuilder();
            int passed = 0;
            int total = 0;

            // nameof ties each reported name to the method it runs, so renaming a test updates
            // both.
            RunTest(nameof(Test_BarcodeScan_CatchWeight_NhapSLQuyRaSLCW_True), Test_BarcodeScan_CatchWeight_NhapSLQuyRaSLCW_True, ref sb, ref passed, ref total);
            RunTest(nameof(Test_BarcodeScan_CatchWeight_NhapSLQuyRaSLCW_False), Test_BarcodeScan_CatchWeight_NhapSLQuyRaSLCW_False, ref sb, ref passed, ref total);
            RunTest(nameof(Test_BarcodeScan_M2_WithCongThuc_PreservesScannedQuantity), Test_BarcodeScan_M2_WithCongThuc_PreservesScannedQuantity, ref sb, ref passed, ref total);
            RunTest(nameof(Test_LookupSelect_M2_WithCongThuc_EvaluatesFormulaWhenNoQuantity), Test_LookupSelect_M2_WithCongThuc_EvaluatesFormulaWhenNoQuantity, ref sb, ref passed, ref total);
            // From here on QuanLyM2 stays True, as left by the two M2 tests above, because neither
            // replacement test sets it.
            RunTest(nameof(Test_ReplacingCatchWeightItem_ClearsOldQuantity), Test_ReplacingCatchWeightItem_ClearsOldQuantity, ref sb, ref passed, ref total);
            RunTest(nameof(Test_ReplacingCatchWeightWithNonCatchWeight_ResetsSoLuongCW), Test_ReplacingCatchWeightWithNonCatchWeight_ResetsSoLuongCW, ref sb, ref passed, ref total);
            RunTest(nameof(Test_BarcodeScan_ExplicitColSoLuong_CatchWeight), Test_BarcodeScan_ExplicitColSoLuong_CatchWeight, ref sb, ref passed, ref total);
            RunTest(nameof(Test_BindHangHoaItemFields_SkipsCellIfHasValue), Test_BindHangHoaItemFields_SkipsCellIfHasValue, ref sb, ref passed, ref total);
            RunTest(nameof(Test_BindHangHoaItemFields_ExplicitItemIgnoresCurrentGridValue), Test_BindHangHoaItemFields_ExplicitItemIgnoresCurrentGridValue, ref sb, ref passed, ref total);
            RunTest(nameof(Test_Binding_AfterSfBarCodeMua_BindsConfiguredItemFields), Test_Binding_AfterSfBarCodeMua_BindsConfiguredItemFields, ref sb, ref passed, ref total);
            RunTest(nameof(Test_SetDvt_GridHelper_FallsBackToMaDVT), Test_SetDvt_GridHelper_FallsBackToMaDVT, ref sb, ref passed, ref total);
            RunTest(nameof(Test_RowBinder_BindFieldsFromGridColView_UsesColView), Test_RowBinder_BindFieldsFromGridColView_UsesColView, ref sb, ref passed, ref total);
            RunTest(nameof(Test_RowBinder_ResolveColumns_PrecalculatedAndCached), Test_RowBinder_ResolveColumns_PrecalculatedAndCached, ref sb, ref passed, ref total);
            // Queries the database through PrineVo.Db, so it needs a reachable database that has
            // the lookup objects. Without one the query throws and the test is reported as failed,
            // not skipped.
            RunTest(nameof(Test_LookupQueries_ContainRequiredFields), Test_LookupQueries_ContainRequiredFields, ref sb, ref passed, ref total);
            RunTest(nameof(Test_ColView_SettingMap_SerializationOnDemand), Test_ColView_SettingMap_SerializationOnDemand, ref sb, ref passed, ref total);
            // Builds a settings form and reaches its private members by reflection, so it depends
            // on those exact member names.
            RunTest(nameof(Test_InitBindSourceEditor_ContainsExactTableColumns_WithoutAliases), Test_InitBindSourceEditor_ContainsExactTableColumns_WithoutAliases, ref sb, ref passed, ref total);
            RunTest(nameof(Test_BatchUpdateBindSource_SingleGridName), Test_BatchUpdateBindSource_SingleGridName, ref sb, ref passed, ref total);
            RunTest(nameof(Test_ChonMaHang_Muiltil_BindsItemFieldsToDrItem), Test_ChonMaHang_Muiltil_BindsItemFieldsToDrItem, ref sb, ref passed, ref total);
            RunTest(nameof(Test_KhoiLuong_NumericProtection_AndFallback), Test_KhoiLuong_NumericProtection_AndFallback, ref sb, ref passed, ref total);
            RunTest(nameof(Test_CW_GridAfterEdit_UsesDefaultBinder_WhenRowBinderNull), Test_CW_GridAfterEdit_UsesDefaultBinder_WhenRowBinderNull, ref sb, ref passed, ref total);
            RunTest(nameof(Test_CW_GridAfterEdit_UpdatesSoLuongFromSoLuongCW), Test_CW_GridAfterEdit_UpdatesSoLuongFromSoLuongCW, ref sb, ref passed, ref total);
            RunTest(nameof(Test_BindHangHoaItemFields_FallbackDefault_WhenGridNull), Test_BindHangHoaItemFields_FallbackDefault_WhenGridNull, ref sb, ref passed, ref total);
            RunTest(nameof(Test_BindDVTCW_SafeMissingColumns), Test_BindDVTCW_SafeMissingColumns, ref sb, ref passed, ref total);
            RunTest(nameof(Test_BindRowThenStartEdit_UsesDefaultBinder_WhenRowBinderNull), Test_BindRowThenStartEdit_UsesDefaultBinder_WhenRowBinderNull, ref sb, ref passed, ref total);
            RunTest(nameof(Test_BindRowThenStartEdit_StaysOnMaBienThe_WhenItemCodeUnchanged), Test_BindRowThenStartEdit_StaysOnMaBienThe_WhenItemCodeUnchanged, ref sb, ref passed, ref total);
            RunTest(nameof(Test_GridComboSelectNext_StaysOnMaBienThe_UntilItemSelected), Test_GridComboSelectNext_StaysOnMaBienThe_UntilItemSelected, ref sb, ref passed, ref total);
            RunTest(nameof(Test_RowBinder_DoesNotRebindUnchangedItemCode), Test_RowBinder_DoesNotRebindUnchangedItemCode, ref sb, ref passed, ref total);
            RunTest(nameof(Test_PosUIHelper_DoesNotRebindUnchangedItemCode), Test_PosUIHelper_DoesNotRebindUnchangedItemCode, ref sb, ref passed, ref total);
            RunTest(nameof(Test_ColView_BindColumn_PropertyAndHasBindColumn), Test_ColView_BindColumn_PropertyAndHasBindColumn, ref sb, ref passed, ref total);
            RunTest(nameof(Test_GridOptions_WithCols_SetsHasBindColumn), Test_GridOptions_WithCols_SetsHasBindColumn, ref sb, ref passed, ref total);
            RunTest(nameof(Test_BindFieldsFromGridColView_SkipsBinding_WhenNoBindColumnsConfigured), Test_BindFieldsFromGridColView_SkipsBinding_WhenNoBindColumnsConfigured, ref sb, ref passed, ref total);

            // The summary line is appended before the check, so it appears both in the returned
            // text and in the exception message.
            sb.AppendLine($"Summary: {passed}/{total} tests passed.");
            if (passed < total)
                throw new Exception($"HangHoaRowBinderTests failed ({passed}/{total} passed):\n" + sb.ToString());
            return sb.ToString();
        }

        /// <summary>
        /// Builds an unbound grid with the columns the binders read or write, each named but
        /// otherwise left at its defaults, then lets PosGridProvider set it up under a fixed grid
        /// name. Tests that need more columns (Field1, KhoiLuong and so on) add them afterwards
        /// behind a Contains check, so a column already present after setup is not added a second
        /// time.
        /// </summary>
        private static AdaGrid CreateConfiguredGrid()
        {
            var grid = new AdaGrid();
            string[] cols = new[] {
                "MaHang", "MaBienThe", "TenHang", "SoLuong", "SoLuongCW", "SoLuongM2", "GiaBan", "TienHang", "TienCK", "TienCK2", "TienVAT", "ThanhTien",
                "HSQDCW", "DoDai", "DoRong", "DoDay", "CongThuc", "MoHinhGia", "MaDVTCW", "GiaTruoc", "DonGiaNet", "MaKho", "GhiChu", "TenQuyCach", "MaDVT", "TenDVT", "DVT",
                "DonGiaGC", "SoLuongGC", "ThanhTienGC"
            };
            foreach (var col in cols)
            {
                var c = grid.Cols.Add();
                c.Name = col;
            }
            // Having two data rows lets the no-rebind tests prepare state on row 2 while other
            // tests use row 1.
            grid.Rows.Count = 3; // Row 0 is header, row 1 and 2 are data rows

            var provider = new EvteRo.Modules.PosGridProvider();
            // Assigned before SetupGrid, so the provider already sees this grid name while it sets
            // the grid up.
            grid.Options.GridName = "S04F_HoaDonBanSi.g";
            provider.SetupGrid(grid);

            return grid;
        }

        /// <summary>
        /// Creates a one-row table shaped like an item lookup result and returns its row. DVT and
        /// MaDVT are always CON and TenDVT is always Con. QuiCach, MoTa and DoDay stay DBNull, and
        /// CongThuc and MaDVTCW stay DBNull unless a formula is given, in which case MaDVTCW
        /// becomes M2. Each call makes its own table, so a test can add columns such as Model
        /// through row.Table without affecting any other row.
        /// </summary>
        private static DataRow CreateItemRow(string code, string name, double giaBanSi, double hsqdcw, int moHinhGia, string congThuc = null, double doDai = 0, double doRong = 0)
        {
            var dt = new DataTable();
            dt.Columns.Add("Code", typeof(string));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("QuiCach", typeof(string));
            dt.Columns.Add("MoTa", typeof(string));
            dt.Columns.Add("DVT", typeof(string));
            dt.Columns.Add("MaDVT", typeof(string));
            dt.Columns.Add("TenDVT", typeof(string));
            dt.Columns.Add("GiaBanSi", typeof(double));
            dt.Columns.Add("MaDVTCW", typeof(string));
            dt.Columns.Add("HSQDCW", typeof(double));
            dt.Columns.Add("DoDai", typeof(double));
            dt.Columns.Add("DoRong", typeof(double));
            dt.Columns.Add("DoDay", typeof(double));
            dt.Columns.Add("CongThuc", typeof(string));
            dt.Columns.Add("MoHinhGia", typeof(int));

            var row = dt.NewRow();
            row["Code"] = code;
            row["Name"] = name;
            row["DVT"] = "CON";
            row["MaDVT"] = "CON";
            row["TenDVT"] = "Con";
            row["GiaBanSi"] = giaBanSi;
            row["HSQDCW"] = hsqdcw;
            row["MoHinhGia"] = moHinhGia;
            row["DoDai"] = doDai;
            row["DoRong"] = doRong;
            if (!string.IsNullOrEmpty(congThuc))
            {
                row["CongThuc"] = congThuc;
                row["MaDVTCW"] = "M2";
            }
            dt.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// BindRow(dr, 1, 2) binds dr into data row 1 with a scanned quantity of 2. With
        /// NhapSLQuyRaSLCW on, the scanned value stays in SoLuong and the catch-weight quantity is
        /// derived from the item's HSQDCW.
        /// </summary>
        public static void Test_BarcodeScan_CatchWeight_NhapSLQuyRaSLCW_True()
        {
            // SyncConfig.Store holds the settings as the strings "True" and "False". The binders
            // under test read them at bind time, which is why each case sets its keys before
            // building the grid.
            PrineVo.Sync.SyncConfig.Store["CatchWeightItem"] = "True";
            PrineVo.Sync.SyncConfig.Store["NhapSLQuyRaSLCW"] = "True";
            // QuanLyM2 is forced off so that a value left behind by another test cannot bring the
            // M2 settings into this case.
            PrineVo.Sync.SyncConfig.Store["QuanLyM2"] = "False"; 

            var grid = CreateConfiguredGrid();
            // The binder writes prices into the GiaBan column, and the last assertion expects that
            // column to receive the item's GiaBanSi value of 50000.
            grid.RowBinder = new HangHoaBanRowBinder(grid, null, "GiaBan");

            var dr = CreateItemRow("CW01", "Catch Weight Item", 50000, 12, 2); // moHinhGia = 2
            
            grid.BindRow(dr, 1, 2);

            AssertEqual(2.0, CoreCols.GetDouble(Cols.SoLuong, grid, 1), "SoLuong must be the scanned quantity (2), not multiplied");
            AssertEqual(24.0, CoreCols.GetDouble(Cols.SoLuongCW, grid, 1), "SoLuongCW must be derived as HSQDCW * SoLuong (12 * 2 = 24)");
            AssertEqual(50000, CoreCols.GetDouble("GiaBan", grid, 1), "GiaBan should match GiaBanSi");
        }

        /// <summary>
        /// Same scan as the previous test, but with NhapSLQuyRaSLCW off. The scanned 2 still lands
        /// in SoLuong, but SoLuongCW is not derived from HSQDCW 12 and stays 0 until a weight is
        /// entered.
        /// </summary>
        public static void Test_BarcodeScan_CatchWeight_NhapSLQuyRaSLCW_False()
        {
            PrineVo.Sync.SyncConfig.Store["CatchWeightItem"] = "True";
            PrineVo.Sync.SyncConfig.Store["NhapSLQuyRaSLCW"] = "False";
            PrineVo.Sync.SyncConfig.Store["QuanLyM2"] = "False"; 

            var grid = CreateConfiguredGrid();
            grid.RowBinder = new HangHoaBanRowBinder(grid, null, "GiaBan");

            var dr = CreateItemRow("CW02", "Catch Weight Item 2", 60000, 12, 2); // moHinhGia = 2

            grid.BindRow(dr, 1, 2);

            AssertEqual(2.0, CoreCols.GetDouble(Cols.SoLuong, grid, 1), "SoLuong must be the scanned quantity (2), not multiplied by 12 or wiped to 0");
            AssertEqual(0.0, CoreCols.GetDouble(Cols.SoLuongCW, grid, 1), "SoLuongCW must remain 0 until weighed or entered");
        }

        /// <summary>
        /// A scanned quantity takes priority over the M2 formula. With QuanLyM2 on and CongThuc set
        /// to DoDai*DoRong, SoLuong keeps the scanned 5. DoDai and DoRong are 0 in this item row,
        /// so evaluating the formula would have written 0 instead.
        /// </summary>
        public static void Test_BarcodeScan_M2_WithCongThuc_PreservesScannedQuantity()
        {
            PrineVo.Sync.SyncConfig.Store["CatchWeightItem"] = "True";
            PrineVo.Sync.SyncConfig.Store["QuanLyM2"] = "True";

            var grid = CreateConfiguredGrid();
            grid.RowBinder = new HangHoaBanRowBinder(grid, null, "GiaBan");

            var dr = CreateItemRow("M2_01", "M2 Item With Formula", 80000, 0, 3, "DoDai*DoRong"); // moHinhGia = 3

            grid.BindRow(dr, 1, 5);

            AssertEqual(5.0, CoreCols.GetDouble(Cols.SoLuong, grid, 1), "Scanned SoLuong (5) must be preserved and not overwritten by M2 CongThuc");
            AssertEqual(80000, CoreCols.GetDouble("GiaBan", grid, 1), "GiaBan should match GiaBanSi");
        }
        /// <summary>
        /// Counterpart of the previous test. Passing null as the quantity, as a dropdown pick does,
        /// lets the binder evaluate CongThuc into SoLuong.
        /// </summary>
        public static void Test_LookupSelect_M2_WithCongThuc_EvaluatesFormulaWhenNoQuantity()
        {
            PrineVo.Sync.SyncConfig.Store["CatchWeightItem"] = "True";
            PrineVo.Sync.SyncConfig.Store["QuanLyM2"] = "True";

            var grid = CreateConfiguredGrid();
            // The grid cells and the item row both hold DoDai 3 and DoRong 4, so the expected 12
            // holds whichever of the two sources the formula reads.
            grid[1, "DoDai"] = 3.0;
            grid[1, "DoRong"] = 4.0;
            grid.RowBinder = new HangHoaBanRowBinder(grid, null, "GiaBan");

            var dr = CreateItemRow("M2_02", "M2 Dropdown Item", 75000, 0, 3, "DoDai*DoRong", 3.0, 4.0); // moHinhGia = 3

            grid.BindRow(dr, 1, null); // Searched via dropdown, no quantity passed

            AssertEqual(12.0, CoreCols.GetDouble(Cols.SoLuong, grid, 1), "When no quantity is passed, M2 formula should evaluate (3 * 4 = 12)");
        }

        /// <summary>
        /// Rebinding row 1 with a different catch-weight item must recompute SoLuongCW from the new
        /// item instead of keeping the old figure. The first scan gives 10 × HSQDCW 5 = 50, and the
        /// second must replace it with a value derived from the new HSQDCW of 10.
        /// </summary>
        public static void Test_ReplacingCatchWeightItem_ClearsOldQuantity()
        {
            PrineVo.Sync.SyncConfig.Store["CatchWeightItem"] = "True";
            PrineVo.Sync.SyncConfig.Store["NhapSLQuyRaSLCW"] = "True";

            var grid = CreateConfiguredGrid();
            grid.RowBinder = new HangHoaBanRowBinder(grid, null, "GiaBan");

            // Bind first CW item
            var dr1 = CreateItemRow("CW_OLD", "Initial CW Item", 40000, 5, 2);
            grid.BindRow(dr1, 1, 10);
            AssertEqual(50.0, CoreCols.GetDouble(Cols.SoLuongCW, grid, 1), "Initial CW quantity should be 50");

            // Replace with second CW item, scanning 3
            var dr2 = CreateItemRow("CW_NEW", "New CW Item", 45000, 10, 2);
            grid.BindRow(dr2, 1, 3);

            AssertEqual(3.0, CoreCols.GetDouble(Cols.SoLuong, grid, 1), "New SoLuong must be 3");
            AssertEqual(30.0, CoreCols.GetDouble(Cols.SoLuongCW, grid, 1), "New SoLuongCW must be freshly derived (3 * 10 = 30), old 50 must not survive");
        }

        /// <summary>
        /// An item with HSQDCW 0 and MoHinhGia 0 replaces a catch-weight item on the same row.
        /// SoLuongCW first becomes 4 × 5 = 20, and after the swap it must be 0, neither the old 20
        /// nor anything carried over.
        /// </summary>
        public static void Test_ReplacingCatchWeightWithNonCatchWeight_ResetsSoLuongCW()
        {
            PrineVo.Sync.SyncConfig.Store["CatchWeightItem"] = "True";
            PrineVo.Sync.SyncConfig.Store["NhapSLQuyRaSLCW"] = "True";

            var grid = CreateConfiguredGrid();
            grid.RowBinder = new HangHoaBanRowBinder(grid, null, "GiaBan");

            // Bind first CW item
            var dr1 = CreateItemRow("CW_OLD2", "Initial CW Item", 40000, 5, 2);
            grid.BindRow(dr1, 1, 4);
            AssertEqual(20.0, CoreCols.GetDouble(Cols.SoLuongCW, grid, 1), "Initial CW quantity should be 20");

            // Replace with non-CW item (moHinhGia = 0, HSQDCW = 0, Code = STD_NEW)
            var dr2 = CreateItemRow("STD_NEW", "Standard Item", 30000, 0, 0);
            grid.BindRow(dr2, 1, 2);

            AssertEqual(2.0, CoreCols.GetDouble(Cols.SoLuong, grid, 1), "Standard item SoLuong must be 2");
            AssertEqual(0.0, CoreCols.GetDouble(Cols.SoLuongCW, grid, 1), "SoLuongCW must be reset to 0 for non-catch-weight item");
        }

        /// <summary>
        /// The fourth constructor argument names the column that receives the scanned quantity.
        /// With SoLuongCW chosen, the scanned 3 goes there and SoLuong is derived in the other
        /// direction, multiplying by the item's HSQDCW of 5.
        /// </summary>
        public static void Test_BarcodeScan_ExplicitColSoLuong_CatchWeight()
        {
            PrineVo.Sync.SyncConfig.Store["CatchWeightItem"] = "True";
            PrineVo.Sync.SyncConfig.Store["NhapSLQuyRaSLCW"] = "False";

            var grid = CreateConfiguredGrid();
            grid.RowBinder = new HangHoaBanRowBinder(grid, null, "GiaBan", Cols.SoLuongCW);

            var dr = CreateItemRow("CW03", "Explicit CW Column Item", 55000, 5, 2); // moHinhGia = 2

            grid.BindRow(dr, 1, 3);

            AssertEqual(3.0, CoreCols.GetDouble(Cols.SoLuongCW, grid, 1), "Explicit ColSoLuong should assign 3 to SoLuongCW");
            AssertEqual(15.0, CoreCols.GetDouble(Cols.SoLuong, grid, 1), "SoLuong should derive as HSQDCW * SoLuongCW (5 * 3 = 15)");
        }

        /// <summary>
        /// Calls BindHangHoaItemFields with a null target, so it works on the grid's current row.
        /// CoreCols.SetValue without a row index writes to that current row, which is why grid.Row
        /// is set to 1 before the two cells are pre-filled.
        /// </summary>
        public static void Test_BindHangHoaItemFields_SkipsCellIfHasValue()
        {
            PrineVo.Sync.SyncConfig.Store["BindItems"] = "True";

            var grid = CreateConfiguredGrid();
            // Setup grid columns Field1 and Field3
            if (!grid.Cols.Contains("Field1"))
            {
                var c = grid.Cols.Add();
                c.Name = "Field1";
            }
            if (!grid.Cols.Contains("Field3"))
            {
                var c = grid.Cols.Add();
                c.Name = "Field3";
            }

            var binder = new HangHoaBanRowBinder(grid, null, "GiaBan");
            grid.RowBinder = binder;

            var drItem = CreateItemRow("HH01", "Item 1", 10000, 0, 0);
            // Model and DoDay are the HH-side values read by the mapping below. DoDay already
            // exists from CreateItemRow and is DBNull until it is set here.
            drItem.Table.Columns.Add("Model", typeof(string));
            drItem["Model"] = "ProductModelXYZ";
            drItem["DoDay"] = 2.5;

            // Set row selection to 1 so it targets row 1
            grid.Row = 1;

            // Set Field1 and Field3 to pre-existing values in the grid
            CoreCols.SetValue("Field1", grid, "ExistingModel");
            CoreCols.SetValue("Field3", grid, "ExistingCustomerNote");

            // Set ColView mapping explicitly:
            var colviews = new List<PrineVo.ColView>
            {
                ColBuilder.Column("Field1").Bind("HH.Model").Build(),
                ColBuilder.Column("DoDay").Bind("HH.DoDay").Build(),
                ColBuilder.Column("Field3").Bind("KH.Field2").Build()
            };
            // WithCols replaces the grid's ColView list after the binder was created. The binder
            // therefore has to pick up the mapping at bind time, not at construction.
            grid.Options.WithCols(colviews);

            // Now call BindHangHoaItemFields with no dr1. 
            // Since Field1 is mapped to HH.Model, it should overwrite with drItem["Model"].
            // Since Field3 is mapped to KH.Field2, it should be skipped because grid already has "ExistingCustomerNote".
            // Since DoDay is mapped to HH.DoDay and cell (1, DoDay) is empty, it should be filled with 2.5.
            binder.BindHangHoaItemFields(drItem, null);

            // GetString without a row index reads the current row, which is row 1 as set above.
            var fld1Value = CoreCols.GetString("Field1", grid);
            if (fld1Value != "ProductModelXYZ")
                throw new Exception($"Field1 should overwrite with new product model 'ProductModelXYZ', but was '{fld1Value}'");

            var fld3Value = CoreCols.GetString("Field3", grid);
            if (fld3Value != "ExistingCustomerNote")
                throw new Exception($"Field3 should preserve existing customer value 'ExistingCustomerNote', but was '{fld3Value}'");

            var doDayValue = CoreCols.GetDouble("DoDay", grid);
            AssertEqual(2.5, doDayValue, "DoDay should be populated because cell was empty");
        }

        /// <summary>
        /// With an explicit target row, BindHangHoaItemFields writes into that DataRow, and the
        /// value in the grid's current cell must not make it skip. The grid holds ExistingGridValue
        /// in Field1, yet target's Field1 must become the item's Model.
        /// </summary>
        public static void Test_BindHangHoaItemFields_ExplicitItemIgnoresCurrentGridValue()
        {
            PrineVo.Sync.SyncConfig.Store["BindItems"] = "True";

            var grid = CreateConfiguredGrid();
            if (!grid.Cols.Contains("Field1"))
            {
                var column = grid.Cols.Add();
                column.Name = "Field1";
            }

            grid.Options.WithCols(new List<PrineVo.ColView>
            {
                ColBuilder.Column("Field1").Bind("HH.Model").Build()
            });
            grid.Row = 1;
            CoreCols.SetValue("Field1", grid, "ExistingGridValue");

            var sourceItem = CreateItemRow("HH-EXPLICIT", "Explicit item", 10000, 0, 0);
            sourceItem.Table.Columns.Add("Model", typeof(string));
            sourceItem["Model"] = "NewItemModel";

            // The target has only a Field1 column, and that column starts as DBNull, so the target
            // row has no existing value of its own.
            var dtTarget = new DataTable();
            dtTarget.Columns.Add("Field1", typeof(string));
            var target = dtTarget.NewRow();
            dtTarget.Rows.Add(target);

            // This binder is never assigned as grid.RowBinder. It still takes the ColView mapping
            // from the grid it was built with.
            var binder = new HangHoaBanRowBinder(grid, null, "GiaBan");

            binder.BindHangHoaItemFields(sourceItem, target);

            if (CoreCols.GetString("Field1", target) != "NewItemModel")
                throw new Exception("An explicit item row should not be skipped because the current grid row already has a value");
        }

        /// <summary>
        /// Runs the purchase-side entry point on a grid that the test gave no RowBinder. Three
        /// effects are checked: a HangHoaMuaRowBinder is installed on the grid, Field1 is filled
        /// from HH.Model, and the SoLuongCW of 7 set beforehand is cleared to 0.
        /// </summary>
        public static void Test_Binding_AfterSfBarCodeMua_BindsConfiguredItemFields()
        {
            PrineVo.Sync.SyncConfig.Store["BindItems"] = "True";

            var grid = CreateConfiguredGrid();
            if (!grid.Cols.Contains("Field1"))
            {
                var column = grid.Cols.Add();
                column.Name = "Field1";
            }

            grid.Options.WithCols(new List<PrineVo.ColView>
            {
                ColBuilder.Column("Field1").Bind("HH.Model").Build()
            });
            grid.Row = 1;

            var sourceItem = CreateItemRow("HH-MUA", "Purchase item", 10000, 0, 0);
            sourceItem.Table.Columns.Add("Model", typeof(string));
            sourceItem["Model"] = "PurchaseModel";

            // Stands for a catch-weight quantity left over from a previous item on this row.
            grid.SetValue(1, "SoLuongCW", 7.0);

            PosUIHelper.Binding_AfterSfBarCodeMua(grid, sourceItem, "GiaBan");

            if (!(grid.RowBinder is HangHoaMuaRowBinder))
                throw new Exception("Binding_AfterSfBarCodeMua should initialize a purchase RowBinder");
            if (CoreCols.GetString("Field1", grid) != "PurchaseModel")
                throw new Exception("Binding_AfterSfBarCodeMua should bind configured item fields through RowBinder");
            AssertEqual(0, CoreCols.GetDouble("SoLuongCW", grid), "Purchase binding should clear catch-weight quantity from the previous item");
        }

        /// <summary>
        /// The source row has only a MaDVT column and no DVT column. SetDvt must still return KG
        /// and write it to both MaDVT and DVT on the current row 1.
        /// </summary>
        public static void Test_SetDvt_GridHelper_FallsBackToMaDVT()
        {
            var grid = CreateConfiguredGrid();
            grid.Row = 1;

            var dr = new DataTable();
            dr.Columns.Add("MaDVT", typeof(string));
            var row = dr.NewRow();
            row["MaDVT"] = "KG";
            dr.Rows.Add(row);

            var result = PosUIHelper.SetDvt(row, grid, "DVT"); 
            if (result != "KG" || CoreCols.GetString(Cols.MaDVT, grid) != "KG" || CoreCols.GetString(Cols.DVT, grid) != "KG")
                throw new Exception("PosUIHelper.SetDvt should use the RowBinder MaDVT fallback");
        }

        /// <summary>
        /// BindFieldsFromGridColView takes the item row, the grid row's backing DataRow and a
        /// customer row. As the assertions show, HH sources are read from the item row and KH
        /// sources from the customer row. Field4 has a ColView but no bind source, so it must stay
        /// empty.
        /// </summary>
        public static void Test_RowBinder_BindFieldsFromGridColView_UsesColView()
        {
            PrineVo.Sync.SyncConfig.Store["BindItems"] = "True";

            var grid = CreateConfiguredGrid();
            if (!grid.Cols.Contains("Field1"))
            {
                var c = grid.Cols.Add();
                c.Name = "Field1";
            }
            if (!grid.Cols.Contains("Field3"))
            {
                var c = grid.Cols.Add();
                c.Name = "Field3";
            }
            if (!grid.Cols.Contains("Field4"))
            {
                var c = grid.Cols.Add();
                c.Name = "Field4";
            }

            var drItem = CreateItemRow("HH02", "Item 2", 15000, 0, 0);
            drItem.Table.Columns.Add("Model", typeof(string));
            drItem.Table.Columns.Add("MauSac", typeof(string));
            drItem["Model"] = "ModelFromHH";
            drItem["MauSac"] = "RedColor";

            var dtKH = new DataTable();
            dtKH.Columns.Add("Field2", typeof(string));
            var drKH = dtKH.NewRow();
            drKH["Field2"] = "VIPCustomer";
            dtKH.Rows.Add(drKH);

            grid.Row = 1;

            var colviews = new List<PrineVo.ColView>
            {
                ColBuilder.Column("Field1").Bind("HH.Model").Build(),
                ColBuilder.Column("Field3").Bind("KH.Field2").Build(),
                ColBuilder.Column("Field4").Build() // No BindSource defined
            };
            grid.Options.WithCols(colviews);
            // itemRow is null whenever grid row 1 has no DataRowView behind it. The assertions
            // read the grid cells in either case.
            var itemRow = (grid.Rows[1].DataSource as DataRowView)?.Row;

            var binder = new HangHoaBanRowBinder(grid, null, "GiaBan");
            binder.BindFieldsFromGridColView(drItem, itemRow, drKH);

            string val1 = CoreCols.GetString("Field1", grid);
            if (val1 != "ModelFromHH")
                throw new Exception($"Field1 expected 'ModelFromHH' via ColView, but got '{val1}'");

            string val3 = CoreCols.GetString("Field3", grid);
            if (val3 != "VIPCustomer")
                throw new Exception($"Field3 expected 'VIPCustomer' via ColView, but got '{val3}'");

            string val4 = CoreCols.GetString("Field4", grid);
            if (!string.IsNullOrEmpty(val4))
                throw new Exception($"Field4 should remain empty when no ColView BindSource is specified, but got '{val4}'");
        }

        /// <summary>
        /// Uses one binder across two WithCols calls. After the mapping moves from Field1←HH.Model
        /// to Field2←HH.Label, the second bind must fill Field2 with LabelB. Any column resolution
        /// the binder caches therefore has to follow the grid's current options.
        /// </summary>
        public static void Test_RowBinder_ResolveColumns_PrecalculatedAndCached()
        {
            PrineVo.Sync.SyncConfig.Store["BindItems"] = "True";

            var grid = CreateConfiguredGrid();
            if (!grid.Cols.Contains("Field1"))
            {
                var c = grid.Cols.Add();
                c.Name = "Field1";
            }
            if (!grid.Cols.Contains("Field2"))
            {
                var c = grid.Cols.Add();
                c.Name = "Field2";
            }

            grid.Row = 1;

            // A plain table that has MaHang where CreateItemRow uses a Code column.
            var dtItem = new DataTable();
            dtItem.Columns.Add("MaHang", typeof(string));
            dtItem.Columns.Add("Name", typeof(string));
            dtItem.Columns.Add("Model", typeof(string));
            dtItem.Columns.Add("Label", typeof(string));

            var row1 = dtItem.NewRow();
            row1["MaHang"] = "SP01";
            row1["Name"] = "Hang A";
            row1["Model"] = "ModelA";
            row1["Label"] = "LabelA";
            dtItem.Rows.Add(row1);

            var colviews1 = new List<PrineVo.ColView>
            {
                ColBuilder.Column("Field1").Bind("HH.Model").Build()
            };
            grid.Options.WithCols(colviews1);
            
            var binder = new HangHoaBanRowBinder(grid, null, "GiaBan");
            grid.RowBinder = binder;

            // Taken once and reused for both binds, so both calls target the same grid row 1.
            var itemRow = (grid.Rows[1].DataSource as DataRowView)?.Row;

            // 1. Initial bind
            binder.BindFieldsFromGridColView(row1, itemRow, null);

            if (CoreCols.GetString("Field1", grid) != "ModelA")
                throw new Exception($"Field1 expected 'ModelA', got '{CoreCols.GetString("Field1", grid)}'");

            // 2. Change ColView mapping in grid
            var colviews2 = new List<PrineVo.ColView>
            {
                ColBuilder.Column("Field2").Bind("HH.Label").Build()
            };
            grid.Options.WithCols(colviews2);

            var row2 = dtItem.NewRow();
            row2["MaHang"] = "SP02";
            row2["Name"] = "Hang B";
            row2["Model"] = "ModelB";
            row2["Label"] = "LabelB";
            dtItem.Rows.Add(row2);

            // Bind second time: the new mapping must be used
            binder.BindFieldsFromGridColView(row2, itemRow, null);

            if (CoreCols.GetString("Field2", grid) != "LabelB")
                throw new Exception($"Field2 expected 'LabelB' after column update, got '{CoreCols.GetString("Field2", grid)}'");
        }

        /// <summary>
        /// Each query is wrapped as SELECT TOP 1 * FROM (query) t, with its filter parameters bound
        /// to empty strings. Only the column set of the result is checked, and an empty result
        /// still carries its columns, so the data in the database does not matter.
        /// </summary>
        public static void Test_LookupQueries_ContainRequiredFields()
        {
            // The columns each query must expose while BindItems is True. The customer list
            // includes the five Field columns, and the item list includes the attribute columns
            // that ColView binds can read.
            var coreCustomerCols = new[] { "Field1", "Field2", "Field3", "Field4", "Field5", "Code", "Name", "DiaChi", "DienThoai" };
            var coreItemCols = new[] { "Model", "Label", "Origin", "DoDay", "ChieuDay", "KhoiLuong", "KichThuoc", "TrongLuong", "MaHang", "Name", "NhomHang", "QuiCach", "MoTa", "MauSac" };
            
            // The queries are read after this assignment, so their column lists are expected to
            // follow the BindItems value in force at the time of each read.
            PrineVo.Sync.SyncConfig.Store["BindItems"] = "True";

            // 1. Verify Customer query columns when BindItems = True
            var dtKHTrue = PrineVo.Db.QueryReturnTable(
                $"SELECT TOP 1 * FROM ({LookupKhachHang.Query}) t",
                "@strFilter", SqlDbType.NVarChar, ""
            );
            
            foreach (var col in coreCustomerCols)
            {
                if (!dtKHTrue.Columns.Contains(col))
                    throw new Exception($"LookupKhachHang.Query (BindItems=true) is missing column: {col}");
            }

            // 2. Verify HangHoaSetup Quote query columns when BindItems = True
            var dtQuote = PrineVo.Db.QueryReturnTable(
                $"SELECT TOP 1 * FROM ({LookupHangHoaSetup.SQL_HangHoaGia}) t",
                "@MaBG", SqlDbType.NVarChar, "", "@strFilter", SqlDbType.NVarChar, ""
            );
            
            foreach (var col in coreItemCols)
            {
                if (!dtQuote.Columns.Contains(col))
                    throw new Exception($"LookupHangHoaSetup.SQL_HangHoaGia (BindItems=true) is missing column: {col}");
            }

            // 3. Verify LookupHangHoa.SQL (CTE variant)
            var hanghoaLookup = new LookupHangHoa();
            var dtCTE = PrineVo.Db.QueryReturnTable(
                $"SELECT TOP 1 * FROM ({hanghoaLookup.SQL}) t"
            );
            foreach (var col in coreItemCols)
            {
                if (!dtCTE.Columns.Contains(col))
                    throw new Exception($"LookupHangHoa.SQL (BindItems=true) is missing column: {col}");
            }

            // Now test with BindItems disabled
            PrineVo.Sync.SyncConfig.Store["BindItems"] = "False";
            
            // Customer với BindItems = false vẫn cũng luôn chứa, không còn thêm cột
            var dtKHFalse = PrineVo.Db.QueryReturnTable(
                $"SELECT TOP 1 * FROM ({LookupKhachHang.Query}) t",
                "@strFilter", SqlDbType.NVarChar, ""
            );
            
            // With BindItems off, the customer query must still return Code, Name and Field1. For
            // the two item queries only the absence of Model is checked.
            if (!dtKHFalse.Columns.Contains("Code") || !dtKHFalse.Columns.Contains("Name") || !dtKHFalse.Columns.Contains("Field1"))
                throw new Exception("LookupKhachHang.Query must contain Code, Name, and Field1");

            // HangHoaSetup Quote với BindItems = false giữ nguyên ít cột
            var dtQuoteFalse = PrineVo.Db.QueryReturnTable(
                $"SELECT TOP 1 * FROM ({LookupHangHoaSetup.SQL_HangHoaGia}) t",
                "@MaBG", SqlDbType.NVarChar, "", "@strFilter", SqlDbType.NVarChar, ""
            );
            if (dtQuoteFalse.Columns.Contains("Model"))
                throw new Exception("LookupHangHoaSetup.SQL_HangHoaGia (BindItems=false) should not contain Model");

            // CTE variant của LookupHangHoa với BindItems = false giữ nguyên ít cột
            var hanghoaLookupFalse = new LookupHangHoa();
            // A new LookupHangHoa is created after the switch, and its SQL must no longer include
            // Model.
            var dtCTEFalse = PrineVo.Db.QueryReturnTable(
                $"SELECT TOP 1 * FROM ({hanghoaLookupFalse.SQL}) t"
            );
            if (dtCTEFalse.Columns.Contains("Model"))
                throw new Exception("LookupHangHoa.SQL (BindItems=false) should not contain Model");
            
            
            // Restore
            PrineVo.Sync.SyncConfig.Store["BindItems"] = "True";
        }

        /// <summary>
        /// ColView keeps BindSource and DefaultValue in a JSON Setting string under the keys
        /// bind_src and dfv. Reading Setting produces the JSON from the current properties, and
        /// assigning Setting parses it back into them.
        /// </summary>
        public static void Test_ColView_SettingMap_SerializationOnDemand()
        {
            // 1. Setting starts empty
            var col = new PrineVo.ColView { ColName = "TestCol" };
            if (!string.IsNullOrEmpty(col.Setting))
                throw new Exception($"Setting should initially be empty, but was '{col.Setting}'");

            // 2. Set typed properties and check serialization
            col.BindSource = "HH.Model";
            col.DefaultValue = "DefaultValue1";

            if (col.BindSource != "HH.Model")
                throw new Exception($"BindSource should be 'HH.Model', got '{col.BindSource}'");
            if (col.DefaultValue != "DefaultValue1")
                throw new Exception($"DefaultValue should be 'DefaultValue1', got '{col.DefaultValue}'");

            var serializedSetting = col.Setting;
            // Checked with Contains rather than equality, so the order of the keys and any extra
            // keys in the JSON do not matter.
            if (!serializedSetting.Contains("\"bind_src\":\"HH.Model\"") || !serializedSetting.Contains("\"dfv\":\"DefaultValue1\""))
                throw new Exception($"Serialized Setting mismatch: {serializedSetting}");

            // 3. Clear properties
            col.BindSource = "";
            // An empty string and null both count as unset. After clearing both properties,
            // HasSetting is false and Setting is empty.
            col.DefaultValue = null;

            if (col.HasSetting)
                throw new Exception("ColView should not have settings after clearing properties");

            if (!string.IsNullOrEmpty(col.Setting))
                throw new Exception($"Setting should be empty after clearing, got '{col.Setting}'");

            // 4. Raw setter
            col.Setting = "{\"bind_src\":\"KH.MaKH\",\"dfv\":\"KH001\"}";
            if (col.BindSource != "KH.MaKH")
                throw new Exception($"BindSource expected 'KH.MaKH' after setting Setting JSON, got '{col.BindSource}'");
            if (col.DefaultValue != "KH001")
                throw new Exception($"DefaultValue expected 'KH001' after setting Setting JSON, got '{col.DefaultValue}'");

            // 5. Grid-editor regression: changing one typed property must not erase other grid settings.
            var dr = new DataTable();
            // Models a row from the grid editor. The Setting JSON holds an old dfv, a bind_src and
            // a key the typed properties do not know, while the DefaultValue and BindSource
            // columns hold the edited values. FromRow must let the columns win, giving new and
            // KH.Field2, and must carry custom:keep through unchanged.
            dr.Columns.Add("ColName", typeof(string));
            dr.Columns.Add("Setting", typeof(string));
            dr.Columns.Add("DefaultValue", typeof(string));
            dr.Columns.Add("BindSource", typeof(string));
            var row = dr.Rows.Add("Field1", "{\"dfv\":\"old\",\"bind_src\":\"HH.Model\",\"custom\":\"keep\"}", "new", "KH.Field2");
            var editedCol = PrineVo.ColView.FromRow(row);
            var editedSetting = editedCol.Setting;
            if (editedCol.DefaultValue != "new" || editedCol.BindSource != "KH.Field2" || !editedSetting.Contains("\"custom\":\"keep\""))
                throw new Exception("Editing default value and bind source must preserve other settings: " + editedSetting);
        }

        /// <summary>
        /// Invokes the private InitBindSourceEditor and then reads the private cboGridBindSource
        /// combo box. If either member is renamed, GetMethod or GetField returns null and the test
        /// fails with a NullReferenceException instead of a descriptive message.
        /// </summary>
        public static void Test_InitBindSourceEditor_ContainsExactTableColumns_WithoutAliases()
        {
            var form = new Sydara.Menus.FormSettingGrid();
            var method = typeof(Sydara.Menus.FormSettingGrid).GetMethod("InitBindSourceEditor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            method.Invoke(form, null);

            var fieldCbo = typeof(Sydara.Menus.FormSettingGrid).GetField("cboGridBindSource", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            var cbo = (System.Windows.Forms.ComboBox)fieldCbo.GetValue(form);

            // Items are compared without regard to case, so an entry KH.field1 would satisfy
            // KH.Field1.
            var actual = new System.Collections.Generic.HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
            foreach (var item in cbo.Items)
                actual.Add(item.ToString());

            // The required entries are table-qualified column names such as HH.ChieuDai and
            // HH.TrongLuong.
            var expectedContains = new[]
            {
                "KH.Field1", "KH.Field2", "KH.Field3", "KH.Field4", "KH.Field5",
                "HH.QuiCach", "HH.MoTa", "HH.Model", "HH.Label", "HH.Origin", "HH.NamSX", "HH.MauSac", "HH.ChieuDai", "HH.ChieuRong", "HH.ChieuDay", "HH.KichThuoc", "HH.TrongLuong"
            };

            foreach (var c in expectedContains)
            {
                if (!actual.Contains(c))
                    throw new Exception($"InitBindSourceEditor is missing exact column: '{c}'. Actual items: [{string.Join(", ", actual)}]");
            }

            // None of these may appear. They include key and name columns and the DoDai, DoRong,
            // DoDay and KhoiLuong forms, while the Chieu* and TrongLuong forms are required above.
            var unexpected = new[]
            {
                "KH.MaKH", "KH.TenKH_V", "KH.TenKH", "KH.MaSoThue", "KH.GhiChu", "KH.NhomKH", "KH.DiaChi", "KH.DienThoai", "KH.MST", "KH.Note",
                "HH.MaHang", "HH.TenHang_V", "HH.TenHang", "HH.NhomHang", "HH.DoDay", "HH.KhoiLuong", "HH.DoDai", "HH.DoRong"
            };

            foreach (var c in unexpected)
            {
                if (actual.Contains(c))
                    throw new Exception($"InitBindSourceEditor should not contain column: {c}");
            }
        }

        /// <summary>
        /// Checks only the argument validation and the empty-map case of BatchUpdateBindSource. The
        /// first call passes three arguments and the others pass two.
        /// </summary>
        public static void Test_BatchUpdateBindSource_SingleGridName()
        {
            // This test ensures the core validation for the single GridName constraint works.
            bool resultNull = PrineVo.GridDefDb.BatchUpdateBindSource(null, null, null);
            if (resultNull)
                throw new Exception("BatchUpdateBindSource should return false for null gridName");

            bool resultEmpty = PrineVo.GridDefDb.BatchUpdateBindSource("", new Dictionary<string, string>());
            if (resultEmpty)
                throw new Exception("BatchUpdateBindSource should return false for empty gridName");

            // For non-empty GridName with an empty map, it should return true
            var emptyDict = new Dictionary<string, string>();
            // A valid grid name with nothing to update counts as success.
            bool resultBothEmpty = PrineVo.GridDefDb.BatchUpdateBindSource("ValidGrid", emptyDict);
            if (!resultBothEmpty)
                throw new Exception("BatchUpdateBindSource should return true for empty colBindMap");
        }

        /// <summary>
        /// Passes two selected item rows to ChonMaHang_Multi together with an empty dtItem. That
        /// table has the line-item columns plus Field1, Field2, DoDay and KhoiLuong. The test then
        /// checks that each new row received its own item's mapped values, in selection order.
        /// </summary>
        public static void Test_ChonMaHang_Muiltil_BindsItemFieldsToDrItem()
        {
            PrineVo.Sync.SyncConfig.Store["BindItems"] = "True";

            var grid = CreateConfiguredGrid();
            var colviews = new List<PrineVo.ColView>
            {
                ColBuilder.Column("Field1").Bind("HH.Model").Build(),
                ColBuilder.Column("Field2").Bind("HH.Label").Build(),
                ColBuilder.Column("DoDay").Bind("HH.ChieuDay").Build(),
                ColBuilder.Column("KhoiLuong").Bind("HH.KhoiLuong").Build()
            };
            // DoDay is mapped from HH.ChieuDay, not HH.DoDay, so the expected 1.5 and 3.0 come
            // from the ChieuDay column of the source rows.
            grid.Options.WithCols(colviews);

            var binder = new HangHoaBanRowBinder(grid, null, "GiaBan");
            grid.RowBinder = binder;

            var dtItem = new DataTable();
            // Add necessary columns
            dtItem.Columns.Add("MaBienThe", typeof(string));
            dtItem.Columns.Add("MaHang", typeof(string));
            dtItem.Columns.Add("MaHang2", typeof(string));
            dtItem.Columns.Add("TenHang", typeof(string));
            dtItem.Columns.Add("DVT", typeof(string));
            dtItem.Columns.Add("MaDVT", typeof(string));
            dtItem.Columns.Add("TenDVT", typeof(string));
            dtItem.Columns.Add("TenSize", typeof(string));
            dtItem.Columns.Add("TenMau", typeof(string));
            dtItem.Columns.Add("MaKho", typeof(string));
            dtItem.Columns.Add("TenKho", typeof(string));
            dtItem.Columns.Add("CK2", typeof(double));
            dtItem.Columns.Add("TyLeVAT", typeof(double));
            dtItem.Columns.Add("SoLuong", typeof(double));
            dtItem.Columns.Add("GiaBan", typeof(double));
            dtItem.Columns.Add("DonGia", typeof(double));
            dtItem.Columns.Add("ID1", typeof(string));
            dtItem.Columns.Add("TienCK", typeof(double));
            dtItem.Columns.Add("TienCK2", typeof(double));
            dtItem.Columns.Add("TienVAT", typeof(double));
            dtItem.Columns.Add("TienHang", typeof(double));
            dtItem.Columns.Add("ThanhTien", typeof(double));
            dtItem.Columns.Add("Field1", typeof(string));
            dtItem.Columns.Add("Field2", typeof(string));
            dtItem.Columns.Add("DoDay", typeof(double));
            dtItem.Columns.Add("KhoiLuong", typeof(double));

            // The source rows gain Model, Label, ChieuDay and KhoiLuong to serve the mappings
            // above. Their item code sits in the Code column, not in MaHang.
            var drItem1 = CreateItemRow("HH01", "Item 1", 10000, 0, 0);
            drItem1.Table.Columns.Add("Model", typeof(string));
            drItem1.Table.Columns.Add("Label", typeof(string));
            drItem1.Table.Columns.Add("ChieuDay", typeof(double));
            drItem1.Table.Columns.Add("KhoiLuong", typeof(double));
            drItem1["Model"] = "Model_1";
            drItem1["Label"] = "Label_1";
            drItem1["ChieuDay"] = 1.5;
            drItem1["KhoiLuong"] = 2.5;

            var drItem2 = CreateItemRow("HH02", "Item 2", 20000, 0, 0);
            drItem2.Table.Columns.Add("Model", typeof(string));
            drItem2.Table.Columns.Add("Label", typeof(string));
            drItem2.Table.Columns.Add("ChieuDay", typeof(double));
            drItem2.Table.Columns.Add("KhoiLuong", typeof(double));
            drItem2["Model"] = "Model_2";
            drItem2["Label"] = "Label_2";
            drItem2["ChieuDay"] = 3.0;
            drItem2["KhoiLuong"] = 4.0;

            var drs = new DataRow[] { drItem1, drItem2 };

            // dtItem is filled in place, and the assertions read dtItem rather than the grid.
            PosUIHelper.ChonMaHang_Multi(grid, dtItem, drs, "ID01", null, "0", 0, true, 1);

            if (dtItem.Rows.Count != 2)
                throw new Exception($"Expected 2 rows in dtItem, got {dtItem.Rows.Count}");

            var itemRow1 = dtItem.Rows[0];
            // The casts to double need the mapped numeric values to be stored as doubles. A DBNull
            // in DoDay or KhoiLuong would throw InvalidCastException, and that is counted as a
            // failure.
            if (itemRow1["Field1"].ToString() != "Model_1" || itemRow1["Field2"].ToString() != "Label_1" || (double)itemRow1["DoDay"] != 1.5 || (double)itemRow1["KhoiLuong"] != 2.5)
                throw new Exception("Row 1 field mapping failed in ChonMaHang_Multi");

            var itemRow2 = dtItem.Rows[1];
            if (itemRow2["Field1"].ToString() != "Model_2" || itemRow2["Field2"].ToString() != "Label_2" || (double)itemRow2["DoDay"] != 3.0 || (double)itemRow2["KhoiLuong"] != 4.0)
                throw new Exception("Row 2 field mapping failed in ChonMaHang_Multi");
        }

        /// <summary>
        /// KhoiLuong is bound from HH.KichThuoc, whose value 100x200 does not parse as a number.
        /// The binder must not write that text into the numeric cell and must take the item's own
        /// KhoiLuong of 5.5 instead. The cell starts at 0.0, so a skipped write would show as 0.
        /// </summary>
        public static void Test_KhoiLuong_NumericProtection_AndFallback()
        {
            PrineVo.Sync.SyncConfig.Store["BindItems"] = "True";

            var grid = CreateConfiguredGrid();
            if (!grid.Cols.Contains("KhoiLuong"))
            {
                var c = grid.Cols.Add();
                c.Name = "KhoiLuong";
            }

            var colviews = new List<PrineVo.ColView>
            {
                ColBuilder.Column("KhoiLuong").Bind("HH.KichThuoc").Build()
            };
            grid.Options.WithCols(colviews);

            var drItem = CreateItemRow("HH03", "Item 3", 10000, 0, 0);
            drItem.Table.Columns.Add("KichThuoc", typeof(string));
            drItem.Table.Columns.Add("KhoiLuong", typeof(double));
            drItem["KichThuoc"] = "100x200"; // Non-numeric length/width
            drItem["KhoiLuong"] = 5.5;       // Numeric weight

            var binder = new HangHoaBanRowBinder(grid, null, "GiaBan");
            grid.Row = 1;
            grid.SetValue(1, "KhoiLuong", 0.0);

            binder.BindHangHoaItemFields(drItem, null);

            double resultKhoiLuong = CoreCols.GetDouble("KhoiLuong", grid);
            AssertEqual(5.5, resultKhoiLuong, "KhoiLuong should fallback to numeric KhoiLuong when KichThuoc is non-numeric");
        }

        /// <summary>
        /// Compares with an absolute tolerance of 0.0001, so 24.00001 passes for 24 while 24.001
        /// fails. Integer expected values such as 50000 are widened to double.
        /// </summary>
        private static void AssertEqual(double expected, double actual, string message)
        {
            if (Math.Abs(expected - actual) > 0.0001)
                throw new Exception($"Assertion failed: Expected {expected}, but got {actual}. Details: {message}");
        }

        /// <summary>
        /// With no RowBinder on the grid, CW_GridAfterEdit after a SoLuong edit must still return
        /// true and fill SoLuongCW as SoLuong × HSQDCW. This case sets IsQLCatchWeight, not the
        /// CatchWeightItem key used by the binding tests.
        /// </summary>
        public static void Test_CW_GridAfterEdit_UsesDefaultBinder_WhenRowBinderNull()
        {
            PrineVo.Sync.SyncConfig.Store["IsQLCatchWeight"] = "True";
            PrineVo.Sync.SyncConfig.Store["NhapSLQuyRaSLCW"] = "True";

            var grid = CreateConfiguredGrid();
            // Set RowBinder = null to test the default binder path
            grid.RowBinder = null;
            
            grid.SetValue(1, "MaHang", "HH01");
            grid.SetValue(1, "HSQDCW", 2.0);
            grid.SetValue(1, "SoLuong", 5.0);
            // SoLuongCW starts at 0, so a value of 10 afterwards can only come from the
            // recalculation. grid.Row is then pointed at row 1 so the edit applies to the row that
            // holds these values.
            grid.SetValue(1, "SoLuongCW", 0.0);
            grid.Row = 1;
            
            bool handled = grid.CW_GridAfterEdit(Cols.SoLuong);
            if (!handled)
                throw new Exception("CW_GridAfterEdit should be handled via default binder when RowBinder is null");
            
            double actualSLCW = CoreCols.GetDouble("SoLuongCW", grid);
            AssertEqual(10.0, actualSLCW, "SoLuongCW should be calculated as 5.0 * 2.0 = 10.0");
        }

        /// <summary>
        /// The reverse direction, run here through a purchase binder. With NhapSLQuyRaSLCW off,
        /// editing SoLuongCW to 5 with HSQDCW 2 must set SoLuong to 5 × 2.
        /// </summary>
        public static void Test_CW_GridAfterEdit_UpdatesSoLuongFromSoLuongCW()
        {
            PrineVo.Sync.SyncConfig.Store["IsQLCatchWeight"] = "True";
            PrineVo.Sync.SyncConfig.Store["NhapSLQuyRaSLCW"] = "False";
            
            var grid = CreateConfiguredGrid();
            grid.RowBinder = new HangHoaMuaRowBinder(grid, null, "GiaBan");
            
            grid.SetValue(1, "MaHang", "HH01");
            grid.SetValue(1, "HSQDCW", 2.0);
            grid.SetValue(1, "SoLuong", 0.0);
            grid.SetValue(1, "SoLuongCW", 5.0); // Edit SoLuongCW cell
            grid.Row = 1;
            
            bool handled = grid.CW_GridAfterEdit(Cols.SoLuongCW);
            if (!handled)
                throw new Exception("CW_GridAfterEdit should handle a non-zero SoLuongCW edit");
            
            double actualSL = CoreCols.GetDouble("SoLuong", grid);
            AssertEqual(10.0, actualSL, "SoLuong should be calculated as 5.0 * 2.0 = 10.0");
        }

        /// <summary>
        /// Calls the static PosUIHelper overload with a destination DataRow and no grid, so no
        /// ColView mapping is available and the built-in default mapping applies. Values can only
        /// land in columns that drDest actually has.
        /// </summary>
        public static void Test_BindHangHoaItemFields_FallbackDefault_WhenGridNull()
        {
            PrineVo.Sync.SyncConfig.Store["BindItems"] = "True";
            
            var drItem = CreateItemRow("HH04", "Item 4", 20000, 0, 0);
            drItem.Table.Columns.Add("Model", typeof(string));
            drItem.Table.Columns.Add("Label", typeof(string));
            drItem.Table.Columns.Add("MauSac", typeof(string));
            drItem.Table.Columns.Add("Field3", typeof(string));
            drItem["Model"] = "Model_X";
            drItem["Label"] = "Label_Y";
            drItem["DoDay"] = 2.5;
            drItem["MauSac"] = "Red";
            drItem["Field3"] = "Fallback_Field3";
            
            var dtItem = new DataTable();
            dtItem.Columns.Add("Field1", typeof(string));
            dtItem.Columns.Add("Field2", typeof(string));
            dtItem.Columns.Add("DoDay", typeof(double));
            dtItem.Columns.Add("Field4", typeof(string));
            dtItem.Columns.Add("Field3", typeof(string));
            var drDest = dtItem.NewRow();
            dtItem.Rows.Add(drDest);
            
            PosUIHelper.BindHangHoaItemFields(drDest, drItem, null);
            
            // Fallback bindings: Field1 -> Model, Field2 -> Label, DoDay -> DoDay, Field4 -> MauSac, Field3 -> Field3
            if (drDest["Field1"].ToString() != "Model_X") 
                throw new Exception($"Expected Field1='Model_X', got '{drDest["Field1"]}'");
            if (drDest["Field2"].ToString() != "Label_Y") 
                throw new Exception($"Expected Field2='Label_Y', got '{drDest["Field2"]}'");
            if ((double)drDest["DoDay"] != 2.5) 
                throw new Exception($"Expected DoDay=2.5, got '{drDest["DoDay"]}'");
            if (drDest["Field4"].ToString() != "Red") 
                throw new Exception($"Expected Field4='Red', got '{drDest["Field4"]}'");
            if (drDest["Field3"].ToString() != "Fallback_Field3") 
                throw new Exception($"Expected Field3='Fallback_Field3', got '{drDest["Field3"]}'");
        }

        /// <summary>
        /// BindDVTCW copies the catch-weight unit data from a lookup row into grid row 1. It must
        /// accept a lookup row that has no DoDai or DoRong column and leave those grid cells at 0.
        /// </summary>
        public static void Test_BindDVTCW_SafeMissingColumns()
        {
            PrineVo.Sync.SyncConfig.Store["IsQLCatchWeight"] = "True";
            var grid = CreateConfiguredGrid();
            
            var binder = new HangHoaBanRowBinder(grid, null, "GiaBan");
            
            var dt = new DataTable();
            dt.Columns.Add("MaDVTCW", typeof(string));
            dt.Columns.Add("HSQDCW", typeof(double));
            var dr = dt.NewRow();
            dr["MaDVTCW"] = "KG";
            dr["HSQDCW"] = 2.0;
            dt.Rows.Add(dr);
            
            grid.Row = 1;
            
            // Call BindDVTCW without DoDai/DoRong columns in 'dt'
            // This should NOT throw IndexOutOfRangeException and should just set MaDVTCW and HSQDCW
            binder.BindDVTCW(1, dr);
            
            // DoDai/DoRong should remain 0
            double doDai = CoreCols.GetDouble("DoDai", grid, 1);
            double doRong = CoreCols.GetDouble("DoRong", grid, 1);
            AssertEqual(0.0, doDai, "DoDai should default to 0 when column is missing");
            AssertEqual(0.0, doRong, "DoRong should default to 0 when column is missing");
            
            // If columns exist, values should be set
            dt.Columns.Add("DoDai", typeof(double));
            // Adding the columns after the row exists gives that row DBNull in them until 120 and
            // 80 are assigned. The second call must then copy both values into the grid.
            dt.Columns.Add("DoRong", typeof(double));
            dr["DoDai"] = 120.0;
            dr["DoRong"] = 80.0;
            binder.BindDVTCW(1, dr);
            
            AssertEqual(120.0, CoreCols.GetDouble("DoDai", grid, 1), "DoDai should be set from lookup row");
            AssertEqual(80.0, CoreCols.GetDouble("DoRong", grid, 1), "DoRong should be set from lookup row");
        }
        /// <summary>
        /// With RowBinder null, BindRowThenStartEdit must bind through an internal default binder
        /// without installing it on the grid. The item's Code HH-LAZY must end up in MaHang.
        /// </summary>
        public static void Test_BindRowThenStartEdit_UsesDefaultBinder_WhenRowBinderNull()
        {
            var grid = CreateConfiguredGrid();
            grid.RowBinder = null; // Simulate HD Nhập / HD Xuất

            var dr = CreateItemRow("HH-LAZY", "Lazy Item", 15000, 0, 0);
            grid.Row = 1;
            // grid.Col takes the column index of MaBienThe, so the cursor sits on the item code
            // cell as if the user were editing it.
            grid.Col = grid.Cols[Cols.MaBienThe].Index;

            PosUIHelper.BindRowThenStartEdit(grid, dr, null, null, "SoLuong");
            
            if (grid.RowBinder != null)
                throw new Exception("RowBinder must stay null: default binder is internal-only (RowBinder chỉ cho HĐ bán sỉ)");
            
            var maHang = CoreCols.GetString("MaHang", grid, 1);
            if (maHang != "HH-LAZY")
                throw new Exception($"MaHang should be bound, got '{grid.GetValue(1, "MaHang")}'");
        }

        /// <summary>
        /// Row 2 already holds HH-SAME along with its own MaKho and price. Binding an item whose
        /// code differs only by case (hh-same) must leave the row untouched, so the unchanged-code
        /// check ignores case.
        /// </summary>
        public static void Test_RowBinder_DoesNotRebindUnchangedItemCode()
        {
            var grid = CreateConfiguredGrid();
            grid.RowBinder = new HangHoaBanRowBinder(grid, null, "GiaBan");
            grid.Row = 2;
            grid.SetValue(2, Cols.MaBienThe, "HH-SAME");
            grid.SetValue(2, Cols.MaHang, "HH-SAME");
            grid.SetValue(2, "MaKho", "KHO-CURRENT");
            grid.SetValue(2, "GiaBan", 12345.0);

            var sameItem = CreateItemRow("hh-same", "Lookup item", 99999, 0, 0);
            grid.BindRow(sameItem, 2, null);

            if (CoreCols.GetString("MaKho", grid, 2) != "KHO-CURRENT")
                throw new Exception("RowBinder must not overwrite MaKho when MaBienThe is unchanged");
            AssertEqual(12345.0, CoreCols.GetDouble("GiaBan", grid, 2), "RowBinder must not overwrite price when MaBienThe is unchanged");

            // At this point MaBienThe already equals the new code while MaHang still holds
            // HH-SAME. The bind must go ahead, so the check cannot rely on MaBienThe alone.
            grid.SetValue(2, Cols.MaBienThe, "HH-NEW");
            var newItem = CreateItemRow("HH-NEW", "Changed item", 88888, 0, 0);
            grid.BindRow(newItem, 2, null);
            AssertEqual(88888.0, CoreCols.GetDouble("GiaBan", grid, 2), "RowBinder must bind when only the editor value has changed");
        }

        /// <summary>
        /// BindRowThenStartEdit called with the row's current code must neither bind nor move
        /// focus. grid.Row and grid.Col must stay on row 2 and MaBienThe, and MaKho must keep its
        /// value.
        /// </summary>
        public static void Test_BindRowThenStartEdit_StaysOnMaBienThe_WhenItemCodeUnchanged()
        {
            var grid = CreateConfiguredGrid();
            grid.RowBinder = new HangHoaBanRowBinder(grid, null, "GiaBan");
            grid.Row = 2;
            grid.Col = grid.Cols[Cols.MaBienThe].Index;
            grid.SetValue(2, Cols.MaBienThe, "HH-SAME");
            grid.SetValue(2, Cols.MaHang, "HH-SAME");
            grid.SetValue(2, "MaKho", "KHO-CURRENT");

            var sameItem = CreateItemRow("HH-SAME", "Lookup item", 99999, 0, 0);
            PosUIHelper.BindRowThenStartEdit(grid, sameItem, 2, null, "SoLuong");

            if (grid.Row != 2 || grid.Col != grid.Cols[Cols.MaBienThe].Index)
                throw new Exception("Focus must stay on MaBienThe when the item code is unchanged");
            if (CoreCols.GetString("MaKho", grid, 2) != "KHO-CURRENT")
                throw new Exception("Unchanged MaBienThe must not trigger row binding");
        }

        /// <summary>
        /// On an empty row, HandleGridComboSelectNext with a null argument must not move the cursor
        /// off MaBienThe.
        /// </summary>
        public static void Test_GridComboSelectNext_StaysOnMaBienThe_UntilItemSelected()
        {
            var grid = CreateConfiguredGrid();
            grid.Row = 2;
            grid.Col = grid.Cols[Cols.MaBienThe].Index;

            PosUIHelper.HandleGridComboSelectNext(grid, null);

            if (grid.Row != 2 || grid.Col != grid.Cols[Cols.MaBienThe].Index)
                throw new Exception("Grid combo navigation must stay on MaBienThe until the user selects an item");
        }

        /// <summary>
        /// The same guard as in the RowBinder test, reached through Binding_AfterSfBarCodeBan
        /// without the test assigning a RowBinder. Here the item code matches exactly.
        /// </summary>
        public static void Test_PosUIHelper_DoesNotRebindUnchangedItemCode()
        {
            var grid = CreateConfiguredGrid();
            grid.Row = 2;
            grid.SetValue(2, Cols.MaBienThe, "HH-SAME");
            grid.SetValue(2, Cols.MaHang, "HH-SAME");
            grid.SetValue(2, "MaKho", "KHO-CURRENT");
            grid.SetValue(2, "GiaBan", 12345.0);

            var sameItem = CreateItemRow("HH-SAME", "Lookup item", 99999, 0, 0);
            PosUIHelper.Binding_AfterSfBarCodeBan(grid, sameItem, "GiaBan");

            if (CoreCols.GetString("MaKho", grid, 2) != "KHO-CURRENT")
                throw new Exception("PosUIHelper must not overwrite MaKho when MaBienThe is unchanged");
            AssertEqual(12345.0, CoreCols.GetDouble("GiaBan", grid, 2), "PosUIHelper must not overwrite price when MaBienThe is unchanged");
        }

        /// <summary>
        /// BindColumn and BindSource read and write one stored value. HasBindColumn becomes true
        /// once that value is set, and ColBuilder.BindColumn sets the same value.
        /// </summary>
        public static void Test_ColView_BindColumn_PropertyAndHasBindColumn()
        {
            var colView = new PrineVo.ColView { ColName = "TestCol" };
            
            // Initially empty
            if (colView.HasBindColumn) throw new Exception("ColView should not have bind column initially");

            // Set BindColumn (alias of BindSource)
            colView.BindColumn = "HH.Model";
            if (!colView.HasBindColumn) throw new Exception("ColView should have bind column after setting BindColumn");
            if (colView.BindSource != "HH.Model") throw new Exception($"BindSource should reflect BindColumn, got '{colView.BindSource}'");

            // Also test through ColBuilder
            var built = ColBuilder.Column("BuiltCol").BindColumn("KH.MaKH").Build();
            if (!built.HasBindColumn || built.BindColumn != "KH.MaKH") 
                throw new Exception("ColBuilder.BindColumn should set BindColumn on ColView");
        }

        /// <summary>
        /// GridOptions.HasBindColumn becomes true as soon as one ColView passed to WithCols has a
        /// bind column, as cols2 shows with one bound column and one unbound. The binder built
        /// between the two calls must reflect the later WithCols call too, so its HasBindColumn
        /// follows the grid's current options rather than a value taken at construction.
        /// </summary>
        public static void Test_GridOptions_WithCols_SetsHasBindColumn()
        {
            var grid = CreateConfiguredGrid();
            
            // 1. WithCols with no bind columns
            var cols1 = new List<PrineVo.ColView>
            {
                ColBuilder.Column("Field1").Build(),
                ColBuilder.Column("Field2").Build()
            };
            grid.Options.WithCols(cols1);
            if (grid.Options.HasBindColumn)
                throw new Exception("GridOptions.HasBindColumn should be false when no columns have BindColumn");
            
            // 2. RowBinder HasBindColumn should also be false
            var binder = new HangHoaBanRowBinder(grid, null, "GiaBan");
            grid.RowBinder = binder;
            if (binder.HasBindColumn)
                throw new Exception("RowBinder.HasBindColumn should be false when grid has no bind columns");

            // 3. WithCols with some bind columns
            var cols2 = new List<PrineVo.ColView>
            {
                ColBuilder.Column("Field1").BindColumn("HH.Model").Build(),
                ColBuilder.Column("Field2").Build()
            };
            grid.Options.WithCols(cols2);
            if (!grid.Options.HasBindColumn)
                throw new Exception("GridOptions.HasBindColumn should be true after setting columns with BindColumn");

            // 4. RowBinder HasBindColumn should update
            if (!binder.HasBindColumn)
                throw new Exception("RowBinder.HasBindColumn should be true after grid options updated with bind columns");

        }

        /// <summary>
        /// When the only ColView lacks a bind column, BindFieldsFromGridColView must write nothing.
        /// This holds even though the item row has a Model value, which the default mapping used
        /// when there is no grid would send to Field1.
        /// </summary>
        public static void Test_BindFieldsFromGridColView_SkipsBinding_WhenNoBindColumnsConfigured()
        {
            PrineVo.Sync.SyncConfig.Store["BindItems"] = "True";

            var grid = CreateConfiguredGrid();
            if (!grid.Cols.Contains("Field1"))
            {
                var c = grid.Cols.Add();
                c.Name = "Field1";
            }

            grid.Row = 1;
            
            // Configure some non-binding ColView config (Field1 has no BindColumn)
            var cols = new List<PrineVo.ColView>
            {
                ColBuilder.Column("Field1").Build()
            };
            grid.Options.WithCols(cols);

            var binder = new HangHoaBanRowBinder(grid, null, "GiaBan");
            grid.RowBinder = binder;

            // Create sample item row (HH.MaHang = SP01, HH.Model = MyModel)
            var dt = new DataTable();
            dt.Columns.Add("MaHang", typeof(string));
            dt.Columns.Add("Model", typeof(string));
            var drItem = dt.NewRow();
            drItem["MaHang"] = "SP01";
            drItem["Model"] = "MyModel";
            dt.Rows.Add(drItem);
            
            var itemRow = (grid.Rows[1].DataSource as DataRowView)?.Row;
            
            binder.BindFieldsFromGridColView(drItem, itemRow, null);
            
            // Field1 should NOT be bound because Field1 has no BindColumn/BindSource configured
            string val1 = CoreCols.GetString("Field1", grid, 1);
            if (!string.IsNullOrEmpty(val1))
                throw new Exception($"Field1 should remain empty when no bind column is configured, got '{val1}'");
        }

        /// <summary>
        /// Runs one test and turns the outcome into a report line. total is counted before the
        /// call, and passed only when the action returns normally. Any exception counts as a
        /// failure, and only its Message is kept in the report, the console and the log, without
        /// the stack trace or inner exceptions.
        /// </summary>
        private static void RunTest(string testName, Action action, ref System.Text.StringBuilder sb, ref int passed, ref int total)
        {
            total++;
            Console.WriteLine("[START] " + testName);
            try
            {
                action();
                passed++;
                sb.AppendLine("[PASS] " + testName);
                Console.WriteLine("[PASS] " + testName);
            }
            catch (Exception ex)
            {
                sb.AppendLine($"[FAIL] {testName}: {ex.Message}");
                Console.WriteLine($"[FAIL] {testName}: {ex.Message}");
                // The {0} and {1} placeholders are filled by NLog with the test name and the
                // exception message.
                log.Error("Test failed: {0}: {1}", testName, ex.Message);
            }
        }
    }
}
