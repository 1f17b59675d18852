/*
 * Decides whether this installation is licensed from a signed license token, and answers status
 * questions such as stop, trial and the licensed date range from it. A token is base64 text
 * holding three bar-separated parts that RsaCrypto verifies, and only a verified payload becomes
 * an AppLicense. A license verified from a server reply overrides the one stored in the sys_Client
 * table or the license file. SendCheck and SendTrack post the machine ID and company details to
 * the API and store any verified token through SaveLicense, in both the file and the table.
 * Company details come from the CompanyInfo table, and a small encoded file caches the website and
 * hotline for when the track call fails.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using TalriRo.CSql;
using TalriRo.UI;
using PrivoLix;
using Newtonsoft.Json;
using RestSharp;
using File = TalriRo.Utils.File;

namespace TalriRo.Check
{
    public static class Checker
    {
        /// <summary>
        /// Both file paths are resolved against the working directory when the class loads, so a
        /// later change of current directory does not move them.
        /// </summary>
        private static readonly string HotLineFile = Path.Combine(Directory.GetCurrentDirectory(), ".partner");
        private static readonly string LicFile = Path.Combine(Directory.GetCurrentDirectory(), "check.dll");
        private static string CONTENT_TYPE = "Content-Type";
        private static string AUTHORIZATION = "Authorization";
        private static string CONTENT_JSON = "application/json";
        private static RestClient client;
        private static AppLicense _localInfo;
        private static AppLicense _RemoteInfo;
        /// <summary>
        /// The effective license is the verified server result once SendCheck or SendTrack has set
        /// one, and the locally stored copy otherwise.
        /// </summary>
        private static AppLicense license => _RemoteInfo ?? _LocalInfo;
        /// <summary>
        /// The machine ID is computed once, on first use, and reused for every header, database key
        /// and comparison.
        /// </summary>
        private static Lazy<string> lazyMacId = new Lazy<string>(() => MachineID.ID());

        /// <summary>
        /// Loads the local license once and caches it. The sys_Client row keyed by machine ID is
        /// tried first, then the license file. If neither yields a verified token, an AppLicense
        /// built from an empty string is cached, so later reads do not retry the database or the
        /// file.
        /// </summary>
        private static AppLicense _LocalInfo
        {
            get
            {
                if (_localInfo == null)
                {
                    //Load từ db
                    var d = PrineVo.Db.QueryFirst<RowClientInfo>("select top 1 PublicKey from sys_Client where ClientID=@ID", "@ID", SqlDbType.NVarChar, MacID);
                    if (d != null)
                    {
                        var data = Extract(d.PublicKey);
                        if (data.Ok)
                        {
                            _localInfo = new AppLicense(data.Decrypted);
                            return _localInfo;
                        }
                    }

                    //load từ file
                    if (System.IO.File.Exists(LicFile))
                    {
                        // The stored token text goes through the same verification as the database
                        // copy.
                        var lic = Decryptor.ReadBinary(LicFile);
                        var data = Extract(lic);
                        if (data.Ok)
                        {
                            _localInfo = new AppLicense(data.Decrypted);
                            return _localInfo;
                        }
                    }

                    _localInfo = new AppLicense("");
                }

                return _localInfo;
            }
        }

        private static string MacID => lazyMacId.Value;

        /// <summary>
        /// Every request in this class goes through this one client, bound to the configured base
        /// API.
        /// </summary>
        static Checker()
        {
            cachedData = null;
            client = new RestClient(PrineVo.GlobalEnv.Api.BASE_API);
        }

        public static bool IsStop()
        {
            // Package type 1 also counts as stopped, while package type 0 is what IsTrial treats
            // as trial.
            return (license != null && (license.Stop || license.PackageType == 1));
        }

        public static bool IsAutoUpdate()
        {
            return (license != null && license.AutoUpdate);
        }

        public static bool IsTrial => license != null && license.PackageType == 0;

        public static DateTime StartDate
        {
            get
            {
                // Without a license both dates fall back to the current time, giving an empty
                // range.
                if (license == null) return DateTime.Now;
                return license.FirstDate;
            }
        }

        public static DateTime EndDate
        {
            get
            {
                if (license == null) return DateTime.Now;
                return license.EndDate;
            }
        }

        /// <summary>
        /// Turns a token into a verification result. It removes at most one quote from each end,
        /// base64-decodes the rest and splits it on '|' into path, hash and a base64 signature,
        /// then lets RsaCrypto check them. Null or empty input gives a default VerifyResult, which
        /// callers treat as not Ok. With fewer than three parts the indexing throws instead of
        /// returning a result.
        /// </summary>
        private static VerifyResult Extract(string data)
        {
            if (string.IsNullOrEmpty(data)) return new VerifyResult();
            // Example: a response body of "abc", quotes included, becomes abc before decoding.
            data = data.StartsWith("\"") ? data.Substring(1) : data;
            data = data.EndsWith("\"") ? data.Substring(0, data.Length - 1) : data;
            data = Decryptor.Base64Decode(data);
            var arr = data.Split('|');
            var path = arr[0];
            var hash = arr[1];
            var signature = Decryptor.Base64Decode(arr[2]);
            var rsa = new RsaCrypto();
            var result = rsa.Verify(path, hash, signature);
            return result;
        }

        /// <summary>
        /// Returns true when the effective license was issued for this machine ID, compared
        /// case-insensitively. On a mismatch the license file is deleted and the server is asked
        /// again. The same server check runs if anything here throws, such as a license with no
        /// MacAddress.
        /// </summary>
        public static bool IsRegistered()
        {
            try
            {
                if (license != null)
                {
                    var isSame = MacID.ToLower().Equals(license.MacAddress.ToLower());
                    if (isSame) return true;
                    Utils.File.Delete(LicFile);
                    return SendCheck();
                }

                return SendCheck();
            }
            catch
            {
                return SendCheck();
            }
        }

        /// <summary>
        /// Posts the machine ID, software type, version and, when set, the current user under the
        /// key Os, with the machine ID also sent as the Authorization header. A non-OK status or an
        /// unverifiable body returns false. Otherwise the verified license becomes the remote one,
        /// and the raw response is saved and true returned only when its lowercased MacAddress
        /// equals the machine ID.
        /// </summary>
        public static bool SendCheck()
        {
            var req = new RestRequest(PrineVo.GlobalEnv.Api.API_CHECK, Method.POST);
            var mesage = new Dictionary<string, string>();
            mesage["MacAddress"] = MacID;
            mesage["SoftType"] = (AppTypes.Type);
            mesage["Version"] = (AppTypes.Version);
            if (!string.IsNullOrEmpty(PrineVo.GlobalRequest.Request.User))
                mesage["Os"] = (PrineVo.GlobalRequest.Request.User);
            req.AddJsonBody(JsonConvert.SerializeObject(mesage));
            req.AddHeader(AUTHORIZATION, MacID);
            req.AddHeader(CONTENT_TYPE, CONTENT_JSON);
            var res = client.Execute(req);

            if (res == null) return false;
            if (res.StatusCode != HttpStatusCode.OK) return false;
            var data = Extract(res.Content);
            if (!data.Ok) return false;
            // This is set before the machine comparison below, so it stays the effective license
            // even when that comparison fails.
            _RemoteInfo = new AppLicense(data.Decrypted);
            if (MacID.Equals(license.MacAddress.ToLower()))
            {
                SaveLicense(res.Content);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Persists a verified token in two places, and each step ignores its own failure. The
        /// license file is deleted and rewritten after access is granted on the working directory.
        /// Then the sys_Client row for this machine is updated, or added when none exists, with the
        /// token and the current client details.
        /// </summary>
        static void SaveLicense(string publicKey)
        {
            var lic = Path.Combine(Directory.GetCurrentDirectory(), LicFile);
            File.Delete(lic);
            File.GrantAccess(Directory.GetCurrentDirectory());
            try
            {
                Decryptor.WriteBinary(lic, publicKey);
            }
            catch
            {
            }

            try
            {
                var dt = PrineVo.Db.QueryReturnTable("select * from sys_Client where ClientID=@ID", "@ID",
                    SqlDbType.NVarChar, MacID);
                // A new row is appended only when the query finds nothing, so the update below
                // either edits this machine's row or inserts one.
                if (!(dt.Rows.Count > 0)) dt.Rows.Add(dt.NewRow());

                var row = dt.Rows[0];
                row["ClientID"] = MacID;
                row["UserDomain"] = Environment.UserDomainName;
                row["SoftType"] = AppTypes.Type;
                row["Version"] = AppTypes.Version;
                row["Os"] = MachineID.OsName;
                row["LastUserName"] =  (PrineVo.GlobalRequest.Request.User);
                row["LastLogin"] = DateTime.Now;
                row["PublicKey"] = publicKey;
                PrineVo.Db.QueryUpdateTable("select * from sys_Client", dt);
            }
            catch
            {
            }
        }

        #region TRACK

        /// <summary>
        /// Runs SendTrack through Utils.Run and caches its result, so later Track calls can answer
        /// without another request.
        /// </summary>
        public static void ServerTrack()
        {
            Utils.Run(() => { cachedData = SendTrack(); });
        }

        /// <summary>
        /// Holds the last tracking result, and stays null until the run started by ServerTrack has
        /// finished.
        /// </summary>
        private static HotNews cachedData = null;

        /// <summary>
        /// Passes the cached result to the callback at once if there is one. Otherwise it runs a
        /// fresh SendTrack inside Utils.Run and passes that result on without caching it.
        /// </summary>
        public static void Track(Action<HotNews> action)
        {
            if (cachedData != null)
            {
                action(cachedData);
                return;
            }

            Utils.Run(() => { action(SendTrack()); });
        }

        public static CompanyInfo Company { get; private set; }

        /// <summary>
        /// Builds "company - tel" and cuts it to 70 characters before adding the trial suffix, so
        /// the suffix is never cut off. Company must already be set, for example by GetCompany or
        /// CanConnectToDatabase.
        /// </summary>
        public static string CompanyLabel
        {
            get
            {
                var label = Company.Company + " - " + Company.Tel;
                label = label.Substring(0, Math.Min(label.Length, 70));
                if (PrineVo.GlobalRequest.Request.IsTrial) label += " - miễn phí";
                return label;
            }
        }

        /// <summary>
        /// Reloads the company details and posts them to the track endpoint with machine ID, type,
        /// version and user, then returns the server's HotNews. When GlobalEnv.Debug is set, fixed
        /// placeholder values replace the contact fields. A verified PublicKey in the reply
        /// replaces the remote license, and the token and hotline are then saved through Utils.Run.
        /// On a non-OK status or any exception the cached hotline file is returned instead. In all
        /// three paths Stop mirrors the effective license.
        /// </summary>
        private static HotNews SendTrack()
        {
            GetCompany();
            var mesage = new Dictionary<string, string>();
            mesage["MacAddress"] = (MacID);
            mesage["SoftType"] = (AppTypes.Type);
            if (PrineVo.GlobalEnv.Debug)
            {
                mesage["Company"] = ("SydaraDev|" + Company.Company);
                mesage["Email"] = ("dev@vendor.example");
                var os = MachineID.OsName;
                mesage["Phone"] = ("SydaraDev_" + os);
                mesage["Address"] = ("SydaraDev_" + os);
            }
            else
            {
                mesage["Company"] = (Company.Company + "_" + Company.DonViKinhDoanh);
                mesage["Email"] = (Company.Email);
                mesage["Phone"] = (Company.Tel);
                mesage["Address"] = (Company.Address);
            }

            mesage["Version"] = (AppTypes.Version);
            mesage["Os"] = (PrineVo.GlobalRequest.Request.User);
            try
            {
                var payload = JsonConvert.SerializeObject(mesage);
                var req = new RestRequest(PrineVo.GlobalEnv.Api.API_TRACK, Method.POST);
                req.AddJsonBody(payload);
                req.AddHeader(AUTHORIZATION, mesage["MacAddress"]);
                req.AddHeader(CONTENT_TYPE, CONTENT_JSON);
                var res = client.Execute(req);
                if (res.StatusCode != HttpStatusCode.OK)
                {
                    var hot = LoadHotLine();
                    hot.Stop = license.Stop;
                    return hot;
                }
                var dic = JsonConvert.DeserializeObject<Dictionary<string, object>>(res.Content);
                var trackRes = new HotNews(dic);
                var data = Extract(trackRes.PublicKey);
                if (data.Ok) _RemoteInfo = new AppLicense(data.Decrypted);
                // Stop is read after the possible update above, so it reflects a newly verified
                // license.
                trackRes.Stop = license.Stop;
                Utils.Run(() =>
                {
                    if (data.Ok) SaveLicense(trackRes.PublicKey);
                    SaveHotLine(trackRes.Website, trackRes.HotLine);
                });
                return trackRes;
            }
            catch
            {
                var hot = LoadHotLine();
                hot.Stop = license.Stop;
                return hot;
            }
        }

        #endregion

        /// <summary>
        /// Passes the time from an HTTP response's Date header, parsed as GMT, to the callback, and
        /// falls back to the local clock on any failure. When there is no license, a server check
        /// runs before the callback.
        /// </summary>
        public static void GetCurrentTime(Action<DateTime> action)
        {
            Utils.Run(() =>
            {
                try
                {
                    using (var response = System.Net.WebRequest.Create("https://www.google.com").GetResponse())
                    {
                        var dateTime = DateTime.ParseExact(response.Headers["date"],
                            "ddd, dd MMM yyyy HH:mm:ss 'GMT'",
                            CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AssumeUniversal);
                        if(license==null)SendCheck();
                        action(dateTime);
                    }
                }
                catch
                {
                    action(DateTime.Now);
                }
            });
        }

        /// <summary>
        /// Re-reads the company from the database and posts a registration. It then reports the
        /// result through IsRegistered, which may send a check request.
        /// </summary>
        public static bool Register()
        {
            var cp = GetCompany();
            Register(cp);
            return IsRegistered();
        }

        /// <summary>
        /// Registers with details entered by the user instead of the database ones. It returns true
        /// even if the request failed, because Register ignores failures.
        /// </summary>
        public static bool FirstRegister(string companyName, string addres, string tel, string email)
        {
            var cp = new CompanyInfo()
            {
                Company = (companyName), Address = (addres), Tel = (tel), Email = (email)
            };
            Register(cp);
            return true;
        }

        /// <summary>
        /// Sends the registration and ignores both the response and any exception, so the license
        /// itself arrives only through a later check or track call. The business unit is joined
        /// with '_' only when present: "ABC" and "HN" give "ABC_HN", and an empty unit leaves
        /// "ABC".
        /// </summary>
        public static void Register(CompanyInfo company)
        {
            Dictionary<string, string> mesage = new Dictionary<string, string>();
            mesage["MacAddress"] = (MacID);
            mesage["SoftType"] = (AppTypes.Type);
            mesage["Company"] = (company.Company +
                                 (string.IsNullOrEmpty(company.DonViKinhDoanh) ? "" : "_" + company.DonViKinhDoanh));
            mesage["Email"] = (company.Email);
            mesage["Phone"] = (company.Tel);
            mesage["Address"] = (company.Address);
            mesage["Version"] = (AppTypes.Version);
            mesage["Os"] = (MachineID.OsName);
            var req = new RestRequest(PrineVo.GlobalEnv.Api.API_REGISTER, Method.POST);
            req.AddJsonBody(JsonConvert.SerializeObject(mesage));
            req.AddHeader(AUTHORIZATION, MacID);
            req.AddHeader(CONTENT_TYPE, CONTENT_JSON);
            try
            {
                client.Execute(req);
            }
            catch
            {
            }
        }

        #region Database

        /// <summary>
        /// Tests the database by running the CompanyInfo query. An empty connection string counts
        /// as success with NotConfigured set. A successful query also caches Company and marks it
        /// loaded. Any exception gives a failure whose message carries the exception text.
        /// </summary>
        public static ToolDatabase.ConnectResult CanConnectToDatabase
        {
            get
            {
                if (String.IsNullOrEmpty(WelteRex.DbConfig.ConnectionString))
                {
                    return new ToolDatabase.ConnectResult()
                    {
                        Success = true,
                        NotConfigured = true,
                        Message = "Vui lòng thiết lập cấu hình dữ liệu"
                    };
                }

                try
                {
                    var company = PrineVo.Db.QueryFirst<CompanyInfo>(
                        "Select top 1 Company,Address,Email,Tel,DonViKinhDoanh from CompanyInfo");
                    Company = company;
                    LoadedCompany = true;
                    return new ToolDatabase.ConnectResult()
                    {
                        Success = true
                    };
                }
                catch (Exception e)
                {
                    return new ToolDatabase.ConnectResult()
                    {
                        Success = false, Message = "Lỗi kết nối tới server dữ liệu, vui lòng kiểm tra: " + e.Message
                    };
                }
            }
        }

        /// <summary>
        /// True once Company holds a row read from the database, not the machine-ID placeholder.
        /// </summary>
        private static bool LoadedCompany = false;

        /// <summary>
        /// With force, the default, the database is queried first, and a loaded company is returned
        /// as is. Otherwise the query runs again. If it still finds nothing, a placeholder whose
        /// Company is the machine ID is cached, and LoadedCompany stays false so the next call
        /// queries again.
        /// </summary>
        public static CompanyInfo GetCompany(bool force = true)
        {
            if (force) LoadFromDb();
            if (Company != null && LoadedCompany) return Company;
            LoadFromDb();
            if (Company == null)
            {
                Company = new CompanyInfo()
                {
                    Company = MacID
                };
                return Company;
            }

            LoadedCompany = true;
            return Company;
        }

        private static void LoadFromDb()
        {
            Company = PrineVo.Db.QueryFirst<CompanyInfo>(
                "Select top 1 Company,Address,Email,Tel,DonViKinhDoanh from CompanyInfo");
            LoadedCompany = Company != null;
        }

        #endregion

        /// <summary>
        /// Only licenses with a company, a version and a non-trial package are checked, and only
        /// against a database company that has a name. The license stays valid if its company
        /// matches the plain name or the name joined to the business unit with '_', or if its
        /// machine ID matches. It returns true (changed) when none match or a comparison throws.
        /// </summary>
        public static bool IsChangedCompany()
        {
            var company = GetCompany();
            if (company == null || string.IsNullOrEmpty(company.Company)) return false;
            if (license == null || string.IsNullOrEmpty(license.Company)) return false;
            if (license.Version == null || license.PackageType == 0) return false; //bản trial thì ko cần kiểm tra
            try
            {
                var newCompany = company.Company + "_" + company.DonViKinhDoanh;
                var valid = (CoreCols.Is(company.Company, license.Company) || CoreCols.Is(newCompany, license.Company))
                            || CoreCols.Is(MacID, license.MacAddress);
                return !valid;
            }
            catch
            {
                return true;
            }
        }

        #region HotLine

        /// <summary>
        /// Stores the website and hotline as base64 of their JSON, and ignores write failures.
        /// </summary>
        private static void SaveHotLine(string website, string hotline)
        {
            try
            {
                var hot = new HotNews()
                {
                    Website = website, HotLine = hotline
                };
                System.IO.File.WriteAllText(HotLineFile,
                    Decryptor.Base64Encode(JsonConvert.SerializeObject(hot)));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reverses SaveHotLine. A missing, unreadable or malformed file gives an empty HotNews, so
        /// a failed track call still has an object to set Stop on.
        /// </summary>
        private static HotNews LoadHotLine()
        {
            try
            {
                var text = Decryptor.Base64Decode(System.IO.File.ReadAllText(HotLineFile));
                var res = JsonConvert.DeserializeObject<HotNews>(text);
                return res;
            }
            catch
            {
                return new HotNews();
            }
        }

        #endregion
    }
}
