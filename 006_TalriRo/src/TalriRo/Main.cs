using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MetroFramework.Controls;
using PrineVo;
using PrineVo.Controls.Panels;
using PrineVo.Forms;
using PrineVo.Menus;
using Sydara.Tabs;
using TalriRo.Check;
using static PrineVo.Views;

namespace TalriRo
{
    /// <summary>
    /// Home form with one tab page per module (UserSetting.FormMainLegacy off): the first page,
    /// pageHome, holds the view that the view provider shows (the home dashboard); module pages
    /// hold the module's menu screen. MainTabHandler drives it.
    /// </summary>
    public class Main : Form, IMainForm
    {
        private MetroSetTabControl tabMain;
        private MetroSetTabPage pageHome;
        private SydaraToolstrip bottomStrip;
        private bool bottomStripLoaded;

        public Main()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The tab window that hosts this form, once the program has set it up.
        /// </summary>
        public SydaraTabs TabContainer => MainUI.FrmMain as SydaraTabs;

        /// <summary>
        /// Loads the modules of the signed-in user and shows the home view. Runs again after each
        /// re-login.
        /// </summary>
        public void Start()
        {
            var modules = ModuleRegistry.LoadModules();
            LoadModuleTabs(modules);

            MainHandler.Instance = new MainTabHandler(this, tabMain, pageHome);
            if (!bottomStripLoaded)
            {
                MainHandler.Instance.LoadSelfUIInternal(bottomStrip);
                bottomStripLoaded = true;
            }

            tabMain.SelectedTab = pageHome;
            ViewProvider.Instance?.ShowHome();
        }

        /// <summary>
        /// Rebuilds the module pages after the module access changed.
        /// </summary>
        public void RefreshModuleTabs()
        {
            LoadModuleTabs(ModuleRegistry.AccessibleModules);
        }

        void LoadModuleTabs(List<ModuleItem> modules)
        {
            tabMain.SuspendLayout();
            try
            {
                foreach (var page in tabMain.TabPages.Cast<TabPage>().Where(p => p != pageHome).ToList())
                {
                    tabMain.TabPages.Remove(page);
                    page.Dispose();
                }
                foreach (var module in modules)
                {
                    // Page names are the module type names that MainTabHandler.SelectModule gets.
                    var page = new MetroSetTabPage
                    {
                        Name = module.ModuleName,
                        Text = module.ModuleTitle,
                        Tag = module,
                    };
                    page.Controls.Add(new SydaraScreen
                    {
                        Module = module,
                        Name = module.ModuleName,
                        Dock = DockStyle.Fill,
                    });
                    tabMain.TabPages.Add(page);
                }
            }
            finally
            {
                tabMain.ResumeLayout();
            }
        }

        public Action<Form> LoadChecker()
        {
            return container => CheckLicense(this, bottomStrip, this);
        }

        /// <summary>
        /// Checks the licence off the UI thread, then fills the status bar with it and reminds a
        /// trial user.
        /// </summary>
        internal static void CheckLicense(Control owner, SydaraToolstrip statusStrip, IMainForm home)
        {
            Utils.Run(() =>
            {
                Checker.IsRegistered();
                if (owner.IsDisposed || !owner.IsHandleCreated) return;
                owner.BeginInvoke(new MethodInvoker(() =>
                {
                    MainUI.AfterLicenseLoaded(statusStrip);
                    if (CurrentUser.NeedUpgrade) home.ShowTrial();
                }));
            });
        }

        public void ShowTrial()
        {
            ShowMessage(TrialText(), Text);
        }

        internal static string TrialText()
        {
            return string.Format("Bạn đang sử dụng bản dùng thử ({0:dd/MM/yyyy} - {1:dd/MM/yyyy}).\r\nVui lòng đăng ký bản quyền để tiếp tục sử dụng.",
                Checker.StartDate, Checker.EndDate);
        }

        public void ShowMessage(string text, string caption)
        {
            Msg.Info(text, caption);
        }

        private void InitializeComponent()
        {
            tabMain = new MetroSetTabControl();
            pageHome = new MetroSetTabPage();
            bottomStrip = new SydaraToolstrip();
            tabMain.SuspendLayout();
            SuspendLayout();

            pageHome.Name = "pageHome";
            pageHome.Text = "Trang chủ";

            tabMain.Controls.Add(pageHome);
            tabMain.Dock = DockStyle.Fill;
            // The tab window's module bar selects the pages, so their headers take no room.
            tabMain.SizeMode = TabSizeMode.Fixed;
            tabMain.ItemSize = new Size(0, 1);
            tabMain.Name = "tabMain";
            tabMain.SelectedIndex = 0;

            bottomStrip.Dock = DockStyle.Bottom;
            bottomStrip.Name = "bottomStrip";

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            ClientSize = new Size(1024, 640);
            Controls.Add(tabMain);
            Controls.Add(bottomStrip);
            Name = "Main";
            Text = AppTypes.AppTitle;
            tabMain.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
