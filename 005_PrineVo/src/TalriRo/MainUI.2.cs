/*
 * Holds the static helpers the main window uses to open forms, dialogs and external programs and
 * to keep its status strip current. Opening a menu runs in a fixed order: take a menu name from
 * the sender, notify MainHandler, give the MenuOpened hook a chance to claim the request, build
 * the form, prepare it in ProcessForm, then show it through OpenForm. OpenForm shows the form
 * modally, routes it to the replaceable AddTabReportForm delegate, or shows it modelessly. A
 * form's Tag holds its title, and Mod_Shown puts that title back when the form appears.
 * MenuOpened, OnMenuOpenAction, AddTabForm and AddTabReportForm are the hooks the host can
 * replace.
 */
using WelteRex;
using PrineVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace TalriRo
{
    public static class MainUI
    {
        public static Form FrmMain { get; private set; }

        public static void Init(Form main)
        {
            MainUI.FrmMain = main;
        }

        public static void SetDpiAware()
        {
            try
            {
                // Opens the per-user compatibility Layers key for writing; if it does not exist,
                // it is created under AppCompatFlags, and if that parent key is missing too, the
                // exception is caught and logged below.
                using (Microsoft.Win32.RegistryKey modeKey =
                Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers", true)
                ??
                Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\AppCompatFlags", true)
                .CreateSubKey("Layers"))
                {
                    var exe = System.Reflection.Assembly.GetEntryAssembly().Location;
                    string rp1 = Path.Combine(TypeLoader.AppPath, "Sydara.Analytics.exe");
                    string rp2 = Path.Combine(TypeLoader.AppPath, "AppManager.exe");
                    string rp3 = Path.Combine(TypeLoader.AppPath, "TalriRo.Db.exe");
                    // A value is written only when none exists yet, so a setting already present
                    // for an executable is kept. The value asks Windows to run that program as
                    // DPI-unaware with GDI scaling.
                    if (modeKey.GetValue(rp2) == null)
                    {
                        modeKey.SetValue(rp2, "~ GDIDPISCALING DPIUNAWARE");
                    }
                    if (modeKey.GetValue(rp1) == null)
                    {
                        modeKey.SetValue(rp1, "~ GDIDPISCALING DPIUNAWARE");
                    }
                    if (modeKey.GetValue(rp3) == null)
                    {
                        modeKey.SetValue(rp3, "~ GDIDPISCALING DPIUNAWARE");
                    }
                    if (modeKey.GetValue(exe) == null)
                    {
                        modeKey.SetValue(exe, "~ GDIDPISCALING DPIUNAWARE");
                    }
                }
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().Error("Failed to create dpiaware {0}", ex.Message);
            }

        }

        public static void OnMenuOpened(MenuActionEventArgs e)
        {
            // Menus with no name are neither recorded nor passed on.
            if (string.IsNullOrEmpty(e.MenuName))
                return;

            // Records the menu among the user's favourites first, then calls the OnMenuOpenAction
            // hook with its name.
            Utils.Run(() =>
            {
                UserSetting.AddFavorites(e.MenuName);
                OnMenuOpenAction(e.MenuName);
            });
        }

        public static DialogResult OpenMenu(object sender, Func<Form> creator, bool showDialog = false)
        {
            string menuName = "";
            // The menu name comes from a control's or tool strip item's Name, or from ToString for
            // any other sender; it stays "" for a null sender.
            if (sender != null)
            {
                if (sender is Control ctrl)
                {
                    menuName = ctrl.Name;
                }
                else if (sender is ToolStripItem ctrl2)
                {
                    menuName = ctrl2.Name;
                }
                else
                {
                    menuName = sender.ToString();
                }

            }
            MainHandler.Instance.OnMenuAction(new MenuActionEventArgs { MenuName = menuName, Action = MainAction.OpenMenu });
            // A MenuOpened hook that returns true claims the menu: OK is returned and no form is
            // created.
            if (MenuOpened != null && MenuOpened(menuName))
                return DialogResult.OK;
            Form mod = null;
            try
            {
                // If the creator throws, or returns null, the method returns No and shows nothing.
                mod = creator();
                ProcessForm(mod, menuName);
            }
            catch (Exception ex)
            {
                log.Error("ProcessForm {0}", ex.Message, ex);
                return DialogResult.No;

            }
            if (mod == null)
            {
                log.Warn("Cannot load form for " + sender);
                return DialogResult.No;
            }

            string title = "";
            if (sender is Control ctrl3)
            {
                // Carriage returns become spaces and line feeds are dropped, so the two-line
                // caption "Sales\r\nReport" becomes the title "Sales Report".
                title = ctrl3.Text.Replace("\r", " ").Replace("\n", "");
            }
            else if (sender is ToolStripItem ctrl)
            {
                title = ctrl.Text.Replace("\r", " ").Replace("\n", "");
            }
            else
            {
                title = menuName;
            }
            if (!string.IsNullOrEmpty(title))
            {
                mod.Text = title;
                // The title is also kept in Tag because Mod_Shown rebuilds the caption from Tag
                // when the form is shown.
                mod.Tag = mod.Text;
            }
            mod.Shown += Mod_Shown;
            mod.KeyPreview = true;

            mod.Dock = DockStyle.Fill;
            mod.AutoScroll = true;

            if (mod is MetroFramework.Forms.MetroForm mf)
            {
                try
                {
                    mf.ShadowType = MetroFramework.Forms.MetroFormShadowType.DropShadow;
                }
                catch (Exception ex)
                {
                    log.Error("Set shadow {0}", ex.Message, ex);
                }
            }
            return OpenForm(mod, showDialog);
        }

        public static DialogResult ShowDialog(Form parent, Form f)
        {
            if (f == null)
            {
                return DialogResult.No;
            }
            f.KeyPreview = true;
            return f.ShowDialog(parent);
        }

        public static DialogResult ShowDialog(Form f)
        {
            if (f == null)
            {
                return DialogResult.No;
            }
            f.KeyPreview = true;
            return f.ShowDialog();
        }

        public static DialogResult OpenForm(Form f, bool showDialog = false)
        {
            if (f == null)
                return DialogResult.No;
            f.KeyPreview = true;
            if (showDialog)
            {
                return f.ShowDialog();
            }
            else
            {
                // With the tab setting on, only report, list and document forms, and forms
                // implementing IFormAddTap, go to AddTabReportForm; every other form falls through
                // to a plain modeless Show.
                if (ThamSoHeThong.ShowFormInTab)
                {
                    f.Dock = DockStyle.Fill;
                    f.StartPosition = FormStartPosition.CenterParent;
                    f.ShowIcon = false;
                    f.AutoScroll = true;
                    if (f is SydaraFormBaoCao
                        || f is SydaraFormBangKe
                        || f is PrineVo.Forms.SydaraFormChungTu
                        || f is IFormAddTap)
                    {
                        return AddTabReportForm(f);
                    }
                }
                f.Show();
                return DialogResult.OK;
            }
        }

        public static DialogResult LoadDialog(object sender, Func<Form> creator)
        {
            return OpenMenu(sender, creator, true);

        }

        /// <summary>
        /// Extension that opens a document or edit form from a list form and links them, so that
        /// saving calls back into the list's OnItemSaved and navigation goes through OnNavContext.
        /// </summary>
        public static void ShowChungTu(this Form f, SydaraFormBangKe fbk = null)
        {
            // Automatic scaling is turned off before the form is prepared and shown.
            f.AutoScaleMode = AutoScaleMode.None;
            if (fbk != null)
            {
                var fct = f as PrineVo.Forms.SydaraFormChungTu;
                if (fct != null)
                {
                    fct.ReloadBangKeAction = fbk.OnItemSaved;
                    fct.BangKeNavAction = fbk.OnNavContext;
                }
                var fe = f as SydaraFormEdit;
                if (fe != null)
                {
                    fe.Owner = fbk;
                    fe.ReloadBangKeAction = fbk.OnItemSaved;
                }
            }
            ProcessForm(f);
            OpenForm(f);
        }

        public static void Show(Form form, bool multiple = false)
        {
            Form foundForm = null;
            string formName = form.Text;
            // Unless multiple copies are allowed, the first open form whose title matches through
            // CoreCols.Is is reused. A reused form skips ProcessForm and is only shown again.
            if (!multiple)
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (CoreCols.Is(formName, f.Text))
                    {
                        foundForm = f;
                        break;
                    }
                }
            }

            if (foundForm == null)
            {
                foundForm = form;
                ProcessForm(foundForm, null);
                foundForm.AutoScaleMode = AutoScaleMode.None;

            }
            OpenForm(foundForm);

        }

        public static void ShowUC(string text, UserControl uc)
        {
            Form f = new Form();
            f.Controls.Add(uc);
            // The host window is 10 pixels wider and 50 taller than the control to leave room for
            // borders and the title bar; a 400x300 control gives a 410x350 form.
            f.Width = uc.Width + 10;
            f.Height = uc.Height + 50;
            uc.Dock = DockStyle.Fill;
            f.Text = text;
            f.ShowInTaskbar = false;
            f.KeyPreview = true;
            f.ShowIcon = false;
            f.StartPosition = FormStartPosition.CenterScreen;
            f.KeyPreview = true;
            try
            {
                ProcessForm(f, null);
                f.ShowDialog();
            }
            catch (Exception ex)
            {
                log.Error("Showuc {0}", ex.Message, ex);
            }
            finally
            {
                // The temporary host form is closed and disposed even when showing the dialog
                // fails.
                f.Close();
                f.Dispose();
            }
        }

        public static void ShowDialog(Form f, string title = null, bool full = false)
        {
            // A borderless, half-transparent black window is maximized behind the dialog to dim
            // the screen, and it is disposed once the modal dialog returns.
            Form frm2 = new Form();
            frm2.StartPosition = FormStartPosition.Manual;
            frm2.Opacity = .5;
            frm2.FormBorderStyle = FormBorderStyle.None;
            frm2.BackColor = Color.Black;
            frm2.Dock = DockStyle.Fill;
            frm2.ShowInTaskbar = false;
            frm2.WindowState = FormWindowState.Maximized;
            frm2.Show();

            f.ShowInTaskbar = false;
            f.StartPosition = FormStartPosition.CenterScreen;
            if (!string.IsNullOrEmpty(title))
                f.Text = title;
            if (full)
                f.WindowState = FormWindowState.Maximized;
            f.KeyPreview = true;
            ProcessForm(f);
            f.ShowDialog();
            frm2.Dispose();
        }

        /// <summary>
        /// Prepares a form before it is shown. The menu name is resolved in order: a name already
        /// set on the form, then the menuName argument, then the MenuFormAttribute on the form's
        /// type.
        /// </summary>
        private static void ProcessForm(Form form, string menuName = null)
        {
            if (form is IMenuName mn)
            {
                if (string.IsNullOrEmpty(mn.MenuName))
                {
                    mn.MenuName = menuName;
                }
                if (string.IsNullOrEmpty(mn.MenuName))
                {
                    var attr = form.GetType().GetCustomAttribute<MenuFormAttribute>();
                    if (attr != null)
                    {
                        mn.MenuName = attr.MenuName;
                    }
                }
            }

            if (form is PrineVo.Forms.SydaraFormChungTu afct)
            {
                // A document form with no Tag gets a localized title, looked up by its menu name
                // or, if that is empty, by its control Name.
                if (string.IsNullOrEmpty(form.Tag?.ToString()))
                {
                    string menu = string.IsNullOrEmpty(afct.MenuName) ? form.Name : afct.MenuName;
                    var title = I18n.GetTileText(menu, form.Text);
                    if (!string.IsNullOrEmpty(title))
                    {
                        form.Tag = title;
                    }
                }
            }

            // The five base form kinds listed here are skipped; every other form gets its
            // permissions applied when shown, using the menuName argument as passed, not the name
            // resolved above.
            if (!(form is Forms.SydaraDMChung
                || form is SydaraFormBaoCao
                || form is SydaraFormBangKe
                || form is PrineVo.Forms.SydaraFormChungTu
                || form is SydaraFormEdit))
            {
                log.Info("Register set permission form {0} {1}", form.Name, menuName);
                form.Shown += (f, e) => UIForms.ApplyPermission(form, menuName);
            }
        }

        private static void Mod_Shown(object sender, EventArgs e)
        {
            // Metro forms keep whatever caption they already have.
            if (sender is MetroFramework.Forms.MetroForm) ;
            else
            {
                var mod = (Form)sender;
                if (mod is SydaraFormBaoCao || mod is SydaraFormBangKe)
                {
                    // Report, list, document, edit and base forms always take their caption from
                    // Tag, and get an empty caption when Tag is null.
                    mod.Text = mod.Tag == null ? "" : mod.Tag.ToString(); return;
                }
                if (mod is PrineVo.Forms.SydaraFormChungTu || mod is SydaraForm || mod is SydaraFormEdit)
                {
                    mod.Text = mod.Tag == null ? "" : mod.Tag.ToString(); return;
                }

                string f1 = I18n.Msg.F1Text;
                string dmTitle = mod.Tag == null ? "" : mod.Tag.ToString();
                // Other top-level forms get the F1 hint added to their Tag title once: a Tag of
                // "Customers" gives "Customers" followed by F1Text, and a caption that already
                // contains the hint is left as it is.
                if (mod.Text.Contains(f1)== false && !string.IsNullOrEmpty(dmTitle) && mod.TopLevel)
                    mod.Text = dmTitle + f1;
            }
        }

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Collects the matching direct children first, then the matches found in each child's
        /// subtree. A control is never added twice, because each recursive call searches only the
        /// children of the control it is given.
        /// </summary>
        private static List<T> FindControl<T>(Control mod) where T : Control
        {
            var result = mod.Controls.OfType<T>().ToList();
            foreach (Control ctrl in mod.Controls)
            {
                var ls = FindControl<T>(ctrl);
                foreach (var l in ls)
                {
                    result.Add(l);
                }
            }
            return result;
        }

        /// <summary>
        /// Updates the labels that MainHandler.LoadSelfUIInternal created. Hotline and website
        /// change only when the license data has a value for them, while version and company are
        /// always rewritten.
        /// </summary>
        public static void AfterLicenseLoaded(PrineVo.Controls.Panels.SydaraToolstrip bottomStrip)
        {
            if (!string.IsNullOrEmpty(PrineVo.CurrentUser.Info.Hotline))
            {
                bottomStrip.UpdateText("lblHotline", PrineVo.CurrentUser.Info.Hotline);
            }
            if (!string.IsNullOrEmpty(PrineVo.CurrentUser.Info.Website))
            {
                bottomStrip.UpdateText("lblWebsite", PrineVo.CurrentUser.Info.Website);
            }

            string tail = AppTypes.Version;
            if (CurrentUser.IsTrial)
            {
                // Trial users see a free-edition suffix after the version.
                tail += " - miễn phí.";
            }
            bottomStrip.UpdateText("lblVersion", tail);
            bottomStrip.UpdateText("lblInfoCompany", CurrentUser.CompanyLabel);
        }

        public static void OpenWebsite()
        {
            // Both sites are launched one after the other, and a failure on the first does not
            // stop the second, because OpenApp logs and swallows errors.
            OpenApp(PrineVo.CurrentUser.Info.WebEvvoLor);
            OpenApp(PrineVo.CurrentUser.Info.WebSydara);
        }

        public static void OpenApp(string appName)
        {
            try
            {
                System.Diagnostics.Process.Start(appName);
            }
            catch (Exception ex)
            {
                log.Error("OpenApp {0}", ex.Message, ex);
            }
        }

        public static void OpenChat()
        {
            OpenApp(PrineVo.CurrentUser.Info.Tawk);
        }

        public static void OpenYoutube()
        {
            OpenApp(PrineVo.CurrentUser.Info.TutorialLink);
        }

        public static void OpenUltra()
        {
            // Tries three fixed locations in order: the installed program, a bundled copy under
            // AppPath, then a bundled setup executable. The first file that exists is launched,
            // and nothing happens if none is found.
            string ultra = @"C:\Program Files (x86)\UltraViewer\UltraViewer_Desktop.exe";
            if (File.Exists(ultra))
            {
                OpenApp(ultra); return;
            }
            ultra = Path.Combine(PrineVo.TypeLoader.AppPath, "Bundle", "UltraViewer", "UltraViewer_Desktop.exe");
            if (File.Exists(ultra))
            {
                OpenApp(ultra); return;
            }
            ultra = Path.Combine(PrineVo.TypeLoader.AppPath, "Bundle", "UltraViewer_setup_6.2_vi.exe");
            if (File.Exists(ultra))
            {
                OpenApp(ultra);
            }
        }

        /// <summary>
        /// Extension that moves focus forward to the next tab stop, searching nested controls and
        /// wrapping around at the end. If the control has no form, its grandparent's form is tried;
        /// with no form at all, a Tab keystroke is sent instead. Any error is ignored.
        /// </summary>
        public static void SelectNextControl(this Control ctrl)
        {
            try
            {
                if (ctrl == null) return;
                Form form = ctrl.FindForm();
                if (form == null)
                {
                    form = ctrl.Parent?.Parent?.FindForm();
                }
                if (form != null)
                {
                    form.SelectNextControl(ctrl, true, true, true, true);
                }
                else
                {
                    SendKeys.Send("{TAB}");
                }
            }
            catch
            {

            }
        }

        public static void MenuShowRename(ContextMenuStrip contextMenu)
        {
            var frm = new RenameControlLabel
            {
                CurrentMenu = contextMenu,
                FormName = "Main"
            };
            // With only a form argument, this resolves to the plain modal ShowDialog overload, not
            // the one that dims the screen.
            ShowDialog(frm);
        }

        public static void MenuShowPhanQuyen(ContextMenuStrip tile)
        {

        }

        public static void MenuShowHide(ContextMenuStrip contextMenu)
        {
            // Only admin-group users may hide menu entries; anyone else gets a warning and nothing
            // changes.
            if (CurrentUser.IsAdminGroup == false)
            {
                PrineVo.Views.Msg.Warning("Bạn không được phép thực hiện thao tác này");
                return;
            }
            var menu = contextMenu.SourceControl;
            // The menu is disabled in the database by the name of the control the context menu was
            // opened on, with the name passed as a parameter. A disabled menu is also skipped by
            // the start-up selection in MainHandler.
            PrineVo.Db.ExecNonQuery("update sys_ModuleMenu set Enabled = 0 where MenuName = @MenuName",
                "@MenuName", SqlDbType.NVarChar, menu.Name);
            PrineVo.Views.Msg.SaveOk();
            menu.Visible = false;
            menu.Refresh();
        }

        /// <summary>
        /// Replaceable tab-hosting hooks; by default they just show the form modelessly and report
        /// OK.
        /// </summary>
        public static Func<Form, DialogResult> AddTabForm = (Form form) =>
        {
            form.Show();
            return DialogResult.OK;
        };
        public static Func<Form, DialogResult> AddTabReportForm = (Form form) =>
        {
            form.Show();
            return DialogResult.OK;
        };

        /// <summary>
        /// Set by the host to take over menu opening: returning true makes OpenMenu stop before it
        /// creates a form.
        /// </summary>
        public static Func<string, bool> MenuOpened;

        public static Action<string> OnMenuOpenAction;
    }
}
