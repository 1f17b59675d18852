/*
 * Converts config file text to plain JSON and back. Reading tries raw JSON first, then DbCrypto
 * machine protection, then PrivoLix.Decryptor, then Base64. Writing always uses DbCrypto.Protect,
 * so a file stored in an older form is rewritten in machine-protected form on its next save.
 */
using PrineVo.DbConfiguration;
using NLog;
using System;
using System.Text;

namespace TalriRo
{
    /// <summary>
    /// Mã hóa nội dung config (appsettings, encrypt, builder) trước khi ghi file, giải mã khi đọc.
    /// Dùng khóa máy (DbCrypto).
    /// </summary>
    public static class ConfigCrypto
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Giải mã nội dung file config. Chấp nhận: JSON thuần, machine-protected (DbCrypto), hoặc Base64/Sydara (cũ).
        /// </summary>
        public static string DecryptContent(string content)
        {
            if (string.IsNullOrWhiteSpace(content)) return null;
            var trimmed = content.Trim();
            // Text wrapped in braces is treated as plain JSON and returned untouched, so
            // unencrypted files still load.
            if (trimmed.StartsWith("{") && trimmed.EndsWith("}")) return trimmed;

            if (DbCrypto.IsMachineProtected(trimmed))
            {
                // A failed unprotect is only logged, and the older formats below are tried next.
                try { return DbCrypto.Unprotect(trimmed); }
                catch (Exception ex) { log.Warn("DbCrypto.Unprotect failed in ConfigCrypto: {0}", ex.Message); }
            }

            try
            {
                var decryptedJson = PrivoLix.Decryptor.Decrypt(trimmed);
                // The result is accepted only if it differs from the input and starts like a JSON
                // object; otherwise the Base64 step runs.
                if (!string.IsNullOrEmpty(decryptedJson) && decryptedJson != trimmed && decryptedJson.TrimStart().StartsWith("{"))
                    return decryptedJson;
            }
            catch (Exception ex) { log.Warn("Decryptor.Decrypt failed in ConfigCrypto: {0}", ex.Message); }

            try
            {
                // "$$" markers are removed before decoding, and invalid Base64 throws into the
                // empty catch.
                var base64 = trimmed.Replace("$$", "");
                var decodedJson = Encoding.UTF8.GetString(Convert.FromBase64String(base64));
                if (!string.IsNullOrEmpty(decodedJson) && decodedJson.TrimStart().StartsWith("{"))
                    return decodedJson;
            }
            catch { }

            // When no step yields JSON, the trimmed input comes back as-is, so the caller's JSON
            // parser reports the failure.
            return trimmed;
        }

        /// <summary>
        /// Mã hóa nội dung JSON trước khi ghi file. Dùng DbCrypto (khóa máy).
        /// </summary>
        public static string EncryptContent(string plainJson)
        {
            // Null becomes an empty string and empty text stays empty, so callers always get
            // non-null text to write.
            if (string.IsNullOrEmpty(plainJson)) return plainJson ?? "";
            return DbCrypto.Protect(plainJson);
        }
    }
}
