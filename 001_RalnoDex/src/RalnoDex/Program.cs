using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace RalnoDex
{
    static class Program
    {
        /// <summary>
        /// Entry point of the Application
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Anchor relative paths on the main EXE dir.
            Directory.SetCurrentDirectory(Application.StartupPath);

            // Single instance per executable path: the mutex name is derived from a SHA256 hash of the full path.
            string canonical = Path.GetFullPath(Application.ExecutablePath).ToUpperInvariant();
            string name;
            // Only the first 8 hash bytes are kept (16 hex digits), and the path is upper-cased
            // first so differently cased spellings of one path share a mutex.
            using (var sha = SHA256.Create())
                name = "Local\\RalnoDex-" + BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(canonical)), 0, 8).Replace("-", "");
            bool createNew;
            // The using block holds the mutex until Application.Run returns; a second copy exits
            // silently.
            using (new Mutex(true, name, out createNew))
            {
                if (!createNew)
                    return;
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // Chạy ở chế độ nền (tray), không show form lúc khởi động.
                // Việc build cron schedule vẫn sẽ chạy như bình thường.
                Application.Run(new SchedulerManager(true));
            }
        }
    }
}
