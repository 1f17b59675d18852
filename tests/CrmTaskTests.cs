using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EvteRo.Crm;
using EvteRo.Pos_Common;
using EvteRo.PosHome.Widgets;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // CRM tasks on a sales invoice (codes K70*): the home task widget, the
    // points of a task made on "Tạo công việc", the rows of "Công việc theo đơn hàng" on the board.
    [Collection("StandIn")]
    public class CrmTaskTests
    {
        static void Login()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Db.ExecNonQuery(@"IF NOT EXISTS (SELECT 1 FROM S00T_HeThong WHERE MaTS = N'QuanLyCRM') INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (N'QuanLyCRM', N'1');
IF NOT EXISTS (SELECT 1 FROM S00T_KhachHang WHERE MaKH = N'K70KH') BEGIN
 INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsKH, SuDung) VALUES (N'K70KH', N'Khách K70', 4, 1, 1);
 INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsNV, SuDung) VALUES (N'K70NV1', N'Nhân viên K70 một', 1, 1, 1), (N'K70NV2', N'Nhân viên K70 hai', 1, 1, 1);
 INSERT INTO sys_List (ListType, ListCode, ListName, GhiSo) VALUES (N'cboLoaiCV', N'LAP', N'Lắp đặt', 1), (N'cboLoaiCV', N'GH', N'Giao hàng', 0),
  (N'cboTrangThaiPBCV', N'HT', N'Hoàn thành', 0), (N'cboTrangThaiPBCV', N'Loi', N'Bị lỗi', 1);
 INSERT INTO S00T_DMChung (PhanLoai, Ma, TuDoanhSo, DenDoanhSo, HeSo) VALUES (N'HSDoanhThu', N'M1', 0, 10000000, 1),
  (N'HSDoanhThu', N'M2', 10000001, 30000000, 2), (N'HSDoanhThu', N'M3', 30000001, 70000000, 3);
 INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, SiLe, MaKH, TenKH, NgayLap, TienHang, TongTien, Huy) VALUES
  (N'K70HD4', N'HDBH-K70-4', N'HDBH', 0, N'K70KH', N'Khách K70', GETDATE(), 25000000, 25000000, 0),
  (N'K70HD5', N'HDBH-K70-5', N'HDBH', 0, N'K70KH', N'Khách K70', GETDATE(), 25000000, 25000000, 0);
