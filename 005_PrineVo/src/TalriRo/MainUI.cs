/*
 * Central static entry point for opening forms, dialogs and helper apps from menus. OpenMenu works
 * out a menu name from the sender and notifies MainHandler.Instance. It then lets the MenuOpened
 * hook take over, or builds the form and passes it through ProcessForm (menu name, title tag,
 * permission hook) before handing it to OpenForm. OpenForm shows the form modally, sends it to the
 * replaceable AddTabReportForm delegate in tab mode, or re-activates an already open voucher with
 * the same ID1. Shared state is the main form kept by Init and a set of public static delegates
 * the host can replace. The status strip, external links and admin menu hiding live here too.
 */
using WelteRex;
using TalriRo.Forms;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Controls.Panels;
using PrineVo.Forms;
using static PrineVo.Views;
using Microsoft.Win32;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace TalriRo
{
    public static class MainUI
    {
        static NLog.Logger log => NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Written only through Init and through the Disposed handler that Init attaches.
        /// </summary>
        static Form frmMain;
        public static Form FrmMain
        {
            get
            {
                // Reads as null once the form is disposed or is being disposed, so callers such as
                // ShowUCDialog fall back to another screen instead of touching a dead form.
                if (frmMain is null || frmMain.IsDisposed || frmMain.Disposing) return null;
                return frmMain;
            }
            private set => frmMain = value;
        }

        /// <summary>
        /// When this hook returns true, OpenMenu and ShowUC treat the menu as handled elsewhere and
        /// stop without building or showing anything.
        /// </summary>
        public static Func<string, bool> MenuOpened;
        /// <summary>
        /// Called by OnMenuOpened with the menu name, right after the favourite is recorded.
        /// </summary>
        public static Action<string> OnMenuOpenAction;

        /// <summary>
        /// Default shows the form as a plain modeless window and reports OK; the host may replace
        /// it.
        /// </summary>
        public static Func<Form, DialogResult> AddTabForm = (form) =>
        {
            form.Show();
            return DialogResult.OK;
        };

        /// <summary>
        /// OpenForm calls this in tab mode for report, list, voucher and IFormAddTap forms. The
        /// default just shows the form.
        /// </summary>
        public static Func<Form, DialogResult> AddTabReportForm = (form) =>
        {
            form.Show();
            return DialogResult.OK;
        };

        /// <summary>
        /// Nếu form chứng từ có ID1 khớp đang mở (Application.OpenForms), kích hoạt form đó thay vì mở EF mới.
        /// </summary>
        public static Func<string, IBangKeForm, bool> TryActivateDocument = (id1, fbk) =>
        {
            // An empty ID1 can never match, so the scan is skipped.
            if (string.IsNullOrEmpty(id1)) return false;
            foreach (Form of in Application.OpenForms)
            {
                // Matches a live voucher form whose entity is saved (neither new nor a copy) with
                // the same ID1, ignoring case, so "ct001" matches "CT001". Unlike
                // TryActivateExistingOpenForm, the form type is not compared.
                if (of is IChungTuForm ctf && !ctf.IsDisposed && ctf.Entity != null
                    && !ctf.Entity.IsNewMode && !ctf.Entity.IsCopy
                    && string.Equals(ctf.Entity.ID1, id1, StringComparison.OrdinalIgnoreCase))
                {
                    // Rewires the reused form's save and navigation callbacks to the calling list
                    // form, so its refresh and paging follow the latest caller.
                    if (fbk != null)
                    {
                        ctf.ReloadBangKeAction = fbk.OnItemSaved;
                        ctf.BangKeNavAction = fbk.OnNavContext;
                    }
                    // A minimized window would stay hidden after Activate, so it is restored
                    // first.
                    if (of.WindowState == FormWindowState.Minimized) of.WindowState = FormWindowState.Normal;
                    of.Activate();
                    of.BringToFront();
                    return true;
                }
            }
            return false;
        };

        public static void Init(System.Windows.Forms.Form main)
        {
            FrmMain = main;
            if (main != null)
            {
                main.Disposed += (s, args) =>
                {
                    // The reference check stops an old form's disposal from clearing a newer form
                    // passed to a later Init.
                    if (ReferenceEquals(frmMain, main)) FrmMain = null;
                };
            }
        }


        public static void SetDpiAware()
        {
            try
            {
                // The entry assembly's location plus three sibling executables under
                // TypeLoader.AppPath are each used as a value name in the per-user compatibility
                // layers key.
                var location = Assembly.GetEntryAssembly().Location;
                var analyticsExe = Path.Combine(TypeLoader.AppPath, "Sydara.Analytics.exe");
                var appManagerExe = Path.Combine(TypeLoader.AppPath, "AppManager.exe");
                var dbExe = Path.Combine(TypeLoader.AppPath, "TalriRo.Db.exe");

                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers", true))
                {
                    // If the Layers key is missing it is created under AppCompatFlags. Any
                    // exception along the way lands in the catch and is only logged.
                    RegistryKey key1 = key ?? Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\AppCompatFlags", true)
                        .CreateSubKey("Layers");

                    // Each value is written only when absent, so a setting the user already has
                    // for that executable is left alone.
                    if (key1.GetValue(appManagerExe) == null)
                        key1.SetValue(appManagerExe, "~ GDIDPISCALING DPIUNAWARE");
                    if (key1.GetValue(analyticsExe) == null)
                        key1.SetValue(analyticsExe, "~ GDIDPISCALING DPIUNAWARE");
                    if (key1.GetValue(dbExe) == null)
                        key1.SetValue(dbExe, "~ GDIDPISCALING DPIUNAWARE");
                    if (key1.GetValue(location) == null)
                        key1.SetValue(location, "~ GDIDPISCALING DPIUNAWARE");
                }
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().Error("Failed to create dpiaware {0}", ex.Message);
            }
        }

        public static void OnMenuOpened(MenuActionEventArgs e)
        {
            // A menu with no name is neither recorded as a favourite nor passed to
            // OnMenuOpenAction.
            if (string.IsNullOrEmpty(e.MenuName)) return;

            Utils.Run(() =>
            {
                UserSetting.AddFavorites(e.MenuName);
                OnMenuOpenAction.Invoke(e.MenuName);
            });
        }


        public static DialogResult OpenMenu(object sender, Func<Form> creator, bool showDialog = false)
        {
            // The name comes from Control.Name, then ToolStripItem.Name, then ToString(). A null
            // sender leaves it empty.
            string name = "";
            if (sender != null)
            {
                if (sender is Control ctrl) name = ctrl.Name;
                else if (sender is ToolStripItem titem) name = titem.Name;
                else name = sender.ToString();
            }

            // The handler is notified before the MenuOpened hook can intercept, so the default
            // handler records the favourite even when the hook takes over.
            MainHandler.Instance.OnMenuAction(new MenuActionEventArgs()
            {
                MenuName = name,
                Action = MainAction.OpenMenu,
            });

            if (MenuOpened != null && MenuOpened(name)) return DialogResult.OK;

            Form frm = null;
            // An exception from the creator or from ProcessForm is logged and reported as No.
            try
            {
                frm = creator();
                ProcessForm(frm, name);
            }
            catch (Exception e)
            {
                log.Error("ProcessForm {0}", e.Message, e);
                return DialogResult.No;
            }

            if (frm == null)
            {
                log.Warn("Cannot load form for " + sender);
                return DialogResult.No;
            }
            string t = "";
            if (sender is Control ctrl1)
            {
                // Carriage returns become spaces and line feeds are dropped, so "Bao cao\r\nthang"
                // turns into "Bao cao thang".
                t = ctrl1.Text.Replace("\r", " ").Replace("\n", "");
            }
            else if (sender is ToolStripItem titem1)
            {
                t = titem1.Text.Replace("\r", " ").Replace("\n", "");
            }
            else
                t = name;
            if (!string.IsNullOrEmpty(t))
            {

                frm.Text = t;
                // Tag keeps the chosen title so Mod_Shown can restore it after the form's own
                // loading changes Text.
                frm.Tag = frm.Text;
            }
            frm.Shown += Mod_Shown;
            frm.KeyPreview = true;
            frm.Dock = DockStyle.Fill;
            frm.AutoScroll = true;
            // A failure while setting the drop shadow is logged and does not stop the form from
            // opening.
            if (frm is MetroForm mform)
            {
                try
                {
                    mform.ShadowType = MetroFormShadowType.DropShadow;
                }
                catch (Exception ex) { log.Error("Set shadow {0}", ex.Message, ex); }
            }

            // LoadDialog passes true here, so the form opens modally.
            return OpenForm(frm, showDialog);
        }

        public static DialogResult ShowDialog(System.Windows.Forms.Form parent, System.Windows.Forms.Form f)
        {
            if (f == null) return DialogResult.No;
            f.KeyPreview = true;
            return f.ShowDialog(parent);
        }

        public static DialogResult ShowDialog(System.Windows.Forms.Form f)
        {
            if (f == null) return DialogResult.No;
            f.KeyPreview = true;
            return f.ShowDialog();
        }

        public static DialogResult OpenForm(System.Windows.Forms.Form f, bool showDialog = false)
        {
            if (f == null) return DialogResult.No;
            f.KeyPreview = true;
            // A modal request skips both tab routing and the reuse of open vouchers.
            if (showDialog)
            {
                return f.ShowDialog();
            }
            else
            {
                // In tab mode only the listed form kinds go to AddTabReportForm; any other form
                // falls through to a plain Show.
                if (ThamSoHeThong.ShowFormInTab)
                {
                    f.Dock = System.Windows.Forms.DockStyle.Fill;
                    f.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                    f.ShowIcon = false;
                    f.AutoScroll = true;
                    if (f is IBaoCaoForm || f is IBangKeForm || f is IChungTuForm || f is IFormAddTap)
                    {
                        return AddTabReportForm(f);
                    }
                }
                else
                {
                    // Reuse is tried only when tabs are off. On success the new form has already
                    // been disposed.
                    if (TryActivateExistingOpenForm(f))
                        return DialogResult.OK;
                }
                f.Show();
                return DialogResult.OK;
            }
        }

        /// <summary>Chứng từ: nếu đã mở cùng loại form và ID1, chỉ hiện form cũ; ánh xạ form mới sang OnItemSaved / OnNavContext.</summary>
        public static bool TryActivateExistingOpenForm(Form f)
        {
            // Applies only to saved vouchers with a non-empty ID1. It looks for another open form
            // of exactly the same runtime type and the same ID1, ignoring case.
            if (f == null) return false;
            if (f is IChungTuForm ctf && ctf.Entity != null && !ctf.Entity.IsNewMode && !ctf.Entity.IsCopy
                && !string.IsNullOrEmpty(ctf.Entity.ID1))
            {
                string id1 = ctf.Entity.ID1;
                Type t = f.GetType();
                foreach (Form of in Application.OpenForms)
                {
                    if (!ReferenceEquals(of, f) && of is IChungTuForm ctf2 && !ctf2.IsDisposed && of.GetType() == t
                        && string.Equals(ctf2.Entity?.ID1, id1, StringComparison.OrdinalIgnoreCase))
                    {
                        // Callbacks are copied only when the new form has them, so an existing
                        // form keeps its own when the new one has none.
                        if (ctf.ReloadBangKeAction != null)
                            ctf2.ReloadBangKeAction = ctf.ReloadBangKeAction;
                        if (ctf.BangKeNavAction != null)
                            ctf2.BangKeNavAction = ctf.BangKeNavAction;
                        if (of.WindowState == FormWindowState.Minimized)
                            of.WindowState = FormWindowState.Normal;
                        of.Activate();
                        of.BringToFront();
                        // The unused new form is disposed here, so callers must not touch f after
                        // a true result.
                        f.Dispose();
                        return true;
                    }
                }
            }
            return false;
        }

        public static DialogResult LoadDialog(object sender, Func<Form> creator)
        {
            return OpenMenu(sender, creator, true);
        }

        public static void ShowChungTu(this Form f, IBangKeForm fbk = null)
        {
            // Turning off auto-scaling keeps the voucher layout at its designed pixel size.
            f.AutoScaleMode = AutoScaleMode.None;
            if (fbk != null)
            {
                if (f is IChungTuForm ctf)
                {
                    ctf.ReloadBangKeAction = fbk.OnItemSaved;
                    ctf.BangKeNavAction = fbk.OnNavContext;
                }
                if (f is SydaraFormEdit eff)
                {
                    // The as-cast makes Owner null when the list form is not a Form.
                    eff.Owner = fbk as System.Windows.Forms.Form;
                    eff.ReloadBangKeAction = fbk.OnItemSaved;
                }
            }

            // No menu name is given here, so ProcessForm relies on the form's own MenuName or its
            // MenuFormAttribute.
            ProcessForm(f);
            OpenForm(f);
        }

        public static void Show(Form form, bool multiple = false)
        {
            Form exists = null;
            string text = form.Text;
            //neu cho mo nhieu form tinh nang thi khong kiem tra form dang mo
            if (!multiple)
            {
                // Takes the first open form whose Text CoreCols.Is reports as matching. When one
                // is found, that form is reopened and the form passed in is not shown.
                foreach (Form f in Application.OpenForms)
                {
                    if (CoreCols.Is(text, f.Text))
                    {
                        exists = f;
                        break;
                    }
                }
            }

            if (exists == null)
            {
                exists = form;
                ProcessForm(exists);
                exists.AutoScaleMode = AutoScaleMode.None;
            }
            // An existing match goes to OpenForm without another ProcessForm pass, so its Shown
            // handlers are not added twice.
            OpenForm(exists);
        }

        public static void ShowUC(string text, UserControl uc)
        {
            if (MenuOpened != null && MenuOpened(text)) return;

            var f = new UserControlHostForm();
            f.Controls.Add(uc);
            // The host gets extra room for borders and caption: a 400×300 control gives a 410×350
            // form.
            f.Width = uc.Width + 10;
            f.Height = uc.Height + 50;
            uc.Dock = DockStyle.Fill;
            f.Text = text;
            f.Tag = text;
            f.ShowInTaskbar = false;
            f.KeyPreview = true;
            f.ShowIcon = false;
            f.StartPosition = FormStartPosition.CenterScreen;

            try
            {
                ProcessForm(f);
                // The host form implements IFormAddTap, so in tab mode OpenForm routes it to
                // AddTabReportForm. It stays alive there and is not disposed here.
                if (ThamSoHeThong.ShowFormInTab && AddTabReportForm != null)
                {
                    OpenForm(f, false);
                    return;
                }
                // Outside tab mode it opens modally and is closed and disposed once the dialog
                // returns.
                f.FormBorderStyle = FormBorderStyle.Sizable;
                f.ShowDialog();
                f.Close();
                f.Dispose();
            }
            catch (Exception e)
            {
                log.Error("Showuc {0}", e.Message, e);
                // Cleanup after a failure ignores its own errors so the original error is the one
                // logged.
                try
                {
                    f.Close();
                    f.Dispose();
                }
                catch
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Mở form nổi có UserControl với kích thước tối ưu, căn giữa.
        /// Trả về DialogResult hoặc No nếu có ngoại lệ.
        /// </summary>
        public static DialogResult ShowUCDialog(string text, UserControl uc, Form owner = null, double screenRatio = 0.8)
        {
            var f = new Form();
            f.Controls.Add(uc);
            uc.Dock = DockStyle.Fill;
            f.Text = text;
            f.Tag = text;
            f.ShowInTaskbar = false;
            f.KeyPreview = true;
            f.ShowIcon = false;
            f.FormBorderStyle = FormBorderStyle.Sizable;

            // Picks the owner's screen, else the main form's, else the primary screen.
            var screen = owner != null ? Screen.FromControl(owner) : (FrmMain != null ? Screen.FromControl(FrmMain) : Screen.PrimaryScreen);
            var rc = screen.WorkingArea;
            // At the default ratio, a 1920×1040 working area gives a 1536×832 form offset by 192
            // and 104, which centres it.
            int w = (int)(rc.Width * screenRatio), h = (int)(rc.Height * screenRatio);
            f.StartPosition = FormStartPosition.Manual;
            f.Size = new System.Drawing.Size(w, h);
            f.Location = new System.Drawing.Point(rc.Left + (rc.Width - w) / 2, rc.Top + (rc.Height - h) / 2);

            try
            {
                ProcessForm(f);
                // A disposed owner is ignored and the dialog opens without one.
                return owner != null && !owner.IsDisposed
                    ? f.ShowDialog(owner)
                    : f.ShowDialog();
            }
            catch (Exception e)
            {
                log.Error("ShowUCDialog {0}", e.Message, e);
                return DialogResult.No;
            }
            finally
            {
                // Runs after the dialog result has been taken, or after a failure, so the form is
                // always released.
                try { f.Close(); f.Dispose(); } catch { }
            }
        }

        public static void ShowDialog(Form f, string title = null, bool full = false)
        {
            // A half-transparent black, maximized, borderless form is shown behind the dialog and
            // disposed once the dialog returns.
            var fake = new Form
            {
                StartPosition = FormStartPosition.Manual,
                Opacity = .5,
                FormBorderStyle = FormBorderStyle.None,
                BackColor = System.Drawing.Color.Black,
                Dock = DockStyle.Fill,
                ShowInTaskbar = false,
                WindowState = FormWindowState.Maximized,
            };
            fake.Show();
            f.ShowInTaskbar = false;
            f.StartPosition = FormStartPosition.CenterScreen;
            if (!string.IsNullOrEmpty(title)) f.Text = title;
            if (full) f.WindowState = FormWindowState.Maximized;
            f.KeyPreview = true;
            ProcessForm(f);
            f.ShowDialog();
            fake.Dispose();
        }

        static void ProcessForm(Form form, string menuName = null)
        {
            // MenuName is resolved in order: the form's existing value, then the menuName
            // argument, then the type's MenuFormAttribute.
            if (form is IMenuName mnu)
            {
                if (string.IsNullOrEmpty(mnu.MenuName))
                {
                    mnu.MenuName = menuName;
                }
                if (string.IsNullOrEmpty(mnu.MenuName))
                {
                    var attr = form.GetType().GetCustomAttribute<MenuFormAttribute>();
                    if (attr != null)
                        mnu.MenuName = attr.MenuName;
                }
            }

            // A voucher with no title tag gets its localized tile text, looked up by MenuName or,
            // failing that, by the form's Name.
            if (form is IChungTuForm frm && string.IsNullOrEmpty(form.Tag?.ToString()))
            {
                var menu = string.IsNullOrEmpty(frm.MenuName) ? form.Name : frm.MenuName;
                var txt = I18n.GetTileText(menu, form.Text);
                if (!string.IsNullOrEmpty(txt))
                {
                    form.Tag = txt;
                }
            }

            // These form kinds return before any permission hook is added. All other forms get
            // ApplyPermission on Shown with the menuName argument, not the resolved IMenuName
            // value.
            if (form is SydaraDMChung || form is IBaoCaoForm || form is IBangKeForm || form is IChungTuForm || form is SydaraFormEdit) return;
            log.Info("Register set permission form {0} {1}", form.Name, menuName);
            form.Shown += (f, e) => UIForms.ApplyPermission((Form)f, menuName);
        }

        static void Mod_Shown(object sender, EventArgs e)
        {
            // Metro forms keep whatever title they set themselves.
            if (sender is MetroForm) return;
            var mod = (Form)sender;
            if (mod is IBaoCaoForm || mod is IBangKeForm)
            {
                // List, report, voucher and related forms get their title back from Tag, or an
                // empty title when Tag is null.
                mod.Text = mod.Tag == null ? "" : mod.Tag.ToString();
            }
            else if (mod is IChungTuForm || mod is SydaraForm || mod is SydaraFormEdit)
            {
                mod.Text = mod.Tag == null ? "" : mod.Tag.ToString();
            }
            else
            {
                var f1text = I18n.Msg.F1Text;
                var t = mod.Tag == null ? "" : mod.Tag.ToString();
                // The F1 hint is appended only to top-level forms that have a tag and do not
                // already show it, so showing the form again does not append it twice.
                if (!mod.Text.Contains(f1text) && !string.IsNullOrEmpty(t) && mod.TopLevel)
                    mod.Text = t + f1text;
            }
        }

        /// <summary>
        /// Walks the tree depth-first: direct children of type T come first, then matches from each
        /// child's subtree in control order.
        /// </summary>
        static List<T> FindControl<T>(Control mod) where T : Control
        {
            var l = mod.Controls.OfType<T>().ToList();
            foreach (Control c in mod.Controls)
            {
                var sl = FindControl<T>(c);
                foreach (T k in sl)
                {
                    l.Add(k);
                }
            }
            return l;
        }

        public static void AfterLicenseLoaded(SydaraToolstrip bottomStrip)
        {
            // Hotline and website are overwritten only with non-empty values, so the initial strip
            // text stays otherwise. The update reads Website, while LoadSelfUIInternal used
            // WebSydara.
            if (!string.IsNullOrEmpty(CurrentUser.Info.Hotline))
            {
                bottomStrip.UpdateText("lblHotline", CurrentUser.Info.Hotline);
            }
            if (!string.IsNullOrEmpty(CurrentUser.Info.Website))
            {
                bottomStrip.UpdateText("lblWebsite", CurrentUser.Info.Website);
            }

            var txt = AppTypes.Version;
            // Trial users see the free-version suffix after the version number.
            if (CurrentUser.IsTrial)
            {
                txt += " - miễn phí.";
            }
            bottomStrip.UpdateText("lblVersion", txt);
            bottomStrip.UpdateText("lblInfoCompany", CurrentUser.CompanyLabel);
        }

        public static void OpenWebsite()
        {
            // Both links are opened one after the other, and each failure is logged on its own.
            OpenApp(CurrentUser.Info.WebEvvoLor);
            OpenApp(CurrentUser.Info.WebSydara);
        }

        public static void OpenApp(string appName)
        {
            try
            {
                // Process.Start is given a path or link string and relies on the shell to open it;
                // any error is logged.
                Process.Start(appName);
            }
            catch (Exception e)
            {
                log.Error("OpenApp {0}", e.Message, e);
            }
        }

        public static void OpenChat()
        {
            OpenApp(CurrentUser.Info.Tawk);
        }

        public static void OpenYoutube()
        {
            OpenApp(CurrentUser.Info.TutorialLink);
        }

        public static void OpenUltra()
        {
            // Tries three places in order: the fixed install path, a bundled copy under the app
            // folder, then a bundled installer. If none exists, nothing happens.
            var exe = @"C:\Program Files (x86)\UltraViewer\UltraViewer_Desktop.exe";
            if (File.Exists(exe))
            {
                OpenApp(exe);
            }
            else
            {
                var file = Path.Combine(TypeLoader.AppPath, "Bundle", "UltraViewer", "UltraViewer_Desktop.exe");
                if (File.Exists(file))
                {
                    OpenApp(file);
                }
                else
                {
                    var setup = Path.Combine(TypeLoader.AppPath, "Bundle", "UltraViewer_setup_6.2_vi.exe");
                    if (File.Exists(setup))
                        OpenApp(setup);
                }
            }
        }

        public static void SelectNextControl(this Control ctrl)
        {
            try
            {
                if (ctrl == null) return;

                var form = ctrl.FindForm();
                // Controls not yet placed on a form fall back to their grandparent's form.
                if (form == null) form = ctrl.Parent?.Parent?.FindForm();
                if (form != null)
                {
                    // Moves forward among tab stops, including nested containers, and wraps to the
                    // first control after the last.
                    form.SelectNextControl(ctrl, true, true, true, true);
                }
                else
                    SendKeys.Send("{TAB}");
            }
            catch { }
        }

        public static void MenuShowRename(ContextMenuStrip contextMenu)
        {
            RenameControlLabel f = new RenameControlLabel();
            f.CurrentMenu = contextMenu;
            // The rename dialog is tied to the main window's context menu.
            f.FormName = "Main";
            ShowDialog(f);
        }

        public static void MenuShowPhanQuyen(ContextMenuStrip tile)
        {
        }

        public static void MenuShowHide(ContextMenuStrip contextMenu)
        {
            // Only admin-group users may hide a menu; everyone else gets a warning and nothing
            // changes.
            if (!CurrentUser.IsAdminGroup)
            {
                Msg.Warning("Bạn không được phép thực hiện thao tác này");
                return;
            }

            var sel = contextMenu.SourceControl;
            // The menu row is disabled in the database by the source control's Name, passed as a
            // parameter. The control is then hidden at once without a reload.
            Db.ExecNonQuery("update sys_ModuleMenu set Enabled = 0 where MenuName = @MenuName", "@MenuName", SqlDbType.NVarChar, sel.Name);
            Msg.SaveOk();
            sel.Visible = false;
            sel.Refresh();
        }

        /// <summary>Form chứa UserControl.</summary>
        public class UserControlHostForm : Form, IFormAddTap
        {
            /// <summary>
            /// Implements IFormAddTap so that OpenForm sends it to AddTabReportForm in tab mode.
            /// </summary>
            public UserControlHostForm()
            {
                this.DoubleBuffered = true;
                this.AutoScaleMode = AutoScaleMode.None;
            }
        }

        /// <summary>
        /// Always goes through whatever handler is currently assigned, or the do-nothing default.
        /// </summary>
        public static void Dispatch(ShowBoxEventArgs e) => MainHandler.Instance.ShowBox(e);

        /// <summary>isDialog: true opens the form modal (ShowDialog), false as Show(form, multiple) does.</summary>
        public static void Show(Form form, bool isDialog, bool multiple = false)
        {
            // Overload resolution picks the single-parameter ShowDialog, so the modal path adds no
            // backdrop and runs no ProcessForm.
            if (isDialog) ShowDialog(form);
            else Show(form, multiple);
        }
    }
}
