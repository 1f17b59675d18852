using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.Pos_MuaHang;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // Entering data on the screens under Mono: what a user types reaches the form's row and stays
    // where it was typed.
    [Collection("StandIn")]
    public class ScreenEntryTests
    {
        private static void Pump(Func<bool> done)
        {
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        // The supplier card, made as its menu makes it, opens in its new mode: ticked as a supplier.
        [Fact]
        public void ANewSupplierCardOpensAsASupplier()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));

            using (var form = (SydaraFormEdit)new EvteRo.DanhMuc.FormNccLoader().CreateForm())
            {
                form.Show();
                Pump(() => form.Text == "Nhà Cung Cấp");
                Assert.Equal("Nhà Cung Cấp", form.Text);
                Assert.Equal(true, form.Entity.drInfo["IsNCC"]);
            }
        }

        // A new purchase invoice numbered by its counter leaves the number box to the save: the
        // box takes no typing and does not count as a missing voucher number, nor does the box's
        // own save check (TextEditor.ValidateOnSave, the wholesale invoice's) say so. Opened from the
        // menu its save is typed HDMH, the type its list (B.kê Hóa đơn mua) shows.
        [Fact]
        public void ANewAutoNumberedVoucherIsNotMissingItsNumber()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();

            var type = typeof(S03F_HoaDonMuaHang);
            using (var form = (S03F_HoaDonMuaHang)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                Pump(() => form.g.Columns.Count > 0);
                Assert.False(form.txtID2.AllowEdit);
                Assert.False(form.txtID2.IsMissingID2);
                Assert.Equal("", form.txtID2.ValidateOnSave());
                typeof(SydaraChungTu).GetMethod("PrepareSaveData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
                Assert.Equal("HDMH", form.Entity.dtInfo.Rows[0]["LoaiCT"]);
            }
        }

        // After a purchase invoice is saved with its Lưu button, the button shows its caption again,
        // not the reload's "Đang tải...".
        [Fact]
        public void TheSaveButtonGetsItsCaptionBackAfterASave()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            Db.ExecNonQuery("DELETE FROM S00T_KhachHang WHERE MaKH = N'S5NCC'; DELETE FROM S00T_HangHoa WHERE MaHang = N'S5H'; DELETE FROM S00T_DMKho WHERE MaKho = N'S5K'");
            Db.ExecNonQuery("INSERT INTO S00T_KhachHang (MaKH, TenKH_V, IsNCC, SuDung) VALUES (N'S5NCC', N'NCC', 1, 1); INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'S5H', N'Hàng', N'CAI'); INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'S5K', N'Kho')");

            var type = typeof(S03F_HoaDonMuaHang);
            using (var form = (S03F_HoaDonMuaHang)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                Pump(() => form.g.Columns.Count > 0);
                form.cboMaKH.SelectedValue = "S5NCC";
                form.cboMaKho.SelectedValue = "S5K";
                var row = form.g.Table.NewRow();
                row["MaHang"] = row["MaBienThe"] = "S5H"; row["MaDVT"] = "CAI"; row["MaKho"] = "S5K"; row["SoLuong"] = 2; row["DonGia"] = 1000;
                form.g.Table.Rows.Add(row);
                var save = form.Controls.Find("btnF4", true).Single();
                string caption = save.Text;
                ((Button)save).PerformClick();
                Pump(() => form.Entity.IsViewMode && save.Text == caption);
                Assert.True(form.Entity.IsViewMode);
                Assert.Equal(caption, save.Text);
            }
        }

        // On the wholesale invoice a price typed into a line's GiaBan stays: the cell's price-history
        // list opens only on its key (G), other keys edit the number.
        [Fact]
        public void APriceTypedIntoAWholesaleLineStays()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();

            var type = typeof(EvteRo.BanHang.S04F_HoaDonBanSi);
            using (var form = (SydaraFormChungTu)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                var g = form.g;
                Pump(() => g.Cols.IndexOf("GiaBan") >= 0);
                DataRow line = g.Table.NewRow();
                line["MaHang"] = "H1";
                g.Table.Rows.Add(line);
                g.Select(g.Rows.Fixed, g.Cols.IndexOf("GiaBan"));
                g.Focus();
                foreach (var key in "15000")
                {
                    typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(g, new object[] { new KeyEventArgs(Keys.D0 + (key - '0')) });
                    if (g.IsEditing) g.Editor.Text += key;
                    else typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(g, new object[] { new KeyPressEventArgs(key) });
                }
                Assert.True(g.FinishEditing());
                Assert.Equal(15000m, Convert.ToDecimal(line["GiaBan"]));
            }
        }

        // A lookup row picked with Enter in a header box closes the list and moves on: the search
        // that the code's change started does not open the list again.
        [Fact]
        public void ALookupRowPickedWithEnterClosesTheList()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            Db.ExecNonQuery("IF NOT EXISTS (SELECT 1 FROM S00T_DMKho WHERE MaKho = @MaKho) INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (@MaKho, @TenKho)",
                "@MaKho", SqlDbType.NVarChar, "KT1", "@TenKho", SqlDbType.NVarChar, "Kho thu");

            var type = typeof(EvteRo.BanHang.S04F_HoaDonBanSi);
            using (var form = (SydaraFormChungTu)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                var cbo = (SydaraComboBox)form.GetType().GetProperty("cboMaKho").GetValue(form);
                var txtCode = (TextBox)typeof(SydaraComboBox).GetField("txtCode", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cbo);
                var popupVisible = typeof(SydaraComboBox).GetProperty("PopupVisible", BindingFlags.NonPublic | BindingFlags.Instance);
                var settled = DateTime.Now.AddSeconds(2);
                Pump(() => form.g.Cols.IndexOf("GiaBan") >= 0 && DateTime.Now > settled);
                txtCode.Focus();
                txtCode.Text = "KT";
                Pump(() => (bool)popupVisible.GetValue(cbo));
                Assert.True((bool)popupVisible.GetValue(cbo));
                typeof(SydaraComboBox).GetMethod("txtCode_KeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cbo, new object[] { txtCode, new KeyEventArgs(Keys.Return) });
                var picked = DateTime.Now.AddSeconds(1);
                Pump(() => DateTime.Now > picked);
                Assert.Equal("KT1", cbo.SelectedValue);
                Assert.False((bool)popupVisible.GetValue(cbo));
                Assert.False(txtCode.Focused);
            }
        }

        // The retail screen adds a picked item: a plain item is no bundle (the bundle cache that the
        // screen asks first is set up with the other caches).
        [Fact]
        public void APickedRetailItemIsNoBundle()
        {
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            Assert.Empty(EvteRo.DataSync.SyncMaBo.FindByMa("HH-T1"));
        }

        // The scan box's suggestion list shows the found rows from the first one.
        [Fact]
        public void TheScanSuggestionsShowFromTheirFirstRow()
        {
            var dt = new DataTable();
            dt.Columns.Add("Code");
            dt.Rows.Add("HH-T1");
            dt.Rows.Add("HH-T2");
            var type = typeof(EvteRo.BanHang.S04F_HoaDonBanLeV2).Assembly.GetType("EvteRo.BanHang.BanLeV2.PosScanDropdown");
            using (var form = new Form())
            using (var dropdown = (ToolStripDropDown)Activator.CreateInstance(type, true))
            {
                var box = new TextBox { Dock = DockStyle.Top };
                form.Controls.Add(box);
                form.Show();
                type.GetMethod("ShowFor").Invoke(dropdown, new object[] { box, dt.Rows.Cast<DataRow>().ToList(), 2, "HH" });
                var list = (Control)type.GetField("list", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dropdown);
                Assert.Equal(System.Drawing.Point.Empty, list.Location);
                dropdown.Close();
            }
        }

        // The new-user window (as the users' Add button opens it behind the licence check) lists
        // the user groups when its group box's list is opened, also while the box shows the first
        // group's code.
        [Fact]
        public void TheNewUsersGroupListShowsTheGroups()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));

            using (var form = new frmUser(""))
            {
                form.Show();
                var cbo = (SydaraComboBox)typeof(frmUser).GetField("cboGroupID", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Pump(() => !string.IsNullOrEmpty(cbo.SelectedValue));
                typeof(SydaraComboBox).GetMethod("btnDropDown_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cbo, new object[] { null, EventArgs.Empty });
                var dropdown = (PrineVo.Controls.Dropdown.SydaraComboDropdown)typeof(SydaraComboBox).GetField("dropdown", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cbo);
                var shown = DateTime.Now.AddSeconds(2);
                Pump(() => DateTime.Now > shown);
                Assert.Equal(Db.QueryScalar("SELECT COUNT(*) FROM sys_GroupUser"), dropdown.g.Rows.Count);
            }
        }

        // A user added in the new-user window is saved again from the same window as that user.
        [Fact]
        public void ANewUserSavesTwiceFromTheSameWindow()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            Db.ExecNonQuery("DELETE FROM sys_User WHERE UserID = N'thungan2'");

            using (var form = new frmUser(""))
            {
                form.Show();
                var cbo = (SydaraComboBox)typeof(frmUser).GetField("cboGroupID", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Pump(() => !string.IsNullOrEmpty(cbo.SelectedValue));
                ((TextBox)typeof(frmUser).GetField("txtUserName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text = "thungan2";
                ((TextBox)typeof(frmUser).GetField("txtPassword", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text = "123";
                var save = typeof(frmUser).GetMethod("btnF4_Click", BindingFlags.NonPublic | BindingFlags.Instance);
                save.Invoke(form, new object[] { null, EventArgs.Empty });
                save.Invoke(form, new object[] { null, EventArgs.Empty });
            }
            Assert.Equal(1, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM sys_User WHERE UserID = N'thungan2'")));
        }

        // The counter screen's create panel (Danh số chứng từ): a code typed in its code box makes a
        // counter under that code.
        [Fact]
        public void ACounterTypedInTheCreatePanelIsCreated()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            Db.ExecNonQuery("DELETE FROM sys_Counter WHERE MaCongTo = N'PhieuThu2'");

            var type = typeof(fCounter);
            using (var form = (fCounter)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                Pump(() => form.dtItem.Rows.Count > 0);
                type.GetMethod("btnTaoSTD_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                Assert.True(form.txtMaSTD.AllowEdit);
                form.txtMaSTD.Text = "PhieuThu2";
                form.txtTenSTD.Text = "Phiếu thu 2";
                type.GetMethod("btnCreateSTD_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
            }
            Assert.Equal("Phiếu thu 2", Db.QueryScalar("SELECT TenCongTo FROM sys_Counter WHERE MaCongTo = N'PhieuThu2'"));
        }

        // The company-information screen saves into the company's row, which a new database has.
        [Fact]
        public void TheCompanyInformationSavesOnANewDatabase()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());

            DataTable dtCompany = Db.QueryReturnTable("select top 1 * from dbo.CompanyInfo");
            Assert.Equal(1, dtCompany.Rows.Count);
            dtCompany.Rows[0]["Company"] = "Công ty A";
            Db.QueryUpdateTable("select * from CompanyInfo", dtCompany);
            Assert.Equal("Công ty A", TalriRo.Check.Checker.GetCompany().Company);
        }

        // The new goods card shows its counter's next code without taking it (the form's FetchIdAction
        // runs for the preview on a plain executor); the save's transaction takes the code shown.
        [Fact]
        public void TheGoodsCardsCodePreviewTakesNoNumber()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));

            string Shown(SydaraFormEdit card)
            {
                card.Show();
                Pump(() => card.Entity.drInfo != null && Convert.ToString(card.Entity.drInfo["MaHang"]) != "");
                return Convert.ToString(card.Entity.drInfo["MaHang"]);
            }
            using (var first = new EvteRo.Pos_DanhMuc.S00F_HangHoa())
            using (var second = new EvteRo.Pos_DanhMuc.S00F_HangHoa())
            {
                string code = Shown(first);
                Assert.StartsWith("HH", code);
                Assert.Equal(code, Shown(second));
                Db.ExecTran(db => first.Entity.FetchIdAction(db));
                Assert.Equal(code, first.Entity.ID1);
            }
        }

        // A new goods or customer card carries its creator into what its save reads (the card's
        // boxes, read back into the row by UIForms.GetDataFromControl), after the mode's binding,
        [Fact]
        public void ANewCatalogCardCarriesItsCreator()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));

            foreach (var card in new[] { new EvteRo.Pos_DanhMuc.S00F_HangHoa(), (SydaraFormEdit)new EvteRo.DanhMuc.FormKhachHangLoader().CreateForm() })
                using (card)
                {
                    card.Show();
                    Pump(() => card.Entity.drInfo != null && card.Entity.IsNewMode && card.Controls.Find("btnF4", true).Single().Enabled);
                    UIForms.GetDataFromControl(card, card.Entity.drInfo);
                    Assert.Equal("admin", card.Entity.drInfo["NguoiTao"]);
                    // and shows its counter's next code, which its save takes from the counter.
                    Assert.True(card.Entity.IsAutoID);
                    Assert.Equal(card.Entity.ID1, card.Entity.drInfo[card is EvteRo.Pos_DanhMuc.S00F_HangHoa ? "MaHang" : "MaKH"]);
                }
        }

        // A wholesale invoice's header, as its form fills it before the save, is written to
        // S04T_HOADONBAN_INFO, and a line with the columns the form sets to S04T_HOADONBAN_ITEM.
        [Fact]
        public void AWholesaleInvoiceHeaderSavesAsItsFormFillsIt()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());

            DataTable dtInfo = Db.FetchTable("S04S_GetHoaDonBanSiInfo", "@ID1", SqlDbType.NVarChar, "HDBS-T1");
            DataRow row = dtInfo.NewRow();
            row["ID1"] = "HDBS-T1";
            row["isExport"] = false;
            row["Huy"] = 0;
            row["SiLe"] = 0;
            row["LoaiCT"] = "HDBH";
            dtInfo.Rows.Add(row);
            Db.ExecTran(db => db.ExecUpdate("S04T_HOADONBAN_INFO", "ID1", dtInfo));
            Assert.Equal("HDBH", Db.QueryScalar("SELECT LoaiCT FROM S04T_HOADONBAN_INFO WHERE ID1 = @ID1", "@ID1", SqlDbType.NVarChar, "HDBS-T1"));

            // A new line gets KhuyenMai, STTien, STCK, GiaTruoc and TenKho from the form (g_AfterAddRow, the order lines).
            DataTable dtItem = Db.FetchTable("S04S_GetHoaDonBanSiItem", "@ID1", SqlDbType.NVarChar, "HDBS-T1");
            DataRow line = dtItem.NewRow();
            line["ID1"] = "HDBS-T1";
            line["Huy"] = 0;
            line["KhuyenMai"] = false;
            line["STTien"] = false;
            line["STCK"] = false;
            line["GiaTruoc"] = 80000;
            line["TenKho"] = "Kho chinh";
            dtItem.Rows.Add(line);
            Db.ExecTran(db => db.ExecUpdate("S04T_HOADONBAN_ITEM", "ID", dtItem));
            Assert.Equal(80000m, Db.QueryScalar("SELECT GiaTruoc FROM S04T_HOADONBAN_ITEM WHERE ID1 = @ID1", "@ID1", SqlDbType.NVarChar, "HDBS-T1"));
        }

        // A catalog grid: the new-row line gives one table row, and a value typed into a row is in
        // the table, as a change to save, once the focus leaves the grid; the save's drop of a blank row
        // leaves none.
        [Fact]
        public void ARowTypedInIsInTheTableWhenTheGridIsLeft()
        {
            var dt = new DataTable();
            dt.Columns.Add("MaDVT");
            dt.Columns.Add("TenDVT");
            dt.Rows.Add("CAI", "Cai");
            dt.AcceptChanges();
            using (var form = new Form())
            {
                var g = new FlatGrid { Dock = DockStyle.Fill };
                var other = new TextBox { Dock = DockStyle.Top };
                form.Controls.Add(g);
                form.Controls.Add(other);
                g.DataSource = dt;
                form.Show();
                g.Focus();
                g.CurrentCell = g.Rows[0].Cells["TenDVT"];
                g.BeginEdit(true);
                g.EditingControl.Text = "Chiec";
                other.Focus();
                Assert.Equal(DataRowState.Modified, dt.Rows[0].RowState);
                Assert.Equal("Chiec", dt.Rows[0]["TenDVT", DataRowVersion.Current]);

                g.Focus();
                g.CurrentCell = g.Rows[g.NewRowIndex].Cells["MaDVT"];
                Pump(() => dt.Rows.Count > 1);
                Assert.Equal(2, dt.Rows.Count);

                // The save drops that blank row; the grid's move back onto the new-row line adds none.
                g.aaColNotNull = "MaDVT";
                g.aaDeleteRowNull();
                for (var until = DateTime.Now.AddSeconds(1); DateTime.Now < until;)
                    Application.DoEvents();
                Assert.Equal(1, dt.Rows.Count);
            }
        }

        // The grid's column menu opens (its spacing is scaled by the screen's DPI).
        [Fact]
        public void TheGridsColumnMenuOpens()
        {
            var dt = new DataTable();
            dt.Columns.Add("MaDVT");
            using (var form = new Form())
            {
                var g = new FlatGrid { Dock = DockStyle.Fill };
                form.Controls.Add(g);
                g.DataSource = dt;
                form.Show();
                g.ContextMenuStrip.Show(g, new System.Drawing.Point(10, 10));
                Assert.True(g.ContextMenuStrip.Visible);
                g.ContextMenuStrip.Close();
            }
        }

        // The tabs' content (voucher forms with their toolbar) sits below the module bar.
        [Fact]
        public void TabContentSitsBelowTheModuleBar()
        {
            // The tab window sets MainUI's static open-form hooks to itself: put back once it is gone.
            var hooks = (MainUI.AddTabForm, MainUI.AddTabReportForm, MainUI.MenuOpened, MainUI.TryActivateDocument, MainUI.OnMenuOpenAction);
            try
            {
                using (var tabs = new Sydara.Tabs.SydaraTabs())
                {
                    tabs.Size = new System.Drawing.Size(1200, 800);
                    tabs.PerformLayout();
                    Control bar = tabs.Controls["pnlTop"], content = tabs.Controls["pnlTabContent"];
                    Assert.True(content.Top >= bar.Bottom, content.Top + " < " + bar.Bottom);
                }
            }
            finally { (MainUI.AddTabForm, MainUI.AddTabReportForm, MainUI.MenuOpened, MainUI.TryActivateDocument, MainUI.OnMenuOpenAction) = hooks; }
        }

        // A toast shown while a field has the focus leaves the focus in the field.
        [Fact]
        public void AToastLeavesTheFocusWhereItWas()
        {
            using (var form = new Form())
            {
                var box = new TextBox();
                form.Controls.Add(box);
                form.Show();
                box.Focus();
                Views.Msg.Notify("Lưu thành công !", "");
                Application.DoEvents();
                Assert.True(box.Focused);
            }
        }
    }
}
