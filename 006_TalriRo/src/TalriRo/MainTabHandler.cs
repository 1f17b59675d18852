/*
 * Drives the tab layout built on a MetroSet tab control, where every module screen is shown inside
 * the single home page. ShowBox moves onto Home's UI thread. ShowBoxInternal then calls the
 * factory on every request, replaces whatever the home page holds with the result, and selects
 * that page. Layout stays suspended during the swap and resumes in a finally block.
 */
using PrineVo;
using PrineVo.Forms;
using MetroFramework.Controls;
using System;
using System.Drawing;
using System.Windows.Forms;
using PrineVo.Controls.Panels;

namespace TalriRo
{
    public class MainTabHandler : MainHandler
    {
        private Main Home;
        private MetroSetTabControl tabMain;
        private MetroSetTabPage pageHome;

        public MainTabHandler(Main home, MetroSetTabControl tabMain, MetroSetTabPage pageHome)
        {
            Home = home;
            this.tabMain = tabMain;
            this.pageHome = pageHome;
        }


        public override void SelectModule(string module)
        {
            // Tab pages are looked up by key, and an unknown module name is ignored.
            if (tabMain.TabPages.ContainsKey(module))
                tabMain.SelectedTab = tabMain.TabPages[module];
        }

        public override void OnModuleUpdated()
        {
            // Rebuilding the tabs after an access change is left to the main form.
            Home.RefreshModuleTabs();
        }
        public override void SelectHome()
        {
            if (Home.TabContainer != null)
                Home.TabContainer.SelectedTabIndex = 0;
            tabMain.SelectedTab = pageHome;

            // The default home view is requested only when the page is empty, so a box shown
            // earlier stays in place.
            if (pageHome.Controls.Count <= 0)
                ViewProvider.Instance?.ShowHome();
        }

        public override void ShowBox(PrineVo.ShowBoxEventArgs e)
        {
            if (Home.InvokeRequired)
            {
                Home.Invoke((MethodInvoker)(() =>
                {
                    ShowBoxInternal(e.Name, e.Action);
                }));
            }
            else
            {
                ShowBoxInternal(e.Name, e.Action);
            }
        }

        private void ShowBoxInternal(string btn, Func<UserControl> creator)
        {
            // Suspending layout avoids a relayout for each property set. The finally block resumes
            // it even on the early return or on an exception.
            Home.SuspendLayout();
            try
            {
                var tabToShow = btn + "_UserControl";

                // Unlike the sidebar handler, there is no lookup by name, so each call builds a
                // fresh control.
                UserControl btnBox = creator?.Invoke();
                if (btnBox == null)
                    return;

                btnBox.Visible = true;
                btnBox.BackColor = Color.White;
                btnBox.Name = tabToShow;
                btnBox.Anchor = tabMain.Anchor;
                btnBox.Location = new Point(0, 0);
                btnBox.Dock = DockStyle.Fill;
                btnBox.BringToFront();

                // Clearing first keeps exactly one box inside the home page.
                pageHome.Controls.Clear();
                pageHome.Controls.Add(btnBox);
                tabMain.SelectedTab = pageHome;

                if (Home.TabContainer != null)
                {
                    Home.TabContainer.HighlightModule("pageHome");
                }

            }
            finally
            {
                Home.ResumeLayout();
            }
        }
    }
}
