/*
 * Drives the sidebar layout, where module screens are user controls hosted in a centre pane and
 * only one is visible at a time. ShowBox moves onto Home's UI thread. ShowBoxInternal then reuses
 * a pane child with the matching name, or creates one through the supplied factory and registers
 * it with the sidebar. It hides the screen recorded in SidebarManager.CurrentScreen and records
 * the new one there. OnModuleUpdated shows or hides sidebar entries according to module access.
 */
using PrineVo;
using PrineVo.Controls.Panels;
using PrineVo.Forms;
using PrineVo.Menus;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TalriRo
{
    public class MainSidebarHandler : MainHandler
    {
        private SydaraHome Home;
        private SydaraSidebar sidebar;

        private Panel pnlCenterPane;

        public MainSidebarHandler(SydaraHome home,
            SydaraSidebar sidebar, Panel pnlCenterPane)
        {
            Home = home;
            this.sidebar = sidebar;
            this.pnlCenterPane = pnlCenterPane;
            
        }


        public override void SelectModule(string module)
        {
            sidebar.SelectModule(module);
        }

        public override void OnModuleUpdated()
        {
            // Only entries whose Tag is a ModuleItem change; any other children keep their
            // visibility.
            foreach (Control c in sidebar.pnlIems.Controls)
            {
                if (c.Tag is ModuleItem mod)
                    c.Visible = mod.HasAccess;
            }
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

        public override void SelectHome()
        {
            if (Home.TabContainer != null)
                Home.TabContainer.SelectedTabIndex = 0;
            ViewProvider.Instance?.ShowHome();
        }

        private void ShowBoxInternal(string btn, Func<UserControl> creator)
        {
            // The suffixed name is the lookup key. For btn "Reports" the key is
            // "Reports_UserControl", so a second call finds the existing control and skips the
            // factory.
            string tabToShow = btn + "_UserControl";

            // Passing false searches only the pane's direct children.
            Control btnBox = pnlCenterPane.Controls
                                .Find(tabToShow, false).FirstOrDefault();

            if (btnBox == null)
            {
                btnBox = creator?.Invoke();
                // A null factory or a null result leaves the current screen as it is.
                if (btnBox == null) return;

                btnBox.BackColor = Color.White;
                btnBox.Name = tabToShow;
                btnBox.Location = new Point(0, 0);
                btnBox.Dock = DockStyle.Fill;

                pnlCenterPane.Controls.Add(btnBox);
                sidebar.Workspaces.Add(btnBox);
            }

            // The previous screen is hidden only when it differs from this one, so reselecting the
            // same screen does not flicker.
            if (SidebarManager.CurrentScreen != null && SidebarManager.CurrentScreen != btnBox)
            {
                SidebarManager.CurrentScreen.Visible = false;
            }

            btnBox.Visible = true;
            btnBox.BringToFront();

            // This shared static lets the next call find this screen and hide it.
            SidebarManager.CurrentScreen = btnBox;

            Home.TabContainer?.HighlightModule("pageHome");
        }
    }
}
