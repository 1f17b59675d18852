using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace EvteRo.EInvoice
{
    /// <summary>
    /// Mã hóa chiều thuận cho tham số nội bộ của module.
    /// Khóa được dẫn xuất Rfc2898 (SHA-256, 20.000 vòng) từ khóa ứng dụng cố định + salt riêng, dùng AES-256-CBC + PKCS7,
    /// IV ngẫu nhiên; giá trị lưu: "v1:" + Base64(IV + ciphertext). Giải mã qua Unprotect.
    /// </summary>
    public static class SecretProtector
    {
        private const string Prefix = "v1:";
        private const string AppKey = "<APP_KEY>";
        private static readonly byte[] Salt = Encoding.UTF8.GetBytes("S04T_EInvoice_Config.v1");
        /// <summary>
        /// Lazy runs the 20,000-iteration derivation once per process, on first use, and shares the
        /// result across threads.
        /// </summary>
        private static readonly Lazy<byte[]> Key = new Lazy<byte[]>(DeriveKey);

        private static byte[] DeriveKey()
        {
            using (var kdf = new Rfc2898DeriveBytes(AppKey, Salt, 20000, HashAlgorithmName.SHA256))
            {
                // 32 bytes gives the AES-256 key.
                return kdf.GetBytes(32);
            }
        }

        /// <summary>
        /// Only the prefix is checked. A plain value that happens to start with "v1:" counts as
        /// protected.
        /// </summary>
        public static bool IsProtected(string value)
        {
            return !string.IsNullOrEmpty(value) && value.StartsWith(Prefix, StringComparison.Ordinal);
        }

        /// <summary>Mã hóa 1 giá trị; giá trị rỗng/null trả về nguyên trạng. Kết quả luôn khác nhau do có IV ngẫu nhiên.</summary>
        public static string Protect(string plain)
        {
            // Null and empty pass through unprefixed, so IsProtected reports false for them.
            if (string.IsNullOrEmpty(plain))
            {
                return plain;
            }

            using (var aes = Aes.Create())
            {
                aes.Key = Key.Value;
                // A fresh IV per call means equal inputs give different stored strings. Compare
                // values only after Unprotect.
                aes.GenerateIV();
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                using (var ms = new MemoryStream())
                {
                    // The 16-byte IV goes first. Unprotect reads it back from the same position.
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (var enc = aes.CreateEncryptor())
                    using (var cs = new CryptoStream(ms, enc, CryptoStreamMode.Write))
                    {
                        byte[] data = Encoding.UTF8.GetBytes(plain);
                        cs.Write(data, 0, data.Length);
                        // The final padded block must be flushed before ToArray. Example: 5 UTF-8
                        // bytes become 16 IV plus 16 cipher bytes, which encode to 44 Base64
                        // characters after "v1:".
                        cs.FlushFinalBlock();
                        return Prefix + Convert.ToBase64String(ms.ToArray());
                    }
                }
            }
        }

        /// <summary>Giải mã giá trị có tiền tố v1:. Sai khóa/dữ liệu hỏng sẽ ném CryptographicException.</summary>
        public static string Unprotect(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // An unprefixed value is rejected, not returned as plain text.
            if (!IsProtected(value))
            {
                throw new CryptographicException("Giá trị chưa được mã hóa theo định dạng SecretProtector.");
            }

            // Text after the prefix that is not valid Base64 throws FormatException.
            byte[] all = Convert.FromBase64String(value.Substring(Prefix.Length));
            // At least one byte past the 16-byte IV is required. A value holding only the IV is
            // rejected.
            if (all.Length <= 16)
            {
                throw new CryptographicException("Dữ liệu mã hóa không hợp lệ.");
            }

            using (var aes = Aes.Create())
            {
                aes.Key = Key.Value;
                byte[] iv = new byte[16];
                Buffer.BlockCopy(all, 0, iv, 0, 16);
                aes.IV = iv;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                using (var dec = aes.CreateDecryptor())
                {
                    // A wrong key or damaged bytes usually fail the PKCS7 padding check here.
                    byte[] plain = dec.TransformFinalBlock(all, 16, all.Length - 16);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}
