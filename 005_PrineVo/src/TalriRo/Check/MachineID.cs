/*
 * Derives a machine fingerprint from hardware properties read through WMI, with registry values as
 * fallback. The properties are joined into a labelled text, hashed with MD5 into 32 uppercase hex
 * characters and returned lower-cased. ID uses the latest recipe (CPU, BIOS, baseboard, disk,
 * system UUID) and caches the result in a static string; LegacyID uses the recipe without the
 * UUID. Every recipe is also cached in its own field of the single static Instance, and all
 * computation runs under one lock. The order and labels are part of the hashed text, so changing
 * either gives the same machine a different ID.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Management;
using Microsoft.Win32;

namespace TalriRo.Check
{
   
    public sealed class MachineID
    {
        private static object obj = new object();

        /// <summary>
        /// Empty means not yet computed; ID fills it once.
        /// </summary>
        private static string stsId = "";

        public static string ID()
        {
            // Lock-free fast path; the check is repeated under the lock so only one thread
            // computes the value.
            if (!String.IsNullOrEmpty(stsId)) return stsId;

            lock (obj)
            {
                if (String.IsNullOrEmpty(stsId))
                {
                    stsId = Instance.GetIDLatest().ToLowerInvariant();
                }
                return stsId;
            }
        }

        /// <summary>
        /// Omits the system UUID; the result is cached in newID, so later calls reuse it.
        /// </summary>
        public static string LegacyID()
        {
            lock (obj)
            {
                return Instance.GetNewID().ToLowerInvariant();
            }
        }

        /// <summary>
        /// Each field caches one recipe's hash; an empty string means it is not computed yet.
        /// </summary>
        private string oldID = String.Empty;
        private string newID = String.Empty;
        private string latestID = String.Empty;

        private static MachineID Instance = new MachineID();
       
        /// <summary>
        /// Reads the Windows product name once; a missing key or value falls back to
        /// Environment.OSVersion.VersionString.
        /// </summary>
        static Lazy<String> lazyOsName = new Lazy<string>(() =>
        {
            try
            {
                var rk = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion");
                return rk.GetValue("productName").ToString();
            }
            catch (Exception)
            {
                return Environment.OSVersion.VersionString;
            }
        });

        public static string OsName => lazyOsName.Value;
        private string GetOldID()
        {
            if (String.IsNullOrEmpty(oldID))
            {
                oldID = GetHash("CPU >> " + CpuId() + "\nBIOS >> " + BiosId() + "\nBASE >> " + BaseId());
            }

            return oldID;
        }

        private string GetNewID()
        {
            if (String.IsNullOrEmpty(newID))
            {
                newID = GetHash("CPU >> " + CpuId() + "\nBIOS >> " + BiosId() + "\nBASE >> " + BaseId() + "\nDISK >> " + DiskId());
            }

            return newID;
        }

        private string GetIDLatest()
        {
            if (String.IsNullOrEmpty(latestID))
            {
                latestID = GetHash("CPU >> " + CpuId() + "\nBIOS >> " + BiosId() + "\nBASE >> " + BaseId() + "\nDISK >> " + DiskId() + "\nSYSUUID >> " + SystemUuid());
            }

            return latestID;
        }

        /// <summary>
        /// ASCII encoding replaces any non-ASCII character in the hardware text with '?' before
        /// hashing.
        /// </summary>
        string GetHash(string s)
        {
            MD5 sec = new MD5CryptoServiceProvider();
            ASCIIEncoding enc = new ASCIIEncoding();
            byte[] bt = enc.GetBytes(s);
            return GetHexString(sec.ComputeHash(bt));
        }

        /// <summary>
        /// Writes the high nibble, then the low nibble, of each byte in uppercase hex: byte 0x3F
        /// (63) gives n2=3 and then n1=15, which is 'A'+5='F', so "3F"; the 16 MD5 bytes become 32
        /// characters.
        /// </summary>
        string GetHexString(byte[] bt)
        {
            string s = string.Empty;
            for (int i = 0; i < bt.Length; i++)
            {
                byte b = bt[i];
                int n, n1, n2;
                n = (int)b;
                n1 = n & 15;
                n2 = (n >> 4) & 15;
                if (n2 > 9)
                    s += ((char)(n2 - 10 + (int)'A')).ToString();
                else
                    s += n2.ToString();
                if (n1 > 9)
                    s += ((char)(n1 - 10 + (int)'A')).ToString();
                else
                    s += n1.ToString();
            }
            return s;
        }

        /// <summary>
        ///  use this function to write less code to get identifers from WMI
        /// </summary>
        private IDictionary<string, string> identifiers(string wmiClass, params string[] wmiProperties)
        {

            // Builds a WQL query such as "select Model,Name from Win32_BaseBoard".
            var selectParts = String.Join(",", wmiProperties);
            var query = "select " + selectParts + " from " + wmiClass;
            var searcher = new ManagementObjectSearcher(query);
            var moc = searcher.Get();

            // only case of each property non emtry we use it and escape the rest.
            var props = new System.Collections.Generic.Dictionary<string, string>();
            // For each property only the first returned object supplies a value, because the break
            // runs whether that value was empty or not, so a second CPU or disk is never read. A
            // property that throws on an object is skipped and the next object is tried.
            foreach (var prop in wmiProperties)
            {
                // Default of "" so every requested key is present even when no object supplies it.
                props[prop] = "";
                foreach (var mo in moc)
                {

                    try
                    {
                        if (mo[prop] != null && !String.IsNullOrEmpty(mo[prop].ToString()))
                        {
                            props[prop] = mo[prop].ToString();
                        }
                        break;
                    }
                    catch
                    {
                        //not valid property, ignore and leave the dic element empty.
                    }
                }
            }

            return props;
        }

        // get the value stored for the key, or empty when missing.
        string identifier(System.Collections.Generic.IDictionary<string, string> dic, string key)
        {
            // A missing key yields an empty string.
            return dic.ContainsKey(key) ? dic[key] : "";
        }

        /// <returns>
        /// id as:
        ///     Win32_Processor's:  UniqueId
        ///     Win32_Processor's:  ProcessorId
        ///     Win32_Processor's:  Name
        ///     Win32_Processor's:  Manufacturer
        ///     + Win32_Processor's: MaxClockSpeed
        /// </returns>
        string CpuId()
        {
            string retVal = "";
            try
            {
                // Fallback chain: UniqueId, else ProcessorId, else Name (or Manufacturer when Name
                // is empty) with MaxClockSpeed appended. For example, no UniqueId or ProcessorId,
                // Name "X" and speed 2400 give "X2400". If WMI throws, the registry's
                // PROCESSOR_IDENTIFIER is used, and if that fails too the result is "".
                var dic = identifiers("Win32_Processor", "UniqueId", "ProcessorId", "Name", "Manufacturer", "MaxClockSpeed");
                var custID = identifier(dic, "UniqueId");

                if (custID == "")
                {
                    custID = identifier(dic, "ProcessorId");

                    if (custID == "")
                    {
                        custID = identifier(dic, "Name");

                        if (custID == "")
                        {
                            custID = identifier(dic, "Manufacturer");
                        }

                        custID += identifier(dic, "MaxClockSpeed");
                    }
                }
                retVal = custID;
            }
            catch
            {
                //Workaround
                try
                {
                    RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Session Manager\Environment");
                    retVal = rk.GetValue("PROCESSOR_IDENTIFIER").ToString();
                }
                catch
                {
                }
            }
            return retVal;
        }

        /// <returns>
        /// Bios Serial as:
        ///     Win32_BIOS's: Manufacturer
        ///     Win32_BIOS's: SMBIOSBIOSVersion
        ///     Win32_BIOS's: IdentificationCode
        ///     Win32_BIOS's: SerialNumber
        ///     Win32_BIOS's: ReleaseDate
        ///     Win32_BIOS's: Version
        /// </returns>
        string BiosId()
        {
            string retVal = "";
            try
            {
                var dic = identifiers("Win32_BIOS", "Manufacturer", "SMBIOSBIOSVersion", "IdentificationCode", "SerialNumber", "ReleaseDate", "Version");
                // Six BIOS fields joined without separators in fixed order; empty fields
                // contribute nothing.
                var strID = identifier(dic, "Manufacturer") + identifier(dic, "SMBIOSBIOSVersion") + identifier(dic, "IdentificationCode") + identifier(dic, "SerialNumber") + identifier(dic, "ReleaseDate") + identifier(dic, "Version");
                retVal = strID;
            }
            catch
            {
                //Workaround
                try
                {
                    RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System");
                    retVal = rk.GetValue("SystemBiosVersion").ToString();
                }
                catch
                {

                }
            }
            return retVal;
        }

        /// <summary>
        /// DiskDrive Signature
        /// </summary>
        /// <returns>
        /// Drive Signature as:
        ///     Win32_DiskDrive's: Model
        ///     Win32_DiskDrive's: Manufacturer
        ///     Win32_DiskDrive's: Signature
        ///     Win32_DiskDrive's: TotalHeads
        /// </returns>
        string DiskId()
        {
            try
            {
                // No registry fallback here: any failure yields "".
                var dic = identifiers("Win32_DiskDrive", "Model", "Manufacturer", "Signature", "TotalHeads");
                var strID = identifier(dic, "Model") + identifier(dic, "Manufacturer") + identifier(dic, "Signature") +
                            identifier(dic, "TotalHeads");
                return strID;
            }
            catch
            {
            }
            return "";
        }

        /// <returns>
        /// Motherboard ID as:
        ///     Win32_BaseBoard's: Model
        ///     Win32_BaseBoard's: Manufacturer
        ///     Win32_BaseBoard's: Name
        ///     Win32_BaseBoard's: SerialNumber
        /// </returns>
        string BaseId()
        {
            string retVal = "";
            try
            {
                var dic = identifiers("Win32_BaseBoard", "Model", "Manufacturer", "Name", "SerialNumber");
                var strID = identifier(dic, "Model") + identifier(dic, "Manufacturer") + identifier(dic, "Name") + identifier(dic, "SerialNumber");
                retVal = strID;
            }
            catch
            {
                try
                {
                    RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\BIOS");
                    // All three registry values must be present; if any is missing the call throws
                    // and the result stays "".
                    retVal = rk.GetValue("BaseBoardProduct").ToString() + rk.GetValue("BaseBoardManufacturer").ToString() + rk.GetValue("SystemProductName").ToString();
                }
                catch
                {
                }
            }
            return retVal;
        }

        /// <returns>
        /// SystemUuid as:
        ///     Win32_ComputerSystemProduct: UUID
        /// </returns>
        string SystemUuid()
        {
            try
            {
                // Any failure to read the UUID yields "".
                var dic = identifiers("Win32_ComputerSystemProduct", "UUID");
                var strID = identifier(dic, "UUID");
                return strID;
            }
            catch
            {
            }
            return "";
        }
    }
}
