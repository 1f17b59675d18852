/*
 * Keeps database connection strings in protected text and reads them back in three forms: a text
 * marked with the machine prefix, a password-protected form that can move between computers, and
 * plain or older text that is passed through. Protect and Unprotect are a matched pair built on
 * Windows DPAPI with machine scope and a fixed entropy value. EncryptPortable and DecryptPortable
 * are a matched pair built on AES with a key derived from a password. SmartDecrypt is the single
 * entry point: it checks the text's shape and prefix, then hands it to the matching reader. Every
 * failure except in the older-format step is logged and then rethrown.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PrineVo.DbConfiguration
{
    public static class DbCrypto
    {
        /// <summary>
        /// Shared by all methods; each failure is logged with only the exception message before it
        /// is rethrown.
        /// </summary>
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Prefixes are matched with OrdinalIgnoreCase throughout, so "ENC:M:" is treated the same
        /// as "enc:m:".
        /// </summary>
        public const string MachinePrefix = "enc:m:"; // DataProtectionScope.LocalMachine
        public const string PortablePrefix = "enc:p:"; // AES-CBC with user password
        /// <summary>
        /// Only the readers accept this prefix; no method here writes it, and DecryptPortable reads
        /// its body the same way as the portable prefix.
        /// </summary>
        public const string V2Prefix = "enc:v2:";     // Portable cross-machine

        // Additional entropy passed to DPAPI
        private static readonly byte[] MachineEntropy = Encoding.UTF8.GetBytes("DPAPI_ENTROPY_PLACEHOLDER");
        // Static Salt used for PBKDF2 in Portable mode
        private static readonly byte[] TransportSalt = Encoding.UTF8.GetBytes("PBKDF2_SALT_PLACEHOLDER");

        /// <summary>
        /// Protect a string using Windows DPAPI with LocalMachine scope (enc:m: prefix).
        /// Encrypted values cannot be copied to another computer.
        /// </summary>
        public static string Protect(string plainText)
        {
            // Null or empty input gives "" with no prefix, and Unprotect maps "" back to "", so an
            // empty value round-trips without touching DPAPI.
            if (string.IsNullOrEmpty(plainText)) return "";

            try
            {
                byte[] dataBytes = Encoding.UTF8.GetBytes(plainText);
                // Machine scope lets any account on the same computer decrypt the value, but not
                // another computer. The entropy must be the same bytes that Unprotect passes.
                byte[] encryptedBytes = ProtectedData.Protect(
                    dataBytes,
                    MachineEntropy,
                    DataProtectionScope.LocalMachine);
                return MachinePrefix + Convert.ToBase64String(encryptedBytes);
            }
            catch (Exception ex)
            {
                logger.Error("DbCrypto.Protect failed: {0}", ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Unprotect a string. Accepts Base64 with or without the enc:m: prefix.
        /// </summary>
        public static string Unprotect(string cipherText)
        {
            // Null or empty input gives "" rather than an exception, which mirrors Protect.
            if (string.IsNullOrEmpty(cipherText)) return "";

            try
            {
                string b64 = cipherText;
                // Text without the prefix is read as bare Base64. Non-Base64 text throws
                // FormatException here, which is logged and rethrown.
                if (b64.StartsWith(MachinePrefix, StringComparison.OrdinalIgnoreCase))
                    b64 = b64.Substring(MachinePrefix.Length);

                byte[] cipherBytes = Convert.FromBase64String(b64);
                byte[] decryptedBytes = ProtectedData.Unprotect(
                    cipherBytes,
                    MachineEntropy,
                    DataProtectionScope.LocalMachine);
                return Encoding.UTF8.GetString(decryptedBytes);
            }
            catch (Exception ex)
            {
                logger.Error("DbCrypto.Unprotect failed: {0}", ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Cross-machine encryption. IV prepended. Format: enc:p:base64
        /// </summary>
        public static string EncryptPortable(string plainText, string password)
        {
            if (string.IsNullOrEmpty(plainText)) return "";
            // An empty plain text is checked before the password, so ("", null) returns "" instead
            // of throwing.
            if (string.IsNullOrWhiteSpace(password)) throw new ArgumentException("Mật khẩu mã hóa hồ sơ xuất là bắt buộc.", nameof(password));

            try
            {
                // The salt and iteration count are fixed, so the same password always gives the
                // same 32-byte key. DecryptPortable must use the same salt, count and key length.
                using (Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(password, TransportSalt, 10000))
                {
                    using (Aes aes = Aes.Create())
                    {
                        aes.KeySize = 256;
                        aes.BlockSize = 128;
                        aes.Mode = CipherMode.CBC;
                        aes.Padding = PaddingMode.PKCS7;
                        aes.Key = key.GetBytes(32);
                        // Because a new IV is made on every call, encrypting the same text twice
                        // gives different output. Both outputs still decrypt to the same text.
                        aes.GenerateIV(); // Random IV per encryption
                        
                        using (ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV))
                        {
                            using (MemoryStream ms = new MemoryStream())
                            {
                                // Write IV to front of stream
                                ms.Write(aes.IV, 0, aes.IV.Length);
                                
                                // Disposing the writer and the CryptoStream flushes the final
                                // PKCS7-padded block into ms. MemoryStream.ToArray still works
                                // after the stream is closed, so reading it on the next line is
                                // valid.
                                using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                                using (StreamWriter sw = new StreamWriter(cs, Encoding.UTF8))
                                {
                                    sw.Write(plainText);
                                }
                                // The payload is the 16-byte IV followed by the cipher blocks. For
                                // a three-letter ASCII text that fits one block, this is 16 + 16 =
                                // 32 bytes, or 44 Base64 characters after the prefix.
                                return PortablePrefix + Convert.ToBase64String(ms.ToArray());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("DbCrypto.EncryptPortable failed: {0}", ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Decrypts cipher text using a user-supplied portable password.
        /// </summary>
        public static string DecryptPortable(string cipherText, string password)
        {
            // A null password reaching here from SmartDecrypt throws ArgumentException on the next
            // line; it is not caught, because it is thrown outside the try.
            if (string.IsNullOrEmpty(cipherText)) return "";
            if (string.IsNullOrWhiteSpace(password)) throw new ArgumentException("Mật khẩu giải mã hồ sơ là bắt buộc.", nameof(password));

            try
            {
                string b64 = cipherText;
                if (b64.StartsWith(PortablePrefix, StringComparison.OrdinalIgnoreCase))
                    b64 = b64.Substring(PortablePrefix.Length);
                else if (b64.StartsWith(V2Prefix, StringComparison.OrdinalIgnoreCase))
                    b64 = b64.Substring(V2Prefix.Length);

                byte[] fullCipher = Convert.FromBase64String(b64);
                // The minimum length of 17 is the 16-byte IV plus at least one cipher byte. A
                // payload that is not a whole number of blocks, or a wrong password, then fails
                // while padding is removed, or produces unreadable text.
                if (fullCipher.Length < 17) throw new InvalidOperationException("Invalid portable cipher payload length.");

                // Extract IV (first 16 bytes)
                byte[] iv = new byte[16];
                Buffer.BlockCopy(fullCipher, 0, iv, 0, 16);

                using (Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(password, TransportSalt, 10000))
                {
                    using (Aes aes = Aes.Create())
                    {
                        aes.KeySize = 256;
                        aes.BlockSize = 128;
                        aes.Mode = CipherMode.CBC;
                        aes.Padding = PaddingMode.PKCS7;
                        aes.Key = key.GetBytes(32);
                        aes.IV = iv;

                        using (ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV))
                        {
                            // The stream is a view over fullCipher that skips the IV, so only the
                            // cipher bytes after the IV are decrypted.
                            using (MemoryStream ms = new MemoryStream(fullCipher, 16, fullCipher.Length - 16))
                            using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                            using (StreamReader sr = new StreamReader(cs, Encoding.UTF8))
                            {
                                return sr.ReadToEnd();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("DbCrypto.DecryptPortable failed: {0}", ex.Message);
                throw;
            }
        }

        /// <summary>
        /// This is a heuristic: any text containing one of these keywords, in any case, counts as
        /// plain. SmartDecrypt tests it before any prefix.
        /// </summary>
        public static bool IsPlainTextConnectionString(string text)
        {
            if (string.IsNullOrEmpty(text)) return false;
            return text.IndexOf("Data Source", StringComparison.OrdinalIgnoreCase) >= 0 ||
                   text.IndexOf("Initial Catalog", StringComparison.OrdinalIgnoreCase) >= 0 ||
                   text.IndexOf("Integrated Security", StringComparison.OrdinalIgnoreCase) >= 0 ||
                   text.IndexOf("Server=", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static bool IsMachineProtected(string text)
        {
            return !string.IsNullOrEmpty(text) && text.StartsWith(MachinePrefix, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Auto-detects encryption type.
        /// 1) Plain connection string → returns as-is
        /// 2) enc:m: → machine DPAPI
        /// 3) enc:p: / enc:v2: → portable decryption with the given password
        /// 4) Otherwise use PrivoLix.Decryptor, fallback to the input as-is
        /// </summary>
        public static string SmartDecrypt(string text, string portablePassword = null)
        {
            // Only the prefix branches can throw. The older-format step below catches its own
            // errors.
            if (string.IsNullOrEmpty(text)) return "";

            // Already a plain connection string
            if (IsPlainTextConnectionString(text))
                return text;

            // Machine DPAPI
            if (text.StartsWith(MachinePrefix, StringComparison.OrdinalIgnoreCase))
                return Unprotect(text);

            // Portable (requires password)
            if (text.StartsWith(PortablePrefix, StringComparison.OrdinalIgnoreCase) ||
                text.StartsWith(V2Prefix, StringComparison.OrdinalIgnoreCase))
            {
                return DecryptPortable(text, portablePassword);
            }

            // Legacy app format — try Decryptor
            try
            {
                // A result that is null, empty or equal to the input counts as a failure. In every
                // failure case the original text is returned, so callers cannot tell undecryptable
                // text from text that was already plain.
                string result = PrivoLix.Decryptor.Decrypt(text);
                if (!string.IsNullOrEmpty(result) && result != text)
                    return result;
            }
            catch (Exception ex)
            {
                logger.Warn("Legacy Decryptor failed: {0}", ex.Message);
            }

            return text;
        }
    }
}
