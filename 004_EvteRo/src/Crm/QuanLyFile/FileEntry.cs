using System;
using System.IO;

namespace EvteRo.Crm.QuanLyFile
{
    public class FileEntry
    {
        public string Name { get; set; }
        public string FullPath { get; set; }
        public bool IsFolder { get; set; }
        public long Size { get; set; }          // 0 nếu là thư mục
        public int ItemCount { get; set; }      // số mục bên trong (thư mục)
        public DateTime Modified { get; set; }
        public DateTime Created { get; set; }
        public FileKind Kind { get; set; }
        public bool ReadOnly { get; set; }
        /// <summary>
        /// Uses Name when FullPath is null; folders always get an empty extension.
        /// </summary>
        public string Extension { get => IsFolder ? "" : Path.GetExtension(FullPath ?? Name).ToLowerInvariant(); }
        public string Meta { get => IsFolder ? ItemCount + " mục" : QuanLyFileService.FormatSize(Size); }
        public string TypeLabel { get; set; }  // nhãn loại file tiếng Việt (ưu tiên hiển thị)
        /// <summary>
        /// TypeLabel wins whenever non-null, even if empty; otherwise the text comes from Kind and
        /// Extension.
        /// </summary>
        public string TypeText { get => TypeLabel ?? QuanLyFileService.KindText(Kind, Extension); }
        public string Code { get; set; } = "";
    }
}
