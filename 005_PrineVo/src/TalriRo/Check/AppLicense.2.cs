/*
 * Turns decrypted license text, expected to be a JSON object, into typed properties. The
 * constructor keeps the raw text in Decrypted, parses it into a string-to-object dictionary, and
 * reads each known key through the Fields helpers. A parse error is logged and otherwise ignored.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TalriRo.Check
{
    public class AppLicense
    {
        public string Decrypted;
        public AppLicense(string decrypted)
        {
            Dictionary<string, object> dict = null;
            try
            {
                Decrypted = decrypted;
                dict = JsonConvert.DeserializeObject<Dictionary<string, object>>(decrypted);
            }
            catch (Exception e)
            {
                NLog.LogManager.GetCurrentClassLogger().Error("Invalid license {0}", e.Message);
            }
            // If parsing threw, gave null or gave an empty object, every property keeps its
            // default: null strings, DateTime.MinValue, false, and a PackageType of 0.
            if (dict != null && dict.Keys.Count > 0)
            {
                Company = Fields.GetText(dict, "Company");
                MacAddress = Fields.GetText(dict, "MacAddress");
                Version = Fields.GetText(dict, "Version");
                FirstDate = Fields.GetDateTime(dict, "FirstDate");
                EndDate = Fields.GetDateTime(dict, "EndDate");
                Stop = Fields.GetBool(dict, "Stop");
                PackageType = Fields.GetInteger(dict, "PackageType");
                AutoUpdate = Fields.GetBool(dict, "AutoUpdate");
            }
        }
        public string Company { get; set; }
        public string MacAddress { get; set; }
        public string Version { get; set; }
        public DateTime FirstDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool Stop { get; set; }
        // Goi cuoc
        // Trial = 0
        public int PackageType { get; set; }
        public bool AutoUpdate { get; set; }
    }
}
