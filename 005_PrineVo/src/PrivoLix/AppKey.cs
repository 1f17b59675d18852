/*
 * Verifies an RSA SHA-256 signature over Base64-encoded text against a PEM public key. It returns
 * the verdict, the decoded text and any exception in a VerifyResult instead of throwing.
 * BouncyCastle parses the key, and the platform RSA provider checks the signature.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;


namespace PrivoLix
{
    public class RsaCrypto
    {
        public VerifyResult Verify(string data, string signature, string publicKey)
        {
            var verify = new VerifyResult();
            try
            {
                using (var sr = new StringReader(publicKey))
                {
                    var pr = new Org.BouncyCastle.OpenSsl.PemReader(sr);
                    // Only a bare RSA public key fits this cast; any other PEM content throws and
                    // ends as Ok = false.
                    var pemObj = (Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters)pr.ReadObject();
                    var rp = new RSAParameters
                             {
                                 Modulus = pemObj.Modulus.ToByteArrayUnsigned(),
                                 Exponent = pemObj.Exponent.ToByteArrayUnsigned()
                             };
                    var cryptoProvider = (RSACryptoServiceProvider) RSA.Create();
                    cryptoProvider.ImportParameters(rp);

                    var decryptSign = Encoding.UTF8.GetString(Convert.FromBase64String(data));
                    SHA256CryptoServiceProvider hasher = new SHA256CryptoServiceProvider();
                    // The signer must hash the same bytes: the decoded text re-encoded as ASCII,
                    // in which each non-ASCII character becomes '?'.
                    byte[] hash = hasher.ComputeHash(Encoding.ASCII.GetBytes(decryptSign));

                    verify.Ok = cryptoProvider.VerifyHash(hash, CryptoConfig.MapNameToOID("SHA256"), Convert.FromBase64String(signature));

                    // Decrypted is set even when the signature does not match, so callers must
                    // check Ok first.
                    verify.Decrypted = decryptSign;
                }
            }
            catch (Exception e)
            {
                verify.Ok = false;
                verify.Exception = e;
            }

            return verify;
        }
    }

    public class VerifyResult
    {
        public string Encrypted;
        public string Decrypted;
        public string Secret;
        public bool Ok = false;
        public Exception Exception;
    }
}
