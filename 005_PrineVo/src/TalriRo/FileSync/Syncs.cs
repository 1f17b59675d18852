using System;
using System.Collections.Generic;
using System.IO;
using NLog;

namespace TalriRo.FileSync.BlinkSync
{
    /// <summary>
    /// One-way copy of a folder tree (a shared folder) into another (the local copy). Start copies
    /// every file that is missing or differs in size or is newer at the source; Watch keeps copying
    /// files created, changed or renamed at the source afterwards. Nothing is deleted.
    /// </summary>
    public class Syncs
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        // Watchers are kept here so they live as long as the process.
        private static readonly List<FileSystemWatcher> watchers = new List<FileSystemWatcher>();

        public string SourceDir { get; }

        public string TargetDir { get; }

        public Syncs(string sourceDir, string targetDir)
        {
            SourceDir = sourceDir;
            TargetDir = targetDir;
        }

        /// <summary>
        /// Returns the number of files copied.
        /// </summary>
        public int Start()
        {
            if (!Directory.Exists(SourceDir)) return 0;
            int copied = 0;
            foreach (var file in Directory.EnumerateFiles(SourceDir, "*", SearchOption.AllDirectories))
            {
                if (CopyIfNewer(file)) copied++;
            }
            return copied;
        }

        public void Watch()
        {
            if (!Directory.Exists(SourceDir)) return;
            var watcher = new FileSystemWatcher(SourceDir)
            {
                IncludeSubdirectories = true,
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.Size
            };
            watcher.Created += (s, e) => CopyIfNewer(e.FullPath);
            watcher.Changed += (s, e) => CopyIfNewer(e.FullPath);
            watcher.Renamed += (s, e) => CopyIfNewer(e.FullPath);
            watcher.EnableRaisingEvents = true;
            lock (watchers)
            {
                watchers.Add(watcher);
            }
        }

        private bool CopyIfNewer(string sourceFile)
        {
            try
            {
                var src = new FileInfo(sourceFile);
                if (!src.Exists) return false;
                var relative = src.FullName.Substring(Path.GetFullPath(SourceDir).TrimEnd(Path.DirectorySeparatorChar).Length).TrimStart(Path.DirectorySeparatorChar);
                var dst = new FileInfo(Path.Combine(TargetDir, relative));
                if (dst.Exists && dst.Length == src.Length && dst.LastWriteTimeUtc >= src.LastWriteTimeUtc) return false;
                Directory.CreateDirectory(dst.DirectoryName);
                src.CopyTo(dst.FullName, true);
                return true;
            }
            catch (Exception ex)
            {
                // A file still being written at the source is picked up by its next change.
                log.Warn("Sync {0}: {1}", sourceFile, ex.Message);
                return false;
            }
        }
    }
}
