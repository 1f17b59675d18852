using System;
using System.Windows.Forms;

namespace RalnoDex
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var fr = new SchedulerManager(selfStart: true);
            Application.Run(fr);
        }
    }
}
