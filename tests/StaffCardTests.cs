/*
 * Drives the staff card the way its menu opens it. The test migrates the database, logs in as
 * admin and opens S00F_NhanVien through BaseFormLoader. It then types a name, clears chkIsTaiXe
 * and presses btnF4. Finally it reads the saved S00T_KhachHang row back by that name.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.Pos_DanhMuc;
using PrineVo;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // The staff card (Thêm mới Nhân viên), made as its menu makes it, saves what it shows.
    [Collection("StandIn")]
    public class StaffCardTests
    {
        [Fact]
        public void ANewStaffMemberSavesWhatItsCardShows()
        {
            // From here on, relative paths resolve against the test output folder.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));

            var type = typeof(S00F_NhanVien);
            using (var form = (S00F_NhanVien)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                // Pumps messages until chkIsTaiXe turns checked or 15 seconds pass; a timeout does
                // not fail the test, which then goes on with the card as it is.
                for (var until = DateTime.Now.AddSeconds(15); !((CheckBox)form.Controls.Find("chkIsTaiXe", true).Single()).Checked && DateTime.Now < until;)
                    Application.DoEvents();
                ((TextEditor)form.Controls.Find("txtTenKH_V", true).Single()).Text = "Nhân viên J29";
                ((CheckBox)form.Controls.Find("chkIsTaiXe", true).Single()).Checked = false;
                ((Button)form.Controls.Find("btnF4", true).Single()).PerformClick();
            }
            // The using block has already disposed the card; closing every other open form leaves
            // no window behind for the next test.
            foreach (var f in Application.OpenForms.Cast<Form>().ToList())
                f.Close();

            // Rows[0] throws if the save wrote no row with this name.
            var row = Db.QueryReturnTable("SELECT IsNVBH, IsTaiXe, SinhNhat, NgayCap, NguoiTao FROM S00T_KhachHang WHERE TenKH_V = N'Nhân viên J29'").Rows[0];
            Assert.Equal(true, row["IsNVBH"]);
            Assert.Equal(false, row["IsTaiXe"]);
            // A NULL date also passes, because the cast gives null and null differs from today.
            Assert.NotEqual(DateTime.Today, (row["SinhNhat"] as DateTime?)?.Date);
            Assert.NotEqual(DateTime.Today, (row["NgayCap"] as DateTime?)?.Date);
            Assert.Equal("admin", row["NguoiTao"]);
        }
    }
}
