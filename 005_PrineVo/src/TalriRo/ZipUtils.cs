/*
 * Archive and compression helpers built on SharpCompress and GZipStream. ZipFile and Zip each pack
 * a single file, as a Deflate zip and as an LZMA 7z respectively. Unzip extracts an archive beside
 * itself or into a chosen folder. UnzipUpdate extracts an update package into a folder named after
 * the package. CompressString and DecompressString are a matched pair: the first prefixes the gzip
 * bytes with the original length and the second reads it back, so only text made by CompressString
 * can be decompressed.
 */
using NLog;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace TalriRo
{
    public static class ZipUtils
    {
        public static object WriteFactory { get; private set; }

        /// <summary>
        /// zip file
        /// </summary>
        public static void ZipFile(string zipFileName, string fileName)
        {
            using (var fsOut = File.OpenWrite(zipFileName))
            {

                using (var writer = SharpCompress.Writers.WriterFactory.Open(fsOut, SharpCompress.Common.ArchiveType.Zip,
                    new SharpCompress.Writers.WriterOptions(SharpCompress.Common.CompressionType.Deflate)))
                {
                    // The entry is named by the file name alone, so the archive holds no directory
                    // path.
                    writer.Write(Path.GetFileName(fileName), fileName);
                }
            }

        }
        /// <summary>
        /// https://stackoverflow.com/questions/17993358/how-to-compress-string-in-c-sharp-using-gzip
        /// </summary>
        public static string CompressString(string text)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(text);
            var ms = new MemoryStream();
            // leaveOpen is true so ms stays readable after the gzip stream is disposed, which is
            // what writes its final block.
            using (var zip = new GZipStream(ms, CompressionMode.Compress, true))
            {
                zip.Write(buffer, 0, buffer.Length);
            }

            ms.Position = 0;

            byte[] compressed = new byte[ms.Length];
            ms.Read(compressed, 0, compressed.Length);

            // The layout is a 4-byte length of the UTF-8 input followed by the gzip bytes, all
            // Base64-encoded. For example, "hello" is 5 bytes, so the first 4 bytes hold 5 in
            // machine byte order (05 00 00 00 on little-endian).
            byte[] gzBuffer = new byte[compressed.Length + 4];
            System.Buffer.BlockCopy(compressed, 0, gzBuffer, 4, compressed.Length);
            System.Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gzBuffer, 0, 4);
            return Convert.ToBase64String(gzBuffer);
        }
        public static string DecompressString(string compressedText)
        {
            byte[] gzBuffer = Convert.FromBase64String(compressedText);
            using (MemoryStream ms = new MemoryStream())
            {
                // The stored length sizes the output buffer, so the decoded text is exactly as
                // many bytes as CompressString encoded.
                int msgLength = BitConverter.ToInt32(gzBuffer, 0);
                ms.Write(gzBuffer, 4, gzBuffer.Length - 4);

                byte[] buffer = new byte[msgLength];

                ms.Position = 0;
                using (GZipStream zip = new GZipStream(ms, CompressionMode.Decompress))
                {
                    zip.Read(buffer, 0, buffer.Length);
                }

                return Encoding.UTF8.GetString(buffer);
            }
        }

        /// <summary>
        /// giải nén update
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="workingDir"></param>
        public static void UnzipUpdate(string fileName, string workingDir = null)
        {
            if (workingDir == null)
            {
                workingDir = Directory.GetCurrentDirectory();
            }
            // For example, updates/pack.zip gives the folder updates/pack, which is deleted and
            // recreated before extraction so no old files remain.
            var folderUpdate = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName));


            Utils.File.DeleteFolder(folderUpdate);
            Utils.File.CreateDirectory(folderUpdate);
            using (var archive = SharpCompress.Archives.ArchiveFactory.Open(fileName))
            {
                // Directory entries are created under workingDir, and any whose path would resolve
                // outside it are skipped.
                foreach (var entry in archive.Entries.Where(entry => entry.IsDirectory))
                {
                    var entryDir = Path.Combine(workingDir, entry.Key);
                    if (!IsInsideDirectory(workingDir, entryDir))
                    {
                        continue;
                    }
                    entry.WriteToDirectory(entryDir, new SharpCompress.Common.ExtractionOptions()
                    {
                        ExtractFullPath = true,
                        Overwrite = true,
                    });
                }
                // File entries are all written under folderUpdate, not workingDir, keeping their
                // paths inside the archive.
                foreach (var entry in archive.Entries.Where(entry => !entry.IsDirectory))
                {
                    entry.WriteToDirectory(folderUpdate, new SharpCompress.Common.ExtractionOptions()
                    {
                        ExtractFullPath = true,
                        Overwrite = true,
                    });
                }
            }
        }


        private static bool IsInsideDirectory(string baseDir, string path)
        {
            // Both paths are made absolute and given exactly one trailing separator. So "app" does
            // not count as containing "app2", and the directory itself counts as inside.
            var basePath = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Case is ignored, which matches Windows path comparison.
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        public static string Unzip(string fileName, string extractPath = null)
        {
            // Without extractPath, files land beside the archive, and the returned path tells the
            // caller where.
            string workingDir = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(extractPath))
            {
                Utils.File.CreateDirectory(extractPath);
                workingDir = extractPath;
            }

            using (var archive = SharpCompress.Archives.ArchiveFactory.Open(fileName))
            {

                // Every entry is extracted with its archive path under workingDir, overwriting
                // existing files.
                var reader = archive.ExtractAllEntries();
                reader.WriteAllToDirectory(workingDir, new SharpCompress.Common.ExtractionOptions()
                {
                    ExtractFullPath = true,
                    Overwrite = true,
                });
            }
            return workingDir;
        }



        /// <summary>
        /// simple zip
        /// </summary>
        /// <param name="zipFileName"></param>
        /// <param name="fileName"></param>
        public static void Zip(string zipFileName, string fileName)
        {
            using (var fsOut = File.OpenWrite(zipFileName))
            {

                // Same single-file pattern as ZipFile, but requesting a 7z archive with LZMA
                // compression.
                using (var writer = SharpCompress.Writers.WriterFactory.Open(fsOut, SharpCompress.Common.ArchiveType.SevenZip,
                    new SharpCompress.Writers.WriterOptions(SharpCompress.Common.CompressionType.LZMA)))
                {
                    writer.Write(Path.GetFileName(fileName), fileName);
                }
            }

        }

    }
}
