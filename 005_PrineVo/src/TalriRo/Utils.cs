using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading.Tasks;
using NLog;
using IOFile = System.IO.File;

namespace TalriRo
{
    /// <summary>
    /// Background work, process and file helpers shared by the programs.
    /// </summary>
    public static class Utils
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Starts the action on a pool thread. The task faults like Task.Run when the action
        /// throws, so an awaiting caller sees the error; an error nobody awaits is still logged.
        /// </summary>
        public static Task Run(Action action)
        {
            var task = Task.Run(action);
            task.ContinueWith(t => log.Error(t.Exception?.GetBaseException(), "Background task failed"),
                TaskContinuationOptions.OnlyOnFaulted);
            return task;
        }

        /// <summary>
        /// Like Run, but an error of the action is only logged: the task always completes.
        /// </summary>
        public static Task TryRun(Action action)
        {
            return Task.Run(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    log.Error(ex, "Background task failed");
                }
            });
        }

        /// <summary>
        /// Running processes of an executable, by file name with or without ".exe"
        /// (e.g. "AppScheduler.exe"). The current process is left out.
        /// </summary>
        public static Process[] GetProcess(string exeName)
        {
            var name = Path.GetFileNameWithoutExtension(exeName ?? "");
            if (string.IsNullOrEmpty(name)) return new Process[0];
            int self = Process.GetCurrentProcess().Id;
            try
            {
                return Process.GetProcessesByName(name).Where(p => p.Id != self).ToArray();
            }
            catch (Exception ex)
            {
                log.Warn("GetProcess {0}: {1}", exeName, ex.Message);
                return new Process[0];
            }
        }

        /// <summary>
        /// Kills every process of that executable (see GetProcess) and returns how many were
        /// killed.
        /// </summary>
        public static int Kill(string exeName)
        {
            int killed = 0;
            foreach (var p in GetProcess(exeName))
            {
                try
                {
                    p.Kill();
                    p.WaitForExit(5000);
                    killed++;
                }
                catch (Exception ex)
                {
                    log.Warn("Kill {0} ({1}): {2}", exeName, p.Id, ex.Message);
                }
            }
            return killed;
        }

        /// <summary>
        /// File and folder operations that log instead of throwing; a missing source or target is
        /// not an error.
        /// </summary>
        public static class File
        {
            public static bool Exists(string path)
            {
                return !string.IsNullOrEmpty(path) && IOFile.Exists(path);
            }

            /// <summary>
            /// Creates the folder and any missing parents; an existing folder is left as it is.
            /// </summary>
            public static void CreateDirectory(string path)
            {
                if (string.IsNullOrEmpty(path)) return;
                try
                {
                    if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                }
                catch (Exception ex)
                {
                    log.Error("CreateDirectory {0}: {1}", path, ex.Message);
                }
            }

            /// <summary>
            /// Deletes the file (a read-only file too). Returns false when it could not be deleted.
            /// </summary>
            public static bool Delete(string path)
            {
                if (string.IsNullOrEmpty(path) || !IOFile.Exists(path)) return true;
                try
                {
                    IOFile.SetAttributes(path, FileAttributes.Normal);
                    IOFile.Delete(path);
                    return true;
                }
                catch (Exception ex)
                {
                    log.Error("Delete {0}: {1}", path, ex.Message);
                    return false;
                }
            }

            /// <summary>
            /// Deletes the folder with everything in it.
            /// </summary>
            public static bool DeleteFolder(string path)
            {
                if (string.IsNullOrEmpty(path) || !Directory.Exists(path)) return true;
                try
                {
                    foreach (var f in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                        IOFile.SetAttributes(f, FileAttributes.Normal);
                    Directory.Delete(path, true);
                    return true;
                }
                catch (Exception ex)
                {
                    log.Error("DeleteFolder {0}: {1}", path, ex.Message);
                    return false;
                }
            }

            /// <summary>
            /// Copies over an existing target, creating the target's folder first.
            /// </summary>
            public static bool Copy(string source, string target)
            {
                if (string.IsNullOrEmpty(source) || string.IsNullOrEmpty(target) || !IOFile.Exists(source)) return false;
                try
                {
                    var dir = Path.GetDirectoryName(Path.GetFullPath(target));
                    if (!string.IsNullOrEmpty(dir)) CreateDirectory(dir);
                    if (IOFile.Exists(target)) IOFile.SetAttributes(target, FileAttributes.Normal);
                    IOFile.Copy(source, target, true);
                    return true;
                }
                catch (Exception ex)
                {
                    log.Error("Copy {0} -> {1}: {2}", source, target, ex.Message);
                    return false;
                }
            }

            /// <summary>
            /// Whole text of the file, trimmed; "" when the file does not exist.
            /// </summary>
            public static string ReadString(string path)
            {
                if (string.IsNullOrEmpty(path) || !IOFile.Exists(path)) return "";
                return IOFile.ReadAllText(path).Trim();
            }

            /// <summary>
            /// Gives the local Users group full control of the folder, inherited by its files and
            /// subfolders, so a program run by another account can write there. Where the file
            /// system has no Windows access lists the folder is left as it is.
            /// </summary>
            public static void GrantAccess(string path)
            {
                if (string.IsNullOrEmpty(path) || !Directory.Exists(path)) return;
                try
                {
                    var info = new DirectoryInfo(path);
                    var security = info.GetAccessControl();
                    var users = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
                    security.AddAccessRule(new FileSystemAccessRule(users, FileSystemRights.FullControl,
                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                        PropagationFlags.None, AccessControlType.Allow));
                    info.SetAccessControl(security);
                }
                catch (Exception ex)
                {
                    log.Warn("GrantAccess {0}: {1}", path, ex.Message);
                }
            }
        }
    }
}
