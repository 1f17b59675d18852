/*
 * Packs and unpacks archives with SharpCompress, and round-trips strings through GZip with a
 * length prefix. ZipFile and Zip each write one file into a new archive, a Deflate zip and an LZMA
 * 7z respectively. Unzip and UnzipUpdate open an archive of any detected type and pass every entry
 * key through EnsureWithin. EnsureWithin throws if the key would resolve outside the destination
 * folder. CompressString produces the Base64 text that DecompressString expects: a four-byte
 * uncompressed length followed by the GZip stream.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

using SharpCompress.Archives;
using SharpCompress.Common;
using SharpCompress.Readers;
using SharpCompress.Writers;
using System.Linq;

namespace TalriRo
{
    public static class ZipUtils
    {
        public static dynamic WriteFactory { get; private set; }

        public static void ZipFile(string zipFileName, string fileName)
        {
            using (Stream stream = File.OpenWrite(zipFileName))
            using (var writer = SharpCompress.Writers.WriterFactory.Open(stream, SharpCompress.Common.ArchiveType.Zip, new SharpCompress.Writers.WriterOptions(SharpCompress.Common.CompressionType.Deflate)))
            {
                // The entry is named by file name only, so the archive holds no source folder
                // structure.
                writer.Write(Path.GetFileName(fileName), fileName);
            }
        }

        //Compresses the string.
        public static string CompressString(string text)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(text);
            var memoryStream = new MemoryStream();
            // leaveOpen is true so the MemoryStream survives disposal of the GZip stream.
            // Disposing the GZip stream first flushes the final compressed block before the bytes
            // are read back.
            using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Compress, true))
            {
                gZipStream.Write(buffer, 0, buffer.Length);
            }

            memoryStream.Position = 0;

            var compressedData = new byte[memoryStream.Length];
            memoryStream.Read(compressedData, 0, compressedData.Length);

            // The layout is four bytes holding the UTF-8 byte count, in BitConverter's platform
            // byte order, followed by the compressed bytes. For "héllo" the prefix holds 6,
            // because é takes two bytes.
            var gZipBuffer = new byte[compressedData.Length + 4];
            Buffer.BlockCopy(compressedData, 0, gZipBuffer, 4, compressedData.Length);
            Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gZipBuffer, 0, 4);
            return Convert.ToBase64String(gZipBuffer);
        }

        //Decompresses the string.
        public static string DecompressString(string compressedText)
        {
            byte[] gZipBuffer = Convert.FromBase64String(compressedText);
            using (var memoryStream = new MemoryStream())
            {
                // The prefix sizes the output buffer, and the bytes after it are the GZip data.
                int dataLength = BitConverter.ToInt32(gZipBuffer, 0);
                memoryStream.Write(gZipBuffer, 4, gZipBuffer.Length - 4);

                var buffer = new byte[dataLength];

                memoryStream.Position = 0;
                using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
                {
                    int offset = 0;
                    int read;
                    // Read can return fewer bytes than requested, so this loops until the buffer
                    // is full or the stream ends. If the stream ends early, the remaining bytes
                    // stay zero.
                    while (offset < buffer.Length && (read = gZipStream.Read(buffer, offset, buffer.Length - offset)) > 0)
                    {
                        offset += read;
                    }
                }

                return Encoding.UTF8.GetString(buffer);
            }
        }

        public static void UnzipUpdate(string fileName, string workingDir = null)
        {
            if (workingDir is null)
            {
                workingDir = Environment.CurrentDirectory;
            } 
            // For update.zip, files go to a sibling folder named update. That folder is deleted
            // and recreated so nothing from an earlier run remains.
            string extractPath = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName));
            Utils.File.DeleteFolder(extractPath);
            Utils.File.CreateDirectory(extractPath);

            using (var archive = ArchiveFactory.Open(fileName, null))
            {
                // Directory entries are created under workingDir, which defaults to the current
                // directory, while file entries below go under extractPath.
                foreach (var entry in archive.Entries.Where(entry => entry.IsDirectory))
                {
                    EnsureWithin(workingDir, entry.Key);
                    entry.WriteToDirectory(Path.Combine(workingDir, entry.Key), new ExtractionOptions
                    {
                        ExtractFullPath = true,
                        Overwrite = true
                    });
                }
                foreach (var entry in archive.Entries.Where(entry => !entry.IsDirectory))
                {
                    // File entries are checked against extractPath, the folder they are written
                    // to, rather than workingDir.
                    EnsureWithin(extractPath, entry.Key);
                    entry.WriteToDirectory(extractPath, new ExtractionOptions
                    {
                        ExtractFullPath = true,
                        Overwrite = true
                    });
                }
            }
        }

        public static string Unzip(string fileName, string extractPath = null)
        {
            // Without extractPath, entries are extracted beside the archive; the chosen folder is
            // returned to the caller.
            string workingDir = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(extractPath)) {
                Utils.File.CreateDirectory(extractPath);
                workingDir = extractPath;
            }
            using (var archive = ArchiveFactory.Open(fileName, null))
            {
                // Every key is checked before extraction starts, so one bad entry aborts the call
                // with nothing written.
                foreach (var entry in archive.Entries)
                {
                    EnsureWithin(workingDir, entry.Key);
                }
                var reader = archive.ExtractAllEntries();
                reader.WriteAllToDirectory(workingDir, new ExtractionOptions
                {
                    ExtractFullPath = true,
                    Overwrite = true,
                });
            }
            return workingDir;
        }

        private static void EnsureWithin(string baseDir, string key)
        {
            if (string.IsNullOrEmpty(key)) return;
            // An empty base means the current directory.
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            // The trailing separator stops a sibling such as /data/outside from passing as inside
            // /data/out.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            string target = Path.GetFullPath(Path.Combine(basePath, key));
            // For base /data/out/ and key ../x, the target is /data/x, which fails the prefix test
            // and throws. The second test lets a key that resolves to the base folder itself,
            // without a trailing separator, pass. Both comparisons ignore case.
            if (!target.StartsWith(basePath, StringComparison.OrdinalIgnoreCase)
                && !string.Equals(target + Path.DirectorySeparatorChar, basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new ExtractionException("Entry is outside of the destination directory: " + key);
            }
        }

        public static void Zip(string zipFileName, string fileName)
        {
            // Unlike ZipFile, this requests a 7z archive with LZMA compression.
            using (Stream stream = File.OpenWrite(zipFileName))
            using (var writer = SharpCompress.Writers.WriterFactory.Open(stream, SharpCompress.Common.ArchiveType.SevenZip, new SharpCompress.Writers.WriterOptions(SharpCompress.Common.CompressionType.LZMA)))
            {
                writer.Write(Path.GetFileName(fileName), fileName);
            }
        }
    }
}
