/*
 * Builds the main window ahead of time and hands it out once, choosing between Main and SydaraHome
 * by the FormMainLegacy user setting. WarmUp builds a form outside the lock and caches it with the
 * setting value it was made for. TakeOrCreate returns that cached form only if it is undisposed
 * and the setting still matches; otherwise it disposes the cached form and builds a new one.
 */
using System;
using System.Windows.Forms;
using PrineVo;
using NLog;

namespace TalriRo
{
    internal static class MainFormPreloader
    {
        private static readonly ILogger log = LogManager.GetLogger("StartupLogger");
        private static readonly object SyncRoot = new object();
        private static Form cachedMainForm;
        private static bool? cachedLegacyMode;
        /// <summary>
        /// True while a WarmUp call is building a form, so other WarmUp calls return at once
        /// instead of building a second one.
        /// </summary>
        private static bool isPreloading;

        public static void WarmUp()
        {
            lock (SyncRoot)
            {
                if (isPreloading)
                {
                    return;
                }

                if (cachedMainForm != null)
                {
                    // A cached form is kept only while undisposed and built for the current
                    // setting; any other cached form is disposed before rebuilding.
                    if (!cachedMainForm.IsDisposed && cachedLegacyMode == PrineVo.UserSetting.Instance.FormMainLegacy)
                    {
                        return;
                    }

                    cachedMainForm.Dispose();
                    cachedMainForm = null;
                    cachedLegacyMode = null;
                }

                isPreloading = true;
            }

            Form createdMainForm = null;

            try
            {
                // Built outside the lock, so a TakeOrCreate call made meanwhile finds no cache and
                // builds its own form.
                createdMainForm = CreateMainForm();

                lock (SyncRoot)
                {
                    cachedMainForm = createdMainForm;
                    cachedLegacyMode = PrineVo.UserSetting.Instance.FormMainLegacy;
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged, and the cache stays empty.
                log.Info("Main form preload failed: " + ex);
            }
            finally
            {
                // Cleared even after a failure, so a later WarmUp can retry.
                lock (SyncRoot)
                {
                    isPreloading = false;
                }
            }
        }

        public static Form TakeOrCreate()
        {
            lock (SyncRoot)
            {
                if (cachedMainForm != null && !cachedMainForm.IsDisposed && cachedLegacyMode == PrineVo.UserSetting.Instance.FormMainLegacy)
                {
                    var readyMainForm = cachedMainForm;
                    // Clearing the cache means each preloaded form is handed out at most once.
                    cachedMainForm = null;
                    cachedLegacyMode = null;
                    return readyMainForm;
                }

                if (cachedMainForm != null)
                {
                    cachedMainForm.Dispose();
                    cachedMainForm = null;
                    cachedLegacyMode = null;
                }
            }

            return CreateMainForm();
        }

        private static Form CreateMainForm()
        {
            Form createdMainForm;
            // Setting false gives Main; true gives SydaraHome.
            if (!PrineVo.UserSetting.Instance.FormMainLegacy)
            {
                createdMainForm = new Main();
            }
            else
            {
                createdMainForm = new SydaraHome();
            }

            return createdMainForm;
        }
    }
}
