using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Controls.Panels;
using PrineVo.Forms;
using PrineVo.Menus;
using Sydara.Tabs;
using static PrineVo.Views;

namespace TalriRo
{
    /// <summary>
    /// Home form with a module sidebar (UserSetting.FormMainLegacy on): the centre pane holds the
    /// view that the view provider shows (the home dashboard) and the module screens.
    /// MainSidebarHandler drives it.
    /// </summary>
    public class SydaraHome : Form, IMainForm
    {
        private SydaraSidebar sidebar;
        private Panel pnlCenterPane;
        private SydaraToolstrip bottomStrip;
        private bool bottomStripLoaded;

        public SydaraHome()
        {
            InitializeComponent();
            // The handler adds each screen it creates to the sidebar's workspaces.
            sidebar.Workspaces = new List<Control>();
        }

        /// <summary>
        /// The tab window that hosts this form, once the program has set it up.
        /// </summary>
        public SydaraTabs TabContainer => MainUI.FrmMain as SydaraTabs;

        /// <summary>
        /// Loads the modules of the signed-in user into the sidebar and shows the home view.
        /// </summary>
        public void Start()
        {
            var modules = ModuleRegistry.LoadModules();

            MainHandler.Instance = new MainSidebarHandler(this, sidebar, pnlCenterPane);
            // A module button shows the module's menu screen, created once per module.
            sidebar.Start(modules, module => MainHandler.Instance.ShowBox(module.ModuleName,
                () => new SydaraScreen { Module = module }));
            if (!bottomStripLoaded)
            {
                MainHandler.Instance.LoadSelfUIInternal(bottomStrip);
                bottomStripLoaded = true;
            }

            ViewProvider.Instance?.ShowHome();
        }

        public Action<Form> LoadChecker()
        {
            return container => Main.CheckLicense(this, bottomStrip, this);
        }

        public void ShowTrial()
        {
            ShowMessage(Main.TrialText(), Text);
        }

        public void ShowMessage(string text, string caption)
        {
            Msg.Info(text, caption);
        }

        private void InitializeComponent()
        {
            sidebar = new SydaraSidebar();
            pnlCenterPane = new Panel();
            bottomStrip = new SydaraToolstrip();
            SuspendLayout();

            sidebar.Dock = DockStyle.Left;
            sidebar.Name = "sidebar";
            sidebar.Width = 118;

            pnlCenterPane.BackColor = Color.White;
            pnlCenterPane.Dock = DockStyle.Fill;
            pnlCenterPane.Name = "pnlCenterPane";

            bottomStrip.Dock = DockStyle.Bottom;
            bottomStrip.Name = "bottomStrip";

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            ClientSize = new Size(1024, 640);
            Controls.Add(pnlCenterPane);
            Controls.Add(sidebar);
            Controls.Add(bottomStrip);
            Name = "SydaraHome";
            Text = AppTypes.AppTitle;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
