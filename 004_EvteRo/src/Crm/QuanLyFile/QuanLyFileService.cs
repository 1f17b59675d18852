/*
 * Implements a file manager over one root folder under the application path: it lists, creates,
 * renames, recycles, imports and exports entries, and adds preview and display helpers. Two
 * read-only virtual folders use "::" keys instead of disk paths. They map to image directories
 * outside the root, and their files are labelled with names looked up by file name. Every write
 * goes through EnsureWritable, which requires the path to be inside the root and outside the
 * e-invoice subfolder; reads go through EnsureReadable, which also admits the contents of the two
 * image directories. Image types are detected from header bytes, so images with a missing or wrong
 * extension can still be classified, opened and exported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using PrineVo;
using FontAwesome.Sharp;
using Microsoft.VisualBasic.FileIO;
using NLog;

namespace EvteRo.Crm.QuanLyFile
{
    /// <summary>
    /// Lõi của module "Quản lý file": duyệt thư mục gốc
    /// "<AppPath>\My Files" (dùng chung cho cả Win-1 và Win-2), CRUD, import/export,
    /// nhận dạng ảnh theo header và liệt kê ảnh hàng hóa/khách hàng dạng thư mục ngầm.
    /// </summary>
    public static class QuanLyFileService
    {
        /// <summary>
        /// Receives warnings from name lookup, subfolder reads and e-invoice overwrites, and debug
        /// messages from header sniffing and thumbnail loading.
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>Tên thư mục gốc, đặt trong AppPath để Win-1/Win-2 trỏ chung.</summary>
        public const string RootFolderName = "My Files";

        /// <summary>Thư mục ngầm chỉ-đọc gom ảnh hàng hóa; hiển thị như thư mục thường.</summary>
        public const string VirtualHangHoa = "::HangHoa";
        /// <summary>Thư mục ngầm chỉ-đọc gom ảnh khách hàng; hiển thị như thư mục thường.</summary>
        public const string VirtualKhachHang = "::KhachHang";

        /// <summary>Thư mục HĐĐT (auto-import "Hóa đơn điện tử") – không xóa/đổi tên/ghi đè/tải lên.</summary>
        public const string HoaDonDienTuFolderName = "Hóa đơn điện tử";

        /// <summary>
        /// Thrown by EnsureWritable when the target is the e-invoice folder or lies inside it.
        /// </summary>
        public const string ReadOnlyMessage =
            "Thư mục \"Hàng hóa\", \"Khách hàng\" và \"Hóa đơn điện tử\" là thư mục hệ thống: không được sửa, xóa hay tải lên.";

        /// <summary>Thư mục ảnh hàng hóa.</summary>
        public static string HangHoaDir => Path.Combine(ThamSoHeThong.LocalImageRoot, "Items");
        /// <summary>Thư mục ảnh khách hàng.</summary>
        public static string KhachHangDir => Path.Combine(ThamSoHeThong.LocalImageRoot, "Customers");
        /// <summary>Thư mục HĐĐT, nằm trong My Files.</summary>
        public static string HoaDonDienTuDir => Path.Combine(RootPath, HoaDonDienTuFolderName);

        /// <summary>Đường dẫn là thư mục HĐĐT hoặc nằm bên trong nó.</summary>
        public static bool IsProtected(string path)
        {
            // Virtual keys are filtered out first so they are never resolved as disk paths. The
            // test is inclusive, so the e-invoice folder itself is protected as well as everything
            // below it.
            return !string.IsNullOrEmpty(path) && !IsVirtualFolder(path) && IsSameOrChild(path, HoaDonDienTuDir);
        }

        /// <summary>Thư mục đang duyệt có bị cấm ghi hay không (thư mục ngầm ::, hoặc HĐĐT).</summary>
        public static bool IsReadOnlyFolder(string path) { return IsVirtualFolder(path) || IsProtected(path); }

        /// <summary>Chỉ được ghi trong My Files và ngoài thư mục HĐĐT.</summary>
        private static void EnsureWritable(string path)
        {
            // The root check runs first, so a path outside My Files fails with the outside-root
            // message even if it would also count as protected.
            EnsureInsideRoot(path);
            if (IsProtected(path)) throw new InvalidOperationException(ReadOnlyMessage);
        }

        /// <summary>Thư mục giả tạo động: không tồn tại trên đĩa, không Create/Rename/Delete/Move/Import.</summary>
        public static bool IsVirtualFolder(string path)
        {
            // This is an exact ordinal match on the two keys. Real files inside the image
            // directories are not virtual.
            return path == VirtualHangHoa || path == VirtualKhachHang;
        }

        public static string VirtualFolderName(string path)
        {
            // Returns an empty string for any other path. DisplayPath and VirtualFolders use the
            // result as the visible folder name.
            return path == VirtualHangHoa ? "Hàng hóa" : path == VirtualKhachHang ? "Khách hàng" : "";
        }

        /// <summary>Thư mục đĩa thật mà thư mục giả tạo ánh xạ sang.</summary>
        private static string VirtualFolderDir(string path)
        {
            // Any input other than VirtualHangHoa maps to the customer directory, so callers must
            // pass one of the two keys.
            return path == VirtualHangHoa ? HangHoaDir : KhachHangDir;
        }

        /// <summary>
        /// Được quyền ĐỌC: mọi thứ trong My Files, cộng nội dung hai thư mục ảnh "Hàng hóa"/"Khách hàng"
        /// (nằm dưới LocalImageRoot, ngoài My Files). Chặn đi lên khỏi My Files.
        /// </summary>
        public static bool IsReadable(string path)
        {
            // IsUnder is strict, so only the contents of the image directories are readable and
            // not the directories themselves. For example, HangHoaDir\A01 passes while HangHoaDir
            // alone is rejected.
            return IsInsideRoot(path) || IsUnder(path, HangHoaDir) || IsUnder(path, KhachHangDir);
        }

        public static void EnsureReadable(string path)
        {
            if (!IsReadable(path)) throw new InvalidOperationException("Đường dẫn nằm ngoài thư mục My Files: " + path);
        }

        /// <summary>
        /// Tests for a strict descendant of dir. Virtual keys and empty paths are never under
        /// anything.
        /// </summary>
        private static bool IsUnder(string path, string dir)
        {
            if (string.IsNullOrEmpty(path) || IsVirtualFolder(path)) return false;
            // Trailing separators are trimmed on both sides so that "C:\x\" and "C:\x" compare
            // equal before the separator is appended again.
            string d = Path.GetFullPath(dir).TrimEnd(Path.DirectorySeparatorChar);
            string p = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar);
            // Requiring the separator stops a sibling that shares a prefix from matching, such as
            // "Items2" against "Items".
            return p.StartsWith(d + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Thư mục cục bộ cố định để Win-1 và Win-2 thấy cùng một thư mục.</summary>
        public static string RootPath => Path.Combine(TypeLoader.AppPath, RootFolderName);

        /// <summary>Tạo thư mục gốc nếu chưa có, đảm bảo thư mục HDDT tồn tại trong đó.</summary>
        public static string EnsureRoot()
        {
            // Returns the root path, creating the root and its e-invoice folder first if they are
            // missing.
            string root = RootPath;
            if (!Directory.Exists(root)) Directory.CreateDirectory(root);
            // CreateDirectory does nothing when the folder exists, so this call also restores the
            // e-invoice folder if it was deleted outside the program.
            Directory.CreateDirectory(HoaDonDienTuDir);
            return root;
        }

        /// <summary>Định danh: thư mục/đường dẫn phải nằm trong thư mục gốc (chống hack đường dẫn).</summary>
        public static bool IsInsideRoot(string path)
        {
            // GetFullPath resolves ".." segments before the comparison. With root "C:\App\My
            // Files", "C:\App\My Files\..\x" resolves to "C:\App\x" and is rejected.
            if (string.IsNullOrEmpty(path) || IsVirtualFolder(path)) return false;
            string root = Path.GetFullPath(RootPath).TrimEnd(Path.DirectorySeparatorChar);
            string p = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar);
            // The root itself counts as inside, and so does any descendant. A sibling such as "My
            // Files2" fails because a separator must follow the root.
            return string.Equals(p, root, StringComparison.OrdinalIgnoreCase)
                   || p.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        public static void EnsureInsideRoot(string path)
        {
            if (!IsInsideRoot(path)) throw new InvalidOperationException("Đường dẫn nằm ngoài thư mục My Files: " + path);
        }

        public static bool IsRoot(string path)
        {
            // Uses the same normalisation as IsInsideRoot, so a trailing separator or a difference
            // in letter case still matches the root.
            if (string.IsNullOrEmpty(path) || IsVirtualFolder(path)) return false;
            return string.Equals(Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar),
                                 Path.GetFullPath(RootPath).TrimEnd(Path.DirectorySeparatorChar),
                                 StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Đường dẫn hiển thị đẹp: bắt đầu từ "My Files" thay vì ổ đĩa/AppPath.</summary>
        public static string DisplayPath(string path)
        {
            // A virtual key shows as if it were a child of the root, for example "My Files\Hàng
            // hóa".
            if (IsVirtualFolder(path)) return RootFolderName + Path.DirectorySeparatorChar + VirtualFolderName(path);
            if (IsRoot(path)) return RootFolderName;
            string r = Path.GetFullPath(RootPath).TrimEnd(Path.DirectorySeparatorChar);
            // Replaces the resolved root prefix with the folder name, so "C:\App\My
            // Files\Docs\a.txt" becomes "My Files\Docs\a.txt". This relies on the path being
            // inside the root, because it cuts off exactly the root's length.
            return RootFolderName + Path.GetFullPath(path).Substring(r.Length);
        }

        public static List<FileEntry> VirtualFolders()
        {
            // Builds one entry per key. Modified and Created both come from the directory's last
            // write time. A missing directory gives a count of 0 and DateTime.MinValue.
            return new[] { VirtualHangHoa, VirtualKhachHang }.Select(p => new FileEntry
            {
                Name = VirtualFolderName(p), FullPath = p, IsFolder = true, ReadOnly = true,
                ItemCount = CountFiles(VirtualFolderDir(p)), Modified = SafeLastWrite(VirtualFolderDir(p)),
                Created = SafeLastWrite(VirtualFolderDir(p)), Kind = FileKind.Folder
            }).ToList();
        }

        static int CountFiles(string dir)
        {
            // Counts only non-hidden files directly inside dir, not subfolders and not
            // recursively. Access or IO errors count as 0.
            try { return Directory.Exists(dir) ? new DirectoryInfo(dir).EnumerateFiles().Count(f => !IsHidden(f)) : 0; }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) { return 0; }
        }

        static DateTime SafeLastWrite(string dir)
        {
            return Directory.Exists(dir) ? Directory.GetLastWriteTime(dir) : DateTime.MinValue;
        }

        // Liệt kê file ảnh hàng hóa/khách hàng, kèm tên tra theo mã (tên file).
        static List<FileEntry> ListVirtual(string folder)
        {
            // Enumerates the mapped image directory, looks up a display name for every file in one
            // repository call, and returns entries sorted by their final name.
            var list = new List<FileEntry>();
            var di = new DirectoryInfo(VirtualFolderDir(folder));
            if (!di.Exists) return list;

            var files = di.EnumerateFiles().Where(f => !IsHidden(f)).ToList();
            // The whole file name, including any extension, is the code passed to the repository
            // and used as the dictionary key.
            var codes = files.Select(f => f.Name).ToList();
            Dictionary<string, string> tenByCode;
            try
            {
                tenByCode = folder == VirtualHangHoa ? QuanLyFileRepository.TenHangHoa(codes)
                                                     : QuanLyFileRepository.TenKhachHang(codes);
            }
            catch (Exception ex)
            {
                // If the lookup fails, the listing still succeeds and shows bare codes, because
                // the fallback dictionary is empty.
                log.Warn($"Không tra được tên cho thư mục {folder}: " + ex);
                tenByCode = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            }

            foreach (FileInfo f in files)
            {
                string code = f.Name;
                string ten;
                // Header sniffing runs before the extension check, so an extensionless image still
                // counts as Image. This opens every listed file once.
                FileKind kind = !string.IsNullOrEmpty(SniffExtension(f.FullName)) ? FileKind.Image : KindOf(f.Extension);
                // The name becomes "code - name" when a non-blank name is found, for example "A01
                // - Áo sơ mi". Otherwise it is the code alone.
                list.Add(new FileEntry
                {
                    Name = tenByCode.TryGetValue(code, out ten) && !string.IsNullOrWhiteSpace(ten) ? code + " - " + ten : code,
                    FullPath = f.FullName,
                    IsFolder = false,
                    ReadOnly = true,
                    Code = code,
                    Size = f.Length,
                    Modified = f.LastWriteTime,
                    Created = f.CreationTime,
                    Kind = kind,
                    TypeLabel = kind == FileKind.Image ? (folder == VirtualHangHoa ? "Ảnh hàng hóa" : "Ảnh khách hàng") : null
                });
            }
            // Entries are sorted by the final display name, so files whose names were found sort
            // among the plain codes by their code prefix.
            return list.OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
        }

        /// <summary>Thư mục trước, file sau, tên A→Z.</summary>
        public static List<FileEntry> List(string folder)
        {
            // Virtual keys bypass EnsureInsideRoot, which would reject them because IsInsideRoot
            // returns false for keys.
            if (IsVirtualFolder(folder)) return ListVirtual(folder);
            EnsureInsideRoot(folder);
            var list = new List<FileEntry>();
            var di = new DirectoryInfo(folder);
            // A folder that does not exist yields an empty list rather than an exception.
            if (!di.Exists) return list;

            // Only the root listing gets the two virtual folders. The e-invoice folder is
            // recreated before enumeration so that it always appears there.
            if (IsRoot(folder))
            {
                list.AddRange(VirtualFolders());
                Directory.CreateDirectory(HoaDonDienTuDir);
            }

            // Hidden or system subfolders are skipped. ReadOnly is set only for the e-invoice
            // folder and folders inside it.
            foreach (DirectoryInfo sub in di.EnumerateDirectories())
            {
                if (IsHidden(sub)) continue;
                list.Add(new FileEntry
                {
                    Name = sub.Name,
                    FullPath = sub.FullName,
                    IsFolder = true,
                    ReadOnly = IsProtected(sub.FullName),
                    ItemCount = CountItems(sub.FullName),
                    Modified = sub.LastWriteTime,
                    Created = sub.CreationTime,
                    Kind = FileKind.Folder
                });
            }
            foreach (FileInfo f in di.EnumerateFiles())
            {
                if (IsHidden(f)) continue;
                // Unlike ListVirtual, the kind here comes from the extension alone, without
                // reading the file header.
                FileKind kind = KindOf(f.Extension);
                bool protectedFile = IsProtected(f.FullName);
                list.Add(new FileEntry
                {
                    Name = f.Name,
                    FullPath = f.FullName,
                    IsFolder = false,
                    ReadOnly = protectedFile,
                    Size = f.Length,
                    Modified = f.LastWriteTime,
                    Created = f.CreationTime,
                    Kind = kind,
                    TypeLabel = protectedFile && kind == FileKind.Pdf ? "Hóa đơn điện tử (PDF)" : null
                });
            }
            // Mục chỉ-đọc lên đầu, trong đó thư mục ngầm trước; kế đến thư mục trước file, A→Z.
            return list.OrderByDescending(x => x.ReadOnly)
                       .ThenByDescending(x => IsVirtualFolder(x.FullPath))
                       .ThenByDescending(x => x.IsFolder)
                       .ThenBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase)
                       .ToList();
        }

        /// <summary>Thư mục con trực tiếp (bỏ qua con bị ẩn/hệ thống); nếu mẹ thường thì đưa HDDT lên đầu.</summary>
        public static List<DirectoryInfo> SubFolders(string folder)
        {
            // At the root the e-invoice folder sorts first, because the sort key is true only for
            // a protected child of an unprotected parent. Inside that folder every child is
            // protected, so the key is false for all of them and the order is plain A→Z.
            try
            {
                // ToList forces enumeration inside the try block, so errors raised while
                // enumerating are also caught and give an empty list.
                return new DirectoryInfo(folder).EnumerateDirectories()
                    .Where(d => !IsHidden(d))
                    .OrderByDescending(d => IsProtected(d.FullName) && !IsProtected(folder))
                    .ThenBy(d => d.Name, StringComparer.CurrentCultureIgnoreCase)
                    .ToList();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                log.Warn($"Không đọc được thư mục con của {folder}: " + ex);
                return new List<DirectoryInfo>();
            }
        }

        /// <summary>Số mục con trực tiếp, bỏ qua file/thư mục ẩn hoặc hệ thống.</summary>
        public static int CountItems(string folder)
        {
            // Counts direct files and folders together, excluding hidden and system entries. IO or
            // access errors count as 0.
            try
            {
                var dir = new DirectoryInfo(folder);
                return dir.EnumerateFileSystemInfos().Count(x => !IsHidden(x));
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) { return 0; }
        }

        /// <summary>Có thư mục con không ẩn; dừng ở mục con đầu tiên.</summary>
        public static bool HasSubFolder(string folder)
        {
            // Any stops enumerating at the first visible folder. IO or access errors report false.
            try { return new DirectoryInfo(folder).EnumerateDirectories().Any(d => !IsHidden(d)); }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) { return false; }
        }

        static bool IsHidden(FileSystemInfo info)
        {
            // Either the Hidden attribute or the System attribute alone is enough to hide an
            // entry.
            return (info.Attributes & (FileAttributes.Hidden | FileAttributes.System)) != 0;
        }

        /// <summary>
        /// Returns null when the name is valid, otherwise a user message. Checks run in order:
        /// blank, invalid characters, "." or "..", and a trailing dot or space. Leading spaces
        /// pass, for example " a", because CreateFolder and Rename trim the name before using it.
        /// </summary>
        public static string ValidateName(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) return "Tên không được để trống.";
            if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) return "Tên không được chứa các ký tự \\ / : * ? \" < > |";
            if (name.Trim() == "." || name.Trim() == "..") return "Tên không hợp lệ.";
            if (name.EndsWith(".") || name.EndsWith(" ")) return "Tên không được kết thúc bằng dấu chấm hoặc khoảng trắng.";
            return null;
        }

        public static string CreateFolder(string parent, string name)
        {
            // The parent must be writable, which rules out the e-invoice folder and everything
            // outside the root.
            EnsureWritable(parent);
            string target = Path.Combine(parent, name.Trim());
            // The combined target is checked again because Path.Combine returns the name alone
            // when the name is rooted, which can point outside the parent.
            EnsureInsideRoot(target);
            // A file and a folder with the same name collide. Only the new name's existence is
            // checked, with no lock, before the folder is created.
            if (Directory.Exists(target) || File.Exists(target))
                throw new IOException("Đã có thư mục hoặc file tên \"" + name.Trim() + "\".");
            Directory.CreateDirectory(target);
            return target;
        }

        public static string Rename(string path, string newName)
        {
            // The protected check covers the entry being renamed. The new name is only checked for
            // lying inside the root.
            EnsureWritable(path);
            if (IsRoot(path)) throw new InvalidOperationException("Không đổi tên được thư mục gốc.");
            // The new name stays in the same parent folder, so Rename never moves an entry to
            // another folder.
            string parent = Path.GetDirectoryName(path);
            string target = Path.Combine(parent, newName.Trim());
            EnsureInsideRoot(target);
            // An identical name returns immediately without touching the disk.
            if (string.Equals(path, target, StringComparison.Ordinal)) return path;

            // Chỉ đổi hoa/thường: thư mục được chuyển hai bước qua một tên tạm.
            bool caseOnly = string.Equals(path, target, StringComparison.OrdinalIgnoreCase);
            // A case-only change of the same entry matches itself on a case-insensitive disk, so
            // the name-collision check is skipped for it.
            if (!caseOnly && (Directory.Exists(target) || File.Exists(target)))
                throw new IOException("Đã có thư mục hoặc file tên \"" + newName.Trim() + "\".");
            if (Directory.Exists(path))
            {
                if (caseOnly)
                {
                    // A folder is first moved to a unique temporary sibling and then to the
                    // target, for example "Docs" → "Docs~1a2b3c" → "docs". A case-only rename of a
                    // file goes straight through File.Move.
                    string temp = path + "~" + Guid.NewGuid().ToString("N").Substring(0, 6);
                    Directory.Move(path, temp);
                    Directory.Move(temp, target);
                }
                else Directory.Move(path, target);
            }
            else File.Move(path, target);
            return target;
        }

        /// <summary>Xóa vào Recycle Bin (có thể khôi phục từ Explorer).</summary>
        public static void DeleteToRecycleBin(IEnumerable<string> paths)
        {
            // Paths are processed one at a time. If a later path throws, the earlier ones have
            // already been recycled. Paths that no longer exist are skipped silently.
            foreach (string path in paths)
            {
                EnsureWritable(path);
                if (IsRoot(path)) throw new InvalidOperationException("Không xóa được thư mục gốc.");
                // OnlyErrorDialogs means the shell shows a dialog only when an error occurs.
                // Progress and confirmation dialogs are suppressed.
                if (Directory.Exists(path)) FileSystem.DeleteDirectory(path, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                else if (File.Exists(path)) FileSystem.DeleteFile(path, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
            }
        }

        /// <summary>Chép (không di chuyển) file/thư mục từ ngoài vào folder hiện tại, tự chọn tên mới nếu trùng.</summary>
        public static List<string> Import(IEnumerable<string> sources, string destFolder)
        {
            // The destination is checked once. Sources may come from anywhere, and they are copied
            // rather than moved.
            EnsureWritable(destFolder);
            var copied = new List<string>();
            foreach (string src in sources)
            {
                string full = Path.GetFullPath(src);
                // Rejects copying a folder into itself or one of its descendants, such as "My
                // Files\A" into "My Files\A\B". CopyDirectory would otherwise keep descending into
                // the copy it is creating.
                if (Directory.Exists(full) && IsInsideRoot(destFolder) && IsSameOrChild(destFolder, full))
                    throw new InvalidOperationException("Không chép được thư mục vào chính nó: " + full);
                copied.Add(CopyItem(full, destFolder));
            }
            return copied;
        }

        /// <summary>Chép file/thư mục ra ngoài; nguồn phải đọc được (My Files hoặc thư mục ảnh).</summary>
        public static List<string> Export(IEnumerable<string> sources, string destFolder)
        {
            // The destination folder is not checked. If a source fails midway, the copies made
            // before it are kept.
            var copied = new List<string>();
            foreach (string src in sources)
            {
                EnsureReadable(src);
                copied.Add(CopyItem(src, destFolder));
            }
            return copied;
        }

        /// <summary>Xuất một file ra đường dẫn đích, ghi đè nếu đã có.</summary>
        public static void ExportFile(string source, string destFile)
        {
            // Overwrites destFile if it exists. The name is used exactly as given, without adding
            // a sniffed extension.
            EnsureReadable(source);
            File.Copy(source, destFile, true);
        }

        /// <summary>Tên file khi xuất: gắn đuôi ảnh thật nếu file thiếu hoặc sai đuôi.</summary>
        public static string ExportFileName(string path)
        {
            // The sniffed extension is appended, not substituted. An extensionless PNG "A01"
            // becomes "A01.png". In the image directories a PNG named "A01.jpg" becomes
            // "A01.jpg.png".
            string sourceName = Path.GetFileName(path);
            return NeedsSniffedExtension(path) ? sourceName + SniffExtension(path) : sourceName;
        }

        static bool NeedsSniffedExtension(string path)
        {
            string ext = Path.GetExtension(path);
            bool virtualEntry = IsUnder(path, HangHoaDir) || IsUnder(path, KhachHangDir);
            // Inside My Files any existing extension is kept, so only extensionless files are
            // sniffed there. In the image directories every file is sniffed.
            if (!string.IsNullOrEmpty(ext) && !virtualEntry) return false;

            string actual = SniffExtension(path);
            if (string.IsNullOrEmpty(actual)) return false;
            // No change is needed when the extensions match case-insensitively, or when ".jpeg" is
            // already used for a JPEG.
            return !string.Equals(ext, actual, StringComparison.OrdinalIgnoreCase)
                && !(actual == ".jpg" && string.Equals(ext, ".jpeg", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>File ảnh thiếu đuôi vẫn mở được: chép ra thư mục tạm với đúng đuôi thật.</summary>
        public static string OpenablePath(string path)
        {
            EnsureReadable(path);
            // Folders and files that need no extension fix open in place.
            if (Directory.Exists(path) || !NeedsSniffedExtension(path)) return path;

            string ext = SniffExtension(path);
            string temp = Path.Combine(Path.GetTempPath(), "AdalineQuanLyFile");
            Directory.CreateDirectory(temp);
            // Other files are copied into a shared temp subfolder with the sniffed extension
            // appended. A later file with the same name overwrites this copy, even if it comes
            // from a different folder.
            string openPath = Path.Combine(temp, Path.GetFileName(path) + ext);
            File.Copy(path, openPath, true);
            return openPath;
        }

        /// <summary>Nhận dạng ảnh theo byte header; trả "" nếu không nhận ra.</summary>
        public static string SniffExtension(string path)
        {
            try
            {
                // At most 8 bytes are read, and only the first four are compared. FileShare lets
                // this read succeed while another process has the file open for writing or
                // deleting.
                byte[] header = new byte[8];
                int read;
                using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                    read = fs.Read(header, 0, header.Length);

                // Each test first requires that enough bytes were read for its signature, so a
                // file shorter than four bytes can only match the three-byte or two-byte tests.
                if (read >= 4 && header[0] == 0x89 && header[1] == 0x50 && header[2] == 0x4E && header[3] == 0x47)
                    return ".png";
                if (read >= 3 && header[0] == 0xFF && header[1] == 0xD8 && header[2] == 0xFF)
                    return ".jpg";
                if (read >= 4 && header[0] == 0x47 && header[1] == 0x49 && header[2] == 0x46 && header[3] == 0x38)
                    return ".gif";
                if (read >= 2 && header[0] == 0x42 && header[1] == 0x4D)
                    return ".bmp";
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                // Unreadable files, including directories passed as paths, are logged at debug
                // level and treated as unrecognised.
                log.Debug($"Không đọc được đầu file {path}: " + ex);
            }
            return "";
        }

        public static string SaveEInvoiceFile(string fileName, byte[] content, DateTime invDate)
        {
            // Rejects null or empty content before any folder is created.
            if (content == null || content.Length == 0) throw new ArgumentException("File hóa đơn rỗng.");
            // Each invalid file-name character becomes an underscore, so "HD:01/A.pdf" becomes
            // "HD_01_A.pdf". The result is then trimmed.
            string safeName = string.Join("_", (fileName ?? "").Split(Path.GetInvalidFileNameChars())).Trim();
            // A null or empty name, or one left empty after trimming, gets a timestamped PDF name.
            if (string.IsNullOrEmpty(safeName)) safeName = "HoaDon_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".pdf";
            EnsureRoot();
            // Invoices are grouped into "yyyy-MM" subfolders of the e-invoice folder.
            // DateTime.MinValue means no date was given and selects today.
            string monthDir = Path.Combine(HoaDonDienTuDir, (invDate == DateTime.MinValue ? DateTime.Today : invDate).ToString("yyyy-MM"));
            Directory.CreateDirectory(monthDir);
            string target = Path.Combine(monthDir, safeName);
            // Verifies that the resolved target still lies within the e-invoice folder before
            // writing.
            if (!IsProtected(target)) throw new InvalidOperationException("Tên file hóa đơn không hợp lệ: " + safeName);
            try
            {
                // WriteAllBytes replaces an existing file with the same name. Only an IOException
                // leads to the fallback below; access errors propagate.
                File.WriteAllBytes(target, content);
                return target;
            }
            catch (IOException ex)
            {
                // Không ghi đè được: nội dung đã giống thì dùng lại file cũ, không thì lưu tên khác.
                if (File.Exists(target) && SameContent(target, content)) return target;
                // The fallback writes to the next free " (n)" name in the same month folder. That
                // second write is not guarded and can throw.
                log.Warn($"Không ghi đè được {target}, lưu tên khác" + ": " + ex.Message);
                target = UniquePath(monthDir, safeName, false);
                File.WriteAllBytes(target, content);
                return target;
            }
        }

        /// <summary>
        /// Compares the file byte for byte with content. Any read error counts as different, so the
        /// caller then saves under a new name.
        /// </summary>
        static bool SameContent(string path, byte[] content)
        {
            try
            {
                using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                {
                    // A length mismatch returns false before any bytes are read.
                    if (fs.Length != content.Length) return false;
                    var existing = new byte[content.Length];
                    int offset = 0;
                    while (offset < existing.Length)
                    {
                        // Read may return fewer bytes than requested, so the loop continues until
                        // the buffer is full. Hitting the end early means the file shrank and
                        // counts as different.
                        int read = fs.Read(existing, offset, existing.Length - offset);
                        if (read <= 0) return false;
                        offset += read;
                    }
                    return existing.SequenceEqual(content);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) { return false; }
        }

        static string CopyItem(string src, string destFolder)
        {
            // Folders keep their name and get a " (n)" suffix when it is taken, with no extension
            // handling.
            if (Directory.Exists(src))
            {
                string name = UniquePath(destFolder, new DirectoryInfo(src).Name, true);
                CopyDirectory(src, name);
                return name;
            }
            if (File.Exists(src))
            {
                // Files are named through ExportFileName, so imports and exports both gain a
                // sniffed extension where needed. Overwrite is off because UniquePath has just
                // picked a free name.
                string name = UniquePath(destFolder, ExportFileName(src), false);
                File.Copy(src, name, false);
                return name;
            }
            // A source that is neither a folder nor a file ends the whole Import or Export loop.
            // Entries copied before it stay in place.
            throw new FileNotFoundException("Không tìm thấy: " + src);
        }

        /// <summary>
        /// Copies recursively, including hidden and system entries that the listings skip. The
        /// target is always freshly named, so overwrite is off.
        /// </summary>
        static void CopyDirectory(string src, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string f in Directory.GetFiles(src))
                File.Copy(f, Path.Combine(target, Path.GetFileName(f)), false);
            foreach (string d in Directory.GetDirectories(src))
                CopyDirectory(d, Path.Combine(target, Path.GetFileName(d)));
        }

        /// <summary>
        /// An inclusive version of IsUnder: the folder itself counts. It does not filter out
        /// virtual keys, so callers must exclude them first.
        /// </summary>
        static bool IsSameOrChild(string path, string parent)
        {
            string p = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar);
            string d = Path.GetFullPath(parent).TrimEnd(Path.DirectorySeparatorChar);
            return string.Equals(p, d, StringComparison.OrdinalIgnoreCase)
                   || p.StartsWith(d + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// "Tên" → "Tên (1)" → "Tên (2)"...; với file, số được chèn trước đuôi.
        /// </summary>
        public static string UniquePath(string folder, string name, bool isFolder)
        {
            // The plain name is returned when neither a file nor a folder uses it.
            string target = Path.Combine(folder, name);
            if (!File.Exists(target) && !Directory.Exists(target)) return target;

            // A file "Báo cáo.xlsx" becomes "Báo cáo (1).xlsx". A folder "a.b" becomes "a.b (1)"
            // because folders keep their whole name. The counter keeps increasing until a name is
            // free.
            string baseName = isFolder ? name : Path.GetFileNameWithoutExtension(name);
            string ext = isFolder ? "" : Path.GetExtension(name);
            for (int i = 1; ; i++)
            {
                target = Path.Combine(folder, baseName + " (" + i + ")" + ext);
                if (!File.Exists(target) && !Directory.Exists(target)) return target;
            }
        }

        public static FileKind KindOf(string ext)
        {
            // The extension includes its leading dot and is compared in lower case. Null is
            // treated as an empty extension and ends as Other.
            switch ((ext ?? "").ToLowerInvariant())
            {
                case ".doc": case ".docx": case ".rtf": case ".odt": return FileKind.Word;
                case ".xls": case ".xlsx": case ".xlsm": case ".ods": return FileKind.Excel;
                case ".ppt": case ".pptx": return FileKind.PowerPoint;
                case ".pdf": return FileKind.Pdf;
                case ".zip": case ".rar": case ".7z": return FileKind.Archive;
                case ".mp3": case ".wav": case ".m4a": return FileKind.Audio;
                case ".mp4": case ".avi": case ".mov": case ".mkv": return FileKind.Video;
                default:
                    // The fallback sets ignore case. Images are tested before text and text before
                    // code, but the sets do not overlap.
                    if (ImageExt.Contains(ext ?? "")) return FileKind.Image;
                    if (TextExt.Contains(ext ?? "")) return FileKind.Text;
                    if (CodeExt.Contains(ext ?? "")) return FileKind.Code;
                    return FileKind.Other;
            }
        }

        /// <summary>
        /// Contains more image extensions than SniffExtension can detect, for example ".tif" and
        /// ".ico".
        /// </summary>
        static readonly HashSet<string> ImageExt = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif", ".tiff", ".ico" };
        static readonly HashSet<string> TextExt = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { ".txt", ".log", ".csv", ".md", ".ini", ".config" };
        static readonly HashSet<string> CodeExt = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { ".json", ".xml", ".sql", ".html", ".htm", ".css", ".js", ".cs", ".ps1", ".bat" };

        // ---------------- Preview ----------------

        public static bool CanPreviewImage(FileEntry e) => e != null && !e.IsFolder && e.Kind == FileKind.Image;
        /// <summary>
        /// Code files count as text for preview purposes. Null entries and folders are never
        /// previewable.
        /// </summary>
        public static bool CanPreviewText(FileEntry e) => e != null && !e.IsFolder && (e.Kind == FileKind.Text || e.Kind == FileKind.Code);

        // ---------------- Hiển thị ----------------

        public static IconChar IconOf(FileKind kind)
        {
            // Other and any unlisted kind fall back to the generic file icon.
            switch (kind)
            {
                case FileKind.Folder: return IconChar.Folder;
                case FileKind.Word: return IconChar.FileWord;
                case FileKind.Excel: return IconChar.FileExcel;
                case FileKind.PowerPoint: return IconChar.FilePowerpoint;
                case FileKind.Pdf: return IconChar.FilePdf;
                case FileKind.Image: return IconChar.FileImage;
                case FileKind.Text: return IconChar.FileLines;
                case FileKind.Code: return IconChar.FileCode;
                case FileKind.Archive: return IconChar.FileZipper;
                case FileKind.Audio: return IconChar.FileAudio;
                case FileKind.Video: return IconChar.FileVideo;
                default: return IconChar.File;
            }
        }

        /// <summary>
        /// Text, Code, Audio, Video and Other all share the default colour.
        /// </summary>
        public static System.Drawing.Color ColorOf(FileKind kind)
        {
            switch (kind)
            {
                case FileKind.Folder: return System.Drawing.Color.FromArgb(232, 113, 10);
                case FileKind.Word: return System.Drawing.Color.FromArgb(43, 108, 216);
                case FileKind.Excel: return System.Drawing.Color.FromArgb(30, 123, 52);
                case FileKind.PowerPoint: return System.Drawing.Color.FromArgb(196, 75, 28);
                case FileKind.Pdf: return System.Drawing.Color.FromArgb(198, 40, 40);
                case FileKind.Image: return System.Drawing.Color.FromArgb(124, 77, 186);
                case FileKind.Archive: return System.Drawing.Color.FromArgb(141, 110, 31);
                default: return System.Drawing.Color.FromArgb(62, 76, 89);
            }
        }

        /// <summary>
        /// ext is used only for Image and the default case. There it is shown without its dot and
        /// in upper case, so ".png" gives "Ảnh PNG" and ".json" gives "JSON".
        /// </summary>
        public static string KindText(FileKind kind, string ext)
        {
            switch (kind)
            {
                case FileKind.Folder: return "Thư mục";
                case FileKind.Word: return "Word";
                case FileKind.Excel: return "Excel";
                case FileKind.PowerPoint: return "PowerPoint";
                case FileKind.Pdf: return "PDF";
                // Unlike the default branch, this line does not check ext for null before trimming
                // it.
                case FileKind.Image: return "Ảnh " + ext.TrimStart('.').ToUpperInvariant();
                case FileKind.Archive: return "File nén";
                case FileKind.Audio: return "Âm thanh";
                case FileKind.Video: return "Video";
                default: return string.IsNullOrEmpty(ext) ? "File" : ext.TrimStart('.').ToUpperInvariant();
            }
        }

        /// <summary>Kích cỡ file dạng B/KB/MB/GB, định dạng số theo vi-VN.</summary>
        public static string FormatSize(long bytes)
        {
            // Sizes use 1024-based steps and the vi-VN number format, with "," as the decimal
            // mark. 1536 bytes gives "1,5 KB", and 1500000 bytes gives "1,43 MB".
            CultureInfo vi = CultureInfo.GetCultureInfo("vi-VN");
            // Values below 1024 are printed as whole bytes, and this includes negative values.
            if (bytes < 1024) return bytes + " B";
            if (bytes < 1024 * 1024) return (bytes / 1024.0).ToString("#,##0.##", vi) + " KB";
            if (bytes < 1024L * 1024 * 1024) return (bytes / 1024.0 / 1024.0).ToString("#,##0.##", vi) + " MB";
            return (bytes / 1024.0 / 1024.0 / 1024.0).ToString("#,##0.##", vi) + " GB";
        }

        // ---------------- Preview ----------------

        public static string ReadTextHead(string path, int maxChars)
        {
            // The reader detects the encoding from a byte-order mark and otherwise uses its
            // default encoding. The file may stay open in other processes.
            EnsureReadable(path);
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (var sr = new StreamReader(fs, true))
            {
                char[] buf = new char[maxChars];
                // ReadBlock keeps reading until maxChars characters are filled or the file ends.
                int read = sr.ReadBlock(buf, 0, maxChars);
                string text = new string(buf, 0, read);
                // An ellipsis line is appended only when text remains after the block, so a file
                // of exactly maxChars characters gets no marker.
                if (!sr.EndOfStream) text += Environment.NewLine + "…";
                return text;
            }
        }

        /// <summary>
        /// Returns a bitmap scaled down to fit within maxSize, which the caller must dispose.
        /// Returns null for a missing file, for one larger than maxBytes (40 MB by default), or
        /// when loading fails.
        /// </summary>
        public static System.Drawing.Bitmap LoadThumbnail(string path, int maxSize, long maxBytes = 40L * 1024 * 1024)
        {
            try
            {
                // EnsureReadable throws InvalidOperationException, which is not in the catch
                // filter, so an unreadable path raises an error instead of returning null.
                EnsureReadable(path);
                var info = new FileInfo(path);
                if (!info.Exists || info.Length > maxBytes) return null;
                // The whole file is loaded into memory first, so the image never holds the file
                // open. The final bitmap is a separate copy that stays valid after the stream and
                // image are disposed.
                using (var ms = new MemoryStream(File.ReadAllBytes(path)))
                using (System.Drawing.Image img = System.Drawing.Image.FromStream(ms, false, false))
                {
                    // The scale is capped at 1, so images are only shrunk. 4000×3000 with maxSize
                    // 200 gives a scale of 0.05 and a size of 200×150, while 100×50 keeps its
                    // size.
                    double scale = Math.Min(1.0, Math.Min((double)maxSize / img.Width, (double)maxSize / img.Height));
                    // Each dimension is rounded and kept at least 1, so very thin images still
                    // produce a valid bitmap.
                    int w = Math.Max(1, (int)Math.Round(img.Width * scale)), h = Math.Max(1, (int)Math.Round(img.Height * scale));
                    var bmp = new System.Drawing.Bitmap(w, h);
                    using (var g = System.Drawing.Graphics.FromImage(bmp))
                    {
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g.DrawImage(img, 0, 0, w, h);
                    }
                    return bmp;
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is OutOfMemoryException)
            {
                // Corrupt or unsupported images arrive here as ArgumentException or
                // OutOfMemoryException from the drawing library and are logged at debug level.
                log.Debug($"Không tạo được ảnh thu nhỏ cho {path}: " + ex);
                return null;
            }
        }
    }
}
