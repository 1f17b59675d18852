using System;
using System.Data;
using System.IO;
using TalriRo;

namespace PrineVo.Controls.Attachment
{
    /// <summary>
    /// One attached file, a row of sys_Attachment: ID (identity), ID1 (the record the file belongs
    /// to), ID2 (the kind: a voucher type, "HangHoa", "Task" …), FileName (original name),
    /// RelativePath (where the copy is stored under the attachment folder, or the remote key),
    /// Status (the file size in bytes) and CreatedDate. AbsolutePath is not stored: it is the full
    /// path or URL of the file on this machine, filled by whoever resolves it.
    /// </summary>
    public class AttachmentInfo
    {
        public long ID { get; set; }
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public string FileName { get; set; }
        public string RelativePath { get; set; }
        public string AbsolutePath { get; set; }
        public int Status { get; set; }
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// A new attachment for a file on disk: the copy is stored as yyyy/MM/&lt;guid&gt;&lt;ext&gt;
        /// so two files of the same name never collide. AbsolutePath is the source file.
        /// </summary>
        public static AttachmentInfo Build(string fileName, string ID1, string ID2)
        {
            var now = DateTime.Now;
            string ext = Path.GetExtension(fileName ?? "") ?? "";
            return new AttachmentInfo
            {
                ID1 = ID1 ?? "",
                ID2 = ID2 ?? "",
                FileName = Path.GetFileName(fileName ?? ""),
                RelativePath = now.ToString("yyyy") + "/" + now.ToString("MM") + "/" + Guid.NewGuid().ToString("N") + ext.ToLowerInvariant(),
                AbsolutePath = fileName ?? "",
                Status = FileSize(fileName),
                CreatedDate = now,
            };
        }

        /// <summary>
        /// A new image attachment (an item picture): stored under the record's own name, ID1 plus
        /// the image's extension, so a record keeps one current image.
        /// </summary>
        public static AttachmentInfo BuildImage(string fileName, string ID1, string ID2)
        {
            var info = Build(fileName, ID1, ID2);
            string ext = Path.GetExtension(fileName ?? "") ?? "";
            info.RelativePath = (ID1 ?? "") + ext.ToLowerInvariant();
            return info;
        }

        /// <summary>Reads a sys_Attachment row; missing columns keep their defaults.</summary>
        public static AttachmentInfo Build(DataRow row)
        {
            var info = new AttachmentInfo();
            if (row == null) return info;
            var cols = row.Table.Columns;
            if (cols.Contains("ID")) info.ID = row["ID"].ToLong(0);
            if (cols.Contains("ID1")) info.ID1 = row["ID1"].ToText();
            if (cols.Contains("ID2")) info.ID2 = row["ID2"].ToText();
            if (cols.Contains("FileName")) info.FileName = row["FileName"].ToText();
            if (cols.Contains("RelativePath")) info.RelativePath = row["RelativePath"].ToText();
            if (cols.Contains("AbsolutePath")) info.AbsolutePath = row["AbsolutePath"].ToText();
            if (cols.Contains("Status")) info.Status = row["Status"].ToInt(0);
            if (cols.Contains("CreatedDate") && row["CreatedDate"] is DateTime d) info.CreatedDate = d;
            return info;
        }

        /// <summary>
        /// Writes this attachment into a sys_Attachment row (the identity ID is left to the
        /// database). Columns the table lacks are skipped.
        /// </summary>
        public void Update(DataRow row)
        {
            if (row == null) return;
            var cols = row.Table.Columns;
            if (cols.Contains("ID1")) row["ID1"] = ID1 ?? "";
            if (cols.Contains("ID2")) row["ID2"] = ID2 ?? "";
            if (cols.Contains("FileName")) row["FileName"] = FileName ?? "";
            if (cols.Contains("RelativePath")) row["RelativePath"] = RelativePath ?? "";
            if (cols.Contains("Status")) row["Status"] = Status;
            if (cols.Contains("CreatedDate")) row["CreatedDate"] = CreatedDate == DateTime.MinValue ? DateTime.Now : CreatedDate;
        }

        static int FileSize(string fileName)
        {
            try
            {
                if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName)) return 0;
                long len = new FileInfo(fileName).Length;
                return len > int.MaxValue ? int.MaxValue : (int)len;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public override string ToString() => FileName;
    }
}
