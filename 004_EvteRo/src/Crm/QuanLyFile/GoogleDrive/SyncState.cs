using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using NLog;

namespace EvteRo.Crm.QuanLyFile.GoogleDrive
{
    /// <summary>
    /// Một mục trong trạng thái đồng bộ cục bộ (BASE), lưu trong file state_&lt;hash&gt;.json trên máy.
    /// </summary>
    public class SyncEntry
    {
        /// <summary>Đường dẫn tương đối, dùng "/" làm phân cách.</summary>
        public string Path { get; set; }
        /// <summary>
        /// Entries are keyed by Path, case-insensitive.
        /// </summary>
        public bool IsFolder { get; set; }
        public string DriveId { get; set; }
        // Snapshot cục bộ: kích thước + thời điểm sửa (tick).
        public long LocalSize { get; set; }
        public long LocalTicks { get; set; }
        // Snapshot của bản trên Drive đã được đồng bộ gần nhất.
        public string RemoteMd5 { get; set; }
        public long RemoteSize { get; set; }
        public long RemoteTicks { get; set; }
    }

    public class SyncState
    {
        public string RootFolderId { get; set; }
        public DateTime? LastSyncUtc { get; set; }
        /// <summary>
        /// Items is only the serialised form. Entries is the working map: it is rebuilt by Load and
        /// copied back by Save.
        /// </summary>
        public List<SyncEntry> Items { get; set; } = new List<SyncEntry>();

        [JsonIgnore]
        public Dictionary<string, SyncEntry> Entries { get; private set; } = new Dictionary<string, SyncEntry>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Đọc trạng thái từ file; nếu file lỗi hoặc thuộc thư mục gốc khác thì bắt đầu lại từ trạng thái rỗng.
        /// </summary>
        public static SyncState Load(string file, string rootFolderId)
        {
            SyncState st = null;
            try
            {
                if (File.Exists(file))
                {
                    st = JsonConvert.DeserializeObject<SyncState>(File.ReadAllText(file, Encoding.UTF8));
                }
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Warn("Không đọc được trạng thái đồng bộ " + file + ", bắt đầu lại: " + ex.Message);
                st = null;
            }
            // A missing, unreadable or foreign-root file yields an empty base.
            if (st == null || st.RootFolderId != rootFolderId)
            {
                // Đổi tài khoản/Drive root ⇒ base cũ không còn nghĩa.
                st = new SyncState { RootFolderId = rootFolderId };
            }
            st.Entries = new Dictionary<string, SyncEntry>(StringComparer.OrdinalIgnoreCase);
            foreach (var e in st.Items ?? new List<SyncEntry>())
            {
                // Entries with no path are dropped. Paths that differ only in case keep the last
                // one.
                if (!string.IsNullOrEmpty(e.Path)) st.Entries[e.Path] = e;
            }
            return st;
        }

        public void Save(string file)
        {
            Items = new List<SyncEntry>(Entries.Values);
            // Sorting keeps the file content stable between saves.
            Items.Sort((a, b) => string.Compare(a.Path, b.Path, StringComparison.OrdinalIgnoreCase));

            var dir = Path.GetDirectoryName(file);
            Directory.CreateDirectory(dir);
            // Writing to .tmp first means a crash mid-write leaves the previous state file intact.
            var tmp = file + ".tmp";
            // UTF-8 without a byte order mark.
            File.WriteAllText(tmp, JsonConvert.SerializeObject(this, Formatting.None), new UTF8Encoding(false));
            if (File.Exists(file)) File.Replace(tmp, file, null);
            else File.Move(tmp, file);
        }
    }
}
