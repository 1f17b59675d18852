/*
 * Hosts the main window's pluggable behaviour: one shared handler that the application may
 * replace, with a do-nothing subclass as the fallback. The base class fills the bottom status
 * strip, sends menu events to MainUI, and picks what to show at start-up from the user's
 * OpenAtStart setting. ShowDefaultBox moves that start-up choice onto the UI thread first. The
 * strip item keys it adds are the same ones MainUI.AfterLicenseLoaded later rewrites, so those
 * names must stay in step.
 */
using System;
using System.Windows.Forms;

namespace TalriRo
{
    public class NoopMainHandler : MainHandler
    {
    }

    public abstract class MainHandler
    {
        private static MainHandler _instance;
        /// <summary>
        /// The getter never returns null: if nothing is set, or null was assigned, the next read
        /// creates and keeps a NoopMainHandler.
        /// </summary>
        public static MainHandler Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                _instance = new NoopMainHandler();
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        public void LoadSelfUIInternal(PrineVo.Controls.Panels.SydaraToolstrip bottomStrip)
        {
            // Clicking the version label opens the license form, and clicking the website label
            // opens the sites through MainUI.OpenWebsite.
            bottomStrip.AddItem("lblVersion", "Version:", AppTypes.Version, s => PrineVo.Forms.ViewProvider.Instance.OpenLicenseForm());
            // Starts empty and is filled with the company label by MainUI.AfterLicenseLoaded.
            bottomStrip.AddItem("lblInfoCompany", "Info:", "", null);
            bottomStrip.AddItem("lblHotline", "Hotline:", PrineVo.CurrentUser.Info.Hotline, null);
            bottomStrip.AddItem("lblWebsite", "Website:", PrineVo.CurrentUser.Info.WebSydara, s => MainUI.OpenWebsite());
            bottomStrip.AddItem("lblServer", "Server:", WelteRex.DbConfig.PrettyServer, null);

            // Start is called only after all five items have been added.
            bottomStrip.Start();
        }

        public virtual void SelectModule(string module) { }

        public virtual void OnModuleUpdated() { }

        public virtual void SelectHome() { }

        /// <summary>
        /// Only wraps its arguments into event args; the base overload that receives them does
        /// nothing, so showing a box needs a subclass override.
        /// </summary>
        public virtual void ShowBox(string name, Func<UserControl> action)
        {
            ShowBox(new PrineVo.ShowBoxEventArgs
            {
                Name = name,
                Action = action
            });
        }

        public virtual void ShowBox(PrineVo.ShowBoxEventArgs e)
        {

        }

        public virtual void OnMenuAction(PrineVo.MenuActionEventArgs ee)
        {
            // OpenModule is ignored here, while OpenMenu and MenuOpened both go to
            // MainUI.OnMenuOpened, which records the menu as a favourite; MainUI.OpenMenu raises
            // OpenMenu for every menu opened.
            switch (ee.Action)
            {
                case PrineVo.MainAction.OpenModule:
                    break;
                case PrineVo.MainAction.OpenMenu:
                    {
                        MainUI.OnMenuOpened(ee);
                        break;
                    }
                case PrineVo.MainAction.MenuOpened:
                    {
                        MainUI.OnMenuOpened(ee);
                        break;
                    }
            }
        }

        public virtual void ShowDefaultBox(PrineVo.ShowDefaultBoxEventArgs ee)
        {
            if (ee.Parent.InvokeRequired)
            {
                // Invoke blocks until the UI thread has finished DoShowDefaultBox, so the caller
                // resumes only after the start-up box has been chosen.
                ee.Parent.Invoke(new MethodInvoker(() =>
                {
                    DoShowDefaultBox(ee);
                }));
            }
            else
            {
                DoShowDefaultBox(ee);
            }
        }

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        protected virtual void DoShowDefaultBox(PrineVo.ShowDefaultBoxEventArgs ee)
        {
            try
            {
                // The saved value is first tried as a module name; if it names an accessible
                // module, that module is selected and nothing else happens.
                string menu = PrineVo.UserSetting.Instance.OpenAtStart;
                var mo = PrineVo.Menus.ModuleRegistry.Module(menu);
                if (mo != null && mo.HasAccess) 
                {
                    SelectModule(menu);
                    return;
                }

                // Otherwise the value is treated as a menu name, and nothing opens if the menu is
                // unknown, empty or disabled (MainUI.MenuShowHide sets menus to disabled).
                var mn = PrineVo.Menus.ModuleRegistry.GetMenu(menu);
                if (mn == null || mn.IsEmpty)
                    return;
                if (mn.Enabled == false)
                    return;
                var moOfMenu = PrineVo.Menus.ModuleRegistry.Module(mn.Module);
                if (moOfMenu != null && moOfMenu.HasAccess)
                {
                    // The menu's own module is selected only when the user can access it, but the
                    // menu is opened either way.
                    SelectModule(mn.Module.ToString());
                }
                mn.OpenMenu(null);
            }
            catch (Exception ex)
            {
                // Any failure during start-up selection is logged and swallowed, so the main
                // window still loads.
                log.Error("DoShowDefaultBox {0}", ex.Message, ex);
            }
        }
    }
}
