/*
 * Every test here brings the schema up to date with DbMigrate.DbUpdate after deleting DbUp.last,
 * seeds its own rows under fixed module, form and grid IDs, and then checks permission data either
 * through GroupAclData and UIForms or by driving frmPhanQuyen. The form tests reach private
 * members by reflection: a local Field helper reads a named field, and Pick walks a grid from its
 * first non-fixed row and leaves it on the first row whose column holds the wanted text. Radio
 * buttons and rows are set before handlers are invoked, in the order a user would click, and
 * results are read back from dtRole or straight from sys_Acl, sys_ModuleControl or the module's
 * menu list. The "StandIn" collection keeps xUnit from running these tests in parallel with the
 * other classes in it, since they all share one database and the application's static state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrineVo;
using TalriRo.AutoUpdate;
using TalriRo.HeThong;
using Xunit;

namespace AppManager.Tests
{
    // The permission screen's job: a new role gets menus of a module allowed and taken away again,
    // and the module's menu list shows what was saved.
    [Collection("StandIn")]
    public class GroupPermissionsTests
    {
        /// <summary>
        /// Works on data calls alone, with no form: a fresh role, two menus of module 77, a grant
        /// of both, then a revoke of one.
        /// </summary>
        [Fact]
        public void ARolesMenusAreAllowedAndTakenAway()
        {
            // Relative paths then resolve against the test output folder rather than the folder
            // the runner started in.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // File.Delete does nothing when the file is absent, so a first run and later runs go
            // through the same steps.
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Db.ExecNonQuery("INSERT INTO sys_ModuleMenu (ModuleID, MenuName, FormName, Enabled) VALUES (77, N'mnuA', N'FormA', 1), (77, N'mnuB', N'FormB', 1)");
            // Ordering by MenuID makes Take(1) below pick the first of the two rows, which the
            // asserts expect to be mnuA.
            var menus = Db.QueryReturnTable("SELECT MenuID, FormName FROM sys_ModuleMenu WHERE ModuleID = 77 ORDER BY MenuID").Rows.Cast<DataRow>()
                .Select(r => new KeyValuePair<long, string>(Convert.ToInt64(r["MenuID"]), Convert.ToString(r["FormName"]))).ToList();

            // Later calls are all keyed on this ID, so the assert requires a positive one before
            // going on.
            long role = GroupAclData.CreateRole("Thu ngân", 4);
            Assert.True(role > 0);
            // Single throws if the menu is missing from the module's list or listed twice, so a
            // duplicate row fails the test rather than being read arbitrarily.
            bool Allowed(string menu) => GroupAclData.GetMenusByModule(role, 77).Rows.Cast<DataRow>()
                .Where(r => Convert.ToString(r["MenuName"]) == menu).Select(r => Convert.ToBoolean(r["Allowed"])).Single();

            GroupAclData.SaveMenusAllowed(role, menus, true);
            Assert.True(Allowed("mnuA"));
            Assert.True(Allowed("mnuB"));

            // Only the first pair is passed with false: mnuA must lose its right while mnuB, not
            // passed, keeps the one granted above.
            GroupAclData.SaveMenusAllowed(role, menus.Take(1), false);
            Assert.False(Allowed("mnuA"));
            Assert.True(Allowed("mnuB"));
        }

        // A control that has left its form leaves the form's stored controls when the form's
        // settings are opened (UIForms.SyncFormControl); the controls still on it stay.
        [Fact]
        public void AControlThatLeftItsFormLeavesTheStoredControls()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // DoLogin must return OK; the later steps run as admin.
            Assert.Equal(DialogResult.OK, TalriRo.User.LoginProcessor.DoLogin("admin", "admin"));
            // The view provider is set and loaded before the module registry is read on the next
            // line.
            PrineVo.Forms.ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            PrineVo.Forms.ViewProvider.Instance.Load();
            // First throws if no module has a positive ModuleID, so the database must hold at
            // least one.
            TalriRo.SidebarManager.CurrentModule = PrineVo.Menus.ModuleRegistry.LoadModules().First(m => m.ModuleID > 0).ModuleType;
            Db.ExecNonQuery("INSERT INTO sys_ModuleMenu (ModuleID, MenuName, FormName, FormID, Enabled) VALUES (78, N'mnuC', N'FormC', 7801, 1)");
            // Two controls are stored for form 7801, but the form built below holds only txtKept,
            // so txtGone is the one that has left it.
            Db.ExecNonQuery("INSERT INTO sys_ModuleControl (ModuleID, FormID, ControlName) VALUES (78, 7801, N'txtKept'), (78, 7801, N'txtGone')");
            // Names are joined in ControlName order, so once the sync is done the expected value
            // is exactly "txtKept".
            string Stored() => string.Join(",", Db.QueryReturnTable("SELECT ControlName FROM sys_ModuleControl WHERE FormID = 7801 ORDER BY ControlName")
                .Rows.Cast<DataRow>().Select(r => Convert.ToString(r["ControlName"])));

            using (var form = new Form { Name = "FormC" })
            {
                form.Controls.Add(new TextBox { Name = "txtKept" });
                UIForms.SyncFormControl(form, "mnuC");
                // Polls every 200 ms for at most 10 seconds; it sleeps without pumping messages,
                // and when time runs out the assert below reports whatever is stored.
                for (var until = DateTime.Now.AddSeconds(10); Stored() != "txtKept" && DateTime.Now < until;)
                    System.Threading.Thread.Sleep(200);
            }
            Assert.Equal("txtKept", Stored());
        }

        // A function picked in the rights tree while "Chọn tất cả" is ticked shows its rights as
        // loaded; the box's reset does not take them away.
        [Fact]
        public void AFunctionPickedWhileCheckAllIsTickedKeepsItsRights()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, TalriRo.User.LoginProcessor.DoLogin("admin", "admin"));
            // The menu goes under whichever module sys_Module returns first, so the test does not
            // depend on a fixed module ID.
            Db.ExecNonQuery("INSERT INTO sys_ModuleMenu (ModuleID, MenuName, FormName, FormID, Enabled) SELECT TOP 1 ModuleID, N'mnuP', N'FormP', 7901, 1 FROM sys_Module");
            Db.ExecNonQuery("INSERT INTO sys_ModuleControl (ModuleID, FormID, ControlName) VALUES (79, 7901, N'btnP')");
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            using (var form = new frmPhanQuyen())
            {
                form.Show();
                // GetField returns null for an unknown name, and GetValue on it then throws, so a
                // renamed field fails here.
                T Field<T>(string name) => (T)typeof(frmPhanQuyen).GetField(name, flags).GetValue(form);
                var tree = Field<AdaGrid>("gTree");
                // The check-all box is ticked before the function is picked, so its reset runs
                // before the node is loaded.
                Field<CheckBox>("chkCheckAll").Checked = true;
                // The lambda moves Row as it tests each row, and First stops on the match; if
                // FormP is absent First throws InvalidOperationException.
                tree.Row = Enumerable.Range(tree.Rows.Fixed, tree.Rows.Count - tree.Rows.Fixed)
                    .First(r => { tree.Row = r; return tree.GetValueString("FormName") == "FormP"; });
                // No click reaches the tree, so the handler that loads the picked node is invoked
                // directly.
                typeof(frmPhanQuyen).GetMethod("LoadSelectedTreeNode", flags).Invoke(form, null);
                // Single requires exactly one rights row, the one for btnP.
                var role = Field<DataTable>("dtRole").Rows.Cast<DataRow>().Single();
                Assert.True(Convert.ToBoolean(role["IsEnabled"]));
                Assert.True(Convert.ToBoolean(role["IsVisible"]));
            }
        }

        // A group's grid rights saved on the rights screen reach the group's users as saved: a column
        // shown but not editable stays shown for them.
        [Fact]
        public void AGroupsGridRightsReachItsUsersAsSaved()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, TalriRo.User.LoginProcessor.DoLogin("admin", "admin"));
            // Col1 is shown but not editable, the case whose visibility must reach the user
            // unchanged.
            Db.ExecNonQuery("INSERT INTO sys_GridView (GridViewName, ColName, Visible, AllowEdit) VALUES (N'FormQ.gQ', N'Col1', 1, 0)");
            // The group is read from admin's own row, so the rights saved for it are the ones
            // admin should receive.
            string group = Convert.ToString(Db.QueryScalar("SELECT GroupID FROM sys_User WHERE UserID = N'admin'"));
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            using (var form = new frmPhanQuyen())
            {
                form.Show();
                T Field<T>(string name) => (T)typeof(frmPhanQuyen).GetField(name, flags).GetValue(form);
                void Pick(AdaGrid g, string col, string value) => g.Row = Enumerable.Range(g.Rows.Fixed, g.Rows.Count - g.Rows.Fixed)
                    .First(r => { g.Row = r; return g.GetValueString(col) == value; });
                // Group mode is chosen before grid mode, and both before any row is picked,
                // matching the order a user clicks.
                Field<RadioButton>("radGroup").Checked = true;
                Field<RadioButton>("radPhanQuyenGrid").Checked = true;
                Pick(Field<AdaGrid>("gUser"), "GroupID", group);
                Pick(Field<AdaGrid>("gTreeGrid"), "GridViewName", "FormQ.gQ");
                // Sender and event args are passed as null; the handler must not use them.
                typeof(frmPhanQuyen).GetMethod("GTreeGrid_MouseClick", flags).Invoke(form, new object[] { null, null });
                typeof(frmPhanQuyen).GetMethod("SavePhanQuyenGrid", flags).Invoke(form, null);
            }
            // Compares with a boxed true, so the scalar must come back as a bool, as a SQL bit
            // column does, not as a number.
            Assert.Equal(true, Db.QueryScalar("SELECT IsVisible FROM sys_Acl WHERE UserID = N'admin' AND FormName = N'FormQ.gQ'"));
        }

        // A user's grid rights saved twice on the rights screen keep one row per column.
        [Fact]
        public void AUsersGridRightsSavedTwiceKeepOneRowPerColumn()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, TalriRo.User.LoginProcessor.DoLogin("admin", "admin"));
            Db.ExecNonQuery("INSERT INTO sys_GridView (GridViewName, ColName, Visible, AllowEdit) VALUES (N'FormU.gU', N'Col1', 1, 1)");
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            using (var form = new frmPhanQuyen())
            {
                form.Show();
                T Field<T>(string name) => (T)typeof(frmPhanQuyen).GetField(name, flags).GetValue(form);
                void Pick(AdaGrid g, string col, string value) => g.Row = Enumerable.Range(g.Rows.Fixed, g.Rows.Count - g.Rows.Fixed)
                    .First(r => { g.Row = r; return g.GetValueString(col) == value; });
                // radGroup is left as it is, and gUser is searched by UserID rather than GroupID.
                Field<RadioButton>("radPhanQuyenGrid").Checked = true;
                Pick(Field<AdaGrid>("gUser"), "UserID", "admin");
                Pick(Field<AdaGrid>("gTreeGrid"), "GridViewName", "FormU.gU");
                // Each pass reloads the rights, changes them and saves; a second save that added
                // rows would raise the count checked below.
                for (int i = 0; i < 2; i++)
                {
                    typeof(frmPhanQuyen).GetMethod("GTreeGrid_MouseClick", flags).Invoke(form, new object[] { null, null });
                    // Changing IsVisible gives every save something to write for the same column.
                    Field<DataTable>("dtRole").Rows[0]["IsVisible"] = false;
                    typeof(frmPhanQuyen).GetMethod("SavePhanQuyenGrid", flags).Invoke(form, null);
                }
            }
            // Exactly one row per user, grid and column is expected after the two saves.
            Assert.Equal(1, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM sys_Acl WHERE UserID = N'admin' AND FormName = N'FormU.gU'")));
        }

        // A grid's rights saved with F4 stay the list shown after the save, though a function was
        // picked in the form tree before the grid mode was chosen.
        [Fact]
        public void AGridsRightsStayShownAfterF4()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, TalriRo.User.LoginProcessor.DoLogin("admin", "admin"));
            Db.ExecNonQuery("INSERT INTO sys_ModuleMenu (ModuleID, MenuName, FormName, FormID, Enabled) SELECT TOP 1 ModuleID, N'mnuR', N'FormR', 8101, 1 FROM sys_Module");
            Db.ExecNonQuery("INSERT INTO sys_ModuleControl (ModuleID, FormID, ControlName) VALUES (81, 8101, N'btnR')");
            Db.ExecNonQuery("INSERT INTO sys_GridView (GridViewName, ColName, Visible, AllowEdit) VALUES (N'FormR.gR', N'Col1', 1, 1)");
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // A Windows Forms timer ticks on the UI thread, so it answers each FlatMessageBox with
            // Yes only while a modal loop is pumping messages.
            var yes = new Timer { Interval = 200 };
            yes.Tick += (s, e) => { foreach (var box in Application.OpenForms.OfType<PrineVo.Controls.FlatMessageBox>().ToList()) box.DialogResult = DialogResult.Yes; };
            using (var form = new frmPhanQuyen())
            {
                form.Show();
                T Field<T>(string name) => (T)typeof(frmPhanQuyen).GetField(name, flags).GetValue(form);
                void Pick(AdaGrid g, string col, string value) => g.Row = Enumerable.Range(g.Rows.Fixed, g.Rows.Count - g.Rows.Fixed)
                    .First(r => { g.Row = r; return g.GetValueString(col) == value; });
                Pick(Field<AdaGrid>("gUser"), "UserID", "admin");
                // A function is picked in the form tree before grid mode is chosen, the order
                // whose result the assert below guards.
                Pick(Field<AdaGrid>("gTree"), "FormName", "FormR");
                Field<RadioButton>("radPhanQuyenGrid").Checked = true;
                Pick(Field<AdaGrid>("gTreeGrid"), "GridViewName", "FormR.gR");
                typeof(frmPhanQuyen).GetMethod("GTreeGrid_MouseClick", flags).Invoke(form, new object[] { null, null });
                yes.Start();
                // btnF4_Click is public and called directly; the timer is started first so any
                // confirmation it raises is answered.
                form.btnF4_Click(null, null);
                yes.Stop();
                // Single requires dtRole to hold only the grid's row, FormR.gR, not btnR's rights
                // from the function picked earlier.
                Assert.Equal("FormR.gR", Field<DataTable>("dtRole").Rows.Cast<DataRow>().Single()["FormName"]);
            }
        }

        // A group added on the rights screen in grid mode leaves the picked grid's rights shown,
        // not those of the function picked before in the form tree.
        [Fact]
        public void AGroupAddedInGridModeLeavesTheGridsRightsShown()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, TalriRo.User.LoginProcessor.DoLogin("admin", "admin"));
            Db.ExecNonQuery("INSERT INTO sys_ModuleMenu (ModuleID, MenuName, FormName, FormID, Enabled) SELECT TOP 1 ModuleID, N'mnuS', N'FormS', 8201, 1 FROM sys_Module");
            Db.ExecNonQuery("INSERT INTO sys_ModuleControl (ModuleID, FormID, ControlName) VALUES (82, 8201, N'btnS')");
            Db.ExecNonQuery("INSERT INTO sys_GridView (GridViewName, ColName, Visible, AllowEdit) VALUES (N'FormS.gS', N'Col1', 1, 1)");
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            using (var form = new frmPhanQuyen())
            {
                form.Show();
                T Field<T>(string name) => (T)typeof(frmPhanQuyen).GetField(name, flags).GetValue(form);
                void Pick(AdaGrid g, string col, string value) => g.Row = Enumerable.Range(g.Rows.Fixed, g.Rows.Count - g.Rows.Fixed)
                    .First(r => { g.Row = r; return g.GetValueString(col) == value; });
                // Group mode, then the FormS function, then grid mode and the FormS.gS grid, so
                // onLoadGroup runs with both a function and a grid picked.
                Field<RadioButton>("radGroup").Checked = true;
                Pick(Field<AdaGrid>("gTree"), "FormName", "FormS");
                Field<RadioButton>("radPhanQuyenGrid").Checked = true;
                Pick(Field<AdaGrid>("gTreeGrid"), "GridViewName", "FormS.gS");
                // onLoadGroup is invoked without arguments; after it dtRole must still show the
                // grid's single row.
                typeof(frmPhanQuyen).GetMethod("onLoadGroup", flags).Invoke(form, null);
                Assert.Equal("FormS.gS", Field<DataTable>("dtRole").Rows.Cast<DataRow>().Single()["FormName"]);
            }
        }
    }
}
