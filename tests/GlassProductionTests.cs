using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.BanHang;
using EvteRo.Lookup.Handlers;
using EvteRo.PosSanXuat.Kinh;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // Glass production: the glass order from a wholesale invoice typed on its screen, the
    // cutting slip's "Ghi kho", the breakage slip's number, a new breakage cause in use.
    [Collection("StandIn")]
    public class GlassProductionTests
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
            Db.ExecNonQuery(@"DELETE FROM S00T_HangHoa WHERE MaHang = N'G86K8'; INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'G86K8', N'Kinh 8mm', N'M2');
DELETE FROM S00T_DMKho WHERE MaKho = N'G86KHO'; INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'G86KHO', N'Kho kinh');
DELETE FROM S00T_KhachHang WHERE MaKH = N'G86KH'; INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsKH) VALUES (N'G86KH', N'Khach kinh', 4, 1);
DELETE FROM S00T_DMGiaBan_Info WHERE MaBG = N'G86BG'; INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung) VALUES (N'G86BG', N'Gia si kinh', N'0', 1)");
        }

        static void Pump(Func<bool> done, double seconds = 15)
        {
            for (var until = DateTime.Now.AddSeconds(seconds); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        // Màn hình Bán sỉ: a line typed with its sizes (Dài 1,200, Rộng 800, 2 panes) saves them, so
        // the glass order lists the invoice and takes the line as 2 panes of 0.96 m².
        [Fact]
        public void AGlassOrderTakesTheSizesTypedOnTheWholesaleInvoice()
        {
            Start();
            string id1;
            using (var form = (S04F_HoaDonBanSi)BaseFormLoader.NewForm(typeof(S04F_HoaDonBanSi), typeof(S04F_HoaDonBanSi).GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                Pump(() => form.Entity?.dtItem?.Columns.Count > 0 && form.g.Cols.IndexOf("MaBienThe") >= 0);
                form.cboMaKH.SelectedValue = "G86KH";
                form.cboMaKho.SelectedValue = "G86KHO";
                form.cboMaBG.SelectedValue = "G86BG";
                var g = form.g;
                var goods = new DataTable();
                goods.Columns.Add("Code"); goods.Columns.Add("Name"); goods.Columns.Add("DVT");
                goods.Rows.Add("G86K8", "Kinh 8mm", "M2");
                Assert.True(g.StartEditing(g.Rows.Count - 1, g.Cols.IndexOf("MaBienThe")));
                form.sfBarcode_aaItemSelected(goods.Rows[0]);
                g.FinishEditing();
                int row = g.Rows.Count - 2;
                foreach (var cell in new[] { Tuple.Create("SoLuong", "2"), Tuple.Create("GiaBan", "500000"), Tuple.Create("DoDai", "1200"), Tuple.Create("DoRong", "800") })
                {
                    Assert.True(g.StartEditing(row, g.Cols.IndexOf(cell.Item1)), cell.Item1);
                    g.Editor.Text = cell.Item2;
                    Assert.True(g.FinishEditing());
                }
                ((Button)form.Controls.Find("btnF4", true).Single()).PerformClick();
                Pump(() => form.Entity.IsViewMode);
                id1 = form.Entity.ID1;
            }
            var found = Db.QueryReturnTable(new LookupSxkHoaDon().SQL, "@strFilter", SqlDbType.NVarChar, "");
            Assert.Contains(id1, found.Rows.Cast<DataRow>().Select(r => r["Code"]));
            var line = LenhSXKinhRepository.LoadDongHoaDon(id1).Rows.Cast<DataRow>().Single();
            Assert.Equal("1200 800 2", $"{Convert.ToDouble(line["DoDai"])} {Convert.ToDouble(line["DoRong"])} {Convert.ToDouble(line["SoLuong"])}");
            // The invoice goes with the test: the sales report's test counts today's invoices.
            Db.ExecNonQuery("DELETE FROM S04T_HOADONBAN_ITEM WHERE ID1 = @ID1; DELETE FROM S04T_HOADONBAN_INFO WHERE ID1 = @ID1", "@ID1", SqlDbType.NVarChar, id1);
        }

        static DataRow Row(DataTable table, params object[] values)
        {
            var row = table.NewRow();
            for (int i = 0; i < values.Length; i += 2) row[(string)values[i]] = values[i + 1];
            return row;
        }

        // Phiếu cắt kính → Ghi kho: a sheet 2,440 × 1,830 cut into a pane of 1,200 × 800 and an off-cut of
        // 1,240 × 1,830 books the sheet's issue (XNVL) and the off-cut's receipt (PNK).
        [Fact]
        public void ACuttingSlipWithAnOffcutBooksItsStockVouchers()
        {
            Start();
            var info = PhieuCatRepository.LoadPhieu(0).NewRow();
            info["MaHang"] = "G86K8"; info["MaKhoXuat"] = "G86KHO"; info["MaKhoDu"] = "G86KHO"; info["SoPhieu"] = "";
            var nguon = PhieuCatRepository.LoadNguon(0);
            nguon.Rows.Add(Row(nguon, "LoaiNguon", "PHOI", "DoDai", 2440, "DoRong", 1830, "M2", 4.4652));
            var ketQua = PhieuCatRepository.LoadKetQua(0);
            ketQua.Rows.Add(Row(ketQua, "Loai", "TP", "DoDai", 1200, "DoRong", 800, "M2", 0.96));
            ketQua.Rows.Add(Row(ketQua, "Loai", "DU", "DoDai", 1240, "DoRong", 1830, "M2", 2.2692));
            long id = 0;
            Db.ExecTran(db => id = PhieuCatRepository.LuuNhap(db, info, nguon, ketQua, true, "admin"));
            var ng = new PhieuCatRepository.NguoiGhiSo { User = "admin", MaNVLap = CurrentUser.EmpID, MaCNBP = CurrentUser.MaCNBP, MaTien = ThamSoHeThong.DongTienNguyenTe };
            Db.ExecTran(db => PhieuCatRepository.GhiKho(db, id, ng));
            var vouchers = Db.QueryReturnTable("SELECT LoaiCT FROM S01T_PhieuNXCKho_INFO WHERE ID2Ref = @So ORDER BY LoaiCT", "@So", SqlDbType.NVarChar, info["SoPhieu"]);
            Assert.Equal("PNK XNVL", string.Join(" ", vouchers.Rows.Cast<DataRow>().Select(r => r["LoaiCT"])));
        }

        // Phiếu cắt kính → Ghi kho with the glass bought at 200,000 a m²: the sheet's issue (XNVL) of
        // 4.4652 m² carries that cost, 893,040 (it was booked at 0, so the stock kept its value).
        [Fact]
        public void ACuttingSlipIssuesItsSheetAtTheAverageCost()
        {
            Start();
            Db.ExecNonQuery("DELETE FROM S10T_SoHangHoa WHERE ID1 = N'G86NHAP'; INSERT INTO S10T_SoHangHoa (ID1, LoaiCT, LoaiNX, MaHang, SLNhap, TienNhap) VALUES (N'G86NHAP', N'PNK', N'Nhap', N'G86K8', 10, 2000000)");
            var info = PhieuCatRepository.LoadPhieu(0).NewRow();
            info["MaHang"] = "G86K8"; info["MaKhoXuat"] = "G86KHO"; info["MaKhoDu"] = "G86KHO"; info["SoPhieu"] = "";
            var nguon = PhieuCatRepository.LoadNguon(0);
            nguon.Rows.Add(Row(nguon, "LoaiNguon", "PHOI", "DoDai", 2440, "DoRong", 1830, "M2", 4.4652));
            var ketQua = PhieuCatRepository.LoadKetQua(0);
            ketQua.Rows.Add(Row(ketQua, "Loai", "TP", "DoDai", 1200, "DoRong", 800, "M2", 0.96));
            long id = 0;
            Db.ExecTran(db => id = PhieuCatRepository.LuuNhap(db, info, nguon, ketQua, true, "admin"));
            var ng = new PhieuCatRepository.NguoiGhiSo { User = "admin", MaNVLap = CurrentUser.EmpID, MaCNBP = CurrentUser.MaCNBP, MaTien = ThamSoHeThong.DongTienNguyenTe };
            Db.ExecTran(db => PhieuCatRepository.GhiKho(db, id, ng));
            Db.ExecNonQuery("DELETE FROM S10T_SoHangHoa WHERE ID1 = N'G86NHAP'");
            var issue = Db.QueryReturnTable("SELECT TongTien FROM S01T_PhieuNXCKho_INFO WHERE ID2Ref = @So AND LoaiCT = N'XNVL'", "@So", SqlDbType.NVarChar, info["SoPhieu"]);
            Assert.Equal(893040m, Convert.ToDecimal(issue.Rows[0]["TongTien"]));
        }

        // Phiếu vỡ kính: a new database's breakage slips take their numbers from their counter (PV…), so
        // the save does not stop at "Chưa nhập số phiếu.".
        [Fact]
        public void ABreakageSlipIsNumberedByItsCounter()
        {
            Start();
            Assert.StartsWith("PV", PhieuVoKinhEntity.CounterPhieuVo.GetID2());
        }

        static void Send(FlatGrid g, int msg, int row, string col, int w)
        {
            var r = g.GetCellDisplayRectangle(g.Columns[col].Index, row, false);
            var wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            wndProc.Invoke(g, new object[] { Message.Create(g.Handle, msg, (IntPtr)w, (IntPtr)(((r.Top + r.Height / 2) << 16) | (r.Left + r.Width / 2))) });
            Pump(() => false, 0.3);
        }

        static byte[] Shown(FlatGrid g, int row)
        {
            var r = g.GetCellDisplayRectangle(g.Columns["SuDung"].Index, row, false);
            using (var bmp = new Bitmap(g.Width, g.Height))
            using (var ms = new MemoryStream())
            {
                g.DrawToBitmap(bmp, new Rectangle(0, 0, g.Width, g.Height));
                bmp.Clone(r, bmp.PixelFormat).Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                return ms.ToArray();
            }
        }

        // Nguyên nhân vỡ kính with VO01 and VO02: a click into the new row's first cell gives a third row,
        // in use by the catalog's default, to type the code into (VO02 stayed current and took it); a click on
        // the new row's box gives one too (a NullReferenceException); Space on a ticked box shows it unticked,
        // as Lưu saves it (it stayed ticked).
        [Fact]
        public void ANewBreakageCauseIsInUseUnlessUnticked()
        {
            Start();
            Db.ExecNonQuery(@"DELETE FROM S06T_SXK_NguyenNhanVo; INSERT INTO S06T_SXK_NguyenNhanVo (MaNN, TenNN, STT, SuDung) VALUES (N'VO01', N'Nut khi toi', 1, 1);
INSERT INTO S06T_SXK_NguyenNhanVo (MaNN, TenNN, STT, SuDung) VALUES (N'VO02', N'Me canh', 2, 1)");
            var type = typeof(DmSxkNguyenNhanVoLoader);
            using (var form = (TalriRo.Forms.SydaraDMSingle)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                var g = form.g;
                Pump(() => g.Table != null && g.Columns.Contains("SuDung"));
                g.Focus();
                GridCheckClickTests.Click(g, 2, "MaNN");
                Assert.Equal(2, g.CurrentCellAddress.Y);
                GridCheckClickTests.Click(g, 3, "SuDung");
                Assert.Equal("VO01 True, VO02 True,  True,  True", string.Join(", ", g.Table.Rows.Cast<DataRow>().Select(r => r["MaNN"] + " " + r["SuDung"])));
                var ticked = Shown(g, 3);
                Send(g, 0x100, 3, "SuDung", (int)Keys.Space);
                Assert.Equal(false, g.CurrentCell.EditedFormattedValue);
                Assert.NotEqual(ticked, Shown(g, 3));
            }
        }

        // Phiếu vỡ kính: "VO" typed in the cause cell lists the causes in use in their order (VO02 is
        // numbered first); the search's ORDER BY named STT and MaNN, which the lookup did not select
        // (error 207, an empty list).
        [Fact]
        public void ATypedPartialCauseCodeListsTheCausesInUse()
        {
            Start();
            Db.ExecNonQuery(@"DELETE FROM S06T_SXK_NguyenNhanVo; INSERT INTO S06T_SXK_NguyenNhanVo (MaNN, TenNN, STT, SuDung) VALUES (N'VO01', N'Nut khi toi', 2, 1);
INSERT INTO S06T_SXK_NguyenNhanVo (MaNN, TenNN, STT, SuDung) VALUES (N'VO02', N'Me canh', 1, 1); INSERT INTO S06T_SXK_NguyenNhanVo (MaNN, TenNN, STT, SuDung) VALUES (N'VO03', N'Tray xuoc', 3, 0)");
            // The glass entries show only with SXKinh on (off again afterwards: it hides the other production entries).
            Db.ExecNonQuery("DELETE FROM S00T_HeThong WHERE MaTS = N'SXKinh'; INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (N'SXKinh', N'1')");
            ThamSoHeThong.ClearCache();
            ModuleRegistry.LoadModules();
            var type = typeof(S06F_PhieuVoKinh);
            try
            {
                using (var form = (S06F_PhieuVoKinh)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
                {
                    form.Show();
                    var g = form.g;
                    Pump(() => g.Columns.Contains("MaNN") && g.NewRowIndex >= 0);
                    g.CurrentCell = g.Rows[g.NewRowIndex].Cells["MaNN"];
                    // As a key typed on the cell opens it: the list opens with "V" as its search.
                    g.ShowComboEditorForCell(g.NewRowIndex, g.Columns["MaNN"].Index, openDropdown: true, initialKeyChar: 'V');
                    FlatGridComboEditor editor = null;
                    Pump(() => (editor = g.Controls.Find("flat_cbo_MaNN", true).OfType<FlatGridComboEditor>().FirstOrDefault(c => c.Visible)) != null);
                    var txtCode = editor.Controls.Find("txtCode", true).Single();
                    txtCode.Focus();
                    txtCode.Text = "VO";
                    var field = typeof(FlatGridComboEditor).GetField("dropdown", BindingFlags.NonPublic | BindingFlags.Instance);
                    Func<string> shown = () =>
                    {
                        var dropdown = field.GetValue(editor);
                        var list = (DataGridView)dropdown?.GetType().GetField("g", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dropdown);
                        return list == null ? "" : string.Join(" ", list.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Code"].Value));
                    };
                    Pump(() => shown() != "", 5);
                    Assert.Equal("VO02 VO01", shown());
                }
            }
            finally
            {
                Db.ExecNonQuery("DELETE FROM S00T_HeThong WHERE MaTS = N'SXKinh'");
                ThamSoHeThong.ClearCache();
                ModuleRegistry.LoadModules();
            }
        }
    }
}
