using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using PrineVo;

namespace PrineVo {
    /// <summary>
    /// Kho ảnh đại diện người dùng: mỗi user một file PNG trong thư mục Users (shared + local).
    /// </summary>
    public static class UserAvatarStore {
        /// <summary>Tên file ảnh đại diện theo user, định dạng PNG.</summary>
        public static string FileName(string userId) {
            // A null or empty id becomes "user.png", so all such users share one file. Invalid
            // characters become '_', so "a/b" and "a:b" both map to "a_b.png".
            string safeId = string.IsNullOrEmpty(userId) ? "user" : userId;
            foreach (char c in Path.GetInvalidFileNameChars()) safeId = safeId.Replace(c, '_');
            return safeId + ".png";
        }

        /// <summary>Kích thước cạnh ảnh được lưu (pixel).</summary>
        public const int PixelSize = 256;

        /// <summary>Bắn ra khi ảnh đại diện của một user thay đổi.</summary>
        public static event EventHandler<string> Changed;

        /// <summary>Đọc ảnh đại diện của user; null nếu chưa có.</summary>
        public static Bitmap Load(string userId) {
            return ReadBitmap(AttachmentFactory.BuildUserAvatarFile(FileName(userId)));
        }

        /// <summary>
        /// Cắt ảnh vuông ở giữa, lưu PNG vào thư mục Users và trả về ảnh đã lưu
        /// </summary>
        public static Bitmap Save(string userId, string srcFile) {
            // The crop is written to a unique temp file first because SaveUserAvatarFile takes a
            // source path. The temp file is removed in finally, even on failure.
            string tempFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            try {
                using (Bitmap src = ReadBitmap(srcFile)) {
                    if (src == null) throw new InvalidOperationException("Không đọc được file ảnh.");
                    using (Bitmap img = CropSquare(src, PixelSize)) {
                        img.Save(tempFile, System.Drawing.Imaging.ImageFormat.Png);
                    }
                }

                // Lưu vào thư mục Users shared + local
                var returned = AttachmentFactory.SaveUserAvatarFile(tempFile, FileName(userId));

                // Saving can return a path without a file behind it, so its existence is checked
                // before reading.
                if (!File.Exists(returned)) throw new IOException("Không lưu được ảnh vào thư mục ảnh.");
                // A fresh bitmap is read back from the saved file, and the caller owns and
                // disposes it.
                return ReadBitmap(returned);
            } finally {
                if (File.Exists(tempFile)) File.Delete(tempFile);
            }
        }

        /// <summary>Xóa file ảnh — không lỗi khi chưa có ảnh.</summary>
        public static void Delete(string userId) {
            AttachmentFactory.DeleteUserAvatarFile(FileName(userId));
        }

        /// <summary>Báo ảnh đại diện của user đã thay đổi.</summary>
        public static void NotifyChanged(string userId) {
            // The sender is always null. Subscribers get only the user id.
            Changed?.Invoke(null, userId);
        }

        /// <summary>Đọc ảnh qua bộ nhớ để không giữ lock file như Image.FromFile.</summary>
        public static Bitmap ReadBitmap(string path) {
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return null;
            // An image made by FromStream needs its stream kept open. Copying it into a new Bitmap
            // lets both the stream and the file be released here.
            using (var ms = new MemoryStream(File.ReadAllBytes(path)))
            using (var img = Image.FromStream(ms)) {
                return new Bitmap(img);
            }
        }

        /// <summary>Cắt phần vuông ở giữa ảnh và co về kích thước size.</summary>
        public static Bitmap CropSquare(Image src, int size) {
            int side = Math.Min(src.Width, src.Height);
            // For 800x600, side is 600 and srcRect starts at (100, 0). Odd differences round down.
            var srcRect = new Rectangle((src.Width - side) / 2, (src.Height - side) / 2, side, side);
            var bmp = new Bitmap(size, size);
            using (var g = Graphics.FromImage(bmp)) {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.DrawImage(src, new Rectangle(0, 0, size, size), srcRect, GraphicsUnit.Pixel);
            }
            return bmp;
        }

        /// <summary>Cắt ảnh thành hình tròn để hiển thị.</summary>
        public static Bitmap ToCircle(Image src, int size) {
            var bmp = new Bitmap(size, size);
            using (var g = Graphics.FromImage(bmp))
            using (Bitmap square = CropSquare(src, size))
            using (var brush = new TextureBrush(square)) {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Color.Transparent);
                // size - 1 keeps the ellipse edge inside the bitmap. The brush starts at the
                // origin, matching the square of the same size.
                g.FillEllipse(brush, 0, 0, size - 1, size - 1);
            }
            return bmp;
        }
    }
}
