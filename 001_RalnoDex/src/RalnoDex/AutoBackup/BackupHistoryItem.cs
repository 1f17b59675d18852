/*
 * Holds one backup run's record, which BackupReport creates, updates and serializes to JSON;
 * EndTime stays null while the run is Running.
 */
using System;

namespace RalnoDex.AutoBackup
{
    public class BackupHistoryItem
    {
        /// <summary>
        /// Each new item gets a fresh GUID written as 32 hex digits without dashes.
        /// </summary>
        public string Id { get; set; } = Guid.NewGuid().ToString("N");
        public DateTime StartTime { get; set; }
        public DateTime? EndTime { get; set; }
        public BackupStatus Status { get; set; }
        public string Trigger { get; set; }
        public int Attempts { get; set; }
        public string FileName { get; set; }
        public long FileSize { get; set; }
        public string Message { get; set; }
        public string MachineName { get; set; }
        public int ProcessId { get; set; }
    }
}
