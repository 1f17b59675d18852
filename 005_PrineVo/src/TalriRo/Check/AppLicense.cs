/*
 * Turns a decrypted JSON license text into typed fields: the text is stored as is, parsed into a
 * key/value dictionary, and each known key is read through the Fields helpers. A parse error is
 * only logged, so callers still get an object, with default values.
 */
using System;
using System.Collections.Generic;

using NLog;
using Newtonsoft.Json;

namespace TalriRo.Check
{
    public class AppLicense
    {
        public string Decrypted;

        public string MacAddress { get; set; }
        public DateTime FirstDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool Stop { get; set; }
        public int PackageType { get; set; }
        public bool AutoUpdate { get; set; }

        public AppLicense(string decrypted)
        {
            Dictionary<string, object> dic = null;
            try
            {
                // Stored before parsing, so the raw text is kept even when the JSON is invalid.
                Decrypted = decrypted;
                dic = JsonConvert.DeserializeObject<Dictionary<string, object>>(decrypted);
            }
            catch (Exception exc) { LogManager.GetCurrentClassLogger().Error("Invalid license {0}", exc.Message); }
            if (dic != null && dic.Keys.Count > 0)
            {
                MacAddress = Fields.GetText(dic, "MacAddress");
                FirstDate = Fields.GetDateTime(dic, "FirstDate");
                EndDate = Fields.GetDateTime(dic, "EndDate");
                Stop = Fields.GetBool(dic, "Stop");
                PackageType = Fields.GetInteger(dic, "PackageType");
                AutoUpdate = Fields.GetBool(dic, "AutoUpdate");
            }
        }
    }
}
