// GoogleDriveSyncEngine, which GoogleDriveService.Sync runs.
// A two-way sync of the local "My Files" tree with one Drive folder, decided per path by
// comparing the local tree, the Drive tree and the last synced state (SyncState, the BASE).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using NLog;

namespace EvteRo.Crm.QuanLyFile.GoogleDrive
{
    /// <summary>
    /// Runs one sync pass. It scans both sides and refuses a mass delete. It then handles folders,
    /// files and folder deletes in separate ordered passes, updating the shared SyncState as each
    /// action succeeds and saving it at the end. Paths are relative, use '/', and compare without
    /// case throughout.
    /// </summary>
    public class GoogleDriveSyncEngine
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// More deletes than this in one run need AllowMassDelete (the UI asks first).
        /// </summary>
        public const int MassDeleteThreshold = 20;

        /// <summary>
        /// Every remote read and write in the engine goes through this store.
        /// </summary>
        private readonly IDriveStore api;
        private readonly string localRoot;
        private readonly string rootId;
        /// <summary>
        /// The BASE: what each path looked like after the last sync. Changes are judged against it,
        /// and it is rewritten entry by entry as actions succeed.
        /// </summary>
        private readonly SyncState state;
        private readonly string stateFile;
        /// <summary>
        /// Downloads are written here as .part files before being moved into place.
        /// </summary>
        private readonly string tmpDir;
        private readonly IProgress<string> progress;
        private readonly CancellationToken ct;

        /// <summary>Paths the program must not change on this machine (the e-invoice folder).</summary>
        public Func<string, bool> IsProtected { get; set; }
        /// <summary>
        /// When false, Run throws SyncMassDeleteException before making any change if the planned
        /// deletes exceed MassDeleteThreshold.
        /// </summary>
        public bool AllowMassDelete { get; set; }

        /// <summary>
        /// Scan record of one local path. Size and Ticks (last write, UTC) are left at zero for
        /// folders.
        /// </summary>
        private class LocalItem { public bool IsFolder; public long Size; public long Ticks; }

        public GoogleDriveSyncEngine(IDriveStore api, string localRoot, string rootId, SyncState state, string stateFile,
                                     string tmpDir, IProgress<string> progress, CancellationToken ct)
        {
            this.api = api;
            this.localRoot = localRoot;
            this.rootId = rootId;
            this.state = state;
            this.stateFile = stateFile;
            this.tmpDir = tmpDir;
            this.progress = progress;
            this.ct = ct;
        }

