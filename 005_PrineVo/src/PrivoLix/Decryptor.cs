/*
 * Provides string hashing and Base64 helpers plus symmetric text encryption, which can be saved to
 * files. Encryption derives a Rijndael key and IV from a fixed secret and a salt with
 * Rfc2898DeriveBytes and produces Base64 ciphertext. Encrypt and Decrypt use the secret as its own
 * salt. The file variants take the salt from the caller and store the ciphertext as a
 * BinaryFormatter byte array. The public crypto methods catch every error and return a fallback
 * value instead of throwing.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace PrivoLix
{
    public static class Decryptor
    {
        private static readonly InnerEncryptor cryptor = new InnerEncryptor();

        /// <summary>
        /// This is the password for every key derivation in this class; Encrypt and Decrypt also
        /// reuse it as the salt.
        /// </summary>
        static string GetSydaraCert()
        {
            string SydaraCert = "<ENCRYPTION_SECRET>";
            return SydaraCert;
        }

        /// <summary>
        /// Returns the Base64 of SHA-256 over the UTF-8 bytes, always 44 characters long. A null
        /// input throws inside GetBytes, and the catch turns that into null.
        /// </summary>
        public static string Sha256(this string s)
        {
            try
            {
                UTF8Encoding enc = new UTF8Encoding();
                SHA256Managed sha256hasher = new SHA256Managed();
                var hashedBytes = sha256hasher.ComputeHash(enc.GetBytes(s));
                var str = Convert.ToBase64String(hashedBytes);
                return str;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Hashes the string "s:[salt]"; for example, "abc" with salt "x" hashes "abc:[x]".
        /// </summary>
        public static string Sha256(this string s, string salt)
        {
            try
            {
                UTF8Encoding enc = new UTF8Encoding();
                SHA256Managed sha256hasher = new SHA256Managed();
                var hashedBytes = sha256hasher.ComputeHash(enc.GetBytes($"{s}:[{salt}]"));
                var str = Convert.ToBase64String(hashedBytes);
                return str;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// With no extra arguments the result equals Md5(s). Otherwise the arguments are
        /// comma-joined after a colon, so Md5("a", 1, 2) hashes "a:1,2".
        /// </summary>
        public static string Md5(this string s, params object[] args)
        {

            if (args == null || args.Length == 0)
            {
                return Md5(s);
            }
            else
            {
                var c = s + ":" + string.Join(",", args);
                return Md5(c);
            }
        }

        /// <summary>
        /// Returns 32 lowercase hex digits, two per digest byte, or null if hashing throws.
        /// </summary>
        public static string Md5(this string s)
        {
            try
            {
                UTF8Encoding enc = new UTF8Encoding();
                var hashedBytes = MD5.Create().ComputeHash(enc.GetBytes(s));

                var sb = new StringBuilder();
                for (int i = 0; i < hashedBytes.Length; i++)
                {
                    sb.Append(hashedBytes[i].ToString("x2"));
                }
                var result = sb.ToString();

                return result;
            }
            catch
            {
                return null;
            }

        }

        public static string Base64Encode(this string s)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
        }

        /// <summary>
        /// Unlike the hash helpers, this catches nothing, so malformed Base64 throws
        /// FormatException.
        /// </summary>
        public static string Base64Decode(this string s)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(s));
        }

        /// <summary>
        /// Computes SHA-512 and returns an 88-character Base64 string. On failure it writes the
        /// message to debug output and returns an empty string.
        /// </summary>
        public static string Sha128(this String s)
        {
            try
            {
                UTF8Encoding enc = new UTF8Encoding();
                SHA512Managed sha512hasher = new SHA512Managed();
                byte[] hashedBytes = sha512hasher.ComputeHash(enc.GetBytes(s));
                return Convert.ToBase64String(hashedBytes);
            }
            catch (Exception e)
            {
                Debug.Print(e.Message);
            }

            return "";
        }

        /// <summary>
        /// FileMode.Create replaces any existing content. Errors propagate, so whenever the method
        /// returns, it returns true.
        /// </summary>
        public static bool WriteFile(string fileName, string data)
        {
            using (var fileStream = File.Open(fileName, FileMode.Create))
            using (var writeText = new StreamWriter(fileStream))
            {
                writeText.Write(data);
                writeText.Flush();
                return true;
            }
        }

        /// <summary>
        /// Writes the UTF-8 bytes as a serialized byte array, the only shape ReadBinary accepts.
        /// </summary>
        public static bool WriteBinary(string fileName, string data)
        {
            using (var fileStream = File.Open(fileName, FileMode.OpenOrCreate))
            {
                var binFormatter = new BinaryFormatter();
                binFormatter.Serialize(fileStream, Encoding.UTF8.GetBytes(data));
                fileStream.Flush();

                return true;
            }
        }

        public static string ReadBinary(string fileName)
        {
            using (var fileStream = File.Open(fileName, FileMode.Open))
            {
                var binFormatter = new BinaryFormatter();
                // Every type lookup throws here. Only data the formatter reads without binding a
                // type, such as the primitive byte array from WriteBinary, deserializes.
                binFormatter.Binder = new NoTypesBinder();
                return Encoding.UTF8.GetString((byte[])binFormatter.Deserialize(fileStream));
            }
        }

        public static string ReadFile(string fileName)
        {
            using (var fileStream = File.Open(fileName, FileMode.Open))
            using (var readText = new StreamReader(fileStream))
            {
                return readText.ReadToEnd();
            }
        }

        /// <summary>
        /// The secret serves as both password and salt. Any failure, including null or empty text,
        /// returns the input unchanged, so the result is not guaranteed to be ciphertext.
        /// </summary>
        public static string Encrypt(string text)
        {
            try
            {
                var sydaraCert = GetSydaraCert();
                var s = cryptor.Encrypt(sydaraCert, text, sydaraCert);
                return s;
            }
            catch
            {
                return text;
            }
        }

        /// <summary>
        /// Input that is not valid Base64 or fails to decrypt comes back unchanged, so plain values
        /// left by a failed Encrypt still read back.
        /// </summary>
        public static string Decrypt(string text)
        {
            try
            {
                var sydaraCert = GetSydaraCert();
                return cryptor.Decrypt(sydaraCert, text, sydaraCert);
            }
            catch
            {
                return text;
            }
        }

        /// <summary>
        /// The caller's salt must be at least 8 ASCII bytes and must be passed again to
        /// DecryptFromFile. Any failure yields an empty string, and a failure during encryption
        /// leaves no file written.
        /// </summary>
        public static string EncryptToFile(string fileName, string text, string salt)
        {
            try
            {
                var encrypt = cryptor.Encrypt(GetSydaraCert(), text, salt);
                Decryptor.WriteBinary(fileName, encrypt);
                return encrypt;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// A missing file, a rejected payload or a failed decryption all give an empty string.
        /// </summary>
        public static string DecryptFromFile(string fileName, string salt)
        {
            try
            {
                var s = Decryptor.ReadBinary(fileName);
                return cryptor.Decrypt(GetSydaraCert(), s, salt);
            }
            catch
            {
                return "";
            }
        }

        sealed class NoTypesBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                throw new SerializationException("Unexpected type in binary data: " + typeName);
            }
        }

        class InnerEncryptor
        {
            /// <summary>
            /// Disposing the StreamWriter and CryptoStream before ms.ToArray() flushes the final
            /// padded block. The text is encoded as UTF-8 without a byte order mark.
            /// </summary>
            public string Encrypt(string secret, string text, string salt)
            {
                if (string.IsNullOrEmpty(text))
                    throw new ArgumentNullException("text");

                var key = NewRijndaelManaged(secret, salt);

                // Create encryptor    
                var encryptor = key.CreateEncryptor(key.Key, key.IV);

                // Create MemoryStream    
                var ms = new System.IO.MemoryStream();

                // Create crypto stream using the CryptoStream class. This class is the key to encryption    
                // and encrypts and decrypts data from any given stream. In this case, we will pass a memory stream    
                // to encrypt    
                using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                {
                    // Create StreamWriter and write data to a stream    
                    using (var sw = new StreamWriter(cs))
                    {
                        sw.Write(text);
                    }
                }

                return Convert.ToBase64String(ms.ToArray());
            }

            /// <summary>
            /// Checks shape only: the length must be a multiple of 4, using Base64 characters with
            /// up to three trailing '='. "QUJD" passes, "QUJ" fails on length, and an
            /// all-whitespace string passes because it trims to empty.
            /// </summary>
            public bool IsBase64String(string base64String)
            {
                base64String = base64String.Trim();
                return (base64String.Length % 4 == 0) && Regex.IsMatch(base64String, @"^[a-zA-Z0-9\+/]*={0,3}$", RegexOptions.None);
            }
            public string Decrypt(string secret, string cipherText, string salt)
            {
                if (string.IsNullOrEmpty(cipherText))
                    throw new ArgumentNullException("cipherText");

                if (!IsBase64String(cipherText))
                    throw new Exception("The cipherText input parameter is not base64 encoded");

                string plaintext;

                var key = NewRijndaelManaged(secret, salt);
                var decryptor = key.CreateDecryptor(key.Key, key.IV);

                byte[] cypherTextBytes = Convert.FromBase64String(cipherText);
                using (var ms = new System.IO.MemoryStream(cypherTextBytes))
                {
                    using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                    {
                        using (var sr = new StreamReader(cs))
                        {
                            // A wrong secret or salt normally fails padding removal here with a
                            // CryptographicException.
                            plaintext = sr.ReadToEnd();
                        }
                    }
                }

                return plaintext;
            }
            /// <summary>
            /// The key and then the IV come from one PBKDF2 byte stream (SHA-1 with 1000 iterations
            /// by default), so the same secret and salt always reproduce them. With the default
            /// 256-bit key and 128-bit block, bytes 0–31 form the key and bytes 32–47 the IV.
            /// Swapping the two GetBytes calls would change both.
            /// </summary>
            private RijndaelManaged NewRijndaelManaged(string secret, string salt)
            {
                if (salt == null) throw new ArgumentNullException("salt");
                // Non-ASCII salt characters turn into '?', and a salt under 8 bytes makes
                // Rfc2898DeriveBytes throw.
                var saltBytes = Encoding.ASCII.GetBytes(salt);
                var key = new Rfc2898DeriveBytes(secret, saltBytes);

                var aesManaged = new RijndaelManaged();
                aesManaged.Key = key.GetBytes(aesManaged.KeySize / 8);
                aesManaged.IV = key.GetBytes(aesManaged.BlockSize / 8);

                return aesManaged;
            }
        }
    }
}
