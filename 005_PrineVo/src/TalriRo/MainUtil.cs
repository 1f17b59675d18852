/*
 * Opens and reuses application windows, embedded module controls, external programs and the chat
 * window, and keeps the main screen's tile captions and menu permissions in the database. Load is
 * the central path: it finds an already open form for the calling control or builds a new one,
 * then either puts it into one of two shared tab hosts or shows it as a normal window. The static
 * dictionaries and tab host fields are shared by every caller and live for the whole process. Init
 * should run first, because the message helpers and the chat window take the main form from it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.I18n;
using FluentScheduler;
using MetroFramework;
using MetroFramework.Controls;
using MetroFramework.Forms;
using Control = System.Windows.Forms.Control;
using Msg = PrineVo.Views.Msg;
using DataCache = TalriRo.Modules.DataCache;


namespace TalriRo {


    public static partial class MainUtil {

        /// <summary>
        /// Public slots the main screen can set and read; nothing in this class assigns them.
        /// </summary>
        public static MetroTile currentTile;
        /// <summary>
        /// Tab host for report, list and document forms; it is created lazily by EnsureMdiBangKe
        /// and rebuilt if the user closes it.
        /// </summary>
        static FrmMdiTabs mdiTabReports;
        /// <summary>
        /// Tab host for forms that implement IFormDanhMuc, created lazily in Load in the same way.
        /// </summary>
        static FrmMdiTabs mdiTabList;

        public static MetroContextMenu TileContextMenu;

        /// <summary>
        /// Maps a launcher key (control name plus sender text) to the opened form's Name + Text, so
        /// a second click can find the same open form again.
        /// </summary>
        static IDictionary<string, string> FORMS = new Dictionary<string, string>();
        /// <summary>
        /// First window state seen for each launcher key, used to restore a minimized form to how
        /// it first appeared.
        /// </summary>
        static IDictionary<string, FormWindowState> FORMS_STATE = new Dictionary<string, FormWindowState>();
        /// <summary>
        /// Module controls cached by name, so each module is built once per process.
        /// </summary>
        static IDictionary<string, UserControl> modules = new Dictionary<string, UserControl>();

        public static Form FormChat;

        /// <summary>
        /// Gives the error and message helpers the main form as their owner, and hooks the help
        /// address builder into the shared views.
        /// </summary>
        public static void Init(Form main) {
            HandleException.FrmMain = main;
            Msg.FrmMain = main;

            PrineVo.Views.GetHelpUrl += GetHelpUrl;
        }

        /// <summary>
        /// The address is built from the current application type and the form name passed in.
        /// </summary>
        static private string GetHelpUrl(string form) {
            return string.Format("http://docs.example/huong-dan-phan-mem/{0}/{1}", AppTypes.Type, form);
        }

        /// <summary>
        /// On the first request for a name, creator builds the control and action initializes it
        /// once; later calls return the cached instance and skip both. Docking and scrolling are
        /// set again on every call.
        /// </summary>
        public static UserControl LoadModule(string name, Func<UserControl> creator, Action<UserControl> action) {
            UserControl mod = null;
            if (modules.ContainsKey(name)) {
                mod = modules[name];
            } else {
                mod = creator();
                modules[name] = mod;
                action(mod);
            }
            mod.AutoScroll = true;
            mod.Dock = DockStyle.Fill;
            return mod;
        }
        /// <summary>
        /// Returns DialogResult.No if creator throws, the tab host's result when the form goes into
        /// a tab, the dialog result when showDialog is true, and OK otherwise.
        /// </summary>
        public static DialogResult Load(object sender, Func<Form> creator, bool showDialog = false) {
            Form frm = null;
            // Example: a tile named tileSales whose ToString gives "X" produces the key
            // "tileSalesX"; a sender that is not a Control contributes only its ToString.
            var key = (sender is Control ? ((sender as Control).Name) : "") + sender.ToString();
            if (FORMS.ContainsKey(key)) {
                var n = FORMS[key];
                var forms = Application.OpenForms;
                foreach (Form f in forms) {
                    // The stored value is Name + Text, and Tag is set to that same Text below, so
                    // Name + Tag of the open form matches what was recorded.
                    if (StringUtils.IsEqual(n, f.Name + f.Tag?.ToString())) {
                        frm = f;
                        break;
                    }
                }
            }
            if (frm == null) {
                try {
                    frm = creator();
                } catch (Exception ex) {
                    Msg.LogError(ex);
                    return DialogResult.No; ;
                }
            }
            frm.KeyPreview = true;
            var c = sender as Control;
            if (c != null) {
                // Tile captions can span lines: "Sales\r\nReport" becomes "Sales Report", with \r
                // turned into a space and \n removed.
                frm.Text = c.Text.Replace("\r", " ").Replace("\n", "");
                frm.Tag = frm.Text;
            }
            frm.Shown += Mod_Shown;
            frm.Dock = DockStyle.Fill;
            FORMS[key] = frm.Name + frm.Text;
            // Only the first state is kept, so a later minimize does not overwrite what the form
            // is restored to.
            if (!FORMS_STATE.ContainsKey(key)) FORMS_STATE[key] = frm.WindowState;

            if (frm.WindowState == FormWindowState.Minimized) {
                frm.WindowState = FORMS_STATE[key];
            }

            if (frm is MetroForm) {
                try {
                    (frm as MetroForm).ShadowType = MetroFormShadowType.DropShadow;
                } catch (Exception ex) {
                    Msg.LogError(ex);
                }
            }
            FORMS[key] = frm.Name + frm.Text;

            // With the tab option on, report, list, document and add-style forms return here and
            // never reach the top-level window setup below.
            if (ThamSoHeThong.ShowFormInTab) {
                //Form nay show duoi dang childform
                if (frm is SydaraFormBaoCao || frm is SydaraFormBangKe || frm is PrineVo.Forms.SydaraFormChungTu
                    || frm is IFormAddTap) {

                    EnsureMdiBangKe();

                    return mdiTabReports.AddTab(frm);
                }

                if (frm is IFormDanhMuc) {
                    if (mdiTabList == null || mdiTabList.IsDisposed) {
                        mdiTabList = new FrmMdiTabs(false);
                    }
                    return mdiTabList.AddTab(frm);
                }
            }


            // Reached when tabs are off or the form belongs to neither tab group.
            frm.StartPosition = FormStartPosition.CenterScreen;
            frm.ShowIcon = false;
            frm.AutoScroll = true;
            frm.TopLevel = true;
            frm.Activate();
            frm.Focus();

            if (showDialog) {
                return frm.ShowDialog();
            } else {
                frm.Show();
                return DialogResult.OK;
            }
        }

        private static void EnsureMdiBangKe() {
            if (mdiTabReports == null || mdiTabReports.IsDisposed) {
                mdiTabReports = new FrmMdiTabs(true);
            }
        }

        /// <summary>
        /// Always opens in the report tab host; when a document form is opened from a list form, it
        /// is subscribed to that list first.
        /// </summary>
        public static void ShowChungTu(this Form form, SydaraFormBangKe fbk = null) {
            EnsureMdiBangKe();

            form.AutoScaleMode = AutoScaleMode.None;
            var fct = form as PrineVo.Forms.SydaraFormChungTu;
            if (fct != null && fbk != null) {
                fct.Subscribe(fbk);
            }
            mdiTabReports.AddTab(form);
            form.Show();
        }

        /// <summary>
        /// Inside this extension, localForm.Show() binds to the instance method Form.Show, which C#
        /// prefers over extension methods, so there is no recursion.
        /// </summary>
        public static void Show(this Form form) {
            Form localForm = null;
            var key = form.Text;
            var forms = Application.OpenForms;
            // An open form whose Text matches is reused and shown without being added to a tab
            // again.
            foreach (var f in forms) {
                if (CoreCols.Is(key, (f as Form).Text)) {
                    localForm = f as Form;
                    break;
                }
            }

            EnsureMdiBangKe();

            if (localForm == null) {
                localForm = form;

                localForm.AutoScaleMode = AutoScaleMode.None;
                mdiTabReports.AddTab(localForm);
            }

            localForm.Show();
        }

        /// <summary>
        /// Runs when a form opened through Load first appears and restores its title from Tag.
        /// Report, list and document forms get the Tag text alone; other top-level forms get the
        /// Tag text plus the F1 hint, added only while the title lacks it. MetroForm instances are
        /// left unchanged.
        /// </summary>
        static void Mod_Shown(object sender, EventArgs e) {
            if (sender is MetroForm) return;
            var f = (Form)sender;
            var text = f.Tag == null ? "" : f.Tag.ToString();
            if (f is SydaraFormBaoCao || f is SydaraFormBangKe) {
                f.Text = text;
            } else {

                var ct = f as PrineVo.Forms.SydaraFormChungTu;

                if (ct != null) {
                    f.Text = text;
                } else {

                    string s = PrineVo.I18n.Msg.F1Text;
                    if (!f.Text.Contains(s)
                        && !string.IsNullOrEmpty(text)
                        && f.TopLevel
                        ) {
                        f.Text = text + s;
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search: the direct matches of mod come first, then each child's matches at
        /// any depth.
        /// </summary>
        static List<T> FindControl<T>(Control mod) where T : Control {
            var a = mod.Controls.OfType<T>().ToList();
            foreach (Control o in mod.Controls) {
                var b = FindControl<T>(o);
                foreach (var x in b) { a.Add(x); }
            }
            return a;
        }

        /// <summary>
        /// Saves the current text of each named tile in mod as its Main caption in sys_I18n and
        /// rebuilds the module's Main rows in sys_AclForm. Controls of type LiveTileItem win;
        /// MetroTile and MetroLink controls are collected only when there are none.
        /// </summary>
        public static void UpdateMainI18n(Control mod, string moduleName) {
            List<LiveTileItem> tiles = FindControl<LiveTileItem>(mod);
            List<Control> controlList = new List<Control>(tiles);
            if (controlList.Count <= 0) {
                List<MetroTile> tiles2 = FindControl<MetroTile>(mod);
                if (tiles2 != null && tiles2.Count > 0) {
                    controlList.AddRange(tiles2);
                }
                List<MetroLink> tiles3 = FindControl<MetroLink>(mod);
                if (tiles3 != null && tiles3.Count > 0) {
                    controlList.AddRange(tiles3);
                }
            }

            var sqlI18n = "select * from sys_I18n";
            var sqlForm = "select * from sys_AclForm where ParentID = @Module and FormName = 'Main'";
            DataTable tableI18n = null;
            DataTable tableForm = null;
            Db.ExeNoTran(db => {
                tableI18n = db.ExecQuery_ReturnTable(sqlI18n);
                tableForm = db.ExecQuery_ReturnTable(sqlForm, "@Module", SqlDbType.VarChar, moduleName);
            });
            // Falls back to module id 2 when the module has no Main rows yet.
            long moduleId = 2;
            if (tableForm.Rows.Count > 0) {
                moduleId = CoreCols.GetLong("ModuleID", tableForm.Rows[0]);
            }
            // Emptying the loaded rows means every control below gets a freshly added row; a
            // duplicate control name finds the row already added for it.
            tableForm.Clear();

            foreach (var c in controlList) {
                if (string.IsNullOrEmpty(c.Name)) continue;

                var r = DataUtil.SelectOne(tableI18n, "I18nForm='Main' and I18nCode='" + c.Name + "'");
                if (r == null) {
                    r = tableI18n.NewRow();
                    r["I18nForm"] = "Main";
                    r["I18nCode"] = c.Name;
                    tableI18n.Rows.Add(r);
                }
                // Both caption columns receive the same on-screen text.
                r["I18nCaption"] = c.Text;
                r["I18nCaption2"] = c.Text;

                // cap nhat phan quyen menu luon 
                var row1 = DataUtil.SelectOne(tableForm, "ControlName='" + c.Name + "'");
                if (row1 == null) {
                    row1 = tableForm.NewRow();
                    row1["ModuleID"] = moduleId;
                    row1["FormName"] = "Main";
                    row1["ParentID"] = moduleName;
                    row1["ControlName"] = c.Name;
                    row1["ControlCaption"] = string.IsNullOrEmpty(c.Text) ? c.Name : c.Text;
                    tableForm.Rows.Add(row1);
                }
            }
            sqlForm = "select * from sys_AclForm";
            // Inside one transaction the captions are saved, the module's old Main rows are
            // deleted and the rebuilt rows are written, so the menu permissions end up matching
            // the tiles that exist now.
            Db.ExecTranError(db => {
                db.UpdateTable(sqlI18n, tableI18n);
                db.ExecNonQuery("delete from sys_AclForm where ParentID = @Module and FormName = 'Main'", "@Module", SqlDbType.VarChar, moduleName);
                db.UpdateTable(sqlForm, tableForm);
            }, null);

            // Drops the cached copy of sys_I18n so later reads pick up the new captions.
            CacheManager.InvalidateTable(DbTable.sys_I18n);

            Msg.SaveOk();
        }
        /// <summary>
        /// Each call logs its own failure, so the second site is still opened if the first fails.
        /// </summary>
        public static void OpenWebsite() {
            OpenApp(CurrentUser.Info.WebEvvoLor);
            OpenApp(CurrentUser.Info.WebSydara);
        }
        public static void OpenApp(string appName) {
            try {
                Process.Start(appName);
            } catch (Exception ex) {
                Msg.LogError(ex);
            }
        }

        /// <summary>
        /// Paths are resolved under the application's base directory; appName2, when given, is a
        /// file inside the appName folder.
        /// </summary>
        public static void OpenLocalApp(string appName, string appName2 = "") {
            try {
                if (string.IsNullOrEmpty(appName2)) {
                    Process.Start(Path.Combine(GlobalEnv.BaseDir, appName));
                } else {
                    Process.Start(Path.Combine(GlobalEnv.BaseDir, appName, appName2));
                }
            } catch (Exception ex) {
                Msg.LogError(ex);
            }
        }

        /// <summary>
        /// A system flag picks between opening the chat address externally and showing it in an
        /// embedded browser window. That window is built once and reused until disposed. wb is set
        /// only when the window is built in this call; msg is typed as keystrokes into whichever
        /// window is active.
        /// </summary>
        public static void OpenChat(string msg = "") {
            if (ThamSoHeThong.GetBool("SHOW_TAWK_URL")) {
                OpenApp(CurrentUser.Info.Tawk);
            } else {
                WebBrowser wb = null;
                if (FormChat == null || FormChat.IsDisposed) {
                    FormChat = new MetroForm();
                    FormChat.ShowIcon = false;
                    FormChat.Size = new Size(400, 650);
                    try {
                        FormChat.Icon = Msg.FrmMain.Icon;
                    } catch (Exception e) {
                        Msg.LogError(e);
                    }
                    wb = new WebBrowser();
                    wb.Dock = DockStyle.Fill;
                    wb.Visible = true;
                    wb.Location = new Point(0, 0);
                    FormChat.Controls.Add(wb);
                    wb.Navigate(CurrentUser.Info.Tawk);
                }
                FormChat.Show();
                FormChat.Activate();
                if (!string.IsNullOrEmpty(msg)) {
                    wb?.Focus();
                    SendKeys.SendWait(msg);
                }
            }
        }
        public static void OpenTeamView() {
            OpenLocalApp("Bundle", "TeamViewerQS.exe");
        }
        /// <summary>
        /// Tries three locations in order and launches the first that exists; if none exists,
        /// nothing happens.
        /// </summary>
        public static void OpenUltra() {
            string app = "C:\\Program Files (x86)\\UltraViewer\\UltraViewer_Desktop.exe";
            if (File.Exists(app)) {
                OpenApp(app);
                return;
            }

            app = Path.Combine(GlobalEnv.BaseDir, "Bundle", "UltraViewer", "UltraViewer_Desktop.exe");
            if (File.Exists(app)) {
                OpenApp(app);
                return;
            }
            app = Path.Combine(GlobalEnv.BaseDir, "Bundle", "UltraViewer_setup_6.2_vi.exe");
            if (File.Exists(app)) {
                OpenApp(app);
            }
        }

        /// <summary>
        /// Looks in the process's current working directory rather than the base directory; any
        /// exception is logged and reported as false.
        /// </summary>
        public static Boolean checkExistFile(String sFileName) {
            Boolean bFileExists = false;
            try {
                bFileExists = File.Exists(Path.Combine(Directory.GetCurrentDirectory(), sFileName));
            } catch (Exception ex) {
                Msg.LogError(ex);
                bFileExists = false;
            }
            return bFileExists;
        }


        public static MetroColorStyle NormalMenuColor = MetroColorStyle.Green;
        public static MetroColorStyle ActiveMenuColor = MetroColorStyle.Lime;

        public static class Menu {
            /// <summary>
            /// Opens the rename dialog for the given control, modal and owned by the main form.
            /// </summary>
            public static void ShowRename(Control tile) {
                var frm = new RenameControlLabel();
                frm.CurrentControl = tile;
                frm.ShowDialog(Msg.FrmMain);
            }
            public static void ShowPhanQuyen(Control tile) {
            }
        }
    }
}
