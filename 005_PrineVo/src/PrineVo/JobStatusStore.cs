/*
 * Keeps per-job schedule status (next run, last run, last result) in one JSON file per database,
 * encrypted with DbCrypto when saved. Each update loads the whole dictionary, changes the entries
 * it needs and saves the whole dictionary back. Keys are job keys with any "Lock:" prefix removed
 * and are compared case-insensitively, so "Lock:GhiSo" and "ghiso" share one entry. _fileLock
 * serialises only the file read and the file write. Errors are logged as warnings and never
 * thrown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TalriRo;
using PrineVo.DbConfiguration;
using Newtonsoft.Json;
using NLog;

namespace PrineVo
{
    /// <summary>
    /// One entry per job key. The nullable times stay null until a schedule update or a finished
    /// run sets them.
    /// </summary>
    public class JobScheduleInfo
    {
        public string JobKey { get; set; }
        public DateTime? NextRun { get; set; }
        public DateTime? LastRun { get; set; }
        public string LastStatus { get; set; }
    }

    public static class JobStatusStore
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        private static readonly object _fileLock = new object();

        /// <summary>
        /// The path is the cache folder, then a subfolder named after the configured database, then
        /// JobStatus.json. Characters not allowed in file names become '_', and a blank name
        /// becomes "default". The folder is created on the way. On any exception the path falls
        /// back to the application folder.
        /// </summary>
        public static string GetFilePath()
        {
            try
            {
                // Keep status per-database by embedding the DB name into the folder
                string dbName = WelteRex.DbConfig.Database;
                if (string.IsNullOrWhiteSpace(dbName))
                    dbName = "default";

                // sanitize filename
                foreach (char c in Path.GetInvalidFileNameChars()) dbName = dbName.Replace(c, '_');

                string fileName = "JobStatus.json";
                string dir = Path.Combine(LocalDbs.CacheDir, dbName);
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

                return Path.Combine(dir, fileName);
            }
            catch (Exception ex)
            {
                log.Warn("Error resolving JobStatus.json path: {0}", ex.Message);
                return Path.Combine(TypeLoader.AppPath, "JobStatus.json");
            }
        }

        /// <summary>
        /// Always returns a dictionary, never null. It is empty when the file is missing, blank or
        /// cannot be parsed. Entries are copied into a case-insensitive dictionary because the
        /// deserialised one uses exact key matching. If two keys differ only in case, the later one
        /// wins.
        /// </summary>
        public static Dictionary<string, JobScheduleInfo> LoadAll()
        {
            var dict = new Dictionary<string, JobScheduleInfo>(StringComparer.OrdinalIgnoreCase);
            try
            {
                string path = GetFilePath();
                if (File.Exists(path))
                {
                    lock (_fileLock)
                    {
                    string content = File.ReadAllText(path, System.Text.Encoding.UTF8);
                    string plain = DecryptContent(content);
                    if (!string.IsNullOrWhiteSpace(plain))
                    {
                        var parsed = JsonConvert.DeserializeObject<Dictionary<string, JobScheduleInfo>>(plain);
                        if (parsed != null)
                        {
                            foreach (var kv in parsed)
                                dict[kv.Key] = kv.Value;
                        }
                    }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Warn("Failed reading JobStatus.json: {0}", ex.Message);
            }
            return dict;
        }

        /// <summary>
        /// Writes to a side file first, then copies it over the real file with overwrite and
        /// deletes it. The real file is therefore replaced only once the new content has been fully
        /// written. A null dictionary writes nothing.
        /// </summary>
        public static void SaveAll(Dictionary<string, JobScheduleInfo> data)
        {
            if (data == null) return;
            try
            {
                string path = GetFilePath();
                string plain = JsonConvert.SerializeObject(data, Formatting.Indented);
                // Encrypt with DbCrypto
                string enc = DbCrypto.Protect(plain);
                lock (_fileLock)
                {
                string tmp = path + ".tmp";
                File.WriteAllText(tmp, enc, System.Text.Encoding.UTF8);
                if (File.Exists(tmp))
                {
                    File.Copy(tmp, path, true);
                    File.Delete(tmp);
                }
                }
            }
            catch (Exception ex)
            {
                log.Warn("Failed saving JobStatus.json: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Decrypts file content. Accepts plain JSON, then tries DbCrypto, then
        /// the alternate decryptor, and finally passes the raw content through.
        /// </summary>
        private static string DecryptContent(string content)
        {
            if (string.IsNullOrWhiteSpace(content)) return null;

            // Trimming lets plain JSON with leading or trailing whitespace or line breaks still
            // pass the brace test.
            string trimmed = content.Trim();

            // Plain JSON – no encryption
            if (trimmed.StartsWith("{") && trimmed.EndsWith("}"))
                return trimmed;

            // Try DbCrypto encryption
            if (DbCrypto.IsMachineProtected(trimmed))
            {
                try
                {
                    return DbCrypto.Unprotect(trimmed);
                }
                catch (Exception ex)
                {
                    log.Warn("DbCrypto.Unprotect failed for JobStatus: {0}", ex.Message);
                }
            }
            // Try alternate encryption format
            try
            {
                string alt = PrivoLix.Decryptor.Decrypt(trimmed);
                // The alternate result counts only if it changed the text and looks like a JSON
                // object. Otherwise the code falls through to the raw content.
                if (!string.IsNullOrEmpty(alt) && alt != trimmed && alt.TrimStart().StartsWith("{"))
                    return alt;
            }
            catch (Exception ex)
            {
                log.Warn("Decryptor.Decrypt failed for JobStatus: {0}", ex.Message);
            }

            // Last resort – return raw content as-is
            return trimmed;
        }

        /// <summary>
        /// Sets NextRun from each named schedule, keeps LastRun and LastStatus, and creates entries
        /// for unknown keys. The file is saved once, and only if at least one schedule produced a
        /// key.
        /// </summary>
        public static void UpdateSchedules(IEnumerable<FluentScheduler.Schedule> schedules)
        {
            if (schedules == null) return;
            try
            {
                var dict = LoadAll();
                bool changed = false;
                foreach (var sched in schedules)
                {
                    if (string.IsNullOrWhiteSpace(sched.Name)) continue;

                    string jobKey = MapScheduleNameToJobKey(sched.Name);
                    if (string.IsNullOrWhiteSpace(jobKey)) continue;

                    JobScheduleInfo info;
                    if (!dict.TryGetValue(jobKey, out info) || info == null)
                    {
                        info = new JobScheduleInfo { JobKey = jobKey };
                        dict[jobKey] = info;
                    }

                    // Copied even when null, so a schedule with no next run clears the stored
                    // value.
                    info.NextRun = sched.NextRun;
                    changed = true;
                }

                if (changed)
                {
                    SaveAll(dict);
                }
            }
            catch (Exception ex)
            {
                log.Warn("UpdateSchedules error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Records the completion of a job run so the UI can show last run time/status.
        /// </summary>
        /// <param name="scheduleName">The job schedule name (canonical or with the "Lock:" prefix).</param>
        /// <param name="nextRun">The schedule's NextRun (optional; left unchanged when null).</param>
        /// <param name="isSuccess">Whether the run completed without throwing.</param>
        public static void RecordJobEnd(string scheduleName, DateTime? nextRun, bool isSuccess = true)
        {
            try
            {
                string jobKey = MapScheduleNameToJobKey(scheduleName);
                if (string.IsNullOrWhiteSpace(jobKey)) return;

                var dict = LoadAll();
                JobScheduleInfo info;
                if (!dict.TryGetValue(jobKey, out info) || info == null)
                {
                    info = new JobScheduleInfo { JobKey = jobKey };
                    dict[jobKey] = info;
                }

                // Local time. Recorded on every call, whether the run succeeded or failed.
                info.LastRun = DateTime.Now;
                info.LastStatus = isSuccess ? "Success" : "Failed";
                if (nextRun.HasValue) info.NextRun = nextRun.Value;

                SaveAll(dict);
            }
            catch (Exception ex)
            {
                log.Warn("RecordJobEnd error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// For example, "Lock:KhoaSo" gives "KhoaSo", while a name without the prefix comes back
        /// unchanged. Blank input gives an empty string, which callers skip.
        /// </summary>
        public static string MapScheduleNameToJobKey(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) return string.Empty;
            return JobDefinition.StripCachePrefix(name);
        }
    }
}
