using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrineVo;
using PrineVo.FormExtensions;
using TalriRo.AutoUpdate;
using WelteRex;
using Xunit;

namespace AppManager.Tests
{
    // The system jobs' database objects, called as the program calls them, against the stand-in.
    [Collection("StandIn")]
    public class SystemObjectsTests
    {
        static void Migrate()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
        }

        static decimal Sum(string sql, string id1) => Convert.ToDecimal(Db.QueryScalar(sql, "@ID1", SqlDbType.NVarChar, id1));

        // A wholesale invoice saved with two lines is posted by the form's own call (sys_GhiSo in the save's
        // transaction): the goods ledger gets both lines as issues, the general ledger the receivable;
        // taking the posting back removes them.
        [Fact]
        public void PostingASalesInvoiceFillsTheLedgers()
        {
            Migrate();
            Db.ExecNonQuery(@"INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, NgayLap, MaKH, MaKho, TongTien) VALUES (N'GS1', N'HD0001', N'HDBH', '2026-12-01', N'KH1', N'K1', 170000);
INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, MaDVT, SoLuong, GiaBan, GiaVon, ThanhTien) VALUES (N'GS1', N'H1', N'Cai', 2, 50000, 30000, 100000), (N'GS1', N'H2', N'Cai', 1, 70000, 40000, 70000);");
            var entity = new FormChungTuEntity { ID1 = "GS1" };
            using (var db = new DbExecutor())
            {
                db.BeginTransaction();
                entity.GhiSo(db, EvteRo.VCTypes.HoaDonSi, EvteRo.VCTypes.HoaDonSi, 0);
                db.Commit();
            }
            Assert.Equal(3m, Sum("SELECT SUM(SLXuat) FROM S10T_SoHangHoa WHERE ID1 = @ID1 AND LoaiNX = 'Xuat'", "GS1"));
            Assert.Equal(170000m, Sum("SELECT SUM(TienXuat) FROM S10T_SoHangHoa WHERE ID1 = @ID1", "GS1"));
            Assert.Equal(100000m, Sum("SELECT SUM(TienVon) FROM S10T_SoHangHoa WHERE ID1 = @ID1", "GS1"));
            Assert.Equal(170000m, Sum("SELECT SUM(TienPhaiThu_VND) FROM S10T_SoTongHop WHERE ID1 = @ID1", "GS1"));

            using (var db = new DbExecutor())
            {
                db.BeginTransaction();
                entity.GhiSo(db, EvteRo.VCTypes.HoaDonSi, EvteRo.VCTypes.HoaDonSi, 1);
                db.Commit();
            }
            Assert.Equal(0, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM S10T_SoHangHoa WHERE ID1 = N'GS1'")));
            Assert.Equal(0, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM S10T_SoTongHop WHERE ID1 = N'GS1'")));
        }
        // "Thiết lập → Cơ bản": a decimal count typed in a spinner (not set with its arrows) is saved by "Áp dụng".
        [Fact]
        public void ATypedDecimalCountIsSaved()
        {
            Migrate();
            object before = Db.QueryScalar("SELECT GiaTri FROM S00T_HeThong WHERE MaTS = N'FormatNumDonGia'");
            using (var form = new Form())
            {
                var panel = new TalriRo.HeThong.PanelCommonSetting();
                form.Controls.Add(panel);
                form.Show();
                ((NumericUpDown)panel.Controls.Find("numDonGia", true)[0]).Controls.OfType<TextBox>().First().Text = "2";
                ((Button)panel.Controls.Find("btnApDung", true)[0]).PerformClick();
            }
            Assert.Equal("#,##0.00", Db.QueryScalar("SELECT GiaTri FROM S00T_HeThong WHERE MaTS = N'FormatNumDonGia'"));
            Db.ExecNonQuery("UPDATE S00T_HeThong SET GiaTri = @G, Field1 = N'0' WHERE MaTS = N'FormatNumDonGia'", "@G", SqlDbType.NVarChar, before);
        }

        // A grid layout saved from the column menu is read back for the user, and a column right of the
        // user (sys_Acl) hides the column.
        [Fact]
        public void GridLayoutsFollowTheUsersColumnRights()
        {
            Migrate();
            Assert.Equal(DialogResult.OK, TalriRo.User.LoginProcessor.DoLogin("admin", "admin"));
            Assert.True(GridViewSetting.UpdateColumn(
                new ColView { GridViewName = "S04F_Test.g", ColName = "MaHang", Title = "Mã hàng", ColSize = 90, Visible = true, AllowEdit = true, DisplayIndex = 1 },
                new ColView { GridViewName = "S04F_Test.g", ColName = "GiaVon", Title = "Giá vốn", ColSize = 80, Visible = true, AllowEdit = true, DisplayIndex = 2 }));
            Db.ExecNonQuery("INSERT INTO sys_Acl (GroupID, UserID, FormName, ControlName, IsEnabled, IsVisible) VALUES (1, @U, N'S04F_Test.g', N'GiaVon', 0, 0)",
                "@U", SqlDbType.NVarChar, GlobalRequest.Request.User);
            var dt = GridViewSetting.DoGetDtFormatInDb("S04F_Test.g", true);
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("Mã hàng", dt.Rows[0]["TenViet"]);
            Assert.False(Convert.ToBoolean(dt.Rows[1]["Visible"]));
        }

        // A column caption renamed from the grid's column popup is stored under the grid's name, where the
        // layout reads it.
        [Fact]
        public void ARenamedColumnCaptionIsStoredUnderItsGrid()
        {
            Migrate();
            GridDefDb.UpdateCol("S04F_Cap.g", new ColView { ColName = "SoLuong", Title = "SL giao", ColSize = 80, Visible = true, Format = "" });
            Assert.Equal("SL giao", Db.QueryScalar("SELECT I18nCaption FROM sys_I18n WHERE I18nForm = N'S04F_Cap.g' AND I18nCode = N'SoLuong'"));
        }

        // The language screen's save: a stored caption the user clears is deleted, so the control shows its own text again.
        [Fact]
        public void AClearedStoredCaptionIsDeletedOnSave()
        {
            Migrate();
            Db.ExecNonQuery("DELETE FROM sys_AclForm WHERE FormName = N'F45'; INSERT INTO sys_AclForm (ModuleID, FormName, ControlName, ControlCaption, ParentID) VALUES (1, N'F45', N'btnLuu', N'Lưu lại', N'1');");
            var dt = Db.QueryReturnTable("SELECT FormID, ModuleID, FormName, ControlName, ControlCaption, FormType, LabelWidth, ParentID FROM sys_AclForm WHERE FormName = N'F45'");
            dt.Rows[0]["ControlCaption"] = "";
            UISetting.SaveFormSetting(dt, "F45");
            Assert.Equal(0, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM sys_AclForm WHERE FormName = N'F45'")));
        }

        // Changing a goods code and a customer code reaches every table that names it; a code in use is refused.
        [Fact]
        public void RenamingACodeReachesEveryTable()
        {
            Migrate();
            Db.ExecNonQuery(@"INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'OLD', N'Hàng', N'Cai'), (N'USED', N'Khác', N'Cai');
INSERT INTO S00T_KhachHang (MaKH, TenKH_V) VALUES (N'KH_OLD', N'Khách');
INSERT INTO S04T_HOADONBAN_INFO (ID1, MaKH) VALUES (N'RN1', N'KH_OLD');
INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, MaDVT) VALUES (N'RN1', N'OLD', N'Cai');");
            Db.ProcNonQuery("sys_DoiMaDanhMuc", "@strMaMoi", SqlDbType.NVarChar, "NEW", "@strMaCu", SqlDbType.NVarChar, "OLD", "@userid", SqlDbType.NVarChar, "admin");
            Db.ProcNonQuery("sys_DoiMaDMKhachHang", "@strMaMoi", SqlDbType.NVarChar, "KH_NEW", "@strMaCu", SqlDbType.NVarChar, "KH_OLD", "@userid", SqlDbType.NVarChar, "admin");
            Db.ProcNonQuery("sys_DoiMaDVT", "@strMaMoi", SqlDbType.NVarChar, "Hop", "@strMaCu", SqlDbType.NVarChar, "Cai", "@strMaHang", SqlDbType.NVarChar, "NEW");
            Assert.Equal("NEW|Hop", Db.QueryScalar("SELECT MaHang + '|' + MaDVT FROM S04T_HOADONBAN_ITEM WHERE ID1 = N'RN1'"));
            Assert.Equal("Hop", Db.QueryScalar("SELECT DVT FROM S00T_HangHoa WHERE MaHang = N'NEW'"));
            Assert.Equal("KH_NEW", Db.QueryScalar("SELECT MaKH FROM S04T_HOADONBAN_INFO WHERE ID1 = N'RN1'"));
            Assert.ThrowsAny<System.Data.SqlClient.SqlException>(() =>
                Db.ProcNonQuery("sys_DoiMaDanhMuc", "@strMaMoi", SqlDbType.NVarChar, "USED", "@strMaCu", SqlDbType.NVarChar, "NEW", "@userid", SqlDbType.NVarChar, "admin"));
        }

        // A bill of materials is submitted and approved by a declared approver; approving a draft and an
        // approval by someone else are refused.
        [Fact]
        public void ApprovalsFollowTheVouchersState()
        {
            Migrate();
            Db.ExecNonQuery(@"INSERT INTO S00T_KhaiBaoDuyet (LoaiCT, tblInfo, fKey, CapDuyet) VALUES (N'DMSX', N'S06T_DinhMuc_INFO', N'ID1', 1);
INSERT INTO S06T_DinhMuc_INFO (ID1, ID2) VALUES (N'AP1', N'DM0001');
INSERT INTO sys_Approvers (ApproverGroupID, Approver, ApprovalLevel) VALUES (N'G1', N'duyet', 1);");
            void Run(string proc, string status, string user) => Db.ExecTran(db => db.ExecProc_NonQuery(proc, "@ID1", SqlDbType.NVarChar, "AP1",
                "@LoaiCT", SqlDbType.NVarChar, "DMSX", proc == "sys_spRelease" ? "@type" : "@Status", SqlDbType.NVarChar, status,
                "@User", SqlDbType.NVarChar, user, "@MaNV", SqlDbType.NVarChar, ""));
            object State() => Db.QueryScalar("SELECT ApprovalStatus FROM S06T_DinhMuc_INFO WHERE ID1 = N'AP1'");
            Assert.ThrowsAny<Exception>(() => Run("sys_spApproval", "97", "duyet"));
            Run("sys_spRelease", "3", "admin");
            Assert.Equal(3, Convert.ToInt32(State()));
            Assert.ThrowsAny<Exception>(() => Run("sys_spApproval", "97", "admin"));
            Run("sys_spApproval", "97", "duyet");
            Assert.Equal(97, Convert.ToInt32(State()));
        }

        // A value list read from sys_List and saved back with one row edited keeps its other rows.
        [Fact]
        public void SavingAnEditedValueListKeepsItsOtherRows()
        {
            Migrate();
            Db.ExecNonQuery("DELETE FROM sys_List WHERE ListType = N'J107L'; INSERT INTO sys_List (ListType, ListCode, ListName) VALUES (N'J107L', N'A', N'Một'), (N'J107L', N'B', N'Hai')");
            var dt = PrineVo.Core.DataFuncs.SysList.GetTable("J107L");
            dt.Select("ListCode = 'A'")[0]["ListName"] = "Một mới";
            PrineVo.Core.DataFuncs.SysList.Update("J107L", dt);
            var names = PrineVo.Core.DataFuncs.SysList.GetCodeNames("J107L").Select(t => t.Item1 + "=" + t.Item2).OrderBy(n => n);
            Assert.Equal(new[] { "A=Một mới", "B=Hai" }, names);
        }

        // A handler subscribed through the static front stops receiving once its handle is disposed.
        [Fact]
        public void AHandlerLeftThroughItsHandleGetsNoMoreMessages()
        {
            int hits = 0;
            States.Subscribe<Version>(v => hits++).Dispose();
            States.Dispatch(new Version(1, 0));
            System.Threading.Thread.Sleep(300);
            Assert.Equal(0, hits);
        }

        // The change history of a record names a stored update an update, also when its payload (a plain
        // update statement) shows no changed fields.
        [Fact]
        public void AnUpdateInTheChangeHistoryIsNotShownAsADelete()
        {
            var revisions = new DataTable();
            revisions.Columns.Add("NgayGio", typeof(DateTime));
            revisions.Columns.Add("Username");
            revisions.Columns.Add("Loai", typeof(int));
            revisions.Columns.Add("Data");
            revisions.Rows.Add(DateTime.Now, "admin", 1, TalriRo.ZipUtils.CompressString("update T_AL set Ten = N'B' where ID1 = @ID1"));
            using (var view = new PrineVo.DbAudit.AuditLogView(new Form { Name = "F_AL" }, "AL1"))
            {
                var g = view.Controls.Find("g", true)[0];
                ((AdaGrid)g).DataSource = revisions;
                typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(g, new object[] { EventArgs.Empty });
                Assert.Equal("Cập nhật dữ liệu", view.Controls.Find("lblAction", true)[0].Text);
            }
        }
    }
}
