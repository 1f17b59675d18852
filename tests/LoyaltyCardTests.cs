using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.BanHang;
using EvteRo.BanHang.BanLeV2;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // VIP cards on the retail POS: the card found by its code, the points a sale earns, a redemption
    // (codes L69*), and what a sale paid at the till leaves owed (L74*).
    [Collection("StandIn")]
    public class LoyaltyCardTests
    {
        const BindingFlags Inner = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        // Migration, QuanLyTheVip on, login; customer L69K1 and card L69V1 (no phone, 500 points, 5 %, a
        // point per 10,000), warehouse L69KHO.
        static void Start()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Db.ExecNonQuery(@"DELETE FROM S00T_HeThong WHERE MaTS = N'QuanLyTheVip'; INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (N'QuanLyTheVip', N'1');
DELETE FROM S00T_KhachHang WHERE MaKH = N'L69K1'; INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsKH, SuDung) VALUES (N'L69K1', N'Khach L69', 4, 1, 1);
DELETE FROM S00T_DMKho WHERE MaKho = N'L69KHO'; INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'L69KHO', N'Kho L69');
DELETE FROM S07T_TheVip_GiaoDich WHERE MaThe = N'L69V1'; DELETE FROM S07T_TheVip WHERE MaThe = N'L69V1';
INSERT INTO S07T_TheVip (MaThe, TenThe_V, LoaiThe, MaKH, TenKH, NgayPhatHanh, NgayHetHan, MucChietKhau, DiemTichLuy, DoanhSoTichLuy, HeSoQuyDoiDiem, SuDung)
VALUES (N'L69V1', N'The L69', N'GOLD', N'L69K1', N'Khach L69', '2026-01-01', '2031-12-31', 5, 500, 0, 10000, 1)");
            ThamSoHeThong.ClearCache();
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
        }

        static void Pump(Func<bool> done, int seconds = 15)
        {
            for (var until = DateTime.Now.AddSeconds(seconds); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        static object Get(object target, string field) => target.GetType().GetField(field, Inner).GetValue(target);

        static object Call(object target, string method, params object[] args)
            => target.GetType().GetMethod(method, Inner).Invoke(target, args);

        // "Màn hình Bán lẻ" with 2 × 100,000 + 1 × 200,000 in the cart.
        static S04F_HoaDonBanLeV2 OpenPos()
        {
            UserSetting.Instance.UseBanLeV2 = true;
            var loader = typeof(EvteRo.Modules.HoaDonBanLeLoader);
            var form = (S04F_HoaDonBanLeV2)BaseFormLoader.NewForm(loader, loader.GetCustomAttribute<MenuFormAttribute>());
            form.Show();
            Pump(() => form.Entity.IsNewMode && form.Entity.dtItem?.Columns.Count > 0);
            ((SydaraComboBox)Get(form, "cboMaKho")).SelectedValue = "L69KHO";
            var goods = new DataTable();
            foreach (var c in new[] { "Code", "MaHang", "Name", "DVT" }) goods.Columns.Add(c);
            goods.Columns.Add("GiaBanSi", typeof(double));
            Call(form, "AddProduct", goods.Rows.Add("L69H1", "L69H1", "Hang L69 A", "CAI", 100000d), 2d);
            Call(form, "AddProduct", goods.Rows.Add("L69H2", "L69H2", "Hang L69 B", "HOP", 200000d), 1d);
            return form;
        }

        static double TongTien(S04F_HoaDonBanLeV2 form)
        {
            var totals = Get(form, "totals");
            return Convert.ToDouble(totals.GetType().GetProperty("TongTien").GetValue(totals));
        }

        // A card code typed in the POS customer box is offered with the card's
        // customer (its MaKH; the card has no phone), and the card picked puts that customer and the
        // card's 5 % on the sale (400,000 → 380,000).
        [Fact]
        public void ACardCodeTypedInThePosIsOfferedWithItsCustomer()
        {
            Start();
            using (var form = OpenPos())
            {
                var card = Get(form, "customerCard");
                var suggest = (Func<string, int, DataTable>)card.GetType().GetProperty("SuggestTheVip").GetValue(card);
                var offered = suggest("L69V1", 20).Rows.Cast<DataRow>().Single();
                Assert.Equal("L69K1", offered["MaKH"]);
                ((Action<DataRow>)Get(card, "TheVipPicked"))(offered);
                Assert.Equal("L69K1", ((SydaraComboBox)Get(form, "cboMaKH")).SelectedValue);
                Assert.Equal(380000d, TongTien(form));
            }
        }

        // The POS sale of 380,000 with card L69V1 (a point per 10,000) raises it from
        // 500 to 538 points and its sales by 380,000 with one earning row, which the VIP sales report
        // lists; cancelling the sale takes the 38 points back.
        [Fact]
        public void APosSaleWithACardEarnsItsPoints()
        {
            Start();
            string id1;
            using (var form = OpenPos())
            {
                Call(form, "ApplyTheVip", BanLeV2Data.GetTheVip("L69V1"));
                Call(form, "Pay", false);
                Pump(() => form.Entity.IsViewMode);
                id1 = form.Entity.ID1;
            }
            var card = Db.QueryReturnTable("SELECT DiemTichLuy, DoanhSoTichLuy FROM S07T_TheVip WHERE MaThe = N'L69V1'").Rows[0];
            Assert.Equal(538m, Convert.ToDecimal(card["DiemTichLuy"]));
            Assert.Equal(380000m, Convert.ToDecimal(card["DoanhSoTichLuy"]));
            var earned = Db.QueryReturnTable("SELECT ID1, SoDiemTang, TongTien FROM S07T_TheVip_GiaoDich WHERE MaThe = N'L69V1' AND LoaiPhieu = N'PhaiThu' AND ThuocTinh = N'Tang'").Rows.Cast<DataRow>().Single();
            Assert.Equal(id1, earned["ID1"]);
            Assert.Equal(38m, Convert.ToDecimal(earned["SoDiemTang"]));
            var report = Db.FetchTable("S07S_BCDoanhSoTheVip", "@MaTheVip", SqlDbType.NVarChar, "L69V1").Rows.Cast<DataRow>().Single();
            Assert.Equal(380000m, Convert.ToDecimal(report["TongTien"]));
            BanLeV2Data.HuyHoaDon(id1);
            Assert.Equal(500m, Convert.ToDecimal(Db.QueryScalar("SELECT DiemTichLuy FROM S07T_TheVip WHERE MaThe = N'L69V1'")));
        }

        // Two POS sales of 400,000 to L74K1, one with 300,000 in cash (answered Có), one
        // by transfer, leave it owing 100,000 in the receivable summary, the rest "Thu theo chứng từ" offers.
        [Fact]
        public void APosSaleOwesOnlyWhatTheTillLeftUnpaid()
        {
            Start();
            Db.ExecNonQuery("INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsKH, SuDung) VALUES (N'L74K1', N'Khach L74', 4, 1, 1)");
            foreach (var cash in new[] { true, false })
                using (var form = OpenPos())
                using (var yes = new Timer { Interval = 200 })
                {
                    ((SydaraComboBox)Get(form, "cboMaKH")).SelectedValue = "L74K1";
                    if (cash) Get(form, "totalsCard").GetType().GetProperty("KhachDua").SetValue(Get(form, "totalsCard"), 300000d);
                    else Call(Get(form, "paymentCard"), "SelectMethod", "NH", true);
                    yes.Tick += (s, e) => { foreach (var box in Application.OpenForms.OfType<PrineVo.Controls.FlatMessageBox>().ToList()) box.DialogResult = DialogResult.Yes; };
                    yes.Start();
                    Call(form, "Pay", false);
                    Pump(() => form.Entity.IsViewMode);
                }
            var summary = Db.FetchTable("S10S_BC_CongNoPhaiThuChoKH", "@MaKH", SqlDbType.NVarChar, "L74K1").Rows.Cast<DataRow>().Single();
            Assert.Equal(100000m, Convert.ToDecimal(summary["DuCK"]));
            using (var receipt = new EvteRo.Pos_ThuChi.S05F_PhieuThuTien_TCN())
                Assert.Equal(100000m, Convert.ToDecimal(receipt.LayDSHoaDon("L74K1").Rows.Cast<DataRow>().Single()["TienCL"]));
            // Cancelled, so that the day's sales in the later report tests stay theirs.
            foreach (DataRow sale in Db.QueryReturnTable("SELECT ID1 FROM S04T_HOADONBAN_INFO WHERE MaKH = N'L74K1'").Rows)
                BanLeV2Data.HuyHoaDon(Convert.ToString(sale["ID1"]));
        }

        // "Khuyến Mãi → Đổi điểm" of 50 of L69V1's 500 points lowers the card to 450
        // with a log row, as the POS's redemption does; 500 more is then refused.
        [Fact]
        public void ARedemptionOnThePromotionsMenuLowersTheCard()
        {
            Start();
            Db.ExecNonQuery("DELETE FROM S04T_PhieuTraHangKH_INFO WHERE MaTheVip = N'L69V1'; UPDATE S07T_TheVip SET HeSoQuyDoiTien = 500, DiemQuyDoiMD = 50 WHERE MaThe = N'L69V1'");
            using (var form = new EvteRo.Pos_KhuyenMai.S07F_DoiDiem())
            {
                form.Show();
                Application.DoEvents();
                ((SydaraComboBox)Get(form, "cboTheVip")).SelectedValue = "L69V1";
                Call(form, "cboTheVip_aaItemSelected", null, EventArgs.Empty);
                Call(form, "btnF4_Click", null, EventArgs.Empty);
                var tong = (SydaraNumber)Get(form, "txtTongDiemTichLuy");
                Assert.Equal(450d, tong.NumValue);
                ((SydaraNumber)Get(form, "txtDiemQuyDoi")).NumValue = 500;
                Call(form, "btnF4_Click", null, EventArgs.Empty);
            }
            Assert.Equal(450m, Convert.ToDecimal(Db.QueryScalar("SELECT DiemTichLuy FROM S07T_TheVip WHERE MaThe = N'L69V1'")));
            var log = Db.QueryReturnTable("SELECT SoDiemTang, TongTien FROM S07T_TheVip_GiaoDich WHERE MaThe = N'L69V1' AND LoaiPhieu = N'DoiDiem'").Rows.Cast<DataRow>().Single();
            Assert.Equal(-50m, Convert.ToDecimal(log["SoDiemTang"]));
            Assert.Equal(25000m, Convert.ToDecimal(log["TongTien"]));
            Assert.Equal(1, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(1) FROM S04T_PhieuTraHangKH_INFO WHERE MaTheVip = N'L69V1'")));
        }

        // The POS's "Hóa đơn" tab, with the sale and invoice dates moved into its
        // table of 32-pixel rows, settles; docked Fill, each date editor and the table resized each
        // other without end.
        [Fact]
        public void ThePosInvoiceTabSettles()
        {
            Start();
            using (var form = OpenPos())
            {
                int resizes = 0;
                foreach (var name in new[] { "dtpNgayLap", "dtpNgayHoaDon" })
                    ((Control)Get(form, name)).Resize += (s, e) => resizes++;
                ((Button)Get(form, "btnTabHD")).PerformClick();
                Pump(() => resizes > 10, 2);
                Assert.True(((Control)Get(form, "dtpNgayLap")).Visible);
                Assert.InRange(resizes, 0, 10);
            }
        }

        // The POS shows its payment-method buttons, so "Chuyển khoản (QR)" is picked by a click.
        [Fact]
        public void ThePosPaymentMethodButtonsShow()
        {
            Start();
            using (var form = OpenPos())
            {
                var card = Get(form, "paymentCard");
                var transfer = ((Button[])Get(card, "tiles"))[1];
                Assert.True(transfer.Visible && transfer.Width > 0);
                transfer.PerformClick();
                Assert.True((bool)card.GetType().GetProperty("IsQrSelected").GetValue(card));
            }
        }

        // The POS's discount dialog on a 400,000 cart with 100,000 of line discount refuses an order
        // discount of 350,000, which would leave the sale at -50,000.
        [Fact]
        public void ThePosDiscountDialogRefusesAnOrderDiscountAboveWhatTheLinesLeave()
        {
            Start();
            using (var form = OpenPos())
            {
                var g = (FlatGrid)Get(form, "g");
                g[0, "TienCK"] = 100000d;
                Call(form, "RecalcRow", 0, "TienCK");
                Call(form, "TinhTongTien");
                using (var dialog = new S04F_GiamGia(g, (BanLeV2Totals)Get(form, "totals")))
                using (var ok = new Timer { Interval = 200 })
                {
                    Call(dialog, "SetPending", false, 350000d);
                    ok.Tick += (s, e) => { foreach (var box in Application.OpenForms.OfType<PrineVo.Controls.FlatMessageBox>().ToList()) box.DialogResult = DialogResult.OK; };
                    ok.Start();
                    Assert.False((bool)Call(dialog, "OnOk"));
                }
            }
        }
    }
}
