/*
 * Two MainHandler implementations show module screens in the main window, one on a tab control and
 * one beside a sidebar. Both run ShowBox on the UI thread and build screens from the caller's
 * factory. Both hide module entries whose ModuleItem tag lacks access. The tab version replaces
 * the home page's contents on each call, while the sidebar version reuses a screen found by name.
 */
using PrineVo;
using PrineVo.Controls.Panels;
using PrineVo.Menus;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TalriRo
{
    public class MainTabHandler : MainHandler
    {
        Main Home;

        MetroFramework.Controls.MetroSetTabControl tabMain;
        MetroFramework.Controls.MetroSetTabPage pageHome;

        public MainTabHandler(Main home, MetroFramework.Controls.MetroSetTabControl tabMain, MetroFramework.Controls.MetroSetTabPage pageHome)
        {
            this.Home = home;

            this.tabMain = tabMain;
            this.pageHome = pageHome;
        }

        public override void SelectModule(string module)
        {
            // The lookup is by tab page name, so an unknown module leaves the current selection
            // unchanged.
            if (tabMain.TabPages.ContainsKey(module))
                tabMain.SelectedTab = tabMain.TabPages[module];
        }

        public override void OnModuleUpdated()
        {
            foreach (TabPage button in tabMain.TabPages)
            {
                // Only pages tagged with a ModuleItem are changed; untagged pages keep their
                // visibility.
                if (button.Tag is ModuleItem moduleItem)
                {
                    button.Visible = moduleItem.HasAccess;
                }
            }
        }

        public override void SelectHome()
        {
            Home.TabContainer.SelectedTabIndex = 0;
        }

        public override void ShowBox(ShowBoxEventArgs e)
        {
            // Controls may only be changed on the thread that created them, so calls from other
            // threads are passed to Home through a blocking Invoke.
            if (Home.InvokeRequired)
            {
                Home.Invoke(new MethodInvoker(() => { ShowBoxInternal(e.Name, e.Action); }));
            }
            else
            {
                ShowBoxInternal(e.Name, e.Action);
            }
        }

        void ShowBoxInternal(string btn, Func<UserControl> creator)
        {
            // Layout stays suspended while the page's contents are swapped, and finally resumes it
            // even on the early return when the factory is null or yields null.
            Home.SuspendLayout();
            try
            {
                // For example, "Orders" becomes "Orders_UserControl".
                var name = btn + "_UserControl";

                UserControl newInstance = creator?.Invoke();
                if (newInstance == null)
                    return;
                newInstance.Visible = true;
                newInstance.BackColor = Color.White;
                newInstance.Name = name;
                newInstance.Anchor = tabMain.Anchor;
                newInstance.Location = new Point(0, 0);
                newInstance.Dock = DockStyle.Fill;

                newInstance.BringToFront();

                // A new instance is built on every call, and the old screen is removed so the page
                // holds only the new one.
                pageHome.Controls.Clear();
                pageHome.Controls.Add(newInstance);
                tabMain.SelectedTab = pageHome;
            }
            finally
            {
                Home.ResumeLayout();
            }
        }
    }

    public class MainSidebarHandler : MainHandler
    {
        SydaraHome Home;
        SydaraSidebar sidebar;
        Panel pnlCenterPane;

        public MainSidebarHandler(SydaraHome home, SydaraSidebar sidebar, Panel pnlCenterPane)
        {

            this.Home = home;
            this.sidebar = sidebar;
            this.pnlCenterPane = pnlCenterPane;
        }

        public override void SelectModule(string module)
        {
            sidebar.SelectModule(module);
        }
        public override void OnModuleUpdated()
        {
            foreach (Control button in sidebar.pnlIems.Controls)
            {
                if (button.Tag is ModuleItem moduleItem)
                {
                    button.Visible = moduleItem.HasAccess;
                }
            }
        }

        public override void ShowBox(ShowBoxEventArgs e)
        {
            if (Home.InvokeRequired)
            {
                Home.Invoke(new MethodInvoker(() => { ShowBoxInternal(e.Name, e.Action); }));
            }
            else
            {
                ShowBoxInternal(e.Name, e.Action);
            }
        }

        void ShowBoxInternal(string btn, Func<UserControl> creator)
        {
            // CurrentScreen is static state shared through SidebarManager, and the previous screen
            // is hidden before another is shown.
            if (SidebarManager.CurrentScreen != null)
                SidebarManager.CurrentScreen.Visible = false;

            var name = btn + "_UserControl";
            // The search covers all of Home's descendants, so a screen built earlier is reused
            // instead of rebuilt.
            var insatnce = Home.Controls.Find(name, true).FirstOrDefault();

            if (insatnce == null)
            {
                // A screen is created only on first use and is registered in both Home's controls
                // and the sidebar's Workspaces.
                insatnce = creator?.Invoke();
                insatnce.Visible = true;
                insatnce.BackColor = Color.White;
                insatnce.Name = name;
                insatnce.Anchor = pnlCenterPane.Anchor;

                Home.Controls.Add(insatnce);
                sidebar.Workspaces.Add(insatnce);
            }

            // The position is recomputed on every show, 30 pixels right of the sidebar and sized
            // to the center pane; for example, sidebar.Right of 200 gives x = 230.
            insatnce.Location = new Point(sidebar.Right + 30, pnlCenterPane.Location.Y);
            insatnce.Size = pnlCenterPane.Size;
            insatnce.SlideTo(SlideDirection.right, true, 300, true);

            // The screen is recorded so the next call can hide it.
            SidebarManager.CurrentScreen = insatnce;
        }
    }
}
