/*
 * Tray-resident main window that starts hidden and publishes itself through a static field. When
 * selfStart is set, it builds an app title from the installed version and registers exception
 * handling with it. Every runtime construction then starts job scheduling. A user close is turned
 * into a hide, so the app exits only through the tray menu. SetStatus lets other threads switch
 * the online/offline tiles.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Media;
using System.Net.Sockets;

namespace RalnoDex
{
    public partial class SchedulerManager : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// Set to the most recently constructed runtime instance, giving other code a static handle
        /// to the window.
        /// </summary>
        public static SchedulerManager form = null;
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public SchedulerManager(bool selfStart = false)
        {
            InitializeComponent();

            if (DesignMode)
                return;
            // The window starts hidden and minimized, so the app lives only in the tray until the
            // user opens it.
            ShowForm(false);
            form = this;
            if (selfStart)
            {
                try
                {
                    var appver = TalriRo.AppTypes.Version; 
                    try
                    {
                        // The version comes from the product version of AppManager.exe in the
                        // startup folder. If reading it throws, a fixed version string is used
                        // instead.
                        var file = System.IO.Path.Combine(Application.StartupPath, "AppManager.exe");
                        var curr = System.Diagnostics.FileVersionInfo.GetVersionInfo(file);
                        appver = curr.ProductVersion;
                    }
                    catch { appver = "2023.3.7"; }
                    // An empty version leaves the title bare; otherwise " version " plus the value
                    // is appended.
                    appver = string.IsNullOrEmpty(appver) ? "" : " version " + appver;
                    var appTitle = TalriRo.AppTypes.AppTitle + appver;
                   
                    // Registers the title and an error callback that logs only the message. Any
                    // failure during this setup is ignored so the form still starts.
                    TalriRo.HandleException.Init(appTitle, (msg, e) =>
                    {
                        logger.Error(msg);
                    });
                }
                catch { }
            }

            // This runs on every non-designer construction, not only when selfStart is set.
            Tasks.Run();            
        }

        public void SetStatus(bool online)
        {
            try
            {
                // Invoke runs the toggle on the UI thread so worker threads can call this method.
                // The two tiles overlap, so one hides the other. Exceptions, such as one raised
                // before the window handle exists, are swallowed.
                this.Invoke(new MethodInvoker(delegate
                {
                    btnStatus.Visible = online;                    
                    btnStatusOffline.Visible = !online;
                }));
            }
            catch{}            
        }

        private void ServiceManager_Load(object sender, EventArgs e)
        {
            if (DesignMode)
                return;
           
            // Load rebuilds the title from AppTypes.Version alone, without the AppManager.exe
            // lookup, for the tray balloon and the info tile.
            var appver = TalriRo.AppTypes.Version;
            appver = string.IsNullOrEmpty(appver) ? "" : " version " + appver;
            notAppTray.BalloonTipTitle = TalriRo.AppTypes.AppTitle + appver;
            notAppTray.BalloonTipText = notAppTray.BalloonTipTitle;
            btnInfo.Text =  notAppTray.BalloonTipTitle;
            ShowForm(false);
            // The tray menu handlers are attached here rather than in the designer setup.
            tsmInfo.Click += tsmInfo_Click;
            tsmExit.Click += tsmExit_Click;
        }

        private void ctmAppTray_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
           
        }

        private void notAppTray_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            tsmInfo_Click(sender, e);
        }

        private void tsmInfo_Click(object sender, EventArgs e)
        {
            ShowForm(true);
        }

        private void tsmExit_Click(object sender, EventArgs e)
        {
            // This is the only path that ends the app, because a user close is cancelled in
            // FormClosing.
            Application.ExitThread();
            Application.Exit();
        }


        /// <summary>
        /// Visibility, window state, taskbar entry and icon change together, so hiding removes the
        /// window from view entirely. Showing also centres, activates and focuses it.
        /// </summary>
        private void ShowForm(bool show)
        {
            Visible = show;
            WindowState = show ? FormWindowState.Normal : FormWindowState.Minimized;
            ShowInTaskbar = show;
            ShowIcon = show;
            if (show)
            {
                StartPosition = FormStartPosition.CenterScreen;
                Show();
                Activate();
                Focus();
            }
            else
            {
                Hide();
            }
        }

        private void SchedulerManager_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user close only hides the form, which keeps the form and its tray icon alive.
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            e.Cancel = true;
            ShowForm(false);
        }

        private void btnStatus_Click(object sender, EventArgs e)
        {

        }     
        private void SchedulerManager_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                ShowForm(false);
            }
        }

        private void btnESC_Click(object sender, EventArgs e)
        {
            ShowForm(false);
        }

        private void metroLink1_Click(object sender, EventArgs e)
        {

        }
        private void notAppTray_MouseClick(object sender, MouseEventArgs e)
        {
            // Only a left click opens the window; the right button is left to the context menu.
            if (e.Button == MouseButtons.Left)
            {
                // Hiển thị form chính
                ShowForm(true);                
            }
        }
    }
}
