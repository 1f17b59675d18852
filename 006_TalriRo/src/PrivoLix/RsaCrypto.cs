/*
 * Checks an RSA signature over the SHA-256 hash of a Base64 payload using a PEM public key, and
 * returns the decoded text together with the outcome. The key is read with BouncyCastle's
 * PemReader, and its modulus and exponent are copied into the platform RSA. Any exception lands in
 * the catch, which leaves Ok false and records the exception.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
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
            var result = new VerifyResult();
            try
            {
                RSACryptoServiceProvider rsaPublicCsp;

                using (var reader = new StringReader(publicKey))
                {
                    var pemReader = new PemReader(reader);
                    var publicKeyParams = (RsaKeyParameters)pemReader.ReadObject();

                    RSAParameters parameters = new RSAParameters();
                    parameters.Modulus = publicKeyParams.Modulus.ToByteArrayUnsigned();
                    parameters.Exponent = publicKeyParams.Exponent.ToByteArrayUnsigned();

                    // If the created instance is not an RSACryptoServiceProvider, the cast throws
                    // and the catch handles it.
                    rsaPublicCsp = (RSACryptoServiceProvider)RSA.Create();
                    rsaPublicCsp.ImportParameters(parameters);
                }

                // The data is only Base64-decoded into UTF-8 text; nothing is decrypted here.
                var decryptedData = Encoding.UTF8.GetString(Convert.FromBase64String(data));
                var sha256 = new SHA256CryptoServiceProvider();
                // The hash covers the ASCII encoding of the decoded text, not the raw decoded
                // bytes.
                byte[] hashValueReceived = sha256.ComputeHash(Encoding.ASCII.GetBytes(decryptedData));
                result.Ok = rsaPublicCsp.VerifyHash(hashValueReceived, CryptoConfig.MapNameToOID("SHA256"), Convert.FromBase64String(signature));
                result.Decrypted = decryptedData;
            }
            catch(Exception e)
            {
                result.Ok = false;
                result.Exception = e;
            }
            return result;
        }
    }
}
