/*
 * Finds the SQL Server LocalDB command-line tool and drives it as a child process to list,
 * inspect, create and start LocalDB instances. The tool path is resolved once and cached, and
 * every other method runs the tool through RunApp and reads its combined text output.
 * StartInstance queries an instance, starts it or creates it if needed, and then polls the info
 * output until the instance reports Running. Failures are logged and reported through the optional
 * Logger callback.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace TalriRo
{
    public static class SqlLocalFactory
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public static Action<string> Logger;

        static SqlLocalFactory()
        {
            // The static constructor forces the tool path lookup as soon as the class is first
            // used.
            if (!File.Exists(ExeLocalDBPath))
                TryInstall();
        }

        /// <summary>
        /// The lookup runs only once, and its result is cached even when it is empty, so a LocalDB
        /// installed later is not found until the process restarts.
        /// </summary>
        private static Lazy<string> lazyLocalDbPath = new Lazy<string>(() => ResolveLocalDbFile());
        private static string ExeLocalDBPath => lazyLocalDbPath.Value;

        /// <summary>
        /// Looks under C:\Program Files\Microsoft SQL Server for folders with numeric names, checks
        /// them from highest to lowest, and returns the SqlLocalDB.exe path from the first folder
        /// that has one. Names are ordered as text, which matches numeric order for names of equal
        /// length, so "160" is tried before "150".
        /// </summary>
        private static string ResolveLocalDbFile()
        {
            try
            {
                string baseDir = @"C:\Program Files";

                // C:\Program Files\Microsoft SQL Server\160\Tools\Binn\SqlLocalDB.exe
                string sqlServerRoot = Path.Combine(baseDir, "Microsoft SQL Server");

                // Tìm thư mục có số dạng 150, 160, 170...
                var versionDir = new DirectoryInfo(sqlServerRoot).GetDirectories()
                    .Where(d => SafeParse(d.Name) > 0) // chỉ lấy thư mục tên là số
                    .OrderByDescending(d => d.Name)    // giá trị lớn nhất trước
                    .Where(d => File.Exists(GetLocalDbFile(d.FullName)))
                    .Select(d => d.FullName)
                    .FirstOrDefault();

                // When no folder qualifies, versionDir is null and Path.Combine throws; the catch
                // below then returns "". A missing root folder ends the same way.
                string sqlLocalDb = GetLocalDbFile(versionDir);
                Logger?.Invoke("LocalDB is " + sqlLocalDb);

                return sqlLocalDb;
            }
            catch (Exception ex)
            {
                log.Error("LocalDb not found " + ex.Message);
                Logger?.Invoke("LocalDb not found " + ex.Message);
                return "";
            }
        }

        static string GetLocalDbFile(string path)
        {
            return Path.Combine(path, @"Tools\Binn\SqlLocalDB.exe");
        }

        static int SafeParse(string name)
        {
            // Non-numeric folder names give 0, and the filter above keeps only values greater than
            // 0.
            try { return int.Parse(name); }
            catch { return 0; }
        }
        private static void TryInstall()
        {
        }

        private static string QuoteArg(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            // Trims the value, removes embedded quotes and wraps it in quotes, so  my"db  becomes
            // "mydb". Null or empty input is returned unchanged.
            return "\"" + value.Trim().Replace("\"", "") + "\"";
        }

        private static string RunApp(string app, string args)
        {
            log.Info("Run app " + app + " " + args);
            var startInfo = new ProcessStartInfo(Path.GetFileName(app), args)
            {
                WorkingDirectory = Path.GetDirectoryName(app),
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WindowStyle = ProcessWindowStyle.Hidden
            };
            var p = Process.Start(startInfo);
            // Standard output is read to the end before standard error, and the two are returned
            // together as one string after the process exits.
            string stdout = p.StandardOutput.ReadToEnd();
            string stderr = p.StandardError.ReadToEnd();
            p.WaitForExit();
            return stdout + stderr;
        }

        public static void LoadLocalDbInstances(Action<string> action)
        {
            // Reports every result through the callback; if the tool was not found, one message is
            // sent and the method returns.
            if (string.IsNullOrEmpty(ExeLocalDBPath))
            {
                action("LocalDb file not found\r\n");
                return;
            }
            string txt = RunApp(ExeLocalDBPath, @"i");
            action("Instances:\r\n");
            action(txt + "\r\n");
            action("===============================================================");
            // Each non-empty line of the instance list is taken as an instance name; instances are
            // numbered from 1 and followed by their own info output.
            var names = txt.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            int i = 0;
            foreach (var name in names)
            {
                var details = LoadInstance(name);
                action(string.Format("{0}.{1}:\r\n", ++i, name));
                action(details);
                action("---------------------------------------------------------------");
            }
        }

        public static List<string> LoadInstances()
        {
            // The two default instance names always come first, even when running the tool fails.
            var instances = new List<string> { @"(localdb)\adaline", @"(localdb)\MSSQLLocalDB" };
            try
            {
                string txt = RunApp(ExeLocalDBPath, @"i");
                var names = txt.Split('\n');
                foreach (var name in names)
                {
                    if (string.IsNullOrWhiteSpace(name))
                        continue;
                    // Lines are split on line feeds only, so Trim also strips the leftover
                    // carriage returns. For the output "MSSQLLocalDB\r\nfoo\r\n", the first name
                    // is already in the list and is skipped, and "(localdb)\foo" is added.
                    var iName = @"(localdb)\" + name.Trim();
                    if (!instances.Contains(iName))
                        instances.Add(iName);
                }
            }
            catch (Exception ex)
            {
                Logger?.Invoke(ex.Message);
            }
            return instances;
        }

        public static string LoadInstance(string instanceName)
        {
            return RunApp(ExeLocalDBPath, @"i " + QuoteArg(instanceName));
        }

        public static bool StartInstance(string instanceName)
        {
            try
            {
                log.Info("Start instance " + instanceName);
                string txt = RunApp(ExeLocalDBPath, @"i " + QuoteArg(instanceName));
                var details = txt.Split('\n');
                if (!IsRunning(details))
                {
                    // An instance the tool reports as nonexistent is created and started in one
                    // command ("c" with "-s"); an existing one that is stopped is only started.
                    if (txt.Contains("doesn't exist"))
                    {
                        RunApp(ExeLocalDBPath, @" c " + QuoteArg(instanceName) + " -s");

                    }
                    else
                    {
                        RunApp(ExeLocalDBPath, @"start " + QuoteArg(instanceName));
                    }

                    txt = RunApp(ExeLocalDBPath, @"i " + QuoteArg(instanceName));
                    details = txt.Split('\n');
                    // After the start command, the info output is read at most three times in
                    // total, and the last reading decides the result.
                    int tried = 1;
                    while (!IsRunning(details) && tried < 3)
                    {
                        txt = RunApp(ExeLocalDBPath, @"i " + QuoteArg(instanceName));
                        details = txt.Split('\n');
                        tried++;
                    }
                }
                log.Info("Instance " + instanceName + ". " + txt);
                return IsRunning(details);
            }
            catch (Exception ex)
            {
                // Any failure, including a missing tool path, is logged and reported as not
                // running.
                log.Error("Instance {0}, {1}", instanceName, ex.Message);
                return false;
            }
        }



        private static bool IsRunning(string[] lines)
        {

            // The first line beginning with "State:" decides the result, and output with no such
            // line counts as not running. A trailing carriage return on that line does not affect
            // the Contains check.
            foreach (var line in lines)
            {
                if (line.StartsWith("State:"))
                {
                    return line.Contains("Running");
                }
            }
            return false;
        }
    }
}
