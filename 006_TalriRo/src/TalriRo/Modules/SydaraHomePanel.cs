/*
 * Home panel that, on load, fills the bottom flow panel with five links and points the embedded
 * browser at the current user's tutorial link. Nothing runs at design time. Navigation is started
 * through Utils.Run and marshalled back to the UI thread with Invoke when needed. A link either
 * navigates the browser to its URL or, when given an action, runs that action instead.
 */
using PrineVo;
using PrineVo.Core;
using static PrineVo.Views;
using MetroFramework.Controls;
using System;
using System.Windows.Forms;

namespace TalriRo.Modules
{
    public partial class SydaraHomePanel : SydaraPanel
    {
        public SydaraHomePanel()
        {
            InitializeComponent();

            // Hides the left, top and right borders, so only the bottom one stays visible.
            this.ShowBorderLeft = false;
            this.ShowBorderTop = false;
            this.ShowBorderRight = false;
        }
        private void SydaraHomePanel_Load(object sender, EventArgs e)
        {
            // Skips loading in the designer, where CurrentUser data and navigation are not wanted.
            if (this.DesignMode)
            {
                return;
            }
            Start();
        }
        public void Start()
        {
            LoadBottomLinks();
            Utils.Run(() =>
            {
                if (this.InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        webHomeBrowser.Navigate(CurrentUser.Info.TutorialLink);
                    }));
                }
                else
                {
                    webHomeBrowser.Navigate(CurrentUser.Info.TutorialLink);
                }
            });
        }
        void LoadBottomLinks()
        {
            AddBottomLink("Xem video hướng dẫn", CurrentUser.Info.TutorialLink);
            AddBottomLink("Facebook", "", () => MainUtil.OpenApp(CurrentUser.Info.Facebook));
            AddBottomLink("Youtube", CurrentUser.Info.Youtube);
            AddBottomLink("Hướng dẫn sử dụng", CurrentUser.Info.WebHelp);
            // The link shows the mail value as its text but opens the website value.
            AddBottomLink(CurrentUser.Info.WebMail, CurrentUser.Info.WebSydara);
        }
        private void AddBottomLink(string text, string url, Action action = null)
        {
            MetroLink link = new MetroLink();
            // This location has no effect once the link is added to the flow panel, which
            // positions its children itself.
            link.Location = new System.Drawing.Point(3, 3);
            // Each link gets a fifth of the panel width minus 10, e.g. 896 / 5 - 10 = 169 px, so
            // all five fit on one row.
            link.Size = new System.Drawing.Size(flpBottomLinks.Width / 5 - 10, 24);
            link.TabIndex = 0;
            link.Text = text;
            link.UseSelectable = true;
            link.Click += (object ss, EventArgs ee) =>
            {
                try
                {
                    // The wait cursor is restored in finally even if the action or navigation
                    // throws.
                    Cursor = Cursors.WaitCursor;
                    if (action != null)
                    {
                        // When an action is given, the URL is ignored; the Facebook link passes an
                        // empty one.
                        action?.Invoke();
                    }
                    else
                    {
                        webHomeBrowser.Navigate(url);
                    }

                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            };
            flpBottomLinks.Controls.Add(link);
        }
    }
}