        public SyncResult Run()
        {
            var result = new SyncResult();
            Report("Đang đọc thư mục trên máy...");
            var local = ScanLocal();
            ct.ThrowIfCancellationRequested();
            Report("Đang đọc Google Drive...");
            var remote = new Dictionary<string, DriveItem>(StringComparer.OrdinalIgnoreCase);
            // The root path "" maps to the Drive root id, which is where the ParentId recursion
            // ends.
            var folderIds = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { [""] = rootId };
            ScanRemote(rootId, "", remote, folderIds, result);
            ct.ThrowIfCancellationRequested();

            var paths = new HashSet<string>(local.Keys, StringComparer.OrdinalIgnoreCase);
            paths.UnionWith(remote.Keys);
            // The union includes paths now gone from both sides, so their base entries get
            // cleared.
            paths.UnionWith(state.Entries.Keys);

            // Deletes are counted before anything runs, so a mass delete stops the run untouched.
            int localDeletes = 0, remoteDeletes = 0;
            foreach (var p in paths)
            {
                local.TryGetValue(p, out var l);
                remote.TryGetValue(p, out var r);
                state.Entries.TryGetValue(p, out var b);
                // Only files with a base entry can count as deletions; a one-sided path with no
                // base is treated as new.
                if (b == null || b.IsFolder) continue;
                // These are the same tests SyncFile uses: unchanged here and gone from Drive means
                // a local delete. Protected paths are never deleted, so they are not counted.
                if (l != null && r == null && !LocalChanged(l, b) && !Protected(p)) localDeletes++;
                if (l == null && r != null && !RemoteChanged(r, b)) remoteDeletes++;
            }
            // Example: 15 local plus 6 remote deletes is 21, which is above 20. The run stops with
            // nothing touched and the state left unsaved.
            if (!AllowMassDelete && localDeletes + remoteDeletes > MassDeleteThreshold)
                throw new SyncMassDeleteException(localDeletes, remoteDeletes);

            // Parents before children when creating; children before parents when deleting.
            foreach (var p in paths.OrderBy(x => x.Count(c => c == '/')).ThenBy(x => x, StringComparer.OrdinalIgnoreCase).ToList())
            {
                // Paths are sorted by depth ('/' count), so "a" is handled before "a/b" and its id
                // is already in folderIds when the child is created.
                ct.ThrowIfCancellationRequested();
                local.TryGetValue(p, out var l);
                remote.TryGetValue(p, out var r);
                state.Entries.TryGetValue(p, out var b);
                // A path counts as a folder if either side says so, or, when it is gone from both
                // sides, if the base says so.
                bool folder = (l?.IsFolder ?? false) || (r?.IsFolder ?? false) || (l == null && r == null && b != null && b.IsFolder);
                if (!folder) continue;
                // An error is recorded for that path and the run continues; only cancellation ends
                // the run.
                try { SyncFolder(p, l, r, b, folderIds, result); }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex) { Fail(result, p, ex); }
            }
            foreach (var p in paths.OrderBy(x => x, StringComparer.OrdinalIgnoreCase).ToList())
            {
                // Files come after all folders, so every parent that exists on either side already
                // has an id in folderIds.
                ct.ThrowIfCancellationRequested();
                local.TryGetValue(p, out var l);
                remote.TryGetValue(p, out var r);
                state.Entries.TryGetValue(p, out var b);
                // This is the same folder test as in the folder pass, so each path goes to exactly
                // one of the two passes.
                if ((l != null && l.IsFolder) || (r != null && r.IsFolder) || (l == null && r == null && b != null && b.IsFolder)) continue;
                try { SyncFile(p, l, r, b, folderIds, result); }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex) { Fail(result, p, ex); }
            }
            // Folders deleted on one side go last, deepest first, once their files are gone.
            foreach (var p in paths.OrderByDescending(x => x.Count(c => c == '/')).ToList())
            {
                // Descending depth means "a/b" is tried before "a", so a parent can be found empty
                // once its child folder is removed. Only base folder entries go on to
                // DeleteFolderIfGone.
                local.TryGetValue(p, out var l);
                remote.TryGetValue(p, out var r);
                state.Entries.TryGetValue(p, out var b);
                if (b == null || !b.IsFolder) continue;
                try { DeleteFolderIfGone(p, l, r, b, result); }
                catch (Exception ex) { Fail(result, p, ex); }
            }

            // Reached only when no exception escaped the passes; failed paths are listed in
            // result.Errors.
            state.LastSyncUtc = DateTime.UtcNow;
            state.Save(stateFile);
            return result;
        }

        // =====================================================================
        // Thư mục
        // =====================================================================

        private void SyncFolder(string p, LocalItem l, DriveItem r, SyncEntry b, Dictionary<string, string> folderIds, SyncResult result)
        {
            // When the folder exists on both sides, the pair is recorded so later passes use the
            // Drive id. A local folder with a base but no Drive copy matches no branch here and is
            // left to DeleteFolderIfGone.
            if (l != null && r != null)
            {
                folderIds[p] = r.Id;
                state.Entries[p] = new SyncEntry { Path = p, IsFolder = true, DriveId = r.Id };
            }
            else if (l != null && b == null)
            {
                // Mới trên máy → tạo trên Drive.
                var parent = ParentId(p, folderIds);
                // FindFolder is tried first, so a folder of that name already under the parent is
                // reused rather than created twice.
                var created = api.FindFolder(NameOf(p), parent) ?? api.CreateFolder(NameOf(p), parent);
                folderIds[p] = created.Id;
                state.Entries[p] = new SyncEntry { Path = p, IsFolder = true, DriveId = created.Id };
                result.FoldersCreated++;
            }
            else if (r != null && b == null)
            {
                // Mới trên Drive → tạo trên máy.
                Directory.CreateDirectory(LocalPath(p));
                folderIds[p] = r.Id;
                state.Entries[p] = new SyncEntry { Path = p, IsFolder = true, DriveId = r.Id };
                result.FoldersCreated++;
            }
            else if (r != null)
            {
                // Still on Drive, gone here: its id stays known so the files under it can be placed.
                folderIds[p] = r.Id;
            }
        }

        private void DeleteFolderIfGone(string p, LocalItem l, DriveItem r, SyncEntry b, SyncResult result)
        {
            // Gone from both sides: only the base entry is left to drop.
            if (l == null && r == null)
            {
                state.Entries.Remove(p);
                return;
            }
            if (l != null && r == null)
            {
                // Xóa trên Drive → xóa thư mục trên máy nếu đã rỗng (file lạ còn lại thì giữ).
                var dir = LocalPath(p);
                // A protected folder keeps its base entry, so it is checked again on each run.
                if (Protected(p)) return;
                if (Directory.Exists(dir) && !Directory.EnumerateFileSystemEntries(dir).Any())
                {
                    Directory.Delete(dir);
                    result.DeletedLocal++;
                }
                // A folder kept because it still holds files keeps its base entry; the entry goes
                // only once the folder is gone.
                if (!Directory.Exists(dir)) state.Entries.Remove(p);
            }
            else if (l == null && r != null)
            {
                // Deleted here: trashed on Drive only once nothing under it is left there.
                bool conCon = state.Entries.Keys.Any(k => k.StartsWith(p + "/", StringComparison.OrdinalIgnoreCase));
                // Any base entry under "p/" means a child delete has not finished, so the folder
                // waits for a later run.
                if (conCon) return;
                var children = api.ListChildren(r.Id);
                // Anything still inside the Drive folder keeps it, including items the scan skips,
                // such as Docs files or duplicate names.
                if (children.Count > 0) return;
                // Both files and folders go to the Drive trash here rather than being deleted
                // outright.
                api.Trash(r.Id);
                state.Entries.Remove(p);
                result.DeletedRemote++;
            }
        }

        // =====================================================================
        // File
        // =====================================================================

        private void SyncFile(string p, LocalItem l, DriveItem r, SyncEntry b, Dictionary<string, string> folderIds, SyncResult result)
        {
            // The path is gone from both sides, so its base is dropped and it can no longer count
            // as a delete.
            if (l == null && r == null)
            {
                state.Entries.Remove(p);
                return;
            }
            if (l != null && r != null)
            {
                // With no base, both sides count as changed. Example: on a first sync where both
                // sides hold the same path with different content, the result is Conflict.
                bool lc = b == null || LocalChanged(l, b);
                bool rc = b == null || RemoteChanged(r, b);
                // On a first sync with matching size and MD5, only the base is recorded and
                // nothing is transferred.
                if (b == null && SameContent(p, l, r)) { Remember(p, r); return; }
                if (!lc && !rc) return;
                // Only the local side changed, so it is sent up as a new revision of the same
                // Drive file id.
                if (lc && !rc) { Upload(p, r.Id, folderIds); result.Uploaded++; return; }
                if (!lc && rc) { Download(p, r); result.Downloaded++; return; }
                Conflict(p, r, result);
                return;
            }
            if (l != null)
            {
                // A lone local file with an unchanged base means Drive deleted it. A protected
                // file is kept but loses its base, so the next run treats it as new and uploads
                // it.
                if (b != null && !LocalChanged(l, b))
                {
                    // Đã xóa trên Drive, bản trên máy không đổi → xóa trên máy.
                    if (Protected(p)) { state.Entries.Remove(p); return; }
                    File.Delete(LocalPath(p));
                    state.Entries.Remove(p);
                    result.DeletedLocal++;
                    return;
                }
                // Mới, hoặc sửa trên máy sau khi Drive xóa: bản trên máy thắng.
                Upload(p, null, folderIds);
                result.Uploaded++;
                return;
            }
            // A lone Drive file with an unchanged base means it was deleted here, so it is trashed
            // on Drive.
            if (b != null && !RemoteChanged(r, b))
            {
                // Đã xóa trên máy, bản trên Drive không đổi → xóa trên Drive.
                api.Trash(r.Id);
                state.Entries.Remove(p);
                result.DeletedRemote++;
                return;
            }
            // A new or changed Drive file is not written into a protected path. No base is
            // recorded, so the file is checked again on each run.
            if (Protected(p)) return;
            Download(p, r);
            result.Downloaded++;
        }

        /// <summary>
        /// Both sides changed: the local copy is kept under a new name (sent up next run) and the
        /// Drive copy takes the original name.
        /// </summary>
        private void Conflict(string p, DriveItem r, SyncResult result)
        {
            var path = LocalPath(p);
            if (Protected(p))
            {
                result.Warnings.Add(p + ": khác với Google Drive nhưng nằm trong thư mục chỉ đọc, giữ bản trên máy.");
                return;
            }
            var dir = Path.GetDirectoryName(path);
            // The copy stays in the same folder, named with " (xung đột ", the local time as
            // yyyyMMdd-HHmm and ")" placed before the extension.
            var copy = Path.Combine(dir, Path.GetFileNameWithoutExtension(path) + " (xung đột " + DateTime.Now.ToString("yyyyMMdd-HHmm") + ")" + Path.GetExtension(path));
            // The local copy is moved aside first so Download can write the original name.
            File.Move(path, copy);
            Download(p, r);
            result.Conflicts++;
            result.Warnings.Add(p + ": sửa ở cả hai nơi, bản trên máy lưu thành " + Path.GetFileName(copy) + ".");
        }

        private void Upload(string p, string fileId, Dictionary<string, string> folderIds)
        {
            Report("Tải lên " + p);
            var path = LocalPath(p);
            // A null fileId means there is no Drive file yet, so it is uploaded as new under its
            // parent, and any missing parent folders are created on the way.
            var item = fileId == null
                ? api.UploadNew(path, NameOf(p), ParentId(p, folderIds))
                : api.UploadUpdate(fileId, path);
            // The base is recorded from the item Drive returns, so the stored remote MD5, size and
            // time match Drive.
            Remember(p, item);
        }

        private void Download(string p, DriveItem r)
        {
            Report("Tải về " + p);
            var path = LocalPath(p);
            Directory.CreateDirectory(tmpDir);
            // The file lands in the temp folder first, so a broken transfer never replaces a good copy.
            var tmp = Path.Combine(tmpDir, Guid.NewGuid().ToString("N") + ".part");
            try
            {
                api.Download(r.Id, tmp);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                // File.Move does not overwrite, so the old copy is removed just before the move.
                if (File.Exists(path)) File.Delete(path);
                File.Move(tmp, path);
                // The local write time is set to Drive's. Remember then reads it back as
                // LocalTicks, so the next scan sees no local change.
                if (r.ModifiedUtc > DateTime.MinValue) File.SetLastWriteTimeUtc(path, r.ModifiedUtc);
            }
            finally
            {
                // On failure the .part file is removed here; after a successful move it no longer
                // exists.
                if (File.Exists(tmp)) File.Delete(tmp);
            }
            // Reached only on success, because an exception from the try skips this line.
            Remember(p, r);
        }

        /// <summary>Ghi lại trạng thái đã đồng bộ của một file (cả hai phía như hiện tại).</summary>
        private void Remember(string p, DriveItem r)
        {
            // Reads the local file as it is now; a missing file gives zero size and ticks. A null
            // r records no Drive id and zero remote values.
            var fi = new FileInfo(LocalPath(p));
            state.Entries[p] = new SyncEntry
            {
                Path = p,
                IsFolder = false,
                DriveId = r?.Id,
                LocalSize = fi.Exists ? fi.Length : 0,
                LocalTicks = fi.Exists ? fi.LastWriteTimeUtc.Ticks : 0,
                RemoteMd5 = r?.Md5,
                RemoteSize = r?.Size ?? 0,
                RemoteTicks = r?.ModifiedUtc.Ticks ?? 0
            };
        }

        private static bool LocalChanged(LocalItem l, SyncEntry b)
        {
            // Any difference in length or last-write ticks counts as a change; the file's content
            // is never read.
            return l.Size != b.LocalSize || l.Ticks != b.LocalTicks;
        }

        private static bool RemoteChanged(DriveItem r, SyncEntry b)
        {
            // MD5 decides when both sides have one; otherwise size plus modified time decide.
            // Example: base MD5 "ab" and Drive "AB" match ignoring case, so the file counts as
            // unchanged.
            if (!string.IsNullOrEmpty(r.Md5) && !string.IsNullOrEmpty(b.RemoteMd5))
                return !string.Equals(r.Md5, b.RemoteMd5, StringComparison.OrdinalIgnoreCase);
            return r.Size != b.RemoteSize || r.ModifiedUtc.Ticks != b.RemoteTicks;
        }

        /// <summary>First sync of a path present on both sides: same size and same MD5 count as one file.</summary>
        private bool SameContent(string p, LocalItem l, DriveItem r)
        {
            // Sizes are compared first, so the file is hashed only when a match is possible. No
            // Drive MD5 means no match.
            if (l.Size != r.Size || string.IsNullOrEmpty(r.Md5)) return false;
            using (var md5 = MD5.Create())
            using (var fs = File.OpenRead(LocalPath(p)))
            {
                // The hash is turned into hex without dashes, then compared with Drive's MD5
                // ignoring case.
                var hex = BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", "");
                return string.Equals(hex, r.Md5, StringComparison.OrdinalIgnoreCase);
            }
        }

        // =====================================================================
        // Quét
        // =====================================================================

        private Dictionary<string, LocalItem> ScanLocal()
        {
            var map = new Dictionary<string, LocalItem>(StringComparer.OrdinalIgnoreCase);
            // A missing root gives an empty map. With a base present, every file then reads as
            // deleted locally, which the mass-delete check caps.
            if (!Directory.Exists(localRoot)) return map;
            foreach (var d in Directory.EnumerateDirectories(localRoot, "*", SearchOption.AllDirectories))
                map[Relative(d)] = new LocalItem { IsFolder = true };
            foreach (var f in Directory.EnumerateFiles(localRoot, "*", SearchOption.AllDirectories))
            {
                var fi = new FileInfo(f);
                // Hidden and system files (desktop.ini, thumbs.db…) stay on this machine.
                if ((fi.Attributes & (FileAttributes.Hidden | FileAttributes.System)) != 0) continue;
                map[Relative(f)] = new LocalItem { Size = fi.Length, Ticks = fi.LastWriteTimeUtc.Ticks };
            }
            return map;
        }

        private void ScanRemote(string folderId, string prefix, Dictionary<string, DriveItem> map, Dictionary<string, string> folderIds, SyncResult result)
        {
            foreach (var item in api.ListChildren(folderId))
            {
                ct.ThrowIfCancellationRequested();
                // Each path is built from Drive names under the parent's path; children of the
                // root have no prefix.
                var p = prefix.Length == 0 ? item.Name : prefix + "/" + item.Name;
                if (item.IsGoogleNative)
                {
                    // Docs/Sheets have no file content to bring down.
                    continue;
                }
                // Drive allows equal names in one folder. The first one listed keeps the path, and
                // later ones are left out together with their subtrees.
                if (map.ContainsKey(p))
                {
                    result.Warnings.Add(p + ": trùng tên trên Google Drive, chỉ đồng bộ mục đầu tiên.");
                    continue;
                }
                map[p] = item;
                if (item.IsFolder)
                {
                    folderIds[p] = item.Id;
                    // Depth-first recursion makes one ListChildren call per folder.
                    ScanRemote(item.Id, p, map, folderIds, result);
                }
            }
        }

        // =====================================================================
        // Tiện ích
        // =====================================================================

        private string Relative(string full)
        {
            // Cuts off the root prefix and leading separators, then switches to '/'. Example: root
            // C:\Data and C:\Data\A\b.txt give "A/b.txt".
            var rel = full.Substring(localRoot.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return rel.Replace(Path.DirectorySeparatorChar, '/').Replace(Path.AltDirectorySeparatorChar, '/');
        }

        private string LocalPath(string p)
        {
            // The reverse of Relative: "A/b.txt" becomes the root joined with A\b.txt.
            return Path.Combine(localRoot, p.Replace('/', Path.DirectorySeparatorChar));
        }

        private static string NameOf(string p)
        {
            int i = p.LastIndexOf('/');
            // Takes the last segment: "a/b/c.txt" gives "c.txt", and a path with no '/' is its own
            // name.
            return i < 0 ? p : p.Substring(i + 1);
        }

        private string ParentId(string p, Dictionary<string, string> folderIds)
        {
            int i = p.LastIndexOf('/');
            var parent = i < 0 ? "" : p.Substring(0, i);
            // Example: for "a/b/c.txt" with "a/b" unknown, it first resolves "a" (down to root
            // ""), then finds or creates "b" there and records it in folderIds and the state.
            if (folderIds.TryGetValue(parent, out var id)) return id;
            // A parent not yet on Drive is made on the way (a folder created during this run).
            var pid = ParentId(parent, folderIds);
            var created = api.FindFolder(NameOf(parent), pid) ?? api.CreateFolder(NameOf(parent), pid);
            folderIds[parent] = created.Id;
            state.Entries[parent] = new SyncEntry { Path = parent, IsFolder = true, DriveId = created.Id };
            return created.Id;
        }

        private bool Protected(string p)
        {
            // With no IsProtected set, nothing is protected. The callback receives the full local
            // path.
            return IsProtected != null && IsProtected(LocalPath(p));
        }

        private void Report(string msg)
        {
            progress?.Report(msg);
        }

        private static void Fail(SyncResult result, string p, Exception ex)
        {
            // The error is logged and collected; the caller has already caught it and goes on with
            // the next path.
            log.Warn("Đồng bộ " + p + " lỗi: " + ex.Message);
            result.Errors.Add(p + ": " + ex.Message);
        }
    }
}
