/*
 * Sets up process-wide rendering, DPI and colour settings, then runs the database tool as a tabbed
 * window whose first form is FrmDbManager.
 */
using Sydara.Tabs;
using TalriRo.Setting;
using PrineVo;
using System;
using System.Windows.Forms;

namespace ToolDatabase
{
    internal static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // These calls come before any form is constructed, so the first window is created with
            // these settings already applied.
            TalriRo.MainUI.SetDpiAware();
            MonoSystemColors.Apply();
            MonoFocus.Install();

            TitleBarTabsApplicationContext context = new TitleBarTabsApplicationContext();
            // The lambda runs AddTabForm with a new FrmRunScript through the container's Invoke,
            // then casts the object returned to DialogResult.
            context.Start(SydaraTabs.NewAppContext(new FrmDbManager(), container => (DialogResult)container.Invoke(new Func<DialogResult>(() => TalriRo.MainUI.AddTabForm.Invoke(new FrmRunScript(true))))));
            System.Windows.Forms.Application.Run(context);
        }
    }
}
