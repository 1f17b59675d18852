/*
 * Keeps a tab control in step with module access rights and lets the home page host a newly
 * created user control. OnModuleUpdated moves pages between the visible tab collection and a
 * private hidden list, based on the ModuleItem stored in each page's Tag. SelectModule picks a
 * visible page by key. ShowBox runs on Home's UI thread before it swaps the home page's content.
 */
using PrineVo;
using PrineVo.Menus;
using MetroFramework.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TalriRo
{
    public class MainTabHandler : MainHandler
    {
        Main Home;
        MetroSetTabControl tabMain;
        MetroSetTabPage pageHome;
        /// <summary>
        /// Holds pages taken out for lack of access so they can be shown again later; each page is
        /// either here or in tabMain.TabPages, never both.
        /// </summary>
        private readonly List<TabPage> hiddenPages = new List<TabPage>();

        public MainTabHandler(Main home, MetroSetTabControl tabMain, MetroSetTabPage pageHome)
        {
            this.Home = home;
            this.tabMain = tabMain;
            this.pageHome = pageHome;
        }

        public override void SelectModule(string module)
        {
            // ContainsKey matches the page Name, so an unknown or hidden module leaves the
            // selection unchanged.
            if (tabMain.TabPages.ContainsKey(module))
            {
                tabMain.SelectedTab = tabMain.TabPages[module];
            }
        }

        public override void OnModuleUpdated()
        {
            // The combined sequence is copied with ToList because the loop changes both
            // collections it reads.
            foreach (TabPage item in tabMain.TabPages.Cast<TabPage>().Concat(hiddenPages).ToList())
            {
                var module = item.Tag as ModuleItem;

                if (module != null)
                {
                    if (module.HasAccess)
                    {
                        // Remove returns true only for a hidden page, so visible pages are not
                        // added twice; a restored page is appended to the end of the tab order.
                        if (hiddenPages.Remove(item))
                            tabMain.TabPages.Add(item);
                    }
                    else if (tabMain.TabPages.Contains(item))
                    {
                        tabMain.TabPages.Remove(item);
                        hiddenPages.Add(item);
                    }
                }
            }
        }
        public override void SelectHome()
        {
            Home.TabContainer.SelectedTabIndex = 0;
        }
        public override void ShowBox(ShowBoxEventArgs e)
        {
            if (Home.InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has run ShowBoxInternal.
                Home.Invoke(new MethodInvoker(() =>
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
            Home.SuspendLayout();
            try
            {
                string userControlName = btn + "_UserControl";
                // A null creator or null result returns early and keeps the current home content;
                // the finally block still resumes layout.
                UserControl userControl = creator?.Invoke();
                if (userControl == null)
                    return;
                userControl.Visible = true;
                userControl.BackColor = System.Drawing.Color.White;
                userControl.Name = userControlName;
                userControl.Anchor = tabMain.Anchor;
                userControl.Location = new System.Drawing.Point(0, 0);
                userControl.Dock = DockStyle.Fill;
                userControl.BringToFront();

                pageHome.Controls.Clear();
                pageHome.Controls.Add(userControl);
                tabMain.SelectedTab = pageHome;
            }
            finally
            {
                Home.ResumeLayout();
            }
        }
    }
}
