/*
 * Holds the counters and messages a sync run produces and renders them as the status text
 * GoogleDriveService stores. SyncMassDeleteException stops a run that would delete many files; it
 * carries both deletion counts so the caller can ask for confirmation before rerunning with
 * AllowMassDelete.
 */
using System;
using System.Collections.Generic;

namespace EvteRo.Crm.QuanLyFile.GoogleDrive
{
    public class SyncResult
    {
        public int Uploaded { get; set; }
        public int Downloaded { get; set; }
        public int DeletedLocal { get; set; }
        public int DeletedRemote { get; set; }
        public int FoldersCreated { get; set; }
        /// <summary>Số xung đột.</summary>
        public int Conflicts { get; set; }
        /// <summary>
        /// Counts every action type, conflicts included, but not errors or warnings.
        /// </summary>
        public int Changes { get { return Uploaded + Downloaded + DeletedLocal + DeletedRemote + FoldersCreated + Conflicts; } }
        public List<string> Errors { get; } = new List<string>();
        /// <summary>Cảnh báo không làm thất bại lần đồng bộ.</summary>
        public List<string> Warnings { get; } = new List<string>();

        /// <summary>
        /// Lists only nonzero counters, with remote deletions before local ones, then appends the
        /// error count and leaves warnings out. Uploaded 2, Conflicts 1 and three errors give "lên
        /// 2, xung đột 1; lỗi 3", and all zeros give "Không có thay đổi".
        /// </summary>
        public string Summary()
        {
            var parts = new List<string>();
            if (Uploaded > 0) parts.Add("lên " + Uploaded);
            if (Downloaded > 0) parts.Add("về " + Downloaded);
            if (DeletedRemote > 0) parts.Add("xóa trên Drive " + DeletedRemote);
            if (DeletedLocal > 0) parts.Add("xóa trên máy " + DeletedLocal);
            if (FoldersCreated > 0) parts.Add("thư mục mới " + FoldersCreated);
            if (Conflicts > 0) parts.Add("xung đột " + Conflicts);
            var msg = parts.Count == 0 ? "Không có thay đổi" : string.Join(", ", parts);
            if (Errors.Count > 0) msg += "; lỗi " + Errors.Count;
            return msg;
        }
    }

    /// <summary>
    /// Lần đồng bộ sẽ xóa nhiều file; cần xác nhận có chủ đích (AllowMassDelete) trước khi chạy.
    /// </summary>
    public class SyncMassDeleteException : Exception
    {
        public int LocalDeletes { get; }
        public int RemoteDeletes { get; }

        /// <summary>
        /// Both counts go into the message and stay available as properties, so the UI can show
        /// them when it asks for confirmation.
        /// </summary>
        public SyncMassDeleteException(int localDeletes, int remoteDeletes)
            : base(string.Format("Lần đồng bộ này sẽ xóa {0} file trên máy và {1} file trên Google Drive.", localDeletes, remoteDeletes))
        {
            LocalDeletes = localDeletes;
            RemoteDeletes = remoteDeletes;
        }
    }
}
