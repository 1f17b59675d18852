/*
 * Maps the update server's JSON, one object per app under its short name with "v" for version and
 * "u" for url, and derives the local zip name. GetApp returns the entry matching
 * AutoUpdateService's normalised AppName, or null when the name is unknown or its entry is absent.
 */
using Newtonsoft.Json;
using System.IO;

namespace TalriRo.AutoUpdate
{
    class UpdateInfo
    {
        [JsonProperty("bill")]
        public UpdateAppInfo Bill { get; set; }

        [JsonProperty("kara")]
        public UpdateAppInfo Kara { get; set; }

        [JsonProperty("sales")]
        public UpdateAppInfo Sale { get; set; }

        [JsonProperty("kho")]
        public UpdateAppInfo Kho { get; set; }

        [JsonProperty("hotel")]
        public UpdateAppInfo Hotel { get; set; }

        [JsonProperty("logis")]
        public UpdateAppInfo Logis { get; set; }

        /// <summary>
        /// Exact, case-sensitive match; AutoUpdateService has already lower-cased the name.
        /// </summary>
        public UpdateAppInfo GetApp(string appName)
        {
            if ("bill".Equals(appName)) return Bill;
            if ("kara".Equals(appName)) return Kara;
            if ("sales".Equals(appName)) return Sale;
            if ("kho".Equals(appName)) return Kho;
            if ("hotel".Equals(appName)) return Hotel;
            if ("logis".Equals(appName)) return Logis;
            return null;
        }
    }


    class UpdateAppInfo
    {
        [JsonProperty("v")]
        public string Version { get; set; }

        [JsonProperty("u")]
        public string Url {get;set;}

        /// <summary>
        /// Returns v&lt;Version&gt;.zip when the URL ends with it or is null. Otherwise it takes
        /// the last segment after '/', e.g. ".../dl/app_2.1.zip" yields "app_2.1.zip". An empty
        /// segment, as in a URL ending in '/', or "." or "..", or characters invalid in file names
        /// such as '?' from a query string, fall back to the default name.
        /// </summary>
        public string GetFileName()
        {
            var fileName = string.Format("v{0}.zip", Version);

            if (Url != null && Url.EndsWith(fileName)) return fileName;

            //Khong co url, lay file mac dinh
            if (Url == null) return fileName;

            //Lay ten file tren url
            string[] temp = Url.Split('/');
            if (temp.Length == 0) return fileName;
            var name = temp[temp.Length - 1];
            if (name.Length == 0 || name == "." || name == ".." || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) return fileName;
            return name;

        }
    }
}
