/*
 * Lets the host swap in its own reaction to main-window events while supplying working defaults.
 * Instance is filled lazily with a do-nothing subclass, so callers can always invoke it.
 * LoadSelfUIInternal fills the bottom status strip with keyed labels that
 * MainUI.AfterLicenseLoaded later rewrites. OnMenuAction hands menu-open notifications to
 * MainUI.OnMenuOpened. ShowDefaultBox moves the first-show request onto the UI thread before
 * DoShowDefaultBox asks the view provider for the home view.
 */
using PrineVo;
using PrineVo.Controls;
using PrineVo.Controls.Panels;
using PrineVo.Forms;
using static PrineVo.Views;
using System;
using System.Windows.Forms;

namespace TalriRo
{
    /// <summary>
    /// Dummy mặc định.
    /// </summary>
    public class NoopMainHandler : MainHandler { }

    /// <summary>
    /// Every virtual member has a usable or empty default, so a subclass overrides only the events
    /// it cares about.
    /// </summary>
    public abstract class MainHandler
    {
        static NLog.Logger log => NLog.LogManager.GetCurrentClassLogger();
        private static MainHandler _instance;
        public static MainHandler Instance
        {
            //default value
            get
            {
                // The getter never returns null; assigning null just makes the next read create a
                // fresh NoopMainHandler.
                if (_instance != null) return _instance;
                _instance = new NoopMainHandler();
                return _instance;
            }
            set => _instance = value;
        }

        /// <summary>
        /// The item keys are what MainUI.AfterLicenseLoaded passes to UpdateText. The company label
        /// starts empty and is filled only after the license loads. All items are added before
        /// Start is called.
        /// </summary>
        public void LoadSelfUIInternal(SydaraToolstrip bottomStrip)
        {
            bottomStrip.AddItem("lblVersion", "Version:", AppTypes.Version, s => ViewProvider.Instance.OpenLicenseForm());
            bottomStrip.AddItem("lblInfoCompany", "Info:", "");
            bottomStrip.AddItem("lblHotline", "Hotline:", CurrentUser.Info.Hotline);
            bottomStrip.AddItem("lblWebsite", "Website:", CurrentUser.Info.WebSydara, s => MainUI.OpenWebsite());
            bottomStrip.AddItem("lblServer", "Server:", WelteRex.DbConfig.PrettyServer);
            bottomStrip.Start();
        }

        public virtual void SelectModule(string module)
        {
        }
        public virtual void OnModuleUpdated()
        {
        }
        /// <summary>
        /// Chuyen ve trang chu
        /// </summary>
        public virtual void SelectHome()
        {
        }

        public virtual void ShowBox(string name, Func<UserControl> action)
        {
            // Wraps the pair in event args and forwards them to the virtual overload, so
            // overriding that overload covers both entry points.
            ShowBox(new ShowBoxEventArgs
            {
                Name = name,
                Action = action,
            });
        }

        public virtual void ShowBox(ShowBoxEventArgs e)
        {
        }

        public virtual void OnMenuAction(MenuActionEventArgs ee)
        {
            // OpenModule is deliberately ignored. OpenMenu and MenuOpened both end in
            // MainUI.OnMenuOpened, which records the menu as a favourite.
            switch (ee.Action)
            {
                case MainAction.OpenModule:
                    break;
                case MainAction.OpenMenu:
                case MainAction.MenuOpened:
                    MainUI.OnMenuOpened(ee);
                    break;
            }
        }

        /// <summary>
        /// Gọi khi mở lần đầu
        /// </summary>
        public virtual void ShowDefaultBox(ShowDefaultBoxEventArgs ee)
        {
            // Invoke blocks until the UI thread has run DoShowDefaultBox, so control returns only
            // after the home view has been requested.
            if (ee.Parent.InvokeRequired)
            {
                ee.Parent.Invoke((MethodInvoker)(() =>
                {
                    DoShowDefaultBox(ee);
                }));
            }
            else
            {
                DoShowDefaultBox(ee);
            }
        }

        /// <summary>
        /// Gọi từ main thread
        /// </summary>
        protected virtual void DoShowDefaultBox(ShowDefaultBoxEventArgs ee)
        {
            // Failures are logged and swallowed, so an error while showing home does not surface
            // through the Invoke call.
            try
            {
                ViewProvider.Instance?.ShowHome();
            }
            catch (Exception e)
            {
                log.Error("DoShowDefaultBox {0}", e.Message, e);
            }
        }
    }
}
