/*
 * Computes a per-machine identifier from hardware data read through WMI, with registry fallbacks,
 * and keeps it in a static cache. ID() hashes CPU, BIOS and motherboard data, adding disk data for
 * the current formula, and reconciles the result with the ID value stored in the XML settings. A
 * machine whose stored value matches the older formula without disk data keeps that value. Any
 * other mismatch is replaced by the current hash and saved. One static instance holds the hash
 * caches, and a lock guards the first computation.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Management;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace TalriRo.Check
{
    public sealed class MachineID
    {
        // Return a hardware identifier
        public static string ID()
        {
            // Returns the cached value without locking; the second check inside the lock stops two
            // threads from both computing and saving.
            if (!string.IsNullOrEmpty(stsId))
                return stsId;

            lock (obj)
            {
                if (string.IsNullOrEmpty(stsId))
                {
                    // If nothing is stored or the stored value equals the new hash, the new hash
                    // is used and saved only when nothing was stored. If it equals the old hash,
                    // the old one is kept without saving; anything else is replaced by the saved
                    // new hash. Example: stored A, new hash B, old hash A gives A.
                    var id = XmlHelper.GetSettingValue("ID");

                    var commonID = Instance.GetNewID().ToLower();
                    if (string.IsNullOrEmpty(id)  || id.Equals(commonID))
                    {
                        stsId = commonID;
                        if (string.IsNullOrEmpty(id))
                        {
                            Utils.Run(() =>
                            {
                                XmlHelper.SaveSettingValue("ID", stsId);
                            });
                        }
                    }
                    else
                    {
                        // The old hash is computed only when the stored value differs from the new
                        // one, which avoids a second round of WMI queries in the common case.
                        stsId = Instance.GetOldID().ToLower();
                        if (!stsId.Equals(id))
                        {
                            stsId = commonID;
                            Utils.Run(() =>
                            {
                                XmlHelper.SaveSettingValue("ID", stsId);
                            });
                        }
                    }
                }
                return stsId;
            }
        }

        string oldID = string.Empty;
        /// <summary>
        /// Same text as GetNewID without the disk line, cached after the first non-empty result.
        /// </summary>
        string GetOldID()
        {
            if (string.IsNullOrEmpty(oldID))
            {
                oldID = GetHash(
                    "CPU >> " + CpuId() +
                    "\nBIOS >> " + BiosId() +
                    "\nBASE >> " + BaseId());
            }
            return oldID;
        }

        string newID = string.Empty;
        string GetNewID()
        {
            if (string.IsNullOrEmpty(newID))
            {
                newID = GetHash(
                    "CPU >> " + CpuId() +
                    "\nBIOS >> " + BiosId() +
                    "\nBASE >> " + BaseId() +
                    "\nDISK >> " + DiskId());
            }

            return newID;
        }

        // Return a MD5 hash of the input string s.
        string GetHash(string s)
        {
            // MD5 gives 16 bytes, rendered as 32 upper-case hex digits; ASCII encoding turns any
            // non-ASCII character in the WMI values into '?' before hashing.
            MD5 sec = new MD5CryptoServiceProvider();
            ASCIIEncoding enc = new ASCIIEncoding();
            byte[] bt = enc.GetBytes(s);
            return GetHexString(sec.ComputeHash(bt));
        }

        // Return a hexadecimal string representation of the specified byte array
        string GetHexString(byte[] bt)
        {
            // Writes the high nibble, then the low nibble, of each byte, with upper-case A to F.
            // Byte 171 gives n2 10 and n1 11, so "AB"; byte 5 gives "05".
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

        IDictionary<string, string> identifiers(string wmiClass, params string[] wmiProperties)
        {
            // Return a value by Identifiers class over WMI
            var selectClause = string.Join(",", wmiProperties);
            // Selects only the requested properties; an exception from the query or the
            // enumeration goes to the caller's fallback.
            var query = $"select {selectClause} from {wmiClass}";
            var objectSearcher = new ManagementObjectSearcher(query);
            ManagementObjectCollection objectCollection = objectSearcher.Get();
            var dic = new Dictionary<string, string>();
            foreach (string wmiProperty in wmiProperties)
            {
                // Each property defaults to empty and is read from the first returned object only,
                // because the break stops after that object even when its value is empty. Only an
                // exception while reading the property moves on to the next object.
                dic[wmiProperty] = "";
                foreach (ManagementObject obj in objectCollection)
                {
                    try
                    {
                        if (obj[wmiProperty] != null && !string.IsNullOrEmpty(obj[wmiProperty].ToString()))
                        {
                            dic[wmiProperty] = obj[wmiProperty].ToString();
                        }
                        break;
                    }
                    catch
                    {
                    }
                }
            }
            return dic;
        }

        IDictionary<string, string> GetOldIdentifiers(string wmiClass, params string[] wmiProperties)
        {
            // Return a value by Identifiers class over WMI
            var dic = new Dictionary<string, string>();
            var mc = new
            ManagementClass(wmiClass);
            var moc = mc.GetInstances();
            foreach (string wmiProperty in wmiProperties)
            {
                dic[wmiProperty] = "";
                foreach (ManagementObject mo in moc)
                {
                    try
                    {
                        if (mo[wmiProperty] != null && !string.IsNullOrEmpty(mo[wmiProperty].ToString()))
                        {
                            dic[wmiProperty] = mo[wmiProperty].ToString();
                        }
                        break;
                    }
                    catch
                    {
                    }
                }
            }
            return dic;
        }

        /// <summary>
        /// Missing keys read as empty, which the Id methods treat as not available.
        /// </summary>
        string identifier(IDictionary<string, string> dic, string key)
        {
            return dic.ContainsKey(key) ? dic[key] : "";
        }

        // Return a hardware identifier
        string CpuId()
        {
            string retVal = "";
            try
            {
                // Prefers UniqueId, then ProcessorId, else Name (or Manufacturer when Name is
                // empty) followed by MaxClockSpeed. Example: both ids empty, Name X and speed 3000
                // give X3000.
                var identifiers = this.identifiers("Win32_Processor", "UniqueId", "ProcessorId", "Name", "Manufacturer", "MaxClockSpeed");
                var identifier = this.identifier(identifiers, "UniqueId");
                if (identifier == "")
                {
                    identifier = this.identifier(identifiers, "ProcessorId");
                    if (identifier == "")
                    {
                        identifier = this.identifier(identifiers, "Name");
                        if (identifier == "")
                        {
                            identifier = this.identifier(identifiers, "Manufacturer");
                        }
                        identifier += "" + this.identifier(identifiers, "MaxClockSpeed");
                    }
                }
                retVal = identifier;
            }
            catch
            {
                // When WMI fails, this falls back to the processor description in the registry
                // environment; if that also fails the part stays empty.
                try
                {
                    var mboardHKEY = Registry.LocalMachine.OpenSubKey(
                        "SYSTEM\\CurrentControlSet\\Control\\Session Manager\\Environment");
                    retVal = mboardHKEY.GetValue("PROCESSOR_IDENTIFIER").ToString();
                }
                catch { }
            }

            return retVal;
        }

        //BIOS Identifier
        string BiosId()
        {
            string retVal = "";
            try
            {
                var identifiers = this.identifiers("Win32_BIOS", "Manufacturer", "SMBIOSBIOSVersion", "IdentificationCode", "SerialNumber", "ReleaseDate", "Version");
                // Joins six BIOS fields with no separators, so an empty field simply drops out.
                var identifier = this.identifier(identifiers, "Manufacturer") +
                this.identifier(identifiers, "SMBIOSBIOSVersion") +
                this.identifier(identifiers, "IdentificationCode") +
                this.identifier(identifiers, "SerialNumber") +
                this.identifier(identifiers, "ReleaseDate") +
                this.identifier(identifiers, "Version");
                retVal = identifier;
            }
            catch
            {
                try
                {
                    var rk = Registry.LocalMachine.OpenSubKey(
                        "HARDWARE\\DESCRIPTION\\System");
                    retVal = rk.GetValue("SystemBiosVersion").ToString();
                }
                catch { }
            }
            return retVal;
        }

        //Main physical hard drive ID
        string DiskId()
        {
            // Returns empty on any failure, with no registry fallback, so the DISK line of the
            // hashed text is just empty.
            try
            {
                var identifiers = this.identifiers("Win32_DiskDrive", "Model", "Manufacturer", "Signature", "TotalHeads");
                var identifier = this.identifier(identifiers, "Model") +
                this.identifier(identifiers, "Manufacturer") +
                this.identifier(identifiers, "Signature") +
                this.identifier(identifiers, "TotalHeads");
                return identifier;
            }
            catch { return ""; }
        }

        //Motherboard ID
        string BaseId()
        {
            string retVal = "";
            try
            {
                var identifiers = this.identifiers("Win32_BaseBoard", "Model", "Manufacturer", "Name", "SerialNumber");
                var identifier = this.identifier(identifiers, "Model") + 
                this.identifier(identifiers, "Manufacturer") + 
                this.identifier(identifiers, "Name") +
                this.identifier(identifiers, "SerialNumber");
                retVal = identifier;
            }
            catch
            {
                // Joins the board product, board manufacturer and system product name; a missing
                // value throws and leaves the result empty.
                try
                {
                    var rk = Registry.LocalMachine.OpenSubKey(
                      "HARDWARE\\DESCRIPTION\\System\\BIOS");
                    retVal = rk.GetValue("BaseBoardProduct").ToString() +
                     rk.GetValue("BaseBoardManufacturer").ToString()
                    + rk.GetValue("SystemProductName").ToString();
                }
                catch { }
            }
            return retVal;
        }

        public static string OsName
        {
            get
            {
                // Reads the registry on every access; a missing key or value throws to the caller.
                var pm = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows NT\\CurrentVersion");
                return pm.GetValue("productName").ToString();
            }
        }

        /// <summary>
        /// obj guards the one-time computation, and stsId caches the result for the life of the
        /// process.
        /// </summary>
        static object obj = new object();
        static string stsId = "";

        /// <summary>
        /// Its GetOldID and GetNewID caches therefore last as long as the process.
        /// </summary>
        static readonly MachineID Instance = new MachineID();
    }
}
