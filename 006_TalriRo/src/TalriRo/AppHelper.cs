/*
 * Registers the scheduler executable under the current user's Run registry key so it starts at
 * logon, then tries to leave one scheduler process running. Outside debug mode, an already running
 * single instance is kept. Several instances are all killed and a new one is started. In debug
 * mode any external scheduler is killed and a SchedulerManager is created inside this process
 * instead. KillScheduler repeats the kill until no process with that name is found.
 */
using RalnoDex;
using PrineVo;
using Microsoft.Win32;
using NLog;
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;

namespace TalriRo
{
    public class AppHelper
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private static string AppSchedulerExe = "AppScheduler.exe";
        public static readonly bool Debug = GlobalEnv.Debug;
        public static void Run()
        {
            // The path is built from the current working directory, not the executable's folder,
            // so the registered value depends on where the app was launched from.
            AppHelper.MakeRunStartup("AppScheduler", System.IO.Path.Combine(Directory.GetCurrentDirectory(), AppHelper.AppSchedulerExe));
            AppHelper.RunScheduler();
        }

        /// <summary>
        /// With add false the value is deleted, and a missing value is not an error. Any exception,
        /// including one from a key that failed to open, is logged and not rethrown.
        /// </summary>
        public static void MakeRunStartup(string name, string path, bool add = true)
        {
            try
            {
                using (var key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true))
                {
                    if (add)
                    {
                        key.SetValue(name, path);
                    }
                    else
                    {
                        key.DeleteValue(name, false);
                    }
                }
            }
            catch (Exception ee)
            {
                logger.Error("Failed to create shortcut {0}", ee.Message);
            }
        }
        static void RunScheduler()
        {
            try
            {
                if (GlobalEnv.Debug)
                {
                    Utils.Kill(AppSchedulerExe);
                    new SchedulerManager(false);
                    return;
                }
                var pInstance = Utils.GetProcess(AppSchedulerExe);
                // Exactly one instance means the scheduler is already up and is left alone. More
                // than one falls through, gets killed, and is replaced by a single fresh process.
                if (pInstance.Length == 1)
                {
                    return;
                }
                if (pInstance.Length > 0)
                {
                    Utils.Kill(AppSchedulerExe);
                }
                var startInfo = new ProcessStartInfo
                {
                    FileName = AppSchedulerExe
                };
                Process.Start(startInfo);
            }
            catch (Exception ee)
            {
                logger.Error("Failed to start app scheduler, {0}, {1}", ee.Message, ee.StackTrace);
            }
        }
        public static void KillScheduler()
        {
            // Loops until the process lookup comes back empty, with no timeout or delay.
            while (Utils.GetProcess(AppSchedulerExe).Length > 0)
            {
                Utils.Kill(AppSchedulerExe);
            }
        }
    }
}
