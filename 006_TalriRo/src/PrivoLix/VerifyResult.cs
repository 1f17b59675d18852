/*
 * Holds a signature check's outcome: Ok flag, decoded text and any caught exception.
 */
using System;

namespace PrivoLix
{
    public class VerifyResult
    {
        public string Encrypted;
        public string Decrypted;
        public string Secret;
        public Exception Exception;

        public bool Ok = false;
    }
}