END");
            ThamSoHeThong.ClearCache();
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
        }

        // The home widget "Nhiệm vụ & Công việc CRM" lists, under "Việc của tôi", a task of
        // CRM_CongViec that the user is in charge of (it answered "Invalid column name 'MaNVHoTro'").
        [Fact]
        public void TheHomeCrmTaskWidgetListsMyTask()
        {
            Login();
            Db.ExecNonQuery(@"INSERT INTO CRM_CongViec (ID1, ID2, LoaiCT, Loai, TenCongViec, MaNVPhuTrach, TrangThai)
 VALUES (N'K70HD4', N'HDBH-K70-4', N'HDBH', N'GH', N'Giao hàng K70', @Me, N'HT')", "@Me", SqlDbType.NVarChar, CurrentUser.EmpID ?? CurrentUser.User);
            var rows = PosCrmTaskWidget.LoadDataAsync(0, CancellationToken.None).Result.Rows.Cast<DataRow>();
            Assert.Contains(rows, r => Equals(r["TenCongViec"], "Giao hàng K70"));
        }

        // An assembly task made on "Tạo công việc" for HDBH-K70-4 (25,000,000: factor 2) keeps the
        // invoice's total and date, so it scores factor 2, pool 40, 40 points, and the summary per employee
        // counts 40 (it scored factor 1, pool 20: the row's TongTien was NULL).
        [Fact]
        public void ATaskScoresWithItsInvoicesTotal()
        {
            Login();
            var form = Open<S12_TaskCongViec>();
            Call(form, "ChonHoaDon", Picked("K70HD4").rowsItem[0]);
            SydaraComboBox Combo(string name) => (SydaraComboBox)form.Controls.Find(name, true).Single();
            Combo("cboLoaiCV").SelectedValue = "LAP";
            Combo("cboMaNVPhuTrach").SelectedValue = "K70NV2";
            WaitFor(() => Combo("cboID2").SelectedRow != null && Combo("cboLoaiCV").SelectedName != "" && Combo("cboMaNVPhuTrach").SelectedName != "");
            ((Button)form.Controls.Find("btnF4", true).Single()).PerformClick();
            DataRow task = null;
            WaitFor(() => (task = Db.FetchTable("SELECT * FROM CRM_PhanBoCongViec WHERE ID1 = N'K70HD4' AND HeSoDoanhThu IS NOT NULL").Rows.Cast<DataRow>().SingleOrDefault()) != null);
            CloseForms();
            Assert.Equal("2/40/40/" + DateTime.Today.ToString("yyyy-MM-dd"), $"{task["HeSoDoanhThu"]:0}/{task["NoiDiemLap"]:0}/{task["DiemThucNhan"]:0}/{task["NgayChungTu"]:yyyy-MM-dd}");
            var nv = Db.FetchTable("CRM_TongHopTheoNV", "@MaNV", SqlDbType.NVarChar, "K70NV2").Rows[0];
            Assert.Equal(40m, Convert.ToDecimal(nv["DiemThucNhan"]));
        }

        // A row entered on "Công việc theo đơn hàng" for HDBH-K70-5 is stored as of a sales invoice
        // (LoaiCT HDBH), so the board "Phân công việc" shows it for that invoice (it showed none: LoaiCT NULL).
        [Fact]
        public void WorkEnteredPerInvoiceShowsOnTheBoard()
        {
            Login();
            var form = Open<S12F_PhanCongViec>();
            var g = form.g;
            WaitFor(() => g.Columns.Contains("MaNVPhuTrach") && g.NewRowIndex >= 0);
            Call(form, "frmHDS_SelectItem", Picked("K70HD5"));
            WaitFor(() => g.NewRowIndex >= 0);
            g.CurrentCell = g.Rows[g.NewRowIndex].Cells["MaNVPhuTrach"];
            g.ShowComboEditorForCell(g.NewRowIndex, g.Columns["MaNVPhuTrach"].Index, openDropdown: false);
            FlatGridComboEditor editor = null;
            WaitFor(() => (editor = form.Controls.Find("flat_cbo_MaNVPhuTrach", true).OfType<FlatGridComboEditor>().FirstOrDefault(c => c.Visible)) != null);
            editor.Controls.Find("txtCode", true).Single().Text = "K70NV1";
            WaitFor(() => { editor.CommitPendingEdit(); return g.Table.Select("MaNVPhuTrach = 'K70NV1'").Length == 1; });
            g.Table.Rows[0]["LoaiCV"] = "LAP";
            ((Button)form.Controls.Find("btnF4", true).Single()).PerformClick();
            WaitFor(() => form.Entity.IsViewMode);
            var board = Open<S12F_Task>();
            Call(board, "frmHDS_SelectItem", Picked("K70HD5"));
            var columns = (IDictionary)typeof(S12F_Task).GetField("dicBoard", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(board);
            var cards = columns.Values.Cast<PrineVo.Panels.BoardColumnItem>().SelectMany(c => c.Items).ToList();
            CloseForms();
            Assert.Equal("K70NV1", Assert.Single(cards).MaNV);
        }

        static T Open<T>() where T : Form
        {
            var form = (T)BaseFormLoader.NewForm(typeof(T), typeof(T).GetCustomAttribute<MenuFormAttribute>());
            form.Show();
            return form;
        }

        // What "Tìm đơn hàng" hands back: the invoice's row of the wholesale invoice list.
        static SearchContext Picked(string id1) => new SearchContext { rowsItem = Db.FetchTable("sp_GetList_Master", "@Type", SqlDbType.Int, 0)
            .Rows.Cast<DataRow>().Where(r => Equals(r["ID1"], id1)).ToList() };

        static void Call(object form, string method, params object[] args) =>
            form.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);

        static void WaitFor(Func<bool> done)
        {
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        static void CloseForms()
        {
            foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                f.Dispose();
        }
    }
}
